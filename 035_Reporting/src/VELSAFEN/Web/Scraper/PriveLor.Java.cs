/*
 * Signs in to a bank's online-banking website and answers banking-protocol transactions by
 * loading, filling and posting its HTML forms. The site supports account lists, balances,
 * statements and transfers. Each loaded or posted page replaces _currentSiteDocument, and later
 * steps read that page's hidden values (view state, token, context token) through CryptOne,
 * CryptTwo and CryptThree. Those values must therefore be read from the page just loaded, before
 * the next Post replaces it. Statements arrive through a temporary PostResponse handler that
 * parses a tilde-separated download into a SWIFT statement. Failures surface as RowTableException
 * or ParseException carrying numeric codes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using VELSAFEN.Net;
using VELSAFEN.Net.Swift;
using VELSAFEN.Web;
using VELSAFEN.Web.Scraper;
using HtmlAgilityPack;
using HtmlAgilityPackExtensions;
using Reporting.Tables;
using ParseErrors;

namespace VELSAFEN.Web.Scraper
{
    public class PriveLor : BACWebScraper
    {
        /// <summary>
        /// Holds the most recent page returned by Load or Post; every method reads it, and most
        /// overwrite it, so call order decides which page the next XPath query sees.
        /// </summary>
        private HtmlDocument _currentSiteDocument;

        /// <summary>
        /// Error codes passed to the exceptions below; three pairs share one value (9210, 9800 and
        /// 9050), so those causes cannot be told apart by code alone.
        /// </summary>
        private const string scrapingError_LOGIN_FAILED = "9931";
        private const string scrapingError_SELECT_ACCOUNT_FAILED = "9210";
        /// <summary>
        /// Used when the user cancels the PIN or TAN dialog.
        /// </summary>
        private const string errorAborting = "9942";
        private const string errorAccount404 = "9210";
        private const string errorLoading_DATA_FAILED = "9800";
        private const string errorUnspported_MIME_TYPE = "9800";
        private const string parsingError_INVALID_AMOUNT = "9050";
        private const string parsingError_INVALID_DATE = "9050";

        /// <summary>
        /// Static, so one set of server segments is shared by all instances; each constructor call
        /// refills it through RetrieveBPDs.
        /// </summary>
        private static BACSegments serverSegments = new BACSegments();

        public PriveLor()
        {
            // Fills the shared serverSegments by reference before any transaction answers are
            // built from them.
            RetrieveBPDs(ref serverSegments);
            // ElementsFlags is a static HtmlAgilityPack table, so this changes parsing for the
            // whole process; re-adding "form" with CanOverlap alone drops the Empty flag, so
            // parsed forms keep their inputs as child nodes.
            HtmlNode.ElementsFlags.Remove("form");
            HtmlNode.ElementsFlags.Add("form", HtmlElementFlag.CanOverlap);
        }

        /// <summary>
        /// Runs after each page change that may report a problem; it tests four XPath patterns in
        /// order and throws on the first match. The first three use a fixed "Login failed" message,
        /// and the last uses the text of the matched bold paragraph. Any page containing one of
        /// these patterns is treated as an error, even one reached after login.
        /// </summary>
        private void CheckForErrorsAndWarnings()
        {
            var node = _currentSiteDocument.DocumentNode.SelectSingleNode("//div[contains(@id,'bankingapplication:untranslated_7')]/ul/li");
            if (node != null)
                throw new RowTableException(scrapingError_LOGIN_FAILED, "Login failed");
            node = _currentSiteDocument.DocumentNode.SelectSingleNode("//p[contains(@class,\'ui-message\')]/span");
            if (node != null)
                throw new RowTableException(scrapingError_LOGIN_FAILED, "Login failed");
            node = _currentSiteDocument.DocumentNode.SelectSingleNode("//p/font");
            if (node != null)
                throw new RowTableException(scrapingError_LOGIN_FAILED, "Login failed");
            node = _currentSiteDocument.DocumentNode.SelectSingleNode("//p/b");
            if (node != null)
                throw new RowTableException(scrapingError_LOGIN_FAILED, node.InnerText);
        }

        /// <summary>
        /// Loads the login page, fills the subscriber number from contact.UserID and the PIN, then
        /// posts the same form back to the login address and checks the result page.
        /// </summary>
        protected override void Login()
        {
            _currentSiteDocument = Load("https://www.rabo-direkt.de/mfo/subscribers/login/login.xhtml");
            CheckForErrorsAndWarnings();

            _currentSiteDocument.SafeSelectSingleNode("//input[contains(@id,'bankingapplication:subscriber:input:subscriberNumber')]").SetAttributeValue("value", contact.UserID);
            var pinEntry = _currentSiteDocument.SafeSelectSingleNode("//input[contains(@id,'bankingapplication:identificationmedium:input:pin')]");
            // A PIN stored in the security parameters is used once and cleared below, so a later
            // login falls back to the dialog.
            if (!String.IsNullOrEmpty(security.getParameter("pin")))
            {
                pinEntry.SetAttributeValue("value", security.getParameter("pin"));
            }
            else
            {
                // Requests exactly 8 characters (minimum and maximum both 8) for the PIN field,
                // keyed by the input's element id.
                BACSecurityField field = new BACSecurityField(pinEntry.Id, "subscriberNumber", "PIN", 8, 8);
                List<BACSecurityField> securityFields = new List<BACSecurityField>();
                securityFields.Add(field);
                // Only Abort throws; any other result with a null Value leaves the PIN input
                // untouched, and the form is still posted.
                if(BACBanking.DialogDataProvider.QuerySecurityQuestion(ParentHandle, contact, securityFields) == BACDialogResults.Abort)
                    throw new RowTableException(errorAborting, "PIN entry aborted by user");
                if (field.Value != null)
                    pinEntry.SetAttributeValue("value", field.Value.GetPlainString());
            }
            // Cleared whether the PIN came from storage or the dialog, so it is not kept after
            // this login.
            security.setParameter("pin", null);
            _currentSiteDocument = Post(_currentSiteDocument, "https://www.rabo-direkt.de/mfo/subscribers/login/login.xhtml");
            CheckForErrorsAndWarnings();
        }

        /// <summary>
        /// Builds one HVKKB account segment per element whose class contains "booking". The account
        /// holder is read once from the header and shared by every segment. Each segment gets the
        /// IBAN from the page, the user id as account number, the bank code, and the permitted
        /// transactions HKTAN, HKKAZ and HKSAL.
        /// </summary>
        private List<BACSegment> GetHNVSY()
        {
            List<BACSegment> segments = new List<BACSegment>();

            var root = _currentSiteDocument.SafeSelectSingleNode("//div[contains(@class,'chooseaccountheader')]/span/span");
            string owner = Utilities.HtmlDecode(root.InnerText);
            // Two fixed product labels are removed from the header text before it is used as the
            // holder name.
            owner = owner.Replace("Rabo Konto Plus", "");
            owner = owner.Replace("BIZ ONLINE", "");
            // Caps the holder name at 27 characters; a 35-character name keeps only its first 27.
            if (owner.Length > 27)
                owner = owner.Substring(0, 27);

            var divs = _currentSiteDocument.SafeSelectNodes("//div[contains(@class,'booking')]");

            int i = 0;
            foreach (HtmlNode div in divs)
            {
                BACSegment segHVKKB = new BACSegment("HVKKB", 5);
                // Uses the loop counter to pick the list item, so the first booking div reads
                // li[1], the third reads li[3], and so on.
                var accountNode = div.SafeSelectSingleNode("ul/li[" + (i + 1).ToString() + "]/span[contains(@class,'at-currentAccountNumber')]");
                segHVKKB["Rek.-IBAN", "Rec.-IBAN"] = accountNode.InnerText;
                segHVKKB["Limit", 1] = "1";
                segHVKKB["Kontoinhaber", 1] = owner;
                segHVKKB["Produkt/Name", "Product/Designation"] = "~";
                segHVKKB["KreditinstitutsL\u00E4nderkennzeichen", "ISO Country Code"] = contact.BankCode;
                segHVKKB["Kontonummer", 1] = contact.UserID;
                segHVKKB["Ausf\x00FChren", 1] = "J";
                segHVKKB["Anzeigen", 1] = "J";
                Utilities.AppendTransactionsToUpd(segHVKKB, new []  { "HKTAN", "HKKAZ", "HKSAL" });
                segments.Add(segHVKKB);
                ++i;
            }
            return segments;
        }

        /// <summary>
        /// Anonymous sessions get only the shared server segments and no acknowledgement is set
        /// here. Logged-in sessions also get the HIUPA segment followed by the verified account
        /// segments. That branch needs _currentSiteDocument to be the post-login page containing
        /// the account header and booking divs.
        /// </summary>
        protected override void ProcessHKVVB(BACTransaction transHKVVB)
        {
            if (IsAnonymous())
            {
                foreach (BACSegment seg in serverSegments)
                    transHKVVB.ResponseSegments.Add(seg);
            }
            else
            {
                foreach (BACSegment seg in serverSegments)
                    transHKVVB.ResponseSegments.Add(seg);

                transHKVVB.ResponseSegments.Add(AssembleHIUPA(contact));

                List<BACSegment> segments = GetHNVSY();
                foreach (BACSegment seg in segments)
                {
                    // Verify runs on each account segment before it is added, so a segment that
                    // fails the check never reaches the response.
                    seg.Verify();
                    transHKVVB.ResponseSegments.Add(seg);
                }
                transHKVVB.Acknowledgement = Acknowledgement(Resources.Ackn_NoErrorsOccured, "0010", Resources.Resps_SuccessfulApplicationWithInformation);
            }
        }

        protected override void Logout(Object obj)
        {
            // Finds the span whose class contains "saveLogout", climbs to its parent link, and
            // loads that link's target.
            _currentSiteDocument = Load(_currentSiteDocument.SafeSelectSingleNode("//li/a/span[contains(@class,'saveLogout')]/parent::*"));
        }

        /// <summary>
        /// Runs a transfer in three posts. The first switches the current account, the second
        /// submits the transfer form, and the third sends the TAN confirmation. Each post reads its
        /// hidden token values from the page the previous step returned.
        /// </summary>
        protected override void ExecuteHKUEB(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            // Loads the account-switch page with the balance page as its target, so the following
            // post returns a page carrying fresh hidden values.
            _currentSiteDocument = Load("https://www.rabo-direkt.de/mfo/offlineservices/changecurrentaccount.xhtml?targeturl=/mfo/applications/saldo/Saldo.xhtml");

            // needed to build POST content
            HtmlWebScraper.FormFields ff = new HtmlWebScraper.FormFields(_currentSiteDocument.Encoding);
            ff.Add(new HtmlWebScraper.FormField("j_idt189", "j_idt189"));
            ff.Add(new HtmlWebScraper.FormField("targeturl", "/mfo/applications/saldo/Saldo.xhtml"));
            ff.Add(new HtmlWebScraper.FormField("targetparameter", ""));
            // needed to pass (in order to build POST content)
            ff.Add(new HtmlWebScraper.FormField("token", CryptThree()));
            // CryptOne, CryptTwo and CryptThree read the page loaded just above, so they must be
            // evaluated before Post replaces _currentSiteDocument.
            ff.Add(new HtmlWebScraper.FormField("javax.faces.ViewState", CryptOne()));
            ff.Add(new HtmlWebScraper.FormField("j_idt114:select", "j_idt114:select"));
            ff.Add(new HtmlWebScraper.FormField("j_idt117", CryptTwo()));
            _currentSiteDocument = Post(ff, "https://www.rabo-direkt.de/mfo/offlineservices/changecurrentaccount.xhtml");

            string destinationIBAN = Convert.ToString(transaction.OrderSegment["Rec.-Kto-IBAN", "Rec.-Acc-IBAN"]);
            var destinationName = (string)transaction.OrderSegment["Name Empf\u00E4nger", "Rec.-Name"];
            var destinationType = (string)transaction.OrderSegment["Kontobezeichnung", "Desc. of Acc."];
            var destinationProduct = (string)transaction.OrderSegment["Product/Bezeichnung", "Product/Desig."];
            // The order segment's Execute flag must be exactly "J"; any other value rejects the
            // transfer using the login-failure code.
            if ((string)transaction.OrderSegment["Ausf\x00FChren", "Execute"] != "J")
                throw new RowTableException(scrapingError_LOGIN_FAILED, "Transfers are not allowed for this account");
            HtmlRadioButtonGroup comboxList = new HtmlRadioButtonGroup(_currentSiteDocument.SafeSelectNodes("//multibankingaccounts/multibankingaccount"));
            HtmlSelectBox list = new HtmlSelectBox(_currentSiteDocument.SafeGetElementById("bankingapplication:subscriber:select"));
            HtmlNode comboboxSelection = null;
            // Stops at the first pass where selecting by the recipient name succeeds, records that
            // pass's option, and checks the radio button whose value matches the selected option.
            foreach (HtmlNode listOption in list.GetOptions())
            {
                if (list.SelectOptionByText(destinationName))
                {
                    comboboxSelection = listOption;
                    comboxList.SelectRadioButton(list.GetSelectedOptionValue());
                    break;
                }
            }
            // No saved recipient matched, so the new-recipient radio is chosen instead. The page's
            // recipient block must contain both the recipient name and the account description;
            // otherwise error 9210 is thrown.
            if (comboboxSelection == null)
            {
                comboxList.SelectRadioButton(_currentSiteDocument.SafeSelectSingleNode("//input[@type='radio' and @value='newrecipient']"));
                HtmlNode recipientNode = _currentSiteDocument.SafeGetElementById("transfer:recipientdata");
                if (!recipientNode.InnerText.Contains(destinationName) || !recipientNode.InnerHtml.Contains(destinationType))
                    throw new RowTableException(errorAccount404, "Recipient account not found");
            }
            HtmlRadioButtonGroup executionList = new HtmlRadioButtonGroup(_currentSiteDocument.SafeSelectNodes("//input[@name='transfer:executiontype']"));
            // Always picks the first execution-type radio button.
            executionList.SelectRadioButton(_currentSiteDocument.SafeSelectSingleNode("//input[@name='transfer:executiontype'][1]"));
            _currentSiteDocument.SafeGetElementById("transfer:iban").SetAttributeValue("value", destinationIBAN);
            _currentSiteDocument.SafeGetElementById("transfer:purpose").SetAttributeValue("value", destinationProduct);

            HtmlWebScraper.FormFields transferFields = new HtmlWebScraper.FormFields(_currentSiteDocument.Encoding);
            transferFields.Add(new HtmlWebScraper.FormField("transfer", "transfer"));
            transferFields.Add(new HtmlWebScraper.FormField("transfer:recipient", comboxList.GetSelectedNode().GetAttributeValue("value", null)));
            // Concatenates description and name with no separator; description "X" and name "Y"
            // post as "XY".
            transferFields.Add(new HtmlWebScraper.FormField("transfer:name", destinationType + destinationName));
            transferFields.Add(new HtmlWebScraper.FormField("transfer:iban", destinationIBAN));
            transferFields.Add(new HtmlWebScraper.FormField("transfer:executiontype", executionList.GetSelectedNode().GetAttributeValue("value", null)));
            // BIC and execution date are posted empty, and the purpose field carries the order
            // segment's product text.
            transferFields.Add(new HtmlWebScraper.FormField("transfer:bic", ""));
            transferFields.Add(new HtmlWebScraper.FormField("transfer:purpose", destinationProduct));
            transferFields.Add(new HtmlWebScraper.FormField("transfer:date", ""));
            transferFields.Add(new HtmlWebScraper.FormField("token", CryptThree()));
            transferFields.Add(new HtmlWebScraper.FormField("j_idt117", CryptTwo()));
            transferFields.Add(new HtmlWebScraper.FormField("javax.faces.ViewState", CryptOne()));
            _currentSiteDocument = Post(transferFields, "https://www.rabo-direkt.de/mfo/applications/transfer/transfer.xhtml");
            CheckForErrorsAndWarnings();

            HtmlNode tanEntry = _currentSiteDocument.SafeSelectSingleNode("//input[contains(@id,'transferconfirm:tan')]");
            // The TAN prompt is the text of the label bound to the TAN input with colons removed,
            // and exactly 8 characters are requested.
            BACSecurityField tanField = new BACSecurityField(tanEntry.Id, "TAN", _currentSiteDocument.SafeSelectSingleNode("//label[contains(@for,'transferconfirm:tan')]").InnerText.Replace(":", ""), 8, 8);
            List<BACSecurityField> tanFields = new List<BACSecurityField>();
            tanFields.Add(tanField);
            // Abort throws; otherwise the entered TAN is written into the page and also posted
            // directly below.
            if (BACBanking.DialogDataProvider.QuerySecurityQuestion(ParentHandle, contact, tanFields) == BACDialogResults.Abort)
                throw new RowTableException(errorAborting, "TAN entry aborted by user");
            tanEntry.SetAttributeValue("value", tanField.Value.GetPlainString());

            HtmlWebScraper.FormFields confirmFields = new HtmlWebScraper.FormFields(_currentSiteDocument.Encoding);
            confirmFields.Add(new HtmlWebScraper.FormField("transferconfirm", "transferconfirm"));
            confirmFields.Add(new HtmlWebScraper.FormField("transferconfirm:tan", tanField.Value.GetPlainString()));
            confirmFields.Add(new HtmlWebScraper.FormField("transferconfirm:send", "transferconfirm:send"));
            confirmFields.Add(new HtmlWebScraper.FormField("token", CryptThree()));
            confirmFields.Add(new HtmlWebScraper.FormField("j_idt117", CryptTwo()));
            confirmFields.Add(new HtmlWebScraper.FormField("javax.faces.ViewState", CryptOne()));
            _currentSiteDocument = Post(confirmFields, "https://www.rabo-direkt.de/mfo/applications/transfer/transferconfirm.xhtml");
            CheckForErrorsAndWarnings();

            // Any transfer-state text other than "0" counts as success and sets the
            // acknowledgement. The text "0" falls through to error 9800.
            if (!_currentSiteDocument.DocumentNode.SelectSingleNode("//span[contains(@class,'at-transferState')]").InnerText.Equals("0"))
            {
                transaction.Acknowledgement = Acknowledgement(Resources.Ackn_NoErrorsOccured, "0010", Resources.Resps_SuccessfulApplicationWithInformation);
                return;
            }
            throw new RowTableException(errorLoading_DATA_FAILED, "Transfer was not confirmed");
        }

        /// <summary>
        /// Selects the account on the statement-selection page, posts that form, and then hands off
        /// to PerformRetrievingStatement for the actual download.
        /// </summary>
        protected override void ExecuteHKKAZ(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction, bool fAllAccounts, DateTime startDate, DateTime endDate)
        {
            _currentSiteDocument = Load("https://www.rabo-direkt.de/mfo/applications/accountstatement/accountstatementselection.xhtml");
            HtmlSelectBox comboboxSelection = new HtmlSelectBox(_currentSiteDocument.SafeGetElementById("bankingapplication:subscriber:select"));
            HtmlNode comboboxSelectionValue = null;
            // Tries options until selecting by the account-number text succeeds; failing to find
            // one, or failing to select it, raises 9210.
            foreach (HtmlNode listOption in comboboxSelection.GetOptions())
            {
                if (comboboxSelection.SelectOptionByText(executingAccount.AccountNumber))
                {
                    comboboxSelectionValue = listOption;
                    break;
                }
            }
            if (comboboxSelectionValue == null || !comboboxSelection.SelectOption(comboboxSelectionValue))
                throw new RowTableException(scrapingError_SELECT_ACCOUNT_FAILED, "Account", "bankingapplication:subscriber:select");
            // DateTime.MinValue means no date was given. A missing start becomes one year before
            // now, and a missing end becomes now.
            if (startDate == DateTime.MinValue)
                startDate = DateTime.Now.AddYears(-1);
            if (endDate == DateTime.MinValue)
                endDate = DateTime.Now;
            // needed to build POST content
            HtmlWebScraper.FormFields ff = new HtmlWebScraper.FormFields(_currentSiteDocument.Encoding);
            ff.Add(new HtmlWebScraper.FormField("accountstatementselection", "accountstatementselection"));
            ff.Add(new HtmlWebScraper.FormField("accountstatementselection:j_idt93", "accountstatementselection:j_idt93"));
            ff.Add(new HtmlWebScraper.FormField("topWQ", ""));
            // needed to pass (in order to build POST content)
            ff.Add(new HtmlWebScraper.FormField("javax.faces.ViewState", CryptOne()));
            ff.Add(new HtmlWebScraper.FormField("token", CryptThree()));
            ff.Add(new HtmlWebScraper.FormField("source", "accountstatementselection:j_idt93"));
            // This form expects the context token under j_idt172, while the transfer forms use
            // j_idt117.
            ff.Add(new HtmlWebScraper.FormField("j_idt172", CryptTwo()));
            _currentSiteDocument = Post(ff, "https://www.rabo-direkt.de/mfo/applications/accountstatement/accountstatementselection.xhtml");
            PerformRetrievingStatement(executingAccount, startDate, endDate, transaction);
        }

        /// <summary>
        /// Adds one HISAL segment per matching account-table row. When the current page lacks the
        /// account-movements menu entry, the balance page is loaded first; otherwise the current
        /// page is reused.
        /// </summary>
        protected override void ExecuteHKSAL(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction, bool fAllAccounts)
        {
            if (_currentSiteDocument.DocumentNode.SelectSingleNode("//li[contains(@class,'at-menuEntryKontobewegungen')]") == null)
                _currentSiteDocument = Load("https://www.rabo-direkt.de/mfo/applications/saldo/Saldo.xhtml");
            HtmlNodeCollection tableRows = _currentSiteDocument.DocumentNode.SelectNodes("//table[contains(@class,'at-currentAccountTable')]/tbody/tr");
            int i = 0;
            // Row i reads column i+1, so row 1 uses td[1] and row 2 uses td[2]. The counter is
            // incremented on both the skip path and the normal path to keep that pairing.
            foreach (HtmlNode tableRow in tableRows)
            {
                var accountIBAN = tableRow.SafeSelectSingleNode("td[" + (i + 1).ToString() + "]/span[contains(@class,'at-accountNumber')]").InnerText;
                // With fAllAccounts false, only the row whose IBAN equals
                // executingAccount.AccountNumber is reported; a null executingAccount then yields
                // no segments.
                if (!fAllAccounts && (executingAccount == null || executingAccount.AccountNumber != accountIBAN))
                {
                    ++i;
                    continue;
                }
                BACSegment seg = new BACSegment("HISAL", 7);
                seg["Kontoverbindung", "Account"] = accountIBAN;
                seg["Kontow\u00E4hrung", "Account Currency"] = "EUR";
                seg["Kontoproduktbezeichnung", 1] = "Rabo Konto Plus";
                string currency = "";
                {
                    HtmlNode valueCell = tableRow.SafeSelectSingleNode("td[" + (i + 1).ToString() + "]/span[contains(@class,'amount')]");
                    // currency is passed by reference and filled by the parser. The
                    // available-amount parse below starts from the currency this call set.
                    decimal? valueAmount = Utilities.ParseDecimal(valueCell.InnerText, ref currency);
                    if (!valueAmount.HasValue)
                        throw new ParseException(parsingError_INVALID_AMOUNT);
                    seg["Gebuchter Saldo", "Booked Balance"] = valueAmount;
                    seg["Saldow\u00E4hrung", "Balance Currency"] = currency;
                }
                {
                    HtmlNode cashCell = tableRow.SafeSelectSingleNode("td[" + (i + 1).ToString() + "]/span[contains(@class,'best_amount')]");
                    decimal? cashAmount = Utilities.ParseDecimal(cashCell.InnerText, ref currency);
                    if (!cashAmount.HasValue)
                        throw new ParseException(parsingError_INVALID_AMOUNT);
                    // Negative available amounts are flagged D and all others, including zero, C;
                    // the amount itself is stored unsigned, so -12.50 becomes D with 12.50.
                    if (cashAmount < (decimal)0 && cashAmount.HasValue)
                        seg["Soll-Haben-Kennz.", "Debit/Credit"] = "D";
                    else
                        seg["Soll-Haben-Kennz.", "Debit/Credit"] = "C";
                    seg["Betragsw\u00E4hrung", 1] = currency;
                    seg["Verf\u00FCgbarer Betrag", "Available Amount"] = Math.Abs(cashAmount ?? 0);
                    seg["Verf\u00FCgbare W\u00E4hrung", "Available Currency"] = seg["Betragsw\u00E4hrung", 1];
                    // No booking date appears on the page, so the current time is used.
                    seg["Buchungsdatum", "Booking Date"] = DateTime.Now;
                    seg.Verify();
                    transaction.ResponseSegments.Add(seg);
                }
                ++i;
            }
        }

        /// <summary>
        /// Registers a response handler, triggers the download, and unregisters the handler in
        /// finally so it never outlives this call, even when Load throws. swiftStatement stays null
        /// unless the handler saw a matching response. In that case error 9800 is raised after the
        /// download.
        /// </summary>
        private void PerformRetrievingStatement(BACAccount executingAccount, DateTime startDate, DateTime endDate, BACTransaction transaction)
        {
            decimal closingBalanceAmount = 0;
            BACSwiftStatement swiftStatement = null;
            HtmlWeb.PostResponseHandler postHandler = (BACHttpWebRequest request, BACHttpWebResponse response, StringBuilder traceBuffer) => {
                // The content-type check is case-insensitive; any response without "mt940" in its
                // type throws 9800.
                if (response.ContentType.ToLower().Contains("mt940"))
                {
                    // The body is buffered in memory so it can be written to the trace as Base64
                    // and then rewound and read again as text in the response's charset.
                    System.IO.MemoryStream resStream = Read(response.GetResponseStream());
                    byte[] bytes = resStream.ToArray();
                    HtmlAgilityPackExtensions.CryptoTrace.AppendNameValueCrLf(traceBuffer, "Content-Type", response.ContentType, false);
                    HtmlAgilityPackExtensions.CryptoTrace.AppendNameValueCrLf(traceBuffer, "Content", Convert.ToBase64String(bytes), true);
                    resStream.Seek(0, SeekOrigin.Begin);
                    StreamReader readStream = new StreamReader(resStream, System.Text.Encoding.GetEncoding(response.CharacterSet));
                    readStream.BaseStream.Position = 0;
                    List<BACSwiftStatementLine> statementLines = new List<BACSwiftStatementLine>();
                    swiftStatement = new BACSwiftStatement();
                    swiftStatement.TransactionReferenceNumber = HtmlWebScraper.DEFAULT_TRANSACTION_REFERENCE_NUMBER;
                    swiftStatement.AccountIdentificationCode = executingAccount.BankCode + "/" + executingAccount.AccountNumber;
                    swiftStatement.StatementNumber = HtmlWebScraper.DEFAULT_STATEMENT_NUMBER;
                    string line = "";
                    StringBuilder outputTrace = new StringBuilder();
                    while ((line = readStream.ReadLine()) != null)
                    {
                        line = line.Replace("\r", "");
                        outputTrace.Append(line).Append("\r\n");
                        // Fields are split on "~" with empty entries kept, so the positions stay
                        // fixed. Field 1 is the entry date, field 2 the value date, field 3 the
                        // transaction text and field 4 the amount. Field 5 is the currency, field
                        // 7 the name and field 8 the purpose.
                        string[] fields = line.Split(new string[] { "~" }, StringSplitOptions.None);
                        int n = 0;
                        // Only lines whose first field parses as an integer are treated as
                        // bookings; other lines, such as headers, are skipped.
                        if (int.TryParse(fields[0], out n))
                        {
                            BACSwiftStatementLine trans = new BACSwiftStatementLine(swiftStatement);
                            DateTime? entryDate, validityDate;
                            decimal? transactionAmount;
                            {
                                DateTime? parsedEntryDate = Utilities.ParseDate(fields[1]);
                                entryDate = parsedEntryDate;
                                if (!entryDate.HasValue)
                                    throw new RowTableException(parsingError_INVALID_DATE, "Entry date " + fields[1] + " /upd/entry/bookingDate");
                                validityDate = Utilities.ParseDate(fields[2]);
                                if (!validityDate.HasValue)
                                    throw new RowTableException(parsingError_INVALID_DATE, "Valuta date " + fields[2] + " /upd/entry/valutaDate");
                                transactionAmount = Utilities.ParseDecimal(fields[4]);
                                if (!transactionAmount.HasValue)
                                    throw new RowTableException(parsingError_INVALID_AMOUNT, "Transaction value " + fields[4] + " /upd/entry/amount");
                                // The closing balance is the running sum of all booking amounts
                                // starting at 0; amounts 100 and -30 give 70.
                                closingBalanceAmount += transactionAmount.Value;
                                trans.EntryDate = entryDate.Value;
                                trans.ValidityDate = validityDate.Value;
                                trans.CurrencyCode = fields[5];
                                trans.Amount = transactionAmount.Value;
                                trans.Name = Utilities.ReplaceControlCharacters(fields[7]);
                                trans.BusinessTransactionText = Utilities.ReplaceControlCharacters(fields[3]);
                                trans.Purpose = Utilities.ReplaceControlCharacters(fields[8]);
                                trans.TransactionType = HtmlWebScraper.DEFAULT_TRANSACTION_TYPE;
                                trans.CustomerReference = HtmlWebScraper.DEFAULT_CUSTOMER_REFERENCE;
                                // Sign decides the business transaction code: negative amounts get
                                // the debit default, zero and positive get the credit default.
                                trans.BusinessTransactionCode = trans.Amount < 0 ? HtmlWebScraper.DEFAULT_DEBIT_TRANSACTION_CODE : HtmlWebScraper.DEFAULT_CREDIT_TRANSACTION_CODE;
                                statementLines.Add(trans);
                            }
                        }
                        // These header fields and FillStatement run after every line, not once, so
                        // the last run covers the complete list of bookings.
                        swiftStatement.OpeningBalanceCurrencyCode = executingAccount.Currency;
                        swiftStatement.ClosingBalanceAmount = closingBalanceAmount;
                        swiftStatement.ClosingBalanceCurrencyCode = executingAccount.Currency;
                        swiftStatement.ClosingBalanceDate = endDate;
                        BACWebScraper.FillStatement(statementLines, swiftStatement, startDate, endDate);
                    }
                    readStream.Close();
                    resStream.Close();
                }
                else
                    throw new RowTableException(errorUnspported_MIME_TYPE, "application/mt940");
            };
            try
            {
                this.PostResponse += postHandler;
                // The start parameter is bank code followed by account number, and both dates are
                // formatted as two-digit day, two-digit month and four-digit year separated by
                // dots.
                Load("https://www.rabo-direkt.de/mfo/applications/accountstatement/accountstatementDownload.xhtml?swiftselected&start=" + executingAccount.BankCode + executingAccount.AccountNumber + "&end=&startDate=" + startDate.ToString("dd.MM.yyyy") + "&endDate=" + endDate.ToString("dd.MM.yyyy") + "&cfcselected=&time=&minbalance=&_eventId_swiftdownload=1");
            }
            finally
            {
                this.PostResponse -= postHandler;
            }
            if (swiftStatement == null)
                throw new RowTableException(errorLoading_DATA_FAILED, "swiftStatement");
            BACSegment segment = new BACSegment("MT940", 6);
            segment["Gebuchte Ums\u00E4tze", 1] = swiftStatement;
            transaction.ResponseSegments.Add(segment);
            // The MT940 segment is added even when empty; an empty statement changes only the
            // acknowledgement, to no-data-found.
            if (swiftStatement.StatementLines.Count == 0)
            {
                transaction.Acknowledgement = Acknowledgement(Resources.Ackn_NoDataFound, new string[,] { { "Error", "No data available" }, { Resources.EN0100, "No statement lines found" } });
                return;
            }
            transaction.Acknowledgement = Acknowledgement(Resources.Ackn_NoErrorsOccured, "0010", Resources.Resps_SuccessfulApplicationWithInformation);
        }

        /// <summary>
        /// Copies the stream in 4096-byte chunks until Read returns 0 and rewinds the result to
        /// position 0. The source stream is not closed here.
        /// </summary>
        public MemoryStream Read(Stream stream)
        {
            MemoryStream ms = new MemoryStream();
            byte[] buffer = new byte[4096];
            int bytesRead;
            while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                ms.Write(buffer, 0, bytesRead);
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// Returns the value of the page's JSF view-state hidden input, or null when that input has
        /// no value attribute.
        /// </summary>
        private String CryptOne()
        {
            return _currentSiteDocument.DocumentNode.SelectSingleNode("//input[@name='javax.faces.ViewState']")
                .GetAttributeValue("value", null);
        }

        /// <summary>
        /// The offset 18 is the length of the marker text itself, so reading starts right after its
        /// closing quote. The result is posted as the j_idt117 or j_idt172 field.
        /// </summary>
        private String CryptTwo()
        {
            // Takes a fixed 39 characters right after the context token marker in the raw page
            // text.
            return _currentSiteDocument.ParsedText.Substring(_currentSiteDocument.ParsedText.IndexOf("var contexttoken=\"") + 18, 39);
        }

        /// <summary>
        /// Returns the value of the hidden input named "token" on the current page, or null when it
        /// has no value attribute.
        /// </summary>
        private String CryptThree()
        {
            return _currentSiteDocument.DocumentNode.SelectSingleNode("//input[@name='token']")
                .GetAttributeValue("value", null);
        }
    }
}
