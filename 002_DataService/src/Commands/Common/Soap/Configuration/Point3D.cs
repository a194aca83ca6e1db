using System.Xml.Serialization;

namespace DataService.Commands.Common.Soap.Configuration
{
    /// <summary>
    /// A rotation or translation of a part, written as the attributes x, y and z.
    /// </summary>
    [XmlRoot("point", Namespace = "")]
    public class Point3D
    {
        [XmlAttribute("x", Namespace = "")]
        public double X { get; set; }

        [XmlAttribute("y", Namespace = "")]
        public double Y { get; set; }

        [XmlAttribute("z", Namespace = "")]
        public double Z { get; set; }

        public Point3D()
        {
        }
    }
}
