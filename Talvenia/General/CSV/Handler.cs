using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Talvenia.General.CSV
{
    /// <summary>
    /// The rows of a CSV file (comma-separated; a field in double quotes may hold commas, line breaks
    /// and doubled quotes). Blank lines are skipped. A file of more than maxRowCount rows is not kept:
    /// MaxRowCountExceeded is set and Count is 0.
    /// </summary>
    public class Handler
    {
        private readonly List<Row> rows = new List<Row>();

        public Handler(byte[] fileData, int maxRowCount)
        {
            string text;
            // The detectEncodingFromByteOrderMarks flag is true, so a byte-order mark overrides
            // Encoding.Default.
            using (StreamReader reader = new StreamReader(new MemoryStream(fileData), Encoding.Default, true))
            {
                text = reader.ReadToEnd();
            }

            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            StringBuilder line = new StringBuilder();
            bool quoted = false;
            // The loop runs one step past the end and reads a '\n' there, so the last row is kept
            // even without a final line break.
            for (int i = 0; i <= text.Length; i++)
            {
                char c = i < text.Length ? text[i] : '\n';
                if (quoted)
                {
                    // Inside quotes, a doubled quote is one literal quote. The field gets one
                    // quote, and the row text gets both (here and below).
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append(c);
                        line.Append(c);
                        i++;
                    }
                    else if (c == '"')
                        quoted = false;
                    else
                        field.Append(c);
                    line.Append(c);
                }
                else if (c == '"')
                {
                    // A quote opens quoting anywhere in a field, not only at its start.
                    quoted = true;
                    line.Append(c);
                }
                else if (c == ',')
                {
                    fields.Add(field.ToString());
                    field.Clear();
                    line.Append(c);
                }
                else if (c == '\r' || c == '\n')
                {
                    // Only an empty line is skipped. A line of commas alone gives a row of empty
                    // fields.
                    if (line.Length > 0)
                    {
                        fields.Add(field.ToString());
                        rows.Add(new Row(fields.ToArray(), line.ToString()));
                    }
                    fields.Clear();
                    field.Clear();
                    line.Clear();
                }
                else
                {
                    field.Append(c);
                    line.Append(c);
                }
            }

            // Rows are counted after the whole file is parsed, and blank lines don't count.
            // Exactly maxRowCount rows are kept.
            if (rows.Count > maxRowCount)
            {
                MaxRowCountExceeded = true;
                rows.Clear();
            }
        }

        public bool MaxRowCountExceeded { get; private set; }

        public int Count
        {
            get { return rows.Count; }
        }

        public Row this[int index]
        {
            get { return rows[index]; }
        }

        /// <summary>
        /// One row: its fields, and its text as it stood in the file.
        /// </summary>
        public class Row
        {
            private readonly string[] columns;
            private readonly string text;

            internal Row(string[] columns, string text)
            {
                this.columns = columns;
                this.text = text;
            }

            public int ColumnCount
            {
                get { return columns.Length; }
            }

            public string this[int index]
            {
                get { return columns[index]; }
            }

            public override string ToString()
            {
                return text;
            }
        }
    }
}
