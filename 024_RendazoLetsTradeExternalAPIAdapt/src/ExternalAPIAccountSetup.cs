/*
 * Supplies account-setup data for payment services reached through the external API. When the web
 * service failed or offered fewer than two access types, it looks up an implementation by bank
 * code and, if one exists, appends an ExternalAPI access type whose fields and parameters come
 * from that implementation's parameter list. Otherwise it sets an error message.
 */
using System;
using System.Collections.Generic;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.BusinessTransactions;

namespace Rendazo.LetsTrade.ExternalAPIAdapter
{
    public class ExternalAPIAccountSetup : _LTAccountSetup
    {
        public override bool InfoPadding(bool WebServiceSuccessfull, bool BankInformationInDB, ref LTAccountSetupData WebServiceData)
        {
            //liefert true, falls der Ablauf korrekt zu Ende ausgefuehrt wurde
            bool ret_val = true;

            // Runs only on failure or with zero or one access type; with two or more on success
            // the data is returned unchanged.
            if (!WebServiceSuccessfull || (WebServiceData.AccountSetup1AccessTypes.Count == 0) || (WebServiceData.AccountSetup1AccessTypes.Count == 1))
            {
                ExternalAPIInfo extInfo = new ExternalAPIInfo();
                // A null result means no implementation exists for this bank code.
                LTExternalAPI dict = extInfo.FindByBLZ(WebServiceData.BankCode);

                //liefert true, falls eine Implementierung fuer die Karte bereits erfolgt ist
                bool HasImpl = (dict != null);
                // Cleared first, so a message is left only when no implementation is found below.
                WebServiceData.ErrorMessage = "";

                //folgender Code ist fuer den Fallback auf die Abwicklung
                //der Kontoinformationen ueber die Kartendaten

                if (HasImpl)
                {
                    ltLog.Info("Add BC Type");

                    // The list may be null here, so it is created before the new entry is added.
                    if (WebServiceData.AccountSetup1AccessTypes == null)
                    {
                        WebServiceData.AccountSetup1AccessTypes = new List<LTAccountAccessType>();
                    }

                    LTAccountAccessType at = new LTAccountAccessType();
                    at.Bezeichnung = LTAccessType.ExternalAPI.ToString();
                    at.Schnittstelle = LTAccessType.ExternalAPI;
                    // The implementation's target name is stored as the interface version.
                    at.Schnittstellenversion = dict.TargetName;
                    at.Priority = 0;
                    at.AccessTypeFAQ = new List<LTAccountAccessType.LTFAQ>();
                    LTAccountAccessType.LTFAQ accessTypeFAQFirst = new LTAccountAccessType.LTFAQ();
                    accessTypeFAQFirst.Header = "";
                    accessTypeFAQFirst.Text = "";
                    // A single FAQ entry with empty header and text is added.
                    at.AccessTypeFAQ.Add(accessTypeFAQFirst);
                    at.AccountSetupFields = new List<LTAccountAccessType.LTAccountSetupField>();
                    at.AccountSetupParameters = new List<LTAccountAccessType.LTAccountSetupParameter>();

                    // Each implementation parameter becomes one setup field plus one matching
                    // setup parameter with the same ID, name, type, length and optional flag.
                    foreach (LTBankContactParam par in dict.Parameter)
                    {
                        LTAccountAccessType.LTAccountSetupField field = new LTAccountAccessType.LTAccountSetupField();
                        field.DefaultValue = par.DefaultValue;
                        field.FieldExpression = "";
                        field.ID = par.Name;
                        field.Name = par.Alias;
                        field.MaxLength = par.MaxLength;
                        field.MinLength = 0;
                        field.Optional = par.Optional;
                        // Only type "an" maps to Text; every other type is shown as a PIN field.
                        field.Type = (par.Type == "an") ? LTAccountAccessType.LTParameterType.Text : LTAccountAccessType.LTParameterType.PIN;
                        field.HelptextLong = "";
                        field.HelptextShort = "";
                        at.AccountSetupFields.Add(field);
                        LTAccountAccessType.LTAccountSetupParameter Param = new LTAccountAccessType.LTAccountSetupParameter();
                        Param.Type = field.Type;
                        Param.ID = field.ID;
                        Param.Name = field.Name;
                        Param.MaxLength = field.MaxLength;
                        Param.MinLength = 0;
                        Param.Optional = field.Optional;
                        // The rule refers to the field by ID, e.g. ID "Username" gives
                        // "$Username".
                        Param.FieldRule = "$" + field.ID;
                        at.AccountSetupParameters.Add(Param);
                    }

                    // The implementation's IdentAlias becomes the label of the PIN field.
                    at.PINBezeichnung = dict.IdentAlias;

                    WebServiceData.AccountSetup1AccessTypes.Add(at);
                }

                if (!HasImpl)
                {
                    WebServiceData.ErrorMessage = "Für diese Karte wurde keine Implementierung gefunden.";
                }
            }

            // Always true; a missing implementation is reported only through ErrorMessage.
            return ret_val;
        }

        /// <summary>
        /// Step 2 takes the chosen access from the step 1 list, as for a bank.
        /// </summary>
        public override bool LTAccountSetup2(LTAccessType AccessType, ref LTAccountSetupData WebServiceData)
        {
            // Delegates entirely to the setup data's own AccountSetup2 with the chosen access
            // type.
            return WebServiceData.AccountSetup2(AccessType);
        }
    }
}
