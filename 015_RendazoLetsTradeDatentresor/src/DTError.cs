/*
 * Base error type: subclasses supply ErrorString, which ToString returns, and set ErrorValue.
 */
namespace Rendazo.LetsTrade.Datentresor
{
	public abstract class DTError
	{
		public abstract string ErrorString
		{
			get;
		}
		public int ErrorValue
		{
			get;
			protected set;
		}
		public override string ToString()
		{
			return this.ErrorString;
		}
	}
}
