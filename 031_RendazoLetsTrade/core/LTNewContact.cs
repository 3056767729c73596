using System.Collections.Generic;

namespace Rendazo.LetsTrade
{
    /// <summary>
    /// One input of a bank access (user id, PIN, ...), as the setup wizard asks for it.
    /// </summary>
    public partial class LTBankContactParam
    {
        public string Name { get; set; }
        public string Alias { get; set; }
        public string Type { get; set; }
        public string Value { get; set; }
        public string DefaultValue { get; set; }
        public int MaxLength { get; set; }
        public bool Optional { get; set; }
    }

    /// <summary>
    /// The inputs a bank asks for one access type.
    /// </summary>
    public partial class LTBankContactInformation
    {
        private List<LTBankContactParam> parameter = new List<LTBankContactParam>();

        public LTAccessType AccessType { get; set; }

        public List<LTBankContactParam> Parameter
        {
            get { return parameter; }
            set { parameter = value; }
        }
    }

    /// <summary>
    /// A contact being set up: the bank's inputs are filled in, then AccountSetup2 creates the contact.
    /// </summary>
    public abstract partial class LTNewContact
    {
        private List<LTBankContactInformation> bankContactInformation = new List<LTBankContactInformation>();

        public List<LTBankContactInformation> BankContactInformation
        {
            get { return bankContactInformation; }
            set { bankContactInformation = value; }
        }

        public string BLZ { get; set; }
        public string NCUserID { get; set; }
        public string NCCustomerID { get; set; }
        public string HBCIVersion { get; set; }

        public abstract bool PopulateNewContact();

        public virtual bool PopulateNewContact(string value)
        {
            return PopulateNewContact();
        }

        public abstract LTContact AccountSetup2(LTAccessType accessType, string Kontonummer, string Kontoname, out string ResultText);
    }
}
