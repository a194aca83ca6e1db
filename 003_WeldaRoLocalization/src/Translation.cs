using System.Collections.Generic;
using System.Xml.Serialization;
using WeldaRo.Localization;

namespace Localization
{
    /// <summary>
    /// One translation file: the cultures it serves and its translated texts.
    /// </summary>
    [XmlRoot("Translation", Namespace = "")]
    public class Translation
    {
        [XmlElement("Cultures", Namespace = "")]
        public CultureList Cultures { get; set; }

        [XmlElement("Translations", Namespace = "")]
        public TranslationList Translations { get; set; }

        /// <summary>
        /// Usable only after ConvertToMap has run.
        /// </summary>
        public string this[string key] => Translations[key];

        public void ConvertToMap()
        {
            Translations.ConvertToMap();
        }
    }

    [XmlRoot("Cultures", Namespace = "")]
    public class CultureList
    {
        [XmlElement("Culture", Namespace = "")]
        public List<string> Culture { get; set; }
    }
}
