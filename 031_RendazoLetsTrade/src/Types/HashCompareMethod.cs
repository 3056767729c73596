/*
 * Selects how much of a booking hash a comparison uses, from entire hash down to amount only.
 */
namespace Rendazo.LetsTrade.Types {
	public enum HashCompareMethod { cmEntireHash, cmWithoutFromDateAndCounter, cmAmountOnly, cmAmountAndMajor, cmAmountAndMajorAndValidity };
}
