using System;
using Rendazo.Plugin;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Rendazo.LorleVan
{
	/// <summary>
	/// Item for a list of spicals to replace in the html-pages
	/// </summary>
	public class replaceItem
	{
		private string m_key;
		private string m_value;
		
		public replaceItem()
		{
		}

		public replaceItem(string key, string value)
        {
            m_key = key;
            m_value = value;
        }

		[XmlElement("Key")]
		public string Key
		{
			get{return m_key;}
			set{m_key = value;}
		}

		[XmlElement("Value")]
		public string Value
		{
			get{return m_value;}
			set{m_value = value;}
		}
	}
	/// <summary>
	/// List of new replace items
	/// </summary>
	public class replaceItems : List<replaceItem>
	{
		public replaceItems()
		{
		}
		/// <summary>
		/// Add a new ReplaceItem
		/// </summary>
		/// <param name="key">search for this key</param>
		/// <param name="value">and replace with this value</param>
		/// <returns>Number of replace items in this list</returns>
		public int AddReplaceItem(string key, string value)
		{
			// Key and value are stored as given, including null or empty values and repeated keys.
			replaceItem ri = new replaceItem(key, value);
			base.Add(ri);
			return this.Count;
		}
		/// <summary>
		/// Generates a SortedList whith replace keys
		/// </summary>
		public SortedList<string, string> ItemList
		{
			get
			{
				if (this.Count > 0)
				{
					SortedList<string,string> list = new SortedList<string,string>();
					foreach (replaceItem ri in this)
					{
						// SortedList.Add throws on a duplicate or null Key. AddReplaceItem does
						// not filter its input, so both can reach this line.
						list.Add(ri.Key, ri.Value);
					}
					return list;
				}
				// An empty list gives null rather than an empty SortedList, so callers must check
				// for null.
				return null;
			}
		}
	}
	

	
	/// <summary>
	/// AdditionalInfo is an information item with a key and a value
	/// </summary>
	public class additionalInfo
	{
		private string m_infoName;
		private string m_infoValue;

		public additionalInfo()
		{
		}
		/// <summary>
		/// Create a new AdditioonalInfo item
		/// </summary>
		/// <param name="infoName">Key</param>
		/// <param name="value">Value</param>
		/// 
		public additionalInfo(string infoName, string value)
        {
            m_infoName = infoName;
            m_infoValue = value;
        }

		/// <summary>
		/// xml name of the key
		/// </summary>
		[XmlElement("InfoName")]
		public string InfoName
		{
			get{return m_infoName;}
			set{m_infoName = value;}
		}

		/// <summary>
		/// xml Value
		/// </summary>
		[XmlElement("InfoValue")]
		public string InfoValue
		{
			get{return m_infoValue;}
			set{m_infoValue = value;}
		}
	}

	/// <summary>
	/// AdditionalInfos is a list with additional informations (key and value)
	/// </summary>
	public class additionalInfos : List<additionalInfo>
	{
		/// <summary>
		/// Create a file with additional informations
		/// </summary>
		public additionalInfos()
		{
		}

		/// <summary>
		/// Add a new information item to the list
		/// </summary>
		/// <param name="infoName">Key</param>
		/// <param name="infoValue">Value</param>
		/// <returns>Returns the new number of items in this list</returns>
		public int AddInfo(string infoName, string infoValue)
		{
			// A pair with a null or empty name or value is silently dropped. The returned count
			// then stays the same, which lets callers detect the skip.
			if (!string.IsNullOrEmpty(infoName) && !string.IsNullOrEmpty(infoValue))
			{
				additionalInfo ai = new additionalInfo(infoName, infoValue);
				base.Add(ai);
			}
			return this.Count;
		}

		/// <summary>
		/// Genereting a special SortedList for autotest case (TestBedingung) with all informations
		/// </summary>
		public SortedList<string, string> AdditionalInfoList
		{
			get
			{
				if (this.Count > 0)
				{
					SortedList<string,string> list = new SortedList<string,string>();
					foreach (additionalInfo ai in this)
					{
						// SortedList.Add throws ArgumentException when two items share an
						// InfoName, and ArgumentNullException when an InfoName is null. A file
						// read by the serializer can contain either case, because AddInfo's filter
						// does not run during deserialization.
						list.Add(ai.InfoName, ai.InfoValue);
					}
					return list;
				}
				return null;
			}
		}

        /// <summary>
        /// Returns an AdditionalInfo string as Format NAME|VALUE^NAME|VALUE^... 
        /// </summary>
        public string AdditionalInfoStr
        {
            get
            {
                if(this.Count > 0)
                {
                    string returnStr = string.Empty;

                    foreach(additionalInfo ai in this)
                    {
                        //format NAME|VALUE^NAME|VALUE^... 
                        returnStr += string.Format("{0}|{1}^", ai.InfoName, ai.InfoValue);
                    }

                    // Example: items (A,1) and (B,2) build "A|1^B|2^", and the trailing caret is
                    // cut to give "A|1^B|2". Names or values that contain '|' or '^' are written
                    // unchanged, so a reader splitting on those characters gets extra fields.
                    if(returnStr != string.Empty)
                    {
                        if(returnStr.EndsWith("^"))
                        {
                            returnStr = returnStr.Remove(returnStr.Length - 1, 1);
                        }
                    }
                    return returnStr;
                }
                return string.Empty;
            }
        }
	}
	
	/// <summary>
	/// Module
	/// </summary>
	public class module
	{
		private string m_moduleName;
		private string m_versionTarget;

		/// <summary>
		/// Create a new module
		/// </summary>
		public module()
		{
		}
		/// <summary>
		/// Create a new module
		/// </summary>
		/// <param name="moduleName">Name of the module</param>
		/// <param name="versionTarget">version the modul must have</param>
		public module(string moduleName, string versionTarget)
        {
            m_moduleName = moduleName;
            m_versionTarget = versionTarget;
        }
		
		/// <summary>
		/// XmlElement for module name
		/// </summary>
		[XmlElement("Modulename")]
		public string ModuleName
		{
			get{return m_moduleName;}
			set{m_moduleName = value;}
		}

		/// <summary>
		/// XmlVersionTarget for module version
		/// </summary>
		[XmlElement("Versiontarget")]
		public string VersionTarget
		{
			get{return m_versionTarget;}
			set{m_versionTarget = value;}
		}
	}
	
	/// <summary>
	/// Handling together all modules
	/// </summary>
	public class modules : List<module>
	{		
		/// <summary>
		/// Collection with all modules
		/// </summary>
		public modules()
		{
		}
		/// <summary>
		/// Add a new module to a list of modules
		/// </summary>
		/// <param name="moduleName">modulename</param>
		/// <param name="versionTarget">target version the modul must have</param>
		/// <returns>New count of modules in the collection</returns>
		public int AddModule(string moduleName, string versionTarget)
		{
			// A module is only added when both name and version are non-empty. Otherwise the count
			// is returned unchanged.
			if (!string.IsNullOrEmpty(moduleName) && !string.IsNullOrEmpty(versionTarget))
			{
				module mo = new module(moduleName, versionTarget);
				base.Add(mo);
			}
			return this.Count;
		}
		/// <summary>
		/// Make a sortedlist a generic type from the current modules-list
		/// </summary>
		public SortedList<string, string> ModuleList
		{
			get
			{
				if (this.Count > 0)
				{
					SortedList<string,string> list = new SortedList<string,string>();

					foreach (module m in this)
					{
						// A duplicate or null module name throws here. AddModule blocks null and
						// empty names but not duplicates.
						list.Add(m.ModuleName, m.VersionTarget);
					}
					return list;
				}
				return null;
			}
		}
	}
	
	/// <summary>
	/// update-Tag for Modulecontrol
	/// </summary>
	public class update
	{
		/// <summary>
		/// The field stays null until InitContentData, AddModule or the serializer sets it. A null
		/// list is left out when the file is written.
		/// </summary>
		private modules m_mods;

		/// <summary>
		/// Creates a default update element
		/// </summary>
		public update()
		{
		}
		/// <summary>
		/// Initialize all update informations
		/// </summary>
		public void InitContentData()
		{
			m_mods = new modules();
		}
		/// <summary>
		/// Add a module to the list
		/// </summary>
		/// <param name="modulename">Name of the module</param>
		/// <param name="versionTarget">Version the module must have</param>
		/// <returns>New number of items moduels in the list</returns>
		public int AddModule(string modulename, string versionTarget)
		{
			// The list is created on first use, so modules can be added even when InitContentData
			// was never called.
			if (m_mods == null)
			{
				m_mods = new modules();
			}
			m_mods.AddModule(modulename, versionTarget);
			return m_mods.Count;
		}
		/// <summary>
		/// XmlArrayItem list for modules
		/// </summary>
		[XmlArray("Modules")]
		[XmlArrayItem("Module", typeof(module))]
		public modules Modules
		{
			get{return m_mods;}
			set{m_mods = value;}
		}
	}
	
	/// <summary>
	/// Simple html format page
	/// </summary>
	public class simplePage
	{
		private string m_content;
		
		/// <summary>
		/// Create simple page container
		/// </summary>
		public simplePage()
		{
		}
		/// <summary>
		/// Create simple page container
		/// </summary>
		/// <param name="content">content of page very simple</param>
		public simplePage(string content)
		{
            m_content = content;
		}
		
		/// <summary>
		///	XmlElement of content
		/// </summary>
		[XmlElement("Content")]
		public string Content
		{
			get{return m_content;}
			set{m_content = value;}
		}
	}
	
	/// <summary>
	/// Element with html-content
	/// </summary>
	public class page
	{
		private string m_pageName;
		private string m_pageContent;
		/// <summary>
		/// This stays null unless set, so a page without ReplaceItems has no list to read.
		/// </summary>
		private replaceItems m_repaceItems;
		private bool m_scrollBars = false;
		private bool m_isHtmlContent = false;
		private string m_resourceName;

		/// <summary>
		/// Width and height start from the configured defaults. Pages built with the two-argument
		/// constructor, or read from XML without these attributes, keep them.
		/// </summary>
		private uint m_width = ConfigFileParams.DefaultValues.DEFAULT_WIDTH;
		private uint m_height = ConfigFileParams.DefaultValues.DEFAULT_HEIGHT;

		/// <summary>
		/// create new page container element
		/// </summary>
		public page()
		{
		}

		/// <summary>
		/// create new page container element
		/// </summary>
		/// <param name="pageName"></param>
		/// <param name="pageContent"></param>
		public page(string pageName, string pageContent)
        {
            m_pageName = pageName;
            m_pageContent = pageContent;
        }

		/// <summary>
		/// create new page container element
		/// </summary>
		/// <param name="pageName">Name of the page</param>
		/// <param name="pageContent">pagecontent in CDATA</param>
		/// <param name="with">width of window</param>
		/// <param name="height">height of window</param>
		/// <param name="scrollBars">yes/no</param>
		public page(string pageName, string pageContent, uint with, uint height, bool scrollBars)
        {
            m_pageName = pageName;
            m_pageContent = pageContent;
            m_width = with;
            m_height = height;
            m_scrollBars = scrollBars;
        }

		/// <summary>
		/// Check if the pagename ends with htm or html (to show it later at Navigation)
		/// </summary>
		[XmlIgnore]
		public bool IsHtmlContent
		{
			get
			{
			    if (!string.IsNullOrEmpty(m_pageName))
			    {
			        // The comparison ignores case, so "Index.HTML" counts as html and "page.htmlx"
			        // does not. The result is recomputed from PageName on every read.
			        m_isHtmlContent = (m_pageName.ToLower().EndsWith(".htm") || m_pageName.ToLower().EndsWith(".html"));
			        return m_isHtmlContent;
			    }
			    return false;
			}
		}

		/// <summary>
		/// size
		/// </summary>
		[XmlAttribute("height")]
		public uint Height
		{
			get{return m_height;}
			set{m_height = value;}
		}

		/// <summary>
		/// size
		/// </summary>
		[XmlAttribute("width")]
		public uint Width
		{
			get{return m_width;}
			set{m_width = value;}
		}

		/// <summary>
		/// XmlAttribute to set scrollbar on or off
		/// </summary>
		[XmlAttribute("scrollbars")]
		public bool ScrollBars
		{
			get{return m_scrollBars;}
			set{m_scrollBars = value;}
		}

		/// <summary>
		/// Name of the page
		/// </summary>
		[XmlElement("PageName")]
		public string PageName
		{
			get{return m_pageName;}
			set{m_pageName = value;}
		}
		
		/// <summary>
		/// content of the pagename or direct content
		/// </summary>
		[XmlElement("PageContent")]
		public string PageContent
		{
			get{return m_pageContent;}
			set{m_pageContent = value;}
		}

		/// <summary>
		/// sub folder the page's files are written to
		/// </summary>
		[XmlElement("LocationDirectory")]
		public string LocationDirectory;

		/// <summary>
		/// Name of the content 
		/// </summary>
		[XmlElement("ResourceName")]
		public string ResourceName
		{
			get { return m_resourceName; }
			set { m_resourceName = value;}
		}

		/// <summary>
		/// Xml items of replace items
		/// </summary>
		[XmlArray("ReplaceItems")]
		[XmlArrayItem("ReplaceItem", typeof(replaceItem))]
		public replaceItems ReplaceItems
		{
			get{return m_repaceItems;}
			set{m_repaceItems = value;}
		}
	}
	
	/// <summary>
	/// multiple pages
	/// </summary>
	public class pages: List<page>
    {
	    /// <summary>
		/// Create new page list
		/// </summary>
		public pages()
		{
		}

	    /// <summary>
		/// Add new page
		/// </summary>
		/// <param name="pageName">name of page (also it can't change)</param>
		/// <param name="pageContent">Content of this page can be html</param>
		/// <returns>count of pagelist</returns>
	    public int AddPage(string pageName, string pageContent)
	    {
	        // No check is made for an existing page with the same name, so duplicate names can
	        // coexist in the list.
	        page newPage = new page(pageName, pageContent);
	        base.Add(newPage);
	        return this.Count;
	    }

	    /// <summary>
		/// Add new page
		/// </summary>
		/// <param name="pageName">name of page (also it can't change)</param>
		/// <param name="pageContent">Content of this page can be html</param>
		/// <param name="width">widht of window</param>
		/// <param name="height">height of window</param>
		/// <param name="scrollBars">true =scrollbars</param>
		/// <returns>count of pagelist</returns>
	    public int AddPage(string pageName, string pageContent, uint width, uint height, bool scrollBars)
	    {
	        page newPage = new page(pageName, pageContent, width, height, scrollBars);
	        base.Add(newPage);
	        return this.Count;
	    }
	}

	/// <summary>
	/// ErrorMessages are special error messages in case something goes wrong
	/// </summary>
	public class errorMessages
	{
#pragma warning disable 0414
	    private string m_navigationError = "";
#pragma warning restore 0414

	    /// <summary>
		/// Create new special error message widget
		/// </summary>
		public void ErrorMessages()
		{
		}


		/// <summary>
		/// Xml for NavigationError
		/// </summary>
		[XmlElement("NavigationError")]
		public string NavigationError
		{
			get{return m_navigationError;}
			set{m_navigationError = value;}
		}

		/// <summary>
		/// This is written as the "type" attribute and defaults to 0 when the attribute is absent.
		/// </summary>
		private uint m_type = 0;
		/// <summary>
		/// Xml Type
		/// </summary>
		[XmlAttribute("type")]
		public uint Type
		{
			get{return m_type;}
			set{m_type = value;}
		}

        /// <summary>
        /// Creates a key,value SortedList from this errormessage
        /// </summary>
        [XmlIgnore]
        public SortedList<string, string> ErrorList
		{
			get
			{
				SortedList<string, string> list = new SortedList<string, string>();
				// The list always holds exactly one key, and a null or empty text is stored as
				// String.Empty so lookups never return null.
				list.Add("NavigationError", (string.IsNullOrEmpty(m_navigationError) ? String.Empty : m_navigationError)); 
				return list;
			}
		}
	}
	
	/// <summary>
	/// Product-informations
	/// </summary>
	public class product
	{
		private string m_name;
		private string m_fullName;
		private string m_reg;
		private string m_source;
		private string m_serial;
		private string m_distChannel;
		private string m_wkz;
		private string m_updateProduct;
		private string m_errorPageName;
		private string m_registrationPageName;
		private string m_resDllName;
		private string m_captionText;
		private string m_cancelMessage;
		private string m_cancelTitle;
		private string m_serialSearchOrder;
		private SerialSearchEnum m_serialSearchType;
		private string m_autoStartStr;


		//additional informations
		private additionalInfos m_addInfos;
		
		/// <summary>
		/// Create a new product tag
		/// </summary>
		public product()
		{
		}
		/// <summary>
		/// Create a new product-container tag with its informations
		/// </summary>
		/// <param name="name"></param>
		/// <param name="fullName"></param>
		/// <param name="regKey"></param>
		/// <param name="source"></param>
		/// <param name="serial"></param>
		/// <param name="distChannel"></param>
        /// <param name="wkz"></param>
		/// <param name="updateProduct"></param>
		/// <param name="errorPageName"></param>
		/// <param name="registrationPageName"></param>
		/// <param name="resDllName"></param>
		/// <param name="captionText"></param>
		/// <param name="cancelMessage"></param>
		/// <param name="cancelTitle"></param>
		public product(string name, string fullName, string regKey, string source, string serial, string distChannel, string wkz, string updateProduct, string errorPageName, string registrationPageName, string resDllName, string captionText, string cancelMessage, string cancelTitle)
        {
            // Only this constructor sets SerialSearchOrder and AutoStartStr to empty strings. The
            // parameterless one, used by the serializer, leaves them null until the file supplies
            // them. Both values read as the defaults either way.
            m_name = name;
            m_fullName = fullName;
            m_reg = regKey;
            m_source = source;
            m_serial = serial;
            m_distChannel = distChannel;
            Wkz = wkz;
            m_updateProduct = updateProduct;
            m_errorPageName = errorPageName;
            m_registrationPageName = registrationPageName;
            m_resDllName = resDllName;
            m_captionText = captionText;
            m_cancelMessage = cancelMessage;
            m_cancelTitle = cancelTitle;
            m_serialSearchOrder = string.Empty;
            m_autoStartStr = string.Empty;
            m_serialSearchType = SerialSearchEnum.SerialSearchGlcConfig;

        }


		/// <summary>
		/// Returns a ENUM depending of the Serial search string (according to the SHG)
		/// </summary>
		/// <param name="serialSearchStr">The serial search string as xml import</param>
		/// <returns>Returns the equivalent enum of the search order string. The default is the same as no given (Serach in GLC first and then in Config)</returns>
		private SerialSearchEnum GetSerialSearchType(string serialSearchStr)
		{
			if (serialSearchStr == null)
				return SerialSearchEnum.SerialSearchGlcConfig;

			string ss = serialSearchStr.ToLower().Trim();

			// Example: " Config, GLC " is lowered and trimmed to "config, glc" and split into
			// ["config", " glc"]. Each part is trimmed again before it is compared, so it yields
			// SerialSearchConfigGlc. Only the first two entries are ever read, so
			// "glc,config,none" still maps to SerialSearchGlcConfig.
			string [] sa = ss.Split(new char[]{','});

			//handle default search order sheme
			if (sa.Length == 0 || sa[0].Trim() == "default"
				|| (sa.Length > 1 && sa[0].Trim() == "glc" && sa[1].Trim() == "config"))
				return SerialSearchEnum.SerialSearchGlcConfig;
			if (sa.Length == 1 && sa[0].Trim() == "glc")
				return SerialSearchEnum.SerialSearchGlc;			
			if (sa.Length == 1 && sa[0].Trim() == "config")
				return SerialSearchEnum.SerialSearchConfig;
			if (sa.Length == 1 && sa[0].Trim() == "none")
				return SerialSearchEnum.SerialSearchNone;
			if (sa.Length > 1 && sa[0].Trim() == "config" && sa[1].Trim() == "glc")
				return SerialSearchEnum.SerialSearchConfigGlc;

			// Anything not matched above falls back to GLC first, then config. This covers an
			// empty string, whose only part is "", and unknown words such as "registry".
			return SerialSearchEnum.SerialSearchGlcConfig;


			
		}

		public void InitProductData()
		{
			if (m_addInfos == null)
			{
				m_addInfos = new additionalInfos();
			}
		}

		public int AddInfo(string infoName, string infoValue)
		{
			// The info list is created on first use, so AddInfo works on a product built by either
			// constructor.
			if (m_addInfos == null)
			{
				this.InitProductData();
			}
			return m_addInfos.AddInfo(infoName, infoValue);
		}

		[XmlElement("Name")]
		public string Name
		{
			get{return m_name;}
			set{m_name = value;}
		}

		[XmlElement("FullName")]
		public string FullName
		{
			get{return m_fullName;}
			set{m_fullName = value;}
		}

		[XmlElement("RegKey")]
		public string RegKey
		{
			get{return m_reg;}
			set{m_reg = value;}
		}

		[XmlElement("Source")]
		public string Source
		{
			get{return m_source;}
			set{m_source = value;}
		}

		[XmlElement("Serial")]
		public string Serial
		{
			get{return m_serial;}
			set{m_serial = value;}
		}

		[XmlElement("Wkz")]
		public string Wkz
		{
			get { return m_wkz; }
			set { m_wkz = value; }
		}

		[XmlElement("DistChannel")]
		public string DistChannel
		{
			// With no DistChannel of its own, the product reports Wkz. The fallback is evaluated
			// on each read, so the order in which the two are set does not matter. The serializer
			// also writes this fallback value into the DistChannel element.
			get
			{
				if (string.IsNullOrEmpty(m_distChannel))
				{
				    return Wkz;
				}
				return m_distChannel;
			}
			set{m_distChannel = value;}
		}

		[XmlElement("UpdateProduct")]
		public string UpdateProduct
		{
			get{return m_updateProduct;}
			set{m_updateProduct = value;}
		}

		[XmlElement("ErrorPageName")]
		public string ErrorPageName
		{
			get{return m_errorPageName;}
			set{m_errorPageName = value;}
		}

		[XmlElement("RegistrationPageName")]
		public string RegistrationPageName
		{
			get{return m_registrationPageName;}
			set{m_registrationPageName = value;}
		}

		/// <summary>
		/// The XML element is named ResourceName although the property is ResDllName. Files must
		/// use the element name.
		/// </summary>
		[XmlElement("ResourceName")]
		public string ResDllName
		{
			get{return m_resDllName;}
			set{m_resDllName = value;}
		}

		[XmlElement("CaptionText")]
		public string CaptionText
		{
			get{return m_captionText;}
			set{m_captionText = value;}
		}

		[XmlElement("CancelMessage")]
		public string CancelMessage
		{
			get{return m_cancelMessage;}
			set{m_cancelMessage = value;}
		}

		[XmlElement("CancelTitle")]
		public string CancelTitle
		{
			get{return m_cancelTitle;}
			set{m_cancelTitle = value;}
		}

		/// <summary>
		/// The Additionals element is only written when the list exists, either through
		/// InitProductData, AddInfo or a loaded file.
		/// </summary>
		[XmlArray("Additionals")]
		[XmlArrayItem("Additional", typeof(additionalInfo))]
		public additionalInfos AdditionalInfos
		{
			get{return m_addInfos;}
			set{m_addInfos = value;}
		}

		[XmlElement("SerialSearchOrder")]
		public string SerialSearchOrder
		{
			get { return m_serialSearchOrder; }
			set { m_serialSearchOrder = value; }
		}

		/// <summary>
		/// Returns the corresponding enum type for the serrialSearchOrder
		/// </summary>
		[XmlIgnore]
		public SerialSearchEnum SerialSearchType
		{
			// The getter re-parses SerialSearchOrder on every read. Changing SerialSearchOrder
			// therefore changes the result right away.
			get { return GetSerialSearchType(this.SerialSearchOrder) ; }
			set { m_serialSearchType = value; }
		}


		[XmlElement("AutoStart")]
		public string AutoStartStr
		{
			get{return m_autoStartStr;}
			set{m_autoStartStr = value;}
		}

		[XmlIgnore]
		public bool AutoStart
		{
			get
			{
				// don't auto start by default
				if (string.IsNullOrEmpty(m_autoStartStr))
				{
				    return false;
				}
			    return (m_autoStartStr.Trim().ToLower() == "1" || m_autoStartStr.Trim().ToLower() == "yes" || m_autoStartStr.Trim().ToLower() == "ja");
			}
		}
	}

	/// <summary>
	/// A class for the TIC info file of this plugin
	/// </summary>
	[XmlRoot("Info")]
	public class InfoCfg
	{
#pragma warning disable 0414
	    private product m_product;
	    private update m_update;
#pragma warning restore 0414
	    private errorMessages m_errorMessages = null;
	    private pages m_pages;
	    private simplePage m_defaultPage;
	    private simplePage m_errorPage;
		
		
		/// <summary>
		/// Initializes a simple info cfg file. All subclasses are initialized
		/// This serves as a basis for all info file output
		/// </summary>
		public void InitContentData()
		{

			// This replaces any product, update, pages and default or error page already held, so
			// calling it after loading a file discards that content.
			m_product = new product();
		
			m_product.InitProductData();

			// ErrorMessages is not created here and stays null, so XmlSerializer leaves the
			// ErrorMessages element out of the written file.
			m_update = new update();
			m_update.InitContentData();

			m_pages = new pages();
			m_defaultPage = new simplePage();
			m_errorPage = new simplePage();

		}


		/// <summary>
		/// InitContentData, or a deserialized Update element, must come first. Otherwise m_update
		/// is null and this call throws NullReferenceException.
		/// </summary>
		public int AddModule(string moduleName, string versionTarget)
		{
			return m_update.AddModule(moduleName, versionTarget);
		}

		/// <summary>
		/// This needs m_pages from InitContentData or from a Pages element in the file. Otherwise
		/// it throws NullReferenceException.
		/// </summary>
		public int AddPage(string pageName, string pageContent)
		{
			return m_pages.AddPage(pageName, pageContent);
		}

		/// <summary>
		/// This needs m_product from InitContentData or from the file.
		/// </summary>
		public int AddInfo(string infoName, string infoValue)
		{
			return m_product.AddInfo(infoName, infoValue);
		}

		/// <summary>
		/// Parameters are assigned straight to the product, so null values are kept. An empty
		/// distChannel later reads back as the given wkz.
		/// </summary>
		public void SetProductData(string name, string fullName, string distChannel, string regKey, string serial, string source, string updateProduct, string wkz)
		{
			m_product.Name = name;
			m_product.FullName = fullName;
			m_product.DistChannel = distChannel;
			m_product.RegKey = regKey;
			m_product.Serial = serial;
			m_product.Source = source;
			m_product.UpdateProduct = updateProduct;
			m_product.Wkz = wkz;

		}

		/// <summary>
		/// m_defaultPage must exist before this call, from InitContentData or from the file.
		/// </summary>
		public void SetDefaultPage(string content)
		{
			m_defaultPage.Content = content;
		}

		public void SetErrorPage(string content)
		{
			m_errorPage.Content = content;
		}


	    /// <summary>
		/// XmlElement to get the product
		/// </summary>
		[XmlElement("Product")]
		public product Product
		{
			get{return m_product;}
			set{m_product = value;}
		}

		/// <summary>
		/// XmlElement to get the update element
		/// </summary>
		[XmlElement("Update")]
		public update Update
		{
			get{return m_update;}
			set{m_update = value;}
		}

		/// <summary>
		/// XmlElement to get the ErrorMessages element
		/// </summary>
		[XmlElement("ErrorMessages")]
		public errorMessages ErrorMessages
		{
			get{return m_errorMessages;}
			set{m_errorMessages = value;}
		}

		/// <summary>
		/// XmlElement to get the actual default page
		/// </summary>
		[XmlElement("DefaultPage")]
		public simplePage DefaultPage
		{
			get{return m_defaultPage;}
			set{m_defaultPage = value;}
		}

		/// <summary>
		/// XmlElement to get the error page
		/// </summary>
		[XmlElement("ErrorPage")]
		public simplePage ErrorPage
		{
			get{return m_errorPage;}
			set{m_errorPage = value;}
		}

		/// <summary>
		/// XmlElement to get the pages
		/// </summary>
		[XmlArray("Pages")]
		[XmlArrayItem("Page", typeof(page))]
		public pages Pages
		{
			get{return m_pages;}
			set{m_pages = value;}
		}
	}
}
