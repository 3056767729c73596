/*
 * Keeps an error's code and text as a one-row key/value string table, alongside a detail string,
 * and also passes all three to the base exception. Key and Value read the row at index, which
 * starts at zero and is never reassigned, so they return the code and the text. FormatTable joins
 * a table's rows into one string using resolved separators.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;

namespace ErrorReporting
{
    internal class KeyValueTableException : TableErrors.RowTableException
    {
        // One business error: code and text as the only row, the detail text beside it.
        public KeyValueTableException(string code, string text) : this(code, text, null) { }

        public KeyValueTableException(string code, string text, string detail) : base(code, text, detail)
        {
            // The table is one row of two cells: code in column 0 and text in column 1, matching
            // KeyColumn and ValueColumn.
            this.table = new string[,] { { code, text } };
            this.description = detail;
        }

        private const int KeyColumn = 0;
        private const int ValueColumn = 1;
        private string[,] table;
        private int index;
        private string description;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FormatTable(string[,] rows)
        {
            // A null or zero-cell table gives null, not an empty string.
            if (rows == null || rows.Length == 0)
                return null;
            StringBuilder text = new StringBuilder(
                rows[0, KeyColumn] + StringResolver.Resolve(33854) + rows[0, ValueColumn]);
            // Only rows after the first get a leading separator, so two rows produce key0, sep,
            // value0, sep, key1, sep, value1.
            for (int row = 1; row < rows.GetLength(0); row++)
                text.Append(
                    StringResolver.Resolve(33860) + rows[row, KeyColumn] +
                    StringResolver.Resolve(33866) + rows[row, ValueColumn]);
            return text.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Value()
        {
            // Length counts every cell, so an empty array returns null here instead of failing on
            // the index.
            if (table != null && table.Length != 0)
                return table[index, ValueColumn];
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Key()
        {
            if (table != null && table.Length != 0)
                return table[index, KeyColumn];
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Description()
        {
            return description;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[,] Table()
        {
            // Hands back the stored array itself, so a caller that changes a cell also changes
            // what Key and Value return.
            return table;
        }
    }
}
