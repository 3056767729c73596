/*
 * Reads an XML island embedded in an element of an HTML page, checks that its root is metasystem,
 * and exposes its content in two ways. The first is raw name/value lists read straight from the
 * DOM. The second is a Content object built by XmlSerializer. LoadFromDoc has to succeed first,
 * because it sets the inherited loaded flag that the raw readers and Deserialize check.
 * Deserialize then fills m_contentData and sets the deserialized flag that the typed readers need,
 * and Serialize writes that object back to a file. Failures are reported through SetLastError and
 * a false return; RemoveNode is the one member that throws instead.
 */
using System;
using Rendazo.LansaLin;
using Rendazo.Plugin;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using mshtml;
using Rendazo.Zalbenix.Xml;

namespace Rendazo.LorleVan
{
  public class BdmscEmbeddedXmlHandler : XmlHandler
  {
    /// <summary>
    /// LoadFromDoc lowercases the root's local name before comparing, so a root such as MetaSystem
    /// is accepted too.
    /// </summary>
    private const string ROOT_NODENAME = "metasystem";
    /// <summary>
    /// Only Deserialize assigns this field, so it stays null until a deserialization succeeds;
    /// Serialize refuses to run while it is null.
    /// </summary>
    private Content m_contentData = null;

    public BdmscEmbeddedXmlHandler()
    {}

    /// <summary>
    /// Fills the inherited password with a fixed default only when it is empty, then marks it
    /// read-only.
    /// </summary>
    private void GetDefaultPassword()
    {
      if(m_password.Length == 0)
      {
        m_password.Clear();
        m_password.AppendChar('C');
        m_password.AppendChar('H');
        m_password.AppendChar('A');
        m_password.AppendChar('N');
        m_password.AppendChar('G');
        m_password.AppendChar('E');
        m_password.AppendChar('_');
        m_password.AppendChar('M');
        m_password.AppendChar('E');
        m_password.MakeReadOnly();
      }
    }

    /// <summary>
    /// The base reset runs first, so the default is applied only if the base reset left the
    /// password empty.
    /// </summary>
    public override void Reset()
    {
      base.Reset();
      GetDefaultPassword();
    }

    /// <summary>
    /// Returns true only when the element exists, its trimmed inner HTML parses as XML and the root
    /// is metasystem. A missing element or a wrong root returns whatever loaded flag Reset left; a
    /// parse error clears the flag.
    /// </summary>
    public bool LoadFromDoc(HTMLDocument htmlDoc, string xmlId)
    {
      Reset();

      IHTMLElement xmlElement = ((DispHTMLDocument)htmlDoc).getElementById(xmlId);
      if(xmlElement != null)
      {
        try
        {
          // The inner HTML is trimmed because LoadXml rejects any text before an XML declaration.
          m_xmlDocument.LoadXml(xmlElement.innerHTML.Trim());

          if(m_xmlDocument.DocumentElement.LocalName.ToLower() == ROOT_NODENAME)
          {
            // Schema and declaration data are read before the loaded flag is set, so an exception
            // from either one ends in the catch with the flag false.
            GetSchemaInfo();
            GetXmlDecaration();
            m_xmlLoaded = true;
            return true;
          }
          else
          {
            SetLastError("Warning: no embedded xml present " + ((DispHTMLDocument)htmlDoc).location);
          }
        }
        catch(Exception e)
        {
          m_xmlLoaded = false;
          SetLastError(e);
        }
      }

      return m_xmlLoaded;
    }

    /// <summary>
    /// Throws when nothing is loaded rather than using SetLastError. Asking for a node that does
    /// not exist does nothing.
    /// </summary>
    public void RemoveNode(string aNodename)
    {
      if (!m_xmlLoaded)
        throw new Exception("No xml document loaded");

      XmlNode node = GetNodeByName(aNodename);
      if (node != null)
      {
        node.ParentNode.RemoveChild(node);
      }
    }

    /// <summary>
    /// Needs a prior successful Deserialize. Writes four-space indented XML with a declaration in
    /// the loaded document's encoding, and replaces the file.
    /// </summary>
    public override bool Serialize(string fileName)
    {
      if (m_contentData == null) { SetLastError("No data present. Can't serialize()"); return false; }

      XmlSerializer contentSerializer = new XmlSerializer(typeof(Content));

      Encoding encoding = XmlEncoding;
      XmlWriterSettings xmlSettings = new XmlWriterSettings();
      xmlSettings.NewLineHandling = NewLineHandling.Replace;
      xmlSettings.IndentChars = "    ";
      xmlSettings.Indent = true;
      xmlSettings.Encoding = encoding;
      xmlSettings.OmitXmlDeclaration = false;

      try
      {
        using (XmlWriter xw = XmlWriter.Create(fileName, xmlSettings))
        {
          contentSerializer.Serialize(xw, m_contentData);
          // Returning inside the using still disposes the writer, which flushes the output to the
          // file.
          return true;
        }
      }
      catch (Exception e)
      {
        // Only the exception message is kept here, not the exception passed to SetLastError
        // elsewhere.
        m_lastError = e.Message;
      }

      return false;
    }

    public override bool Deserialize()
    {
      // Works on the DOM that LoadFromDoc filled, so a failed or skipped load stops here.
      if (!m_xmlLoaded) { SetLastError("No xml document present or xml document is invalid. Can't Deserialize()"); return false;}

      XmlNode containerNode = GetNodeByName("content");
      if(containerNode == null)
      {
        SetLastError("Content node in embedded Xml missing. Can't Deserialize()"); return false;
      }

      try
      {
        Encoding encoding = XmlEncoding;
        // The fragment carries no declaration, so it is encoded as UTF-8, which is what the
        // serializer assumes when reading it.
        string xml = containerNode.OuterXml.Trim();
        XmlSerializer mysSerializer = new XmlSerializer(typeof(Content));
        byte[] xmlArray = Encoding.UTF8.GetBytes(xml);
        MemoryStream ms= new MemoryStream(xmlArray);

        ms.Seek(0, System.IO.SeekOrigin.Begin);
        m_contentData = (Content)mysSerializer.Deserialize(ms);

        // The deserialized flag follows the result, so a null object keeps GetInfoData and
        // PluginsAvailable refusing.
        m_deserialized = (m_contentData != null);
        return m_deserialized;
      }
      catch(Exception e)
      {
        SetLastError(e);
      }

      return false;
    }

    /// <summary>
    /// Typed variant that needs Deserialize to have succeeded. It returns false with a null
    /// infoData when the info element was absent.
    /// </summary>
    public bool GetInfoData(out info infoData)
    {
      infoData = null;
      if(!m_deserialized) { SetLastError("Xml not successfully deserialized. Can't process GetInfoData()"); return false; }

      infoData = m_contentData.Info;
      return (m_contentData.Info != null);
    }

    /// <summary>
    /// Raw variant that needs only a loaded DOM. It adds action, location and buildtime keyed by
    /// local name, and stops at the first missing one. resultList must start empty: the result
    /// compares its total count with three, and SortedList.Add throws on a key already present.
    /// </summary>
    public bool GetInfoData(SortedList<string, string> resultList)
    {
      if (!m_xmlLoaded) 
      { SetLastError("No xml document present. Can't execute GetInfoData"); return false; }


      string[] nodeNames = { "action", "location" , "buildtime" };
      XmlNode infoNode;
      int i;

      infoNode = GetNodeByName("info");
      if ((infoNode == null) || (!infoNode.HasChildNodes))
      { 
        SetLastError("invalid xml: mandatory node <info> missing"); return false;
      }

      for (i = 0; i < nodeNames.Length; i++)
      {
        XmlNode node = ExecuteXmlPathQuery(infoNode, m_internalPrefix + nodeNames[i]);
        if(node != null)
        {
          if (node.LocalName == "buildtime")
          {
            // The ISO text is parsed into a DateTime and stored in its ToString form under the
            // current culture.
            resultList.Add(node.LocalName, ZalbenixHelper.ConvertFromISODateTime(node.InnerText).ToString());
          }
          else resultList.Add(node.LocalName, node.InnerText);
        }
        else
        {
          SetLastError("invalid xml: mandatory node <" + nodeNames[i] + "> missing");
          break;
        }
      }

      return (resultList.Count == nodeNames.Length);
    }

    /// <summary>
    /// A null or empty plugin list counts as none available.
    /// </summary>
    public bool PluginsAvailable()
    {
      if (!m_deserialized) 
      { SetLastError("Xml not successfully deserialized. Can't process PluginsAvailable()"); return false; }

      if(m_contentData.Pluginsrequired == null) { return false; }
      return (m_contentData.Pluginsrequired.Count > 0);
    }

    /// <summary>
    /// Reads m_contentData without checking it, so call this only after Deserialize has succeeded.
    /// </summary>
    public bool GetPluginsRequired(out PluginsRequired plugins)
    {
      plugins = null;

      plugins = m_contentData.Pluginsrequired;
      return true;
    }

    /// <summary>
    /// A missing pluginsrequired node returns true with rootAvailable false. An empty node returns
    /// true only if pluginsList came in empty. Otherwise each plugin child yields one SortedList.
    /// </summary>
    public bool GetPluginsRequired(List<SortedList<string, string>> pluginsList, ref bool rootAvailable)
    {

      rootAvailable = false;
      if (!m_xmlLoaded)
      { SetLastError("No xml document present. Can't process GetPluginsInfo()"); return false; }

      string[] nodeNames = { "name", "version", "guid", "publickeytoken", "download" };
      string unfoundTag = string.Empty;
      XmlNode pluginsNode = GetNodeByName("pluginsrequired");
      if (pluginsNode == null)
      {
        return true;
      }
      if (!pluginsNode.HasChildNodes)
      {
        return (pluginsList.Count == 0);
      }


      rootAvailable = true;
      string DL_url = string.Empty;
      foreach (XmlNode plugin in pluginsNode.ChildNodes)
      {
        int tagcount = 0;
        DL_url = string.Empty;

        // Only plugins with exactly five children are parsed. Any other child is skipped, which
        // later makes the final count check fail.
        if (plugin.HasChildNodes && plugin.ChildNodes.Count == 5)
        {

          SortedList<string, string> test = new SortedList<string, string>();

          // The index walks nodeNames in order and runs one query per expected tag, so the actual
          // order of the children does not matter.
          for (int i = 0; i < plugin.ChildNodes.Count; i++)
          {
            string pathMask = m_internalPrefix + nodeNames[i];

            XmlNode node = ExecuteXmlPathQuery(plugin, pathMask);

            if (node != null)
            {
              if (node.InnerText != string.Empty)
              {
                if (node.LocalName == "download")
                {
                  // Joins every child text with a pipe: two url children a and b give "a|b|", and
                  // the trailing pipe is cut below. Text that is not empty guarantees at least one
                  // child, so the Remove has a character to drop.
                  for (int x = 0; x < node.ChildNodes.Count; x++)
                  {
                    if (node.InnerText != string.Empty)
                    {
                      DL_url = DL_url + node.ChildNodes[x].InnerText + "|";
                    }
                  }

                  DL_url = DL_url.Remove(DL_url.Length-1);
                  test.Add(node.LocalName, DL_url);

                }
                else if (test.ContainsKey(node.LocalName))
                {
                  test[node.LocalName] = (node.LocalName + "|" + node.InnerText);
                }
                else
                {
                  test.Add(node.LocalName, node.InnerText);
                }
                // A tag that exists but is empty is neither counted nor recorded in unfoundTag, so
                // the error message can name an earlier tag or none at all.
                tagcount++;

              }
            }
            else
            {
              unfoundTag = nodeNames[i];
            }
          }

          if (tagcount < 5)
          {
            SetLastError(String.Format("invalid xml: mandatory node {0} missing", unfoundTag));
            return false;
          }
          pluginsList.Add(test);
        }
      }

      // True only when every child of pluginsrequired produced an entry and pluginsList started
      // empty.
      return (pluginsList.Count == pluginsNode.ChildNodes.Count);
    }

    /// <summary>
    /// Null until Deserialize succeeds.
    /// </summary>
    public Content Content
    {
      get { return m_contentData; }
    }
  }
}
