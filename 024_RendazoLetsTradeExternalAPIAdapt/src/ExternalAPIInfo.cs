/*
 * Registry that maps bank codes to external payment API implementations. Each instance builds its
 * own dictionary, holding only the PayPal provider under BLZ_EP_PAYPAL.
 */
using System;
using System.Collections.Generic;

namespace Rendazo.LetsTrade.ExternalAPIAdapter
{
    public class ExternalAPIInfo
    {
        public const String BLZ_EP_PAYPAL = "01005000";

        public const String TARGETNAME_EP_PAYPAL = "PayPal";

        Dictionary<String, LTExternalAPI> _zahlungsServiceDictionary;
        public Dictionary<String, LTExternalAPI> ZahlungsServiceDictionary
        {
            get { return _zahlungsServiceDictionary; }
            set { _zahlungsServiceDictionary = value; }
        }

        public ExternalAPIInfo()
        {
            _zahlungsServiceDictionary = new Dictionary<String, LTExternalAPI>();

            _zahlungsServiceDictionary.Add(BLZ_EP_PAYPAL, new LTPayPal());
        }

        /// <summary>
        /// Returns null for any code not registered, so callers must handle a missing provider. A
        /// null code makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public LTExternalAPI FindByBLZ(String sBLZ)
        {
            if (_zahlungsServiceDictionary.ContainsKey(sBLZ))
            {
                return _zahlungsServiceDictionary[sBLZ];
            }
            else
            {
                return null;
            }
        }
    }
}
