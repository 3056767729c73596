// Stand-in for VELSAFEN.Net's FinTS standing orders and changes of scheduled transfers that the FinTS
// adapter (017) runs (outside banking library, not on NuGet): standing orders (national and SEPA) are set
// up, listed, changed and deleted, scheduled SEPA transfers submitted, and scheduled transfers (national
// and SEPA) changed and deleted, against the simulated bank of FinTSBank.cs, which keeps the orders with
// the account (journal or data file). A change or deletion of an order the bank does not keep is refused.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace VELSAFEN.Net
{
    public static partial class FinTSBank
    {
        /// <summary>Writes a standing order into its segment: payee, amount and purpose as for a transfer, the
        /// first and last execution (yyyyMMdd) and the cycle.</summary>
        internal static void PutStandingOrder(BACSegment order, BACAmount amount, string payeeAccount, string payeeBank, string payeeName, string purpose, string first, string last, PeriodicCycleParameters cycle)
        {
            Put(order, 1, amount.Value, amount.Currency, payeeAccount, payeeBank, payeeName, purpose, null);
            order["ErsteAusfuehrung", 1] = first;
            order["LetzteAusfuehrung", 1] = last;
            order["Zeiteinheit", 1] = cycle.TIMEUNIT;
            order["Turnus", 1] = cycle.MONTHSBETWEEN;
            order["Ausfuehrungstag", 1] = cycle.EXECUTIONDAY;
        }

        /// <summary>The pain format of a SEPA order: the one given, else the contact's first credit transfer
        /// format (pain.001).</summary>
        internal static string SepaDescriptor(BACAccount account, string given)
        {
            return !string.IsNullOrEmpty(given) ? given : account.Contact.AvailableSepaDescriptors.First(d => d.Contains("pain.001"));
        }

        /// <summary>The order of a type with this id that the bank keeps for the account (journal or data
        /// file); null when it keeps none.</summary>
        internal static BACSegment Kept(BACAccount account, string type, string orderId)
        {
            return Orders(account, type, DateTime.MinValue, DateTime.MaxValue)
                .FirstOrDefault(s => orderId != null && Convert.ToString(s["Auftragsidentifikation", 1], CultureInfo.InvariantCulture) == orderId);
        }

        /// <summary>The bank's check of a change or deletion: "" when it keeps the order, else its refusal.</summary>
        internal static string CheckKept(BACAccount account, string type, string orderId)
        {
            return Kept(account, type, orderId) == null ? "9210 Auftrag " + orderId + " ist bei der Bank nicht vorhanden." : "";
        }

        /// <summary>Puts the changed order, as an order of the kept one's type and id, in the place of the kept
        /// order, or with no changed order drops it; a kept order of the data file leaves it.</summary>
        internal static void Replace(BACAccount account, string type, string orderId, BACSegment changed)
        {
            int index = journal.IndexOf(Kept(account, type, orderId));
            if (index >= 0)
                journal.RemoveAt(index);
            else
            {
                AccountOf(account).Elements("Order").First(o => (string)o.Attribute("Type") == type && (string)o.Attribute("Auftragsidentifikation") == orderId).Remove();
                index = journal.Count;
            }
            if (changed == null)
                return;
            BACSegment order = new BACSegment(type, 1);
            foreach (KeyValuePair<string[], object> e in changed.Elements)
                order[e.Key[0], e.Key[1]] = e.Value;
            journal.Insert(index, order);
        }
    }

    /// <summary>Deletion of an order the bank keeps, named by its id.</summary>
    public abstract partial class BACCancelOrder : BACTransactionBase
    {
        private readonly string keptType;

        protected BACCancelOrder(BACAccount account, string hbciCode, string keptType) : base(account, hbciCode) { this.keptType = keptType; }
        public string OrderID { get; set; }
        protected override void Fill(BACSegment order) { order["Auftragsidentifikation", 1] = OrderID; }
        protected override string Check(BACSegment order) { return FinTSBank.CheckKept(Account, keptType, OrderID); }
        protected override void Read(BACTransaction reply) { FinTSBank.Replace(Account, keptType, OrderID, null); }
    }
}

namespace VELSAFEN.Net.FinTS
{
    public partial class SetupStandingOrder : BACTransactionBase
    {
        public SetupStandingOrder(BACAccount account) : this(account, Parameter.HBCICode) { }
        protected SetupStandingOrder(BACAccount account, string code) : base(account, code) { }
        public BACAmount Amount { get; } = new BACAmount();
        public BACOrderAccount PayeeAcct { get; } = new BACOrderAccount();
        public string PayeeName_1 { get; set; }
        public string PayeeName_2 { get; set; }
        public BACPurposeLines PaymtPurpose { get; } = new BACPurposeLines();
        public string TextKey { get; set; }
        public string TextKeyExt { get; set; }
        /// <summary>First and last execution (yyyyMMdd); without a last one the order runs until deleted.</summary>
        public string FirstScheduledDate { get; set; }
        public string LastScheduledDate { get; set; }
        public PeriodicCycleParameters Cycle { get; } = new PeriodicCycleParameters();
        public Response getResponse { get; protected set; }
        protected override void Fill(BACSegment order)
        {
            FinTSBank.PutStandingOrder(order, Amount, PayeeAcct.AcctNo, PayeeAcct.BankCode, PayeeName_1, PaymtPurpose.ToString(), FirstScheduledDate, LastScheduledDate, Cycle);
            order["Textschluessel", 1] = TextKey;
        }
        protected override void Read(BACTransaction reply) { getResponse = new Response { OrderID = FinTSBank.NewOrderID(reply, "D") }; }
        public partial class Response { public string OrderID; }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKDAE"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class ModifyStandingOrder : SetupStandingOrder
    {
        public ModifyStandingOrder(BACAccount account) : base(account, Parameter.HBCICode) { }
        public string OrderID { get; set; }
        protected override void Fill(BACSegment order) { base.Fill(order); order["Auftragsidentifikation", 1] = OrderID; }
        protected override string Check(BACSegment order) { return FinTSBank.CheckKept(Account, SetupStandingOrder.Parameter.HBCICode, OrderID); }
        protected override void Read(BACTransaction reply) { FinTSBank.Replace(Account, SetupStandingOrder.Parameter.HBCICode, OrderID, reply.OrderSegment); getResponse = new Response { OrderID = OrderID }; }
        public new partial class Parameter : BACOrderParameter { public const string HBCICode = "HKDAN"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class CancelStandingOrder : BACCancelOrder
    {
        public CancelStandingOrder(BACAccount account) : base(account, Parameter.HBCICode, SetupStandingOrder.Parameter.HBCICode) { }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKDAL"; public int? MaxNoOrders, MinNoSig, SecurityClass; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class AllStandingOrders : BACTransactionBase
    {
        public AllStandingOrders(BACAccount account) : base(account, Parameter.HBCICode) { }
        /// <summary>The standing orders the bank keeps for the account.</summary>
        public List<BACSegment> Results { get; private set; } = new List<BACSegment>();
        protected override void Read(BACTransaction reply) { Results = FinTSBank.Orders(Account, SetupStandingOrder.Parameter.HBCICode, DateTime.MinValue, DateTime.MaxValue); }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKDAB"; public int? MaxNoOrders, MinNoSig, SecurityClass; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class SubmitPostdatedSingRemitt
    {
        protected SubmitPostdatedSingRemitt(BACAccount account, string code) : base(account, code) { }
    }

    public partial class ModifyPostdatedSingRemitt : SubmitPostdatedSingRemitt
    {
        public ModifyPostdatedSingRemitt(BACAccount account) : base(account, Parameter.HBCICode) { }
        public string OrderID { get; set; }
        protected override void Fill(BACSegment order) { base.Fill(order); order["Auftragsidentifikation", 1] = OrderID; }
        protected override string Check(BACSegment order) { return FinTSBank.CheckKept(Account, SubmitPostdatedSingRemitt.Parameter.HBCICode, OrderID); }
        protected override void Read(BACTransaction reply) { FinTSBank.Replace(Account, SubmitPostdatedSingRemitt.Parameter.HBCICode, OrderID, reply.OrderSegment); }
        public new partial class Parameter : BACOrderParameter { public const string HBCICode = "HKTUA"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class CancelPostdatedSingRemitt : BACCancelOrder
    {
        public CancelPostdatedSingRemitt(BACAccount account) : base(account, Parameter.HBCICode, SubmitPostdatedSingRemitt.Parameter.HBCICode) { }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKTUL"; public int? MaxNoOrders, MinNoSig, SecurityClass; public Parameter(BACSegment s) : base(s) { } }
    }
}

namespace VELSAFEN.Net.FinTS.SEPA
{
    public partial class SetupSEPAStandingOrder : BACTransactionBase
    {
        public SetupSEPAStandingOrder(BACAccount account) : this(account, Parameter.HBCICode) { }
        protected SetupSEPAStandingOrder(BACAccount account, string code) : base(account, code) { }
        public BACAmount Amount { get; } = new BACAmount();
        public BACOrderAccount PayeeAcct { get; } = new BACOrderAccount();
        public string PayeeName { get; set; }
        public string PaymtPurposeSEPA { get; set; }
        public string SEPADescriptor { get; set; }
        /// <summary>First and last execution (yyyyMMdd); without a last one the order runs until deleted.</summary>
        public string FirstScheduledDate { get; set; }
        public string LastScheduledDate { get; set; }
        public PeriodicCycleParameters Cycle { get; } = new PeriodicCycleParameters();
        public Response getResponse { get; protected set; }
        protected override void Fill(BACSegment order)
        {
            FinTSBank.PutStandingOrder(order, Amount, PayeeAcct.IBAN, PayeeAcct.BIC, PayeeName, PaymtPurposeSEPA, FirstScheduledDate, LastScheduledDate, Cycle);
            order["SEPADescriptor", 1] = FinTSBank.SepaDescriptor(Account, SEPADescriptor);
        }
        protected override void Read(BACTransaction reply) { getResponse = new Response { OrderID = FinTSBank.NewOrderID(reply, "S") }; }
        public partial class Response { public string OrderID; }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKCDE"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class ModifySEPAStandingOrder : SetupSEPAStandingOrder
    {
        public ModifySEPAStandingOrder(BACAccount account) : base(account, Parameter.HBCICode) { }
        public string OrderID { get; set; }
        protected override void Fill(BACSegment order) { base.Fill(order); order["Auftragsidentifikation", 1] = OrderID; }
        protected override string Check(BACSegment order) { return FinTSBank.CheckKept(Account, SetupSEPAStandingOrder.Parameter.HBCICode, OrderID); }
        protected override void Read(BACTransaction reply) { FinTSBank.Replace(Account, SetupSEPAStandingOrder.Parameter.HBCICode, OrderID, reply.OrderSegment); getResponse = new Response { OrderID = OrderID }; }
        public new partial class Parameter : BACOrderParameter { public const string HBCICode = "HKCDN"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class CancelSEPAStandingOrder : BACCancelOrder
    {
        public CancelSEPAStandingOrder(BACAccount account) : base(account, Parameter.HBCICode, SetupSEPAStandingOrder.Parameter.HBCICode) { }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKCDL"; public int? MaxNoOrders, MinNoSig, SecurityClass; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class AllSEPAStandingOrders : BACTransactionBase
    {
        public AllSEPAStandingOrders(BACAccount account) : base(account, Parameter.HBCICode) { }
        /// <summary>The SEPA standing orders the bank keeps for the account.</summary>
        public List<BACSegment> Results { get; private set; } = new List<BACSegment>();
        protected override void Read(BACTransaction reply) { Results = FinTSBank.Orders(Account, SetupSEPAStandingOrder.Parameter.HBCICode, DateTime.MinValue, DateTime.MaxValue); }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKCDB"; public int? MaxNoOrders, MinNoSig, SecurityClass; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class SubmitPostdatedSEPASingRemitt : BACTransactionBase
    {
        public SubmitPostdatedSEPASingRemitt(BACAccount account) : this(account, Parameter.HBCICode) { }
        protected SubmitPostdatedSEPASingRemitt(BACAccount account, string code) : base(account, code) { }
        public BACAmount Amount { get; } = new BACAmount();
        public BACOrderAccount PayeeAcct { get; } = new BACOrderAccount();
        public string PayeeName { get; set; }
        public string PaymtPurposeSEPA { get; set; }
        public DateTime ExecutionDate { get; set; }
        public string SEPADescriptor { get; set; }
        public Response getResponse { get; protected set; }
        protected override void Fill(BACSegment order)
        {
            FinTSBank.Put(order, Amount, PayeeAcct.IBAN, PayeeAcct.BIC, PayeeName, PaymtPurposeSEPA, ExecutionDate);
            order["SEPADescriptor", 1] = FinTSBank.SepaDescriptor(Account, SEPADescriptor);
        }
        protected override void Read(BACTransaction reply) { getResponse = new Response { OrderID = FinTSBank.NewOrderID(reply, "C") }; }
        public partial class Response { public string OrderID; }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKCSE"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class ModifyPostdatedSEPASingRemitt : SubmitPostdatedSEPASingRemitt
    {
        public ModifyPostdatedSEPASingRemitt(BACAccount account) : base(account, Parameter.HBCICode) { }
        public string OrderID { get; set; }
        protected override void Fill(BACSegment order) { base.Fill(order); order["Auftragsidentifikation", 1] = OrderID; }
        protected override string Check(BACSegment order) { return FinTSBank.CheckKept(Account, SubmitPostdatedSEPASingRemitt.Parameter.HBCICode, OrderID); }
        protected override void Read(BACTransaction reply) { FinTSBank.Replace(Account, SubmitPostdatedSEPASingRemitt.Parameter.HBCICode, OrderID, reply.OrderSegment); }
        public new partial class Parameter : BACOrderParameter { public const string HBCICode = "HKCSA"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class CancelPostdatedSEPASingRemitt : BACCancelOrder
    {
        public CancelPostdatedSEPASingRemitt(BACAccount account) : base(account, Parameter.HBCICode, SubmitPostdatedSEPASingRemitt.Parameter.HBCICode) { }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKCSL"; public int? MaxNoOrders, MinNoSig, SecurityClass; public Parameter(BACSegment s) : base(s) { } }
    }
}
