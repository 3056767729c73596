// Stand-in for VELSAFEN.Net's FinTS orders that the FinTS adapter (017) runs (outside banking
// library, not on NuGet): each order is built on an account, filled, and executed against the
// simulated bank of FinTSBank.cs; list orders answer from the bank's data file and journal.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace VELSAFEN.Net
{
    public partial class BACAmount
    {
        public decimal Value { get; set; }
        public string Currency { get; set; }
    }

    /// <summary>An account named in an order (national or SEPA form).</summary>
    public partial class BACOrderAccount
    {
        public string AcctNo { get; set; }
        public string BankCode { get; set; }
        public string CountryCode { get; set; }
        public string SubAcctCharacteristic { get; set; }
        public string IBAN { get; set; }
        public string BIC { get; set; }
    }

    public partial class BACPurposeLine
    {
        public string PaymtPurposeLine { get; set; }
        public string Zeile { get { return PaymtPurposeLine; } set { PaymtPurposeLine = value; } }
        public string SEPADescriptor { get { return PaymtPurposeLine; } set { PaymtPurposeLine = value; } }
    }

    /// <summary>A repeated text element of an order; New appends an entry.</summary>
    public partial class BACPurposeLines : List<BACPurposeLine>
    {
        public BACPurposeLine New { get { BACPurposeLine l = new BACPurposeLine(); Add(l); return l; } }
        public override string ToString() { return string.Join("\n", this.Select(l => l.PaymtPurposeLine)); }
    }

    public partial class BACBookingTime
    {
        public DateTime Date { get; set; }
        public DateTime Time { get; set; }
    }

    public partial class BACSepaOrder
    {
        public string MandateId { get; set; }
        public DateTime MandateDate { get; set; }
        public string CreditorId { get; set; }
    }

    public partial class BACSepaMessage
    {
        public BACAccount FromAccount { get; set; }
        public string DirDebType { get; set; }
        public DateTime ExecutionDate { get; set; }

        /// <summary>Checks what a pain message needs; the reason is empty when it is complete.</summary>
        public void Verify(ref string reason)
        {
            if (FromAccount == null || string.IsNullOrEmpty(FromAccount.IBAN))
                reason = "Auftraggeberkonto ohne IBAN.";
            foreach (BACSepaOrder o in Orders)
                if (string.IsNullOrEmpty(o.ToAccount.IBAN) || o.Amount <= 0 || string.IsNullOrEmpty(o.MandateId))
                    reason = "Auftrag " + (Orders.IndexOf(o) + 1) + ": IBAN, Betrag oder Mandat fehlt.";
        }
    }

    public partial class BACAccount
    {
        /// <summary>The SEPA form of an account that an order names.</summary>
        public static implicit operator BACSepaAccount(BACAccount a)
        {
            return a == null ? null : new BACSepaAccount { IBAN = a.IBAN, BIC = a.BIC, NameEins = a.NameEins };
        }
    }
}

namespace VELSAFEN.Net.FinTS
{
    public partial class ChangePIN : BACTransactionBase
    {
        public ChangePIN(BACAccount account) : base(account, Parameter.HBCICode) { }
        public string PIN { get; set; }
        protected override void Fill(BACSegment order) { order["NeuePIN", 1] = PIN; }
        protected override void Read(BACTransaction reply) { FinTSBank.ChangePIN(Account, PIN); }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKPAE"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class CustMsg : BACTransactionBase
    {
        public CustMsg(BACAccount account) : base(account, Parameter.HBCICode) { }
        public string PlainTextMsg { get; set; }
        protected override void Fill(BACSegment order) { order["Freitext", 1] = PlainTextMsg; }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKKDM"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class DirDebList : BACTransactionBase
    {
        public DirDebList(BACAccount account) : base(account, Parameter.HBCICode) { }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        /// <summary>The debits the bank holds for the account in the period, single ones and those of batches.</summary>
        public List<BACSegment> Results { get; private set; } = new List<BACSegment>();
        protected override void Read(BACTransaction reply) { Results = FinTSBank.Orders(Account, "HKLAS", StartDate, EndDate).Concat(FinTSBank.Orders(Account, "HKSLA", StartDate, EndDate).SelectMany(FinTSBank.Records)).ToList(); }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKLWB"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class EUStandRemitt : BACTransactionBase
    {
        public EUStandRemitt(BACAccount account) : base(account, Parameter.HBCICode) { }
        public BACAmount Amount { get; } = new BACAmount();
        public string BIC_BankPayee { get; set; }
        public string OrderingCust_IBAN { get; set; }
        public string OrderingCustName_AZV_short { get; set; }
        public string Payee_IBAN { get; set; }
        public string PayeeName_AZV_short { get; set; }
        public string PaymtPurpose_AZV_short { get; set; }
        protected override void Fill(BACSegment order)
        {
            FinTSBank.Put(order, Amount, Payee_IBAN, BIC_BankPayee, PayeeName_AZV_short, PaymtPurpose_AZV_short, DateTime.Today);
        }
        protected override string Check(BACSegment order) { return FinTSBank.CheckPayee(Account, Payee_IBAN, BIC_BankPayee); }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKESU"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class EuroSTPPaymt : BACTransactionBase
    {
        public EuroSTPPaymt(BACAccount account) : base(account, Parameter.HBCICode) { }
        public DTAZV.BACDTAZVFile DTAZV_DataRec { get; set; }
        public int DTAZVBook { get; set; }
        protected override void Fill(BACSegment order)
        {
            order["DTAZV", 1] = DTAZV_DataRec == null ? null : DTAZV_DataRec.ToString();
            order["DTAZVHandbuch", 1] = DTAZVBook;
        }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKSTP"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class ExistentPayeeAcct : BACTransactionBase
    {
        public ExistentPayeeAcct(BACAccount account) : base(account, Parameter.HBCICode) { }
        public Response getResponse { get; private set; }
        protected override void Read(BACTransaction reply)
        {
            getResponse = new Response();
            XElement acct = FinTSBank.AccountOf(Account);
            if (acct != null)
                foreach (XElement p in acct.Elements("Payee"))
                    getResponse.PayeeAccounts.Add(new BACOrderAccount { AcctNo = (string)p.Attribute("Number"), BankCode = (string)p.Attribute("BankCode"), CountryCode = "280", IBAN = (string)p.Attribute("IBAN"), BIC = (string)p.Attribute("BIC") });
        }
        public partial class Response { public List<BACOrderAccount> PayeeAccounts { get; } = new List<BACOrderAccount>(); }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKCUB"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class OutstandingPostdatedSingRemitt : BACTransactionBase
    {
        public OutstandingPostdatedSingRemitt(BACAccount account) : base(account, Parameter.HBCICode) { }
        /// <summary>The scheduled transfers the bank holds for the account.</summary>
        public List<BACSegment> Results { get; private set; } = new List<BACSegment>();
        protected override void Read(BACTransaction reply) { Results = FinTSBank.Orders(Account, SubmitPostdatedSingRemitt.Parameter.HBCICode, DateTime.Today, DateTime.MaxValue); }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKTUB"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class PortfList : BACTransactionBase
    {
        public PortfList(BACAccount account) : base(account, Parameter.HBCICode) { }
        public int? MaxNo_Entries { get; set; }
        public string PortfolioSecur_List_Ccy { get; set; }
        public string ScrollRef { get; set; }
        public Response getResponse { get; private set; }
        protected override void Read(BACTransaction reply)
        {
            getResponse = new Response { Currency = PortfolioSecur_List_Ccy ?? Account.Currency };
            XElement acct = FinTSBank.AccountOf(Account);
            if (acct == null)
                return;
            foreach (XElement s in acct.Elements("Security").Take(MaxNo_Entries ?? int.MaxValue))
            {
                Holding h = new Holding { ISIN = (string)s.Attribute("ISIN"), Name = (string)s.Attribute("Name"), Quantity = FinTSBank.Decimal(s.Attribute("Quantity")), Price = FinTSBank.Decimal(s.Attribute("Price")), Currency = (string)s.Attribute("Currency") ?? getResponse.Currency };
                getResponse.Holdings.Add(h);
                getResponse.TotalValue += h.Quantity * h.Price;
            }
        }
        public partial class Holding { public string ISIN, Name, Currency; public decimal Quantity, Price; }
        public partial class Response { public List<Holding> Holdings { get; } = new List<Holding>(); public decimal TotalValue; public string Currency; }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKWPD"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class Reclassification : BACTransactionBase
    {
        public Reclassification(BACAccount account) : base(account, Parameter.HBCICode) { }
        public BACAmount Amount { get; } = new BACAmount();
        public BACOrderAccount PayeeAcct { get; } = new BACOrderAccount();
        public string PayeeName_1 { get; set; }
        public string PayeeName_2 { get; set; }
        public BACPurposeLines PaymtPurpose { get; } = new BACPurposeLines();
        public string TextKey { get; set; }
        public string TextKeyExt { get; set; }
        protected override void Fill(BACSegment order) { FinTSBank.Put(order, Amount, PayeeAcct.AcctNo, PayeeAcct.BankCode, PayeeName_1, PaymtPurpose.ToString(), DateTime.Today); }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKUMB"; public Parameter(BACSegment s) : base(s) { } }
    }

    /// <summary>Transfer to the reference account (a bank's own order, German field names).</summary>
    public partial class DKURK : BACTransactionBase
    {
        public DKURK(BACAccount account) : base(account, Parameter.HBCICode) { }
        public partial class Kontoverbindung { public string Kontonummer, Kreditinstitutcode, Laenderkennzeichen; }
        public partial class Betrag { public decimal Wert; public string Waehrung; }
        public Kontoverbindung EmpfaengerKontoverbindung { get; } = new Kontoverbindung();
        public Betrag Zahlungsbetrag { get; } = new Betrag();
        public string EmpfaengerNameEins { get; set; }
        public string EmpfaengerNameZwei { get; set; }
        public string Textschluessel { get; set; }
        public string Textschluesselergaenzung { get; set; }
        public BACPurposeLines Verwendungszweck { get; } = new BACPurposeLines();
        protected override void Fill(BACSegment order)
        {
            FinTSBank.Put(order, new BACAmount { Value = Zahlungsbetrag.Wert, Currency = Zahlungsbetrag.Waehrung }, EmpfaengerKontoverbindung.Kontonummer, EmpfaengerKontoverbindung.Kreditinstitutcode, EmpfaengerNameEins, Verwendungszweck.ToString(), DateTime.Today);
        }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "DKURK"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class SubmitPostdatedSingRemitt : BACTransactionBase
    {
        public SubmitPostdatedSingRemitt(BACAccount account) : base(account, Parameter.HBCICode) { }
        public BACAmount Amount { get; } = new BACAmount();
        public BACOrderAccount PayeeAcct { get; } = new BACOrderAccount();
        public BACOrderAccount OrderingCustAcct { get; } = new BACOrderAccount();
        public string PayeeName_1 { get; set; }
        public string PayeeName_2 { get; set; }
        public BACPurposeLines PaymtPurpose { get; } = new BACPurposeLines();
        public DateTime ScheduledDate { get; set; }
        public string TextKey { get; set; }
        public string TextKeyExt { get; set; }
        public Response getResponse { get; private set; }
        protected override void Fill(BACSegment order) { FinTSBank.Put(order, Amount, PayeeAcct.AcctNo, PayeeAcct.BankCode, PayeeName_1, PaymtPurpose.ToString(), ScheduledDate); }
        protected override void Read(BACTransaction reply) { getResponse = new Response { OrderID = FinTSBank.NewOrderID(reply, "T") }; }
        public partial class Response { public string OrderID; }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKTUE"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class TANList : BACTransactionBase
    {
        public TANList(BACAccount account) : base(account, Parameter.HBCICode) { }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKTAZ"; public Parameter(BACSegment s) : base(s) { } }
    }
}

namespace VELSAFEN.Net.FinTS.SEPA
{
    public partial class OutstandingPostdatedSEPASingRemitt : BACTransactionBase
    {
        public OutstandingPostdatedSEPASingRemitt(BACAccount account) : base(account, Parameter.HBCICode) { }
        public BACPurposeLines SEPAPainMsg_Supported { get; } = new BACPurposeLines();
        /// <summary>The scheduled SEPA transfers the bank holds for the account.</summary>
        public List<BACSegment> Results { get; private set; } = new List<BACSegment>();
        protected override void Read(BACTransaction reply) { Results = FinTSBank.Orders(Account, "HKCSE", DateTime.Today, DateTime.MaxValue); }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKCSB"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class SubmitPostdatedSEPAMultDirDeb : BACTransactionBase
    {
        public SubmitPostdatedSEPAMultDirDeb(BACAccount account) : this(account, Parameter.HBCICode) { }
        protected SubmitPostdatedSEPAMultDirDeb(BACAccount account, string code) : base(account, code) { }
        public bool SingBooking_Desired { get; set; }
        public BACSepaMessage SEPAPainMessage { get; } = new BACSepaMessage();
        public BACAmount TotalsField { get; } = new BACAmount();
        protected override void Fill(BACSegment order)
        {
            order["Einzelbuchung", 1] = SingBooking_Desired;
            order["Summenfeld", 1] = TotalsField.Value;
            order["Ausfuehrungsdatum", 1] = SEPAPainMessage.ExecutionDate;
            order["Lastschriftart", 1] = SEPAPainMessage.DirDebType;
            order["Anzahl", 1] = SEPAPainMessage.Orders.Count;
            order["Betrag", 1] = SEPAPainMessage.Orders.Sum(o => o.Amount);
        }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKDME"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class SubmitPostdatedSEPAB2BMultDirDeb : SubmitPostdatedSEPAMultDirDeb
    {
        public SubmitPostdatedSEPAB2BMultDirDeb(BACAccount account) : base(account, Parameter.HBCICode) { }
        public new partial class Parameter : BACOrderParameter { public const string HBCICode = "HKBME"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class SubmitSEPADirDebReject : BACTransactionBase
    {
        public SubmitSEPADirDebReject(BACAccount account) : base(account, Parameter.HBCICode) { }
        public BACAmount Amount { get; } = new BACAmount();
        public BACBookingTime Booking_Time { get; } = new BACBookingTime();
        public BACOrderAccount PayeeAcct { get; } = new BACOrderAccount();
        public string PayeeName { get; set; }
        public string EndToEndId { get; set; }
        public string Identificationcode { get; set; }
        public string MndtId { get; set; }
        public string OrderID { get; set; }
        public string PayeeID { get; set; }
        public string PaymtPurposeSEPA { get; set; }
        public string RejectReason { get; set; }
        protected override void Fill(BACSegment order)
        {
            FinTSBank.Put(order, Amount, PayeeAcct.IBAN, PayeeAcct.BIC, PayeeName, PaymtPurposeSEPA, Booking_Time.Date);
            order["Mandatsreferenz", 1] = MndtId;
            order["Rueckgabegrund", 1] = RejectReason;
        }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKDLR"; public Parameter(BACSegment s) : base(s) { } }
    }
}
