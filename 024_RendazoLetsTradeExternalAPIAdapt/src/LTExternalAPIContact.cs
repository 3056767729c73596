using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Rendazo.LetsTrade.ExternalAPIAdapter
{
    /// <summary>
    /// Klasse, die die Anmeldeparameter (Benutzerkennung, PIN) eines Onlinekontos beschreibt.
    /// </summary>
    public class LTExternalAPIContact : LTContact
    {
        public List<LTBankContactParam> Params
        {
            get { return _params; }
            set { _params = value; }
        }

        private List<LTBankContactParam> _params = new List<LTBankContactParam>();

        private static XmlSerializer _contactSerializer;

        private static XmlSerializer GetContactSerializer()
        {
            if (_contactSerializer == null)
                _contactSerializer = new XmlSerializer(typeof(LTContact), new Type[] { typeof(LTBankContactParam), typeof(LTExternalAPIContact), typeof(LTExternalAPIAccount) });
            return _contactSerializer;
        }

        /// <summary>
        /// Konstruktor der Klasse LTExternalAPIContact.
        /// </summary>
        public LTExternalAPIContact()
        {
            ContactType = LTContactType.ExternalAPI;
        }

        public string TargetName
        {
            get;
            set;
        }

        #region Methods

        /// <summary>
        /// Löscht ein LTExternalAPIContact-Objekt.
        /// </summary>
        public override void OnDelete()
        {
        }

        /// <summary>
        /// Speichert ein LTExternalAPIContact-Objekt.
        /// </summary>
        public override void OnSave()
        {
        }

        /// <summary>
        /// Übergabe der Variable "this" (Objektreferenz des übergeordneten Objekts)
        /// an alle abhängigen Objekte.
        /// </summary>
        public override void OnLoad()
        {
            foreach (LTAccount acc in Accounts)
            {
                // This re-links each account to its contact after loading, since the
                // back-reference is not restored from XML.
                acc.Contact = this;
            }
        }

        /// <summary>
        ///  Lösche alle Sicherheitsrelevanten Daten.
        /// </summary>
        public override void ResetSecurity()
        {
        }

        #endregion Methods

        #region LTContact Members

        /// <summary>
        /// Überprüft Kompatibilität eines LTExternalAPIContact-Objektes mit einer
        /// Geschäftstransaktion <paramref name="trans"/>.<p></p>
        /// Derzeit wird ein LTExternalAPIContact-Objekt nur mit Bank-Transaktionen
        /// (Abruf des Kontostandes, Abruf von Kontoumsätzen) kompatibel betrachtet.
        /// </summary>
        /// <param name="trans"><see cref="LTTransactionDefinition">
        /// Transaktionsdefinition-Objekt.</see></param>
        /// <returns>True, wenn Bank-Transaktion, ansonsten False.</returns>
        public override bool IsBankTransactionAvailable(LTTransactionDefinition trans)
        {
            // Only Pinged and Online transaction types are accepted. All others are reported as
            // unavailable.
            return ((trans.Type == LTTransactionType.Pinged) ||
                (trans.Type == LTTransactionType.Online));
        }

        public override string GetRealBankCode()
        {
            // These bank codes are mapped to fixed numeric codes. Any other code is returned
            // unchanged.
            if (this.BankCode == "ADAC")
                return "10050000";
            if (this.BankCode == "AMEX")
                return "51230500";
            return this.BankCode;
        }

        /// <summary>
        ///  Übergibt das aktuelle LTExternalAPIContact-Objekt im XML-Format an das übergeordnete
        ///  Mitgliedskonto.
        /// </summary>
        public override System.Xml.XmlNode GetXML()
        {
            // The serializer is typed on the base LTContact with these extra types, so the XML
            // root is the base type. LoadXML must use the same type set to read it back.
            XmlSerializer s = GetContactSerializer();

            StringWriter sw = new StringWriter();
            s.Serialize(sw, this);

            XmlDocument doc = new XmlDocument();

            StringReader sr = new StringReader(sw.ToString());
            doc.Load(sr);

            // LastChild skips the XML declaration and returns the root element.
            return doc.LastChild;
        }

        /// <summary>
        /// Speichert Konto- und Bankinformationen (enthalten im <paramref name="LTContacts"/>-Objekt)
        /// im XML-Format zur Integration in die Datenbank-Tabelle account.
        /// </summary>
        /// <param name="LTContacts">Synonym für Accountdaten.</param>
        /// <param name="SaveContact">
        /// True, wenn Konto- und Bankinformationen in der Datenbank gespeichert werden sollen,
        /// ansonsten False.
        /// </param>
        /// <returns>Rückgabe eines LTContact-Objektes.</returns>
        public static LTContact LoadXML(XmlNode LTContacts, bool SaveContact)
        {
            LTContact ret_val = null;
            XmlSerializer oSerializer = GetContactSerializer();

            if (LTContacts != null)
            {
                XmlDocument xmldoc = new XmlDocument();

                // A utf-16 declaration matches the in-memory string that StringReader feeds to the
                // serializer.
                XmlDeclaration xmldef = xmldoc.CreateXmlDeclaration("1.0", "utf-16", null);
                XmlElement root = xmldoc.DocumentElement;
                xmldoc.InsertBefore(xmldef, root);

                XmlNode n = xmldoc.ImportNode(LTContacts, true);
                xmldoc.AppendChild(n);

                string xml = xmldoc.OuterXml;

                StringReader r = new StringReader(xml);
                LTContact pc = (LTContact)(oSerializer.Deserialize(r));
                ret_val = pc;

                //Ich lasse es mal bestehen, fuehrt dazu das das Kontakt im XML-Format
                //unter Umstaenden doppelt gespeichert wird.
                if (SaveContact)
                {
                    // OnSave is empty in this class, so SaveContact has no effect when the result
                    // is an LTExternalAPIContact.
                    ret_val.OnSave();
                }
            }

            return ret_val;
        }

        #endregion LTContact Members
    }
}
