using System;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class AccountMovementsSpecifiedPeriodRequest
    {
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public BookingHashBlob Blob { get; set; }

        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }

    public class AcctStatementRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public class AllSEPAStandingOrdersRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public class AllStandingOrdersRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public class BlockPINRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public class CancelPostdatedSEPASingRemittRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public class CancelPostdatedSingRemittRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public class CancelSEPAStandingOrderRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public class CancelStandingOrderRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public class ChangePINRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public class CustMsgRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public class DirDebListRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public class EUStandRemittRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public class EuroSTPPaymtRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public class ExistentPayeeAcctRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public class InternationalRemittNonNotifyRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public class InternationalRemittRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public class SubmitPostdatedSEPAMultDirDebRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public class SubmitPostdatedSingRemittRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public class SubmitSEPADirDebRejectRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public class TANListRequest { public override string ToString() { return this.ToNameValueString(false); } }
}
