using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Rendazo.LorleVan
{
    /// <summary>
    /// Generic helpers that turn an object of ClassType into XML bytes, text or nodes through
    /// XmlSerializer; ClassType must be public with a parameterless constructor.
    /// </summary>
    public static class Serializer<ClassType>
    {
        /// <summary>
        /// Serializes
        /// </summary>
        public static string serialize(ClassType SerializableObject)
        {
            string retVal = null;

            try
            {
                // init memory stream for serializing
                MemoryStream memStream = new MemoryStream();

                // setup serializer
                XmlSerializer ser = new XmlSerializer(typeof(ClassType));

                // serialize class
                XmlTextWriter xmlWriter = new XmlTextWriter(memStream, Encoding.UTF8);
                ser.Serialize(xmlWriter, SerializableObject);

                // extract serialized data
                memStream = (MemoryStream)xmlWriter.BaseStream;
                // The writer emits UTF-8 with a byte order mark; the reader decodes UTF-8 and
                // drops the mark, so callers get the full text.
                retVal = new StreamReader(new MemoryStream(memStream.ToArray()), Encoding.UTF8).ReadToEnd();
            }
            catch (Exception)
            {
            }

            // Trim removes surrounding whitespace only; any
            // serializer failure yields null instead of an exception.
            return retVal != null ? retVal.Trim() : null;
        }

        /// <summary>
        /// Serializes with utf8
        /// </summary>
        public static byte[] serialize2(ClassType SerializableObject)
        {
            byte[] retVal = null;

            try
            {
                // create memory stram for serialization
                MemoryStream memStream = new MemoryStream();

                // setup serializer
                XmlSerializer serializer = new XmlSerializer(typeof(ClassType));

                // serialize class
                XmlTextWriter xmlWriter = new XmlTextWriter(memStream, Encoding.UTF8);
                serializer.Serialize(xmlWriter, SerializableObject);

                // get data
                memStream = (MemoryStream)xmlWriter.BaseStream;
                // A stream of three bytes or fewer is taken as holding the mark only, so the
                // result stays null rather than an empty array.
                if (memStream.Length > 3)
                {
                    retVal = new byte[memStream.Length - 3]; // exclude EF BB BF at the beginning
                    memStream.Seek(3, SeekOrigin.Begin); // exclude BOM at the beginning
                    // The count is the whole length minus the three mark bytes, so the array fills
                    // exactly from offset 3 to the end.
                    memStream.Read(retVal, 0, (int)memStream.Length - 3); // read the data after the BOM
                }
            }
            catch (Exception)
            {
                retVal = null;
            }

            return retVal;
        }

        /// <summary>
        /// recursive function
        /// </summary>
        private static string xmlNodeToStr(XmlNode Node)
        {
            string retVal = string.Empty;
            if (Node != null)
            {
                // Leaf values are labelled with the parent's name, so an element holding only text
                // prints as "Element: value", one line each; attributes are not visited.
                foreach (XmlNode childNode in Node.ChildNodes)
                {
                    if (childNode.HasChildNodes)
                    {
                        // report value of child
                        retVal += xmlNodeToStr(childNode);
                    }
                    else
                    {
                        // report value of node
                        if (childNode.Value != null)
                            retVal += Node.LocalName + ": " + childNode.Value + Environment.NewLine;
                    }
                }
            }
            return retVal;
        }

        public static XmlNode serializeToNode(ClassType SerializableObject, string xpathQuery)
        {
            // setup serializer
            XmlSerializer serializer = new XmlSerializer(typeof(ClassType));

            // serialize class
            using (MemoryStream memStream = new MemoryStream())
            {
                serializer.Serialize(memStream, SerializableObject);
                XmlDocument doc = new XmlDocument();
                memStream.Seek(0, SeekOrigin.Begin);
                doc.Load(memStream);
                // ChildNodes[1] skips the XML declaration at index 0 and returns the root element,
                // assuming the serializer wrote a declaration first.
                if (string.IsNullOrEmpty(xpathQuery))
                    return doc.ChildNodes[1];
                else
                    return doc.SelectSingleNode(xpathQuery);
            }
        }

        public static string serializeToXml(ClassType SerializableObject, string xpathQuery)
        {
            XmlNode node = serializeToNode(SerializableObject, xpathQuery);
            if (node != null)
                return node.OuterXml;
            // An XPath that matches nothing gives an empty string rather than null, in this method
            // and in serializeToText.
            return string.Empty;
        }

        public static string serializeToText(ClassType SerializableObject, string xpathQuery)
        {
            XmlNode node = serializeToNode(SerializableObject, xpathQuery);
            if (node != null)
                return xmlNodeToStr(node);
            return string.Empty;
        }
    }
}
