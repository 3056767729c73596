using System;
using System.Collections.Generic;
using Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes.Base;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.Types;

namespace Rendazo.DalraNex.LetsTrade.Constanten.Types
{
    [Serializable]
    public class Amount
    {
        public Amount()
        {
        }

        public Amount(decimal value, string currency)
        {
            Value = value;
            Currency = currency;
        }

        public Amount(decimal value, string currency, DateTime? date, DateTime? time) : this(value, currency)
        {
            Date = date;
            Time = time;
        }

        public DateTime? Date { get; set; }
        public DateTime? Time { get; set; }
        public decimal Value { get; set; }
        public string Currency { get; set; }
    }

    [Serializable]
    public class Account
    {
        public string AccountNumber { get; set; }
        public string BIC { get; set; }
        public string IBAN { get; set; }
        public string SubAccountCharacteristic { get; set; }
        public BankItem BankID { get; set; }
    }

    [Serializable]
    public class BankItem
    {
        public string BLZ { get; set; }
        public string BankCode { get; set; }
        public int BankID { get; set; }
        public string Bankname { get; set; }
        public string CountryCode { get; set; }
        public string Currency { get; set; }
        public string FullName { get; set; }
        public int IconID { get; set; }
        public System.Drawing.Icon LargeIcon { get; set; }
        public string Name { get; set; }
        public string Ort { get; set; }
        public string PLZ { get; set; }
        public System.Drawing.Icon SmallIcon { get; set; }
        public string Web { get; set; }
    }

    [Serializable]
    public class Balance
    {
        public DateTime? Date { get; set; }
        public DateTime? Time { get; set; }
        public Amount Amount { get; set; }
    }

    [Serializable]
    public class TimeStamp
    {
        public DateTime? Date { get; set; }
        public DateTime? Time { get; set; }
    }

    [Serializable]
    public class AccountParameter
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    [Serializable]
    public class AccountSetupParameter
    {
        public string FieldRule { get; set; }
        public string ID { get; set; }
        public int MaxLength { get; set; }
        public int MinLength { get; set; }
        public string Name { get; set; }
        public bool Optional { get; set; }
        public ParameterType Type { get; set; }
    }

    [Serializable]
    public class FAQ
    {
        public string Header { get; set; }
        public string Text { get; set; }
    }

    [Serializable]
    public class Contact
    {
        public AccessType AccessType { get; set; }
        public ContactType ContactType { get; set; }
        public string CountryCode { get; set; }
        public string CustomerID { get; set; }
        public bool ForceSync { get; set; }
        public string HBCIVersion { get; set; }
        public string IP { get; set; }
        public string Kontonummer { get; set; }
        public string Produktbezeichnung { get; set; }
        public string USEBLZ { get; set; }
        public string UserID { get; set; }
    }

    [Serializable]
    public class BusinessTransactionDefinition
    {
        public string BPDName { get; set; }
        public string LongName { get; set; }
        public string ShortName { get; set; }
        public TransactionType Type { get; set; }
        public string UPDName { get; set; }
    }

    [Serializable]
    public class BusinessTransactionInfo
    {
        public bool AccountSupported { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public System.Collections.Hashtable Parameters { get; set; }
        public BusinessTransactionDefinition TransactionDefinition { get; set; }
    }

    [Serializable]
    public class DateValuePair
    {
        public DateTime RateDate { get; set; }
        public decimal RateValue { get; set; }
    }

    [Serializable]
    public class ExchangeRate
    {
        public string CurrencyFrom { get; set; }
        public string CurrencyTo { get; set; }
        public DateTime Date { get; set; }
        public decimal Rate { get; set; }
    }

    [Serializable]
    public class SecurityPricesRequest
    {
        public string Currency { get; set; }
        public string Isin { get; set; }
        public string Wkn { get; set; }
    }

    [Serializable]
    public class SecurityPrice
    {
        public string Currency { get; set; }
        public string Error { get; set; }
        public DateValuePair ExchangeRate { get; set; }
        public string ISIN { get; set; }
        public List<DateValuePair> Rates { get; set; } = new List<DateValuePair>();
        public string WKN { get; set; }
    }

    [Serializable]
    public class ExistentPayeeAccount
    {
        public string AccountType { get; set; }
        public string BIC { get; set; }
        public string CountryCode { get; set; }
        public string IBAN { get; set; }
        public string Name { get; set; }
        public string NationalAccountNumber { get; set; }
        public string NationalBankCode { get; set; }
        public string ProductName { get; set; }
        public string SubaccountNumber { get; set; }
    }

    [Serializable]
    public class Instruction
    {
        public string Activity { get; set; }
        public string Command { get; set; }
        public string LongText { get; set; }
        public string PossibleReason { get; set; }
        public string ShortText { get; set; }
    }

    [Serializable]
    public class RequestAccountData
    {
        public string BIC { get; set; }
        public string BLZ { get; set; }
        public string Bankname { get; set; }
        public string Benutzerkennung { get; set; }
        public string Bezeichnung { get; set; }
        public string ContactID { get; set; }
        public string Herausgeber { get; set; }
        public string IBAN { get; set; }
        public string Inhabername { get; set; }
        public string KontoName { get; set; }
        public string KontoNummer { get; set; }
        public string KontoTyp { get; set; }
        public string Laenderkennzeichen { get; set; }
        public string SecurityFunction { get; set; }
        public string TANMedia { get; set; }
        public string Unterkontomerkmal { get; set; }
        public string Validation { get; set; }
        public string Waehrung { get; set; }
        public string ZugangsArt { get; set; }
    }

    [Serializable]
    public class Person
    {
        public string City { get; set; }
        public string CustomerNumber { get; set; }
        public string EMailAdress { get; set; }
        public string Fax { get; set; }
        public string Name { get; set; }
        public string PostCode { get; set; }
        public string Street { get; set; }
        public string Telephone { get; set; }
        public string URL { get; set; }
    }

    [Serializable]
    public class LTErrorReportReply
    {
        public string BucketID { get; set; }
        public Person ContactInformation { get; set; }
        public string ErrorMessage { get; set; }
        public List<Instruction> Instructions { get; set; } = new List<Instruction>();
        public string Message { get; set; }
        public bool NeedLogFiles { get; set; }
        public string ReportID { get; set; }
        public string TrackingID { get; set; }
    }

    [Serializable]
    public class RemittData
    {
        public string AccountCurrency { get; set; }
        public string AccountNumber { get; set; }
        public decimal Amount { get; set; }
        public string BankCode { get; set; }
        public string ContactId { get; set; }
        public string HbciName { get; set; }
        public bool IsDepot { get; set; }
        public string Name { get; set; }
        public string PayeeAccountNumber { get; set; }
        public string PayeeBankCode { get; set; }
        public string PayeeName { get; set; }
        public string Purpose { get; set; }
        public string SubAccountCharacteristic { get; set; }
        public string TextKey { get; set; }
        public string TextKeyExtension { get; set; }
    }

    [Serializable]
    public class StandingOrderDetails
    {
        public string ExecuteFirstTimeOn { get; set; }
        public int? ExecutingDay { get; set; }
        public string LastScheduledDate { get; set; }
        public int? PeriodLength { get; set; }
        public TimeUnits TimeUnit { get; set; }
    }

    [Serializable]
    public class StandingOrderInterruption
    {
        public bool AnnualInterruption { get; set; }
        public Amount DifferingAmount { get; set; }
        public string InterruptionFrom { get; set; }
        public string InterruptionTo { get; set; }
        public int PaymentSkippedNumber { get; set; }
    }

    [Serializable]
    public class TanInfo
    {
        public string TAN { get; set; }
        public string TANAnnotOfUse { get; set; }
        public string TANTimestampOfUseDate { get; set; }
        public string TANTimestampOfUseTime { get; set; }
        public string TANUsedFor { get; set; }
    }

    [Serializable]
    public class TransactionResponseBankInfo
    {
        public DateTime InfoDate { get; set; }
        public string Message { get; set; }
        public string SourceName { get; set; }
        public string SourceType { get; set; }
        public string Subject { get; set; }
        public bool Valid { get; set; }
    }

    [Serializable]
    public class TransactionResponsePostdatedSingRemitt
    {
        public Amount Amount { get; set; }
        public string Descriptor { get; set; }
        public string EndToEndId { get; set; }
        public bool IsSepa { get; set; }
        public string OrderID { get; set; }
        public string OrderName { get; set; }
        public Account OrderingAccount { get; set; }
        public string PainMessage { get; set; }
        public Account PayeeAccount { get; set; }
        public string PayeeName1 { get; set; }
        public string PayeeName2 { get; set; }
        public List<string> PaymentPurpose { get; set; }
        public DateTime ScheduledDate { get; set; }
        public string SepaPurpose { get; set; }
        public string TextKey { get; set; }
        public string TextKeyExtension { get; set; }
    }

    [Serializable]
    public class TransactionResponseAllStandingOrders : TransactionResponsePostdatedSingRemitt
    {
        public bool Changeable { get; set; }
        public bool Deletable { get; set; }
        public StandingOrderDetails Details { get; set; }
        public bool Interruptable { get; set; }
        public StandingOrderInterruption Interruption { get; set; }
        public Account OrderingCustAccount { get; set; }
    }
}
