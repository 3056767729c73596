/*
 * Pairs a string key with a changeable string value; each constructor delegates to the shorter
 * one, then sets one more field.
 */
using System.Security.Cryptography;

using System.Runtime.CompilerServices;

namespace App.Pairs
{
    internal class KeyValueEntry
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal KeyValueEntry()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal KeyValueEntry(string c)
            : this()
        {
            this.Key = c;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal KeyValueEntry(string c, string o)
            : this(c)
        {
            this.Value = o;
        }

        /// <summary>
        /// Only a constructor can set it; left null when none is given.
        /// </summary>
        internal readonly string Key;
        internal string Value;
    }
}
