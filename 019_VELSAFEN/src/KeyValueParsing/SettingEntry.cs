namespace KeyValueParsing
{
	/// <summary>
	/// Stores a single key and its value.
	/// </summary>
	internal class SettingEntry
	{
        /// <summary>
        /// Creates a new entry and leaves both the key and the value
        /// set to <code>null</code>.
        /// </summary>
	    internal SettingEntry() {}

	    /// <summary>
		/// Creates a new entry and sets the key.
		/// </summary>
		/// <param name="name">The key of the entry to create.</param>
		internal SettingEntry(string name) 
	    {
			// Key is readonly, so it can only be set here; entries made with the parameterless
			// constructor keep a null key for good.
			this.Key = name;
		}

		/// <summary>
		/// Creates a new entry and sets both the key and the value.
		/// </summary>
		/// <param name="name">The key of the entry to create.</param>
		/// <param name="value">The value that should be assigned to the entry.</param>
		internal SettingEntry(string name, string value) : this(name) 
	    {
			// Runs after the one-argument constructor, so the key is set before the value.
			this.Value = value;
		}

		/// <summary>
		/// Holds the key of the entry.
		/// </summary>
		internal readonly string Key;

		/// <summary>
		/// Holds the value of the entry.
		/// </summary>
		internal string Value;
	};
}
