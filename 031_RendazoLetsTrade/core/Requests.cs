using System;
using System.Collections.Generic;
using Rendazo.LetsTrade.Types.PropertyTypes;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public partial class AccountMovementsSpecifiedPeriodRequest
    {
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public BookingHashBlob Blob { get; set; }

        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }

    public partial class AcctStatementRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class AllSEPAStandingOrdersRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class AllStandingOrdersRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class BlockPINRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class CancelPostdatedSEPASingRemittRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class CancelPostdatedSingRemittRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class CancelSEPAStandingOrderRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class CancelStandingOrderRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class ChangePINRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class CustMsgRequest
    {
        public string CustomerMessageText { get; set; }

        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }
    public partial class DirDebListRequest
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }
    public partial class EUStandRemittRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class EuroSTPPaymtRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class ExistentPayeeAcctRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class InternationalRemittNonNotifyRequest
    {
        /// <summary>
        /// Who bears the charges of a foreign transfer.
        /// </summary>
        public enum CostBearers { Shared, OrderingCustomer, Payee }

        public Amount Amount { get; set; } = new Amount();
        public CostBearers CostBearer { get; set; }
        public string OrderingCustName_AZV { get; set; }
        public string PayeeIBAN { get; set; }
        public string PayeeBIC { get; set; }
        public string PayeeName_AZV { get; set; }
        public string PaymtPurpose_AZV { get; set; }

        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }
    public partial class InternationalRemittRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class SubmitPostdatedSEPAMultDirDebRequest
    {
        private List<SEPADebit> sepaDebits = new List<SEPADebit>();

        public bool B2B { get; set; }
        public bool SingleBookingDesired { get; set; }
        public LTDirDebType DirDebType { get; set; }
        public DateTime ExecutionDate { get; set; }
        public bool VerifySchema { get; set; }

        public List<SEPADebit> SepaDebits
        {
            get { return sepaDebits; }
            set { sepaDebits = value; }
        }

        public decimal TotalAmountValue
        {
            get
            {
                decimal amount = 0;
                foreach (SEPADebit debit in SepaDebits)
                    if (debit.Amount != null)
                        amount += debit.Amount.Value;
                return amount;
            }
        }

        /// <summary>
        /// Sequence type as the pain format writes it (FRST, RCUR, OOFF, FNAL).
        /// </summary>
        public string GetDirDebType()
        {
            return LTDirDeb.ConvertType(DirDebType);
        }

        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }
    public partial class SubmitPostdatedSingRemittRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class SubmitSEPADirDebRejectRequest
    {
        public Amount Amount { get; set; } = new Amount();
        public DateTime Booking_Date { get; set; }
        public DateTime Booking_Time { get; set; }
        public Account PayeeAcct { get; set; } = new Account();
        public string PayeeName { get; set; }
        public string EndToEndId { get; set; }
        public string Identificationcode { get; set; }
        public string MndtId { get; set; }
        public string OrderID { get; set; }
        public string PayeeID { get; set; }
        public string PaymentPurpose { get; set; }
        public string RejectReason { get; set; }

        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }
    public partial class TANListRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class TANListBlockRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class TANListDisplayRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class TANListEnableRequest { public override string ToString() { return this.ToNameValueString(false); } }
}
