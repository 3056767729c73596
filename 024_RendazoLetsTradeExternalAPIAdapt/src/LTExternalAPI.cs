/*
 * Base for external payment API providers. Subclasses fill the protected parameter list with the
 * contact fields to collect, report their provider, bank code and target name, and turn a contact
 * plus PIN into a name/value table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rendazo.LetsTrade.Types;

namespace Rendazo.LetsTrade.ExternalAPIAdapter
{
    public abstract class LTExternalAPI
    {
        protected List<LTBankContactParam> _parameter;

        /// <summary>
        /// Label used for the secret; it stays "Passwort" unless a subclass changes it, as LTPayPal
        /// does.
        /// </summary>
        private String _IdentAlias = "Passwort";

        public List<LTBankContactParam> Parameter
        {
            get { return _parameter; }
        }

        public String IdentAlias
        {
            get { return _IdentAlias; }
            set { _IdentAlias = value; }
        }

        public enum ExternalAPIProvider { PayPal }

        public abstract LTExternalAPI.ExternalAPIProvider Provider { get; }

        public abstract String BLZ { get; }

        public abstract String TargetName { get; }

        public abstract Hashtable GenerateParameterHashtable(LTExternalAPIContact contact, String pin);
    }
}
