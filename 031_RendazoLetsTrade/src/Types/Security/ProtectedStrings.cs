/*
 * Holds three static strings, each set once from d.p in the static constructor, before first use
 * of the class.
 */
namespace Rendazo.LetsTrade.Types.Security
{
	class ProtectedStrings
	{
		public static string FirstString;
		public static string SecondString;
		public static string ThirdString;
		static ProtectedStrings()
		{
			FirstString = d.p("");
			SecondString = d.p("");
			ThirdString = d.p("WwBEAEMAXQA=");
		}
	}
}
