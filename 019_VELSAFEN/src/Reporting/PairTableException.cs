namespace Reporting
{
	using System;
	using System.Text;

	/// <summary>
	/// An exception that carries a table of key/value pairs.
	/// </summary>
	internal class PairTableException : TableErrors.RowTableException
	{
		// One business error: code and text as the only row, the detail text beside it.
		public PairTableException(string code, string text) : this(code, text, null) { }

		public PairTableException(string code, string text, string detail) : base(code, text, detail)
		{
			this.pairs = new string[,] { { code, text } };
			this.title = detail;
		}

		/// <summary>
		/// Column holding the key of each pair.
		/// </summary>
		private const int KeyColumn = 0;

		/// <summary>
		/// Column holding the value of each pair.
		/// </summary>
		private const int ValueColumn = 1;

		/// <summary>
		/// Holds the table of pairs.
		/// </summary>
		private string[,] pairs = null;

		/// <summary>
		/// The index of the current pair.
		/// </summary>
		private int currentIndex = 0;

		/// <summary>
		/// The title of the exception.
		/// </summary>
		private string title = null;

		/// <summary>
		/// Converts the pair table into one string.
		/// </summary>
		/// <param name="causes">The table of pairs.</param>
		private static string JoinPairs(string[,] causes) 
		{
			if (causes == null || causes.Length == 0)  return null;
			// Seeds the builder with the first pair so the separator is placed only between pairs,
			// never before the first one.
			StringBuilder causes4Html = new StringBuilder(causes[0,KeyColumn] + uLI5BuWCnjqS31JRxB.cIs7y12veGlSUyPbea.ogagTxWBtq(47078) + causes[0,ValueColumn]);
			// GetLength(0) counts rows, while Length counts every cell; with 3 pairs they are 3
			// and 6.
			for (int i = 1; i < causes.GetLength(0); ++i)  causes4Html.Append(uLI5BuWCnjqS31JRxB.cIs7y12veGlSUyPbea.ogagTxWBtq(47084) + causes[i,KeyColumn] + uLI5BuWCnjqS31JRxB.cIs7y12veGlSUyPbea.ogagTxWBtq(47090) + causes[i,ValueColumn]);
			return causes4Html.ToString();
		}
		
		/// <summary>
		/// The value of the current pair.
		/// </summary>
		public string CurrentValue() 
		{
			// Length counts every cell, so this check also catches a table with zero rows;
			// currentIndex is not checked against the row count.
			if (pairs == null || pairs.Length == 0)  return null;
			return pairs[currentIndex,ValueColumn];
		}
		
		/// <summary>
		/// The key of the current pair.
		/// </summary>
		public string CurrentKey() 
		{
			if (pairs == null || pairs.Length == 0)  return null;
			return pairs[currentIndex,KeyColumn];
		}

		/// <summary>
		/// The title of the exception.
		/// </summary>
		public string Title() {
			return title;
		}

		/// <summary>
		/// Returns the table of pairs.
		/// </summary>
		public string[,] GetPairs() {
			// Returns the table itself, not a copy, so changes by the caller show up in CurrentKey
			// and CurrentValue.
			return pairs;
		}

	}
}
