/*
 * Scrapes a web-forms portfolio site and answers banking-protocol transactions with what it finds
 * there. Login fills the logon form and submits it through WebFormsRequest. WebFormsRequest reads
 * the __doPostBack call from a node, sets the hidden event fields and posts the form. It then
 * reloads the shared currentDoc from the HTML or partial-AJAX reply and checks that page for error
 * messages. ProcessHKVVB and ExecuteHKWPD read whatever page the last post left in currentDoc,
 * using PortfolioEntries and ParseAccountNumber to walk the holdings rows. Logout posts back the
 * logout link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using VELSAFEN.Net;
using VELSAFEN.Net.Swift;
using HtmlAgilityPack;
using HtmlAgilityPackExtensions;
using System.Web;
using System.IO;
using System.Collections.ObjectModel;
using System.Collections;
using TableErrors;
using ParseErrors;

namespace VELSAFEN.Web.Scraper
{
    public class SolleBex : BACWebScraper
    {
        private readonly string baseURL;
        /// <summary>
        /// Static, so every instance shares one segment collection; each constructor passes it by
        /// ref to base.RetrieveBPDs, and ProcessHKVVB copies all of its segments into the response.
        /// </summary>
        private static BACSegments BPDs = new BACSegments();
        /// <summary>
        /// Skips an optional leading "Cash " and then an optional "DVA " (any letter case), then
        /// captures a run of digits, capitals and characters in the range from space through
        /// period, which includes the hyphen. The match is anchored at the start and ends at the
        /// first other character, such as a lowercase letter.
        /// </summary>
        private static Regex AccountNumberRegex = new Regex(@"^(?:[cC]ash )?(?:[dD][vV][aA] )?([ -\.0-9A-Z]+)");
        /// <summary>
        /// Captures the first two single-quoted arguments of a __doPostBack call, e.g.
        /// "javascript:__doPostBack('ctl00$Btn','')" gives eventTarget "ctl00$Btn" and
        /// eventArgument "".
        /// </summary>
        protected static Regex doPostBackCallRegex = new Regex(@"__doPostBack\('(?<eventTarget>.*?)'(?:,|\);)\s*'(?<eventArgument>.*?)'");
        /// <summary>
        /// Matches inline script that assigns theForm.__EVENTTARGET.value and __EVENTARGUMENT.value
        /// before submitting. It uses the same group names as doPostBackCallRegex, so
        /// WebFormsRequest reads a match from either pattern the same way.
        /// </summary>
        protected static Regex doPostBackWithOptionsCallRegex = new Regex(
            @"var(?:\s+)theForm(?:[\s+=\.]+)document.forms\['(.*?)'\](?:[;\s]+)" +
            @"if(?:[\s\(]+)theForm.onsubmit(?:[\s+\)]+){(?:[\s+if\(theForm.onsubmit\(\)]+){0,1}" +
            @"theForm.__EVENTTARGET.value(?:[\s+=]+)'(?<eventTarget>.*?)'(?:[\s+;]+)" +
            @"theForm.__EVENTARGUMENT.value(?:[\s+=]+)'(?<eventArgument>.*?)';(?:[\s+theForm.submit\(\);\}return false;]+)'");
        /// <summary>
        /// Matches the header of one ASP.NET AJAX delta record, "length|type|id|", for the five
        /// listed types only. The content that follows is read by the captured length, not by the
        /// regex.
        /// </summary>
        protected static Regex ajaxResponseRegex = new Regex(@"(\d+)\|(updatePanel|pageRedirect|asyncPostBackControlIDs|postBackControlIDs|childUpdatePanelIDs)\|([^\|]*?)\|");

        /// <summary>
        /// Declares a single text parameter, "userid", of 1 to 12 characters, shown encrypted but
        /// not flagged as a password.
        /// </summary>
        public override List<ParameterInfo> Parameters
        {
            get
            {
                List<ParameterInfo> info = new List<ParameterInfo>();

                info.Add(
                    new ParameterInfo
                    {
                        ID = "userid",
                        Name = "User-Code",
                        Info = "Dienst-Nr.",
                        Type = ParameterType.Text,
                        MinLength = 1,
                        MaxLength = 12,
                        ShowCrypted = true,
                        IsPassword = false
                    }
                );

                return info;
            }
        }

        /// <summary>
        /// HtmlNode.ElementsFlags is static, so these changes apply to every document
        /// HtmlAgilityPack parses afterwards in the process. Form keeps only CanOverlap, so its
        /// inputs parse as children, and the option entry is dropped along with whatever flags it
        /// had.
        /// </summary>
        public SolleBex()
        {
            this.baseURL = "https://meine.telrotia.de/mportal/logon";
            base.RetrieveBPDs(ref BPDs);
            HtmlNode.ElementsFlags.Remove("form");
            HtmlNode.ElementsFlags.Add("form", HtmlElementFlag.CanOverlap);
            HtmlNode.ElementsFlags.Remove("option");
        }

        /// <summary>
        /// Loads the logon page into currentDoc, fills "userid" from the contact and "controlInfo"
        /// from the security parameters, and posts the login button. An error list item on the
        /// resulting page means the login was rejected. The text of the status-message element is
        /// then raised as the exception message.
        /// </summary>
        protected override void Login()
        {
            this.currentDoc = Load(this.baseURL);

            this.currentDoc.SafeGetElementById("userid").SetAttributeValue("value", this.contact.UserID);
            this.currentDoc.SafeGetElementById("controlInfo").SetAttributeValue("value", this.security.getParameter("controlInfo"));
            this.WebFormsRequest(this.currentDoc.SafeGetElementById("btnLogin"));
            if (this.currentDoc.DocumentNode.SelectSingleNode("//li[@class='error']") != null)
            {
                throw new RowTableException(BACErrorCode.BAC_CMD_LOGIN_FAILED, currentDoc.SafeGetElementById("ctl00_ctl00_InhaltRechts_InhaltRechts_StatusMessages_ctlStatusMessages").InnerText.Trim(), "WebSite");
            }
            // A radio group named "Sitzung" appears when a choice of session is offered. The
            // button at index 1 is selected and "btnWeiter" is posted before anything else runs.
            var manySessionNodes = this.currentDoc.DocumentNode.SelectNodes("//label[input[@name='Sitzung']]");
            if (manySessionNodes != null)
            {
                new HtmlRadioButtonGroup(manySessionNodes).SelectRadioButton(1);
                this.WebFormsRequest(this.currentDoc.SafeGetElementById("btnWeiter"));
            }
        }

        /// <summary>
        /// Finds the logout anchor by the suffix of its id and posts back the __doPostBack call
        /// found in its attributes.
        /// </summary>
        protected override void Logout(object obj)
        {
            this.WebFormsRequest(this.currentDoc.SafeSelectSingleNode("//a[contains(@id, '_InhaltRechts_UserTagContainer_LogoutButton')]"));
        }

        /// <summary>
        /// Anonymous users get no segments at all. Otherwise the response holds, in order: every
        /// cached BPD segment, the HIUPA built from the contact, and one HKUPD per distinct account
        /// number. An HIRMS acknowledgement follows, built from the collected codes.
        /// </summary>
        protected override void ProcessHKVVB(BACTransaction transHKVVB)
        {
            if (this.IsAnonymous())
            {
                return;
            }

            foreach (BACSegment bpdSegment in BPDs)
            {
                transHKVVB.ResponseSegments.Add(bpdSegment);
            }

            // Starts with 0020. The list grows to 0030 when the header name button exists and to
            // 0038 when a depot switch group exists, so up to three entries.
            List<string[]> acknowledgements = new List<string[]>(1);
            acknowledgements.Add(new string[] { "0020", "Auftrag ausgeführt" });

            //Retrieve Customer Name, might be different for other clicks
            string CStmrNmeTxt;
            if (this.currentDoc.DocumentNode.SelectSingleNode("//*[@id='CancelHeaderNameButton']") != null)
            {
                acknowledgements.Add(new string[] { "0030", "Bitte Beachten Sie die Eintraege " +
                    "in das Internet Redaktionssystem (IRS)." });
            }

            // With a depot switch group, the button at index 0 is selected and the owner name is
            // taken from the element that follows that input. Without one, the name is the trimmed
            // text of CancelHeaderNameButton.
            HtmlNodeCollection depotSwitchNodes = this.currentDoc.DocumentNode.SelectNodes("//label[input[@name='DepotSwitchRadioGroup']]");
            if (depotSwitchNodes != null && depotSwitchNodes.Count > 0)
            {
                HtmlRadioButtonGroup depotSwitchGroup = new HtmlRadioButtonGroup(depotSwitchNodes);
                depotSwitchGroup.SelectRadioButton(0);
                CStmrNmeTxt = this.currentDoc.SafeSelectSingleNode("//input[@name='" + depotSwitchGroup.GetSelectedNode().GetRadioButtonName() +
                        "']/following-sibling::*").InnerText;
                acknowledgements.Add(new string[] { "0038", "Mehrere Giro-Konten in Kundenstammdaten gefunden. Letztes verwendet." });
            }
            else
            {
                CStmrNmeTxt = this.currentDoc.SafeGetElementById("CancelHeaderNameButton").InnerText.Trim();
            }

            transHKVVB.ResponseSegments.Add(BACWebScraper.AssembleHIUPA(this.contact));
            
            var accountRows = this.currentDoc.DocumentNode.SelectNodes("//tr[count(./td[@class='cell-right'])=2]");
            var UPDedAccounts = new Collection<string>();
            // Each holding is its own row, so one account can appear many times. Only the first
            // occurrence of each normalized number yields an HKUPD; for example rows "123-4" and
            // "1234" both reduce to "1234" and produce a single segment.
            foreach (var accountRow in PortfolioEntries(this.currentDoc))
            {
                string accountNumber = ParseAccountNumber(accountRow);
                if (!UPDedAccounts.Contains(accountNumber))
                {
                    UPDedAccounts.Add(accountNumber);

                    // Three data groups are filled by index: account number and country in group
                    // 0, user id and "2" in group 1, the owner name via SetAccountOwner, "N" in
                    // group 2, and one allowed transaction entry.
                    BACSegment transHKUPD = new BACSegment(BACSegment.HKUPD, 3);
                    transHKUPD[0, 1] = accountNumber;
                    transHKUPD[0, 2] = this.contact.Country;
                    transHKUPD[1, 0] = this.contact.UserID;
                    transHKUPD[1, 1] = "2";
                    Utilities.SetAccountOwner(transHKUPD, CStmrNmeTxt);
                    transHKUPD[2, 0] = "N";
                    Utilities.AppendTransactionsToUpd(transHKUPD, new string[] { "000000001,00" });

                    transHKVVB.ResponseSegments.Add(transHKUPD);
                }
            }

            // Copies each two-element code/text pair into a rectangular array for Acknowledgement.
            // With 0020, 0030 and 0038 present this is a 3-by-2 array in that order.
            if (acknowledgements != null && acknowledgements.Count > 0)
            {
                string[,] BPDCommands = new string[acknowledgements.Count, 2];
                for (int i = 0; i < acknowledgements.Count; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        BPDCommands[i, j] = acknowledgements[i][j];
                    }
                }

                transHKVVB.Acknowledgement = BACWebScraper.Acknowledgement(
                    "HIRMS", BPDCommands
                    );
            }
        }

        /// <summary>
        /// Rejects the order with code 9931 if any of the three statement-request fields is set,
        /// before any parsing. Only the full current holdings can be reported, and they are read
        /// from currentDoc.
        /// </summary>
        protected override void ExecuteHKWPD(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            // Protect from unsupported orders
            BACSegment transOrder = transaction.OrderSegment;
            if (transOrder["HKWPD.statementRequestNumberFrom", 1] != null)
            {
                throw new RowTableException("9931", "HKWPD: statementRequestNumberFrom not supported");
            }
            if (transOrder["HKWPD.statementRequestNumberTo", 1] != null)
            {
                throw new RowTableException("9931", "HKWPD: statementRequestNumberTo not supported");
            }
            if (transOrder["HKWPD.statementRequestDateAsOf", 1] != null)
            {
                throw new RowTableException("9931", "HKWPD: statementRequestDateAsOf not supported");
            }

            // Generate the MT535
            BACSegment transResponse = new BACSegment("HIWPD", bpdSegment.Version);
            // A BPD segment of version 4 selects MT535; any other version selects MT507. This
            // choice also changes how ParseMT535 stores each quantity.
            BACSwiftStatementOfHoldings.SwiftTypes type = bpdSegment.Version == 4 ? BACSwiftStatementOfHoldings.SwiftTypes.MT535 : BACSwiftStatementOfHoldings.SwiftTypes.MT507;
            BACSwiftStatementOfHoldings swiftMT535 = this.ParseMT535(this.currentDoc, executingAccount, type);
            transResponse["HIWPD.swiftstatement", 1] = swiftMT535;
            transaction.ResponseSegments.Add(transResponse);

            // An empty statement still adds the HIWPD segment, but the acknowledgement pairs 0020
            // with 3072 instead of a plain 0020.
            if (swiftMT535.StatementOfHoldingsEntries.Count == 0)
            {
                transaction.Acknowledgement = BACWebScraper.Acknowledgement("HIRMS", new string[,] { { "0020", "Es liegen keine Informationen der konnen entsprechenden Abfragekriterien" }, { "3072", "Die Abfrage enthielt kein Endergebnis." } });

            }
            else
            {
                transaction.Acknowledgement = BACWebScraper.Acknowledgement(
                    "HIRMS", "0020", "Auftrag ausgeführt"
                    );
            }
        }

        /// <summary>
        /// Probes the page for known error markers and throws RowTableException with
        /// BAC_CMD_INI_FAILED for the first one found. Status-message text containing "Nach"
        /// reports a wrong TAN, as does any element whose class contains "verano-form-error" or the
        /// nested div in the user-tag panel. A NullReferenceException raised during the probes is
        /// caught and ignored, and the method then returns normally.
        /// </summary>
        private void checkHTMLResultPageForErrors(HtmlDocument htmldoc)
        {
            try
            {
                // Prefers the status-message container and falls back to the first error list item
                // when the container is absent.
                var errorNode = htmldoc.DocumentNode.SelectSingleNode("//*[@id='ctl00_ctl00_InhaltRechts_InhaltRechts_StatusMessages_ctlStatusMessages']");
                if (errorNode == null)
                {
                    errorNode = htmldoc.DocumentNode.SelectSingleNode("//li[@class='error']");
                }
                if (errorNode != null && errorNode.InnerText.Contains("Nach"))
                {
                    throw new RowTableException(BACErrorCode.BAC_CMD_INI_FAILED, "Falsche TAN");
                }

                if (errorNode != null && errorNode.InnerText.Contains("Nach"))
                {
                    errorNode = null;
                    errorNode = htmldoc.DocumentNode.SelectSingleNode("//*[@id='ctl00_ctl00_InhaltRechts_InhaltRechts_LoginView_ctrlLogin_LoginImagesPanel']/div//img");
                    if (errorNode != null && errorNode.GetAttributeValue("src", "").ToString() == "/gui/html/isweb/Bilder/logout-hl.gif")
                    {
                        throw new RowTableException(BACErrorCode.BAC_CMD_INI_FAILED, "Nach dreimaliger Fehleingabe ist keine Nutzung des Online Banking vorgesehen", "Zugang gesperrt! Nach dreimaliger Fehleingabe ein Sperre für die weitere Nutzung des Online Bankings. Bitte setzen Sie sich mit Ihrem Berater in Verbindung.");
                    }
                    else
                    {
                        throw new RowTableException(BACErrorCode.BAC_CMD_INI_FAILED, "Nach dreimaliger Fehleingabe ist keine Nutzung des Online Banking vorgesehen");
                    }
                }
                errorNode = htmldoc.DocumentNode.SelectSingleNode("//*[contains(@class,'verano-form-error')]");
                if (errorNode != null)
                {
                    throw new RowTableException(BACErrorCode.BAC_CMD_INI_FAILED, "Falsche TAN", "Bitte geben Sie die von Ihrem TAN-Generator generierte TAN in das Eingabefeld ein.");
                }
                errorNode = htmldoc.DocumentNode.SelectSingleNode("//*[@id='ctl00_ctl00_InhaltRechts_InhaltRechts_UserTag_pnlUserTagMultiview']/div[2]/div");
                if (errorNode != null)
                {
                    throw new RowTableException(BACErrorCode.BAC_CMD_INI_FAILED, "Falsche TAN", "Bitte geben Sie die von Ihrem TAN-Generator generierte TAN in das Eingabefeld ein.");
                }
            }
            catch (NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Builds a single-page statement for executingAccount from the holdings rows whose
        /// normalized account number equals its AccountNumber. Rows are read from currentDoc, not
        /// from the doc argument. The safekeeping account is "BankCode AccountNumber", and the
        /// final value is the sum of the row market values.
        /// </summary>
        private BACSwiftStatementOfHoldings ParseMT535(HtmlDocument doc, BACAccount executingAccount, BACSwiftStatementOfHoldings.SwiftTypes type)
        {

            BACSwiftStatementOfHoldings swiftMT535 = new BACSwiftStatementOfHoldings(type);
            swiftMT535.PageNumber = "001/001";
            swiftMT535.SafekeepingAccount = executingAccount.BankCode + " " + executingAccount.AccountNumber;
            decimal totalBalance = 0;
            foreach (var accountRow in PortfolioEntries(this.currentDoc))
            {
                string accountNumber = ParseAccountNumber(accountRow);

                if (accountNumber == executingAccount.AccountNumber)
                {
                    BACSwiftStatementOfHoldingsEntry entry = new BACSwiftStatementOfHoldingsEntry(swiftMT535);

                    // Names of 35 or more characters after trimming are cut to their first 34; a
                    // 40-character name becomes 34 characters, while a 34-character name is kept
                    // whole.
                    var securityNameNode = accountRow.SafeSelectSingleNode("./td[2]");
                    if (securityNameNode.InnerText.Trim().Length >= 35)
                    {
                        entry.IdentificationOfSecurities = securityNameNode.InnerText.Trim().Substring(0, 34); // second line is the ISIN which we find below
                    }
                    else
                    {
                        entry.IdentificationOfSecurities = securityNameNode.InnerText.Trim();
                    }

                    // The first cell with class cell-right holds the quantity. MT507 stores it as
                    // an aggregate unit balance in a subentry, while MT535 sets it directly on the
                    // entry.
                    decimal? number = Utilities.ParseDecimal(accountRow.SafeSelectSingleNode("./td[@class='cell-right']").InnerText);
                    if (!number.HasValue)
                    {
                        throw new ParseException("unable to parse number");
                    }
                    if (type == BACSwiftStatementOfHoldings.SwiftTypes.MT507)
                    {
                        BACSwiftStatementOfHoldingsSubentry subentry = new BACSwiftStatementOfHoldingsSubentry();
                        subentry.SetBalance(BACSwiftStatementOfHoldingsEntry.BALANCE_AGGREGATE_QUALIFIER_AKUM,
                             BACSwiftStatementOfHoldingsEntry.BALANCE_VALUE_TYPE_UNIT,
                             BACSwiftStatementOfHoldingsEntry.BALANCE_SIGN_POS, number.Value);

                        entry.AddSubentry(subentry);
                    }
                    else
                    {
                        entry.SecuritiesQualifier = BACSwiftStatementOfHoldingsEntry.BALANCE_AGGREGATE_QUALIFIER_AKUM;
                        entry.SecuritiesType = BACSwiftStatementOfHoldingsEntry.BALANCE_VALUE_TYPE_UNIT;
                        entry.SecuritiesQuantity = number.Value;
                    }

                    // StatementPeriod belongs to the whole statement, so each matching row
                    // overwrites it and the last row's date is the one kept.
                    var statementDateNode = accountRow.SafeSelectSingleNode("./td[3]");
                    var statementPeriod = Utilities.ParseDate(statementDateNode.InnerText);
                    if (!statementPeriod.HasValue)
                    {
                        throw new ParseException("unable to parse dates");
                    }
                    swiftMT535.StatementPeriod = statementPeriod.Value;

                    // Each market value is added to totalBalance. For example, rows worth 1000.50
                    // and 250 give a final value of 1250.50.
                    var balanceNode = accountRow.SafeSelectSingleNode("./td[4]");
                    decimal? balance = Utilities.ParseDecimal(balanceNode.InnerText);
                    if (!balance.HasValue)
                    {
                        throw new ParseException("missing parseable balance value");
                    }
                    entry.SetValue(BACSwiftStatementOfHoldingsEntry.VALUE_MARKET, balance.Value);
                    totalBalance += balance.Value;

                    // When the price cell's text does not parse, the title attribute of its span
                    // is tried instead. The currency is always set to EUR.
                    var priceNode = accountRow.SafeSelectSingleNode("./td[5]");
                    decimal? price = Utilities.ParseDecimal(priceNode.InnerText);
                    if (!price.HasValue)
                    {
                        price = Utilities.ParseDecimal(priceNode.SafeSelectSingleNode("./span").GetAttributeValue("title", null));
                        if (!price.HasValue)
                        {
                            throw new ParseException("missing parseable market price");
                        }
                    }
                    entry.PricePerUnitQualifier = BACSwiftStatementOfHoldingsEntry.MARKET_PRICE_QUALIFIER;
                    entry.PricePerUnitAmount = price.Value;
                    entry.PricePerUnitCurrencyCode = "EUR";

                    entry.ISIN = accountRow.SafeSelectSingleNode("./td[6]/span").InnerText;
                    swiftMT535.StatementOfHoldingsEntries.Add(entry);
                }
            }
            swiftMT535.SetFinalValue(BACSwiftStatementOfHoldingsEntry.MARKET_PRICE_QUALIFIER, totalBalance);
            return swiftMT535;
        }

        /// <summary>
        /// Yields every sibling element that follows a table containing a th of class "fonds",
        /// lazily and in document order.
        /// </summary>
        protected static IEnumerable<HtmlNode> PortfolioEntries(HtmlDocument doc)
        {
            foreach (var row in doc.SafeSelectNodes("//table[th[@class='fonds']]/following-sibling::*"))
            {
                yield return row;
            }
        }

        /// <summary>
        /// Takes the first cell's text and strips spaces and hyphens from the captured run. For
        /// example, "Cash 123 456-7" gives "1234567". Text that does not match throws
        /// ParseException.
        /// </summary>
        protected static string ParseAccountNumber(HtmlNode accountRow)
        {
            Match match = AccountNumberRegex.Match(
                    accountRow.SafeSelectSingleNode("./td[1]").InnerText
                );
            if (!match.Success)
            {
                throw new ParseException("Konto in unbekanntem Format");
            }
            return Regex.Replace(match.Groups[1].Value, @"[ \-]", "");
        }

        /// <summary>
        /// Tries onclick, then href, then onchange, and stops at the first attribute that exists,
        /// even if it holds no postback. HtmlDecode turns entities such as &amp;#39; back into
        /// quotes so the regexes can see the quoted arguments.
        /// </summary>
        protected void WebFormsRequest(HtmlNode node)
        {
            string postBackFunction = null;
            foreach (string attribute in new string[] {
                        "onclick",
                        "href",
                        "onchange"
                    }
                )
            {
                postBackFunction = HttpUtility.HtmlDecode(
                    node.GetAttributeValue(attribute, null)
                    );
                if (
                    postBackFunction != null
                    )
                {
                    break;
                }
            }

            if (postBackFunction == null)
            {
                throw new ParseException("Event Target not found");
            }

            // The plain __doPostBack form is tried first and the inline-script form only if it
            // fails. When both fail, ParseException is thrown before anything is posted.
            Match match = doPostBackCallRegex.Match(postBackFunction);
            if (!match.Success)
            {
                match = doPostBackWithOptionsCallRegex.Match(postBackFunction);
                if (!match.Success)
                {
                    throw new ParseException("No Post-back found in onclick attribute");

                }
            }
            this.WebFormsRequest(node.OwnerDocument, match.Groups["eventTarget"].Value, match.Groups["eventArgument"].Value);
        }

        /// <summary>
        /// The hidden __EVENTTARGET and __EVENTARGUMENT values are written into doc so they are
        /// sent with the form. The handlers attached here update doc in place, which is why the
        /// caller's currentDoc reflects the reply.
        /// </summary>
        protected void WebFormsRequest(HtmlDocument doc, string eventTarget, string eventArgument)
        {

            doc.SafeGetElementById("__EVENTTARGET").SetAttributeValue("value", eventTarget);
            doc.SafeGetElementById("__EVENTARGUMENT").SetAttributeValue("value", eventArgument);

            // Targets containing "$asyncPostBack" get the ASP.NET AJAX headers, so the server
            // answers with a text/plain delta instead of a full page.
            HtmlWeb.PreRequestHandler preRequest = delegate(BACHttpWebRequest request)
            {
                if (eventTarget.Contains("$asyncPostBack"))
                {
                    request.Headers["X-MicrosoftAjax"] = "Delta=true";
                    request.Headers["X-Requested-With"] = "XMLHttpRequest";
                }

                return true;
            };

            HtmlWeb.PostResponseHandler postResponse = delegate(
                    BACHttpWebRequest request, BACHttpWebResponse response, StringBuilder traceBuffer)
            {
                // An HTML reply replaces doc entirely. A text/plain reply is treated as an AJAX
                // delta and merged into the existing doc.
                if (response.ContentType.ToLower().Contains("text/html"))
                {
                    doc.LoadWithTrace(
                        new StreamReader(response.GetResponseStream(),
                            Encoding.GetEncoding(response.CharacterSet)),
                        response.ContentType, traceBuffer);
                }
                else if (response.ContentType.ToLower().Contains("text/plain")
                    // ajax response
                )
                {
                    string ajaxContent = (new StreamReader(response.GetResponseStream(),
                            Encoding.GetEncoding(response.CharacterSet)).ReadToEnd());
                    CryptoTrace.AppendNameValueCrLf(traceBuffer, "Content-Type", response.ContentType, false);
                    CryptoTrace.AppendNameValueCrLf(traceBuffer, "Ajax-Response", ajaxContent, true);

                    // Each header match sets offset just past "id|", and the content is read by
                    // its declared length so pipes inside it do not break parsing. For
                    // "12|updatePanel|up1|<p>abc</p>|", offset lands after "up1|" and the 12
                    // characters are placed into element up1. The search then resumes after them,
                    // and records of the other three types are skipped.
                    int offset = 0;
                    Match match = ajaxResponseRegex.Match(ajaxContent, offset);
                    while (match.Success)
                    {                        
                        offset = match.Index + match.Length;
                        int len = Convert.ToInt32(match.Groups[1].Value);
                        switch (match.Groups[2].Value)
                        {
                            case "updatePanel":
                                doc.SafeGetElementById(match.Groups[3].Value).InnerHtml =
                                        ajaxContent.Substring(offset, len);
                                break;
                            case "pageRedirect":
                                doc.SafeGetElementById(match.Groups[3].Value).
                                    SetAttributeValue("content", ajaxContent.Substring(offset, len));
                                break;
                            default:
                                break;
                        }
                        
                        offset = offset + len;
                        match = ajaxResponseRegex.Match(ajaxContent, offset);
                    }

                    // Serializes the patched document and loads it back from that stream, so doc
                    // is rebuilt from the merged markup.
                    Stream documentStream = new MemoryStream();
                    doc.Save(documentStream);
                    documentStream.Seek(0L, SeekOrigin.Begin);
                    doc.Load(documentStream);
                }
            };

            // The handlers are attached only for this single Post and removed in finally. This
            // keeps them from firing on later requests even when Post throws.
            PostResponse += postResponse;
            PreRequest += preRequest;
            try
            {
                Post(doc.SafeGetElementById("aspnetForm"), "");
            }
            finally
            {
                PreRequest -= preRequest;
                PostResponse -= postResponse;
            }
            checkHTMLResultPageForErrors(doc);
        }
    }
}
