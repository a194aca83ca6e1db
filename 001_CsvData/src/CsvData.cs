/*
 * Reads a delimited text file, drops a set number of leading lines, takes the next line as column
 * names and splits every later line into cells, then hands header and rows to the subclass through
 * DataParsed. GetIndex looks up positions in the stored header, so it depends on LoadData having
 * run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace CsvData
{
    public abstract class CsvData
    {
        private readonly char delimiter = ';';
        /// <summary>
        /// Count of leading lines dropped before the header line.
        /// </summary>
        private readonly int skip;
        private List<string> header;


        public CsvData(char delimiter= ';', int skip = 0)
        {
            this.delimiter = delimiter;
            this.skip = skip;
        }

        public void LoadData(string path)
        {
            if(!File.Exists(path))
            {
                throw new FileNotFoundException("CSV File " + path + " not found");
            }

            string[] lines;
            try
            {
                lines = File.ReadAllLines(path, Encoding.Default);
            }
            catch (IOException e)
            {
                MessageBox.Show("File "+ path+ " open  error. \nMessage:" +e.Message);
                // On a read failure DataParsed is not called and the header keeps its earlier
                // value.
                return;
            }

            lines = lines.Skip(skip).ToArray();

            // An empty file, or one with no line past the skipped ones, gives no header and no rows.
            header = new List<string>(lines.Length > 0 ? lines[0].Split(delimiter) : new string[0]);

            // With skip 2 on a five-line file, line three is the header and lines four and five
            // become rows.
            lines = lines.Skip(1).ToArray();

            var rows = lines.Select(line => line.Split(delimiter)).ToArray();

            DataParsed(header, rows);
        }

        protected abstract void DataParsed(List<string> header, string[][] data);

        public int GetIndex(string header)
        {
            // Returns -1 for an absent name; the match is exact and case-sensitive.
            return this.header.IndexOf(header);
        }

        public int AsInt(string cell)
        {
            return int.Parse(cell);
        }

        public double AsDouble(string cell)
        {
            // Unparsable text yields 0; invariant culture makes the dot the decimal separator.
            double.TryParse(cell, NumberStyles.Any, CultureInfo.InvariantCulture, out var s);
            return s;
        }
    }
}
