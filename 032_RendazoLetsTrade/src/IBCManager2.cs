/*
 * Declares the contract a COM-facing manager object offers its clients. It covers account and
 * contact lookups, number checks, TAN and PIN handling, error reports, and opening and closing a
 * store through OpenDT. Calls pass only strings, ints, doubles, bools, an IntPtr, a reflection
 * Pointer and an ICallback; richer data travels as XML text inside string parameters. Results come
 * back through return values and out parameters. The interface holds no state itself, so whatever
 * lies behind properties such as CurrencyCode, LogPath or UseSessionPIN belongs to the
 * implementing class.
 */
using System;


using System.Data.SqlClient;


using System.Xml;
using System.IO;

using System.Reflection;

using System.Windows.Forms;


namespace Rendazo.LetsTrade
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The fixed GUID is the interface identity COM clients bind to. Changing it, or reordering,
    /// removing or retyping members, breaks clients already compiled against this layout, so new
    /// members belong at the end.
    /// </summary>
    [Guid("23B57C94-90EC-4bdf-8D47-CDBC28B7AC00")]
    public interface IBCManager2
    {

        bool AddLegacyAccountKey(string sBankCode, string sAccountNumber, string Zugangsart);
        bool CheckBZUePruefziffer(string Verwendungszweck);
        int CheckCreditCard(string Company, string CreditCardNumber, out string Errormessage);
        int CheckKontoNr(string BLZ, string KontoNr);
        int CheckIbanBic(string BIC, string IBAN);
        int CheckIBAN(string IBAN);
        int CheckBIC(string BIC);
        void ClearLegacyAccountKeyList();
        /// <summary>
        /// Generic entry point: the request goes in as an XML string and the answer comes back in
        /// sXMLOut, with the bool telling the caller whether the call succeeded.
        /// </summary>
        bool execute(string sXMLIn, out string sXMLOut);
        string GetCCCName(string company);
        string GetLastError();
        bool MigrateTechDB(string sTechDBPath, string sNewContactFileName, bool StickEdition);
        void Uninitialize();
        bool CheckGvs(string sXmlIn);
        string CurrencyCode { get; set; }
        string GUID { get; set; }
        string TechDBFilename { get; set; }

        string GetDefaultDTPreferences(string Hintergrundfarbe);

        string DTPreferences { get; set; }
        bool GetVerwendungszweckzeilenInfo(string BLZ, string Kontonummer, string Zugangsart, string GVType, string Textschluessel, string Unterkontomerkmal, string KontaktID, string Kontoname, out int PurposeLength, out int PurposeCount);
        /// <summary>
        /// Reports through two out values, a message string and an integer Status, on top of the
        /// bool return, so callers should read all three.
        /// </summary>
        bool Validate(string sInXml, string LanguageCode, out string ResultMessage, out int Status);
        bool GetTextschluessel(string sBLZ, string sZugangsart, string sKontotyp, string sGV, out string sXmlOut);
        void ShowAdministrator();
        /// <summary>
        /// Typed as the ICallback interface and settable, so a client can hand in its own object
        /// through COM; TestCallback sits beside it in this contract.
        /// </summary>
        ICallback CallbackObject { get; set; }
        void TestCallback();
        string GetActiveTanMethode(string BLZ, string Kontonummer, string Zugangsart, string Unterkontomerkmal, string KontaktID, string Kontoname, bool IsDepot);
        string GetAvailableTanMethods(string BLZ, string Kontonummer, string Zugangsart, string Unterkontomerkmal, string KontaktID, string Kontoname, bool IsDepot);
        void SetActiveTanMethode(string BLZ, string Kontonummer, string Zugangsart, string sTANMethode, string Unterkontomerkmal, string KontaktID, string Kontoname, bool IsDepot);
        int GetMonthDayInformation(string Xml);
        string GetVersionInformation();
        bool CreateLTChipContact(string sBLZ, string Kontonummer, out string sMessage);
        bool ChipkarteZuBLZ(string sBLZ);
        bool ChipkarteVorhanden();
        void ShowNewContactWizard(string BLZ);
        bool GetVorlaufzeiten(string BLZ, string Kontonummer, string Zugangsart, string GVType, string Textschluessel, string Unterkontomerkmal, string KontaktID, string Kontoname, out int MinLeadTime, out int MaxLeadTime);
        string LogPath { get; set; }
        bool GetContactAndAccountInfo(string BLZ, string Kontonummer, string Zugangsart, string Kontotyp, out string KontaktID, out string UnterkontoMM, out string HBCIVersion, out string Kontoname, out string Message);
        void ChipcardReaderSetup();
        void GetPrepaid(string sInXml, out string sOutXml);
        string LogLevel { get; set; }
        void InitDT();
        void FreeDT();
        /// <summary>
        /// Takes a System.Reflection.Pointer and returns nothing, unlike the OpenDT overload that
        /// takes name, path, user name and password and returns an int.
        /// </summary>
        void OpenDT(System.Reflection.Pointer o);
        bool IsOpen();
        void CloseDT();
        int GenerateNewDatentresor(string Username, string sPfad, string sPasswort);
        int GenerateKonto(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt);
        int DeleteKonto(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt);
        string GetDTError(int ares);
        int GetAccountParameter(string Xml, out string sOutParameter);
        void Terminate();
        void InitUSB(string sPath);
        bool Synchronize(string BLZ, string Kontonummer, string Zugangsart, string Unterkontomerkmal, string KontaktID, string Kontoname, bool IsDepot);
        bool SendErrorReportBasic(string sID, out string sXMLOut);
        void ResetErrorReports();
        bool GetBankKontoTyp(string BLZ, string Kontonummer, string Zugangsart, string Unterkontomerkmal, string KontaktID, string Kontoname, out int BankKontoTyp);
        string SendExtendedErrorReport(string sID, string AdditionalXML);
        bool AutoSendReport { get; set; }
        bool UseSessionPIN { get; set; }
        void ResetSessionPIN();
        /// <summary>
        /// Both GetSaldo overloads share the same seven input parameters; the second adds
        /// Dispolimit as a further out double. COM type library export gives overloaded methods
        /// decorated names, so COM clients see the two under different names.
        /// </summary>
        bool GetSaldo(string BLZ, string Kontonummer, string Zugangsart, string Unterkontomerkmal, string KontaktID, string Kontoname, bool IsDepot, out double Saldo);
        bool GetSaldo(string BLZ, string Kontonummer, string Zugangsart, string Unterkontomerkmal, string KontaktID, string Kontoname, bool IsDepot, out double Saldo, out double Dispolimit);
        bool GetAccountDataForInfocenter(string BLZ, string Kontonummer, string Zugangsart, string Unterkontomerkmal, string KontaktID, string Kontoname, out string sURL, out string sHBCIVersion, out string sSecurityFunction);
        int OpenDT(string Name, string Path, string Username, string Password);
        int SetParent(IntPtr parentHandle, bool stayOnTop);
        int Admin();
        /// <summary>
        /// Overload of GenerateKonto with the same first five parameters plus sPin and doOverride;
        /// both versions return an int.
        /// </summary>
        int GenerateKonto(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt, string sPin, bool doOverride);
        bool ExistKonto(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt);
        bool DeleteDT(string DTName, string DTKennwort);
        void GenerateNewService(int nServiceID, string sServicename);
        void GetNameandPwdFromService(int nServiceID, out string sName, out string sPwd);
        int ChangePassword(string Name, string Path, string Username, string OldPassword, string NewPassword);
        void SetOption_RequestPayPalAPIDetails(bool value);
        /// <summary>
        /// Write-only property: it has a setter but no getter, so clients can assign it through
        /// this interface but never read it back.
        /// </summary>
        string MaxUpdateDatum { set; }
        string ClientName { get; set; }
        bool ExportContact(string sAccountXML, out string sContactXML);
        bool ImportContact(string sContactXML);
        int CheckContactExists(string sContactXML);
        bool PinAvailable(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt);
        string GetPin(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt);
        /// <summary>
        /// Same input as CheckContactExists, but it also hands back a name through the out
        /// parameter sNewContactName.
        /// </summary>
        int CheckContactExists2(string sContactXML, out string sNewContactName);
        bool DeleteContact(string sContactName);
    }
}
