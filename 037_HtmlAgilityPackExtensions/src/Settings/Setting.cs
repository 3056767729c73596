/*
 * Holds one key-value setting whose key is fixed at construction and whose value can be assigned
 * later.
 */
namespace Settings
{
    internal class Setting
    {
        internal readonly string Key;
        /// <summary>
        /// Stays null after the one-argument constructor until assigned; the reader sets an empty
        /// string when no '=' follows the key.
        /// </summary>
        internal string Value;

        internal Setting()
        {
        }

        internal Setting(string k)
            : this()
        {
            Key = k;
        }

        internal Setting(string k, string v)
            : this(k)
        {
            Value = v;
        }
    }
}
