using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Rendazo.LetsTrade.Types.LTErrorReportWebService;
using Rendazo.LetsTrade.Types.PropertyTypes;

namespace Rendazo.LetsTrade.ServerAdapter.LTWebservice
{
    public enum Schnittstelle { HBCI, FinTS, PTAN, Verfahren, WK, BCS, BonusCardAccess, EPayment, ExternalAPIAccess }

    public enum AccountType { Unknown, Default, Girokonto, Bargeldkonto, Haushaltsbuch, Geldkarte, Sparkonto, Festgeldkonto, Bausparvertrag, Sparplan, Punktekonto, Zahlungsservice, Kreditkarte, Kredit, Wertpapierdepot, Versicherungsdepot, Hypothek }

    public enum ParameterType { String, Integer }

    [XmlType(Namespace = Synonyms.Namespace)]
    public class FAQ
    {
        public string Header;
        public string Text;
    }

    [XmlType(Namespace = Synonyms.Namespace)]
    public class AccountSetupParameter
    {
        public string ID;
        public string Name;
        public string FieldRule;
        public int MinLength;
        public int MaxLength;
        public bool Optional;
        public ParameterType Type;
    }

    [XmlType(Namespace = Synonyms.Namespace)]
    public class AccountSetupField
    {
        public string ID;
        public string Name;
        public string DefaultValue;
        public string FieldExpression;
        public string OnNotMatch;
        public string HelptextShort;
        public string HelptextLong;
        public int MinLength;
        public int MaxLength;
        public bool Optional;
        public ParameterType Type;
        public FAQ[] FieldFAQ;
    }

    /// <summary>
    /// One way to access a bank, as the account-setup service lists it.
    /// </summary>
    [XmlType(Namespace = Synonyms.Namespace)]
    public class AccountAccessType
    {
        public string Bezeichnung;
        public int Priority;
        public Schnittstelle Schnittstelle;
        public string Schnittstellenversion;
        public AccountType[] Kontotypen;
        public AccountSetupParameter[] AccountSetupParameters;
        public AccountSetupField[] AccountSetupFields;
        public FAQ[] AccessTypeFAQ;
    }

    [XmlType(Namespace = Synonyms.Namespace)]
    public class AccountSetup1Result
    {
        public bool Success;
        public string ErrorMessage;
        public bool BankInformationInDB;
        public AccountAccessType[] Zugangsarten;
    }

    /// <summary>
    /// Client of the LetsTrade server's web services: XML documents posted to the service URL. The URL
    /// comes from the environment variable LETSTRADE_SERVER_URL.
    /// </summary>
    public static class LTServerClient
    {
        public static string ServiceUrl
        {
            get { return Environment.GetEnvironmentVariable("LETSTRADE_SERVER_URL") ?? "https://letstrade.rendazo.de/service/"; }
        }

        public static TResult Post<TRequest, TResult>(string operation, TRequest request)
        {
            StringWriter body = new StringWriter();
            new XmlSerializer(typeof(TRequest)).Serialize(body, request);
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                string reply = client.UploadString(ServiceUrl + operation, body.ToString());
                using (StringReader reader = new StringReader(reply))
                    return (TResult)new XmlSerializer(typeof(TResult)).Deserialize(reader);
            }
        }
    }

    [XmlType(Namespace = Synonyms.Namespace)]
    public class AccountSetup1Request
    {
        public string BLZ;
        public string Land;
        public string Sprache;
        public AccountType AccountType;
        public ServerProperties ServerProperties;
    }

    [XmlType(Namespace = Synonyms.Namespace)]
    public class CheckBusinessTransactionRequest
    {
        public ServerProperties ServerProperties;
        public string BankCode;
        public string AccountType;
        public string AccountNumber;
        public string Transaction;
    }
}

namespace Rendazo.LetsTrade.ServerAdapter
{
    using Rendazo.LetsTrade.ServerAdapter.LTWebservice;

    public static class Synonyms
    {
        public const string Namespace = "http://letstrade.rendazo.de/";
        public const string PARAMETER_URL = "URL";
        public const string PARAMETER_PIN_BEZEICHNUNG = "PINBezeichnung";
    }

    /// <summary>
    /// Account setup step 1 on the LetsTrade server: the ways to access a bank.
    /// </summary>
    public static class AccountSetup
    {
        public static bool AccountSetup1(string BLZ, string Land, string Sprache, AccountType KontoTyp, ServerProperties ServerProperties, out AccountAccessType[] Zugangsarten, out string ErrorMessage, out bool BankInformationInDB)
        {
            Zugangsarten = null;
            BankInformationInDB = false;
            try
            {
                AccountSetup1Result result = LTServerClient.Post<AccountSetup1Request, AccountSetup1Result>("AccountSetup1",
                    new AccountSetup1Request { BLZ = BLZ, Land = Land, Sprache = Sprache, AccountType = KontoTyp, ServerProperties = ServerProperties });
                Zugangsarten = result.Zugangsarten;
                ErrorMessage = result.ErrorMessage ?? "";
                BankInformationInDB = result.BankInformationInDB;
                return result.Success;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return false;
            }
        }
    }

    /// <summary>
    /// Reports a business transaction to the LetsTrade server.
    /// </summary>
    public static class BusinessTransaction
    {
        public static void MakeCheckBusinessTransaction(ServerProperties ServerProperties, string BankCode, string AccountType, string AccountNumber, string Transaction)
        {
            LTServerClient.Post<CheckBusinessTransactionRequest, AccountSetup1Result>("CheckBusinessTransaction",
                new CheckBusinessTransactionRequest { ServerProperties = ServerProperties, BankCode = BankCode, AccountType = AccountType, AccountNumber = AccountNumber, Transaction = Transaction });
        }
    }

    /// <summary>
    /// The error-report service of the LetsTrade server.
    /// </summary>
    public static class ErrorReportService
    {
        public static LTErrorReport_Reply ReportErrorExtended(LTErrorReport_Extended report)
        {
            return LTServerClient.Post<LTErrorReport_Extended, LTErrorReport_Reply>("ReportErrorExtended", report);
        }
    }
}
