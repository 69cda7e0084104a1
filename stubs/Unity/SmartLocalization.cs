// Replacement for the SmartLocalization plug-in: LanguageManager reads the project's language files,
// Localization/Language.<code>.json beside the program (flat JSON objects of key and text).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
        public SmartCultureInfo(string languageCode) { this.languageCode = languageCode; }
    }

    public class LanguageManager : MonoBehaviour
    {
        static LanguageManager instance;
        Dictionary<string, string> texts;

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<LanguageManager>();
                if (instance == null) instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
                return instance;
            }
        }

        static string FilePath(string languageCode)
        {
            return Path.Combine(System.AppContext.BaseDirectory, "Localization", "Language." + languageCode + ".json");
        }

        public void ChangeLanguage(string languageCode)
        {
            texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath(languageCode)));
            CurrentlyLoadedCulture = new SmartCultureInfo(languageCode);
        }

        /// <summary>The text in the loaded language (English until another is chosen); null for an unknown key.</summary>
        public string GetTextValue(string key)
        {
            if (texts == null) ChangeLanguage("en");
            return texts.TryGetValue(key, out string text) ? text : null;
        }

        /// <summary>The system's language when a file exists for it, else null.</summary>
        public SmartCultureInfo GetSupportedSystemLanguage()
        {
            string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            return File.Exists(FilePath(code)) ? new SmartCultureInfo(code) : null;
        }
    }
}
