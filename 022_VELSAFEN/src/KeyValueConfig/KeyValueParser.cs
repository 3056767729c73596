/*
 * Splits a semicolon-separated string of key=value pairs into entry objects and keeps them two
 * ways: one list in input order and one group per key. The constructor stores the text and parses
 * it at once. GetEntries and GetValue then read the stored results, and LookupValue parses and
 * looks up in a single call.
 */
namespace KeyValueConfig {
	using System;
	using System.Collections;

	internal class KeyValueParser {
		internal readonly string Source;

		/// <summary>
		/// Holds every parsed entry in input order, with duplicate keys kept.
		/// </summary>
		private ArrayList entries;
		/// <summary>
		/// Maps each trimmed, lower-cased key to an ArrayList of that key's entries, in input
		/// order.
		/// </summary>
		private Hashtable entriesByKey;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal KeyValueParser() : this((string)null) {
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal KeyValueParser(string text) {
			this.Source = text;
			entries = new ArrayList();
			this.entriesByKey = new Hashtable();
			this.Parse(text);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal string GetValue(string key) {
			if (key == null) {
				throw new ArgumentNullException();
			}

			// Lookup matches the stored key form exactly, so the key must already be trimmed and
			// lower-cased.
			ArrayList list = this.GetEntries(key);
			if (list == null) {
				return null;
			}
		
			// Only the first entry for a key counts: for "port=1;port=2" the result is "1".
			global::DVZpJ6DUW0nSTUbOCW.KeyValueEntry entry = (list[0] as global::DVZpJ6DUW0nSTUbOCW.KeyValueEntry);
			return entry.dGnO7AnFEq;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal ArrayList GetEntries(string key) {
			// A null key returns the full ordered list instead of one key's group, and an unknown
			// key returns null.
			if (key == null) {
				return entries;
			}

			return (this.entriesByKey[key] as ArrayList);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Parse(string text) {

			entries.Clear();
			entriesByKey.Clear();

			if (text == null) {
				return;
			}

			string[] parts = text.Split(new char[] {';'});
			if (parts == null) {
				return;
			}

			foreach (string part in parts) {
				// Empty parts from ";;" or a trailing ';' are skipped, but a part holding only
				// spaces still makes an entry whose key is "".
				if (part.Length == 0) {
					continue;
				}

				// The limit of 2 keeps any later '=' in the value, so "a=b=c" gives key "a" and
				// value "b=c". Values are not trimmed.
				string[] pair = part.Split(new char[] {'='}, 2);
				if (pair == null) {
					continue;
				}

				global::DVZpJ6DUW0nSTUbOCW.KeyValueEntry entry = new global::DVZpJ6DUW0nSTUbOCW.KeyValueEntry(pair[0].Trim().ToLower());
				// A part with no '=', such as "flag", gets the value "".
				if (pair.Length < 2) {
					entry.dGnO7AnFEq = "";
				} else {
					entry.dGnO7AnFEq = pair[1];
				}

				entries.Add(entry);

				ArrayList list = (this.entriesByKey[entry.oB1OJL0g2p] as ArrayList);
				if (list == null) {
					list = new ArrayList();
					this.entriesByKey[entry.oB1OJL0g2p] = list;
				}

				list.Add(entry);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static string LookupValue(string text, string key) {
			KeyValueParser parser = new KeyValueParser(text);
			return parser.GetValue(key);
		}
	}
}
