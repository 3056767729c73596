using System;
using System.Collections;
using Settings;

namespace Configuration
{
    /// <summary>
    /// Parses a string of semicolon-separated key=value settings and gives access
    /// to the values by key.
    /// </summary>
    internal class SettingsReader
    {
        #region Member Variables

        internal readonly string Source;

        private ArrayList list;
        private Hashtable keymap;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a settings reader with no initialized state.
        /// </summary>
        internal SettingsReader() 
            : this((string)null)
        {
        }

        /// <summary>
        /// Constructs a settings reader and parses the given string.
        /// </summary>
        internal SettingsReader(string s)
        {
            Source = s;

            list = new ArrayList();
            keymap = new Hashtable();

            Parse(s);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the value associated with the key.
        /// </summary>
        /// <param name="key">A string indicating the key of the setting to retrieve.</param>
        /// <returns>Returns null if the key is not found, otherwise the first value is returned.</returns>
        internal string GetValue(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException();
            }

            ArrayList a = GetEntries(key);
            if (a == null)
            {
                return null;
            }

            // Lists in the map are only created when an entry is added, so any list found here has
            // at least one entry.
            Setting pair = (a[0] as Setting);
            return pair.Value;
        }

        /// <summary>
        /// Gets the entries associated with the key.
        /// </summary>
        /// <param name="key">A string indicating the key of the settings to retrieve.</param>
        /// <returns>Returns a list of all entries for the key, or the entire list 
        /// of key value pairs, if a key is not provided.</returns>
        internal ArrayList GetEntries(string key)
        {
            if (key == null)
            {
                // This is the reader's own list, not a copy, so changes by the caller show up in
                // later lookups.
                return list;
            }

            // The Hashtable indexer gives null for a missing key. Keys are stored trimmed and
            // lower-cased, so the lookup matches only a key already in that form.
            return (keymap[key] as ArrayList);
        }

        /// <summary>
        /// Splits the string into key value pairs.  A pair without a value
        /// gets an empty value.
        /// </summary>
        /// <param name="source">The string to parse.</param>
        private void Parse(string source)
        {
            // Both collections are cleared so that list and keymap always describe the same
            // entries.
            list.Clear();
            keymap.Clear();

            if (source == null)
            {
                return;
            }

            string[] splits = source.Split(';');
            if (splits == null )
                return;

            foreach (string split in splits)
            {
                // This skips empty segments from ";;" or a trailing ';'. A segment of only spaces
                // is kept and gets the key "".
                if (split.Length == 0)
                    continue;

                // A limit of 2 keeps any later '=' in the value, so "a=b=c" gives key "a" and
                // value "b=c". The value is not trimmed.
                string[] kv = split.Split(new char[] { '=' }, 2);
                if (kv != null)
                {
                    // Only the key is normalized, so " Name " and "name" share one bucket.
                    Setting qspair = new Setting(kv[0].Trim().ToLower());
                    if (kv.Length < 2)
                    {
                        qspair.Value = "";
                    }
                    else
                    {
                        qspair.Value = kv[1];
                    }
                    

                    list.Add(qspair);

                    // Duplicate keys are all kept in source order. GetValue returns the first one.
                    ArrayList keys = keymap[qspair.Key] as ArrayList;
                    if (keys == null)
                    {
                        keys = new ArrayList();
                        keymap[qspair.Key] = keys;
                    }
                    keys.Add(qspair);
                }
            }
        }

        /// <summary>
        /// Gets the value associated with the key.
        /// </summary>
        /// <param name="source">The string of settings to parse.</param>
        /// <param name="key">A string indicating the key of the setting to retrieve.</param>
        /// <returns>Returns null if the key is not found, otherwise the first value is returned.</returns>
        internal static string GetValueFrom(string source, string key)
        {
            SettingsReader qs = new SettingsReader(source);
            return qs.GetValue(key);
        }

        #endregion
    }
}
