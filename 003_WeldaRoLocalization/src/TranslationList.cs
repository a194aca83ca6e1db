/*
 * Holds one translation's key/value items as read by XmlSerializer and answers lookups by key.
 * ConvertToMap must run after deserialization, because until then the dictionary is null and both
 * indexers throw.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;

namespace WeldaRo.Localization
{
    [XmlRoot("Translations", Namespace = "")]
    public class TranslationList
    {
        private Dictionary<string, string> translations;

        [XmlElement("Translation", Namespace = "")]
        public List<TranslationItem> Items { get; set; } = new List<TranslationItem>();

        public string this[String key]
        {
            get
            {
                if (translations.ContainsKey(key))
                {
                    return translations[key];
                }

                // A missing key returns the key itself, so untranslated text shows its key.
                return key;
            }
        }

        public string this[String key, String def]
        {
            get
            {
                if (translations.ContainsKey(key))
                {
                    return translations[key];
                }

                // Here a missing key returns the caller's fallback instead.
                return def;
            }
        }

        public void ConvertToMap()
        {
            translations = new Dictionary<string, string>();

            foreach (var translation in Items)
            {
                // For a repeated key the first value is kept, and a message box reports each later
                // duplicate.
                if (translations.ContainsKey(translation.Key))
                {
                    MessageBox.Show(
                        "Error while loading the translation table (key '" + translation.Key + "' has a double entry)");
                }
                else
                {
                    translations.Add(translation.Key, translation.Value);
                }
            }
        }
    }
}
