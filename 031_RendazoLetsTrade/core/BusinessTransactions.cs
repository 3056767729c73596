namespace Rendazo.LetsTrade.BusinessTransactions
{
    using Rendazo.LetsTrade.Types.Parameter;
    using Rendazo.LetsTrade.Types.Requests;
    using Rendazo.LetsTrade.Types.Responses;

    public abstract partial class LTTANList
    {
        public abstract TANListParameter GetParameter(LTAccount Account);
        public abstract bool ExecuteTANList(LTContact contact, LTAccount account, TANListRequest req, out TANListResponse Response);
    }

    public abstract partial class LTSubmitPostdatedSingRemitt
    {
        public abstract SubmitPostdatedSingRemittParameter GetParameter(LTAccount Account);
        public abstract bool ExecuteSubmitPostdatedSingRemitt(LTContact contact, LTAccount account, SubmitPostdatedSingRemittRequest req, out SubmitPostdatedSingRemittResponse Response);
    }

    public abstract partial class LTSubmitPostdatedSEPAMultDirDeb
    {
        public abstract SubmitPostdatedSEPAMultDirDebParameter GetParameter(LTAccount Account, bool B2B);
        public abstract bool ExecuteSubmitPostdatedSEPAMultDirDeb(LTContact contact, LTAccount account, SubmitPostdatedSEPAMultDirDebRequest req, out SubmitPostdatedSEPAMultDirDebResponse Response);
    }

    public abstract partial class LTSubmitSEPADirDebReject
    {
        public abstract SubmitSEPADirDebRejectParameter GetParameter(LTAccount Account);
        public abstract bool ExecuteSubmitSEPADirDebReject(LTContact contact, LTAccount account, SubmitSEPADirDebRejectRequest req, out SubmitSEPADirDebRejectResponse Response);
    }
}
