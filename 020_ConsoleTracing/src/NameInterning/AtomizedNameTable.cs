/*
 * Interns strings by forwarding every XmlNameTable add and lookup to one System.Xml NameTable, so
 * equal strings resolve to one shared instance. InternName looks the key up first and adds it only
 * when absent.
 */
using System.Xml;
using System.Runtime.CompilerServices;

namespace NameInterning
{
	internal class AtomizedNameTable : XmlNameTable
	{
		/// <summary>
		/// Holds all atomized names, so the string and char-range overloads share one set of
		/// instances.
		/// </summary>
		private NameTable innerTable;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal AtomizedNameTable() {
			innerTable = new NameTable();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal string InternName(string key) {
			// Get returns null for a name not yet stored, which selects the Add branch.
			string existing = Get(key);
			if (existing == null) {
				return Add(key);
			}
			return existing;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Add(string key) {
			return innerTable.Add(key);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Get(string key) {
			return innerTable.Get(key);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Get(char[] chars, int offset, int length) {
			return innerTable.Get(chars, offset, length);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Add(char[] chars, int offset, int length) {
			return innerTable.Add(chars, offset, length);
		}
	}
}
