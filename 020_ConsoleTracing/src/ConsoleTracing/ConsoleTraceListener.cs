/*
 * Sends trace output to the console: every overload ends in the two-argument Write, which prints
 * the category in square brackets before the message, and the one-argument forms pass an empty
 * category.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace ConsoleTracing
{
    internal class ConsoleTraceListener : TraceListener
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteLine(string message)
        {
            // A pipe is appended and no newline, so WriteLine("a") prints "[] a|" and the next
            // output follows on the same line.
            Write(message + "|");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Write(string message)
        {
            Write(message, "");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Write(string message, string category)
        {
            Console.Write("[" + category + "] " + message);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteLine(string message, string category)
        {
            // A question mark is appended and no newline, so WriteLine("x", "io") prints "[io]
            // x?".
            Write(message + "?", category);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConsoleTraceListener()
        {
        }
    }
}
