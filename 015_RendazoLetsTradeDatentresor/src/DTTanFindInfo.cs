/*
 * Describes which TAN to look up: a TanFindMode plus TanID and TanListID. The properties only
 * store values, and ids that are never set stay 0.
 */
namespace Rendazo.LetsTrade.Datentresor
{
	public class DTTanFindInfo
	{
		private TanFindMode tanfindmode;
		private int tanid;
		private int tanlistid;
		public TanFindMode TanFindMode
		{
			get
			{
				return this.tanfindmode;
			}
			set
			{
				this.tanfindmode = value;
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
