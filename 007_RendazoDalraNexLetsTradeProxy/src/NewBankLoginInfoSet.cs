/*
 * Turns the LetsTrade account setup data for a bank code into contract response objects that
 * describe which login access types a bank offers and which fields each one needs. Every public
 * method goes through the shared GlobalAdapter singleton: GetBankLoginInfos and
 * GetUserIdAndCustomId first call LTAccountSetup1 and only read AccountSetupData after it returns
 * true. Values move between the LetsTrade enums and the contract enums by matching member names
 * with Enum.Parse, so both sides must keep the same names. The private builder methods only copy
 * their arguments into the response types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendazo.LetsTrade;
using Rendazo.DalraNex.LetsTrade.Contracts;
using Rendazo.DalraNex.LetsTrade.Constanten;
using Rendazo.DalraNex.LetsTrade.Constanten.Types;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using AccessType = Rendazo.DalraNex.LetsTrade.Constanten.AccessType;

namespace Rendazo.DalraNex.LetsTrade.Proxy
{
    public class NewBankLoginInfoSet : ProxyBase, INewBankLoginInfoSet
    {
        /// <summary>
        /// Builds the response in three nested levels: the bank as a whole, one parameter info per
        /// access type, and one field entry per setup field. Each level is copied from
        /// AccountSetupData. If LTAccountSetup1 returns false, the response comes back with no
        /// entries.
        /// </summary>
        public NewBankLoginInfoSetResponse GetBankLoginInfos(AccountType at, ContactType ct, string blz)
        {
            var starttime = DateTime.Now.TimeOfDay;

            // Starts as HBCI and is replaced inside the loop for each access type. The contact
            // built after the loop therefore carries the last access type's interface, or HBCI
            // when there are no access types.
            AccessType accessType = AccessType.HBCI;

            NewBankLoginInfoSetResponse response = new NewBankLoginInfoSetResponse();

            // Matches by member name, so an account type whose name is missing from LTAccountType
            // makes Enum.Parse throw ArgumentException before any adapter call.
            LTAccountType patAccountType = ((LTAccountType)Enum.Parse(typeof(LTAccountType), at.ToString()));
            // Stored on the shared singleton before the setup call, so later adapter calls in this
            // process see this bank code.
            GlobalAdapter.Instance.CurrentBankCode = blz;

            //Check Setup1:
            if (GlobalAdapter.Instance.LtAdapter.LTAccountSetup1(patAccountType, blz))
            {
                // Taken from the setup data instead of the at argument, so the response reports
                // the account type the adapter returned.
                AccountType patLoginInfoAccountType = (AccountType)Enum.Parse(typeof(AccountType), GlobalAdapter.Instance.LtAdapter.AccountSetupData.AccountType.ToString());

                // When setup succeeds but this flag is false, the method throws instead of
                // returning an empty response.
                if (GlobalAdapter.Instance.LtAdapter.AccountSetupData.AccountSetup1DataAvailable)
                {
                    var loginParameterInfoResponses = new List<NewBankLoginParameterInfoResponse>();

                    // Adds one parameter info per access type in the order the adapter lists them.
                    // Priority is copied as a value and is not used for sorting here.
                    foreach (LTAccountAccessType accesstype in GlobalAdapter.Instance.LtAdapter.AccountSetupData.AccountSetup1AccessTypes)
                    {
                        var faqBank = new List<FAQ>();
                        string usrID = accesstype["USR"];
                        // Copies each FAQ into the contract FAQ type. This list is not
                        // null-checked, unlike FieldFAQ below.
                        foreach (var faq in accesstype.AccessTypeFAQ)
                        {
                            faqBank.Add(new FAQ {Header = faq.Header, Text = faq.Text});
                        }
                        var accountSetupFieldResponses = new List<AccountSetupFieldResponse>();
                        foreach (var setupFieldBU in accesstype.AccountSetupFields)
                        {
                            var setupfaqBank = new List<FAQ>();
                            // A field without FAQs gets an empty list, so consumers never see null
                            // for FieldFAQ.
                            if (setupFieldBU.FieldFAQ != null)
                            {
                                foreach (var faq in setupFieldBU.FieldFAQ)
                                {
                                    setupfaqBank.Add(new FAQ {Header = faq.Header, Text = faq.Text});
                                }
                            }

                            // The field type is also matched by name, so a LetsTrade parameter
                            // type with no ParameterType member of the same name throws and stops
                            // the whole method.
                            var paramTypeFeld = ((ParameterType)Enum.Parse(typeof(ParameterType), setupFieldBU.Type.ToString()));
                            accountSetupFieldResponses.Add(GetAccountSetupField(setupFieldBU.DefaultValue, setupFieldBU.FieldExpression, setupFieldBU.HelptextLong,
                                                               setupFieldBU.HelptextShort, setupFieldBU.ID, setupFieldBU.Name, setupFieldBU.OnNotMatch, setupFieldBU.Value,
                                                               setupFieldBU.MaxLength, setupFieldBU.MinLength, setupFieldBU.Optional, setupfaqBank, paramTypeFeld));
                        }

                        var setupParams = new List<AccountSetupParameter>();
                        // These parameters keep FieldRule and not the field expression or help
                        // texts that setup fields carry, so they are mapped directly rather than
                        // through GetAccountSetupField.
                        foreach (var ltAccountSetupParameter in accesstype.AccountSetupParameters)
                        {
                            var p = ((ParameterType)Enum.Parse(typeof(ParameterType), ltAccountSetupParameter.Type.ToString()));
                            setupParams.Add(new AccountSetupParameter
                                {
                                    FieldRule = ltAccountSetupParameter.FieldRule,
                                    ID = ltAccountSetupParameter.ID,
                                    MaxLength = ltAccountSetupParameter.MaxLength,
                                    MinLength = ltAccountSetupParameter.MinLength,
                                    Name = ltAccountSetupParameter.Name,
                                    Optional = ltAccountSetupParameter.Optional,
                                    Type = p
                                });
                        }

                        var patAccountTypes = new List<AccountType>();
                        // Access types without Kontotypen produce an empty list rather than null.
                        if (accesstype.Kontotypen != null)
                        {
                            foreach (var acctyp in accesstype.Kontotypen)
                            {
                                AccountType at1 = (AccountType)Enum.Parse(typeof(AccountType), acctyp.ToString());
                                patAccountTypes.Add(at1);
                            }
                        }

                        // The interface name must also exist in AccessType. For example, with two
                        // access types, this variable holds the second one's interface once the
                        // loop ends.
                        accessType = (AccessType)Enum.Parse(typeof(AccessType), accesstype.Schnittstelle.ToString());
                        // Falls back to the label "PIN" when the access type gives a null or empty
                        // PIN label.
                        var pinbezeichnung = "PIN";
                        if (!string.IsNullOrEmpty(accesstype.PINBezeichnung))
                        {
                            pinbezeichnung = accesstype.PINBezeichnung;
                        }
                        loginParameterInfoResponses.Add(GetNewBankLoginParameterInfo(accesstype.Bezeichnung, accesstype.Schnittstellenversion, accesstype.URL,
                                                                                     accesstype.Priority, accessType, patAccountTypes, faqBank, accountSetupFieldResponses, setupParams, pinbezeichnung));
                    }

                    // Parsed once for the whole bank and used both in the contact and in the
                    // top-level response.
                    var c = (ContactType)Enum.Parse(typeof(ContactType), GlobalAdapter.Instance.LtAdapter.AccountSetupData.ContactType.ToString());

                    Contact patNewContact = null;
                    // Stays null when the setup data has no new contact. The contact's ContactType
                    // and AccessType come from the values above, and its other properties are
                    // copied field by field.
                    if (GlobalAdapter.Instance.LtAdapter.AccountSetupData.NewContact != null)
                    {
                        patNewContact = new Contact
                            {
                                AccessType = accessType,
                                CountryCode = GlobalAdapter.Instance.LtAdapter.AccountSetupData.NewContact.CountryCode,
                                ContactType = c,
                                CustomerID = GlobalAdapter.Instance.LtAdapter.AccountSetupData.NewContact.CustomerID,
                                ForceSync = GlobalAdapter.Instance.LtAdapter.AccountSetupData.NewContact.ForceSync,
                                HBCIVersion = GlobalAdapter.Instance.LtAdapter.AccountSetupData.NewContact.HBCIVersion,
                                IP = GlobalAdapter.Instance.LtAdapter.AccountSetupData.NewContact.IP,
                                Kontonummer = GlobalAdapter.Instance.LtAdapter.AccountSetupData.NewContact.Kontonummer,
                                Produktbezeichnung = GlobalAdapter.Instance.LtAdapter.AccountSetupData.NewContact.Produktbezeichnung,
                                USEBLZ = GlobalAdapter.Instance.LtAdapter.AccountSetupData.NewContact.USEBLZ,
                                UserID = GlobalAdapter.Instance.LtAdapter.AccountSetupData.NewContact.UserID
                            };
                    }

                    // A successful call adds exactly one bank-level entry, whatever number of
                    // access types it contains.
                    response.Add(GetNewBankLoginInfo(GlobalAdapter.Instance.LtAdapter.AccountSetupData.AccountSetup1DataAvailable,
                                                     GlobalAdapter.Instance.LtAdapter.AccountSetupData.ValidateAccountSetup1Data, loginParameterInfoResponses, c, patLoginInfoAccountType,
                                                     patNewContact, GlobalAdapter.Instance.LtAdapter.AccountSetupData.Country, GlobalAdapter.Instance.LtAdapter.AccountSetupData.Language,
                                                     GlobalAdapter.Instance.LtAdapter.AccountSetupData.ErrorMessage, GlobalAdapter.Instance.LtAdapter.AccountSetupData.BankCode,
                                                     GlobalAdapter.Instance.LtAdapter.AccountSetupData.BIC, GlobalAdapter.Instance.LtAdapter.AccountSetupData.USEBLZ,
                                                     GlobalAdapter.Instance.LtAdapter.AccountSetupData.Bankname, GlobalAdapter.Instance.LtAdapter.AccountSetupData.ALLVER));
                }
                else
                {
                    // Signals that the bank offers no usable access types, as opposed to the empty
                    // response returned when LTAccountSetup1 itself fails.
                    throw new NotSupportedException("Es werden bankseitig keine Zugangsarten unterstützt");
                }
            }
            return response;
        }

        /// <summary>
        /// Passes straight to the adapter, which reports whether a VR identifier can be looked up
        /// for this bank code.
        /// </summary>
        public bool GetVRKennungPossible(string BLZ)
        {
            return GlobalAdapter.Instance.LtAdapter.VRContactScraperAvailable(BLZ);
        }

        /// <summary>
        /// Passes straight to the adapter to get the VR identifier for a bank code and account
        /// number.
        /// </summary>
        public string GetVRKennung(string BLZ, string Kontonummer)
        {
            return GlobalAdapter.Instance.LtAdapter.GetVRKennung(BLZ, Kontonummer);
        }



        /// <summary>
        /// Reruns the account setup, picks the access type whose Bezeichnung equals zugangsart, and
        /// writes the caller's values into its fields. It then reads the USR and ID entries from
        /// that access type. Both outputs start empty and stay empty if setup fails, no access type
        /// matches, or any step throws.
        /// </summary>
        public void GetUserIdAndCustomId(string zugangsart, AccountType accountType, string blz, Dictionary<string, string> setupFelder, out string userId, out string customId)
        {
            userId = string.Empty;
            customId = string.Empty;
            try
            {
                var patAccountType = ((LTAccountType)Enum.Parse(typeof(LTAccountType), accountType.ToString()));

                if (GlobalAdapter.Instance.LtAdapter.LTAccountSetup1(patAccountType, blz) && GlobalAdapter.Instance.LtAdapter.AccountSetupData.AccountSetup1DataAvailable)
                {
                    // With several access types of the same Bezeichnung, only the first is used.
                    // The comparison is an exact, case-sensitive string match.
                    var accessType = GlobalAdapter.Instance.LtAdapter.AccountSetupData.AccountSetup1AccessTypes.Where(x => x.Bezeichnung == zugangsart).FirstOrDefault();
                    if (accessType != null)
                    {
                        // Dictionary keys that match no field ID are ignored. When two fields
                        // share an ID, only the first one receives the value.
                        foreach (var setupFeld in setupFelder)
                        {
                            var feld = accessType.AccountSetupFields.Where(x => x.ID == setupFeld.Key).FirstOrDefault();
                            if (feld != null)
                            {
                                // Writes into the adapter's own field object, so the value is set
                                // before the indexer is read below.
                                feld.Value = setupFeld.Value;
                            }
                        }
                        // Read only after all field values are written.
                        userId = accessType["USR"];
                        customId = accessType["ID"];
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, including a failed Enum.Parse of the account type, is swallowed
                // and both outputs are reset to empty strings.
                userId = string.Empty;
                customId = string.Empty;
            }
        }

        #region private Methods

        /// <summary>
        /// Copies the bank-level values into one NewBankLoginInfoResponse. accountSetup1AccessTypes
        /// is the already converted list of parameter infos, not the raw LetsTrade access types.
        /// </summary>
        private NewBankLoginInfoResponse GetNewBankLoginInfo(bool accountSetup1DataAvailable, bool validateAccountSetup1Data,
                                                             List<NewBankLoginParameterInfoResponse> accountSetup1AccessTypes, ContactType contactType, AccountType accountType,
                                                             Contact contact, string country, string language, string errorMessage, string bankCode, string bIC, string uSEBLZ,
                                                             string bankname, string aLLVER)
        {
            return new NewBankLoginInfoResponse
                {
                    AccountSetup1DataAvailable = accountSetup1DataAvailable,
                    ValidateAccountSetup1Data = validateAccountSetup1Data,
                    NewBankLoginParameterInfoList = accountSetup1AccessTypes,
                    ContactType = contactType,
                    AccountType = accountType,
                    NewContact = contact,
                    Country = country,
                    Language = language,
                    ErrorMessage = errorMessage,
                    BankCode = bankCode,
                    BIC = bIC,
                    USEBLZ = uSEBLZ,
                    Bankname = bankname,
                    ALLVER = aLLVER
                };
        }

        /// <summary>
        /// Copies one access type's converted values into a parameter info. The lists are assigned
        /// by reference, not copied.
        /// </summary>
        private NewBankLoginParameterInfoResponse GetNewBankLoginParameterInfo(string bezeichnung, string schnittstellenversion, string url, int priority,
                                                                               AccessType schnittstelle, List<AccountType> kontotypen, List<FAQ> accessTypeFAQ,
                                                                               List<AccountSetupFieldResponse> accountSetupFields,
                                                                               List<AccountSetupParameter> accountSetupParameters, string pinBezeichnung)
        {
            return new NewBankLoginParameterInfoResponse
                {
                    Bezeichnung = bezeichnung,
                    Schnittstellenversion = schnittstellenversion,
                    URL = url,
                    Priority = priority,
                    Schnittstelle = schnittstelle,
                    Kontotypen = kontotypen,
                    AccessTypeFAQ = accessTypeFAQ,
                    AccountSetupFields = accountSetupFields,
                    AccountSetupParameters = accountSetupParameters,
                    PINBezeichnung = pinBezeichnung
                };
        }

        /// <summary>
        /// Builds one setup field entry from the values passed in, including the field's FAQ list
        /// and its already converted ParameterType.
        /// </summary>
        private AccountSetupFieldResponse GetAccountSetupField(string defaultValue, string fieldExpression, string helptextLong, string helptextShort, string id,
                                                               string name, string onNotMatch, string value, Int32 maxLength, Int32 minLength, bool optional,
                                                               List<FAQ> fieldFAQ, ParameterType type)
        {
            return new AccountSetupFieldResponse
                {
                    DefaultValue = defaultValue,
                    FieldExpression = fieldExpression,
                    HelptextLong = helptextLong,
                    HelptextShort = helptextShort,
                    ID = id,
                    Name = name,
                    OnNotMatch = onNotMatch,
                    Value = string.Empty,
                    MaxLength = maxLength,
                    MinLength = minLength,
                    Optional = optional,
                    FieldFAQ = fieldFAQ,
                    Type = type
                };
        }

        #endregion private Methods
    }
}
