using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace App.Failures
{
	/// <summary>
	/// TracedException is the exception thrown or propagated by classes of this
	/// library.
	/// </summary>
	internal class TracedException : ApplicationException
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public TracedException(string pMessage) : base(pMessage)
		{
			// Writes the whole exception, not just the message, and runs on every construction,
			// even if the exception is never thrown.
			System.Diagnostics.Trace.WriteLine(this);
			// Flushes at once so the entry reaches listeners even if the process ends before a
			// later flush.
			System.Diagnostics.Trace.Flush();
		}
	}
}
