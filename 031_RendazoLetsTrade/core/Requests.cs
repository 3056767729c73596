using System;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public partial class AccountMovementsSpecifiedPeriodRequest
    {
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public BookingHashBlob Blob { get; set; }

        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
    }

    public partial class AcctStatementRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class AllSEPAStandingOrdersRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class AllStandingOrdersRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class BlockPINRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class CancelPostdatedSEPASingRemittRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class CancelPostdatedSingRemittRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class CancelSEPAStandingOrderRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class CancelStandingOrderRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class ChangePINRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class CustMsgRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class DirDebListRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class EUStandRemittRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class EuroSTPPaymtRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class ExistentPayeeAcctRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class InternationalRemittNonNotifyRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class InternationalRemittRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class SubmitPostdatedSEPAMultDirDebRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class SubmitPostdatedSingRemittRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class SubmitSEPADirDebRejectRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class TANListRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class TANListBlockRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class TANListDisplayRequest { public override string ToString() { return this.ToNameValueString(false); } }
    public partial class TANListEnableRequest { public override string ToString() { return this.ToNameValueString(false); } }
}
