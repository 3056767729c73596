/*
 * Drives the bank's web pages to answer BAC transactions. Login fills the user and PIN fields and
 * posts them, leaving the logged-in page in currentHtmlDocument, where ProcessHKVVB reads the
 * account table, so Login must run first. Request loads a URL and Submit posts the first form with
 * a chosen button. Both return null, with a URI in their ref argument, when the answer carries an
 * error box. Order flows chain these steps: they select an account by its cached key, fill fields
 * and follow the confirmation link resolved against the last response URI.
 */
using System.Web;

using HtmlAgilityPack;
using HtmlAgilityPackExtensions;
using VELSAFEN.Data;

#pragma warning disable 1591

namespace VELSAFEN.Web.Scraper
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using VELSAFEN.Net;

    /// <summary>
    /// The base part of the Commerzbank scraper: site, session, cached accounts and the page steps
    /// the order parts (CommerzbankScraper.cs, .Transfers.cs) call. Each step posts the current page's form, or follows a link,
    /// and returns the new page, or null with the failing URI or message in the ref argument.
    /// </summary>
    public partial class CommerzbankScraper : BACWebScraper
    {
        /// <summary>
        /// Relative URIs are prefixed with this root in RefreshDocument.
        /// </summary>
        private const string ROOT_URL = "https://kunden.commerzbank.de";
        private const string CURRENCY_CODE_EUR = "EUR";
        private const string DEFAULT_CURRENCY = "EUR";
        private const string AmtKtoOnlyForAmountEURPath = "//input[@id='auftrag.betrag.fs1']";
        private const string LabelBetragPath = ".//label[@class='betragLabel']";
        private const string AufEigeneKontoPath = "//input[@type='radio' and @name='auftrag.empfaengerkonto']";
        /// <summary>
        /// The next button shared by the DTAZV and SEPA payment forms.
        /// </summary>
        private const string EditFormNextButtonPath = "//input[@id='editFormNext']";

        /// <summary>
        /// Static, so every scraper instance shares it; each constructor passes it by ref to
        /// RetrieveBPDs, and ProcessHKVVB copies its segments into every HKVVB answer.
        /// </summary>
        private static BACSegments bpdSegments = new BACSegments();
        private HtmlDocument currentHtmlDocument;
        /// <summary>One segment per account of the overview, keyed by its KTOID (the site's account key).</summary>
        private List<BACSegment> cachedSegments = new List<BACSegment>();
        private List<BACSegment> balanceSegments;
        private List<BACSegment> updSegments;

        /// <summary>A site or order error, reported in the order's acknowledgement (title, text).</summary>
        private class ScraperException : TableErrors.RowTableException
        {
            public ScraperException(string title, string text) : base(title, text) { }
        }

        /// <summary>
        /// Thrown by ParseError and by the payment status block check, with a title and the failure
        /// text.
        /// </summary>
        private class ScraperErrorException : TableErrors.RowTableException
        {
            public ScraperErrorException(string title, string text) : base(title, text) { }
        }

        /// <summary>A page that lacks an element the scraper needs.</summary>
        private class XmlStructureException : ParseErrors.ParseException
        {
            public XmlStructureException(string message) : base(message) { }
        }

        /// <summary>
        /// Thrown by SetTextFieldContent when the page has no element with the wanted id.
        /// </summary>
        private class ScraperParseException : ParseErrors.ParseException
        {
            public ScraperParseException(string message) : base(message) { }
        }

        /// <summary>
        /// Inside this class the simple name ParseException means this nested type, not the base
        /// type it derives from.
        /// </summary>
        private class ParseException : ParseErrors.ParseException
        {
            public ParseException(string message) : base(message) { }
        }

        public CommerzbankScraper()
        {
            RetrieveBPDs(ref bpdSegments);
        }

        protected override void Login()
        {
            currentHtmlDocument = Load(ROOT_URL + "/banking/login");
            // Values are written into the loaded page's DOM, and collectFormFields then gathers
            // them with the rest of the form's fields.
            SafeSelectSingleNode(currentHtmlDocument, "//input[@name='teilnehmer']").SetAttributeValue("value", contact.UserID);
            SafeSelectSingleNode(currentHtmlDocument, "//input[@name='pin']").SetAttributeValue("value", security.getParameter("BACUserPIN"));
            // Posts to the fixed login URL rather than to the form's action attribute.
            currentHtmlDocument = Post(collectFormFields(currentHtmlDocument.DocumentNode, null), ROOT_URL + "/banking/login");
            // Success is judged only by a logout link on the answer; without one, the error box
            // text, or "" when there is none, goes into the exception.
            if (currentHtmlDocument.DocumentNode.SelectSingleNode("//a[@id='logout']") == null)
                throw new ScraperException(BACErrorCode.BAC_CMD_LOGIN_FAILED, CheckPageText(currentHtmlDocument));
        }

        protected override void Logout(object scraper)
        {
            currentHtmlDocument = Load(ROOT_URL + "/banking/logout");
        }

        /// <summary>Answers the BPD and one HIUPD per account of the overview, and caches the accounts' keys.</summary>
        protected override void ProcessHKVVB(BACTransaction transHKVVB)
        {
            foreach (BACSegment segment in bpdSegments)
                transHKVVB.ResponseSegments.Add(segment);
            // The BPD goes out even for an anonymous contact, which gets no account data.
            if (IsAnonymous())
                return;
            transHKVVB.ResponseSegments.Add(AssembleHIUPA(contact));
            // Clearing first keeps repeated calls from piling up keys from earlier overviews.
            cachedSegments.Clear();
            // tr[td] skips rows holding only header cells; cells 1 to 3 give account number,
            // product name and currency.
            foreach (HtmlNode row in SafeSelectNodes(currentHtmlDocument, "//table[@id='konten']/tr[td]"))
            {
                BACSegment account = new BACSegment("HIUPD", 6);
                account[BACDataElements.AccountNumber, 1] = SafeSelectSingleNode(row, "td[1]").InnerText.Trim();
                account[BACDataElements.BankCode, 1] = contact.BankCode;
                account[BACDataElements.ProductName, 1] = Utilities.HtmlDecode(SafeSelectSingleNode(row, "td[2]").InnerText).Trim();
                account[BACDataElements.Currency, 1] = SafeSelectSingleNode(row, "td[3]").InnerText.Trim();
                Utilities.AppendTransactionsToUpd(account, "HKDAN", "HKDAL", "HKAUB", "HKCCS");
                transHKVVB.ResponseSegments.Add(account);

                // Cached segments follow the row order of the answer, so the nth cached KTOID
                // belongs to the nth HIUPD sent.
                BACSegment cached = new BACSegment("HIUPD", 6);
                cached["KTOID", 1] = SafeSelectSingleNode(row, ".//input[@name='konto']").GetAttributeValue("value", "");
                cachedSegments.Add(cached);
            }
        }

        /// <summary>The page's error box text, or "" when it shows none.</summary>
        private static string CheckPageText(HtmlDocument document)
        {
            HtmlNode error = document.DocumentNode.SelectSingleNode("//div[@class='error']");
            return error == null ? "" : Utilities.HtmlDecode(error.InnerText).Trim();
        }

        /// <summary>Loads a page; null (with the URI in uri) when the site answers with an error box.</summary>
        private HtmlDocument Request(string url, ref string uri)
        {
            // Set before loading, so a null return leaves the requested URL in uri.
            uri = url;
            HtmlDocument document = Load(url);
            return CheckPageText(document).Length == 0 ? document : null;
        }

        /// <summary>Posts the page's fields to its form's action, clicking the button found by xpath (if any).</summary>
        private HtmlDocument Submit(HtmlDocument document, ref string uri, string buttonPath)
        {
            // A null buttonPath passes no button to collectFormFields.
            HtmlNode button = buttonPath == null ? null : SafeSelectSingleNode(document, buttonPath);
            HtmlNode form = SafeSelectSingleNode(document, "//form");
            // uri gets the raw action attribute, which may be relative, while the post goes to the
            // absolute URI from extractFormAction.
            uri = form.GetAttributeValue("action", "");
            HtmlDocument answer = Post(collectFormFields(document.DocumentNode, button), extractFormAction(form).AbsoluteUri);
            return CheckPageText(answer).Length == 0 ? answer : null;
        }

        private void HandleRequestFailure(string uri)
        {
            throw new ScraperException("Request failed", uri);
        }

        private void ParseError(string message)
        {
            throw new ScraperErrorException("Request failed", message);
        }

        private HtmlDocument GetCSRFDocument(HtmlDocument document, ref string uri)
        {
            return Request(ROOT_URL + "/banking/dauerauftrag", ref uri);
        }

        private HtmlDocument RefreshDocument(HtmlDocument document, ref string uri)
        {
            // A relative uri such as "/banking/x" is loaded as ROOT_URL + "/banking/x", and an
            // absolute one is loaded as is; the ref then holds the full URL.
            return Request(uri.StartsWith("http") ? uri : ROOT_URL + uri, ref uri);
        }

        private static HtmlNode SearchWarningTag(HtmlDocument document)
        {
            return document.DocumentNode.SelectSingleNode("//div[@class='warning']");
        }

        private static void SelectUserAccountKey(HtmlDocument document, string accountNumber)
        {
            // SelectOptionByText prefers an option whose text equals the account number, then any
            // option whose markup contains it.
            new HtmlSelectBox(SafeSelectSingleNode(document, "//select[@name='auftraggeberkonto']")).SelectOptionByText(accountNumber);
        }

        private HtmlDocument PostFormDataSetAccount(HtmlDocument document, ref string uri, string accountKey)
        {
            // accountKey is written into the konto field before the kontoWaehlen button posts the
            // form.
            SafeSelectSingleNode(document, "//input[@name='konto']").SetAttributeValue("value", accountKey);
            return Submit(document, ref uri, "//input[@name='kontoWaehlen']");
        }

        /// <summary>Reads the selected account's fields (inputs named like the segment's elements) into the segment.</summary>
        private static void SelectSegmentAccountKey(HtmlDocument document, BACSegment segment)
        {
            foreach (HtmlNode field in SafeSelectNodes(document, "//div[@id='kontodaten']//input"))
            {
                // Each input name must hold a dot: "x.y" writes segment["x", "y"], and a name
                // without one makes key[1] throw IndexOutOfRangeException.
                string[] key = field.GetAttributeValue("name", "").Split('.');
                string value = field.GetAttributeValue("value", "");
                // Inputs of type decimal are parsed with the invariant culture, so "12.50" becomes
                // 12.50m; any other value is stored as its string.
                segment[key[0], key[1]] = field.GetAttributeValue("type", "") == "decimal" ? (object)decimal.Parse(value, CultureInfo.InvariantCulture) : value;
            }
        }

        /// <summary>An amount as the site's form takes it: two decimals with a decimal comma.</summary>
        private static string FormatAmount(string amount)
        {
            decimal value;
            // Tries the current culture first, then German. With en-US current, "1234.5" gives
            // 1234.5 and returns "1234,50". If both parses fail, decimal.Parse throws
            // FormatException.
            if (!decimal.TryParse(amount, NumberStyles.Number, CultureInfo.CurrentCulture, out value))
                value = decimal.Parse(amount, NumberStyles.Number, CultureInfo.GetCultureInfo("de-DE"));
            return value.ToString("0.00", CultureInfo.GetCultureInfo("de-DE"));
        }

        private HtmlDocument PostFormDataReview(HtmlDocument document, ref string uri)
        {
            return Submit(document, ref uri, "//input[@name='pruefen']");
        }

        /// <summary>The confirmation link of the review page, carrying the order's id.</summary>
        private string StartFormSubmit(HtmlDocument document, BACSegment orderSegment)
        {
            HtmlNode link = SafeSelectSingleNode(document, "//a[contains(@href, 'wFint_kalsLsh')]");
            // The href is extended as it stands in the markup, with entities undecoded, unlike in
            // PostFormDataSubmit.
            return link.GetAttributeValue("href", "") + "&auftrag=" + GenerateOrderId(orderSegment);
        }

        private HtmlDocument PostFormDataSubmit(HtmlDocument document, ref string uri)
        {
            HtmlNode link = SafeSelectSingleNode(document, "//a[contains(@href, 'wFint_kalsLsh')]");
            // The href is HTML-decoded, turning &amp; into &, and resolved against
            // LastResponseUri, so a relative link works.
            return Request(new Uri(LastResponseUri, HttpUtility.HtmlDecode(link.GetAttributeValue("href", ""))).AbsoluteUri, ref uri);
        }

        private HtmlDocument ReviewSubmit(HtmlDocument document, ref string uri, string accountKey)
        {
            SafeSelectSingleNode(document, "//input[@name='konto']").SetAttributeValue("value", accountKey);
            // The account key goes into the konto field, and the loeschen button posts the form.
            return Submit(document, ref uri, "//input[@name='loeschen']");
        }

        private HtmlDocument ReviewSubmitPost(HtmlDocument document, ref string uri)
        {
            return PostFormDataSubmit(document, ref uri);
        }

        private HtmlDocument OpenPaymentPage(HtmlDocument document, ref string message)
        {
            // When the page shows an error box, message receives the requested URL, not an error
            // text.
            return Request(ROOT_URL + "/banking/zahlungsverkehr", ref message);
        }

        private HtmlDocument OpenNewPaymentForm(HtmlDocument document, ref string message)
        {
            // Follows the new-order link; unlike Request, no error box check is made here.
            return Load(SafeSelectSingleNode(document, "//a[@id='neuerAuftrag']"));
        }

        /// <summary>The status block must name the executing account.</summary>
        private static void ParseAndCheckPaymentStatusBlock(BACAccount executingAccount, HtmlNode statusBlock)
        {
            // Any occurrence of the account number in the decoded text passes.
            if (!Utilities.HtmlDecode(statusBlock.InnerText).Contains(executingAccount.AccountNumber))
                throw new ScraperErrorException("Account", "The payment form is not for account " + executingAccount.AccountNumber);
        }

        private HtmlDocument UpdatePaymentForm(HtmlDocument document, ref string message)
        {
            // On a null return, message holds the form's action as set by Submit, not the error
            // text.
            return Submit(document, ref message, "//input[@id='aktualisieren']");
        }

        /// <summary>Returns the page when it shows no error; else null with the error text in message.</summary>
        private static HtmlDocument CheckErrorMessages(HtmlDocument document, ref string message)
        {
            message = CheckPageText(document);
            return message.Length == 0 ? document : null;
        }

        private static void SetTextFieldContent(HtmlDocument document, ref HtmlNode lastNode, string id, string attribute, string value)
        {
            // lastNode is assigned before the null check, so a missing id leaves the caller's node
            // null when the exception is thrown.
            lastNode = document.GetElementbyId(id);
            if (lastNode == null)
                throw new ScraperParseException("Could not get textbox " + id + " !");
            lastNode.SetAttributeValue(attribute, value);
        }

        private static HtmlDocument CheckDTAZVPaymentForm(HtmlDocument document, ref string message)
        {
            return CheckErrorMessages(document, ref message);
        }

        private static HtmlDocument CheckSepaPaymentForm(HtmlDocument document, ref string message)
        {
            return CheckErrorMessages(document, ref message);
        }

        private static string CreateSubmitProcessNewFormCmd(HtmlDocument document, BACSegment orderSegment)
        {
            // Builds the JavaScript call text submitForm('...') around the order id from
            // GenerateOrderId.
            return "submitForm('" + GenerateOrderId(orderSegment) + "')";
        }

        private HtmlDocument SubmitDTAZVPaymentForm(HtmlDocument document, ref string message)
        {
            return Submit(document, ref message, EditFormNextButtonPath);
        }

        private HtmlDocument SubmitSepaPaymentForm(HtmlDocument document, ref string message)
        {
            return Submit(document, ref message, EditFormNextButtonPath);
        }

        private IEnumerable<VELSAFEN.Net.Swift.BACSwiftStatementLine> getStatementIntervalTransactionInfoInDetail(HtmlDocument document, VELSAFEN.Net.Swift.BACSwiftStatement statement, string account)
        {
            // Lines are scraped into a fresh statement by firstVisaPageScrape, and that
            // statement's lines are returned.
            VELSAFEN.Net.Swift.BACSwiftStatement scraped = new VELSAFEN.Net.Swift.BACSwiftStatement();
            firstVisaPageScrape(document, scraped, account);
            return scraped.StatementLines;
        }
    }
}
