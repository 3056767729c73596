using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Rendazo.LetsTrade.BonusCardAdapter;
using Rendazo.LetsTrade.BusinessTransactions;
using Rendazo.LetsTrade.EPaymentAdapter;
using Rendazo.LetsTrade.ExternalAPIAdapter;
using Rendazo.LetsTrade.ExternalAPIAdapter.BusinessTransactions;
using Rendazo.LetsTrade.ServerAdapter;
using Rendazo.LetsTrade.Types.LTErrorReportWebService;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.LetsTrade.VELSAFENAdapter;
using Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions;

namespace Rendazo.LetsTrade
{
	/// <summary>
	/// Finds the transaction class that the adapter of a contact type offers for a business transaction.
	/// </summary>
	public class LTBusinessTransactions
	{
		public const string NotAvailable = "Der Geschäftsvorfall wird für dieses Konto nicht unterstützt.";

		private static readonly Dictionary<LTContactType, Type[]> Transactions = new Dictionary<LTContactType, Type[]>
		{
			{ LTContactType.VELSAFEN, new Type[] { typeof(VELSAFENChangePIN), typeof(VELSAFENCustMsg), typeof(VELSAFENDirDebList),
				typeof(DDBACEUStandRemitt), typeof(VELSAFENEuroSTPPaymt), typeof(VELSAFENExistentPayeeAcct),
				typeof(VELSAFENOutstandingPostdatedSingRemitt), typeof(VELSAFENOutstandingPostdatedSEPASingRemitt),
				typeof(VELSAFENPortfList), typeof(VELSAFENReclassification), typeof(VELSAFENReferenzkontoUeberweisung),
				typeof(VELSAFENSubmitPostdatedSEPAMultDirDeb), typeof(VELSAFENSubmitPostdatedSingRemitt),
				typeof(VELSAFENSubmitSEPADirDebReject), typeof(DDBACTANList),
				typeof(VELSAFENAllStandingOrders), typeof(VELSAFENSetupStandingOrder), typeof(VELSAFENModifyStandingOrder), typeof(VELSAFENCancelStandingOrder),
				typeof(VELSAFENAllSEPAStandingOrders), typeof(VELSAFENSetupSEPAStandingOrder), typeof(VELSAFENModifySEPAStandingOrder), typeof(VELSAFENCancelSEPAStandingOrder),
				typeof(VELSAFENModifyPostdatedSingRemitt), typeof(VELSAFENCancelPostdatedSingRemitt), typeof(VELSAFENSepaPostdatedSingleRemitt),
				typeof(VELSAFENModifyPostdatedSEPASingRemitt), typeof(VELSAFENCancelPostdatedSEPASingRemitt),
				typeof(VELSAFENAccountBalance), typeof(VELSAFENAccountMovementsSpecifiedPeriod), typeof(VELSAFENAcctStatement),
				typeof(VELSAFENSingRemitt), typeof(VELSAFENSepaSingRemitt), typeof(VELSAFENSEPAMultRemitt), typeof(VELSAFENMultRemitt),
				typeof(VELSAFENInternationalRemitt), typeof(VELSAFENInternationalRemittNonNotify), typeof(VELSAFENSEPASingRemittPayeeAcct),
				typeof(VELSAFENSingDirDeb), typeof(VELSAFENMultDirDeb), typeof(VELSAFENLoadPrepaidCellPhone),
				typeof(DDBACTANListEnable), typeof(DDBACTANListBlock), typeof(DDBACTANListDisplay) } },
			{ LTContactType.ExternalAPI, new Type[] { typeof(ExternalAPIAccountBalance), typeof(ExternalAPIAccountMovementsSpecifiedPeriod) } },
		};

		/// <summary>
		/// A new instance of the class of type T for the account's contact type; null when its adapter has none.
		/// </summary>
		public static T Find<T>(LTAccount account) where T : class
		{
			return account == null || account.Contact == null ? null : Find<T>(account.Contact.ContactType);
		}

		public static T Find<T>(LTContactType contactType) where T : class
		{
			Type[] types;
			if (!Transactions.TryGetValue(contactType, out types))
				return null;
			Type type = types.FirstOrDefault(t => typeof(T).IsAssignableFrom(t));
			return type == null ? null : (T)Activator.CreateInstance(type);
		}

		/// <summary>
		/// Credit-card turnovers: the account's movements transaction.
		/// </summary>
		public bool AccountMovementSpecifiedPeriodDKKKU(LTAccount Account, AccountMovementsSpecifiedPeriodRequest Request, out AccountMovementsSpecifiedPeriodResponse Response, out string Message)
		{
			Response = null;
			LTAccountMovementsSpecifiedPeriod transaction = Find<LTAccountMovementsSpecifiedPeriod>(Account);
			bool ok = transaction != null && transaction.ExecuteAccountMovementsSpecifiedPeriod(Account.Contact, Account, Request, out Response);
			Message = Response == null ? NotAvailable : Response.Message;
			return ok;
		}

		/// <summary>
		/// Sends a stored error report again, now with the customer's contact data; returns the tracking id.
		/// </summary>
		public string SendExtendedErrorReport(string ID, TPerson Person)
		{
			LTErrorReport_Extended report = LTReportStore.GetReport(ID);
			if (report == null)
				return String.Empty;
			report.ID = ID;
			report.Customer = Person;
			LTErrorReport_Reply reply = ErrorReportService.ReportErrorExtended(report);
			return reply == null ? String.Empty : reply.TrackingID;
		}
	}

	/// <summary>
	/// Error reports of failed transactions: each is sent to the LetsTrade server when added and kept
	/// under the report id the server returns, for the customer's extended report.
	/// </summary>
	public static class LTReportStore
	{
		private static readonly Dictionary<string, LTErrorReport_Extended> reports = new Dictionary<string, LTErrorReport_Extended>();

		public static void AddReport(string Transaction, LTErrorReport_Extended report)
		{
			report.Transaction = Transaction;
			try
			{
				report.Reply = ErrorReportService.ReportErrorExtended(report);
			}
			catch (Exception)
			{
				report.Reply = null;
			}
			if (report.Reply != null && !String.IsNullOrEmpty(report.Reply.ReportID))
				reports[report.Reply.ReportID] = report;
		}

		public static LTErrorReport_Extended GetReport(string ID)
		{
			LTErrorReport_Extended report;
			return ID != null && reports.TryGetValue(ID, out report) ? report : null;
		}
	}

	/// <summary>
	/// A business transaction the host requested as XML: its id, the request node and the ordering account.
	/// </summary>
	public class RequestBusinessTransaction
	{
		public class Account
		{
			public string BLZ { get; set; }
			public string KontoNummer { get; set; }
			public string Inhabername { get; set; }
		}

		public string ID { get; set; }
		public XmlNode requestXMLNode { get; set; }
		public Account Ausgangskonto { get; set; } = new Account();
	}

	/// <summary>
	/// Creates the new-contact logic of the adapter for a contact type.
	/// </summary>
	public static class LTNewContactFactory
	{
		public static LTNewContact CreateLTNewContact(LTContactType ContactType, LTAccessType AccessType)
		{
			switch (ContactType)
			{
				case LTContactType.BonusCard:
					return new LTBonusCardNewContact();
				case LTContactType.PayService:
					return new LTEPaymentNewContact();
				case LTContactType.ExternalAPI:
					return new LTExternalAPINewContact();
				default:
					return new LTDDBACNewContact();
			}
		}
	}

	/// <summary>
	/// Creates the account-setup padding for a contact type: banks keep what the server sent; the
	/// "bobase" step adds the access of a bonus programme or payment service whose pseudo bank code it is.
	/// </summary>
	public static class LTAccountSetupFactory
	{
		public static _LTAccountSetup CreateLTAccountSetupFactory(LTContactType ContactType)
		{
			switch (ContactType)
			{
				case LTContactType.ExternalAPI:
					return new ExternalAPIAccountSetup();
				case LTContactType.bobase:
					return new LTPseudoBankAccountSetup();
				default:
					return new LTBankAccountSetup();
			}
		}
	}

	internal class LTBankAccountSetup : _LTAccountSetup
	{
		public override bool InfoPadding(bool WebServiceSuccessfull, bool BankInformationInDB, ref LTAccountSetupData WebServiceData)
		{
			return WebServiceSuccessfull;
		}

		public override bool LTAccountSetup2(LTAccessType AccessType, ref LTAccountSetupData WebServiceData)
		{
			return WebServiceData.AccountSetup2(AccessType);
		}
	}

	internal class LTPseudoBankAccountSetup : LTBankAccountSetup
	{
		public override bool InfoPadding(bool WebServiceSuccessfull, bool BankInformationInDB, ref LTAccountSetupData WebServiceData)
		{
			if (new ExternalAPIInfo().FindByBLZ(WebServiceData.BankCode) != null)
			{
				WebServiceData.ContactType = LTContactType.ExternalAPI;
				return new ExternalAPIAccountSetup().InfoPadding(WebServiceSuccessfull, BankInformationInDB, ref WebServiceData);
			}
			LTBonuscard card = new BonuscardInfo().FindByBLZ(WebServiceData.BankCode);
			if (card != null)
			{
				WebServiceData.ContactType = LTContactType.BonusCard;
				AddAccessType(WebServiceData, AccessType.BonusCardAccess, card.TargetName, card.Parameter);
			}
			LTEPayment service = new EPaymentInfo().FindByBLZ(WebServiceData.BankCode);
			if (service != null)
			{
				WebServiceData.ContactType = LTContactType.PayService;
				AddAccessType(WebServiceData, AccessType.EPayment, service.TargetName, service.Parameter);
			}
			return WebServiceSuccessfull;
		}

		private static void AddAccessType(LTAccountSetupData data, AccessType kind, string name, List<LTBankContactParam> parameters)
		{
			if (data.AccountSetup1AccessTypes == null)
				data.AccountSetup1AccessTypes = new List<LTAccountAccessType>();
			LTAccountAccessType at = new LTAccountAccessType();
			at.Bezeichnung = kind.ToString();
			at._Schnittstelle = kind.ToString();
			at.Schnittstellenversion = name;
			foreach (LTBankContactParam par in parameters)
			{
				LTAccountAccessType.LTAccountSetupField field = new LTAccountAccessType.LTAccountSetupField();
				field.ID = par.Name;
				field.Name = par.Alias;
				field.MaxLength = par.MaxLength;
				field.DefaultValue = par.DefaultValue;
				field.Type = LTAccountAccessType.LTParameterType.Text;
				at.AccountSetupFields.Add(field);
			}
			data.AccountSetup1AccessTypes.Add(at);
		}
	}
}
