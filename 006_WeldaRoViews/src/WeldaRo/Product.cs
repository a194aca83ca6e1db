using System.Collections.Generic;

namespace WeldaRo
{
    /// <summary>
    /// The product chosen in the palette, with its attributes by name.
    /// </summary>
    public class Product
    {
        public Dictionary<string, string> Data { get; set; } = new Dictionary<string, string>();

        public static bool HasAttribute(Dictionary<string, string> data, string name) => data.ContainsKey(name);

        public static string GetAttributeValue(Dictionary<string, string> data, string name) => data[name];
    }
}
