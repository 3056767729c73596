/*
 * Wraps a business error in a key/value table with a cursor row. The constructors build one row
 * from code and text and keep the detail as the label, and the accessors read the cursor row, the
 * label or the whole table.
 */
using System;
using System.Text;

namespace Reporting.Tables
{

    class RowTableException : TableErrors.RowTableException
    {
        // One business error: code and text as the only row, the detail text beside it.
        public RowTableException(string code, string text) : this(code, text, null) { }

        public RowTableException(string code, string text, string detail) : base(code, text, detail)
        {
            // Column 0 holds the code and column 1 the text, matching KeyColumn and ValueColumn.
            this.rows = new string[,] { { code, text } };
            this.label = detail;
        }

        const int KeyColumn = 0;
        const int ValueColumn = 1;

        string[,] rows;
        /// <summary>
        /// Never assigned here, so it stays 0 and the accessors read the first row.
        /// </summary>
        int currentIndex;
        string label;

        static string FormatRows (string[,] table)
        {
            // A null or cell-less table gives null rather than an empty string.
            if (table == null || table.Length == 0) return null;
            // The first pair starts the text, then each later row is appended with its own
            // separators, all taken from ScraperStrings.
            StringBuilder text = new StringBuilder (table[0, KeyColumn] + ScraperStrings.E9BDTaaGfN(38646) + table[0, ValueColumn]);
            for (int row = 1 ; row < table.GetLength(0) ; row++)
                text.Append (ScraperStrings.E9BDTaaGfN(38652) + table[row, KeyColumn] + ScraperStrings.E9BDTaaGfN(38658) + table[row, ValueColumn]);
            
            return text.ToString();
        }

        public string CurrentValue()
        {
            // Length counts cells, so an empty table returns null instead of indexing out of
            // range.
            if (rows != null && rows.Length != 0)
                return rows[currentIndex, ValueColumn];
            else
                return null;
        }

        public string CurrentKey()
        {
            if (rows != null && rows.Length != 0)
                return rows[currentIndex, KeyColumn];
            else
                return null;
        }

        public string Label ()
        {
            return label;
        }

        /// <summary>
        /// Returns the stored array itself, so caller edits change what CurrentKey and CurrentValue
        /// return.
        /// </summary>
        public string[,] GetRows()
        {
            return rows;
        }
    }
}
