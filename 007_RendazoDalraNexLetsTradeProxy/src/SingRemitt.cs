namespace Rendazo.DalraNex.LetsTrade.Proxy
{
	using Rendazo.LetsTrade;
	using Rendazo.LetsTrade.BusinessTransactions;
	using Rendazo.LetsTrade.Types.BaseTypes;
	using Rendazo.LetsTrade.Types.Parameter;
	using Rendazo.LetsTrade.Types.Requests;
	using Rendazo.LetsTrade.Types.Responses;
	using Rendazo.DalraNex.LetsTrade.Constanten;
	using Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes;
	using Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes.Base;
	using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
	using Rendazo.DalraNex.LetsTrade.Constanten.Types;
	using Rendazo.DalraNex.LetsTrade.Contracts;
	using Rendazo.DalraNex.LetsTrade.Proxy.Helper;
	using VELSAFEN.Net.DTAUS;
	using VELSAFEN.Net.DTAZV;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Rendazo.ApplicationModel.Contracts;
	using Amount = Rendazo.LetsTrade.Types.BaseTypes.Amount;

	/// <summary>
	/// Proxy implementing ISingRemitt on top of ProxyBase. It has no fields of its own; every
	/// method works only on its parameters, the account returned by the inherited lookups and the
	/// GlobalAdapter singleton, whose LtAdapter sends the requests and whose LoggingService records
	/// start and end entries under Category.ProcedureStart.
	/// </summary>
	public class SingRemitt : ProxyBase, ISingRemitt
	{
		/// <summary>
		/// Sing Remitt
		/// </summary>
		/// <param name="accessType">AccessType</param>
		/// <param name="accountNumber"> Kontonummer </param>
		/// <param name="contactID"> ContactID </param>
		/// <param name="currency">Waehrung des Kontos</param>
		/// <param name="amount">Admount</param>
		/// <param name="payeeAccountNumber">Accountnumber to which the remittance transaction shall be executed.</param>
        /// <param name="payeeAccountBankCode">The BLZ of the remittance transaction to which the transaction is performed.</param>
        /// <param name="payeeName1">First line of the name of the recipient of the remittance transaction.</param>
        /// <param name="payeeName2">Second line of the remittance transaction recipient.</param>
        /// <param name="payeeAccountBankCountryCode">The country code for the bank of the remittance transaction to which the transaction is performed.</param>
        /// <param name="payeeAccountSubAccountCharacteristic">Subaccount to which the remittance transaction shall be executed.</param>
        /// <param name="paymentPurpose">Purpose of the remittance transaction.</param>
        /// <param name="textKey">TextSchluessel</param>
        /// <param name="textKeyExtension">TextSchluesselErweiterung</param>
		/// <param name="isDepot">Is Depot?</param>
		/// <param name="unterkontenMerkmal">Subaccount Label</param>
		/// <param name="hbciname">HbciName</param>
		[Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen Variante mit BankCode als Parameter benutzen!",false)]
		public BaseResponse CreateSingRemitt(Constanten.AccessType accessType, string accountNumber, string contactID, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode,
			string payeeName1, string payeeName2, string payeeAccountBankCountryCode, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose,
			string textKey, string textKeyExtension, bool isDepot, string unterkontenMerkmal, string hbciname)
		{
	        // The opening entry is written before any check, so a call later rejected by the
	        // "NotSet" test still leaves it in the log, but on that path this overload writes no
	        // closing entry. The List<string> of purposes is concatenated directly, so the entry
	        // shows whatever the list's ToString returns rather than the purpose lines themselves.
	        GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart, 
                           "---------------------------" + DateTime.Now +
                           "-------------------------------\n-Class: SingRemitt " +
                           "\n \t-- Method: CreateSingRemitt " +
                           "\n\t\t--- Parameter: " +
                           "\n\t\t\t---- Access " + accessType +
                           "\n\t\t\t---- accNr " + accountNumber +
                           "\n\t\t\t---- contactID: " + contactID + 
                           "\n\t\t\t---- currency " + currency +
                           "\n\t\t\t---- amount " + amount +
                           "\n\t\t\t---- payeeAccountNumber: " + payeeAccountNumber +
                           "\n\t\t\t---- payeeAccountBankCode: "+ payeeAccountBankCode+
                           "\n\t\t\t---- payeeName1: " + payeeName1 +
                           "\n\t\t\t---- payeeName2: " + payeeName2 +
                           "\n\t\t\t---- payeeAccountBankCountryCode: " + payeeAccountBankCountryCode +
                           "\n\t\t\t---- payeeAccountBankCountryCode " + currency +
                           "\n\t\t\t---- payeeAccountSubAccountCharacteristic " + payeeAccountSubAccountCharacteristic +
                           "\n\t\t\t---- paymentPurpose "+ paymentPurpose +
                           "\n\t\t\t---- textKey: " + textKey+
                           "\n\t\t\t---- textKeyExtension " + textKeyExtension );

			// The literal "NotSet" in either the account number or the contact ID means no sender
			// was chosen, and the method then returns null instead of a BaseResponse. Callers must
			// therefore test for null as well as for ErrorOccured. Any other value, including null
			// or an empty string, passes this test and goes on to the lookup.
			if (accountNumber != "NotSet" && contactID != "NotSet")
			{
				var response = new BaseResponse();

				// Both payee name lines are cut to at most 27 characters; for example a
				// 31-character first line keeps characters 0 to 26 and drops the last 4, while a
				// line of 27 or fewer stays unchanged. Neither line may be null, since Length is
				// read without a null test.
				if (payeeName1.Length > 27)
				{
					payeeName1 = payeeName1.Substring(0, 27);
				}

				if (payeeName2.Length > 27)
				{
					payeeName2 = payeeName2.Substring(0, 27);
				}

				// The initial empty string is replaced by the adapter's out argument before it is
				// logged or passed on.
				string responseMessage = string.Empty;

				// The older lookup takes contact ID, transaction type CreateRemittance, account
				// number, depot flag, sub-account label, HBCI name and currency, but neither
				// access type nor bank code. In this overload no TAN medium or TAN procedure is
				// written onto the returned account before sending.
				LTAccount account = this.GetAccount(contactID, Rendazo.LetsTrade.LTTransactionType.CreateRemittance, accountNumber, isDepot, unterkontenMerkmal, hbciname, currency);

				// The request is filled field by field from the parameters. Amount, PayeeAcct and
				// PayeeAcct.BankID are written through rather than assigned, so the
				// SingRemittRequest constructor has to create those nested objects for these lines
				// to work.
				var ltReq = new Rendazo.LetsTrade.Types.Requests.SingRemittRequest();
				ltReq.Amount.Currency = currency;
				ltReq.Amount.Value = amount;
				ltReq.PayeeAcct.AcctNo = payeeAccountNumber;
				ltReq.PayeeAcct.BankID.BankCode = payeeAccountBankCode;
				ltReq.PayeeName_1 = payeeName1;
				ltReq.PayeeName_2 = payeeName2;
				// The payee's country code and sub-account characteristic go into the same
				// PayeeAcct object that already holds the payee account number and bank code.
				ltReq.PayeeAcct.BankID.CountryCode = payeeAccountBankCountryCode;
				ltReq.PayeeAcct.SubAccountCharacteristic = payeeAccountSubAccountCharacteristic;
				ltReq.PaymentPurpose = paymentPurpose;
				ltReq.TextKey = textKey;
				ltReq.TextKeyExt = textKeyExtension;

		        // The adapter receives the looked-up account and the filled request and returns
		        // the LT result; its text message comes back through responseMessage, which is
		        // then logged and handed to ResponseHelper.
		        var ltRes = GlobalAdapter.Instance.LtAdapter.SingRemitt(account, ltReq, out responseMessage);
                // The closing entry records the adapter message and the result's TransResult
                // before the response object is built from them.
                GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart, 
                                                          "---------------------------" + DateTime.Now +
                                                          "-------------------------------\n-Class: SingRemitt " +
                                                          "\n \t-- Method: CreateSingRemitt Ende " +
                                                          "\n\t\t--- Parameter: " +
                                                          "\n\t\t\t---- Message " + responseMessage +
                                                          "\n\t\t\t---- Transresult " + ltRes.TransResult
                                                          );
				// ResponseHelper fills the fresh BaseResponse from the LT result and the message
				// and returns it. Unlike the SEPA, euro and international paths, the single
				// remittance does not reset GlobalAdapter after an error.
				return ResponseHelper.FillResponseProperties(ltRes, responseMessage, response);
			}
			else
			{
				return null;
			}
		}

        /// <summary>
        /// Sing Remitt
        /// </summary>
        /// <param name="accessType">AccessType</param>
        /// <param name="accountNumber"> Kontonummer </param>
        /// <param name="contactID"> ContactID </param>
        /// <param name="currency">Waehrung des Kontos</param>
        /// <param name="amount">Admount</param>
        /// <param name="payeeAccountNumber">Accountnumber to which the remittance transaction shall be executed.</param>
        /// <param name="payeeAccountBankCode">The BLZ of the remittance transaction to which the transaction is performed.</param>
        /// <param name="payeeName1">First line of the name of the recipient of the remittance transaction.</param>
        /// <param name="payeeName2">Second line of the remittance transaction recipient.</param>
        /// <param name="payeeAccountBankCountryCode">The country code for the bank of the remittance transaction to which the transaction is performed.</param>
        /// <param name="payeeAccountSubAccountCharacteristic">Subaccount to which the remittance transaction shall be executed.</param>
        /// <param name="paymentPurpose">Purpose of the remittance transaction.</param>
        /// <param name="textKey">TextSchluessel</param>
        /// <param name="textKeyExtension">TextSchluesselErweiterung</param>
        /// <param name="isDepot">Is Depot?</param>
        /// <param name="unterkontenMerkmal">Subaccount Label</param>
        /// <param name="hbciname">HbciName</param>
        /// <param name="bankCode">The BLZ of the Account as(BLZ = Bankleitzahl)</param>
        public BaseResponse CreateSingRemitt(Constanten.AccessType accessType, string accountNumber, string contactID, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode,
            string payeeName1, string payeeName2, string payeeAccountBankCountryCode, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose,
            string textKey, string textKeyExtension, bool isDepot, string unterkontenMerkmal, string hbciname, string bankCode)
        {
            // Forwards to the overload with TAN parameters and passes empty strings for TAN medium
            // and security function. As a result, the account used for the transfer gets empty
            // TanMedium and TanVerfahren written onto it before sending, and all other behaviour
            // is that of the newest overload.
            return CreateSingRemitt(accessType, accountNumber, contactID, currency, amount, payeeAccountNumber, payeeAccountBankCode,
                payeeName1, payeeName2, payeeAccountBankCountryCode, payeeAccountSubAccountCharacteristic, paymentPurpose,
                textKey, textKeyExtension, isDepot, unterkontenMerkmal, hbciname, bankCode,string.Empty,string.Empty);
        }

        /// <summary>
        /// Sing Remitt - Einzelueberweisung
        /// </summary>
        /// <param name="accessType">AccessType</param>
        /// <param name="accountNumber">Kontonummer</param>
        /// <param name="contactID">Kunden-ID</param>
        /// <param name="currency">Waehrung des Kontos</param>
        /// <param name="amount">Zahlungsbetrag</param>
        /// <param name="payeeAccountNumber">Kontonummer des Empfaengers</param>
        /// <param name="payeeAccountBankCode">BLZ des Bankinstituts des Empfaengers</param>
        /// <param name="payeeName1">Name des Empfaengers 1</param>
        /// <param name="payeeName2">Name des Empfaengers 2</param>
        /// <param name="payeeAccountBankCountryCode">Bankkennungscode des Bankinstituts des Empfaengers</param>
        /// <param name="payeeAccountSubAccountCharacteristic">Unterkontomerkmal des Empfaengers</param>
        /// <param name="paymentPurpose">Verwendungszweck</param>
        /// <param name="textKey">Textschluessel</param>
        /// <param name="textKeyExtension">Textschluesselerweiterung</param>
        /// <param name="isDepot">Boolean, der angibt, ob es sich um ein Depotkonto handelt</param>
        /// <param name="unterkontenMerkmal">Unterkonto des Absenderkontos</param>
        /// <param name="hbciname">HBCI-Name des ausfuehrenden Kunden des ausfuehrenden Kontos</param>
        /// <param name="bankCode">BLZ des Auftraggebers</param>
        /// <param name="tanMedium">Seit Version 14.9.0.78 (Hbci::required): TAN-Medium des ausfuehrenden Kunden des Nutzerkontos</param>
        /// <param name="sicherheitsfunktion">Seit Version 14.9.0.78 (Hbci::required): Sicherheitsfunktion des ausfuehrenden Kunden des Nutzerkontos</param>
        public BaseResponse CreateSingRemitt(Constanten.AccessType accessType, string accountNumber, string contactID, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode,
            string payeeName1, string payeeName2, string payeeAccountBankCountryCode, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose,
            string textKey, string textKeyExtension, bool isDepot, string unterkontenMerkmal, string hbciname, string bankCode, string tanMedium, string sicherheitsfunktion)
        {
            // Logs the same parameter set as the obsolete overload; bankCode, TAN medium and
            // security function are not part of this entry.
            GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart,
                           "---------------------------" + DateTime.Now +
                           "-------------------------------\n-Class: SingRemitt " +
                           "\n \t-- Method: CreateSingRemitt " +
                           "\n\t\t--- Parameter: " +
                           "\n\t\t\t---- Access " + accessType +
                           "\n\t\t\t---- accNr " + accountNumber +
                           "\n\t\t\t---- contactID: " + contactID +
                           "\n\t\t\t---- currency " + currency +
                           "\n\t\t\t---- amount " + amount +
                           "\n\t\t\t---- payeeAccountNumber: " + payeeAccountNumber +
                           "\n\t\t\t---- payeeAccountBankCode: " + payeeAccountBankCode +
                           "\n\t\t\t---- payeeName1: " + payeeName1 +
                           "\n\t\t\t---- payeeName2: " + payeeName2 +
                           "\n\t\t\t---- payeeAccountBankCountryCode: " + payeeAccountBankCountryCode +
                           "\n\t\t\t---- payeeAccountBankCountryCode " + currency +
                           "\n\t\t\t---- payeeAccountSubAccountCharacteristic " + payeeAccountSubAccountCharacteristic +
                           "\n\t\t\t---- paymentPurpose " + paymentPurpose +
                           "\n\t\t\t---- textKey: " + textKey +
                           "\n\t\t\t---- textKeyExtension " + textKeyExtension);

            // Same sentinel rule as the obsolete overload: "NotSet" in the account number or the
            // contact ID returns null without a closing log entry.
            if (accountNumber != "NotSet" && contactID != "NotSet")
            {
                var response = new BaseResponse();

                // Same 27-character limit for both payee name lines; a null name line fails here
                // before any lookup is made.
                if (payeeName1.Length > 27)
                {
                    payeeName1 = payeeName1.Substring(0, 27);
                }

                if (payeeName2.Length > 27)
                {
                    payeeName2 = payeeName2.Substring(0, 27);
                }

                string responseMessage = string.Empty;

                // GetContactAndAccount fills both out values. Only account is used here. It is
                // tested for null before the TAN fields are set below.
                LTAccount account;
                LTContact contact;
                // Compared with the obsolete GetAccount path, this lookup also uses the access
                // type and the sender's bankCode, so two accounts with the same number at
                // different banks can be told apart. The transaction type is CreateRemittance.
                GetContactAndAccount(contactID, accessType, bankCode, accountNumber, LTTransactionType.CreateRemittance,
                    isDepot, unterkontenMerkmal, hbciname, currency, out contact, out account);

                // The request is built exactly as in the obsolete overload, and here this happens
                // before the account is known to exist.
                var ltReq = new Rendazo.LetsTrade.Types.Requests.SingRemittRequest();
                ltReq.Amount.Currency = currency;
                ltReq.Amount.Value = amount;
                ltReq.PayeeAcct.AcctNo = payeeAccountNumber;
                ltReq.PayeeAcct.BankID.BankCode = payeeAccountBankCode;
                ltReq.PayeeName_1 = payeeName1;
                ltReq.PayeeName_2 = payeeName2;
                ltReq.PayeeAcct.BankID.CountryCode = payeeAccountBankCountryCode;
                ltReq.PayeeAcct.SubAccountCharacteristic = payeeAccountSubAccountCharacteristic;
                ltReq.PaymentPurpose = paymentPurpose;
                ltReq.TextKey = textKey;
                ltReq.TextKeyExt = textKeyExtension;

                // A missing account ends the call with ErrorOccured set and the fixed message; the
                // request built above is discarded, nothing is sent and no closing log entry is
                // written.
                if (account == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";
                    return response;
                }

                // TAN medium and security function are set on the account object only after the
                // null test and just before the adapter call, so the send sees them. They remain
                // on that object after the call returns.
                account.TanMedium = tanMedium;
                account.TanVerfahren = sicherheitsfunktion;

                // The send and closing log follow the obsolete overload: the result and message
                // are logged and then copied into the response, without a GlobalAdapter reset on
                // error.
                var ltRes = GlobalAdapter.Instance.LtAdapter.SingRemitt(account, ltReq, out responseMessage);
                GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart,
                                                         "---------------------------" + DateTime.Now +
                                                         "-------------------------------\n-Class: SingRemitt " +
                                                         "\n \t-- Method: CreateSingRemitt Ende " +
                                                         "\n\t\t--- Parameter: " +
                                                         "\n\t\t\t---- Message " + responseMessage +
                                                         "\n\t\t\t---- Transresult " + ltRes.TransResult
                                                         );
                return ResponseHelper.FillResponseProperties(ltRes, responseMessage, response);
            }
            else
            {
                return null;
            }
        }

		/// <summary>
		/// Reclassification
		/// </summary>
		/// <param name="accessType">AccessType</param>
		/// <param name="accountNumber"> Kontonummer </param>
		/// <param name="contactID"> ContactID </param>
		/// <param name="currency">Waehrung des Kontos</param>
		/// <param name="amount">Admount</param>
        /// <param name="payeeAccountNumber">Accountnumber to which the remittance transaction shall be executed.</param>
        /// <param name="payeeAccountBankCode">The BLZ of the remittance transaction to which the transaction is performed.</param>
        /// <param name="payeeName1">First line of the name of the recipient of the remittance transaction.</param>
        /// <param name="payeeName2">Second line of the remittance transaction recipient.</param>
        /// <param name="payeeAccountBankCountryCode">The country code for the bank of the remittance transaction to which the transaction is performed.</param>
        /// <param name="payeeAccountSubAccountCharacteristic">Subaccount to which the remittance transaction shall be executed.</param>
        /// <param name="paymentPurpose">Purpose of the remittance transaction.</param>
        /// <param name="textKey">TextSchluessel</param>
        /// <param name="textKeyExtension">TextSchluesselErweiterung</param>
		/// <param name="isDepot">Is Depot?</param>
		/// <param name="unterkontenMerkmal">Subaccount Label</param>
		/// <param name="hbciname">HbciName</param>
        [Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen Variante mit BankCode als Parameter benutzen!", false)]
		public BaseResponse CreateReclasification(Constanten.AccessType accessType, string accountNumber, string contactID, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode,
			string payeeName1, string payeeName2, string payeeAccountBankCountryCode, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose,
			string textKey, string textKeyExtension, bool isDepot, string unterkontenMerkmal, string hbciname)
		{
	        // The opening entry has the same layout as the single remittance entry, with
	        // CreateReclasification as the method name.
	        GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart, 
                           "---------------------------" + DateTime.Now +
                           "-------------------------------\n-Class: SingRemitt " +
                           "\n \t-- Method: CreateReclasification " +
                           "\n\t\t--- Parameter: " +
                           "\n\t\t\t---- Access " + accessType +
                           "\n\t\t\t---- accNr " + accountNumber +
                           "\n\t\t\t---- contactID: " + contactID + 
                           "\n\t\t\t---- currency " + currency +
                           "\n\t\t\t---- amount " + amount +
                           "\n\t\t\t---- payeeAccountNumber: " + payeeAccountNumber +
                           "\n\t\t\t---- payeeAccountBankCode: "+ payeeAccountBankCode+
                           "\n\t\t\t---- payeeName1: " + payeeName1 +
                           "\n\t\t\t---- payeeName2: " + payeeName2 +
                           "\n\t\t\t---- payeeAccountBankCountryCode: " + payeeAccountBankCountryCode +
                           "\n\t\t\t---- payeeAccountBankCountryCode " + currency +
                           "\n\t\t\t---- payeeAccountSubAccountCharacteristic " + payeeAccountSubAccountCharacteristic +
                           "\n\t\t\t---- paymentPurpose "+ paymentPurpose +
                           "\n\t\t\t---- textKey: " + textKey+
                           "\n\t\t\t---- textKeyExtension " + textKeyExtension );

			// "NotSet" in the account number or the contact ID again returns null with no further
			// logging.
			if (accountNumber != "NotSet" && contactID != "NotSet")
			{
				var response = new BaseResponse();

				// Payee name lines get the same 27-character limit as in the single remittance,
				// and a null line is not allowed.
				if (payeeName1.Length > 27)
				{
					payeeName1 = payeeName1.Substring(0, 27);
				}

				if (payeeName2.Length > 27)
				{
					payeeName2 = payeeName2.Substring(0, 27);
				}

				string responseMessage = string.Empty;

				// The account lookup uses transaction type CreateRemittance, the same value as the
				// single remittance, while the request below is a ReclassificationRequest sent
				// through LtAdapter.Reclassification.
				LTAccount account = this.GetAccount(contactID, Rendazo.LetsTrade.LTTransactionType.CreateRemittance, accountNumber, isDepot, unterkontenMerkmal, hbciname, currency);

				// ReclassificationRequest is filled with exactly the fields of SingRemittRequest:
				// amount and currency, payee account number, bank code, country code and
				// sub-account, both name lines, the purpose list and both text keys.
				var ltReq = new ReclassificationRequest();
				ltReq.Amount.Currency = currency;
				ltReq.Amount.Value = amount;
				ltReq.PayeeAcct.AcctNo = payeeAccountNumber;
				ltReq.PayeeAcct.BankID.BankCode = payeeAccountBankCode;
				ltReq.PayeeName_1 = payeeName1;
				ltReq.PayeeName_2 = payeeName2;
				ltReq.PayeeAcct.BankID.CountryCode = payeeAccountBankCountryCode;
				ltReq.PayeeAcct.SubAccountCharacteristic = payeeAccountSubAccountCharacteristic;
				ltReq.PaymentPurpose = paymentPurpose;
				ltReq.TextKey = textKey;
				ltReq.TextKeyExt = textKeyExtension;

		        // Only the adapter method differs from the single remittance; message handling,
		        // logging and the absence of a reset on error are the same.
		        var ltRes = GlobalAdapter.Instance.LtAdapter.Reclassification(account, ltReq, out responseMessage);
                GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart, 
                                                          "---------------------------" + DateTime.Now +
                                                          "-------------------------------\n-Class: SingRemitt " +
                                                          "\n \t-- Method: CreateSingRemitt Ende " +
                                                          "\n\t\t--- Parameter: " +
                                                          "\n\t\t\t---- Message " + responseMessage +
                                                          "\n\t\t\t---- Transresult " + ltRes.TransResult
                                                          );
				// The response is filled from the reclassification result and returned as it is.
				return ResponseHelper.FillResponseProperties(ltRes, responseMessage, response);
			}
			else
			{
				return null;
			}
		}

        /// <summary>
        /// Reclassification
        /// </summary>
        /// <param name="accessType">AccessType</param>
        /// <param name="accountNumber"> Kontonummer </param>
        /// <param name="contactID"> ContactID </param>
        /// <param name="currency">Waehrung des Kontos</param>
        /// <param name="amount">Admount</param>
        /// <param name="payeeAccountNumber">Accountnumber to which the remittance transaction shall be executed.</param>
        /// <param name="payeeAccountBankCode">The BLZ of the remittance transaction to which the transaction is performed.</param>
        /// <param name="payeeName1">First line of the name of the recipient of the remittance transaction.</param>
        /// <param name="payeeName2">Second line of the remittance transaction recipient.</param>
        /// <param name="payeeAccountBankCountryCode">The country code for the bank of the remittance transaction to which the transaction is performed.</param>
        /// <param name="payeeAccountSubAccountCharacteristic">Subaccount to which the remittance transaction shall be executed.</param>
        /// <param name="paymentPurpose">Purpose of the remittance transaction.</param>
        /// <param name="textKey">TextSchluessel</param>
        /// <param name="textKeyExtension">TextSchluesselErweiterung</param>
        /// <param name="isDepot">Is Depot?</param>
        /// <param name="unterkontenMerkmal">Subaccount Label</param>
        /// <param name="hbciname">HbciName</param>
        public BaseResponse CreateReclasification(Constanten.AccessType accessType, string accountNumber, string contactID, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode,
            string payeeName1, string payeeName2, string payeeAccountBankCountryCode, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose,
            string textKey, string textKeyExtension, bool isDepot, string unterkontenMerkmal, string hbciname, string bankCode)
        {
            // Forwards with empty TAN medium and security function, so behaviour matches the
            // newest reclassification overload with blank TAN data written onto the account.
            return CreateReclasification(accessType, accountNumber, contactID, currency, amount, payeeAccountNumber, payeeAccountBankCode,
                payeeName1, payeeName2, payeeAccountBankCountryCode, payeeAccountSubAccountCharacteristic, paymentPurpose,
                textKey, textKeyExtension, isDepot, unterkontenMerkmal, hbciname, bankCode, string.Empty, string.Empty);
        }

        /// <summary>
        /// Reclassification
        /// </summary>
        /// <param name="accessType">AccessType</param>
        /// <param name="accountNumber">Kontonummer</param>
        /// <param name="contactID">Kunden-ID</param>
        /// <param name="currency">Waehrung des Kontos</param>
        /// <param name="amount">Amount</param>
        /// <param name="payeeAccountNumber">Kontonummer des Empfaengers</param>
        /// <param name="payeeAccountBankCode">BLZ des Bankinstituts des Empfaengers</param>
        /// <param name="payeeName1">Name des Empfaengers 1</param>
        /// <param name="payeeName2">Name des Empfaengers 2</param>
        /// <param name="payeeAccountBankCountryCode">Bankkennungscode des Bankinstituts des Empfaengers</param>
        /// <param name="payeeAccountSubAccountCharacteristic">Unterkontomerkmal des Empfaengers</param>
        /// <param name="paymentPurpose">Verwendungszweck</param>
        /// <param name="textKey">Textschluessel</param>
        /// <param name="textKeyExtension">Textschluesselerweiterung</param>
        /// <param name="isDepot">Boolean, der angibt, ob es sich um ein Depotkonto handelt</param>
        /// <param name="unterkontenMerkmal">Unterkonto des Absenderkontos</param>
        /// <param name="hbciname">HBCI-Name des ausfuehrenden Kunden des ausfuehrenden Kontos</param>
        /// <param name="bankCode">BLZ des Auftraggebers</param>
        /// <param name="tanMedium">Seit Version 14.9.0.78 (Hbci::required): TAN-Medium des ausfuehrenden Kunden des Nutzerkontos</param>
        /// <param name="sicherheitsfunktion">Seit Version 14.9.0.78 (Hbci::required): Sicherheitsfunktion des ausfuehrenden Kunden des Nutzerkontos</param>
        public BaseResponse CreateReclasification(Constanten.AccessType accessType, string accountNumber, string contactID, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode,
            string payeeName1, string payeeName2, string payeeAccountBankCountryCode, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose,
            string textKey, string textKeyExtension, bool isDepot, string unterkontenMerkmal, string hbciname, string bankCode, string tanMedium, string sicherheitsfunktion)
        {
            // Logs the same fields as the obsolete reclassification overload; bankCode and the TAN
            // values are left out.
            GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart,
                           "---------------------------" + DateTime.Now +
                           "-------------------------------\n-Class: SingRemitt " +
                           "\n \t-- Method: CreateReclasification " +
                           "\n\t\t--- Parameter: " +
                           "\n\t\t\t---- Access " + accessType +
                           "\n\t\t\t---- accNr " + accountNumber +
                           "\n\t\t\t---- contactID: " + contactID +
                           "\n\t\t\t---- currency " + currency +
                           "\n\t\t\t---- amount " + amount +
                           "\n\t\t\t---- payeeAccountNumber: " + payeeAccountNumber +
                           "\n\t\t\t---- payeeAccountBankCode: " + payeeAccountBankCode +
                           "\n\t\t\t---- payeeName1: " + payeeName1 +
                           "\n\t\t\t---- payeeName2: " + payeeName2 +
                           "\n\t\t\t---- payeeAccountBankCountryCode: " + payeeAccountBankCountryCode +
                           "\n\t\t\t---- payeeAccountBankCountryCode " + currency +
                           "\n\t\t\t---- payeeAccountSubAccountCharacteristic " + payeeAccountSubAccountCharacteristic +
                           "\n\t\t\t---- paymentPurpose " + paymentPurpose +
                           "\n\t\t\t---- textKey: " + textKey +
                           "\n\t\t\t---- textKeyExtension " + textKeyExtension);

            // Returns null when either the account number or the contact ID is "NotSet".
            if (accountNumber != "NotSet" && contactID != "NotSet")
            {
                var response = new BaseResponse();

                if (payeeName1.Length > 27)
                {
                    payeeName1 = payeeName1.Substring(0, 27);
                }

                if (payeeName2.Length > 27)
                {
                    payeeName2 = payeeName2.Substring(0, 27);
                }

                string responseMessage = string.Empty;

                LTAccount account;
                LTContact contact;
                // The lookup includes access type and bankCode, and again uses CreateRemittance as
                // the transaction type, even though a reclassification is sent.
                GetContactAndAccount(contactID, accessType, bankCode, accountNumber, LTTransactionType.CreateRemittance,
                    isDepot, unterkontenMerkmal, hbciname, currency, out contact, out account);

                // The request is filled before the null test below, in the same order as the new
                // single remittance overload.
                var ltReq = new ReclassificationRequest();
                ltReq.Amount.Currency = currency;
                ltReq.Amount.Value = amount;
                ltReq.PayeeAcct.AcctNo = payeeAccountNumber;
                ltReq.PayeeAcct.BankID.BankCode = payeeAccountBankCode;
                ltReq.PayeeName_1 = payeeName1;
                ltReq.PayeeName_2 = payeeName2;
                ltReq.PayeeAcct.BankID.CountryCode = payeeAccountBankCountryCode;
                ltReq.PayeeAcct.SubAccountCharacteristic = payeeAccountSubAccountCharacteristic;
                ltReq.PaymentPurpose = paymentPurpose;
                ltReq.TextKey = textKey;
                ltReq.TextKeyExt = textKeyExtension;

                // Without an account the method returns an error response with the fixed message
                // and sends nothing.
                if (account == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";
                    return response;
                }

                // The TAN data is written onto the account just before the Reclassification call,
                // after the null test has made sure the account exists.
                account.TanMedium = tanMedium;
                account.TanVerfahren = sicherheitsfunktion;

                // The send and response handling follow the single remittance pattern; an error
                // does not reset GlobalAdapter.
                var ltRes = GlobalAdapter.Instance.LtAdapter.Reclassification(account, ltReq, out responseMessage);
                GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart,
                                                         "---------------------------" + DateTime.Now +
                                                         "-------------------------------\n-Class: SingRemitt " +
                                                         "\n \t-- Method: CreateSingRemitt Ende " +
                                                         "\n\t\t--- Parameter: " +
                                                         "\n\t\t\t---- Message " + responseMessage +
                                                         "\n\t\t\t---- Transresult " + ltRes.TransResult
                                                         );
                return ResponseHelper.FillResponseProperties(ltRes, responseMessage, response);
            }
            else
            {
                return null;
            }
        }

		/// <summary>
		/// SEPA Single Remit
		/// </summary>
		/// <param name="accessType"></param>
		/// <param name="accountNumber"></param>
		/// <param name="contactId"></param>
		/// <param name="currency"></param>
		/// <param name="amount"></param>
		/// <param name="name"></param>
		/// <param name="IBAN"></param>
		/// <param name="payeeBankBIC">IBAN des Bankinstituts des Zahlungsempfaengers.</param>
		/// <param name="payeeName"></param>
		/// <param name="payeeIBAN">IBAN des Zahlungsempfaengers</param>
		/// <param name="paymentPurpose"></param>
		/// <param name="accountSubAccountCharacteristic"></param>
		/// <param name="payeeAccountSubAccountCharacteristic">Unterkonto des Empfaengers
		/// in der Bank des Empfaengers.
		/// Hinweis: Dieser Parameter muss leer uebergeben werden, wenn das Empfaengerkonto kein Unterkonto hat.</param>
		/// <param name="isDepot"></param>
		/// <param name="unterkontenMerkmal"></param>
		/// <param name="hbciname"></param>
		[Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen Variante mit BankCode als Parameter benutzen!",false)]
		public BaseResponse CreateSepaRemitt(Constanten.AccessType accessType, string accountNumber, string contactId, string currency, decimal amount, string name, string IBAN,
			string payeeBankBIC, string payeeName, string payeeIBAN, string paymentPurpose, string accountSubAccountCharacteristic, string payeeAccountSubAccountCharacteristic,
			bool isDepot, string unterkontenMerkmal, string hbciname)
		{
	        // The opening entry lists sender, payee and purpose data; the sub-account
	        // characteristics and the lookup keys that follow paymentPurpose are not logged.
	        GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart, "---------------------------" + DateTime.Now +
                           "-------------------------------\n-Class: SEPARemitt " +
                           "\n \t-- Method: CreateEUStandRemitt " +
                           "\n\t\t--- Parameter: " +
                           "\n\t\t\t---- Access " + accessType +
                           "\n\t\t\t---- accNr " + accountNumber +
                           "\n\t\t\t---- contactID: " + contactId +
                           "\n\t\t\t---- currency " + currency +
                           "\n\t\t\t---- amount " + amount +
                           "\n\t\t\t---- name: " + name +
                           "\n\t\t\t---- IBAN: " + IBAN +
                           "\n\t\t\t---- payeeBankBIC: " + payeeBankBIC +
                           "\n\t\t\t---- payeeName: " + payeeName +
                           "\n\t\t\t---- payeeIBAN: " + payeeIBAN +
                           "\n\t\t\t---- paymentPurpose " + paymentPurpose);

			// When either value is "NotSet", control skips to the failure entry at the end of the
			// method, which is logged before null is returned, unlike the single remittance.
			if (accountNumber != "NotSet" && contactId != "NotSet")
			{
				// SEPA payee names are cut to 35 characters rather than 27; for example a
				// 40-character name keeps its first 35. A null payeeName fails here.
				if (payeeName.Length > 35)
				{
					payeeName = payeeName.Substring(0, 35);
				}

				var response = new BaseResponse();

				string responseMessage;

				// Lookup with transaction type CreateSEPARemittance. In this method the null test
				// follows immediately, before any request object is built.
				var account = this.GetAccount(contactId, Rendazo.LetsTrade.LTTransactionType.CreateSEPARemittance, accountNumber, isDepot, unterkontenMerkmal, hbciname, currency);
				if (account == null)
				{
					response.ErrorOccured = true;
					response.Message = "LTAccount nicht vorhanden";
					return response;
				}

				// SepaSingRemittRequest carries the payee both as top-level BIC and IBAN and
				// inside PayeeAcct, so both places are filled below with the same values.
				var ltReq = new SepaSingRemittRequest();

				// The single purpose string is wrapped in a one-element list; a null purpose still
				// yields a list with one null entry rather than an empty list.
				List<string> paymentPurposeList = new List<string>() { paymentPurpose };

				ltReq.BIC = payeeBankBIC;
				ltReq.IBAN = payeeIBAN;

				ltReq.PaymentPurpose = paymentPurposeList;
				ltReq.PayeeName_1 = payeeName;
				// The second name line and both text keys are always sent empty on the SEPA path;
				// only the first name line carries the payee name.
				ltReq.PayeeName_2 = string.Empty;
				ltReq.TextKey = string.Empty;
				ltReq.TextKeyExt = string.Empty;

				ltReq.Amount.Currency = currency;
				ltReq.Amount.Value = amount;

				// Schema verification is always switched off here, whereas the request-object SEPA
				// methods take VerifySchema from the caller.
				ltReq.VerifySchema = false;

				//Orderer
				ltReq.OrderingCustAcct.AcctNo = accountNumber;
				// Both the ordering account and the payee account get the fixed country code
				// "280"; no parameter of this method changes it.
				ltReq.OrderingCustAcct.BankID.CountryCode = "280";
				// The orderer's bank code comes from the looked-up account, not from a parameter,
				// so it always matches the account the transfer is sent from.
				ltReq.OrderingCustAcct.BankID.BankCode = account.BankCode;
				// The orderer's sub-account and the payee's account (its IBAN) come from their
				// own parameters.
				ltReq.OrderingCustAcct.SubAccountCharacteristic = accountSubAccountCharacteristic;
				// In PayeeAcct the IBAN takes the account-number slot and the BIC takes the
				// bank-code slot, repeating the top-level BIC and IBAN values.
				ltReq.PayeeAcct.AcctNo = payeeIBAN;

				//payee
				ltReq.PayeeAcct.BankID.BankCode = payeeBankBIC;
				ltReq.PayeeAcct.BankID.CountryCode = "280";
				ltReq.PayeeAcct.SubAccountCharacteristic = payeeAccountSubAccountCharacteristic;

				// The SEPA single remittance is sent for the looked-up account with no TAN data
				// written onto it in this overload.
				var ltRes = GlobalAdapter.Instance.LtAdapter.SepaSingRemitt(account, ltReq, out responseMessage);

				// The filled response replaces the local object, so the error test below reads
				// what ResponseHelper derived from the LT result.
				response = ResponseHelper.FillResponseProperties(ltRes, responseMessage, response);

				// An error in the response resets the shared GlobalAdapter instance before the
				// closing entry is logged; the response is returned in either case.
				if (response.ErrorOccured)
				{
					GlobalAdapter.Instance.Reset();
				}

                // The closing entry notes that account and contact ID were set and records the
                // adapter message and TransResult.
                GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart, "---------------------------" + DateTime.Now +
                                             "-------------------------------\n-Class: SEPARemitt " +
                                             "\n \t-- Method: SEPARemitt ENDE account und contactID set " +
                                             "\n\t\t--- Parameter: " +
                                             "\n\t\t\t---- responseMessage " + responseMessage +
                                             "\n\t\t\t---- Transresult " + ltRes.TransResult);

				return response;
			}
            // Reached only through the "NotSet" test; it logs the early exit before null is
            // returned.
            GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart, "---------------------------" + DateTime.Now +
                     "-------------------------------\n-Class: SEPARemitt " +
                     "\n \t-- Method: CreateSEPARemitt ENDE Fehler. Verlassen wegen Account und ContactID nicht gefunden " );
			return null;
		}

        /// <summary>
        /// SEPA Single Remit
        /// </summary>
        /// <param name="accessType"></param>
        /// <param name="accountNumber"></param>
        /// <param name="contactId"></param>
        /// <param name="currency"></param>
        /// <param name="amount"></param>
        /// <param name="name"></param>
        /// <param name="IBAN"></param>
        /// <param name="payeeBankBIC">IBAN des Bankinstituts des Zahlungsempfaengers.</param>
        /// <param name="payeeName"></param>
        /// <param name="payeeIBAN">IBAN des Zahlungsempfaengers</param>
        /// <param name="paymentPurpose"></param>
        /// <param name="accountSubAccountCharacteristic"></param>
        /// <param name="payeeAccountSubAccountCharacteristic">Unterkonto des Empfaengers
        /// in der Bank des Empfaengers.
        /// Hinweis: Dieser Parameter muss leer uebergeben werden, wenn das Empfaengerkonto kein Unterkonto hat.</param>
        /// <param name="isDepot"></param>
        /// <param name="unterkontenMerkmal"></param>
        /// <param name="hbciname"></param>
        public BaseResponse CreateSepaRemitt(Constanten.AccessType accessType, string accountNumber, string contactId, string currency, decimal amount, string name, string IBAN,
            string payeeBankBIC, string payeeName, string payeeIBAN, string paymentPurpose, string accountSubAccountCharacteristic, string payeeAccountSubAccountCharacteristic,
            bool isDepot, string unterkontenMerkmal, string hbciname, string bankCode)
        {
            // Forwards with empty TAN medium and security function to the newest SEPA overload,
            // which also resolves the account with access type and bankCode.
            return CreateSepaRemitt(accessType, accountNumber, contactId, currency, amount, name, IBAN,
                payeeBankBIC, payeeName, payeeIBAN, paymentPurpose, accountSubAccountCharacteristic, payeeAccountSubAccountCharacteristic,
                isDepot, unterkontenMerkmal, hbciname, bankCode, string.Empty, string.Empty);
        }

        /// <summary>
        /// SEPA Einzelueberweisung erstellen
        /// </summary>
        /// <param name="accessType">AccessType</param>
        /// <param name="accountNumber">Kontonummer</param>
        /// <param name="contactId">Kunden-ID</param>
        /// <param name="currency">Waehrung des Kontos</param>
        /// <param name="amount">Zahlungsbetrag</param>
        /// <param name="name">Name des Absenders</param>
        /// <param name="IBAN">IBAN des Kontos des Absenders; optional</param>
        /// <param name="payeeBankBIC">IBAN des Bankinstituts des Zahlungsempfaengers.</param>
        /// <param name="payeeName">Name des Zahlungsempfaengers</param>
        /// <param name="payeeIBAN">IBAN des Zahlungsempfaengers</param>
        /// <param name="paymentPurpose">optionaler Verwendungszweck</param>
        /// <param name="accountSubAccountCharacteristic">Unterkonto des Auftraggebers</param>
        /// <param name="payeeAccountSubAccountCharacteristic">Unterkonto des Empfaengers
        /// in der Bank des Empfaengers.
        /// Hinweis: Dieser Parameter muss leer uebergeben werden, wenn das Empfaengerkonto kein Unterkonto hat.</param>
        /// <param name="isDepot">Boolean, der angibt, ob es sich um ein Depotkonto handelt</param>
        /// <param name="unterkontenMerkmal">Unterkonto des Absenderkontos</param>
        /// <param name="hbciname">HBCI-Name des ausfuehrenden Kunden des ausfuehrenden Kontos</param>
        /// <param name="bankCode">BLZ des Auftraggebers</param>
        /// <param name="tanMedium">Seit Version 14.9.0.78 (Hbci::required): TAN-Medium des ausfuehrenden Kunden des Nutzerkontos</param>
        /// <param name="sicherheitsfunktion">Seit Version 14.9.0.78 (Hbci::required): Sicherheitsfunktion des ausfuehrenden Kunden des Nutzerkontos</param>
        public BaseResponse CreateSepaRemitt(Constanten.AccessType accessType, string accountNumber, string contactId, string currency, decimal amount, string name, string IBAN,
            string payeeBankBIC, string payeeName, string payeeIBAN, string paymentPurpose, string accountSubAccountCharacteristic, string payeeAccountSubAccountCharacteristic,
            bool isDepot, string unterkontenMerkmal, string hbciname, string bankCode, string tanMedium, string sicherheitsfunktion)
        {
            // The opening entry has the same fields as the obsolete SEPA overload.
            GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart, "---------------------------" + DateTime.Now +
                       "-------------------------------\n-Class: SingRemitt " +
                       "\n \t-- Method: CreateSepaRemitt " +
                       "\n\t\t--- Parameter: " +
                       "\n\t\t\t---- Access " + accessType +
                       "\n\t\t\t---- accNr " + accountNumber +
                       "\n\t\t\t---- contactID: " + contactId +
                       "\n\t\t\t---- currency " + currency +
                       "\n\t\t\t---- amount " + amount +
                       "\n\t\t\t---- name: " + name +
                       "\n\t\t\t---- IBAN: " + IBAN +
                       "\n\t\t\t---- payeeBankBIC: " + payeeBankBIC +
                       "\n\t\t\t---- payeeName: " + payeeName +
                       "\n\t\t\t---- payeeIBAN: " + payeeIBAN +
                       "\n\t\t\t---- paymentPurpose " + paymentPurpose);

            // Returns null after a failure log entry when either the account number or the contact
            // ID is "NotSet".
            if (accountNumber != "NotSet" && contactId != "NotSet")
            {
                // The same 35-character cut applies to the payee name.
                if (payeeName.Length > 35)
                {
                    payeeName = payeeName.Substring(0, 35);
                }

                var response = new BaseResponse();

                string responseMessage;

                LTAccount account;
                LTContact contact;
                // The lookup uses access type and the sender's bankCode with transaction type
                // CreateSEPARemittance; only the account out value is used afterwards.
                GetContactAndAccount(contactId, accessType, bankCode, accountNumber, LTTransactionType.CreateSEPARemittance,
                    isDepot, unterkontenMerkmal, hbciname, currency, out contact, out account);

                // The null test comes before any request is built, so a missing account costs no
                // request setup and sends nothing.
                if (account == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";
                    return response;
                }

                // From here on the request is filled exactly as in the obsolete overload:
                // one-element purpose list, empty second name line and text keys, schema check
                // off, and the fixed country code for both accounts.
                var ltReq = new SepaSingRemittRequest();

                List<string> paymentPurposeList = new List<string>() { paymentPurpose };

                ltReq.BIC = payeeBankBIC;
                ltReq.IBAN = payeeIBAN;

                ltReq.PaymentPurpose = paymentPurposeList;
                ltReq.PayeeName_1 = payeeName;
                ltReq.PayeeName_2 = string.Empty;
                ltReq.TextKey = string.Empty;
                ltReq.TextKeyExt = string.Empty;

                ltReq.Amount.Currency = currency;
                ltReq.Amount.Value = amount;

                ltReq.VerifySchema = false;

                //Orderer
                ltReq.OrderingCustAcct.AcctNo = accountNumber;
                ltReq.OrderingCustAcct.BankID.CountryCode = "280";
                // As in the obsolete overload, the orderer's bank code is read from the looked-up
                // account, so the bankCode parameter only affects the lookup.
                ltReq.OrderingCustAcct.BankID.BankCode = account.BankCode;
                // The orderer's sub-account and the payee's account (its IBAN) come from their
                // own parameters, as in the obsolete overload.
                ltReq.OrderingCustAcct.SubAccountCharacteristic = accountSubAccountCharacteristic;
                ltReq.PayeeAcct.AcctNo = payeeIBAN;

                //payee
                ltReq.PayeeAcct.BankID.BankCode = payeeBankBIC;
                ltReq.PayeeAcct.BankID.CountryCode = "280";
                ltReq.PayeeAcct.SubAccountCharacteristic = payeeAccountSubAccountCharacteristic;

                // The TAN data goes onto the account right before the send; the overload without
                // TAN parameters writes empty strings here.
                account.TanMedium = tanMedium;
                account.TanVerfahren = sicherheitsfunktion;

                // The SEPA send, the reset on error and the closing log behave as in the obsolete
                // overload.
                var ltRes = GlobalAdapter.Instance.LtAdapter.SepaSingRemitt(account, ltReq, out responseMessage);

                response = ResponseHelper.FillResponseProperties(ltRes, responseMessage, response);

                // Any error reported in the response resets GlobalAdapter before the method
                // returns.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }

                GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart, "---------------------------" + DateTime.Now +
                                             "-------------------------------\n-Class: SEPARemitt " +
                                             "\n \t-- Method: SEPARemitt ENDE account und contactID set " +
                                             "\n\t\t--- Parameter: " +
                                             "\n\t\t\t---- responseMessage " + responseMessage +
                                             "\n\t\t\t---- Transresult " + ltRes.TransResult);

                return response;
            }
            // The failure entry for the "NotSet" exit is written before null is returned.
            GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart, "---------------------------" + DateTime.Now +
                     "-------------------------------\n-Class: SEPARemitt " +
                     "\n \t-- Method: CreateSEPARemitt ENDE Fehler. Verlassen wegen Account und ContactID nicht gefunden ");
            return null;
        }

        #region Euro-Standardueberweisung

        /// <summary>
        /// Euro-Standardueberweisung erstellen
        /// </summary>
        /// <param name="accessType">AccessType</param>
        /// <param name="accountNumber">Kontonummer</param>
        /// <param name="contactID">Kunden-ID</param>
        /// <param name="currency">Waehrung des Kontos</param>
        /// <param name="amount">Zahlungsbetrag</param>
        /// <param name="name">Name des Absenders</param>
        /// <param name="IBAN">IBAN des Kontos des Absenders</param>
        /// <param name="payeeBankBIC">IBAN des Bankinstituts des Zahlungsempfaengers.</param>
        /// <param name="payeeName">Name des Zahlungsempfaengers</param>
        /// <param name="payeeIBAN">IBAN des Zahlungsempfaengers</param>
        /// <param name="paymentPurpose">optionaler Verwendungszweck</param>
        /// <param name="isDepot">Boolean, der angibt, ob es sich um ein Depotkonto handelt</param>
        /// <param name="unterkontenMerkmal">Unterkonto des Absenderkontos</param>
        /// <param name="hbciname">HBCI-Name des ausfuehrenden Kunden des ausfuehrenden Kontos</param>
        [Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen Variante mit BankCode als Parameter benutzen!", false)]
        public BaseResponse CreateEuStandRemitt(Constanten.AccessType accessType, string accountNumber, string contactID, string currency, decimal amount, string name, string IBAN,
            string payeeBankBIC, string payeeName, string payeeIBAN, string paymentPurpose, bool isDepot, string unterkontenMerkmal, string hbciname)
        {
            // The opening entry logs sender and payee data, including the sender's name and IBAN,
            // which this method puts into the request.
            GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart, "---------------------------" + DateTime.Now +
                     "-------------------------------\n-Class: EUStandRemitt " +
                     "\n \t-- Method: CreateEUStandRemitt " +
                     "\n\t\t--- Parameter: " +
                     "\n\t\t\t---- Access " + accessType +
                     "\n\t\t\t---- accNr " + accountNumber +
                     "\n\t\t\t---- contactID: " + contactID +
                     "\n\t\t\t---- currency " + currency +
                     "\n\t\t\t---- amount " + amount +
                     "\n\t\t\t---- name: " + name +
                     "\n\t\t\t---- IBAN: " + IBAN +
                     "\n\t\t\t---- payeeBankBIC: " + payeeBankBIC +
                     "\n\t\t\t---- payeeName: " + payeeName +
                     "\n\t\t\t---- payeeIBAN: " + payeeIBAN +
                     "\n\t\t\t---- paymentPurpose " + paymentPurpose);

            // Returns null after a failure log entry when the account number or the contact ID is
            // "NotSet".
            if (accountNumber != "NotSet" && contactID != "NotSet")
            {
                // Euro standard transfers use the 27-character limit for the payee name, not the
                // 35 used on the SEPA path.
                if (payeeName.Length > 27) payeeName = payeeName.Substring(0, 27);

                var response = new BaseResponse();

                string responseMessage = string.Empty;

                // The older lookup uses transaction type CreateEUStandardRemittance, and a missing
                // account returns the fixed error message before any request is built.
                var account = this.GetAccount(contactID, Rendazo.LetsTrade.LTTransactionType.CreateEUStandardRemittance, accountNumber, isDepot, unterkontenMerkmal, hbciname, currency);
                if (account == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";
                    return response;
                }


                // EUStandRemittRequest is filled only with amount, payee BIC, sender IBAN and
                // name, payee IBAN and name, and the purpose as one string; it has no
                // account-number, bank-code or sub-account fields.
                var ltReq = new EUStandRemittRequest();

                ltReq.Amount.Currency = currency;
                ltReq.Amount.Value = amount;

                ltReq.BIC_BankPayee = payeeBankBIC;
                ltReq.OrderingCust_IBAN = IBAN;
                ltReq.OrderingCustName_AZV = name;
                ltReq.PayeeIBAN = payeeIBAN;
                ltReq.PayeeName_AZV = payeeName;
                ltReq.PaymtPurpose_AZV = paymentPurpose;

                // The euro standard request is sent without TAN data written onto the account in
                // this overload.
                var ltRes = GlobalAdapter.Instance.LtAdapter.EUStandRemitt(account, ltReq, out responseMessage);

                response = ResponseHelper.FillResponseProperties(ltRes, responseMessage, response);

                // An error in the response resets GlobalAdapter before the closing entry.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }

                GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart, "---------------------------" + DateTime.Now +
                                             "-------------------------------\n-Class: EUStandRemitt " +
                                             "\n \t-- Method: CreateEUStandRemitt ENDE account und contactID set " +
                                             "\n\t\t--- Parameter: " +
                                             "\n\t\t\t---- responseMessage " + responseMessage +
                                             "\n\t\t\t---- Transresult " + ltRes.TransResult);

                return response;
            }
            // Logged only on the "NotSet" exit, just before null is returned.
            GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart, "---------------------------" + DateTime.Now +
                     "-------------------------------\n-Class: EUStandRemitt " +
                     "\n \t-- Method: CreateEUStandRemitt ENDE Fehler. Verlassen wegen Account und ContactID nicht gefunden ");

            return null;
        }

        /// <summary>
        /// Euro-Standardueberweisung erstellen
        /// </summary>
        /// <param name="accessType">AccessType</param>
        /// <param name="accountNumber">Kontonummer</param>
        /// <param name="contactID">Kunden-ID</param>
        /// <param name="currency">Waehrung des Kontos</param>
        /// <param name="amount">Zahlungsbetrag</param>
        /// <param name="name">Name des Absenders</param>
        /// <param name="IBAN">IBAN des Kontos des Absenders</param>
        /// <param name="payeeBankBIC">IBAN des Bankinstituts des Zahlungsempfaengers.</param>
        /// <param name="payeeName">Name des Zahlungsempfaengers</param>
        /// <param name="payeeIBAN">IBAN des Zahlungsempfaengers</param>
        /// <param name="paymentPurpose">optionaler Verwendungszweck</param>
        /// <param name="isDepot">Boolean, der angibt, ob es sich um ein Depotkonto handelt</param>
        /// <param name="unterkontenMerkmal">Unterkonto des Absenderkontos</param>
        /// <param name="hbciname">HBCI-Name des ausfuehrenden Kunden des ausfuehrenden Kontos</param>
        /// <param name="bankCode">BLZ des Auftraggebers</param>
        public BaseResponse CreateEuStandRemitt(Constanten.AccessType accessType, string accountNumber, string contactID, string currency, decimal amount, string name, string IBAN,
            string payeeBankBIC, string payeeName, string payeeIBAN, string paymentPurpose, bool isDepot, string unterkontenMerkmal, string hbciname, string bankCode)
        {
            // Forwards with empty TAN medium and security function to the newest euro standard
            // overload.
            return CreateEuStandRemitt(accessType, accountNumber, contactID, currency, amount, name, IBAN,
                payeeBankBIC, payeeName, payeeIBAN, paymentPurpose, isDepot, unterkontenMerkmal, hbciname, bankCode, string.Empty, string.Empty);
        }

        /// <summary>
        /// Euro-Standardueberweisung erstellen
        /// </summary>
        /// <param name="accessType">AccessType</param>
        /// <param name="accountNumber">Kontonummer</param>
        /// <param name="contactID">Kunden-ID</param>
        /// <param name="currency">Waehrung des Kontos</param>
        /// <param name="amount">Zahlungsbetrag</param>
        /// <param name="name">Name des Absenders</param>
        /// <param name="IBAN">IBAN des Kontos des Absenders</param>
        /// <param name="payeeBankBIC">IBAN des Bankinstituts des Zahlungsempfaengers.</param>
        /// <param name="payeeName">Name des Zahlungsempfaengers</param>
        /// <param name="payeeIBAN">IBAN des Zahlungsempfaengers</param>
        /// <param name="paymentPurpose">optionaler Verwendungszweck</param>
        /// <param name="isDepot">Boolean, der angibt, ob es sich um ein Depotkonto handelt</param>
        /// <param name="unterkontenMerkmal">Unterkonto des Absenderkontos</param>
        /// <param name="hbciname">HBCI-Name des ausfuehrenden Kunden des ausfuehrenden Kontos</param>
        /// <param name="bankCode">BLZ des Auftraggebers</param>
        /// <param name="tanMedium">Seit Version 14.9.0.78 (Hbci::required): TAN-Medium des ausfuehrenden Kunden des Nutzerkontos</param>
        /// <param name="sicherheitsfunktion">Seit Version 14.9.0.78 (Hbci::required): Sicherheitsfunktion des ausfuehrenden Kunden des Nutzerkontos</param>
        public BaseResponse CreateEuStandRemitt(Constanten.AccessType accessType, string accountNumber, string contactID, string currency, decimal amount, string name, string IBAN,
            string payeeBankBIC, string payeeName, string payeeIBAN, string paymentPurpose, bool isDepot, string unterkontenMerkmal, string hbciname, string bankCode, string tanMedium, string sicherheitsfunktion)
        {
            // The opening entry has the same fields as the obsolete euro standard overload.
            GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart, "---------------------------" + DateTime.Now +
                     "-------------------------------\n-Class: EUStandRemitt " +
                     "\n \t-- Method: CreateEUStandRemitt " +
                     "\n\t\t--- Parameter: " +
                     "\n\t\t\t---- Access " + accessType +
                     "\n\t\t\t---- accNr " + accountNumber +
                     "\n\t\t\t---- contactID: " + contactID +
                     "\n\t\t\t---- currency " + currency +
                     "\n\t\t\t---- amount " + amount +
                     "\n\t\t\t---- name: " + name +
                     "\n\t\t\t---- IBAN: " + IBAN +
                     "\n\t\t\t---- payeeBankBIC: " + payeeBankBIC +
                     "\n\t\t\t---- payeeName: " + payeeName +
                     "\n\t\t\t---- payeeIBAN: " + payeeIBAN +
                     "\n\t\t\t---- paymentPurpose " + paymentPurpose);

            // "NotSet" in the account number or the contact ID leads to the failure entry and a
            // null result.
            if (accountNumber != "NotSet" && contactID != "NotSet")
            {
                // The payee name is limited to 27 characters, as in the obsolete overload.
                if (payeeName.Length > 27) payeeName = payeeName.Substring(0, 27);

                var response = new BaseResponse();

                string responseMessage = string.Empty;

                LTAccount account;
                LTContact contact;
                // The lookup adds access type and bankCode to the keys, with transaction type
                // CreateEUStandardRemittance.
                GetContactAndAccount(contactID, accessType, bankCode, accountNumber, LTTransactionType.CreateEUStandardRemittance,
                    isDepot, unterkontenMerkmal, hbciname, currency, out contact, out account);

                // A missing account returns an error response before any request is built.
                if (account == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";
                    return response;
                }

                // The request fields are the same six values as in the obsolete overload, plus
                // amount and currency.
                var ltReq = new EUStandRemittRequest();

                ltReq.Amount.Currency = currency;
                ltReq.Amount.Value = amount;

                ltReq.BIC_BankPayee = payeeBankBIC;
                ltReq.OrderingCust_IBAN = IBAN;
                ltReq.OrderingCustName_AZV = name;
                ltReq.PayeeIBAN = payeeIBAN;
                ltReq.PayeeName_AZV = payeeName;
                ltReq.PaymtPurpose_AZV = paymentPurpose;

                // The TAN data is written onto the account right before the send.
                account.TanMedium = tanMedium;
                account.TanVerfahren = sicherheitsfunktion;

                // The send, the reset on error and the closing log follow the obsolete overload.
                var ltRes = GlobalAdapter.Instance.LtAdapter.EUStandRemitt(account, ltReq, out responseMessage);

                response = ResponseHelper.FillResponseProperties(ltRes, responseMessage, response);

                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }

                GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart, "---------------------------" + DateTime.Now +
                                             "-------------------------------\n-Class: EUStandRemitt " +
                                             "\n \t-- Method: CreateEUStandRemitt ENDE account und contactID set " +
                                             "\n\t\t--- Parameter: " +
                                             "\n\t\t\t---- responseMessage " + responseMessage +
                                             "\n\t\t\t---- Transresult " + ltRes.TransResult);

                return response;
            }
            GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart, "---------------------------" + DateTime.Now +
                     "-------------------------------\n-Class: EUStandRemitt " +
                     "\n \t-- Method: CreateEUStandRemitt ENDE Fehler. Verlassen wegen Account und ContactID nicht gefunden ");

            return null;
        }
        #endregion

        #region InternationalRemitt
        /// <summary>
        /// The obsolete international transfer needs no contact ID. It finds the sender account by
        /// account number and bank code across all contacts known to the contact manager, and it
        /// writes no log entries and no TAN data.
        /// </summary>
        [Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen Variante mit contactId als Parameter benutzen!",false)]
		public BaseResponse CreateInternationalRemitt(Constanten.AccessType accessType, string accountNumber, string bankCode, string accountCurrency, decimal amount,
			string address, string payeeAccountIBAN, string payeeAccountBIC, string payeeAccountBankCountryCode, string payeeAddress,
			string paymentPurpose, string currencyInWhichToPay, DateTime executionDate)
		{
			// This method tests the bank code, not a contact ID, for "NotSet"; either sentinel
			// returns null.
			if (accountNumber != "NotSet" && bankCode != "NotSet")
			{
				var response = new BaseResponse();

				string responseMessage=string.Empty;

				//account von contacts holen
				var _AccessType = (Rendazo.LetsTrade.LTAccessType)(Enum.Parse(typeof(Rendazo.LetsTrade.LTAccessType), accessType.ToString()));
				// The contacts come straight from the adapter's ContactManager rather than from
				// the inherited lookup helpers.
				LTContacts contacts = GlobalAdapter.Instance.LtAdapter.ContactManager.Contacts;

				// Each contact yields its first account whose Kontonummer and BankCode both match,
				// or null. OfType<LTAccount> drops those nulls. FirstOrDefault() yields null when no
				// contact holds a matching account, and an error response is returned. When several
				// contacts hold the same account, the first contact in the collection wins.
				LTAccount account = contacts.Select(x => (LTAccount)x.Accounts.FirstOrDefault(y => ((LTAccount)y).Kontonummer == accountNumber && ((LTAccount)y).BankCode == bankCode)).OfType<LTAccount>().FirstOrDefault();
				if (account == null)
				{
					response.ErrorOccured = true;
					response.Message = "LTAccount nicht vorhanden";
					return response;
				}

				// The DTAZV file header uses a fixed company id, daily serial number 1 and the
				// current time as both creation and file execution date. FirstBankCode and
				// MyNumber are the sender's bank code and account number, and MyAddress is the
				// sender address. The caller's executionDate goes only into the record below.
				var ltReq = new InternationalRemittRequest
				{
					DTAZV_DataRec = new DTAZV
					{
						DTAZVFile = new BACDTAZVFile
						{
							CompanyId = "00999995",
							CreationDate = DateTime.Now,
							DailySerialNumber = 1,
							ExecutionDate = DateTime.Now,
							FirstBankCode = bankCode,
							ForwardingToAuthority = false,
							MyAddress = address,
							MyNumber = accountNumber
						}
					}
				};

				// Exactly one record is added and filled. My* fields describe the sender and His*
				// fields the payee; on this international path the payee IBAN fills
				// HisAccountNumber and the payee BIC fills HisBankCode.
				var record = ltReq.DTAZV_DataRec.DTAZVFile.RecordAdd(0);
				// The cost charging key is always 0 here and in every other DTAZV record this
				// class builds.
				record.CostChargingKey = 0;
				record.Amount = amount;
				// The record currency is the payout currency, while MyAccountCurrency below holds
				// the sender account's own currency, so the two may differ.
				record.Currency = currencyInWhichToPay;
				record.MyBankCode = bankCode;
				record.MyAccountNumber = accountNumber;
				record.MyAccountCurrency = accountCurrency;
				record.HisAccountNumber = payeeAccountIBAN;
				record.HisCountryCode = payeeAccountBankCountryCode;
				record.HisBankCode = payeeAccountBIC;
				record.HisAddress = payeeAddress;
				// No bank address is sent for the payee; only the payee's own address is filled.
				record.HisBankAddress = string.Empty;
				record.ExecutionDate = executionDate;
				// The international transfer uses payment type 11, whereas the euro payment method
				// below uses 13 on an otherwise matching record.
				record.PaymentType = 11;
				record.Purpose = paymentPurpose;



				// The DTAZV request is sent through InternationalRemitt for the account found in
				// the contact scan.
				var ltRes = GlobalAdapter.Instance.LtAdapter.InternationalRemitt(account, ltReq, out responseMessage);

				response = ResponseHelper.FillResponseProperties(ltRes, responseMessage, response);

				// An error in the response resets GlobalAdapter; the response is returned either
				// way, and no log entry is written.
				if (response.ErrorOccured)
				{
					GlobalAdapter.Instance.Reset();
				}
				return response;
			}
			else
			{
				return null;
			}
		}

        /// <summary>
        /// International Remitt
        /// </summary>
        /// <param name="accessType">AccessType</param>
        /// <param name="accountNumber">Accountnumber</param>
        /// <param name="bankCode">BankCode</param>
        /// <param name="accountCurrency">Account Currency</param>
        /// <param name="amount">Amount</param>
        /// <param name="address">Address</param>
        /// <param name="payeeAccountIBAN">Payee Account IBAN</param>
        /// <param name="payeeAccountBIC">Payee Account BIC</param>
        /// <param name="payeeAccountBankCountryCode">Payee Acc. Bank Country Code</param>
        /// <param name="payeeAddress">Payee Address</param>
        /// <param name="paymentPurpose">The Purpose of payment</param>
        /// <param name="currencyInWhichToPay">Currency in which to pay</param>
        /// <param name="executionDate">ExecutionDate</param>
        /// <param name="contactId">ContactId</param>
        /// <param name="transType">TransactionType</param>
		/// <param name="isDepot">Is Depot?</param>
		/// <param name="unterkontenMerkmal">Subaccount Label</param>
		/// <param name="hbciname">HbciName</param>
        public  BaseResponse CreateInternationalRemitt(Constanten.AccessType accessType, string accountNumber, string bankCode, string accountCurrency, decimal amount, 
			string address, string payeeAccountIBAN, string payeeAccountBIC, string payeeAccountBankCountryCode, string payeeAddress, 
			string paymentPurpose, string currencyInWhichToPay, DateTime executionDate, string contactId, TransactionType transType,
			bool isDepot, string unterkontenMerkmal, string hbciname)
		{
			// The "NotSet" test covers account number and bank code; contactId is not tested
			// before the lookup.
			if (accountNumber != "NotSet" && bankCode != "NotSet")
			{
				var response = new BaseResponse();

				string responseMessage = string.Empty;

				//account von contacts holen
				var ltTrans = (Rendazo.LetsTrade.LTTransactionType)(Enum.Parse(typeof(Rendazo.LetsTrade.LTTransactionType), transType.ToString()));

				LTAccount account;
				LTContact contact;

				// The lookup runs with ltTrans, which was parsed from transType's name, so every
				// TransactionType value passed in must have a same-named LTTransactionType member
				// or Enum.Parse throws ArgumentException before the lookup. The account currency
				// is the currency key for the lookup.
				GetContactAndAccount(contactId, accessType, bankCode, accountNumber, ltTrans, isDepot, unterkontenMerkmal, hbciname, accountCurrency, out contact, out account);

				// The file header matches the obsolete overload: fixed company id, serial number
				// 1, current time as creation and file execution date.
				var ltReq = new InternationalRemittRequest
				{
					DTAZV_DataRec = new DTAZV
					{
						DTAZVFile = new BACDTAZVFile
						{
							CompanyId = "00999995",
							CreationDate = DateTime.Now,
							DailySerialNumber = 1,
							ExecutionDate = DateTime.Now,
							FirstBankCode = bankCode,
							ForwardingToAuthority = false,
							MyAddress = address,
							MyNumber = accountNumber
						}
					}
				};

				// The single record is filled as in the obsolete overload, with payee IBAN and BIC
				// in the His* fields and payment type 11.
				var record = ltReq.DTAZV_DataRec.DTAZVFile.RecordAdd(0);
				record.CostChargingKey = 0;
				record.Amount = amount;
				record.Currency = currencyInWhichToPay;
				record.MyBankCode = bankCode;
				record.MyAccountNumber = accountNumber;
				record.MyAccountCurrency = accountCurrency;
				record.HisAccountNumber = payeeAccountIBAN;
				record.HisCountryCode = payeeAccountBankCountryCode;
				record.HisBankCode = payeeAccountBIC;
				record.HisAddress = payeeAddress;
				record.HisBankAddress = string.Empty;
				record.ExecutionDate = executionDate;
				record.PaymentType = 11;
				record.Purpose = paymentPurpose;

				// The request goes to InternationalRemitt with no TAN data written onto the
				// account.
				var ltRes = GlobalAdapter.Instance.LtAdapter.InternationalRemitt(account, ltReq, out responseMessage);

				response = ResponseHelper.FillResponseProperties(ltRes, responseMessage, response);

				// An error in the response resets GlobalAdapter before the response is returned.
				if (response.ErrorOccured)
				{
					GlobalAdapter.Instance.Reset();
				}
				return response;
			}
			else
			{
				return null;
			}

		}
		#endregion

        #region EuRST Payment
        /// <summary>
        /// Create Europeen Payment
        /// </summary>
        /// <param name="accessType">AccessType</param>
        /// <param name="accountNumber">Konoto</param>
        /// <param name="bankCode">Bankcode</param>
        /// <param name="contactID">Kundennummer des Absenderkontos</param>
        /// <param name="accountCurrency">Währung des Absenderkontos</param>
        /// <param name="amount">Zahlungsbetrag</param>
        /// <param name="address">Anschrift des Absenderkontos</param>
        /// <param name="payeeAccountNumber">Kontonummer des Empfaengers</param>
        /// <param name="payeeAccountBankCode">BLZ des Bankinstituts des Empfaengers</param>
        /// <param name="payeeAccountBankCountryCode">Bankkennungscode des Bankinstituts des Empfaengers</param>
        /// <param name="payeeAddress">Adresse des Empfaengers</param>
        /// <param name="paymentPurpose">Verwendungszweck</param>
        /// <param name="currencyInWhichToPay">Waehrungskuerzel der Waehrung, in der auszuzahlen ist</param>
        /// <param name="executionDate">Ausfuehrungsdatum</param>
        /// <param name="isDepot">Boolean, der angibt, ob es sich um ein Depotkonto handelt</param>
        /// <param name="unterkontenMerkmal">Unterkonto des Absenderkontos</param>
        /// <param name="hbciname">HBCI-Name des ausfuehrenden Kunden des ausfuehrenden Kontos</param>
		public BaseResponse CreateEuRstPpayment(Constanten.AccessType accessType, string accountNumber, string bankCode, string contactID, string accountCurrency, decimal amount,
			string address, string payeeAccountNumber, string payeeAccountBankCode, string payeeAccountBankCountryCode, string payeeAddress,
			string paymentPurpose, string currencyInWhichToPay, DateTime executionDate, bool isDepot, string unterkontenMerkmal, string hbciname)
		{
			// Forwards to the overload with TAN parameters and passes empty TAN medium and
			// security function; this pair has no obsolete variant.
			return CreateEuRstPpayment(accessType, accountNumber, bankCode, contactID, accountCurrency, amount,
				address, payeeAccountNumber, payeeAccountBankCode, payeeAccountBankCountryCode, payeeAddress,
				paymentPurpose, currencyInWhichToPay, executionDate, isDepot, unterkontenMerkmal, hbciname, string.Empty, string.Empty);
		}

        /// <summary>
        /// Create Europeen Payment
        /// </summary>
        /// <param name="accessType">AccessType</param>
        /// <param name="accountNumber">Konoto</param>
        /// <param name="bankCode">Bankcode</param>
        /// <param name="contactID">Kundennummer des Absenderkontos</param>
        /// <param name="accountCurrency">Währung des Absenderkontos</param>
        /// <param name="amount">Zahlungsbetrag</param>
        /// <param name="address">Anschrift des Absenderkontos</param>
        /// <param name="payeeAccountNumber">Kontonummer des Empfaengers</param>
        /// <param name="payeeAccountBankCode">BLZ des Bankinstituts des Empfaengers</param>
        /// <param name="payeeAccountBankCountryCode">Bankkennungscode des Bankinstituts des Empfaengers</param>
        /// <param name="payeeAddress">Adresse des Empfaengers</param>
        /// <param name="paymentPurpose">Verwendungszweck</param>
        /// <param name="currencyInWhichToPay">Waehrungskuerzel der Waehrung, in der auszuzahlen ist</param>
        /// <param name="executionDate">Ausfuehrungsdatum</param>
        /// <param name="isDepot">Boolean, der angibt, ob es sich um ein Depotkonto handelt</param>
        /// <param name="unterkontenMerkmal">Unterkonto des Absenderkontos</param>
        /// <param name="hbciname">HBCI-Name des ausfuehrenden Kunden des ausfuehrenden Kontos</param>
        public BaseResponse CreateEuRstPpayment(Constanten.AccessType accessType, string accountNumber, string bankCode, string contactID, string accountCurrency, decimal amount,
            string address, string payeeAccountNumber, string payeeAccountBankCode, string payeeAccountBankCountryCode, string payeeAddress,
            string paymentPurpose, string currencyInWhichToPay, DateTime executionDate, bool isDepot, string unterkontenMerkmal, string hbciname, string tanMedium, string sicherheitsfunktion)
        {
            // The opening entry logs the sender, payee, payout currency and execution date.
            GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart, "---------------------------" + DateTime.Now +
                     "-------------------------------\n-Class: EUSTPpayment " +
                     "\n \t-- Method: CreateEURSTPpayment " +
                     "\n\t\t--- Parameter: " +
                     "\n\t\t\t---- Access " + accessType +
                     "\n\t\t\t---- accNr " + accountNumber +
                     "\n\t\t\t---- bankCode: " + bankCode +
                     "\n\t\t\t---- contactID: " + contactID +
                     "\n\t\t\t---- accountCurrency " + accountCurrency +
                     "\n\t\t\t---- amount " + amount +
                     "\n\t\t\t---- adress: " + address +
                     "\n\t\t\t---- payeeAccountNumber: " + payeeAccountNumber +
                     "\n\t\t\t---- payeeAccountBankCode: " + payeeAccountBankCode +
                     "\n\t\t\t---- payeeAccountBankCountryCode: " + payeeAccountBankCountryCode +
                     "\n\t\t\t---- payeeAddress: " + payeeAddress +
                     "\n\t\t\t---- paymentPurpose " + paymentPurpose +
                     "\n\t\t\t---- currencyInWhichToPay " + currencyInWhichToPay +
                     "\n\t\t\t---- executionDate " + executionDate);

            // Only the account number and the bank code are tested for "NotSet"; a failure entry
            // is logged and null returned.
            if (accountNumber != "NotSet" && bankCode != "NotSet")
            {
                var response = new BaseResponse();

                string responseMessage;

                LTAccount account;
                LTContact contact;
                // The lookup uses transaction type EuroStandardTransferPayment with the account
                // currency as the currency key.
                GetContactAndAccount(contactID, accessType, bankCode, accountNumber,
                    Rendazo.LetsTrade.LTTransactionType.EuroStandardTransferPayment, isDepot, unterkontenMerkmal, hbciname, accountCurrency, out contact, out account);

                // A missing account returns the fixed error message before the DTAZV data is
                // built.
                if (account == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";
                    return response;
                }

                // The header values are set one by one but equal those of the international
                // transfer: fixed company id, serial number 1, current time for creation and file
                // execution date, and the sender's bank code, address and account number.
                var ltReq = new EuroSTPPaymtRequest();

                ltReq.DTAZV_DataRec = new DTAZV();
                ltReq.DTAZV_DataRec.DTAZVFile = new BACDTAZVFile();
                ltReq.DTAZV_DataRec.DTAZVFile.CompanyId = "00999995";
                ltReq.DTAZV_DataRec.DTAZVFile.CreationDate = DateTime.Now;
                ltReq.DTAZV_DataRec.DTAZVFile.DailySerialNumber = 1;
                ltReq.DTAZV_DataRec.DTAZVFile.ExecutionDate = DateTime.Now;
                ltReq.DTAZV_DataRec.DTAZVFile.FirstBankCode = bankCode;
                ltReq.DTAZV_DataRec.DTAZVFile.ForwardingToAuthority = false;
                ltReq.DTAZV_DataRec.DTAZVFile.MyAddress = address;
                ltReq.DTAZV_DataRec.DTAZVFile.MyNumber = accountNumber;

                // Unlike the international transfer, the payee's national account number and bank
                // code fill HisAccountNumber and HisBankCode here instead of IBAN and BIC.
                var record = ltReq.DTAZV_DataRec.DTAZVFile.RecordAdd(0);
                record.CostChargingKey = 0;
                record.Amount = amount;
                record.Currency = currencyInWhichToPay;
                record.MyBankCode = bankCode;
                record.MyAccountNumber = accountNumber;
                record.MyAccountCurrency = accountCurrency;
                record.HisAccountNumber = payeeAccountNumber;
                record.HisCountryCode = payeeAccountBankCountryCode;
                record.HisBankCode = payeeAccountBankCode;
                record.HisAddress = payeeAddress;
                record.HisBankAddress = string.Empty;
                record.ExecutionDate = executionDate;
                // Payment type 13 distinguishes this record from the international transfer's type
                // 11; the other fixed values are the same.
                record.PaymentType = 13;
                record.Purpose = paymentPurpose;

                // The TAN data goes onto the account right before the send.
                account.TanMedium = tanMedium;
                account.TanVerfahren = sicherheitsfunktion;

                // The DTAZV request is sent through EuroSTPPaymt.
                var ltRes = GlobalAdapter.Instance.LtAdapter.EuroSTPPaymt(account, ltReq, out responseMessage);

                response = ResponseHelper.FillResponseProperties(ltRes, responseMessage, response);

                // An error in the response resets GlobalAdapter before the closing entry.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }

                GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart, "---------------------------" + DateTime.Now +
                         "-------------------------------\n-Class: EUSTPpayment " +
                         "\n \t-- Method: CreateEURSTPpayment Ende" +
                         "\n\t\t--- Parameter: " +
                         "\n\t\t\t---- Message " + responseMessage +
                         "\n\t\t\t---- Transresult " + ltRes.TransResult);

                return response;
            }
            // Logged only when the account number or the bank code is "NotSet", before null is
            // returned.
            GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart, "---------------------------" + DateTime.Now +
                     "-------------------------------\n-Class: EUSTPpayment " +
                     "\n \t-- Method: CreateEURSTPpayment Ende Fehler. Accountnumber und bankCode nicht belegt");

            return null;
        }
		#endregion

        #region Multiple Remitt

        /// <summary>
        /// Multiple Remitt
        /// </summary>
        /// <param name="accessType">AccessType</param>
        /// <param name="remittDataList">Kontonummer</param>
        public BaseResponse CreateMultRemitt(Constanten.AccessType accessType, List<RemittData> remittDataList)
        {
            // The first list entry alone decides the sender, so the list must hold at least one
            // entry; an empty list throws ArgumentOutOfRangeException here and a null list throws
            // NullReferenceException. "NotSet" in the first entry's account number or bank code
            // returns null.
            if (remittDataList[0].AccountNumber != "NotSet" && remittDataList[0].BankCode != "NotSet")
            {
                var response = new BaseResponse();

                string responseMessage = string.Empty;

                // The multiple remittance wraps a DTAUS file whose header takes account number,
                // bank code and name from the first entry and the fixed type "GK".
                var ltReq = new MultRemittRequest();

                ltReq.DTA_DataRec = new DTA();
                ltReq.DTA_DataRec.DTAFile = new BACDTAUSFile();
                ltReq.DTA_DataRec.DTAFile.MyAccountNumber = remittDataList[0].AccountNumber;
                ltReq.DTA_DataRec.DTAFile.MyBankCode = remittDataList[0].BankCode;
                ltReq.DTA_DataRec.DTAFile.MyName = remittDataList[0].Name;
                ltReq.DTA_DataRec.DTAFile.Type = "GK";

                LTAccount account;
                LTContact contact;
                // The first entry also supplies every lookup key: contact ID, bank code, account
                // number, depot flag, sub-account, HBCI name and currency, with transaction type
                // CreateMultipleRemittance.
                GetContactAndAccount(remittDataList[0].ContactId, accessType, remittDataList[0].BankCode,
                    remittDataList[0].AccountNumber, Rendazo.LetsTrade.LTTransactionType.CreateMultipleRemittance,
                    remittDataList[0].IsDepot, remittDataList[0].SubAccountCharacteristic, remittDataList[0].HbciName,
                    remittDataList[0].AccountCurrency, out contact, out account);

                // Every entry, including the first, becomes one record, so three entries give
                // three records under a header taken from entry 0. Each record takes its sender
                // fields from its own entry, so they can differ from the header.
                foreach (RemittData rD in remittDataList)
                {
                    var transData = ltReq.DTA_DataRec.DTAFile.AddRecord();
                    transData.MyBankCode = rD.BankCode;
                    transData.MyName = rD.Name;
                    transData.MyAccountNumber = rD.AccountNumber;
                    transData.HisAccountNumber = rD.PayeeAccountNumber;
                    transData.HisBankCode = rD.PayeeBankCode;
                    transData.HisName = rD.PayeeName;
                    transData.Amount = rD.Amount;
                    transData.Purpose = rD.Purpose;
                    transData.TextKey = rD.TextKey;
                    transData.TextKeyExtension = rD.TextKeyExtension;
                }

                // The whole file is sent through MultRemitt for the account from the first entry,
                // with no TAN data set in this method.
                var ltRes = GlobalAdapter.Instance.LtAdapter.MultRemitt(account, ltReq, out responseMessage);

                response = ResponseHelper.FillResponseProperties(ltRes, responseMessage, response);

                // An error in the response resets GlobalAdapter; no log entries are written
                // anywhere in this method.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }
                return response;
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region Multiple SEPA Remit

        /// <summary>
        /// Sends several SEPA transfers from one sender account as a single LT request. The sender
        /// and the options come from the request object, and each inner SEPA single request becomes
        /// one entry.
        /// </summary>
        public BaseResponse CreateSepaMultRemitt(Constanten.RequestTypes.SEPAMultRemittRequest request)
        {
            // The entry includes the count of inner transfers, so SepaSingRemittRequests is
            // enumerated even before the sender data is checked.
            GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart,
                "---------------------------" + DateTime.Now +
                "-------------------------------\n-Class: SingRemitt " +
                "\n \t-- Method: CreateSepaMultRemitt " +
                "\n\t\t--- Parameter: " + 
                "\n\t\t\t---- Access " + request.AccessType +
                "\n\t\t\t---- AccountNumber " + request.AccountNumber +
                "\n\t\t\t---- BankCode: " + request.BankCode +
                "\n\t\t\t---- contactID: " + request.ContactId +
                "\n\t\t\t---- currency " + request.Waehrungskuerzel +
                "\n\t\t\t---- HbciName: " + request.HbciName +
                "\n\t\t\t---- Unterkontomerkmal: " + request.Unterkontomerkmal +
                "\n\t\t\t---- Anzahl SepaRemitts: " + request.SepaSingRemittRequests.Count());

            // This method tests for null or empty instead of "NotSet", so a literal "NotSet"
            // passes on to the lookup.
            if (!string.IsNullOrEmpty(request.AccountNumber) && !string.IsNullOrEmpty(request.ContactId))
            {
                var response = new BaseResponse();

                LTAccount account;
                LTContact contact;
                // The depot flag is always false for this lookup, and the transaction type is
                // CreateSingleSEPAMultipleRemittance.
                GetContactAndAccount(request.ContactId, request.AccessType, request.BankCode,
                    request.AccountNumber, Rendazo.LetsTrade.LTTransactionType.CreateSingleSEPAMultipleRemittance,
                    false, request.Unterkontomerkmal, request.HbciName, request.Waehrungskuerzel, out contact, out account);


                // A missing account returns an error response with its own message and a log entry
                // for the early exit.
                if (account == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount wurde nicht gefunden.";
                    GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart,
                        "---------------------------" + DateTime.Now +
                               "-------------------------------\n-Class: SingRemitt " +
                               "\n \t-- Method: CreateSepaMultRemitt ENDE Fehler. Verlassen wegen Account nicht gefunden ");
                    return response;
                }

                var ltReq = new Rendazo.LetsTrade.Types.Requests.SEPAMultRemittRequest();

                // The contact from the same lookup selects the parameter source by its
                // ContactType, and GetParameter then reads the options that apply to this account.
                var ltParams = LTSEPAMultRemittFactory.CreateLTSEPAMultRemitt(contact.ContactType);
                var parameters = ltParams.GetParameter(account);

                // The caller's single-booking wish is copied only when the account's parameters
                // explicitly allow single booking (not null and true); otherwise the request keeps
                // its default.
                if (parameters.SingleBookingAllowed != null && parameters.SingleBookingAllowed.Value)
                {
                    ltReq.SingleBookingDesired = request.SingleBookingDesired;
                }
                // Schema verification follows the caller's flag, whereas the parameter-list SEPA
                // methods always turn it off.
                ltReq.VerifySchema = request.VerifySchema;

                // Each inner request becomes one SEPARemitt: a new Amount from value and currency,
                // a SEPAAccount with BIC, IBAN and the first payee name line as Name, and the SEPA
                // purpose. Other fields of the inner requests are not carried over.
                foreach (var sepaSingleRemitt in request.SepaSingRemittRequests)
                {
                    ltReq.SepaRemitts.Add(new SEPARemitt
                    {
                        Amount = new Amount(sepaSingleRemitt.Amount.Value, sepaSingleRemitt.Amount.Currency),
                        PayeeAcct = new Rendazo.LetsTrade.Types.BaseTypes.SEPAAccount
                        {
                            BIC = sepaSingleRemitt.PayeeAccount.BIC,
                            IBAN = sepaSingleRemitt.PayeeAccount.IBAN,
                            Name = sepaSingleRemitt.PayeeName1
                        },
                        SEPAPurpose = sepaSingleRemitt.SEPAPurpose
                    });
                }

                // The TAN medium and procedure come from the request object and are written onto
                // the account right before the send.
                account.TanMedium = request.TanMedium;
                account.TanVerfahren = request.TanVerfahren;

                string message;
                // The collected transfers are sent through SEPAMultRemitt in one call.
                var res = GlobalAdapter.Instance.LtAdapter.SEPAMultRemitt(account, ltReq, out message);

                response = ResponseHelper.FillResponseProperties(res, message, response);

                // An error in the response resets GlobalAdapter before the closing entry.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }

                GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart,
                    "---------------------------" + DateTime.Now +
                               "-------------------------------\n-Class: SingRemitt " +
                               "\n \t-- Method: CreateSepaMultRemitt Ende" +
                               "\n\t\t--- Parameter: " +
                               "\n\t\t\t---- Message " + message +
                               "\n\t\t\t---- Transresult " + res.TransResult
                               );

                return response;
            }
            // Logged only when AccountNumber or ContactId is null or empty, before null is
            // returned.
            GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart,
                "---------------------------" + DateTime.Now +
                               "-------------------------------\n-Class: SingRemitt " +
                               "\n \t-- Method: CreateSepaMultRemitt ENDE Fehler. Verlassen wegen AccountNumber oder ContactId nicht übergeben ");

            return null;
        }
        #endregion

        #region ExistentPayeeAccount
        /// <summary>
        /// Queries the payee accounts that the bank already knows for the sender account and copies
        /// them into an ExistentPayeeAccountResponse.
        /// </summary>
        public ExistentPayeeAccountResponse GetExistentPayeeAccounts(BaseRequest request)
        {
            GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart,
                "---------------------------" + DateTime.Now +
                "-------------------------------\n-Class: SingRemitt " +
                "\n \t-- Method: GetExistentPayeeAccounts " +
                "\n\t\t--- Parameter: " +
                "\n\t\t\t---- Access " + request.AccessType +
                "\n\t\t\t---- AccountNumber " + request.AccountNumber +
                "\n\t\t\t---- BankCode: " + request.BankCode +
                "\n\t\t\t---- contactID: " + request.ContactId +
                "\n\t\t\t---- currency " + request.Waehrungskuerzel +
                "\n\t\t\t---- HbciName: " + request.HbciName +
                "\n\t\t\t---- Unterkontomerkmal: " + request.Unterkontomerkmal);

            // As with the SEPA multiple remittance, the guard tests for null or empty rather than
            // "NotSet".
            if (!string.IsNullOrEmpty(request.AccountNumber) && !string.IsNullOrEmpty(request.ContactId))
            {
                var response = new ExistentPayeeAccountResponse();

                LTAccount account;
                LTContact contact;
                // The lookup uses depot flag false and transaction type ExistentPayeeAccounts.
                GetContactAndAccount(request.ContactId, request.AccessType, request.BankCode,
                    request.AccountNumber, Rendazo.LetsTrade.LTTransactionType.ExistentPayeeAccounts,
                    false, request.Unterkontomerkmal, request.HbciName, request.Waehrungskuerzel, out contact, out account);


                // A missing account returns an error response and logs the early exit.
                if (account == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount wurde nicht gefunden.";
                    GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart,
                        "---------------------------" + DateTime.Now +
                               "-------------------------------\n-Class: SingRemitt " +
                               "\n \t-- Method: GetExistentPayeeAccounts ENDE Fehler. Verlassen wegen Account nicht gefunden ");
                    return response;
                }

                // The query request has no fields set; the account passed alongside it identifies
                // what is queried.
                var ltReq = new ExistentPayeeAcctRequest();

                string message = string.Empty;
                var res = GlobalAdapter.Instance.LtAdapter.ExistentPayeeAcct(account, ltReq, out message);

                // The message and result are copied into the response before the payee list is
                // mapped.
                response = ResponseHelper.FillResponseProperties(res, message, response);

                // Each LT payee account is copied field by field, all nine fields, into a new
                // ExistentPayeeAccount that is added to the response's list. This mapping runs
                // before the error test below.
                foreach (var ltPayeeAccount in res.ExistentPayeeAccounts)
                {
                    response.ExistentPayeeAccounts.Add(new Constanten.Types.ExistentPayeeAccount
                    {
                        AccountType = ltPayeeAccount.AccountType,
                        BIC = ltPayeeAccount.BIC,
                        CountryCode = ltPayeeAccount.CountryCode,
                        IBAN = ltPayeeAccount.IBAN,
                        Name = ltPayeeAccount.Name,
                        NationalAccountNumber = ltPayeeAccount.NationalAccountNumber,
                        NationalBankCode = ltPayeeAccount.NationalBankCode,
                        ProductName = ltPayeeAccount.ProductName,
                        SubaccountNumber = ltPayeeAccount.SubaccountNumber

                    });
                }

                // An error in the response resets GlobalAdapter after the list has been filled.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }

                GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart,
                    "---------------------------" + DateTime.Now +
                               "-------------------------------\n-Class: SingRemitt " +
                               "\n \t-- Method: CreateSepaMultRemitt Ende" +
                               "\n\t\t--- Parameter: " +
                               "\n\t\t\t---- Message " + message +
                               "\n\t\t\t---- Transresult " + res.TransResult
                               );

                return response;
            }
            // Logged only when AccountNumber or ContactId is null or empty, before null is
            // returned.
            GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart,
                "---------------------------" + DateTime.Now +
                               "-------------------------------\n-Class: SingRemitt " +
                               "\n \t-- Method: GetExistentPayeeAccounts ENDE Fehler. Verlassen wegen AccountNumber oder ContactId nicht übergeben ");

            return null;
        }
        #endregion
	
        #region Create SEPA SingleRemitt with for another LT Contact existing payee account Request
        /// <summary>
        /// Creates a SEPA SingleRemitt, which will be requested from another LT Contact as an LT Contact for which the transaction will be created.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public BaseResponse CreateBanksidedCrossEntry(SEPASingRemittRequest request)
        {
            // The opening entry logs only the sender fields of the request, not the payee or
            // amount.
            GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart,
                    "---------------------------" + DateTime.Now +
                           "-------------------------------\n-Class: SingRemitt " +
                           "\n \t-- Method: CreateBanksidedCrossEntry " +
                           "\n\t\t--- Parameter: " +
                            "\n\t\t\t---- Access " + request.AccessType +
                           "\n\t\t\t---- AccountNumber " + request.AccountNumber +
                           "\n\t\t\t---- BankCode: " + request.BankCode +
                           "\n\t\t\t---- contactID: " + request.ContactId +
                           "\n\t\t\t---- currency " + request.Waehrungskuerzel +
                           "\n\t\t\t---- HbciName: " + request.HbciName +
                           "\n\t\t\t---- Unterkontomerkmal: " + request.Unterkontomerkmal
                           );

            // The guard tests for null or empty account number and contact ID.
            if (!string.IsNullOrEmpty(request.AccountNumber) && !string.IsNullOrEmpty(request.ContactId))
            {
                // The result is created as ExistentPayeeAccountResponse and returned through the
                // BaseResponse return type; its payee-account list is not filled in this method.
                var response = new ExistentPayeeAccountResponse();

                LTAccount account;
                LTContact contact;
                // The lookup uses depot flag false and transaction type BanksidedCrossEntry.
                GetContactAndAccount(request.ContactId, request.AccessType, request.BankCode,
                    request.AccountNumber, Rendazo.LetsTrade.LTTransactionType.BanksidedCrossEntry,
                    false, request.Unterkontomerkmal, request.HbciName, request.Waehrungskuerzel, out contact, out account);


                // A missing account returns an error response and logs the early exit.
                if (account == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount wurde nicht gefunden.";
                    GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart,
                        "---------------------------" + DateTime.Now +
                               "-------------------------------\n-Class: SingRemitt " +
                               "\n \t-- Method: CreateBanksidedCrossEntry ENDE Fehler. Verlassen wegen Account nicht gefunden ");
                    return response;
                }

                // SEPASingRemittPayeeAcctRequest names the payee only through PayeeAccount, so
                // BIC, IBAN and the first name line are written into that nested object, which its
                // constructor has to provide.
                var ltReq = new SEPASingRemittPayeeAcctRequest();

                // BIC, IBAN, amount, purpose, the first name line and the schema flag are copied from
                // the request.
                ltReq.PayeeAccount.BIC = request.BIC;
                ltReq.PayeeAccount.IBAN = request.IBAN;
                // A new Amount is built from the request's value and currency rather than reusing
                // the request's own Amount object.
                ltReq.Amount = new Amount(request.Amount.Value, request.Amount.Currency);
                ltReq.SEPAPurpose = request.SEPAPurpose;
                ltReq.PayeeAccount.Name = request.PayeeName1;
                ltReq.VerifySchema = request.VerifySchema;

                string message = string.Empty;

                // The TAN medium and procedure from the request go onto the account right before
                // the send.
                account.TanMedium = request.TanMedium;
                account.TanVerfahren = request.TanVerfahren;

                // The cross entry is sent through SEPASingRemittPayeeAcct, and the message comes
                // back through the out argument.
                var res = GlobalAdapter.Instance.LtAdapter.SEPASingRemittPayeeAcct(account, ltReq, out message);

                response = ResponseHelper.FillResponseProperties(res, message, response);

                // An error in the response resets GlobalAdapter before the closing entry.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }

                GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart,
                    "---------------------------" + DateTime.Now +
                               "-------------------------------\n-Class: SingRemitt " +
                               "\n \t-- Method: CreateBanksidedCrossEntry Ende" +
                               "\n\t\t--- Parameter: " +
                               "\n\t\t\t---- Message " + message +
                               "\n\t\t\t---- Transresult " + res.TransResult
                               );

                return response;
            }
            // Logged only when AccountNumber or ContactId is null or empty, before null is
            // returned.
            GlobalAdapter.Instance.LoggingService.Log(Category.ProcedureStart,
                "---------------------------" + DateTime.Now +
                               "-------------------------------\n-Class: SingRemitt " +
                               "\n \t-- Method: CreateBanksidedCrossEntry ENDE Fehler. Verlassen wegen AccountNumber oder ContactId nicht übergeben ");


            return null;
        }
        #endregion
	}
} 
