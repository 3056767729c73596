using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Web;
using System.Xml;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;

using HtmlAgilityPack;
using VELSAFEN.Net;
using VELSAFEN.Net.Swift;
using HtmlAgilityPackExtensions;
using ScraperErrors;
using App.Failures;

using System.Globalization;

namespace VELSAFEN.Web.Scraper {
	public class BACWebScraper : HtmlWebScraper, IDialog {
		/**
		 * Väter- und Groß-Klasse für alle Web-Scraper, kennt die generellen Regeln des FinTS/HBCI-Banking, 
		 * ist jedoch nicht in der Lage, mit den betriebstechnischen Gegebenheiten der Banken umzugehen. 
		 * Hier wird implementiert, was immer gleich ist, alles, was per se variiert, sollte bei den abgeleiteten
		 * Scraper-Klassen untergebracht werden.
		 */

		/// <summary>
		/// Contact data object
		/// </summary>
		protected BACContact contact; // Lokale Kontakt-Daten, wichtig für das neue Login
		/// <summary>
		/// Security objects
		/// </summary>
		protected IBACSecurity security;

		// Abteilte Trace, Darstellung
		public static BACTraceListener TraceListener = new BACTraceListener(Resources.BAC_CRYPTOGRAPHY_TITLE_LOGFILE);

		/// <summary>
		/// The trace listener is added once per process. It is matched by name so a listener
		/// registered elsewhere under the same name is not duplicated.
		/// </summary>
		static BACWebScraper() {
			// Trivialer Versuch, zu erzwingen, daß ServicePointManager handle sicherstellt:
			if (ServicePointManager.ServerCertificateValidationCallback == null) {
				Tools.PrepareHttpRequest();
			}

			// Add the global trace listener
			bool fAdd = true;
			foreach (System.Diagnostics.TraceListener TL in CryptoTrace.Listeners) {
				if (TL.Name == TraceListener.Name) {
					fAdd = false;
					break;
				}
			}
			if (fAdd) {
				CryptoTrace.Listeners.Add(TraceListener);
			}
		}

		public BACWebScraper() {
			HtmlWeb.Timeout = BACBanking.Timeout;
			CryptoTrace.IsScraperTraceOn = BACMonitor.IsExtendedTraceOn;
	    }

		public bool IsAnonymous() {
			return this.security == null;
		}

		protected virtual void ProcessHKVVB(BACTransaction transHKVVB) {
		}

		/// <summary>
		/// Perform an explicit login at the server. This is the first step after anonymous login. Depending on the
		/// bank it may or may not be required. The detailed success of the login (ackn. code etc.) is up to derived
		/// classes.
		/// </summary>
		protected virtual void Login() {
		}

		/// <summary>
		/// Enumerate all parameters required to run this webscraper. The signature of the respective interface has been expanded
		/// </summary>
		public virtual List<ParameterInfo> Parameters {
			get {
				List<ParameterInfo> aParameters = new List<ParameterInfo>();

				// The bank ID is the type name without the namespace prefix of 21 characters,
				// "VELSAFEN.Web.Scraper.".
				string cBankID = ToString();
				if (cBankID.StartsWith("VELSAFEN.Web.Scraper.")) {
					cBankID = cBankID.Substring(21);
				}

				BlzInfo aBlzInfos = new BlzInfo();
				string cBank = aBlzInfos.FindByXPath("/BlzInfo/Bank[@ID='" + cBankID + "']");
				if (cBank.Length == 0) {
					return aParameters;
				}

				XmlDocument aXmlDoc = new XmlDocument();
				aXmlDoc.LoadXml(cBank);
				XmlElement ele = aXmlDoc.DocumentElement.FirstChild as XmlElement;
				if (ele == null) {
					return aParameters;
				}
				string cBLZ = ele.GetAttribute("BankCode");

				cBank = aBlzInfos.GetParameterInfo(cBLZ, "TAN");
				if (cBank.Length == 0) {
					return aParameters;
				}

				aXmlDoc.LoadXml(cBank);
				XmlNodeList aNodeList = aXmlDoc.DocumentElement.SelectNodes("ParameterInfo");

				// Pseudoparameter Bankenleitzahl/BIC
				ParameterInfo info = new ParameterInfo();
				info.ID = "BankCode";
				info.Name = "BankCode";
				info.Pattern = new Regex("^[0-9]{3}$");
				info.MinLength = 3;
				info.MaxLength = 3;
				info.Type = ParameterType.Numeric;
				aParameters.Add(info);

				// Pseudoparameter bank login
				info = new ParameterInfo();
				info.ID = "UserID"; 
				info.Name = "Login";
				// The login length rule uses the bank code length for both bounds, so MinLength
				// equals MaxLength.
				info.Pattern = new Regex("^[a-zA-Z0-9]{1," + cBLZ.Length.ToString() + "}$");
				info.MinLength = cBLZ.Length;
				info.MaxLength = cBLZ.Length;
				info.Type = ParameterType.Numeric;
				aParameters.Add(info);

				foreach (XmlElement ele2 in aNodeList)	{
					info = new ParameterInfo(ele2);
					aParameters.Add(info);
				}

				{
					// SecurityMedia für PIN- und PIN/TAN-Scraper kann PIN variieren
					String cTAN = "HKTAN" + cBankID;
					info = new ParameterInfo();
					info.ID = "PIN"; 
					info.Name = BACSecurityMediaDetail.GetPinRequirements(cTAN);
					info.MinLength = BACSecurityMediaDetail.GetMinPinLength(cTAN);
					info.MaxLength = BACSecurityMediaDetail.GetMaxPinLength(cTAN);
					info.IsPassword = true;
					info.ShowCrypted = true;
					if (BACSecurityMediaDetail.IsPinOnlyNumeric(cTAN)) {
						info.Type = ParameterType.Numeric;
					} else {
						info.Type = ParameterType.Alphanumeric;
					}
					aParameters.Add(info);
				}

				return aParameters;
			}
		}

		public virtual List<TransactionInfo> Transactions {
			get {
				// Default-Liste der von allen Banken unterstützten Parameter,
				// abgeleitete Klassen können Einschränkungen vornehmen, sollten aber nur eine leere Liste
				// melden, falls die gesamte Bank desaster geschaget wurde.
				List<TransactionInfo> aTransactions = new List<TransactionInfo>();

				BACSegments aBPDs = new BACSegments();
				RetrieveBPDs(ref aBPDs);

				foreach (BACSegment seg in aBPDs) {
					aTransactions.Add(new TransactionInfo(seg));
				}
				return aTransactions;
			}
		}

		/// <summary>
		/// An HIUPA resets BankData and an HIUPD resets AccountData, so later segments in the same
		/// response add to fresh lists. Segment order matters: anything before an HIUPA is cleared
		/// by it.
		/// </summary>
		private static void ProcessHIUPARespons(BACTransaction transaction, BACContact contact) {
			foreach(BACSegment seg in transaction.ResponseSegments) {
				string type = seg.Type;

				if (type.Equals("HIUPA")) {
					contact.BankData.Clear();
					contact.BankData.Add(seg);
					continue;
				} 
				if (type.Equals("HIUPD")) {
					contact.AccountData.Clear();
					contact.AccountData.UserData = seg;
					continue;
				} 
				if (type.Equals("HIPINS")) {
					BACAccount acc = new BACAccount(contact, seg);
					contact.AddCustomAccount(acc);
					continue;
				} 
				contact.BankData.Add(seg);
			}
		}

		public virtual BACMessage Connect(BACContact contact, IBACSecurity security) {
			this.contact = contact;
			this.security = security;
			
			BACMessage message = new BACMessage();
			
			BACTransaction transHKIDN = null, transHKVVB = null;
			try {
				// Anonymer Login: HKIDN (Indentifikation) + HKVVB (Verarbeitungsvorbereitung), 
				// das der Bank erlaubt, dem Kunden eine Kennung (HIKIM unter HIRMS) zu schicken:

				transHKIDN = message.AddTransaction(BACWebScraper.AssembleHKIDN(this.contact));
				transHKVVB = message.AddTransaction(BACWebScraper.AssembleVersionSegment(this.contact));

			  if (!IsAnonymous()) {
					// Perform the intended login
					Login();
				}

				// HKIDN is acknowledged as successful without any check of the login; a failed
				// login has to raise a PairedDataException, which replaces this acknowledgement in
				// the catch block.
				transHKIDN.Acknowledgement = BACWebScraper.Acknowledgement("HIRMG", "0010", "Login verarbeitet.");

				ProcessHKVVB(transHKVVB);
				// A derived ProcessHKVVB may set its own acknowledgement; only when it leaves it
				// null is the default "ignored" pair used.
				if (transHKVVB.Acknowledgement == null) {
					// Default Acknowledgement: Transaction ignored
					string[,] response = new string[,] { 
					{"0020", "Vom Kunden gesendeter Auftrag HKVVB wurde bei der Bankauswertung ignoriert."},
					{"0010", "Die Nachricht wurde von der Bank angenommen."}};
					transHKVVB.Acknowledgement = BACWebScraper.Acknowledgement("HIRMG", response);
				}

				message.Acknowledgement = BACWebScraper.Acknowledgement("HIRMS", "0010", "Dialog beendet.");
				
				// Segment numbers are assigned after all transactions and acknowledgements exist,
				// so the following evaluation sees final numbers.
				message.RenumberSegments();

				// HIUPD und HIUPA auswerten:
				foreach (BACTransaction trans in message.Transactions) {
					// Result of HKVVB ResponseSegments 'HIUPD*', 'HIUPA' and maybe more: all specific data of the customer 
					if (trans.OrderSegment.Type == "HKVVB") {
						ProcessHIUPARespons(trans, this.contact);
					}

					if (trans.Acknowledgement != null) {
						BACStatusSegment stat = new BACStatusSegment(trans.Acknowledgement);
						// A 3920 status in any acknowledgement records the allowed two-step
						// procedures for the contact.
						if (stat.SeekStatusCode(3920)) {
							this.contact.AccountData.TwoStepTransactionStatusSegment = stat;
						}
					}
				}
			} catch (PairedDataException hbciException) {
				// Fehler im HBCI-Estell-Auftrag
				if (transHKIDN != null) {
					transHKIDN.Acknowledgement = BACWebScraper.Acknowledgement("HIRMS", hbciException.Pairs());
				}
				message.Acknowledgement = BACWebScraper.Acknowledgement("HIRMG", "9931", "Dialog aufgrund eines Fehler abgebrochen.");
			} catch (TracedException scraperException) {
				// Scraper encountered problem
				string cMessage = String.Format("Unhandled scraper error: {0}", scraperException.Message);
				BACException error = new BACException(cMessage, scraperException);
				throw error;
			} catch (Exception unhandled) {
				// Internal error in framework, use
				Trace.WriteLine(String.Format("Unhandled {0}: {1}", unhandled.GetType().Name, unhandled.Message));
				Trace.Flush();
				throw;
			}
			CryptoTrace.Flush();
			return message;
		}

		#region In order to provide safe and secure communication with the banks, every new scraper has to implement

		protected virtual void ExecuteHKUEB(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction) {
			throw new NotImplementedException();
		}

		protected virtual void ExecuteHKSAL(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction, bool fAllAccounts) {
			string resource = String.Format("{0}-{1}", this.GetType().Namespace, transaction.OrderSegment.Type);
			ResourceManager resourceManager = new ResourceManager(resource, Assembly.GetExecutingAssembly()); 
			ResourceSet resources = resourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, false);

			HtmlNodeCollection css = currentDoc.DocumentNode.SelectNodes(
				resources.GetString("HKSAL.z002.path")
			);
			
			foreach(HtmlNode css1 in css) {
				BACSegment response = new BACSegment(
					"HI" + transaction.OrderSegment.Type.Substring(2),
					transaction.OrderSegment.Version
				);
				
				BACSyntax syntax = new BACSyntax();
				BACSyntaxSegment syntaxSegment = syntax.FindSegment(response.Type, response.Version);

				int i = 0;
				string charFmt = null;
				foreach (BACSyntaxElement syntaxElement in syntaxSegment.SyntaxElements) {
					if (syntaxElement.Format == BACFormatType.CHARFVAR) {
						i = syntaxElement.MinLength;
						charFmt = syntaxElement.Name;
					} else {
						string path = syntaxElement.Name;
						if (!String.IsNullOrEmpty(charFmt)) {
							path = charFmt + "." + path;
						}

						CryptoTrace.WriteLine(path);

						if (i > 0) {
							if (--i == 0) {
								charFmt = null;
							}
						}
					}
				}
				
				transaction.ResponseSegments.Add(response);
			}
		}

		private static BACSyntaxElement FindSyntaxElement(string [] path, BACSyntaxSegment syntaxSegment) {
			return syntaxSegment.SyntaxElements.FindElementByName(path[0]);
		}

		protected virtual void ExecuteHKKAZ(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction, bool fAllAccounts, DateTime startDate, DateTime endDate) {
			throw new NotImplementedException();
		}

		protected virtual void ExecuteHKWPD(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction) {
			throw new NotImplementedException();
		}

		protected virtual void ExecuteHKTUE(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction) { 
			throw new NotImplementedException();
		}

		protected virtual void ExecuteHKDAB(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction) {
			throw new NotImplementedException();
		}

		protected virtual void ExecuteHKDAE(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction) { 
			throw new NotImplementedException();
		}
		
		protected virtual void ExecuteHKDAN(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction) { 
			throw new NotImplementedException();
		}
		
		protected virtual void ExecuteHKDAL(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction) {
			throw new NotImplementedException();
		}
		
		protected virtual void ExecuteHKKDM(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction) { 
			throw new NotImplementedException();
		}
		
		protected virtual void ExecuteHKAUB(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction) { 
			throw new NotImplementedException();
		}

		protected virtual void ExecuteHKCCS(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction) {
			throw new NotImplementedException();
		}

		/// <summary>
		/// Checks that the specified search parameters for a batch order are within the 
		/// allowed ranges
		/// </summary>
		/// <param name="order">order segment to verify</param>
		/// <param name="bpdSegment">BPD segment for the order</param>
		public void CheckOrderWithBPDSegment(BACSegment order, BACSegment bpdSegment) {
			bpdSegment.Verify(); // Sanity check
			switch (order.Type) {
				/* From-To range */
				case "HKPAB": {
						// A missing Datum_bis counts as today. A missing Startdatum stays null,
						// and lifted comparisons with null are false, so the start checks are
						// skipped.
						DateTime end    = (DateTime)(order["Datum_bis",     1] ?? DateTime.Today);
						DateTime? start = (DateTime?)order["Startdatum",    1];

						if (start > end) {
							// Startdatum nach Datum_bis
							throw new PairedDataException("9800", "Dialog abgebrochen");
						}
						
						if (end > DateTime.Today) {
							// Datum_bis in Zukunft
							throw new PairedDataException("9942", "Anfrage verarbeitet");
						}

						if (start > DateTime.Today) {
							// Startdatum ist in der Zukunft
							throw new PairedDataException("9000", "Bitte prüfen Sie Ihre Nachricht ohne ein Änderung vorzunehmen erneut.");
						}

						int? reachHistory = (int?)bpdSegment["Ferner_Zeitraum", "Tage"];
						// For example, with Tage = 90 any start earlier than today minus 90 days
						// is rejected with 9340.
						if (reachHistory != null && start != null && start < DateTime.Today.AddDays(-reachHistory.Value)) {
							// Tage geht nicht weit genug in die Historie
							throw new PairedDataException("9340", "Überschreitung der Datenhaltungsdauer - Es sind nur die Daten für "+reachHistory+" Tage verfügbar.");
						}

						bool? maxEntriesAllowed = (bool?)bpdSegment["Ferner_Zeitraum", "Kz_voll"];
						int? maxEntries = (int?) order["Max_Saetze", 1];

						// Only an explicit false in Kz_voll rejects a Max_Saetze value; a missing
						// flag allows it.
						if (maxEntries != null && maxEntriesAllowed == false) {
							// Begrenzung der Eintragsanzahl nicht zugelassen
							throw new PairedDataException("9050", "Die an eine Präparationsnachricht (HKPKA wie KUB) gebundenen Interne Ablagenummern reichen für die geäußerte Anfrage nicht aus.");
						}

						bool? allAccountsAllowed = (bool?)bpdSegment["Ferner_Zeitraum", "Kz_alle_Konten"];
						bool? allAccounts = (bool?)order["SammlerDL", 1];

						// Any all-accounts request is rejected here. Only the message text depends
						// on whether the BPD allows it.
						if (allAccounts == true) {
							if (allAccountsAllowed == false) {
								// Abfrage über alle Konten nicht zugelassen
								throw new PairedDataException("9210", "Auftrag über alle Konten nicht zugelassen.");
							}
							throw new PairedDataException("9210", "Auftrag über alle Konten wird nicht unterstützt.");
						}
					} break;
				/* Single date */
				case "HKPUE": {
						// The given date should not be before today
            DateTime? requestedDate = (DateTime?) order["TerminVorgabe", 1];
						if(requestedDate == null) {
							throw new PairedDataException("9942", "Anfrage verarbeitet");
						}

						if (requestedDate < DateTime.Today) {
							// Datum in Vergangenheit
							throw new PairedDataException("9340", "Datum nicht zulässig");
						}

						// Optional time interval validation
						int? frameStart     = (int?)bpdSegment["Zeitraum", "Tage_Vorgabe"];
						int? frameEnd       = (int?)bpdSegment["Zeitraum", "Tage_Letztmalig"];

						// days counts from today to the requested date, for example 3 for a date
						// three days ahead. If either BPD bound is null, the lifted comparison is
						// false and that bound is not checked.
						int days = requestedDate.Value.Subtract(DateTime.Today).Days;
						if (days < frameStart     // starts to early?
						 || days > frameEnd) {    // ends too late?
							// Zeitraum Vorgabe um Tage_Vonn und Tage_bis überschritten
							throw new PairedDataException("9340", "Datum nicht zulässig - zulässig ist ein Termin innerhalb von " + frameEnd + " Tagen.");
						}

						CheckOrderSegmentField(order, bpdSegment);
					} break;
				case "HKKDU":
				case "HKEKA":
					CheckOrderSegmentField(order, bpdSegment);
					break;
				/* From-To range */
				case "HKPKA": {
						DateTime end    = (DateTime)(order["Datum_bis",     1] ?? DateTime.Today);
						DateTime? start = (DateTime?)order["Startdatum",    1];

						if (start > end) {
							// Startdatum nach Datum_bis
							throw new PairedDataException("9800", "Dialog abgebrochen");
						}
						
						if (end > DateTime.Today) {
							// Datum_bis in Zukunft
							throw new PairedDataException("9942", "Anfrage verarbeitet");
						}

						if (start > DateTime.Today) {
							// Startdatum ist in der Zukunft
							throw new PairedDataException("9000", "Bitte prüfen Sie Ihre Nachricht ohne ein Änderung vorzunehmen erneut.");
						}

						int? reachHistory = (int?)bpdSegment["Ferner_Zeitraum", "Tage"];
						if (reachHistory != null && start != null && start < DateTime.Today.AddDays(-reachHistory.Value)) {
							// Tage geht nicht weit genug in die Historie
							throw new PairedDataException("9340", "Überschreitung der Datenhaltungsdauer - Es sind nur die Daten für "+reachHistory+" Tage verfügbar.");
						}

						// Unlike HKPAB, Kz_voll is cast to bool without a null check, so a BPD
						// segment without it throws here.
						bool maxEntriesAllowed = (bool)bpdSegment["Ferner_Zeitraum", "Kz_voll"];
						int? maxEntries = (int?) order["Max_Saetze", 1];

						if (maxEntries != null && !maxEntriesAllowed) {
							// Begrenzung der Eintragsanzahl nicht zugelassen
							throw new PairedDataException("9050", "Die an eine Präparationsnachricht (HKPKA wie KUB) gebundenen Interne Ablagenummern reichen für die geäußerte Anfrage nicht aus.");
						}
					} break;
				case "HKDAN": {
						bool?	autoResendable = (bool?)bpdSegment["DatumAenderbar", "Kz_aenderbar"];
						int?	autoResendDays = (int?)order["GueltigkeitVorgabe", 1];

						// A validity entry is refused only when the BPD marks the date as
						// explicitly not changeable.
						if (autoResendDays != null && autoResendable == false) {
							// Erneute Einreichung nicht erlaubt
							throw new PairedDataException("9220", "Beanstandung: Anforderung bezieht sich auf einen nicht existierungen Vorgang / der Vorgang kann nicht mehr aufgefunden werden.");
						}
					} break;
				/* No range limits */
				case "HKPAE":
				case "HKPAL":
				case "HKPAN":
				case "HKPPD":
					break;
				default:
					break;
			}
		}

		private static BankIdentity ReadBankIdentity(BACSegment segment, string prefix) {
			BankIdentity identity = new BankIdentity();
			identity.Name        = (string)segment[prefix + ".", "Name"];
			identity.Code        = (string)segment[prefix + ".", "Kontonummer"];
			identity.CountryCode = (string)segment[prefix + ".", "Laenderkennzeichen"];
			identity.BankCode    = (string)segment[prefix + ".", "Bankleitzahl"];
			return identity;
		}

		private ParsedSegmentData ReadSegmentData(BACSegment segment, int maxLines) {
			ParsedSegmentData data = new ParsedSegmentData();
			data.Sender        = ReadBankIdentity(segment, "Kontoverbindung_Auftraggeber");
			data.Receiver      = ReadBankIdentity(segment, "Kontoverbindung_Empfaenger");
			data.Reference     = (string)segment["Kundenreferenz", 1];
			data.Purpose       = (string)segment["Verwendungszweck", 1];
			data.Amount        = (decimal)segment["Betrag", "Wert"];
			data.Currency      = (string)segment["Betrag", "Waehrung"];
			data.TerminatorKey = (string)segment["Textschluessel", 1];
			data.ErrorLines    = new List<string>();

			// Trailing empty lines are skipped, all lines from the last filled one downwards are kept
			bool fSkipping = true;
			// The scan runs from line 99 down to 1, so empty trailing lines are left out while
			// empty lines between filled ones are kept as null or "". For example, if only lines 2
			// and 5 are filled, the list is lines 1..5.
			for (int lineNum = 99; lineNum >= 1; lineNum--) {
				string line = (string)segment["Verwendungszweck_Zusatz", "Zeile" + lineNum.ToString()];
				if (line != null && line.Length > 0) {
					fSkipping = false;
				}
				if (!fSkipping) {
					data.ErrorLines.Insert(0, line);
				}
			}

			// The limit comes from Anzahl_Verwendungszweckzeilen in the BPD. Embedded empty lines
			// count toward it.
			if (data.ErrorLines.Count > maxLines) {
				throw new PairedDataException("9210", "Zu viele Zeilen, zulässig sind höchstens " + maxLines.ToString() + ".");
			}
			return data;
		}

		private void CheckOrderSegmentField(BACSegment order, BACSegment bpdSegment) {
			ParsedSegmentData data = ReadSegmentData(order, (int)bpdSegment["Parameter", "Anzahl_Verwendungszweckzeilen"]);

			// Positions 1..99 of the BPD key list are searched for the order's Textschluessel.
			// Reaching a null slot before a match rejects the order with 9942. If all 99 slots are
			// filled with no match, the check passes.
			for (int keyPos = 1; keyPos < 100; keyPos++) {
				string key = (string)bpdSegment["LumRpz_Teil1", "Blz_BIC_" + keyPos];

				if (key == null) {
					throw new PairedDataException("9942", "Anfrage verarbeitet");
				}

				if (data.TerminatorKey == key) {
					break;
				}
			}

			// Both country codes must parse as integers. A null or non-numeric value throws a
			// FormatException, which is not a PairedDataException, so it leaves Execute through
			// the generic rethrow.
			if (int.Parse(data.Receiver.CountryCode) != contact.CountryCode
				|| int.Parse(data.Sender.CountryCode) != contact.CountryCode) {
				throw new PairedDataException("9930", "Anfrage nicht zugelassen.");
			}
			
			if(String.IsNullOrEmpty(data.Receiver.BankCode)) {
				throw new PairedDataException("9944", "Bei der verwendeten Bankverbindung ist keine IBAN vorhanden.");
			}
		}

		/// <summary>
		/// Interface executes the command, based on its segment identification
		/// </summary>
		/// <param name="segment">Initial transaction segment</param>
		/// <returns>Complete processing message, including initial order, response, intermediate
		/// messages and error messages</returns>
		/// <remarks>Resource Attribute IDs (such as HKSAL.Path1) require the order ID instead of response ID because a response may me made up from multiple accounts</remarks>
		public virtual BACMessage Execute(BACSegment segment) {
			BACMessage message = new BACMessage();
			BACTransaction transaction = message.AddTransaction(segment);

			// Some details are true by default
			string[,] response = new string[,] {
				{"0010", "Auftrag ausgeführt."}
			};
			// Orders with details on each account use this summary response instead
			string[,] detailResponse = new string[,] {
				{"0020", "Daten zurückgemeldet."}
			};

			try {
				// Find out which of the exiting accounts is the correct one
				// The user's customer ID is for the request, not a particular account id
				BACAccount executingAccount = contact.GetExecutingAccount(segment);

				if (executingAccount == null) {
					// Konto unbekannt
					throw new PairedDataException("9010",
						"Geforderte Kontoverbindung wird aktuell nicht bearbeitet.", 
						"Keine Durchfuehrung HKKAZ");
				}
				
				BACSegment bpdSegment = null;
				bpdSegment = executingAccount.FindOptimalBPDSegment(segment.Type);

				if (bpdSegment == null) {
					// Funktion OrderSegment wird nicht unterstützt
					throw new PairedDataException("9210",
						"Der Auftrag resultierte aufgrund widersprüchlicher oder nicht ausgefüllter Eingaben in ungültiger Daten.",
						"Funktion Zahlungsverkehrsdatei nicht zugelassen.");
				}

				// The BPD check runs before dispatch, so an order outside the allowed ranges never
				// reaches the bank-specific Execute method.
				CheckOrderWithBPDSegment(transaction.OrderSegment, bpdSegment);

				bool fAllAccounts = false;
				switch (segment.Type) {
					case "HKSAL": {
							response = detailResponse; // HKSAL has details on each account below
							// This is a hard cast, so an HKSAL without SammlerDL throws. HKKAZ
							// below treats a missing flag as false instead.
							fAllAccounts = (bool)transaction.OrderSegment["SammlerDL", 1];
							ExecuteHKSAL(bpdSegment, executingAccount, transaction, fAllAccounts);
						} break;
					case "HKKAZ": {
							response = detailResponse; // HKKAZ has details on each account below
							// A missing date becomes MinValue, which FillStatement reads as an
							// open start and, for the end date, as an open end.
							DateTime startDate  = (DateTime)(transaction.OrderSegment["Startdatum", 1] ?? DateTime.MinValue);
							DateTime endDate    = (DateTime)(transaction.OrderSegment["Datum_bis", 1] ?? DateTime.MinValue);

							fAllAccounts = false;
							bool? fAll = (bool?)transaction.OrderSegment["SammlerDL", 1];
							if (fAll != null && (bool)fAll) {
								fAllAccounts = true;
							}

							ExecuteHKKAZ(bpdSegment, executingAccount, transaction, fAllAccounts, startDate, endDate);
						} break;
					case "HKWPD": {
							// HKWPD has details on each account below
							response = detailResponse; 
							ExecuteHKWPD(bpdSegment, executingAccount, transaction);
						} break;
					case "HKUEB": {
						ExecuteHKUEB(bpdSegment, executingAccount, transaction);
					} break;
					case "HKTUE": {
						ExecuteHKTUE(bpdSegment, executingAccount, transaction);
					} break;
					case "HKDAB": {
              // HKDAB has details on each account below
              response = detailResponse; 
						  ExecuteHKDAB(bpdSegment, executingAccount, transaction);
              // temp hack to counter banks that don't set an ID for their responses
              int counter = 0;
              // Any response segment without an AblagebereichID gets an ID derived from the
              // segment content. The ID stays the same for unchanged content across runs of the
              // same process.
              foreach (var rs in transaction.ResponseSegments)
              {
                  if (String.IsNullOrEmpty((string) rs["AblagebereichID", 1]))
                  {
                      rs["AblagebereichID", 1] = GenerateOrderId(rs);
                  }
                  counter++;
              }
					} break;
					case "HKDAE": {
							String cChosenDate    = (String)transaction.OrderSegment["Terminierung", "gewuenschterTermin"];
							TransactionCategory aHKDDInfo = TransactionCategory.parseCode(cChosenDate);

							int  nChosenDay       = (int)transaction.OrderSegment["Terminierung", "gewuenschtesDatum"];
							String cDDEnumType    = (String)transaction.OrderSegment["Terminierung", "DDEnum_Type"];

							if (aHKDDInfo.isAbgerechnet()) {
								throw new PairedDataException("9210", "Syntaxfehler: Auftrag nicht verarbeitbar. Bei abgerechnet kann kein Datum/Frist angegeben werden.");
							}

							if(cDDEnumType == "Datum") {
								if(nChosenDay != aHKDDInfo.DayOfWeek) {
									throw new PairedDataException("9231", "Syntaxfehler: Auftrag nicht verarbeitbar. Ungeeignet für diesen Softwarebenen.");
		            }
							} else if(cDDEnumType == "Wochentag") {
								DayOfWeek dayOfWeek = (DayOfWeek) nChosenDay;
								if (dayOfWeek != aHKDDInfo.ToDayOfWeek()) {
									throw new PairedDataException("9232", "Syntaxfehler: Auftrag nicht verarbeitbar. Wochentag nicht von dieser Bank unterstützt.");
								}
							}
							ExecuteHKDAE(bpdSegment, executingAccount, transaction);
						} break;
					case "HKDAN": {
						ExecuteHKDAN(bpdSegment, executingAccount, transaction);
					} break;
					case "HKDAL": {
						ExecuteHKDAL(bpdSegment, executingAccount, transaction);
					} break;
					case "HKKDM": {
						ExecuteHKKDM(bpdSegment, executingAccount, transaction);
					} break;
					case "HKAUB": {
						ExecuteHKAUB(bpdSegment, executingAccount, transaction);
					} break;
					case "HKCCS": {
							ExecuteHKCCS(bpdSegment, executingAccount, transaction);
						} break;
					case "HKKKS": {
							ExecuteDKKKS(bpdSegment, executingAccount, transaction);
						} break;
					case "HKKKU": {
							DateTime startDate = (DateTime)(transaction.OrderSegment["Startdatum", 1] ?? DateTime.MinValue);
							DateTime endDate = (DateTime)(transaction.OrderSegment["Datum_bis", 1] ?? DateTime.MinValue);
							ExecuteDKKKU(bpdSegment, executingAccount, transaction, startDate, endDate);
						} break;
					case "HKBUM": {
							ExecuteDKBUM(bpdSegment, executingAccount, transaction);
						} break;
					case "HKBKU": {
							ExecuteDKBKU(bpdSegment, executingAccount, transaction);
						} break;
					case "HKBKD": {
							ExecuteDKBKD(bpdSegment, executingAccount, transaction);
						} break;
					default:
						throw new System.NotImplementedException();
				} 

				if (transaction.Acknowledgement == null) {
					transaction.Acknowledgement = BACWebScraper.Acknowledgement("HIRMG", response);
				}
			} catch (PairedDataException hbciException) {
				// Fehler im HBCI-Estell-Auftrag
				if (hbciException.CurrentKey()[0] == '3') {
					// Responses containing messages of level 3 (error in the authorization process) need 
					// to have a first element indicating overall success. A conventional HIRMS might have assumed
					// success when receiving warnings, but at the segment level, authorization can only succeed or fail.
					bool fFound = false;
					for (int i = 0; i < hbciException.Pairs().GetLength(0); i++) {
						if (hbciException.Pairs()[i, 0][0] == '0') {
							fFound = true;
							break;
						}
					}
					if (fFound) {
						transaction.Acknowledgement = BACWebScraper.Acknowledgement("HIRMS", hbciException.Pairs());
					} else {
						// Transaction had no success at all, copy message but insert an overall response
						string[,] hirms = new string[hbciException.Pairs().GetLength(0) + 1, Math.Max(2, hbciException.Pairs().GetLength(1))];
						// response still holds the default for this order type, so
						// HKSAL/HKKAZ/HKWPD/HKDAB insert 0020 and the rest insert 0010.
						hirms[0, 0] = response[0, 0];
						hirms[0, 1] = response[0, 1];
						for (int i= 0; i < hbciException.Pairs().GetLength(0); i++) {
							for (int j= 0; j < hbciException.Pairs().GetLength(1); j++) {
								hirms[i + 1, j] = hbciException.Pairs()[i, j];
							}
						}
						transaction.Acknowledgement = BACWebScraper.Acknowledgement("HIRMS", hirms);
					}
				} else {
					transaction.Acknowledgement = BACWebScraper.Acknowledgement("HIRMS", hbciException.Pairs());
				}
			} catch (TracedException scraperException) {
					// Scraper encountered problem
					string cMessage = String.Format("Unhandled scraper error: {0}", 
						scraperException.Message);
					BACException error = new BACException(cMessage, scraperException);
					throw error;
			} catch (Exception unhandled) {
				// Internal error in framework, use
				Trace.WriteLine(String.Format("Unhandled {0}: {1}", unhandled.GetType().Name, unhandled.Message));
				Trace.Flush();
				throw;
			}

		  // We will only determine the final message, no individual B2B treatment--because
			// there is none (see FinTS spec, not "in individueller Datenfernübertragung vereinbart")
			BACEvaluateResult result = message.Evaluate();

			// Note: the evaluation may downgrade a command's success to a warning, e.g.
			// when there is an unreadable segment, but the command was handled respectively, 
			// so the function download can focus on a user warning instead of aborting
			if (result.GetStatusCode() < 3000) {
				// Command succeeded
				message.Acknowledgement = BACWebScraper.Acknowledgement("HIRMG", "0010", "Bankauswertung abgeschlossen.");
			} else if (result.GetStatusCode() < 9000) {
				// Command concerning at least a single order
				message.Acknowledgement = BACWebScraper.Acknowledgement("HIRMG", "0020", "Bankauswertung von einzelnen, fehlerhaften Aufträgen unterbrochen.");
			} else {
				// Command totally failed
				message.Acknowledgement = BACWebScraper.Acknowledgement("HIRMS", "9930", "Bankauswertung fehlerhaft abgeschlossen.");
			}
			CryptoTrace.Flush();
			return message;
		}

        #region Sammeleinzugsermächtigung 2.0

        protected virtual void ExecuteDKKKU(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction, DateTime startDate, DateTime endDate)
        {
            throw new NotImplementedException();
        }

        protected virtual void ExecuteDKKKS(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }

        protected virtual void ExecuteDKBUM(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }

        protected virtual void ExecuteDKBKU(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }

        protected virtual void ExecuteDKBKD(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }

        #endregion

		protected virtual void Logout(object scraper) {
		}
	
		/// <summary>
		/// Terminates the connection to the server (and context) that was performend via Connect. Use of the communications object is
		/// only permitted until Disconnect is called.
		/// </summary>
		public virtual void Disconnect() {
			// Logout is attempted only for an authenticated dialog. Reset always follows it, even
			// when Logout throws.
			if (!IsAnonymous()) {
				try {
					Logout(this);
				} finally {
					Reset();
				}
			}
		}
		#region Convenience Helpers for HBCI framework segments

		protected static BACSegment Acknowledgement(string type, string code, string text) {
			BACSegment response = new BACSegment(type, 0);

			// Wrap text in 80 char line width (banks that want more are on their own for now)
			text = Regex.Replace(text, @"\t|\n|\r", ""); // eliminate all formatting characters, as these render into nothing downstream (and are ill-advised, by bank IT standards)
			text = Regex.Replace(text, @"\s+", " "); // replace all multiple spaces with singles
			string[] lines = Utilities.WrapText(text, 80);

			// A segment holds at most 98 RSPLine entries (1..98), so text past that is dropped
			// without notice. Each line is at most 80 characters, so about 7840 characters fit.
			for (int lineNum = 0; lineNum < lines.Length && lineNum < 99; lineNum++) {
				string prefix = "RSPLine." + Convert.ToString(lineNum + 1);
				response[prefix, "AckCode"] = code;
				response[prefix, "AckText"] = lines[lineNum];
			}
			return response;
		}
		
		protected static BACSegment Acknowledgement(string type, string[,] response) {
			BACSegment done = new BACSegment(type, 0);

			int fieldCount = 0;
			int lineNum = 1;
			for (; fieldCount < response.GetLength(0); fieldCount++) {
				// Rows whose code is null are skipped and use no line number.
				if (response[fieldCount, 0] != null) {
					// In the messageSegment, the AckCode, the RefOrderNum and the AckText 
					// have equal positions in the array
					string code = response[fieldCount, 0];

					string text = response[fieldCount, 1];
					text = Regex.Replace(text, @"\t|\n|\r", ""); // eliminate all formatting characters, as these render into nothing downstream (and are ill-advised, by bank IT standards)
					text = Regex.Replace(text, @"\s+", " "); // replace all multiple spaces with singles
					string[] lines = Utilities.WrapText(text, 80);

					// lineNum runs across all pairs, so later pairs get the following RSPLine
					// numbers. When 98 lines are used up, later pairs are dropped.
					for (int i = 0; i < lines.Length && lineNum < 99; i++, lineNum++) {
						string path = "RSPLine." + Convert.ToString(lineNum);
						done[path, "AckCode"] = code;
						done[path, "AckText"] = lines[i];

						// If there is an order end a follows
						for (int j = 2; j < response.GetLength(1); j++) {
							if (response[fieldCount, j] != null) {
								if (j >= 12) {
									// Bei fieldCount > 10 hört das Swift-Protokoll auf
									// Bei fieldCount <= 10 hört das HBCI-Protokoll auf
									break;
								}

								string refOrderNum = response[fieldCount, j];
								refOrderNum = Regex.Replace(refOrderNum,  @"\t|\n|\r", ""); // eliminate all formatting characters, as these render into nothing downstream (and are ill-advised, by bank IT standards)
								refOrderNum = Regex.Replace(refOrderNum, @"\s+", " ");      // replace all multiple spaces with singles

								done[path, "RefOrderNum." + Convert.ToString(j - 1)] = refOrderNum.Length > 35 ? refOrderNum.Substring(0, 35) : refOrderNum;
							}
						}
					}
				}
			}

			return done;
		}

		public static void RetrieveBPDs(Type scraperType, ref BACSegments bpdSegments) {
			// The lock is on the caller's collection, and it loads only when empty, so parallel
			// callers sharing one collection load the embedded BPD once.
			lock (bpdSegments) {
				// BPD's initialisieren,
				// zunächst den bestmöglichen BPD abfragen: den bankspezifischen ist am ehesten gültig
				if (bpdSegments.Count == 0) {
					// The resource name is the full type name plus ".BPD", taken from this
					// assembly only. Scrapers in other assemblies therefore fail with an
					// IOException.
					Stream aStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(scraperType.FullName + ".BPD");
					if (aStream == null) {
						throw new System.IO.IOException("Invalid scraper configuration: missing BPD segment.");
					}
					bpdSegments.Load(aStream);
				}
			}
		}

		/// <summary>
		/// Retrieves the bpd segments from an embedded resource with the same name as the C# class implementing 
		/// the transport interface of the calling object itself.
		/// </summary>
		/// 
		/// <param name="bpdSegments">Return parameter for the loaded BPD segments.</param>
		public void RetrieveBPDs(ref BACSegments bpdSegments) {
			RetrieveBPDs(GetType(), ref bpdSegments);
		}

		protected static BACSegment AssembleHIUPA(BACContact contact) {
			BACSegment aHIUPA = new BACSegment("HIUPA", 3);
			aHIUPA["UserID", 1] = contact.UserID;
			aHIUPA["UserIDZusatz", 1] = "A";
			aHIUPA["Systemkennung", 1] = "0";
			return aHIUPA;
		}

		/// <summary>
		/// Produces the message key object (HKIDN) from user contact information. Separated from the transport
		/// item, because the logic changed with FinTS 3.0 and there may be more changes in the future
		/// </summary>
		/// <param name="contact">Contact information</param>
		/// <returns>Segment HKIDN as specified in the FinTS standard</returns>
		protected static BACSegment AssembleHKIDN(BACContact contact) {
			BACSegment aHKIDN = new BACSegment("HKIDN", 2);
			aHKIDN["InstitutsID", "KIK.Laenderkennzeichen"] = contact.CountryCode;
			aHKIDN["InstitutsID", "KIK.Bankleitzahl"] = contact.BankCode;
			aHKIDN["KundenID", 1] = "0";
			aHKIDN["Systemkennung", 1] = "0";
			aHKIDN["KundensystemID", 1] = "1";
			return aHKIDN;
		}

		/// <summary>
		/// Initializes establishment of communication, version number and current date and time. 
		/// </summary>
		/// <param name="contact">Contact information</param>
		/// <returns>Assembled segment HKVVB as specified in the FinTS standard</returns>
		protected static BACSegment AssembleVersionSegment(BACContact contact) {

			BACSegment aHKVVB = new BACSegment("HKVVB", 3);
			aHKVVB["BPD_Version", 1] = (contact.BankData == null ? 0 : contact.BankData.Version);
			aHKVVB["UPD_Version", 1] = (contact.AccountData.UserData == null ? 0 : contact.AccountData.UserData.Version);
			aHKVVB["Dialogsprache", 1] = 0;
			AssemblyName nm = Assembly.GetExecutingAssembly().GetName();
			aHKVVB["ProduktName", 1] = nm.Name;
			string cVer = nm.Version.ToString();
			if (cVer.Length > 5) {
				cVer = cVer.Replace(".", "");
				if (cVer.Length > 5) {
					cVer = cVer.Substring(0, 5);
				}
				aHKVVB["ProduktVersion", 1] = cVer; /* reduced from Major.Minor.Build.Revision to at most 5 digits */
			} else {
				aHKVVB["ProduktVersion", 1] = cVer;
			}
			return aHKVVB;
		}

		/// <summary>
		/// Generates a unique identifier for an order (or segment), that is constant, as long as the 
		/// segment content stays unmodified
		/// </summary>
		/// <param name="segment">Segment to hash</param>
		/// <returns>String containing the decimal representation of the integer hash code</returns>
		protected static string GenerateOrderId(BACSegment segment) {
#pragma warning disable 612, 618
			BACDataObject dataObject = new BACDataObject();
			dataObject.ReadFromObject(segment);
			// string.GetHashCode is used, so the ID is stable only within one runtime. It can
			// differ between processes or platforms and can collide.
			return dataObject.GetString().GetHashCode().ToString("d");
#pragma warning restore 612, 618
		}

		protected static bool EqualsSegment(BACSegment segment1, BACSegment segment2, object[,] comparisonList) {
			// loop through comparison list
			for (int idx = 0; idx < comparisonList.GetLength(0); idx++) {
				// check elements type independent, ignoring empty bpd-elements
				var element1 = segment1[comparisonList[idx, 0], comparisonList[idx, 1]];
				var element2 = segment2[comparisonList[idx, 0], comparisonList[idx, 1]];
				// If both values are missing, the comparison passes only when the element is
				// defined for segment1; an undefined path throws. Types other than string,
				// decimal, DateTime, bool and int also throw.
				if (element1 == null && element2 == null) {
					// both segment elements are non-existent
					// check if order segment exists in the scraper, ignore it otherwise
					if (!segment1.Exists(comparisonList[idx, 0].ToString(), comparisonList[idx, 1].ToString())) {
						throw new ArgumentException();
					}
				} else if (element1 is string) {
					// compare strings
					if ((string) element1 != (string) element2) return false;
				} else if (element1 is decimal) {
					// compare decimals
					if ((decimal) element1 != (decimal) element2) return false;
				} else if (element1 is DateTime) {
					// compare dates
					if ((DateTime) element1 != (DateTime) element2) return false;
					} else if (element1 is bool) {
					// compare booleans
					if ((bool) element1 != (bool) element2) return false;
				} else if (element1 is int) {
					// compare int's
					if ((int) element1 != (int) element2) return false;
				} else {
					// type unsupported
					CryptoTrace.TraceError("output data type is not supported");
					throw new ArgumentException();
				}
			}

			return true;
		}
        
		/// <summary>
		/// Takes a list of statement lines from an external source an converts them to fit within the specified
		/// boundaries. Any lines that exceed the start date are not included, their sum is the opening balance instead.
		/// Any lines that exceed the end date are not included, their sum is subtracted from the closing balance instead.
		/// </summary>
		/// <param name="statementLines">List of statement lines that have an entry date attribute</param>
		/// <param name="statement">Statement into which the lines should be inserted</param>
		/// <param name="startDate">Start date of the statement period. Earlier lines are not included in the results.</param>
		/// <param name="endDate">End date of the statement period (exclusive). Later lines are not included in the results.</param>
		protected static void FillStatement(IEnumerable<BACSwiftStatementLine> statementLines, BACSwiftStatement statement, DateTime startDate, DateTime endDate) {
			// An end date of DateTime.MinValue means "no upper bound"; Execute passes MinValue
			// when the order has no Datum_bis, so it is widened to MaxValue here and every later
			// line is kept.
			if (endDate == DateTime.MinValue) {
				endDate = DateTime.MaxValue;
			}

			// Start with a copy of the input values as the opening and closing balances and use the BPD dates as
			// approximate dates of the opening balances
			statement.OpeningBalanceAmount = statement.ClosingBalanceAmount;
			statement.OpeningBalanceCurrencyCode = statement.ClosingBalanceCurrencyCode;
			
			foreach (BACSwiftStatementLine line in statementLines) {
				// Foreach statement line found
				if (line.EntryDate >= startDate) {
					// The lines date is within the requested period
					statement.OpeningBalanceAmount -= line.Amount;
					if (line.EntryDate <= endDate) {
						// The lines date is within the request period
						statement.StatementLines.Add(line);
						statement.ClosingBalanceDate = line.EntryDate;
					} else {
						// Line exit but "after" the request period
						statement.ClosingBalanceAmount -= line.Amount;
					}			
				} else {
					// Line exists but "before" the requested period
					statement.OpeningBalanceDate = line.EntryDate;
				} 
			}

			if (statement.OpeningBalanceDate == DateTime.MinValue) {
				// None of the lines in the view was for the requested period
				if (startDate == DateTime.MinValue) {
					// The opening and closing date rules assume statementLines come in ascending
					// entry date order. Unsorted input gives wrong dates but still correct
					// amounts.
					if (statement.StatementLines.Count == 0) {
						// There was not a single line at all, take the opening balance date from today
						statement.OpeningBalanceDate = DateTime.Today;
					} else {
						// Eariler lines got diferred, use their earliest line date
						statement.OpeningBalanceDate = statement.StatementLines[0].EntryDate.AddDays(-1);
					}
				} else {
					// Start period is essentially 'out of view'
					statement.OpeningBalanceDate = startDate;
				}
			}

			if (statement.ClosingBalanceDate == DateTime.MinValue) {
				// None of the lines in the view was for the requested period
				if (endDate == DateTime.MaxValue) {
					if (statement.StatementLines.Count == 0) {
						// There was not a single line at all, take the opening balance date from today
						statement.ClosingBalanceDate = DateTime.Today;
					} else {
						// Eariler lines got diferred, use their earliest line date
						statement.ClosingBalanceDate = statement.StatementLines[statement.StatementLines.Count -1].EntryDate;
					}
				} else {
					// All lines are behind or after the requested window, use BPD end of period instead
					statement.ClosingBalanceDate = endDate; 
				}
			}
		}

		public static BACSwiftStatement CreateEmptyStatement(BACAccount account) {
			BACSwiftStatement statement = new BACSwiftStatement();
			// A new statement has zero balances in the account currency, with both dates set to
			// now, so it balances with no lines.
			statement.TransactionReferenceNumber = HtmlWebScraper.DEFAULT_TRANSACTION_REFERENCE_NUMBER;
			
			// Without a bank code the identification starts with "/", for example "/12345".
			if (String.IsNullOrEmpty(account.BankCode)) {
				 statement.AccountIdentificationCode = "/" + account.AccountNumber;
			} else {
				statement.AccountIdentificationCode = account.BankCode + "/" + account.AccountNumber;
			}
			statement.StatementNumber = HtmlWebScraper.DEFAULT_STATEMENT_NUMBER;

			statement.OpeningBalanceAmount = 0;
			statement.OpeningBalanceCurrencyCode = account.Currency;
			statement.OpeningBalanceDate = DateTime.Now;

			statement.ClosingBalanceAmount = statement.OpeningBalanceAmount;
			statement.ClosingBalanceCurrencyCode = account.Currency;
			statement.ClosingBalanceDate = statement.OpeningBalanceDate;

			return statement;
		}

		#endregion
		#region Client-Server-Logging helper

		/// <summary>
		/// Helper in order to make tracing more comfortable
		/// </summary>
		/// <returns>Formatted header for trace output identifying the calling scraper</returns>
		protected string GetTraceHeader() {
			return BACMonitor.GetTraceHeader(LogId);
		}

		#endregion

		#endregion
		#region IDialog - implementation 

		private IntPtr parentHandle;
		/// <summary>
		/// Window handle of the calling application/window
		/// Used to build a modal window ontop of the calling application
		/// </summary>
		public IntPtr ParentHandle {
			get { return parentHandle; }
			set { parentHandle = value; }
		}

		/// <summary>
		/// Provides facts about this scraper and the connection to its bank (a.k.a status object)
		/// </summary>
		public BACTransportItem TransportItem {
			get { return m_aTransport; }
			set { m_aTransport = value; }
		}

		#endregion

		private struct ParsedSegmentData {
			public BankIdentity Sender;
			public BankIdentity Receiver;
			public string Reference;
			public string Purpose;
			public decimal Amount;
			public string Currency;
			public string TerminatorKey;
			public List<string> ErrorLines;
		}

		private struct BankIdentity {
			public string Name;
			public string Code;
			public string CountryCode;
			public string BankCode;
		}
	}
}
