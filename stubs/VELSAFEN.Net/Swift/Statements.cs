// Stand-in for VELSAFEN.Net.Swift (outside banking library, not on NuGet): the SWIFT reports the
// scrapers put into response segments (MT940 statement, MT942 interim report, MT535/MT571/MT507
// holdings); ToString writes the SWIFT text the library sends on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace VELSAFEN.Net.Swift
{
    /// <summary>A report that can be written as SWIFT text.</summary>
    public partial interface IPersistStream
    {
        string ToSwift();
    }

    public partial class BACSwiftStatementLines : List<BACSwiftStatementLine>
    {
        private readonly BACSwiftStatement owner;
        public BACSwiftStatementLines(BACSwiftStatement owner) { this.owner = owner; }
        public BACSwiftStatementLine Add() { BACSwiftStatementLine line = new BACSwiftStatementLine(owner); Add(line); return line; }
    }

    /// <summary>An account statement (MT940).</summary>
    public partial class BACSwiftStatement : IPersistStream
    {
        public BACSwiftStatement() { StatementLines = new BACSwiftStatementLines(this); }

        public string TransactionReferenceNumber { get; set; }
        public string AccountIdentificationCode { get; set; }
        public string StatementNumber { get; set; }
        public decimal OpeningBalanceAmount { get; set; }
        public string OpeningBalanceCurrencyCode { get; set; }
        public DateTime OpeningBalanceDate { get; set; }
        public decimal ClosingBalanceAmount { get; set; }
        public string ClosingBalanceCurrencyCode { get; set; }
        public DateTime ClosingBalanceDate { get; set; }
        public BACSwiftStatementLines StatementLines { get; private set; }

        internal static string Amount(decimal amount)
        {
            return Math.Abs(amount).ToString("0.00", CultureInfo.InvariantCulture).Replace('.', ',');
        }

        internal static string Balance(string tag, decimal amount, DateTime date, string currency)
        {
            return ":" + tag + ":" + (amount < 0 ? "D" : "C") + date.ToString("yyMMdd") + currency + Amount(amount) + "\r\n";
        }

        protected virtual void WriteHeader(StringBuilder sb)
        {
            sb.Append(":20:").Append(TransactionReferenceNumber).Append("\r\n");
            sb.Append(":25:").Append(AccountIdentificationCode).Append("\r\n");
            sb.Append(":28C:").Append(StatementNumber).Append("\r\n");
        }

        public virtual string ToSwift()
        {
            StringBuilder sb = new StringBuilder();
            WriteHeader(sb);
            sb.Append(Balance("60F", OpeningBalanceAmount, OpeningBalanceDate, OpeningBalanceCurrencyCode));
            foreach (BACSwiftStatementLine line in StatementLines)
                line.Write(sb);
            sb.Append(Balance("62F", ClosingBalanceAmount, ClosingBalanceDate, ClosingBalanceCurrencyCode));
            return sb.Append("-\r\n").ToString();
        }

        public override string ToString() { return ToSwift(); }
    }

    /// <summary>An interim transaction report (MT942).</summary>
    public partial class BACSwiftInterimTransactionReport : BACSwiftStatement
    {
        public DateTime DateTimeIndicator { get; set; }
        public decimal FloorLimitAmount { get; set; }
        public string FloorLimitCurrencyCode { get; set; }

        public override string ToSwift()
        {
            StringBuilder sb = new StringBuilder();
            WriteHeader(sb);
            sb.Append(":34F:").Append(FloorLimitCurrencyCode).Append(BACSwiftStatement.Amount(FloorLimitAmount)).Append("\r\n");
            sb.Append(":13:").Append(DateTimeIndicator.ToString("yyMMddHHmm")).Append("\r\n");
            foreach (BACSwiftStatementLine line in StatementLines)
                line.Write(sb);
            return sb.Append("-\r\n").ToString();
        }
    }

    /// <summary>One booking (:61: and :86:) of a statement.</summary>
    public partial class BACSwiftStatementLine
    {
        public BACSwiftStatementLine(BACSwiftStatement statement)
        {
            Statement = statement;
            PurposeLines = new List<string>();
        }

        public BACSwiftStatement Statement { get; private set; }
        public DateTime EntryDate { get; set; }
        public DateTime ValidityDate { get; set; }
        public string RealValidityDate { get; set; }
        public decimal Amount { get; set; }
        public string CurrencyCode { get; set; }
        public string TransactionType { get; set; }
        public string CustomerReference { get; set; }
        public int BusinessTransactionCode { get; set; }
        public string BusinessTransactionText { get; set; }
        public string Purpose { get; set; }
        public List<string> PurposeLines { get; set; }
        public string AccountNumber { get; set; }
        public string BankCode { get; set; }
        public string Name { get; set; }

        internal void Write(StringBuilder sb)
        {
            DateTime valuta = ValidityDate == DateTime.MinValue ? EntryDate : ValidityDate;
            sb.Append(":61:").Append(valuta.ToString("yyMMdd")).Append(EntryDate.ToString("MMdd"))
              .Append(Amount < 0 ? "D" : "C").Append(BACSwiftStatement.Amount(Amount))
              .Append(TransactionType ?? "NMSC").Append(CustomerReference ?? "NONREF").Append("\r\n");
            sb.Append(":86:").Append(BusinessTransactionCode.ToString("000")).Append("?00").Append(BusinessTransactionText);
            List<string> lines = new List<string>(PurposeLines);
            if (lines.Count == 0 && !string.IsNullOrEmpty(Purpose))
                lines.Add(Purpose);
            for (int i = 0; i < lines.Count && i < 10; i++)
                sb.Append("?2").Append(i).Append(lines[i]);
            if (BankCode != null) sb.Append("?30").Append(BankCode);
            if (AccountNumber != null) sb.Append("?31").Append(AccountNumber);
            if (Name != null) sb.Append("?32").Append(Name);
            sb.Append("\r\n");
        }
    }

    /// <summary>A statement of holdings (MT535, MT571 or MT507).</summary>
    public partial class BACSwiftStatementOfHoldings : IPersistStream
    {
        public enum SwiftTypes { MT535, MT571, MT507 }

        public BACSwiftStatementOfHoldings(SwiftTypes type)
        {
            Type = type;
            StatementOfHoldingsEntries = new List<BACSwiftStatementOfHoldingsEntry>();
        }

        public SwiftTypes Type { get; private set; }
        public string PageNumber { get; set; }
        public string SafekeepingAccount { get; set; }
        public DateTime StatementPeriod { get; set; }
        public List<BACSwiftStatementOfHoldingsEntry> StatementOfHoldingsEntries { get; private set; }
        public string FinalValueCurrencyCode { get; private set; }
        public decimal FinalValue { get; private set; }

        public void SetFinalValue(string currencyCode, decimal value)
        {
            FinalValueCurrencyCode = currencyCode;
            FinalValue = value;
        }

        public string ToSwift()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(":16R:GENL\r\n:28E:").Append(PageNumber).Append("\r\n:98A::STAT//").Append(StatementPeriod.ToString("yyyyMMdd"))
              .Append("\r\n:97A::SAFE//").Append(SafekeepingAccount).Append("\r\n:16S:GENL\r\n");
            foreach (BACSwiftStatementOfHoldingsEntry entry in StatementOfHoldingsEntries)
                entry.Write(sb);
            sb.Append(":16R:ADDINFO\r\n:19A::HOLP//").Append(FinalValueCurrencyCode).Append(BACSwiftStatement.Amount(FinalValue)).Append("\r\n:16S:ADDINFO\r\n");
            return sb.Append("-\r\n").ToString();
        }

        public override string ToString() { return ToSwift(); }
    }

    public partial class BACSwiftStatementOfHoldingsEntry
    {
        public const string BALANCE_AGGREGATE_QUALIFIER_AKUM = "AGGR";
        public const string BALANCE_VALUE_TYPE_UNIT = "UNIT";
        public const string BALANCE_SIGN_POS = "";
        public const string VALUE_MARKET = "HOLD";
        public const string MARKET_PRICE_QUALIFIER = "MRKT";

        private readonly List<BACSwiftStatementOfHoldingsSubentry> subentries = new List<BACSwiftStatementOfHoldingsSubentry>();
        private readonly List<string> values = new List<string>();

        public BACSwiftStatementOfHoldingsEntry(BACSwiftStatementOfHoldings holdings) { Holdings = holdings; }

        public BACSwiftStatementOfHoldings Holdings { get; private set; }
        public string IdentificationOfSecurities { get; set; }
        public string ISIN { get; set; }
        public string PricePerUnitQualifier { get; set; }
        public decimal PricePerUnitAmount { get; set; }
        public string PricePerUnitCurrencyCode { get; set; }
        public string SecuritiesQualifier { get; set; }
        public string SecuritiesType { get; set; }
        public decimal SecuritiesQuantity { get; set; }

        public void SetValue(string qualifierOrCurrency, decimal value)
        {
            values.Add(":19A::HOLD//" + qualifierOrCurrency + BACSwiftStatement.Amount(value));
        }

        public void AddSubentry(BACSwiftStatementOfHoldingsSubentry subentry) { subentries.Add(subentry); }

        internal void Write(StringBuilder sb)
        {
            sb.Append(":16R:FIN\r\n:35B:ISIN ").Append(ISIN).Append("\r\n").Append(IdentificationOfSecurities).Append("\r\n");
            sb.Append(":90B::").Append(PricePerUnitQualifier).Append("//ACTU/").Append(PricePerUnitCurrencyCode).Append(BACSwiftStatement.Amount(PricePerUnitAmount)).Append("\r\n");
            sb.Append(":93B::").Append(SecuritiesQualifier).Append("//").Append(SecuritiesType).Append("/").Append(BACSwiftStatement.Amount(SecuritiesQuantity)).Append("\r\n");
            foreach (string v in values) sb.Append(v).Append("\r\n");
            foreach (BACSwiftStatementOfHoldingsSubentry s in subentries) s.Write(sb);
            sb.Append(":16S:FIN\r\n");
        }
    }

    public partial class BACSwiftStatementOfHoldingsSubentry
    {
        public string Qualifier { get; private set; }
        public string Type { get; private set; }
        public string Sign { get; private set; }
        public decimal Balance { get; private set; }

        public void SetBalance(string qualifier, string type, string sign, decimal balance)
        {
            Qualifier = qualifier; Type = type; Sign = sign; Balance = balance;
        }

        internal void Write(StringBuilder sb)
        {
            sb.Append(":16R:SUBBAL\r\n:93C::").Append(Qualifier).Append("//").Append(Type).Append("/").Append(Sign).Append("/")
              .Append(BACSwiftStatement.Amount(Balance)).Append("\r\n:16S:SUBBAL\r\n");
        }
    }
}
