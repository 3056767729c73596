using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Rendazo.LetsTrade.BusinessTransactions;
using Rendazo.LetsTrade.Datentresor;
using Rendazo.LetsTrade.ExternalAPIAdapter;
using Rendazo.LetsTrade.LetsTradeDB;
using Rendazo.LetsTrade.Types;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.Callback;
using Rendazo.LetsTrade.Types.Events;
using Rendazo.LetsTrade.Types.LTErrorReportWebService;
using Rendazo.LetsTrade.Types.Parameter;
using Rendazo.LetsTrade.Types.PropertyTypes;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.LetsTrade.VELSAFENAdapter;

namespace Rendazo.LetsTrade
{
	/// <summary>
	/// The engine's state (logger, server properties, account setup, feature flags), the host's
	/// callbacks and the calls that are not business transactions.
	/// </summary>
	public partial class LetsTradeAdapter
	{
		private LTLogger UEWM4s3d9 = new LTLogger(LTLogger.ConfiguredLoggers.LetsTrade);
		private LTErrorReport_Extended g73I6YZu7;
		private ServerProperties v = new ServerProperties();
		private LTWebServiceAdapter w;
		public LTAccountSetupData AccountSetupData;
		private readonly LTFeaturehandler featurehandler = LTFeaturehandler.LTFeaturhandlerFactory();
		private readonly LTContactManager contactManager = new LTContactManager();
		private EventHandler<GetPinEventArgs> onQueryPin;

		public static LetsTradeAdapter LetsTradeAdapterFactory()
		{
			return new LetsTradeAdapter();
		}

		public LTFeaturehandler Featurehandler { get { return featurehandler; } }
		public LTContactManager ContactManager { get { return contactManager; } }
		public ServerProperties ServerProperties { get { return v; } set { v = value; } }
		public bool AccountSetup1Available { get { return AccountSetupData != null && AccountSetupData.AccountSetup1AccessTypes != null && AccountSetupData.AccountSetup1AccessTypes.Count > 0; } }
		public string LastError { get; set; }
		public string LogLevel { get; set; }
		public string LogPath { get; set; }
		public bool ShowBACDialogsTopMost { get; set; }
		public bool UseSessionPIN { get; set; }
		public ICallback CallbackObject { get; set; }
		public string BankDataFile { get; set; }

		public AvailableBanksList BankDataList
		{
			get
			{
				AvailableBanksList list = new AvailableBanksList();
				if (!String.IsNullOrEmpty(BankDataFile))
					list.LoadBankList(BankDataFile);
				return list;
			}
		}

		public string TechDBFile
		{
			get { return LTTechDB.Instance.Filename; }
			set { LTTechDB.Instance.Filename = value; LTContactStore.Initialize(); }
		}

		public LTTechDB.OnLoadTechDBHandler OnLoadTechDB
		{
			get { return null; }
			set { LTTechDB.Instance.OnLoad += value; }
		}

		public LTTechDB.OnSaveTechDBHandler OnSaveTechDB
		{
			get { return null; }
			set { LTTechDB.Instance.OnSave += value; }
		}

		/// <summary>
		/// The host's PIN question, asked by the adapters that need a PIN.
		/// </summary>
		public EventHandler<GetPinEventArgs> OnQueryPin
		{
			get { return onQueryPin; }
			set
			{
				if (onQueryPin != null)
				{
					ExternalAPIAdapterDialogProvider.OnGetPin -= onQueryPin;
					VELSAFENAdapter.VELSAFENAdapter.BACDialogProvider.OnGetPin -= onQueryPin;
				}
				onQueryPin = value;
				if (value != null)
				{
					ExternalAPIAdapterDialogProvider.OnGetPin += value;
					VELSAFENAdapter.VELSAFENAdapter.BACDialogProvider.OnGetPin += value;
				}
			}
		}

		public EventHandler<GetTanEventArgs> OnQueryTan { get; set; }
		public EventHandler<GetNewPinProvidedEventArgs> OnGetNewPin { get; set; }
		public EventHandler<SecurityParameterEventArgs> OnGetSecurityParameter { get; set; }
		public EventHandler<InsertChipcardArgs> OnInsertChipcard { get; set; }
		public EventHandler<GetTanListEnableData> OnTanListEnable { get; set; }

		#region Accounts and contacts
		public LTAccountInfo AvailableTransactions(LTAccount account)
		{
			LTAccountInfo info = new LTAccountInfo();
			info.AccountName = account.Kontonummer;
			foreach (LTTransactionType type in Enum.GetValues(typeof(LTTransactionType)))
				if (TransactionAvailable(account, type))
					info.Transactions.Add(new LTTransactionInfo { Name = type.ToString(), TransactionDefinition = new LTTransactionDefinition(type), AccountSupported = true });
			return info;
		}

		public bool TransactionAvailable(LTAccount Account, LTTransactionType TransType)
		{
			return Account != null && Account.IsTransactionAvailable(new LTTransactionDefinition(TransType));
		}

		public int GetTransactionParameter(LTAccount Account, LTTransactionType Type, string Parameter, out string sOutParameter)
		{
			System.Collections.Hashtable parameters = Account.GetTransactionParameters(new LTTransactionDefinition(Type));
			sOutParameter = parameters != null && parameters.ContainsKey(Parameter) ? Convert.ToString(parameters[Parameter]) : null;
			return sOutParameter == null ? -1 : 0;
		}

		public int CheckContactExists(XmlDocument contact, out string contactName)
		{
			LTContact imported = LoadContact(contact);
			LTContact existing = imported == null ? null : LTContactStore.Instance.GetContact(imported.ContactID);
			contactName = existing == null ? "" : existing.ContactID;
			return existing == null ? 0 : 1;
		}

		public bool ImportContact(XmlDocument contact)
		{
			LTContact imported = LoadContact(contact);
			if (imported == null)
				return false;
			LTContactStore.Instance.AddContact(imported);
			return true;
		}

		public bool ExportContact(RequestAccountData account, out XmlDocument contactDocument)
		{
			contactDocument = null;
			LTContact contact = LTContactStore.Instance.Contacts.Find(c => c.Accounts.Exists(a => a.Kontonummer == account.KontoNummer && a.BankCode == account.BLZ));
			if (contact == null)
				return false;
			contactDocument = new XmlDocument();
			contactDocument.AppendChild(contactDocument.ImportNode(contact.GetXML(), true));
			return true;
		}

		public bool DeleteContact(string sContactName)
		{
			LTContact contact = LTContactStore.Instance.GetContact(sContactName);
			if (contact == null)
				return false;
			LTContactStore.Instance.DeleteContact(contact);
			return true;
		}

		private static LTContact LoadContact(XmlDocument contact)
		{
			if (contact == null || contact.DocumentElement == null)
				return null;
			LTContact loaded = LTExternalAPIContact.LoadXML(contact.DocumentElement, false);
			if (loaded != null)
				loaded.OnLoad();
			return loaded;
		}

		public bool Synchronize(LegacyAccountKey SearchAccount, bool IsDepot)
		{
			LTContact contact;
			LTAccount account;
			LTContactStore.Instance.GetContactAndAccount(SearchAccount, true, IsDepot, default(LTTransactionType), out contact, out account);
			LTDDBACContact ddbac = contact as LTDDBACContact;
			if (ddbac == null)
				return false;
			VELSAFEN.Net.BACContact bacContact = ddbac.TransactionContact.Contact;
			VELSAFEN.Net.IBACSecurity security = ddbac.TransactionContact.Security ?? bacContact.AuthenticateUI();
			if (security == null)
				return false;
			ddbac.TransactionContact.Security = security;
			return bacContact.Synchronize(security).Success;
		}

		/// <summary>
		/// The bank's address, HBCI version and TAN method of the account's FinTS contact; true (an error, as the
		/// proxy reads it) when no FinTS contact holds the account.
		/// </summary>
		public bool GetAccountDataForInfocenter(string BLZ, string Kontonummer, LTAccessType Zugangsart, string Unterkontomerkmal, string KontaktID, string Kontoname, out string sURL, out string sHBCIVersion, out string sSecurityFunction)
		{
			sURL = sHBCIVersion = sSecurityFunction = "";
			LTContact contact = LTContactStore.Instance.Contacts.Find(c => (String.IsNullOrEmpty(KontaktID) || c.ContactID == KontaktID) && c.Accounts.Exists(a => a.Kontonummer == Kontonummer && a.BankCode == BLZ));
			LTDDBACContact ddbac = contact as LTDDBACContact;
			if (ddbac == null)
				return true;
			sURL = ddbac.TransactionContact.Contact.CommunicationsAddress ?? "";
			sHBCIVersion = ddbac.TransactionContact.Contact.HBCIVersion.ToString();
			sSecurityFunction = ddbac.TransactionContact.Contact.SecurityMediaDetailID ?? "";
			return false;
		}

		public string GetVRKennung(string BLZ, string Kontonummer)
		{
			LTContact contact = LTContactStore.Instance.Contacts.Find(c => c.BankCode == BLZ && c.Accounts.Exists(a => a.Kontonummer == Kontonummer));
			LTDDBACContact ddbac = contact as LTDDBACContact;
			return ddbac == null ? "" : ddbac.Benutzerkennung;
		}

		public bool VRContactScraperAvailable(string BLZ)
		{
			return false;
		}

		/// <summary>
		/// Step 2 as text, for the bank of step 1: the new contact's data (LTAccountSetupData.NewContactData as XML)
		/// go in; out comes the contact created, as the store keeps it, or else the message why none was.
		/// </summary>
		public bool LTAccountSetup2(string sXMLIn, out string sXMLOut)
		{
			using (StringReader reader = new StringReader(sXMLIn))
				AccountSetupData.NewContact = (LTAccountSetupData.NewContactData)new XmlSerializer(typeof(LTAccountSetupData.NewContactData)).Deserialize(reader);
			string message;
			LTErrorReport_Reply reply;
			LTContact contact = LTAccountSetup2(AccountSetupData.NewContact.AccessType, true, out message, out reply);
			sXMLOut = contact == null ? message : contact.GetXML().OuterXml;
			return contact != null;
		}
		#endregion

		#region Booking reconciliation
		public BookingHashBlob CreateBlobFromBookings(List<BookingHash> _hashList, DateTime? _grenztag, Abgleichmethode _methode)
		{
			BookingHashBlob blob = new BookingHashBlob();
			blob.Hashes.AddRange(_hashList.Select(h => h.Hash));
			blob.Grenztag = _grenztag ?? DateTime.MinValue;
			blob.Methode = _methode;
			return blob;
		}

		public BookingHashBlob CreateBlobFromBookings(List<string> _stringList, DateTime? _grenztag, Abgleichmethode _methode)
		{
			return CreateBlobFromBookings(_stringList.Select(s => new BookingHash(s)).ToList(), _grenztag, _methode);
		}

		public XmlDocument CreateBlob(XmlNode Bookings)
		{
			List<string> hashes = new List<string>();
			foreach (XmlNode node in Bookings.ChildNodes)
				hashes.Add(node.InnerText);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<Blob/>");
			doc.DocumentElement.InnerText = BookingHashSerializer.Serialize(CreateBlobFromBookings(hashes, null, Abgleichmethode.OhneAdjustment));
			return doc;
		}

		public XmlDocument GetBlobinformation(string blob)
		{
			BookingHashBlob b = BookingHashSerializer.Deserialize(blob);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<Blobinformation/>");
			doc.DocumentElement.SetAttribute("Grenztag", b.Grenztag.ToString("yyyy-MM-dd"));
			doc.DocumentElement.SetAttribute("Methode", b.Methode.ToString());
			doc.DocumentElement.SetAttribute("Anzahl", b.Hashes.Count.ToString());
			return doc;
		}

		/// <summary>
		/// The booking hashes a blob (Base64) holds, from its cut-off day on.
		/// </summary>
		public XmlDocument GetHashInformation(string hash)
		{
			BookingHashBlob b = BookingHashSerializer.Deserialize(hash);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<Hashinformation/>");
			doc.DocumentElement.SetAttribute("Grenztag", b.Grenztag.ToString("yyyy-MM-dd"));
			foreach (string h in b.Hashes)
				doc.DocumentElement.AppendChild(doc.CreateElement("Hash")).InnerText = h;
			return doc;
		}

		/// <summary>
		/// Reconciles the bookings of a download (Hash, with the booking day in Datum) with the blob of the last one
		/// (Blob, Base64): each hash comes back marked new (sa_Insert) or delivered (sa_Ignore), with the blob for the next download.
		/// </summary>
		public XmlDocument DoAbgleich(XmlNode AbgleichNode)
		{
			XmlNode blobNode = AbgleichNode.SelectSingleNode("Blob");
			BookingHashBlob blob = blobNode == null ? null : BookingHashSerializer.Deserialize(blobNode.InnerText);
			AccountMovementsSpecifiedPeriodResponse bookings = new AccountMovementsSpecifiedPeriodResponse();
			foreach (XmlElement hash in AbgleichNode.SelectNodes("Hash"))
				bookings.BookedTransactions.StatementLines.Add(new SwiftStatementLine { MatchingHash = new BookingHash(hash.InnerText),
					EntryDate = hash.HasAttribute("Datum") ? DateTime.Parse(hash.GetAttribute("Datum"), System.Globalization.CultureInfo.InvariantCulture) : DateTime.Today });
			Buchungsabgleich abgleich = new Buchungsabgleich();
			abgleich.Comparision(ref bookings, blob);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<Abgleich/>");
			foreach (SwiftStatementLine line in bookings.BookedTransactions.StatementLines)
			{
				XmlElement hash = doc.CreateElement("Hash");
				hash.InnerText = line.MatchingHash.GetHash();
				hash.SetAttribute("Action", line.Action.ToString());
				doc.DocumentElement.AppendChild(hash);
			}
			BookingHashBlob next = abgleich.CreateNewBlob(bookings, null, abgleich.CreateNewFromDate(bookings, null));
			doc.DocumentElement.AppendChild(doc.CreateElement("Blob")).InnerText = BookingHashSerializer.Serialize(next);
			return doc;
		}
		#endregion

		#region Vault
		private static DTTresorEntryKey Key(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt)
		{
			DTTresorEntryKey key = new DTTresorEntryKey();
			key.Bezeichnung = sKontoname;
			key.AccountNumber = sKtoNr;
			key.BankCode = sBLZ;
			key.Merkmal = sWaehrung;
			key.AccessType = (Zugriffart)nArt;
			return key;
		}

		private static DTTresorInfo Tresor(string Name, string Path, string Username, string Password)
		{
			DTTresorInfo info = new DTTresorInfo();
			info.Name = Name;
			info.Path = Path;
			info.Username = Username;
			info.Password = Password;
			return info;
		}

		public int Admin() { return (int)DatenTresor.TresorManager.Admin(); }
		public int ChangePassword(string Name, string Path, string Username, string OldPassword, string NewPassword) { return (int)DatenTresor.TresorManager.ChangeTresorPassword(Tresor(Name, Path, Username, OldPassword), NewPassword); }
		public int OpenDT(string Name, string Path, string Username, string Password) { return (int)DatenTresor.TresorManager.OpenTresor(Tresor(Name, Path, Username, Password)); }
		public int GenerateNewDatentresor(string Username, string sPfad, string sPasswort) { return (int)DatenTresor.TresorManager.CreateTresor(Tresor(Username, sPfad, Username, sPasswort)); }
		public bool DeleteDT(string DTName, string DTKennwort) { return DatenTresor.TresorManager.DeleteTresor(Tresor(DTName, "", "", DTKennwort)) == DTResult.OK; }
		public void CloseDT() { DatenTresor.TresorManager.Close(); }
		public bool IsOpen() { bool open; DatenTresor.TresorManager.IsOpen(out open); return open; }
		public void InitDT() { bool open; DatenTresor.TresorManager.IsOpen(out open); }
		public bool IsInitializedDT() { return DatenTresor.TresorAvailable; }
		public void FreeDT() { DatenTresor.TresorManager.Close(); }
		public void FreeDT_Ex() { DatenTresor.TresorManager.Close(); }
		public void EnableTresor(bool TresorEnabled) { if (!TresorEnabled) DatenTresor.TresorManager.Close(); }
		public int DeleteKonto(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt) { return (int)DatenTresor.TresorManager.DeleteEntry(Key(sKontoname, sKtoNr, sBLZ, sWaehrung, nArt), false); }
		public bool DeletePin(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt) { return DatenTresor.TresorManager.ChangePin(Key(sKontoname, sKtoNr, sBLZ, sWaehrung, nArt), "") == DTResult.OK; }
		public bool ExistKonto(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt) { bool exists; DatenTresor.TresorManager.ExistsEntry(Key(sKontoname, sKtoNr, sBLZ, sWaehrung, nArt), out exists); return exists; }
		public bool PinAvailable(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt) { return DatenTresor.TresorManager.PinAvailable(Key(sKontoname, sKtoNr, sBLZ, sWaehrung, nArt)) == DTResult.OK; }
		public int GenerateKonto(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt) { return GenerateKonto(sKontoname, sKtoNr, sBLZ, sWaehrung, nArt, null, false); }

		public int GenerateKonto(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt, string sPin, bool doOverride)
		{
			DTTresorEntry entry = new DTTresorEntry();
			entry.TresorKey = Key(sKontoname, sKtoNr, sBLZ, sWaehrung, nArt);
			return (int)(sPin == null ? DatenTresor.TresorManager.InsertEntry(entry, doOverride) : DatenTresor.TresorManager.InsertEntry(entry, sPin, doOverride));
		}

		public string GetPin(string sKontoname, string sKtoNr, string sBLZ, string sWaehrung, int nArt)
		{
			DTPinTanResult result;
			return DatenTresor.TresorManager.GetPin(Key(sKontoname, sKtoNr, sBLZ, sWaehrung, nArt), out result) == DTResult.OK ? result.Pin : "";
		}

		public void GenerateNewService(int nServiceID, string sServicename)
		{
			DTTresorService service = new DTTresorService();
			service.ID = nServiceID;
			service.Name = sServicename;
			DatenTresor.TresorManager.CreateService(service);
		}

		public void GetNameandPwdFromService(int nServiceID, out string sName, out string sPwd)
		{
			DTTresorService service;
			DatenTresor.TresorManager.GetService(nServiceID, out service);
			sName = service == null ? "" : service.Username;
			sPwd = service == null ? "" : service.Password;
		}

		public string GetDefaultDTPreferences(string Hintergrundfarbe) { return "<Preferences><Background>" + Hintergrundfarbe + "</Background></Preferences>"; }
		public void SetDTPreferences(string value) { DatenTresor.TresorManager.SetPreferences(value); }
		public int SetParent(nint parentHandle, bool stayOnTop) { return (int)DatenTresor.TresorManager.SetParent(parentHandle, stayOnTop); }
		public string GetDTError(int ares) { return new Rendazo.LetsTrade.Datentresor.Delphi.DDTError(ares).ErrorString; }
		public void ResetSessionPIN() { contactManager.ResetContactsSecurity(); }
		#endregion

		#region Checks
		public int CheckIBAN(string IBAN)
		{
			string iban = (IBAN ?? "").Replace(" ", "").ToUpperInvariant();
			if (iban.Length < 15 || iban.Length > 34 || !iban.All(Char.IsLetterOrDigit))
				return 1;
			return VELSAFEN.Net.BlzInfo.CheckIBAN(iban) ? 0 : 2;
		}

		public int CheckBIC(string BIC)
		{
			return System.Text.RegularExpressions.Regex.IsMatch(BIC ?? "", "^[A-Z]{6}[A-Z0-9]{2}([A-Z0-9]{3})?$") ? 0 : 1;
		}

		public int CheckIbanBic(string BIC, string IBAN)
		{
			int result = CheckIBAN(IBAN);
			return result != 0 ? result : CheckBIC(BIC) == 0 && BIC.Substring(4, 2) == IBAN.Substring(0, 2) ? 0 : 3;
		}

		public CheckIbanBicResponse CheckSepaBankAccountConnection(string IBAN, string BIC)
		{
			CheckIbanBicResponse response = new CheckIbanBicResponse();
			response.TransResult = CheckIbanBic(BIC, IBAN) == 0 ? "" : "RC_ERROR";
			return response;
		}

		public int CheckKontoNr(string BLZ, string KontoNr)
		{
			return !String.IsNullOrEmpty(KontoNr) && KontoNr.Length <= 10 && KontoNr.All(Char.IsDigit) && new VELSAFEN.Net.BlzInfo().FindByBLZ(BLZ) != null ? 0 : 1;
		}

		public RetrieveIbanAndBicResponse RetrieveIbanAndBic(string sBankCode, string sAccountNumber, string sCheckSumMethod = "\0\0")
		{
			RetrieveIbanAndBicResponse response = new RetrieveIbanAndBicResponse();
			VELSAFEN.Net.BlzInfo blzInfo = new VELSAFEN.Net.BlzInfo();
			response.IBAN = blzInfo.GenerateIBAN("280", sBankCode, sAccountNumber, null, null);
			response.BIC = blzInfo.GetValue(blzInfo.FindByBLZ(sBankCode), "//BANK/BIC");
			return response;
		}

		public bool CheckBZUePruefziffer(string Verwendungszweck)
		{
			string digits = new string((Verwendungszweck ?? "").Where(Char.IsDigit).ToArray());
			if (digits.Length != 13)
				return false;
			int[] weights = { 7, 3, 1 };
			int sum = 0;
			for (int i = 1; i < 13; i++)
				sum += (digits[i] - '0') * weights[(i - 1) % 3];
			return sum % 10 == digits[0] - '0';
		}

		public int CheckCreditCard(Rendazo.LetsTrade.Validation.CreditCardCompany Company, string CreditCardNumber, out string Errormessage)
		{
			string number = new string((CreditCardNumber ?? "").Where(Char.IsDigit).ToArray());
			int sum = 0;
			for (int i = 0; i < number.Length; i++)
			{
				int d = number[number.Length - 1 - i] - '0';
				sum += i % 2 == 1 ? (d * 2 > 9 ? d * 2 - 9 : d * 2) : d;
			}
			bool ok = number.Length >= 12 && sum % 10 == 0;
			Errormessage = ok ? "" : "Die Kreditkartennummer ist ungültig.";
			return ok ? 0 : 1;
		}

		public int CheckCreditCard(string Company, string CreditCardNumber, out string Errormessage)
		{
			return CheckCreditCard(GetCompanyFromString(Company), CreditCardNumber, out Errormessage);
		}

		public Rendazo.LetsTrade.Validation.CreditCardCompany GetCompanyFromString(string CompanyName)
		{
			Rendazo.LetsTrade.Validation.CreditCardCompany company;
			return Enum.TryParse(CompanyName, true, out company) ? company : default(Rendazo.LetsTrade.Validation.CreditCardCompany);
		}

		public string GetCCCName(Rendazo.LetsTrade.Validation.CreditCardCompany company) { return company.ToString(); }
		public string GetCCCName(string company) { return GetCompanyFromString(company).ToString(); }
		#endregion

		#region TAN media, chip card, UI
		public string GetActiveTanMethode(LTContact aContact)
		{
			LTDDBACContact ddbac = aContact as LTDDBACContact;
			return ddbac == null ? "" : ddbac.TransactionContact.Contact.SecurityMediaDetailID ?? "";
		}

		public void SetActiveTanMethode(LTContact aContact, string sTanMethode)
		{
			LTDDBACContact ddbac = aContact as LTDDBACContact;
			if (ddbac == null)
				return;
			ddbac.TransactionContact.Contact.SecurityMediaDetailID = sTanMethode;
			LTContactStore.Instance.SaveContact(ddbac);
		}

		public string GetAvailableTanMethods(LTContact aContact) { return GetActiveTanMethode(aContact); }

		/// <summary>
		/// The TAN medium the contact holds (its security media), with the TAN method it belongs to.
		/// </summary>
		public TANMediumList GetAvailableTANMedia(LTContact _Contact)
		{
			TANMediumList media = new TANMediumList();
			LTDDBACContact ddbac = _Contact as LTDDBACContact;
			if (ddbac != null && !String.IsNullOrEmpty(ddbac.TransactionContact.Contact.SecurityMediaID))
				media.TANMedia.Add(new TANMedium { Description = ddbac.TransactionContact.Contact.SecurityMediaID,
					SecurityFunction = ddbac.TransactionContact.Contact.SecurityMediaDetailID, Active = true });
			return media;
		}

		public bool SetTanMediaAndSecurityFunction(LTContact contact, string TANMediaDescription, string SecurityFunction)
		{
			LTDDBACContact ddbac = contact as LTDDBACContact;
			if (ddbac == null)
				return false;
			ddbac.TransactionContact.Contact.SecurityMediaID = TANMediaDescription;
			ddbac.TransactionContact.Contact.SecurityMediaDetailID = SecurityFunction;
			LTContactStore.Instance.SaveContact(ddbac);
			return true;
		}

		private static readonly Dictionary<string, string> TextKeyNames = new Dictionary<string, string> { { "04", "Lastschrift (Abbuchungsverfahren)" },
			{ "05", "Lastschrift" }, { "51", "Überweisung" }, { "53", "Lohn, Gehalt, Rente" }, { "54", "Vermögenswirksame Leistung" }, { "56", "Überweisung öffentlicher Kassen" } };

		/// <summary>
		/// The text keys of the DTAUS records an order file of the business transaction takes: credits for a
		/// transfer (UEB), debits for a direct debit (LAS), either for another.
		/// </summary>
		public Dictionary<string, string> GetTextschluessel(string sGV)
		{
			LetsTradeDTAUS.DTAManager manager = new LetsTradeDTAUS.DTAManager();
			DTAUS.DTA dta = manager.CreateDTA();
			dta.Type = sGV == "UEB" ? DTAUS.DTAType.Gutschrift : sGV == "LAS" ? DTAUS.DTAType.Lastschrift : DTAUS.DTAType.Undefiniert;
			DTAUS.DTARecord record = dta.AddRecord();
			record.VLFuerJahr = DateTime.Today.Year.ToString();
			Dictionary<string, string> keys = new Dictionary<string, string>();
			foreach (DTAUS.DTARecordType type in Enum.GetValues(typeof(DTAUS.DTARecordType)))
			{
				record.Type = type;
				string key = record.GetTypeAsTextKeyString();
				if (key.Length >= 2 && TextKeyNames.ContainsKey(key.Substring(0, 2)) && manager.CanRecordBeAddedToDTA(dta, record))
					keys[key.Substring(0, 2)] = TextKeyNames[key.Substring(0, 2)];
			}
			return keys;
		}

		public Dictionary<string, string> GetKomponentenversionen()
		{
			return AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name.StartsWith("Rendazo") || a.GetName().Name.StartsWith("VELSAFEN"))
				.ToDictionary(a => a.GetName().Name, a => a.GetName().Version.ToString());
		}

		public byte[] LoadBankenListe() { return String.IsNullOrEmpty(BankDataFile) ? new byte[0] : File.ReadAllBytes(BankDataFile); }
		public void SetLogging(bool On) { LogLevel = On ? "Info" : "Off"; }
		public void SetOption_RequestPayPalAPIDetails(bool value) { LTOptions.RequestPayPalAPIDetails = value; }
		public LoadPrepaidCellPhoneParameter PrepaidLoadTransactionParameters(LTAccount Account)
		{
			LTLoadPrepaidCellPhone transaction = LTBusinessTransactions.Find<LTLoadPrepaidCellPhone>(Account);
			return transaction == null ? null : transaction.GetParameter(Account);
		}

		public bool ReadGeldkarte(out string sXMLOut) { return Rendazo.LetsTrade.DispatcherTargets.LTGeldkarteRequests.DoGeldkarte(out sXMLOut); }
		public void ChipcardReaderSetup() { }
		public bool ChipkarteVorhanden() { return Rendazo.ChipcardReaders.ChipcardReader.CardPresent; }
		public bool ChipkarteZuBLZ(string sBLZ) { return GetChipContactList(sBLZ).Count > 0; }
		public List<ChipContactInfo> GetChipContactList(string BLZ)
		{
			System.Xml.Linq.XElement card = Rendazo.ChipcardReaders.ChipcardReader.Card;
			if (card == null)
				return new List<ChipContactInfo>();
			return card.Elements("Contact").Select(c => new ChipContactInfo { BankCode = (string)c.Attribute("BankCode"), CID = (string)card.Attribute("Number"),
				CountryCode = (string)c.Attribute("CountryCode") ?? "280", CustomerID = (string)c.Attribute("CustomerID"), SecurityMediaID = (string)c.Attribute("SecurityMediaID"),
				UserID = (string)c.Attribute("UserID") }).Where(c => String.IsNullOrEmpty(BLZ) || c.BankCode == BLZ).ToList();
		}

		public LTContact CreateLTChipContact(string sBLZ, string Kontonummer, string MediaId, out string sMessage)
		{
			LTDDBACNewContact newContact = new LTDDBACNewContact();
			newContact.BLZ = sBLZ;
			newContact.Contact.SecurityMediaID = MediaId;
			newContact.PopulateNewContact(sBLZ);
			return newContact.AccountSetup2(LTAccessType.Verfahren, Kontonummer, "", out sMessage);
		}

		public void ShowAdministrator() { Admin(); }
		public void ShowNewContactWizard(string BLZ) { LTAccountSetup1(BLZ); }
		#endregion
	}

	/// <summary>
	/// The contacts as the host sees them: their accounts' list entries and their security reset.
	/// </summary>
	public class LTContactManager
	{
		public List<LTContact> Contacts { get { return LTContactStore.Instance.Contacts; } }

		public List<LTAccountsListInfo> GetContactsInfo(string blz)
		{
			return Contacts.Where(c => String.IsNullOrEmpty(blz) || c.BankCode == blz).SelectMany(c => c.Accounts).Select(a => a.GetAccountsListInfo()).ToList();
		}

		public List<LTAccountsListInfo> GetContactsInfo(string blz, string contactId)
		{
			return String.IsNullOrEmpty(contactId) ? GetContactsInfo(blz) : GetContactsInfo(blz).Where(i => i.KontaktID == contactId).ToList();
		}

		public void ResetContactsSecurity()
		{
			foreach (LTContact contact in Contacts)
				contact.ResetSecurity();
		}
	}
}
