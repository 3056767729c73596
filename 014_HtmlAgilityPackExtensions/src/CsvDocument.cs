using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace HtmlAgilityPackExtensions
{
    /// <summary>
    /// Represents a CSV (Comma Separated Values) document. 
    /// In this document the first row optionally represents the column names. 
    /// Delimiter character is ‘,’ and new line separator is the <code>System.Environment.NewLine</code>.
    /// </summary>
    public class CsvDocument
    {
        /// <summary>
        /// Empty character.
        /// </summary>
        public static char EMPTY_CHAR;

        /// <summary>
        /// Content of the documet.
        /// </summary>
        ArrayList rows;

        /// <summary>
        /// Quote character used for columns.
        /// </summary>
        char quoteCharacter;

        /// <summary>
        /// Delimiter character.
        /// </summary>
        char delimiterCharacter;

        /// <summary>
        /// The option that specifies whether the document contains header line 
        /// with the column names in the first row.
        /// </summary>
        bool optionColumnsInFirstLine;

        /// <summary>
        /// Gets the <c>ArrayList</c> of document rows.
        /// </summary>
        public ArrayList Rows
        {
            // Data rows only. When OptionColumnsInFirstLine is set, row 0 is the header and is
            // left out. With no loaded content this returns a new empty list.
            get
            {
                ArrayList contentRows = new ArrayList();
                if (rows != null)
                {
                    if (this.OptionColumnsInFirstLine)
                    {
                        if (rows.Count > 0)
                        {
                            // With a single header row, this gives GetRange(1, 0), which is an
                            // empty list, not an error.
                            contentRows = rows.GetRange(1, rows.Count - 1);
                        }
                    }
                    else
                    {
                        contentRows = rows;
                    }
                }
                return contentRows;
            }
        }

        /// <summary>
        /// Gets the <c>ArrayList</c> that represents header.
        /// Empty <c>ArrayList</c> is returned if the <c>OptionColumnInFirstLine</c> option is not set.
        /// </summary>
        public ArrayList Header
        {
            // The first stored row, and only when OptionColumnsInFirstLine is true. Otherwise a
            // fresh empty list.
            get
            {
                ArrayList headerRow = new ArrayList();
                if (rows != null && rows.Count > 0 && this.OptionColumnsInFirstLine)
                {
                    headerRow = (ArrayList)rows[0];
                }
                return headerRow;
            }
        }

        /// <summary>
        /// Gets number of rows in the document.
        /// </summary>
        /// <value>Number of rows. 0 if there are no rows.</value>
        public int CountRows
        {
            // Counts every stored row, including the header row when there is one. Rows.Count is
            // one less in that case.
            get
            {
                int rowsResult = 0;
                if (rows != null)
                {
                    rowsResult = rows.Count;
                }
                return rowsResult;
            }
        }

        /// <summary>
        /// Gets number of columns in the document.
        /// </summary>
        /// <value>Number of columns. 0 if there are no columns.</value>
        public int CountColumns
        {
            // Taken from the width of the first stored row, which is the header when
            // OptionColumnsInFirstLine is set.
            get 
            {
                int columnsResult = 0;
                if (rows != null && rows.Count > 0)
                {
                    columnsResult = ((ArrayList)rows[0]).Count;
                }
                return columnsResult;
            }
        }

        /// <summary>
        /// Gets index of the column in document based on the column name.
        /// </summary>
        /// <param name="columnName">The name of the column that index is searched for.</param>
        /// <example>
        /// Consider the documet that is loaded from the following string.
        /// <code>
        ///   string documentValue =
        ///     "\"name\",\"adress\",\"city\"" +
        ///     Environment.NewLine +
        ///     "\"j,a,n\",\"111\",\"new, york\"" +
        ///     Environment.NewLine +
        ///     "\"g, k\",\"555\",\"dissel\"";
        ///   CsvDocument csv2 = new CsvDocument();
        ///   csv2.QuoteCharacter = '\"';
        ///   csv2.DelimiterCharacter = ',';
        ///   csv2.Load(documentValue);
        /// </code>
        /// Then column index of the column <mono>adress</mono> is.
        /// <code>
        ///   int index = csv2.ColumnIndex("adress");
        /// </code>
        /// This value of index equals 1. <c>OptionColumnsInFirstLine</c> in this case is true.
        /// </example>
        /// <returns>Index of the column. -1 if there are no column with the given name in the document.</returns>
        public int ColumnIndex(String columnName)
        {
            int headerIndex = -1;
            // Without a header row there are no names to match, so the result is always -1.
            if (optionColumnsInFirstLine)
            {
                if (rows != null && rows.Count > 0)
                {
                    ArrayList headerRow = this.Header;
                    for (int i = 0; i < headerRow.Count; i++)
                    {
                        String value = (String)headerRow[i];
                        // Ordinal, case-sensitive match. When a name repeats, the first column
                        // wins.
                        if (value.Equals(columnName))
                        {
                            headerIndex = i;
                            break;
                        }
                    }
                }
            }
            return headerIndex;
        }

        /// <summary>
        /// Gets or sets whether the document contains header line with column names.
        /// If true then the first line of the document is expected to contain header
        /// with column names. False otherwise and columnd names cannot be resolved.
        /// </summary>
        public bool OptionColumnsInFirstLine
        {
            get { return optionColumnsInFirstLine; }
            set { optionColumnsInFirstLine = value; }
        }

        /// <summary>
        /// Gets or sets the character that is used to quote column values in this document.
        /// Null value if columns are not quoted. 
        /// </summary>
        public char QuoteCharacter
        {
            get { return quoteCharacter; }
            set { quoteCharacter = value; }
        }

        /// <summary>
        /// Gets or sets the delimiter character that is used in this document.
        /// </summary>
        public char DelimiterCharacter
        {
            get { return delimiterCharacter; }
            set
            {
                if (value == EMPTY_CHAR)
                {
                    throw new ArgumentException();
                }
                else
                {
                    this.delimiterCharacter = value;
                }
            }
        }

        string newLineSeparator;

        /// <summary>
        /// Gets or sets the new-line separator that is used to separated lines in this document.
        /// </summary>
        public string NewLineSeparator
        {
            get { return newLineSeparator; }
            set { newLineSeparator = value; }
        }

        /// <summary>
        /// Gets the cell (column) value at the row indexed <paramref name="rowIndex"/> 
        /// and column indexed by <paramref name="columnName"/>.
        /// </summary>
        /// <param name="rowIndex">Row index.</param>
        /// <param name="columnName">Column name.</param>
        /// <example>
        /// <code>
        /// // Consider the document loaded from the following string.
        /// string documentValue =
        ///     "\"name\",\"adress\",\"city\"" +
        ///     Environment.NewLine +
        ///     "\"j,a,n\",\"111\",\"new, york\"" +
        ///     Environment.NewLine +
        ///     "\"g, k\",\"555\",\"dissel\"";
        /// 
        /// CsvDocument csv = new CsvDocument();
        /// csv.QuoteCharacter = '\"';
        /// csv.DelimiterCharacter = ',';
        /// csv.Load(documentValue);
        /// 
        /// // Get value.
        /// string value = csv["adress", 1];
        /// 
        /// // The 'value' equals 111.
        /// </code>
        /// </example>
        /// <returns>The value of the cell at the specified row and column.</returns>
        public string this[String columnName, int rowIndex]
        {
            get
            {
                String value = string.Empty;
                int columnIndex = ColumnIndex(columnName);
                // An unknown column name gives an empty string rather than an exception. Row
                // bounds are still checked by the inner indexer.
                if (columnIndex >= 0)
                {
                    value = this[rowIndex, columnIndex];
                }
                return value;
            }
        }

        /// <summary>
        /// Gets the cell value at the given column and row.
        /// Indexes are zero-based.
        /// </summary>
        /// <param name="rowIndex">Row index.</param>
        /// <param name="columnIndex">Column index.</param>
        /// <example>
        /// <code>
        /// // Consider the document loaded from the following string.
        /// string documentValue =
        ///     "\"name\",\"adress\",\"city\"" +
        ///     Environment.NewLine +
        ///     "\"j,a,n\",\"111\",\"new, york\"" +
        ///     Environment.NewLine +
        ///     "\"g, k\",\"555\",\"dissel\"";
        /// 
        /// CsvDocument csv = new CsvDocument();
        /// csv.QuoteCharacter = '\"';
        /// csv.DelimiterCharacter = ',';
        /// csv.Load(documentValue);
        /// 
        /// // Get value.
        /// string value = csv[1,1];
        /// 
        /// // The 'value' equals 111.
        /// </code>
        /// </example>
        /// <returns>The value of the cell at the specified row and column.</returns>
        public string this[int rowIndex, int columnIndex]
        {
            get
            {
                string result = string.Empty;
                // rowIndex is checked against all stored rows, the header included. Negative
                // indexes pass these checks and fail in the underlying list instead.
                if (rowIndex < CountRows)
                {
                    if (columnIndex < this[rowIndex].Count)
                    {
                        // Uses the raw row index, so with a header, index 0 is the header row. In
                        // the example, csv[1,1] is "111" from the first data line.
                        ArrayList row = this[rowIndex];
                        result = (String)row[columnIndex];
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException();
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException();
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the document row at the given index.
        /// Indexes are zero-based.
        /// </summary>
        /// <param name="indexRow">Row index.</param>
        /// <example>
        /// <code>
        /// // Suppose csv is the document.
        /// ArrayList row = csv[1];
        /// // The row now contains the following content: 
        /// //    { "j,a,n", "111", "new, york" }
        /// </code>
        /// </example>
        /// <returns>Document row</returns>
        public ArrayList this[int indexRow]
        {
            get
            {
                ArrayList documentRow = new ArrayList();
                // Indexes the stored rows directly, header included. This is not the Rows view.
                if (indexRow < CountRows)
                {
                    documentRow = (ArrayList)rows[indexRow];
                }
                else
                {
                    throw new ArgumentOutOfRangeException();
                }
                return documentRow;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <c>CsvDocument</c> class.
        /// </summary>
        public CsvDocument()
        {
            // Defaults are a double quote, a comma, a header row, and the platform newline. Set
            // them before Load, because parsing reads them.
            quoteCharacter = '\"';
            delimiterCharacter = ',';
            optionColumnsInFirstLine = true;
            NewLineSeparator = Environment.NewLine;
        }

        /// <summary>
        /// Loads the content of the document by parsing the given string.
        /// </summary>
        /// <param name="document">Document content provided as the string value.</param>
        public void Load(string document)
        {
            loadCSVContent(document);
        }

        /// <summary>
        /// Clears the content of the document.
        /// </summary>
        public void Clear()
        {
            this.rows = new ArrayList();
        }

        /// <summary>
        /// Loads the document content.
        /// </summary>
        private void loadCSVContent(String csvContent)
        {
            // A null or empty document returns before Clear. Any previously loaded rows stay in
            // place.
            if (csvContent == null || csvContent.Equals(""))
            {
                return;
            }
            String[] separators = new String[] { NewLineSeparator };
            // Splits on the whole separator string. A "\n"-only text on a "\r\n" platform comes
            // back as one line.
            String[] lines = csvContent.Split(separators, StringSplitOptions.None);
            // Cleared just before parsing. Header is then empty while the first line is parsed, so
            // that line is never padded, and every later line is padded to its width.
            Clear();
            foreach (String line in lines)
            {
                // Blank lines are skipped, so they never produce empty rows.
                if (line != null && !line.Equals(string.Empty))
                {
                    ArrayList row = parseCSV(line);
                    rows.Add(row);
                }
            }
        }

        /// <summary>
        /// Parses CSV formated line.
        /// </summary>
        private ArrayList parseCSV(String line)
        {
            if (line == null || line.Equals(string.Empty))
            {
                return null;
            }
            ArrayList values = new ArrayList();
            // EMPTY_CHAR is the default char '\0'. That value means "no quoting": fields are split
            // on the delimiter and trimmed.
            if (QuoteCharacter == EMPTY_CHAR)
            {
                // The document is not quoted.
                // Column splitted by Split delimiter char.
                char[] delimiter = new char[] { DelimiterCharacter };
                string[] parsedValues = line.Split(delimiter);
                for (int i = 0; i < parsedValues.Length; i++)
                {
                    parsedValues[i] = parsedValues[i].Trim();
                }
                values.AddRange(parsedValues);
            }
            else
            {
                // The document is quoted.
                StringBuilder currentBuffer = new StringBuilder();
                // Tells an empty field ("" or nothing between delimiters) apart from one with
                // content. Both still add an entry, so a row's field count is always one more than
                // its unquoted delimiters.
                bool currentHasValue = false;
                bool currentInQuote = false;
                // Parse line char by char.
                foreach (Char c in line)
                {
                    // Check if current character is delimiter.
                    if (c == DelimiterCharacter)
                    {
                        // A delimiter inside quotes is part of the value. For example, "new, york"
                        // stays one field.
                        if (currentInQuote)
                        {
                            currentBuffer.Append(c);
                        }
                        else
                        {
                            // Add parsed value.
                            if (currentHasValue)
                            {
                                values.Add(currentBuffer.ToString().Trim());
                            }
                            else
                            {
                                values.Add(string.Empty);
                            }
                            // Clear helper vars.
                            currentHasValue = false; currentBuffer = new StringBuilder();
                        }
                    }
                    // Check if currently parsed char is quote.
                    else if (c == QuoteCharacter)
                    {
                        // An opening quote throws away anything gathered before it in this field.
                        // For example, ab"cd" yields cd.
                        if (!currentInQuote)
                        {
                            // clear value buffer for the currently parsed value.
                            currentBuffer = new StringBuilder();
                        }
                        // Flip the inQuote switch.
                        currentInQuote = !currentInQuote;
                    }
                    // All other characters.
                    else
                    {
                        // raise the has value switch.
                        currentHasValue = true;
                        // append currently parsed value to the buffer. 
                        currentBuffer.Append(c);
                    }
                }
                // Add the last parsed value.
                if (currentHasValue)
                {
                    values.Add(currentBuffer.ToString().Trim());
                }
                else
                {
                    values.Add(string.Empty);
                }
            }
            int docHeaderCount = this.Header.Count;
            if (docHeaderCount > 0)
            {
                // Short rows are padded with empty strings up to the header width, so column
                // indexing stays in range. Longer rows are kept as they are. For example, with a
                // 3-column header, "a" becomes {"a","",""}.
                if (values.Count < docHeaderCount)
                {
                    int iterations = docHeaderCount - values.Count;
                    for (int i = 0; i < iterations; i++)
                    {
                        values.Add(string.Empty);
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Removes row of the document at the given row index.
        /// </summary>
        /// <param name="rowIndex">Index of the row that has to be removed.</param>
        /// <example>
        /// Suppose that there is document loaded from the following string.
        /// <code>
        /// string documentValue =
        ///    "\"name\",\"adress\",\"city\"" +
        ///     Environment.NewLine +
        ///     "\"j,a,n\",\"111\",\"new, york\"" +
        ///     Environment.NewLine +
        ///     "\"g, k\",\"222\",\"london\"";
        /// // Load document.
        /// CsvDocument csv = new CsvDocument();  
        /// csv.QuoteCharacter = '\"'; 
        /// csv.DelimiterCharacter = ','; 
        /// csv.Load(documentValue); 
        /// 
        /// // Remove second row.
        /// csv.RemoveRow(1);
        /// 
        /// // String representation of this document would be:
        /// //   “name”,“adress”,“city”
        /// //   “g, k”,“222”,“london”
        /// </code>
        /// </example>
        public void RemoveRow(int rowIndex)
        {
            // Same raw index as the indexers: with a header, 0 removes the header row itself. In
            // the example, RemoveRow(1) drops the first data line.
            if (rowIndex < this.CountRows)
            {
                rows.RemoveAt(rowIndex);
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
