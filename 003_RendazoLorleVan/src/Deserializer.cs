/*
 * Turns XML, either an XmlNode subtree read through an XmlNodeReader or a whole string, into a
 * ClassType instance, building a new XmlSerializer for that type on each call.
 */
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace Rendazo.LorleVan {
	public static class Deserializer<ClassType> {
		public static ClassType deserializeNode(XmlNode node) {
			XmlReader xr = new XmlNodeReader(node);
			XmlSerializer serializer = new XmlSerializer(typeof(ClassType));
			return (ClassType)serializer.Deserialize(xr);
		}
        public static ClassType deserialize(string xml) {
			XmlSerializer serializer = new XmlSerializer(typeof(ClassType));
            using (TextReader treader = new StringReader(xml)) {
				return (ClassType)serializer.Deserialize(treader);
			}
		}
	}
}
