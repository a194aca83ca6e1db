/*
 * Defines the Common XML element, carrying session, configuration, license key, schema version, a
 * zip flag and culture as unqualified child elements. The constructor with arguments fills all
 * six, defaulting schema version, zip flag and culture, while the empty one lets XmlSerializer
 * create instances when deserializing.
 */
using System.Xml.Serialization;

namespace DataService.Commands.Common.Soap.Common
{
    [XmlRoot(
        "Common",
        Namespace = "")]
    public class CommonData
    {
        [XmlElement("SessionID",
            Namespace = "")]
        public string SessionId { get; set; }

        [XmlElement("ConfigID",
            Namespace = "")]
        public string ConfigId { get; set; }

        [XmlElement("LicenseKey",
            Namespace = "")]
        public string LicenseKey { get; set; }

        [XmlElement("SchemaVersion",
            Namespace = "")]
        public string SchemaVersion { get; set; }

        /// <summary>
        /// Kept as an int so the flag serializes as 1 or 0 rather than true or false; the
        /// constructor maps its bool argument, so false gives 0.
        /// </summary>
        [XmlElement("ZipAllFiles",
            Namespace = "")]
        public int ZipAllFiles { get; set; }

        [XmlElement("CultureId",
            Namespace = "")]
        public string CultureId { get; set; }

        public CommonData(
            string sessionId,
            string configId,
            string licenseKey,
            string schemaVersion = "1.3",
            bool zipAllFiles = false,
            string cultureId = "de-DE")
        {
            SessionId = sessionId;
            ConfigId = configId;
            LicenseKey = licenseKey;
            SchemaVersion = schemaVersion;
            ZipAllFiles = zipAllFiles ? 1 : 0;
            CultureId = cultureId;
        }

        public CommonData()
        {
        }

        /// <summary>
        /// Changes only the license key, leaving the other values as they were set.
        /// </summary>
        public void SetLicenseKey(string key)
        {
            LicenseKey = key;
        }
    }
}
