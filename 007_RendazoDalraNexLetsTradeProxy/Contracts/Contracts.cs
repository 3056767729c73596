using System;
using System.Collections.Generic;
using Rendazo.DalraNex.LetsTrade.Constanten;
using Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes.Base;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.Types;

namespace Rendazo.DalraNex.LetsTrade.Contracts
{
    /// <summary>Operations of the proxy service AccountBusinessTransactions, called by the client over .NET Remoting.</summary>
    public interface IAccountBusinessTransactions
    {
        AccountBusinessTransactionResponse GetAvailableAccountBusinessTransactions(string accountNumber, string bankCode, string contactId, string unterkontenMerkmal, string hbciname, string waehrung);
        AccountBusinessTransactionResponse GetAvailableAccountBusinessTransactions(AccessType accessType, string accountNumber, string bankCode, string contactId, string unterkontenMerkmal, string hbciname, string waehrung);
    }

    /// <summary>Operations of the proxy service AccountPortfolioSet, called by the client over .NET Remoting.</summary>
    public interface IAccountPortfolioSet
    {
        AccountPortfolioSetResponse GetDepotPortfolio(AccessType accessType, string accountNumber, string bankCode, string contactId, bool isDepot, string unterkontenmerkmal, string hbciName, string waehrung, int? kontotyp);
    }

    /// <summary>Operations of the proxy service AccountStatement, called by the client over .NET Remoting.</summary>
    public interface IAccountStatement
    {
        AccountStatementResponse GetAccountStatement(AccessType chosenBankAccess, string accountNumber, string bankCode, string contactId, bool isDepot, string unterkontenMerkmal, string hbciname, string waehrung);
    }

    /// <summary>Operations of the proxy service ExchangeRates, called by the client over .NET Remoting.</summary>
    public interface IExchangeRates
    {
        ExchangeRateResponse GetExchangeRates(string currencyFrom, string currencyTo, int days = 30);
        ExchangeRateResponse GetExchangeRates(Dictionary<string, string> currencies, int days = 30);
    }

    /// <summary>Operations of the proxy service GlobalAdapter, called by the client over .NET Remoting.</summary>
    public interface IGlobalAdapter
    {
        void SepaTransactions(bool enabled);
        void SetClientYear(int year);
        void Reset();
        void ChipcardReaderSetup();
        void RegisterEventHandler(EventHandler<EventArgs> handler);
        void UnregisterEventHandler(EventHandler<EventArgs> handler);
        void SetPinInfos(string pin, PinStatus status, string bankCode);
        void SetServerProperties(string caller, string callerVersion, string guid, string wkz, string client, bool logging, string logPath);
        void ChangedLogging(bool logging);
        void RegisterTechDbSaveEvent(EventHandler<TechDbEventArgs> handler);
        string CreateBlobFromBookings(List<string> bookingHashes, DateTime? grenztag, Abgleichmethode abgleichMethode);
        void SendeErrorReport(string responseReportId, string kundenName, string kundenEmail, string kundenNummer, string kundenStadt);
        string SendeErrorReportAndGetTrackingId(string responseReportId, string kundenName, string kundenEmail, string kundenNummer, string kundenStadt);
        InfocenterResponse GetAccountDataForInfocenter(string blz, string kontonummer, string unterkontomerkmal, string kontaktId, string kontoname);
        InfocenterResponse GetAccountDataForInfocenter(string blz, string kontonummer, string unterkontomerkmal, string kontaktId, string kontoname, AccessType zugangsart, string hbciname, string waehrung);
        bool ImportContact(string kontaktXmlDocInnerXml);
        bool DeleteContact(string sContactName);
        int CheckContactExists(string kontaktXmlDocInnerXml, out string contactName);
        string GetBlobinformation(string blob);
        string GetHashInformation(string hash);
        string DoAbgleich(string abgleichXmlNodeInnerXml);
        void SetLoggingPath(string path);
    }

    /// <summary>Operations of the proxy service HbciAdministrator, called by the client over .NET Remoting.</summary>
    public interface IHbciAdministrator
    {
        void ShowDialog();
        void ShowDialogNewContact(string blz);
    }

    /// <summary>Operations of the proxy service HbciChipcardSet, called by the client over .NET Remoting.</summary>
    public interface IHbciChipcardSet
    {
        List<ChipkartenKontaktResponse> GetChipkartenKontakte(string blz);
        bool GetChipkarteVorhanden();
        void ShowContactWizard(string blz);
    }

    /// <summary>Operations of the proxy service HbciChipcardSet2, called by the client over .NET Remoting.</summary>
    public interface IHbciChipcardSet2
    {
        void RegisterOnInsertChipcard();
        void UnregisterOnInsertChipcard();
        List<ChipkartenKontaktResponse> GetChipkartenKontakte(string blz);
        bool GetChipkarteVorhanden();
        void ShowContactWizard(string blz);
    }

    /// <summary>Operations of the proxy service NewAccountBalance, called by the client over .NET Remoting.</summary>
    public interface INewAccountBalance
    {
        NewAccountBalanceResponse GetNewAccountBalance(string kontonummer, string contactId, bool isDepot,string unterkontenmerkmal,string hbciName, string waehrung);
        NewAccountBalanceResponse GetNewAccountBalance(AccessType accessType, string kontonummer, string blz, string contactId, bool isDepot, string unterkontenmerkmal, string hbciName, string waehrung);
        NewAccountBalanceResponse GetNewAccountBalance(AccessType accessType, string kontonummer, string blz, string contactId, bool isDepot, string unterkontenmerkmal, string hbciName, string waehrung, string secureMediaId);
    }

    /// <summary>Operations of the proxy service NewAccountInfoSet, called by the client over .NET Remoting.</summary>
    public interface INewAccountInfoSet
    {
        NewAccountInfoSetResponse Create( NewBankLoginInfoSetResponse loginInfoSet, String userId, String customId, String hbciSicherheitsverfahren);
        NewAccountInfoSetResponse Create( NewBankLoginInfoSetResponse loginInfoSet, String userId, String customId, String hbciSicherheitsverfahren, String secureMediaId);
        NewAccountInfoSetResponse CreateForPayPal( NewBankLoginInfoSetResponse loginInfoSet, String userId, String customId, String hbciSicherheitsverfahren, String kontonummer);
    }

    /// <summary>Operations of the proxy service NewAccountTransactionSet, called by the client over .NET Remoting.</summary>
    public interface INewAccountTransactionSet
    {
        NewAccountTransactionSetResponse GetAccountTransactions( string accountNumber, string bankCode, string contactId, string blob, bool isDepot, string unterkontenmerkmal, string hbciName, string waehrung);
        NewAccountTransactionSetResponse GetAccountTransactions( string accountNumber, string bankCode, string contactId, string blob, bool isDepot, string unterkontenmerkmal, string hbciName, string waehrung, int? kontotyp);
        NewAccountTransactionSetResponse GetAccountTransactions( string accountNumber, string bankCode, string contactId, string blob, bool isDepot, string unterkontenmerkmal, string hbciName, string waehrung, int? kontotyp, System.DateTime? grenztag);
        NewAccountTransactionSetResponse GetAccountTransactions( AccessType accessType, string accountNumber, string bankCode, string contactId, string blob, bool isDepot, string unterkontenmerkmal, string hbciName, string waehrung, int? kontotyp, System.DateTime? grenztag);
    }

    /// <summary>Operations of the proxy service NewBankLoginInfoSet, called by the client over .NET Remoting.</summary>
    public interface INewBankLoginInfoSet
    {
        NewBankLoginInfoSetResponse GetBankLoginInfos(AccountType at, ContactType ct, string blz);
        bool GetVRKennungPossible(string BLZ);
        string GetVRKennung(string BLZ, string Kontonummer);
        void GetUserIdAndCustomId(string zugangsart, AccountType accountType, string blz, Dictionary<string, string> setupFelder, out string userId, out string customId);
    }

    /// <summary>Operations of the proxy service PostdatedSingRemitt, called by the client over .NET Remoting.</summary>
    public interface IPostdatedSingRemitt
    {
        OutstandingPostdatedSingRemittResponse GetOuststandingPostdatedSingRemitt(AccessType accessType, string accountNumber, string bankCode, string currency, DateTime startDate, DateTime endDate, int maxNoOfEntries, string bankName, int bankID, string blz, string countryCode, string fullName, int iconID, System.Drawing.Icon largeIcon, System.Drawing.Icon smallIcon, string name, string location, string plz, string web, string bankIdentityCode, string bankIBANCode, string accountSubAccountCharacteristic, string scrollReferenz, string contactId, string unterkontenmerkmal, string hbciName);
        PostdatedSingRemittResponse CreatePostdatedSingRemitt(AccessType accessType, string accountNumber, string bankCode, string contactID, decimal amount, string countryCode, string currency, string subAccountCharacteristic, string payeeAccountNumber, string payeeAccountBankCode, string payeeAccountBankCountryCode, string payeeName1, string payeeName2, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose, string textKey, string textKeyExtension, string orderID, DateTime scheduledDate);
        PostdatedSingRemittResponse CreatePostdatedSingRemitt(AccessType accessType, string accountNumber, string bankCode, string contactID, decimal amount, string countryCode, string currency, string subAccountCharacteristic, string payeeAccountNumber, string payeeAccountBankCode, string payeeAccountBankCountryCode, string payeeName1, string payeeName2, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose, string textKey, string textKeyExtension, string orderID, DateTime scheduledDate, string hbciName);
        PostdatedSingRemittResponse CreatePostdatedSingRemitt(AccessType accessType, string accountNumber, string bankCode, string contactID, decimal amount, string countryCode, string currency, string subAccountCharacteristic, string payeeAccountNumber, string payeeAccountBankCode, string payeeAccountBankCountryCode, string payeeName1, string payeeName2, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose, string textKey, string textKeyExtension, string orderID, DateTime scheduledDate, string hbciName, string tanMedium, string sicherheitsfunktion);
        PostdatedSingRemittResponse ModifyPostdatedSingRemitt(AccessType accessType, string accountNumber, string bankCode, decimal amount, string countryCode, string currency, string subAccountCharacteristic, string payeeAccountNumber, string payeeAccountBankCode, string payeeAccountBankCountryCode, string payeeName1, string payeeName2, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose, string textKey, string textKeyExtension, string orderID, DateTime scheduledDate);
        PostdatedSingRemittResponse ModifyPostdatedSingRemitt(AccessType accessType, string accountNumber, string bankCode, decimal amount, string countryCode, string currency, string subAccountCharacteristic, string payeeAccountNumber, string payeeAccountBankCode, string payeeAccountBankCountryCode, string payeeName1, string payeeName2, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose, string textKey, string textKeyExtension, string orderID, DateTime scheduledDate, string contactID, string hbciName);
        PostdatedSingRemittResponse ModifyPostdatedSingRemitt(AccessType accessType, string accountNumber, string bankCode, decimal amount, string countryCode, string currency, string subAccountCharacteristic, string payeeAccountNumber, string payeeAccountBankCode, string payeeAccountBankCountryCode, string payeeName1, string payeeName2, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose, string textKey, string textKeyExtension, string orderID, DateTime scheduledDate, string contactID, string hbciName, string tanMedium, string sicherheitsfunktion);
        PostdatedSingRemittResponse CancelPostdatedSingRemitt(AccessType accessType, TransactionResponsePostdatedSingRemitt selectedOutstandingSingRemitt);
        PostdatedSingRemittResponse CancelPostdatedSingRemitt(AccessType accessType, TransactionResponsePostdatedSingRemitt selectedOutstandingSingRemitt, string contactID, string bankCode, string accountNumber, string subAccountCharacteristic, string hbciName, string currency);
        PostdatedSingRemittResponse CancelPostdatedSingRemitt(AccessType accessType, TransactionResponsePostdatedSingRemitt selectedOutstandingSingRemitt, string contactID, string bankCode, string accountNumber, string subAccountCharacteristic, string hbciName, string currency, string tanMedium, string sicherheitsfunktion);
    }

    /// <summary>Operations of the proxy service PrepaidCellPhone, called by the client over .NET Remoting.</summary>
    public interface IPrepaidCellPhone
    {
        BaseResponse CreateLoadPrepaidCellPhone(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string mobileNumber, int mobileProvider, string unterkontenMerkmal, string hbciname);
        BaseResponse CreateLoadPrepaidCellPhone(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string mobileNumber, int mobileProvider, string unterkontenMerkmal, string hbciname, string tanMedium,string sicherheitsfunktion);
    }

    /// <summary>Operations of the proxy service SecurityPrices, called by the client over .NET Remoting.</summary>
    public interface ISecurityPrices
    {
        SecurityPricesResponse GetSecurityPrices(List<Rendazo.DalraNex.LetsTrade.Constanten.Types.SecurityPricesRequest> requestList, string username, string password);
    }

    /// <summary>Operations of the proxy service SepaPostdatedSingRemitt, called by the client over .NET Remoting.</summary>
    public interface ISepaPostdatedSingRemitt
    {
        OutstandingPostdatedSingRemittResponse GetAllOuststandingPostdatedSingRemitt( AllSEPAPostdatedSingRemittRequest request);
        PostdatedSingRemittResponse CreatePostdatedSingRemitt( SetupSEPAPostdatedSingRemittRequest request);
        PostdatedSingRemittResponse ModifyPostdatedSingRemitt( ModifySEPAPostdatedSingRemittRequest request);
        PostdatedSingRemittResponse CancelPostdatedSingRemitt( CancelSEPAPostdatedSingRemittRequest request);
    }

    /// <summary>Operations of the proxy service SepaStandingOrder, called by the client over .NET Remoting.</summary>
    public interface ISepaStandingOrder
    {
        AllStandingOrdersResponse GetAllSepaStandingOrders(AllSEPAStandingOrdersRequest request);
        StandingOrderResponse CreateSepaStandingOrder(SetupSEPAStandingOrderRequest request);
        StandingOrderResponse ModifyStandingOrder(ModifySEPAStandingOrderRequest request);
        StandingOrderResponse CancelStandingOrder(CancelSEPAStandingOrderRequest request);
    }

    /// <summary>Operations of the proxy service SingDirDeb, called by the client over .NET Remoting.</summary>
    public interface ISingDirDeb
    {
        BaseResponse CreateSingDirDeb(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string payerAccountNumber, string payerAccountBankCode, string payerName1, string payerName2, string payerAccountBankCountryCode, List<string> paymentPurpose, string textKey, string textKeyExtension, bool isDepot, string unterkontenMerkmal, string hbciname);
        BaseResponse CreateSingDirDeb(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string payerAccountNumber, string payerAccountBankCode, string payerName1, string payerName2, string payerAccountBankCountryCode, List<string> paymentPurpose, string textKey, string textKeyExtension, bool isDepot, string unterkontenMerkmal, string hbciname, string tanMedium, string sicherheitsfunktion);
        BaseResponse CreateMultDirDeb(AccessType accessType, List<RemittData> remittDataList);
    }

    /// <summary>Operations of the proxy service SingRemitt, called by the client over .NET Remoting.</summary>
    public interface ISingRemitt
    {
        BaseResponse CreateSingRemitt(Rendazo.DalraNex.LetsTrade.Constanten.AccessType accessType, string accountNumber, string contactID, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode, string payeeName1, string payeeName2, string payeeAccountBankCountryCode, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose, string textKey, string textKeyExtension, bool isDepot, string unterkontenMerkmal, string hbciname);
        BaseResponse CreateSingRemitt(Rendazo.DalraNex.LetsTrade.Constanten.AccessType accessType, string accountNumber, string contactID, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode, string payeeName1, string payeeName2, string payeeAccountBankCountryCode, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose, string textKey, string textKeyExtension, bool isDepot, string unterkontenMerkmal, string hbciname, string bankCode);
        BaseResponse CreateSingRemitt(Rendazo.DalraNex.LetsTrade.Constanten.AccessType accessType, string accountNumber, string contactID, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode, string payeeName1, string payeeName2, string payeeAccountBankCountryCode, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose, string textKey, string textKeyExtension, bool isDepot, string unterkontenMerkmal, string hbciname, string bankCode, string tanMedium, string sicherheitsfunktion);
        BaseResponse CreateReclasification(Rendazo.DalraNex.LetsTrade.Constanten.AccessType accessType, string accountNumber, string contactID, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode, string payeeName1, string payeeName2, string payeeAccountBankCountryCode, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose, string textKey, string textKeyExtension, bool isDepot, string unterkontenMerkmal, string hbciname);
        BaseResponse CreateReclasification(Rendazo.DalraNex.LetsTrade.Constanten.AccessType accessType, string accountNumber, string contactID, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode, string payeeName1, string payeeName2, string payeeAccountBankCountryCode, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose, string textKey, string textKeyExtension, bool isDepot, string unterkontenMerkmal, string hbciname, string bankCode);
        BaseResponse CreateReclasification(Rendazo.DalraNex.LetsTrade.Constanten.AccessType accessType, string accountNumber, string contactID, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode, string payeeName1, string payeeName2, string payeeAccountBankCountryCode, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose, string textKey, string textKeyExtension, bool isDepot, string unterkontenMerkmal, string hbciname, string bankCode, string tanMedium, string sicherheitsfunktion);
        BaseResponse CreateSepaRemitt(Rendazo.DalraNex.LetsTrade.Constanten.AccessType accessType, string accountNumber, string contactId, string currency, decimal amount, string name, string IBAN, string payeeBankBIC, string payeeName, string payeeIBAN, string paymentPurpose, string accountSubAccountCharacteristic, string payeeAccountSubAccountCharacteristic, bool isDepot, string unterkontenMerkmal, string hbciname);
        BaseResponse CreateSepaRemitt(Rendazo.DalraNex.LetsTrade.Constanten.AccessType accessType, string accountNumber, string contactId, string currency, decimal amount, string name, string IBAN, string payeeBankBIC, string payeeName, string payeeIBAN, string paymentPurpose, string accountSubAccountCharacteristic, string payeeAccountSubAccountCharacteristic, bool isDepot, string unterkontenMerkmal, string hbciname, string bankCode);
        BaseResponse CreateSepaRemitt(Rendazo.DalraNex.LetsTrade.Constanten.AccessType accessType, string accountNumber, string contactId, string currency, decimal amount, string name, string IBAN, string payeeBankBIC, string payeeName, string payeeIBAN, string paymentPurpose, string accountSubAccountCharacteristic, string payeeAccountSubAccountCharacteristic, bool isDepot, string unterkontenMerkmal, string hbciname, string bankCode, string tanMedium, string sicherheitsfunktion);
        BaseResponse CreateEuStandRemitt(Rendazo.DalraNex.LetsTrade.Constanten.AccessType accessType, string accountNumber, string contactID, string currency, decimal amount, string name, string IBAN, string payeeBankBIC, string payeeName, string payeeIBAN, string paymentPurpose, bool isDepot, string unterkontenMerkmal, string hbciname);
        BaseResponse CreateEuStandRemitt(Rendazo.DalraNex.LetsTrade.Constanten.AccessType accessType, string accountNumber, string contactID, string currency, decimal amount, string name, string IBAN, string payeeBankBIC, string payeeName, string payeeIBAN, string paymentPurpose, bool isDepot, string unterkontenMerkmal, string hbciname, string bankCode);
        BaseResponse CreateEuStandRemitt(Rendazo.DalraNex.LetsTrade.Constanten.AccessType accessType, string accountNumber, string contactID, string currency, decimal amount, string name, string IBAN, string payeeBankBIC, string payeeName, string payeeIBAN, string paymentPurpose, bool isDepot, string unterkontenMerkmal, string hbciname, string bankCode, string tanMedium, string sicherheitsfunktion);
        BaseResponse CreateInternationalRemitt(Rendazo.DalraNex.LetsTrade.Constanten.AccessType accessType, string accountNumber, string bankCode, string accountCurrency, decimal amount, string address, string payeeAccountIBAN, string payeeAccountBIC, string payeeAccountBankCountryCode, string payeeAddress, string paymentPurpose, string currencyInWhichToPay, DateTime executionDate);
        BaseResponse CreateInternationalRemitt(Rendazo.DalraNex.LetsTrade.Constanten.AccessType accessType, string accountNumber, string bankCode, string accountCurrency, decimal amount, string address, string payeeAccountIBAN, string payeeAccountBIC, string payeeAccountBankCountryCode, string payeeAddress, string paymentPurpose, string currencyInWhichToPay, DateTime executionDate, string contactId, TransactionType transType, bool isDepot, string unterkontenMerkmal, string hbciname);
        BaseResponse CreateEuRstPpayment(Rendazo.DalraNex.LetsTrade.Constanten.AccessType accessType, string accountNumber, string bankCode, string contactID, string accountCurrency, decimal amount, string address, string payeeAccountNumber, string payeeAccountBankCode, string payeeAccountBankCountryCode, string payeeAddress, string paymentPurpose, string currencyInWhichToPay, DateTime executionDate, bool isDepot, string unterkontenMerkmal, string hbciname);
        BaseResponse CreateEuRstPpayment(Rendazo.DalraNex.LetsTrade.Constanten.AccessType accessType, string accountNumber, string bankCode, string contactID, string accountCurrency, decimal amount, string address, string payeeAccountNumber, string payeeAccountBankCode, string payeeAccountBankCountryCode, string payeeAddress, string paymentPurpose, string currencyInWhichToPay, DateTime executionDate, bool isDepot, string unterkontenMerkmal, string hbciname, string tanMedium, string sicherheitsfunktion);
        BaseResponse CreateMultRemitt(Rendazo.DalraNex.LetsTrade.Constanten.AccessType accessType, List<RemittData> remittDataList);
        BaseResponse CreateSepaMultRemitt(Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes.SEPAMultRemittRequest request);
        ExistentPayeeAccountResponse GetExistentPayeeAccounts(BaseRequest request);
        BaseResponse CreateBanksidedCrossEntry(SEPASingRemittRequest request);
    }

    /// <summary>Operations of the proxy service StandingOrder, called by the client over .NET Remoting.</summary>
    public interface IStandingOrder
    {
        Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.AllStandingOrdersResponse GetAllStandingOrders(AccessType accessType, string accountNumber, string bankCode, string currency, DateTime? startDate, DateTime? endDate, int maxNoOfEntries, string bankName, int bankID, string blz, string countryCode, string fullName, int iconID, System.Drawing.Icon largeIcon, System.Drawing.Icon smallIcon, string name, string location, string plz, string web, string bankIdentityCode, string bankIBANCode, string accountSubAccountCharacteristic, string scrollReferenz, string contactId, string unterkontenMerkmal, string hbciname);
        StandingOrderResponse CreateStandingOrder(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode, string payeeName1, string payeeName2, string payeeAccountBankCountryCode, List<string> paymentPurpose, string firstExecuteDate, string lastScheduledDate, int executingDay, string timeUnit, int turnus, string textKey, string textKeyExtension, string unterkontenMerkmal, string hbciname);
        StandingOrderResponse CreateStandingOrder(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode, string payeeName1, string payeeName2, string payeeAccountBankCountryCode, List<string> paymentPurpose, string firstExecuteDate, string lastScheduledDate, int executingDay, string timeUnit, int turnus, string textKey, string textKeyExtension, string unterkontenMerkmal, string hbciname, string tanMedium, string sicherheitsfunktion);
        StandingOrderResponse ModifyStandingOrder(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode, string payeeName1, string payeeName2, string payeeAccountBankCountryCode, List<string> paymentPurpose, string firstExecuteDate, string lastScheduledDate, int? executingDay, string timeUnit, int? turnus, string orderID, string textKey, string textKeyExtension, string unterkontenmerkmal, string hbciname);
        StandingOrderResponse ModifyStandingOrder(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode, string payeeName1, string payeeName2, string payeeAccountBankCountryCode, List<string> paymentPurpose, string firstExecuteDate, string lastScheduledDate, int? executingDay, string timeUnit, int? turnus, string orderID, string textKey, string textKeyExtension, string unterkontenmerkmal, string hbciname, string tanMedium, string sicherheitsfunktion);
        StandingOrderResponse CancelStandingOrder(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode, string payeeName1, string payeeName2, string payeeAccountBankCountryCode, List<string> paymentPurpose, string firstExecuteDate, string lastScheduledDate, int? executingDay, string timeUnit, int? turnus, string orderID, string textKey, string textKeyExtension, string unterkontenmerkmal, string hbciname);
        StandingOrderResponse CancelStandingOrder(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode, string payeeName1, string payeeName2, string payeeAccountBankCountryCode, List<string> paymentPurpose, string firstExecuteDate, string lastScheduledDate, int? executingDay, string timeUnit, int? turnus, string orderID, string textKey, string textKeyExtension, string unterkontenmerkmal, string hbciname, string tanMedium, string sicherheitsfunktion);
    }

    /// <summary>Operations of the proxy service Syncronize, called by the client over .NET Remoting.</summary>
    public interface ISyncronize
    {
        bool DoSyncronize(string bankCode, string accountNumber, Rendazo.DalraNex.LetsTrade.Constanten.AccessType accessType, string contactId, string subAccountCharacteristic, string accountName, string sBezeichnung, string sWaehrung, bool isDepot);
    }

    /// <summary>Operations of the proxy service TanMediaAndMethods, called by the client over .NET Remoting.</summary>
    public interface ITanMediaAndMethods
    {
        void SetzeAktiveTanMethode(string contactId, string tanMethode);
        void SetzeAktiveTanMethode(string contactId, string tanMethode, AccessType accessType, string blz, string kontonummer, bool isDepot, string unterkontenmerkmal, string hbciName, string waehrung);
        TanMethodSetResponse GetTanMethoden(string contactId);
        TanMethodSetResponse GetTanMethoden(string contactId, AccessType accessType, string blz, string kontonummer, bool isDepot, string unterkontenmerkmal, string hbciName, string waehrung);
        TanMediumSetResponse GetTanMedien(string contactId);
        TanMediumSetResponse GetTanMedien(string contactId, AccessType accessType, string blz, string kontonummer, bool isDepot, string unterkontenmerkmal, string hbciName, string waehrung);
        void SetzeAktivesTanMediumUndMethode(string contactId, string tanMedium, string tanMethode);
        void SetzeAktivesTanMediumUndMethode(string contactId, string tanMedium, string tanMethode, AccessType accessType, string blz, string kontonummer, bool isDepot, string unterkontenmerkmal, string hbciName, string waehrung);
    }

    /// <summary>Operations of the proxy service TanOperations, called by the client over .NET Remoting.</summary>
    public interface ITanOperations
    {
        Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.BaseResponse Freischalten(AccessType accessType, string accountNumber, string bankCode, string contactId, bool isDepot, string unterkontenMerkmal, string hbciname,string waehrung);
        Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.BaseResponse Anfordern(AccessType accessType, string accountNumber, string bankCode, string contactId, bool isDepot, string unterkontenMerkmal, string hbciname,string waehrung);
        Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.BaseResponse Blocken(AccessType accessType, string accountNumber, string bankCode, string contactId, int tanListNumber, bool isDepot, string unterkontenMerkmal, string hbciname,string waehrung);
        TanListResponse Anzeigen(AccessType accessType, string accountNumber, string bankCode, string contactId, bool isDepot, string unterkontenMerkmal, string hbciname,string waehrung);
        void SetzeAktiveTanMethode(string contactId, string tanMethode);
        void SetzeAktiveTanMethode(string contactId, string tanMethode, AccessType accessType, string blz, string kontonummer, bool isDepot, string unterkontenmerkmal, string hbciName,string waehrung);
        TanMethodSetResponse GetTanMethoden(string contactId);
        TanMethodSetResponse GetTanMethoden(string contactId, AccessType accessType, string blz, string kontonummer, bool isDepot, string unterkontenmerkmal, string hbciName,string waehrung);
        TanMediumSetResponse GetTanMedien(string contactId);
        TanMediumSetResponse GetTanMedien(string contactId, AccessType accessType, string blz, string kontonummer, bool isDepot, string unterkontenmerkmal, string hbciName,string waehrung);
        void SetzeAktivesTanMediumUndMethode(string contactId, string tanMedium, string tanMethode);
        void SetzeAktivesTanMediumUndMethode(string contactId, string tanMedium, string tanMethode, AccessType accessType, string blz, string kontonummer, bool isDepot, string unterkontenmerkmal, string hbciName,string waehrung);
    }

    /// <summary>Operations of the proxy service TextSchluessel, called by the client over .NET Remoting.</summary>
    public interface ITextSchluessel
    {
        TextSchluesselResponse GetKey(string businessTransaction);
    }
}
