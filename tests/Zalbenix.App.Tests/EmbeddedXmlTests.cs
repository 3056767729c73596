using System;
using System.IO;
using System.Security;
using System.Xml;
using Rendazo.Zalbenix.Xml;
using Xunit;

namespace Zalbenix.App.Tests
{
    // Encrypted nodes of the embedded xml, XSD validation, XML encryption.
    public class EmbeddedXmlTests
    {
        const string Password = "CHANGE_ME"; // the embedded xml handler's own password: under 17 bytes
        const string Ns = "urn:rendazo:test";

        static SecureString Secure(string text)
        {
            var s = new SecureString();
            foreach (char c in text) s.AppendChar(c);
            return s;
        }

        // The page's xml island as its publisher writes it: 008 encrypts the content node, marked
        // type="encrypted" (a fixed IV keeps the wrong-password case deterministic).
        static string EncryptContent(string metasystem, string password)
        {
            var doc = new XmlDocument();
            doc.LoadXml(metasystem);
            new XmlDocumentEncryption(doc, Secure(password), new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }).Encrypt("content");
            ((XmlElement)doc.GetElementsByTagName("content")[0]).SetAttribute("type", "encrypted");
            return doc.OuterXml;
        }

        [Fact]
        public void EncryptedNodeIsDecryptedWithThePassword()
        {
            string xml = EncryptContent("<metasystem xmlns=\"" + Ns + "\"><content><product>Offline</product></content></metasystem>", Password);
            var handler = new XmlHandler();
            Assert.True(handler.Load(xml, "metasystem"), handler.LastError);
            handler.Password = Secure(Password);

            handler.CheckForEncryption("content");

            XmlNode content = handler.GetNodeByName("content");
            Assert.Equal("plain", content.Attributes["type"].Value);
            Assert.Equal("Offline", handler.GetNodeText(handler.GetNodeByName("product")));

            // a wrong password leaves the node encrypted
            var other = new XmlHandler();
            other.Load(xml, "metasystem");
            other.Password = Secure("another-password-4711-abc");
            Assert.ThrowsAny<Exception>(() => other.CheckForEncryption("content"));
            Assert.Equal("encrypted", other.GetNodeByName("content").Attributes["type"].Value);
        }

        [Fact]
        public void ValidateChecksTheLoadedDocumentAgainstTheSchema()
        {
            string xsd = Path.Combine(Path.GetTempPath(), "z11_" + Guid.NewGuid() + ".xsd");
            File.WriteAllText(xsd,
                "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" targetNamespace=\"" + Ns + "\" elementFormDefault=\"qualified\">" +
                "<xs:element name=\"metasystem\"><xs:complexType><xs:sequence>" +
                "<xs:element name=\"version\" type=\"xs:int\"/></xs:sequence></xs:complexType></xs:element></xs:schema>");
            try
            {
                var handler = new XmlHandler();
                Assert.False(handler.Validate(xsd)); // nothing loaded yet

                handler.Load("<metasystem xmlns=\"" + Ns + "\"><version>3</version></metasystem>", "metasystem");
                Assert.True(handler.Validate(xsd), handler.LastError);
                Assert.True(handler.Validated);

                handler.Load("<metasystem xmlns=\"" + Ns + "\"><version>three</version></metasystem>", "metasystem");
                Assert.False(handler.Validate(xsd));
                Assert.Contains("version", handler.LastError);
            }
            finally { File.Delete(xsd); }
        }

        [Fact]
        public void XmlDocumentEncryptionRoundTrip()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<registration><serial>1234-5678</serial><user>Erika</user></registration>");
            var enc = new XmlDocumentEncryption(doc, Secure(Password), null);

            enc.Encrypt("serial");
            Assert.DoesNotContain("1234-5678", doc.OuterXml);
            Assert.Equal(1, doc.GetElementsByTagName("EncryptedData").Count);

            var dec = new XmlDocumentEncryption(doc, Secure(Password), enc.IV);
            dec.Decrypt();
            Assert.Equal("1234-5678", doc.SelectSingleNode("/registration/serial").InnerText);
            Assert.Equal(0, doc.GetElementsByTagName("EncryptedData").Count);
        }

        // The page's xml island: its required plug-in (FirstPlugin by GUID and version) is loaded
        // from the plug-in folder in its own AppDomain and initialised when the page is complete;
        // an encrypted content node is decrypted with the handler's password first.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void XmlIslandOfThePageAssignsItsRequiredPlugin(bool encrypted)
        {
            string metasystem = ZalbenixProcess.PluginMetasystem("1.0", "http://127.0.0.1:9/FirstPlugin.dll");
            string island = "<xml id=\"metasystem\">" + (encrypted ? EncryptContent(metasystem, Password) : metasystem) + "</xml>";
            using (var app = new ZalbenixProcess())
            {
                app.Drive(ZalbenixProcess.Request("DoActivation", app.Config("DoActivation", "<html><body>" + island + "</body></html>")));

                Assert.Contains("- Plugin FirstPlugin version 1.0 or greater available.", app.Log);
                Assert.Contains("Pluginhandler: Call Init of * [success]", app.Log);
            }
        }
    }
}
