/*
 * Turns scraped online-banking pages into protocol response segments: an acknowledgement with bank
 * data and one account segment per product for the dialog setup, and per-account balance segments
 * for the balance request. Both request handlers first load the main page with ScrapePage and then
 * walk the HTML with XPath. Every XPath and string offset has two variants, chosen by
 * isAlternateLayout. They share currentDocument, which each load, submit and status check
 * replaces, so the order of page loads decides which page later queries read. Logout depends on
 * hasLoadedAccountPage and clears it.
 */
using System;
using System.Text.RegularExpressions;
using VELSAFEN.Net;
using HtmlAgilityPack;
using HtmlAgilityPackExtensions;
using ScraperErrors;

namespace VELSAFEN.Web.Scraper
{
	public partial class JalbeRo : BACWebScraper
	{
        /// <summary>
        /// Builds the dialog-setup response in a fixed order: optional error acknowledgement,
        /// default segments, then (for non-anonymous users) a bank-data segment and one SEPA
        /// account segment per option in the account selection box. A single balance and a single
        /// account number are scraped once before the loop and copied into every account segment.
        /// </summary>
        protected override void ProcessHKVVB(BACTransaction transaction)
        {
            string contextDetail = "F";
            string contextCode = "NT";

            if (hasLoadError)
            {
                BACSegment feedbackSegment = new BACSegment("RUEckmeldung", 2);
                // Each wrapped line becomes its own numbered entry starting at 1, so a
                // 170-character message wrapped at 80 yields entries RUEckmeldungstext1 to
                // RUEckmeldungstext3, all with the same code.
                string[] wordwrappedLines = Utilities.WrapText(loadErrorMessage, 80);
                for (int i = 0; i < wordwrappedLines.Length; ++i)
                {
                    feedbackSegment["RUEckmeldungstext" + Convert.ToString(i + 1), "Rueckmeldungstextcode"] = "3931";
                    feedbackSegment["RUEckmeldungstext" + Convert.ToString(i + 1), "EntschluesselterRueckmeldungstext"] = wordwrappedLines[i];
                }
                transaction.Acknowledgement = feedbackSegment;
            }

            if (contact.BankData == null || contact.BankData.Version == 0)
            {
                // add these segments only, if no BPD was returned
                foreach (BACSegment segment in defaultSegments)
                    transaction.ResponseSegments.Add(segment);
            }

            // Anonymous dialogs stop here, after the acknowledgement and default segments, so they
            // get no bank data and no account segments.
            if (IsAnonymous())
            {
                return;
            }

            decimal? balance = null;
            string currency = null;

            BACSegment bankData = new BACSegment("Bankdaten", 3);
            bankData["Nutzeridentifikator", 1] = contact.UserID;
            bankData["Identifikatoraenderungsflag", 1] = "false";
            bankData["Zeitpunkt", 1] = DateTime.Now.ToString("yyyyMMddHHmmss");
            transaction.ResponseSegments.Add(bankData);

            ScrapePage("ctl00$Mn");
            // The balance sits two siblings after the first option of the 'nr' select box. If it
            // is missing, a trace line is written and balance and currency stay null, so the
            // account segments are built without a Saldo group.
            HtmlNode balanceNode = currentDocument.DocumentNode.SelectSingleNode("//select[@name='nr']/option[1]");
            if (balanceNode == null)
            {
                CryptoTrace.WriteHeader(GetTraceHeader());
                CryptoTrace.WriteLine("Balance Not Found");
            }
            else
            {
                // Two NextSibling hops are used because the first sibling is normally the
                // whitespace text node between elements.
                string balanceString = Utilities.HtmlDecode(balanceNode.NextSibling.NextSibling.InnerText); //"19.836,73 EUR"
                if (!string.IsNullOrEmpty(balanceString))
                {
                    // For the sample text, splitting on a space gives ["19.836,73", "EUR"], so the
                    // amount comes from token 0 and the currency from token 1. Any other token
                    // count leaves both unset.
                    string[] split = balanceString.Split(' ');
                    if (split.Length == 2)
                    {
                        balance = Utilities.ParseDecimal(split[0]);
                        currency = split[1];
                    }
                    else if (isAlternateLayout && split.Length == 3)
                    {
                        // In the alternate layout the text has three tokens; the first is skipped,
                        // and the amount and currency are tokens 1 and 2.
                        balance = Utilities.ParseDecimal(split[1]);
                        currency = split[2];
                    }
                }
            }

            // Reloads the main page through a status check so the account-type selector is
            // searched in a fresh document rather than the one used for the balance.
            currentDocument = CheckStatus(SelectRequiredNodeOrFail("Talviza GmbH", contextCode, contextDetail, "ctl00$Mn"));

            string select = "";
            if (isAlternateLayout)
            {
                select = "//select[@name='line']";
            }
            else
            {
                select = "//a[.//img[contains(@src, 'blank')] and contains(., 'Konto')]";
            }

            // Finds the account-type control, which is a select box in the alternate layout and a
            // link in the standard one; a missing node fails the request.
            HtmlNode optionNode = SelectRequiredElementById(select, contextCode, contextDetail, "account type selection");

            HtmlSelectBox selectBox = new HtmlSelectBox(optionNode);
            if (isAlternateLayout)
            {
                selectBox.SelectOption("Giro");
            }
            else
            {
                selectBox.SelectOption("Konto Plus/1");
            }
            // The option is selected before the form is submitted, so the resulting page lists
            // accounts for that type.
            currentDocument = SubmitForm(currentDocument, ".//a");

            HtmlNodeCollection accountNumberNodes = currentDocument.DocumentNode.SelectNodes("//table[@id='cur1']/tr/td[3]");
            if (isAlternateLayout)
            {
                // The alternate layout replaces the table-cell query with every option element on
                // the page.
                accountNumberNodes = currentDocument.DocumentNode.SelectNodes("//option");
            }
            if (accountNumberNodes == null || accountNumberNodes.Count == 0)
            {
                throw new PairedDataException(contextCode, contextDetail, "Accounts not found on custom detail page");
            }

            string accountNumber = null;
            string accountNumberTmp = null;
            // Cells containing "-" are ignored and repeats of the same number are accepted, so the
            // loop needs exactly one distinct value. If all cells are "-", accountNumber stays
            // null and the segments get a null user identifier.
            foreach (HtmlNode accountNumberNode in accountNumberNodes)
            {
                accountNumberTmp = Utilities.HtmlDecode(accountNumberNode.InnerText);
                if (accountNumberTmp != "-")
                {
                    if (accountNumber == null)
                    {
                        accountNumber = accountNumberTmp;
                    }
                    else if (accountNumber != accountNumberTmp)
                    {
                        throw new PairedDataException(contextCode, contextDetail, "More than one account number found on custom detail page");
                    }
                }
            }

            // Returns to the main page again, because currentDocument still holds the account-type
            // result page at this point.
            currentDocument = CheckStatus(SelectRequiredNodeOrFail("Talviza GmbH", contextCode, contextDetail, "ctl00$Mn"));
            string accountSelect = "//select[@name='nr']/option";
            if (isAlternateLayout)
            {
                accountSelect = "//select[@name='line']/option";
            }
            HtmlSelectBox accountSelectBox = new HtmlSelectBox(SelectRequiredElementById(accountSelect, contextCode, contextDetail, "account selection"));
            foreach (HtmlNode optionNodee in accountSelectBox.GetOptions())
            {
                string productName = Utilities.HtmlDecode(optionNodee.InnerText);
                // The first five characters of the option text are dropped, and the rest becomes
                // the account description.
                productName = productName.Substring(5);
           
                // The option's value attribute minus its first two characters becomes the
                // sub-account feature.
                string accountNumberSuffix = optionNodee.GetAttributeValue("value", "").Substring(2);

                string productCode = "";
                if (isAlternateLayout)
                {
                   // In the alternate layout the product code is the first two characters of the
                   // option text. The suffix is rebuilt from the text of the first matching option
                   // plus that code, so every iteration uses the same prefix.
                   productCode = optionNodee.InnerText.Substring(0, 2);
                    accountNumberSuffix = HtmlWebScraper
                         .SafeSelectSingleNode(currentDocument, accountSelect).InnerText + productCode;
                }
                else
                {
                   // In the standard layout the product code is the option text up to its first
                   // space; the text must contain a space for this Substring call to succeed.
                   productCode = optionNodee.InnerText.Substring(0, optionNodee.InnerText.IndexOf(' '));
                }

                BACSegment account = new BACSegment("SEPAKontoverbindung", 5);
                account["Kontonummer", "Unterkontomerkmal"] = accountNumberSuffix;
                account["Kontonummer", "DEIBANKennung"] = productCode;
                account["Kontonummer", "Laenderkennung"] = contact.CountryCode.ToString("00");
                account["Kontonummer", "BankleitzahlInternational"] = contact.BankCode;
                account["Nutzeridentifikator", 1] = contact.UserID;

                // The customer name is wrapped at 27 characters, and only the first two wrapped
                // lines are stored; any further lines are dropped.
                string[] wrappedlines = Utilities.WrapText(customerName, 27);
                account["Kundenreferenzidentifikator", 1] = wrappedlines[0];
                // When the name wraps to more than one line, the second line goes into the
                // second field.
                if (wrappedlines.Length > 1)
                    account["Kundenreferenzidentifikator", 2] = wrappedlines[1];

                account["Kontobezeichnung", 1] = productName;
                account["NumeredNutzeridentifikator", 1] = accountNumber;

                // The Saldo group is written only when both currency and amount were parsed. The
                // same balance is then repeated on every account segment.
                if (!String.IsNullOrEmpty(currency) && balance.HasValue)
                {
                    account["Saldo", "Datum"] = DateTime.Now.ToString("yyyyMMdd");
                    account["Saldo", "WaehrungISO"] = currency;
                    account["Saldo", "Betrag"] = balance;
                }

                // Indices 1 to 3 are added to every account, each with code 1.
                AddIndexedField(account, "Kreditinstitutskennung", 1, 1);
                AddIndexedField(account, "Kontoart", 1, 2);
                AddIndexedField(account, "Kontenkategoriebezeichnung", 1, 3);

                // Indices 4 to 8 are added only when the upper-cased product name contains "MC"
                // and the product code is exactly "31".
                if (productName.ToUpper().IndexOf("MC") != -1 && productCode == "31")
                {
                    AddIndexedField(account, "Sparkonto", 1, 4);
                    AddIndexedField(account, "Kredibvkarten.net", 1, 5);
                    AddIndexedField(account, "Guthabenkonto", 1, 6);
                    AddIndexedField(account, "Kontokorrentkonto", 1, 7);
                    AddIndexedField(account, "Termingeldkonto", 1, 8);
                }
                transaction.ResponseSegments.Add(account);
            }
        }

        /// <summary>
        /// Writes one index as a pair of fields under sub-key "0": for index 2, the text goes to
        /// "KontoIndex-2" and the code to "KodeKontoIndex-2".
        /// </summary>
        static void AddIndexedField(BACSegment segment, string value, int code, int index)
        {
            segment["KontoIndex-" + index.ToString(), "0"] = value;
            segment["KodeKontoIndex-" + index.ToString(), "0"] = code;
        }

        /// <summary>
        /// Runs only after the account page was loaded. It re-checks the status of the stored
        /// account table, then requires a logout link, and in the standard layout that link's href
        /// must contain "&amp;d=1".
        /// </summary>
        protected override void Logout(object state)
		{
			if (hasLoadedAccountPage)
			{
				currentDocument = CheckStatus(accountTableNode);
				HtmlNode logoutNode = currentDocument.DocumentNode.SelectSingleNode("//a[starts-with(normalize-space(text()), 'Bankverbindung')]");

                if (isAlternateLayout)
                {
                    logoutNode = currentDocument.DocumentNode.SelectSingleNode("//a[contains(@href, 'startLogout')]");
                }

                if (logoutNode == null)
				{
					throw new PairedDataException("//a[starts-with(normalize-space(text()), 'Bankverbindung')]", "1.9.027.12.3", "logging off");
				}

                    if (!isAlternateLayout)
                    {
                        if (!logoutNode.GetAttributeValue("href", "").Contains("&d=1"))
                        {
                            throw new PairedDataException("//a[starts-with(normalize-space(text()), 'Bankverbindung')]", "1.9.027.12.3", "logging off");
                        }
                    }

                // The flag is cleared only when no check threw, so a later call repeats the
                // checks.
                hasLoadedAccountPage = false;
			}
		}

		/// <summary>
		/// The XPath is built by appending the argument to "//td[text()='", so the caller must
		/// supply the rest of the expression; for example "OK']" yields "//td[text()='OK']". The
		/// decoded, trimmed cell text must then equal expectedText exactly.
		/// </summary>
		void VerifyNodeText(string xpath, string expectedText, string location, string description)
		{
			HtmlNode statusCodeNode = currentDocument.DocumentNode.SelectSingleNode("//td[text()='" + xpath);
			if (statusCodeNode == null)
			{
				throw new PairedDataException("Status", location, description + " not found");
			}
			if (Utilities.HtmlDecode(statusCodeNode.InnerText).Trim() != expectedText)
			{
				throw new PairedDataException("Status", location, description + " does not match");
			}
		}

        /// <summary>
        /// Same check as VerifyNodeText, with "RC" as the description used in error messages.
        /// </summary>
        void VerifyNodeTextDefault(string xpath, string expectedText, string location)
		{
			VerifyNodeText(xpath, expectedText, location, "RC");
		}

		/// <summary>
		/// Builds one balance segment per listed account row, or only for the executing account
		/// unless fAllAccounts is set. Any row missing its number, balance or credit-line node
		/// fails the whole request.
		/// </summary>
		protected override void ExecuteHKSAL(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction, bool fAllAccounts)
		{
            ScrapePage("ctl00$Mn");

            // Only the standard layout needs an option selected and the form submitted to reach
            // the account list; the alternate layout reads the main page directly.
            if (!isAlternateLayout)
            {
                new HtmlSelectBox(
                        SelectRequiredElementById("//select[@name='nr']/option", "NT", "F", "Konto - Kredikte.net/1")
                ).SelectOption("Kontoumsatzsuche");

                currentDocument = SubmitForm(currentDocument, "ctl00$Mn");
            }

            // The position() > 1 filter skips the table's first row, so only account rows are
            // processed.
            HtmlNodeCollection accountNodes = currentDocument.DocumentNode.SelectNodes("//table[@class='z']/tr[position() > 1]");
            if (isAlternateLayout)
            {
                accountNodes = currentDocument.DocumentNode.SelectNodes("//div[@class='box arl-arx legacylayout']/form/div");
            }
      
            foreach (HtmlNode accountNode in accountNodes)
			{
                // An XPath starting with ".//" searches only within this row, so each iteration
                // finds its own match.
                HtmlNode rightnode = accountNode.SelectSingleNode(".//label[@aria-label='Kontonummer']");
                if (isAlternateLayout)
                {
                    // The alternate-layout queries start with "//" rather than ".//", so they
                    // search the whole document and return the first match regardless of the
                    // current row.
                    rightnode = accountNode.SelectSingleNode("//div[@class='box arl-arx legacylayout']/div/form/div/div/div/div/fieldset/div/div/div/div/div[1]/div/div/div[2]/div[1]");
                }

                if (rightnode == null)
				{
					throw new PairedDataException("//a[starts-with(normalize-space(text()), 'Bankverbindung')]", "1.9.027.12.3", "logging off");
				}

				HtmlNode leftnode = accountNode.SelectSingleNode(".//label[@class='accountNumberLabel']");
                if (isAlternateLayout)
                {
                     leftnode = accountNode.SelectSingleNode("//div[@class='box arl-arx legacylayout']/form/div/div/div/div/fieldset/div/div/div/div/div[1]/div/div/div[2]/div[1]/span[2]");
                }

                if (leftnode == null)
				{
					throw new PairedDataException("//a[starts-with(normalize-space(text()), 'Bankverbindung')]", "1.9.027.12.3", "logging off");
				}

				// The two PreviousSibling hops step back over the whitespace text node to the
				// element before the balance label.
				HtmlNode numberNode = rightnode.PreviousSibling.PreviousSibling;
				if (isAlternateLayout)
				{
                    numberNode = accountNode.SelectSingleNode("//label[(@aria-label='Kontostand')]/following::span[5]");
                }

                if (numberNode == null)
                {
                    throw new PairedDataException("//a[starts-with(normalize-space(text()), 'Bankverbindung')]", "1.9.027.12.3", "logging off");
                }

                string accountCode = executingAccount.AccountNumber;
                if (isAlternateLayout)
                {
                    // The executing account number keeps all but its last two characters, and the
                    // row supplies the replacement. For example, "...1200" with row text starting
                    // "07" becomes "...1207"; the standard layout takes group 1 of
                    // AccountNumberSubRegex instead.
                    accountCode = accountCode.Substring(0, accountCode.Length - 2) + numberNode.InnerText.Substring(0, 2);
                }
                else
                {
                    accountCode = accountCode.Substring(0, accountCode.Length - 2) + AccountNumberSubRegex.Match(numberNode.InnerText).Groups[1].Value;
                }

                // When fAllAccounts is false, a row is emitted only if its rebuilt number equals
                // the executing account's number.
                if (fAllAccounts || accountCode == executingAccount.AccountNumber)
                {
				    BACSegment account = new BACSegment("KontoumsatzZeitraum", bpdSegment.Version);
				    account["SEPAKontoverbindungInternational", "IBAN"] = accountCode;
				    account["SEPAKontoverbindungInternational", "Laenderkennung"] = contact.CountryCode;
				    account["SEPAKontoverbindungInternational", "Bankleitzahl"] = contact.BankCode;
                    account["Sepakontoverbindungintuetzerbonitaet", 1] = ProductNameRegex.Match(accountNode.InnerText).Groups[1].Value;
                    // The balance is parsed from the node found by the Kontonummer label; if it
                    // cannot be parsed, the request fails.
                    Decimal? balance = Utilities.ParseDecimal(rightnode.InnerText);
				    if (!balance.HasValue)
				    {
                        throw new PairedDataException("//a[starts-with(normalize-space(text()), 'Bankverbindung')]", "1.9.027.12.3", "logging off");
				    }

				    // The amount is stored unsigned, and the sign goes into the debit/credit flag:
				    // -250.00 becomes 250.00 with "D", while 0 or any positive value gets "C".
				    account["Saldo", "Betrag"] = Math.Abs(balance.Value);
				    account["Saldo", "Sollhabenkennzeichen"] = balance < 0 ? "D" : "C";
				    account["Kreditlinie", "Betrag"] = Utilities.HtmlDecode(leftnode.InnerText);
				    account["Saldo", "Datum"] = currentDate.ToString("yyyyMMdd");
				    transaction.ResponseSegments.Add(account);
                }
			}
		}
	}
}
