/*
 * Describes a licence cache document rooted at GLC, used both by XmlSerializer and by a property
 * grid. It holds a machine identifier, lists of users and items, and hardware and software
 * identifiers. Category, Description and TypeConverter affect only how a grid shows and edits the
 * properties. The Xml attributes fix the element names, with Users/User and Items/Item wrapping
 * the two lists.
 */
using System.ComponentModel;
using Microsoft.Win32;
using System.Collections.Generic;

namespace Rendazo.LorleVan
{
  using System.Collections.Generic;
  using System.Xml;
  using System.Xml.Serialization;
  using System.ComponentModel;

  [XmlRoot("GLC")]
  public class cGLC
  {
    #region "Variables"
    cGUID _GUID; // GUID zur Identifikation des Computers
    /// <summary>
    /// Both lists stay null until they are assigned or until deserialization finds their wrapper
    /// element.
    /// </summary>
    List<cUser> _UserItems;
    List<cItem> _Items;
    cHWID _HardwareID;
    cSWID _SoftwareID;
    #endregion

    [Category("Global Licence Cache")]
    [Description("Eindeutiger Bezeichner zur Identifikation des Kunden Computers.")]
    [XmlElement("GUID")]
    [TypeConverter(typeof(cGUIDConverter))]
    public cGUID GUID
    {
      get { return _GUID; }
      set { _GUID = value; }
    }

    [XmlArray("Users")]
    [Category("Global Licence Cache")]
    [XmlArrayItem("User")]
    [Description("Benutzerkonten über welche Aktivierungen durchgeführt wurden.")]
    public List<cUser> UserItems
    {
      get { return _UserItems; }
      set { _UserItems = value; }
    }

    [XmlArray("Items")]
    [Category("Global Licence Cache")]
    [XmlArrayItem("Item")]
    [Description("Freischaltungen/Aktivierung von On4u3 Produkten auf diesem System.")]
    public List<cItem> Items
    {
      get { return _Items; }
      set { _Items = value; }
    }

    [Category("Global Licence Cache")]
    [Description("Hardware Eigenschaften des Systems.")]
    [TypeConverter(typeof(cHWIDConverter))]
    public cHWID HardwareID
    {
      // HardwareID and SoftwareID have no Xml attribute, so they serialize under their property
      // names.
      get { return _HardwareID; }
      set { _HardwareID = value; }
    }

    [Category("Global Licence Cache")]
    [Description("Software Eigenschaften des Systems.")]
    [TypeConverter(typeof(cSWIDConverter))]
    public cSWID SoftwareID
    {
      get { return _SoftwareID; }
      set { _SoftwareID = value; }
    }
  }
}
