/*
 * Sets up a bank contact for the LetsTrade types through the VELSAFEN.Net library, in two steps
 * that share this object's state. PopulateNewContact looks up a bank code with BlzInfo and reads
 * the bank's name, usable code, BIC and version list from the returned XML. It then adds one
 * LTBankContactInformation to BankContactInformation for each access section it finds (Verfahren,
 * PTAN, WK). AccountSetup2 fills the BACContact from those entries and from the caller-set bank
 * code, user ID, customer ID and version, authenticates and synchronizes, and turns the
 * synchronized accounts into an LTDDBACContact. The static BACDialogProvider.TransactionAccount is
 * reset by the constructor and filled by AccountSetup2. During a WK setup an event handler is also
 * registered on the dialog provider so it can hand over a stored security parameter.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using VELSAFEN.Net;
using VELSAFEN.Net.Security;

using Rendazo.LetsTrade.Types;

namespace Rendazo.LetsTrade.VELSAFENAdapter
{
    /// <summary>
    /// Adds to the inherited LTNewContact fields (BLZ, Name, UserID, CustomerID, HBCIVersion,
    /// Message) the values the VELSAFEN lookup and setup need.
    /// </summary>
    public class LTDDBACNewContact : LTNewContact
    {
        /// <summary>
        /// Backing fields for the public properties below. The constructor sets each of them to an
        /// empty string, and PopulateNewContact overwrites them from the bank lookup.
        /// </summary>
        protected string m_BIC;
        protected string m_AllVer;
        protected string m_UseBLZ;
        protected string m_MediaDetailID;
        protected string m_CountryCode;
        protected string m_PIN;
        /// <summary>
        /// The library contact that AccountSetup2 prepares, authenticates and synchronizes. It is
        /// handed on unchanged to the returned LTDDBACContact through TransactionContact.Contact.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public VELSAFEN.Net.BACContact Contact;
        /// <summary>
        /// Optional security object supplied from outside. When it is set, the Verfahren branch of
        /// AccountSetup2 uses it instead of calling AuthenticateUI. AccountSetup2 disposes it on
        /// success, on failed synchronization and on a failed Verfahren authentication.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public VELSAFEN.Net.IBACSecurity ChipSecurity;
        /// <summary>
        /// Raw XML from the most recent BlzInfo lookup. Both GetBankName and PopulateNewContact
        /// overwrite it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        private string m_BankXml;
        /// <summary>
        /// Set only in the WK branch of AccountSetup2, for two fixed bank codes. It is read by
        /// BACDialogProvider_OnGetSecurityParameter, and while it is null that handler changes
        /// nothing.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        private VELSAFENSecurityParameter m_SecurityParameter;

        #region fields
        /// <summary>
        /// Every log line written by this class goes to the logger configured for LetsBanking.
        /// </summary>
        Rendazo.LetsTrade.Logging.LTLogger m_Logger = new Rendazo.LetsTrade.Logging.LTLogger(Rendazo.LetsTrade.Logging.LTLogger.ConfiguredLoggers.LetsBanking) ;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the LTDDBACNewContact class.
        /// </summary>
        public LTDDBACNewContact()
        {
            // Inherited and own string fields start as empty strings rather than null, so the
            // IsNullOrEmpty and equality checks in the methods below see a defined value before
            // any lookup.
            m_BLZ = "";
            m_Name = "";
            m_UseBLZ = "";
            m_BIC = "";
            m_AllVer = "";

            m_BankXml = "";

            m_Message = "";
            m_MediaDetailID = "";
            m_CountryCode = "";

            m_UserID = "";
            m_CustomerID = "";
            m_PIN = "";

            m_HBCIVersion = "";

            // The list is only appended to, never cleared in this class. Calling
            // PopulateNewContact twice adds a second set of entries, and the Find calls in
            // AccountSetup2 then return the earlier one.
            BankContactInformation = new List<LTBankContactInformation>();
            Contact = new VELSAFEN.Net.BACContact();
            // A new setup runs without the account of an earlier transaction or setup.
            VELSAFENAdapter.BACDialogProvider.TransactionAccount = null;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Filled from the bank lookup, and appended to Dump output.
        /// </summary>
        public string BIC
        {
            get { return m_BIC; }
            set { m_BIC = value; }
        }

        /// <summary>
        /// Filled from the bank lookup, or set to a fixed value when the lookup finds nothing. Dump
        /// includes it.
        /// </summary>
        public string AllVer
        {
            get { return m_AllVer; }
            set { m_AllVer = value; }
        }

        /// <summary>
        /// When non-empty, this value becomes the default of the bank-code parameter in every
        /// access entry instead of the requested code.
        /// </summary>
        public string UseBLZ
        {
            get { return m_UseBLZ; }
            set { m_UseBLZ = value; }
        }

        /// <summary>
        /// Stored and returned only by this property. AccountSetup2 takes the media detail ID from
        /// the WK entry's parameters instead.
        /// </summary>
        public string MediaDetailID
        {
            get { return m_MediaDetailID; }
            set { m_MediaDetailID = value; }
        }

        /// <summary>
        /// AccountSetup2 parses this text into Contact.CountryCode only when the contact has none
        /// yet. For example "" makes Convert.ToInt32 throw and gives 280, while "276" gives 276.
        /// </summary>
        public string CountryCode
        {
            get { return m_CountryCode; }
            set { m_CountryCode = value; }
        }

        /// <summary>
        /// Stored and returned only by this property. The security parameter used for WK setups
        /// holds the customer ID instead.
        /// </summary>
        public string PIN
        {
            get { return m_PIN; }
            set { m_PIN = value; }
        }
        #endregion

        #region public methods

        /// <summary>
        /// This function populates this class with real data, using the BLZ that has already been set
        /// in the base class.
        /// <see cref="Rendazo.LetsTrade.Types.LTNewContact.PopulateNewContact"/>
        /// <see cref="PopulateNewContact(string)"/>
        /// </summary>
        public override bool PopulateNewContact()
        {
            // Uses the BLZ already set on the base class. An empty BLZ therefore makes the
            // overload return false with a message.
            return PopulateNewContact(BLZ);
        }

        /// <summary>
        /// Returns the bank name for a code and, as a side effect, overwrites m_Name and m_BankXml.
        /// AccountSetup2 calls it to name the shared TransactionAccount.
        /// </summary>
        private string GetBankName(string blz)
        {
            XmlDocument doc = new System.Xml.XmlDocument();
            VELSAFEN.Net.BlzInfo blzInfo = new VELSAFEN.Net.BlzInfo();
            
            // One fixed bank code, which PopulateNewContact and AccountSetup2 also treat
            // specially, skips the BlzInfo lookup and gets a fixed name.
            if (blz != global::b.i("MwAzADMANQA1ADUANQA1AA=="))
            {
                m_BankXml = blzInfo.FindByBLZ(blz);
                // LoadXml throws on an empty string, so the document is parsed only when the
                // lookup returned text. A parse error propagates to the caller.
                if (!string.IsNullOrEmpty(m_BankXml))
                    doc.LoadXml(m_BankXml);
                // The name comes from BlzInfo.GetValue with a path into the lookup XML, not from
                // the parsed document.
                m_Name = blzInfo.GetValue(m_BankXml, global::b.i("LwAvAEIAQQBOAEsALwBOAEEATQBFAA=="));
            }
            else
                m_Name = global::b.i("");
            
            return m_Name;
        }


        /// <summary>
        /// This function populates this class with real data, using the provided BLZ.
        /// This function relies on data the is provided by "VELSAFEN.NET.BlzInfo()"
        /// <seealso cref="Rendazo.LetsTrade.Types.LTNewContact.PopulateNewContact"/>
        /// </summary>
        /// <returns>True or False</returns>
        public override bool PopulateNewContact(string sBLZ)
        {
            // Message is cleared first so that a successful call leaves no text from an earlier
            // failure.
            Message = "";
            // A missing code fails at once, without a lookup and without adding any access entry.
            if (string.IsNullOrEmpty(sBLZ))
            {
                Message = global::b.i("");
                return false;
            }
            else
            {
                VELSAFEN.Net.BlzInfo blzInfo = new VELSAFEN.Net.BlzInfo();
                // The XML returned here drives every branch below, and it is kept in m_BankXml.
                m_BankXml = blzInfo.FindByBLZ(sBLZ);

                // Parsing happens only when the lookup returned something other than an empty
                // result or a fixed placeholder value. Otherwise the fallback branch further down
                // builds a minimal setup.
                if (!string.IsNullOrEmpty(m_BankXml) & m_BankXml != global::b.i("PABYAE0ATAA+ADwALwBYAE0ATAA+AA=="))
                {
                    // Any exception while parsing, such as malformed XML or a non-numeric version
                    // text, returns false. Entries already added to BankContactInformation before
                    // the failure stay in the list.
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(m_BankXml);
                        XmlNodeList nodes = doc.GetElementsByTagName(global::b.i(""));
                        
                        // These header values are read through BlzInfo.GetValue with path queries.
                        // They overwrite the inherited BLZ and Name and this class's UseBLZ, BIC
                        // and AllVer.
                        m_BLZ = blzInfo.GetValue(m_BankXml, global::b.i(""));
                        m_Name = blzInfo.GetValue(m_BankXml, global::b.i("LwAvAEIAQQBOAEsALwBOAEEATQBFAA=="));
                        m_UseBLZ = blzInfo.GetValue(m_BankXml, global::b.i("LwAvAEIAQQBOAEsALwBVAFMARQBCAEwAWgA="));
                        m_BIC = blzInfo.GetValue(m_BankXml, global::b.i(""));
                        m_AllVer = blzInfo.GetValue(m_BankXml, global::b.i("LwAvAEIAQQBOAEsALwBBAEwATABWAEUAUgA="));

                        // Each of the three access sections is handled the same way. Only the
                        // first matching element counts, PopulateParams fills the parameter list
                        // for the access type, and child texts become aliases or defaults.
                        nodes = doc.GetElementsByTagName(global::b.i("SABCAEMASQA="));

                        if (nodes != null && nodes.Count > 0)
                        {
                            LTBankContactInformation info = new LTBankContactInformation();
                            info.PopulateParams(LTAccessType.Verfahren);
                            // A user child element, if present, sets the display alias of the user
                            // parameter. Without it the alias set by PopulateParams stays.
                            XmlNode node = nodes[0].SelectSingleNode(global::b.i("VQBTAFIA"));

                            if (node != null)
                            {
                                LTBankContactParam userParam = info.Parameter.Find(p => p.Name == global::b.i(""));
                                if (userParam != null)
                                {
                                    userParam.Alias = node.InnerText;
                                }
                            }

                            // The bank-code parameter defaults to the usable code when the bank
                            // reports one, else to the requested code. For example, a request for
                            // code X with usable code Y gives default Y.
                            LTBankContactParam blzParam = info.Parameter.Find(p => p.Name == global::b.i(""));
                            if (blzParam != null)
                            {
                                if (!string.IsNullOrEmpty(m_UseBLZ))
                                    blzParam.DefaultValue = m_UseBLZ;
                                else
                                    blzParam.DefaultValue = sBLZ;
                            }

                            // An ID child element sets the alias of the customer-ID parameter.
                            // Without it that parameter keeps whatever PopulateParams gave it.
                            node = nodes[0].SelectSingleNode(global::b.i("SQBEAA=="));

                            if (node != null)
                            {
                                LTBankContactParam customerParam = info.Parameter.Find(p => p.Name == global::b.i("SwB1AG4AZABlAG4ASQBEAA=="));
                                if (customerParam != null)
                                {
                                    customerParam.Alias = node.InnerText;
                                }
                            }

                            // A version child element must hold an integer, since Convert.ToInt32
                            // throws otherwise and the catch below returns false. Without the
                            // element the version is 220.
                            node = nodes[0].SelectSingleNode(global::b.i("VgBFAFIA"));
                            if (node != null)
                            {
                                info.HBCIVersion = Convert.ToInt32(node.InnerText);
                            }
                            else
                            {
                                info.HBCIVersion = 220;
                            }
                            

                            // The entry is added only after all its parameters are set, so a
                            // failed parse inside this block adds nothing for this section.
                            BankContactInformation.Add(info);
                        }

                        // PTAN section. Unlike the first section, the user alias is always written
                        // here: it is the node's text when present, else a fixed default.
                        nodes = doc.GetElementsByTagName(global::b.i("UABUAEEATgA="));

                        if (nodes != null && nodes.Count > 0)
                        {
                            LTBankContactInformation info = new LTBankContactInformation();
                            info.PopulateParams(LTAccessType.PTAN);
                            XmlNode node = nodes[0].SelectSingleNode(global::b.i("VQBTAFIA"));
                            string userAlias = global::b.i("");

                            if (node != null)
                            {
                                userAlias = node.InnerText;
                            }

                            LTBankContactParam userParam = info.Parameter.Find(p => p.Name == global::b.i(""));
                            
                            if (userParam != null)
                            {
                                userParam.Alias = userAlias;
                            }

                            node = nodes[0].SelectSingleNode(global::b.i("SQBEAA=="));

                            // When the section has no ID element, the customer-ID parameter gets
                            // this default alias and is marked optional. The setup then does not
                            // require a customer ID for this access type.
                            string customerIdAlias = global::b.i("SwB1AG4AZABlAG4AIABJAEQA");
                            
                            if (node != null)
                            {
                                LTBankContactParam customerParam = info.Parameter.Find(p => p.Name == global::b.i("SwB1AG4AZABlAG4AIABJAEQA"));
                                if (customerParam != null)
                                {
                                    customerParam.Alias = node.InnerText;
                                }
                            }
                            else
                            {
                                LTBankContactParam customerParam = info.Parameter.Find(p => p.Name == global::b.i("SwB1AG4AZABlAG4AIABJAEQA"));
                                if (customerParam != null)
                                {
                                    customerParam.Alias = customerIdAlias;
                                    customerParam.Optional = true;
                                }
                            }

                            // Same version rule as above: an integer in the child element, or 220
                            // when it is missing.
                            node = nodes[0].SelectSingleNode(global::b.i("VgBFAFIA"));
                            if (node != null)
                            {
                                info.HBCIVersion = Convert.ToInt32(node.InnerText);
                            }
                            else
                            {
                                info.HBCIVersion = 220;
                            }

                            LTBankContactParam blzParam = info.Parameter.Find(p => p.Name == global::b.i(""));
                            if (blzParam != null)
                            {
                                if (!string.IsNullOrEmpty(m_UseBLZ))
                                    blzParam.DefaultValue = m_UseBLZ;
                                else
                                    blzParam.DefaultValue = sBLZ;
                            }

                            BankContactInformation.Add(info);

                        }

                        // WK section. Besides the user alias, a media child element sets the
                        // default value of the media parameter, which AccountSetup2 turns into the
                        // contact's security media detail ID.
                        nodes = doc.GetElementsByTagName(global::b.i("VwBTAA=="));
                        
                        if (nodes != null && nodes.Count > 0)
                        {
                            LTBankContactInformation info = new LTBankContactInformation();
                            info.PopulateParams(LTAccessType.WK);
                            XmlNode node = nodes[0].SelectSingleNode(global::b.i("VQBTAFIA"));

                            if (node != null)
                            {
                                LTBankContactParam userParam = info.Parameter.Find(p => p.Name == global::b.i("")); 
                                if (userParam != null)
                                {
                                    userParam.Alias = node.InnerText;
                                }
                            }

                            node = nodes[0].SelectSingleNode(global::b.i("SQBNAFAATAA="));
                            if (node != null)
                            {
                                LTBankContactParam mediaParam = info.Parameter.Find(p => p.Name == global::b.i("SQBNAFAATAA="));
                                if (mediaParam != null)
                                {
                                    mediaParam.DefaultValue = node.InnerText;
                                }
                            }

                            // The same bank-code default rule applies here: the usable code when
                            // present, otherwise the requested one.
                            LTBankContactParam blzParam = info.Parameter.Find(p => p.Name == global::b.i(""));

                            if(blzParam != null)
                            {

                                if (!string.IsNullOrEmpty(m_UseBLZ))
                                    blzParam.DefaultValue = m_UseBLZ;
                                else
                                    blzParam.DefaultValue = sBLZ;
                            }

                            BankContactInformation.Add(info);
                        }

                        // True is returned even when none of the three sections exist. In that
                        // case only the header fields were updated and no entry was added.
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                }
                else
                {
                    // The fixed special bank code needs no lookup data. It gets a fixed name, no
                    // usable code or BIC, and a single PTAN entry with version 220.
                    if (sBLZ == global::b.i("MwAzADMANQA1ADUANQA1AA=="))
                    {
                        m_BLZ = global::b.i("MwAzADMANQA1ADUANQA1AA==");
                        m_Name = global::b.i("");
                        m_UseBLZ = "";
                        m_BIC = "";
                        m_AllVer = global::b.i("MgAyADAA");

                        LTBankContactInformation info = new LTBankContactInformation();
                        info.PopulateParams(LTAccessType.PTAN);
                        info.HBCIVersion = 220;
                        BankContactInformation.Add(info);

                        return true;
                    }
                    else
                    {
                        // An unknown bank still yields a usable setup. The requested code is used
                        // as both bank code and usable code, with a fixed name and one PTAN entry
                        // at version 220, so AccountSetup2 can proceed.
                        m_BLZ = sBLZ;
                        m_Name = global::b.i("VQBuAGIAZQBrAGEAbgBuAHQAZQAgAEIAYQBuAGsA");
                        m_UseBLZ = sBLZ;
                        m_BIC = "";
                        m_AllVer = global::b.i("MgAyADAA");

                        LTBankContactInformation info = new LTBankContactInformation();
                        info.PopulateParams(LTAccessType.PTAN);
                        info.HBCIVersion = 220;
                        BankContactInformation.Add(info);

                        return true;
                    }
                }
            }
        }

        /// <summary>
        /// Augmente the provided account data (banking details of one account) with
        /// additional data
        /// </summary>
        /// <param name="aType">Contains the access type, belonging to the provided account</param>
        /// <param name="sKontonummer">Contains the account number</param>
        /// <param name="sProduktbezeichnung">Contains the product name</param>
        /// <param name="ResultText">Contains feedback, reporting the success/failure of this procedure</param>
        /// <returns>LTContact</returns>
        public override LTContact AccountSetup2(LTAccessType aType, string sKontonummer, string sProduktbezeichnung, out string ResultText)
        {
            // Builds an LTDDBACContact for one account. It prepares Contact, updates the shared
            // TransactionAccount, authenticates according to aType, synchronizes and maps the
            // accounts. Failed authentication or synchronization returns null with ResultText set.
            // An access type outside the three handled ones leaves security null, which leads to
            // the exception thrown below.
            LTContact result = null;
            IBACSecurity security = null;
            m_Logger.Info(global::b.i("RQBuAHQAZQByAGkAbgBnACAATABUAEQARABCAEEAQwBOAGUAdwBDAG8AbgB0AGEAYwB0AC4AQQBjAGMAbwB1AG4AdABTAGUAdAB1AHAAMgA="));

            // (1) Prepare the data
            if (Contact == null) Contact = new BACContact();
            try
            {
                // The country code is taken from the string property only while the contact has
                // none. A parse exception falls back to 280.
                if (Contact.CountryCode == 0)
                {
                    Contact.CountryCode = Convert.ToInt32(this.CountryCode);
                }
            }
            catch
            {
                Contact.CountryCode = 280;
            }
            // The base BLZ is replaced by the value Utils.GetUseBLZ returns for it, and the
            // contact uses that same value as its bank code.
            base.BLZ = Rendazo.LetsTrade.Types.Utils.GetUseBLZ(base.BLZ);
            Contact.BankCode = base.BLZ;
            // An existing user ID on the contact wins and is copied back to NCUserID. Otherwise
            // the contact takes NCUserID.
            if (string.IsNullOrEmpty(Contact.UserID))
                Contact.UserID = this.NCUserID;
            else
                this.NCUserID = Contact.UserID;

            try
            {
                // The version from the base class is used only if the contact has none. A parse
                // failure sets 0, which lets the access-type branches fill it from the entry found
                // by PopulateNewContact.
                if (Contact.HBCIVersion <= 0)
                    Contact.HBCIVersion = Convert.ToInt32(base.HBCIVersion);
            }
            catch
            {
                Contact.HBCIVersion = 0;
            }

            // Because of the manual blz input-mask ... we can't have a 
            // propper check if the conntection is a HBCI or a FinTS because 
            // the HBCI to FinTS transition is still on its way
            // this will have to do until all banks play ball.
            if (Contact.BankCode == global::b.i("MwAzADMANQA1ADUANQA1AA=="))
            {
                m_Logger.Info(global::b.i("RQBuAHQAZQByAGkAbgBnACAATABUAEQARABCAEEAQwBOAGUAdwBDAG8AbgB0AGEAYwB0AC4AQQBjAGMAbwB1AG4AdABTAGUAdAB1AHAAMgA6ACAAQgB1AGgAbABCAGEAbgBrAA=="));
                // The fixed special bank code gets no communications address and a fixed security
                // media detail ID, whatever the access type.
                Contact.CommunicationsAddress = "";
                Contact.SecurityMediaDetailID = global::b.i("UABpAG4ALgBUAEEATgAuAFYAZQByAGYAYQBoAHIAZQBuAA==");
            } 
            // TransactionAccount is static and shared with the dialog provider. The constructor
            // nulls it, so the first setup creates it. A later setup on the same object updates it
            // in place, naming it through GetBankName, which also overwrites m_Name and m_BankXml.
            if (VELSAFENAdapter.BACDialogProvider.TransactionAccount == null)
            {
                VELSAFENAdapter.BACDialogProvider.TransactionAccount = new Rendazo.LetsTrade.LegacyAccountKey(Contact.BankCode, sKontonummer, aType, "", "", sProduktbezeichnung, "", "");
                VELSAFENAdapter.BACDialogProvider.TransactionAccount.Kontoname = global::b.i("");
            }
            else
            {
                VELSAFENAdapter.BACDialogProvider.TransactionAccount.AccessType = aType;
                VELSAFENAdapter.BACDialogProvider.TransactionAccount.BLZ = Contact.BankCode;
                VELSAFENAdapter.BACDialogProvider.TransactionAccount.Kontonummer = sKontonummer;
                VELSAFENAdapter.BACDialogProvider.TransactionAccount.Unterkontomerkmal = "";
                VELSAFENAdapter.BACDialogProvider.TransactionAccount.KontaktID = "";
                VELSAFENAdapter.BACDialogProvider.TransactionAccount.Currency = "";

                if (Contact.BankCode == global::b.i("MwAzADMANQA1ADUANQA1AA=="))
                    VELSAFENAdapter.BACDialogProvider.TransactionAccount.Kontoname = global::b.i("");
                else
                    VELSAFENAdapter.BACDialogProvider.TransactionAccount.Kontoname = GetBankName(Contact.BankCode);
            }


            LTBankContactInformation info;

            // (2a) Setup the contact
            if (aType == LTAccessType.PTAN)
            {
                // PTAN always uses the fixed media detail ID. The customer ID is copied only when
                // one was set, so an empty field leaves the contact's value as it is.
                m_Logger.Info(global::b.i("RQBuAHQAZQByAGkAbgBnACAATABUAEQARABCAEEAQwBOAGUAdwBDAG8AbgB0AGEAYwB0AC4AQQBjAGMAbwB1AG4AdABTAGUAdAB1AHAAMgA6ACAASABCAEMASQBfAFAATABVAFMA"));
                Contact.SecurityMediaDetailID = global::b.i("UABpAG4ALgBUAEEATgAuAFYAZQByAGYAYQBoAHIAZQBuAA==");
                if (!string.IsNullOrEmpty(m_CustomerID))
                    Contact.CustomerID = m_CustomerID;

                // The version from the PTAN entry applies only while the contact still has no
                // positive version.
                info = BankContactInformation.Find(i => i.AccessType == LTAccessType.PTAN);
                if (info != null)
                {
                    if (Contact.HBCIVersion <= 0)
                        Contact.HBCIVersion = info.HBCIVersion;
                }

                // Unlike the Verfahren branch, the PTAN branch always overwrites the contact name
                // with a fixed prefix, the bank code, a separator and the user ID.
                Contact.Name = global::b.i("SABCAEMASQBfAFAATABVAFMAXwA=") + BLZ + global::b.i("XwA=") + NCUserID;
                try
                {
                    // If AuthenticateUI throws, the exception text becomes ResultText and the
                    // method returns null without synchronizing.
                    security = Contact.AuthenticateUI();
                }
                catch (Exception e)
                {
                    ResultText = e.Message;
                    if (security != null) security.Dispose();
                    return null;
                }
            }
            else if (aType == LTAccessType.Verfahren)
            {
                m_Logger.Info(global::b.i("RQBuAHQAZQByAGkAbgBnACAATABUAEQARABCAEEAQwBOAGUAdwBDAG8AbgB0AGEAYwB0AC4AQQBjAGMAbwB1AG4AdABTAGUAdAB1AHAAMgA6ACAASABCAEMASQA="));

                info = BankContactInformation.Find(i => i.AccessType == LTAccessType.Verfahren);
                if (info != null)
                {
                    if (Contact.HBCIVersion <= 0)
                        Contact.HBCIVersion = info.HBCIVersion;
                }

                // An existing contact name is kept. Only an empty name is built from a fixed
                // prefix, the bank code, a separator and the user ID.
                if (string.IsNullOrEmpty(Contact.Name))
                    Contact.Name = global::b.i("SABCAEMASQBfAA==") + BLZ + global::b.i("XwA=") + NCUserID;
                try
                {
                    if (ChipSecurity == null)
                    {
                        security = Contact.AuthenticateUI();
                    }
                    else
                        security = ChipSecurity;
                }
                catch (Exception e)
                {
                    ResultText = e.Message;
                    // On an authentication failure only ChipSecurity is disposed, because security
                    // was never assigned here.
                    if (ChipSecurity != null) ChipSecurity.Dispose();
                    return null;
                }

                // Chooses which slot on the security medium to activate. With no media ID yet, the
                // first empty slot is activated and its ID taken, unless an earlier slot with the
                // same bank code is found first. For example, with slots [other bank, empty, same
                // bank], the empty slot wins. The loop goes on, but the last slot is then only
                // compared by ID. With an ID already set, only the slot with that ID is activated.
                if (security.GetContactCapacity() > 0)
                {
                    foreach (VELSAFEN.Net.Security.Contact securityContact in security.Contacts())
                    {
                        if (string.IsNullOrEmpty(Contact.SecurityMediaID))
                        {
                            if (securityContact.IsEmpty())
                            {
                                securityContact.Activate();
                                Contact.SecurityMediaID = securityContact.SecurityMediaID;
                                continue;
                            }
                            else
                            {
                                if (securityContact.BankCode == Contact.BankCode)
                                {
                                    securityContact.Activate();
                                    Contact.SecurityMediaID = securityContact.SecurityMediaID;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            if (securityContact.SecurityMediaID == Contact.SecurityMediaID)
                            {
                                securityContact.Activate();
                                break;
                            }
                        }
                    }
                }


            }
            else if (aType == LTAccessType.WK)
            {
                m_Logger.Info(global::b.i("RQBuAHQAZQByAGkAbgBnACAATABUAEQARABCAEEAQwBOAGUAdwBDAG8AbgB0AGEAYwB0AC4AQQBjAGMAbwB1AG4AdABTAGUAdAB1AHAAMgA6ACAAUwBjAHIAZQBlAG4AcABhAHIAcwBlAHIA"));

                info = BankContactInformation.Find(i => i.AccessType == LTAccessType.WK);

                // When the contact has no accounts yet, the given account number is added as a
                // custom account so that synchronization has an account to work with.
                if (Contact.Accounts.Count == 0 && !String.IsNullOrEmpty(sKontonummer))
                {
                    BACAccount customAccount = new BACAccount();
                    customAccount.AccountNumber = sKontonummer;
                    customAccount.BankCode = BLZ;
                    customAccount.CountryCode = CountryCode;
                    Contact.AddCustomAccount(customAccount);
                }

                // For two fixed bank codes with a customer ID, the customer ID is not sent as the
                // contact's customer ID. It is stored in a security parameter that the dialog
                // provider gets through the event handler, and the result object is created early
                // to carry that parameter.
                if ((BLZ == global::b.i("NwAwADEAMgAwADQAMAAwAA==") || BLZ == global::b.i("OQA5ADkAOQA5ADkAOQA5AA==")) && !string.IsNullOrEmpty(m_CustomerID))
                {
                    result = new LTDDBACContact();
                    (result as LTDDBACContact).SecurityParameter = new VELSAFENSecurityParameter(global::b.i("OwAlAFAASQBOACUAOwBJAGQAZQBuAHQAaQBmAGkAZQByADsA"), global::b.i(""));
                    (result as LTDDBACContact).SecurityParameter.AddParameter(global::b.i(""), m_CustomerID);
                    m_SecurityParameter = (result as LTDDBACContact).SecurityParameter;
                    VELSAFENAdapter.BACDialogProvider.OnGetSecurityParameter += new EventHandler<SecurityParameterEventArgs>(BACDialogProvider_OnGetSecurityParameter);

                    // The customer ID is cleared here because the handler registered above
                    // supplies it instead.
                    Contact.CustomerID = string.Empty;
                }
                else
                {
                    if (!string.IsNullOrEmpty(m_CustomerID))
                        Contact.CustomerID = m_CustomerID;
                }


                // Copies the media default, user alias and customer alias from the WK entry to the
                // contact. A version still at 0 becomes 300, and an empty name is built from the
                // bank code and user ID.
                if (info != null)
                {
                    foreach (LTBankContactParam param in info.Parameter)
                    {
                        if (param.Name == global::b.i("SQBNAFAATAA="))
                            Contact.SecurityMediaDetailID = global::b.i("") + param.DefaultValue;

                        if (param.Name == global::b.i(""))
                            Contact.UserIDName = param.Alias;

                        if (param.Name == global::b.i("SwB1AG4AZABlAG4ASQBEAA=="))
                            Contact.CustomerIDName = param.Alias;
                    }
                    if (Contact.HBCIVersion == 0) Contact.HBCIVersion = 300;
                    if (Contact.Name == "") Contact.Name = global::b.i("") + BLZ + global::b.i("XwA=") + NCUserID;
                }

                try
                {
                    // The name is checked again because the block above runs only when a WK entry
                    // was found.
                    if (Contact.Name == "") Contact.Name = global::b.i("") + BLZ + global::b.i("XwA=") + NCUserID;
                    security = Contact.AuthenticateUI();
                }
                catch (Exception e)
                {
                    // The handler is removed in the catch and again in finally. Removing a
                    // delegate that is no longer registered does nothing, so the handler is always
                    // detached after authentication.
                    VELSAFENAdapter.BACDialogProvider.OnGetSecurityParameter -= new EventHandler<SecurityParameterEventArgs>(BACDialogProvider_OnGetSecurityParameter);
                    ResultText = e.Message;
                    if (security != null) security.Dispose();
                    result = null;
                    return null;
                }
                finally
                {
                    VELSAFENAdapter.BACDialogProvider.OnGetSecurityParameter -= new EventHandler<SecurityParameterEventArgs>(BACDialogProvider_OnGetSecurityParameter);
                }
            }

            // Reached with a null security object, for example for an access type other than PTAN,
            // Verfahren or WK. The method then throws instead of returning null.
            if (security == null)
            {
                m_Logger.Info(global::b.i("RQBuAHQAZQByAGkAbgBnACAATABUAEQARABCAEEAQwBOAGUAdwBDAG8AbgB0AGEAYwB0AC4AQQBjAGMAbwB1AG4AdABTAGUAdAB1AHAAMgA6ACAAUwBlAGMAdQByAGkAdAB5ACAAPQA9ACAAbgB1AGwAbAA="));
                result = null;
                throw new Exception(global::b.i("QQB1AHQAaABlAG4AdABpAGYAaQBrAGEAdABpAG8AbgAgAGEAYgBnAGUAYgByAG8AYwBoAGUAbgA="));
            }

            // (2b) Synchronize and get Bank/Account Data
            BACAccounts savedAccounts;
            // The accounts known before synchronization are remembered so they can be re-added if
            // synchronization leaves the contact without accounts.
            savedAccounts = null;
            if (Contact.Accounts.Count > 0)
            {
                savedAccounts = Contact.Accounts;
            }
            BACSyncResult syncResult;
            syncResult = new BACSyncResult();
            string syncError;
            syncError = "";
            // A Synchronize exception does not leave the method. Its message is kept in syncError,
            // and the Success flag of syncResult still decides which branch runs.
            try
            {
                syncResult = Contact.Synchronize(security);
            }
            catch (Exception e)
            {
                syncError = e.Message;
                result = null;
            }
            if (syncResult.Success)
            {
                // After a successful sync without accounts, the remembered accounts are restored.
                // If there were none, one account is built from the given number, with fixed
                // currency, country and name values.
                if (Contact.Accounts.Count == 0)
                {
                    if (savedAccounts != null && savedAccounts.Count > 0)
                    {
                        foreach (BACAccount savedAccount in savedAccounts)
                        {
                            Contact.AddCustomAccount(savedAccount);
                        }
                    }
                    else
                    {
                        BACAccount newAccount = new BACAccount(Contact);
                        newAccount.AccountNumber = sKontonummer;
                        newAccount.BankCode = Contact.BankCode;
                        newAccount.CustomerID = Contact.CustomerID;
                        newAccount.NameEins = global::b.i("TgBhAG0AZQAxAA==");
                        newAccount.Currency = global::b.i("RQBVAFIA");
                        newAccount.AcctName = global::b.i("");
                        newAccount.CountryCode = global::b.i("MgA4ADAA");
                        newAccount.SubAccountNumber = "";
                        Contact.AddCustomAccount(newAccount);
                    }
                }

                // ResultText carries the library's error text even on success, so callers can see
                // non-fatal messages.
                ResultText = syncResult.ErrorText;

                // The WK branch may already have created the result in order to attach a security
                // parameter, and that object is kept.
                if (result == null)
                    result = new LTDDBACContact();
                result.ContactID = Contact.Name;

                result.AccessType = aType;
                // For WK with a fixed bank code and a 16-character number, a synchronized account
                // whose number shows only the first and last four characters around a fixed middle
                // part is given back the full number. For example, "1234567890123456" is matched
                // as "1234", the fixed middle, then "3456".
                if (aType == LTAccessType.WK && Contact.BankCode == global::b.i("MQAyADAAMwAwADAAMAAwAA==") && sKontonummer.Length == 16)
                {
                    string maskedNumber = sKontonummer.Substring(0, 4) + global::b.i("MAAwADAAMAAwADAAMAAwAA==") + sKontonummer.Substring(12, 4);

                    foreach (BACAccount account in Contact.Accounts)
                    {
                        if (account.AccountNumber == maskedNumber)
                        {
                            account.AccountNumber = sKontonummer;
                        }
                    }
                }

                // Each synchronized account becomes one LTDDBACAccount. A missing bank code is
                // taken from the contact, and the library account is kept in ltAccount.Account.
                foreach (BACAccount account in Contact.Accounts)
                {
                    LTDDBACAccount ltAccount;
                    ltAccount = new LTDDBACAccount();
                    ltAccount.Kontonummer = account.AccountNumber;

                    if (string.IsNullOrEmpty(account.BankCode))
                        ltAccount.BankCode = Contact.BankCode;
                    else
                        ltAccount.BankCode = account.BankCode;

                    ltAccount.Account = account;

                    ltAccount.AccountType = LTAccountType.Kontokorrent;

                    // WK accounts whose requested number has 15 or 16 characters are typed as
                    // credit cards. This uses the caller's number, not each account's own number,
                    // so all accounts in the loop get the same type.
                    if (aType == LTAccessType.WK && (sKontonummer.Length == 16 || sKontonummer.Length == 15))
                    {
                        ltAccount.AccountType = LTAccountType.Kreditkarte;
                    }


                    // Hardcoded check, because the Adac returns an incorrect AccountType in the HISAL response
                    if (aType == LTAccessType.WK && ltAccount.BankCode.Trim() == global::b.i("NgAyADIAMgAwADAAMAAwAA=="))
                    {
                        ltAccount.AccountType = LTAccountType.FremdwaehrungsKonto;
                    }

                    ltAccount.Waehrung = account.Currency;
                    ltAccount.Unterkontomerkmal = account.SubAccountNumber;

                    ltAccount.CountryCode = account.CountryCode;

                    ltAccount.Accountname = account.AcctName;
                    // A failed add is logged and skipped, so one bad account does not stop the
                    // remaining ones or the setup.
                    try
                    {
                        result.Accounts.Add(ltAccount);
                        m_Logger.Info(global::b.i("RQBuAHQAZQByAGkAbgBnACAATABUAEQARABCAEEAQwBOAGUAdwBDAG8AbgB0AGEAYwB0AC4AQQBjAGMAbwB1AG4AdABTAGUAdAB1AHAAMgA6ACAASwBvAG4AdABvACAA") + ltAccount.Account.AcctName + global::b.i(""));
                    }
                    catch (Exception e)
                    {
                        m_Logger.Info(global::b.i("RQB4AGMAZQBwAHQAaQBvAG4AOgAgAA==") + e.Message + global::b.i("KABBAGMAYwBvAHUAbgB0AFMAZQB0AHUAcAAyACkA"));
                    }
                }
                // The result takes the contact's bank code, user ID, customer ID and country code,
                // and it keeps a reference to the synchronized Contact itself.
                result.BankCode = Contact.BankCode;
                (result as LTDDBACContact).TransactionContact.Contact = Contact;
                (result as LTDDBACContact).Benutzerkennung = Contact.UserID;
                (result as LTDDBACContact).KundenID = Contact.CustomerID;
                (result as LTDDBACContact).CountryCode = Contact.CountryCode.ToString();

                m_Logger.Info(global::b.i("UwB5AG4AYwBoAHIAbwBuAGkAegBlACAAZQByAGYAbwBsAGcAcgBlAGkAYwBoAC4A"));
                // The full Dump is logged on success and on failure.
                m_Logger.Info(Dump());


                // On success only ChipSecurity is disposed here.
                if (ChipSecurity != null) ChipSecurity.Dispose();
                return result;
            }
            else
            {
                // The failure text joins the library's error text, its warning text and any
                // exception message from Synchronize, in that order.
                ResultText = syncResult.ErrorText + syncResult.WarningText + syncError;
                m_Logger.Info(global::b.i("") + ResultText);
                m_Logger.Info(Dump());
                result = null;
                
                //Add reason of error
                if (string.IsNullOrEmpty(ResultText))
                    ResultText = global::b.i("");
                
                // Dispose errors are only logged, so the method still returns null instead of
                // throwing.
                try
                {
                    if (ChipSecurity != null) ChipSecurity.Dispose();
                    if (security != null) security.Dispose();
                }
                catch (Exception e)
                {
                    m_Logger.Info(global::b.i("RgByAGUAaQBnAGEAYgBlACAAUwBlAGMAdQByAGkAdAB5ACAATwBiAGoAZQBrAHQAOgAgAA==") + e);
                }

                return result;
            }
        }

        /// <summary>
        /// Runs on the dialog provider's request for security data during a WK authentication. The
        /// incoming Pin value is used as a key into the stored parameter and replaced by what Get
        /// returns. Without a stored parameter the Pin stays unchanged.
        /// </summary>
        private void BACDialogProvider_OnGetSecurityParameter(object sender, SecurityParameterEventArgs e)
        {
            m_Logger.Info(global::b.i("RQBuAHQAZQByACAATABUAEQARABCAEEATgBlAHcAQwBvAG4AdABhAGMAdAAuAEIAQQBDAEQAaQBhAGwAbwBnAFAAcgBvAHYAaQBkAGUAcgBfAE8AbgBHAGUAdABTAGUAYwB1AHIAaQB0AHkAUABhAHIAYQBtAGUAdABlAHIA"));
            if (m_SecurityParameter == null) return;
            e.Pin = m_SecurityParameter.Get(e.Pin);

        }

        /// <summary>
        /// Adds AllVer, BIC and Name to the base class dump, each with a fixed label and a fixed
        /// line ending. AccountSetup2 writes this text to the log.
        /// </summary>
        public override string Dump()
        {
            string text = base.Dump();
            text += global::b.i("QQBMAEwAVgBFAFIAOgAgAA==") + AllVer + global::b.i("DQAKAA==");
            text += global::b.i("QgBJAEMAOgAgACAAIAAgAA==") + BIC + global::b.i("DQAKAA==");
            text += global::b.i("TgBhAG0AZQA6ACAAIAAgAA==") + Name + global::b.i("DQAKAA==");

            return text;
        }
        #endregion
    }
}
