using System;
using System.Xml.Serialization;
using UnityEngine;

namespace Assets.Scripts
{
    public static class Constants
    {
        public static readonly float DialogsFadeTime = 0.5f;

        public static readonly string GameName = "Shrouded Tales 3";
        public static readonly string Company = "Example Studio";

        /// <summary>
        /// Resolves under the user's application data folder, nested by company and game name, and
        /// ends with a backslash. Windows separators are joined in by hand.
        /// </summary>
        public static readonly string SavePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
            + "\\" + Company + "\\" + GameName + "\\SURVEY\\";
        public static readonly string ConfigPath = Constants.SavePath + "Config.xml";

        public static string GetStreamingAssetsPath()
        {
            // The "file:" prefix makes a URL for the streaming assets folder, not a plain file
            // path.
            string path = "file:" + Application.dataPath + "/StreamingAssets";
            return path;
        }
    }
}
