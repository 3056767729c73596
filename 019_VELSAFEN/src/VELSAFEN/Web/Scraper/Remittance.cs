/*
 * Holds one money transfer as plain settable properties: the payer account, the payee account,
 * bank code and name, the amount, the purpose lines and the execution date.
 */
namespace VELSAFEN.Web.Scraper
{
	using System;

	/// <summary>
	/// Introduction of class Remittance
	/// </summary>
	public class Remittance
	{
        public string PayerAccountNumber { get; set; }
        public string PayerAccountName { get; set; }

        public string PayeeAccountNumber { get; set; }
        public string PayeeBankCode { get; set; }
        public string PayeeName1 { get; set; }

		public decimal Amount { get; set; }
        /// <summary>
        /// The constructor assigns nothing, so PurposeLines and ExecutionDate stay null until a
        /// caller sets them.
        /// </summary>
        public System.Collections.ArrayList PurposeLines { get; set; }
        public DateTime? ExecutionDate { get; set; }

        public Remittance() { }
	}
}
