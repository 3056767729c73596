/*
 * Holds one product configuration as an InfoCfg object and moves it between XML and code.
 * LoadFromDoc reads XML text from an element of an HTML page into the inherited XML document.
 * Deserialize then turns that document into the InfoCfg, and Serialize writes the InfoCfg back to
 * a file. The object can also be built in code, through the long constructor or InitContentData,
 * and then filled with AddPage, AddModule and AddInfo. All readers share the single m_contentData
 * field and give null, an empty string or zero when it or one of its sections is missing. Page
 * content is stored Base64-encoded and turned into text with the inherited XmlEncoding when
 * decoded.
 */
using System.Collections.Generic;
using System.Text;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Rendazo.Zalbenix.Xml;

namespace Rendazo.LorleVan
{
    public class BdmscConfigFileHandler : XmlHandler
    {
        /// <summary>
        /// Parsed or built configuration; null until the long constructor, InitContentData or a
        /// Deserialize that gets this far sets it, which is why nearly every reader below checks it
        /// first.
        /// </summary>
        private InfoCfg m_contentData = null;

        /// <summary>
        /// Leaves m_contentData null, so AddPage and AddInfo need InitContentData or Deserialize to
        /// run first.
        /// </summary>
        public BdmscConfigFileHandler() : base()
        {}

        public BdmscConfigFileHandler(string productName, string fullName, string distChannel, string regKey, string productSerial, string productSource, string wkz, string updateProduct )
        {           
            this.m_contentData = new InfoCfg();

            // SetProductData takes updateProduct before wkz, the reverse of this constructor's
            // parameter order, so changing either parameter list means checking the other.
            m_contentData.SetProductData(productName,
                                         fullName,
                                         distChannel,
                                         regKey,
                                         productSerial,                                                                                       
                                         productSource,
                                         updateProduct,
                                         wkz);
        }

        /// <summary>
        /// True when product and page list exist, Name and Source differ from the empty string and
        /// at least one page is present; a null Name or Source passes these comparisons because
        /// null is not string.Empty.
        /// </summary>
        private bool IsValid()
        {
            return ( this.m_contentData != null 
                 && this.m_contentData.Product != null 
                 && this.m_contentData.Pages != null 
                 && this.m_contentData.Product.Name != string.Empty 
                 && this.m_contentData.Product.Source != string.Empty
                 && this.m_contentData.Pages.Count > 0 
                 && this.m_contentData.Pages != null );
        }

        /// <summary>
        /// Case-insensitive lookup by page name; the first page whose name matches ends the search,
        /// so if that page has empty content the result is false even when a later page of the same
        /// name has content.
        /// </summary>
        private bool GetPageAtNameRaw(out string rawPage, string name)
        {
            rawPage = string.Empty;

            if (name != string.Empty)
            {
                pages pageList = this.Pages;
                if (pageList != null && pageList.Count > 0)
                {
                    foreach (page p in pageList)
                    {
                        if (p != null)
                        {
                            if (p.PageName.ToLower() == name.ToLower())
                            {
                                rawPage = p.PageContent;
                                return ( rawPage != string.Empty );
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Decodes the raw page found by name from Base64 and reads the bytes with XmlEncoding; for
        /// example content "SGk=" gives the bytes 72 and 105, which read as "Hi" in UTF-8. There is
        /// no catch here, so malformed Base64 throws to the caller.
        /// </summary>
        private bool GetPageAtNameDecoded(out string decodedPage, string name)
        {
            decodedPage = string.Empty;

            string rawPage;
            if (name != string.Empty && GetPageAtNameRaw(out rawPage, name))
            {
                Encoding e = XmlEncoding;
                byte[] base64Decoded = System.Convert.FromBase64String(rawPage);
                decodedPage = e.GetString(base64Decoded);
                return ( decodedPage != string.Empty );
            }
            return false;
        }

        /// <summary>
        /// Positional lookup through GetPageAt, which returns null for an index outside 0..Count-1
        /// and so makes this return false.
        /// </summary>
        private bool GetPageAtRaw(out string rawPage, int index)
        {
            rawPage = string.Empty;

            page p = null;
            if (m_contentData != null && m_contentData.Pages != null)
            {
                p = GetPageAt(index);
                if (p != null)
                {
                    rawPage = p.PageContent;
                    return (rawPage != null && rawPage != string.Empty);
                }
            }
            return false;
        }

        private bool GetPageAtDecoded(out string decodedPage, int index)
        {
            decodedPage = string.Empty;
            if (m_contentData != null && m_contentData.Pages != null)
            {
                page p = GetPageAt(index);
                string rawPage = p.PageContent;
                // Decoding errors are caught and recorded in m_lastError, so the caller only sees
                // false.
                try
                {
                    Encoding e = XmlEncoding;
                    byte[] base64Decoded = System.Convert.FromBase64String(rawPage);
                    decodedPage = e.GetString(base64Decoded);
                    return (decodedPage != string.Empty);
                }

                catch (Exception ex)
                {
                    m_lastError = "Fehler bei der Base64 Dekodierung bei GetPageAtDecoded(): " + ex.Message;
                }
            }
            return false;
        }

        /// <summary>
        /// Hands out the product object itself, so changes the caller makes to it show up in
        /// m_contentData.
        /// </summary>
        private bool GetProductData(out product aProduct)
        {
            aProduct = null;

            if (m_contentData != null && m_contentData.Product != null)
            {
                aProduct = m_contentData.Product;
                return (m_contentData.Product != null);
            }

            return false;
        }

        /// <summary>
        /// Gives the default page content as stored, without Base64 decoding; false when there is
        /// no default page or its content is null or empty.
        /// </summary>
        private bool FetchDefaultPageContent(out string defaultPage)
        {
            defaultPage = string.Empty;

            if (m_contentData != null)
            {
                if (m_contentData.DefaultPage != null)
                {
                    if (!string.IsNullOrEmpty(m_contentData.DefaultPage.Content))
                    {
                        defaultPage = m_contentData.DefaultPage.Content;
                    }
                }
            }

            return (defaultPage != string.Empty);
        }

        /// <summary>
        /// Builds a new ConfigFileParams on each call; when IsValid fails only Valid=false is set
        /// and every other field keeps its default.
        /// </summary>
        private ConfigFileParams GetParams()
        {
            ConfigFileParams aConfigNamespace = new ConfigFileParams();

            aConfigNamespace.Valid = IsValid();

            if (aConfigNamespace.Valid)
            {
                aConfigNamespace.ProductName = m_contentData.Product.Name;
                aConfigNamespace.FullName = m_contentData.Product.FullName;
                aConfigNamespace.RegKey = m_contentData.Product.RegKey;
                aConfigNamespace.Serial = m_contentData.Product.Serial;
                aConfigNamespace.Source = m_contentData.Product.Source;

                // An empty or null DistChannel falls back to Wkz: with DistChannel "" and Wkz
                // "A1", both DistChannel and Wkz come out as "A1".
                if (!string.IsNullOrEmpty(m_contentData.Product.DistChannel))
                {
                    aConfigNamespace.DistChannel = m_contentData.Product.DistChannel;
                }
                else
                {
                    aConfigNamespace.DistChannel = m_contentData.Product.Wkz;
                }

                aConfigNamespace.Wkz = m_contentData.Product.Wkz;

                aConfigNamespace.UpdateProduct = m_contentData.Product.UpdateProduct;
                aConfigNamespace.Pages = m_contentData.Pages;

                // Without an Update section, Modules keeps its default.
                if (m_contentData.Update != null)
                {
                    aConfigNamespace.Modules = m_contentData.Update.Modules;
                }

                aConfigNamespace.DefaultPage = m_contentData.DefaultPage;
                // HasDefaultPage and HasErrorPage are true only when the page exists and its
                // Content is non-empty, the same test the properties of those names use.
                aConfigNamespace.HasDefaultPage = (m_contentData.DefaultPage != null ? (!string.IsNullOrEmpty(m_contentData.DefaultPage.Content)) : (false));

                aConfigNamespace.ErrorPage = m_contentData.ErrorPage;
                aConfigNamespace.HasErrorPage = (m_contentData.ErrorPage != null ? (!string.IsNullOrEmpty(m_contentData.ErrorPage.Content)) : (false));

                aConfigNamespace.ErrorPageName = m_contentData.Product.ErrorPageName;
                aConfigNamespace.RegistrationPageName = m_contentData.Product.RegistrationPageName;
                aConfigNamespace.CaptionText = m_contentData.Product.CaptionText;
                aConfigNamespace.ResDllName = m_contentData.Product.ResDllName;
                aConfigNamespace.CancelMessage = this.m_contentData.Product.CancelMessage;
                aConfigNamespace.CancelTitle = this.m_contentData.Product.CancelTitle;

                aConfigNamespace.SerialSearchOrder = m_contentData.Product.SerialSearchOrder;
                aConfigNamespace.SerialSearchType = m_contentData.Product.SerialSearchType;
                aConfigNamespace.AutoStart = m_contentData.Product.AutoStart;
                aConfigNamespace.AdditionalInfos = m_contentData.Product.AdditionalInfos;
            }

            return aConfigNamespace;
        }

        #region Methods
        #region public methods
        /// <summary>
        /// Writes m_contentData with XmlSerializer to fileName, indented by four spaces, with an
        /// XML declaration and the inherited XmlEncoding.
        /// </summary>
        public override bool Serialize(string fileName)
        {
            if (m_contentData == null)
            {
                SetLastError("Es liegen keine Daten vor. Serialize() kann nicht durchgeführt werden.");
                return false;
            }

            XmlSerializer ser = new XmlSerializer(typeof(InfoCfg));
            Encoding e = XmlEncoding;

            XmlWriterSettings settings = new XmlWriterSettings();

            settings.NewLineHandling = NewLineHandling.Replace;
            settings.IndentChars = "    ";
            settings.Indent = true;
            settings.Encoding = e;
            settings.OmitXmlDeclaration = false;

            try
            {
                // The using block disposes the writer even when Serialize throws, before the catch
                // below runs.
                using (XmlWriter writer = XmlWriter.Create(fileName, settings))
                {
                    ser.Serialize(writer, this.m_contentData);
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as an unwritable path or a serializer failure, ends as false
                // with its message in m_lastError.
                m_lastError = ex.Message;
            }
            return false;
        }

        public override bool Deserialize()
        {
            // m_xmlLoaded is set by LoadFromDoc only when the XML parsed and its root was
            // accepted, so LoadFromDoc must run before this.
            if (this.m_xmlLoaded == false)
            {
                SetLastError("Es liegen keine Daten vor. Deserialize() kann nicht durchgeführt werden.");
                return false;
            }

            try
            {
                Encoding e = XmlEncoding;
                // The loaded document is turned back into text, encoded with XmlEncoding and read
                // by XmlSerializer from a memory stream.
                string newXml = this.m_xmlDocument.OuterXml;
                XmlSerializer ser = new XmlSerializer(typeof(InfoCfg));
                byte[] encodedString = e.GetBytes(newXml);
                MemoryStream xmlMemStream = new MemoryStream(encodedString);
                xmlMemStream.Seek(0, SeekOrigin.Begin);

                this.m_contentData = (InfoCfg)ser.Deserialize(xmlMemStream);

                // A document that deserializes but lacks a product or pages section counts as
                // failed: m_contentData keeps the partial object while m_deserialized is false.
                this.m_deserialized = (this.m_contentData != null && this.m_contentData.Product != null && this.m_contentData.Pages != null);
                if (m_deserialized == false)
                {
                    SetLastError("Bei der XML Deserialisierung ist ein Fehler aufgetreten.");
                }
                return this.m_deserialized;
            }
            catch (Exception ex)
            {
                SetLastError(ex);
            }
            return false;
        }

        /// <summary>
        /// Throws ArgumentException when there is no content or no Update section to hold the
        /// module; AddPage, by contrast, needs content but no Update section.
        /// </summary>
        public void AddModule(string moduleName, string versionTarget)
        {
            if (m_contentData == null || m_contentData.Update == null)
            {
                throw new ArgumentException();
            }

            this.m_contentData.Update.AddModule(moduleName, versionTarget);
        }

        public void AddPage(string pageName, string pageContent)
        {
            this.m_contentData.AddPage(pageName, pageContent);
        }

        public void AddInfo(string infoName, string infoValue)
        {
            this.m_contentData.Product.AddInfo(infoName, infoValue);
        }

        public override void Reset()
        {
            base.Reset();
        }

        /// <summary>
        /// Replaces any loaded or built content with a fresh InfoCfg and lets
        /// InfoCfg.InitContentData set up its sections.
        /// </summary>
        public void InitContentData()
        {
            this.m_contentData = new InfoCfg();
            this.m_contentData.InitContentData();
        }
        #endregion
        #region loading
        /// <summary>
        /// Reads XML from the inner HTML of the element with id xmlId, parses it into the inherited
        /// m_xmlDocument and checks its root; it does not deserialize, so Deserialize must follow.
        /// </summary>
        public bool LoadFromDoc(mshtml.HTMLDocument htmlDoc, string xmlId, string rootNodeName)
        {
            Reset();

            mshtml.IHTMLElement iHtmlElement = ((mshtml.DispHTMLDocument)htmlDoc).getElementById(xmlId);
            // When no element has this id, nothing here sets m_xmlLoaded and its current value is
            // returned.
            if (iHtmlElement != null)
            {
                try
                {
                    this.m_xmlDocument.LoadXml(iHtmlElement.innerHTML.Trim());

                    // A non-blank rootNodeName must equal the root's local name after trimming,
                    // case-sensitively: " cfg " accepts <cfg> and <x:cfg> but not <Cfg>. A blank
                    // name accepts any root element.
                    if (rootNodeName.Trim() != string.Empty)
                    {
                        this.m_xmlLoaded = (this.m_xmlDocument.DocumentElement != null
                                         && this.m_xmlDocument.DocumentElement.LocalName == rootNodeName.Trim());
                    }
                    else
                    {
                        this.m_xmlLoaded = (this.m_xmlDocument.DocumentElement != null);
                    }

                    if (this.m_xmlLoaded)
                    {
                        // Schema and declaration info are read only for an accepted document.
                        GetSchemaInfo();
                        GetXmlDecaration();
                    }
                }
                catch (Exception ex)
                {
                    // Parse errors clear the loaded flag and are recorded through SetLastError.
                    m_xmlLoaded = false;
                    SetLastError(ex);
                }
            }
            return this.m_xmlLoaded;
        }
        #endregion
        #region rawdata
        public module GetModuleAt(int index)
        {
            // An index outside 0..ModuleCount-1, or no module list at all, gives null instead of
            // throwing.
            if (Modules != null && index >= 0 && index < this.Modules.Count)
            {
                return this.Modules[index];
            }
            return null;
        }

        public module GetModuleByName(string name)
        {
            if (Modules != null)
            {
                foreach (module m in this.Modules)
                {
                    // Case-insensitive match on ModuleName; the first match wins.
                    if (m.ModuleName.ToLower() == name.ToLower())
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        public page GetPageAt(int index)
        {
            if (this.Pages != null && index >= 0 && index < this.Pages.Count)
            {
                return this.Pages[index];
            }
            return null;
        }

        public page GetPageByName(string name)
        {
            if (Pages != null && Pages.Count > 0)
            {
                foreach (page p in this.Pages)
                {
                    if (p != null && p.PageName != null)
                    {
                        // Matches the exact, case-sensitive name or the same name with .mht and
                        // .htm swapped, so asking for "start.mht" also finds a page stored as
                        // "start.htm"; Replace changes every occurrence in the name.
                        if (p.PageName.Equals(name) || p.PageName.Equals(name.Replace(".mht", ".htm")) || p.PageName.Equals(name.Replace(".htm", ".mht")))
                        {
                            return p;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the stored Base64 text unchanged; false when no page matches or its content is
        /// empty.
        /// </summary>
        public bool GetPageByNameRaw(string name, out string pageContentRaw)
        {
            pageContentRaw = string.Empty;

            page p = GetPageByName(name);
            if (p != null)
            {
                pageContentRaw = p.PageContent;
            }
            return (pageContentRaw != string.Empty);
        }

        public bool GetPageByNameDecoded(string name, out string pageContentDecoded, ref bool isHtmlFormat)
        {
            pageContentDecoded = string.Empty;

            // Uses the same .htm/.mht matching as GetPageByName and leaves the decoding to
            // DecodePageContent.
            page p = GetPageByName(name);

            return DecodePageContent(p, out pageContentDecoded);
        }

        public bool DecodePageContent(page pageObj, out string pageContentDecoded)
        {
            pageContentDecoded = string.Empty;

            // A null page or empty content gives false without decoding.
            if (pageObj != null)
            {
                if (!string.IsNullOrEmpty(pageObj.PageContent))
                {
                    try
                    {
                        Encoding e = XmlEncoding;
                        byte[] base64Decoded = System.Convert.FromBase64String(pageObj.PageContent);
                        pageContentDecoded = e.GetString(base64Decoded);
                    }
                    catch (Exception ex)
                    {
                        // Bad Base64 is caught here: the result stays empty, so the method returns
                        // false, and the message goes to m_lastError.
                        pageContentDecoded = string.Empty;
                        m_lastError = "Error base64 decoding in DecodeStartPage(): " + ex.Message;
                    }
                }
            }

            return (pageContentDecoded != string.Empty);
        }
        #endregion
        #endregion

        #region properties
        public ConfigFileParams CfgFileParams
        {
            get
            {
                // Every read runs GetParams again and builds a new ConfigFileParams from the
                // current content.
                return GetParams();
            }
        }

        public InfoCfg Info
        {
            get
            {
                // Returns the live InfoCfg, or null before any content exists.
                return this.m_contentData;
            }
        }

        public bool Valid
        {
            get
            {
                return IsValid();
            }
        }

        public product Product
        {
            get
            {
                if (m_contentData != null)
                {
                    return this.m_contentData.Product;
                }
                return null;
            }
        }

        /// <summary>
        /// Name der Fehler-Seite, z.B. ErrorPage.html
        /// </summary>
        public string ErrorPageName
        {
            get
            {
                // Missing content, product or value all give an empty string, never null; the
                // other name and text properties below follow the same rule.
                if (m_contentData != null && m_contentData.Product != null && m_contentData.Product.ErrorPageName != null)
                {
                    return m_contentData.Product.ErrorPageName;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Name der Registrierungs-Seite, z.B. RegistrationPage.html
        /// </summary>
        public string RegistrationPageName
        {
            get
            {
                if (m_contentData != null && m_contentData.Product != null && m_contentData.Product.RegistrationPageName != null)
                {
                    return m_contentData.Product.RegistrationPageName;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Windows Titel Text des Updaters.
        /// </summary>
        public string CaptionText
        {
            get
            {
                if (m_contentData != null && m_contentData.Product != null && m_contentData.Product.CaptionText != null)
                {
                    return m_contentData.Product.CaptionText;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Optionale Ressourcen Datei des Updaters
        /// </summary>
        public string ResDllName
        {
            get
            {
                if (m_contentData != null && m_contentData.Product != null && m_contentData.Product.ResDllName != null)
                {
                    return m_contentData.Product.ResDllName;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Abbruch-Nachricht des Updaters bei DialogResult Abbruch
        /// </summary>
        public string CancelMessage
        {
            get
            {
                if (m_contentData != null && m_contentData.Product != null && m_contentData.Product.CancelMessage != null)
                {
                    return m_contentData.Product.CancelMessage;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Abbruch-Titelzeile des Updaters bei DialogResult Abbruch
        /// </summary>
        public string CancelTitle
        {
            get
            {
                if (m_contentData != null && m_contentData.Product != null && m_contentData.Product.CancelTitle != null)
                {
                    return m_contentData.Product.CancelTitle;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// SerialSearchType: Type of serial to look for in config files.
        /// </summary>
        public SerialSearchEnum SerialSearchType
        {
            get
            {
                if (m_contentData != null && m_contentData.Product != null)
                {
                    return m_contentData.Product.SerialSearchType;
                }
                // Without product data the result defaults to SerialSearchGlcConfig.
                return SerialSearchEnum.SerialSearchGlcConfig;
            }
        }

        /// <summary>
        /// Soll der Updater automatisch gestartet werden? Dann true, ansonsten false
        /// </summary>
        public bool Autostart
        {
            get
            {
                return (m_contentData != null && m_contentData.Product != null && m_contentData.Product.AutoStart);
            }
        }

        public int AdditionalInfoCount
        {
            get
            {
                // Goes through the property, so a missing section counts as 0.
                additionalInfos l = AdditionalInfos;
                if (l != null)
                {
                    return l.Count;
                }
                return 0;
            }
        }

        public additionalInfos AdditionalInfos
        {
            get
            {
                if (m_contentData != null && m_contentData.Product != null)
                {
                    if (m_contentData.Product.AdditionalInfos != null)
                    {
                        return m_contentData.Product.AdditionalInfos;
                    }
                }
                return null;
            }
        }

        public int ModuleCount
        {
            get
            {
                modules l = Modules;
                if (l != null)
                {
                    return l.Count;
                }
                return 0;
            }
        }

        public modules Modules
        {
            get
            {
                if (m_contentData != null && m_contentData.Update != null)
                {
                    return this.m_contentData.Update.Modules;
                }
                return null;
            }
        }

        public module[] ModuleArray
        {
            get
            {
                if (m_contentData != null && m_contentData.Update != null)
                {
                    // An empty module list gives null rather than an empty array; PageArray
                    // instead returns an empty array for an empty page list.
                    if (m_contentData.Update.Modules != null && m_contentData.Update.Modules.Count > 0)
                    {
                        return this.m_contentData.Update.Modules.ToArray();
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Start page list: each config page by its name without extension (the action or menu
        /// entry it starts) to its page name.
        /// </summary>
        public SortedList<string, string> StartPageListKeyValue
        {
            get
            {
                // Keys ignore case and the indexer overwrites, so a page "Start.htm" followed by
                // "start.mht" leaves one entry with key "Start" and value "start.mht".
                SortedList<string, string> sl = new SortedList<string, string>(StringComparer.OrdinalIgnoreCase);
                if (m_contentData != null && m_contentData.Pages != null)
                {
                    foreach (page p in m_contentData.Pages)
                    {
                        if (!string.IsNullOrEmpty(p.PageName))
                            sl[Path.GetFileNameWithoutExtension(p.PageName)] = p.PageName;
                    }
                }
                return sl;
            }
        }

        public SortedList<string, string> ModuleItems
        {
            get
            {
                if (m_contentData != null && m_contentData.Update != null)
                {
                    if (m_contentData.Update.Modules != null && m_contentData.Update.Modules.Count > 0)
                    {
                        // Keys use the default, case-sensitive string order; Add throws
                        // ArgumentException when two modules share a name, and an empty module
                        // list makes the property return null.
                        SortedList<string, string> ml = new SortedList<string, string>();
                        foreach (module m in m_contentData.Update.Modules)
                        {
                            ml.Add(m.ModuleName, m.VersionTarget);
                        }
                        return ml;
                    }
                }
                return null;

            }
        }
       

        public int PageCount
        {
            get
            {
                pages l = Pages;
                if (l != null)
                {
                    return l.Count;
                }
                return 0;
            }
        }

        public pages Pages
        {
            get
            {
                if (m_contentData != null && m_contentData.Pages != null)
                {
                    return m_contentData.Pages;
                }
                return null;
            }
        }

        public page[] PageArray
        {
            get
            {
                if (m_contentData != null && m_contentData.Pages != null)
                {
                    return m_contentData.Pages.ToArray();
                }
                return null;
            }
        }

        public errorMessages ErrorMessages
        {
            get
            {
                if (m_contentData != null && m_contentData.ErrorMessages != null)
                {
                    return m_contentData.ErrorMessages;
                }
                return null;
            }
        }

        public SortedList<string, string> ErrorList
        {
            get
            {
                if (m_contentData != null && m_contentData.ErrorMessages != null)
                {
                    // Null when the error messages section is absent.
                    return m_contentData.ErrorMessages.ErrorList;
                }
                return null;
            }
        }

        public simplePage DefaultPage
        {
            get
            {
                if (m_contentData != null && m_contentData.DefaultPage != null)
                {
                    return m_contentData.DefaultPage;
                }
                return null;
            }
        }

        public bool HasDefaultPage
        {
            get
            {
                // Same test as HasDefaultPage in GetParams: the page must exist and have non-empty
                // content.
                return (m_contentData != null && m_contentData.DefaultPage != null && !string.IsNullOrEmpty(m_contentData.DefaultPage.Content));
            }
        }

        public simplePage ErrorPage
        {
            get
            {
                if (m_contentData != null && m_contentData.ErrorPage != null)
                {
                    return m_contentData.ErrorPage;
                }
                return null;
            }
        }

        public bool HasErrorPage
        {
            get
            {
                // Same test as HasErrorPage in GetParams.
                return (m_contentData != null && m_contentData.ErrorPage != null && !string.IsNullOrEmpty(m_contentData.ErrorPage.Content));
            }
        }
        #endregion
    }
}
