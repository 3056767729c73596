/*
 * Holds the settings for a PIN and TAN prompt: a dialog text plus, for each of PIN and TAN, an
 * InputType and a minimum and maximum length. Every property only stores and returns its field, so
 * nothing checks that a minimum stays at or below its maximum.
 */
namespace Rendazo.LetsTrade.Datentresor
{
	public class DTDialogData
	{
		private string dlgtext;
		private InputType typepin;
		/// <summary>
		/// Lengths that are never set stay 0, the int default.
		/// </summary>
		private int minlengthpin;
		private int maxlengthpin;
		private InputType typetan;
		private int minlengthtan;
		private int maxlengthtan;
		public string DlgText
		{
			get
			{
				return this.dlgtext;
			}
			set
			{
				this.dlgtext = value;
			}
		}
		public InputType TypePin
		{
			get
			{
				return this.typepin;
			}
			set
			{
				this.typepin = value;
			}
		}
		public int MinLengthPin
		{
			get
			{
				return this.minlengthpin;
			}
			set
			{
				this.minlengthpin = value;
			}
		}
		public int MaxLengthPin
		{
			get
			{
				return this.maxlengthpin;
			}
			set
			{
				this.maxlengthpin = value;
			}
		}
		public InputType TypeTan
		{
			get
			{
				return this.typetan;
			}
			set
			{
				this.typetan = value;
			}
		}
		public int MinLengthTan
		{
			get
			{
				return this.minlengthtan;
			}
			set
			{
				this.minlengthtan = value;
			}
		}
		public int MaxLengthTan
		{
			get
			{
				return this.maxlengthtan;
			}
			set
			{
				this.maxlengthtan = value;
			}
		}
	}
}
