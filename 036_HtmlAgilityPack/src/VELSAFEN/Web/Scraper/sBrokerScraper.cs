/*
 * Scrapes a web brokerage site and answers banking-protocol requests with its data: an account
 * listing for HKVVB and a SWIFT statement of holdings for HKWPD. Login fills and posts the site's
 * login form, and the overrides then read the shared currentDoc field, which each Load or Post
 * replaces. ProcessHKVVB relies on the page left by Login. s_broker_get_swift_holdings starts from
 * whatever page is current and navigates to the matching depot's page before reading rows. Every
 * fetched page passes through check_site_not_in_maintenance, which turns known maintenance banners
 * and error headings into exceptions.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

using VELSAFEN.Web;

using VELSAFEN.Net;
using VELSAFEN.Net.Swift;

using ErrorReporting;
using Parsing;

namespace VELSAFEN.Web.Scraper
{
	public class sBrokerScraper : BACWebScraper
	{
		/// <summary>
		/// Shared by all instances; each constructor passes it to RetrieveBPDs by reference, and
		/// ProcessHKVVB copies every segment it holds into the HKVVB response.
		/// </summary>
		private static BACSegments mBPDSegments = new BACSegments();

		private static Regex mDatePattern = new Regex(@"(\d{2}[-/\s]\d{2}[-/\s]\d{2}|\d{2}d\d{2}h\d{2}m0\d\d\d|0\d\d\d$)");
		/// <summary>
		/// Captures an optional sign marker and an amount ending in + or -. For example, " E-
		/// 1.234,56+" gives group 1 "E-" and group 2 "1.234,56+"; with no marker, two whitespace
		/// characters must surround the empty group.
		/// </summary>
		private static Regex mBalancePattern = new Regex(@"\s(E-|D-|)\s([\d.\,]+[+-])");
		private static char[] mKeywordTrim = { '\r', '\n', ' ' };

		/// <summary>
		/// ProcessHKVVB requires this exact token as the last space-separated word of each non-Visa
		/// account line and stores it as the account's KIK.3.8 value.
		/// </summary>
		private static string mPalceholderOriginalCode = "**OC**";

		//--------------------------------------------------------------
		public override List<ParameterInfo> Parameters
		{
			// Builds a new list on every read, so callers can change it without affecting later
			// reads; the one password parameter must be 5 to 10 characters.
			get
			{
				List<ParameterInfo> Parameters = new List<ParameterInfo>();
				Parameters.Add(new ParameterInfo
				{
					ID = "Passwort",
					Name = "Passwort",
					Info = "Ihr persönliches Passwort",
					Type = ParameterType.Password,
					MinLength = 5,
					MaxLength = 10,
					ShowCrypted = true,
					IsPassword = false
				});
				return Parameters;
			}
		}
		//--------------------------------------------------------------
		public sBrokerScraper()
		{
			// The ref argument lets RetrieveBPDs fill or replace the shared static segment list.
			this.RetrieveBPDs(ref mBPDSegments);
			// ElementsFlags is static HtmlAgilityPack state, so this change affects every document
			// parsed afterwards in the process. Removing first keeps Add from throwing on a
			// duplicate key when a second instance is constructed, and CanOverlap lets anchor
			// elements overlap other elements.
			HtmlAgilityPack.HtmlNode.ElementsFlags.Remove("a");
			HtmlAgilityPack.HtmlNode.ElementsFlags.Add("a", HtmlAgilityPack.HtmlElementFlag.CanOverlap);
		}
		//--------------------------------------------------------------
		protected override void Login()
		{
			// The start page must be checked before its form fields are filled.
			currentDoc = Load("https://www.s-broker.de");

			check_site_not_in_maintenance(currentDoc);

			// SafeSelectSingleNode is used so that a missing login field is reported by that
			// helper rather than surfacing here as a null reference.
			HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(currentDoc,
				"//form//input[@name='name']").SetAttributeValue("value", contact.UserID);
			HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(currentDoc,
				"//form//input[@name='password']").SetAttributeValue("value", security.getParameter("Passwort"));

			// Formular manuell zusammensetzen
			HtmlAgilityPack.HtmlNode form = HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(
				currentDoc, "//form");
			// The container's input and center elements are appended to the form node, so they are
			// included when the form is handed to Post together with the container.
			HtmlAgilityPack.HtmlNode container = HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(
				currentDoc, "//div[@class='container']");
			HtmlAgilityPack.HtmlNodeCollection elements = HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectNodes(
				currentDoc, "//div[@class='container']/input|//div[@class='container']/center");
			form.AppendChildren(elements);

			currentDoc = Post(form, container);

			// A failed or maintenance response is detected here, before ProcessHKVVB reads the
			// post-login page.
			check_site_not_in_maintenance(currentDoc);
		}

		//--------------------------------------------------------------
		protected override void Logout(object o)
		{
			// Only replaces currentDoc with the logout response; the argument is not used.
			currentDoc = Load("https://www.s-broker.de/Brk-Trial/LogoutBrokerage!logoutXceed.action");
		}

		//--------------------------------------------------------------
		protected override void ProcessHKVVB(BACTransaction transHKVVB)
		{
			// Anonymous sessions return before anything is added, so their response carries
			// neither BPD segments nor account data.
			if (IsAnonymous()) return;

			// 1. Generierte BPD-Einträge anfügen
			foreach (BACSegment segment in mBPDSegments)
				transHKVVB.ResponseSegments.Add(segment);

			// An editable password field still present after Login means the post-login page was
			// not reached, which is reported as a failed login.
			if (currentDoc.DocumentNode.SelectSingleNode("//input[@type='password' and not(@readonly)]") != null)
				throw new KeyValueTableException(BACErrorCode.BAC_CMD_LOGIN_FAILED,
					"Wahrscheinlich ist das Passwort nicht korrekt");

			// 2. Kontoinformationen parsen.

			string html = Utilities.HtmlDecode(
						HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(
							currentDoc, "//div[@class='BrkAccntInfo']").InnerText.Replace("&nbsp;", ""));

			// One balance is read from the account-info block and written into every account
			// segment produced below.
			Match balanceMatch = mBalancePattern.Match(html);

			if (!balanceMatch.Success)
				throw new ParseFailureException("Der S-Broker hat das Währungssymbol geändert!");

			// This first HIUPD segment uses the user ID as its account identifier, with fixed
			// currency "DEM" and overdraft limit "0.0", and is checked by Verify before being
			// added.
			BACSegment AccountInfo = new BACSegment("HIUPDs", 3);
			AccountInfo["KIK.KIK.3.1", 1] = contact.UserID;
			AccountInfo["KIK.Kontokorrentkredit.3.8", 1] = "DEM";
			AccountInfo["KIK.Kontokorrentkredit.3.9", 1] = "0.0";
			AccountInfo.Verify();

			transHKVVB.ResponseSegments.Add(AccountInfo);

			// Each matched font element is expected to hold one account line such as "Depot Mein
			// Depot EUR **OC**".
			HtmlAgilityPack.HtmlNodeCollection accounts =
				HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectNodes(
					currentDoc, "//span[@id='MKP_Results.rows:0.colRetOwn-Own']//span[not(child::span)]/font[not(@*)]");

			foreach (HtmlAgilityPack.HtmlNode account in accounts)
			{
				// Line breaks inside the text become spaces so the split below sees one line of
				// words.
				string accLine = account.InnerText.Trim(mKeywordTrim).Replace('\r', ' ').Replace('\n', ' ');

				// Lines beginning with "Visa" are skipped and produce no HIUPD segment.
				if (!accLine.StartsWith("Visa"))
				{
					// Splitting on runs of spaces keeps repeated spaces from producing empty
					// words.
					string[] parts = Regex.Split(accLine, " +");

					int length = parts.Length;

					// At least four words are needed: product, at least one name word, currency
					// and the closing token.
					if (length < 4) throw new
						KeyValueTableException("Kontostring enthält weniger Keywords als gedacht.",
						"Die Seite hat sich verändert.", "Es sind " + parts.Length);

					string last = parts[length - 1];
					if (!last.Equals(mPalceholderOriginalCode))
						throw new KeyValueTableException("Schlüsselwort (Inhaberschaft) nicht gefunden.",
							"Die Seite hat sich verändert.", "agefunden wurde: " + last);

					// For "Depot Mein Depot EUR **OC**": product is "Depot", the loop joins words
					// 1 to length-3 into "Mein Depot", and curr is "EUR". With exactly four words
					// the loop does not run and the name is word 1 alone.
					string product = parts[0];
					string targetproduct = parts[1];
					for (int i = 2; i < length - 2; i++)
					{
						targetproduct += ' ' + parts[i];
					}
					string curr = parts[length - 2];

					BACSegment newUpd = new BACSegment("HIUPDs", 3);
					newUpd["KIK.Kontoverb_Produktname.3.1", "Produktname"] = product;
					newUpd["KIK.Kontoverb_Produktname.3.2", "Produktzusatz"] = "";
					Utilities.ParseDecimal(curr);
					newUpd["KIK.KIK.3.1", 1] = contact.UserID;
					// The closing token itself becomes the account identifier part KIK.3.8.
					newUpd["KIK.KIK.3.8", 1] = last;

					// Saldo mit oder ohne Kennzeichen übernehmen
					if (string.IsNullOrEmpty(balanceMatch.Groups[1].Value))
					{
						// Without a sign marker, the whole amount, including its trailing sign,
						// goes to Saldo.3.1; with a marker, the marker goes to 3.2 and the amount
						// to 3.3.
						newUpd["KIK.Saldo.3.1", 1] = balanceMatch.Groups[2].Value;
					}
					else
					{
						newUpd["KIK.Saldo.3.2", 1] = balanceMatch.Groups[1].Value;
						newUpd["KIK.Saldo.3.3", 1] = balanceMatch.Groups[2].Value;
					}
					newUpd["KIK.Kontobezeichnung.3.1", 1] = targetproduct;

					// Registers HKWPD as an allowed order for this account, which routes holdings
					// requests for it to ExecuteHKWPD.
					Utilities.AppendTransactionsToUpd(newUpd, new string[] { "HKWPD" });

					transHKVVB.ResponseSegments.Add(newUpd);
				}
			}
		}

		//--------------------------------------------------------------
		protected override void ExecuteHKWPD(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
		{
			BACSegment reqSegment = transaction.OrderSegment;

			// Any of these three account fields being present in the order segment aborts the
			// request before any page is loaded.
			if (reqSegment["Kontoverbindung.Auftraggeberkonto.HKCAZ_7.1", 1] != null)
				throw new KeyValueTableException("Es ist ein Programmierfehler innerhalb der HBCI-Infrastruktur aufgetreten.",
							"Bitte Auftrag storniern und den Fehler 01713fd1370 melden.");

			if (reqSegment["Kontoverbindung_2.Auftraggeberkonto.HKCAZ_7.1", 1] != null)
				throw new KeyValueTableException("Es ist ein Programmierfehler innerhalb der HBCI-Infrastruktur aufgetreten.",
							"Bitte Auftrag storniern und den Fehler 01713fd1320 melden.");

			if (reqSegment["Kontoverbindung_3.Auftraggeberkonto.HKCAZ_7.1", 1] != null)
				throw new KeyValueTableException("Es ist ein Programmierfehler innerhalb der HBCI-Infrastruktur aufgetreten.",
							"Bitte Auftrag storniern und den Fehler 01713fd1508 melden.");

			// The response segment takes the version from the BPD entry, and version 4 alone
			// selects MT571; every other version gets MT535.
			BACSegment resSegment = new BACSegment("HIWPD", bpdSegment.Version);
			BACSwiftStatementOfHoldings.SwiftTypes swiftType = bpdSegment.Version == 4
				? BACSwiftStatementOfHoldings.SwiftTypes.MT571
				: BACSwiftStatementOfHoldings.SwiftTypes.MT535;

			BACSwiftStatementOfHoldings filteredSwift = s_broker_get_swift_holdings(currentDoc, executingAccount, swiftType);
			resSegment["AccountHoldings", 1] = filteredSwift;

			transaction.ResponseSegments.Add(resSegment);

			// An empty holdings list still returns the segment, acknowledged with 0020 plus
			// warning 2050; otherwise 0010 is used.
			if (filteredSwift.StatementOfHoldingsEntries.Count == 0)
				transaction.Acknowledgement = BACWebScraper.Acknowledgement("HIRMS", new[,] {
						{ "0020", "Auftrag ausgeführt."},
						{ "2050", "Leider wurden keine SWIFT-Datensätze gefunden." } });

			else
				transaction.Acknowledgement = BACWebScraper.Acknowledgement("HIRMS",
					"0010",
					"Auftrag ausgeführt.");
		}

		//--------------------------------------------------------------

		private BACSwiftStatementOfHoldings s_broker_get_swift_holdings(HtmlAgilityPack.HtmlDocument reqDoc, BACAccount executingAccount, BACSwiftStatementOfHoldings.SwiftTypes swiftType)
		{
			// The statement is always reported as a single page, "1/1".
			BACSwiftStatementOfHoldings swiftResult = new BACSwiftStatementOfHoldings(swiftType);

			swiftResult.PageNumber = "1/1";

			string statementPeriodString = HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(reqDoc,
				"//div[@class='balUnitsDataHdr']/table/tr/td[2]").InnerText.Trim();

			// .Value throws if the header cell is not parsable as a date.
			swiftResult.StatementPeriod = Utilities.ParseDate(statementPeriodString).Value;

			// The safekeeping account is written as bank code and account number joined by "/".
			swiftResult.SafekeepingAccount = executingAccount.BankCode + "/" + executingAccount.AccountNumber;

			// A "no holdings" notice returns the statement with period and account set but with no
			// entries and no final value.
			if (reqDoc.DocumentNode.SelectSingleNode("//div[@class='portfolioSummaryEnSO']/span[contains(text(), 'no holdings in this portfolio')]") != null)
				return swiftResult;

			// Auswahl der Depots
			HtmlAgilityPack.HtmlNodeCollection accountSelectors = HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectNodes(
				currentDoc, "//div[@class='portfolioMultiChoiceLine']/div[@class='holdingsChoiceLine']");

			// Both values are filled inside the row loop and read only by SetFinalValue after it.
			string currencyAggregate = "";
			decimal? finalSummary = null;

			bool success = false;
			HtmlAgilityPack.HtmlNodeCollection mP1 = null;
			HtmlAgilityPack.HtmlDocument NoBr = null;
			// The loop stops at the first selector row whose first span equals the account number,
			// and mP1 keeps that row's spans for later use. If no row matches, success stays false
			// and the exception below is thrown.
			foreach (HtmlAgilityPack.HtmlNode child in accountSelectors)
			{
				mP1 = HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectNodes(child, "div/span/span");
				string prodNr = mP1[0].InnerText;
				if (prodNr == executingAccount.AccountNumber)
				{
					// The depot's own page replaces currentDoc and is the page the detail rows are
					// read from.
					currentDoc = Load(HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(child, "div/span/a"));
					check_site_not_in_maintenance(currentDoc);

					HtmlAgilityPackExtensions.HtmlSelectBox lineCount = new HtmlAgilityPackExtensions.HtmlSelectBox(
						HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(currentDoc,
							"//select[@name='OEDE_DP_BROKER_LINESPERPAGE']"));

					// Sets the lines-per-page selection to option 4 before posting, and the posted
					// response is kept separately as NoBr.
					lineCount.SelectOption(4);

					HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(currentDoc,
						"//div[contains(@class, 'secondaryAction')]/span/a");

					// NoBr is the page the market values are read from; its rows are matched to
					// currentDoc's rows by index.
					NoBr = Post(currentDoc, "DefaultDisplayArea_3", "");
					check_site_not_in_maintenance(NoBr);

					success = true;

					break;
				}
			}

			if (success == false)
				throw new KeyValueTableException("Invalider Account-Selector", "Das Depot wurde nicht gefunden.");

			// Depot mit vorhandenen Wertpapieren.
			HtmlAgilityPack.HtmlNodeCollection accountExtendSubEntries = currentDoc.DocumentNode.SelectNodes(
				"//div[contains(@class, 'structuredProductsHoldings') and contains(@class, 'sphContentRow0')" +
				" or contains(@class, 'sphContentRow1') " +
				"and (not(@id) or (@id!='Scrollable_Container_Structured_Products_Liquidity_Data_Container_Header'))]");

			if (accountExtendSubEntries == null || accountExtendSubEntries.Count == 0)
				throw new KeyValueTableException("Extended Subentries existieren nicht.", "Die Seite hat sich verändert.");

			// The same XPath is used on NoBr, so row i here is expected to describe the same
			// security as row i of currentDoc.
			HtmlAgilityPack.HtmlNodeCollection accountMarketSubEntries = HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectNodes(NoBr,
							"//div[contains(@class, 'structuredProductsHoldings') and contains(@class, 'sphContentRow0')" +
							" or contains(@class, 'sphContentRow1') " +
							"and (not(@id) or (@id!='Scrollable_Container_Structured_Products_Liquidity_Data_Container_Header'))]");


			for (int i = 0; i < accountExtendSubEntries.Count; i++)
			{
				BACSwiftStatementOfHoldingsEntry swiftEntry = new BACSwiftStatementOfHoldingsEntry(swiftResult);

				// Summenzeile erreicht
				if (accountExtendSubEntries[i].SelectSingleNode(".//div[@class='portfolioTotalHoldingsValueInAccountCurrency']") != null)
					break;

				// Metadaten
				string _IdentificationOfSecurities = "";
				// The title attribute is wrapped by WrapTextBlock with arguments 3 and 35, and
				// each returned piece is joined with a trailing newline.
				foreach (string s in Utilities.WrapTextBlock(
					HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(accountExtendSubEntries[i],
					"div[contains(@class,'securityTitle')]/span").GetAttributeValue("title", ""), 3, 35))
					_IdentificationOfSecurities += s + "\n";
				swiftEntry.IdentificationOfSecurities = _IdentificationOfSecurities;

				// The total is taken from the second span of the matching selector row and is
				// parsed again on each iteration, giving the same result each time.
				finalSummary = Utilities.ParseDecimal(mP1[1].InnerText, ref currencyAggregate);

				decimal? securitiesQuantity = Utilities.ParseDecimal(HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(accountExtendSubEntries[i],
					"div[contains(@class,'amount')]/span").InnerText.Trim());

				// An unparsable quantity stops the whole statement with an exception, not just the
				// current row.
				if (securitiesQuantity == null)
					throw new ParseFailureException("Ausgelesene Wert ist nicht parsebar.");
				string securitiesDateOrQty = HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(accountExtendSubEntries[i],
					"td[3]/div/span").InnerText;

				// The third cell holds either the trading status text or a minimum amount followed
				// by a date, and that choice picks the branch.
				if (securitiesDateOrQty == "Available for trading")
				{
					string securityValue = HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(accountExtendSubEntries[i],
						"td[3]/div/span").InnerText.Contains("MT571") ? "1" : "2";

					// MT535 holds balances in a subentry, while MT571 stores them directly on the
					// entry.
					if (swiftType == BACSwiftStatementOfHoldings.SwiftTypes.MT535)
					{
						BACSwiftStatementOfHoldingsSubentry swiftSubentry = new BACSwiftStatementOfHoldingsSubentry();
						swiftSubentry.SetBalance("FREE", securityValue, "NOMINAL", securitiesQuantity.Value);
						swiftEntry.AddSubentry(swiftSubentry);
					}
					else
					{
						swiftEntry.SecuritiesQualifier = "AVLB";
						swiftEntry.SecuritiesType = securityValue;
						swiftEntry.SecuritiesQuantity = securitiesQuantity.Value;
					}
				}

				else
				{

					// A null date throws here, before the Substring below can use it.
					DateTime? matDate = Utilities.ParseDate(securitiesDateOrQty);

					if (matDate == null)
						throw new ParseFailureException("Ausgelesene Wert ist kein Datum.");

					// Keeps only the text before the date, found by its day and month (dd.MM.), so a
					// two- or four-digit year both fit, and drops "min.". For example,
					// "min. 1.000 EUR 31.12.25" leaves " 1.000 EUR ". If the date does not appear
					// in that form, IndexOf returns -1 and Substring throws.
					securitiesDateOrQty = securitiesDateOrQty.Substring(0, securitiesDateOrQty.IndexOf(matDate.Value.ToString("dd.MM."))).Replace("min.", "");

					string euroStuck = "";

					// ParseDecimal fills euroStuck with the currency found in the text; "EUR"
					// selects SHSP, and any other value selects SNOM.
					decimal? unicsQuantityParsing = Utilities.ParseDecimal(securitiesDateOrQty, ref euroStuck);

					if (unicsQuantityParsing == null)
						throw new ParseFailureException("Das andere Parsing ist gescheitert.");

					swiftEntry.PricePerUnitQualifier = "MLIN";
					swiftEntry.PricePerUnitAmount = unicsQuantityParsing.Value;
					swiftEntry.PricePerUnitCurrencyCode = euroStuck;
					string currencyType = euroStuck == "EUR" ? "SHSP" : "SNOM";

					if (swiftType == BACSwiftStatementOfHoldings.SwiftTypes.MT535)
					{
						BACSwiftStatementOfHoldingsSubentry swiftSubentry = new BACSwiftStatementOfHoldingsSubentry();
						swiftSubentry.SetBalance("FREE", currencyType, "RX" + "NICht gesetzt", securitiesQuantity.Value);
						swiftEntry.AddSubentry(swiftSubentry);
					}
					else
					{
						swiftEntry.SecuritiesQualifier = "Unsued";
						swiftEntry.SecuritiesType = currencyType;
						swiftEntry.SecuritiesQuantity = securitiesQuantity.Value;
					}
				}


				swiftEntry.ISIN = HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(accountExtendSubEntries[i],
					"div[contains(@class,'isin')]/span").InnerText;

				decimal? marketValue = null;
				string curr = "";

				// The market value comes from NoBr's row at the same index, so NoBr must have at
				// least as many rows as the rows read before the total row.
				marketValue = Utilities.ParseDecimal(HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(accountMarketSubEntries[i],
					"span[contains(@class,'sph_text_numbers')]/span").InnerText, ref curr);

				if (marketValue == null)
					throw new ParseFailureException("Der Marktwert ist nicht parsbar.");

				swiftEntry.SetValue(curr, marketValue.Value);

				swiftResult.StatementOfHoldingsEntries.Add(swiftEntry);
			}

			// finalSummary.Value throws if the loop ended before any row reached the line that
			// assigns it.
			swiftResult.SetFinalValue(currencyAggregate, finalSummary.Value);

			return swiftResult;
		}
		/// <summary>
		/// The parameter shadows the currentDoc field, so only the document passed in is checked.
		/// Both the system-message div and the bold cenlp_content text count as maintenance
		/// banners.
		/// </summary>
		private void check_site_not_in_maintenance(HtmlAgilityPack.HtmlDocument currentDoc)
		{
			HtmlAgilityPack.HtmlNode maintenance_node = currentDoc.DocumentNode.SelectSingleNode("//div[@class='system_message_content']");

			if (maintenance_node == null)
				maintenance_node = currentDoc.DocumentNode.SelectSingleNode("//div[@class='cenlp_content']/b");

			// A banner always throws: the two known texts get specific messages, and any other
			// text gets a generic one that includes the trimmed text.
			if (maintenance_node != null)
			{
				if (maintenance_node.InnerText.Contains("Brk-Trial is currently not available in English due to further development"))
					throw new KeyValueTableException("sBroker Webseite im Wartungszustand bezüglich\n" + "Brokerage Trial, sorry :-( \"Brk-Trial\"", "Klicken Sie im Browser auf \"Abbrechen\" im Login-Vorgang, dann aktualisieren Sie im Wartungsmodus die RSS-Quellen im Abschnitt Der neue Lieferservice, dieses Plugin liest die Einstellungen dort.", maintenance_node.InnerText);
				if (maintenance_node.InnerText.Contains("Brkg-Trial is currently not available in this language due to further development"))
					throw new KeyValueTableException("sBroker Webseite im Wartungszustand bezüglich\n" + "Brokerage\n", "Klicken Sie im Browser auf \"Abbrechen\" im Login-Vorgang, dann aktualisieren Sie im Wartungsmodus die RSS-Quellen im Abschnitt Der neue Lieferservice, dieses Plugin liest die Einstellungen dort.", maintenance_node.InnerText);
				throw new KeyValueTableException("Maintenance Mode konnte nicht zugeordnet werden.", maintenance_node.InnerText.Trim());
			}


			HtmlAgilityPack.HtmlNode errNode = currentDoc.DocumentNode.SelectSingleNode("//*[@class='PageHdgError']");
			if (errNode != null)
			{
				HtmlAgilityPack.HtmlNode sWithId = errNode;
				// The do-while starts from the parent, so the error element itself is never
				// chosen. It climbs to the nearest div or span ancestor and uses the whole
				// document text if none exists.
				do
					sWithId = sWithId.ParentNode;
				while (sWithId != null && !sWithId.Name.Equals("div") && !sWithId.Name.Equals("span"));

				// Tabs, line breaks and literal "<br />" are removed after HTML decoding, so the
				// traced text stays on one line.
				string text = System.Web.HttpUtility.HtmlDecode(sWithId == null
					? currentDoc.DocumentNode.InnerText
					: sWithId.InnerText).Replace("\t", "").Replace("\n", "").Replace("\r", "").Replace("<br />", "").Trim();

				VELSAFEN.Net.BACMonitor.Trace(BACMonitorTraceLevel.BACWarning, "Die Fehlerseite konnte anhand der CSS Info nicht sicher identifiziert werden, " +
					"daher stehen hier einige Zusatzinformationen:\nError!=" + text + "\n");

				// The trace above records the page text, while the exception itself carries only
				// fixed messages.
				throw new KeyValueTableException("Der Fehler ist nicht zuordenbar, " +
					"bzw. der Account wird noch nicht bedient.", "Übermitteln Sie die Fehleraurmerksamkeit dem Konsultat.");
			}
		}
	}
}
