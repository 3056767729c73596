// Stand-in for VELSAFEN.Net's FinTS account and payment orders that the FinTS adapter (017) runs (outside
// banking library, not on NuGet): balance, turnovers and statement of an account, national, SEPA, batch
// and foreign transfers, debits, prepaid top-up and the TAN list orders, against the simulated bank of
// FinTSBank.cs. The bank checks each order against its data (payee IBAN, accounts it keeps, the providers
// and formats of its parameter data) and books the payments it executes on the ordering account, so
// balance, turnovers and statement follow its data file and its journal.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace VELSAFEN.Net
{
    public static partial class FinTSBank
    {
        /// <summary>A booking on an account: from the data file (Turnover) or an order the bank executed.</summary>
        internal class Turnover
        {
            public DateTime Date;
            public decimal Amount;
            public string Currency, Name, Account, Bank, Purpose, Text;
            public int Code;
        }

        /// <summary>The order types the bank books on the ordering account when it executes them, with the sign
        /// of the booking: transfers and top-ups go out, collected debits come in.</summary>
        private static readonly Dictionary<string, int> Booked = new Dictionary<string, int>
        {
            { "HKUEB", -1 }, { "HKCCS", -1 }, { "HKCCM", -1 }, { "HKSUB", -1 }, { "HKAUB", -1 }, { "HKAOM", -1 }, { "HKCUM", -1 },
            { "HKPPD", -1 }, { "HKUMB", -1 }, { "HKESU", -1 }, { "DKURK", -1 }, { "HKLAS", 1 }, { "HKSLA", 1 }
        };

        internal static XElement BankOf(string blz)
        {
            return Data.Root.Elements("Bank").FirstOrDefault(b => (string)b.Attribute("BLZ") == blz);
        }

        internal static XElement BankOf(BACAccount account)
        {
            return BankOf(account.BankCode);
        }

        /// <summary>The data-file entry of the user whose contact the account belongs to.</summary>
        internal static XElement UserOf(BACAccount account)
        {
            XElement bank = BankOf(account);
            return bank == null || account.Contact == null ? null : bank.Elements("User").FirstOrDefault(u => (string)u.Attribute("ID") == account.Contact.UserID);
        }

        /// <summary>The bank's parameter data (Bpd Order) of an order type.</summary>
        internal static XElement BpdOrderOf(BACAccount account, string code)
        {
            XElement bank = BankOf(account);
            return bank == null ? null : bank.Element("Bpd").Elements("Order").FirstOrDefault(o => (string)o.Attribute("Code") == code);
        }

        /// <summary>The payments an order holds, one segment each: the fields of its group over those of group 1.</summary>
        internal static IEnumerable<BACSegment> Records(BACSegment order)
        {
            for (int i = 1; order["Betrag", i] != null; i++)
            {
                BACSegment record = new BACSegment(order.Type, order.Version);
                foreach (string group in new[] { "1", i.ToString(CultureInfo.InvariantCulture) })
                    foreach (KeyValuePair<string[], object> e in order.Elements.Where(e => e.Key[1] == group))
                        record[e.Key[0], 1] = e.Value;
                yield return record;
            }
        }

        /// <summary>The bank's check of the ordering account: it must be one the bank keeps.</summary>
        internal static string CheckAccount(BACAccount account)
        {
            return AccountOf(account) == null ? "9010 Konto " + account.AccountNumber + " ist bei der Bank nicht bekannt." : "";
        }

        /// <summary>The bank's check of a payee: an IBAN needs right check digits, and an account at this bank
        /// (by IBAN, or by account number and bank code) must be one the bank keeps.</summary>
        internal static string CheckPayee(BACAccount account, string payeeAccount, string payeeBank)
        {
            string payee = (payeeAccount ?? "").Replace(" ", "");
            bool iban = payee.Length > 2 && char.IsLetter(payee[0]) && char.IsLetter(payee[1]);
            if (iban && !BlzInfo.CheckIBAN(payee))
                return "9210 IBAN " + payee + " ist ungültig (Prüfziffer falsch).";
            string number = iban ? (payee.Length == 22 && payee.Substring(4, 8) == account.BankCode ? payee.Substring(12) : null) : (payeeBank == account.BankCode ? payee : null);
            if (number != null && !BankOf(account).Descendants("Account").Any(a => BACAccount.AreEqualAccountNumbers((string)a.Attribute("Number"), number)))
                return "9210 Empfängerkonto " + payee + " ist bei der Bank nicht bekannt.";
            return "";
        }

        /// <summary>The bookings of an account, oldest first: its turnovers in the data file, then the payments of
        /// the orders the bank executed for it.</summary>
        internal static List<Turnover> Turnovers(BACAccount account)
        {
            List<Turnover> list = new List<Turnover>();
            XElement acct = AccountOf(account);
            if (acct != null)
                foreach (XElement t in acct.Elements("Turnover"))
                    list.Add(new Turnover { Date = DateTime.Parse((string)t.Attribute("Date"), CultureInfo.InvariantCulture), Amount = Decimal(t.Attribute("Amount")),
                        Currency = (string)acct.Attribute("Currency") ?? "EUR", Name = (string)t.Attribute("Name"), Account = (string)t.Attribute("Account"),
                        Bank = (string)t.Attribute("Bank"), Purpose = (string)t.Attribute("Purpose"), Code = (int?)t.Attribute("Code") ?? 0, Text = (string)t.Attribute("Text") });
            return list.Concat(Executed(account)).OrderBy(t => t.Date).ToList();
        }

        /// <summary>The payments of the orders the bank executed for an account.</summary>
        private static IEnumerable<Turnover> Executed(BACAccount account)
        {
            foreach (BACSegment order in JournalOf(account).Where(s => Booked.ContainsKey(s.Type)))
                foreach (BACSegment r in Records(order))
                    yield return new Turnover { Date = (r["Datum", 1] as DateTime?) ?? DateTime.Today, Amount = Booked[order.Type] * Convert.ToDecimal(r["Betrag", 1], CultureInfo.InvariantCulture),
                        Currency = r["Waehrung", 1] as string ?? "EUR", Name = r["Empfaengername", 1] as string, Account = r["Empfaengerkonto", 1] as string,
                        Bank = r["Empfaengerbank", 1] as string, Purpose = r["Verwendungszweck", 1] as string, Code = Booked[order.Type] < 0 ? 20 : 5,
                        Text = Booked[order.Type] < 0 ? "Überweisung" : "Lastschrifteinzug" };
        }

        /// <summary>The balance of an account: the one of its data (Balance, after its turnovers) moved by the
        /// payments the bank executed for it.</summary>
        internal static decimal Balance(BACAccount account)
        {
            XElement acct = AccountOf(account);
            XElement balance = acct == null ? null : acct.Element("Balance");
            return Decimal(balance == null ? null : balance.Attribute("Amount")) + Executed(account).Sum(t => t.Amount);
        }

        /// <summary>An account statement (MT940) of the bookings in a period: without a start, from the first
        /// booking; its closing balance is the balance less the bookings after the period.</summary>
        internal static Swift.BACSwiftStatement Statement(BACAccount account, DateTime? from, DateTime to)
        {
            List<Turnover> all = Turnovers(account);
            DateTime start = from ?? (all.Count > 0 ? all[0].Date : to);
            List<Turnover> period = all.Where(t => t.Date >= start.Date && t.Date <= to).ToList();
            XElement acct = AccountOf(account);
            string currency = acct == null ? account.Currency : (string)acct.Attribute("Currency") ?? "EUR";
            decimal closing = Balance(account) - all.Where(t => t.Date > to).Sum(t => t.Amount);
            Swift.BACSwiftStatement statement = new Swift.BACSwiftStatement
            {
                TransactionReferenceNumber = "STARTUMS", AccountIdentificationCode = account.BankCode + "/" + account.AccountNumber, StatementNumber = "1",
                OpeningBalanceAmount = closing - period.Sum(t => t.Amount), OpeningBalanceCurrencyCode = currency, OpeningBalanceDate = start,
                ClosingBalanceAmount = closing, ClosingBalanceCurrencyCode = currency, ClosingBalanceDate = to
            };
            foreach (Turnover t in period)
            {
                Swift.BACSwiftStatementLine line = statement.StatementLines.Add();
                line.EntryDate = line.ValidityDate = t.Date;
                line.Amount = t.Amount;
                line.CurrencyCode = t.Currency;
                line.Name = t.Name;
                line.AccountNumber = t.Account;
                line.BankCode = t.Bank;
                line.Purpose = t.Purpose;
                line.BusinessTransactionCode = t.Code;
                line.BusinessTransactionText = t.Text;
            }
            return statement;
        }
    }
}

namespace VELSAFEN.Net.FinTS
{
    /// <summary>Balance (HKSAL): the account's balance as the bank books it today.</summary>
    public partial class AcctBal : BACTransactionBase
    {
        public AcctBal(BACAccount account) : base(account, Parameter.HBCICode) { }
        public Response getResponse { get; private set; }
        protected override string Check(BACSegment order) { return FinTSBank.CheckAccount(Account); }
        protected override void Read(BACTransaction reply)
        {
            XElement acct = FinTSBank.AccountOf(Account);
            getResponse = new Response { Account = Account, AcctName = (string)acct.Attribute("Name"), Date = DateTime.Today,
                Balance = new BACAmount { Value = FinTSBank.Balance(Account), Currency = (string)acct.Attribute("Currency") ?? "EUR" } };
        }
        public partial class Response { public BACAccount Account; public string AcctName; public DateTime Date; public BACAmount Balance; }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKSAL"; public int? MaxNoOrders, MinNoSig, SecurityClass; public Parameter(BACSegment s) : base(s) { } }
    }

    /// <summary>Turnovers of a period (HKKAZ): the booked ones as an account statement (MT940).</summary>
    public partial class AcctMvmtsSpecifiedPeriod : BACTransactionBase
    {
        public AcctMvmtsSpecifiedPeriod(BACAccount account) : base(account, Parameter.HBCICode) { }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public Swift.BACSwiftStatement BookedTransactions { get; private set; }
        protected override void Fill(BACSegment order) { order["Von", 1] = StartDate; order["Bis", 1] = EndDate; }
        protected override string Check(BACSegment order) { return FinTSBank.CheckAccount(Account); }
        protected override void Read(BACTransaction reply) { BookedTransactions = FinTSBank.Statement(Account, StartDate, EndDate ?? DateTime.Today); }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKKAZ"; public int? MaxNoOrders, MinNoSig, SecurityClass; public Parameter(BACSegment s) : base(s) { } }
    }

    /// <summary>Account statement (HKEKA) in a format the bank's parameters name (Formats): the bookings since the
    /// end of the last statement, numbered on, with the owner's name and a receipt code.</summary>
    public partial class AcctStatement : BACTransactionBase
    {
        public AcctStatement(BACAccount account) : base(account, Parameter.HBCICode) { }
        public string Format { get; set; }
        public Response getResponse { get; private set; }
        protected override void Fill(BACSegment order) { order["Format", 1] = Format; }
        protected override string Check(BACSegment order)
        {
            XElement bpd = FinTSBank.BpdOrderOf(Account, Parameter.HBCICode);
            if (!((string)bpd.Attribute("Formats") ?? "").Split(',').Contains(Format))
                return "9210 Kontoauszugsformat " + Format + " wird nicht unterstützt.";
            return FinTSBank.CheckAccount(Account);
        }
        protected override void Read(BACTransaction reply)
        {
            List<BACSegment> issued = FinTSBank.Orders(Account, Parameter.HBCICode, DateTime.MinValue, DateTime.MaxValue);
            DateTime? lastEnd = issued.Count > 1 ? issued[issued.Count - 2]["Bis", 1] as DateTime? : null;
            DateTime to = DateTime.Today;
            DateTime? from = lastEnd.HasValue ? (lastEnd.Value < to ? lastEnd.Value.AddDays(1) : to) : (DateTime?)null;
            Swift.BACSwiftStatement statement = FinTSBank.Statement(Account, from, to);
            statement.StatementNumber = issued.Count.ToString(CultureInfo.InvariantCulture);
            reply.OrderSegment["Bis", 1] = to;
            string text = statement.ToSwift();
            using (SHA1 sha = SHA1.Create())
                getResponse = new Response { Data = Encoding.GetEncoding("ISO-8859-1").GetBytes(text), From = statement.OpeningBalanceDate, To = to, Format = Format,
                    Name1 = (string)FinTSBank.AccountOf(Account).Attribute("Owner"), Name2 = "", Number = issued.Count,
                    ReceiptCode = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text)), 0, 8).Replace("-", "") };
        }
        public partial class Response { public byte[] Data; public DateTime From, To; public string Format, Name1, Name2, ReceiptCode; public int Number; }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKEKA"; public int? MaxNoOrders, MinNoSig, SecurityClass; public Parameter(BACSegment s) : base(s) { } }
    }

    /// <summary>A national payment by account number and bank code: transfer or debit.</summary>
    public abstract partial class BACNationalPayment : BACTransactionBase
    {
        protected BACNationalPayment(BACAccount account, string hbciCode) : base(account, hbciCode) { }
        public BACAmount Amount { get; } = new BACAmount();
        public BACOrderAccount PayeeAcct { get; } = new BACOrderAccount();
        public BACOrderAccount OrderingCustAcct { get; } = new BACOrderAccount();
        public string PayeeName_1 { get; set; }
        public string PayeeName_2 { get; set; }
        public BACPurposeLines PaymtPurpose { get; } = new BACPurposeLines();
        public string TextKey { get; set; }
        public string TextKeyExt { get; set; }
        protected override void Fill(BACSegment order)
        {
            FinTSBank.Put(order, 1, Amount.Value, Amount.Currency, PayeeAcct.AcctNo, PayeeAcct.BankCode, PayeeName_1, PaymtPurpose.ToString(), DateTime.Today);
            order["Textschluessel", 1] = TextKey;
        }
        protected override string Check(BACSegment order) { return FinTSBank.CheckPayee(Account, PayeeAcct.AcctNo, PayeeAcct.BankCode); }
    }

    public partial class SingRemitt : BACNationalPayment
    {
        public SingRemitt(BACAccount account) : base(account, Parameter.HBCICode) { }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKUEB"; public Parameter(BACSegment s) : base(s) { } }
    }

    /// <summary>A single debit: PayeeAcct is the payer's account, which the bank collects from.</summary>
    public partial class SingDirDeb : BACNationalPayment
    {
        public SingDirDeb(BACAccount account) : base(account, Parameter.HBCICode) { }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKLAS"; public Parameter(BACSegment s) : base(s) { } }
    }

    /// <summary>A DTAUS file of payments (C records): each record is one payment of the order.</summary>
    public abstract partial class BACDTAUSPayments : BACTransactionBase
    {
        private readonly string fileType;
        protected BACDTAUSPayments(BACAccount account, string hbciCode, string fileType) : base(account, hbciCode) { this.fileType = fileType; }
        public DTAUS.BACDTAUSFile DTAUS_DataRec { get; set; }
        protected override void Fill(BACSegment order)
        {
            int i = 0;
            foreach (DTAUS.BACDTAUSRecord r in DTAUS_DataRec ?? new DTAUS.BACDTAUSFile())
                FinTSBank.Put(order, ++i, r.Amount, "EUR", r.HisAccountNumber, r.HisBankCode, r.HisName, r.Purpose, DateTime.Today);
        }
        protected override string Check(BACSegment order)
        {
            if (DTAUS_DataRec == null || DTAUS_DataRec.Count == 0 || DTAUS_DataRec.Type != fileType)
                return "9210 Die DTAUS-Datei enthält keine Zahlungen vom Typ " + fileType + ".";
            return DTAUS_DataRec.Select(r => FinTSBank.CheckPayee(Account, r.HisAccountNumber, r.HisBankCode)).FirstOrDefault(e => e != "") ?? "";
        }
    }

    public partial class MultRemitt : BACDTAUSPayments
    {
        public MultRemitt(BACAccount account) : base(account, Parameter.HBCICode, "GK") { }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKSUB"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class MultDirDeb : BACDTAUSPayments
    {
        public MultDirDeb(BACAccount account) : base(account, Parameter.HBCICode, "LK") { }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKSLA"; public Parameter(BACSegment s) : base(s) { } }
    }

    /// <summary>Foreign transfer (HKAUB): each DTAZV record is one payment to the IBAN and BIC it names.</summary>
    public partial class InternationalRemitt : BACTransactionBase
    {
        public InternationalRemitt(BACAccount account) : base(account, Parameter.HBCICode) { }
        public DTAZV.BACDTAZVFile DTAZV_DataRec { get; set; }
        protected override void Fill(BACSegment order)
        {
            int i = 0;
            foreach (DTAZV.BACDTAZVRecord r in DTAZV_DataRec ?? new DTAZV.BACDTAZVFile())
                FinTSBank.Put(order, ++i, r.Amount, r.Currency, r.HisAccountNumber, r.HisBankCode, r.HisAddress, r.Purpose, DateTime.Today);
        }
        protected override string Check(BACSegment order)
        {
            if (DTAZV_DataRec == null || DTAZV_DataRec.Count == 0)
                return "9210 Die DTAZV-Datei enthält keine Zahlung.";
            return DTAZV_DataRec.Select(r => FinTSBank.CheckPayee(Account, r.HisAccountNumber, r.HisBankCode)).FirstOrDefault(e => e != "") ?? "";
        }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKAUB"; public Parameter(BACSegment s) : base(s) { } }
    }

    /// <summary>Foreign transfer without notification (HKAOM) to an IBAN and BIC.</summary>
    public partial class InternationalRemittNonNotify : BACTransactionBase
    {
        public InternationalRemittNonNotify(BACAccount account) : base(account, Parameter.HBCICode) { }
        public BACAmount Amount { get; } = new BACAmount();
        public int CostBearer { get; set; }
        public string OrderingCustName_AZV { get; set; }
        public string Payee_IBAN { get; set; }
        public string Payee_BIC { get; set; }
        public string PayeeName_AZV { get; set; }
        public string PaymtPurpose_AZV { get; set; }
        protected override void Fill(BACSegment order)
        {
            FinTSBank.Put(order, 1, Amount.Value, Amount.Currency, Payee_IBAN, Payee_BIC, PayeeName_AZV, PaymtPurpose_AZV, DateTime.Today);
            order["Entgeltregelung", 1] = CostBearer;
        }
        protected override string Check(BACSegment order) { return FinTSBank.CheckPayee(Account, Payee_IBAN, Payee_BIC); }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKAOM"; public Parameter(BACSegment s) : base(s) { } }
    }

    /// <summary>Prepaid top-up (HKPPD) of a phone at a provider the bank's parameters name, by an amount within
    /// the provider's limits (and of its amounts, where it allows no other).</summary>
    public partial class PrepaidLoad : BACTransactionBase
    {
        public PrepaidLoad(BACAccount account) : base(account, Parameter.HBCICode) { }
        public BACAmount Amount { get; } = new BACAmount();
        public int Provider { get; set; }
        public string PhoneNumber { get; set; }
        private XElement ProviderData()
        {
            return FinTSBank.BpdOrderOf(Account, Parameter.HBCICode).Elements("Provider").FirstOrDefault(p => (int?)p.Attribute("Provider") == Provider);
        }
        protected override void Fill(BACSegment order)
        {
            XElement provider = ProviderData();
            FinTSBank.Put(order, 1, Amount.Value, Amount.Currency, PhoneNumber, Provider.ToString(CultureInfo.InvariantCulture),
                provider == null ? null : (string)provider.Attribute("ProviderName"), "Aufladung " + PhoneNumber, DateTime.Today);
        }
        protected override string Check(BACSegment order)
        {
            XElement provider = ProviderData();
            if (provider == null)
                return "9210 Mobilfunkanbieter " + Provider + " wird nicht unterstützt.";
            if (Amount.Value < ((int?)provider.Attribute("MinPrepaidAmount") ?? 0) || Amount.Value > ((int?)provider.Attribute("MaxPrepaidAmount") ?? int.MaxValue))
                return "9210 Der Aufladebetrag liegt außerhalb der Grenzen von " + (string)provider.Attribute("ProviderName") + ".";
            string amounts = (string)provider.Attribute("AvailableAmounts");
            if ((string)provider.Attribute("AmountSelectionAllowed") == "N" && amounts != null && !amounts.Split(',').Select(a => decimal.Parse(a, CultureInfo.InvariantCulture)).Contains(Amount.Value))
                return "9210 Bei " + (string)provider.Attribute("ProviderName") + " sind nur die Aufladebeträge " + amounts + " möglich.";
            return "";
        }
        public partial class Parameter : BACOrderParameter
        {
            public const string HBCICode = "HKPPD";
            /// <summary>The providers of the parameter data, one group each.</summary>
            public Parameter(BACSegment s) : base(s)
            {
                for (int i = 1; s["Provider", i] != null; i++)
                    PrepaidLoad_Param.Add(new __PrepaidLoad_Param { Provider = Convert.ToInt32(s["Provider", i], CultureInfo.InvariantCulture), ProviderName = s["ProviderName", i] as string,
                        CardName = s["CardName", i] as string, AvailableAmounts = s["AvailableAmounts", i] as string, AmountSelectionAllowed = s["AmountSelectionAllowed", i] as string == "J",
                        MinPrepaidAmount = Convert.ToInt32(s["MinPrepaidAmount", i] ?? "0", CultureInfo.InvariantCulture), MaxPrepaidAmount = Convert.ToInt32(s["MaxPrepaidAmount", i] ?? "0", CultureInfo.InvariantCulture) });
            }
        }
    }

    /// <summary>A TAN list of the user: the lists of the data file (TanList under User) with their status
    /// (N new, A active, V used up, S blocked) and used TANs.</summary>
    public abstract partial class BACTANListOrder : BACTransactionBase
    {
        protected BACTANListOrder(BACAccount account, string hbciCode) : base(account, hbciCode) { }
        protected XElement List(Func<XElement, bool> match)
        {
            XElement user = FinTSBank.UserOf(Account);
            return user == null ? null : user.Elements("TanList").FirstOrDefault(match);
        }
        protected static bool Status(XElement list, string status) { return (string)list.Attribute("Status") == status; }
    }

    /// <summary>Enables (HKTLF) the new TAN list the bank sent; the active one is used up then.</summary>
    public partial class TANListEnable : BACTANListOrder
    {
        public TANListEnable(BACAccount account) : base(account, Parameter.HBCICode) { }
        protected override string Check(BACSegment order) { return List(l => Status(l, "N")) == null ? "9210 Es liegt keine neue TAN-Liste zum Freischalten vor." : ""; }
        protected override void Read(BACTransaction reply)
        {
            XElement active = List(l => Status(l, "A"));
            if (active != null)
                active.SetAttributeValue("Status", "V");
            List(l => Status(l, "N")).SetAttributeValue("Status", "A");
        }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKTLF"; public int? MaxNoOrders, MinNoSig, SecurityClass; public Parameter(BACSegment s) : base(s) { } }
    }

    /// <summary>Blocks (HKTSP) a TAN list of the user by its number.</summary>
    public partial class TANListBlock : BACTANListOrder
    {
        public TANListBlock(BACAccount account) : base(account, Parameter.HBCICode) { }
        public int TANListNumber { get; set; }
        private XElement Numbered() { return List(l => (int?)l.Attribute("Number") == TANListNumber && !Status(l, "S")); }
        protected override void Fill(BACSegment order) { order["TAN-Listennummer", 1] = TANListNumber; }
        protected override string Check(BACSegment order) { return Numbered() == null ? "9210 Eine sperrbare TAN-Liste " + TANListNumber + " gibt es nicht." : ""; }
        protected override void Read(BACTransaction reply) { Numbered().SetAttributeValue("Status", "S"); }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKTSP"; public int? MaxNoOrders, MinNoSig, SecurityClass; public Parameter(BACSegment s) : base(s) { } }
    }

    /// <summary>Displays (HKTLA) the user's active TAN list: number, status, date, size and the TANs used.</summary>
    public partial class TANListDisplay : BACTANListOrder
    {
        public TANListDisplay(BACAccount account) : base(account, Parameter.HBCICode) { }
        public Response getResponse { get; private set; }
        protected override string Check(BACSegment order) { return List(l => Status(l, "A")) == null ? "9210 Es ist keine TAN-Liste aktiv." : ""; }
        protected override void Read(BACTransaction reply)
        {
            XElement list = List(l => Status(l, "A"));
            getResponse = new Response { Number = (string)list.Attribute("Number"), Status = (string)list.Attribute("Status"), Created = (string)list.Attribute("Created"), Tans = (int?)list.Attribute("Tans") ?? 0 };
            foreach (XElement tan in list.Elements("Tan"))
                getResponse.Used.Add(new UsedTan { Tan = (string)tan.Attribute("Value"), Used = DateTime.Parse((string)tan.Attribute("Used"), CultureInfo.InvariantCulture), UsedFor = (string)tan.Attribute("For"), Note = (string)tan.Attribute("Note") });
        }
        public partial class UsedTan { public string Tan, UsedFor, Note; public DateTime Used; }
        public partial class Response { public string Number, Status, Created; public int Tans; public List<UsedTan> Used { get; } = new List<UsedTan>(); }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKTLA"; public int? MaxNoOrders, MinNoSig, SecurityClass; public Parameter(BACSegment s) : base(s) { } }
    }
}

namespace VELSAFEN.Net.FinTS.SEPA
{
    /// <summary>SEPA transfers in a pain message: each order of the message is one payment to its IBAN.</summary>
    public abstract partial class BACSepaTransfers : BACTransactionBase
    {
        protected BACSepaTransfers(BACAccount account, string hbciCode) : base(account, hbciCode) { }
        public BACSepaMessage SEPAPainMessage { get; } = new BACSepaMessage();
        protected override void Fill(BACSegment order)
        {
            int i = 0;
            foreach (BACSepaOrder o in SEPAPainMessage.Orders)
                FinTSBank.Put(order, ++i, o.Amount, o.CurrencyCode, o.ToAccount.IBAN, o.ToAccount.BIC, o.ToAccount.NameEins, o.Purpose, DateTime.Today);
        }
        protected override string Check(BACSegment order)
        {
            if (SEPAPainMessage.Orders.Count == 0)
                return "9210 Die SEPA-Nachricht enthält keine Überweisung.";
            return SEPAPainMessage.Orders.Select(o => FinTSBank.CheckPayee(Account, o.ToAccount.IBAN, o.ToAccount.BIC)).FirstOrDefault(e => e != "") ?? "";
        }
    }

    public partial class SEPASingRemitt : BACSepaTransfers
    {
        public SEPASingRemitt(BACAccount account) : base(account, Parameter.HBCICode) { }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKCCS"; public Parameter(BACSegment s) : base(s) { } }
    }

    public partial class SEPAMultRemitt : BACSepaTransfers
    {
        public SEPAMultRemitt(BACAccount account) : base(account, Parameter.HBCICode) { }
        public bool SingBooking_Desired { get; set; }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKCCM"; public Parameter(BACSegment s) : base(s) { } }
    }

    /// <summary>SEPA transfer to a payee account the bank keeps for the ordering account (HKCUM).</summary>
    public partial class SEPASingRemittPayeeAcct : BACSepaTransfers
    {
        public SEPASingRemittPayeeAcct(BACAccount account) : base(account, Parameter.HBCICode) { }
        protected override string Check(BACSegment order)
        {
            XElement acct = FinTSBank.AccountOf(Account);
            if (SEPAPainMessage.Orders.Count == 0 || SEPAPainMessage.Orders.Any(o => acct == null || !acct.Elements("Payee").Any(p => (string)p.Attribute("IBAN") == o.ToAccount.IBAN)))
                return "9210 Das Empfängerkonto ist kein von der Bank hinterlegtes Empfängerkonto.";
            return "";
        }
        public partial class Parameter : BACOrderParameter { public const string HBCICode = "HKCUM"; public Parameter(BACSegment s) : base(s) { } }
    }
}
