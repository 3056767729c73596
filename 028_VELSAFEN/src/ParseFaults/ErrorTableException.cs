using System;
using System.Text;

namespace ParseFaults
{
	/// <summary> Exception carrying a table of key/value rows </summary>
	internal class ErrorTableException : TableErrors.RowTableException
	{
		// One business error: code and text as the only row, the detail text beside it.
		public ErrorTableException(string code, string text) : this(code, text, null) { }

		public ErrorTableException(string code, string text, string detail) : base(code, text, detail)
		{
			this.rows = new string[,] { { code, text } };
			this.summary = detail;
		}

		// Declarations
		private const int KeyColumn = 0;
		private const int ValueColumn = 1;
		private string[,] rows;
		private int currentIndex;
		private string summary;

		/// <summary> Joins all rows into one text </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]private static string FormatRows(string[,] aLogFacts)
		{
			// A null or empty table gives null instead of empty text.
			if (aLogFacts == null || aLogFacts.Length == 0) return null;

			// The first row is written without a leading separator, and every later row is
			// prefixed with one, so "k0?v0", "k1?v1" joins as row0 + sep + row1.
			StringBuilder dd = new StringBuilder(aLogFacts[0, 0] + StringLookup.StringResolver.xCnqVSnial(43862) + aLogFacts[0, 1]);
			for (int i = 1; i < aLogFacts.GetLength(0); i++) dd.Append(StringLookup.StringResolver.xCnqVSnial(43868) + aLogFacts[i, 0] + StringLookup.StringResolver.xCnqVSnial(43874) + aLogFacts[i, 1]);

			return dd.ToString();
		}

		/// <summary> Value of the current row </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public string CurrentValue()
		{
			// currentIndex must lie within the row count; it is not range-checked here.
			if (this.rows != null && this.rows.Length > 0) return this.rows[this.currentIndex, ValueColumn];

			return null;
		}

		/// <summary> Key of the current row </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public string CurrentKey()
		{
			// Same range precondition on currentIndex as CurrentValue.
			if (this.rows != null && this.rows.Length > 0) return this.rows[this.currentIndex, KeyColumn];

			return null;
		}

		/// <summary> Summary text </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public string Summary()
		{
			return this.summary;
		}

		/// <summary> All rows </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public string[,] Rows()
		{
			// Returns the internal array itself, so callers that change it change this exception's
			// rows.
			return this.rows;
		}
	}
}
