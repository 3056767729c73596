/*
 * Four sequence positions, First, Recurring, Once and Final; First is the default zero value.
 */
namespace Rendazo.LetsTrade.Types.PropertyTypes
{
	public enum LTDirDebType
	{
		First,
		Recurring,
		Once,
		Final
	}
}
