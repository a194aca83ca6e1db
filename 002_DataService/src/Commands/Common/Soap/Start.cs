using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace DataService.Commands.Common.Soap
{
    /// <summary>
    /// Root Node of Soap Envelope.
    /// Please use SetData(Payload payload) to fill this together
    /// with your Payload-Object.
    /// </summary>
    [XmlRoot("Start",
        Namespace = "http://cadclick.com/ccCatalog/WebServices")]
    public class Start<Payload>
    {
        [XmlIgnore]
        public string XmlContent { get; set; }

        /// <summary>
        /// Writes XmlContent as the CDATA section it holds, so the envelope does not escape its
        /// markers as text.
        /// </summary>
        [XmlElement("xmlContent", Namespace = "http://cadclick.com/ccCatalog/WebServices")]
        public XmlCDataSection XmlContentSection
        {
            get => XmlContent == null ? null : new XmlDocument().CreateCDataSection(XmlContent.Substring(9, XmlContent.Length - 12));
            set => XmlContent = "<![CDATA[" + value.Value + "]]>";
        }

        public Start(Payload payload)
        {
            SetData(payload);
        }

        public Start()
        {
        }

        public void SetData(Payload payload)
        {
            // Serializes the payload and wraps it in a CDATA section so the nested XML travels as
            // text inside xmlContent; calling it again replaces the previous content.
            using (MemoryStream memStream = new MemoryStream())
            using (StreamWriter streamWriter = new StreamWriter(memStream))
            {
                // Payload must be a public type with a parameterless constructor, or XmlSerializer
                // throws here.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(Payload));
                xmlSerializer.Serialize(streamWriter, payload);
                memStream.Seek(0, SeekOrigin.Begin);

                // GetBuffer can be longer than the written data, so only Length bytes are decoded.
                // StreamWriter defaults to UTF-8, which matches the decoding here.
                XmlContent = "<![CDATA[" + Encoding.UTF8.GetString(memStream.GetBuffer(), 0, (int)memStream.Length) + "]]>";
            }
        }
    }
}
