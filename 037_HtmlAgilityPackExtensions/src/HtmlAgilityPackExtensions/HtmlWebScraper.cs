using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Threading;

using System.IO;


using System.Web;
using VELSAFEN.Net;
using HtmlAgilityPack;
using ExternalErrors;

namespace HtmlAgilityPackExtensions
{
    /// <summary>
    /// HtmlWebScraper is an extension of HtmlAgilityPack.HtmlWeb for usage in the scraper project.
    /// This class contains funtions for page navigation, form field processing and cookie management
    /// which will help in scraping page content from web pages that are supposed to mimic the behaviour of full blown
    /// web applications.
    /// </summary>
    public class HtmlWebScraper : HtmlAgilityPack.HtmlWeb
    {
        /// <summary>
        /// Options for this class. Set either by inheriting or using options.
        /// </summary>
        [Flags]
        public enum ScraperOptions
        {
            AutomaticRefresh = 0x1
        };

        /* ###################################################################################################################
         *  some helpful constants 
         * ###################################################################################################################
         */
        #region CONSTANTS
        // currency code mapping taken from http://www.unece.org/trade/rec/rec09en.htm
        public const string DEFAULT_COUNTRYCODE = "280"; // Germany
        public const string DEFAULT_CURRENCYCODE = "EUR";// Germany
        public const int DEFAULT_LANGUAGECODE = 0;
        public const string DEFAULT_PORTFOLIO_PRICEQUALIFIER = "MRKT";
        public const string DEFAULT_PORTFOLIO_CURRENCYCODE = "EUR";
        public const string DEFAULT_PORTFOLIO_BALANCEQUALIFIER = "TAVI";
        public const string DEFAULT_PORTFOLIO_BALANCETYPE = "UNIT";
        public const string DEFAULT_PORTFOLIO_BALANCECODE = "AVAI";

        // fields contain some default XML content
        public static string DEFAULT_CUSTOMER_NAME = "Kunde";
        public static string DEFAULT_TRANSACTION_REFERENCE_NUMBER = "TRANSACTION_REFERENCE_NUMBER"; // service supplier does not deliver a transaction reference number!
        public static string DEFAULT_STATEMENT_NUMBER = "0";
        public static string DEFAULT_BIC = "";
        public static string DEFAULT_TRANSACTION_TYPE = "TRANSACTION_TYPE";

        public static int DEFAULT_DEBIT_TRANSACTION_CODE = 20;
        public static int DEFAULT_CREDIT_TRANSACTION_CODE = 51;
        public static int DEFAULT_DIRECT_DEBIT_TRANSACTION_CODE = 5;

        public static string DEFAULT_CUSTOMER_REFERENCE = "NONREF";
        public static string DEFAULT_STANDINGORDER_TEXTKEY = "039"; // SORTIMENT - für Daueraufträge bei den SP

        public static DateTime DEFAULT_MINIMUM_DATE = new DateTime(1980, 1, 1);

        public static decimal DEFAULT_MAX_AMOUNT = new decimal(99999999999999L);
        #endregion

        public static HtmlWebScraper.ScraperOptions Options;

        public readonly string LogId;

        /// <summary>
        /// Regular expression matching a credit card number. Meant to be used with Match().
        /// </summary>
        protected static Regex creditCardNumberRegex = new Regex(@"(\d\d\d\d) (\d\d\d\d) (\d\d\d\d) (\d\d\d\d)");

        /// <summary>
        /// Checks if a string is in valid credit card number format.
        /// <p>Does not check if the string is really a valid number, or if there is such an account.
        /// It just checks the format of the number.</p>
        /// </summary>
        /// <param name="value">String to check.</param>
        /// <returns>True if string is in valid credit card number format, false otherwise.</returns>
        protected static bool IsCreditCardNumber(string value) {
            // Only an exact whole-string match passes: Match finds the first occurrence anywhere,
            // so comparing its Value with the input rejects extra leading or trailing text. For
            // example, "1234 5678 9012 3456" passes, but "x1234 5678 9012 3456" does not. An empty
            // string never matches, so Value is "" and the result is true for "".
            return creditCardNumberRegex.Match(value).Value.Equals(value);
        }

        /// <summary>
        /// Post form data to the url of the current HtmlWebScraper.HtmlDocument.
        /// </summary>
        /// <param name="formFields">Form fields to be included in the POST request.</param>
        /// <returns>The HtmlWebScraper.HtmlDocument of the response to the PostRequest.</returns>
        public HtmlDocument Post(HtmlWebScraper.FormFields formFields, string url) {
            bool autoRedirect = true;

            // The body is written inside a PreRequestWithTrace handler because the request stream
            // only exists once the base class has built the request. The handler is attached just
            // for this one Load call.
            HtmlWeb.PreRequestHandlerWithTrace wrapper = delegate(VELSAFEN.Net.BACHttpWebRequest requestData, StringBuilder tb) {

                if (tb != null)
                    tb.Append("\r\nPost Form Fields\r\n");
                // The encoded string is built before the trace is finished. Secret fields are
                // traced as "<Password>", while their real encoded value still goes into the body.
                string formFieldString = createFormFieldString(formFields, tb);

                // Write parameters (form fields)
                byte[] inputBytes = Encoding.ASCII.GetBytes(formFieldString.ToCharArray());
                requestData.ContentLength = inputBytes.Length;
                requestData.ContentType = "application/x-www-form-urlencoded";
                requestData.GetRequestStream().Write(inputBytes, 0, inputBytes.Length);
                // The AutoRedirect setting is saved from the live request, so the follow-up load
                // of RedirectUrl after the POST honours it.
                autoRedirect = requestData.GetAutoRedirect(); // save the current value
                if (tb != null) {
                    tb.Append("\r\n");
                    CryptoTrace.AppendNameValueCrLf(tb, "ContentType", requestData.ContentType, false);
                    tb.Append("\r\n");
                }
                return true;
            };
            // The handler is removed again in the finally block. Otherwise later GET loads would
            // also write this form body.
            PreRequestWithTrace += wrapper;

            StringBuilder postTrace = CryptoTrace.CreateTraceBuffer(this.LogId);
            HtmlDocument ret = null;
            try {
                ret = Load(url, "POST", postTrace);
            }
            finally {
                PreRequestWithTrace -= wrapper;
                CryptoTrace.Write(postTrace);
            }

            // Redirect because of redirect url and autoRedirect
            if (!string.IsNullOrEmpty(this.RedirectUrl) && autoRedirect) {
                ret = Load(this.RedirectUrl);
            }

            // Options is static, so this flag affects every scraper instance in the process.
            if ((Options & ScraperOptions.AutomaticRefresh) > 0) {
                ret = Refresh(ret);
            }

            return ret;
        }

        /// <summary>
        /// Post form data to the current URL.
        /// </summary>
        /// <param name="html">Html page with document that contains the form.</param>
        /// <returns>The HtmlWebScraper.HtmlDocument of the response to the PostRequest.</returns>
        public HtmlDocument Post(HtmlDocument doc) {
            // An empty buttonName means no button. The doc overload with a null formName then
            // posts every field in the whole document.
            return Post(doc, "");
        }

        /// <summary>
        /// Post form data to the url of the current page and click the named button.
        /// </summary>
        /// <param name="doc">Html page containing the form.</param>
        /// <param name="formName">Name of the form to make the post request with.</param>
        /// <param name="buttonName">Optional name of the button to click.</param>
        /// <returns>The HtmlWebScraper.HtmlDocument of the response to the PostRequest.</returns>
        public HtmlDocument Post(HtmlDocument doc, string buttonName) {
            // A null formName selects the whole document as the form root.
            return Post(doc, null, buttonName);
        }

        /// <summary>
        /// Create a string containing all the form field data as required by the HTTP protocol specification.
        /// </summary>
        /// <param name="fields">Form fields to include.</param>
        /// <returns>String containing all the name value pairs in the HTTP protocol compliant format.</returns>
        /// <returns>Format is like this: field=value&field=value&field=value</returns>
        private string createFormFieldString(HtmlWebScraper.FormFields fields, StringBuilder tb) {
            StringBuilder builder = new StringBuilder();

            if (tb != null)
                tb.Append("<xmp>");
            // The trace shows the fields as an HTML table of name and value, with each cell inside
            // xmp so the markup is shown literally. The opening xmp is closed at i == 0, and the
            // last row reopens one that is closed after the loop.
            for (int i = 0; i < fields.Count; i++) {
                // append html line breaks for log
                // and append line suffix just in case
                if (tb != null) {
                    if (i == 0)
                        tb.Append("</xmp>\r\n<table>");
                    tb.Append("<tr><td><xmp>");
                }

                HtmlWebScraper.FormField field = fields[i];
                // Attribute text is HTML-decoded first and then URL-encoded with the page's
                // encoding. Entities such as "&amp;" therefore become "%26", not "%26amp%3b".
                string encodedName = HttpUtility.UrlEncode(HttpUtility.HtmlDecode(field.Name), fields.Encoding);
                string encodedValue = HttpUtility.UrlEncode(HttpUtility.HtmlDecode(field.Value), fields.Encoding);
                CryptoTrace.AppendNameValue(tb, "name", encodedName, false);
                // if it is  secret filed take the value from the tran processor
                if (field is HtmlWebScraper.SecretFormField) {
                    CryptoTrace.AppendNameValue(tb, "value", "<Password>", true);
                }
                else {
                    CryptoTrace.AppendNameValue(tb, "value", field.Value, true);
                }

                if (tb != null) {
                    tb.Append("</xmp></td></tr>");
                    if (i + 1 < fields.Count)
                        tb.Append("<tr><td>");
                    else
                        tb.Append("</table>\r\n<xmp>");
                }

                // Every pair is prefixed with '&' and the first one is removed afterwards. For
                // example, fields a=1 and b=2 give "&a=1&b=2", which becomes "a=1&b=2".
                builder.Append('&' + encodedName + '=' + encodedValue);
            }
            if (tb != null)
                tb.Append("</xmp>");

            string ret = builder.ToString();
            // With no fields, the result is an empty string and not a lone '&'.
            if (ret.Length > 0) {
                return ret.Substring(1); // get rid of any leading & sign
            }
            return ret;
        }

        public Uri LastResponseUri { get; set; }

        /// <summary>
        /// Privimate cookie container to hold all the cookies.
        /// Use GetCookies() to get some information about the current cookie content.
        /// </summary>
        protected CookieContainer cookies = new CookieContainer();

        /// <summary>
        /// Cleanup the CookieContainer by duplicating the cookies and dropping the original (wrong) domain name.
        /// </summary>
        protected void CleanupCookieContainer() {
            // LastResponseUri has to be set by a previous response, so this should be called only
            // after at least one load.
            foreach (Cookie cookie in cookies.GetCookies(LastResponseUri)) {
                // Each cookie is re-added with path "/", so it is sent for every path on its
                // domain.
                cookies.Add(new Cookie(cookie.Name, cookie.Value, "/", cookie.Domain));
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public HtmlWebScraper() {
            // LogId names the concrete subclass, because GetType() is the runtime type, plus this
            // assembly's version. It heads every trace buffer.
            LogId = GetType().FullName + " " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            this.UseCookies = true;
            // Every request gets the shared cookie container, and every response records its final
            // URI. Relative hrefs and form actions are resolved against that URI.
            PreRequest += OnPreRequest;
            PostResponse += OnPostResponse;
        }

        /// <summary>
        /// Post form data to the url of the specified document.
        /// </summary>
        /// <param name="doc">Html page with document that contains the form.</param>
        /// <param name="formName">Name of the form to make the post request with.</param>
        /// <param name="buttonName">Optional name of the button to click.</param>
        /// <returns>The HtmlWebScraper.HtmlDocument of the response to the PostRequest.</returns>
        public HtmlDocument Post(HtmlDocument doc, string formName, string buttonName) {
            HtmlNode formNode = null;

            // A null or empty formName posts all inputs found anywhere in the document.
            if (formName == null || formName.Length == 0) {
                formNode = doc.DocumentNode;
            }
            else {
                if (HtmlNode.IsEmptyElement("formName")) {
                    throw new ArgumentOutOfRangeException();
                }
                // user wants to click a form button
                formNode = doc.DocumentNode.SelectSingleNode("//form[@name='" + formName + "']");

                if (formNode == null) {
                    formNode = SafeSelectSingleNode(doc.DocumentNode, "//form[@name='" + formName + "']");
                }
            }
            return Post(formNode, buttonName);
        }

        /// <summary>
        /// Post form data to the url of the specified document.
        /// </summary>
        /// <param name="doc">Form document to make the post request with.</param>
        /// <param name="formName">Optional name of the form.</param>
        /// <param name="buttonName">Optional name of the button to click.</param>
        /// <returns>The HtmlWebScraper.HtmlDocument of the response to the PostRequest.</returns>
        public HtmlDocument Post(HtmlNode formNode, string buttonName) {
            HtmlNode buttonNode = null;

            // When no button node is found by any lookup, buttonNode stays null and the form is
            // posted without button fields.
            if (buttonName != null && buttonName != "") {
                //user wants to click a form button

                buttonNode = formNode.SelectSingleNode(".//input[@name='" + buttonName + "']");

                if (buttonNode == null) {
                    buttonNode = formNode.SelectSingleNode(".//input[@name='" + buttonName + "']");
                }

                if (buttonNode == null) {
                    // The last fallback looks up the button by id in the whole owning document,
                    // not only inside the form.
                    buttonNode = formNode.OwnerDocument.GetElementbyId(buttonName);
                }
            }
            return Post(formNode, buttonNode);
        }

        /// <summary>
        /// Collects all form field information that is contained in a given form-node-subtree.
        /// </summary>
        /// <param name="formNode">Form node in a HtmlDocument where sub-node will be scanned for form content.</param>
        /// <param name="buttonNode">Optional button node where its content (name, value) will be added to the form parameters as well.</param>
        /// <returns>A HtmlWebScraper.FormFields object containing all parsed form elements.</returns>
        public HtmlWebScraper.FormFields collectFormFields(HtmlNode formNode, HtmlNode buttonNode) {
            // Field values are later URL-encoded with the encoding of the document that owns the
            // form.
            HtmlWebScraper.FormFields formFields = new HtmlWebScraper.FormFields(formNode.OwnerDocument.Encoding);

            // INPUT fields
            HtmlNodeCollection formInputNodes = formNode.SelectNodes(".//input");

            if (formInputNodes != null) {
                foreach (HtmlNode formInputNode in formInputNodes) {
                    string type = formInputNode.GetAttributeValue("type", "");
                    // Image, button and reset inputs are skipped here. Image inputs are handled in
                    // the separate pass below, and a clicked button is added at the end.
                    if (type != "image" && type != "button" && type != "reset") {

                        string fieldName = formInputNode.GetAttributeValue("name", "");
                        // Inputs without a name cannot be posted as pairs and are dropped.
                        if (!fieldName.Equals("")) {
                            string fieldValue = formInputNode.GetAttributeValue("value", "");
                            if (type.Equals("password")) {
                                // Empty password inputs are registered with the banking transport
                                // under their URL-encoded name, so the transport can supply the
                                // secret. The field is still added, with its empty value.
                                if (String.IsNullOrEmpty(fieldValue) && m_aTransport != null) {
                                    // Fields marked by MarkTanInputField update the transport's
                                    // "tan" entry. All other empty password fields are appended as
                                    // new transport fields.
                                    if (formInputNode.IsTanFormField) {
                                        m_aTransport.UpdateFormField("tan", HttpUtility.UrlEncode(fieldName));
                                    }
                                    else {
                                        m_aTransport.AppendFormField("", HttpUtility.UrlEncode(fieldName), "", "", 0, 12);
                                    }
                                }

                                formFields.Add(new HtmlWebScraper.SecretFormField(fieldName, fieldValue));
                            }
                            else if ((!type.Equals("checkbox") && !type.Equals("radio")) ||
                                (!formInputNode.GetAttributeValue("checked", "false").Equals("false") &&
                                formInputNode.GetAttributeValue("disabled", "false").Equals("false"))) {
                                formFields.Add(fieldName, fieldValue);
                            }
                        }
                    }
                }
            }

            //INPUT fields of IMAGE-type only
            HtmlNodeCollection formImageNodes = formNode.SelectNodes(".//input[@type='image']");

            if (formImageNodes != null) {
                foreach (HtmlNode formImageNode in formImageNodes) {

                    // An image input contributes a pair only when its direct parent is an anchor.
                    // The value posted is the anchor's href.
                    HtmlNode parentNode = formImageNode.SelectSingleNode("parent::a");

                    if (parentNode != null) {
                        formFields.Add(formImageNode.GetAttributeValue("name", ""), parentNode.GetAttributeValue("href", ""));
                    }
                }
            }

            //select fields
            HtmlNodeCollection formSelectNodes = formNode.SelectNodes(".//select");
            if (formSelectNodes != null) {
                foreach (HtmlNode listNode in formSelectNodes) {
                    // A select is posted with the value a scraper set in its option-value attribute,
                    // else with the value of its selected option.
                    formFields.Add(listNode.GetAttributeValue("name", ""), listNode.GetAttributeValue("ld_ffw:optionvalue", new HtmlSelectBox(listNode).GetSelectedOptionValue()));
                }
            }

            //textarea fields
            HtmlNodeCollection formTextAreaNodes = formNode.SelectNodes(".//textarea");
            if (formTextAreaNodes != null) {
                foreach (HtmlNode textAreaNode in formTextAreaNodes) {
                    formFields.Add(textAreaNode.GetAttributeValue("name", ""), textAreaNode.InnerText);
                }
            }

            //button element
            if (buttonNode != null) {
                string fieldName = buttonNode.GetAttributeValue("name", "");
                // For type "button", image-style click coordinates are sent as name.x=8 and
                // name.y=8. With no name, they are sent as plain x and y.
                if (buttonNode.GetAttributeValue("type", "").ToLower() == "button") {

                    if (fieldName.Length > 0)
                        fieldName = fieldName + ".";

                    formFields.Add(fieldName + "x", "8");
                    formFields.Add(fieldName + "y", "8");
                }
                string fieldValue = buttonNode.GetAttributeValue("value", "");
                // A button value is added only if it is not empty. An unnamed button with a value
                // is added under an empty name.
                if (fieldValue != "")
                    formFields.Add(fieldName, fieldValue);
            }
            return formFields;
        }

        /// <summary>
        /// Extracts form action from a form node.
        /// </summary>
        /// <param name="formNode">Form node.</param>
        /// <returns>A new Uri containing a potential new URL for further form POST navigation.</returns>
        public Uri extractFormAction(HtmlNode formNode) {
            // find form action
            HtmlNode actionNode = formNode.SelectSingleNode("@action");

            // default behavior: action goes to the same location
            Uri postUri = LastResponseUri;
            if (actionNode != null) {
                string href = HttpUtility.HtmlDecode(actionNode.GetAttributeValue("action", null));
                postUri = new Uri(LastResponseUri, href);
            }
            return postUri;
        }

        /// <summary>
        /// Submit form data through URI query for current URL and click the named button.
        /// </summary>
        /// <param name="formNode">HtmlNode containing the form.</param>
        /// <param name="buttonNode">HtmlNode containing the button that will be clicked.</param>
        /// <returns>The HtmlWebScraper.HtmlDocument of the response to the LoaderQuery.</returns>
        public HtmlDocument Load(HtmlNode formNode, HtmlNode buttonNode) {
            Uri postUri = extractFormAction(formNode);
            string formFieldString = createFormFieldString(collectFormFields(formNode, buttonNode), null);

            // The query string is appended as is. An action that already has a query gets a second
            // '?'.
            return Load(postUri.AbsoluteUri + "?" + formFieldString);
        }

        /// <summary>
        /// Make a post request by posting form data to the url of the current URL and click the named button.
        /// </summary>
        /// <param name="formNode">HtmlNode containing the form.</param>
        /// <param name="buttonNode">HtmlNode containing the button that will be clicked.</param>
        /// <returns>The HtmlWebScraper.HtmlDocument of the response to the LoaderQuery.</returns>
        public HtmlDocument Post(HtmlNode formNode, HtmlNode buttonNode) {
            // find form action
            Uri postUri = extractFormAction(formNode);

            return Post(collectFormFields(formNode, buttonNode), postUri.AbsoluteUri);
        }

        /// <summary>
        /// Calculates a simple XPATH- la language from a given HtmlNode.
        /// The XPATH is guaranteed to find again the correct sub-node of a HtmlNode, if processed
        /// by the HtmlAgilityPack.
        /// </summary>
        /// <param name="node">HtmlAgillty Pack node to caluclate the XPATH for.</param>
        /// <returns>XPATH expression as a string. Node can be found with node.selectNode(xpath result).</returns>
        static public string GetXPath(HtmlNode node) {
            // Recursion stops at the document root, so every path starts with "/" followed by the
            // top element name.
            if (node == node.OwnerDocument.DocumentNode) {
                return "";
            }

            string xpath = GetXPath(node.ParentNode) + "/" + node.Name;

            int idx = 1;

            // The index counts the earlier siblings with the same name, starting at 1. For
            // example, the third "td" in a row gives "td[3]". Index 1 is left out because a bare
            // name selects the first match.
            foreach (HtmlNode child in node.ParentNode.ChildNodes) {
                if (node == child) {
                    break;
                }
                if (node.Name == child.Name) {
                    idx++;
                }
            }
            if (idx != 1) {
                xpath += "[" + idx + "]";
            }
            return xpath;
        }

        /// <summary>
        /// Load a new HTML page from a given URL by submitting a HTTP GET request.
        /// </summary>
        /// <param name="url">URL where the query will be send.</param>
        /// <returns>A new HtmlWebScraper.HtmlDocument containing the results of the Request.</returns>
        public HtmlDocument Load(string url) {

            // create trace
            StringBuilder tb = CryptoTrace.CreateTraceBuffer(this.LogId);

            HtmlDocument ret = null;
            try {
                ret = Load(url, tb);
            }
            finally {
                CryptoTrace.Write(tb);
            }

            if ((Options & ScraperOptions.AutomaticRefresh) > 0) {
                ret = Refresh(ret);
            }

            return ret;
        }

        /// <summary>
        /// Load a new HTML page from HtmlNode to a by following its href or src attribute.
        /// </summary>
        /// <param name="node">HtmlNode node to follow by URL.</param>
        /// <returns>A new HtmlWebScraper.HtmlDocument containing the results of the Request or null if no node found under path.</returns>
        public HtmlDocument Load(HtmlNode node) {
            string strAtt;
            // Only a and frame nodes are followed. Any other name returns null instead of loading.
            switch (node.Name) {
                case "a":
                    strAtt = "href";
                    break;
                case "frame":
                    strAtt = "src";
                    break;
                default:
                    return null;

            }
            String href = HttpUtility.HtmlDecode(node.GetAttributeValue(strAtt, ""));
            href = href.Trim();
            // The trimmed href goes through ProcessHref and is then resolved against the last
            // response URI.
            String url = new Uri(LastResponseUri, ProcessHref(href)).AbsoluteUri;
            return Load(url);
        }

        /// <summary>
        /// Load a new HTML page from a given URL by submitting a HTTP GET request.
        /// </summary>
        /// <param name="rerId">Name of the href attribute to be submitted as HTTP GET request.</param>
        /// <returns>A new HtmlWebScraper.HtmlDocument containing the results of the Request.</returns>
        public HtmlDocument Load(HtmlDocument doc, string refId) {
            // This needs an exact href match. When no anchor matches, SelectSingleNode gives null,
            // and Load(HtmlNode) would then fail on node.Name.
            return Load(doc.DocumentNode.SelectSingleNode("//a[@href='" + refId + "']"));
        }

        /// <summary>
        /// Customization of href URL string just prior to a LOAD operation.
        /// Default behaviour is no customization. Overwrite to do your own customization.
        /// </summary>
        /// <param name="href"></param>
        /// <returns></returns>
        virtual internal string ProcessHref(string href) {
            return href;
        }

        /// <summary>
        /// Marks a node as a TAN input field .
        /// Make sure that your form actually contains at least one node that contins Tan and that your transport plugin is
        /// sequenced correctly!
        /// </summary>
        /// <param name="tanInputField">HtmlNode describing a TAN input field.</param>
        /// <returns>Marked input field.</returns>
        public static HtmlNode MarkTanInputField(HtmlNode tanInputField) {
            // Setting type to PASSWORD puts the node on the secret-field path in
            // collectFormFields. The IsTanFormField flag then routes it to the transport's "tan"
            // entry.
            tanInputField.SetAttributeValue("type", "PASSWORD");
            tanInputField.IsTanFormField = true;
            return tanInputField;
        }


        /// <summary>
        /// Gets the folder where your application can store application data. 
        /// The folder is guaranteed to exist.
        /// </summary>
        /// <returns></returns>
        protected static string GetCompanyAppDataFolder() {
            //get the folder that's in the path
            string appDataDir;

            //create your indiviual directory
            System.Reflection.AssemblyCompanyAttribute myCompany;
            // The assembly must carry an AssemblyCompany attribute, or indexing [0] throws.
            myCompany = (System.Reflection.AssemblyCompanyAttribute)
                System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(
                    typeof(System.Reflection.AssemblyCompanyAttribute), true)[0];


            // Colons are removed because they are not allowed in a folder name.
            string myAppDataFolder = myCompany.Company.Replace(":", "");

            appDataDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + myAppDataFolder;


            if (!Directory.Exists(appDataDir))
                Directory.CreateDirectory(appDataDir);
            return appDataDir;
        }

        /// <summary>
        /// Gets the folder where your application can store application data. 
        /// The folder is guaranteed to exist.
        /// </summary>
        /// <returns></returns>
        protected static string GetProductAppDataFolder() {
            System.Reflection.AssemblyProductAttribute myProduct;
            // The assembly must carry an AssemblyProduct attribute, or indexing [0] throws.
            myProduct = (System.Reflection.AssemblyProductAttribute)
                System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(
                    typeof(System.Reflection.AssemblyProductAttribute), true)[0];
            string ret = GetCompanyAppDataFolder() + "\\" + myProduct.Product;
            if (!Directory.Exists(ret))
                Directory.CreateDirectory(ret);
            return ret;
        }

        /// <summary>
        /// Gets the folder where your application can store application data. 
        /// The folder is guaranteed to exist.
        /// </summary>
        /// <returns></returns>
        protected static string GetScraperAppDataFolder() {
            string ret = GetProductAppDataFolder() + "\\" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            if (!Directory.Exists(ret))
                Directory.CreateDirectory(ret);
            return ret;
        }

        /// <summary>
        /// Gets the folder where your applcation can store downloaded pages 
        /// during scraper development. This is a tmp folder. Nothing in that folder is guaranteed to remain.
        /// </summary>
        /// <returns></returns>
        protected static string GetScraperPagesFolder() {
            string ret = GetScraperAppDataFolder() + "\\pages";
            if (!Directory.Exists(ret))
                Directory.CreateDirectory(ret);
            return ret;
        }

        /// <summary>
        /// Safe version of SelectSingleNode(). Will raise an exception if node==null.
        /// </summary>
        /// <param name="node">Top-level node where to select XPath query from.</param>
        /// <param name="xpath">XPath query string.</param>
        /// <returns>HtmlNode.HtmlNode matching the XPath query (count > 0).</returns>
        /// <exception cref="ScraperException">Raised if XPath does not match (count==0).</exception>
        public static HtmlNode SafeSelectSingleNode(HtmlNode node, string xpath) {
            return SafeSelectSingleNode(node, xpath, "");
        }

        /// <summary>
        /// Safe version of SelectSingleNode(). Will raise an exception if node==null.
        /// </summary>
        /// <param name="node">Top-level node where to select XPath query from.</param>
        /// <param name="xpath">XPath query string.</param>
        /// <param name="errorMessage">Custom string to be appended to WebScraperException if raised.</param>
        /// <returns>HtmlWebScraper.HtmlDocument matching the XPath query (count > 0).</returns>
        /// <exception cref="ScraperException">Raised if XPath does not match (count==0).</exception>
        public static HtmlNode SafeSelectSingleNode(HtmlNode node, string xpath, string errorMessage) {
            // Throws ScraperException when nothing matches. A null node throws
            // NullReferenceException instead.
            HtmlNode ret = node.SelectSingleNode(xpath);

            if (ret == null) {
                throw new ScraperException("XPath match not found. XPath:" + xpath + "." + errorMessage);
            }
            return ret;
        }

        /// <summary>
        /// Safe version of SelectSingleNode(). Will raise an exception if node==null.
        /// </summary>
        /// <param name="doc">HtmlWebScraper.HtmlDocument to select XPath query from.</param>
        /// <param name="xpath">XPath query string.</param>
        /// <returns>HtmlNode.HtmlNode matching the XPath query (count > 0).</returns>
        /// <exception cref="ScraperException">Raised if XPath does not match (count==0).</exception>
        public static HtmlNode SafeSelectSingleNode(HtmlDocument doc, string xpath) {
            // An empty or null document is rejected with HbciException before any query runs.
            checkHtmlDocument(doc);
            return SafeSelectSingleNode(doc, xpath, "");
        }

        /// <summary>
        /// Safe version of SelectSingleNode(). Will raise an exception if node==null.
        /// </summary>
        /// <param name="doc">HtmlWebScraper.HtmlDocument to select XPath query from.</param>
        /// <param name="xpath">XPath query string.</param>
        /// <param name="errorMessage">Custom string to be appended to WebScraperException if raised.</param>
        /// <returns>HtmlNode.HtmlNode matching the XPath query (count > 0).</returns>
        /// <exception cref="WebScraperException">Raised if XPath does not match (count==0) or doc is not a valid HtmlWebScraper.HtmlDocument.</exception>
        public static HtmlNode SafeSelectSingleNode(HtmlDocument doc, string xpath, string errorMessage) {
            return SafeSelectSingleNode(doc.DocumentNode, xpath, errorMessage);
        }

        /// <summary>
        /// Safe version of SelectNodes(). Will raise an exception if node==null.
        /// </summary>
        /// <param name="node">Top-level node where to select XPath query from.</param>
        /// <param name="xpath">XPath query string.</param>
        /// <returns>HtmlNode.HtmlNodeCollection matching the XPath query (count > 0).</returns>
        /// <exception cref="ScraperException">Raised if XPath does not match (count==0).</exception>
        public static HtmlNodeCollection SafeSelectNodes(HtmlNode node, string xpath) {
            return SafeSelectNodes(node, xpath, "");
        }

        /// <summary>
        /// Safe version of SelectNodes(). Will raise an exception if node==null.
        /// </summary>
        /// <param name="node">Top-level node where to select XPath query from.</param>
        /// <param name="xpath">XPath query string.</param>
        /// <param name="errorMessage">Custom string to be appended to WebScraperException if raised.</param>
        /// <returns>HtmlNode.HtmlNodeCollection matching the XPath query (count > 0).</returns>
        /// <exception cref="ScraperException">Raised if XPath does not match (count==0).</exception>
        public static HtmlNodeCollection SafeSelectNodes(HtmlNode node, string xpath, string errorMessage) {
            // SelectNodes returns null, not an empty collection, when nothing matches, so the null
            // check is the "no match" test.
            HtmlNodeCollection ret = node.SelectNodes(xpath);

            if (ret == null) {
                throw new ScraperException("XPath match not found. XPath:" + xpath + "." + errorMessage);
            }
            return ret;
        }

        /// <summary>
        /// Safe version of SelectNodes(). Will raise an exception if node==null.
        /// </summary>
        /// <param name="doc">HtmlWebScraper.HtmlDocument to select XPath query from.</param>
        /// <param name="xpath">XPath query string.</param>
        /// <returns>HtmlNode.HtmlNodeCollection matching the XPath query (count > 0).</returns>
        /// <exception cref="ScraperException">Raised if XPath does not match (count==0).</exception>
        public static HtmlNodeCollection SafeSelectNodes(HtmlDocument doc, string xpath) {
            return SafeSelectNodes(doc, xpath, "");
        }

        /// <summary>
        /// Safe version of SelectNodes(). Will raise an exception if node==null.
        /// </summary>
        /// <param name="doc">HtmlWebScraper.HtmlDocument to select XPath query from.</param>
        /// <param name="xpath">XPath query string.</param>
        /// <param name="errorMessage">Custom string to be appended to WebScraperException if raised.</param>
        /// <returns>HtmlNode.HtmlNodeCollection matching the XPath query (count > 0).</returns>
        /// <exception cref="WebScraperException">Raised if XPath does not match (count==0) or doc is not a valid HtmlWebScraper.HtmlDocument.</exception>
        public static HtmlNodeCollection SafeSelectNodes(HtmlDocument doc, string xpath, string errorMessage) {
            checkHtmlDocument(doc);
            return SafeSelectNodes(doc.DocumentNode, xpath, errorMessage);
        }

        /// <summary>
        /// Safe version of GetElementById(). Will raise an exception if node==null.
        /// </summary>
        /// <param name="doc">HtmlWebScraper.HtmlDocument to select ID from.</param>
        /// <param name="id">Id of the requested node. Case insensitive.</param>
        /// <returns>HtmlNode.HtmlNode matching the ID (count == 1).</returns>
        /// <exception cref="WebScraperException">Raised if ID not found (count==0) or doc is not a valid HtmlWebScraper.HtmlDocument.</exception>
        public static HtmlNode SafeGetElementById(HtmlDocument doc, string id) {
            return SafeGetElementById(doc, id, "");
        }

        /// <summary>
        /// Safe version of GetElementById(). Will raise an exception if node==null.
        /// </summary>
        /// <param name="doc">HtmlWebScraper.HtmlDocument to select ID from.</param>
        /// <param name="id">Id of the requested node. Case insensitive.</param>
        /// <param name="errorMessage">Custom string to be appended to WebScraperException if raised.</param>
        /// <returns>HtmlNode.HtmlNode matching the ID (count == 1).</returns>
        /// <exception cref="WebScraperException">Raised if ID not found (count==0) or doc is not a valid HtmlWebScraper.HtmlDocument.</exception>
        public static HtmlNode SafeGetElementById(HtmlDocument doc, string id, string errorMessage) {
            checkHtmlDocument(doc);
            HtmlNode ret = doc.GetElementbyId(id);
            if (ret == null) {
                throw new ScraperException("ID not found. ID:" + id + "." + errorMessage);
            }
            return ret;
        }

        /// <summary>
        /// Throws an exception of document is invalid.
        /// </summary>
        /// <param name="doc"></param>
        private static void checkHtmlDocument(HtmlDocument doc) {
            if (doc == null || doc.Text == null || doc.Text.Length == 0) {
                // This is a different exception type from the ScraperException thrown on a missing
                // match, so callers can tell the two cases apart.
                throw new HbciErrors.HbciException("", "No document or first load uri method not called.", "");
            }
        }

        /// <summary>
        /// Restore connection and site information to fresh state.
        /// </summary>
        protected virtual void Reset() {
            // Reset drops all cookies and the current document. The next request starts without a
            // session.
            cookies = new CookieContainer();
            currentDoc = null;
        }

        /// <summary>
        /// This is static, so the elapsed milliseconds in trace headers are measured across all
        /// instances and threads. The first header shows 0.
        /// </summary>
        internal static long lastTraceTicks = -1;

        /// <summary>
        /// Builds a trace header including: log ID, thread ID and current date.
        /// </summary>
        /// <returns></returns>
        public string GetTraceHeader() {
            DateTime now = DateTime.Now;
            if (lastTraceTicks == -1) lastTraceTicks = now.Ticks;
            // The bracketed number is the time in milliseconds since the previous header.
            string header = "<h2>" + LogId + "</h2><hr/>" + Thread.CurrentThread.ManagedThreadId + " " + now.ToShortDateString() + " " + now.ToLongTimeString() + " [ " + ((now.Ticks - lastTraceTicks) / TimeSpan.TicksPerMillisecond) + " ] <br />";
            lastTraceTicks = now.Ticks;
            return header;
        }

        protected HtmlDocument currentDoc;

        /// <summary>
        /// Refresh the current document.
        /// </summary>
        public void Refresh() {
            this.currentDoc = Refresh(this.currentDoc);
        }

        /// <summary>
        /// Check and process dowload management stuff before really refeshing the doc.
        /// </summary>
        public HtmlDocument Refresh(HtmlDocument doc) {
            // translate() upper-cases only the letters of "refresh", so "Refresh" and "REFRESH" in
            // the equiv attribute both match.
            HtmlNode refreshNode =
                doc.DocumentNode.SelectSingleNode(@"//meta[translate(@http-equiv,'refresh','REFRESH')='REFRESH']");
            if (refreshNode != null) {
                // A refresh meta tag loads the target with Load(string), which applies the refresh
                // again when AutomaticRefresh is set. Chained refresh pages are therefore followed
                // one after another.
                return Load(
                    new Uri(LastResponseUri,
                        Regex.Match(refreshNode.GetAttributeValue("content", ""), @"URL=(.*?)$", RegexOptions.IgnoreCase)
                        .Groups[1].Value).ToString());
            }

            //after authentification some backs require to reload url set in attribute "style" after body tag
            //this action may lead to  reenter login data...
            HtmlNode bodyNode = doc.DocumentNode.SelectSingleNode(@"//body");
            // A document without a BODY is returned unchanged.
            if (bodyNode == null) return doc;
            string bodyStyle = bodyNode.GetAttributeValue("style", "");
            Match thisMatch = new Regex(@"visibility:visible;").Match(bodyStyle);
            if (thisMatch.Success) {
                return Load(thisMatch.Groups[1].Value);
            }
            Match thisMatch2 = new Regex(@"document.sendform_frm0.submit()").Match(bodyStyle);
            if (thisMatch2.Success) {
                HtmlNode btn = SafeGetElementById(doc, thisMatch2.Groups[1].Value);
                switch (btn.GetAttributeValue("type", "").ToUpper()) {
                    case "SUBMIT":
                        return Post(btn, "");
                    case "HREF":
                        return Load(btn, (HtmlNode)null);
                    default:
                        throw new ScraperException("Unsupported tag: ");
                }
            }
            return doc;
        }

        //Privat delegate methods for WebRequest and WebResponse handling with  cookie container
        private bool OnPreRequest(BACHttpWebRequest request) {
            // Every request shares this instance's container, so cookies set by one response are
            // sent with the next request.
            request.CookieContainer = cookies;
            return true;
        }

        private void OnPostResponse(BACHttpWebRequest request, BACHttpWebResponse response, StringBuilder tb) {
            // This records the final URI after any redirects. Relative links and form actions are
            // resolved against it.
            this.LastResponseUri = response.ResponseUri;
        }

        public class FormField {

            public FormField(string name, string value) {
                this.Name = name;
                this.Value = value;
            }

            public string Name { get; protected set; }

            public string Value { get; set; }

        }

        /// <summary>
        /// This class represents a form field containing secret information.
        /// </summary>
        public class SecretFormField : FormField {

            public SecretFormField(string name, string value)
                : base(name, value) {

            }
        }

        public class FormFields : List<FormField> {

            public FormFields(Encoding encoding) {
                this.Encoding = encoding;
            }

            public System.Text.Encoding Encoding { get; private set; }

            public void Add(string name, string value) {
                base.Add(new FormField(name, value));
            }

            /// <summary>
            /// The indexer has only a setter. It replaces the value of the first field with that
            /// name, or appends a new field. Other fields with the same name keep their values.
            /// </summary>
            public string this[string name] {
                set {
                    FormField field = this.Find(delegate(FormField formField) {
                        return formField.Name == name;
                    }
                    );
                    if (field == null) {
                        this.Add(name, value);
                        return;
                    }
                    field.Value = value;
                }
            }
        }
    }
}
