using UnityEngine;
using UnityEngine.UI;
using System;

namespace SmartLocalization.Editor
{
    /// <summary>
    /// The SmartLocalized class extend the object copy properties
    /// to insert a translate text is easy implement.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {
        Text textObject;
        /// <summary>
        /// The localized key.
        /// </summary>
        public String localizedKey = "INSERT_KEY_HERE";

        /// <summary>
        /// Fills the Text once at Start with the value for localizedKey.
        /// </summary>
        void Start()
        {
            textObject = GetComponent<Text>();
            textObject.text = LocalizationManager.languageManager.GetTextValue(localizedKey);
        }

        /// <summary>
        /// Nothing here subscribes this method. It runs only if something calls it or sends it by
        /// name.
        /// </summary>
        void OnChangeLanguage(LanguageManager languageManager)
        {
            textObject.text = languageManager.GetTextValue(localizedKey);
        }
    }

}
