namespace App.Xml {
    using System.Xml;

    /// <summary>
    /// Trivial wrapper implementation of the XmlNameTable class, which
    /// simply propagates methods to the underlying, newly built
    /// NameTable instance.
    /// </summary>
    internal class NameTableWrapper : XmlNameTable {
        /// <summary>
        /// Every override forwards to this one table, so equal names always come back as the same
        /// string instance and can be compared by reference.
        /// </summary>
        private NameTable nameTable;

        /// <summary>
        /// A helper constructor, which initializes the encapsulated
        /// NameTable instance.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal NameTableWrapper ()
            : base () {
            nameTable = new NameTable ();
        }

        /// <summary>
        /// A helper method, which retrieves from this XML name table
        /// the stored copy of the "key" string, if already present in
        /// the table. Otherwise, the string is added to the table and
        /// the stored copy is returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string GetOrAdd (string key) {
            // Get returns null when no equal string is stored yet; a null key is rejected by
            // NameTable with an exception rather than treated as missing.
            string existing = Get (key);
            if (existing == null) {
                // Add returns the instance now held by the table, so every later lookup of an
                // equal string yields this same reference.
                return Add (key);
            }

            return existing;
        }

        /// <summary>
        /// Implementation of the corresponding method in NameTable.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string Add (string key) {
            return nameTable.Add (key);
        }

        /// <summary>
        /// Implementation of the corresponding method in NameTable.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string Get (string key) {
            return nameTable.Get (key);
        }

        /// <summary>
        /// Implementation of the corresponding method in NameTable.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string Get (char[] array, int offset, int length) {
            // Only the characters from offset up to offset plus length are compared, so a slice of
            // a larger buffer can be looked up without building a string.
            return nameTable.Get (array, offset, length);
        }

        /// <summary>
        /// Implementation of the corresponding method in NameTable.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string Add (char[] array, int offset, int length) {
            // The stored copy is created from the slice only when no equal name exists yet.
            return nameTable.Add (array, offset, length);
        }
    }
}
