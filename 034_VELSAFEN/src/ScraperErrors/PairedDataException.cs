/*
 * Carries an error as a table of key-value pairs plus a detail text, built on a row-table
 * exception base. Both constructors store the code and text as one pair in row 0 and keep the
 * detail. The current index is never changed here and stays at 0, so CurrentKey and CurrentValue
 * read that first row. FormatPairs can join any pair table into one string using looked-up
 * separator texts.
 */
using System;
using System.Linq;
using System.Text;

namespace ScraperErrors
{
    internal class PairedDataException : TableErrors.RowTableException
    {
        // One business error: code and text as the only row, the detail text beside it.
        public PairedDataException(string code, string text) : this(code, text, null) { }

        public PairedDataException(string code, string text, string detail) : base(code, text, detail)
        {
            // A one-row table gives Length 2 and GetLength(0) 1, so the checks in CurrentKey and
            // CurrentValue pass.
            this.pairs = new string[,] { { code, text } };
            this.detail = detail;
        }

        const int KeyColumn = 0;
        const int ValueColumn = 1;

        // Tabelle aus Schlüssel-Wert-Paaren.
        string[,] pairs;
        // Index des aktuellen Paares.
        int currentIndex;
        string detail;

        // Fügt alle Paare zu einer einzelnen Zeichenfolge zusammen.
        static string FormatPairs(string[,] ParamArray)
        {
            if ((ParamArray == null) || (ParamArray.Length == 0))
                return null;

            System.Text.StringBuilder StringBuilder1 = new System.Text.StringBuilder(ParamArray[0, 0]
                        + StringLookup.StringLookup.GetString(87134) + ParamArray[0, 1]);

            // Starts at row 1 because row 0 already seeded the builder; for three rows, rows 1 and
            // 2 each add a separator, key, separator and value.
            for (int loopCodePrimer = 1; loopCodePrimer <= ParamArray.GetLength(0) - 1; loopCodePrimer++)
                StringBuilder1.Append(StringLookup.StringLookup.GetString(87140)
                            + ParamArray[loopCodePrimer, 0] + StringLookup.StringLookup.GetString(87146)
                            + ParamArray[loopCodePrimer, 1]);

            return StringBuilder1.ToString();
        }

        // Wert des aktuellen Paares.
        public string CurrentValue()
        {
            // With a table present, currentIndex must be below its row count or the read throws.
            if ((pairs != null) && (pairs.Length != 0))
                return pairs[currentIndex, 1];
            else
                return null;
        }

        // Schlüssel des aktuellen Paares.
        public string CurrentKey()
        {
            if ((pairs != null) && (pairs.Length != 0))
                return pairs[currentIndex, 0];
            else
                return null;
        }

        public string Detail()
        {
            return detail;
        }

        /// <summary>
        /// Returns the stored array itself, so changes made by a caller show up in this exception.
        /// </summary>
        public string[,] Pairs()
        {
            return pairs;
        }
    }
}
