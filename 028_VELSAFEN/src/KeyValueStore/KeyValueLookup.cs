/*
 * Splits a header text at semicolons into key/value entries and keeps them twice: once in parse
 * order and once grouped per key in a hashtable. A name can then be looked up for its first value
 * or for all of its entries. The constructor stores the text and parses it at once, and
 * LookupValue builds a one-off instance for a single query.
 */
using System;
using System.Collections;
using mDNl1gcZaupshNDo3J;

namespace KeyValueStore
{
	/// <summary>
	/// Parses a semicolon separated list of key=value pairs.
	/// </summary>
	internal class KeyValueLookup
	{
		internal readonly string Source;
		private ArrayList entries;
		private Hashtable entriesByKey;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal KeyValueLookup() : this(null)
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal KeyValueLookup(string aHeader)
		{
			this.Source = aHeader;
			this.entries = new ArrayList();
			this.entriesByKey = new Hashtable();
			this.Parse(aHeader);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal string GetValue(string aName)
		{
			// A null name is refused here because GetEntries would return the whole entry list for
			// it. The method returns null when no entry has that key.
			if (aName == null) throw new ArgumentNullException();
			ArrayList wm = this.GetEntries(aName);
			if (wm == null) return null;
			KeyValueEntry wC = wm[0]  as KeyValueEntry;
			return wC.DXmsPFfNEa;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal ArrayList GetEntries(string aName)
		{
			// A null name yields every entry in parse order rather than one key's group.
			if (aName == null) return this.entries;
			return this.entriesByKey[aName] as ArrayList;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]private void Parse(string aHeader)
		{
			this.entries.Clear();
			this.entriesByKey.Clear();
			if (aHeader == null) return;
			string[] headers = aHeader.Split(';');
			if (headers == null) return;
			foreach (string header in headers)
			{
				if (header.Length == 0) continue;
				// The limit of 2 keeps any later '=' in the value, so "a=b=c" gives key "a" and
				// value "b=c". A part without '=' gets an empty value, and only the key is trimmed
				// and lowercased.
				string[] key_value = header.Split(new char[] { '=' }, 2);
				if (key_value != null)
				{
					KeyValueEntry kvp = new KeyValueEntry(key_value[0].Trim().ToLower());
					if (key_value.Length < 2) kvp.DXmsPFfNEa = "";
					else kvp.DXmsPFfNEa = key_value[1];
					this.entries.Add(kvp);

					// Entries that share a key collect in one list in parse order, so GetValue
					// sees the first of them.
					ArrayList wC = this.entriesByKey[kvp.BAMsNJ7VxB] as ArrayList;
					if (wC == null)
					{
						wC = new ArrayList();
						this.entriesByKey[kvp.BAMsNJ7VxB] = wC;
					}

					wC.Add(kvp);
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static string LookupValue(string aHeader, string aKey)
		{
			KeyValueLookup kvp = new KeyValueLookup(aHeader);
			return kvp.GetValue(aKey);
		}
	}
}
