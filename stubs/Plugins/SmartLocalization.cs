// Stand-in for the SmartLocalization plug-in: reads Resources/SmartLocalizationLanguage/Language.<code>.resx
// beside the game's assembly (plain resx), falling back to English for a language with no file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager languageManager);

    public class SmartCultureInfo
    {
        public string languageCode;
    }

    public class LanguageManager
    {
        static LanguageManager instance;
        Dictionary<string, string> texts;

        /// <summary>Made at first use, with English loaded.</summary>
        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                    instance.Load("en");
                }
                return instance;
            }
        }

        public event ChangeLanguageEventHandler OnChangeLanguage;

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        public void ChangeLanguage(string languageCode)
        {
            Load(File.Exists(PathOf(languageCode)) ? languageCode : "en");
            if (OnChangeLanguage != null)
                OnChangeLanguage(this);
        }

        /// <summary>The text of that key in the loaded language, or null when it has none.</summary>
        public string GetTextValue(string key)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : null;
        }

        static string PathOf(string languageCode)
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources", "SmartLocalizationLanguage", "Language." + languageCode + ".resx");
        }

        void Load(string languageCode)
        {
            texts = XDocument.Load(PathOf(languageCode)).Root.Elements("data")
                .ToDictionary(d => (string)d.Attribute("name"), d => (string)d.Element("value"));
            CurrentlyLoadedCulture = new SmartCultureInfo { languageCode = languageCode };
        }
    }
}
