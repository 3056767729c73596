/*
 * Defines request categories, Tresor command kinds and the an/nu parameter codes; the first two
 * enums end with an unknown member.
 */
namespace Rendazo.LetsTrade.Types.Enums
{
	public enum LTRequestType
	{
		RTAdminTransaction,
		RTBusinessTransaction,
		RTLetsTradeService,
		RTOfflineService,
		RTUnknown,
	}

	public enum LTTresorCommands
	{
		Admin,
		Close,
		Open,
		New,
		Delete,
		AddEntry,
		DeleteEntry,
		Unknown,
	}

	public enum ParamType
	{
		an,
		nu,
	}
}
