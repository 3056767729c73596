using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Security;

namespace Rendazo.Zalbenix
{
	namespace Xml
	{		
		//********************************************

		/// <summary>
		/// Xml Handler for XML data - like ZALBENIX data
		/// 
		/// Providing base methods for Loading and validating Xml Documents
		/// </summary>
		public class XmlHandler
		{
			//-- Local Constants
			private const string	INIT_XML = "<?xml version='1.0'?>" +
												"<root/>";



			//-- Local variables
			protected XmlDocument	m_xmlDocument;
			protected string		m_lastError = string.Empty;
			protected bool			m_deserialized;
			protected SecureString	m_password = new SecureString();
			protected string		m_namespacePrefix;
			protected string		m_internalPrefix;
			protected bool			m_xmlLoaded;
			private bool			m_xmlValidated;
			protected XmlDeclaration m_xmlDeclaration;
			private string			m_namespaceUri;

			//-------------------------------------------------------------
			#region Constructor

			/// <summary>
			/// Constructor
			/// </summary>
			public XmlHandler()
			{
				//-- Initialize Data Handling
				m_xmlDocument = new XmlDocument();
				m_xmlDocument.XmlResolver = null;
				Reset();
			}
			#endregion
			//-------------------------------------------------------------

			#region ** virtuall methods **
			//-------------------------------------------------------------
			// virtual methods

			/// <summary>
			/// Xml Serializer
			/// Will be overwritten in derived class
			/// </summary>
			/// <returns></returns>
			public virtual bool Serialize(string fileName)
			{
				return false;
			}

			/// <summary>
			/// XML deserialization
			/// (reads data from xml structure into object)
			/// ....
			/// 
			/// </summary>
			/// <returns></returns>
			public virtual bool Deserialize()
			{
				return false;
			}
			#endregion
			//-------------------------------------------------------------
			#region *** protected methods ***

			//--
			//-- protected methods

			protected void SetLastError(string lastErrorStr)
			{
				m_lastError = lastErrorStr;
			}

			protected void SetLastError(Exception e)
			{
				m_lastError = e.Message;
			}

			protected void GetSchemaInfo()
			{
				m_namespacePrefix = string.Empty;
				XmlNode rootNode = m_xmlDocument.DocumentElement;
				XmlNode firstElement = rootNode.SelectSingleNode("*");
				// The namespace comes from the root's first child element when there is one, and
				// from the root only otherwise. A root with no namespace whose children use one
				// therefore yields the children's namespace.
				m_namespaceUri = (firstElement != null) ? firstElement.NamespaceURI : rootNode.NamespaceURI;
				
				if (m_namespaceUri != string.Empty)
				{
					// A namespace declared as the default has an empty prefix. It is given the
					// name zalbenix because XPath 1.0 cannot match a default namespace without a
					// prefix.
					m_namespacePrefix = rootNode.GetPrefixOfNamespace(m_namespaceUri); 
					if(m_namespacePrefix == string.Empty)
					{
						m_namespacePrefix = "zalbenix";
					}
					// This prefix is prepended to names in the "//" queries. Example: a default
					// namespace gives "//zalbenix:Item". Without a namespace it stays empty and
					// names match unqualified.
					m_internalPrefix = m_namespacePrefix + ":";
				}
			}

			//
			// ------------------------------------------
			// extract local version of Xml encoding
			// ------------------------------------------
			protected void GetXmlDecaration()
			{
				// After INIT_XML the first child is its declaration. A loaded document without a
				// declaration starts with another node, so this becomes null and XmlEncoding falls
				// back to UTF-8.
				if (m_xmlDocument.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
				{
					m_xmlDeclaration = (XmlDeclaration)(m_xmlDocument.FirstChild);
				}
				else
				{
					m_xmlDeclaration = null;
				}
			}

			/// <summary>
			/// Decrypt Xml content in target node
			/// </summary>
			/// <param name="targetNode"></param>
			/// <returns></returns>
			private bool DecryptXmlContent(XmlNode targetNode)
			{
				if (targetNode == null)
					return false;

				string xmlContent;
				string dataToDecrypt = targetNode.InnerText.Trim();

				if (dataToDecrypt != string.Empty)
				{
					xmlContent = Utils.CryptoHelper.Decrypt(dataToDecrypt, m_password);
					// The decrypted text is parsed as markup, so it must be a well-formed
					// fragment. Otherwise this throws, and nothing here catches it.
					targetNode.InnerXml = xmlContent;
					return true;
				}
				return false;
			}

			#endregion
			//-------------------------------------------------------------
			#region *** public Properties and methods ***

			/// <summary>
			/// Xml document password container property
			/// </summary>
			public SecureString Password
			{
				get { return m_password; }
				set { m_password = value; }
			}


			/// <summary>
			/// holds last error message for check
			/// </summary>
			public string LastError
			{
				get { return this.m_lastError; }
			}

			/// <summary>
			/// Get namespace URI for xml document
			/// </summary>
			public string NamespaceUri
			{
				get { return m_namespaceUri; }
			}

			/// <summary>
			/// Get namespace prefix for xmp document
			/// </summary>
			public string NamespacePrefix
			{
				get { return m_namespacePrefix; }
			}


			/// <summary>
			/// Is valid xml loaded (if not, try load_from_file...)
			/// </summary>
			public bool Loaded
			{
				get { return m_xmlLoaded; }
			}

			/// <summary>
			/// Is data loaded and validated?
			/// </summary>
			public bool Validated
			{
				get { return m_xmlValidated; }
			}

			/// <summary>
			/// loaded xml document
			/// </summary>
			public XmlDocument XmlDocument
			{
				get { return m_xmlDocument; }
			}

			/// <summary>
			/// Deserialize state: has data class been filled from xml document
			/// </summary>
			public bool Deserialized
			{
				get 	{ return m_deserialized; }
			}

			/// <summary>
			/// contains xml declaration node
			/// </summary>
			public XmlDeclaration XmlDeclaration
			{
				get { return m_xmlDeclaration; }
			}

			/// <summary>
			/// gets encoding xml scheme
			/// </summary>
			public System.Text.Encoding XmlEncoding
			{
				get 
				{ 
					if (m_xmlDeclaration ==  null || string.IsNullOrEmpty(m_xmlDeclaration.Encoding))
					{
						return System.Text.Encoding.UTF8;
					}
					else
					{
						// An encoding name in the declaration that the platform does not know
						// makes GetEncoding throw.
						return System.Text.Encoding.GetEncoding(m_xmlDeclaration.Encoding);
					}
				}
			}
			#endregion

			/// <summary>
			/// reset class members
			/// </summary>
			public virtual void Reset()
			{
				m_lastError= string.Empty;
				m_xmlLoaded = false;
				m_xmlValidated = false;
				m_deserialized = false;
				m_namespaceUri = string.Empty;
				m_internalPrefix = string.Empty;
				m_namespacePrefix = string.Empty;
				// Reset puts a placeholder root in place, so DocumentElement is never null between
				// loads. Loaded stays false, so queries refuse to run on it.
				m_xmlDocument.LoadXml(INIT_XML);

				GetXmlDecaration();
			}


			//-------------------------------------------------------------
			#region * helper methods Xml Document handling
			//-------------------------------------------------------------

			/// <summary>
			/// check element XML nodes for encryption
			/// </summary>
			/// <param name="nodeName"></param>
			public void CheckForEncryption(string nodeName)
			{
				bool encrypted = false;
				// "//" searches the whole document, and only the first match is checked.
				string xpath = "//" + m_internalPrefix + nodeName;
				XmlNode node = ExecuteXmlPathQuery(xpath);

				if (node != null)
				{
					// check att type="encrypted" exists
					XmlNode typeNode = node.Attributes.GetNamedItem("type");

					if (typeNode != null)
					{
						// check encrypted
						encrypted = typeNode.Value.ToLower() == "encrypted";
					}

					// decrypt content
					if (encrypted && DecryptXmlContent( node ))
					{
						typeNode.Value = "plain";
					}
				}
			}


			#endregion
			//-------------------------------------------------------------

			//-------------------------------------------------------------
			#region *** Load Document variants ***

			/// <summary>
			/// Load xml from file
			/// </summary>
			/// <param name="xmlFilename">filename of xml document</param>
			/// <param name="rootNodeName">name of document root node for check</param>
			/// <returns>true if xml is well formed</returns>
			public bool LoadFromFile(string xmlFilename, string rootNodeName)
			{
				//-- reset XmlDocumetHandler class members
				this.Reset();
				string rootNodeMatch = string.Empty;

				try
				{
					m_xmlDocument.Load(xmlFilename);

					if (m_xmlDocument.DocumentElement != null)
					{
						// A null rootNodeName throws here and the load returns false. The
						// comparison uses LocalName, so the root's prefix is ignored.
						if (rootNodeName.Trim() != string.Empty)
						{
							//compare root node to expected root node 
							this.m_xmlLoaded = (m_xmlDocument.DocumentElement.LocalName == rootNodeName.Trim());
							if (!m_xmlLoaded)
							{
								rootNodeMatch = string.Format("Error: Xml document root element \"{0}\" not found", rootNodeName);		
								this.SetLastError(rootNodeMatch);
							}
						}
						else
						{
							//-- assume that xml is now loaded when doacument is well formed
							this.m_xmlLoaded = true;
						}
					}
					if (m_xmlLoaded)
					{
						GetSchemaInfo();
						GetXmlDecaration();
					}
				}
				catch (Exception e)
				{
					this.m_xmlLoaded = false;
					this.SetLastError(e);
				}
				return this.m_xmlLoaded;
			}


			/// <summary>
			/// Load xml from string
			/// </summary>
			/// <param name="xml"></param>
			/// <param name="rootNodeName">name of document root node for check</param>
			/// <returns>true if xml is well formed</returns>
			public bool Load(string xml, string rootNodeName)
			{
				//-- reset XmlDocumetHandler class members
				this.Reset();

				try
				{
					m_xmlDocument.LoadXml(xml);

					if (rootNodeName.Trim() != string.Empty)
					{
						this.m_xmlLoaded = (m_xmlDocument.DocumentElement != null && 
														m_xmlDocument.DocumentElement.LocalName == rootNodeName.Trim());
					}
					else
					{
						//-- assume that xml is now loaded when document is well formed
						this.m_xmlLoaded = (m_xmlDocument.DocumentElement != null);
					}

					if (m_xmlLoaded)
					{
						GetSchemaInfo();
						GetXmlDecaration();
					}
				}
				catch (Exception e)
				{
					this.m_xmlLoaded = false;
					this.SetLastError(e);
				}
				return this.m_xmlLoaded;
			}

			/// <summary>
			/// Load xml document from URI
			/// </summary>
			/// <param name="xmlLocation">URI of source</param>
			/// <param name="rootNodeName">name of document root node for check</param>
			/// <returns></returns>
			public bool Load(Uri xmlLocation, string rootNodeName)
			{
				//-- reset XmlDocumetHandler class members
				this.Reset();

				try
				{
					m_xmlDocument.Load(xmlLocation.AbsoluteUri);

					if (rootNodeName.Trim() != string.Empty)
					{
						this.m_xmlLoaded = (m_xmlDocument.DocumentElement != null && 
							m_xmlDocument.DocumentElement.LocalName == rootNodeName.Trim());
					}
					else
					{
						//-- assume that xml is now loaded when document is well formed
						this.m_xmlLoaded = (m_xmlDocument.DocumentElement != null);
					}

					if (m_xmlLoaded)
					{
						GetSchemaInfo();
						GetXmlDecaration();
					}
				}
				catch (Exception e)
				{
					this.m_xmlLoaded = false;
					this.SetLastError(e);
				}
				return this.m_xmlLoaded;
			}

			#endregion
			//-------------------------------------------------------------
			#region ***  Validate xml documents ***
			//-------------------------------------------------------------

			/// <summary>
			/// Validate loaded Xml Document against xml schema
			/// </summary>
			/// <param name="schemaLocation">Path to schema file</param>
			/// <returns>true when all is ok</returns>
			public bool Validate(string schemaLocation)
			{
				// Validated is cleared first, so a call that fails for any reason leaves it false.
				this.m_xmlValidated = false;
				if (!this.m_xmlLoaded)
				{
					SetLastError("Kein Xml Dokument definiert. Validate() kann nicht durchgeführt werden.");
					return false;
				}

				// Ok, go..!
				XMLValidator validator = new XMLValidator();
				Uri schemaUri;
				// A location that is not an absolute URI is taken as a file path, relative to the
				// current directory.
				if (!Uri.TryCreate(schemaLocation, UriKind.Absolute, out schemaUri))
				{
					schemaUri = new Uri(System.IO.Path.GetFullPath(schemaLocation));
				}
				// When a namespace was found, the validator adds an xmlns declaration to the root
				// of m_xmlDocument itself. The loaded document is therefore changed by validating
				// it.
				m_xmlValidated = validator.Validate(m_xmlDocument,
					schemaUri,
					m_namespaceUri,
					m_namespacePrefix);

				if (!m_xmlValidated)
				{
					SetLastError(validator.ErrorMessage);
					return false;
				}

                return m_xmlValidated;
			}

			#endregion
			//-------------------------------------------------------------

			/// <summary>
			/// search xml document by xml path query
			/// - document root node will be used as target node
			/// </summary>
			/// <param name="xpathExpr">xpath</param>
			/// <returns></returns>
			public XmlNode ExecuteXmlPathQuery(string xpathExpr)
			{
				return ExecuteXmlPathQuery(m_xmlDocument.DocumentElement, xpathExpr);
			}

			/// <summary>
			/// search xml document by xml path query and a given target node
			/// </summary>
			/// <param name="targetNode">node for parent sub-query</param>
			/// <param name="xpathExpr">xpath expression</param>
			/// <returns></returns>
			public XmlNode ExecuteXmlPathQuery(XmlNode targetNode, string xpathExpr)
			{
				// check if document loaded
				if (!m_xmlLoaded)
				{
					SetLastError("Kein Xml Dokument definiert. Xpath query kann nicht durchgeführt werden.");
					return null;
				}

				XmlNamespaceManager nsMan = new XmlNamespaceManager(m_xmlDocument.NameTable);
				nsMan.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
				nsMan.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");
				if (m_namespaceUri != string.Empty)
				{
					// This is the same prefix GetSchemaInfo chose, so queries built with
					// m_internalPrefix resolve against the document's namespace.
					nsMan.AddNamespace(m_namespacePrefix, m_namespaceUri);
				}

				try
				{
					return targetNode.SelectSingleNode(xpathExpr, nsMan);
				}
				catch (Exception e)
				{
					this.SetLastError(e);
					return null;
				}
			}

			public XmlNode GetNodeByName(string nodeName)
			{
				string xpathStr = string.Empty;

				if (nodeName.Trim() != string.Empty )
				{
					xpathStr = "//" + m_internalPrefix + nodeName;
					return ExecuteXmlPathQuery(xpathStr);
				}
				else
				{
					return m_xmlDocument.DocumentElement;
				}
			}

			/// <summary>
			/// Return XmlNode text as string or  null when no node text found
			/// </summary>
			public string GetNodeText(XmlNode aNode)
			{
				if (aNode == null)
					return null;

				if (aNode.NodeType == XmlNodeType.Text)
				{
					return aNode.InnerText;
				}
				else
				{
					// Only the first direct Text child counts. CDATA and whitespace nodes are
					// other node types and are skipped.
					for (int j = 0; (j < aNode.ChildNodes.Count); j++)
					{
						if (aNode.ChildNodes[j].NodeType == XmlNodeType.Text)
						{
							return aNode.ChildNodes[j].InnerText;
						}
					}
				}
				return null;
			}

			//
			//------------------------------------------
			// n-Fache rekursive schleife des Baumes
			//------------------------------------------
			public int WalkNodes(SortedList<string, string> nodesInfo, XmlNode aRootNode)
			{
				// Only elements are walked, so passing the XmlDocument node itself collects
				// nothing. Pass DocumentElement instead.
				if ((aRootNode != null) && (aRootNode.NodeType == XmlNodeType.Element))
				{
					string nodeText = this.GetNodeText(aRootNode);
					if (nodeText != null)
					{
						if (nodesInfo.ContainsKey(aRootNode.Name))
						{ 
							//* name already exists ->  add text to existing content
							nodesInfo[aRootNode.Name] = nodesInfo[aRootNode.Name] + "|" + nodeText;
						}
						else
						{ 
							//* otherwise create new sortedlist entry
							nodesInfo.Add(aRootNode.Name, nodeText);
						}
					}
					if (aRootNode.HasChildNodes)
					{
						for (int i = 0; (i < aRootNode.ChildNodes.Count); i++)
						{
							WalkNodes(nodesInfo, aRootNode.ChildNodes.Item(i));
						}
					}
				}
				// This counts distinct names, including entries already in the list when it was
				// passed in.
				return nodesInfo.Count;
			}

		}
	}
}
