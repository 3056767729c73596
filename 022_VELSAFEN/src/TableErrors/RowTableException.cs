/*
 * Exception that stores one code and text pair as a one-row, two-column table, plus an optional
 * detail string. The constructor builds the exception message from the same pair through
 * FormatRows. CurrentName and CurrentValue read the row at currentIndex, which is never changed
 * from 0, so they return that pair.
 */
namespace TableErrors {
	using System;
	using System.Runtime.CompilerServices;
	using System.Text;

	internal class RowTableException : System.ApplicationException {
		private const int NameColumn = 0;
		private const int ValueColumn = 1;

		private string[,] rows;
		private int currentIndex;
		private string detail;

		// One business error: code and text as the only row, the detail text beside it.
		public RowTableException(string code, string text) : this(code, text, null) {
		}

		public RowTableException(string code, string text, string detail)
			: base(FormatRows(new string[,] { { code, text } })) {
			this.rows = new string[,] { { code, text } };
			this.detail = detail;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string FormatRows(string[,] table) {
			// A null or empty table gives a null message.
			if (table == null || table.Length == 0) {
				return null;
			}

			StringBuilder builder = new StringBuilder(table[0, 0] + global::L2uoxdKnYV589Nn4tq.StringLookup.MNvYRA6rfr(34444) + table[0, 1]);
			// Each further row is added after its own separator strings. For the one-row tables
			// the constructor builds, this loop never runs.
			for (int i = 1; i < table.GetLength(0); i++) {
				builder.Append(global::L2uoxdKnYV589Nn4tq.StringLookup.MNvYRA6rfr(34450) + table[i, 0] + global::L2uoxdKnYV589Nn4tq.StringLookup.MNvYRA6rfr(34456) + table[i, 1]);
			}

			return builder.ToString();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public string CurrentValue() {
			// Returns null when there are no rows, otherwise column 1 of the current row.
			if (rows == null || rows.Length == 0) {
				return null;
			}

			return rows[currentIndex, 1];
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public string CurrentName() {
			if (rows == null || rows.Length == 0) {
				return null;
			}

			return rows[currentIndex, 0];
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public string Detail() {
			return this.detail;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public string[,] Rows() {
			// Hands out the stored array itself, so a caller's edits change what CurrentName and
			// CurrentValue return.
			return this.rows;
		}
	}
}
