using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace ConsoleTracing
{
    internal class ConsoleTraceListener : TraceListener
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteLine(string c)
        {
            // No newline is written; the line ends only with a "|" mark, so consecutive messages
            // run together on one console line.
            Write(c + "|");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Write(string c)
        {
            Write(c, "");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Write(string c, string e)
        {
            // A null or empty category still prints as "[] ".
            Console.Write("[" + e + "] " + c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteLine(string c, string e)
        {
            // This overload ends its message with "?" rather than "|".
            Write(c + "?", e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConsoleTraceListener()
        {
        }
    }
}
