/*
 * Wraps a System.Xml NameTable as an XmlNameTable, passing every Add and Get overload straight to
 * it, and adds GetOrAdd for interning a string on first use.
 */
namespace XmlNameTables
{
    using System.Xml;

#pragma warning disable 1591

    internal class XmlNameTableWrapper : XmlNameTable
    {
        NameTable nameTable;

        internal XmlNameTableWrapper()
        {
            this.nameTable = new NameTable();
        }

        /// <summary>
        /// Returns the stored instance when Get finds one and otherwise stores value through Add,
        /// so two calls with equal strings return the same reference.
        /// </summary>
        internal string GetOrAdd(string value)
        {
            string text = this.Get(value);
            if (text == null)
            {
                return this.Add(value);
            }
            return text;
        }

        public override string Add(string value)
        {
            return this.nameTable.Add(value);
        }

        public override string Get(string value)
        {
            return this.nameTable.Get(value);
        }

        public override string Get(char[] array, int offset, int length)
        {
            return this.nameTable.Get(array, offset, length);
        }

        public override string Add(char[] array, int offset, int length)
        {
            return this.nameTable.Add(array, offset, length);
        }
    }

#pragma warning restore 1591
}
