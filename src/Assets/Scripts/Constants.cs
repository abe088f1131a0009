using System;
using System.IO;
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
        /// ends with the platform's directory separator. DoNotVerify keeps that folder in the path
        /// even where it does not exist yet.
        /// </summary>
        public static readonly string SavePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify),
            Company, GameName, "SURVEY") + Path.DirectorySeparatorChar;
        public static readonly string ConfigPath = Constants.SavePath + "Config.xml";

        public static string GetStreamingAssetsPath()
        {
            // The "file:" prefix makes a URL for the streaming assets folder, not a plain file
            // path.
            return "file:" + Application.dataPath + "/StreamingAssets";
        }
    }
}
