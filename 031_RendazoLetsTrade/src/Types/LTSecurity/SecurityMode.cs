/*
 * Three security modes, with None as zero and so the default value.
 */
namespace Rendazo.LetsTrade.Types.LTSecurity
{
	public enum SecurityMode 
	{
		None,
		Session,
		Eternal
	};
}
