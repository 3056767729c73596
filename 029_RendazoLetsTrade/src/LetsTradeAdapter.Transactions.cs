using System;
using Rendazo.LetsTrade.BusinessTransactions;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.Responses;

namespace Rendazo.LetsTrade
{
	/// <summary>
	/// The business transactions: each runs through the transaction class that the adapter of the
	/// account's contact offers for it (LTBusinessTransactions.Find); without one the engine refuses it.
	/// </summary>
	public partial class LetsTradeAdapter
	{
		/// <summary>
		/// The transaction's response, or where none came the engine's refusal (RC_ERROR and its message).
		/// </summary>
		private static T Answer<T>(T response, out string Message) where T : TransactionResponse, new()
		{
			if (response == null)
				response = new T { TransResult = "RC_ERROR", Message = LTBusinessTransactions.NotAvailable };
			Message = response.Message;
			return response;
		}

		public AccountBalanceResponse AccountBalance(LTAccount Account, out string Message)
		{
			AccountBalanceResponse response = null;
			LTAccountBalance transaction = LTBusinessTransactions.Find<LTAccountBalance>(Account);
			if (transaction != null)
				transaction.ExecuteAccountBalance(Account.Contact, Account, out response);
			return Answer(response, out Message);
		}

		public AccountMovementsSpecifiedPeriodResponse AccountMovementsSpecifiedPeriod(LTAccount Account, AccountMovementsSpecifiedPeriodRequest Request, out string Message)
		{
			AccountMovementsSpecifiedPeriodResponse response = null;
			LTAccountMovementsSpecifiedPeriod transaction = LTBusinessTransactions.Find<LTAccountMovementsSpecifiedPeriod>(Account);
			if (transaction != null)
				transaction.ExecuteAccountMovementsSpecifiedPeriod(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public AcctDetailsResponse AcctDetails(LTAccount Account, out string Message)
		{
			AcctDetailsResponse response = null;
			LTAcctDetails transaction = LTBusinessTransactions.Find<LTAcctDetails>(Account);
			if (transaction != null)
				transaction.ExecuteAcctDetails(Account.Contact, Account, out response);
			return Answer(response, out Message);
		}

		public AcctStatementResponse AcctStatement(LTAccount Account, AcctStatementRequest Request, out string Message)
		{
			AcctStatementResponse response = null;
			LTAcctStatement transaction = LTBusinessTransactions.Find<LTAcctStatement>(Account);
			if (transaction != null)
				transaction.ExecuteAcctStatement(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public AllSEPAStandingOrdersResponse AllSEPAStandingOrders(LTAccount Account, AllSEPAStandingOrdersRequest Request, out string Message)
		{
			AllSEPAStandingOrdersResponse response = null;
			LTAllSEPAStandingOrders transaction = LTBusinessTransactions.Find<LTAllSEPAStandingOrders>(Account);
			if (transaction != null)
				transaction.ExecuteAllSEPAStandingOrders(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public AllStandingOrdersResponse AllStandingOrders(LTAccount Account, AllStandingOrdersRequest Request, out string Message)
		{
			AllStandingOrdersResponse response = null;
			LTAllStandingOrders transaction = LTBusinessTransactions.Find<LTAllStandingOrders>(Account);
			if (transaction != null)
				transaction.ExecuteAllStandingOrders(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public BlockPINResponse BlockPIN(LTAccount Account, BlockPINRequest Request, out string Message)
		{
			BlockPINResponse response = null;
			LTBlockPIN transaction = LTBusinessTransactions.Find<LTBlockPIN>(Account);
			if (transaction != null)
				transaction.ExecuteBlockPIN(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public CancelPostdatedSEPASingRemittResponse CancelPostdatedSEPASingRemitt(LTAccount Account, CancelPostdatedSEPASingRemittRequest Request, out string Message)
		{
			CancelPostdatedSEPASingRemittResponse response = null;
			LTCancelPostdatedSEPASingRemitt transaction = LTBusinessTransactions.Find<LTCancelPostdatedSEPASingRemitt>(Account);
			if (transaction != null)
				transaction.ExecuteCancelPostdatedSEPASingRemitt(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public CancelPostdatedSingRemittResponse CancelPostdatedSingRemitt(LTAccount Account, CancelPostdatedSingRemittRequest Request, out string Message)
		{
			CancelPostdatedSingRemittResponse response = null;
			LTCancelPostdatedSingRemitt transaction = LTBusinessTransactions.Find<LTCancelPostdatedSingRemitt>(Account);
			if (transaction != null)
				transaction.ExecuteCancelPostdatedSingRemitt(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public CancelSEPAStandingOrderResponse CancelSEPAStandingOrder(LTAccount Account, CancelSEPAStandingOrderRequest Request, out string Message)
		{
			CancelSEPAStandingOrderResponse response = null;
			LTCancelSEPAStandingOrder transaction = LTBusinessTransactions.Find<LTCancelSEPAStandingOrder>(Account);
			if (transaction != null)
				transaction.ExecuteCancelSEPAStandingOrder(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public CancelStandingOrderResponse CancelStandingOrder(LTAccount Account, CancelStandingOrderRequest Request, out string Message)
		{
			CancelStandingOrderResponse response = null;
			LTCancelStandingOrder transaction = LTBusinessTransactions.Find<LTCancelStandingOrder>(Account);
			if (transaction != null)
				transaction.ExecuteCancelStandingOrder(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public ChangePINResponse ChangePIN(LTAccount Account, ChangePINRequest Request, out string Message)
		{
			ChangePINResponse response = null;
			LTChangePIN transaction = LTBusinessTransactions.Find<LTChangePIN>(Account);
			if (transaction != null)
				transaction.ExecuteChangePIN(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public CustMsgResponse CustMsg(LTAccount Account, CustMsgRequest Request, out string Message)
		{
			CustMsgResponse response = null;
			LTCustMsg transaction = LTBusinessTransactions.Find<LTCustMsg>(Account);
			if (transaction != null)
				transaction.ExecuteCustMsg(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public EuroSTPPaymtResponse EuroSTPPaymt(LTAccount Account, EuroSTPPaymtRequest Request, out string Message)
		{
			EuroSTPPaymtResponse response = null;
			LTEuroSTPPaymt transaction = LTBusinessTransactions.Find<LTEuroSTPPaymt>(Account);
			if (transaction != null)
				transaction.ExecuteEuroSTPPaymt(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public EUStandRemittResponse EUStandRemitt(LTAccount Account, EUStandRemittRequest Request, out string Message)
		{
			EUStandRemittResponse response = null;
			LTEUStandRemitt transaction = LTBusinessTransactions.Find<LTEUStandRemitt>(Account);
			if (transaction != null)
				transaction.ExecuteEUStandRemitt(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public ExistentPayeeAcctResponse ExistentPayeeAcct(LTAccount Account, ExistentPayeeAcctRequest Request, out string Message)
		{
			ExistentPayeeAcctResponse response = null;
			LTExistentPayeeAcct transaction = LTBusinessTransactions.Find<LTExistentPayeeAcct>(Account);
			if (transaction != null)
				transaction.ExecuteExistentPayeeAcct(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public InternationalRemittResponse InternationalRemitt(LTAccount Account, InternationalRemittRequest Request, out string Message)
		{
			InternationalRemittResponse response = null;
			LTInternationalRemitt transaction = LTBusinessTransactions.Find<LTInternationalRemitt>(Account);
			if (transaction != null)
				transaction.ExecuteInternationalRemitt(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public InternationalRemittNonNotifyResponse InternationalRemittNonNotify(LTAccount Account, InternationalRemittNonNotifyRequest Request, out string Message)
		{
			InternationalRemittNonNotifyResponse response = null;
			LTInternationalRemittNonNotify transaction = LTBusinessTransactions.Find<LTInternationalRemittNonNotify>(Account);
			if (transaction != null)
				transaction.ExecuteInternationalRemittNonNotify(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public ModifyPostdatedSEPASingRemittResponse ModifyPostdatedSEPASingRemitt(LTAccount Account, ModifyPostdatedSEPASingRemittRequest Request, out string Message)
		{
			ModifyPostdatedSEPASingRemittResponse response = null;
			LTModifyPostdatedSEPASingRemitt transaction = LTBusinessTransactions.Find<LTModifyPostdatedSEPASingRemitt>(Account);
			if (transaction != null)
				transaction.ExecuteModifyPostdatedSEPASingRemitt(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public ModifyPostdatedSingRemittResponse ModifyPostdatedSingRemitt(LTAccount Account, ModifyPostdatedSingRemittRequest Request, out string Message)
		{
			ModifyPostdatedSingRemittResponse response = null;
			LTModifyPostdatedSingRemitt transaction = LTBusinessTransactions.Find<LTModifyPostdatedSingRemitt>(Account);
			if (transaction != null)
				transaction.ExecuteModifyPostdatedSingRemitt(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public ModifySEPAStandingOrderResponse ModifySEPAStandingOrder(LTAccount Account, ModifySEPAStandingOrderRequest Request, out string Message)
		{
			ModifySEPAStandingOrderResponse response = null;
			LTModifySEPAStandingOrder transaction = LTBusinessTransactions.Find<LTModifySEPAStandingOrder>(Account);
			if (transaction != null)
				transaction.ExecuteModifySEPAStandingOrder(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public ModifyStandingOrderResponse ModifyStandingOrder(LTAccount Account, ModifyStandingOrderRequest Request, out string Message)
		{
			ModifyStandingOrderResponse response = null;
			LTModifyStandingOrder transaction = LTBusinessTransactions.Find<LTModifyStandingOrder>(Account);
			if (transaction != null)
				transaction.ExecuteModifyStandingOrder(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public MultDirDebResponse MultDirDeb(LTAccount Account, MultDirDebRequest Request, out string Message)
		{
			MultDirDebResponse response = null;
			LTMultDirDeb transaction = LTBusinessTransactions.Find<LTMultDirDeb>(Account);
			if (transaction != null)
				transaction.ExecuteMultDirDeb(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public MultRemittResponse MultRemitt(LTAccount Account, MultRemittRequest Request, out string Message)
		{
			MultRemittResponse response = null;
			LTMultRemitt transaction = LTBusinessTransactions.Find<LTMultRemitt>(Account);
			if (transaction != null)
				transaction.ExecuteMultRemitt(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public OutstandingPostdatedSingRemittResponse OutstandingPostdatedSingRemitt(LTAccount Account, OutstandingPostdatedSingRemittRequest Request, out string Message)
		{
			OutstandingPostdatedSingRemittResponse response = null;
			LTOutstandingPostdatedSingRemitt transaction = LTBusinessTransactions.Find<LTOutstandingPostdatedSingRemitt>(Account);
			if (transaction != null)
				transaction.ExecuteOutstandingPostdatedSingRemitt(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public PortfListResponse PortfList(LTAccount Account, PortfListRequest Request, out string Message)
		{
			PortfListResponse response = null;
			LTPortfList transaction = LTBusinessTransactions.Find<LTPortfList>(Account);
			if (transaction != null)
				transaction.ExecutePortfList(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public LoadPrepaidCellPhoneResponse PrepaidLoad(LTAccount Account, LoadPrepaidCellPhoneRequest Request, out string Message)
		{
			LoadPrepaidCellPhoneResponse response = null;
			LTLoadPrepaidCellPhone transaction = LTBusinessTransactions.Find<LTLoadPrepaidCellPhone>(Account);
			if (transaction != null)
				transaction.ExecuteLoadPrepaidCellPhone(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public ReclassificationResponse Reclassification(LTAccount Account, ReclassificationRequest Request, out string Message)
		{
			ReclassificationResponse response = null;
			LTReclassification transaction = LTBusinessTransactions.Find<LTReclassification>(Account);
			if (transaction != null)
				transaction.ExecuteReclassification(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public SEPAMultRemittResponse SEPAMultRemitt(LTAccount Account, SEPAMultRemittRequest Request, out string Message)
		{
			SEPAMultRemittResponse response = null;
			LTSEPAMultRemitt transaction = LTBusinessTransactions.Find<LTSEPAMultRemitt>(Account);
			if (transaction != null)
				transaction.ExecuteSEPAMultRemitt(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public OutstandingPostdatedSEPASingRemittResponse SepaOutstandingPostdatedSingRemitt(LTAccount Account, OutstandingPostdatedSEPASingRemittRequest Request, out string Message)
		{
			OutstandingPostdatedSEPASingRemittResponse response = null;
			LTOutstandingPostdatedSEPASingRemitt transaction = LTBusinessTransactions.Find<LTOutstandingPostdatedSEPASingRemitt>(Account);
			if (transaction != null)
				transaction.ExecuteOutstandingPostdatedSEPASingRemitt(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public SepaPostdatedSingleRemittResponse SepaPostdatedSingleRemitt(LTAccount Account, SepaPostdatedSingleRemittRequest Request, out string Message)
		{
			SepaPostdatedSingleRemittResponse response = null;
			LTSepaPostdatedSingleRemitt transaction = LTBusinessTransactions.Find<LTSepaPostdatedSingleRemitt>(Account);
			if (transaction != null)
				transaction.ExecuteSepaPostdatedSingleRemitt(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public SepaSingRemittResponse SepaSingRemitt(LTAccount Account, SepaSingRemittRequest Request, out string Message)
		{
			SepaSingRemittResponse response = null;
			LTSepaSingRemitt transaction = LTBusinessTransactions.Find<LTSepaSingRemitt>(Account);
			if (transaction != null)
				transaction.ExecuteSepaSingRemitt(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public SEPASingRemittPayeeAcctResponse SEPASingRemittPayeeAcct(LTAccount Account, SEPASingRemittPayeeAcctRequest Request, out string Message)
		{
			SEPASingRemittPayeeAcctResponse response = null;
			LTSEPASingRemittPayeeAcct transaction = LTBusinessTransactions.Find<LTSEPASingRemittPayeeAcct>(Account);
			if (transaction != null)
				transaction.ExecuteSepaSingRemittPayeeAcct(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public SetupSEPAStandingOrderResponse SetupSEPAStandingOrder(LTAccount Account, SetupSEPAStandingOrderRequest Request, out string Message)
		{
			SetupSEPAStandingOrderResponse response = null;
			LTSetupSEPAStandingOrder transaction = LTBusinessTransactions.Find<LTSetupSEPAStandingOrder>(Account);
			if (transaction != null)
				transaction.ExecuteSetupSEPAStandingOrder(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public SetupStandingOrderResponse SetupStandingOrder(LTAccount Account, SetupStandingOrderRequest Request, out string Message)
		{
			SetupStandingOrderResponse response = null;
			LTSetupStandingOrder transaction = LTBusinessTransactions.Find<LTSetupStandingOrder>(Account);
			if (transaction != null)
				transaction.ExecuteSetupStandingOrder(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public SingDirDebResponse SingDirDeb(LTAccount Account, SingDirDebRequest Request, out string Message)
		{
			SingDirDebResponse response = null;
			LTSingDirDeb transaction = LTBusinessTransactions.Find<LTSingDirDeb>(Account);
			if (transaction != null)
				transaction.ExecuteSingDirDeb(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public SingRemittResponse SingRemitt(LTAccount Account, SingRemittRequest Request, out string Message)
		{
			SingRemittResponse response = null;
			LTSingRemitt transaction = LTBusinessTransactions.Find<LTSingRemitt>(Account);
			if (transaction != null)
				transaction.ExecuteSingRemitt(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public SubmitPostdatedSingRemittResponse SubmitPostdatedSingRemitt(LTAccount Account, SubmitPostdatedSingRemittRequest Request, out string Message)
		{
			SubmitPostdatedSingRemittResponse response = null;
			LTSubmitPostdatedSingRemitt transaction = LTBusinessTransactions.Find<LTSubmitPostdatedSingRemitt>(Account);
			if (transaction != null)
				transaction.ExecuteSubmitPostdatedSingRemitt(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public TANListResponse TANList(LTAccount Account, TANListRequest Request, out string Message)
		{
			TANListResponse response = null;
			LTTANList transaction = LTBusinessTransactions.Find<LTTANList>(Account);
			if (transaction != null)
				transaction.ExecuteTANList(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public TANListBlockResponse TANListBlock(LTAccount Account, TANListBlockRequest Request, out string Message)
		{
			TANListBlockResponse response = null;
			LTTANListBlock transaction = LTBusinessTransactions.Find<LTTANListBlock>(Account);
			if (transaction != null)
				transaction.ExecuteTANListBlock(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public TANListDisplayResponse TANListDisplay(LTAccount Account, TANListDisplayRequest Request, out string Message)
		{
			TANListDisplayResponse response = null;
			LTTANListDisplay transaction = LTBusinessTransactions.Find<LTTANListDisplay>(Account);
			if (transaction != null)
				transaction.ExecuteTANListDisplay(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}

		public TANListEnableResponse TANListEnable(LTAccount Account, TANListEnableRequest Request, out string Message)
		{
			TANListEnableResponse response = null;
			LTTANListEnable transaction = LTBusinessTransactions.Find<LTTANListEnable>(Account);
			if (transaction != null)
				transaction.ExecuteTANListEnable(Account.Contact, Account, Request, out response);
			return Answer(response, out Message);
		}
	}
}
