/*
 * Connection states; NotConnected is zero and so the default for unset fields.
 */
namespace Rendazo.LetsTrade.Types.LTSecurity
{
	public enum SessionState
	{
		NotConnected,
		Connecting,
		Connected
	};
}
