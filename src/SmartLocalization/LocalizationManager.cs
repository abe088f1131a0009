using System.Collections;
using UnityEngine;

namespace SmartLocalization
{
    public class LocalizationManager : MonoBehaviour
    {
        public static LanguageManager languageManager = null;

        protected IEnumerator LoadLanguage(string url)
        {

            WWW data = new WWW(url);
            yield return data;
            languageManager.ChangeLanguageWithData(data.text, "en");
            Debug.Log("lol");
        }
        private void Awake()
        {

            if (languageManager == null || languageManager.RawTextDatabase.Count == 0)
            {
                languageManager = LanguageManager.Instance;
            }

            SmartCultureInfo systemLanguage = languageManager.GetSupportedSystemLanguage();
            if (systemLanguage != null)
            {
                StartCoroutine(LoadLanguage(GetStreamingAssetsPath() + "/SmartLocal/Data/LanguageData/Language." + systemLanguage.languageCode + ".resx"));
                languageManager.ChangeLanguage(systemLanguage);
            }
            else if (languageManager.NumberOfSupportedLanguages > 0)
            {
                StartCoroutine(LoadLanguage(GetStreamingAssetsPath() + "/SmartLocal/Data/LanguageData/Language.en.resx"));
            }
            else
            {
                Debug.LogError("No languages are created!");

            }

            DontDestroyOnLoad(gameObject);
        }

        private string GetStreamingAssetsPath()
        {
            string path =
#if UNITY_EDITOR
                "file:" + Application.dataPath + "/StreamingAssets";
#elif UNITY_ANDROID
                "jar:file://" + Application.dataPath + "!/assets";
#elif UNITY_IPHONE
                Application.dataPath + "/Raw";
#else
                   "file:" + Application.dataPath + "/StreamingAssets";
#endif
            return path;
        }

        public static implicit operator LanguageManager(LocalizationManager v)
        {
            throw new System.InvalidOperationException("Ignore that error");
        }
    }
}
