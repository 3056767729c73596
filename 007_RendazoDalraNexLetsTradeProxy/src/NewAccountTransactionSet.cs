/*
 * Fetches the movements of one account through the shared LtAdapter and converts the result into a
 * NewAccountTransactionSetResponse for the caller. The obsolete overloads chain into one full
 * body: it fills in an account type code and a null boundary date, then looks the account up by
 * contact. The AccessType overload has its own body, which resolves contact and account together.
 * Both bodies then build an AccountMovementsSpecifiedPeriodRequest from the boundary date and a
 * serialized booking-hash blob, call the adapter and classify its result code. On success they
 * copy booked lines, non-booked lines, statement totals and bank messages into contract types
 * through the private mapping helpers. The bank code, the logging service and the adapter are all
 * reached through GlobalAdapter.Instance.
 */
using Rendazo.DalraNex.LetsTrade.Constanten;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.Types;
using Rendazo.DalraNex.LetsTrade.Contracts;
using Rendazo.DalraNex.LetsTrade.Proxy.Helper;
using SC = Rendazo.DalraNex.LetsTrade.Constanten;
using TransactionComparison = Rendazo.DalraNex.LetsTrade.Constanten.TransactionComparison;
using LT = Rendazo.LetsTrade;
using Rendazo.LetsTrade.Types;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.LetsTrade.Utils;
using SwiftStatementLine = Rendazo.LetsTrade.Types.BaseTypes.SwiftStatementLine;
using Rendazo.ApplicationModel.Contracts;
using System.Reflection;
using System;
using AccessType = Rendazo.DalraNex.LetsTrade.Constanten.AccessType;

namespace Rendazo.DalraNex.LetsTrade.Proxy
{
    /// <summary>
    /// Holds no fields besides the logging constant, so each call builds its own request and
    /// response and shares state only through GlobalAdapter.Instance.
    /// </summary>
    public class NewAccountTransactionSet : ProxyBase, INewAccountTransactionSet
    {
        #region Constants

        /// <summary>
        /// Header for the entry debug log. Its six placeholders are, in order, the timestamp, the
        /// runtime class name, the method name, bankCode, contactID and accountNumber, which is the
        /// argument order both full overloads pass to string.Format.
        /// </summary>
        private const string LoggingString = "---------------------------{0}-------------------------------\n"
                                             + "-Class: {1} \n "
                                             + "\t-- Method: {2}\n"
                                             + "\t\t--- Parameter: \n"
                                             + "\t\t\t---- bankCode {3}\n"
                                             + "\t\t\t---- contactID: {4}\n"
                                             + "\t\t\t---- accountNumber {5}";

        #endregion

        #region public Methods

        /// <summary>
        /// Shortest obsolete entry point: it derives the account type code from isDepot and
        /// forwards to the overload that takes kontotyp.
        /// </summary>
        [Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen Variante mit AccessType als Parameter benutzen!")]
        public NewAccountTransactionSetResponse GetAccountTransactions(
			string accountNumber,
			string bankCode,
			string contactId,
			string blob,
			bool isDepot,
			string unterkontenmerkmal,
			string hbciName,
            string waehrung)
        {
            // isDepot true becomes code 501 and false becomes 101. The code is only passed on to
            // ResponseHelper.GetLTAccountTypeByID, which sets account.AccountType before the
            // adapter call.
            return GetAccountTransactions(accountNumber, bankCode, contactId, blob, isDepot, unterkontenmerkmal, hbciName, waehrung , new int?(isDepot ? 501 : 101));            
        }

        /// <summary>
        /// Obsolete middle step that only supplies the missing boundary date.
        /// </summary>
        [Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen Variante mit AccessType als Parameter benutzen!")]
        public NewAccountTransactionSetResponse GetAccountTransactions(
			string accountNumber,
			string bankCode,
			string contactId,
			string blob,
			bool isDepot,
			string unterkontenmerkmal,
			string hbciName,
            string waehrung,
            int? kontotyp)
        {
            // Forwards a null grenztag, so request.StartDate is null, the adapter gets no start
            // date and the depot filter below treats the lower bound as open.
            return GetAccountTransactions(accountNumber, bankCode, contactId, blob, isDepot, unterkontenmerkmal, hbciName, waehrung, kontotyp, null);
        }

        /// <summary>
        /// Full body for the obsolete chain. The account is found through GetAccount without an
        /// access type or bank code argument, and after that the processing is the same as in the
        /// AccessType overload.
        /// </summary>
        [Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen Variante mit AccessType als Parameter benutzen!")]
        public NewAccountTransactionSetResponse GetAccountTransactions(
			string accountNumber,
			string bankCode,
			string contactId,
			string blob,
			bool isDepot,
			string unterkontenmerkmal,
			string hbciName,
            string waehrung,
            int? kontotyp,
            System.DateTime? grenztag)
        {
            // Any exception raised inside is logged and rethrown, including a DateTime.Parse
            // failure on the boundary date, and no partial response leaves the method on that
            // path.
            try
            {
                // MethodBase.GetCurrentMethod().Name yields GetAccountTransactions for every
                // overload, so the entry, exit and exception logs do not tell the overloads apart.
                GlobalAdapter.Instance.LoggingService.Log(Category.Method, $"{MethodBase.GetCurrentMethod().Name} in {MethodBase.GetCurrentMethod().DeclaringType} betreten", GlobalAdapter.Instance.CanLog);

                GlobalAdapter.Instance.LoggingService.Log(
                    Category.Debug,
                    string.Format(
                        LoggingString,
                        DateTime.Now,
                        GetType().Name,
                        MethodBase.GetCurrentMethod().Name,
                        bankCode,
                        contactId,
                        accountNumber),
                    GlobalAdapter.Instance.CanLog);

                // Created up front so the early return for a missing account can carry the error
                // flag and message.
                NewAccountTransactionSetResponse response = new NewAccountTransactionSetResponse();

                // Stays false unless the adapter reports one of the two failure codes checked
                // after the call. It decides whether results are mapped or contact security is
                // reset.
                var error = false;

				// Stored on the shared GlobalAdapter.Instance rather than passed along, and set
				// before the account lookup and the adapter call.
				GlobalAdapter.Instance.CurrentBankCode = bankCode;

                // Receives the adapter's out parameter. Its value is not read afterwards.
                string ed;

				// The lookup is done as a consumer transaction and uses every identifying argument
				// except bankCode and kontotyp.
				var account = GetAccount(contactId, LT.LTTransactionType.Consumer, accountNumber, isDepot, unterkontenmerkmal, hbciName, waehrung);

				// A null account ends the call with ErrorOccured set and a fixed message. No
				// adapter call happens and no contact security is reset.
				if (account == null)
				{
					response.ErrorOccured = true;
					response.Message = "LTAccount nicht vorhanden";
					GlobalAdapter.Instance.LoggingService.Log(Category.Method, $"{MethodBase.GetCurrentMethod().Name} in {MethodBase.GetCurrentMethod().DeclaringType} verlassen, weil account == null", GlobalAdapter.Instance.CanLog);
					return response;
				}

                // kontotyp overwrites whatever account type the lookup returned. The value set
                // here is what the adapter receives and what the depot check later compares
                // against.
                account.AccountType = ResponseHelper.GetLTAccountTypeByID(kontotyp);

                AccountMovementsSpecifiedPeriodRequest request = new AccountMovementsSpecifiedPeriodRequest();
				// The boundary date becomes the request start. EndDate is not assigned in this
				// method, so the depot filter below compares against whatever value the request
				// type holds by default.
				request.StartDate = grenztag;
                request.Blob = BookingHashSerializer.Deserialize(blob);

                // When Deserialize returns null for the caller's blob, a fresh BookingHashBlob
                // with UseBlob enabled is sent instead, so the request never carries a null blob.
                if (request.Blob == null)
                {
                    request.Blob = new BookingHashBlob();
                    request.Blob.UseBlob = true;
                }

                // Logs the account fields as they are sent, after the account type override above.
                GlobalAdapter.Instance.LoggingService.Log(
                            Category.Method,
                            "---------------------------" +
                            DateTime.Now +
                            "-------------------------------\n" +
                            "-Class: NewAccountTransactionSet \n " +
                            "\t-- Method: GetAccountTransactions \n" +
                            "\t\t--- Aufruf 'LtAdapter.AccountMovementsSpecifiedPeriod(...)' mit folgenden Account-Parametern: \n" +
                            "\t\t\t\t---- Accountname: " + account.Accountname + "\n" +
                             "\t\t\t\t---- AccountType: " + account.AccountType + "\n" +
                              "\t\t\t\t---- BankCode: " + account.BankCode + "\n" +
                               "\t\t\t\t---- Contact: " + account.Contact + "\n" +
                                "\t\t\t\t---- Kontonummer: " + account.Kontonummer,
                            GlobalAdapter.Instance.CanLog);

                // The only call to the banking layer. Its TransResult, Message, Blob, booked and
                // non-booked statements, InfoList and UsedTAN drive everything that follows.
                AccountMovementsSpecifiedPeriodResponse transaction = GlobalAdapter.Instance.LtAdapter.AccountMovementsSpecifiedPeriod(account, request, out ed);

                GlobalAdapter.Instance.LoggingService.Log(
                        Category.Debug,
                        "---------------------------" +
                        DateTime.Now +
                        "-------------------------------\n" +
                        "-Class: NewAccountTransactionSet \n " +
                        "\t-- Method: GetAccountTransactions \n" +
                        "\t\t--- Response von 'LtAdapter.AccountMovementsSpecifiedPeriod(...)' \n" +
                        "\t\t\t---- TransactionResponse " + transaction.TransResult + "\n" +
                        "\t\t\t---- Message " + transaction.Message,
                        GlobalAdapter.Instance.CanLog);


				// Only these two exact result strings count as failure. Any other TransResult,
				// including an empty or unknown one, is treated as success and its data is mapped.
				if (transaction.TransResult == "RC_USER_CANCELLED" || transaction.TransResult == "RC_ERROR")
                {
                    error = true;
                }


				// Message, SecurityID, TransResult and the returned blob are copied whether or not
				// the call failed, so the caller gets the failure reason and the blob in either
				// case.
				response.Message = transaction.Message;
                response.SecurityID = transaction.SecurityID;
				response.TransResult = transaction.TransResult;

                response.Blob = transaction.Blob;

                // Grenztag is taken from the boundary date inside the returned blob, or from
                // transaction.NewStartDate when that blob does not deserialize. With no blob at
                // all, Grenztag keeps its default. DateTime.Parse throws on text it cannot read,
                // and that exception reaches the catch block.
                if (transaction.Blob != null)
                {
                    BookingHashBlob blobInProgress = BookingHashSerializer.Deserialize(transaction.Blob);

                    if (blobInProgress != null)
                    {
						response.Grenztag = DateTime.Parse(LTUtils.TranslateDateForResponse(blobInProgress.Grenztag));
                    }
                    else
                    {
                        response.Grenztag = DateTime.Parse(LTUtils.TranslateDateForResponse(transaction.NewStartDate));
                    }
                }

                // On failure the adapter's contact security is reset. No statements or bank info
                // are mapped, so those response properties keep their defaults.
                if (error)
                {
                    GlobalAdapter.Instance.LoggingService.Log(Category.Method, "Aufruf 'LtAdapter.ContactManager.ResetContactsSecurity()'", GlobalAdapter.Instance.CanLog);
                    GlobalAdapter.Instance.LtAdapter.ContactManager.ResetContactsSecurity();
                }

                if (!error)
                {
                    // Depot handling applies only when the contact's access type is Depot and the
                    // account type set from kontotyp is depot. Every other combination keeps all
                    // non-booked lines.
                    var isDepotState = account.Contact.AccessType == LT.LTAccessType.Depot && account.AccountType == LT.LTAccountType.depot;

                    // Collects the amounts of non-booked depot lines that fall outside the
                    // requested period. The sum is later added to the booked closing balance.
                    decimal bookedValue = 0;
                    var nonBookedCollection = new NewAccountTransactionResponseCollection();
                    var bookedCollection = new NewAccountTransactionResponseCollection();

                    // A null NonBookedTransactions leaves response.NonBookedNewAccountTransactions
                    // unset rather than empty.
                    if (transaction.NonBookedTransactions != null)
                    {
                        foreach (SwiftStatementLine nonBookedTransaction in transaction.NonBookedTransactions.StatementLines)
                        {
                            if (isDepotState)
                            {
                                // The explicit null checks make a missing bound mean no limit. A
                                // lifted comparison against a null DateTime? is false, so without
                                // these checks every line would count as out of range.
                                if (nonBookedTransaction.ValidityDate >= request.StartDate || request.StartDate == null)
                                {
                                    if (nonBookedTransaction.ValidityDate <= request.EndDate || request.EndDate == null)
                                    {
                                        NewAccountTransactionResponse nonBookedTrans = GetNewNonBookedAccountTransaction(nonBookedTransaction);
                                        nonBookedCollection.Add(nonBookedTrans);
                                        // continue skips the amount accumulation, so each depot
                                        // line is either listed or summed, never both.
                                        continue;
                                    }
                                }
                                // Example: with StartDate 1 March, a line dated 25 February with
                                // amount 100 is not listed and raises bookedValue from 0 to 100.
                                // An out-of-range line without an Amount is dropped and leaves the
                                // sum unchanged.
                                if (nonBookedTransaction.Amount != null)
                                {
                                    bookedValue = (bookedValue + nonBookedTransaction.Amount.Value);
                                }
                            }
                            else
                            {
                                // Outside the depot state every non-booked line is kept, whatever
                                // its dates.
                                NewAccountTransactionResponse nonBookedTrans = GetNewNonBookedAccountTransaction(nonBookedTransaction);
                                nonBookedCollection.Add(nonBookedTrans);
                            }
                        }
                        // Header fields are copied one to one. FloorLimitAmount and the two sums
                        // are converted only when present; otherwise they stay unset on the
                        // collection.
                        nonBookedCollection.AccountIdentificationCode = transaction.NonBookedTransactions.AccountIdentificationCode;
                        nonBookedCollection.DateTimeIndicator = transaction.NonBookedTransactions.DateTimeIndicator;
                        if (transaction.NonBookedTransactions.FloorLimitAmount != null)
                        {
                            // The floor limit is rebuilt as a contract Amount from value and
                            // currency only, with no date or time.
                            nonBookedCollection.FloorLimitAmount = new SC.Types.Amount(transaction.NonBookedTransactions.FloorLimitAmount.Value, transaction.NonBookedTransactions.FloorLimitAmount.Currency);
                        }
                        nonBookedCollection.NumberOfCreditEntries = transaction.NonBookedTransactions.NumberOfCreditEntries;
                        nonBookedCollection.NumberOfDebitEntries = transaction.NonBookedTransactions.NumberOfDebitEntries;
                        if (transaction.NonBookedTransactions.SumOfCreditEntries != null)
                        {
                            nonBookedCollection.SumOfCreditEntries = new SC.Types.Amount(transaction.NonBookedTransactions.SumOfCreditEntries.Value, transaction.NonBookedTransactions.SumOfCreditEntries.Currency);
                        }
                        if (transaction.NonBookedTransactions.SumOfDebitEntries != null)
                        {
                            nonBookedCollection.SumOfDebitEntries = new SC.Types.Amount(transaction.NonBookedTransactions.SumOfDebitEntries.Value, transaction.NonBookedTransactions.SumOfDebitEntries.Currency);
                        }
                        nonBookedCollection.RelatedReference = transaction.NonBookedTransactions.RelatedReference;
                        nonBookedCollection.StatementNumber = transaction.NonBookedTransactions.StatementNumber;
                        nonBookedCollection.TransactionReferenceNumber = transaction.NonBookedTransactions.TransactionReferenceNumber;

                        response.NonBookedNewAccountTransactions = nonBookedCollection;
                    }
                    // A null BookedTransactions leaves response.BookedNewAccountTransactions
                    // unset. Every booked line is mapped without date filtering.
                    if (transaction.BookedTransactions != null)
                    {
                        foreach (SwiftStatementLine bookedTransaction in transaction.BookedTransactions.StatementLines)
                        {
                            NewAccountTransactionResponse bookedTrans = GetNewBookedAccountTransaction(bookedTransaction);
                            bookedCollection.Add(bookedTrans);
                        }
                        bookedCollection.AccountIdentificationCode = transaction.BookedTransactions.AccountIdentificationCode;
                        if (transaction.BookedTransactions.ClosingAvailableBalance != null)
                        {
                            // A balance object without an Amount becomes value 0 with an empty
                            // currency and still keeps its date and time. A missing balance object
                            // leaves the property unset.
                            decimal closingAvailableBalance = (transaction.BookedTransactions.ClosingAvailableBalance.Amount == null ? 0 : transaction.BookedTransactions.ClosingAvailableBalance.Amount.Value);
                            string closingAvailableCurrency = (transaction.BookedTransactions.ClosingAvailableBalance.Amount != null ? transaction.BookedTransactions.ClosingAvailableBalance.Amount.Currency : string.Empty);

                            bookedCollection.ClosingAvailableBalance = new SC.Types.Amount(
                                closingAvailableBalance,
                                closingAvailableCurrency,
                                transaction.BookedTransactions.ClosingAvailableBalance.Date,
                                transaction.BookedTransactions.ClosingAvailableBalance.Time);
                        }
                        // Same conversion as the available balance; only this balance receives the
                        // depot adjustment.
                        if (transaction.BookedTransactions.ClosingBalance != null)
                        {
                            decimal closingBalance = (transaction.BookedTransactions.ClosingBalance.Amount == null ? 0 : transaction.BookedTransactions.ClosingBalance.Amount.Value);
                            var closingBalanceCurrency = (transaction.BookedTransactions.ClosingBalance.Amount != null ? transaction.BookedTransactions.ClosingBalance.Amount.Currency : string.Empty);
                            bookedCollection.ClosingBalance = new SC.Types.Amount(
                                closingBalance,
                                closingBalanceCurrency,
                                transaction.BookedTransactions.ClosingBalance.Date,
                                transaction.BookedTransactions.ClosingBalance.Time);
                            // Adds the out-of-period non-booked depot amounts. Example: a closing
                            // balance of 1000 and a bookedValue of 100 give 1100. If
                            // BookedTransactions or its ClosingBalance is null, bookedValue
                            // appears nowhere in the response.
                            bookedCollection.ClosingBalance.Value += bookedValue;
                        }
                        // The opening balance is converted the same way and is never adjusted.
                        if (transaction.BookedTransactions.OpeningBalance != null)
                        {
                            decimal openingBalance = (transaction.BookedTransactions.OpeningBalance.Amount == null ? 0 : transaction.BookedTransactions.OpeningBalance.Amount.Value);
                            var openingBalaceCurrency = (transaction.BookedTransactions.OpeningBalance.Amount != null ? transaction.BookedTransactions.OpeningBalance.Amount.Currency : string.Empty);
                            bookedCollection.OpeningBalance = new SC.Types.Amount(
                                openingBalance,
                                openingBalaceCurrency,
                                transaction.BookedTransactions.OpeningBalance.Date,
                                transaction.BookedTransactions.OpeningBalance.Time);
                        }
                        bookedCollection.RelatedReference = transaction.BookedTransactions.RelatedReference;
                        bookedCollection.StatementNumber = transaction.BookedTransactions.StatementNumber;
                        bookedCollection.TransactionReferenceNumber = transaction.BookedTransactions.TransactionReferenceNumber;

                        response.BookedNewAccountTransactions = bookedCollection;
                    }
                    
					// Always created on success, so TransactionResponseBankInfoBucket is empty
					// rather than null when InfoList is null.
					var bankInfoCollection = new System.Collections.Generic.List<TransactionResponseBankInfo>();
                    if (transaction.InfoList != null)
                    {
                        // Each bank message is copied field by field into a new contract object,
                        // keeping the adapter's order.
                        foreach (Rendazo.LetsTrade.Types.Responses.TransactionResponse.BankInfo bankInfo in transaction.InfoList)
                        {
                            bankInfoCollection.Add(new TransactionResponseBankInfo()
                            {
                                InfoDate = bankInfo.InfoDate,
                                Message = bankInfo.Message,
                                SourceName = bankInfo.SourceName,
                                SourceType = bankInfo.SourceType,
                                Subject = bankInfo.Subject,
                                Valid = bankInfo.Valid
                            });
                        }
                    }
                    // UsedTAN and the bank info are set only on success. After a failure they keep
                    // their defaults.
                    response.UsedTAN = transaction.UsedTAN;
                    response.TransactionResponseBankInfoBucket = bankInfoCollection;
                }                
                // Reflects only the result-code check. A missing account sets the flag separately
                // in the early return.
                response.ErrorOccured = error;

				GlobalAdapter.Instance.LoggingService.Log(Category.Method, $"{MethodBase.GetCurrentMethod().Name} in {MethodBase.GetCurrentMethod().DeclaringType} verlassen", GlobalAdapter.Instance.CanLog);

				return response;
            }
            catch (Exception exc)
            {
                GlobalAdapter.Instance.LoggingService.Log(Category.Method, $"{MethodBase.GetCurrentMethod().Name} in {MethodBase.GetCurrentMethod().DeclaringType} --> Exception", GlobalAdapter.Instance.CanLog);
                GlobalAdapter.Instance.LoggingService.Log(Category.Exception, exc);
                // A bare throw keeps the original exception and stack trace for the caller.
                throw;
            }
            
        }

        /// <summary>
        /// Current entry point. It resolves contact and account from the access type and bank code;
        /// after that the request, classification and mapping steps match the obsolete full
        /// overload step for step.
        /// </summary>
        public NewAccountTransactionSetResponse GetAccountTransactions(
			SC.AccessType accessType,
			string accountNumber,
			string bankCode,
			string contactId,
			string blob,
			bool isDepot,
			string unterkontenmerkmal,
			string hbciName,
            string waehrung,
            int? kontotyp,
            System.DateTime? grenztag)
        {
            try
            {
                GlobalAdapter.Instance.LoggingService.Log(Category.Method, $"{MethodBase.GetCurrentMethod().Name} in {MethodBase.GetCurrentMethod().DeclaringType} betreten", GlobalAdapter.Instance.CanLog);
                
                GlobalAdapter.Instance.LoggingService.Log(
                    Category.Debug,
                    string.Format(
                        LoggingString,
                        DateTime.Now,
                        GetType().Name,
                        MethodBase.GetCurrentMethod().Name,
                        bankCode,
                        contactId,
                        accountNumber),
                    GlobalAdapter.Instance.CanLog);

                NewAccountTransactionSetResponse response = new NewAccountTransactionSetResponse();

                var error = false;

				GlobalAdapter.Instance.CurrentBankCode = bankCode;

                string ed;

				LT.LTContact contact;
				LT.LTAccount account;
				// contact is filled as an out value, but the depot check below reads
				// account.Contact instead.
				GetContactAndAccount(contactId, accessType, bankCode, accountNumber, LT.LTTransactionType.Consumer, isDepot, unterkontenmerkmal, hbciName, waehrung, out contact, out account);

				// Same early exit as the obsolete body when no account is resolved.
				if (account == null)
				{
					response.ErrorOccured = true;
					response.Message = "LTAccount nicht vorhanden";
					GlobalAdapter.Instance.LoggingService.Log(Category.Method, $"{MethodBase.GetCurrentMethod().Name} in {MethodBase.GetCurrentMethod().DeclaringType} verlassen, weil account == null", GlobalAdapter.Instance.CanLog);
					return response;
				}

                // As in the obsolete body, kontotyp alone decides the account type, which then
                // meets the contact's access type in the depot check.
                account.AccountType = ResponseHelper.GetLTAccountTypeByID(kontotyp);

                AccountMovementsSpecifiedPeriodRequest request = new AccountMovementsSpecifiedPeriodRequest();
                request.StartDate = grenztag;
                request.Blob = BookingHashSerializer.Deserialize(blob);

                // Same fallback: a blob that does not deserialize is replaced by a new one with
                // UseBlob enabled.
                if (request.Blob == null)
                {
                    request.Blob = new BookingHashBlob();
                    request.Blob.UseBlob = true;
                }

                GlobalAdapter.Instance.LoggingService.Log(
                            Category.Method,
                            "---------------------------" +
                            DateTime.Now +
                            "-------------------------------\n" +
                            "-Class: NewAccountTransactionSet \n " +
                            "\t-- Method: GetAccountTransactions \n" +
                            "\t\t--- Aufruf 'LtAdapter.AccountMovementsSpecifiedPeriod(...)' mit folgenden Account-Parametern: \n" +
                            "\t\t\t\t---- Accountname: " + account.Accountname + "\n" +
                             "\t\t\t\t---- AccountType: " + account.AccountType + "\n" +
                              "\t\t\t\t---- BankCode: " + account.BankCode + "\n" +
                               "\t\t\t\t---- Contact: " + account.Contact + "\n" +
                                "\t\t\t\t---- Kontonummer: " + account.Kontonummer,
                            GlobalAdapter.Instance.CanLog);

                // Same single adapter call as in the obsolete body. ed is again not read.
                AccountMovementsSpecifiedPeriodResponse transaction = GlobalAdapter.Instance.LtAdapter.AccountMovementsSpecifiedPeriod(account, request, out ed);

                GlobalAdapter.Instance.LoggingService.Log(
                        Category.Debug,
                        "---------------------------" +
                        DateTime.Now +
                        "-------------------------------\n" +
                        "-Class: NewAccountTransactionSet \n " +
                        "\t-- Method: GetAccountTransactions \n" +
                        "\t\t--- Response von 'LtAdapter.AccountMovementsSpecifiedPeriod(...)' \n" +
                        "\t\t\t---- TransactionResponse " + transaction.TransResult + "\n" +
                        "\t\t\t---- Message " + transaction.Message,
                        GlobalAdapter.Instance.CanLog);

				// Same two failure codes as the obsolete body; every other result counts as
				// success.
				if (transaction.TransResult == "RC_USER_CANCELLED" || transaction.TransResult == "RC_ERROR")
				{
					error = true;
				}


				response.Message = transaction.Message;
				response.SecurityID = transaction.SecurityID;
				response.TransResult = transaction.TransResult;

				response.Blob = transaction.Blob;

				// The boundary date comes from the returned blob, or from NewStartDate when that
				// blob does not deserialize. Unparsable text throws into the catch block.
				if (transaction.Blob != null)
				{
					BookingHashBlob blobInProgress = BookingHashSerializer.Deserialize(transaction.Blob);

					if (blobInProgress != null)
					{
						response.Grenztag = DateTime.Parse(LTUtils.TranslateDateForResponse(blobInProgress.Grenztag));
					}
					else
					{
						response.Grenztag = DateTime.Parse(LTUtils.TranslateDateForResponse(transaction.NewStartDate));
					}
				}

				// Resets contact security and skips all mapping below, exactly as in the obsolete
				// body.
				if (error)
				{
					GlobalAdapter.Instance.LoggingService.Log(Category.Method, "Aufruf 'LtAdapter.ContactManager.ResetContactsSecurity()'", GlobalAdapter.Instance.CanLog);
					GlobalAdapter.Instance.LtAdapter.ContactManager.ResetContactsSecurity();
				}

				if (!error)
				{
					// Both conditions must hold for the period filter and the balance adjustment
					// to apply.
					var isDepotState = account.Contact.AccessType == LT.LTAccessType.Depot && account.AccountType == LT.LTAccountType.depot;

					decimal bookedValue = 0;
                    var nonBookedCollection = new NewAccountTransactionResponseCollection();
                    var bookedCollection = new NewAccountTransactionResponseCollection();

					if (transaction.NonBookedTransactions != null)
					{
						foreach (SwiftStatementLine nonBookedTransaction in transaction.NonBookedTransactions.StatementLines)
						{
							if (isDepotState)
							{
								// Period filter with open bounds for null, as in the obsolete
								// body. Lines outside the period only add their Amount to
								// bookedValue.
								if (nonBookedTransaction.ValidityDate >= request.StartDate || request.StartDate == null)
								{
									if (nonBookedTransaction.ValidityDate <= request.EndDate || request.EndDate == null)
									{
										NewAccountTransactionResponse nonBookedTrans = GetNewNonBookedAccountTransaction(nonBookedTransaction);
										nonBookedCollection.Add(nonBookedTrans);
										continue;
									}
								}
								if (nonBookedTransaction.Amount != null)
								{
									bookedValue = (bookedValue + nonBookedTransaction.Amount.Value);
								}
							}
							else
							{
								// Non-depot accounts keep every non-booked line.
								NewAccountTransactionResponse nonBookedTrans = GetNewNonBookedAccountTransaction(nonBookedTransaction);
								nonBookedCollection.Add(nonBookedTrans);
							}
						}
						// Copies the non-booked header fields; the optional amounts are converted
						// only when present.
						nonBookedCollection.AccountIdentificationCode = transaction.NonBookedTransactions.AccountIdentificationCode;
						nonBookedCollection.DateTimeIndicator = transaction.NonBookedTransactions.DateTimeIndicator;
						if (transaction.NonBookedTransactions.FloorLimitAmount != null)
						{
							nonBookedCollection.FloorLimitAmount = new SC.Types.Amount(transaction.NonBookedTransactions.FloorLimitAmount.Value, transaction.NonBookedTransactions.FloorLimitAmount.Currency);
						}
						nonBookedCollection.NumberOfCreditEntries = transaction.NonBookedTransactions.NumberOfCreditEntries;
						nonBookedCollection.NumberOfDebitEntries = transaction.NonBookedTransactions.NumberOfDebitEntries;
						if (transaction.NonBookedTransactions.SumOfCreditEntries != null)
						{
							nonBookedCollection.SumOfCreditEntries = new SC.Types.Amount(transaction.NonBookedTransactions.SumOfCreditEntries.Value, transaction.NonBookedTransactions.SumOfCreditEntries.Currency);
						}
						if (transaction.NonBookedTransactions.SumOfDebitEntries != null)
						{
							nonBookedCollection.SumOfDebitEntries = new SC.Types.Amount(transaction.NonBookedTransactions.SumOfDebitEntries.Value, transaction.NonBookedTransactions.SumOfDebitEntries.Currency);
						}
						nonBookedCollection.RelatedReference = transaction.NonBookedTransactions.RelatedReference;
						nonBookedCollection.StatementNumber = transaction.NonBookedTransactions.StatementNumber;
						nonBookedCollection.TransactionReferenceNumber = transaction.NonBookedTransactions.TransactionReferenceNumber;

						response.NonBookedNewAccountTransactions = nonBookedCollection;
					}
					if (transaction.BookedTransactions != null)
					{
						// Booked lines are all mapped, with no date filter.
						foreach (SwiftStatementLine bookedTransaction in transaction.BookedTransactions.StatementLines)
						{
							NewAccountTransactionResponse bookedTrans = GetNewBookedAccountTransaction(bookedTransaction);
							bookedCollection.Add(bookedTrans);
						}
						bookedCollection.AccountIdentificationCode = transaction.BookedTransactions.AccountIdentificationCode;
						if (transaction.BookedTransactions.ClosingAvailableBalance != null)
						{
							// A missing Amount on a balance yields 0 with an empty currency, while
							// its date and time are kept.
							decimal closingAvailableBalance = (transaction.BookedTransactions.ClosingAvailableBalance.Amount == null ? 0 : transaction.BookedTransactions.ClosingAvailableBalance.Amount.Value);
							string closingAvailableCurrency = (transaction.BookedTransactions.ClosingAvailableBalance.Amount != null ? transaction.BookedTransactions.ClosingAvailableBalance.Amount.Currency : string.Empty);

							bookedCollection.ClosingAvailableBalance = new SC.Types.Amount(
								closingAvailableBalance,
								closingAvailableCurrency,
								transaction.BookedTransactions.ClosingAvailableBalance.Date,
								transaction.BookedTransactions.ClosingAvailableBalance.Time);
						}
						if (transaction.BookedTransactions.ClosingBalance != null)
						{
							decimal closingBalance = (transaction.BookedTransactions.ClosingBalance.Amount == null ? 0 : transaction.BookedTransactions.ClosingBalance.Amount.Value);
							var closingBalanceCurrency = (transaction.BookedTransactions.ClosingBalance.Amount != null ? transaction.BookedTransactions.ClosingBalance.Amount.Currency : string.Empty);
							bookedCollection.ClosingBalance = new SC.Types.Amount(
								closingBalance,
								closingBalanceCurrency,
								transaction.BookedTransactions.ClosingBalance.Date,
								transaction.BookedTransactions.ClosingBalance.Time);
							// Adds the out-of-period depot amounts to the closing balance only.
							// Example: 1000 plus 100 gives 1100.
							bookedCollection.ClosingBalance.Value += bookedValue;
						}
						if (transaction.BookedTransactions.OpeningBalance != null)
						{
							decimal openingBalance = (transaction.BookedTransactions.OpeningBalance.Amount == null ? 0 : transaction.BookedTransactions.OpeningBalance.Amount.Value);
							var openingBalaceCurrency = (transaction.BookedTransactions.OpeningBalance.Amount != null ? transaction.BookedTransactions.OpeningBalance.Amount.Currency : string.Empty);
							bookedCollection.OpeningBalance = new SC.Types.Amount(
								openingBalance,
								openingBalaceCurrency,
								transaction.BookedTransactions.OpeningBalance.Date,
								transaction.BookedTransactions.OpeningBalance.Time);
						}
						bookedCollection.RelatedReference = transaction.BookedTransactions.RelatedReference;
						bookedCollection.StatementNumber = transaction.BookedTransactions.StatementNumber;
						bookedCollection.TransactionReferenceNumber = transaction.BookedTransactions.TransactionReferenceNumber;

						response.BookedNewAccountTransactions = bookedCollection;
					}

					// Empty rather than null when the adapter sends no InfoList.
					var bankInfoCollection = new System.Collections.Generic.List<TransactionResponseBankInfo>();
					if (transaction.InfoList != null)
					{
						foreach (Rendazo.LetsTrade.Types.Responses.TransactionResponse.BankInfo bankInfo in transaction.InfoList)
						{
							bankInfoCollection.Add(new TransactionResponseBankInfo()
							{
								InfoDate = bankInfo.InfoDate,
								Message = bankInfo.Message,
								SourceName = bankInfo.SourceName,
								SourceType = bankInfo.SourceType,
								Subject = bankInfo.Subject,
								Valid = bankInfo.Valid
							});
						}
					}
					response.UsedTAN = transaction.UsedTAN;
					response.TransactionResponseBankInfoBucket = bankInfoCollection;
				}                
                // Carries the result-code check into the response, whatever was mapped above.
                response.ErrorOccured = error;

                GlobalAdapter.Instance.LoggingService.Log(Category.Method, $"{MethodBase.GetCurrentMethod().Name} in {MethodBase.GetCurrentMethod().DeclaringType} verlassen", GlobalAdapter.Instance.CanLog);

                return response;
            }
            catch (Exception exc)
            {
                GlobalAdapter.Instance.LoggingService.Log(Category.Method, $"{MethodBase.GetCurrentMethod().Name} in {MethodBase.GetCurrentMethod().DeclaringType} --> Exception", GlobalAdapter.Instance.CanLog);
                GlobalAdapter.Instance.LoggingService.Log(Category.Exception, exc);
                // Rethrown unchanged after logging, so callers see the original exception.
                throw;
            }
            
        }

        #endregion

        #region private Methods

        /// <summary>
        /// Converts one booked statement line into the contract type. A missing Amount,
        /// ChargesAmount or OriginalAmount each becomes a zero Amount with an empty currency rather
        /// than null, so consumers always get an Amount object.
        /// </summary>
        private NewAccountTransactionResponse GetNewBookedAccountTransaction(SwiftStatementLine transaction)
        {
            decimal chargesAmount = 0;
            decimal originalAmount = 0;
            string currensyChargesAmount = string.Empty;
            string currencyOriginalAmount = string.Empty;

            if (transaction.ChargesAmount != null)
            {
                chargesAmount = transaction.ChargesAmount.Value;
                currensyChargesAmount = transaction.ChargesAmount.Currency;
            }

            if (transaction.OriginalAmount != null)
            {
                originalAmount = transaction.OriginalAmount.Value;
                currencyOriginalAmount = transaction.OriginalAmount.Currency;
            }

            // All other fields are copied directly, and Action goes through
            // MapTransactionComparison so unknown actions become None.
            NewAccountTransactionResponse anat = new NewAccountTransactionResponse() {
				AccountNumber = transaction.AccountNumber,
                Amount = new SC.Types.Amount(
                    (transaction.Amount != null ? transaction.Amount.Value : 0),
                    (transaction.Amount == null ? string.Empty : transaction.Amount.Currency)),
				BankCode = transaction.BankCode,
				BusinessTransactionCode = transaction.BusinessTransactionCode,
				BusinessTransactionText = transaction.BusinessTransactionText,
				ChargesAmount = new SC.Types.Amount(chargesAmount, currensyChargesAmount),
				ContainsSepa = transaction.ContainsSepa,
				CreditorID = transaction.CreditorID,
				DifferentOriginator = transaction.DifferentOriginator,
				EndToEndID = transaction.EndToEndID,
				CustomerReference = transaction.CustomerReference,
				EntryDate = transaction.EntryDate,
				InstitutionReference = transaction.InstitutionReference,
				MandateReference = transaction.MandateReference,
				Name = transaction.Name,
				OriginalAmount = new SC.Types.Amount(originalAmount, currencyOriginalAmount),
				OriginatorID = transaction.OriginatorID,
				PrimaNoteNumber = transaction.PrimaNoteNumber,
				Purpose = transaction.Purpose,
				PurposeLines = transaction.PurposeLines,
				RealValidityDate = transaction.RealValidityDate,
				Reversal = transaction.Reversal,
				SepaPurpose = transaction.SepaPurpose,
				StatementNumber = transaction.StatementNumber,
				SupplementaryDetails = transaction.SupplementaryDetails,
				TextKeySupplement = transaction.TextKeySupplement,
				TransactionType = transaction.TransactionType,
				ValidityDate = transaction.ValidityDate,
                Action = MapTransactionComparison(transaction.Action),
            };

            // Hash and OldHash stay unset when the line has no MatchingHash or OldHash. Grenztag
            // is copied as it is in either case.
            if (transaction.MatchingHash != null)
            {
                anat.Hash = transaction.MatchingHash.GetHash();
            }

            anat.Grenztag = transaction.Grenztag;
            if (transaction.OldHash != null)
            {
                anat.OldHash = transaction.OldHash.GetHash();
            }
            
            return anat;
        }

        /// <summary>
        /// Same field mapping as the booked helper, except that Amount is resolved through locals
        /// first. Both helpers produce the same result for the same line.
        /// </summary>
        private NewAccountTransactionResponse GetNewNonBookedAccountTransaction(SwiftStatementLine transaction)
        {
            decimal chargesAmount = 0;
            decimal originalAmount = 0;
            string currensyChargesAmount = string.Empty;
            string currencyOriginalAmount = string.Empty;

            if (transaction.ChargesAmount != null)
            {
                chargesAmount = transaction.ChargesAmount.Value;
                currensyChargesAmount = transaction.ChargesAmount.Currency;
            }

            if (transaction.OriginalAmount != null)
            {
                originalAmount = transaction.OriginalAmount.Value;
                currencyOriginalAmount = transaction.OriginalAmount.Currency;
            }

            decimal amount = 0;
            string currency = string.Empty;
            if (transaction.Amount != null)
            {
                amount = transaction.Amount.Value;
                currency = transaction.Amount.Currency;
            }

            // Every copied field matches the booked helper, so a new field added to one mapping
            // needs to be added to this one as well to keep booked and non-booked lines alike.
            NewAccountTransactionResponse anat = new NewAccountTransactionResponse() {
				AccountNumber = transaction.AccountNumber,
                Amount = new SC.Types.Amount(amount, currency),
				BankCode = transaction.BankCode,
				BusinessTransactionCode = transaction.BusinessTransactionCode,
				BusinessTransactionText = transaction.BusinessTransactionText,
				ChargesAmount = new SC.Types.Amount(chargesAmount, currensyChargesAmount),
				ContainsSepa = transaction.ContainsSepa,
				CreditorID = transaction.CreditorID,
				DifferentOriginator = transaction.DifferentOriginator,
				EndToEndID = transaction.EndToEndID,
				CustomerReference = transaction.CustomerReference,
				EntryDate = transaction.EntryDate,
				InstitutionReference = transaction.InstitutionReference,
				MandateReference = transaction.MandateReference,
				Name = transaction.Name,
				OriginalAmount = new SC.Types.Amount(originalAmount, currencyOriginalAmount),
				OriginatorID = transaction.OriginatorID,
				PrimaNoteNumber = transaction.PrimaNoteNumber,
				Purpose = transaction.Purpose,
				PurposeLines = transaction.PurposeLines,
				RealValidityDate = transaction.RealValidityDate,
				Reversal = transaction.Reversal,
				SepaPurpose = transaction.SepaPurpose,
				StatementNumber = transaction.StatementNumber,
				SupplementaryDetails = transaction.SupplementaryDetails,
				TextKeySupplement = transaction.TextKeySupplement,
				TransactionType = transaction.TransactionType,
				ValidityDate = transaction.ValidityDate,
                Action = MapTransactionComparison(transaction.Action)
            };

            // Hashes are filled only when the source objects exist, as in the booked helper.
            if (transaction.MatchingHash != null)
            {
                anat.Hash = transaction.MatchingHash.GetHash();
            }

            anat.Grenztag = transaction.Grenztag;
            if (transaction.OldHash != null)
            {
                anat.OldHash = transaction.OldHash.GetHash();
            }
            return anat;
        }

        /// <summary>
        /// Translates the banking layer's statement action into the contract enum. Any action other
        /// than New, Picked, Updated or Rejected maps to None, so a value added on either side
        /// quietly becomes None until a case is added here.
        /// </summary>
        private TransactionComparison MapTransactionComparison(LT.Types.StatementAction action)
        {
            switch (action)
            {
                case LT.Types.StatementAction.New:
                    return TransactionComparison.New; 
                case LT.Types.StatementAction.Picked:
                    return TransactionComparison.Picked;
                case LT.Types.StatementAction.Updated:
                    return TransactionComparison.Updated;
                case LT.Types.StatementAction.Rejected:
                    return TransactionComparison.Rejected;
                default:
                    return TransactionComparison.None;
            }
        }

        #endregion
    }
}
