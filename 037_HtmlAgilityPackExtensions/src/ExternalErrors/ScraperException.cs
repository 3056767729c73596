/*
 * An internal exception that carries only a message, derived from ApplicationException.
 */
using System;

namespace ExternalErrors
	{
	internal class ScraperException : System.ApplicationException
		{
		public ScraperException(string message)
			: base(message)
			{
			}
		}
	}
