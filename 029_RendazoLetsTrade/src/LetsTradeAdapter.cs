/*
 * Implements part of LetsTradeAdapter: a query for account movements over a period, an extended
 * error report, and a two-step account setup. The query and the error report each hand their work
 * to a new LTBusinessTransactions. The query then builds an XmlDocument from its response only so
 * it can pass that XML to UEWM4s3d9.Info. LTAccountSetup1 fills the AccountSetupData field from
 * the web service and the setup factories, and LTAccountSetup2 reads that field, so
 * LTAccountSetup1 must run first on the same instance. LTAccountSetup2 either reuses a contact
 * found in LTContactStore or creates a new one, and on most failure paths it files g73I6YZu7 with
 * LTReportStore.
 */
#region Namespaces

using System;
using System.Xml;
using System.Xml.XPath;
using System.Security.Cryptography;

using System.Security.Cryptography.X509Certificates;

using Rendazo.LetsTrade.Types.LTErrorReportWebService;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.BaseTypes;

// For LTLogging
using Rendazo.LetsTrade.Logging;
using Rendazo.LetsTrade.Datentresor;
using Rendazo.LetsTrade.ServerAdapter;
using Rendazo.LetsTrade.Types;
using Rendazo.LetsTrade.VELSAFENAdapter;
using Rendazo.LetsTrade.BonusCardAdapter;
using Rendazo.LetsTrade.EPaymentAdapter;
using Rendazo.LetsTrade.ExternalAPIAdapter;

using ServerAdapterProperties = Rendazo.LetsTrade.Types.PropertyTypes.ServerProperties;
#endregion


namespace Rendazo.LetsTrade
{
	public partial class LetsTradeAdapter : ILetsTradeAdapter
	{
		#region public AccountMovementsSpecifiedPeriodResponse AccountMovementsSpecifiedPeriod_DKKKU(LTAccount Account, AccountMovementsSpecifiedPeriodRequest Request, out string Message)
		/// <summary>
		/// Returns whatever response LTBusinessTransactions produced, even when that call reports
		/// failure, so the result can be null or carry partial data. The caller tells the two apart
		/// through Message.
		/// </summary>
		public AccountMovementsSpecifiedPeriodResponse AccountMovementsSpecifiedPeriod_DKKKU(LTAccount Account,
			AccountMovementsSpecifiedPeriodRequest Request, out string Message)
		{
			// Logging is wrapped so that a null Account or Request, whose ToString would throw,
			// cannot stop the query; the empty catch swallows that exception.
			try
			{
				UEWM4s3d9.Info(a.i("TABlAHQAcwBUAHIAYQBkAGUAQQBkAHAAYQB0AGUAcgAuAEEAYwBjAG8AdQBuAHQATQBvAHYAZQBtAGUAbgB0AHMAUwBwAGUAYwBpAGYAaQBlAGQAUABlAHIAaQBvAGQAXwBEAEsASwBLAFUA"));
				UEWM4s3d9.Info(Account.ToString());
				UEWM4s3d9.Info(Request.ToString());
			}
			catch
			{
			}

			AccountMovementsSpecifiedPeriodResponse theResponse;
			LTBusinessTransactions _LTBusinessTransactions = new LTBusinessTransactions();

			Message = String.Empty;

			if (!_LTBusinessTransactions.AccountMovementSpecifiedPeriodDKKKU(Account, Request, out theResponse, out Message))
			{
				// Example: the business call fails with out text X while the response's Message is
				// a non-empty Y, so Message becomes Y. If Y is empty or the response is null,
				// Message stays X.
				if (theResponse != null && !String.IsNullOrEmpty(theResponse.Message))
				{
					Message = theResponse.Message;
				}
			}

			if (theResponse != null)
			{
				// The XML conversion exists only for logging; any exception in it is logged and
				// swallowed, so the caller still receives theResponse.
				try
				{
					XmlDocument doc = new XmlDocument();
					// Add the root node
					XmlNode root = doc.CreateElement(
						a.i("QQBjAGMAbwB1AG4AdABNAG8AdgBlAG0AZQBuAHQAcwBTAHAAZQBjAGkAZgBpAGUAZABQAGUAcgBpAG8AZABfAEQASwBLAEsAVQA="));
					doc.AppendChild(root);

					// The converter appends the response's content under root; the
					// RequestBusinessTransaction passed in is a new, empty instance.
					Rendazo.LetsTrade.BusinessTransactions.AccountMovementsSpecifiedPeriod.ConvertAccountMovementsSpecifiedPeriodResponse(
						new RequestBusinessTransaction(), theResponse, root);

					// Response anzeigen
					UEWM4s3d9.Info(
						a.i("WABNAEwATwB1AHQAOgAgAA==") +
						 root.OuterXml);
				}
				catch (System.Exception ex)
				{
					UEWM4s3d9.Info(a.i("TABlAHQAcwBUAHIAYQBkAGUAQQBkAGEAcAB0AGUAcgAuAEEAYwBjAG8AdQBuAHQATQBvAHYAZQBtAGUAbgB0AHMAUwBwAGUAYwBpAGYAaQBlAGQAUABlAHIAaQBvAGQAXwBEAEsASwBLAFUAOgAgAA==") + ex);
				}
			}

			return theResponse;
		}
		#endregion

		/// <summary>
		/// Creates a new LTBusinessTransactions on each call and returns its string unchanged.
		/// </summary>
		public string SendExtendedErrorReport(string ID, TPerson Person)
		{
			LTBusinessTransactions l = new LTBusinessTransactions();

			return l.SendExtendedErrorReport(ID, Person);
		}

		#region public bool LTAccountSetup1(string BLZ) 	
		/// <summary>
		/// Convenience overload that uses LTAccountType.Default, a fixed Land value from a.i and an
		/// empty Sprache.
		/// </summary>
		public bool LTAccountSetup1(string BLZ) 	
		{
			return LTAccountSetup1(LTAccountType.Default, BLZ, a.i("RABFAA=="), String.Empty);
		}
		#endregion

		#region public bool LTAccountSetup1(LTAccountType KontoTyp, string BLZ)
		/// <summary>
		/// Same defaults as the overload above, but keeps the caller's account type.
		/// </summary>
		public bool LTAccountSetup1(LTAccountType KontoTyp, string BLZ)
		{
			return LTAccountSetup1(KontoTyp, BLZ, a.i("RABFAA=="), String.Empty);
		}
		#endregion

		#region public bool LTAccountSetup1(LTAccountType KontoTyp, string BLZ, string Land, string Sprache)
		/// <summary>
		/// Returns true only if the web service call succeeded and the InfoPadding passes kept it
		/// true; the result is left in AccountSetupData for LTAccountSetup2. Each call replaces
		/// both w and AccountSetupData, so data from an earlier setup is discarded.
		/// </summary>
		public bool LTAccountSetup1(LTAccountType KontoTyp, string BLZ, string Land, string Sprache)
		{
			UEWM4s3d9.Info(a.i("KwAgAEwAVABBAGMAYwBvAHUAbgB0AFMAZQB0AHUAcAAxAA=="));
			UEWM4s3d9.Info(a.i("SQBuAHAAdQB0ADoA"));
			UEWM4s3d9.Info(	a.i("QQBjAGMAbwB1AG4AdABUAHkAcABlADoAIAA=") + KontoTyp.ToString());
			UEWM4s3d9.Info(	a.i("QgBhAG4AawBDAG8AZABlADoAIAA=") + BLZ);
			UEWM4s3d9.Info(	a.i("TABhAG4AZAA6ACAA") + Land);
			UEWM4s3d9.Info(	a.i("") + Sprache);

			w = new LTWebServiceAdapter();

			AccountSetupData = new LTAccountSetupData(BLZ, Land, Sprache, KontoTyp);
			
			#region Get bank information from server

			Rendazo.LetsTrade.ServerAdapter.LTWebservice.AccountAccessType[] _AccountSetup1Data = null;
			bool _AccountSetup1DataAvailable = false;

			// ErrorMessage is written straight into the AccountSetupData field through the out
			// parameter. The availability flag is later passed to InfoPadding whether or not the
			// call succeeded.
			bool isOk = w.LTAccountSetup1(AccountSetupData.AccountType, AccountSetupData.BankCode, AccountSetupData.Country, AccountSetupData.Language,
				v, out _AccountSetup1Data, out AccountSetupData.ErrorMessage, out _AccountSetup1DataAvailable);

			if (isOk)
			{
				// Conversion runs only on success. On failure AccountSetupData keeps what its
				// constructor set, and InfoPadding below still runs with isOk false.
				w.ConvertWebService(ref AccountSetupData, _AccountSetup1Data);
			}

			// The factory picks the padding strategy from ContactType, which ConvertWebService may
			// have changed just above.
			_LTAccountSetup accountSetup = LTAccountSetupFactory.CreateLTAccountSetupFactory(AccountSetupData.ContactType);
			
			isOk = accountSetup.InfoPadding(isOk, _AccountSetup1DataAvailable, ref AccountSetupData);

			// For LTContactType.VELSAFEN a second padding pass runs with the bobase strategy and a
			// forced availability flag of true. It runs only if the first pass succeeded.
			if (isOk && AccountSetupData.ContactType == LTContactType.VELSAFEN)
			{
				accountSetup = LTAccountSetupFactory.CreateLTAccountSetupFactory(LTContactType.bobase);
				isOk = accountSetup.InfoPadding(isOk, true, ref AccountSetupData);
			}
			#endregion

			#region Check whether all scrapers are still active - correct false active scrapers
			// Only the first BCS entry that Find returns is corrected. Its ContactScraperAvailable
			// is replaced by VRContactScraperAvailable for the bank code, whatever the server
			// reported.
			if (AccountSetupData != null && AccountSetupData.AccountSetup1AccessTypes != null && AccountSetupData.AccountSetup1AccessTypes.Count > 0)
			{
				LTAccountAccessType _LTAccountAccessType = AccountSetupData.AccountSetup1AccessTypes.Find(
					_LTAccountAccessType2 => _LTAccountAccessType2.AccessType == AccessType.BCS);
				if (_LTAccountAccessType != null)
				{
					_LTAccountAccessType.ContactScraperAvailable = VRContactScraperAvailable(AccountSetupData.BankCode);
				}
			}
			#endregion
			
			#region Hack for Scrape Demo Bank
			// Clearing the list does not change isOk, so the method can return true with zero
			// access types.
			if (BLZ == a.i("MgAwADEAMwAwADYAMAAwAA==") && AccountSetupData.AccountSetup1AccessTypes != null)
			{
				// Clear all
				AccountSetupData.AccountSetup1AccessTypes.Clear();
			}
			#endregion
			
			#region Clear old testaccounts
			// These two clears apply only when ClientVersionSupported(2013) is false; the block
			// after them checks 2014 on its own.
			if(!Featurehandler.ClientVersionSupported(2013)) 
			{
				if (BLZ == a.i("NwAwADAAMQAzADAAMAAwAA=="/*70013000*/) && AccountSetupData.AccountSetup1AccessTypes != null)
				{
					// Clear all
					AccountSetupData.AccountSetup1AccessTypes.Clear();
				}
			
				//alte Testbanken abräumen
				if (BLZ == (a.i("NQAwADAANgAwADQAMAAwAA=="/*50060400*/)) && AccountSetupData.AccountSetup1AccessTypes != null)
				{
					// Clear all
					AccountSetupData.AccountSetup1AccessTypes.Clear();
				}
			}
			//alte Testbanken abräumen
			if (!Featurehandler.ClientVersionSupported(2014) && (BLZ == a.i("NQAwADIAMQAwADIAMQAyAA=="/*50210212*/)) && AccountSetupData.AccountSetup1AccessTypes != null)
			{
				// Clear all
				AccountSetupData.AccountSetup1AccessTypes.Clear();
			}
			#endregion
			
			// The count is logged only on success with a non-null list, so a cleared list logs a
			// count of 0.
			if (isOk && AccountSetupData != null && AccountSetupData.AccountSetup1AccessTypes != null)
			{
				UEWM4s3d9.Info(
					a.i("QQBjAGMAbwB1AG4AdABTAGUAdAB1AHAARABhAHQAYQAuAEEAYwBjAG8AdQBuAHQAUwBlAHQAdQBwADEAQQBjAGMAZQBzAHMAVAB5AHAAZQBzAC4AQwBvAHUAbgB0ADoAIAA=") +
					AccountSetupData.AccountSetup1AccessTypes.Count.ToString());
			}

			UEWM4s3d9.Info(a.i("LQAgAEwAVABBAGMAYwBvAHUAbgB0AFMAZQB0AHUAcAAxACAAKAA=") + isOk.ToString() + a.i("KQA="));
			return isOk;
		}
		#endregion

		#region public LTContact LTAccountSetup2(LTAccessType _Type, bool SaveNewContact, out string Message, out LTErrorReport_Reply ErrorReportReply)
		/// <summary>
		/// Depends on AccountSetupData from LTAccountSetup1 and returns the contact, or null with
		/// the reason in Message. g73I6YZu7 is recreated on every call and stamped with v, the
		/// current time and a transaction name before any step can fail. LTLogger.IsReporting is
		/// set to true and is not reset here.
		/// </summary>
		public LTContact LTAccountSetup2(LTAccessType _Type, bool SaveNewContact, out string Message, out LTErrorReport_Reply ErrorReportReply)
		{
			Message = "";
			
			g73I6YZu7 = new LTErrorReport_Extended();
			ErrorReportReply = null;

			LTLogger.IsReporting = true;

			g73I6YZu7.ServerProps = v;

			g73I6YZu7.TimeInformation = DateTime.Now;

			g73I6YZu7.Transaction = a.i("QQBDAEMATwBVAE4AVABTAEUAVABVAFAAMgA=");
			UEWM4s3d9.Info(a.i("QQBjAGMAbwB1AG4AdAAgAFMAZQB0AHUAcAAgADIAOgA="));
			if (AccountSetupData != null)
			{
				UEWM4s3d9.Info(a.i("QQBjAGMAbwB1AG4AdABTAGUAdAB1AHAARABhAHQAYQAuAEIAYQBuAGsAQwBvAGQAZQA6ACAA") + AccountSetupData.BankCode);
				UEWM4s3d9.Info(a.i("QQBjAGMAbwB1AG4AdABTAGUAdAB1AHAARABhAHQAYQAuAEIAYQBuAGsAbgBhAG0AZQA6ACAA") + AccountSetupData.Bankname);
				UEWM4s3d9.Info(a.i("QQBjAGMAbwB1AG4AdABTAGUAdAB1AHAARABhAHQAYQAuAEEAYwBjAG8AdQBuAHQAUwBlAHQAdQBwADEARABhAHQAYQBBAHYAYQBpAGwAYQBiAGwAZQA6ACAA") + AccountSetupData.AccountSetup1DataAvailable.ToString());
			}
			else
			{
				UEWM4s3d9.Info(a.i("RQByAHIAbwByADoAIABOAG8AIABBAGMAYwBvAHUAbgB0AFMAZQB0AHUAcABEAGEAdABhACAAYQB2AGEAaQBsAGEAYgBsAGUALgA="));
			}

			// If AccountSetup2 fails, its ErrorMessage becomes Message and the report is filed
			// with log files attached before the method returns null.
			bool _LTAccountSetup2Return = AccountSetupData.AccountSetup2(_Type);

			if (!_LTAccountSetup2Return)
			{
				UEWM4s3d9.Info(a.i("") + AccountSetupData.ErrorMessage);
				g73I6YZu7.ErrorMessage = AccountSetupData.ErrorMessage;

				g73I6YZu7.AddLogFiles();
				LTReportStore.AddReport(a.i("QQBDAEMATwBVAE4AVABTAEUAVABVAFAAMgA="),
											g73I6YZu7);

				Message = AccountSetupData.ErrorMessage;
				ErrorReportReply = g73I6YZu7 == null ? null : g73I6YZu7.Reply;
				return null;
			}

#region logging
			// This check call only records the transaction; its exceptions are logged and setup
			// continues.
			try
			{
				BusinessTransaction.MakeCheckBusinessTransaction(v,
										  AccountSetupData.BankCode,
										  AccountSetupData.AccountType.ToString(),
										  String.Empty, a.i("QQBjAGMAbwB1AG4AdABTAGUAdAB1AHAAMgA="));
			}
			catch (System.Exception ex)
			{
				UEWM4s3d9.Info(a.i("TABUAEEAYwBjAG8AdQBuAHQAUwBlAHQAdQBwADIAIAAoAE0AYQBrAGUAQwBoAGUAYwBrAEIAdQBzAGkAbgBlAHMAcwBUAHIAYQBuAHMAYQBjAHQAaQBvAG4AKQAgAA==") + ex);
			}
#endregion
			
			#region Create New Contact
			// The factory builds the concrete new-contact type from ContactType and AccessType,
			// and the type checks below set the fields specific to each type.
			var lTNewContact = LTNewContactFactory.CreateLTNewContact(AccountSetupData.NewContact.ContactType,
				AccountSetupData.NewContact.AccessType);

			string setupMessage = string.Empty;

			// A non-empty USEBLZ overrides the bank code. Example: USEBLZ is empty and BankCode is
			// set, so BLZ becomes BankCode.
			lTNewContact.BLZ = !String.IsNullOrEmpty(AccountSetupData.NewContact.USEBLZ) ? AccountSetupData.NewContact.USEBLZ : AccountSetupData.BankCode;
			lTNewContact.HBCIVersion = AccountSetupData.NewContact.HBCIVersion;
			
			lTNewContact.NCUserID = AccountSetupData.NewContact.UserID;
			lTNewContact.NCCustomerID = AccountSetupData.NewContact.CustomerID;

			// The country code is read as text from aBACContact, which must be non-null on this
			// path.
			if (lTNewContact is LTDDBACNewContact)
			{
				UEWM4s3d9.Info(a.i("TABUAEQARABCAEEAQwBOAGUAdwBDAG8AbgB0AGEAYwB0AA=="));
				
				((LTDDBACNewContact)lTNewContact).CountryCode = AccountSetupData.NewContact.aBACContact.CountryCode.ToString();
				((LTDDBACNewContact)lTNewContact).Contact = AccountSetupData.NewContact.aBACContact;

				((LTDDBACNewContact)lTNewContact).Contact.CommunicationsAddress = AccountSetupData.NewContact.IP;
				((LTDDBACNewContact)lTNewContact).Contact.SecurityMediaID = AccountSetupData.NewContact.SecurityMediaID;
				((LTDDBACNewContact)lTNewContact).Contact.SecurityMediaDetailID = AccountSetupData.NewContact.SecurityMediaDetailID;
			}
			// PopulateNewContact fills BankContactInformation for the BLZ. Each parameter then
			// takes the access type's value under its Name, or under its Alias when the Name value
			// is empty; a parameter for which both are empty keeps its populated value.
			if (lTNewContact is LTBonusCardNewContact)
			{
				((LTBonusCardNewContact)lTNewContact).Kontonummer = AccountSetupData.NewContact.Kontonummer;
				((LTNewContact) (LTBonusCardNewContact) lTNewContact).PopulateNewContact(lTNewContact.BLZ);

				// Find returns the first entry with this access type; if there is none, the
				// populated defaults stay as they are.
				LTAccountAccessType _LTAccountAccessType = AccountSetupData.AccountSetup1AccessTypes.Find(
					_LTAccountAccessType2 => _LTAccountAccessType2.AccessType == AccessType.BonusCardAccess);

				if (_LTAccountAccessType != null)
				{
					foreach(LTBankContactParam _LTBankContactParam in lTNewContact.BankContactInformation[0].Parameter)
					{
						if(!String.IsNullOrEmpty(_LTAccountAccessType[_LTBankContactParam.Name]))
						{
							_LTBankContactParam.Value = _LTAccountAccessType[_LTBankContactParam.Name];
						}
						else if(!String.IsNullOrEmpty(_LTAccountAccessType[_LTBankContactParam.Alias]))
						{
							_LTBankContactParam.Value = _LTAccountAccessType[_LTBankContactParam.Alias];
						}
					}

					// When setup supplied no user ID, the first parameter's value is used as
					// NCUserID. This needs BankContactInformation and its Parameter list to each
					// hold at least one element.
					if (String.IsNullOrEmpty(lTNewContact.NCUserID))
					{
						lTNewContact.NCUserID = lTNewContact.BankContactInformation[0].Parameter[0].Value;
					}
				}
			}
			// Follows the same fill pattern as the bonus card branch, matched on
			// AccessType.EPayment.
			if (lTNewContact is LTEPaymentNewContact)
			{
				((LTEPaymentNewContact)lTNewContact).Kontonummer = AccountSetupData.NewContact.Kontonummer;
				((LTNewContact)(LTEPaymentNewContact)lTNewContact).PopulateNewContact(lTNewContact.BLZ);

				LTAccountAccessType _LTAccountAccessType = AccountSetupData.AccountSetup1AccessTypes.Find(
					_LTAccountAccessType2 => _LTAccountAccessType2.AccessType == AccessType.EPayment);

				if (_LTAccountAccessType != null)
				{
					foreach (LTBankContactParam _LTBankContactParam in lTNewContact.BankContactInformation[0].Parameter)
					{
						if (!String.IsNullOrEmpty(_LTAccountAccessType[_LTBankContactParam.Name]))
						{
							_LTBankContactParam.Value = _LTAccountAccessType[_LTBankContactParam.Name];
						}
						else if (!String.IsNullOrEmpty(_LTAccountAccessType[_LTBankContactParam.Alias]))
						{
							_LTBankContactParam.Value = _LTAccountAccessType[_LTBankContactParam.Alias];
						}
					}

					if (String.IsNullOrEmpty(lTNewContact.NCUserID))
					{
						lTNewContact.NCUserID = lTNewContact.BankContactInformation[0].Parameter[0].Value;
					}
				}
			}
			// Follows the same fill pattern again, matched on AccessType.ExternalAPIAccess.
			if (lTNewContact is LTExternalAPINewContact)
			{
				UEWM4s3d9.Info(a.i("TABUAEUAeAB0AGUAcgBuAGEAbABBAFAASQBOAGUAdwBDAG8AbgB0AGEAYwB0AA=="));
				((LTExternalAPINewContact)lTNewContact).Kontonummer = AccountSetupData.NewContact.Kontonummer;
				((LTNewContact) (LTExternalAPINewContact) lTNewContact).PopulateNewContact(lTNewContact.BLZ);

				LTAccountAccessType _LTAccountAccessType = AccountSetupData.AccountSetup1AccessTypes.Find(
					_LTAccountAccessType2 => _LTAccountAccessType2.AccessType == AccessType.ExternalAPIAccess);

				if (_LTAccountAccessType != null)
				{
					foreach (LTBankContactParam _LTBankContactParam in lTNewContact.BankContactInformation[0].Parameter)
					{
						if (!String.IsNullOrEmpty(_LTAccountAccessType[_LTBankContactParam.Name]))
						{
							_LTBankContactParam.Value = _LTAccountAccessType[_LTBankContactParam.Name];
						}
						else if (!String.IsNullOrEmpty(_LTAccountAccessType[_LTBankContactParam.Alias]))
						{
							_LTBankContactParam.Value = _LTAccountAccessType[_LTBankContactParam.Alias];
						}
					}

					if (String.IsNullOrEmpty(lTNewContact.NCUserID))
					{
						lTNewContact.NCUserID = lTNewContact.BankContactInformation[0].Parameter[0].Value;
					}
				}
			}
			#endregion New contact
			
			LTContact lTContact = null;
			#region über Contact Profil arbeiten
			LTContactStore lTContactStore = LTContactStore.Instance;
			// The lookup first uses USEBLZ and then falls back to BankCode. Example: USEBLZ
			// differs from BankCode and the contact is stored under BankCode, so the second lookup
			// finds it.
			lTContact = lTContactStore.GetContact(AccountSetupData.NewContact.UserID,
										  AccountSetupData.NewContact.USEBLZ,
										  AccountSetupData.NewContact.Kontonummer,
										  AccountSetupData.NewContact.AccessType);

			#region Try CustomerProfile with original bankcode
			if (lTContact == null)
			{
				lTContact = lTContactStore.GetContact(AccountSetupData.NewContact.UserID,
										  AccountSetupData.BankCode,
										  AccountSetupData.NewContact.Kontonummer,
										  AccountSetupData.NewContact.AccessType);
			}
			#endregion

			#endregion über Contact Profil arbeiten

			#region Bestehenden CP aktualisieren

			// On the existing-contact path only an LTDDBACContact is synchronised again; other
			// contact types are returned as found, and setupMessage stays empty.
			if (lTContact != null)
			{
				UEWM4s3d9.Info(a.i("QQB2AGEAaQBsAGEAYgBsAGUAQwBvAG4AdABhAGMAdAAgAGYAbwB1AG4AZAA="));

				#region update Daten für LTDDBACContact (überschreibt Daten die in „Contact“ gespeichert sind)
				LTContact lTContact1 = lTContact;

				if (lTContact1 is LTDDBACContact)
				{
					try
					{
						#region Setzen Daten in das CP (Contact.xml)
						VELSAFEN.Net.BACContact bacContact = ((LTDDBACContact)lTContact1).TransactionContact.Contact;

						// The CustomerID from setup overwrites the stored one before
						// authentication.
						bacContact.CustomerID = AccountSetupData.NewContact.CustomerID;
						#endregion Setzen Daten in das CP (Contact.xml)

						// This static TransactionAccount is set before AuthenticateUI so it is in
						// place during authentication; the empty strings fill the remaining key
						// parts.
						VELSAFENAdapter.VELSAFENAdapter.BACDialogProvider.TransactionAccount = new LegacyAccountKey(
							AccountSetupData.NewContact.USEBLZ, AccountSetupData.NewContact.Kontonummer,
							AccountSetupData.NewContact.AccessType, "", "", "", "", "");

						// A null security result returns null with a fixed message and files no
						// report, so ErrorReportReply stays null from its initial assignment.
						VELSAFEN.Net.IBACSecurity security = bacContact.AuthenticateUI();

						if (security != null)
						{
							VELSAFEN.Net.BACSyncResult syncResult = bacContact.Synchronize(security);
							
							// The security object is disposed right after Synchronize, before the
							// result is checked.
							security.Dispose();
							
							if (!syncResult.Success)
							{
								// Message joins the error and warning texts, while the report
								// keeps only the error text.
								Message = syncResult.ErrorText + syncResult.WarningText;

								g73I6YZu7.ErrorMessage = syncResult.ErrorText;
								g73I6YZu7.AddLogFiles();
								LTReportStore.AddReport(a.i("QQBDAEMATwBVAE4AVABTAEUAVABVAFAAMgA="),
															g73I6YZu7);
								ErrorReportReply = g73I6YZu7 == null ? null : g73I6YZu7.Reply;
								return null;
							}
						}
						else
						{
							Message = a.i("QQB1AHQAaABlAG4AdABpAGYAaQB6AGkAZQByAHUAbgBnACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAC4A");
							return null;
						}
					}
					catch(Exception ex)
					{
						// An exception from the update is reported in the same way as a failed
						// synchronisation.
						Message = ex.Message;

						g73I6YZu7.ErrorMessage = Message;
						g73I6YZu7.AddLogFiles();
						LTReportStore.AddReport(a.i("QQBDAEMATwBVAE4AVABTAEUAVABVAFAAMgA="),
													g73I6YZu7);
						ErrorReportReply = g73I6YZu7 == null ? null : g73I6YZu7.Reply;
						return null;
					}
				}

				#endregion update Daten für LTDDBACContact (überschreibt Daten die in „Contact“ gespeichert sind)

			#endregion Bestehenden CP aktualisieren
			}

			#region Neues CP erstellen

			else
			{
				try
				{
					UEWM4s3d9.Info(a.i("QQB2AGEAaQBsAGEAYgBsAGUAQwBvAG4AdABhAGMAdAAgAG4AbwB0ACAAZgBvAHUAbgBkAC4AIABDAHIAZQBhAHQAZQAgAG4AZQB3AC4A"));

					// An exception during creation becomes setupMessage with a null contact, which
					// the failure block below then reports.
					lTContact = lTNewContact.AccountSetup2(AccountSetupData.NewContact.AccessType,
										  AccountSetupData.NewContact.Kontonummer,
										  AccountSetupData.NewContact.Produktbezeichnung,
										  out setupMessage);
				}
				catch (Exception exception)
				{
					lTContact = null;
					setupMessage = exception.Message;
				}
			}

			// Overwrites ErrorMessage even when setupMessage is empty. For example, after an
			// existing contact was found, any earlier message is cleared.
			AccountSetupData.ErrorMessage = setupMessage;

			#endregion Neues CP erstellen
			

			if (lTContact != null)
			{
				// LoadContacts runs after each save. When SaveNewContact is false, the contact is
				// returned without being saved.
				if (SaveNewContact)
				{
					lTContactStore.SaveContact(lTContact);
					lTContactStore.LoadContacts();
				}
			}
			else
			{
				// A fixed fallback message is used only when creation gave no text of its own; the
				// report still receives the possibly empty setupMessage.
				if (String.IsNullOrEmpty(setupMessage))
				{
					Message = a.i("RgBlAGgAbABlAHIAIABiAGUAaQAgAEEAYwBjAG8AdQBuAHQAUwBlAHQAdQBwADIA");
				}
				else
				{
					Message = setupMessage;
				}

				g73I6YZu7.ErrorMessage = setupMessage;
				g73I6YZu7.AddLogFiles();
				LTReportStore.AddReport(a.i("QQBDAEMATwBVAE4AVABTAEUAVABVAFAAMgA="),
											g73I6YZu7);

				_LTAccountSetup2Return = false;
			}

			// On success no report was filed here, and Reply is whatever g73I6YZu7 holds at this
			// point.
			ErrorReportReply = g73I6YZu7 == null ? null : g73I6YZu7.Reply;
			return lTContact;
		}
		#endregion
	}
}
