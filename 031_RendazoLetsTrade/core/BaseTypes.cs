using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Rendazo.LetsTrade.Types.BaseTypes
{
    public partial class Amount
    {
        public Amount()
        {
        }

        public Amount(decimal value, string currency)
        {
            Value = value;
            Currency = currency;
        }

        public decimal Value { get; set; }
        public string Currency { get; set; }
    }

    public partial class Balance
    {
        public Amount Amount { get; set; }
        public DateTime? Date { get; set; }
        public DateTime? Time { get; set; }
    }

    public partial class Timestamp
    {
        public DateTime? Date { get; set; }
        public DateTime? Time { get; set; }
    }

    /// <summary>
    /// A bank of the bank list, or a service that the engine offers as a bank.
    /// </summary>
    [Serializable]
    public partial class Bank
    {
        public string BankCode { get; set; }
        public string FullName { get; set; }
        public string Name { get; set; }
        public string Waehrung { get; set; }
        public int BankID { get; set; }
        public string BLZ { get; set; }
        public string Bankname { get; set; }
        public string PLZ { get; set; }
        public string Ort { get; set; }
        public int IconID { get; set; }
        public string WEB { get; set; }
    }

    public partial class Account
    {
        public string AccountNumber { get; set; }
        public string SubAccountNumber { get; set; }
        public string BankCode { get; set; }
        public string CountryCode { get; set; }
        public string AcctName { get; set; }
    }

    public partial class SEPAAccount
    {
    }

    public partial class SingRemitt
    {
        private List<string> purposeLines = new List<string>();

        public Account OrderingCustAcct { get; set; }
        public Account PayeeAcct { get; set; }
        public string PayeeName { get; set; }
        public Amount Amount { get; set; }
        public string TextKey { get; set; }

        public List<string> PurposeLines
        {
            get { return purposeLines; }
            set { purposeLines = value; }
        }
    }

    public partial class SingDirDeb : SingRemitt
    {
    }

    public partial class MultRemitt
    {
        private List<SingRemitt> remitts = new List<SingRemitt>();

        public Account OrderingCustAcct { get; set; }

        public List<SingRemitt> Remitts
        {
            get { return remitts; }
            set { remitts = value; }
        }
    }

    public partial class PostdatedSingRemitt : SingRemitt
    {
        public string OrderId { get; set; }
        public DateTime? ExecutionDate { get; set; }
    }

    public partial class StandingOrder_Details
    {
        public enum TimeUnits { Monthly, Weekly, monthly, weekly, Month, Week, Months, Weeks }

        public DateTime? FirstExecutionDate { get; set; }
        public DateTime? LastExecutionDate { get; set; }
        public TimeUnits TimeUnit { get; set; }
        public int? PeriodLen { get; set; }
        public int? ExecDay { get; set; }
    }

    public partial class StandingOrder : SingRemitt
    {
        private StandingOrder_Details details = new StandingOrder_Details();

        public string OrderId { get; set; }

        public StandingOrder_Details StandingOrder_Details
        {
            get { return details; }
            set { details = value; }
        }
    }

    /// <summary>
    /// SEPA data format (pain descriptor) of an order, kept as XML.
    /// </summary>
    public partial class SEPAPainInformation
    {
        public string Descriptor { get; set; }
        public string Version { get; set; }

        public string Serialize()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SEPAPainInformation));
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        public static SEPAPainInformation Deserialize(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SEPAPainInformation));
            using (StringReader reader = new StringReader(xml))
                return (SEPAPainInformation)serializer.Deserialize(reader);
        }
    }

    public partial class SEPABaseOrder
    {
        public Account PayeeAcct { get; set; }
        public Amount Amount { get; set; }
        public SEPAAccount PayeeSEPAAcct { get; set; }
        public string SEPAPurpose { get; set; }
    }

    public partial class SEPARemitt : SEPABaseOrder
    {
        public string PayeeName { get; set; }
        public string EndToEndId { get; set; }
    }

    public partial class SwiftStatement
    {
        private List<SwiftStatementLine> statementLines = new List<SwiftStatementLine>();

        public Balance OpeningBalance { get; set; }
        public Balance ClosingBalance { get; set; }

        public List<SwiftStatementLine> StatementLines
        {
            get { return statementLines; }
            set { statementLines = value; }
        }
    }

    /// <summary>
    /// One booking of a statement, with the fields of the payment services.
    /// </summary>
    public partial class SwiftStatementLine
    {
        private List<string> purposeLines = new List<string>();

        public string AccountNumber { get; set; }
        public Amount Amount { get; set; }
        public DateTime EntryDate { get; set; }
        public DateTime ValidityDate { get; set; }
        public string Name { get; set; }
        public string TransactionType { get; set; }
        public int BusinessTransactionCode { get; set; }
        public BookingHash MatchingHash { get; set; }
        public StatementAction Action { get; set; }

        public List<string> PurposeLines
        {
            get { return purposeLines; }
            set { purposeLines = value; }
        }

        public bool IsEbayStatementLine { get; set; }
        public string NamePayPal { get; set; }
        public string Status { get; set; }
        public string Gebuehr { get; set; }
        public string KaeuferID { get; set; }
        public string Land { get; set; }
        public string Art { get; set; }
        public string Artikelnummer { get; set; }
        public string ArtikelURL { get; set; }
        public string VonEMailAdresse { get; set; }
        public string AnEMailAdresse { get; set; }
        public string TransactionsCode { get; set; }
        public string StatusDerGegenPartei { get; set; }
        public string Adressstatus { get; set; }
        public string BetragfuerVersandkosten { get; set; }
        public string Menge { get; set; }
        public string Verwendungszweck { get; set; }
        public string Versicherungsbetrag { get; set; }
        public string Rechnungsnummer { get; set; }
        public string RechnungsNr { get; set; }
        public string Adresse { get; set; }
        public string ZusaetzlicheAngaben { get; set; }
        public string Stadt { get; set; }
        public string StaatProvinzRegionLandkreisTerritoriumPraefekturRepublik { get; set; }
        public string PLZ { get; set; }
        public string TelefonnummerderKontaktperson { get; set; }
        public string Brutto { get; set; }
    }
}

namespace Rendazo.LetsTrade.Types.BaseTypes
{
    /// <summary>
    /// One debit of a SEPA direct debit order, with its mandate.
    /// </summary>
    public partial class SEPADebit : SEPARemitt
    {
        /// <summary>
        /// The payee's account in SEPA form (the same account the order holds).
        /// </summary>
        public new SEPAAccount PayeeAcct
        {
            get { return base.PayeeAcct as SEPAAccount; }
            set { base.PayeeAcct = value; }
        }

        public string MandateId { get; set; }
        public DateTime MandateDate { get; set; }
        public string CreditorId { get; set; }
    }

    /// <summary>
    /// A pending (postdated) transfer shown in SEPA form; a national one keeps its data.
    /// </summary>
    public partial class SEPAPostdatedSingRemitt : PostdatedSingRemitt
    {
        public SEPAPostdatedSingRemitt()
        {
        }

        public SEPAPostdatedSingRemitt(PostdatedSingRemitt remitt)
        {
            OrderId = remitt.OrderId;
            ExecutionDate = remitt.ExecutionDate;
            OrderingCustAcct = remitt.OrderingCustAcct;
            PayeeAcct = remitt.PayeeAcct;
            PayeeName = remitt.PayeeName;
            PayeeName_1 = remitt.PayeeName_1;
            Amount = remitt.Amount;
            TextKey = remitt.TextKey;
            PurposeLines = remitt.PurposeLines;
            PaymentPurpose = remitt.PaymentPurpose;
        }
    }
}

namespace Rendazo.LetsTrade.Types
{
    public static partial class Utils
    {
        /// <summary>
        /// The bank code to use for a bank: its USEBLZ in the bank list, else the code itself.
        /// </summary>
        public static string GetUseBLZ(string blz)
        {
            VELSAFEN.Net.BlzInfo blzInfo = new VELSAFEN.Net.BlzInfo();
            string useBlz = blzInfo.GetValue(blzInfo.FindByBLZ(blz), "//BANK/USEBLZ");
            return string.IsNullOrEmpty(useBlz) ? blz : useBlz;
        }
    }
}
