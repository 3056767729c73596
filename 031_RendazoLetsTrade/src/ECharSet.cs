/*
 * Names eight character-set categories, ranging from combined alphanumeric and special sets to
 * Empty.
 */
namespace Rendazo.LetsTrade
{
	public enum ECharSet
	{
		Alphanumeric,
		Numeric,
		Alpha,
		AlphaAndSpecial,
		NumericAndSpecial,
		AlphaNumericAndSpecial,
		SpecialOnly,
		Empty
	}
}
