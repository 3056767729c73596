using System;
using System.Collections.Generic;

namespace Rendazo.LetsTrade.EPaymentAdapter
{
    /// <summary>
    /// Maps pseudo bank codes to payment services so a service can be handled like a bank.
    /// </summary>
    public class EPaymentInfo
    {
        public const String BLZ_EP_PAYSERVICE = "01004000";

        public const String TARGETNAME_EP_PAYSERVICE = "PayService";

        Dictionary<String, LTEPayment> _zahlungsServiceDictionary;
        public Dictionary<String, LTEPayment> ZahlungsServiceDictionary
        {
            get { return _zahlungsServiceDictionary; }
            set { _zahlungsServiceDictionary = value; }
        }

        public EPaymentInfo()
        {
            _zahlungsServiceDictionary = new Dictionary<String, LTEPayment>();
            _zahlungsServiceDictionary.Add(BLZ_EP_PAYSERVICE, new LTEPayment(LTEPayment.EPaymentProvider.PayService, BLZ_EP_PAYSERVICE, TARGETNAME_EP_PAYSERVICE));
        }

        public LTEPayment FindByBLZ(String sBLZ)
        {
            LTEPayment service;
            return _zahlungsServiceDictionary.TryGetValue(sBLZ, out service) ? service : null;
        }
    }

    /// <summary>
    /// A payment service treated as a bank: its pseudo bank code, its name and the fields to ask for.
    /// </summary>
    public class LTEPayment
    {
        public enum EPaymentProvider { PayService }

        private List<LTBankContactParam> _parameter = new List<LTBankContactParam>();

        public LTEPayment(EPaymentProvider provider, String blz, String targetName)
        {
            Provider = provider;
            BLZ = blz;
            TargetName = targetName;

            LTBankContactParam param = new LTBankContactParam();
            param.Name = "Benutzername";
            param.Alias = "Benutzername";
            param.MaxLength = 255;
            param.Type = "an";
            _parameter.Add(param);
        }

        public EPaymentProvider Provider { get; private set; }

        public String BLZ { get; private set; }

        public String TargetName { get; private set; }

        public List<LTBankContactParam> Parameter
        {
            get { return _parameter; }
        }
    }
}
