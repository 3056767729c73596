namespace Exceptions
{
	using System;

	/// <summary>
	/// An application exception.
	/// </summary>
	internal class ScraperException : ApplicationException {
		/// <summary>
		/// Initializes a new instance of the ScraperException class.
		/// </summary>
		/// <param name="msg">A message explaining the reason for the exception.</param>
        public ScraperException(string msg) : base(msg) { }
	}
}
