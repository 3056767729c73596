/*
 * Holds one account turnover entry: its dates, transaction type and text, amount, counterparty
 * name, account and bank code, and purpose lines. Each property reads and writes its own field,
 * with no checks.
 */
namespace VELSAFEN.Web.Scraper
{
	using System;
	using System.Collections;
    using System.Xml.Serialization;

	/// <summary>
	/// Introduction of class TurnoverDetails
	/// </summary>
	public class TurnoverDetails
	{
		/// <summary>
		/// Null means the date was not set, and both dates start null.
		/// </summary>
		private DateTime? bookingDate = null;

		private DateTime? interestDate = null;

        private string transactionType = null;

		private string transactionText = null;

		/// <summary>
		/// Starts at zero, so an unset amount looks the same as a zero amount.
		/// </summary>
		private decimal amount = default(decimal);

		private string name = null;

		private string accountNumber = null;

		private string bankCode = null;

		/// <summary>
		/// default(ArrayList) is null, so a caller must assign a list before adding purpose lines.
		/// </summary>
		private ArrayList purposeLines = default(ArrayList);


		/// <summary>
		/// BookingDate
		/// </summary>
		public DateTime? BookingDate 
		{
			get { return this.bookingDate; }
			set { this.bookingDate = value; }
		}

		public DateTime? InterestDate 
		{
			get { return this.interestDate; }
			set { this.interestDate = value; }
		}

		public string TransactionType 
		{
			get { return this.transactionType; }
			set { this.transactionType = value; }
		}

		public string TransactionText 
		{
			get { return this.transactionText; }
			set { this.transactionText = value; }
		}

		public decimal Amount 
		{
			get { return this.amount; }
			set { this.amount = value; }
		}

		public string Name 
		{
			get { return this.name; }
			set { this.name = value; }
		}

		public string AccountNumber 
		{
			get { return this.accountNumber; }
			set { this.accountNumber = value; }
		}

		public string BankCode 
		{
			get { return this.bankCode; }
			set { this.bankCode = value; }
		}

		public ArrayList PurposeLines 
		{
			get { return this.purposeLines; }
			set { this.purposeLines = value; }
		}

		public TurnoverDetails() 
		{
			// This is the only field given a non-null start value, so TransactionType returns the
			// scraper's default until a caller replaces it.
			this.transactionType = HtmlAgilityPackExtensions.HtmlWebScraper.DEFAULT_TRANSACTION_TYPE;
		}
	}
}
