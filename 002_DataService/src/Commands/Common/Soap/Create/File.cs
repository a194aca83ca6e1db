/*
 * Models the Files list of a Create request: each File has a format, a name and driver option
 * settings given as id/value pairs. FileList numbers files as they are appended, and File hashes
 * its name, format and settings together.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace DataService.Commands.Common.Soap.Create
{
    [XmlRoot("Files", Namespace = "")]
    public class FileList
    {
        [XmlElement("File", Namespace = "")]
        public List<File> Files { get; set; }

        public FileList()
        {
            Files = new List<File>();
        }

        /// <summary>
        /// Overwrites any Id already on the file with its 1-based position at add time: the first
        /// file gets 1, the second 2.
        /// </summary>
        public void AddFile(File file)
        {
            file.Id = Files.Count + 1;
            Files.Add(file);
        }
    }

    [XmlRoot("Setting", Namespace = "")]
    public class Setting
    {
        [XmlAttribute("id")]
        public string Id { get; set; }

        [XmlAttribute("value")]
        public string Value { get; set; }
    }

    [XmlRoot("DriverOptions", Namespace = "")]
    public class DriverOptions
    {
        [XmlElement("Setting", Namespace = "")]
        public List<Setting> Settings { get; set; } = new List<Setting>();
    }

    [XmlRoot("FileSettings", Namespace = "")]
    public class FileSettings
    {
        [XmlElement("DriverOptions")]
        public DriverOptions DriverOptions { get; set; } = new DriverOptions();
    }

    [XmlRoot("File", Namespace = "")]
    public class File
    {
        [XmlAttribute("id")]
        public int Id { get; set; }

        [XmlElement("FileFormat")]
        public string Format { get; set; }

        [XmlElement("FileName")]
        public string Name { get; set; }

        /// <summary>
        /// The initializers here and in FileSettings mean DriverOptions.Settings exists even after
        /// the empty constructor, so AddSetting can always append.
        /// </summary>
        [XmlElement("FileSettings")]
        public FileSettings FileSettings { get; set; } = new FileSettings();

        public File(string format, string name)
        {
            Format = format;
            Name = name;
        }

        public File()
        {
        }

        public void AddSetting(string id, string val)
        {
            FileSettings.DriverOptions.Settings.Add(new Setting { Id = id, Value = val });
        }

        public override int GetHashCode()
        {
            // XOR is order-independent, so setting order does not change the hash, and two
            // identical settings cancel each other out to 0.
            int optionsHash = FileSettings.DriverOptions.Settings.Aggregate(0,
                (x, y) => x ^ (y.Id.GetHashCode() ^ y.Value.GetHashCode()));

            return Name.GetHashCode() ^ Format.GetHashCode() ^ optionsHash;
        }
    }
}
