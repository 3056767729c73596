// Example caller of the Zalbenix libraries' public calls that zalbenix.exe itself never makes:
// user data in an INI file and in the registry (rendazo.lorlevan: IniHandler, RegHandler), an XML
// file validated against its schema (rendazo.xml: XmlHandler.Validate over XMLValidator), and a
// node of it encrypted and decrypted with a password (XmlDocumentEncryption).
// Usage: ZalbenixLibraries.exe [file.xml [schema.xsd]] (default: registration.xml/.xsd beside it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using Microsoft.Win32;
using Rendazo.LorleVan;
using Rendazo.Zalbenix.Xml;

namespace ZalbenixLibraries
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string xml = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(dir, "registration.xml"));
            string xsd = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(dir, "registration.xsd"));

            // INI: the address section, read back under its old (lower case) names
            string ini = Path.Combine(Path.GetTempPath(), "Rendazo.ini");
            IniHandler.SaveUserDataToIni(ini, new SortedList<string, string> { { "Nachname", "Muster" }, { "Geburtsdatum", "1970-03-05" } });
            var address = new SortedList<string, string>();
            IniHandler.GetUserDataFromIni(ini, address);
            Console.WriteLine("INI {0}: {1}", ini, string.Join(", ", address));

            // registry: the user data below HKCU\Software\Rendazo Data Service
            Registry.CurrentUser.CreateSubKey(RegHandler.DEFAULT_RENDAZO_REG_PATH).Close();
            RegHandler.SaveStrValuesToReg(RegHandler.DEFAULT_RENDAZO_REG_PATH, "UserData", new[] { "Nachname=Muster" });
            Console.WriteLine("Registry UserData: " + string.Join(", ", RegHandler.GetUserDataFromReg()));

            // the XML file against its schema
            var handler = new XmlHandler();
            bool valid = handler.LoadFromFile(xml, "registration") && handler.Validate(xsd);
            Console.WriteLine("Validate {0} against {1}: {2} {3}", xml, xsd, valid, handler.LastError);
            if (!handler.Loaded)
                return 1;

            // the serial's content encrypted with a password, and decrypted again
            var password = new SecureString();
            foreach (char c in "CHANGE_ME")
                password.AppendChar(c);
            var encryption = new XmlDocumentEncryption(handler.XmlDocument, password, null);
            encryption.Encrypt("serial");
            Console.WriteLine("Encrypted: " + handler.XmlDocument.DocumentElement.OuterXml);
            new XmlDocumentEncryption(handler.XmlDocument, password, encryption.IV).Decrypt();
            Console.WriteLine("Decrypted: " + handler.XmlDocument.DocumentElement.OuterXml);
            return valid ? 0 : 1;
        }
    }
}
