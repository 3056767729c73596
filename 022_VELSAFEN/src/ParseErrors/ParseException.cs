/*
 * Exception type that only passes its message to ApplicationException.
 */
namespace ParseErrors {
	using System;
	using System.Runtime.CompilerServices;

	internal class ParseException : ApplicationException {
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ParseException(string message) : base(message) {
		}
	}
}
