using System.Xml.Serialization;

namespace WeldaRo.Localization
{
    /// <summary>
    /// One translated text under its key.
    /// </summary>
    public class TranslationItem
    {
        [XmlAttribute("Key")]
        public string Key { get; set; }

        [XmlText]
        public string Value { get; set; }
    }
}
