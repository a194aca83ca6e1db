using System.Collections.Generic;

namespace WeldaRo.Views.Style
{
    /// <summary>
    /// One host attribute chosen for the placed products, with the value to write.
    /// </summary>
    public class Attribute
    {
        public int AttributeId { get; set; }
        public string AttributeName { get; set; }
        public string AttributeType { get; set; }
        public string InputValue { get; set; }
        public List<string> PossibleValues { get; set; }
    }
}
