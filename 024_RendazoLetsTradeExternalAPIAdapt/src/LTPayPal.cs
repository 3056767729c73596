/*
 * PayPal implementation of the external payment API. It declares the two contact fields the user
 * must enter, relabels the secret, and builds the request table from the contact's filled-in
 * fields plus the PIN.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Rendazo.LetsTrade.Types;

namespace Rendazo.LetsTrade.ExternalAPIAdapter
{
    public class LTPayPal : LTExternalAPI
    {
        /// <summary>
        /// Requests two fields, each limited to 255 characters, in this order.
        /// </summary>
        public LTPayPal()
        {
            _parameter = new List<LTBankContactParam>();

            LTBankContactParam param = new LTBankContactParam();

            param.Name = "Username";
            param.Alias = "API-Benutzername";
            param.MaxLength = 255;
            param.Type = "an";
            _parameter.Add(param);

            param = new LTBankContactParam();
            param.Name = "Signature";
            param.Alias = "Unterschrift";
            param.MaxLength = 255;
            param.Type = "an";
            _parameter.Add(param);

            // Overrides the base "Passwort" label.
            this.IdentAlias = "API-Passwort";
        }

        public override LTExternalAPI.ExternalAPIProvider Provider
        {
            get { return LTExternalAPI.ExternalAPIProvider.PayPal; }
        }


        public override String BLZ
        {
            get { return ExternalAPIInfo.BLZ_EP_PAYPAL; }
        }

        public override String TargetName
        {
            get { return ExternalAPIInfo.TARGETNAME_EP_PAYPAL; }
        }

        /// <summary>
        /// One entry per contact parameter, keyed by its Name, followed by the PIN under
        /// "Password". Hashtable.Add throws on a duplicate key, so two parameters with the same
        /// name, or one named "Password", make this throw.
        /// </summary>
        public override Hashtable GenerateParameterHashtable(LTExternalAPIContact contact, String pin)
        {
            Hashtable ht = new Hashtable();

            foreach (LTBankContactParam param in contact.Params)
            {
                ht.Add(param.Name, param.Value);
            }

            ht.Add("Password", pin);

            return ht;
        }
    }
}
