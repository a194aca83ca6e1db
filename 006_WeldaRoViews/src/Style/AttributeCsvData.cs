using System.Collections.Generic;

namespace WeldaRo.Views.Style
{
    /// <summary>
    /// Reads the attribute mapping: the columns AttributeId, Value and Type of each row.
    /// </summary>
    public class AttributeCsvData : CsvData.CsvData
    {
        private static List<(int, string, string, bool)> attributes = new List<(int, string, string, bool)>();

        protected override void DataParsed(List<string> header, string[][] data)
        {
            int id = GetIndex("AttributeId");
            int value = GetIndex("Value");
            int type = GetIndex("Type");

            var rows = new List<(int, string, string, bool)>();
            foreach (string[] row in data)
            {
                rows.Add((AsInt(row[id]), row[value], row[type], false));
            }
            attributes = rows;
        }

        /// <summary>
        /// The (id, value, type, false) rows of the last file read, as a new list each call.
        /// </summary>
        public static List<(int, string, string, bool)> GetList()
        {
            return new List<(int, string, string, bool)>(attributes);
        }
    }
}
