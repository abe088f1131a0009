// Stand-in for Smart Localization's LanguageManager and SmartCultureInfo: a small working
// replacement written from the project's callers, not the original library. Languages are the
// Language.<code>.resx files in StreamingAssets/SmartLocal/Data/LanguageData.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public readonly string languageCode;

        public SmartCultureInfo(string languageCode) { this.languageCode = languageCode; }
    }

    public class LanguageManager
    {
        static LanguageManager s_Instance;

        public static LanguageManager Instance { get { return s_Instance ?? (s_Instance = new LanguageManager()); } }

        /// <summary>The keys and texts of the language loaded last.</summary>
        public Dictionary<string, string> RawTextDatabase { get; private set; } = new Dictionary<string, string>();

        public int NumberOfSupportedLanguages { get { return SupportedLanguageCodes().Count(); } }

        static string LanguageDataFolder { get { return Application.dataPath + "/StreamingAssets/SmartLocal/Data/LanguageData"; } }

        /// <summary>
        /// The system's language if there is a file for it, else null. The invariant culture (the C
        /// or POSIX locale) counts as English.
        /// </summary>
        public SmartCultureInfo GetSupportedSystemLanguage()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            string[] wanted = culture.Name.Length == 0 ? new[] { "en" } : new[] { culture.Name, culture.TwoLetterISOLanguageName };
            List<string> supported = SupportedLanguageCodes().ToList();
            foreach (string code in wanted)
            {
                string match = supported.FirstOrDefault(c => string.Equals(c, code, StringComparison.OrdinalIgnoreCase));
                if (match != null) return new SmartCultureInfo(match);
            }
            return null;
        }

        public void ChangeLanguage(SmartCultureInfo cultureInfo)
        {
            string path = LanguageDataFolder + "/Language." + cultureInfo.languageCode + ".resx";
            if (!File.Exists(path))
            {
                Debug.LogError("SmartLocalization: no language file " + path);
                return;
            }
            ChangeLanguageWithData(File.ReadAllText(path), cultureInfo.languageCode);
        }

        /// <summary>Loads the data entries of a .resx text; a text that is not XML is logged and ignored.</summary>
        public void ChangeLanguageWithData(string languageDataInResX, string languageCode)
        {
            XDocument document;
            try { document = XDocument.Parse((languageDataInResX ?? "").TrimStart('\uFEFF'), LoadOptions.PreserveWhitespace); }
            catch (XmlException e)
            {
                Debug.LogError("SmartLocalization: cannot read the data of language " + languageCode + ": " + e.Message);
                return;
            }
            var database = new Dictionary<string, string>();
            foreach (XElement data in document.Root.Elements("data"))
            {
                string key = (string)data.Attribute("name");
                if (key != null) database[key] = (string)data.Element("value") ?? "";
            }
            RawTextDatabase = database;
        }

        /// <summary>The text for the key in the loaded language, or null when there is none.</summary>
        public string GetTextValue(string key)
        {
            return key != null && RawTextDatabase.TryGetValue(key, out string value) ? value : null;
        }

        static IEnumerable<string> SupportedLanguageCodes()
        {
            const string prefix = "Language.", suffix = ".resx";
            if (!Directory.Exists(LanguageDataFolder)) return Enumerable.Empty<string>();
            return Directory.GetFiles(LanguageDataFolder)
                .Select(Path.GetFileName)
                .Where(n => n.StartsWith(prefix, StringComparison.Ordinal) && n.EndsWith(suffix, StringComparison.Ordinal)
                    && n.Length > prefix.Length + suffix.Length)
                .Select(n => n.Substring(prefix.Length, n.Length - prefix.Length - suffix.Length));
        }
    }
}
