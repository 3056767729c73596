// Stand-in for VELSAFEN.Net's monitor (outside banking library, not on NuGet): the library's log,
// written through System.Diagnostics.Trace.
using System;
using System.Diagnostics;
using System.Threading;

namespace VELSAFEN.Net
{
    public enum BACMonitorTraceLevel { Internal, Debug, VeryDetailed, Detailed, BACWarning, Warning, Error }

    public static partial class BACMonitor
    {
        /// <summary>Extended (scraper) tracing; off unless the host turns it on.</summary>
        public static bool IsExtendedTraceOn { get; set; }

        public static void Trace(BACMonitorTraceLevel level, string message)
        {
            Trace(level, message, null);
        }

        public static void Trace(BACMonitorTraceLevel level, string message, Exception ex)
        {
            System.Diagnostics.Trace.WriteLine(level + ": " + message + (ex == null ? "" : " " + ex), "BACMonitor");
        }

        public static string GetTraceHeader(string module)
        {
            return "<h2>" + module + "</h2>" + Thread.CurrentThread.ManagedThreadId + " " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n";
        }
    }

    /// <summary>A trace listener writing to the library's log file.</summary>
    public partial class BACTraceListener : TextWriterTraceListener
    {
        public BACTraceListener(string fileName) : base(fileName) { }
    }

    public partial class BACException : ApplicationException
    {
        public BACException(string message) : base(message) { }
        public BACException(string message, Exception inner) : base(message, inner) { }
    }
}
