/*
 * Groups the fields of one entry key: a Zugriffart access type, account number, bank code, Merkmal
 * and Bezeichnung. Each property only stores and returns its field, with no checks or
 * normalization.
 */
namespace Rendazo.LetsTrade.Datentresor
{
	public class DTTresorEntryKey
	{
		/// <summary>
		/// If never set, this holds the enum's default value, 0.
		/// </summary>
		private Zugriffart accesstype;
		private string accountnumber;
		private string bankcode;
		private string merkmal;
		private string bezeichnung;
		public Zugriffart AccessType
		{
			get
			{
				return this.accesstype;
			}
			set
			{
				this.accesstype = value;
			}
		}
		public string AccountNumber
		{
			get
			{
				return this.accountnumber;
			}
			set
			{
				this.accountnumber = value;
			}
		}
		public string BankCode
		{
			get
			{
				return this.bankcode;
			}
			set
			{
				this.bankcode = value;
			}
		}
		public string Merkmal
		{
			get
			{
				return this.merkmal;
			}
			set
			{
				this.merkmal = value;
			}
		}
		public string Bezeichnung
		{
			get
			{
				return this.bezeichnung;
			}
			set
			{
				this.bezeichnung = value;
			}
		}
	}
}
