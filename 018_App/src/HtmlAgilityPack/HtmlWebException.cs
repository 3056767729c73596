using System;

namespace HtmlAgilityPack
{
	/// <summary>
	/// Represents a special exception class.
	/// </summary>
	public class HtmlWebException : System.Exception
	{
		/// <summary>
		/// Only the message is kept; no inner exception is carried.
		/// </summary>
		public HtmlWebException(string message):base(message)
		{
		}
	}
}
