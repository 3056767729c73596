/*
 * Declares abstract base classes that give every transaction kind the same two-member contract.
 * GetParameter maps an LTAccount to a kind-specific parameter object. The Execute method takes an
 * LTContact, an LTAccount and, in all but two classes, a kind-specific request; it returns a bool
 * and hands back a kind-specific response through an out parameter. Nothing is implemented here,
 * and the protected constructors mean only subclasses create instances. Five classes derive from
 * ThreadedTransaction and the rest derive directly from object. No order between GetParameter and
 * Execute is enforced at this level.
 */
namespace Rendazo.LetsTrade.BusinessTransactions
{
    using Rendazo.LetsTrade.Types.Parameter;
    using Rendazo.LetsTrade.Types.Requests;
    using Rendazo.LetsTrade.Types.Responses;

    /// <summary>
    /// One of the five ThreadedTransaction subclasses, so its implementations inherit that base's
    /// members in addition to the two abstract ones.
    /// </summary>
    public abstract class LTAccountBalance : ThreadedTransaction
    {
        // ctor
        protected LTAccountBalance()
        {
        }

        // method
        public abstract AccountBalanceParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Takes no request object, so an implementation has only contact and account as input; C#
        /// requires response to be assigned, possibly to null, before any normal return, whether
        /// true or false is returned.
        /// </summary>
        public abstract bool ExecuteAccountBalance(LTContact contact, LTAccount account, out AccountBalanceResponse response);
    }

    /// <summary>
    /// The second ThreadedTransaction-based kind; unlike LTAccountBalance, its Execute also takes a
    /// request.
    /// </summary>
    public abstract class LTAccountMovementsSpecifiedPeriod : ThreadedTransaction
    {
        // ctor
        protected LTAccountMovementsSpecifiedPeriod()
        {
        }

        // method
        public abstract AccountMovementsSpecifiedPeriodParameter GetParameter(LTAccount Account);
        /// <summary>
        /// The request arrives separately from anything GetParameter returned, so an implementation
        /// must combine the two itself if it needs both.
        /// </summary>
        public abstract bool ExecuteAccountMovementsSpecifiedPeriod(LTContact contact, LTAccount account, AccountMovementsSpecifiedPeriodRequest req, out AccountMovementsSpecifiedPeriodResponse response);
    }

    /// <summary>
    /// Derives directly from object, so it carries only the two abstract members and a protected
    /// constructor.
    /// </summary>
    public abstract class LTAcctDetails
    {
        // ctor
        protected LTAcctDetails()
        {
        }

        // method
        public abstract AcctDetailsParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Like ExecuteAccountBalance, it has no request parameter; the out response is the only
        /// structured data returned.
        /// </summary>
        public abstract bool ExecuteAcctDetails(LTContact contact, LTAccount account, out AcctDetailsResponse response);
    }

    /// <summary>
    /// A plain abstract base; C# single inheritance means one concrete class cannot serve both this
    /// kind and another kind here.
    /// </summary>
    public abstract class LTAcctStatement
    {
        // ctor
        protected LTAcctStatement()
        {
        }

        // method
        public abstract AcctStatementParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Callers using named arguments must write acctStatementRequest for the request.
        /// </summary>
        public abstract bool ExecuteAcctStatement(LTContact contact, LTAccount account, AcctStatementRequest acctStatementRequest, out AcctStatementResponse response);
    }

    /// <summary>
    /// Its parameter, request and response types are separate from those of LTAllStandingOrders, so
    /// each kind needs its own subclass.
    /// </summary>
    public abstract class LTAllSEPAStandingOrders
    {
        // ctor
        protected LTAllSEPAStandingOrders()
        {
        }

        // method
        public abstract AllSEPAStandingOrdersParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Both the request and the out parameter are capitalised here (Request, Response), which
        /// matters only to callers using named arguments.
        /// </summary>
        public abstract bool ExecuteAllSEPAStandingOrders(LTContact contact, LTAccount account, AllSEPAStandingOrdersRequest Request, out AllSEPAStandingOrdersResponse Response);
    }

    /// <summary>
    /// The third ThreadedTransaction-based kind, while its counterpart LTAllSEPAStandingOrders
    /// derives from object.
    /// </summary>
    public abstract class LTAllStandingOrders : ThreadedTransaction
    {
        // ctor
        protected LTAllStandingOrders()
        {
        }

        // method
        public abstract AllStandingOrdersParameter GetParameter(LTAccount Account);
        /// <summary>
        /// The out response is assigned on every normal return; the bool alone reports the outcome.
        /// </summary>
        public abstract bool ExecuteAllStandingOrders(LTContact contact, LTAccount account, AllStandingOrdersRequest allStandingOrdersRequest, out AllStandingOrdersResponse Response);
    }

    /// <summary>
    /// Derives from object; GetParameter takes only the account, so any contact-specific data
    /// reaches the implementation only through Execute.
    /// </summary>
    public abstract class LTBlockPIN
    {
        // ctor
        protected LTBlockPIN()
        {
        }

        // method
        public abstract BlockPINParameter GetParameter(LTAccount Account);
        /// <summary>
        /// The request parameter is named custMsgRequest although its type is BlockPINRequest;
        /// named-argument callers must use that name.
        /// </summary>
        public abstract bool ExecuteBlockPIN(LTContact contact, LTAccount account, BlockPINRequest custMsgRequest, out BlockPINResponse response);
    }

    /// <summary>
    /// Derives from object and has its own parameter, request and response types.
    /// </summary>
    public abstract class LTCancelPostdatedSEPASingRemitt
    {
        // ctor
        protected LTCancelPostdatedSEPASingRemitt()
        {
        }

        // method
        public abstract CancelPostdatedSEPASingRemittParameter GetParameter(LTAccount Account);
        /// <summary>
        /// The request parameter has the same name as its type,
        /// CancelPostdatedSEPASingRemittRequest, so inside an override the name refers to the
        /// parameter.
        /// </summary>
        public abstract bool ExecuteCancelPostdatedSEPASingRemitt(LTContact contact, LTAccount account, CancelPostdatedSEPASingRemittRequest CancelPostdatedSEPASingRemittRequest, out CancelPostdatedSEPASingRemittResponse response);
    }

    /// <summary>
    /// Separate from the SEPA variant above; the two cannot share one subclass.
    /// </summary>
    public abstract class LTCancelPostdatedSingRemitt
    {
        // ctor
        protected LTCancelPostdatedSingRemitt()
        {
        }

        // method
        public abstract CancelPostdatedSingRemittParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Named-argument callers use cancelPostdatedSingRemittRequest and response.
        /// </summary>
        public abstract bool ExecuteCancelPostdatedSingRemitt(LTContact contact, LTAccount account, CancelPostdatedSingRemittRequest cancelPostdatedSingRemittRequest, out CancelPostdatedSingRemittResponse response);
    }

    /// <summary>
    /// Derives from object; only a subclass can construct it, through the protected constructor.
    /// </summary>
    public abstract class LTCancelSEPAStandingOrder
    {
        // ctor
        protected LTCancelSEPAStandingOrder()
        {
        }

        // method
        public abstract CancelSEPAStandingOrderParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Here too the request parameter shares its type's name, CancelSEPAStandingOrderRequest.
        /// </summary>
        public abstract bool ExecuteCancelSEPAStandingOrder(LTContact contact, LTAccount account, CancelSEPAStandingOrderRequest CancelSEPAStandingOrderRequest, out CancelSEPAStandingOrderResponse response);
    }

    /// <summary>
    /// Its types are distinct from those of LTCancelSEPAStandingOrder.
    /// </summary>
    public abstract class LTCancelStandingOrder
    {
        // ctor
        protected LTCancelStandingOrder()
        {
        }

        // method
        public abstract CancelStandingOrderParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Returns its result through the bool and the out response, like every Execute method
        /// here.
        /// </summary>
        public abstract bool ExecuteCancelStandingOrder(LTContact contact, LTAccount account, CancelStandingOrderRequest cancelStandingOrderRequest, out CancelStandingOrderResponse response);
    }

    /// <summary>
    /// Derives from object and follows the shared two-member shape.
    /// </summary>
    public abstract class LTChangePIN
    {
        // ctor
        protected LTChangePIN()
        {
        }

        // method
        public abstract ChangePINParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Like ExecuteBlockPIN, it names its request custMsgRequest although the type is
        /// ChangePINRequest.
        /// </summary>
        public abstract bool ExecuteChangePIN(LTContact contact, LTAccount account, ChangePINRequest custMsgRequest, out ChangePINResponse response);
    }

    /// <summary>
    /// The class whose request type matches the parameter name custMsgRequest.
    /// </summary>
    public abstract class LTCustMsg
    {
        // ctor
        protected LTCustMsg()
        {
        }

        // method
        public abstract CustMsgParameter GetParameter(LTAccount Account);
        /// <summary>
        /// An override must keep this exact signature, including the out modifier on response.
        /// </summary>
        public abstract bool ExecuteCustMsg(LTContact contact, LTAccount account, CustMsgRequest custMsgRequest, out CustMsgResponse response);
    }

    /// <summary>
    /// Derives from object; its GetParameter returns a DirDebListParameter.
    /// </summary>
    public abstract class LTDirDebList
    {
        // ctor
        protected LTDirDebList()
        {
        }

        // method
        public abstract DirDebListParameter GetParameter(LTAccount Account);
        /// <summary>
        /// The out parameter is named Response with a capital letter.
        /// </summary>
        public abstract bool ExecuteDirDebList(LTContact contact, LTAccount account, DirDebListRequest dirDebListRequest, out DirDebListResponse Response);
    }

    /// <summary>
    /// Derives from object and takes requests of type EuroSTPPaymtRequest.
    /// </summary>
    public abstract class LTEuroSTPPaymt
    {
        // ctor
        protected LTEuroSTPPaymt()
        {
        }

        // method
        public abstract EuroSTPPaymtParameter GetParameter(LTAccount Account);
        /// <summary>
        /// The request is named req, as in ExecuteEUStandRemitt and the two International methods.
        /// </summary>
        public abstract bool ExecuteEuroSTPPaymt(LTContact contact, LTAccount account, EuroSTPPaymtRequest req, out EuroSTPPaymtResponse response);
    }

    /// <summary>
    /// Same shape as LTEuroSTPPaymt but with its own types, so neither subclass can stand in for
    /// the other.
    /// </summary>
    public abstract class LTEUStandRemitt
    {
        // ctor
        protected LTEUStandRemitt()
        {
        }

        // method
        public abstract EUStandRemittParameter GetParameter(LTAccount Account);
        /// <summary>
        /// The result is the bool plus the out response, which must be assigned on every normal
        /// return.
        /// </summary>
        public abstract bool ExecuteEUStandRemitt(LTContact contact, LTAccount account, EUStandRemittRequest req, out EUStandRemittResponse response);
    }

    /// <summary>
    /// Derives from object; its request and response parameters are capitalised (Request,
    /// Response).
    /// </summary>
    public abstract class LTExistentPayeeAcct
    {
        // ctor
        protected LTExistentPayeeAcct()
        {
        }

        // method
        public abstract ExistentPayeeAcctParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Named-argument callers must use Request and Response.
        /// </summary>
        public abstract bool ExecuteExistentPayeeAcct(LTContact contact, LTAccount account, ExistentPayeeAcctRequest Request, out ExistentPayeeAcctResponse Response);
    }

    /// <summary>
    /// Derives from object; separate from LTInternationalRemittNonNotify despite the shared prefix.
    /// </summary>
    public abstract class LTInternationalRemitt
    {
        // ctor
        protected LTInternationalRemitt()
        {
        }

        // method
        public abstract InternationalRemittParameter GetParameter(LTAccount Account);
        /// <summary>
        /// The request is named req.
        /// </summary>
        public abstract bool ExecuteInternationalRemitt(LTContact contact, LTAccount account, InternationalRemittRequest req, out InternationalRemittResponse response);
    }

    /// <summary>
    /// Has its own parameter, request and response types, unrelated in type to those of
    /// LTInternationalRemitt.
    /// </summary>
    public abstract class LTInternationalRemittNonNotify
    {
        // ctor
        protected LTInternationalRemittNonNotify()
        {
        }

        // method
        public abstract InternationalRemittNonNotifyParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Same parameter names as ExecuteInternationalRemitt: contact, account, req and response.
        /// </summary>
        public abstract bool ExecuteInternationalRemittNonNotify(LTContact contact, LTAccount account, InternationalRemittNonNotifyRequest req, out InternationalRemittNonNotifyResponse response);
    }

    /// <summary>
    /// Derives from object and follows the shared shape.
    /// </summary>
    public abstract class LTLoadPrepaidCellPhone
    {
        // ctor
        protected LTLoadPrepaidCellPhone()
        {
        }

        // method
        public abstract LoadPrepaidCellPhoneParameter GetParameter(LTAccount Account);
        /// <summary>
        /// The request parameter is again named custMsgRequest, here with type
        /// LoadPrepaidCellPhoneRequest.
        /// </summary>
        public abstract bool ExecuteLoadPrepaidCellPhone(LTContact contact, LTAccount account, LoadPrepaidCellPhoneRequest custMsgRequest, out LoadPrepaidCellPhoneResponse response);
    }

    /// <summary>
    /// Derives from object; the SEPA and non-SEPA modify kinds are separate classes.
    /// </summary>
    public abstract class LTModifyPostdatedSEPASingRemitt
    {
        // ctor
        protected LTModifyPostdatedSEPASingRemitt()
        {
        }

        // method
        public abstract ModifyPostdatedSEPASingRemittParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Uses capitalised Request and Response parameter names.
        /// </summary>
        public abstract bool ExecuteModifyPostdatedSEPASingRemitt(LTContact contact, LTAccount account, ModifyPostdatedSEPASingRemittRequest Request, out ModifyPostdatedSEPASingRemittResponse Response);
    }

    /// <summary>
    /// Derives from object; its types all begin with ModifyPostdatedSingRemitt.
    /// </summary>
    public abstract class LTModifyPostdatedSingRemitt
    {
        // ctor
        protected LTModifyPostdatedSingRemitt()
        {
        }
        
        // method
        public abstract ModifyPostdatedSingRemittParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Named-argument callers use modifyPostdatedSingRemittRequest and response.
        /// </summary>
        public abstract bool ExecuteModifyPostdatedSingRemitt(LTContact contact, LTAccount account, ModifyPostdatedSingRemittRequest modifyPostdatedSingRemittRequest, out ModifyPostdatedSingRemittResponse response);
    }

    /// <summary>
    /// Derives from object; its types all begin with ModifySEPAStandingOrder.
    /// </summary>
    public abstract class LTModifySEPAStandingOrder
    {
        // ctor
        protected LTModifySEPAStandingOrder()
        {
        }

        // method
        public abstract ModifySEPAStandingOrderParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Uses capitalised Request and Response parameter names.
        /// </summary>
        public abstract bool ExecuteModifySEPAStandingOrder(LTContact contact, LTAccount account, ModifySEPAStandingOrderRequest Request, out ModifySEPAStandingOrderResponse Response);
    }

    /// <summary>
    /// Derives from object and is separate from the SEPA modify kind.
    /// </summary>
    public abstract class LTModifyStandingOrder
    {
        // ctor
        protected LTModifyStandingOrder()
        {
        }

        // method
        public abstract ModifyStandingOrderParameter GetParameter(LTAccount Account);
        /// <summary>
        /// The out response must be assigned before any normal return, even when the bool is false.
        /// </summary>
        public abstract bool ExecuteModifyStandingOrder(LTContact contact, LTAccount account, ModifyStandingOrderRequest modifyStandingOrderRequest, out ModifyStandingOrderResponse response);
    }

    /// <summary>
    /// Derives from object; its request type is MultDirDebRequest.
    /// </summary>
    public abstract class LTMultDirDeb
    {
        // ctor
        protected LTMultDirDeb()
        {
        }

        // method
        public abstract MultDirDebParameter GetParameter(LTAccount Account);
        /// <summary>
        /// The out parameter is named Response.
        /// </summary>
        public abstract bool ExecuteMultDirDeb(LTContact contact, LTAccount account, MultDirDebRequest multDirDebRequest, out MultDirDebResponse Response);
    }

    /// <summary>
    /// Derives from object; takes requests of type MultRemittRequest.
    /// </summary>
    public abstract class LTMultRemitt
    {
        // ctor
        protected LTMultRemitt()
        {
        }

        // method
        public abstract MultRemittParameter GetParameter(LTAccount Account);
        /// <summary>
        /// The request parameter is named singRemittRequest although its type is MultRemittRequest.
        /// </summary>
        public abstract bool ExecuteMultRemitt(LTContact contact, LTAccount account, MultRemittRequest singRemittRequest, out MultRemittResponse Response);
    }

    /// <summary>
    /// Derives from object, unlike its non-SEPA counterpart below.
    /// </summary>
    public abstract class LTOutstandingPostdatedSEPASingRemitt
    {
        // ctor
        protected LTOutstandingPostdatedSEPASingRemitt()
        {
        }

        // method
        public abstract OutstandingPostdatedSEPASingRemittParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Uses capitalised Request and Response parameter names.
        /// </summary>
        public abstract bool ExecuteOutstandingPostdatedSEPASingRemitt(LTContact contact, LTAccount account, OutstandingPostdatedSEPASingRemittRequest Request, out OutstandingPostdatedSEPASingRemittResponse Response);
    }

    /// <summary>
    /// The fourth ThreadedTransaction-based kind, so its subclasses inherit that base's members.
    /// </summary>
    public abstract class LTOutstandingPostdatedSingRemitt : ThreadedTransaction
    {
        // ctor
        protected LTOutstandingPostdatedSingRemitt()
        {
        }

        // method
        public abstract OutstandingPostdatedSingRemittParameter GetParameter(LTAccount Account);
        /// <summary>
        /// The request is named req and the out parameter Response.
        /// </summary>
        public abstract bool ExecuteOutstandingPostdatedSingRemitt(LTContact contact, LTAccount account, OutstandingPostdatedSingRemittRequest req, out OutstandingPostdatedSingRemittResponse Response);
    }

    /// <summary>
    /// The fifth and last ThreadedTransaction-based kind.
    /// </summary>
    public abstract class LTPortfList : ThreadedTransaction
    {
        // ctor
        protected LTPortfList()
        {
        }

        // method
        public abstract PortfListParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Returns its result through the bool and the out Response.
        /// </summary>
        public abstract bool ExecutePortfList(LTContact contact, LTAccount account, PortfListRequest req, out PortfListResponse Response);
    }

    /// <summary>
    /// Derives from object; its request type is ReclassificationRequest.
    /// </summary>
    public abstract class LTReclassification
    {
        // ctor
        protected LTReclassification()
        {
        }

        // method
        public abstract ReclassificationParameter GetParameter(LTAccount Account);
        /// <summary>
        /// The request parameter is named singRemittRequest although its type is
        /// ReclassificationRequest.
        /// </summary>
        public abstract bool ExecuteReclassification(LTContact contact, LTAccount account, ReclassificationRequest singRemittRequest, out ReclassificationResponse Response);
    }

    /// <summary>
    /// Derives from object and follows the shared two-member shape.
    /// </summary>
    public abstract class LTReferenzkontoUeberweisung
    {
        // ctor
        protected LTReferenzkontoUeberweisung()
        {
        }
        
        // method
        public abstract ReferenzkontoUeberweisungParameter GetParameter(LTAccount Account);
        /// <summary>
        /// The request parameter is named singRemittRequest here as well, with type
        /// ReferenzkontoUeberweisungRequest.
        /// </summary>
        public abstract bool ExecuteReferenzkontoUeberweisung(LTContact contact, LTAccount account, ReferenzkontoUeberweisungRequest singRemittRequest, out ReferenzkontoUeberweisungResponse Response);
    }

    /// <summary>
    /// Derives from object and is separate from LTDirDebList.
    /// </summary>
    public abstract class LTSEPADirDebList
    {
        // ctor
        protected LTSEPADirDebList()
        {
        }

        // method
        public abstract SEPADirDebListParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Uses capitalised Request and Response parameter names.
        /// </summary>
        public abstract bool ExecuteSEPADirDebList(LTContact contact, LTAccount account, SEPADirDebListRequest Request, out SEPADirDebListResponse Response);
    }

    /// <summary>
    /// Derives from object; its types are distinct from those of LTMultRemitt.
    /// </summary>
    public abstract class LTSEPAMultRemitt
    {
        // ctor
        protected LTSEPAMultRemitt()
        {
        }

        // method
        public abstract SEPAMultRemittParameter GetParameter(LTAccount Account);
        /// <summary>
        /// The request parameter shares its type's name, SEPAMultRemittRequest.
        /// </summary>
        public abstract bool ExecuteSEPAMultRemitt(LTContact contact, LTAccount account, SEPAMultRemittRequest SEPAMultRemittRequest, out SEPAMultRemittResponse Response);
    }

    /// <summary>
    /// Derives from object; the class uses mixed-case Sepa in its name.
    /// </summary>
    public abstract class LTSepaPostdatedSingleDirDeb
    {
        // ctor
        protected LTSepaPostdatedSingleDirDeb()
        {
        }

        // method
        public abstract SepaPostdatedSingleDirDebParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Uses capitalised Request and Response parameter names.
        /// </summary>
        public abstract bool ExecuteSepaPostdatedSingleDirDeb(LTContact contact, LTAccount account, SepaPostdatedSingleDirDebRequest Request, out SepaPostdatedSingleDirDebResponse Response);
    }

    /// <summary>
    /// Derives from object; separate in type from LTSepaPostdatedSingleDirDeb.
    /// </summary>
    public abstract class LTSepaPostdatedSingleRemitt
    {
        // ctor
        protected LTSepaPostdatedSingleRemitt()
        {
        }
        
        // method
        public abstract SepaPostdatedSingleRemittParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Uses capitalised Request and Response parameter names.
        /// </summary>
        public abstract bool ExecuteSepaPostdatedSingleRemitt(LTContact contact, LTAccount account, SepaPostdatedSingleRemittRequest Request, out SepaPostdatedSingleRemittResponse Response);
    }

    /// <summary>
    /// Derives from object; separate in type from LTSingRemitt.
    /// </summary>
    public abstract class LTSepaSingRemitt
    {
        // ctor
        protected LTSepaSingRemitt()
        {
        }

        // method
        public abstract SepaSingRemittParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Uses capitalised Request and Response parameter names.
        /// </summary>
        public abstract bool ExecuteSepaSingRemitt(LTContact contact, LTAccount account, SepaSingRemittRequest Request, out SepaSingRemittResponse Response);
    }

    /// <summary>
    /// The class name uses SEPA, but its method is named ExecuteSepaSingRemittPayeeAcct, and
    /// overrides must match that exact casing.
    /// </summary>
    public abstract class LTSEPASingRemittPayeeAcct
    {
        // ctor
        protected LTSEPASingRemittPayeeAcct()
        {
        }

        // method
        public abstract SEPASingRemittPayeeAcctParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Uses capitalised Request and Response parameter names.
        /// </summary>
        public abstract bool ExecuteSepaSingRemittPayeeAcct(LTContact contact, LTAccount account, SEPASingRemittPayeeAcctRequest Request, out SEPASingRemittPayeeAcctResponse Response);
    }

    /// <summary>
    /// Derives from object and is separate from LTSetupStandingOrder.
    /// </summary>
    public abstract class LTSetupSEPAStandingOrder
    {
        // ctor
        protected LTSetupSEPAStandingOrder()
        {
        }

        // method
        public abstract SetupSEPAStandingOrderParameter GetParameter(LTAccount Account);
        /// <summary>
        /// The request parameter shares its type's name, SetupSEPAStandingOrderRequest.
        /// </summary>
        public abstract bool ExecuteSetupSEPAStandingOrder(LTContact contact, LTAccount account, SetupSEPAStandingOrderRequest SetupSEPAStandingOrderRequest, out SetupSEPAStandingOrderResponse Response);
    }

    /// <summary>
    /// Derives from object and follows the shared shape.
    /// </summary>
    public abstract class LTSetupStandingOrder
    {
        // ctor
        protected LTSetupStandingOrder()
        {
        }

        // method
        public abstract SetupStandingOrderParameter GetParameter(LTAccount Account);
        /// <summary>
        /// Named-argument callers use setupStandingOrderRequest and Response.
        /// </summary>
        public abstract bool ExecuteSetupStandingOrder(LTContact contact, LTAccount account, SetupStandingOrderRequest setupStandingOrderRequest, out SetupStandingOrderResponse Response);
    }

    /// <summary>
    /// Derives from object; its request type is SingDirDebRequest.
    /// </summary>
    public abstract class LTSingDirDeb
    {
        // ctor
        protected LTSingDirDeb()
        {
        }

        // method
        public abstract SingDirDebParameter GetParameter(LTAccount Account);
        /// <summary>
        /// The out parameter is named Response.
        /// </summary>
        public abstract bool ExecuteSingDirDeb(LTContact contact, LTAccount account, SingDirDebRequest singDirDebRequest, out SingDirDebResponse Response);
    }

    /// <summary>
    /// Derives from object; its SEPA counterpart is LTSepaSingRemitt.
    /// </summary>
    public abstract class LTSingRemitt
    {
        // ctor
        protected LTSingRemitt()
        {
        }
        
        // method
        public abstract SingRemittParameter GetParameter(LTAccount Account);
        /// <summary>
        /// The result is the bool plus the out Response, which every override must assign before a
        /// normal return.
        /// </summary>
        public abstract bool ExecuteSingRemitt(LTContact contact, LTAccount account, SingRemittRequest singRemittRequest, out SingRemittResponse Response);
    }
}
