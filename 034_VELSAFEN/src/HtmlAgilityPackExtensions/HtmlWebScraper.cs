/*
 * Extends HtmlWeb into a stateful scraper that loads pages, fills in HTML forms from their markup
 * and submits them while keeping cookies across requests. The constructor hooks OnPreRequest and
 * OnPostResponse, so every request gets the shared cookie container and every response records its
 * final URI in LastResponseUri. Relative links, form actions and meta-refresh targets are resolved
 * against that URI. Form submission flows from the Post overloads through
 * CreateFormValueCollection into a FormValueCollection, which MapFormValueCollection2PostData
 * turns into an encoded body during the request. The static Options field can make each load
 * follow meta refreshes, and the Safe* helpers throw traced exceptions instead of returning null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using System.Web;
using System.IO;




using System.Reflection;




using HtmlAgilityPack;
using VELSAFEN.Net;
using System.Threading;
using App.Failures;
using ScraperErrors;

namespace HtmlAgilityPackExtensions
{
  public class HtmlWebScraper : HtmlWeb
  {
    [Flags]
    public enum ScraperOptions
    {
      /// <summary>
      /// Checked in Load(string) and Post(FormValueCollection, string); when set, each loaded
      /// document is passed through Refresh before it is returned.
      /// </summary>
      AutomaticRefresh = 1
    }
    #region nested classes
    /// <summary>
    /// Wraps a posted value. The implicit conversion below lets plain strings be stored directly in
    /// a FormValueCollection, as CreateFormValueCollection does.
    /// </summary>
    public class FormValue
    {
      public string Value {get; protected set;}

      public FormValue(string value) 
      {
        Value = value;
      }

      // convert string to FormValue implicitly
      static public implicit operator FormValue(string s)
      {
        return new FormValue(s);
      }
    }
    /// <summary>
    /// A value whose content MapFormValueCollection2PostData writes to the trace as "XXXX" while
    /// still sending the real value; CreateFormValueCollection uses it for password inputs.
    /// </summary>
    public class SecretFormValue
      : FormValue
    {
      public SecretFormValue(string value)
        : base(value)
      {
        this.Value = value;
      }
    }
    /// <summary>
    /// Maps field names to values. Because the dictionary indexer is used for every insertion, a
    /// later field with the same name replaces the earlier one.
    /// </summary>
    public class FormValueCollection
      : Dictionary<String, FormValue>
    {
      /// <summary>
      /// Used to URL-encode keys and values; CreateFormValueCollection takes it from the form's
      /// owner document.
      /// </summary>
      public Encoding Encoding { get; private set; }

      public FormValueCollection(Encoding encoding)
      {
        Encoding = encoding;
      }
    }
    #endregion // nested classes

    public const string DEFAULT_COUNTRYCODE = "280"; // Germany
    public const string DEFAULT_CURRENCYCODE = "EUR";
    public const int DEFAULT_LANGUAGECODE = 0; // German
    public const string DEFAULT_PORTFOLIO_PRICEQUALIFIER = "MRKT";
    public const string DEFAULT_PORTFOLIO_CURRENCYCODE = "EUR";
    public const string DEFAULT_PORTFOLIO_BALANCEQUALIFIER = "TAVI";
    public const string DEFAULT_PORTFOLIO_BALANCETYPE = "UNIT";
    public const string DEFAULT_PORTFOLIO_BALANCECODE = "AVAI";
    protected HtmlDocument currentDoc;

    public static string DEFAULT_CUSTOMER_NAME  = "DDBSIM"; // simulation
    public static string DEFAULT_TRANSACTION_REFERENCE_NUMBER = "abc123";
    public static string DEFAULT_STATEMENT_NUMBER = "0-0";
    public static string DEFAULT_TRANSACTION_TYPE = "PAYM"; // display payment only
    public static int DEFAULT_DEBIT_TRANSACTION_CODE = 20; // OTHR= other
    public static int DEFAULT_CREDIT_TRANSACTION_CODE = 51; // transfer domestic
    public static int DEFAULT_DIRECT_DEBIT_TRANSACTION_CODE = 5; // Lastschrift
    public static string DEFAULT_CUSTOMER_REFERENCE = "NONREF";
    public static string DEFAULT_STANDINGORDER_TEXTKEY = "01";

    // Parameters for backup file generation
    public static DateTime DEFAULT_MINIMUM_DATE 
      = new DateTime(1980,1,1);
    public static decimal DEFAULT_MAX_AMOUNT 
      = Decimal.Parse("99999999999999");

    /// <summary>
    /// Static, so one setting applies to every scraper instance in the process.
    /// </summary>
    public static ScraperOptions Options;

    /// <summary>
    /// Built from GetType(), so a derived scraper reports its own type name, followed by the
    /// executing assembly's version; written into every trace header.
    /// </summary>
    public readonly string LogId;

    #region constructor
    public HtmlWebScraper() 
    {
      // The container is assigned to each request by OnPreRequest, so cookies set by one response
      // are sent with the next request.
      cookies = new CookieContainer();

      LogId = this.GetType().FullName + " v" + Assembly.GetExecutingAssembly().GetName().Version;
      
      UseCookies = true;
      base.PreRequest += new PreRequestHandler(this.OnPreRequest);
      base.PostResponse += new PostResponseHandler(this.OnPostResponse);
    }
    #endregion // constructor

    #region post methods
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public HtmlDocument Post(FormValueCollection formValues, string url)
    {
      CryptoTrace.WriteHeader(GetTraceHeader());
      CryptoTrace.WriteLine("POST request (raw): " + url);

      PreRequestHandler postFormDataPreRequestHandler 
        = new PreRequestHandler(delegate(BACHttpWebRequest request)
        { 
          // The data is URL-encoded by this point, so ASCII loses no characters; ContentLength
          // must equal the byte count written.
          string data = MapFormValueCollection2PostData(formValues);
          byte[] bytes = 
            System.Text.Encoding.ASCII.GetBytes(data.ToCharArray());
          request.ContentLength = bytes.Length;
          request.ContentType = "application/x-www-form-urlencoded";
          request.GetRequestStream().Write(bytes, 0, bytes.Length);
            return true; 
        });

      base.PreRequest += postFormDataPreRequestHandler;
      HtmlDocument doc = null;
      try
      {
        doc = Load(url, "POST");
      }
      finally
      {
        base.PreRequest -= postFormDataPreRequestHandler;
      }

      // Flags test: the result stays as loaded unless AutomaticRefresh is set, in which case a
      // meta-refresh target replaces it.
      if ((Options & ScraperOptions.AutomaticRefresh) > 0)
      {
        doc = Refresh(doc);
      }

      return doc;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public HtmlDocument Post(HtmlDocument doc)
    {
      // An empty button name means no button values are added; only the form's own fields are
      // posted.
      return Post(doc, "");
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public HtmlDocument Post(HtmlDocument doc, string buttonName)
    {
      return Post(doc, null, buttonName);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public HtmlDocument Post(HtmlDocument doc, string formName, string buttonName)
    {
      HtmlNode formNode = null;
      // Without a form name the whole document node acts as the form, so inputs from every form on
      // the page are collected.
      if (formName == null || formName.Length == 0)
      {
        formNode = doc.DocumentNode;
      }
      else
      {
        if (HtmlNode.IsEmptyElement(StringLookup.StringLookup.LXythNf4gK(2272)))
        {
          throw new ArgumentOutOfRangeException();
        }
        // Two XPath patterns are tried in turn. If both miss, formNode is null when passed on.
        formNode = doc.DocumentNode.SelectSingleNode(
          StringLookup.StringLookup.LXythNf4gK(2284) + formName + StringLookup.StringLookup.LXythNf4gK(2316));
        if (formNode == null)
        {
          formNode = doc.DocumentNode.SelectSingleNode(
            StringLookup.StringLookup.LXythNf4gK(2324) + formName + StringLookup.StringLookup.LXythNf4gK(2352));
        }
      }
      return Post(formNode, buttonName);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public HtmlDocument Post(HtmlNode formNode, string buttonName)
    {
      HtmlNode buttonNode = null;
      // The button is searched for by two XPath patterns within the form and then by id anywhere
      // in the document. If none match, null is passed on and no button values are posted.
      if (buttonName != null && buttonName != "")
      {
        buttonNode = formNode.SelectSingleNode(
          StringLookup.StringLookup.LXythNf4gK(2360) + buttonName + StringLookup.StringLookup.LXythNf4gK(2396));
        if (buttonNode == null)
        {
          buttonNode = formNode.SelectSingleNode(
            StringLookup.StringLookup.LXythNf4gK(2404) + buttonName + StringLookup.StringLookup.LXythNf4gK(2442));
        }
        if (buttonNode == null)
        {
          buttonNode = formNode.OwnerDocument.GetElementbyId(buttonName);
        }
      }
      return Post(formNode, buttonNode);
    }

    /// <summary>
    /// Builds "key=value" pairs joined by "&amp;". For example, a collection {"user": "a b", "pin":
    /// secret "1234"} gives "user=a+b&amp;pin=1234", while the trace shows pin=XXXX. It indents the
    /// trace twice; the matching two Unindent calls are in CreateFormValueCollection.
    /// </summary>
    private string MapFormValueCollection2PostData(FormValueCollection c)
    {
      StringBuilder result = new StringBuilder();
      CryptoTrace.Indent();
      CryptoTrace.WriteLine("POST parameters:");
      CryptoTrace.Indent();
      foreach(KeyValuePair<String, FormValue> param in c)
      {
        // Keys and values are HTML-decoded first because attribute values read from the markup
        // still carry entities, then URL-encoded in the form's encoding; for example "a&amp;b"
        // becomes "a%26b".
        string key = HttpUtility.UrlEncode(HttpUtility.HtmlDecode(param.Key), c.Encoding);
        string value = HttpUtility.UrlEncode(HttpUtility.HtmlDecode(param.Value.Value), c.Encoding);
        if (param.Value is SecretFormValue)
        {
          CryptoTrace.WriteLine(key + "=" + "XXXX");
        }
        else
        {
          CryptoTrace.WriteLine(key + "=" + value);
        }
        result.Append("&" + key + "=" + value);
      }
      string retValue = result.ToString();
      // avoide "&" at the beginning of the string
      return (retValue.Length == 0) ? retValue : retValue.Substring(1);
    }
    #endregion // post methods


    #region response Uri tracker
    private Uri lastResponseUri;
    public Uri LastResponseUri
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get { return lastResponseUri; }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      set { lastResponseUri = value; }
    }
    #endregion // response Uri tracker

    #region cookie container
      protected CookieContainer cookies;

      /// <summary>
      /// Fix secure cookies, ensure all those cookies
      /// are resent on following requests 
      /// No Cookie Path validation anymore, will disturb
      /// some web servers
      /// </summary>

      protected void CleanupCookieContainer()
      {
        // GetCookies needs a non-null URI, so a response must have been received first. Each
        // cookie is re-added with path "/" and the same domain, so it matches any path on that
        // domain.
        foreach (Cookie cookie in cookies.GetCookies(LastResponseUri))
        {
          cookies.Add(new Cookie(cookie.Name, cookie.Value, "/", cookie.Domain));
        }
      }
    #endregion // cookie container

    #region load from Node/Document+RefId
      #region jdfn stuff
        #region utility methods
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      private FormValueCollection CreateFormValueCollection(HtmlNode formNode, HtmlNode buttonNode)
      {
        FormValueCollection retValue = new FormValueCollection(formNode.OwnerDocument.Encoding);
        HtmlNodeCollection inputNodes = formNode.SelectNodes(".//input");
        if (inputNodes!=null)
        {
            foreach (HtmlNode inputNode in inputNodes)
            {
              string type = inputNode.GetAttributeValue("type", "");
              if (type != "submit" && type != "button")
                {
                    string name = inputNode.GetAttributeValue("name", "");
              if (! name.Equals(""))
                    {
                      string value = inputNode.GetAttributeValue("value", "");

                      if (type.Equals("password"))
                            {
                              // An empty password field is reported to m_aTransport, when one is
                              // set, under "TAN" if MarkTanInputField flagged the node and
                              // otherwise under "PASSWORD"; the posted value stays empty.
                              if (string.IsNullOrEmpty(value) && m_aTransport != null)
                                {
                                if (inputNode.IsTanFormField)
                                    {
                                    m_aTransport.UpdateFormField("TAN",
                                                                 HttpUtility.UrlEncode(name));
                                    }
                                  else
                                    {
                                  m_aTransport.AppendFormField("PASSWORD",
                                                       HttpUtility.UrlEncode(name),
                                                       "Login",
                                                       "Enter Data",
                                                       0,
                                                       12); 
                                    }
                                }
                              retValue[name] = new SecretFormValue(value);
                            }
                      else if ((!type.Equals("checkbox") && !type.Equals("radio"))
                          || inputNode.GetAttributeValue(StringLookup.StringLookup.LXythNf4gK(2682), StringLookup.StringLookup.LXythNf4gK(2700))
                               .Equals(StringLookup.StringLookup.LXythNf4gK(2720))
                          || inputNode.GetAttributeValue(StringLookup.StringLookup.LXythNf4gK(2738), StringLookup.StringLookup.LXythNf4gK(2756))
                               .Equals(StringLookup.StringLookup.LXythNf4gK(2776))
                          || inputNode.GetAttributeValue(StringLookup.StringLookup.LXythNf4gK(2788), StringLookup.StringLookup.LXythNf4gK(2806))
                               .Equals(""))
                            {
                              retValue[name] = value;
                            }
                    }
                }
            }
        }
        // set default Event Arguments
        HtmlNodeCollection eventBtnNames = formNode.SelectNodes(".//*[@data-eventarguments]");
        if (eventBtnNames!=null)
          {
            foreach (HtmlNode buttonElement in eventBtnNames)
            {
              HtmlNode input = buttonElement.SelectSingleNode(".//input");
              if (input != null)
              {
                retValue[buttonElement.GetAttributeValue("name", "")] = input.GetAttributeValue("value","");
              }
            }
          }
        // add button nodes
        HtmlNodeCollection btnNames = formNode.SelectNodes(".//*[@data-selector]");
        // The element's inner markup, not a value attribute, becomes the posted value;
        // MapFormValueCollection2PostData HTML-decodes it before encoding.
        if (btnNames!=null)
          {
           foreach (HtmlNode buttonElement in btnNames)
           {
              retValue[buttonElement.GetAttributeValue("name", "")] = buttonElement.InnerHtml;
           }
          }
        // add action button values
        if (buttonNode != null)
          {
            string name = buttonNode.GetAttributeValue("name", "");
            // Image buttons post click coordinates as name.x and name.y, both fixed at "10". For
            // example, name "go" gives "go.x" and "go.y". An unnamed image button gives plain "x"
            // and "y".
            if (buttonNode.GetAttributeValue("type", "").ToLower() == "image")
            {
              if (name.Length > 0)
              {
                name += ".";
              }
              retValue[name + "x"] = "10";
              retValue[name + "y"] = "10";
            }
            string buttonStr = buttonNode.GetAttributeValue("value", "");
            // The button's own value is sent only when non-empty; a nameless button with a value
            // is stored under "".
            if (buttonStr != "")
            {
              retValue[name] = buttonStr;
            }
          }
        CryptoTrace.Unindent();
        CryptoTrace.Unindent();
        CryptoTrace.Flush();
        return retValue;
      }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      private Uri GetActionBaseUrl(HtmlNode formNode)
      {
        // The leading "//" searches the whole document, not just formNode. A base element's href
        // is resolved against the last response URI; without one, that URI itself is the base.
        HtmlNode baseNode = formNode.SelectSingleNode("//base");
        Uri actionBaseUrl = lastResponseUri;
        if (baseNode != null)
        {
          string href = HttpUtility.HtmlDecode(baseNode.GetAttributeValue("href", null));
          actionBaseUrl = new Uri(lastResponseUri, href);
        }
        return actionBaseUrl;
      }
        #endregion // utility methods
      #endregion //jdfn stuff

    /// <summary>
    /// Sends the form as a GET request with the encoded fields in the query string instead of a
    /// body. For example, action "x.do" on a page at "/app/start" goes to "/app/x.do?user=a+b".
    /// </summary>
    public HtmlDocument Load(HtmlNode formNode, HtmlNode buttonNode)
    {
      // prepare destination url
      Uri destinationUrl = new Uri(GetActionBaseUrl(formNode), HttpUtility.HtmlDecode(formNode.GetAttributeValue("action", "")));
     
      // collect and convert form values
      string postData;
      // Scraper tracing is switched off while values are collected and encoded. The finally block
      // puts the previous setting back even if collection throws.
      bool oldValue = CryptoTrace.IsScraperTraceOn;
      try
      {
        CryptoTrace.IsScraperTraceOn = false;
        postData = MapFormValueCollection2PostData(CreateFormValueCollection(formNode, buttonNode));
      } 
      finally
      {
        CryptoTrace.IsScraperTraceOn = oldValue; // restore old value
      }
      // issue POST request
      return Load(destinationUrl.AbsoluteUri + "?" + postData);
    }

    /// <summary>
    /// Issue a POST request
    /// </summary>
    /// <param name="formNode">the &lt;form&gt; markup</param>
    /// <param name="buttonNode">null or a type="submit" or type="button" input markup</param>
    /// <returns>new document</returns>
    public HtmlDocument Post(HtmlNode formNode, HtmlNode buttonNode)
    {
      // The action attribute is HTML-decoded and resolved like a link; an empty action resolves to
      // the base URL itself.
      Uri destinationUrl = new Uri(GetActionBaseUrl(formNode), HttpUtility.HtmlDecode(formNode.GetAttributeValue("action", "")));
      return Post(CreateFormValueCollection(formNode, buttonNode), destinationUrl.AbsoluteUri);
    }

    #region XPath tools

    /// <summary>
    /// Builds an absolute path of element names from the document root, adding a 1-based index only
    /// when earlier siblings share the name. For example, the third td in a row gives
    /// ".../tr/td[3]" and the first gives ".../tr/td". The document node contributes "", so paths
    /// start with "/".
    /// </summary>
    public static string GetXPath(HtmlNode node)
    {
      if (node == node.OwnerDocument.DocumentNode)
      {
        return "";
      }

      string rt = GetXPath(node.ParentNode) + "/" + node.Name;
      int n = 1;
      foreach (HtmlNode node2 in node.ParentNode.ChildNodes)
      {
        if (node == node2) break;
        if (node.Name == node2.Name) n++;
      }
      if (n != 1)
      {
        rt += "[" + n + "]";
      }
      return rt;
    }
    #endregion // XPath tools

    /// <summary>
    /// Automatically reloads a META-Refresh document
    /// </summary>
    /// <param name="url">the document's URL</param>
    /// <returns>the reloaded document</returns>
    public HtmlDocument Load(string url)
    {
      // Refresh calls back into this method, so a chain of meta-refresh pages is followed until a
      // page without a refresh URL is reached.
      CryptoTrace.WriteHeader(GetTraceHeader());
      CryptoTrace.WriteLine("GET request: " + url);
      HtmlDocument doc = base.Load(url);

      if ((Options & ScraperOptions.AutomaticRefresh) > 0)
      {
        doc = Refresh(doc);
      }
      return doc;
    }

    /// <summary>
    /// Only frame (src) and anchor (href) elements are followed; any other element returns null
    /// without a request. The target is passed through ProcessHref and resolved against the last
    /// response URI.
    /// </summary>
    public HtmlDocument Load(HtmlNode node)
    {
      string attrName;
      switch (node.Name)
      {
        case "frame":
          attrName = "src";
          break;
        case "a":
          attrName = "href";
          break;
        default:
        return null;
      }
      string srcRefId = HttpUtility.HtmlDecode(node.GetAttributeValue(attrName, ""));
      string destination = new Uri(lastResponseUri, ProcessHref(srcRefId)).AbsoluteUri;
      return this.Load(destination);
    }

    public HtmlDocument Load(HtmlDocument doc, string refId)
    {
      // Finds the element whose id equals refId and loads its link or frame source through
      // Load(HtmlNode).
      return this.Load(doc.DocumentNode.SelectSingleNode("//*[@id='" + refId + "']"));
    }
    #endregion // load from Node/Document+RefId

    /// <summary>
    /// Hook that returns the href unchanged here; an override can rewrite link targets before
    /// Load(HtmlNode) resolves them.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal virtual string ProcessHref(string href)
    {
      return href;
    }

    /// <summary>
    /// Mark an (&lt;input type="text"&gt;) node as TAN input field.
    /// </summary>
    /// <remarks>
    /// TAN input fields have to be marked, 
    /// since BankWatch tries to fill it without asking for it
    /// </remarks>
    /// <param name="tanInputField">node which has to be marked</param>
    /// <returns>the marked node</returns>
    public static HtmlNode MarkTanInputField(HtmlNode tanInputField)
    {
      // Both the data-tan attribute and the node flag are set; CreateFormValueCollection reads the
      // flag when it reports an empty password field.
      tanInputField.SetAttributeValue("data-tan", "true");
      tanInputField.IsTanFormField = true;
      return tanInputField;
    }

    #region type2file methods
    /// <summary>
    /// Reads the first AssemblyCompanyAttribute, so the assembly must declare one. Dots are removed
    /// from the name, e.g. "A.B" becomes "AB", and the folder under the user's application data is
    /// created if missing.
    /// </summary>
    protected static string GetCompanyAppDataFolder()
    {
      AssemblyCompanyAttribute acompany
        = (AssemblyCompanyAttribute)Assembly.GetExecutingAssembly()
        .GetCustomAttributes(typeof(System.Reflection.AssemblyCompanyAttribute), true)[0];

      string company = acompany.Company.Replace(".", "");
      string companyPath = 
        Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) 
        + @"\" 
        + company;
      if (!Directory.Exists(companyPath))
      {
        Directory.CreateDirectory(companyPath);
      }
      return companyPath;
    }

    protected static string GetProductAppDataFolder()
    {
      AssemblyProductAttribute aproduct
        = (AssemblyProductAttribute)Assembly.GetExecutingAssembly()
        .GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), true)[0];
      
      string productPath = GetCompanyAppDataFolder() + @"\" + aproduct.Product;
      if (!Directory.Exists(productPath))
      {
        Directory.CreateDirectory(productPath);
      }
      return productPath;
    }
    
    /// <summary>
    /// Each level of the folder chain is created on demand. The result is
    /// ApplicationData\company\product\assembly name, and GetScraperPagesFolder adds "pages" below
    /// it.
    /// </summary>
    protected static string GetScraperAppDataFolder()
    {
      string scraperPath = GetProductAppDataFolder() + @"\" + Assembly.GetExecutingAssembly().GetName().Name;
      if (!Directory.Exists(scraperPath))
      {
        Directory.CreateDirectory(scraperPath);
      }
      return scraperPath;
    }

    protected static string GetScraperPagesFolder()
    {
      string scraperPath = GetScraperAppDataFolder() + @"\pages";
      if (!Directory.Exists(scraperPath))
      {
        Directory.CreateDirectory(scraperPath);
      }
      return scraperPath;
    }
    #endregion // type2file methods

    #region SafeSelect utility methods
    public static HtmlNode SafeSelectSingleNode(HtmlNode node, string xpath)
    {
      return SafeSelectSingleNode(node, xpath, "");
    }
    /// <summary>
    /// Unlike SelectSingleNode, a miss throws a TracedException naming the XPath, with errorMessage
    /// appended directly after the fixed text.
    /// </summary>
    public static HtmlNode SafeSelectSingleNode(HtmlNode node, string xpath, string errorMessage)
    {
      HtmlNode retValue = node.SelectSingleNode(xpath);
      if (retValue == null)
      {
        throw new TracedException("XPath expression '" + xpath + "' does not match any nodes." + errorMessage);
      }
      return retValue;
    }
    public static HtmlNode SafeSelectSingleNode(HtmlDocument doc, string xpath)
    {
      // Validates the document before selecting, so an empty server response is reported as a
      // network problem rather than as an XPath miss.
      EnsureDocument(doc);
      return SafeSelectSingleNode(doc, xpath, "");
    }
    public static HtmlNode SafeSelectSingleNode(HtmlDocument doc, string xpath, string errorMessage)
    {
      return SafeSelectSingleNode(doc.DocumentNode, xpath, errorMessage);
    }
    public static HtmlNodeCollection SafeSelectNodes(HtmlNode node, string xpath)
    {
      return SafeSelectNodes(node, xpath, "");
    }
    public static HtmlNodeCollection SafeSelectNodes(HtmlNode node, string xpath, string errorMessage)
    {
      HtmlNodeCollection retValue = node.SelectNodes(xpath);
      if (retValue == null)
      {
        throw new TracedException("XPath expression '" + xpath + "' does not match any nodes." + errorMessage);
      }
      return retValue;
    }
    public static HtmlNodeCollection SafeSelectNodes(HtmlDocument doc, string xpath)
    {
      return SafeSelectNodes(doc, xpath, "");
    }
    public static HtmlNodeCollection SafeSelectNodes(HtmlDocument doc, string xpath, string errorMessage)
    {
      EnsureDocument(doc);
      return SafeSelectNodes(doc.DocumentNode, xpath, errorMessage);
    }
    public static HtmlNode SafeGetElementById(HtmlDocument doc, string id)
    {
      return SafeGetElementById(doc, id, "");
    }
    public static HtmlNode SafeGetElementById(HtmlDocument doc, string id, string errorMessage)
    {
      EnsureDocument(doc);
      HtmlNode retValue = doc.GetElementbyId(id);
      if (retValue == null)
      {
        throw new TracedException("Element '" + id + "' not found." + errorMessage);
      }
      return retValue;
    }

    /// <summary>
    /// A null document, null parsed text or empty parsed text all count as "no data" and raise a
    /// PairedDataException tagged "network".
    /// </summary>
    static private void EnsureDocument(HtmlDocument doc)
    {
      if (doc == null || doc.ParsedText == null || doc.ParsedText.Length == 0)
      {
        throw new PairedDataException(
            "No data returned from WebServer. Server may be down.",
            "The request URI could not be found.",
            "network");
      }
    }
    #endregion

    #region miscellaneous
    protected virtual void Reset()
    {
      // Replacing the container drops all cookies. Later requests pick up the new one because
      // OnPreRequest reads this field on every request.
      cookies = new CookieContainer();
      currentDoc = null;
    }

    /// <summary>
    /// Shared by all instances, so the reported duration is the time since the last header written
    /// by any scraper; -1 marks that no header has been written yet.
    /// </summary>
    static internal long lastTraceTicks = -1;
    public string GetTraceHeader()
    {
      // On the first call the start is set to now, so the first header reports a duration of about
      // zero.
      if (lastTraceTicks == -1)
      {
        DateTime start = DateTime.Now;
        lastTraceTicks = start.Ticks;
      }
      // Ticks are 100 ns units, so dividing by 10000 gives milliseconds; a gap of 25,000,000 ticks
      // is reported as 2500.
      string retValue = "---------------------------------------------------\n"
        + "Type: " + LogId + "\n"
        + "Thread: " + Thread.CurrentThread.ManagedThreadId + "\n"
        + "Current date: " + System.DateTime.Now.ToShortDateString() 
        + " Current time: " + System.DateTime.Now.ToLongTimeString() 
        + " Duration since last access (millisec): " + ((System.DateTime.Now.Ticks - lastTraceTicks)/ 10000).ToString() 
        + "\n---------------------------------------------------";
      lastTraceTicks = DateTime.Now.Ticks;
      return retValue;
    }

    public void Refresh()
    {
      currentDoc = Refresh(currentDoc);
    }
    #endregion // miscellaneous

    public HtmlDocument Refresh(HtmlDocument doc)
    {
      // Only the first meta refresh element is looked at; if it has no url= part, the match is
      // empty and nothing is loaded.
      HtmlNode metaNode = doc.DocumentNode.SelectSingleNode("//meta[translate(@http-equiv,'REFSH','refsh')='refresh']");
      if (metaNode != null)
      {
        string refreshUrl = Regex.Match(metaNode.GetAttributeValue("content", ""), @"(?<=url=)[^;\s]*", RegexOptions.IgnoreCase).Groups[0].Value;
        if (refreshUrl.Length > 0)
        {
          // The target is resolved against the page that was just loaded and goes through
          // Load(string), which may refresh again.
          doc = Load(new Uri(lastResponseUri, refreshUrl).AbsoluteUri);
        }
      }
      return doc;
    }

    #region PreRequest, PostResponse methods
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private bool OnPreRequest(BACHttpWebRequest request)
    {
      // Runs before every request, including posts, so all requests share this instance's cookie
      // container.
      request.CookieContainer = cookies;
      return true;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnPostResponse(BACHttpWebRequest request, BACHttpWebResponse response)
    {
      // Response.ResponseUri is recorded rather than the requested URL, so relative links are
      // resolved against the address actually reached.
      LastResponseUri = response.ResponseUri;
    }
    #endregion // PreRequest, PostResponse methods

    #region credit card number detection
    /// <summary>
    /// Matches four groups of four digits, separated by an optional dash and optional space,
    /// starting with 67xx, 4xxx, 51xx–55xx or 6011; or a 15-digit number starting with 34 or 37.
    /// </summary>
    static protected Regex creditCardNumberRegex 
      = new Regex(@"^((67\d{2})|(4\d{3})|(5[1-5]\d{2})|(6011))" 
        + @"-?\s?\d{4}-?\s?\d{4}-?\s?\d{4}|3[4,7]" 
        + @"\d{13}$");

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      protected static bool IsCreditCardNumber(string value)
      {
        Match m = creditCardNumberRegex.Match(value);
        // The number counts as a card number only when the matched text equals the whole input;
        // e.g. "4000 1234 5678 9010" qualifies, while the same text with a trailing letter does
        // not.
        return m.Value.Equals(value);
      }
    #endregion // credit card number detection
  }
}
