using System;
using System.Collections.Generic;
using Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes.Base;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.Types;

namespace Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes
{
    [Serializable]
    public class BaseResponse
    {
        public bool ErrorOccured { get; set; }
        public string Message { get; set; }
        public string SecurityID { get; set; }
        public string TransResult { get; set; }
        public string UsedTAN { get; set; }
        public LTErrorReportReply ErrorReportReply { get; set; }
        public List<TransactionResponseBankInfo> TransactionResponseBankInfoBucket { get; set; }
    }

    [Serializable]
    public class NewAccountBalanceResponse : BaseResponse
    {
        public string AccountCurrency { get; set; }
        public string AccountName { get; set; }
        public Amount AlreadyDrawnOnAmount { get; set; }
        public Amount AvailableFunds { get; set; }
        public TimeStamp BookingTime { get; set; }
        public string ContactID { get; set; }
        public Balance CurrentValutaBalance { get; set; }
        public Balance IncludingPendingTransactionsBalance { get; set; }
        public DateTime MaturityDate { get; set; }
        public Account OrderingCustomerAccount { get; set; }
        public Amount Overdarft { get; set; }
        public Amount OverdraftLimit { get; set; }
    }

    [Serializable]
    public class NewAccountTransactionSetResponse : BaseResponse
    {
        public string Blob { get; set; }
        public NewAccountTransactionResponseCollection BookedNewAccountTransactions { get; set; }
        public DateTime Grenztag { get; set; }
        public NewAccountTransactionResponseCollection NonBookedNewAccountTransactions { get; set; }
    }

    [Serializable]
    public class NewAccountTransactionResponseCollection : List<NewAccountTransactionResponse>
    {
        public string AccountIdentificationCode { get; set; }
        public Amount ClosingAvailableBalance { get; set; }
        public Amount ClosingBalance { get; set; }
        public string DateTimeIndicator { get; set; }
        public Amount FloorLimitAmount { get; set; }
        public int NumberOfCreditEntries { get; set; }
        public int NumberOfDebitEntries { get; set; }
        public Amount OpeningBalance { get; set; }
        public string RelatedReference { get; set; }
        public string StatementNumber { get; set; }
        public Amount SumOfCreditEntries { get; set; }
        public Amount SumOfDebitEntries { get; set; }
        public string TransactionReferenceNumber { get; set; }
    }

    [Serializable]
    public class NewAccountTransactionResponse
    {
        public string AccountNumber { get; set; }
        public TransactionComparison Action { get; set; }
        public Amount Amount { get; set; }
        public string BankCode { get; set; }
        public int BusinessTransactionCode { get; set; }
        public string BusinessTransactionText { get; set; }
        public Amount ChargesAmount { get; set; }
        public bool ContainsSepa { get; set; }
        public string CreditorID { get; set; }
        public string CustomerReference { get; set; }
        public string DifferentOriginator { get; set; }
        public string EndToEndID { get; set; }
        public DateTime? EntryDate { get; set; }
        public DateTime Grenztag { get; set; }
        public string Hash { get; set; }
        public string InstitutionReference { get; set; }
        public string MandateReference { get; set; }
        public string Name { get; set; }
        public string OldHash { get; set; }
        public Amount OriginalAmount { get; set; }
        public string OriginatorID { get; set; }
        public string PrimaNoteNumber { get; set; }
        public string Purpose { get; set; }
        public List<string> PurposeLines { get; set; }
        public DateTime RealValidityDate { get; set; }
        public bool Reversal { get; set; }
        public string SepaPurpose { get; set; }
        public string StatementNumber { get; set; }
        public string SupplementaryDetails { get; set; }
        public string TextKeySupplement { get; set; }
        public string TransactionType { get; set; }
        public DateTime? ValidityDate { get; set; }
    }

    [Serializable]
    public class NewAccountInfoSetResponse : List<NewAccountInfoResponse>
    {
        public TanMethodSetResponse TanMethods { get; set; }
    }

    [Serializable]
    public class NewAccountInfoResponse
    {
        public List<AccountParameter> AccountParameterList { get; set; }
        public AccountType AccountType { get; set; }
        public string BIC { get; set; }
        public string BankCode { get; set; }
        public bool Checked { get; set; }
        public string ContactID { get; set; }
        public string Currency { get; set; }
        public string HbciVersion { get; set; }
        public string IBAN { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
        public string OriginalName { get; set; }
        public decimal OverdraftLimit { get; set; }
        public string Owner { get; set; }
        public decimal Saldo { get; set; }
        public DateTime? SaldoVom { get; set; }
        public string SecurityFunction { get; set; }
        public string Unterkontenmerkmal { get; set; }
        public string Url { get; set; }
    }

    [Serializable]
    public class NewBankLoginInfoSetResponse : List<NewBankLoginInfoResponse>
    {
    }

    [Serializable]
    public class NewBankLoginInfoResponse
    {
        public AccessType AccessType { get; set; }
        public string ALLVER { get; set; }
        public bool AccountSetup1DataAvailable { get; set; }
        public AccountType AccountType { get; set; }
        public string BIC { get; set; }
        public string BankCode { get; set; }
        public string Bankname { get; set; }
        public ContactType ContactType { get; set; }
        public string Country { get; set; }
        public string ErrorMessage { get; set; }
        public string Language { get; set; }
        public List<NewBankLoginParameterInfoResponse> NewBankLoginParameterInfoList { get; set; }
        public Contact NewContact { get; set; }
        public string USEBLZ { get; set; }
        public bool ValidateAccountSetup1Data { get; set; }
    }

    [Serializable]
    public class NewBankLoginParameterInfoResponse
    {
        public List<FAQ> AccessTypeFAQ { get; set; }
        public List<AccountSetupFieldResponse> AccountSetupFields { get; set; }
        public List<AccountSetupParameter> AccountSetupParameters { get; set; }
        public string Bezeichnung { get; set; }
        public List<AccountType> Kontotypen { get; set; }
        public string PINBezeichnung { get; set; }
        public int Priority { get; set; }
        public AccessType Schnittstelle { get; set; }
        public string Schnittstellenversion { get; set; }
        public string URL { get; set; }
    }

    [Serializable]
    public class AccountSetupFieldResponse
    {
        public string DefaultValue { get; set; }
        public string FieldExpression { get; set; }
        public List<FAQ> FieldFAQ { get; set; }
        public string HelptextLong { get; set; }
        public string HelptextShort { get; set; }
        public string ID { get; set; }
        public int MaxLength { get; set; }
        public int MinLength { get; set; }
        public string Name { get; set; }
        public string OnNotMatch { get; set; }
        public bool Optional { get; set; }
        public ParameterType Type { get; set; }
        public string Value { get; set; }
    }

    [Serializable]
    public class AccountPortfolioSetResponse : BaseResponse
    {
        public string CurrentFilename { get; set; }
        public Balance FinalBalance { get; set; }
        public string PageNumber { get; set; }
        public string RelatedReference { get; set; }
        public string SafekeepingAccount { get; set; }
        public List<AccountPortfolioResponse> StatementEntries { get; set; }
        public string StatementPeriod { get; set; }
        public string TransactionReferenceNumber { get; set; }
    }

    [Serializable]
    public class AccountPortfolioResponse
    {
        public Balance AccruedInterest { get; set; }
        public string AccruedInterestDays { get; set; }
        public string DateOfPrice { get; set; }
        public string DetailsNarrative { get; set; }
        public string EntryIdentification { get; set; }
        public string ExchangeFirstCurrency { get; set; }
        public string ExchangeRate { get; set; }
        public string ExchangeRateEx { get; set; }
        public string ExchangeSecondCurrency { get; set; }
        public string ISIN { get; set; }
        public string IdentificationOfSecurities { get; set; }
        public Balance InitialPricePerUnit { get; set; }
        public string InterestRate { get; set; }
        public string PlaceOfPrice { get; set; }
        public string PlaceOfSafeKeeping { get; set; }
        public Balance PricePerUnit { get; set; }
        public string PricePerUnitQualifier { get; set; }
        public string SecuritiesAvailable { get; set; }
        public string SecuritiesAvailableQualifier { get; set; }
        public string SecuritiesNotAvailableDetailsNarrative { get; set; }
        public string SecuritiesNotAvailableUntilDate { get; set; }
        public string SecuritiesQualifier { get; set; }
        public string SecuritiesQuantity { get; set; }
        public string SecuritiesType { get; set; }
        public string SenderToReceiverInformation { get; set; }
        public string TypeOfSafeKeeping { get; set; }
        public Balance Value { get; set; }
        public string ValueDate { get; set; }
        public string WKN { get; set; }
    }

    [Serializable]
    public class AccountStatementResponse : BaseResponse
    {
        public byte[] BinaryData { get; set; }
        public string EndDate { get; set; }
        public string Format { get; set; }
        public string NameOne { get; set; }
        public string NameTwo { get; set; }
        public string ReceiptCode { get; set; }
        public string StartDate { get; set; }
    }

    [Serializable]
    public class AccountBusinessTransactionResponse : BaseResponse
    {
        public string AccountName { get; set; }
        public List<BusinessTransactionInfo> Transactions { get; set; }
    }

    [Serializable]
    public class AllStandingOrdersResponse : BaseResponse
    {
        public List<TransactionResponseAllStandingOrders> ResponseAllStandingOrdersBucket { get; set; }
    }

    [Serializable]
    public class OutstandingPostdatedSingRemittResponse : BaseResponse
    {
        public List<TransactionResponsePostdatedSingRemitt> ResponsePostdatedSignRemittBucket { get; set; }
    }

    [Serializable]
    public class PostdatedSingRemittResponse : BaseResponse
    {
        public string OrderID { get; set; }
    }

    [Serializable]
    public class StandingOrderResponse : BaseResponse
    {
        public string OrderID { get; set; }
        public string OrderID_Old { get; set; }
    }

    [Serializable]
    public class ExistentPayeeAccountResponse : BaseResponse
    {
        public List<ExistentPayeeAccount> ExistentPayeeAccounts { get; set; } = new List<ExistentPayeeAccount>();
    }

    [Serializable]
    public class InfocenterResponse
    {
        public bool ErrorOccured { get; set; }
        public string HbciVersion { get; set; }
        public string Message { get; set; }
        public string SecurityFunction { get; set; }
        public string Url { get; set; }
    }

    [Serializable]
    public class ExchangeRateResponse
    {
        public string ErrorCode { get; set; }
        public List<ExchangeRate> ExchangeRates { get; set; } = new List<ExchangeRate>();
        public string Message { get; set; }
    }

    [Serializable]
    public class SecurityPricesResponse
    {
        public string ErrorCode { get; set; }
        public List<SecurityPrice> Items { get; set; } = new List<SecurityPrice>();
        public string Message { get; set; }
    }

    [Serializable]
    public class TextSchluesselResponse
    {
        public Dictionary<string, string> TextSchluesselCollection { get; set; } = new Dictionary<string, string>();
    }

    [Serializable]
    public class TanListResponse : BaseResponse
    {
        public string ProducingDate { get; set; }
        public List<TanInfo> TanInfo { get; set; }
        public string TanListNumber { get; set; }
        public string TanListStatus { get; set; }
        public int TansPerList { get; set; }
        public int UsedTansPerList { get; set; }
    }

    [Serializable]
    public class TanMediumResponse
    {
        public bool Active { get; set; }
        public string Description { get; set; }
        public bool IsSecurityFunction { get; set; }
        public string MobileNumber { get; set; }
        public string SecurityFunction { get; set; }
    }

    [Serializable]
    public class TanMediumSetResponse : List<TanMediumResponse>
    {
    }

    [Serializable]
    public class TanMethodResponse
    {
        public bool Active { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public int NumberOfTANMedias { get; set; }
        public string ZkaTanVerfahren { get; set; }
        public string ZkaTanVerfahrenVersion { get; set; }
    }

    [Serializable]
    public class TanMethodSetResponse : List<TanMethodResponse>
    {
    }

    [Serializable]
    public class ChipkartenKontaktResponse
    {
        public string BankCode { get; set; }
        public string Cid { get; set; }
        public string CountryCode { get; set; }
        public string CustomerId { get; set; }
        public string SecurityMediaId { get; set; }
        public string UserId { get; set; }
    }

    [Serializable]
    public class LtAccountsListInfo
    {
        public string BIC { get; set; }
        public string BLZ { get; set; }
        public string Benutzerkennung { get; set; }
        public string HBCIVersion { get; set; }
        public string HauptBLZ { get; set; }
        public string IBAN { get; set; }
        public string Inhaber { get; set; }
        public string Inhaber2 { get; set; }
        public string KontaktID { get; set; }
        public string Kontonummer { get; set; }
        public AccountType Kontotyp { get; set; }
        public string KundenID { get; set; }
        public string Laenderkennzeichen { get; set; }
        public string Medium { get; set; }
        public int OnlineZeitraum { get; set; }
        public string Produktbezeichnung { get; set; }
        public string TANVerfahren { get; set; }
        public string Unterkontomerkmal { get; set; }
        public bool Virtual { get; set; }
        public string Waehrung { get; set; }
        public string Zugangsart { get; set; }
    }
}
