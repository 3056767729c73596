// Engine types and members that the proxy (007) reads and writes, added to the core types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.Responses;

namespace Rendazo.LetsTrade
{
    /// <summary>
    /// The business transactions an account offers.
    /// </summary>
    public partial class LTAccountInfo
    {
        public string AccountName { get; set; }
        public List<LTTransactionInfo> Transactions { get; set; } = new List<LTTransactionInfo>();
    }

    /// <summary>
    /// One business transaction of an account and whether the account supports it.
    /// </summary>
    public partial class LTTransactionInfo
    {
        public LTTransactionDefinition TransactionDefinition { get; set; }
        public bool AccountSupported { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public Hashtable Parameters { get; set; }
    }

    public partial class LTTransactionDefinition
    {
        public string BPDName { get; set; }
        public string LongName { get; set; }
        public string ShortName { get; set; }
        public string UPDName { get; set; }
    }

    public partial class LTContactStore
    {
        /// <summary>
        /// The account lists of all accounts of the contact with this bank code, access type and id.
        /// </summary>
        public List<LTAccountsListInfo> GetAccountsInfo(string bankCode, string accessType, string contactID)
        {
            return Contacts
                .Where(c => c.BankCode == bankCode && c.AccessType.ToString() == accessType && c.ContactID == contactID)
                .SelectMany(c => c.Accounts)
                .Select(a => a.GetAccountsListInfo())
                .ToList();
        }
    }

    /// <summary>
    /// The contacts the contact manager holds.
    /// </summary>
    public partial class LTContacts : IEnumerable<LTContact>
    {
        private readonly List<LTContact> _contacts;

        public LTContacts(IEnumerable<LTContact> contacts)
        {
            _contacts = new List<LTContact>(contacts);
        }

        public static implicit operator LTContacts(List<LTContact> contacts)
        {
            return new LTContacts(contacts);
        }

        public IEnumerator<LTContact> GetEnumerator()
        {
            return _contacts.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Raises the engine's PIN/TAN prompts; TransactionAccount is the account the running order is for.
    /// </summary>
    public partial class LTDialogProvider
    {
        public LegacyAccountKey TransactionAccount { get; set; }
    }

    public partial class LTAccount
    {
        public string Accountname { get; set; }
        public string TanMedium { get; set; }
        public string TanVerfahren { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public Dictionary<string, string> AccountParameters { get; set; } = new Dictionary<string, string>();
    }

    public partial class LTAccountsListInfo
    {
        public string BIC;
        public string HBCIVersion;
        public string IBAN;
        public string KontaktID;
        public string TANVerfahren;
        public string Unterkontomerkmal;
        public bool Virtual;
    }

    public partial class LTAccountSetupData
    {
        public bool ValidateAccountSetup1Data { get; set; }
        public string BIC { get; set; }
        public string USEBLZ { get; set; }
        public string ALLVER { get; set; }

        /// <summary>
        /// The new contact's data as the client sets it before setup step 2.
        /// </summary>
        public class Contact : NewContactData
        {
        }

        public partial class NewContactData
        {
            public string CountryCode { get; set; }
            public bool ForceSync { get; set; }
        }
    }

    public partial class LTAccountAccessType
    {
        public partial class LTAccountSetupField
        {
            public string Value { get; set; }
        }
    }
}

namespace Rendazo.LetsTrade.Utils
{
    public static partial class LTUtils
    {
        /// <summary>
        /// Formats a date for a client response (dd.MM.yyyy); no date gives an empty string.
        /// </summary>
        public static string TranslateDateForResponse(DateTime? date)
        {
            return date.HasValue ? date.Value.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
        }

        /// <summary>
        /// A request date (yyyy-MM-dd) as the bank's date (yyyyMMdd).
        /// </summary>
        public static VirtualDate TranslateRequestStringToVirtualDate(string date)
        {
            return new VirtualDate(string.IsNullOrEmpty(date) ? date : date.Replace("-", string.Empty));
        }

        /// <summary>
        /// Appends the bank's notices to a result node: one BankInfo element each, its text the message.
        /// </summary>
        public static void AddBankInfoList(System.Xml.XmlNode resultNode, List<TransactionResponse.BankInfo> infoList)
        {
            if (infoList == null)
            {
                return;
            }
            foreach (var info in infoList)
            {
                var element = resultNode.OwnerDocument.CreateElement("BankInfo");
                element.SetAttribute("Date", info.InfoDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
                element.SetAttribute("Subject", info.Subject ?? string.Empty);
                element.InnerText = info.Message ?? string.Empty;
                resultNode.AppendChild(element);
            }
        }
    }
}

namespace Rendazo.LetsTrade.Types.BaseTypes
{
    /// <summary>
    /// A date as the bank sends it, yyyyMMdd.
    /// </summary>
    public partial class VirtualDate
    {
        public VirtualDate()
        {
        }

        public VirtualDate(string date)
        {
            Date = date;
        }

        public string Date { get; set; }
    }

    /// <summary>
    /// A contact found on an HBCI chip card.
    /// </summary>
    public partial class ChipContactInfo
    {
        public string BankCode { get; set; }
        public string CID { get; set; }
        public string CountryCode { get; set; }
        public string CustomerID { get; set; }
        public string SecurityMediaID { get; set; }
        public string UserID { get; set; }
    }

    public partial class RequestAccountData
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

    /// <summary>
    /// One position of a securities statement (MT535).
    /// </summary>
    public partial class SwiftStatementEntry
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
        public string IdentificationOfSecurities { get; set; }
        public Balance InitialPricePerUnit { get; set; }
        public string InterestRate { get; set; }
        public string ISIN { get; set; }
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

    /// <summary>
    /// A securities statement: its positions and the total value.
    /// </summary>
    public partial class PortfolioContent
    {
        public string CurrentFilename { get; set; }
        public Balance FinalAmount { get; set; }
        public string PageNumber { get; set; }
        public string RelatedReference { get; set; }
        public string SafekeepingAccount { get; set; }
        public List<SwiftStatementEntry> StatementEntries { get; set; } = new List<SwiftStatementEntry>();
        public string StatementPeriod { get; set; }
        public string TransactionReferenceNumber { get; set; }
    }

    public partial class TANMedium
    {
        public bool Active { get; set; }
        public string Description { get; set; }
        public bool IsSecurityFunction { get; set; }
        public string MobileNumber { get; set; }
        public string SecurityFunction { get; set; }
    }

    /// <summary>
    /// A TAN method (security function) the bank offers.
    /// </summary>
    public partial class SecurityFunction
    {
        public string Name { get; set; }
        public string SecurityFunction1 { get; set; }
        public int NumberOfTANMedias { get; set; }
        public string ZkaTanVerfahren { get; set; }
        public string ZkaTanVerfahrenVersion { get; set; }
        public bool Active { get; set; }

        public string GetSecurityFunction()
        {
            return SecurityFunction1;
        }
    }

    /// <summary>
    /// A DTAUS order file as the engine hands it on.
    /// </summary>
    public partial class DTA
    {
        public VELSAFEN.Net.DTAUS.BACDTAUSFile DTAFile { get; set; }
    }

    /// <summary>
    /// A DTAZV order file as the engine hands it on.
    /// </summary>
    public partial class DTAZV
    {
        public VELSAFEN.Net.DTAZV.BACDTAZVFile DTAZVFile { get; set; }
    }

    public partial class Bank
    {
        public string CountryCode { get; set; }
        public System.Drawing.Icon LargeIcon { get; set; }
        public System.Drawing.Icon SmallIcon { get; set; }
    }

    public partial class Account
    {
        public string AcctNo { get; set; }
        public Bank BankID { get; set; } = new Bank();
        public string BIC { get; set; }
        public string IBAN { get; set; }
        public string SubAccountCharacteristic { get; set; }
    }

    public partial class SEPAAccount : Account
    {
        public string Name { get; set; }
    }

    public partial class SingRemitt
    {
        /// <summary>
        /// A new order comes with its accounts and amount, which the caller fills field by field.
        /// </summary>
        public SingRemitt()
        {
            OrderingCustAcct = new Account();
            PayeeAcct = new Account();
            Amount = new Amount();
        }

        public string PayeeName_1 { get; set; }
        public string PayeeName_2 { get; set; }
        public List<string> PaymentPurpose { get; set; } = new List<string>();
        public string TextKeyExt { get; set; }
        public string SEPAPurpose { get; set; }
    }

    public partial class SEPABaseOrder
    {
        public string PayeeName_1 { get; set; }
        public bool VerifySchema { get; set; }
    }

    public partial class MultRemitt
    {
        public DTA DTA_DataRec { get; set; }
    }

    public partial class SingDirDeb
    {
        public Account PayerAcct { get; set; } = new Account();
        public string PayerName_1 { get; set; }
        public string PayerName_2 { get; set; }
    }

    public partial class PostdatedSingRemitt
    {
        public string OrderID { get { return OrderId; } set { OrderId = value; } }
        public DateTime ScheduledDate { get { return ExecutionDate ?? DateTime.MinValue; } set { ExecutionDate = value; } }
        public string Descriptor { get; set; }
        public SEPAPainInformation SepaPainInformation { get; set; }
        public string EndToEndId { get; set; }
        public string OrderName { get; set; }
    }

    public partial class StandingOrder
    {
        public string OrderID { get { return OrderId; } set { OrderId = value; } }
        public bool Changeable { get; set; }
        public bool Deleteable { get; set; }
        public bool Interruptable { get; set; }
        public DateTime ScheduledDate { get; set; }
        public StandingOrder_Interruption StandingOrder_Interruption { get; set; }
        public StandingOrder_Details SEPAStandingOrder_Details { get; set; }
        public string Descriptor { get; set; }
        public SEPAPainInformation SepaPainInformation { get; set; }
        public string EndToEndId { get; set; }
        public string OrderName { get; set; }
    }

    /// <summary>
    /// A pause of a standing order.
    /// </summary>
    public partial class StandingOrder_Interruption
    {
        public bool AnnualInterruption { get; set; }
        public Amount DifferingAmt { get; set; }
        public string Interruption_From { get; set; }
        public string Interruptoin_To { get; set; }
        public int PaymtSkipped_No { get; set; }
    }

    public partial class StandingOrder_Details
    {
        public VirtualDate Execute_FirstTimeOn { get; set; } = new VirtualDate();
        public VirtualDate LastScheduledDate { get; set; } = new VirtualDate();
    }

    public partial class SwiftStatement
    {
        public string AccountIdentificationCode { get; set; }
        public string DateTimeIndicator { get; set; }
        public Amount FloorLimitAmount { get; set; }
        public int NumberOfCreditEntries { get; set; }
        public int NumberOfDebitEntries { get; set; }
        public Amount SumOfCreditEntries { get; set; }
        public Amount SumOfDebitEntries { get; set; }
        public string RelatedReference { get; set; }
        public string StatementNumber { get; set; }
        public string TransactionReferenceNumber { get; set; }
        public Balance ClosingAvailableBalance { get; set; }
    }

    public partial class SwiftStatementLine
    {
        public Amount ChargesAmount { get; set; }
        public Amount OriginalAmount { get; set; }
        public string BankCode { get; set; }
        public string BusinessTransactionText { get; set; }
        public bool ContainsSepa { get; set; }
        public string CreditorID { get; set; }
        public string DifferentOriginator { get; set; }
        public string EndToEndID { get; set; }
        public string CustomerReference { get; set; }
        public string InstitutionReference { get; set; }
        public string MandateReference { get; set; }
        public string OriginatorID { get; set; }
        public string PrimaNoteNumber { get; set; }
        public string Purpose { get; set; }
        public DateTime RealValidityDate { get; set; }
        public bool Reversal { get; set; }
        public string SepaPurpose { get; set; }
        public string StatementNumber { get; set; }
        public string SupplementaryDetails { get; set; }
        public string TextKeySupplement { get; set; }
        public DateTime Grenztag { get; set; }
        public Types.BookingHash OldHash { get; set; }
    }

    /// <summary>
    /// A payee account the bank already knows for the ordering account.
    /// </summary>
    public partial class ExistentPayeeAccount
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

    public partial class SEPAPainInformation
    {
        /// <summary>
        /// The pain information as XML; no information gives null.
        /// </summary>
        public static string Serialize(SEPAPainInformation painInformation)
        {
            return painInformation == null ? null : painInformation.Serialize();
        }
    }
}

namespace Rendazo.LetsTrade.Types.LTErrorReportWebService
{
    public partial class LTErrorReport_Reply
    {
        public string ErrorMessage { get; set; }
    }

    public partial class Instruction
    {
        public string Activity { get; set; }
        public string Command { get; set; }
        public string LongText { get; set; }
        public string PossibleReason { get; set; }
        public string ShortText { get; set; }
    }
}

namespace Rendazo.LetsTrade.Types.PropertyTypes
{
    public partial class ServerProperties
    {
        public string Client { get; set; }
    }
}

namespace Rendazo.LetsTrade.Types.Requests
{
    public partial class AcctStatementRequest
    {
        /// <summary>
        /// Formats of an account statement.
        /// </summary>
        public enum RequestType
        {
            SWIFT
        }

        public int Format { get; set; }
    }

    public partial class AllStandingOrdersRequest
    {
        public Account OrderingCustAcct { get; set; }
        public string ScrollRef { get; set; }
        public int MaxNo_Entries { get; set; }
    }

    public partial class CancelPostdatedSEPASingRemittRequest
    {
        public string OrderId { get; set; }
        public SEPAPainInformation SepaPainInformation { get; set; }
    }

    public partial class CancelPostdatedSingRemittRequest : PostdatedSingRemitt { }

    public partial class SubmitPostdatedSingRemittRequest : PostdatedSingRemitt { }

    public partial class CancelStandingOrderRequest : StandingOrder { }

    public partial class CancelSEPAStandingOrderRequest
    {
        public bool VerifySchema { get; set; }
        public string OrderId { get; set; }
        public SEPAPainInformation SepaPainInformation { get; set; }
        public StandingOrder_Details SEPAStandingOrder_Details { get; set; }
    }

    public partial class EUStandRemittRequest
    {
        public Amount Amount { get; set; } = new Amount();
        public string BIC_BankPayee { get; set; }
        public string OrderingCust_IBAN { get; set; }
        public string OrderingCustName_AZV { get; set; }
        public string PayeeIBAN { get; set; }
        public string PayeeName_AZV { get; set; }
        public string PaymtPurpose_AZV { get; set; }
    }

    public partial class EuroSTPPaymtRequest
    {
        public DTAZV DTAZV_DataRec { get; set; }
    }

    public partial class InternationalRemittRequest
    {
        public DTAZV DTAZV_DataRec { get; set; }
    }

    public partial class GetSecurityPricesRequest
    {
        public List<SecurityPriceRequestItem> Items { get; set; } = new List<SecurityPriceRequestItem>();
    }

    public partial class TANListEnableRequest { }

    public partial class TANListBlockRequest
    {
        public int TANListNr { get; set; }
    }

    public partial class TANListDisplayRequest { }
}

namespace Rendazo.LetsTrade.Types.Responses
{
    public partial class TransactionResponse
    {
        /// <summary>
        /// A notice from the bank that came with the answer.
        /// </summary>
        public partial class BankInfo
        {
            public DateTime InfoDate { get; set; }
            public string Message { get; set; }
            public string SourceName { get; set; }
            public string SourceType { get; set; }
            public string Subject { get; set; }
            public bool Valid { get; set; }
        }

        public string SecurityID { get; set; }
        public string UsedTAN { get; set; }
        public List<BankInfo> InfoList { get; set; } = new List<BankInfo>();
        public Types.LTErrorReportWebService.LTErrorReport_Reply ErrorReportReply { get; set; }
    }

    /// <summary>
    /// A rate of one currency pair on one day.
    /// </summary>
    public partial class ExchangeRateItem
    {
        public string CurrencyFrom { get; set; }
        public string CurrencyTo { get; set; }
        public DateTime Date { get; set; }
        public decimal Rate { get; set; }
    }

    public partial class GetExchangeRateResponse
    {
        public string ErrorCode { get; set; }
        public string Message { get; set; }
        public List<ExchangeRateItem> ExchangeRates { get; set; }
    }

    /// <summary>
    /// A price of a security on one day.
    /// </summary>
    public partial class SecurityPriceRate
    {
        public DateTime RateDate { get; set; }
        public decimal RateValue { get; set; }
    }

    /// <summary>
    /// The prices of one security.
    /// </summary>
    public partial class SecurityPriceItem
    {
        public string Currency { get; set; }
        public string Error { get; set; }
        public SecurityPriceRate ExchangeRate { get; set; }
        public string ISIN { get; set; }
        public string WKN { get; set; }
        public List<SecurityPriceRate> Rates { get; set; } = new List<SecurityPriceRate>();
    }

    public partial class GetSecurityPricesResponse
    {
        public string ErrorCode { get; set; }
        public string Message { get; set; }
        public List<SecurityPriceItem> Items { get; set; } = new List<SecurityPriceItem>();
    }

    public partial class TANListEnableResponse : TransactionResponse { }

    public partial class TANListBlockResponse : TransactionResponse { }

    public partial class TANListDisplayResponse : TransactionResponse
    {
        public List<TANInfo> TANInfo { get; set; } = new List<TANInfo>();
        public string ProducingDate { get; set; }
        public string TANListNr { get; set; }
        public string TANListStat { get; set; }
        public int TANsPerList { get; set; }
        public int UsedTANsPerList { get; set; }
    }

    /// <summary>
    /// A TAN of a TAN list and when it was used.
    /// </summary>
    public partial class TANInfo
    {
        public string TAN { get; set; }
        public string TANAnnotOfUse { get; set; }
        public string TANTimestampOfUseDate { get; set; }
        public string TANTimestampOfUseTime { get; set; }
        public string TANUsedFor { get; set; }
    }

    /// <summary>
    /// The TAN media and TAN methods of a contact.
    /// </summary>
    public partial class TANMediumList
    {
        public List<TANMedium> TANMedia { get; set; } = new List<TANMedium>();
        public List<SecurityFunction> SecurityFunctions { get; set; } = new List<SecurityFunction>();

        public List<TANMedium> TANMediumItems()
        {
            return TANMedia;
        }

        public List<SecurityFunction> SecurityFunctionItems()
        {
            return SecurityFunctions;
        }
    }

    public partial class AccountBalanceResponse
    {
        public string AccountName { get; set; }
        public Amount AlreadyDrawnOnAmount { get; set; }
        public Amount AvailableFunds { get; set; }
        public Timestamp BookingTime { get; set; }
        public Balance IncludingPendingTransactionsBalance { get; set; }
        public DateTime? MaturityDate { get; set; }
        public Account OrderingCustomerAccount { get; set; } = new Account();
        public Amount Overdraft { get; set; }
        public Amount OverdraftLimit { get; set; }
    }

    public partial class AcctStatementResponse
    {
        public byte[] BinaryData { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string Format { get; set; }
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Quittungscode { get; set; }
    }

    public partial class AllStandingOrdersResponse
    {
        public List<StandingOrder> StandingOrders { get; set; } = new List<StandingOrder>();
    }

    public partial class ExistentPayeeAcctResponse
    {
        public List<ExistentPayeeAccount> ExistentPayeeAccounts { get; set; } = new List<ExistentPayeeAccount>();
    }

    public partial class AllSEPAStandingOrdersResponse
    {
        public List<StandingOrder> StandingOrders { get; set; } = new List<StandingOrder>();
    }

    public partial class OutstandingPostdatedSEPASingRemittResponse
    {
        public List<PostdatedSingRemitt> PostdatedSingRemitts { get; set; } = new List<PostdatedSingRemitt>();
    }

    public partial class SetupSEPAStandingOrderResponse
    {
        public string OrderID { get; set; }
    }

    public partial class SetupStandingOrderResponse
    {
        public string OrderID { get; set; }
    }

    public partial class ModifyStandingOrderResponse
    {
        public string OrderID { get; set; }
        public string OrderID_Old { get; set; }
    }

    public partial class SepaPostdatedSingleRemittResponse
    {
        public string OrderId { get; set; }
    }

    public partial class PortfListResponse
    {
        public PortfolioContent PortfolioContent { get; set; }
    }
}

namespace Rendazo.LetsTrade.Types.Events
{
    /// <summary>
    /// The engine asks for a new PIN (PIN change).
    /// </summary>
    public partial class GetNewPinProvidedEventArgs : EventArgs
    {
        public string NewPin { get; set; }
    }

    /// <summary>
    /// The engine asks to enable a TAN list: Mode 1 asks for a TAN, 2 for the list number, 3 for both.
    /// </summary>
    public partial class GetTanListEnableData : EventArgs
    {
        public int Mode { get; set; }
        public string TAN { get; set; }
        public string ListNumber { get; set; }
    }

    /// <summary>
    /// The engine asks for a TAN.
    /// </summary>
    public partial class GetTanEventArgs : EventArgs
    {
        public string TAN { get; set; }
    }
}
