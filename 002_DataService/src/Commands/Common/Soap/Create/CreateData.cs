/*
 * Models the Create XML element: an output type plus a Files list, each file numbered as it is
 * added.
 */
using System.Xml.Serialization;

namespace DataService.Commands.Common.Soap.Create
{
    [XmlRoot("Create", Namespace = "")]
    public class CreateData
    {
        [XmlElement("OutputType", Namespace = "")]
        public string OutputType { get; set; }

        [XmlElement("Files", Namespace = "")]
        public FileList FileList { get; set; }

        public CreateData(string outputType)
        {
            FileList = new FileList();
            OutputType = outputType;
        }

        /// <summary>
        /// Chains to the first constructor so FileList exists before AddFile runs; the single file
        /// gets Id 1.
        /// </summary>
        public CreateData(string outputType, File file)
            : this(outputType)
        {
            OutputType = outputType;
            AddFile(file);
        }

        public CreateData()
        {
        }

        /// <summary>
        /// Needs FileList, which the empty constructor leaves null.
        /// </summary>
        public void AddFile(File file)
        {
            FileList.AddFile(file);
        }
    }
}
