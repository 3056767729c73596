/*
 * Declares the contract that a banking adapter offers its callers: account transactions, checks on
 * account, IBAN, BIC and credit-card numbers, DT and contact handling, PIN storage, account setup
 * and callback hooks. Most transaction members share one shape. They take an LTAccount and a typed
 * request, return a typed response, and pass text back through an out Message parameter, so a
 * caller has to read both. Callback hooks are settable delegate properties rather than events, so
 * handlers go through get and set accessors, not add and remove.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Activation;
using Rendazo.LetsTrade.Datentresor;
using Rendazo.LetsTrade.ServerAdapter;
using System.Xml;
using Rendazo.LetsTrade.ServerAdapter.LTWebservice;
using Rendazo.LetsTrade.BonusCardAdapter;
using Rendazo.LetsTrade.VELSAFENAdapter;
using Rendazo.ChipcardReaders;

using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.LetsTrade.Types;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.PropertyTypes;
using Rendazo.LetsTrade.Types.Events;
using Rendazo.LetsTrade.Types.LTErrorReportWebService;

using LetsTradeLogging=Rendazo.LetsTrade.LTLogger;


namespace Rendazo.LetsTrade
{
	#region interface ILetsTradeAdapter
	/// <summary>
	/// An implementing class must provide every member below, including each overload. Callers
	/// written against this interface need no reference to the concrete adapter.
	/// </summary>
	public interface ILetsTradeAdapter
	{
		#region Alphabethische Liste im LeTrade
		/// <summary>
		/// Balance and detail queries take only the account and no request object. The result comes
		/// back as a response object, and any text comes back in Message.
		/// </summary>
		AccountBalanceResponse AccountBalance(LTAccount Account, out string Message);
		AccountMovementsSpecifiedPeriodResponse AccountMovementsSpecifiedPeriod(LTAccount Account, AccountMovementsSpecifiedPeriodRequest Request, out string Message);
		/// <summary>
		/// Has exactly the same parameter and return types as AccountMovementsSpecifiedPeriod. A
		/// caller can switch between the two variants without changing how it builds the request or
		/// reads the response.
		/// </summary>
		AccountMovementsSpecifiedPeriodResponse AccountMovementsSpecifiedPeriod_DKKKU(LTAccount Account, AccountMovementsSpecifiedPeriodRequest Request, out string Message);
		bool AccountSetup1Available { get; }
		AcctDetailsResponse AcctDetails(LTAccount Account, out string Message);
		AcctStatementResponse AcctStatement(LTAccount Account, AcctStatementRequest Request, out string Message);
		/// <summary>
		/// Admin, ChangePassword, OpenDT, the Check methods and the other int-returning members
		/// report their outcome as a number rather than as a response object. GetDTError takes such
		/// an int and returns a string.
		/// </summary>
		int Admin();
		AllStandingOrdersResponse AllStandingOrders(LTAccount Account, AllStandingOrdersRequest Request, out string Message);
		/// <summary>
		/// Returns an LTAccountInfo for the account. TransactionAvailable instead answers a
		/// yes-or-no question about a single LTTransactionType.
		/// </summary>
		LTAccountInfo AvailableTransactions(LTAccount account);
		string BankDataFile { get; set; }
		AvailableBanksList BankDataList { get; }
		BlockPINResponse BlockPIN(LTAccount Account, BlockPINRequest Request, out string Message);
		ICallback CallbackObject { get; set; }
		CancelPostdatedSingRemittResponse CancelPostdatedSingRemitt(LTAccount Account, CancelPostdatedSingRemittRequest Request, out string Message);
		CancelStandingOrderResponse CancelStandingOrder(LTAccount Account, CancelStandingOrderRequest Request, out string Message);
		int ChangePassword(string Name, string Path, string Username, string OldPassword, string NewPassword);
		ChangePINResponse ChangePIN(LTAccount Account, ChangePINRequest Request, out string Message);
		int CheckBIC(string BIC);
		bool CheckBZUePruefziffer(string Verwendungszweck);
		int CheckContactExists(XmlDocument contact,out string contactName);
		/// <summary>
		/// There are two overloads: one takes the company as the Validation enum, the other as a
		/// string. GetCompanyFromString turns a string into the enum form, and GetCCCName accepts
		/// either form.
		/// </summary>
		int CheckCreditCard(Rendazo.LetsTrade.Validation.CreditCardCompany Company, string CreditCardNumber, out string Errormessage);
		int CheckCreditCard(string Company, string CreditCardNumber, out string Errormessage);
		int CheckIBAN(string IBAN);
		int CheckIbanBic(string BIC, string IBAN);
		int CheckKontoNr(string BLZ, string KontoNr);
		void ChipcardReaderSetup();
		bool ChipkarteVorhanden();
		bool ChipkarteZuBLZ(string sBLZ);
		void CloseDT();
		XmlDocument CreateBlob(XmlNode Bookings);
		/// <summary>
		/// _grenztag is a nullable DateTime, so null is a valid argument. The two overloads differ
		/// only in the list element type, BookingHash or string, and both take the same
		/// Abgleichmethode.
		/// </summary>
		BookingHashBlob CreateBlobFromBookings(List<BookingHash> _hashList, DateTime? _grenztag, Abgleichmethode _methode);
		BookingHashBlob CreateBlobFromBookings(List<string> _stringList, DateTime? _grenztag, Abgleichmethode _methode);
		LTContact CreateLTChipContact(string sBLZ, string Kontonummer, string MediaId, out string sMessage);
		CustMsgResponse CustMsg(LTAccount Account, CustMsgRequest Request, out string Message);
		bool DeleteContact(string sContactName);		
		bool DeleteDT(string DTName, string DTKennwort);
		/// <summary>
		/// DeleteKonto, DeletePin, ExistKonto, GenerateKonto, GetPin and PinAvailable all identify
		/// an entry by the same five values: name, account number, BLZ, currency and the int nArt.
		/// </summary>
		int DeleteKonto(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt);
		bool DeletePin(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt);
		XmlDocument DoAbgleich(XmlNode AbgleichNode);
		void EnableTresor(bool TresorEnabled);
		EuroSTPPaymtResponse EuroSTPPaymt(LTAccount Account, EuroSTPPaymtRequest Request, out string Message);
		EUStandRemittResponse EUStandRemitt(LTAccount Account, EUStandRemittRequest Request, out string Message);
		bool ExistKonto(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt);
		bool ExportContact(RequestAccountData account, out XmlDocument contactDocument);
		void FreeDT();
		void FreeDT_Ex();
		int GenerateKonto(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt);
		/// <summary>
		/// Adds sPin and doOverride to the five identifying values. The shorter overload above
		/// passes no PIN.
		/// </summary>
		int GenerateKonto(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt, string sPin, bool doOverride);
		int GenerateNewDatentresor(string Username, string sPfad, string sPasswort);
		void GenerateNewService(int nServiceID, string sServicename);
		/// <summary>
		/// C# requires every out parameter to be assigned before the method returns. Callers
		/// therefore receive assigned sURL, sHBCIVersion and sSecurityFunction values even when the
		/// result is false.
		/// </summary>
		bool GetAccountDataForInfocenter(string BLZ, string Kontonummer, LTAccessType Zugangsart, string Unterkontomerkmal, string KontaktID, string Kontoname, out string sURL, out string sHBCIVersion, out string sSecurityFunction);
		string GetActiveTanMethode(LTContact aContact);
		TANMediumList GetAvailableTANMedia(LTContact _Contact);
		string GetAvailableTanMethods(LTContact aContact);
		XmlDocument GetBlobinformation(string blob);
		string GetCCCName(Rendazo.LetsTrade.Validation.CreditCardCompany company);
		string GetCCCName(string company);
		List<ChipContactInfo> GetChipContactList(string BLZ);
		LetsTrade.Validation.CreditCardCompany GetCompanyFromString(string CompanyName);
		string GetDefaultDTPreferences(string Hintergrundfarbe);
		string GetDTError(int ares);
		XmlDocument GetHashInformation(string hash);
		Dictionary<string, string> GetKomponentenversionen();
		void GetNameandPwdFromService(int nServiceID, out string sName,out string sPwd);
		string GetPin(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt);
		Dictionary<string, string> GetTextschluessel(string sGV);
		int GetTransactionParameter(LTAccount Account, LTTransactionType Type, string Parameter, out string sOutParameter);
		string GetVRKennung(string BLZ, string Kontonummer);
		bool ImportContact(XmlDocument contact);
		void InitDT();
		InternationalRemittResponse InternationalRemitt(LTAccount Account, InternationalRemittRequest Request, out string Message);
		InternationalRemittNonNotifyResponse InternationalRemittNonNotify(LTAccount Account, InternationalRemittNonNotifyRequest Request, out string Message);
		bool IsInitializedDT();
		bool IsOpen();
		string LastError { get; set; }
		byte[] LoadBankenListe();
		string LogLevel { get; set; } 
		string LogPath { get; set; } 
		/// <summary>
		/// The three overloads narrow the inputs step by step: account type with BLZ, then country
		/// and language added, or BLZ alone.
		/// </summary>
		bool LTAccountSetup1(LTAccountType KontoTyp, string BLZ);
		bool LTAccountSetup1(LTAccountType KontoTyp, string BLZ, string Land, string Sprache);
		bool LTAccountSetup1(string BLZ);
		/// <summary>
		/// The typed overload returns the LTContact and reports through Message and an error-report
		/// reply. The overload below takes XML text in and hands XML text back through sXMLOut.
		/// </summary>
		LTContact LTAccountSetup2(LTAccessType _Type, bool SaveNewContact, out string Message, out LTErrorReport_Reply ErrorReportReply);
		bool LTAccountSetup2(string sXMLIn, out string sXMLOut);
		ModifyPostdatedSingRemittResponse ModifyPostdatedSingRemitt(LTAccount Account, ModifyPostdatedSingRemittRequest Request, out string Message);
		ModifyStandingOrderResponse ModifyStandingOrder(LTAccount Account, ModifyStandingOrderRequest Request, out string Message);
		MultDirDebResponse MultDirDeb(LTAccount Account, MultDirDebRequest Request, out string Message);
		MultRemittResponse MultRemitt(LTAccount Account, MultRemittRequest Request, out string Message);
		/// <summary>
		/// Each hook is a plain property of delegate type. Assigning one with = replaces whatever
		/// handler was stored before.
		/// </summary>
		EventHandler<GetNewPinProvidedEventArgs> OnGetNewPin { get; set; }
		EventHandler<SecurityParameterEventArgs> OnGetSecurityParameter { get; set; }
		EventHandler<InsertChipcardArgs> OnInsertChipcard { get; set; }
		/// <summary>
		/// OnLoadTechDB and OnSaveTechDB use delegate types nested in LTTechDB instead of
		/// EventHandler&lt;T&gt;. Handlers must match those nested signatures.
		/// </summary>
		Rendazo.LetsTrade.LetsTradeDB.LTTechDB.OnLoadTechDBHandler OnLoadTechDB { get; set; }
		EventHandler<GetPinEventArgs> OnQueryPin { get; set; }
		EventHandler<GetTanEventArgs> OnQueryTan { get; set; }
		Rendazo.LetsTrade.LetsTradeDB.LTTechDB.OnSaveTechDBHandler OnSaveTechDB { get; set; }
		EventHandler<GetTanListEnableData> OnTanListEnable { get; set; }
		int OpenDT(string Name, string Path, string Username, string Password);
		OutstandingPostdatedSingRemittResponse OutstandingPostdatedSingRemitt(LTAccount Account, OutstandingPostdatedSingRemittRequest Request, out string Message);
		bool PinAvailable(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt);
		PortfListResponse PortfList(LTAccount Account, PortfListRequest Request, out string Message);
		LoadPrepaidCellPhoneResponse PrepaidLoad(LTAccount Account, Rendazo.LetsTrade.Types.Requests.LoadPrepaidCellPhoneRequest Request, out string Message);
		Rendazo.LetsTrade.Types.Parameter.LoadPrepaidCellPhoneParameter PrepaidLoadTransactionParameters(LTAccount Account);
		bool ReadGeldkarte(out string sXMLOut);

        /// <summary>
        /// Reclassification
        /// </summary>
        ReclassificationResponse Reclassification(LTAccount Account, ReclassificationRequest Request, out string Message);

		void ResetSessionPIN();
		string SendExtendedErrorReport(string ID, TPerson Person);
		SepaSingRemittResponse SepaSingRemitt(LTAccount Account, SepaSingRemittRequest Request, out string Message);
		ServerProperties ServerProperties { get; set; }
		void SetActiveTanMethode(LTContact aContact, string sTanMethode);
		void SetDTPreferences(string value);
		void SetLogging(bool On);
		void SetOption_RequestPayPalAPIDetails(bool value);
		/// <summary>
		/// nint is a native-sized integer, so the window handle fits on both 32-bit and 64-bit
		/// processes.
		/// </summary>
		int SetParent(nint parentHandle, bool stayOnTop);
		bool SetTanMediaAndSecurityFunction(LTContact contact, string TANMediaDescription, string SecurityFunction);
		SetupStandingOrderResponse SetupStandingOrder(LTAccount Account, SetupStandingOrderRequest Request, out string Message);
		void ShowAdministrator();
		bool ShowBACDialogsTopMost { get; set; }
		void ShowNewContactWizard(string BLZ);
		SingDirDebResponse SingDirDeb(LTAccount Account, SingDirDebRequest Request, out string Message);
		SingRemittResponse SingRemitt(LTAccount Account, SingRemittRequest Request, out string Message);
		SubmitPostdatedSingRemittResponse SubmitPostdatedSingRemitt(LTAccount Account, SubmitPostdatedSingRemittRequest Request, out string Message);
		bool Synchronize(LegacyAccountKey SearchAccount, bool IsDepot);
		TANListResponse TANList(LTAccount Account, TANListRequest Request, out string Message);
		TANListBlockResponse TANListBlock(LTAccount Account, TANListBlockRequest Request, out string Message);
		TANListDisplayResponse TANListDisplay(LTAccount Account, TANListDisplayRequest Request, out string Message);
		TANListEnableResponse TANListEnable(LTAccount Account, TANListEnableRequest Request, out string Message);
		string TechDBFile { get; set; }
		bool TransactionAvailable(LTAccount Account, LTTransactionType TransType);
		bool UseSessionPIN { get; set; }
		bool VRContactScraperAvailable(string BLZ);
		CheckIbanBicResponse CheckSepaBankAccountConnection(string IBAN, string BIC);
		/// <summary>
		/// sCheckSumMethod is optional. C# compiles its default value into each call site that
		/// omits the argument.
		/// </summary>
		RetrieveIbanAndBicResponse RetrieveIbanAndBic(string sBankCode, string sAccountNumber, string sCheckSumMethod = "\0\0");
		#endregion
	}
	#endregion
}
