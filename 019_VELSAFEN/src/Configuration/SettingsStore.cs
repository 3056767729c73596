namespace Configuration
{
	using System;
	using System.Collections;
	using KeyValueParsing;

	/// <summary>
	/// Provides a collection for the entries of a semicolon-separated
	/// list of key/value pairs.
	/// </summary>
	internal class SettingsStore
	{
		/// <summary>
		/// The text the entries were parsed from.
		/// </summary>
		internal readonly string Source;

		/// <summary>
		/// Used internally to contain the entries in the order in which
		/// they were defined in the source text.
		/// </summary>
		private System.Collections.ArrayList entries;

		/// <summary>
		/// Used internally to contain the entries grouped by key for quick
		/// access.  The only disadvantage with this variable is it does not
		/// preserve the order in which the entries were defined.
		/// </summary>
		private System.Collections.Hashtable entriesByKey;
		
		/// <summary>
		/// Initializes an instance of the SettingsStore class.
		/// </summary>
		internal SettingsStore() : this(null) { }

		/// <summary>
		/// Initializes an instance of the SettingsStore class.
		/// </summary>
		/// <param name="value">The text holding the key/value pairs.</param>
		internal SettingsStore(string value) 
		{
			// Source keeps the raw text as given, including null; only the entry tables are
			// derived from it.
			Source = value;
			entries = new System.Collections.ArrayList();
			entriesByKey = new System.Collections.Hashtable();
			// Parse clears and refills both tables, so they must be created before this call.
			Parse(value);
		}

		/// <summary>
		/// Return the value of the first entry with a specific key.
		/// </summary>
		/// <param name="name">The key of the entry.</param>
		/// <returns>
		/// If found, the value of the first entry with the specified key; otherwise,
		/// returns null.
		/// </returns>
		internal string GetValue(string name) 
		{
			if (name == null)
			{
				// Rejects null because FindEntries treats a null key as a request for all entries,
				// which GetValue does not want.
				throw new ArgumentNullException();
			}
			System.Collections.ArrayList cookies =  FindEntries(name);
			if (cookies == null)  return null;
			// A list stored by key always holds at least one entry, since Parse only creates it
			// just before adding one, so index 0 is safe here.
			SettingEntry cookie = cookies[0] as SettingEntry;
			return cookie.Value;
		}

		/// <summary>
		/// Return the entries with a specific key.
		/// </summary>
		/// <param name="name">The key of the entries, or null for all entries.</param>
		/// <returns>
		/// If found, a list of the entries with the specified key; otherwise,
		/// returns null.
		/// </returns>
		internal System.Collections.ArrayList FindEntries(string name)
		{
			// Returns the live ordered list, not a copy; callers that change it change the store.
			if (name == null) return entries;
		    // Keys are stored lower-cased and trimmed, so the caller must pass the key in that
		    // form or get null.
		    return entriesByKey[name] as System.Collections.ArrayList;
		}
		
		/// <summary>
		/// Parses the text and creates an entry for each key/value pair.
		/// </summary>
		/// <param name="value">The text holding the key/value pairs.</param>
		private void Parse(string value) 
		{
			entries.Clear();
			entriesByKey.Clear();
			if (value == null)  return;
			// Empty tokens from ";;" or a trailing ';' are skipped below, e.g. "a=1;;b" gives two
			// entries.
			string[]  tokens = value.Split(new char[] {';'});
			if (tokens == null)  return;
			for (int i = 0; i < tokens.Length; ++i) 
			{
				if (tokens[i].Length == 0)  continue;
				// The limit of 2 keeps any later '=' inside the value: "k=a=b" gives key "k" and
				// value "a=b".
				string[] nameAndValue = tokens[i].Split(new char[] {'='}, 2);
				if (nameAndValue == null)  continue;
				// Only the key is trimmed and lower-cased; the value keeps its spaces and case, so
				// " A = x" gives key "a" and value " x".
				SettingEntry cookie = new SettingEntry(nameAndValue[0].Trim().ToLower());
				if (nameAndValue.Length < 2) {
					// for <name> WITHOUT <value>
					cookie.Value = "";
				}
				else {
					// for <name>=<value>
					cookie.Value = nameAndValue[1];
				}
				// Duplicate keys are all kept: each goes into the ordered list and into its key's
				// list, and GetValue returns the first one.
				this.entries.Add(cookie);
				System.Collections.ArrayList cookies =  entriesByKey[cookie.Key] as System.Collections.ArrayList;
				if (cookies == null)  {
					cookies = new System.Collections.ArrayList();
					entriesByKey[cookie.Key] = cookies;
				}
				cookies.Add(cookie);

			}
		}

		/// <summary>
		/// A static method for getting, in one step, the value of an entry.
		/// </summary>
		/// <param name="value">The text holding the key/value pairs.</param>
		/// <param name="name">The key of the entry.</param>
		/// <returns>
		/// The entry's value
		/// </returns> 
		internal static string Lookup(string value, string name) 
		{
			// Builds a whole store for a single lookup; a null name still throws as in GetValue.
			SettingsStore cookies = new SettingsStore(value);
			return cookies.GetValue(name);
		}
	};

}
