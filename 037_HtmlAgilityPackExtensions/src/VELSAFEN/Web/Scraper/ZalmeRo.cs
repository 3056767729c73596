/*
 * Drives a bank's online-banking web pages through HtmlAgilityPack and turns what it scrapes into
 * bank-protocol response segments. Login posts the user ID and PIN. ProcessHKVVB then walks the
 * navigation links, reads every account into overviewAccounts and answers with account segments.
 * ExecuteHKSAL answers balances from that list, so it needs ProcessHKVVB to have run first.
 * ExecuteHKKAZ filters the booking page and pages through it with ParseStatements to build a SWIFT
 * statement, while the transfer handlers fill the transfer form and submit a TAN. Each loaded page
 * goes through HandleErrors and/or CheckPageErrors, which turn the portal's error pages into
 * HbciException or ScraperException.
 */
namespace VELSAFEN.Web.Scraper
{
	using System;

	using System.Globalization;

	using App.Scraping;

	using ExternalErrors;

	/// <summary>
	/// Scraper for one portal whose pages carry state in currentDoc between calls, so each step
	/// works on the document the previous step loaded.
	/// </summary>
	public class ZalmeRo : BACWebScraper
	{
		/// <summary>
		/// Runs once per type, before any instance exists, so NumberCulture is set before any
		/// amount is parsed or formatted.
		/// </summary>
		static ZalmeRo()
		{
			// With de-DE, ',' is the decimal separator and '.' is the group separator, so
			// "1.234,56" parses to 1234.56.
			NumberCulture = new CultureInfo("de-DE");
		}

		/// <summary>
		/// The ElementsFlags table is static in HtmlAgilityPack, so these changes affect every
		/// HtmlDocument parsed in the process after the first instance is built.
		/// </summary>
		public ZalmeRo()
		{
			this.RetrieveBPDs(ref bpdSegments);
			// Each flag is removed before it is added because the table is a dictionary, and Add
			// on a key that is already present throws.
			HtmlAgilityPack.HtmlNode.ElementsFlags.Remove("option");
			// Re-adding option with only CanOverlap drops the Empty flag, so an option keeps its
			// text as child content for SelectOptionByText and the option[...] queries.
			HtmlAgilityPack.HtmlNode.ElementsFlags.Add("option", HtmlAgilityPack.HtmlElementFlag.CanOverlap);
			HtmlAgilityPack.HtmlNode.ElementsFlags.Remove("form");
			// Without Empty, a form element contains its children, which the //form/table and
			// //form/div XPath queries below rely on.
			HtmlAgilityPack.HtmlNode.ElementsFlags.Add("form", HtmlAgilityPack.HtmlElementFlag.CanOverlap);
			// optgroup is only removed and not re-added, so it gets no special flags.
			HtmlAgilityPack.HtmlNode.ElementsFlags.Remove("optgroup");
		}

		/// <summary>
		/// Walks three navigation links in a fixed order (li[2], then li[3], then li[8]). The
		/// account overview has to be parsed while the li[2] page is current, because the next Load
		/// replaces currentDoc.
		/// </summary>
		protected override void ProcessHKVVB(VELSAFEN.Net.BACTransaction transHKVVB)
		{
			this.currentDoc = HandleErrors(this.Load(HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "/html/body/nav/ul/li[2]/a")));

			// Bank parameter segments are answered only when the contact has no stored bank data
			// or its version is 0, so a known version gets no repeat.
			if (this.contact.BankData == null || this.contact.BankData.Version == 0)
			{
				foreach (VELSAFEN.Net.BACSegment response in bpdSegments)
					transHKVVB.ResponseSegments.Add(response);
			}

			// Anonymous dialogs get neither the HISAL nor the per-account segments, and
			// overviewAccounts is then left as it was.
			if (!IsAnonymous())
			{
				VELSAFEN.Net.BACSegment responseHKSAL = new VELSAFEN.Net.BACSegment("HISAL", 3);
				responseHKSAL["KTV.number", 1] = this.contact.UserID;
				responseHKSAL["KTV.bankCode", 1] = "50010517";
				responseHKSAL["KTV.country", 1] = "DE";
				transHKVVB.ResponseSegments.Add(responseHKSAL);

				// overviewAccounts is filled only here, and ExecuteHKSAL later reads it as it
				// stands.
				this.overviewAccounts = ParseOverviewAccounts(this.currentDoc);

				foreach (OverviewAccount overviewAccount in this.overviewAccounts)
				{
					// One HIKAZS segment is added per scraped account, in the order
					// ParseOverviewAccounts returned them.
					VELSAFEN.Net.BACSegment response = new VELSAFEN.Net.BACSegment("HIKAZS", 5);

					response["KTV.number", "KTV.bankCode"] = overviewAccount.GetAccountNumber();
					response["KTV.country", "KTV.currency"] = "DE,EUR";
					response["KTV.number", "KTV.bankCode.suffix"] = overviewAccount.GetBankCode();

					response["version", 1] = overviewAccount.GetAccountNumber();
					Utilities.SetAccountOwner(response, overviewAccount.Kontoinhaber);

					response["type", 1] = "sepa";
					response["iban", 1] = overviewAccount.Kontoart;
					// Marks the segment with the transaction kinds "S" and "H".
					Utilities.AppendTransactionsToUpd(response, new string[] {"S", "H"});
					transHKVVB.ResponseSegments.Add(response);

				}
			}

			this.currentDoc = HandleErrors(this.Load(HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "/html/body/nav/ul/li[3]/a")));

			HtmlAgilityPack.HtmlNode node = this.currentDoc.DocumentNode.SelectSingleNode("//a[@id='submitBankDetails']");

			// The extra kinds are added only when the li[3] page has no submitBankDetails link but
			// does have the MultiUsageAccountId element.
			if (node == null)
			{
				HtmlAgilityPack.HtmlNode foundNode = this.currentDoc.GetElementbyId("MultiUsageAccountId");

				if (foundNode != null)
				{
					HtmlAgilityPackExtensions.HtmlSelectBox foundSelect = new HtmlAgilityPackExtensions.HtmlSelectBox(foundNode);

					foreach (VELSAFEN.Net.BACSegment response in transHKVVB.ResponseSegments)
					{
						// SelectOptionByText also changes the selection, so each HIUPA segment
						// whose user id text matches an option gets "H" and "S" appended, and
						// later matches move the selection again.
						if (response.Type == "HIUPA" && foundSelect.SelectOptionByText(response["KTV.userid", "1"].ToString()) == true)
							Utilities.AppendTransactionsToUpd(response, new string[] {"H", "S"});
					}
				}
			}

			this.currentDoc = HandleErrors(this.Load(HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "/html/body/nav/ul/li[8]/a")));

			// The final acknowledgement overwrites any acknowledgement set earlier on this
			// transaction.
			transHKVVB.Acknowledgement = VELSAFEN.Web.Scraper.BACWebScraper.Acknowledgement("HIRMS", "0010", "Dialog beendet");
		}

		/// <summary>
		/// Checks run in a fixed order and the first one that matches throws; a page that matches
		/// none is returned unchanged, so callers can chain it around Load and Post.
		/// </summary>
		protected static HtmlAgilityPack.HtmlDocument HandleErrors(HtmlAgilityPack.HtmlDocument document)
		{
			HtmlAgilityPack.HtmlNode node = document.DocumentNode.SelectSingleNode("/html/body[@class='oo errorpage proxyError']/nav/ul/li[@class='errorpage_breadcrumb']/a");

			if (node != null)
				throw new HbciErrors.HbciException("9999", System.Text.RegularExpressions.Regex.Match(System.Web.HttpUtility.HtmlDecode(node.InnerText).Trim(), @"[^\r\n]+").Value);

			if (document.DocumentNode.SelectSingleNode("/html/body[@class='newLogin']/div[1]/div/p[2]") != null)
			{
				throw new HbciErrors.HbciException(
					"9930",
					"Benutzerkennung und/oder PIN falsch. Bitte pruefen Sie Ihre Eingabe.");
			}

			// A script inside a head found under any element in second position counts as an error
			// page. In that case the method always throws, with the noscript text when it exists
			// and with a fixed text otherwise.
			if (document.DocumentNode.SelectSingleNode("//*[2]//head/script") != null)
			{
				node = document.DocumentNode.SelectSingleNode("/html/body[@class='errorpage content']/div/noscript[2]/div");

				if (node != null)
					throw new HbciErrors.HbciException("9999", System.Text.RegularExpressions.Regex.Replace(System.Web.HttpUtility.HtmlDecode(node.InnerText).Trim(), @"(&qu..;)", "\""));

				throw new HbciErrors.HbciException("9999", "Server nicht erreichbar");
			}

			// This test only runs after the more specific newLogin check above it has failed, so a
			// newLogin body without that paragraph ends here as 9050.
			if (document.DocumentNode.SelectSingleNode("/html/body[@class='newLogin']") != null)
			{
				throw new HbciErrors.HbciException("9050", "Ungültige Eingabe.");
			}

			node = document.GetElementbyId("j_id_1d");

			if (node != null)
			{
				// The default code is 9929. The text picks 9928 only when all three phrases are
				// present, and the second branch keeps 9929 but swaps in a fixed text.
				string code = "9929";
				string text = System.Web.HttpUtility.HtmlDecode(node.InnerText).Trim();

				if (text.Contains("bereits in Nutzung") == true && text.Contains("sehr geehrte(r) Kunde/Kundin,") == true && text.Contains("Benutzerkennung") == true)
					code = "9928";
				else if (text.Contains("Zugangssperre aktiv") == true && text.Contains("Seite im VR-NetKey-Anmeldeprozess wird wiederholt") == true)
				{
					code = "9929";
					text = "Zugangssperre aktiv, jedoch ohne Hinweis, fuer wieviel Minuten diese gilt";
				}

				throw new HbciErrors.HbciException(code, text);
			}

			// Both menu links must be present. The login text node is then read without a null
			// check, so a page with those links but a different login box throws
			// NullReferenceException instead of HbciException.
			if (document.DocumentNode.SelectSingleNode("//*[@id=\"m3liGeschaeftlichInv\"]/a") != null && document.DocumentNode.SelectSingleNode("//*[@id=\"m3liPersoenlichInv\"]/a") != null)
			{
				node = document.DocumentNode.SelectSingleNode("//div[@id='loginBereich']/div[@class='box_content']/div[@class='login_text']/div[@class='login_text_inside']/text()[2]");
				throw new HbciErrors.HbciException("9780", "Benutzerkennung noch nicht für Online-Banking freigeschaltet.", System.Web.HttpUtility.HtmlDecode(node.InnerText).Trim());
			}

			node = document.DocumentNode.SelectSingleNode("//div[@id='LoginForm']/div[@class='Register']/p/text()");

			if (node != null)
				throw new HbciErrors.HbciException(
					"9500",
					System.Text.RegularExpressions.Regex.Replace(System.Web.HttpUtility.HtmlDecode(node.InnerText).Trim(), "[ ]{2,}", " "));

			return document;
		}

		/// <summary>
		/// The user and PIN inputs are found by id on the login page, so SafeGetElementById has to
		/// find both before anything is posted.
		/// </summary>
		protected override void Login()
		{
			// Load login page
			this.currentDoc = HandleErrors(this.Load("https://banking.sparkasse.de/portal/login.htm"));

			HtmlAgilityPackExtensions.HtmlWebScraper.SafeGetElementById(this.currentDoc, "j_id_id5:VELSAFEN_LoginWithPK_edit_user_rzbk").SetAttributeValue("value", this.contact.UserID);
			HtmlAgilityPackExtensions.HtmlWebScraper.SafeGetElementById(this.currentDoc, "j_id_id5:VELSAFEN_LoginWithPK_edit_pin_rzbk").SetAttributeValue("value", this.security.getParameter("Input.PIN"));

			// HandleErrors runs before CheckErrors, so the structural error pages win over the
			// message spans that CheckPageErrors looks for.
			this.currentDoc = HandleErrors(this.Post(this.currentDoc));

			CheckErrors(this.currentDoc);

			HtmlAgilityPack.HtmlNode node = this.currentDoc.DocumentNode.SelectSingleNode("/html/body[@class='oo login_dialog']/div[@class='oo']/h2");

			// A login dialog heading after posting means the login did not go through. Its text,
			// plus the error paragraph on a new line when one exists, becomes the 9902 message.
			if (node != null)
			{
				HtmlAgilityPack.HtmlNode errorNode = this.currentDoc.DocumentNode.SelectSingleNode("/html/body[@class='oo login_dialog']/div[@class='oo']/div[@id='error']/div[@class='errorMessage']/p");
				string errorText = node.InnerText;

				if (errorNode != null)
					errorText += "\n" + errorNode.InnerText;

				throw new HbciErrors.HbciException("9902", errorText);
			}
		}

		/// <summary>
		/// The logout page is loaded only when some response has been received, so a scraper that
		/// never loaded a page sends nothing.
		/// </summary>
		protected override void Logout(object n)
		{
			if (this.LastResponseUri != null)
				Load("https://banking.sparkasse.de/portal/benutzer/logout.htm");
		}

		private HtmlAgilityPack.HtmlDocument LoadTransferForm()
		{
			HtmlAgilityPack.HtmlDocument results = new HtmlAgilityPack.HtmlDocument();

			results = HandleErrors(this.Load("https://banking.sparkasse.de/portal/#/services/products/giro-and-card-accounts/transfer-form/normal-transfer-existing-destination-account.htm"));

			// Error checking runs in two stages, the structural page checks first and then the
			// message spans, as in Login.
			CheckErrors(results);

			return results;
		}

		/// <summary>
		/// Each table row with at least four cells is followed to a detail page through the first
		/// link in the fourth cell's first table. The "Label: value" lines of that page fill one
		/// OverviewAccount. Rows with fewer cells are skipped without a trace.
		/// </summary>
		private void ParseAccountRows(HtmlAgilityPack.HtmlNodeCollection rows, System.Collections.Generic.List<OverviewAccount> overviewAccounts)
		{
			try
			{
				foreach (HtmlAgilityPack.HtmlNode account in rows)
				{
					HtmlAgilityPack.HtmlNodeCollection nodes = account.SelectNodes("td");

					if (nodes != null && nodes.Count >= 4)
					{
						HtmlAgilityPack.HtmlDocument accountLines = this.Load(HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(nodes[3], ".//table[1]//a"));
						OverviewAccount currentAccountData = new OverviewAccount();
						// Every div on the detail page is read, including nested ones, so a label
						// can be seen more than once and the last value wins.
						HtmlAgilityPack.HtmlNodeCollection currentAccount = accountLines.DocumentNode.SelectNodes("//div");

						foreach (HtmlAgilityPack.HtmlNode accountLine in currentAccount)
						{
							// The split is limited to two parts, so colons inside the value stay:
							// "IBAN/IK: DE12:34" gives "IBAN/IK" and " DE12:34".
							string[] divs = accountLine.InnerText.Trim().Split(new Char[] { ':' }, 2);

							// A line without a colon yields a single element and falls to default,
							// so divs[1] is read only for known labels.
							switch (divs[0])
							{
								default:
								continue;

								case "IBAN/IK":
									currentAccountData.SetIban(divs[1].Trim());
								continue;

								case "Bankleitzahl":
									currentAccountData.SetBankCode(divs[1].Replace("(BIC/BLZ)", "").Trim());
								continue;

								case "Kontoart":
									currentAccountData.Kontoart = divs[1].Trim();
								continue;

								case "Kontoinhaber":
									currentAccountData.Kontoinhaber = divs[1].Trim();
								continue;

								case "Kontostand":
									// The currency text is stripped but the number stays in de-DE
									// form, for example "1.234,56", which ExecuteHKSAL parses with
									// NumberCulture.
									currentAccountData.Saldo = divs[1].Replace("EUR", "").Trim();
								continue;

								case "Kreditlinie":
									currentAccountData.Kreditlinie = divs[1].Replace("EUR", "").Trim();
								continue;

								case "Kontonummer":
									currentAccountData.SetAccountNumber(divs[1].Trim());
								break;
							}
						}

						overviewAccounts.Add(currentAccountData);
					}
				}
			}
			catch (ArgumentOutOfRangeException)
			{
				throw new ScraperException("Keine Kontonummer");
			}
		}

		/// <summary>
		/// Collects rows from up to three tables in a fixed order: the form's first table, then the
		/// list whose id contains tgNonMagIstAccList, then the one whose id contains
		/// tgMagIstAccList. Tables that are absent are skipped.
		/// </summary>
		private System.Collections.Generic.List<OverviewAccount> ParseOverviewAccounts(HtmlAgilityPack.HtmlDocument document)
		{
			System.Collections.Generic.List<OverviewAccount> results = new System.Collections.Generic.List<OverviewAccount>();
			HtmlAgilityPack.HtmlNodeCollection nodes = document.DocumentNode.SelectNodes("//form/table[1]/tbody/tr");

			if (nodes != null)
				ParseAccountRows(nodes, results);

			nodes = document.DocumentNode.SelectNodes("//form/div[contains(@id, 'tgNonMagIstAccList')]/table/tbody/tr");

			if (nodes != null)
				ParseAccountRows(nodes, results);

			nodes = document.DocumentNode.SelectNodes("//form/div[contains(@id, 'tgMagIstAccList')]/table/tbody/tr");

			if (nodes != null)
				ParseAccountRows(nodes, results);

			return results;
		}

		/// <summary>
		/// Reads booking rows page by page and follows each row's detail link for the purpose text.
		/// Every statement is inserted at index 0, so the list comes out in reverse of the order
		/// the rows were read, and rows from later pages end up before rows from earlier pages.
		/// </summary>
		private System.Collections.Generic.List<ScrapedAccount> ParseStatements(HtmlAgilityPack.HtmlDocument document)
		{
			System.Collections.Generic.List<ScrapedAccount> statements = new System.Collections.Generic.List<ScrapedAccount>();
			// The options of the page-size select decide how many rows per page are looked at.
			// With 3 options only tr[1] to tr[3] are read on each page.
			HtmlAgilityPack.HtmlNodeCollection pageOptions = document.DocumentNode.SelectNodes("//select[contains(@id, 'age-select')]/option");

			if (pageOptions == null)
				throw new HbciErrors.HbciException("9999", "Keine Seiten");

			HtmlAgilityPack.HtmlNode nextNode = null;

			while (true)
			{
				for (int row = 1; row <= pageOptions.Count; row++)
				{
					// Rows with fewer than six cells are skipped, and so is an index beyond the
					// table's end, because SelectNodes then returns null.
					HtmlAgilityPack.HtmlNodeCollection transactions = document.DocumentNode.SelectNodes("//form[@id='panel']/div/table/tbody/tr[" + row + "]/td");

					if (transactions != null && transactions.Count >= 6)
					{
						ScrapedAccount statement = new ScrapedAccount();
						statement.DateText = transactions[0].InnerText.Trim();
						statement.set_Timestamp(transactions[1].InnerText.Trim());
						statement.Note = transactions[2].InnerText.Trim();

						// The note is cut to 27 characters, and ExecuteHKKAZ's "LAST" prefix test
						// runs on the cut text.
						if (statement.Note.Length > 27)
							statement.Note = statement.Note.Substring(0, 27);

						// Each row costs one extra page load for the purpose text; the detail page
						// replaces no state, only accountDetail.
						HtmlAgilityPack.HtmlDocument accountDetail = HandleErrors(this.Load(HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(transactions[0], "div/a")));

						foreach (string line in Utilities.WrapPurpose(HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(accountDetail, "//div[@id='djv_account_details_purpose']/p").InnerText.Trim()))
							statement.Reference = statement.Reference + line + "\n";

						statement.AmountText = transactions[4].InnerText.Trim();
						statement.SaldoText = transactions[5].InnerText.Trim();

						statements.Insert(0, statement);
					}
				}

				// The loop ends only when the current page has no link whose id contains "next";
				// each followed link goes through HandleErrors.
				nextNode = document.DocumentNode.SelectSingleNode(@"//a[contains(@id, 'next')]");

				if (nextNode != null)
					document = HandleErrors(this.Load(nextNode));

				if (nextNode == null)
					break;
			}

			return statements;
		}

		/// <summary>
		/// Both transfer kinds share ExecuteTransfer, and the later HKTUE check on the order
		/// segment type tells them apart.
		/// </summary>
		protected override void ExecuteHKUEB(VELSAFEN.Net.BACSegment bpdSegment, VELSAFEN.Net.BACAccount executingAccount, VELSAFEN.Net.BACTransaction transaction)
		{
			ExecuteTransfer(executingAccount, transaction);
		}

		protected override void ExecuteHKTUE(VELSAFEN.Net.BACSegment bpdSegment, VELSAFEN.Net.BACAccount executingAccount, VELSAFEN.Net.BACTransaction transaction)
		{
			ExecuteTransfer(executingAccount, transaction);
		}

		/// <summary>
		/// Fills the transfer form field by field from the order segment. It posts once to reach
		/// the TAN challenge, asks the dialog provider for a TAN, then posts again to send the
		/// order. Each missing required input throws a ScraperException before anything is posted.
		/// </summary>
		private void ExecuteTransfer(VELSAFEN.Net.BACAccount account, VELSAFEN.Net.BACTransaction transaction)
		{
			HtmlAgilityPack.HtmlDocument o = LoadTransferForm();
			HtmlAgilityPack.HtmlNode s = o.DocumentNode.SelectSingleNode(@"//select[contains(@id, 'MultiUsageAccountId')]");

			// Without the account select, the page's first nested div text is reported as 2300,
			// and a ScraperException is thrown when that div is absent too.
			if (s == null)
			{
				s = o.DocumentNode.SelectSingleNode("/html/body/div[2]/div/div/div/div");

				if (s != null)
					throw new HbciErrors.HbciException("2300", Utilities.HtmlDecode(s.InnerHtml).Trim());

				throw new ScraperException("Keine SecureSessionId");
			}

			HtmlAgilityPackExtensions.HtmlSelectBox select = new HtmlAgilityPackExtensions.HtmlSelectBox(s);

			// The option is picked by its value containing the account number as a substring.
			select.SelectOption(s.SelectSingleNode("option[contains(@value, '" + account.AccountNumber + "')]"));

			string orderValue = (string)transaction.OrderSegment["SLTAB.multipublicbanking", 1];
			HtmlAgilityPack.HtmlNode nodeTemp = o.DocumentNode.SelectSingleNode(@"//input[contains(@id, 'VELSAFEN_OnlineBanking_edit_recipientname')]");

			if (nodeTemp == null)
				throw new ScraperException("Kein Empfaengername");

			nodeTemp.SetAttributeValue("value", orderValue);
			orderValue = (string)transaction.OrderSegment["SLTAB.otherDebtorAccountNumber.otherDebtorAccountInternational.iban", "2"];
			nodeTemp = o.DocumentNode.SelectSingleNode(@"//input[contains(@id, 'VELSAFEN_OnlineBanking_edit_recipientiban')]");

			if (nodeTemp == null)
				throw new ScraperException("Keine IBAN");

			nodeTemp.SetAttributeValue("value", orderValue);
			orderValue = (string)transaction.OrderSegment["KTV.iban", "1"];
			nodeTemp = o.DocumentNode.SelectSingleNode(@"//input[contains(@id, 'VELSAFEN_OnlineBanking_edit_recipientbic')]");

			if (nodeTemp == null)
				throw new ScraperException("Kein BIC");

			nodeTemp.SetAttributeValue("value", orderValue);

			// The country check runs after the recipient inputs are filled but before any post, so
			// a non-DE value ends the call without sending the form.
			if ((string)transaction.OrderSegment["SLTAB.otherDebtorAccountNumber.otherDebtorAccountInternational.iban", "1"] != "DE")
				throw new HbciErrors.HbciException("9050", "ACHTUNG Auslaendische Kontonummer IBAN startet nicht mit DE.");

			// The amount is formatted with NumberCulture (de-DE), so the decimal separator is ','.
			decimal orderAmountOfMoney = (decimal)transaction.OrderSegment["PaymentInstructionDetailsSepa.transactionDetails.amount.amount", "HKTUE"];
			// The amount string is split at the comma: 12.50m gives "12,50", so orderEurCent is
			// "12" and orderdEuro is "50". 100m gives "100" with no comma, so the second part
			// becomes "00".
			orderValue = orderAmountOfMoney.ToString("", NumberCulture);

			int temp = orderValue.IndexOf(',');
			string orderEurCent;
			string orderdEuro;

			if (temp == -1)
			{
				orderEurCent = orderValue;
				orderdEuro = "00";
			}
			else
			{
				orderEurCent = orderValue.Substring(0, temp);
				orderdEuro = orderValue.Substring(temp + 1);
			}

			nodeTemp = o.DocumentNode.SelectSingleNode(@"//input[@id='amountToPayEC-euro']");

			if (nodeTemp == null)
				throw new ScraperException("Kein Amount");

			// orderEurCent, the part before the comma, goes to the euro input, and orderdEuro goes
			// to the cent input.
			nodeTemp.SetAttributeValue("value", orderEurCent);
			nodeTemp = o.DocumentNode.SelectSingleNode(@"//input[@id='amountToPayEC-cent']");

			if (nodeTemp == null)
				throw new ScraperException("Kein Amount");

			nodeTemp.SetAttributeValue("value", orderdEuro);
			orderValue = (string)transaction.OrderSegment["SLTAB.usage", "1"];
			nodeTemp = o.DocumentNode.SelectSingleNode(@"//input[contains(@id, 'VELSAFEN_OnlineBanking_edit_purposeline1')]");

			if (nodeTemp == null)
				throw new ScraperException("Kein Purpose 1");

			// A null purpose value leaves whatever the form already had in that line. The input
			// itself must still exist, or a ScraperException is thrown.
			if (orderValue != null)
				nodeTemp.SetAttributeValue("value", orderValue);

			orderValue = (string)transaction.OrderSegment["SLT1.tag14", "1"];
			nodeTemp = o.DocumentNode.SelectSingleNode(@"//input[contains(@id, 'VELSAFEN_OnlineBanking_edit_purposeline2')]");

			if (nodeTemp == null)
				throw new ScraperException("Kein Purpose 2");

			if (orderValue != null)
				nodeTemp.SetAttributeValue("value", orderValue);

			orderValue = (string)transaction.OrderSegment["SLT2.tag14", "1"];
			nodeTemp = o.DocumentNode.SelectSingleNode(@"//input[contains(@id, 'VELSAFEN_OnlineBanking_edit_purposeline3')]");

			if (nodeTemp == null)
				throw new ScraperException("Kein Purpose 3");

			if (orderValue != null)
				nodeTemp.SetAttributeValue("value", orderValue);

			orderValue = (string)transaction.OrderSegment["SLT3.tag14", "1"];
			nodeTemp = o.DocumentNode.SelectSingleNode(@"//input[contains(@id, 'VELSAFEN_OnlineBanking_edit_purposeline4')]");

			if (nodeTemp == null)
				throw new ScraperException("Kein Purpose 4");

			if (orderValue != null)
				nodeTemp.SetAttributeValue("value", orderValue);

			// Only HKTUE orders pick the second radio button and set day, month and year from the
			// order's date entry, written without zero padding, so March 5 is "5" and "3".
			if (transaction.OrderSegment.Type.Equals("HKTUE"))
			{
				new HtmlAgilityPackExtensions.HtmlRadioButtonGroup(HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectNodes(o, @"//input[contains(@id, 'VELSAFEN_OnlineBanking_edit_registerExecutionDate__value')]"))
					.SelectRadioButton("VELSAFEN_OnlineBanking_edit_registerExecutionDate__value:1");

				System.DateTime orderDate = (System.DateTime)transaction.OrderSegment["SLT2", 1];

				HtmlAgilityPackExtensions.HtmlWebScraper.SafeGetElementById(o, "VELSAFEN_OnlineBanking_edit_registerExecutionDate__value:1_day").SetAttributeValue("value", orderDate.Day.ToString());
				HtmlAgilityPackExtensions.HtmlWebScraper.SafeGetElementById(o, "VELSAFEN_OnlineBanking_edit_registerExecutionDate__value:1_month").SetAttributeValue("value", orderDate.Month.ToString());
				HtmlAgilityPackExtensions.HtmlWebScraper.SafeGetElementById(o, "VELSAFEN_OnlineBanking_edit_registerExecutionDate__value:1_year").SetAttributeValue("value", orderDate.Year.ToString());
			}

			HtmlAgilityPack.HtmlNode nodeFormRef = o.DocumentNode.SelectSingleNode("//form[contains(@id, 'new_request_form')]");
			// The button markup, including its GUID and onclick text, is appended into the request
			// form as given, so the parsed form carries a "Weiter" submit control when it is
			// posted.
			HtmlAgilityPack.HtmlNode newNode = HtmlAgilityPack.HtmlNode.CreateNode(@"<button class=""btn secondary as-button right"" role=""button"" name=""VELSAFEN_OnlineBanking_button_next"" id=""VELSAFEN_OnlineBanking_button_next_submit"" value=""Weiter"" onclick=""$$$document.menuHandler.registerNavigation('38e1033e-3d39-4195-b2da-ef1d0e86f481');$$$document.getElementById('VELSAFEN_OnlineBanking_button_next_click_log').value=false;$$$$$$VELSAFEN.inputChecker.resetInputCheckerButtonStates('inputDataOk');$$$$$$storage.onOk();return false;"" type=""submit""><span class=""icon""></span>Weiter</button>");

			nodeFormRef.AppendChild(newNode);

			// The GUID passed here is the same one that appears in the appended button's onclick.
			o = this.Post(o, "execEmptySubmit", "38e1033e-3d39-4195-b2da-ef1d0e86f481");

			CheckErrors(o);

			HtmlAgilityPack.HtmlNode node = o.DocumentNode.SelectSingleNode(@"//span[contains(@id, 'txtMessage')]");

			// The challenge text is read from the span returned by the first post, and a missing
			// span stops the transfer before any TAN is requested.
			if (node == null)
				throw new ScraperException("Keine Challenge");

			VELSAFEN.Net.BACChallengeResponseData challengeData = new VELSAFEN.Net.BACChallengeResponseData();

			challengeData.Challenge = node.InnerText;
			challengeData.ChallengeTimestamp = System.DateTime.Now;

			// Only an Abort result stops the transfer; with any other result the TAN is read from
			// the contact's "TAN.response" entry.
			if (VELSAFEN.Net.BACBanking.DialogDataProvider.QueryTAN(System.IntPtr.Zero, this.contact, challengeData, null, transaction.OrderSegment) == VELSAFEN.Net.BACDialogResults.Abort)
				throw new HbciErrors.HbciException("9999", "Abbruch waehrend der VerfÃ¼gung");

			string dataTAN = this.contact["TAN.response"];

			node = o.DocumentNode.SelectSingleNode(@"//input[contains(@id, 'VELSAFEN_OnlineBanking_edit_submittedResponse_input')]");

			if (node == null)
				throw new ScraperException("Kein SubmittedResponse");

			node.SetAttributeValue("value", dataTAN);

			node = o.DocumentNode.SelectSingleNode(@"//input[contains(@id, 'VELSAFEN_OnlineBanking_hidden_registerInputCheckerSecondCallValue')]");
			// The hidden value names the send-request button, and the second post below submits
			// with it.
			node.SetAttributeValue("value", "VELSAFEN_OnlineBanking_button_sendRequest");

			o = this.Post(o, "VELSAFEN_OnlineBanking_cmd_hidden_sendRequest", "doSendRequest");

			CheckErrors(o);
		}

		/// <summary>
		/// Passes false, so a 0102 login message on the page is reported as an error rather than
		/// ignored.
		/// </summary>
		private void CheckErrors(HtmlAgilityPack.HtmlDocument document)
		{
			CheckPageErrors(document, false);
		}

		/// <summary>
		/// Tests each ancestor against the given node test (a tag name with an optional predicate),
		/// walking up to the root.
		/// </summary>
		private bool HasAncestor(HtmlAgilityPack.HtmlNode node, string name)
		{
			while (node.ParentNode != null)
			{
				node = node.ParentNode;

				// Only the parent and its ancestors are tested, never the node itself. The self::
				// axis applies the predicate to one element, so "div[@class='errorItem']" matches
				// only a div with exactly that class.
				if (node != null && node.NodeType == HtmlAgilityPack.HtmlNodeType.Element && node.SelectSingleNode("self::" + name) != null)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Throws on the first problem found: a redirect to the portal root, a numbered message
		/// span, input error boxes, then technical error spans. ignoreLoginMessage lets a page that
		/// only asks for login (0102) go through.
		/// </summary>
		private void CheckPageErrors(HtmlAgilityPack.HtmlDocument document, bool ignoreLoginMessage)
		{
			if (this.LastResponseUri.AbsoluteUri == "https://banking.sparkasse.de/portal/")
				throw new HbciErrors.HbciException("9340", "Abmeldung durch Server");

			HtmlAgilityPack.HtmlNode node = document.DocumentNode.SelectSingleNode(@"//span[contains(@class, 'message_number') or contains(@class, 'errorCode')]");

			if (node != null)
			{
				// A leading lower-case word followed by ':' or a non-breaking-space entity is cut
				// off, so "error: 0102 Text" becomes "0102 Text".
				string text = System.Text.RegularExpressions.Regex.Replace(System.Web.HttpUtility.HtmlDecode(node.InnerText).Trim(), @"^[a-z]+(:|&#160;|&nbsp;)[ ]*", "");

				if (text.StartsWith("0102"))
				{
					if (ignoreLoginMessage == false)
						throw new HbciErrors.HbciException("9999", "Es ist ein Login erforderlich bevor die Transaktion ausgefuehrt wird");
				}
				else
				{
					if (text.Contains("Es konnten keine entsprechenden Geschaeftsregelungen ermittelt werden") == true || text.Contains("no business rules"))
						throw new HbciErrors.HbciException("9999", "Server Error");
					else if (!HasAncestor(node, "div[@class='errorItem' or @class='errorBoxContent errorMessage']"))
						throw new HbciErrors.HbciException("9999", text.Replace("[Message Number: DDB 2000]", ""));
				}
			}

			HtmlAgilityPack.HtmlNodeCollection nodes = document.DocumentNode.SelectNodes("//div[contains(@class, 'errorItem') and contains(@id, 'InputErrors')]");

			if (nodes != null)
			{
				string errMsg = "";

				foreach (HtmlAgilityPack.HtmlNode item in nodes)
					errMsg = errMsg + HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(item, ".//li").InnerText.Trim().Replace("» ", "\n").Substring(3) + ": " + item.NextSibling.InnerText.Trim().Replace("» ", "\n");

				throw new HbciErrors.HbciException("9010: Falsche Eingabe", errMsg);
			}

			node = document.DocumentNode.SelectSingleNode(@"//span[contains(@class, 'technicalerrorcontainer') or contains(@class, 'errorCode')]");

			if (node != null)
			{
				string errorDescription = System.Text.RegularExpressions.Regex.Replace(System.Web.HttpUtility.HtmlDecode(node.InnerText).Trim(), @"^[a-z]+(:|&#160;|&nbsp;)[ ]*", "");

				// Long texts are cut at the first period. Because "..." is appended first, a
				// 200-character text with no period keeps all 200 characters and ends in one '.';
				// one with its first period at index 40 is cut to 41 characters.
				if (errorDescription.Length > 160)
				{
					errorDescription += "...";
					errorDescription = errorDescription.Substring(0, errorDescription.IndexOf('.') + 1);
				}

				throw new HbciErrors.HbciException("9999: Server Error", errorDescription);
			}
		}

		/// <summary>
		/// Answers one HISAL per matching entry in overviewAccounts. It relies on ProcessHKVVB
		/// having filled that list, because while the field is null the foreach throws.
		/// </summary>
		protected override void ExecuteHKSAL(VELSAFEN.Net.BACSegment bpdSegment, VELSAFEN.Net.BACAccount executingAccount, VELSAFEN.Net.BACTransaction transaction, bool fAllAccounts)
		{
			foreach (OverviewAccount account in this.overviewAccounts)
			{
				// With fAllAccounts false, an account matches only when both the account number
				// and the bank code equal the executing account's.
				if (fAllAccounts == true || executingAccount != null && executingAccount.AccountNumber == account.GetAccountNumber() && executingAccount.BankCode == account.GetBankCode())
				{
					VELSAFEN.Net.BACSegment response = new VELSAFEN.Net.BACSegment("HISAL", bpdSegment.Version);
					response["KTV.number", "KTV.bankCode"] = account.GetAccountNumber();
					response["KTV.country", "KTV.currency"] = "DE,EUR";
					response["KTV.number", "KTV.bankCode.suffix"] = account.GetBankCode();
					response["KTV.type", 1] = account.Kontoart;
					// Saldo still holds de-DE text, so "-1.234,56" parses to -1234.56 and then
					// gives sign "D" with amount 1234.56; a zero balance gives "C".
					decimal saldo = decimal.Parse(account.Saldo, NumberCulture);
					response["value", 1] = "EUR";
					response["sign", "value"] = (saldo >= 0) ? "C" : "D";
					response["value", "value.amountunit"] = Math.Abs(saldo);
					response["value", "value.valueunit"] = "EUR";
					response["date", "1"] = System.DateTime.Today;

					if (!String.IsNullOrEmpty(account.Kreditlinie) == true)
					{
						decimal kredit = decimal.Parse(account.Kreditlinie, NumberCulture);
						// A credit line is answered beside the balance, as its absolute value.
						response["kredit", "value.amountunit"] = Math.Abs(kredit);
						response["kredit", "value.valueunit"] = "EUR";
					}

					transaction.ResponseSegments.Add(response);
				}
			}

			// The count includes any segments already on the transaction, so an empty answer is
			// detected only when none were there before this call.
			if (transaction.ResponseSegments.Count == 0)
				transaction.Acknowledgement = BACWebScraper.Acknowledgement("HIRMS", new string [,] {{"3070", "HKSAL Basissegment"}, {"0020", "Es liegt keine Bankinformation vor"}});
			else
				transaction.Acknowledgement = BACWebScraper.Acknowledgement("HIRMS", "0020", "Auftrag ausgeführt.");
		}

		/// <summary>
		/// Iterates the contact's accounts, not overviewAccounts. For each match it opens that
		/// account's booking page from the current document, so the link has to exist on whatever
		/// page is current.
		/// </summary>
		protected override void ExecuteHKKAZ(VELSAFEN.Net.BACSegment bpdSegment, VELSAFEN.Net.BACAccount executingAccount, VELSAFEN.Net.BACTransaction transaction, bool fAllAccounts, System.DateTime startDate, System.DateTime endDate)
		{
			foreach (VELSAFEN.Net.BACAccount account in this.contact.Accounts)
			{
				if (fAllAccounts == true || executingAccount != null && executingAccount.AccountNumber == account.AccountNumber && executingAccount.BankCode == account.BankCode)
				{
					HtmlAgilityPack.HtmlNode startNode = currentDoc.DocumentNode.SelectSingleNode(@"//a[contains(@href, '/portal/umsatz/buchungen.htm?kontoNummer=" + account.AccountNumber + @"&amp;bankCode')]");

					currentDoc = HandleErrors(this.Load(startNode));

					// Passing true lets a login message on the booking page pass, while the later
					// CheckErrors after the filter post does not.
					CheckPageErrors(currentDoc, true);

					HtmlAgilityPack.HtmlNodeCollection nodes = currentDoc.DocumentNode.SelectNodes("//form[@id='cmdFilter']/table/tbody/tr/td[1]/div/input[@type='radio']");

					if (nodes == null)
						throw new ScraperException("Keine Transaktionszeiten");

					HtmlAgilityPackExtensions.HtmlRadioButtonGroup group = new HtmlAgilityPackExtensions.HtmlRadioButtonGroup(nodes);

					// When both dates are unset, the first radio option and "last90days" are
					// chosen and the dates stay MinValue. This makes the opening and closing dates
					// below fall back to Now or to statement dates.
					if (startDate == System.DateTime.MinValue && endDate == System.DateTime.MinValue)
					{
						group.SelectRadioButton("VELSAFEN_OnlineBanking_radio_acctstatement_shownMonths:0");

						HtmlAgilityPack.HtmlNode firstBuchungsNode = currentDoc.DocumentNode.SelectSingleNode(@"//select[contains(@id, 'select-buchungstag')]");

						if (firstBuchungsNode != null)
						{
							HtmlAgilityPackExtensions.HtmlSelectBox monthBox = new HtmlAgilityPackExtensions.HtmlSelectBox(firstBuchungsNode);

							monthBox.SelectOption("last90days");
						}
					}
					else
					{
						group.SelectRadioButton("VELSAFEN_OnlineBanking_radio_acctstatement_shownMonths:1");

						// When only one date is given, the start falls back to today minus 179
						// days and the end to today, so the MinValue checks further down no longer
						// match.
						startDate = (startDate == System.DateTime.MinValue) ? System.DateTime.Today.AddDays(-179) : startDate;

						HtmlAgilityPack.HtmlNode fromDay = currentDoc.DocumentNode.SelectSingleNode(@"//input[contains(@id,'select-von_buchungstag-day')]");

						if (fromDay == null)
							throw new ScraperException("Kein fromDay");

						fromDay.SetAttributeValue("value", startDate.Day.ToString());
						HtmlAgilityPack.HtmlNode fromMonth = currentDoc.DocumentNode.SelectSingleNode(@"//input[contains(@id,'select-von_buchungstag-month')]");

						if (fromMonth == null)
							throw new ScraperException("Kein fromMonth");

						fromMonth.SetAttributeValue("value", startDate.Month.ToString());
						HtmlAgilityPack.HtmlNode fromYear = currentDoc.DocumentNode.SelectSingleNode(@"//input[contains(@id,'select-von_buchungstag-year')]");

						if (fromYear == null)
							throw new ScraperException("Kein fromYear");

						fromYear.SetAttributeValue("value", startDate.Year.ToString());
						endDate = (endDate == System.DateTime.MinValue) ? System.DateTime.Today : endDate;

						HtmlAgilityPack.HtmlNode toDay = currentDoc.DocumentNode.SelectSingleNode(@"//input[contains(@id,'select-bis_buchungstag-day')]");

						if (toDay == null)
							throw new ScraperException("Kein toDay");

						toDay.SetAttributeValue("value", endDate.Day.ToString());
						HtmlAgilityPack.HtmlNode toMonth = currentDoc.DocumentNode.SelectSingleNode(@"//input[contains(@id,'select-bis_buchungstag-month')]");

						if (toMonth == null)
							throw new ScraperException("Kein toMonth");

						toMonth.SetAttributeValue("value", endDate.Month.ToString());
						HtmlAgilityPack.HtmlNode toYear = currentDoc.DocumentNode.SelectSingleNode(@"//input[contains(@id,'select-bis_buchungstag-year')]");

						if (toYear == null)
							throw new ScraperException("Kein toYear");

						toYear.SetAttributeValue("value", endDate.Year.ToString());
					}

					currentDoc = HandleErrors(this.Post(currentDoc, "execFilter", "doFilter"));

					CheckErrors(currentDoc);

					if (currentDoc.DocumentNode.SelectSingleNode(@"//*[contains(@id, 'marker-noEntries')]") != null)
					{
						// A page with no entries only sets an acknowledgement, and with several
						// accounts each one overwrites the previous acknowledgement.
						transaction.Acknowledgement = BACWebScraper.Acknowledgement("HIRMS", "3070", "HKKAZ Abholpositionen");
					}
					else
					{
						System.Collections.Generic.List<ScrapedAccount> statements = ParseStatements(currentDoc);
						VELSAFEN.Net.Swift.BACSwiftStatement swiftStatement = new VELSAFEN.Net.Swift.BACSwiftStatement();

						swiftStatement.TransactionReferenceNumber = HtmlAgilityPackExtensions.HtmlWebScraper.DEFAULT_TRANSACTION_REFERENCE_NUMBER;
						swiftStatement.AccountIdentificationCode = account.BankCode + "/" + account.AccountNumber;
						swiftStatement.StatementNumber = HtmlAgilityPackExtensions.HtmlWebScraper.DEFAULT_STATEMENT_NUMBER;
						swiftStatement.OpeningBalanceAmount = 0;
						swiftStatement.OpeningBalanceCurrencyCode = "EUR";

						if (startDate == System.DateTime.MinValue)
							swiftStatement.OpeningBalanceDate = System.DateTime.Now;
						else
							swiftStatement.OpeningBalanceDate = startDate;

						swiftStatement.ClosingBalanceAmount = 0;

						if (endDate == System.DateTime.MinValue)
							swiftStatement.ClosingBalanceDate = System.DateTime.Now;
						else
							swiftStatement.ClosingBalanceDate = endDate;

						// ParseStatements reverses the row order, so statements[0] is the entry
						// read last. The opening balance is that entry's balance minus its amount:
						// balance 100 and amount -20 give 120.
						if (statements.Count > 0)
						{
							ScrapedAccount firstStatement = statements[0];
							swiftStatement.OpeningBalanceAmount = firstStatement.Saldo - firstStatement.Amount;
							swiftStatement.OpeningBalanceCurrencyCode = firstStatement.Label;

							if (startDate == System.DateTime.MinValue)
								swiftStatement.OpeningBalanceDate = firstStatement.Date;

							ScrapedAccount lastStatement = statements[statements.Count - 1];
							swiftStatement.ClosingBalanceAmount = lastStatement.Saldo;
							swiftStatement.ClosingBalanceCurrencyCode = lastStatement.Label;

							if (endDate == System.DateTime.MinValue)
								swiftStatement.ClosingBalanceDate = lastStatement.Date;
						}

						// Each statement becomes one SWIFT line, and the closing balance date is
						// moved to each line's date in turn. After the loop it holds the date of
						// the last statement in the list, replacing any value set above.
						foreach (ScrapedAccount statement in statements)
						{
							VELSAFEN.Net.Swift.BACSwiftStatementLine swiftLine = new VELSAFEN.Net.Swift.BACSwiftStatementLine(swiftStatement);

							if (statement.HasRawDate)
								swiftLine.RealValidityDate = statement.RawDate;
							else
								swiftLine.ValidityDate = statement.Timestamp;

							swiftLine.EntryDate = statement.Date;
							swiftLine.CurrencyCode = statement.Label;
							swiftLine.Amount = statement.Amount;
							swiftLine.TransactionType = HtmlAgilityPackExtensions.HtmlWebScraper.DEFAULT_TRANSACTION_TYPE;
							swiftLine.CustomerReference = HtmlAgilityPackExtensions.HtmlWebScraper.DEFAULT_CUSTOMER_REFERENCE;

							// Notes starting with "LAST" get the direct debit code. Otherwise a
							// positive amount counts as a credit, and zero or a negative amount
							// counts as a debit.
							if (statement.Note.StartsWith("LAST"))
								swiftLine.BusinessTransactionCode = HtmlAgilityPackExtensions.HtmlWebScraper.DEFAULT_DIRECT_DEBIT_TRANSACTION_CODE;
							else
							{
								if (statement.Amount > 0)
									swiftLine.BusinessTransactionCode = HtmlAgilityPackExtensions.HtmlWebScraper.DEFAULT_CREDIT_TRANSACTION_CODE;
								else
									swiftLine.BusinessTransactionCode = HtmlAgilityPackExtensions.HtmlWebScraper.DEFAULT_DEBIT_TRANSACTION_CODE;
							}

							swiftLine.BusinessTransactionText = statement.Note;
							swiftLine.Purpose = statement.Reference;

							swiftStatement.StatementLines.Add(swiftLine);

							swiftStatement.ClosingBalanceDate = statement.Date;
						}

						// One HIKAZ segment per account carries the whole SWIFT statement under
						// "HIKAZ.bookedTransactions".
						VELSAFEN.Net.BACSegment response = new VELSAFEN.Net.BACSegment("HIKAZ", bpdSegment.Version);

						response["HIKAZ.bookedTransactions", 1] = swiftStatement;

						transaction.ResponseSegments.Add(response);
						transaction.Acknowledgement = BACWebScraper.Acknowledgement("HIRMS", "0020", "Auftrag ausgeführt.");
					}
				}
			}
		}

		/// <summary>
		/// Static, so every instance shares one set of bank parameter segments, filled through the
		/// constructor's RetrieveBPDs call.
		/// </summary>
		private static VELSAFEN.Net.BACSegments bpdSegments = new VELSAFEN.Net.BACSegments();

		/// <summary>
		/// Filled by ProcessHKVVB and read by ExecuteHKSAL, so it is null until a non-anonymous
		/// ProcessHKVVB has run.
		/// </summary>
		private System.Collections.Generic.List<OverviewAccount> overviewAccounts;

		/// <summary>
		/// Set by the static constructor to de-DE and used for every amount parsed or formatted in
		/// this class.
		/// </summary>
		internal static CultureInfo NumberCulture;
	}
}
