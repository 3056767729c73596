using System;

namespace ScraperErrors
{
	/// <summary> Exception raised by the scraper </summary>
	internal class ScraperException : System.ApplicationException
	{
		/// <summary>
		/// Carries only a message; no inner exception is kept.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public ScraperException(string aMessage) : base(aMessage)
		{
		}
	}
}
