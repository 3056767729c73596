// Stand-in for VELSAFEN.Net's data dictionary (outside banking library, not on NuGet): names of
// segment types, data elements and return codes. The values are this stand-in's own names; the
// BPD data files of the scrapers use the same names.
namespace VELSAFEN.Net
{
    /// <summary>Data element names (and their group keys) of the FinTS segments.</summary>
    public static partial class BACDataElementsTypes
    {
        public const string AccountChecksum = "Kontonummer national";
        public const string AccountNo = "Kontonummer";
        public const string BISDATE = "BISDATE";
        public const string BISDATEONLY = "BISDATEONLY";
        public const string BISFROMDATE = "Von Datum";
        public const string BISLiqMintage = "BISLiqMintage";
        public const string BISLiqMintageGroup = "1";
        public const string BISMMCSPAMaxIntervalDays = "BISMMCSPAMaxIntervalDays";
        public const string BISMMCSPAMaxIntervalDaysGroup = "1";
        public const string BISSINGLEMAXDAYSBACK = "BISSINGLEMAXDAYSBACK";
        public const string BISSINGLEMAXDAYSBACKGroup = "1";
        public const string BISTODATE = "Bis Datum";
        public const string BISisAllAccounts = "Alle Konten";
        public const string BISisdueAll = "BISisdueAll";
        public const string BISisdueAllGroup = "1";
        public const string BISisdueAllTo = "BISisdueAllTo";
        public const string BISrepeatAllowed = "BISrepeatAllowed";
        public const string BISrepeatAllowedGroup = "1";
        public const string BISrepeatCount = "BISrepeatCount";
        public const string BPDEinzelueberweisung = "BPDEinzelueberweisung";
        public const string BPDEinzelueberweisungGroup = "1";
        public const string BPDErtragsgutschrift = "BPDErtragsgutschrift";
        public const string BPDErtragsgutschriftGroup = "1";
        public const string BPDVersion = "BPD-Version";
        public const string BPDWertpapiersammelueberweisung = "BPDWertpapiersammelueberweisung";
        public const string BPDWertpapiersammelueberweisungGroup = "1";
        public const string BankAddress = "Anschrift";
        public const string BankAddressGroup = "1";
        public const string BankCode = "Kreditinstitutscode";
        public const string BankCodeDefault = "1";
        public const string BankCountryCode = "Laenderkennzeichen";
        public const string BankCountryCodeGroup = "1";
        public const string BankDescription = "Bezeichnung";
        public const string BankDescriptionGroup = "1";
        public const string BankIdentifier = "Kennung";
        public const string BankIdentifierGroup = "1";
        public const string CommunicationProfile = "Kommunikationsprofil";
        public const string CountryCode = "Laenderkennzeichen";
        public const string CountryCodeDefault = "1";
        public const string DialogLanguage = "Dialogsprache";
        public const string EndMarker = "Endekennzeichen";
        public const string EndMarkerIndex = "Endekennzeichen";
        public const string EndMarkers = "Zulaessige Endekennzeichen";
        public const string HashCodeToStringFormat = "X8";
        public const string IBAN = "IBAN";
        public const string IbanAccountPrefix = "IBAN/";
        public const string Language = "Sprache";
        public const string Limit = "Limit";
        public const string LimitGroup = "1";
        public const string MaxLines = "Anzahl Textzeilen";
        public const string MaxLinesGroup = "1";
        public const string OBJWIDDate = "OBJWIDDate";
        public const string OBJWIDDateGroup = "1";
        public const string OBJWIDint1 = "OBJWIDint1";
        public const string OBJWIDint1Group = "1";
        public const string OBJWIDtyp = "OBJWIDtyp";
        public const string OBJWIDtypGroup = "1";
        public const string OrderNo_IBAN = "Auftragsidentifikation";
        public const string PrimaryBankPrefix = "Auftraggeber ";
        public const string ProductName = "Produktbezeichnung";
        public const string ProductVersion = "Produktversion";
        public const string Remark = "Bemerkung";
        public const string RemarkGroup = "1";
        public const string ReturnCode = "Rueckmeldungscode";
        public const string ReturnTextKeyOptional = "Rueckmeldungstext";
        public const string SEPAamount = "SEPAamount";
        public const string SEPAinvestmentID = "SEPAinvestmentID";
        public const string SEPAparticipant = "SEPAparticipant";
        public const string SEPAsinglePayment = "SEPAsinglePayment";
        public const string SEPAtargetID = "SEPAtargetID";
        public const string SecondaryBankPrefix = "Empfaenger ";
        public const string SubAccountNo = "Unterkontomerkmal";
        public const string TextLine = "Zeile";
        public const string TextLines = "Textzeilen";
        public const string UPDVersion = "UPD-Version";
        public const string USPCustomerSystemID = "Kunden-ID";
        public const string USPUserSystemID = "Kundensystem-ID";
        public const string USPsystemID = "Kundensystem-Status";
        public const string USPsystemIdentifier = "0";
        public const string UnknownSystemId = "0";
        public const string UserID = "Benutzerkennung";
        public const string WebController = "0";
        public const string depotaccountHUR = "BIC";
        public const string emptyString = "";
    }

    public static partial class BACDataElements
    {
        public const string AccountNumber = "Kontonummer";
        public const string SubAccountNumber = "Unterkontomerkmal";
        public const string BankCode = "Kreditinstitutscode";
        public const string CountryCode = "Laenderkennzeichen";
        public const string Currency = "Kontowaehrung";
        public const string IBAN = "IBAN";
        public const string ProductName = "Kontoproduktbezeichnung";
        public const string UserID = "Benutzerkennung";
        public const string CustomerId = "Kunden-ID";
        public const string CustomerName = "Name des Kontoinhabers";
        public const string AccountBalance = "Saldo";
        public const string BalanceCurrency = "Waehrung";
        public const string CustomerStatementMT940 = "Gebuchte Umsaetze";
        public const string Acknowledge = "Rueckmeldungstext";
        public const string CreditInstitution = "Kreditinstitut";
        public const string CreditAccount = "Konto";
        public const string Identification = "Kennung";
        public const string RecurringSinglePayment = "Dauerauftrag";
        public const string MessageSubject = "Betreff";
        public const string MessageContent = "Freitext";
    }

    /// <summary>Return codes and the group keys of a status segment.</summary>
    public static partial class BACBankCodes
    {
        public const string BankCode = BACDataElementsTypes.ReturnCode;
        public const string Acknowledge = BACDataElementsTypes.ReturnTextKeyOptional;
        public const string Ok = "0020";
        public const string AccountTurnoverResNoTurnover = "3010";
        public const string AccountTurnoverResNoTurnover_TEXT = "Keine Umsaetze im angegebenen Zeitraum.";
        public const string MessageState = "3040";
        public const string ErrorFilledInDataIncorrect = "9050";
        public const string ErrorMessageFromBankInvalid = "9210";
        public const string NotPermittedInCurrentSession = "9390";
        public const string ErrorTanListNotActual = "9930";
        public const string ErrorTanInvalid = "9941";
        public const string ErrorUserNeedsToUseDifferentTAN = "9942";
        public const string ErrorUndefined = "9999";
    }

    public static partial class BACSegmentTypes
    {
        public const string IdentifyResSegmentName = "HIUPA";
        public const string IdentifyAcknowledgementSegmentName = "HIRMS";
        public const string AcknowledgementSegment = "HIRMS";
        public const string AccountInfoResSegmentName = "HISAL";
        public const string AccountTurnoverResSegmentName = "HIKAZ";
        public const string SingleTransferDEs = "HKTUE";
        public const string ChangeScheduledTransfer = "HKDAN";
        public const string BankMessage = "HKKDM";
    }

    public static partial class BACErrorCode
    {
        public const string BAC_CMD_INI_FAILED = "9800";
        public const string BAC_CMD_LOGIN_FAILED = "9931";
    }

    public static partial class BACProcessMessageCodes
    {
        public const string UnknownProcessCode = "9010";
        public const string NonexistentOrderErrorCode = "9120";
    }

    /// <summary>Return codes and texts of the external data dictionary.</summary>
    public static partial class DD__BAC_External2
    {
        public static class StatusCode__BAC
        {
            public const string BPointZeroPointSixPointZero__BAC = "9210";
            public const string BPointZeroPointSixPointOne__BAC = "9211";
            public const string BPointZeroPointSixPointOnePointEight__BAC = "9212";
            public const string BPointZeroPointSixPointTwo__BAC = "9220";
            public const string BPointZeroPointSixPointTwoPointTwo__BAC = "9222";
            public const string BPointZeroPointSixPointTwoPointFive__BAC = "9225";
            public const string BPointZeroPointSixPointFour__BAC = "9240";
            public const string BPointZeroPointSixPointSix__BAC = "9260";
            public const string ErrorPointZeroPointSevenPointNine__BAC = "9010";
            public const string ErrorPointOneZeroZeroPointSevenPointNine__BAC = "9100";
        }

        public static class StatusText__BAC
        {
            public const string Cancel__BAC = "Auftrag abgebrochen.";
            public const string BusinessLogicErrorOrOrderRejectedBecauseOfBusinessReasons__BAC = "Auftrag aus fachlichen Gruenden abgelehnt.";
            public const string NotSupportedBecauseOfSystemPolicy__BAC = "Auftrag wird nicht unterstuetzt.";
        }
    }

    /// <summary>Segment type names.</summary>
    public static partial class TypeDescription
    {
        public const string HIBPA = "HIBPA";
        public const string HIEKAS = "HIEKAS";
        public const string HIKAZS = "HIKAZS";
        public const string HIQTGS = "HIQTGS";
        public const string HIRMG = "HIRMG";
        public const string HIRMS = "HIRMS";
        public const string HISPA = "HISPA";
        public const string HISPAS = "HISPAS";
        public const string HITANS = "HITANS";
        public const string HIUEBS = "HIUEBS";
        public const string HIUPA = "HIUPA";
        public const string HIUPD = "HIUPD";
        public const string HKAUB = "HKAUB";
        public const string HKCCS = "HKCCS";
        public const string HKDAB = "HKDAB";
        public const string HKDAE = "HKDAE";
        public const string HKDAL = "HKDAL";
        public const string HKDAN = "HKDAN";
        public const string HKDBK = "HKDBK";
        public const string HKDKA = "HKDKA";
        public const string HKDKD = "HKDKD";
        public const string HKDKU = "HKDKU";
        public const string HKDUM = "HKDUM";
        public const string HKEKA = "HKEKA";
        public const string HKKAU = "HKKAU";
        public const string HKKAZ = "HKKAZ";
        public const string HKKDM = "HKKDM";
        public const string HKMOB = "HKMOB";
        public const string HKQTG = "HKQTG";
        public const string HKSAL = "HKSAL";
        public const string HKSPA = "HKSPA";
        public const string HKTAN = "HKTAN";
        public const string HKTUE = "HKTUE";
        public const string HKUEB = "HKUEB";
        public const string HKUPD = "HKUPD";
        public const string HKWPD = "HKWPD";
        public const string HKIDN = "HKIDN";
        public const string HKVVB = "HKVVB";
    }
}
