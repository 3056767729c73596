using System.Xml.Serialization;
using System;
using Rendazo.LetsTrade;

namespace Rendazo.LetsTrade
{
    /// <summary>
    /// Zugriffsinformationen auf ein Konto bei einer Bank.
    /// </summary>
    [Serializable()]
    public class BankingContactInformation
    {
        private LTContact contact;
        private string contactType;
        private string upd;
        private string bpd;
        private string securityMediaID;
        private string securityMediaDetailID;
        private string transactionAccount;
        private string bankCode = "";
        private string versionFinTS = "";
        private string communicationAdress = "";
        private string accessType = "";

        public BankingContactInformation()
        {
        }

        /// <summary>
        /// Zugriffsinformation auf das Konto
        /// </summary>
        public LTContact Contact
        {
            get { return contact; }
            set { contact = value; }
        }
        /// <summary>
        /// FinTS-Test oder FinTS-24-AppTest
        /// </summary>
        public string ContactType
        {
            get { return contactType; }
            set { contactType = value; }
        }
        public string BankCode
        {
            get { return bankCode; }
            set { bankCode = value; }
        }
        public string VersionFinTS
        {
            get { return versionFinTS; }
            set { versionFinTS = value; }
        }
        public string CommunicationAdress
        {
            get { return communicationAdress; }
            set { communicationAdress = value; }
        }
        public string AccessType
        {
            get { return accessType; }
            set { accessType = value; }
        }
        /// <summary>
        /// Ein String, da keine serialisierbare Liste an dieser Stelle benötigt wird.<br />
        /// Der Zugriff auf die Daten muss deshalb auch über eine String-Konvertierung erfolgen.
        /// </summary>
        /// <example>
        /// Ermitteln der UPD-Daten:<br/>
        /// string s = this.SerialPINTAN.GetLastUPD().ToString();<br/>
        /// UPD upd = (UPD)XMLSerializerString.FromXML(typeof(UPD),s);
        /// </example>
        public string UPD
        {
            get { return upd; }
            set { upd = value; }
        }
        public string BPD
        {
            get { return bpd; }
            set { bpd = value; }
        }
        public string SecurityMediaID
        {
            get { return securityMediaID; }
            set { securityMediaID = value; }
        }
        public string SecurityMediaDetailID
        {
            get { return securityMediaDetailID; }
            set { securityMediaDetailID = value; }
        }
        /// <summary>
        /// Akzeptierte Konten
        /// </summary>
        public string TransactionAccount
        {
            get { return transactionAccount; }
            set { transactionAccount = value; }
        }
    }
}
