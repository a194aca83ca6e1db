/*
 * Models the Configuration XML element: one assembly holding part elements, each with model and
 * language attributes, a paramList of name/value params and a transformation of rotate and
 * translate points. A configuration is built from a first Part, further parts are appended with
 * AddPart, and params are added to a part with AddParam. The constructors that take arguments
 * create every nested list and object. The empty constructors of ConfigurationData, Assembly and
 * Part leave their members null for XmlSerializer to fill.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DataService.Commands.Common.Soap.Configuration
{
    [XmlRoot("Configuration",
        Namespace = "")]
    public class ConfigurationData
    {
        [XmlElement("assembly",
            Namespace = "")]
        public Assembly Assembly { get; set; }

        public ConfigurationData(Part part)
        {
            Assembly = new Assembly(part);
        }

        public ConfigurationData()
        {
        }

        /// <summary>
        /// Needs Assembly to be set, which only the Part constructor does; after the empty
        /// constructor Assembly is null and this call throws.
        /// </summary>
        public void AddPart(Part part)
        {
            Assembly.Add(part);
        }
    }

    [XmlRoot("assembly", Namespace = "")]
    public class Assembly
    {
        /// <summary>
        /// XmlElement on a list writes each Part as a repeated part element directly under
        /// assembly, with no wrapping element.
        /// </summary>
        [XmlElement("part", Namespace = "")]
        public List<Part> Parts { get; set; }

        public Assembly(Part part)
        {
            Parts = new List<Part>();
            Parts.Add(part);
        }

        public Assembly()
        {
        }

        /// <summary>
        /// Needs Parts to exist, which the Part constructor creates and the empty constructor does
        /// not.
        /// </summary>
        public void Add(Part part)
        {
            Parts.Add(part);
        }
    }

    /// <summary>
    /// XmlRoot only names the element when Part is serialized on its own; inside Assembly the
    /// XmlElement attribute there sets the name.
    /// </summary>
    [XmlRoot("part", Namespace = "")]
    public class Part
    {
        [XmlAttribute("nLang")]
        public string Language { get; set; }

        [XmlAttribute("model")]
        public string Model { get; set; }

        [XmlElement("paramList", Namespace = "")]
        public ParamList Params { get; set; }

        [XmlElement("transformation", Namespace = "")]
        public Transform Transform { get; set; }

        /// <summary>
        /// Always creates an empty ParamList and a Transform, so a part built here serializes with
        /// both child elements, and AddParam can be called right away.
        /// </summary>
        public Part(string model,
            string language = "de-DE",
            Transform transform = null)
        {
            Model = model;
            Language = language;
            Params = new ParamList();
            Transform = CreateTransformIfNull(transform);
        }

        public Part()
        {
        }

        public void AddParam(Param param)
        {
            Params.AddParam(param);
        }

        /// <summary>
        /// Returns the given transform unchanged, or a new one whose rotate and translate points
        /// are filled in by the Transform constructor.
        /// </summary>
        private Transform CreateTransformIfNull(Transform transformation)
        {
            if (transformation != null)
            {
                return transformation;
            }

            return new Transform();
        }
    }

    [XmlRoot(
        "transformation",
        Namespace = "")]
    public class Transform
    {
        [XmlElement("rotate", Namespace = "")]
        public Point3D Rotate { get; set; }

        [XmlElement("translate", Namespace = "")]
        public Point3D Translate { get; set; }

        public Transform(
            Point3D rotate = null,
            Point3D translate = null)
        {
            Rotate = CreateNewPointIfEmpty(rotate);
            Translate = CreateNewPointIfEmpty(translate);
        }

        /// <summary>
        /// Chains to the main constructor, so even a deserialized Transform starts with both points
        /// created before XmlSerializer overwrites them.
        /// </summary>
        public Transform()
            : this(null, null)
        {
        }

        private Point3D CreateNewPointIfEmpty(Point3D point)
        {
            if (point != null)
            {
                return point;
            }

            return new Point3D();
        }
    }

    [XmlRoot("paramList", Namespace = "")]
    public class ParamList
    {
        /// <summary>
        /// XmlSerializer writes this bool attribute as "true" or "false"; it defaults to false.
        /// </summary>
        [XmlAttribute("order", Namespace = "")]
        public bool Order { get; set; }

        [XmlElement("param", Namespace = "")]
        public List<Param> Params { get; set; }

        public ParamList(
            bool order = false)
        {
            Order = order;
            Params = new List<Param>();
        }

        /// <summary>
        /// Chains to the bool constructor so Params is never null after construction and AddParam
        /// cannot fail on a new list.
        /// </summary>
        public ParamList()
            : this(false)
        {
        }

        public void AddParam(Param param)
        {
            Params.Add(param);
        }
    }

    /// <summary>
    /// This root name only applies when Param is serialized alone; inside ParamList the element is
    /// written as param, per the XmlElement there.
    /// </summary>
    [XmlRoot(
        "Param",
        Namespace = "")]
    public class Param
    {
        [XmlAttribute("name", Namespace = "")]
        public string Name { get; set; }

        [XmlAttribute("value", Namespace = "")]
        public string Value { get; set; }

        public Param(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public Param()
        {
        }
    }
}
