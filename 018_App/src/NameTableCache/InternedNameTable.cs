/*
 * Keeps one shared string instance per distinct name by passing every XmlNameTable override
 * straight to an inner System.Xml.NameTable. GetOrAdd pairs a lookup with an insert, and no member
 * is inlined.
 */
using System.Xml;
using System.Runtime.CompilerServices;

namespace NameTableCache
{
    class InternedNameTable : System.Xml.XmlNameTable
    {
        /// <summary>
        /// Holds every stored name; it is created once in the constructor and never replaced.
        /// </summary>
        NameTable innerTable;
        [MethodImpl(MethodImplOptions.NoInlining)]

        internal InternedNameTable()
        {
            innerTable = new System.Xml.NameTable();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]

        internal string GetOrAdd(string key)
        {
            // A null result means the name is not stored yet, so Add stores it; otherwise the
            // stored instance is returned.
            string existing = Get(key);

            if (existing == null)
                return Add(key);
            else
                return existing;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]

        public override string Add(string key)
        {
            return innerTable.Add(key);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]

        public override string Get(string key)
        {
            return innerTable.Get(key);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]

        public override string Get(char[] array, int offset, int length)
        {
            // The characters from offset to offset+length are looked up without building a new
            // string.
            return innerTable.Get(array, offset, length);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]

        public override string Add(char[] array, int offset, int length)
        {
            return innerTable.Add(array, offset, length);
        }
    }
}
