// Stand-in for SmartLocalization's LanguageManager: reads the app's texts from the language file
// that ships with the main code (DinoApp/Resources/Localization/Language.resx).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SmartLocalization
{
    public class LanguageManager
    {
        static LanguageManager s_instance;
        readonly Dictionary<string, string> m_texts;

        LanguageManager()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", "Language.resx");
            m_texts = XDocument.Load(file).Root.Elements("data")
                .ToDictionary(d => (string)d.Attribute("name"), d => (string)d.Element("value"));
        }

        public static LanguageManager Instance { get { return s_instance ?? (s_instance = new LanguageManager()); } }

        /// <summary>The text of a key; an unknown key gives back the key.</summary>
        public string GetTextValue(string key)
        {
            string v;
            return m_texts.TryGetValue(key, out v) ? v : key;
        }
    }
}
