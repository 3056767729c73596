using System;
using System.Collections.Generic;
using Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes.Base;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.Types;

namespace Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes.Base
{
    [Serializable]
    public class BaseRequest
    {
        public AccessType AccessType { get; set; }
        public string AccountNumber { get; set; }
        public string BankCode { get; set; }
        public string ContactId { get; set; }
        public string HbciName { get; set; }
        public string Unterkontomerkmal { get; set; }
        public string Waehrungskuerzel { get; set; }
    }
}

namespace Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes
{
    [Serializable]
    public class AllSEPAStandingOrdersRequest : BaseRequest
    {
    }

    [Serializable]
    public class AllSEPAPostdatedSingRemittRequest : BaseRequest
    {
    }

    [Serializable]
    public class SetupSEPAStandingOrderRequest : BaseRequest
    {
        public Amount Amount { get; set; }
        public Account PayeeAccount { get; set; }
        public string PayeeName1 { get; set; }
        public string SEPAPurpose { get; set; }
        public StandingOrderDetails SEPAStandingOrderDetails { get; set; }
        public string TanMedium { get; set; }
        public string TanVerfahren { get; set; }
    }

    [Serializable]
    public class ModifySEPAStandingOrderRequest : SetupSEPAStandingOrderRequest
    {
        public string OrderId { get; set; }
        public string PainMessage { get; set; }
        public bool VerifySchema { get; set; }
    }

    [Serializable]
    public class CancelSEPAStandingOrderRequest : ModifySEPAStandingOrderRequest
    {
    }

    [Serializable]
    public class SetupSEPAPostdatedSingRemittRequest : BaseRequest
    {
        public Amount Amount { get; set; }
        public DateTime ExecutingDate { get; set; }
        public Account PayeeAccount { get; set; }
        public string PayeeName1 { get; set; }
        public string SEPAPurpose { get; set; }
        public string TanMedium { get; set; }
        public string TanVerfahren { get; set; }
        public bool VerifySchema { get; set; }
    }

    [Serializable]
    public class ModifySEPAPostdatedSingRemittRequest : SetupSEPAPostdatedSingRemittRequest
    {
        public string OrderId { get; set; }
        public string PainMessage { get; set; }
    }

    [Serializable]
    public class CancelSEPAPostdatedSingRemittRequest : ModifySEPAPostdatedSingRemittRequest
    {
    }

    [Serializable]
    public class SEPASingRemittRequest : BaseRequest
    {
        public Account PayeeAccount { get; set; }
        public Amount Amount { get; set; }
        public string BIC { get; set; }
        public string IBAN { get; set; }
        public string PayeeName1 { get; set; }
        public string SEPAPurpose { get; set; }
        public string TanMedium { get; set; }
        public string TanVerfahren { get; set; }
        public bool VerifySchema { get; set; }
    }

    [Serializable]
    public class SEPAMultRemittRequest : BaseRequest
    {
        public List<SEPASingRemittRequest> SepaSingRemittRequests { get; set; }
        public bool SingleBookingDesired { get; set; }
        public string TanMedium { get; set; }
        public string TanVerfahren { get; set; }
        public bool VerifySchema { get; set; }
    }
}
