/*
 * Maps the content element of the bdmsc namespace for XmlSerializer: a Type attribute backed by an
 * enum, an info element and a pluginsrequired list.
 */
using System;
using Rendazo.Plugin;
using System.Xml;
using System.Xml.Serialization;

namespace Rendazo.LorleVan
{
  [XmlType(Namespace = "http://schema-host.example/schema/bdmsc")]
  [XmlRoot(ElementName = "content", Namespace = "http://schema-host.example/schema/bdmsc", IsNullable = false)]
  public class Content
  {
    public enum ContentType { Plain, Encrypted };

    private ContentType m_type;
    private info m_info;
    private PluginsRequired m_pluginsrequired = new PluginsRequired();

    public Content()
    {
    }

    [XmlAttribute()]
    public string Type
    {
      // Written as the enum name. Reading uses a case-sensitive Enum.Parse, so any attribute value
      // other than Plain or Encrypted makes deserialization fail.
      get { return Enum.GetName(typeof(ContentType), m_type); }
      set { m_type = (ContentType)Enum.Parse(typeof(ContentType), value); }
    }

    [XmlElement("info")] // fixed element name !
    public info Info
    {
      get { return m_info; }
      set { m_info = value; }
    }

    [XmlArray("pluginsrequired")] // fixed element name !
    public PluginsRequired Pluginsrequired
    {
      get { return m_pluginsrequired; }
      set { m_pluginsrequired = value; }
    }
  }

}
