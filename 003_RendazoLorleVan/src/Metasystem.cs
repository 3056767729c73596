/*
 * Maps the metasystem root of the bdmsc namespace for XmlSerializer, wrapping one content element
 * as a Content object that is null until assigned.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Rendazo.LorleVan
{
  [XmlRoot(ElementName = "metasystem", Namespace = "http://schema-host.example/schema/bdmsc", IsNullable = false)]
  [XmlType(Namespace="http://schema-host.example/schema/bdmsc")]
  public class Metasystem
  {
    private Content m_content = null;

    public Metasystem(){ }

    [XmlElement("content")]
    public Content Content
    {
      get { return m_content; }
      set { m_content = value; }
    }
  }
}
