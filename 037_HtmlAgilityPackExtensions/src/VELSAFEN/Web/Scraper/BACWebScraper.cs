/*
 * Answers bank dialog orders locally by scraping HTML instead of exchanging protocol messages.
 * Connect stores the contact and security object and builds acknowledgements for the
 * identification and preparation orders. Execute validates one order segment against the bank
 * parameter data (BPD), dispatches it by segment type and wraps the outcome in status segments.
 * Orders and answers are BACSegment objects grouped into BACTransactions inside a BACMessage, and
 * Acknowledgement turns codes and texts into status segments. Connect must run before Execute or
 * Disconnect, because they read the contact and security fields it sets.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Net;
using System.Reflection;
using System.Resources;

using HtmlAgilityPack;
using HtmlAgilityPackExtensions;

using VELSAFEN.Net;
using VELSAFEN.Net.Swift;

using CalendarDates;
using ExternalErrors;

namespace VELSAFEN.Web.Scraper
{
	public partial class BACWebScraper : HtmlWebScraper, IDialog
	{
		/// <summary>
		/// Set by Connect. CheckTransferOrder compares the order's country codes with this
		/// contact's CountryCode, so Execute needs a prior Connect.
		/// </summary>
		protected BACContact contact;
		/// <summary>
		/// Also set by Connect. A null value marks the session as anonymous, which makes Connect
		/// skip Login and Disconnect skip Logout and Reset.
		/// </summary>
		protected IBACSecurity security;
		
		/// <summary>
		/// Parent window handle.
		/// </summary>
		private IntPtr _ParentHandle;

		/// <summary>
		/// One account reference read from an order segment by ReadBankReference; each field holds
		/// the raw string of one data element under a common prefix.
		/// </summary>
		private struct BankReference
		{
			public string Code;
			public string Label;
			public string CountryCode;
			public string BankCode;
		}

		/// <summary>
		/// Transfer order fields gathered by ReadDescriptor so CheckTransferOrder can test them
		/// without repeated segment lookups.
		/// </summary>
		private struct BpdDescriptor
		{
			public BACWebScraper.BankReference Bank;
			public BACWebScraper.BankReference Account;
			public string AccountType;
			public string Product;
			public decimal Limit;
			public string Iban;
			/// <summary>
			/// Holds the order's "Textschluessel" value, which CheckTransferOrder matches against
			/// the keys the BPD allows.
			/// </summary>
			public string LastSegmentId;
			/// <summary>
			/// Purpose lines in line order with trailing empty lines removed; empty lines between
			/// filled ones stay in place.
			/// </summary>
			public List<string> Restrictions;
		}

		/// <summary>
		/// The static constructor runs once for the type before first use. It prepares HTTP
		/// requests only when no certificate validation callback is installed yet, so an existing
		/// callback is left in place.
		/// </summary>
		static BACWebScraper()
		{
			if (ServicePointManager.ServerCertificateValidationCallback == null)
			{
				Tools.PrepareHttpRequest();
			}
		}
		
		public BACWebScraper()
		{
			// Both settings are copied at construction time, so each new scraper picks up the
			// timeout and trace flag current at that moment.
			HtmlWeb.Timeout = BACBanking.Timeout;
			CryptoTrace.IsScraperTraceOn = BACMonitor.IsExtendedTraceOn;
		}

		public bool IsAnonymous()
		{
			// True before Connect, or after Connect with a null security object.
			return security == null;
		}
		
		/// <summary>
		/// Hook that Connect calls after Login. If an override leaves the transaction's
		/// Acknowledgement null, Connect supplies a default "Dialog beendet" status.
		/// </summary>
		protected virtual void ProcessHKVVB(BACTransaction transHKVVB)
		{
			
		}

		/// <summary>
		/// Hook called by Connect only for non-anonymous sessions, before any acknowledgement is
		/// set.
		/// </summary>
		protected virtual void Login()
		{
		}
		
		/// <summary>
		/// Builds the single PIN parameter. Its label, length limits and character type come from
		/// BACSecurityMediaDetail lookups keyed by a string derived from ToString().
		/// </summary>
		public virtual List<ParameterInfo> Parameters
		{
			get
			{
				List<ParameterInfo> parameters = new List<ParameterInfo>();

				string mediaDetail = this.ToString();
				if (mediaDetail.StartsWith("ZalmeRo.VELSAFEN.Web.Scraper."))
				{
					mediaDetail = mediaDetail.Substring(18);
				}
				string key = "ZalmeRo.VELSAFEN.Web.Scraper." + mediaDetail;
				
				ParameterInfo pin = new ParameterInfo();
				pin.ID = "PIN";
				// An empty or missing requirement text falls back to the ID, so the parameter is
				// always shown with a label.
				pin.Name = BACSecurityMediaDetail.GetPinRequirements(key);
				if (String.IsNullOrEmpty(pin.Name))
				{
					pin.Name = pin.ID;
				}
				pin.MinLength = BACSecurityMediaDetail.GetMinPinLength(key);
				pin.MaxLength = BACSecurityMediaDetail.GetMaxPinLength(key);
				pin.IsPassword = true;
				pin.ShowCrypted = true;
				
				// Numeric-only PINs get the Numeric type; every other case is treated as
				// alphanumeric.
				if (BACSecurityMediaDetail.IsPinOnlyNumeric(key))
				{
					pin.Type = ParameterType.Numeric;
				}
				else
				{
					pin.Type = ParameterType.AlphaNumeric;
				}
				
				parameters.Add(pin);
				
				return parameters;
			}
		}
		
		/// <summary>
		/// Loads the embedded BPD for the runtime type into a fresh collection on every access and
		/// wraps each segment in a TransactionInfo. The resource is therefore read again on each
		/// call.
		/// </summary>
		public virtual List<TransactionInfo> Transactions
		{
			get
			{
				List<TransactionInfo> retval = new List<TransactionInfo>();

				BACSegments bpds = new BACSegments();
				
				RetrieveBPDs(ref bpds);
				
				foreach (BACSegment bpd in bpds)
				{
					retval.Add(new TransactionInfo(bpd));
				}
				
				return retval;
			}
		}

		/// <summary>
		/// Copies a user parameter response into the contact, routed by segment type. HIBPA
		/// replaces all bank data, HIUPA clears account data and stores the segment as user data,
		/// HIUPD adds one account, and anything else is appended to bank data. Order matters: an
		/// HIBPA segment clears BankData, so other segments appended earlier in the same response
		/// are dropped.
		/// </summary>
		private static void ApplyUserParameterData(BACTransaction transaction, BACContact contact)
		{
			foreach (BACSegment segment in transaction.ResponseSegments)
			{
				string type = segment.Type;
				if (type.Equals(TypeDescription.HIBPA))
				{
					contact.BankData.Clear();
					contact.BankData.Add(segment);
				}
				else if (type.Equals(TypeDescription.HIUPA))
				{
					contact.AccountData.Clear();
					contact.AccountData.UserData = segment;
				}
				else if (type.Equals(TypeDescription.HIUPD))
				{
					BACAccount account = new BACAccount(contact, segment);
					contact.AddCustomAccount(account);
				}
				else
				{
					contact.BankData.Add(segment);
				}
			}
		}
		
		/// <summary>
		/// Opens the dialog without contacting a server for the protocol messages themselves. It
		/// queues HKIDN and HKVVB transactions, runs Login and ProcessHKVVB, fills in the missing
		/// acknowledgements, then applies any user parameter data and records two-step status.
		/// Protocol errors become a failed message acknowledgement, while HTML and network errors
		/// propagate.
		/// </summary>
		public virtual BACMessage Connect(BACContact contact, IBACSecurity security)
		{
			this.contact = contact;
			this.security = security;
			
			BACMessage response = new BACMessage();

			BACTransaction transHKIDN = null;
			BACTransaction transHKVVB = null;

			try
			{
				// Both transactions are kept in locals so acknowledgements can be attached after
				// Login. If assembling HKIDN throws, transHKIDN stays null, which is why the catch
				// checks it.
				transHKIDN = response.AddTransaction(AssembleHKIDN(this.contact));
				transHKVVB = response.AddTransaction(AssembleHKVVB(this.contact));

				if (!IsAnonymous())
				{
					Login();
				}

				// The identification order is acknowledged only after Login returns; a Login that
				// throws an HbciException leads to the catch branch instead.
				transHKIDN.Acknowledgement = Acknowledgement(TypeDescription.HIRMG, "10", "Auftrag entgegengenommen");

				ProcessHKVVB(transHKVVB);

				// Only fills the HKVVB status if ProcessHKVVB did not set its own.
				if (transHKVVB.Acknowledgement == null)
				{
					string[,] response0110 = new string[2, 2] { 
						{ "0110", "Dialog beendet" }, 
						{ "", "" }
					};
					
					transHKVVB.Acknowledgement = Acknowledgement(TypeDescription.HIRMS, response0110);
				}
				
				response.Acknowledgement = Acknowledgement(TypeDescription.HIRMG, "0010", "Nachricht entgegengenommen");
				// Segment numbers are assigned after all acknowledgement segments exist, so the
				// status segments are numbered as well.
				response.RenumberSegments();
			
				foreach (BACTransaction t in response.Transactions)
				{
					// Only transactions whose order segment is HKUPD feed ApplyUserParameterData;
					// Connect itself queues only HKIDN and HKVVB.
					if (t.OrderSegment.Type == TypeDescription.HKUPD)
					{
						// new user parameter data results in a complete rebuild of all account info
						ApplyUserParameterData(t, contact);
					}
					
					if (t.Acknowledgement != null)
					{
						BACStatusSegment new_acknowledgement = new BACStatusSegment(t.Acknowledgement);
						// A transaction status carrying code 0x0f50 is handed to the contact as
						// the two-step transaction status segment.
						if (new_acknowledgement.SeekStatusCode(0x0f50))
						{
							contact.SetTwoStepTransactionStatusSegment(new_acknowledgement);
						}
					}
				}
			}
			// A rejected order is acknowledged with a standard 9950 response which at least can be displayed
			// as an error.
			catch (HbciErrors.HbciException bse)
			{
				if (transHKIDN != null)
				{
					// The exception's own code/text rows become the identification transaction's
					// status, so the caller sees the specific reason.
					transHKIDN.Acknowledgement = Acknowledgement(TypeDescription.HIRMS, bse.GetResponse());
				}
				
				response.Acknowledgement = Acknowledgement(TypeDescription.HIRMG, "9950", "Fehler bei der Auftragsverarbeitung");
			}
			catch (ScraperException hapee)
			{
				// HTML parsing failures are wrapped in a BACException that keeps the original as
				// inner exception.
				string message = String.Format("Syntax error in HTML code: {0}", hapee.Message);
				BACException bacError = new BACException(message, hapee);
				throw bacError;
			}
			catch (System.Net.WebException)
			{
				// Rethrown here so that the general handler below neither traces nor alters
				// network failures.
				throw;
			}
			// Anything else is internal.
			catch (Exception e)
			{
				// Unexpected exceptions are traced at error level and rethrown unchanged.
				BACMonitor.Trace(BACMonitorTraceLevel.Error, "", e);
				throw;
			}

			return response;
		}
	
		/// <summary>
		/// Builds one balance response segment per account row in the current HTML page. The XPath
		/// for account rows comes from a resource set named after the namespace plus the order
		/// type, for example ".HKSAL". The response type swaps the first two letters, so HKSAL
		/// becomes HISAL, and keeps the order's version.
		/// </summary>
		protected virtual void ExecuteHKSAL(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction, bool fAllAccounts)
		{
			ResourceSet rs = new ResourceManager(GetType().Namespace + "." + transaction.OrderSegment.Type, Assembly.GetExecutingAssembly()).GetResourceSet(CultureInfo.InvariantCulture, true, false);
			// The resource set is read with the invariant culture, so the "AccountView" expression
			// is the same for every UI language.
			HtmlNodeCollection accountNodes = currentDoc.DocumentNode.SelectNodes(rs.GetString("AccountView"));
			
			foreach (HtmlNode accountNode in accountNodes)
			{
				BACSegment segment = new BACSegment("HI" + transaction.OrderSegment.Type.Substring(2), transaction.OrderSegment.Version);
				BACSyntax syntax = new BACSyntax();
				BACSyntaxSegment syntaxSegment = syntax.FindSegment(segment.Type, segment.Version);
				
				// itemRepeat counts how many following elements still belong to the last multipart
				// group, and elementArray is that group's name used as a prefix.
				int itemRepeat = 0;
				string elementArray = null;
                
				foreach (BACSyntaxElement el in syntaxSegment.SyntaxElements)
				{
					switch (el.Format)
					{
						// A multipart element emits nothing itself; it only opens a group. For
						// example, a multipart "Saldo" with MinLength 2 makes the next two
						// elements trace as "Saldo:<name>", after which the prefix is cleared.
						case BACFormatType.Multipart:
							{
								itemRepeat = el.MinLength;
								elementArray = el.Name;
								break;
							}
						default:
							{
								string fieldSpec = el.Name;
								if (!String.IsNullOrEmpty(elementArray))
								{
									fieldSpec = elementArray + ":" + fieldSpec;
								}
						
								BACMonitor.Trace(BACMonitorTraceLevel.Internal, "Account Information:" + fieldSpec);
								
								if (itemRepeat > 0)
								{
									itemRepeat--;
									// When the group count reaches zero the prefix is dropped, so
									// later elements are traced under their own names.
									if (itemRepeat == 0)
									{
										elementArray = null;
									}
								}
								break;
							}
					}
				}
				
				transaction.ResponseSegments.Add(segment);
			}
		}
		
		/// <summary>
		/// Looks up only the first entry of elementName; any further path parts are not used for
		/// the search.
		/// </summary>
		private static BACSyntaxElement GetElement(string[] elementName, BACSyntaxSegment searchDomain)
		{
			return searchDomain.SyntaxElements.FindElementByName(elementName[0]);
		}
		
		public void CheckOrderWithBPDSegment(BACSegment order, BACSegment bpdSegment)
		{
			// The purpose is to check if the segment can actually be processed as defined in the 
			// fixed bank parameters.

			bpdSegment.Verify();
			
			// Each case throws an HbciException with code "999" and a user message when the order
			// breaks a BPD rule. Types listed without a body, and any type not listed, pass once
			// Verify has succeeded.
			switch (order.Type)
			{
				case TypeDescription.HKSAL:
				case TypeDescription.HKMOB:
				case TypeDescription.HKWPD:
				case TypeDescription.HKDAB:
				case TypeDescription.HKDAE:
				case TypeDescription.HKKAU:
					break;
				
				case TypeDescription.HKKAZ:
					{
						// A missing start date defaults to today. The end value must not lie after
						// the start, so with start 10 days ago an end 5 days ago is rejected,
						// while an end 12 days ago passes.
						DateTime startDate = (DateTime)(order["Startdatum", 1] ?? DateTime.Today);
						DateTime? endDate = (DateTime?)order["Maximaler Leseumfang", 1];
						
						if (endDate != null && endDate > startDate)
						{
							throw new HbciErrors.HbciException("999", "Das Datum des letzten zu ladenden Umsatzes darf nicht groesser als das Datum des ersten sein");
						}
						
						if (startDate > DateTime.Today)
						{
							throw new HbciErrors.HbciException("999", "Ein einlesbarer Zeitraum im Zukunft ist nicht vorgesehen.");
						}
						
						if (endDate > DateTime.Today)
						{
							throw new HbciErrors.HbciException("999", "Ein einlesbarer Zeitraum im Zukunft ist nicht vorgesehen.");
						}

						// With a BPD limit of 90 days, an end date 100 days back is rejected and
						// one 80 days back passes. A missing limit or end date skips the check.
						int? nDaysMax = (int?)bpdSegment[TypeDescription.HIKAZS, "Umsatz Lesen max Tage"];
						if (nDaysMax != null && endDate != null)
						{
							if (endDate.Value < DateTime.Today.AddDays(-nDaysMax.Value))
							{
								throw new HbciErrors.HbciException("999", "Historische Buchungen maximal fuer " + nDaysMax + " Tage");
							}
						}
						
						bool? fEntryCountAllowed = (bool?)bpdSegment[TypeDescription.HIKAZS, "Eingabe Anzahl Eintraege erlaubt"];
						int? maxEntries = (int?)order["Maximale Anzahl Eintraege", 1];
						// Comparing the nullable flag with false means a missing BPD flag counts
						// as allowed; only an explicit false rejects a maximum entry count.
						if (maxEntries != null && fEntryCountAllowed == false)
						{
							throw new HbciErrors.HbciException("999", "Die Angabe einer maximalen Anzahl von Eintraegen wird nicht unterstuetzt.");
						}

						bool? fEmptyDisplay = (bool?)bpdSegment[TypeDescription.HIKAZS, "Leeranzeige unterstuetzt"];
						bool? fInfoOnlyRequested = (bool?)order["Nur die Information ob Umsaetze vorhanden sind", 1];
						bool fInfoOnly = fInfoOnlyRequested == true;
						
						// An info-only request is rejected in every case; the empty-display flag
						// only decides which of the two messages is thrown.
						if (fInfoOnly)
						{
							if (fEmptyDisplay == false)
							{
								throw new HbciErrors.HbciException("999", "Der gewaehlte Kontoauszugsabrufmodus wird in den Kontoparametern nicht unterstuetzt.");
							}
							throw new HbciErrors.HbciException("999", "Im Transaktionsparameter 'Spezialverwendung' bitte das Datenelement 'Umsaetze nur bis Datum des letzten Abrufs (Aktualisierung)' waehlen.");
						}
						break;
					}

				case TypeDescription.HKTAN:
					{
						DateTime? nextTANmediumDate = (DateTime?)order["Termin fuer die Aktivierung des naechsten TAN-Generators", 1];
						// The activation date is mandatory and may be today but not in the past.
						if (nextTANmediumDate == null)
						{
							throw new HbciErrors.HbciException("999", "Das Datum fehlt fuer die Aktivierung des naechsten TAN-Generators.");
						}
						
						if (nextTANmediumDate < DateTime.Today)
						{
							throw new HbciErrors.HbciException("999", "Das Datum fuer die Aktivierung des naechsten TAN-Generators ist keinen Datum in die Vergangene.");
						}
						
						int nDaysMin = (int)bpdSegment[TypeDescription.HITANS, "Nutzungszeitraum min. Tage"];
						int nDaysMax = (int)bpdSegment[TypeDescription.HITANS, "Modulanteil max. Tage"];
						// Lead time is counted in whole days from today. With a minimum of 7 and a
						// maximum of 30, activation in 10 days passes, in 3 days fails the minimum
						// and in 40 days fails the maximum. The casts to int require both BPD
						// values to be present.
						TimeSpan leadTime = nextTANmediumDate.Value.Subtract(DateTime.Today);
						
						if (leadTime.Days > nDaysMax)
						{
							throw new HbciErrors.HbciException("999", "Das Datum von dem Besuchsgang hinweg nach voreinander konnte nicht mehr als " + nDaysMax.ToString() + " Tage.");
						}
						
						if (leadTime.Days < nDaysMin)
						{
							throw new HbciErrors.HbciException("999", "Einhaltung " + nDaysMin.ToString() + " Tage Minimum Besitzzeit vor Abloesung des bisherigen Medium.");
						}
						
						// After the date checks a TAN order is also checked with the transfer
						// rules, so it needs the same purpose-line, text key and country fields.
						CheckTransferOrder(order, bpdSegment);
						break;
					}

				case TypeDescription.HKUEB:
					CheckTransferOrder(order, bpdSegment);
					break;
				
				case TypeDescription.HKTUE:
					CheckTransferOrder(order, bpdSegment);
					break;

				case TypeDescription.HKSPA:
					{
						string combined = "";
						// Joins at most eight security profile fragments, numbered 1 to 8, and
						// stops at the first missing one.
						for (int i = 1; i < 9; i++)
						{
							string frag = (string)bpdSegment[TypeDescription.HISPAS, "Sicherheitsprofil fuer das PIN/TAN-Verfahren:" + i];
							if (frag == null) break;
							combined += frag;
						}
							
						// At least be sure to have the TAN-delivery method we want
						if (combined != "" && combined.Contains(Convert.ToString(order["Unterstuetztes Sicherheitsverfahren", 1])) == false)
						{
							throw new HbciErrors.HbciException("999", "TAN-Verfahren nicht unterstuetzt");
						}
						
						// These casts are to non-nullable bool, so each parameter must exist in
						// the BPD segment; unboxing a null throws NullReferenceException, which
						// Execute traces and rethrows.
						bool twostepEnabled = (bool)bpdSegment[TypeDescription.HISPAS, "Unterstuetzte HBCI-Verfahren"];
						if (!twostepEnabled)
						{
							if (order["Aktiv gesetzte TAN-Verfahren", 1] != null)
							{
								throw new HbciErrors.HbciException("999", "TAN-Verfahren nicht unterstuetzt");
							}
						}

						bool itanEnabled = (bool)bpdSegment[TypeDescription.HISPAS, "iTAN-Modi Anzeige ist unterstuetzt"];
						if (!itanEnabled)
						{
							if (order["Aktiv gesetzte iTAN-Modi", 1] != null)
							{
								throw new HbciErrors.HbciException("999", "iTAN Modi nicht unterstuetzt");
							}
						}

						bool tanMediumRequired = (bool)bpdSegment[TypeDescription.HISPAS, "Bezeichnung des TAN-Mediums erforderlich"];
						if (tanMediumRequired)
						{
							if (order["Bezeichnung des TAN-Mediums", 1] == null)
							{
								throw new HbciErrors.HbciException("999", "Die Bezeichnung des TAN-Mediums fehlt.");
							}
						}
						break;
					}

				case TypeDescription.HKAUB:
					CheckTransferOrder(order, bpdSegment);
					break;

				case TypeDescription.HKEKA:
					{
						// Same date and range rules as HKKAZ, but the entry-count flag below is
						// cast to non-nullable bool, so a missing flag throws instead of counting
						// as allowed.
						DateTime startDate = (DateTime)(order["Startdatum", 1] ?? DateTime.Today);
						DateTime? endDate = (DateTime?)order["Maximaler Leseumfang", 1];
						
						if (endDate != null && endDate > startDate)
						{
							throw new HbciErrors.HbciException("999", "Das Datum des letzten zu ladenden Umsatzes darf nicht groesser als das Datum des ersten sein");
						}
						
						if (startDate > DateTime.Today)
						{
							throw new HbciErrors.HbciException("999", "Ein einlesbarer Zeitraum im Zukunft ist nicht vorgesehen.");
						}
						
						if (endDate > DateTime.Today)
						{
							throw new HbciErrors.HbciException("999", "Ein einlesbarer Zeitraum im Zukunft ist nicht vorgesehen.");
						}

						int? nDaysMax = (int?)bpdSegment[TypeDescription.HIEKAS, "Umsatz Lesen max Tage"];
						if (nDaysMax != null && endDate != null)
						{
							if (endDate.Value < DateTime.Today.AddDays(-nDaysMax.Value))
							{
								throw new HbciErrors.HbciException("999", "Historische Buchungen maximal fuer " + nDaysMax + " Tage");
							}
						}
						
						bool fEntryCountAllowed = (bool)bpdSegment[TypeDescription.HIEKAS, "Eingabe Anzahl Eintraege erlaubt"];
						int? maxEntries = (int?)order["Maximale Anzahl Eintraege", 1];
						if (maxEntries != null && !fEntryCountAllowed)
						{
							throw new HbciErrors.HbciException("999", "Die Angabe einer maximalen Anzahl von Eintraegen wird nicht unterstuetzt.");
						}
						break;
					}

				case TypeDescription.HKQTG:
					{
						// Only the maximum-entry rule applies here, and a missing BPD flag again
						// counts as allowed.
						bool? fEntryCountAllowed = (bool?)bpdSegment[TypeDescription.HIQTGS, "Eingabe Anzahl Eintraege erlaubt"];
						int? maxEntries = (int?)order["Maximale Anzahl Eintraege", 1];
						if (maxEntries != null && fEntryCountAllowed == false)
						{
							throw new HbciErrors.HbciException("999", "Die Angabe einer maximalen Anzahl von Eintraegen wird nicht unterstuetzt.");
						}
						break;
					}

				default:
					break;
			}
		}

		/// <summary>
		/// Reads account number, subaccount, country code and bank code under a given group prefix,
		/// each from its first occurrence. Missing elements stay null.
		/// </summary>
		private static BankReference ReadBankReference(BACSegment segment, string prefix)
		{
			return new BankReference()
			{
				Code = (string)segment[prefix + ":Kontonummer", "1"],
				Label = (string)segment[prefix + ":Unterkontomerkmal", "1"],
				CountryCode = (string)segment[prefix + ":kik.Laenderkennzeichen", "1"],
				BankCode = (string)segment[prefix + ":kik.Kreditinstitutscode", "1"]
			};
		}

		/// <summary>
		/// Reads the transfer fields from an order segment and enforces the purpose-line limit. The
		/// (decimal) cast requires the amount value to be present.
		/// </summary>
		private BpdDescriptor ReadDescriptor(BACSegment segment, int maxLines)
		{
			BpdDescriptor descriptor = new BpdDescriptor();
			descriptor.Bank = ReadBankReference(segment, "Kontoverbindung Auftraggeber");
			descriptor.Account = ReadBankReference(segment, "Kontoverbindung Empfaenger");
			descriptor.AccountType = (string)segment["Kontoart", 1];
			descriptor.Product = (string)segment["Produktbezeichnung", 1];
			descriptor.Limit = (decimal)segment["Betrag", "Wert"];
			descriptor.Iban = (string)segment["Kontoverbindung international", "IBAN"];
			descriptor.LastSegmentId = (string)segment["Textschluessel", 1];
			descriptor.Restrictions = new List<string>();

			string line = null;
			bool trailing = true;
			for (int i = 99; i >= 1; i--)
			{
				line = (string)segment["Verwendungszweck", "Zeile " + i.ToString()];
				if (line != null && line.Length > 0)
				{
					trailing = false;
				}
				if (!trailing)
				{
					descriptor.Restrictions.Insert(0, line);
				}
			}

			// A count over the BPD maximum is rejected, so with maxLines 2 the example above
			// throws.
			if (descriptor.Restrictions.Count > maxLines)
			{
				throw new HbciErrors.HbciException("999", "Der Verwendungszweck darf hoechstens " + maxLines.ToString() + " Zeilen umfassen.");
			}

			return descriptor;
		}

		private void CheckTransferOrder(BACSegment order, BACSegment bpdSegment)
		{
			// The permitted number of purpose lines comes from the HIUEBS parameters, even when
			// the calling order type is HKTAN, HKTUE or HKAUB.
			BpdDescriptor descriptor = ReadDescriptor(order, (int)bpdSegment[TypeDescription.HIUEBS, "Anzahl Verwendungszweckzeilen"]);

			// Walks the allowed text keys numbered 1 upward. A match ends the loop, while reaching
			// an unset key before any match rejects the order.
			for (int i = 1; i < 100; i++)
			{
				string allowedKey = (string)bpdSegment[TypeDescription.HIUEBS, "Zulaessige Textschluessel:" + i];
				if (allowedKey == null)
				{
					throw new HbciErrors.HbciException("999", "Der Textschluessel ist nicht zulaessig.");
				}
				if (descriptor.LastSegmentId == allowedKey)
				{
					break;
				}
			}

			// Both sender and recipient country codes must parse as integers equal to the
			// contact's code. A null or non-numeric code makes int.Parse throw, which Execute
			// traces and rethrows rather than acknowledging.
			if (int.Parse(descriptor.Account.CountryCode) != contact.CountryCode || int.Parse(descriptor.Bank.CountryCode) != contact.CountryCode)
			{
				throw new HbciErrors.HbciException("999", "Auslaendische Bankverbindungen werden nicht unterstuetzt.");
			}

			// A domestic transfer still needs the recipient's bank code.
			if (string.IsNullOrEmpty(descriptor.Account.BankCode))
			{
				throw new HbciErrors.HbciException("999", "Die Bankleitzahl des Empfaengers fehlt.");
			}
		}

		/// <summary>
		/// Execute order request.
		/// </summary>
		/// <param name="segment">Segment.</param>
		/// <returns>Response.</returns>
		public virtual BACMessage Execute(BACSegment segment)
		{
			// Wraps one order segment in a new message and transaction, resolves the executing
			// account and its best BPD segment, validates the order and dispatches on its type.
			// Protocol errors become the transaction's status rows, and the message status is
			// derived afterwards from the evaluated result.
			BACMessage response = new BACMessage();
			BACTransaction transaction = response.AddTransaction(segment);
			// The default transaction status is "Dialog beendet". Only HKSAL, HKKAZ, HKWPD and
			// HKDAB switch to "Auftrag ausgefuehrt" before running.
			string[,] transactionResponse = 
			{
				{ "0100", "Dialog beendet" }
			};
			string[,] executedResponse = 
			{
				{ "0020", "Auftrag ausgefuehrt" }
			};
			
			try
			{
				BACAccount executingAccount = contact.GetExecutingAccount(segment);
				
				if (executingAccount == null)
				{
					// An order that names no known account is rejected with 3955 before any BPD
					// lookup.
					throw new HbciErrors.HbciException("3955", "Fehler in Abschnittsreferenz", "Die in Konto/Depot erwaehnte Bankverbindung ist dem Benutzer unbekannt");
				}
				
				BACSegment bpdSegment = executingAccount.FindOptimalBPDSegment(segment.Type);
				
				if (bpdSegment == null)
				{
					throw new HbciErrors.HbciException("3955", "Fehler in Abschnittsreferenz", "Das Konto unterstuetzt diesen Befehl nicht!");
				}
				
				// Validation runs before dispatch, so a rejected order never reaches an Execute
				// method.
				CheckOrderWithBPDSegment(transaction.OrderSegment, bpdSegment);
				bool fAllAccounts = false;
	
				switch (segment.Type)
				{
					case TypeDescription.HKSAL:
						transactionResponse = executedResponse;
						// Cast to non-nullable bool, so an HKSAL order without this element throws
						// and ends up in the general handler.
						fAllAccounts = (bool)transaction.OrderSegment["Saldo aller Konten abrufen", 1];
						ExecuteHKSAL(bpdSegment, executingAccount, transaction, fAllAccounts);
						break;
					
					case TypeDescription.HKKAZ:
						{
							transactionResponse = executedResponse;
							// Missing dates are passed on as DateTime.MinValue rather than null.
							DateTime startDate = (DateTime)(transaction.OrderSegment["Startdatum", 1] ?? DateTime.MinValue);
							DateTime endDate = (DateTime)(transaction.OrderSegment["Maximaler Leseumfang", 1] ?? DateTime.MinValue);
							
							fAllAccounts = false;
							// The nullable comparison treats a missing flag as false.
							if ((bool?)transaction.OrderSegment["Online Abruf aller Konten", 1] == true)
							{
								fAllAccounts = true;
							}
							
							ExecuteHKKAZ(bpdSegment, executingAccount, transaction, fAllAccounts, startDate, endDate);
						}
						break;
					
					case TypeDescription.HKWPD:
						transactionResponse = executedResponse;
						ExecuteHKWPD(bpdSegment, executingAccount, transaction);
						break;

					case TypeDescription.HKUEB:
						ExecuteHKUEB(bpdSegment, executingAccount, transaction);
						break;
					
					case TypeDescription.HKTUE:
						ExecuteHKTUE(bpdSegment, executingAccount, transaction);
						break;
					
					case TypeDescription.HKDAB:
						transactionResponse = executedResponse;
						
						ExecuteHKDAB(bpdSegment, executingAccount, transaction);
						
						int number = 0;
						// Each response segment with an empty payment reference gets an ID derived
						// from its own content by GenerateOrderId.
						foreach (BACSegment responseSegment in transaction.ResponseSegments)
						{
							if (String.IsNullOrEmpty((string)responseSegment["Zahlungsreferenz", 1]))
							{
								responseSegment["Zahlungsreferenz", 1] = GenerateOrderId(responseSegment);
							}
							
							number++;
						}
						break;
					
					case TypeDescription.HKDAE:
						{
							string Datumsauswahl = (string)transaction.OrderSegment["Gueltig abholbar ab Tag", "1"];
							// The date string is parsed into a CalendarDate. The "bis Tag" value
							// is cast to int, so the element must be present.
							CalendarDate codeDate = CalendarDate.Parse(Datumsauswahl);

							int dTimeLimitTo1 = (int)transaction.OrderSegment["Gueltig abholbar bis Tag", "1"];
							string dTimeLimitType = (string)transaction.OrderSegment["Zeitbegrenzungsart", "1"];

							// An invalid calendar date is rejected here. Only a valid one
							// continues on to the deadline and weekday checks.
							if (!codeDate.IsValid())
							{
								throw new HbciErrors.HbciException("0199", "Das Datum fuer die Frist kann nicht angegeben werden.");
							}
							
							// With "Frist" the value must equal the date's day of month, for
							// example 15 for the 15th. With "Wochentag" it is read as a DayOfWeek,
							// where 3 means Wednesday, so the date must fall on that weekday. Any
							// other limit type skips both checks.
							if (dTimeLimitType == "Frist")
							{
								if (dTimeLimitTo1 != codeDate.Day)
								{
									throw new HbciErrors.HbciException("0199", "Gueltigkeitsdauer muss im vorgegebener Anzahl vor Faelligkeit ein.");
								}
							}
							else if (dTimeLimitType == "Wochentag")
							{
								if ((DayOfWeek)dTimeLimitTo1 != codeDate.GetWeekday())
								{
									throw new HbciErrors.HbciException("0199", "Der Wochentag passt nicht zum Datum.");
								}
							}
							
							ExecuteHKDAE(bpdSegment, executingAccount, transaction);
							break;
						}
					
					case TypeDescription.HKDAN:
						ExecuteHKDAN(bpdSegment, executingAccount, transaction);
						break;
					
					case TypeDescription.HKDAL:
						ExecuteHKDAL(bpdSegment, executingAccount, transaction);
						break;
					
					case TypeDescription.HKKDM:
						ExecuteHKKDM(bpdSegment, executingAccount, transaction);
						break;
					
					case TypeDescription.HKAUB:
						ExecuteHKAUB(bpdSegment, executingAccount, transaction);
						break;
					
					case TypeDescription.HKCCS:
						ExecuteHKCCS(bpdSegment, executingAccount, transaction);
						break;
					
					case TypeDescription.HKKAU:
						ExecuteHKKAU(bpdSegment, executingAccount, transaction);
						break;
					
					case TypeDescription.HKEKA:
						ExecuteHKEKA(bpdSegment, executingAccount, transaction);
						break;
					
					case TypeDescription.HKQTG:
						ExecuteHKQTG(bpdSegment, executingAccount, transaction);
						break;
					
					case TypeDescription.HKDKA:
						ExecuteDKKKS(bpdSegment, executingAccount, transaction);
						break;
					
					case TypeDescription.HKDKU:
						ExecuteDKKKU(bpdSegment, executingAccount, transaction, (DateTime)(transaction.OrderSegment["Startdatum", 1] ?? DateTime.MinValue), (DateTime)(transaction.OrderSegment["Maximaler Leseumfang", 1] ?? DateTime.MinValue));
						break;
					
					case TypeDescription.HKDUM:
						ExecuteDKBUM(bpdSegment, executingAccount, transaction);
						break;
					
					case TypeDescription.HKDBK:
						ExecuteDKBKU(bpdSegment, executingAccount, transaction);
						break;
					
					case TypeDescription.HKDKD:
						ExecuteDKBKD(bpdSegment, executingAccount, transaction);
						break;

					case TypeDescription.HKSPA:
						ExecuteHKSPA(bpdSegment, executingAccount, transaction);
						break;

					default:
						// Unknown order types throw NotImplementedException, which the general
						// handler traces and rethrows rather than acknowledging.
						throw new NotImplementedException();
				}

				// An Execute method that already set its own status keeps it; otherwise the chosen
				// default is used.
				if (transaction.Acknowledgement == null)
				{
					transaction.Acknowledgement = Acknowledgement(TypeDescription.HIRMS, transactionResponse);
				}
			}
			catch (HbciErrors.HbciException bse)
			{
				// For codes starting with '3', the exception rows are used as they are if any row
				// code starts with '0'. Otherwise the default status row is prepended. For
				// example, a single row 3955 becomes two rows: the default row, then 3955.
				if (bse.GetStatusCode()[0] == '3')
				{
					bool fTransactionFailure = false;
					
					for (int f = 0; f < bse.GetResponse().GetLength(0); f++)
					{
						if (bse.GetResponse()[f, 0][0] == '0')
						{
							fTransactionFailure = true;
							break;
						}
					}
					
					if (fTransactionFailure)
					{
						transaction.Acknowledgement = Acknowledgement(TypeDescription.HIRMS, bse.GetResponse());
					}
					else
					{
						// The array gets one extra row and at least two columns, so the prepended
						// code and text always fit.
						string[,] adulteratedResponse = new string[bse.GetResponse().GetLength(0) + 1, Math.Max(2, bse.GetResponse().GetLength(1))];
	
						adulteratedResponse[0, 0] = transactionResponse[0, 0];
						adulteratedResponse[0, 1] = transactionResponse[0, 1];
	
						for (int q = 0; q < bse.GetResponse().GetLength(0); q++)
						{
							for (int r = 0; r < bse.GetResponse().GetLength(1); r++)
							{
								adulteratedResponse[q + 1, r] = bse.GetResponse()[q, r];
							}
						}
						
						transaction.Acknowledgement = Acknowledgement(TypeDescription.HIRMS, adulteratedResponse);
					}
				}
				else
				{
					transaction.Acknowledgement = Acknowledgement(TypeDescription.HIRMS, bse.GetResponse());
				}
			}
			catch (ScraperException hapee)
			{
				string message = String.Format("Syntax error in HTML code: {0}", hapee.Message);
				BACException bacError = new BACException(message, hapee);
				throw bacError;
			}
			// Anything else is internal.
			catch (Exception e)
			{
				BACMonitor.Trace(BACMonitorTraceLevel.Error, String.Format("Mapping Exception of type {0}, with message: {1}", e.GetType().Name, e.Message), e);
				throw;
			}
			
			// The message status follows the evaluated result. Codes below 3000 give 0010, below
			// 9000 give 3060, and the rest give 9050; a 3955 warning, for example, yields 3060.
			BACEvaluateResult result = response.Evaluate();

			if (result.GetStatusCode() < 3000)
			{
				response.Acknowledgement = Acknowledgement(TypeDescription.HIRMG, "0010", "Nachricht entgegengenommen");
			}
			else if (result.GetStatusCode() < 9000)
			{
				response.Acknowledgement = Acknowledgement(TypeDescription.HIRMG, "3060", "Bitte beachten Sie die enthaltenen Warnungen/Hinweise");
			}
			else
			{
				response.Acknowledgement = Acknowledgement(TypeDescription.HIRMG, "9050", "Die Nachricht enthaelt Fehler");
			}

			return response;
		}

		/// <summary>
		/// Builds one HISPA segment listing every account of the executing account's contact. The
		/// fields of each account are suffixed with a counter starting at 1. The IBAN is always
		/// generated with country "DE" from bank code and account number, and the BIC is looked up
		/// from that IBAN.
		/// </summary>
		protected virtual void ExecuteHKSPA(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
		{
			BlzInfo blz = new BlzInfo();
			BACSegment spa = new BACSegment(TypeDescription.HISPA, 1);
			
			int counter = 1;
			foreach (BACAccount i in executingAccount.Contact.Accounts)
			{
				spa["kti" + counter, "1"] = "DE";
				string iban = blz.GenerateIBAN("DE", i.BankCode, i.AccountNumber, null, null);
				bool hasBIC = false;
				string bic = blz.FindBIC(iban, ref hasBIC);
				spa["kik.KIK:" + counter, "2"] = bic;
				spa["Elementgruppe" + counter, "3"] = iban;
				spa["kid" + counter, "1"] = i.AccountNumber;
				spa["kik.unterkontomerkmal" + counter, "1"] = i.SubAccountNumber;
				spa["kik.laenderkennzeichen" + counter, "1"] = i.CountryCode;
				spa["kik.kreditinstitutscode" + counter, "1"] = i.BankCode;
				
				counter++;
			}
			
			transaction.ResponseSegments.Add(spa);
		}
		
		protected virtual void Logout(object scraper)
		{
		}
		
		/// <summary>
		/// Disconnect from the server.
		/// </summary>
		public virtual void Disconnect()
		{
			// Anonymous sessions skip both steps. Otherwise Reset runs in finally, so the session
			// is reset even when Logout throws, and the exception still reaches the caller.
			if (!IsAnonymous())
			{
				try
				{
					Logout(this);
				}
				finally
				{
					Reset();
				}
			}
		}

		/// <summary>
		/// Assembles the acknowledgement.
		/// </summary>
		/// <returns>The acknowledgement.</returns>
		protected static BACSegment Acknowledgement(string type, string code, string text)
		{
			// The segment type is the literal "HIRMS" followed by the given type.
			BACSegment segment = new BACSegment("HIRMS" + type, 0);
			// Line breaks and tabs become spaces and runs of whitespace collapse to one, so the
			// wrapped pieces hold no control characters.
			text = Regex.Replace(text, @"\r\n|\n\r|\n|\r|\t", " ");
			text = Regex.Replace(text, @"\s+", " ");

			string[] t = Utilities.WrapText(text, 80);

			// Each wrapped piece of at most 80 characters becomes its own "Return value n" element
			// with the same code, at most 99 of them. If WrapText yields three pieces, elements 1
			// to 3 are filled.
			for (int i = 0; i < t.Length && i < 99; i++)
			{
				string element = "Return value " + Convert.ToString(i + 1);
				segment[element, "1"] = code;
				segment[element, "2"] = t[i];
			}

			return segment;
		}
		
		/// <summary>
		/// Assembles the acknowledgement.
		/// </summary>
		/// <returns>The acknowledgement.</returns>
		protected static BACSegment Acknowledgement(string type, string[,] response)
		{
			// Takes rows of code, text and optional parameters. Rows with a null code are skipped.
			// Return value numbers run on across rows and stop before 99, so later rows may be cut
			// off once that limit is reached.
			BACSegment segment = new BACSegment("HIRMS" + type, 0);

			int w = 0;
			int i = 1;
			for (; w < response.GetLength(0); w++)
			{
				if (response[w, 0] != null)
				{
					string code = response[w, 0];
					string text = response[w, 1];
					text = Regex.Replace(text, @"\r\n|\n\r|\n|\r|\t", " ");
					text = Regex.Replace(text, @"\s+", " ");

					string[] t = Utilities.WrapText(text, 80);

					for (int j = 0; j < t.Length && i < 99; j++, i++)
					{
						string element = "Return value " + Convert.ToString(i);
						segment[element, "1"] = code;
						segment[element, "2"] = t[j];
					
						// Columns 2 to 11 become "Parameter 1" to "Parameter 10",
						// whitespace-normalised and cut to 35 characters. They are repeated on
						// every wrapped piece of the row.
						for (int k = 2; k < response.GetLength(1); k++)
						{
							if (response[w, k] != null && k < 12)
							{
								string k0 = response[w, k];
								k0 = Regex.Replace(k0, @"\r\n|\n\r|\n|\r|\t", " ");
								k0 = Regex.Replace(k0, @"\s+", " ");

								segment[element, "Parameter " + Convert.ToString(k - 1)] = (k0.Length > 35 ? k0.Substring(0, 35) : k0);
							}
						}
					}
				}
			}

			return segment;
		}
		
		/// <summary>
		/// Loads the BPD embedded for the scraper type when the list is still empty.
		/// </summary>
		/// <param name="scraperType">The type of the current session.</param>
		/// <param name="bpdSegments">A reference to the variable to populate.</param>
		public static void RetrieveBPDs(Type scraperType, ref BACSegments bpdSegments)
		{
			// Locks on the passed collection so concurrent callers sharing it load the resource at
			// most once. A collection that already holds segments is left untouched.
			lock (bpdSegments)
			{
				if (bpdSegments.Count == 0)
				{
					// The resource name is the scraper type's full name plus ".BPD.xml"; a missing
					// resource throws IOException.
					Stream compressedStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(scraperType.FullName + ".BPD.xml");
					
					if (compressedStream == null)
					{
						throw new IOException("BPD resource not found");
					}
					
					bpdSegments.Load(compressedStream);
				}
			}
		}

		public void RetrieveBPDs(ref BACSegments bpdSegments)
		{
			// Uses the runtime type, so each subclass loads its own embedded BPD resource.
			RetrieveBPDs(this.GetType(), ref bpdSegments);
		}
		

		protected static BACSegment AssembleHIUPA(BACContact contact)
		{
			// Builds a version 3 HIUPA segment with the contact's user ID and fixed UPD version
			// and usage values.
			BACSegment segment = new BACSegment("HIUPA", 3);
			
			segment["Benutzerkennung", 1] = contact.UserID;
			segment["UPD-Version", 1] = "1";
			segment["UPD-Verwendung", 1] = "0";
			
			return segment;
		}

		protected static BACSegment AssembleHKIDN(BACContact contact)
		{
			// Identification segment with the contact's country and bank code and fixed customer
			// ID, status and system ID values.
			BACSegment segment = new BACSegment("HKIDN", 2);
			
			segment["Kunden-/Identifikationsmerkmal der KI:kik.Laenderkennzeichen", "1"] = contact.CountryCode;
			segment["Kunden-/Identifikationsmerkmal der KI:kik.Kreditinstitutscode", "1"] = contact.BankCode;
			segment["Kunden-ID", 1] = "9999999999";
			segment["Kunden-ID Status", 1] = "1";
			segment["Systemkennung", 1] = "0";
			
			return segment;
		}

		protected static BACSegment AssembleHKVVB(BACContact contact)
		{
			BACSegment segment = new BACSegment("HKVVB", 3);
			
			// Missing stored bank or user parameter data sends version 0. AccountData itself is
			// dereferenced without a check and must exist.
			segment["BPD Version", 1] = contact.BankData == null ? 0 : contact.BankData.Version;
			segment["UPD Version", 1] = contact.AccountData.UserData == null ? 0 : contact.AccountData.UserData.Version;
			segment["Sprache", 1] = 0;
			
			AssemblyName v = Assembly.GetExecutingAssembly().GetName();
			
			segment["Produktbezeichnung", 1] = v.Name;
			string versionName = v.Version.ToString();
			if (versionName.Length > 5)
			{
				versionName = versionName.Replace(".","");
				if (versionName.Length > 5)
				{
					versionName = versionName.Substring(0, 5);
				}
				segment["Produktversion", 1] = versionName;
			}
			else
			{
				segment["Produktversion", 1] = versionName;
			}
			
			return segment;
		}

		/// <summary>
		/// Generates the order ID.
		/// </summary>
		/// <returns>The order ID.</returns>
		/// <param name="segment">Segment.</param>
		protected static string GenerateOrderId(BACSegment segment)
		{
			// Serialises the segment through BACDataObject and formats the string's hash code as
			// uppercase hex, so segments with equal serialised content get the same ID within a
			// process.
			BACDataObject o = new BACDataObject();
			o.ReadFromObject(segment);
			return o.GetString().GetHashCode().ToString("X", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Ensures that two payment segments match without any refutable fields, so confirmation
		/// by the server can take place.
		/// </summary>
		/// <returns><c>true</c>, if segment was equaled, <c>false</c> otherwise.</returns>
		/// <param name="segment1">Segment1.</param>
		/// <param name="segment2">Segment2.</param>
		/// <param name="comparisonList">Comparison list.</param>
		protected static bool EqualsSegment(BACSegment segment1, BACSegment segment2, object[,] comparisonList)
		{
			// Compares the listed fields pairwise and returns false at the first difference. When
			// both values are null the field must exist in segment1; otherwise ArgumentException
			// is thrown. The type of the first value picks the comparison, and a null first value
			// with a non-null second, or an unsupported type, reaches the final branch and throws.
			for (int i = 0; i < comparisonList.GetLength(0); i++)
			{
				object o1 = segment1[comparisonList[i, 0], comparisonList[i, 1]];
				object o2 = segment2[comparisonList[i, 0], comparisonList[i, 1]];

				if (o1 == null && o2 == null)
				{
					if (segment1.Exists(comparisonList[i, 0].ToString(), comparisonList[i, 1].ToString()))
					{
						continue;
					}
					else
					{
						throw new ArgumentException();
					}
				}
				else if (o1 is string)
				{
					if ((string)o1 != (string)o2)
					{
						return false;
					}
				}
				else if (o1 is decimal)
				{
					if ((decimal)o1 != (decimal)o2)
					{
						return false;
					}
				}
				else if (o1 is DateTime)
				{
					if ((DateTime)o1 != (DateTime)o2)
					{
						return false;
					}
				}
				else if (o1 is bool)
				{
					if ((bool)o1 != (bool)o2)
					{
						return false;
					}
				}
				else if (o1 is int)
				{
					if ((int)o1 != (int)o2)
					{
						return false;
					}
				}
				else
				{
					BACMonitor.Trace(BACMonitorTraceLevel.Error, "Class must be reviewed for use of this type!");
					throw new ArgumentException();
				}
			}
			return true;
		}
		protected static void FillStatement(IEnumerable<BACSwiftStatementLine> statementLines, BACSwiftStatement statement, DateTime startDate, DateTime endDate)
		{
			// This function ensures that the statement passed in contains the lines
			// from the source passed in, and assumes that it is populated with blank
			// balances, which may be updated inside
			if (endDate == DateTime.MinValue)
			{
				// A MinValue end date means no upper bound.
				endDate = DateTime.MaxValue;
			}

			// Opening balance is derived backwards from the closing balance. Say closing is 100,
			// start is day 3 and end is day 7, with lines of 10 on day 1, 20 on day 5 and 30 on
			// day 9. Opening becomes 100-20-30=50, closing becomes 100-30=70, and only the day 5
			// line is kept.
			statement.OpeningBalanceAmount = statement.ClosingBalanceAmount;
			statement.OpeningBalanceCurrencyCode = statement.ClosingBalanceCurrencyCode;

			foreach (BACSwiftStatementLine line in statementLines)
			{
				if (line.EntryDate >= startDate)
				{
					statement.OpeningBalanceAmount -= line.Amount;
					
					if (line.EntryDate <= endDate)
					{
						statement.StatementLines.Add(line);
						statement.ClosingBalanceDate = line.EntryDate;
					}
					else
					{
						statement.ClosingBalanceAmount -= line.Amount;
					}
				}
				else
				{
					// Lines before the start are not counted in the balances; the last such line
					// in enumeration order sets the opening date, which is day 1 in the example.
					statement.OpeningBalanceDate = line.EntryDate;
				}
			}
			
			// Without an earlier line, the opening date becomes the requested start. If no start
			// was requested, it is the day before the first kept line, or today when no lines were
			// kept.
			if (statement.OpeningBalanceDate == DateTime.MinValue)
			{
				if (startDate == DateTime.MinValue)  // takes requested period into account as an estimate
				{
					if (statement.StatementLines.Count == 0)
					{
						statement.OpeningBalanceDate = DateTime.Today;
					}
					else
					{
						statement.OpeningBalanceDate = statement.StatementLines[0].EntryDate.AddDays(-1);
					}
				}
				else
				{
					statement.OpeningBalanceDate = startDate;
				}
			}
			
			// Without a kept line, the closing date is the requested end, or the last kept line's
			// date or today when no end was requested.
			if (statement.ClosingBalanceDate == DateTime.MinValue)
			{
				if (endDate == DateTime.MaxValue)  // takes requested period into account as an estimate
				{
					if (statement.StatementLines.Count == 0)
					{
						statement.ClosingBalanceDate = DateTime.Today;
					}
					else
					{
						statement.ClosingBalanceDate = statement.StatementLines[statement.StatementLines.Count - 1].EntryDate;
					}
				}
				else
				{
					statement.ClosingBalanceDate = endDate;
				}
			}
		}
		
		/// <summary>
		/// Creates an empty statement for the account.
		/// </summary>
		/// <returns>The starter statement.</returns>
		public static BACSwiftStatement CreateEmptyStatement(BACAccount account)
		{
			// Builds a statement with zero balances in the account's currency. Opening and closing
			// share the same DateTime.Now stamp.
			BACSwiftStatement retval = new BACSwiftStatement();
			
			retval.TransactionReferenceNumber = HtmlWebScraper.DEFAULT_TRANSACTION_REFERENCE_NUMBER;
			if (String.IsNullOrEmpty(account.BankCode))
			{
				// Without a bank code the identification uses the fixed "ES:" prefix; otherwise it
				// is the bank code and account number joined by a colon.
				retval.AccountIdentificationCode = "ES:" + account.AccountNumber;
			}
			else
			{
				retval.AccountIdentificationCode = account.BankCode + ":" + account.AccountNumber;
			}
			
			retval.StatementNumber = HtmlWebScraper.DEFAULT_STATEMENT_NUMBER;
			retval.OpeningBalanceAmount = 0;
			retval.OpeningBalanceCurrencyCode = account.Currency;
			retval.OpeningBalanceDate = DateTime.Now;
			retval.ClosingBalanceAmount = retval.OpeningBalanceAmount;
			retval.ClosingBalanceCurrencyCode = account.Currency;
			retval.ClosingBalanceDate = retval.OpeningBalanceDate;

			return retval;
		}
		
		/// <summary>
		/// Gets the trace header for a message with a requisite contact id.
		/// </summary>
		/// <returns>The trace header.</returns>
		protected string GetTraceHeader()
		{
			// Uses the LogId of the base scraper, so traces from one session share a header.
			return BACMonitor.GetTraceHeader(LogId);
		}

		/// <summary>
		/// Gets or sets the parent window handle.
		/// </summary>
		/// <returns>The parent handle.</returns>
		public IntPtr ParentHandle
		{
			get { return _ParentHandle; }
			set { _ParentHandle = value; }
		}

		/// <summary>
		/// Gets the transport item.
		/// </summary>
		/// <value>The transport item.</value>
		public BACTransportItem TransportItem
		{
			get
			{
				// Exposes the base class's transport field directly; no copy is made.
				return base.m_aTransport;
			}
			set
			{
				base.m_aTransport = value;
			}
		}
	}
}
