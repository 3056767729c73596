/*
 * Drives the bank's online-banking web pages like a scripted browser and turns them into
 * banking-protocol segments for the base scraper: login, account list and user data, balances,
 * turnovers, transfers, standing orders and messages to the bank. The Execute and Process
 * overrides load a page, fill form fields found by XPath, post the form and parse the result.
 * RetrieveAccountDetails stores the account links in sAccountDetails, and the order methods later
 * look them up by account number, so that list must be filled first in the same session. Order
 * methods run their result pages through VerifyStateAfterControllerAction, then the TAN step, then
 * DetermineAcknowledgement.
 */
#pragma warning disable 1591

namespace VELSAFEN.Web.Scraper
{
    #region Using Directives

    using System ;
    using System.Collections ;
    using System.Collections.Generic ;
    using System.IO ;
    using System.Linq ;
    using System.Text.RegularExpressions ;
    using System.Web ;
    using VELSAFEN.Net ;
    using VELSAFEN.Net.Swift ;
    using ExternalErrors ;
    using HtmlAgilityPack ;
    using HtmlAgilityPackExtensions ;
    using Reporting ;
    using LSeg = VELSAFEN.Net.BACSegment ;

    #endregion

    /// <summary>
    /// Keeps its session state in fields: the BPD segments loaded at construction, the account list
    /// and overview page from the last overview read, and the customer name parsed by Login.
    /// </summary>
    public class Direkt1822Scraper : BACWebScraper
    {
        #region Constants

        /// <summary>
        /// Every request path below is appended to this root, from the account overview to the TAN
        /// post.
        /// </summary>
        private const string ROOT_URL = "https://banking.1822direkt.com" ;

        private const string BANKCODE = "50050201" ;
        private const string RZBOTVERSION = "M" ;

        private const string AUTHREF_WCMS_LOGINFROMPORTAL = "Referenzkonto" ;

        /// <summary>
        /// set to <see langword="true"/>, if daily tan mode is supported by the bank
        /// </summary>
        private const bool DAILY_TAN_MODE_SUPPORTED = true ;

        private const string LOGIN_FAILED_ERROR_CODE = BACErrorCode.BAC_CMD_LOGIN_FAILED ;
        private const string LOGIN_FAILED_ERROR_TEXT = "Anmeldung fehlgeschlagen. Bitte prüfen Sie Kundennummer und PIN." ;
        private const string ERROR_OK_TEXT = "Auftrag ausgeführt." ;
        private const string ERROR_USERNEEDSTOUSEDIFFERENTTAN_TEXT = "Kein Konto zugänglich." ;
        /// <summary>
        /// This constant and ERROR_HKSAL_SYSTEM_FAILURE_CODE share one code. The first is thrown
        /// while the overview is read, the second when building a balance segment fails.
        /// </summary>
        private const string ACCOUNT_DATA_RETRIEVAL_FAILED = "9800" ;
        private const string ERROR_HKSAL_SYSTEM_FAILURE_CODE = "9800" ;
        private const string ERROR_HKSAL_SYSTEM_FAILURE_TEXT = "Die Kontodaten konnten nicht gelesen werden." ;
        private const string ERROR_UNDEFINED_CODE = BACBankCodes.ErrorUndefined ;
        private const string ERROR_UNDEFINED_TEXT = "Unbekannter Fehler der Bank." ;
        private const string AUFTRAG_NICHT_AUSFUEHRBAR = "9120" ;
        private const string ERRTXT_INSUFFICIENT_ORDER_DATA = "Auftrag nicht ausführbar: Auftragsdaten unvollständig." ;
        private const string ERROR_CANNOT_RESPOND_TO_CHALLENGE_CODE = "9941" ;
        private const string ERROR_CANNOT_RESPOND_TO_CHALLENGE_TEXT = "Die TAN-Abfrage der Bank konnte nicht beantwortet werden." ;
        private const string ERROR_INVALID_FIELD_CODE = BACBankCodes.ErrorFilledInDataIncorrect ;
        private const string ERROR_MESSAGE_NOT_SENT_TEXT = "Die Nachricht wurde nicht gesendet." ;
        private const string ERROR_FILLED_IN_DATA_INCORRECT_CODE = BACBankCodes.ErrorFilledInDataIncorrect ;
        private const string ERROR_RESPONSE_DESCRIPTION_MISSING_TEXT = "Bitte geben Sie die TAN ein." ;
        private const string ERROR_CANCELED_BY_USER_CODE = "9942" ;
        private const string ERROR_CANCELED_BY_USER_TEXT = "Vom Benutzer abgebrochen." ;
        /// <summary>
        /// These three texts build the challenge shown to the user. Lines one and two wrap the
        /// challenge value read from the page; line three is used when the page shows no
        /// highlighted index.
        /// </summary>
        private const string HIPINS_INDIZIERTE_TAN_LINE1 = "Bitte geben Sie die TAN zu " ;
        private const string HIPINS_INDIZIERTE_TAN_LINE2 = " ein." ;
        private const string HIPINS_INDIZIERTE_TAN_LINE3 = "Bitte geben Sie eine TAN ein." ;
        /// <summary>The attribute the site's select boxes keep their chosen value in.</summary>
        private const string ATTR_NAME_OPTION_VALUE = "ld_ffw:optionvalue" ;

        /// <summary>The dialog texts of the scraper's parameters.</summary>
        private static class RES
        {
            /// <summary>
            /// Returns the label for the customer-number key and the help text for any other name,
            /// so only those two strings can come back.
            /// </summary>
            public static string GetString(string name)
            {
                return name == "Dialog_Descr_Customer_Number_DD" ? "Kundennummer" : "Ihre Kundennummer finden Sie in Ihren Kontounterlagen." ;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Filled once in the constructor by RetrieveBPDs and copied into every HKVVB response.
        /// </summary>
        private BACSegments sBpdSegments ;
        /// <summary>
        /// Rebuilt by each RetrieveAccountDetails call and read by FindAccountDetails, ProcessHKVVB
        /// and ExecuteHKSAL. It stays null until the overview has been parsed in this instance.
        /// </summary>
        private List<AccountDetails> sAccountDetails ;
        /// <summary>
        /// Set by GetAccountOverview. GetMessageForm starts its navigation from this page, so the
        /// overview must be loaded before a message is sent.
        /// </summary>
        private HtmlDocument accountOverviewDocument ;
        /// <summary>
        /// Set by Login from the page header. CreateHIUPD uses the default customer name while it
        /// is still null.
        /// </summary>
        private string SurName ;

        /// <summary>The customer number the user is asked for (see Parameters).</summary>
        private string CustomerId { get { return security == null ? null : security.getParameter("custId") ; } }

        /// <summary>
        /// Splitting on either parenthesis makes the text inside the first pair the second token,
        /// which Login then takes as the name.
        /// </summary>
        private static readonly char[] NameSeparators = new char[] { '(' , ')' } ;

        #endregion

        #region Constructor

        /// <summary>
        /// Adjusts HTML parsing, loads the BPD segments and removes a stored cookie file for this
        /// bank before any request is made.
        /// </summary>
        public Direkt1822Scraper()
            : base()
        {
            // because of wrong markup of template pages we had to solve both problems programmatically
            HtmlAgilityPack.HtmlNode.ElementsFlags.Remove("div") ;
            // ElementsFlags is a static dictionary of HtmlAgilityPack, so these changes affect
            // every HtmlDocument parsed later in the process. Removing the key first keeps
            // Dictionary.Add from throwing when div already has an entry.
            HtmlAgilityPack.HtmlNode.ElementsFlags.Add("div", HtmlElementFlag.CanOverlap) ;

            // Script markup is broken
            // mark <script> as paired (otherwise subsequent text is parsed as script content)
            HtmlAgilityPack.HtmlNode.ElementsFlags.Remove("script") ;

            // RetrieveBPDs fills the list through ref; ProcessHKVVB later adds each of its entries
            // to the response.
            sBpdSegments = new BACSegments() ;
            RetrieveBPDs(ref sBpdSegments) ;

            // Delete common cookies, so that cookies from the last web session don't intervene.
            try
            {
                // Every exception in this block is caught by the outer catch. That includes the
                // null reference raised when the file has no cookies/site node, so construction
                // does not fail because of the cookie file.
                if (File.Exists("cookie.cs"))
                {
                    var doc = new HtmlDocument() ;
                    // The file is parsed as HTML so its cookies/site and cookies/name nodes can be
                    // queried by XPath. It is deleted only when the first site node holds this
                    // bank's host name and at least one name node exists.
                    doc.Load("cookie.cs") ;
                    
                    // check for 1822direkt and remove if present
                    if (doc.DocumentNode.SelectSingleNode("/cookies/site").InnerText.Equals("banking.1822direkt.com") && doc.DocumentNode.SelectSingleNode("/cookies/name") != null)
                    {
                        try
                        {
                            // A failed delete is ignored, and the session then starts with
                            // whatever the file still holds.
                            File.Delete("cookie.cs") ;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region ProcessHKVVB

        /// <summary>
        /// Builds the reply to dialog initialisation. For a named user it first reads the overview
        /// and the details of each account, then returns all BPD segments, one identification
        /// segment, one HIUPD per account and an acknowledgement that depends on whether any
        /// account was found. An anonymous user gets only the BPD segments, and no acknowledgement
        /// is set here.
        /// </summary>
        protected override void ProcessHKVVB(BACTransaction hkvvbTransaction)
        {
            // Not supported for anonymous users
            if (!IsAnonymous())
            {
                // Throws the login-failed error when the overview shows no logout link, so an
                // expired session ends HKVVB at this point.
                HtmlDocument accountOverview = GetAccountOverview() ; // Retrieve accounts overview

                RetrieveAccountDetails(accountOverview) ; // Get details of each account
            }

            // The BPD segments are added for anonymous and named users alike, before any user
            // data.
            foreach (LSeg bpdSegment in sBpdSegments)
            {
                hkvvbTransaction.ResponseSegments.Add(bpdSegment) ;
            }

            if (!IsAnonymous())
            {
                // A version 3 identification segment carrying the contact's user id, the name
                // parsed at login and the custId parameter.
                var contactDetailsSegment = new LSeg(BACSegmentTypes.IdentifyResSegmentName, 3) ;
                contactDetailsSegment[BACDataElements.UserID, 1] = contact.UserID ;
                contactDetailsSegment[BACDataElements.CustomerName, 1] = SurName ;
                contactDetailsSegment[BACDataElements.CustomerId, 1] = CustomerId ;
                hkvvbTransaction.ResponseSegments.Add(contactDetailsSegment) ;

                // Turns true as soon as one HIUPD is added. With an empty account list it stays
                // false, and the different-TAN error acknowledgement is used instead.
                bool response = false ;
                foreach (AccountDetails accountDetails in sAccountDetails)
                {
                    LSeg accountSegment = CreateHIUPD(3, accountDetails) ;
                    hkvvbTransaction.ResponseSegments.Add(accountSegment) ;
                    response = true ;
                }
                // Only the first row's code and text are set. The array is passed with the
                // identification acknowledgement segment name to the base Acknowledgement method.
                var acknowledgement = new string[2, 3] ;
                if (response)
                {
                    // At least one account was accessible, so response can be considered as ok.
                    acknowledgement[0, 0] = BACBankCodes.Ok ;
                    acknowledgement[0, 1] = ERROR_OK_TEXT ;
                }
                else
                {
                    // None account was accessible, so response means error
                    acknowledgement[0, 0] = BACBankCodes.ErrorUserNeedsToUseDifferentTAN ;
                    acknowledgement[0, 1] = ERROR_USERNEEDSTOUSEDIFFERENTTAN_TEXT ;
                }
                hkvvbTransaction.Acknowledgement = Acknowledgement(BACSegmentTypes.IdentifyAcknowledgementSegmentName, acknowledgement) ;
            }
        }

        /// <summary>
        /// Loads the overview page and keeps it in accountOverviewDocument. An a element titled
        /// Logout is taken as proof of a live session; without it the login-failed code and text
        /// are thrown. ProcessHKVVB and ExecuteHKSAL call this before parsing accounts.
        /// </summary>
        private HtmlDocument GetAccountOverview()
        {
            accountOverviewDocument = Load(ROOT_URL + "/ffw/konten_und_kredite") ;
            if (accountOverviewDocument.DocumentNode.SelectSingleNode("//a[@title=\'Logout\']") == null)
            {
                throw new PairTableException(LOGIN_FAILED_ERROR_CODE, LOGIN_FAILED_ERROR_TEXT) ;
            }
            return accountOverviewDocument ;
        }

        /// <summary>
        /// navigates to the message form
        /// </summary>
        /// <returns></returns>
        private HtmlDocument GetMessageForm()
        {
            // Four page loads in a chain, each querying the page returned by the one before: two
            // forms taken from the stored overview, then the service link, then the message link.
            HtmlDocument accountOverviewForm = Load(accountOverviewDocument.SafeSelectSingleNode("//form[@id=\'ZeigeUeberweisung\']"), null) ;
            HtmlDocument accountForm = Load(accountOverviewForm.SafeSelectSingleNode("//form[@id=\'ZeigeKontoFormWcms\']"), null) ;
            HtmlDocument serviceForm = Load(accountForm.SafeSelectSingleNode("//a[@id=\'serviceLink\']")) ;
            return Load(serviceForm.SafeSelectSingleNode("//a[@id=\'messageLink\']")) ;
        }

        /// <summary>
        /// Declares a single user parameter, custId: digits only, one to five characters, with
        /// ShowCrypted set and IsPassword cleared. CustomerId and Login read it back through
        /// security.getParameter.
        /// </summary>
        public override List<ParameterInfo> Parameters
        {
            get
            {
                var parameters = new List<ParameterInfo>() ;
                var info = new ParameterInfo() { ID = "custId", Name = RES.GetString("Dialog_Descr_Customer_Number_DD"), Info = RES.GetString("Dialog_Descr_Customer_Number_Is_Available_DD"), Type = ParameterType.NumberOnly, MinLength = 1, MaxLength = 5, ShowCrypted = true, IsPassword = false } ;
                parameters.Add ( info ) ;
                return parameters ;
            }
        }

        #endregion

        #region Login

        /// <summary>
        /// Opens the login page, writes the contact's user id into the username field and the
        /// custId parameter into the password field, then posts the login form. The answer becomes
        /// currentDoc, which Logout later relies on. Landing on the heutelogin path throws the
        /// login-failed error. The customer name is then read from the second item of the pos2
        /// list.
        /// </summary>
        protected override void Login()
        {
            string customerId = "12299" ;

            HtmlDocument loginDocument = Load(ROOT_URL + "/loginapp/login?BESTV=&BLZ=" + customerId) ;
            // Login action names are not among the codes VerifyStateAfterControllerAction knows.
            // For loginForm and loginversteckt it finds no selector and returns without reading
            // the page.
            VerifyStateAfterControllerAction(loginDocument, "loginForm") ;

            loginDocument.SafeSelectSingleNode("//input[@id=\'loginFormFieldUsername\']").SetAttributeValue("value", contact.UserID) ;
            loginDocument.SafeSelectSingleNode("//input[@id=\'loginFormFieldPassword\']").SetAttributeValue("value", security.getParameter ( "custId" )) ;

            HtmlNode requestNode = loginDocument.SafeSelectSingleNode("//form[@id=\'loginForm\']") ;
            HtmlNode callNode = loginDocument.SafeSelectSingleNode("//div[@id=\'loginformButtons\']/a") ; // Login button
            currentDoc = Post(requestNode, callNode) ; // Click 'Login' Button

            VerifyStateAfterControllerAction(currentDoc, "loginversteckt") ;
            // The check uses the address of the last response rather than the page content. An
            // address containing the heutelogin path counts as a failed login.
            if (LastResponseUri.AbsoluteUri.Contains("/ffw/heutelogin"))
            {
                throw new PairTableException(LOGIN_FAILED_ERROR_CODE, LOGIN_FAILED_ERROR_TEXT) ;
            }

            HtmlNode name = currentDoc.DocumentNode.SelectSingleNode("//ul[@class='pos2']/li[2]") ;

            if (name == null)
            {
                SurName = HtmlWebScraper.DEFAULT_CUSTOMER_NAME ;
            }
            else
            {
                // Tabs and newlines are filtered by Utilities with a space as the replacement.
                // Worked example: X (Y Z) splits into X, Y Z and an empty tail, so tokens[1] is Y
                // Z. Text without parentheses gives one token; a warning is traced and the whole
                // filtered text stays as the name.
                SurName = Utilities.GetTabAndNewlineFiltered(name.InnerText, " ", true) ;
                string[] tokens = SurName.Split(NameSeparators) ;
                if (tokens.Length < 2)
                {
                    BACMonitor.Trace(BACMonitorTraceLevel.Warning, "Unable to parse SurName Information" + SurName) ;
                }
                else
                {
                    SurName = tokens[1] ; // (Surname Forename)
                }
            }
        }

        #endregion

        #region Logout

        /// <summary>
        /// Follows the Logout link of the current page, so currentDoc must still be a page of the
        /// signed-in area. The page returned replaces currentDoc.
        /// </summary>
        protected override void Logout(object o)
        {
            // The logout process for 1822direkt requires the logout link to be activated
            currentDoc = Load(currentDoc.SafeSelectSingleNode("//a[@title=\'Logout\']")) ;
        }
        #endregion

     
        #region Account details

        /// <summary>
        /// Rebuilds sAccountDetails from the overview page. Each h3 account heading is paired by
        /// index with the n-th balance, credit-line, prebooked and available node. The page must
        /// therefore list those blocks in the same order, at least once per linked heading. The
        /// links inside a heading decide what the account allows and are kept for later page loads.
        /// </summary>
        private void RetrieveAccountDetails(HtmlDocument accountOverview)
        {
            sAccountDetails = new List<AccountDetails>() ;

            // Account numbers
            var accountNumberNodes = accountOverview.SafeSelectNodes("//h3[contains(@class,'bankkonto_kontonummer')]") ;
            // Balance
            var balanceNodes = accountOverview.SafeSelectNodes("//div[contains(@class,'bankkonto_ouvert')]") ;
            // Credit line
            var disposableNodes = accountOverview.SafeSelectNodes("//div[contains(@class,'unterziehungsrahmen_ouvert')]") ;
            // Prebooked balance
            var prebuildNodes = accountOverview.SafeSelectNodes("//div[contains(@class,'unterziehungsrahmen_vorgemerkt')]") ;
            // Available balance
            var useableNodes = accountOverview.SafeSelectNodes("//div[contains(@class,'unterziehungsrahmen_verfuegt')]") ;

            // Retrieve Details (specifically the links)
            if (accountNumberNodes != null)
            {
                // One placeholder per heading keeps the array index aligned with the parallel node
                // lists, even for headings that are later dropped.
                var tmpAccountDetails = new AccountDetails[ accountNumberNodes.Count ] ;

                for ( int accountNodeIndex = 0 ; accountNodeIndex < accountNumberNodes.Count ; accountNodeIndex++ )
                {
                    tmpAccountDetails[accountNodeIndex] = new AccountDetails() ;
                }

                for ( int accountNodeIndex = 0 ; accountNodeIndex < accountNumberNodes.Count ; accountNodeIndex++ )
                {
                    HtmlNodeCollection linkNodeList = accountNumberNodes[accountNodeIndex].SelectNodes(".//a") ;

                    if (linkNodeList != null)
                    {
                        foreach (HtmlNode linkNode in linkNodeList)
                        {
                            // The data-analytics-event attribute names each link's action. A link
                            // without it yields an empty string and matches no case. A transfer
                            // link marks the account as giro, the turnover link allows HKKAZ, and
                            // a link containing Kredit aufstocken supplies the reference-account
                            // link used by CallRemittanceForm.
                            string linkText = linkNode.GetAttributeValue("data-analytics-event", "") ;

                            if (linkText.Equals("Überweisung"))
                            {
                                tmpAccountDetails[accountNodeIndex].IsGiro = true ;
                                tmpAccountDetails[accountNodeIndex].TransferLink = linkNode ;
                            }
                            else if (linkText.Equals("Terminüberweisung"))
                            {
                                tmpAccountDetails[accountNodeIndex].PostdatedTransferLink = linkNode ;
                            }
                            else if (linkText.Equals("Umsätze Kontoansicht"))
                            {
                                tmpAccountDetails[accountNodeIndex].IsGetTurnoversAllowed = true ;
                                tmpAccountDetails[accountNodeIndex].SalesLink = linkNode ;
                            }
                            else if (linkText.Equals("StandingOrderLink"))
                            {
                                tmpAccountDetails[accountNodeIndex].StandingOrderLink = linkNode ;
                            }
                            else if (linkText.Contains("Kredit aufstocken"))
                            {
                                tmpAccountDetails[accountNodeIndex].IsDirectTransferAllowed = true ;
                                tmpAccountDetails[accountNodeIndex].ReferenceAccountLink = linkNode ;
                            }
                        }

                        // Worked example: Guthaben 1.234,56 € is trimmed first and then loses the
                        // word and the euro sign, leaving 1.234,56 with a space on each side. An
                        // empty result or a lone dash becomes 0,00.
                        tmpAccountDetails[accountNodeIndex].Balance = balanceNodes[accountNodeIndex].InnerText.Trim().Replace("Guthaben", "").Replace("€", "") ;
                        if (tmpAccountDetails[accountNodeIndex].Balance == "" || tmpAccountDetails[accountNodeIndex].Balance == "-")
                        {
                            tmpAccountDetails[accountNodeIndex].Balance = "0,00" ;
                        }

                        // A dash means no credit line. null makes CreateHISAL leave the limit
                        // fields out.
                        tmpAccountDetails[accountNodeIndex].CreditLine = disposableNodes[accountNodeIndex].InnerText.Trim().Replace("Dispo", "").Replace("€", "") ;
                        if (tmpAccountDetails[accountNodeIndex].CreditLine == "-")
                        {
                            tmpAccountDetails[accountNodeIndex].CreditLine = null ;
                        }

                        // The prebooked amount is stored as the cut text, with no dash handling.
                        tmpAccountDetails[accountNodeIndex].PrebookedBalance = prebuildNodes[accountNodeIndex].InnerText.Trim().Replace("Vorgemerkter Betrag", "").Replace("€", "") ;

                        tmpAccountDetails[accountNodeIndex].AvailableBalance = useableNodes[accountNodeIndex].InnerText.Trim().Replace("Verfügbar", "").Replace("€", "") ;
                        // A dash becomes null, and CreateHISAL then leaves out CreditAmount and
                        // its currency.
                        if (tmpAccountDetails[accountNodeIndex].AvailableBalance == "-")
                        {
                            tmpAccountDetails[accountNodeIndex].AvailableBalance = null ;
                        }

                        // The number is the first run of one to ten digits left after removing the
                        // Konto-Nr. and Konto labels: Konto-Nr. 1234567 gives 1234567. A heading
                        // without digits gives an empty string, because Match.Value is empty when
                        // nothing matches.
                        tmpAccountDetails[accountNodeIndex].AccountNumber = Regex.Match(accountNumberNodes[accountNodeIndex].InnerText.Trim().Replace("Konto-Nr.", "").Replace("Konto", ""), "(\\d{1,10})").Value ;

                        // Do not parse eps cards
                        if (tmpAccountDetails[accountNodeIndex].AccountNumber.Length > 10)
                        {
                            HtmlNode productNode = accountNumberNodes[accountNodeIndex].SelectSingleNode("h2") ;
                            if (productNode != null)
                            {
                                tmpAccountDetails[accountNodeIndex].ProductDescription = productNode.InnerText.Trim().Replace("zum Konto-Journal", "") ;
                            }
                            else
                            {
                                throw new PairTableException(ACCOUNT_DATA_RETRIEVAL_FAILED, ERROR_HKSAL_SYSTEM_FAILURE_TEXT) ;
                            }
                        }
                        else
                        {
                            tmpAccountDetails[accountNodeIndex].ProductDescription = Regex.Match(accountNumberNodes[accountNodeIndex].InnerText.Trim().Replace("eps-Karte Nr.", "").Replace("eps-transaktionskonto", ""), "(eps)(.*)(\\W*)\\d{2}\\.\\d{2}\\.\\d{4}").Groups[2].Value ;
                        }
                    } // Process all links of account
                } // Process all accounts

                // Headings without any link never enter the inner block, so their AccountNumber
                // stays null and they are dropped here. sAccountDetails keeps the remaining
                // accounts in page order.
                for ( int arrayIndex = 0 ; arrayIndex < tmpAccountDetails.Length ; arrayIndex++ )
                {
                    if (tmpAccountDetails[arrayIndex].AccountNumber != null)
                    {
                        sAccountDetails.Add(tmpAccountDetails[arrayIndex]) ;
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by exact string equality. Returns the first match, or null when no parsed
        /// account has that number, so RetrieveAccountDetails must have run in this session
        /// beforehand.
        /// </summary>
        private AccountDetails FindAccountDetails(string accountNumber)
        {
            foreach (AccountDetails accountDetails in sAccountDetails)
            {
                if (accountDetails.AccountNumber.Equals(accountNumber))
                {
                    return accountDetails ;
                }
            }
            return null ;
        }

        #endregion
        
        #region Turnovers


        /// <summary>
        /// Yields the statement lines of a turnover page in reverse row order: every row is pushed
        /// onto a stack, and a foreach over a Stack runs from the last push to the first. Because
        /// this is an iterator, no row is parsed and no detail page is loaded until the caller
        /// enumerates it, which happens inside FillStatement.
        /// </summary>
        private IEnumerable<BACSwiftStatementLine> ExtractTurnovers(HtmlDocument document, BACSwiftStatement statement)
        {
            // When no rows match, the iterator ends without yielding anything.
            var htmlNodeCollection = document.DocumentNode.SelectNodes("//tr[contains(@class,'portlet-section-body')]") ;
            if (htmlNodeCollection != null)
            {
                var stack = new Stack<BACSwiftStatementLine>(htmlNodeCollection.Count) ;
                foreach (HtmlNode htmlNode in htmlNodeCollection)
                {
                    var line = new BACSwiftStatementLine(statement) ;

                    // Each row is read in one of two shapes, chosen by whether it has a second
                    // cell. Without one, the values come from the row's own cells. With one, a
                    // detail page is loaded from the div in the sixth cell, and the first row of
                    // its table supplies the fields.
                    HtmlNode checkNode = htmlNode.SelectSingleNode("td[2]") ;
                    if (checkNode == null)
                    {
                        DateTime? nullable = Utilities.ParseDate(htmlNode.SafeSelectSingleNode("td[1]").InnerText) ;
                        // A first cell that does not parse as a date skips the row without adding
                        // a line.
                        if (nullable.HasValue)
                        {
                            line.ValidityDate = nullable.Value ;
                            line.EntryDate = Utilities.ParseDate(htmlNode.SafeSelectSingleNode("td[5]").InnerText).Value ;
                            line.TransactionType = HtmlWebScraper.DEFAULT_TRANSACTION_TYPE ;
                            line.CustomerReference = HtmlWebScraper.DEFAULT_CUSTOMER_REFERENCE ;
                            string currencyCode = "" ;
                            line.Amount = Utilities.ParseDecimal(htmlNode.SafeSelectSingleNode("td[6]").InnerText, ref currencyCode).Value ;
                            line.CurrencyCode = currencyCode ;
                            // The sign picks the code: 12,50 gives the default credit code, while
                            // -12,50 and 0 both give the debit code, since the test is strictly
                            // greater than zero.
                            line.BusinessTransactionCode = ( line.Amount > 0m ) ? HtmlWebScraper.DEFAULT_CREDIT_TRANSACTION_CODE : HtmlWebScraper.DEFAULT_DEBIT_TRANSACTION_CODE ;
                            // The trimmed purpose cell goes through Utilities.WrapPurpose, and
                            // each string it returns becomes one purpose line.
                            foreach ( var str3 in Utilities.WrapPurpose ( htmlNode.SafeSelectSingleNode ( "td[4]" ).InnerText.Trim () ) )
                            {
                                line.PurposeLines.Add ( str3 ) ;
                            }
                            stack.Push(line) ;
                        }
                    }
                    else
                    {
                        // One extra request per row of this shape. The loaded detail page is read
                        // only through its first form table row.
                        var all = Load(htmlNode.SafeSelectSingleNode("td[6]/div")) ;
                        HtmlNode transactionDetailsNode = all.SafeSelectSingleNode ( "form/table/tbody/tr" ) ;
 
                        DateTime? valutaDate = Utilities.ParseDate ( transactionDetailsNode.SafeSelectSingleNode ( "td[3]" ).InnerText ) ;
                        if (valutaDate.HasValue)
                        {
                            line.ValidityDate = valutaDate.Value ;
                            line.EntryDate = Utilities.ParseDate ( transactionDetailsNode.SafeSelectSingleNode ( "td[1]" ).InnerText ).Value ;
                            line.TransactionType = HtmlWebScraper.DEFAULT_TRANSACTION_TYPE ;
                            line.BusinessTransactionText = transactionDetailsNode.SafeSelectSingleNode("td[2]").InnerText ;
                            line.CustomerReference = HtmlWebScraper.DEFAULT_CUSTOMER_REFERENCE ;
                            line.Name = transactionDetailsNode.SafeSelectSingleNode ( "td[4]" ).InnerText ;
                            // Counterparty account and bank code are set only when the first
                            // nested span has text. An empty value leaves both unset on the line.
                            string accountNumber = transactionDetailsNode.SafeSelectSingleNode ( "td[5]/span/span/span" ).InnerText ;

                            if (accountNumber != "")
                            {
                                line.AccountNumber = accountNumber ;
                                line.BankCode = transactionDetailsNode.SafeSelectSingleNode ( "td[5]/span/span/span[2]" ).InnerText ;
                            }

                            string currencyCode = "" ;
                            line.Amount = Utilities.ParseDecimal(transactionDetailsNode.SafeSelectSingleNode("td[6]").InnerText, ref currencyCode).Value ;
                            line.BusinessTransactionCode = ( line.Amount > 0m ) ? HtmlWebScraper.DEFAULT_CREDIT_TRANSACTION_CODE : HtmlWebScraper.DEFAULT_DEBIT_TRANSACTION_CODE ;

                            // Each span in the first inner div of the seventh cell becomes one
                            // purpose line, in page order.
                            foreach ( var purposeNode in transactionDetailsNode.SafeSelectNodes ( "td[7]/div/div[1]/span" ) )
                            {
                                line.PurposeLines.Add(purposeNode.InnerText) ;
                            }
                            stack.Push(line) ;
                        }
                    }
                }
                foreach ( BACSwiftStatementLine current in stack )
                {
                    yield return current ;
                }
            }
        }
        #endregion
        #region ProcessHKSAL

        /// <summary>
        /// Reloads and reparses the overview on every call, so the balances are current. It then
        /// adds one HISAL for every account, or only the one for executingAccount. When no segment
        /// results, including for an unknown account number, the acknowledgement carries the
        /// different-TAN code plus a TOKERR entry; otherwise it is Ok.
        /// </summary>
        protected override void ExecuteHKSAL(LSeg bpdSegment, BACAccount executingAccount, BACTransaction transaction, bool allAccounts)
        {
            HtmlDocument accountOverview = GetAccountOverview() ; // Retrieve Accounts Overview
            RetrieveAccountDetails(accountOverview) ; // Get detailed account information

            if (allAccounts)
            {
                foreach (AccountDetails accountDetails in sAccountDetails)
                {
                    transaction.ResponseSegments.Add(CreateHISAL(3, accountDetails)) ;
                }
            }
            else
            {
                string accountNumber = executingAccount.AccountNumber ;
                AccountDetails accountDetails = FindAccountDetails(accountNumber) ;
                if (accountDetails != null)
                {
                    transaction.ResponseSegments.Add(CreateHISAL(3, accountDetails)) ;
                }
            }
            if (transaction.ResponseSegments.Count == 0)
            {
                transaction.Acknowledgement = BACWebScraper.Acknowledgement(BACSegmentTypes.AccountInfoResSegmentName, new string[2, 2] { { BACBankCodes.ErrorUserNeedsToUseDifferentTAN , ERROR_USERNEEDSTOUSEDIFFERENTTAN_TEXT } , { "TOKERR" , "return key does not have sufficient permissions for account." } }) ;
            }
            else
            {
                transaction.Acknowledgement = GetAcknowledgement(2, BACBankCodes.Ok, ERROR_OK_TEXT) ;
            }
        }
        #endregion
        #region ProcessHKKAZ

        /// <summary>
        /// Opens the turnover page through the account's stored link, sets the period in six select
        /// boxes, posts it to the account-balance path and builds one MT940 statement from the
        /// result. FindAccountDetails must know the account, so the overview must have been parsed
        /// earlier in the session.
        /// </summary>
        protected override void ExecuteHKKAZ(LSeg bpdSegment, BACAccount executingAccount, BACTransaction transaction, bool allAccounts, DateTime startDate, DateTime endDate)
        {
            string accountNumber = executingAccount.AccountNumber ;
            var accountOverview = Load(FindAccountDetails(accountNumber).SalesLink) ;
            VerifyStateAfterControllerAction ( accountOverview, transaction.OrderSegment.Type ) ;
 
            // A missing start date comes from the BPD's DatSpZeitraum day count: with 90 there,
            // the period starts 90 days before now. A missing end date becomes now.
            if (startDate == DateTime.MinValue)
            {
                startDate = DateTime.Now.AddDays(-bpdSegment.GetGDInteger(bpdSegment.FindDEGPos("DatSpZeitraum", 1), "Tage", 1)) ;
            }
            if (endDate == DateTime.MinValue)
            {
                endDate = DateTime.Now ;
            }

            // Set start and end date
            accountOverview.SafeSelectSingleNode("//select[@id='startDay']").SetAttributeValue("ld_ffw:optionvalue", startDate.Day.ToString()) ;
            // Date parts are written as plain numbers without leading zeros, so day 5 is sent as
            // 5, not 05. All six boxes are set before the single post.
            accountOverview.SafeSelectSingleNode("//select[@id='startMonth']").SetAttributeValue("ld_ffw:optionvalue", startDate.Month.ToString()) ;
            accountOverview.SafeSelectSingleNode("//select[@id='startYear']").SetAttributeValue("ld_ffw:optionvalue", startDate.Year.ToString()) ;

            accountOverview.SafeSelectSingleNode("//select[@id='endDay']").SetAttributeValue("ld_ffw:optionvalue", endDate.Day.ToString()) ;
            accountOverview.SafeSelectSingleNode("//select[@id='endMonth']").SetAttributeValue("ld_ffw:optionvalue", endDate.Month.ToString()) ;
            accountOverview.SafeSelectSingleNode("//select[@id='endYear']").SetAttributeValue("ld_ffw:optionvalue", endDate.Year.ToString()) ;

            // Post account information
            accountOverview = Post(collectFormFields(accountOverview.DocumentNode, accountOverview.SafeSelectSingleNode("//a[@title=\'Auswahl bestätigen\']")), ROOT_URL + "/ffw/zeigeKontostand") ;

            // Parse link information to BACSwiftStatement
            var statement = new BACSwiftStatement() ;
            // The statement header uses fixed defaults. The account identification is the default
            // BIC followed directly by the account number.
            statement.AccountIdentificationCode = HtmlWebScraper.DEFAULT_BIC + accountNumber ;
            statement.StatementNumber = HtmlWebScraper.DEFAULT_STATEMENT_NUMBER ;
            statement.TransactionReferenceNumber = HtmlWebScraper.DEFAULT_TRANSACTION_REFERENCE_NUMBER ;
            string currencyCode = "" ;
            // The closing balance is read from a fixed position on the result page, so a change to
            // its table layout affects this path. The parsed currency becomes the closing-balance
            // currency.
            string currencyBalance = accountOverview.SafeSelectSingleNode ( "/html[1]/body[1]/form[1]/table[1]/tbody[1]/tr[1]/td[5]/span[1]/span[1]/span[2]" ).InnerText ;
            statement.ClosingBalanceAmount = Utilities.ParseDecimal ( currencyBalance , ref currencyCode).Value ;
            statement.ClosingBalanceCurrencyCode = currencyCode ; // Parse account currency code, not necessary currency parsed from turnover

            // FillStatement enumerates the lazy ExtractTurnovers sequence, so parsing the
            // turnovers and loading their detail pages happen during this call, together with the
            // chosen start and end dates.
            FillStatement(ExtractTurnovers(accountOverview, statement), statement, startDate, endDate) ;
            // The closing-balance date is read after the lines, from the nested span in the second
            // cell of the first table row.
            statement.ClosingBalanceDate = Utilities.ParseDate(accountOverview.SafeSelectSingleNode("/html/body[@onload='me(my=undefined)']/form[1]/table[1]/tbody[1]/tr[1]/td[2]/span/span/span").InnerText).Value ;

            // Create an Acknowledgement
            if (statement.StatementLines.Count > 0)
            {
                // Only a statement with at least one line is returned, as a version 3 turnover
                // segment checked by Verify. An empty statement gives the no-turnover
                // acknowledgement and no response segment.
                LSeg response = new LSeg(BACSegmentTypes.AccountTurnoverResSegmentName, 3) ;
                response[BACDataElements.CustomerStatementMT940, 1] = statement ;
                response.Verify() ;
                transaction.ResponseSegments.Add(response) ;
                transaction.Acknowledgement = GetAcknowledgement(2, BACBankCodes.Ok, ERROR_OK_TEXT) ;
            }
            else
            {
                transaction.Acknowledgement = GetAcknowledgement(2, BACBankCodes.AccountTurnoverResNoTurnover, BACBankCodes.AccountTurnoverResNoTurnover_TEXT) ;
            }
        }

        #endregion

        #region Bank error messages

        /// <summary>
        /// Maps a bank message to a code by the first matching pattern, tried in order and
        /// case-sensitively; anything unmatched is ErrorUndefined. Worked example: TAN verbraucht,
        /// Eingabe ungültig already matches the first pattern, because any ungültig after TAN
        /// counts, so the result is ErrorTanInvalid rather than ErrorTanListNotActual.
        /// </summary>
        private string DetermineErrorCode(string message)
        {
            if (Regex.IsMatch(message, "TAN.*(ungültig|falsch)"))
            {
                return BACBankCodes.ErrorTanInvalid ;
            }
            if (Regex.IsMatch(message, "TAN.*(verbraucht|nicht aktuell)"))
            {
                return BACBankCodes.ErrorTanListNotActual ;
            }
            if (Regex.IsMatch(message, "(Eingabe|Angabe).*(fehlerhaft|ungültig)"))
            {
                return BACBankCodes.ErrorFilledInDataIncorrect ;
            }
            return BACBankCodes.ErrorUndefined ;
        }

        /// <summary>
        /// Joins the text of every child of each alert-danger box, HTML-decoded and with whitespace
        /// runs collapsed to single spaces. No separator is put between children, so Fehler and
        /// Bitte prüfen become FehlerBitte prüfen. A page without such a box yields an empty
        /// string.
        /// </summary>
        private string CollectErrorText(HtmlDocument document)
        {
            string message = "" ;
            HtmlNodeCollection nodes = document.DocumentNode.SelectNodes("//div[contains(@class,'alert alert-danger')]/*") ;
            if (nodes != null)
            {
                foreach (HtmlNode node in nodes)
                {
                    message += Regex.Replace(HttpUtility.HtmlDecode(node.InnerText.Trim()), @"\s+", " ") ;
                }
            }
            return message.Replace("\u00A0", " ") ;
        }

        /// <summary>
        /// Always throws. A page without error text gives the undefined code with a note; otherwise
        /// the collected text is thrown with the code DetermineErrorCode picks.
        /// </summary>
        private void ThrowBankError(HtmlDocument document)
        {
            string message = CollectErrorText(document) ;
            if (string.IsNullOrEmpty(message))
            {
                throw new PairTableException(ERROR_UNDEFINED_CODE, ERROR_UNDEFINED_TEXT, "No error message found on the result page.") ;
            }
            throw new PairTableException(DetermineErrorCode(message), message) ;
        }

        #endregion

        #region ACK handling

        /// <summary>
        /// Checks the response web page for an error box and throws its messages.
        /// </summary>
        /// <param name="document">The Web response document.</param>
        /// <param name="action">Segment type/action</param>
        private void VerifyStateAfterControllerAction(HtmlDocument document, String action)
        {
            String titleSelector ;
            String messageSelector ;

            // The action is a segment type. Only HKKAZ and the listed order codes have selectors;
            // any other value leaves both empty, and the method returns without inspecting the
            // page.
            switch ( action )
            {
                case "HKKAZ" :
                    titleSelector = "//div[@class='ld_error']//h2" ;
                    messageSelector = "//div[@class='ld_error']//p" ;
                    break ;
                case "HKUEB" :
                case "HKTUE" :
                case "HKDAE" :
                case "HKDAN" :
                case "HKDAB" :
                case "HKDAL" :
                case "HKKDM" :
                    titleSelector = "//div[contains(@class,'alert alert-danger')]//h2" ;
                    messageSelector = "//div[contains(@class,'alert alert-danger')]/p" ;
                    break ;
                default :
                    titleSelector = String.Empty ;
                    messageSelector = String.Empty ;
                    break ;
            }

            String acknowledgement = "" ;
            HtmlNode titleNode = ( titleSelector.Length == 0 ) ? null : document.DocumentNode.SelectSingleNode(titleSelector) ;
            // An error is recognised only when the title node's text is exactly Fehler; other
            // titles pass. The messages are HTML-decoded, trimmed and joined with newlines. An
            // error title with no message nodes uses the undefined-error text.
            if (titleNode != null && titleNode.InnerText.Equals("Fehler"))
            {
                HtmlNodeCollection nodes = document.DocumentNode.SelectNodes(messageSelector) ;
                if (nodes == null || nodes.Count == 0)
                {
                    acknowledgement = ERROR_UNDEFINED_TEXT ;
                }
                else
                {
                    foreach ( HtmlNode currentNode in nodes )
                    {
                        acknowledgement = String.Concat(acknowledgement, HttpUtility.HtmlDecode(currentNode.InnerText.Trim()), "\n") ;
                    }
                }
                // The trailing newline is trimmed before the text is thrown with the
                // unknown-process code.
                throw new PairTableException(BACProcessMessageCodes.UnknownProcessCode, acknowledgement.Trim()) ;
            }
        }

        /// <summary>
        /// Turns the ld_error box of an order's result page into the acknowledgement. The text is
        /// HTML-decoded, trimmed and stripped of tabs before the phrase checks.
        /// </summary>
        private BACSegment DetermineAcknowledgement(HtmlDocument document, String action)
        {
            String acknowledgement = HttpUtility.HtmlDecode(document.SafeSelectSingleNode("//div[@class='ld_error']").InnerText) ;
            acknowledgement = Regex.Replace(acknowledgement.Trim(), @"\t", "") ;
            // A page with both phrases is the bank's refusal, any other text its confirmation. A
            // page with no text ends in an exception.
            if ( acknowledgement.Contains("Die Auftragserteilung konnte nicht durchgeführt werden") && acknowledgement.Contains("weitere Informationen finden Sie in der Nachricht der Bank") )
            {
                // When a pre element exists, its tab-free text is appended after a newline. The
                // code is the invalid-bank-message code with the @ch suffix, and ExecuteHKKDM
                // tests for anything other than Ok.
                var node = document.DocumentNode.SelectSingleNode("//pre") ;
                if (node != null)
                {
                    acknowledgement = acknowledgement + "\n" + Regex.Replace(node.InnerText.Trim(), @"\t", "") ;
                }
                return GetAcknowledgement(2, BACBankCodes.ErrorMessageFromBankInvalid + "@ch", acknowledgement) ;
            }

            if (string.IsNullOrEmpty(acknowledgement))
            {
                throw new PairTableException(ERROR_UNDEFINED_CODE, "Document can't be parsed!") ;
            }

            return GetAcknowledgement(2, BACBankCodes.Ok, acknowledgement) ;
        }

        /// <summary>
        /// Creates an acknowledgement segment of the given version holding one code and one text.
        /// The order methods use it for their single-entry acknowledgements.
        /// </summary>
        private BACSegment GetAcknowledgement(int segmentVersion, string code, string text)
        {
            var acknowledgement = new BACSegment(BACSegmentTypes.AcknowledgementSegment, segmentVersion) ;

            acknowledgement[BACDataElements.BankCode, BACBankCodes.BankCode] = code ;
            acknowledgement[BACDataElements.Acknowledge, BACBankCodes.Acknowledge] = text ;

            return acknowledgement ;
        }

        #endregion

        #region ProcessHKUEB/HKTUE
        /// <summary>
        /// Single and scheduled transfers share Transfer; inside it, the order segment's type
        /// decides whether an execution date is read.
        /// </summary>
        protected override void ExecuteHKUEB(LSeg bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            Transfer(bpdSegment, executingAccount, transaction) ;
        }

        protected override void ExecuteHKTUE(LSeg bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            Transfer(bpdSegment, executingAccount, transaction) ;
        }

        /// <summary>
        /// Copies the payee IBAN, BIC, name, amount and two purpose entries from the order segment
        /// into a Remittance, fills the payer account's form through CallRemittanceForm and posts
        /// it. The answer is checked for errors, the TAN is asked for and sent, and the final page
        /// becomes the acknowledgement. A BACException during the TAN step is reported as the
        /// cannot-respond code.
        /// </summary>
        private void Transfer(LSeg tanSegment, BACAccount debitAccount, BACTransaction transaction)
        {
            var orderSegment = transaction.OrderSegment ;

            var remittance = new Remittance ( ) ;
            remittance.PurposeLines = new ArrayList ( ) ;
            remittance.PayerAccountNumber = debitAccount.AccountNumber ;
            remittance.PayerAccountName = debitAccount.AcctName ;
            remittance.PayeeAccountNumber = (string)orderSegment[ "CredTrf+AccCd+Acct+Id+IBAN", 1 ] ;
            remittance.PayeeBankCode = (string)orderSegment[ "CredTrf+FinInstnId+Id+BIC", 1 ] ;
            remittance.PayeeName1 = (string)orderSegment [ "CredTrf+None+Nm" , 1 ] ;
            remittance.Amount = (decimal)orderSegment[ "CredTrf+None+Amt+InstdAmt+Amt", 1 ] ;
            // Two purpose entries, order indexes 1 and 2, are always added. CallRemittanceForm
            // writes them into purposeLine1 and purposeLine2.
            remittance.PurposeLines.Add((string)orderSegment["CredTrf+RmtInf+Ustrd", 1]) ;
            remittance.PurposeLines.Add ( (string)orderSegment [ "CredTrf+RmtInf+Ustrd" , 2 ] ) ;

            // Only the SingleTransferDEs type sets ExecutionDate. CallRemittanceForm uses its
            // presence to choose the post-dated transfer link and to fill the date boxes.
            if (orderSegment.Type.Equals ( BACSegmentTypes.SingleTransferDEs ))
            {
                remittance.ExecutionDate = (DateTime)orderSegment [ "EndToEndId" , 1 ] ;
            }
            HtmlDocument remittanceForm = CallRemittanceForm ( remittance ) ;
            AccountDetails accountDetails = FindAccountDetails ( debitAccount.AccountNumber ) ;
            // IsGiro comes from the transfer link found on the overview. Giro accounts post to the
            // transfer overview path, all others to the account path.
            string actionUrl = ( accountDetails.IsGiro ) ? "/ffw/veerueberweisungueberblick" : "/ffw/konto" ;
            remittanceForm = Post ( collectFormFields ( remittanceForm.DocumentNode , null ) , ROOT_URL + actionUrl ) ;

            VerifyStateAfterControllerAction ( remittanceForm , orderSegment.Type ) ;

            try
            {
                VerifyChallengeResponseDataAgainstChallengeState(ref remittanceForm, transaction.OrderSegment) ;
            }
            catch (BACException)
            {
                throw new PairTableException(ERROR_CANNOT_RESPOND_TO_CHALLENGE_CODE, ERROR_CANNOT_RESPOND_TO_CHALLENGE_TEXT) ;
            }
            transaction.Acknowledgement = DetermineAcknowledgement ( remittanceForm , orderSegment.Type ) ;
        }


        #endregion ProcessHKUEB

        #region ProcessHKDAB

        /// <summary>
        /// Lists the standing orders of the debit account named in the order segment, narrowed to
        /// one creditor IBAN when one is given. With none found, code 3010 and its text are
        /// returned with no segments; otherwise Ok plus one HIDAB per order.
        /// </summary>
        protected override void ExecuteHKDAB(LSeg bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            var orderSegment = transaction.OrderSegment ;

            string debitAccountNumber = (string)orderSegment [ BACDataElements.AccountNumber , 1 ] ;
            string creditAccountNumber = (string)orderSegment [ "RecurringSinglePayment+None+CdtrAcct+Id+IBAN" , 1 ] ;

            var debitAccount = FindAccountDetails ( debitAccountNumber ) ;
            var standingOrderAccountOverview = Load ( debitAccount.StandingOrderLink ) ;

            ArrayList standingOrders ;
            CollectStandingOrders ( standingOrderAccountOverview , debitAccountNumber , creditAccountNumber , out standingOrders ) ;
            if (standingOrders.Count == 0)
            {
                transaction.Acknowledgement = GetAcknowledgement ( 2 , "3010" , "Keine Daueraufträge vorhanden." ) ;
                return ;
            }

            transaction.Acknowledgement = GetAcknowledgement ( 2 , BACBankCodes.Ok , ERROR_OK_TEXT ) ;
            foreach (LSeg standingOrder in standingOrders)
            {
                transaction.ResponseSegments.Add ( standingOrder ) ;
            }
        }

        /// <summary>
        /// When creditAccountNumber is null, every order on the page is kept; otherwise only orders
        /// whose hidden creditor number equals it exactly. A page showing the bg-suedsee box gets
        /// the incomplete-order error before any row is read.
        /// </summary>
        private void CollectStandingOrders(HtmlDocument document, string debitAccountNumber, string creditAccountNumber, out ArrayList standingOrders)
        {
            standingOrders = new ArrayList ( ) ;
            var nodeFound = document.DocumentNode.SelectSingleNode ( "//div[contains(@class,'bg-suedsee light-gray-scheme')]" ) ;
            if (nodeFound != null)
            {
                throw new PairTableException ( AUFTRAG_NICHT_AUSFUEHRBAR , ERRTXT_INSUFFICIENT_ORDER_DATA ) ;
            }

            // Iterate standing orders and collect those of the requested credit account
            var rows = document.SafeSelectNodes ( "//div[starts-with(@class, 'bg-sand formListRow')]" ) ;
            foreach (HtmlNode row in rows)
            {
                // One request per row: the form inside the row is loaded, and ParseStandingOrder
                // reads the page that comes back.
                var rowDoc = Load ( row.SelectSingleNode ( "form" ) , null ) ;
                string currentCreditAccount ;
                LSeg standingOrder ;
                ParseStandingOrder ( rowDoc , debitAccountNumber , out currentCreditAccount , out standingOrder ) ;
                if (creditAccountNumber == null || creditAccountNumber.Equals ( currentCreditAccount ))
                {
                    standingOrders.Add ( standingOrder ) ;
                }
            }
        }

        /// <summary>
        /// Builds a version 5 HIDAB from one order's detail page and also returns the creditor
        /// number taken from the hidden orderKnownAccountNumberHidden input. Amount, first
        /// execution and, when shown, last execution must parse; otherwise a ScraperException ends
        /// the whole listing.
        /// </summary>
        private void ParseStandingOrder(HtmlDocument document, string debitAccountNumber, out string creditAccountNumber, out LSeg segment)
        {
            segment = new LSeg ( "HIDAB" , 5 ) ;
            HtmlNode detailsNode = document.SafeSelectSingleNode ( "//div[@id='orderDetails']" ) ;

            segment [ "RecurringSinglePayment+None+Cdtr+Nm" , 1 ] = detailsNode.SafeSelectSingleNode ( ".//*[@id='orderReceiverName']" ).InnerText ;
            segment [ "RecurringSinglePayment+None+CdtrAcct+Id+AcctNo" , 1 ] = detailsNode.SafeSelectSingleNode ( ".//*[@id='orderReceiverAccount']" ).InnerText ;
            // The country code, and further down the charge bearer and end-to-end id, are fixed
            // values, not read from the page.
            segment [ "RecurringSinglePayment+None+CdtrAgt+FinInstnId+CtryCd" , 1 ] = "280" ;
            segment [ "RecurringSinglePayment+None+CdtrAgt+FinInstnId+BIC" , 1 ] = detailsNode.SafeSelectSingleNode ( ".//*[@id='orderReceiverBankCode']" ).InnerText ;

            string amountText = detailsNode.SafeSelectSingleNode ( ".//*[@id='orderAmount']" ).InnerText.Trim ( ) ;
            string currencyCode = "" ;
            decimal? amount = Utilities.ParseDecimal ( amountText , ref currencyCode ) ;
            if (amount.HasValue)
            {
                segment [ "RecurringSinglePayment+None+CdtrAcct+Amount+Amt" , 1 ] = amount.Value ;
                segment [ "RecurringSinglePayment+None+CdtrAcct+Amount+Ccy" , 1 ] = currencyCode ;
            }
            else
            {
                throw new ScraperException ( "Unable to parse the standing order amount." ) ;
            }

            HtmlNode firstExecutionNode = detailsNode.SelectSingleNode ( ".//*[@id='orderFirstExecution']" ) ;
            // Everything except digits and dots is removed before parsing, so labels or spaces
            // around the date never reach ParseDate.
            string firstExecutionText = Regex.Replace ( firstExecutionNode.InnerText , "[^0-9.]" , "" ) ;
            DateTime? firstExecution = Utilities.ParseDate ( firstExecutionText ) ;
            if (firstExecution.HasValue)
            {
                segment [ "RecurringSinglePayment+None+CdtrAcct+Exec+ExecDt" , 1 ] = firstExecution.Value.ToString ( "yyyyMMdd" ) ;
            }
            else
            {
                throw new ScraperException ( "Unable to parse the first execution date." ) ;
            }

            // The time unit is always months, and the frequency word becomes a month count:
            // vierteljährlich gives 3, jährlich gives 12. An unrecognised word yields 0 instead of
            // an error.
            segment [ "RecurringSinglePayment+None+ExecFreq+TimeUnit" , 1 ] = "M" ;

            decimal monthsBetween ;
            switch ( detailsNode.SafeSelectSingleNode ( ".//*[@id='orderFrequency']" ).InnerText.Trim ( ) )
            {
                case "monatlich" :
                    monthsBetween = 1 ;
                    break ;
                case "zweimonatlich" :
                    monthsBetween = 2 ;
                    break ;
                case "vierteljährlich" :
                    monthsBetween = 3 ;
                    break ;
                case "halbjährlich" :
                    monthsBetween = 6 ;
                    break ;
                case "jährlich" :
                    monthsBetween = 12 ;
                    break ;
                default :
                    monthsBetween = 0 ;
                    break ;
            }
            segment [ "RecurringSinglePayment+None+ExecFreq+MonthsBetween" , 1 ] = monthsBetween ;
            // The execution day is the day of the month of the first execution.
            segment [ "RecurringSinglePayment+None+ExecFreq+ExecDay" , 1 ] = string.Format ( "{0}" , firstExecution.Value.Day ) ;

            // The end date is optional. Without an orderLastExecution node EndDt stays unset, but
            // a node whose date fails to parse throws.
            HtmlNode lastExecutionNode = detailsNode.SelectSingleNode ( ".//*[@id='orderLastExecution']" ) ;
            if (lastExecutionNode != null)
            {
                string lastExecutionText = Regex.Replace ( lastExecutionNode.InnerText , "[^0-9.]" , "" ) ;
                DateTime? lastExecution = Utilities.ParseDate ( lastExecutionText ) ;
                if (lastExecution.HasValue)
                {
                    segment [ "RecurringSinglePayment+None+CdtrAcct+Exec+EndDt" , 1 ] = lastExecution.Value.ToString ( "yyyyMMdd" ) ;
                }
                else
                {
                    throw new ScraperException ( "Unable to parse the last execution date." ) ;
                }
            }

            segment [ "RecurringSinglePayment+None+PmtTpInf+TextKey" , 1 ] = HtmlWebScraper.DEFAULT_STANDINGORDER_TEXTKEY ;

            var purposeNodes = detailsNode.SafeSelectNodes ( ".//*[@class='orderPurpose']/span" ) ;
            int purposeIndex = 0 ;
            // Purpose spans are numbered from one into Ustrd1, Ustrd2 and so on, in page order.
            foreach (HtmlNode purposeNode in purposeNodes)
            {
                purposeIndex++ ;
                segment [ "RecurringSinglePayment+None+CdtrAcct+Rmt" , "Ustrd" + purposeIndex ] = purposeNode.InnerText ;
            }

            segment [ "RecurringSinglePayment+None+Dbtr+Nm" , 1 ] = detailsNode.SafeSelectSingleNode ( ".//*[@id='orderSenderName']" ).InnerText ;
            segment [ "RecurringSinglePayment+None+ChrgBr" , 1 ] = "SLV" ;
            segment [ "RecurringSinglePayment+None+EndToEndId" , 1 ] = "NOTPROVIDED" ;

            HtmlNode creditAccountAttribute = document.SafeSelectSingleNode ( "//input[starts-with(@id, 'orderKnownAccountNumberHidden')]" ) ;
            creditAccountNumber = creditAccountAttribute.GetAttributeValue ( "value" , "" ) ;
            segment [ "RecurringSinglePayment+None+CdtrAcct+Id+IBAN" , 1 ] = creditAccountNumber ;
            segment.Verify ( ) ;
        }
        #endregion ProcessHKDAB

        #region ProcessHKDAE/N

        /// <summary>
        /// Creating and changing a standing order share ScheduleTransferInit; the order segment's
        /// type tells the two apart.
        /// </summary>
        protected override void ExecuteHKDAE(LSeg bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            ScheduleTransferInit(bpdSegment, executingAccount, transaction) ;
        }

        protected override void ExecuteHKDAN(LSeg bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            ScheduleTransferInit(bpdSegment, executingAccount, transaction) ;
        }

        
        /// <summary>
        /// Opens the standing-order page of the executing account. For a change, it finds the order
        /// whose hidden creditor number equals the requested IBAN and opens that row's first link.
        /// For a new order, it posts the page with the create-or-change format. It then fills
        /// payee, amount, cycle, end date and up to four execution fields, confirms, handles the
        /// TAN and reads the acknowledgement.
        /// </summary>
        private void ScheduleTransferInit(LSeg tanSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            var orderSegment = transaction.OrderSegment ;

            var debitAccountDetails = FindAccountDetails ( executingAccount.AccountNumber ) ;
            var doc = Load ( debitAccountDetails.StandingOrderLink ) ;

            var type = orderSegment.Type ;

            if (type.Equals ( BACSegmentTypes.ChangeScheduledTransfer ))
            {
                // When the bg-suedsee box is present, no row is searched, orderFound stays false
                // and the change ends with the nonexistent-order error. Each row is checked for an
                // error page before its creditor number is compared.
                var nodeFound = doc.DocumentNode.SelectSingleNode ( "//div[contains(@class,'bg-suedsee light-gray-scheme')]" ) ;
                bool orderFound = false ;
                // Iterate standing orders and find the one of the credit account
                if (nodeFound == null)
                {
                    string creditAccountNumber = (string)orderSegment [ "RecurringSinglePayment+None+CdtrAcct+Id+IBAN" , 1 ] ;
                    var rows = doc.SafeSelectNodes ( "//div[starts-with(@class, 'bg-sand formListRow')]" ) ;
                    foreach (var row in rows)
                    {
                        var rowDoc = Load(row.SafeSelectSingleNode("form"), null) ;
                        VerifyStateAfterControllerAction ( rowDoc , orderSegment.Type ) ;
                        var currentCreditAccountAttribute = rowDoc.SafeSelectSingleNode("//input[starts-with(@id, 'orderKnownAccountNumberHidden')]") ;
                        string currentCreditAccount = currentCreditAccountAttribute.GetAttributeValue("value", "") ;

                        if (currentCreditAccount.Equals(creditAccountNumber))
                        {
                            // The XPath starts with ".//", so it is evaluated from the row, not
                            // from the document root.
                            doc = Load ( row.SafeSelectSingleNode ( ".//a[1]" ) ) ;
                            VerifyStateAfterControllerAction ( doc , orderSegment.Type ) ;
                            orderFound = true ;
                            break ;
                        }
                    }
                }

                if (!orderFound)
                {
                    throw new PairTableException ( BACProcessMessageCodes.NonexistentOrderErrorCode , ERRTXT_INSUFFICIENT_ORDER_DATA ) ;
                }
            }
            else
            {
                doc = Post ( doc , BACWebScraper.FORMAT_CREATE_OR_CHANGE_SCHEDULED_TRANSFER , null ) ;
                VerifyStateAfterControllerAction ( doc , orderSegment.Type ) ;
            }

            // Every lookup below starts with //, so it searches the whole document and not only
            // this form. The form node itself is what gets posted at the end.
            HtmlNode submitForm = doc.SafeSelectSingleNode ( "//form[1]" ) ;

            // Payee
            submitForm.SafeSelectSingleNode ( "//input[@id='orderReceiverNameText']" ).SetAttributeValue ( "value" , (string)orderSegment [ "RecurringSinglePayment+None+Cdtr+Nm" , 1 ] ) ;
            submitForm.SafeSelectSingleNode ( "//input[starts-with(@id, 'orderknownaccountNumberbox')]" ).SetAttributeValue ( "value" , (string)orderSegment [ "RecurringSinglePayment+None+CdtrAcct+Id+IBAN" , 1 ] ) ;
            submitForm.SafeSelectSingleNode ( "//input[@id='orderBankCodeText']" ).SetAttributeValue ( "value" , (string)orderSegment [ "RecurringSinglePayment+None+CdtrAgt+FinInstnId+BIC" , 1 ] ) ;

            // Amount
            var sourceAmount = (decimal)orderSegment[ "RecurringSinglePayment+None+CdtrAcct+Amount+Amt" , 1 ] ;
            // The amount is split at either decimal mark of its current-culture text. Worked
            // example: 1234.5 gives 1234 and 5, so the form gets 1234 euros and, after padding, 50
            // cents; 1234 alone keeps the 00 default.
            string[] amountParts = Convert.ToString ( sourceAmount ).Split ( new char[] { ',' , '.' } ) ;
            submitForm.SafeSelectSingleNode ( "//input[@name='amountEuro']" ).SetAttributeValue ( "value" , amountParts [ 0 ] ) ;
            string cents = "00" ;
            if (amountParts.Length > 1)
            {
                cents = amountParts [ 1 ] ;
                if (cents.Length < 2)
                {
                    cents += "0" ;
                }
            }
            submitForm.SafeSelectSingleNode("//input[@name='amountCent']").SetAttributeValue("value", cents) ;

            // Execution cycle
            PeriodicCycleParameters periodicCycleParameters = PeriodicCycleParameters.FindPeriodicByTimeUnit((string)orderSegment [ "RecurringSinglePayment+None+ExecFreq+TimeUnit" , 1 ]) ;
            // The cycle comes from PeriodicCycleParameters, looked up by the order's TimeUnit. Its
            // unit, month interval and execution day fill three text inputs.
            submitForm.SafeSelectSingleNode("//input[@id='orderReferenceTimeUnitText']").SetAttributeValue("value", Convert.ToString(periodicCycleParameters.TIMEUNIT)) ;
            submitForm.SafeSelectSingleNode("//input[@id='orderReferenceMonthsText']").SetAttributeValue("value", Convert.ToString(periodicCycleParameters.MONTHSBETWEEN)) ;
            submitForm.SafeSelectSingleNode("//input[@id='orderReferenceDayText']").SetAttributeValue("value", Convert.ToString(periodicCycleParameters.EXECUTIONDAY)) ;

            // The alternative time unit is optional. When present, its cycle fills the orderLast
            // inputs the same way.
            string alternativeTimeUnit = (string)orderSegment [ "RecurringSinglePayment+None+ExecFreq+AltTimeUnit" , 1 ] ;
            if (alternativeTimeUnit != null)
            {
                PeriodicCycleParameters alternativeCycleParameters = PeriodicCycleParameters.FindPeriodicByTimeUnit(alternativeTimeUnit) ;
                submitForm.SafeSelectSingleNode("//input[@id='orderLastTimeUnitText']").SetAttributeValue("value", Convert.ToString(alternativeCycleParameters.TIMEUNIT)) ;
                submitForm.SafeSelectSingleNode("//input[@id='orderLastMonthsText']").SetAttributeValue("value", Convert.ToString(alternativeCycleParameters.MONTHSBETWEEN)) ;
                submitForm.SafeSelectSingleNode("//input[@id='orderLastDayText']").SetAttributeValue("value", Convert.ToString(alternativeCycleParameters.EXECUTIONDAY)) ;
            }

            // End date
            HtmlSelectBox endDateSelection = new HtmlSelectBox(submitForm.SafeSelectSingleNode("//select[@id='orderReferenceYearCounterbox']")) ;
            // The end date is cast to int and formatted as plain digits to pick the matching
            // option of the orderReferenceYearCounterbox select.
            endDateSelection.SelectOption(string.Format("{0}", (int)orderSegment [ "RecurringSinglePayment+None+CdtrAcct+Exec+EndDt" , 1 ])) ;

            // Set count
            for (var i = 1; i <= 4; i++)
            {
                // Xctn1 to Xctn4 are copied into orderXctn1 to orderXctn4. A missing value leaves
                // its input as the page delivered it.
                var num = Convert.ToString(i) ;
                var thisObject = (string)orderSegment["RecurringSinglePayment+None+CdtrAcct+Exec", "Xctn" + num] ;
                if (thisObject != null)
                {
                    submitForm.SafeSelectSingleNode("//input[@id=\'orderXctn" + num + "\']").SetAttributeValue("value", thisObject) ;
                }
            }

            // Confirm order
            doc = Post(submitForm, submitForm.SafeSelectSingleNode("//a[@title=\'Auswahl bestätigen\']")) ;
            VerifyStateAfterControllerAction ( doc , orderSegment.Type ) ;

            try
            {
                VerifyChallengeResponseDataAgainstChallengeState(ref doc, transaction.OrderSegment) ;
            }
            catch (BACException)
            {
                throw new PairTableException ( ERROR_CANNOT_RESPOND_TO_CHALLENGE_CODE , ERROR_CANNOT_RESPOND_TO_CHALLENGE_TEXT ) ;
            }
            transaction.Acknowledgement = DetermineAcknowledgement(doc, orderSegment.Type) ;
        }

        #endregion

        #region ProcessHKDAL

        /// <summary>
        /// Finds one standing order of the executing account and completes the TAN step on the page
        /// its first link opens. The row is matched on its orderknownaccountNumberbox input,
        /// whereas ScheduleTransferInit matches on the hidden field. When no row matches, or the
        /// bg-suedsee box is shown, the order-not-executable error is thrown.
        /// </summary>
        protected override void ExecuteHKDAL(LSeg bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            var orderSegment = transaction.OrderSegment ;
            var debitAccountDetails = FindAccountDetails(executingAccount.AccountNumber) ;
            var standingOrderAccountOverview = Load(debitAccountDetails.StandingOrderLink) ;
            VerifyStateAfterControllerAction ( standingOrderAccountOverview , orderSegment.Type ) ;

            // Iterate standing orders and find the one of the reference account
            var nodeFound = standingOrderAccountOverview.DocumentNode.SelectSingleNode("//div[contains(@class,'bg-suedsee light-gray-scheme')]") ;
            bool orderFound = false ;
            if (nodeFound == null)
            {
                // The key is built from BACDataElements parts. The matching row is the first whose
                // box value equals this number exactly.
                string referenceAccountNumber = (string)orderSegment[BACDataElements.RecurringSinglePayment + BACDataElements.CreditInstitution + BACDataElements.CreditAccount + BACDataElements.Identification, 1] ;
                var rows = standingOrderAccountOverview.SafeSelectNodes("//div[starts-with(@class, 'bg-sand formListRow')]") ;
                foreach (var row in rows)
                {
                    var rowDoc = Load(row.SafeSelectSingleNode("form"), null) ;
                    VerifyStateAfterControllerAction ( rowDoc , orderSegment.Type ) ;
                    var currentCreditAccountAttribute = rowDoc.SafeSelectSingleNode("//input[starts-with(@id, 'orderknownaccountNumberbox')]") ;
                    string currentCreditAccount = currentCreditAccountAttribute.GetAttributeValue("value", "") ;

                    if (currentCreditAccount.Equals(referenceAccountNumber))
                    {
                        standingOrderAccountOverview = Load ( row.SafeSelectSingleNode ( ".//a[1]" ) ) ;
                        VerifyStateAfterControllerAction ( standingOrderAccountOverview , orderSegment.Type ) ;
                        orderFound = true ;
                        break ;
                    }
                }
            }
            if (!orderFound)
            {
                throw new PairTableException ( AUFTRAG_NICHT_AUSFUEHRBAR , ERRTXT_INSUFFICIENT_ORDER_DATA ) ;
            }

            // Commit change
            try
            {
                VerifyChallengeResponseDataAgainstChallengeState ( ref standingOrderAccountOverview , transaction.OrderSegment ) ;
            }
            catch (BACException)
            {
                throw new PairTableException ( ERROR_CANNOT_RESPOND_TO_CHALLENGE_CODE , ERROR_CANNOT_RESPOND_TO_CHALLENGE_TEXT ) ;
            }
            transaction.Acknowledgement = DetermineAcknowledgement(standingOrderAccountOverview , orderSegment.Type) ;
        }

        #endregion

        #region ProcessHKKDM
        /// <summary>
        /// Sends a free-text message to the bank. It checks the lengths, walks from the stored
        /// overview to the message form, sets subject and body, posts to the send path, completes
        /// the TAN step and reads the acknowledgement. If the acknowledgement is not Ok, the page
        /// is checked once more: a not-sent notice becomes a MessageState acknowledgement, anything
        /// else is thrown through ThrowBankError.
        /// </summary>
        protected override void ExecuteHKKDM(LSeg bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            var orderSegment = transaction.OrderSegment ;
            string rejectedPara ;
            if (!IsMessageValid(orderSegment, out rejectedPara))
            {
                throw new PairTableException ( ERROR_INVALID_FIELD_CODE , rejectedPara ) ;
            }

            // Get message form
            var messageForm = GetMessageForm() ;

            // Get Node and fill attributes with transmitted orderSegment values
            var node = messageForm.DocumentNode ;

            // The subject is written into the select box's option-value attribute rather than into
            // a text input.
            node.SafeSelectSingleNode("//select[@id='orderToBeginningText']").SetAttributeValue(ATTR_NAME_OPTION_VALUE, (string)orderSegment[BACDataElements.MessageSubject, 1]) ;
            var msgField = node.SafeSelectSingleNode("//textarea[@id='orderCheckMessageText']") ;
            msgField.InnerHtml = (string)orderSegment[BACDataElements.MessageContent, 1] ;

            // Send order
            messageForm = Post(collectFormFields(messageForm.DocumentNode, messageForm.SafeSelectSingleNode("//div[@id='bottomBarLeft']/descendant::a[1]")), ROOT_URL + "/ffw/nachricht_an_die_bank/senden") ;
            VerifyStateAfterControllerAction ( messageForm , orderSegment.Type ) ;

            try
            {
                VerifyChallengeResponseDataAgainstChallengeState ( ref messageForm , transaction.OrderSegment ) ;
            }
            catch (BACException)
            {
                throw new PairTableException ( ERROR_CANNOT_RESPOND_TO_CHALLENGE_CODE , ERROR_CANNOT_RESPOND_TO_CHALLENGE_TEXT ) ;
            }
            transaction.Acknowledgement = DetermineAcknowledgement ( messageForm , orderSegment.Type ) ;
            // DetermineAcknowledgement returns Ok for any page text other than the bank's refusal
            // and throws on empty text, so the lines below run only after that refusal.
            if ((string)transaction.Acknowledgement [ BACDataElements.BankCode , BACBankCodes.BankCode ] == BACBankCodes.Ok)
            {
                return ;
            }

            // The bank refused the order.
            var errorNode = messageForm.DocumentNode.SelectSingleNode("//div[@class=\'ld_info\']/p") ;

            // Only an ld_info paragraph starting with the not-sent sentence turns into the
            // MessageState acknowledgement. Any other refusal is thrown with a code chosen from
            // the alert text.
            if (errorNode != null && errorNode.InnerText.Trim().StartsWith("Ihre Nachricht an die Bank konnte nicht gesendet werden."))
            {
                transaction.Acknowledgement = GetAcknowledgement(2, BACBankCodes.MessageState, ERROR_MESSAGE_NOT_SENT_TEXT) ;
                return ;
            }
            ThrowBankError(messageForm) ;
        }

        /// <summary>
        /// Checks only BankMessage segments: a subject over 30 or content over 2048 characters
        /// fails. Worked example: a 31-character subject with 100 characters of content fails with
        /// MsgSubject. When both are too long, rejectedPara ends as MessageContent, because that
        /// check runs second. Other segment types always pass.
        /// </summary>
        private bool IsMessageValid(BACSegment orderSegment, out string rejectedPara)
        {
            rejectedPara = string.Empty ;
            var valid = true ;
            var type = orderSegment.Type ;

            if (type == BACSegmentTypes.BankMessage)
            {
                var subject = (string)orderSegment[BACDataElements.MessageSubject, 1] ;
                if (subject.Length > 30)
                {
                    valid = false ;
                    rejectedPara = "MsgSubject" ;
                }

                var content = (string)orderSegment[BACDataElements.MessageContent, 1] ;

                if (content.Length > 2048)
                {
                    valid = false ;
                    rejectedPara = "MessageContent" ;
                }
            }
            else
            {
                valid = true ;
            }
            return valid ;
        }
        #endregion

        #region Challenge/Response

        /// <summary>
        /// Checks for error messages, asks the user for the TAN, sends it to the bank website and processes the response.
        /// </summary>
        /// <param name="document">Document for response handling.</param>
        /// <param name="taSegment">Challenge segments.</param>
        private void VerifyChallengeResponseDataAgainstChallengeState(ref HtmlDocument document, LSeg taSegment)
        {
            // An errorList on the page means the form was rejected. The hide_js items of the first
            // list are joined without separators and thrown as filled-in-data-incorrect before any
            // TAN is asked for.
            HtmlNodeCollection errorLists = document.DocumentNode.SelectNodes("//ul[contains(@class,'errorList')]") ;
            string responseBody = null ;
            if (errorLists != null && errorLists.Count > 0)
            {
                HtmlNodeCollection errorNodes = errorLists[0].SelectNodes("li[contains(@class, 'hide_js')]") ;
                if (errorNodes != null)
                {
                    responseBody = "" ;
                    foreach (HtmlNode errorNode in errorNodes)
                    {
                        responseBody += errorNode.InnerText ;
                    }
                    throw new PairTableException(ERROR_FILLED_IN_DATA_INCORRECT_CODE, responseBody) ;
                }
            }

            HtmlNode tanNode = document.DocumentNode.SelectSingleNode("//div[@id='gpinp']") ;

            var challengeResponseData = new BACChallengeResponseData () ;
            challengeResponseData.ChallengeTimestamp = DateTime.Now ;

            // The procedure object gets a name only when the gpinp TAN box exists; it is handed to
            // the TAN dialog with the challenge.
            BACConcreteTwoStepProcedure concreteTwoStepProcedure = new BACConcreteTwoStepProcedure() ;

            if (tanNode != null)
            {
                // Set challenge message
                concreteTwoStepProcedure.Name = "Indizierte TAN" ;

                // This XPath starts with //, so the highlight span, and below it the challenge
                // input, are looked up in the whole document, not only inside the gpinp box.
                var node = tanNode.SelectSingleNode("//span[@class='highlight']") ;

                if (node != null)
                {
                    // The challenge data is read from the value of the input named challngData
                    // and placed between the two fixed text lines.
                    challengeResponseData.Challenge = HIPINS_INDIZIERTE_TAN_LINE1 + tanNode.SelectSingleNode("//div[@id='challengeinput']//input[@name='challngData']").GetAttributeValue("value", "") + HIPINS_INDIZIERTE_TAN_LINE2 ;
                }
                else
                {
                    challengeResponseData.Challenge = HIPINS_INDIZIERTE_TAN_LINE3 ;
                }
            }
            else if ((responseBody != null) && (responseBody != String.Empty))
            {
                challengeResponseData.Challenge = responseBody ;
            }
            else
            {
                challengeResponseData.Challenge = ERROR_RESPONSE_DESCRIPTION_MISSING_TEXT ;
            }

            // QueryTAN shows the challenge for the order segment. A Cancel result throws the
            // cancelled-by-user code, and nothing is posted.
            if (BACBanking.DialogDataProvider.QueryTAN(IntPtr.Zero, contact, challengeResponseData, concreteTwoStepProcedure, taSegment).Equals(BACDialogResults.Cancel))
            {
                throw new PairTableException(ERROR_CANCELED_BY_USER_CODE, ERROR_CANCELED_BY_USER_TEXT) ;
            }

            // Update the challenge response
            string tan = contact["TAN"] ;

            // The TAN the dialog left in the contact's TAN entry is written into responseTANText,
            // and MarkTanInputField is applied to that node.
            HtmlNode node2 = document.SafeSelectSingleNode( "//input[@id='responseTANText']" , "//div[@id='gpinp']" ) ;
            node2.SetAttributeValue("value", tan) ;
            HtmlWebScraper.MarkTanInputField ( node2 ) ;

            // The caller's document is replaced through ref, so the caller's
            // DetermineAcknowledgement reads the page after the TAN post. That page is also
            // checked with the order's segment type.
            document = Post(collectFormFields(document.DocumentNode, document.SafeSelectSingleNode("//input[@id='authSubmitBtn']")), ROOT_URL + "/ffw/headerloginTanVersuche") ;
            VerifyStateAfterControllerAction ( document , taSegment.Type ) ;
        }

        #endregion

        #region Helper methods

        #region Remittance

        /// <summary>
        /// Opens the transfer form of the payer account and fills in the remittance
        /// </summary>
        /// <param name="remittance"></param>
        /// <returns></returns>
        private HtmlDocument CallRemittanceForm(Remittance remittance)
        {
            AccountDetails accountDetails = FindAccountDetails(remittance.PayerAccountNumber) ;

            bool isGiro = accountDetails.IsGiro ; // else reference account
            HtmlNode nodeFound = null ;

            // Giro accounts open the plain or the post-dated transfer link, depending on
            // ExecutionDate. Other accounts open the reference-account link found on the overview.
            if ( isGiro )
            {
                if (!remittance.ExecutionDate.HasValue)
                {
                    // Continue at (single time) transfer form
                    nodeFound = accountDetails.TransferLink ;
                }
                else
                {
                    // Continue at scheduled transfer form
                    nodeFound = accountDetails.PostdatedTransferLink ;
                }
            }
            else
            {
                nodeFound = accountDetails.ReferenceAccountLink ;
            }

            var document = Load(nodeFound) ;

            if ( isGiro )
            {
                // Each payee value is written only if its input exists on the loaded form; a
                // missing input is skipped without error.
                HtmlNode tmpNode = document.DocumentNode.SelectSingleNode( "//input[@name='PayeePaymentAccountProductIdentifier']" ) ;
                if (tmpNode != null)
                {
                    tmpNode.SetAttributeValue("value", remittance.PayeeName1) ; // Payee account holder
                }
                tmpNode = document.DocumentNode.SelectSingleNode( "//input[@name='CPayeePrintData5']" ) ;
                if (tmpNode != null)
                {
                    tmpNode.SetAttributeValue("value", remittance.PayeeAccountNumber) ; // Payee account number
                }
                tmpNode = document.DocumentNode.SelectSingleNode( "//input[@name='CPayeePrintData6']" ) ;
                if (tmpNode != null)
                {
                    tmpNode.SetAttributeValue("value", remittance.PayeeBankCode) ; // Payee BLZ
                }
            }
            else
            {
                string payerAccountNumberAttributeValue = remittance.PayerAccountNumber ;
                // Left-pads the payer number with zeros to ten characters, the form used in the
                // option values: 12345 becomes 0000012345. Numbers of ten or more characters stay
                // unchanged.
                for ( ; payerAccountNumberAttributeValue.Length < 10 ; payerAccountNumberAttributeValue = "0" + payerAccountNumberAttributeValue )
                {
                }

                // The reference account is the only permitted payee
                string referenceText = HttpUtility.HtmlDecode(document.SafeSelectSingleNode("//option[@value='" + payerAccountNumberAttributeValue + "']").InnerText) ;
                // The option text must contain the unpadded payer number, then non-digits, the
                // reference-account digits, more non-digits and an eight-digit bank code. Worked
                // example: in 123 an 456 BLZ 12345678 the groups give account 456 and bank code
                // 12345678.
                Match referenceMatch = new Regex(remittance.PayerAccountNumber + "\\D+(?<account>\\d+)\\D+(?<bankcode>\\d{8})").Match(referenceText) ;
                if (!referenceMatch.Success)
                {
                    throw new ScraperException("Unable to determine the reference account.") ;
                }
                string referenceAccount = referenceMatch.Groups["account"].Value ;
                string referenceBankCode = referenceMatch.Groups["bankcode"].Value ;
                // The requested payee must be this reference account, compared through
                // AreEqualAccountNumbers, and its bank code must match exactly. Otherwise the
                // transfer is refused with NotPermittedInCurrentSession and a message naming the
                // permitted account.
                if (!BACAccount.AreEqualAccountNumbers(remittance.PayeeAccountNumber, referenceAccount) || remittance.PayeeBankCode != referenceBankCode)
                {
                    string message = "Transfers are only permitted to the reference account " + referenceAccount + " (bank code " + referenceBankCode + ")." ;
                    throw new PairTableException(BACBankCodes.NotPermittedInCurrentSession, message) ;
                }

                HtmlSelectBox payerAccountSelection = new HtmlSelectBox(document.SafeSelectSingleNode("//select[@name='kontonummerIBAN']")) ;
                if (!payerAccountSelection.SelectOption(payerAccountNumberAttributeValue))
                {
                    throw new ScraperException("Unable to select the payer account.") ;
                }

                // The currency select is optional. When present, EUR must be selectable or a
                // ScraperException is thrown.
                HtmlNode currencyNode = document.DocumentNode.SelectSingleNode("//select[@name='waehrung']") ;
                if (currencyNode != null)
                {
                    HtmlSelectBox currencySelection = new HtmlSelectBox(currencyNode) ;
                    if (!currencySelection.SelectOption("EUR"))
                    {
                        throw new ScraperException("Unable to select the transfer currency.") ;
                    }
                }
            }

            // Amount
            string[] amountParts = remittance.Amount.ToString().Split(new char[] { ',' , '.' }) ;
            // Same split as in ScheduleTransferInit. decimal.ToString uses the current culture and
            // keeps the decimal's scale, so 250.00 gives 250 and 00, and 250.5 gives 250 and 5,
            // padded to 50.
            string euros = amountParts[0] ;
            string cents = null ;
            if (amountParts.Length > 1)
            {
                cents = amountParts[1] ;
                if (cents.Length < 2)
                {
                    cents += "0" ;
                }
            }
            else
            {
                cents = "00" ;
            }

            HtmlNode amountNode = document.DocumentNode.SelectSingleNode("//input[@name='amountEuro']") ;
            if (amountNode != null)
            {
                amountNode.SetAttributeValue("value", euros) ;
            }
            amountNode = document.DocumentNode.SelectSingleNode("//input[@name='amountCent']") ;
            if (amountNode != null)
            {
                amountNode.SetAttributeValue("value", cents) ;
            }

            // Purpose lines
            HtmlNode purposeNode = document.DocumentNode.SelectSingleNode("//input[@name='purposeLine1']") ;
            // Purpose lines fill purposeLine1 and purposeLine2 only when the input exists and the
            // list has an entry at that index.
            if (purposeNode != null && remittance.PurposeLines.Count > 0)
            {
                purposeNode.SetAttributeValue("value", (string)remittance.PurposeLines[0]) ;
            }
            purposeNode = document.DocumentNode.SelectSingleNode("//input[@name='purposeLine2']") ;
            if (purposeNode != null && remittance.PurposeLines.Count > 1)
            {
                purposeNode.SetAttributeValue("value", (string)remittance.PurposeLines[1]) ;
            }

            // Only a scheduled transfer fills the execution day, month and year boxes, as plain
            // numbers without leading zeros.
            if (remittance.ExecutionDate.HasValue)
            {
                HtmlNode dateNode = document.DocumentNode.SelectSingleNode("//input[@id='orderReferenceDayBox']") ;
                if (dateNode != null)
                {
                    dateNode.SetAttributeValue("value", Convert.ToString(remittance.ExecutionDate.Value.Day)) ;
                }
                dateNode = document.DocumentNode.SelectSingleNode("//input[@id='orderReferenceMonthBox']") ;
                if (dateNode != null)
                {
                    dateNode.SetAttributeValue("value", Convert.ToString(remittance.ExecutionDate.Value.Month)) ;
                }
                dateNode = document.DocumentNode.SelectSingleNode("//input[@name='orderReferenceYearBox']") ;
                if (dateNode != null)
                {
                    dateNode.SetAttributeValue("value", Convert.ToString(remittance.ExecutionDate.Value.Year)) ;
                }
            }

            return document ;
        }

        #endregion
        #region Emptyiness

        /// <summary>
        /// True only when a div with id sessionUebersicht exists and its class attribute is exactly
        /// ld_empty. A missing div, or a class attribute holding more names, gives false.
        /// </summary>
        private bool SessionIsEmpty(HtmlDocument doc)
        {
            bool result = false ;
            var node = doc.DocumentNode.SelectSingleNode("//div[@id='sessionUebersicht']") ;
            if (node != null)
            {
                var classAttribute = node.GetAttributeValue ( "class" , "" ) ;
                if (classAttribute.Equals("ld_empty"))
                {
                    result = true ;
                }
            }
            return result ;
        }
        #endregion

        #region CreateHISAL

        /// <summary>
        /// Builds a balance segment from one parsed account. A PairTableException passes through
        /// unchanged; any other failure while building, such as balance text that decimal.Parse
        /// cannot read, becomes the HKSAL system-failure error.
        /// </summary>
        private LSeg CreateHISAL(int version, AccountDetails foundAccountDetails)
        {
            LSeg segment ;
            try
            {
                segment = new LSeg(BACSegmentTypes.AccountInfoResSegmentName, version) ;
                segment[BACDataElements.AccountNumber, 1] = foundAccountDetails.AccountNumber ;
                segment[BACDataElements.CreditInstitution, 1] = AccountDetails.CreditInstituteIdentification ;
                segment["UserId", 1] = contact.UserID ;
                segment["CustomerId", 1] = CustomerId ;
                segment["ProductName", 1] = foundAccountDetails.ProductDescription ;
                // decimal.Parse reads the text with the current culture's separators. The sign
                // then sets Surplus: -5,00 gives RC, while 0,00 and positive balances give CR.
                decimal currentBalance = decimal.Parse(foundAccountDetails.Balance.Replace('€', ' ')) ;
                segment[BACDataElements.AccountBalance, 1] = currentBalance ;
                if (currentBalance < decimal.Zero)
                {
                    segment["Surplus", 1] = "RC" ;
                }
                else
                {
                    segment["Surplus", 1] = "CR" ;
                }
                segment[BACDataElements.BalanceCurrency, 1] = "EUR" ;
                // OpeningDate is filled with the current time, not read from the page.
                segment["OpeningDate", 1] = DateTime.Now ;
                // Limit and available amount are written only when RetrieveAccountDetails kept
                // them, that is, when they were not shown as a dash.
                if (foundAccountDetails.CreditLine != null)
                {
                    segment["AccountLimit", 1] = Utilities.ParseDecimal(foundAccountDetails.CreditLine.Replace('€', ' ')).Value ;
                    segment["AccountLimitCurrency", 1] = "EUR" ;
                }
                if (foundAccountDetails.AvailableBalance != null)
                {
                    segment["CreditAmount", 1] = Utilities.ParseDecimal(foundAccountDetails.AvailableBalance.Replace('€', ' ')).Value ;
                    segment["CreditAmountCurrency", 1] = "EUR" ;
                }
            }
            catch (PairTableException)
            {
                throw ;
            }
            catch (Exception)
            {
                throw new PairTableException(ERROR_HKSAL_SYSTEM_FAILURE_CODE, ERROR_HKSAL_SYSTEM_FAILURE_TEXT, "") ;
            }
            return segment ;
        }

        #endregion

        #region UpdPlaceHolder

        /// <summary>
        /// Builds the per-account user-parameter segment for HKVVB. HKSAL is always listed as
        /// allowed, HKKAZ only when the overview offered a turnover link, and HKUEB only for giro
        /// accounts.
        /// </summary>
        private LSeg CreateHIUPD(int version, AccountDetails foundAccountDetails)
        {
            var segment = new LSeg("HIUPD", version) ;

            segment[BACDataElements.AccountNumber, 1] = foundAccountDetails.AccountNumber ;
            segment["CreditInstitution", 1] = AccountDetails.CreditInstituteIdentification ;
            segment[BACDataElements.BankCode, 1] = contact.BankCode ;
            segment[BACDataElements.UserID, 1] = contact.UserID ;

            segment[BACDataElements.CustomerId, 1] = CustomerId ;

            segment[BACDataElements.CustomerName, 1] = ( SurName == null ) ? HtmlWebScraper.DEFAULT_CUSTOMER_NAME : SurName ;

            segment[BACDataElements.ProductName, 1] = foundAccountDetails.ProductDescription ;

            Utilities.AppendTransactionsToUpd(segment, new string[] { "HKSAL" }) ;

            if (foundAccountDetails.IsGetTurnoversAllowed)
            {
                Utilities.AppendTransactionsToUpd(segment, new string[] { "HKKAZ" }) ;
            }

            if (foundAccountDetails.IsGiro)
            {
                Utilities.AppendTransactionsToUpd(segment, new string[] { "HKUEB" }) ;
            }

            return segment ;
        }
        #endregion


        #region Helper functions

        /// <summary>
        /// Returns the first node matching //xPath whose attribute equals value exactly, or null
        /// when none does. A path that matches no node at all throws a ScraperException instead.
        /// </summary>
        private static HtmlAgilityPack.HtmlNode FindNodeWithAttributeAndValue(HtmlAgilityPack.HtmlDocument doc, string xPath, string attribute, string value)
        {
            var nodes = doc.DocumentNode.SelectNodes("//" + xPath) ;
            if (nodes == null)
            {
                throw new ScraperException("xpath does not fit ." + xPath) ;
            }
            for (int i = 0; i < nodes.Count; i++)
            {
                var node = nodes[i] ;
                if (node.GetAttributeValue(attribute, "").Equals(value))
                {
                    return node ;
                }
            }
            return null ;
        }
        #endregion Helper

        #endregion Helper methods
    }
}
