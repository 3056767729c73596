/*
 * Carries a PIN and a TAN together with the int TanID and TanListID, as plain get/set properties
 * with no checks, so unset strings stay null and unset ids stay 0.
 */
namespace Rendazo.LetsTrade.Datentresor
{
	public class DTPinTanResult
	{
		private string pin;
		private string tan;
		private int tanid;
		private int tanlistid;
		public string Pin
		{
			get
			{
				return this.pin;
			}
			set
			{
				this.pin = value;
			}
		}
		public string TAN
		{
			get
			{
				return this.tan;
			}
			set
			{
				this.tan = value;
			}
		}
		public int TanID
		{
			get
			{
				return this.tanid;
			}
			set
			{
				this.tanid = value;
			}
		}
		public int TanListID
		{
			get
			{
				return this.tanlistid;
			}
			set
			{
				this.tanlistid = value;
			}
		}
	}
}
