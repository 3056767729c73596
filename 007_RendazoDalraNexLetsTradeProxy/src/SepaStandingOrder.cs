/*
 * Passes SEPA standing-order requests from the contract layer to the LetsTrade adapter. It can
 * list, create, modify and cancel standing orders. Each public method logs its input and resolves
 * the account through GetContactAndAccount, returning early with ErrorOccured set when no
 * LTAccount comes back. It then copies the request into the matching LetsTrade request type, calls
 * GlobalAdapter.Instance.LtAdapter and maps the result back through ResponseHelper. All methods
 * share the process-wide GlobalAdapter singleton, and each calls its Reset after a failed adapter
 * call, so the next request starts from a fresh adapter state.
 */
using System;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.DalraNex.LetsTrade.Constanten;
using Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Contracts;
using Rendazo.DalraNex.LetsTrade.Proxy.Helper;
using AllStandingOrdersResponse = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.AllStandingOrdersResponse;

namespace Rendazo.DalraNex.LetsTrade.Proxy
{
    /// <summary>
    /// Holds no fields of its own; all shared state (current bank code, adapter, logging) lives in
    /// GlobalAdapter.Instance, so calls on different instances still affect one another.
    /// </summary>
    public class SepaStandingOrder : ProxyBase, ISepaStandingOrder
    {
        /// <summary>
        /// Reads every SEPA standing order of one account; unlike the other methods it has no input
        /// validation and never returns null.
        /// </summary>
        public AllStandingOrdersResponse GetAllSepaStandingOrders(AllSEPAStandingOrdersRequest request)
        {
            // Logs every identifying parameter before anything else, so the entry is written even
            // if a later step throws.
            GlobalAdapter.Instance.LoggingService.Log((Rendazo.ApplicationModel.Contracts.Category)LogCategories.LtProxy,
                "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SepaStandingOrder \n \t-- Method: GetAllSepaStandingOrders " + "\n\t\t--- Parameter: " +
                "\n\t\t\t---- Access " + request.AccessType + "\n\t\t\t---- accNr " + request.AccountNumber + "\n\t\t\t---- contactID: " + request.ContactId +
                "\n\t\t\t---- BankCode " + request.BankCode + "\n\t\t\t---- Unterkontomerkmal " + request.Unterkontomerkmal + "\n\t\t\t---- HbciName: " + request.HbciName +
                "\n\t\t\t---- Währungskürzel: " + request.Waehrungskuerzel);

            var response = new AllStandingOrdersResponse();
            // Only this method switches the bank: when the requested bank code differs from the
            // cached one, the adapter is reset before the new code is stored, so state built for
            // the previous bank is not reused.
            if (GlobalAdapter.Instance.CurrentBankCode != request.BankCode)
            {
                GlobalAdapter.Instance.Reset();
                GlobalAdapter.Instance.CurrentBankCode = request.BankCode;
            }
            LTAccount ltAccount;
            LTContact ltContact;
            // The contact is not used afterwards here; only the account decides whether the call
            // can continue.
            GetContactAndAccount(request.ContactId, request.AccessType, request.BankCode, request.AccountNumber,
                LTTransactionType.AllSEPAStandingOrders, false, request.Unterkontomerkmal, request.HbciName, request.Waehrungskuerzel, out ltContact, out ltAccount);
            // A missing account ends the call with an error response and no adapter call; the
            // adapter is not reset on this path.
            if (ltAccount == null)
            {
                response.ErrorOccured = true;
                response.Message = "LTAccount nicht vorhanden";
                GlobalAdapter.Instance.LoggingService.Log((Rendazo.ApplicationModel.Contracts.Category)LogCategories.LtProxy,
                "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SepaStandingOrder \n \t-- Method: GetAllSepaStandingOrders Ende Konto nicht gefunden ");
                return response;
            }


            // The LetsTrade request is sent empty; the account object passed alongside it is what
            // selects the orders.
            var ltRequest = new Rendazo.LetsTrade.Types.Requests.AllSEPAStandingOrdersRequest();
            string message;
            AllSEPAStandingOrdersResponse ltResponse = GlobalAdapter.Instance.LtAdapter.AllSEPAStandingOrders(ltAccount, ltRequest, out message);
            // Errors come from three cases: no response at all, or a TransResult of
            // "RC_USER_CANCELLED" or "RC_ERROR"; any other TransResult counts as success.
            bool errorOccured = ltResponse == null || ltResponse.TransResult == "RC_USER_CANCELLED" || ltResponse.TransResult == "RC_ERROR";

            // Copies message, security ID and transaction result first, so an error response still
            // carries them; on a null response the adapter's out message is used instead.
            if (ltResponse != null)
            {
                response.Message = ltResponse.Message;
                response.SecurityID = ltResponse.SecurityID;
                response.TransResult = ltResponse.TransResult;
            }
            else
            {
                response.Message = message;
            }
            if (!errorOccured)
            {
                // On success the response object is replaced by the mapped one, so the values
                // copied above survive only if the mapper carries them over.
                response = ResponseHelper.MapAllStandingOrdersResponse(ltResponse);
            }
            else
            {
                // After a failed or cancelled call the shared adapter is reset.
                GlobalAdapter.Instance.Reset();
            }
            // Set after the mapping so the mapper cannot overwrite the error flag computed above.
            response.ErrorOccured = errorOccured;
            GlobalAdapter.Instance.LoggingService.Log((Rendazo.ApplicationModel.Contracts.Category)LogCategories.LtProxy,
                "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SepaStandingOrder \n \t-- Method: GetAllSepaStandingOrders Ende Konto gefunden " + "\n\t\t--- Parameter: " +
                "\n\t\t\t---- Message " + message + "\n\t\t\t---- Transresult " + response.TransResult);

            return response;
        }

        /// <summary>
        /// Creates a standing order; returns null, not an error response, when the request fails
        /// the data check.
        /// </summary>
        public StandingOrderResponse CreateSepaStandingOrder(SetupSEPAStandingOrderRequest request)
        {
            GlobalAdapter.Instance.LoggingService.Log((Rendazo.ApplicationModel.Contracts.Category)LogCategories.LtProxy,
                "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SepaStandingOrder \n \t-- Method: CreateSepaStandingOrder " + "\n\t\t--- Parameter: " +
                "\n\t\t\t---- Access " + request.AccessType +
                "\n\t\t\t---- accNr " + request.PayeeAccount?.AccountNumber +
                "\n\t\t\t---- contactID: " + request.ContactId +
                "\n\t\t\t---- currency " + request.Amount?.Currency +
                "\n\t\t\t---- amount " + request.Amount?.Value +
                "\n\t\t\t---- payeeName1: " + request.PayeeName1 +
                "\n\t\t\t---- payeeAccountBankCountryCode " + request.PayeeAccount?.BankID?.CountryCode +
                "\n\t\t\t---- paymentPurpose " + request.SEPAPurpose +
                "\n\t\t\t---- firstExecuteDate: " + request.SEPAStandingOrderDetails?.ExecuteFirstTimeOn +
                "\n\t\t\t---- lastScheduledDate: " + request.SEPAStandingOrderDetails?.LastScheduledDate +
                "\n\t\t\t---- executingDay " + request.SEPAStandingOrderDetails?.ExecutingDay +
                "\n\t\t\t---- timeUnit " + request.SEPAStandingOrderDetails?.TimeUnit +
                "\n\t\t\t---- turnus " + request.SEPAStandingOrderDetails?.PeriodLength);

            // AllDataAvailable also shortens PayeeName1 to 27 characters, so the name logged above
            // can differ from the one sent.
            if (AllDataAvailable(request))
            {
                var response = new StandingOrderResponse();
                LTAccount ltAccount;
                LTContact ltContact;
                // Uses the setup transaction type so the account is looked up for this kind of
                // transaction.
                GetContactAndAccount(request.ContactId, request.AccessType, request.BankCode, request.AccountNumber,
                    LTTransactionType.SetupSEPAStandingOrder, false,
                    request.Unterkontomerkmal, request.HbciName, request.Waehrungskuerzel, out ltContact, out ltAccount);
                if (ltAccount == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "Konto wurde nicht gefunden.";
                    GlobalAdapter.Instance.LoggingService.Log((Rendazo.ApplicationModel.Contracts.Category)LogCategories.LtProxy,
                        "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SepaStandingOrder \n \t-- Method: CreateSepaStandingOrder Ende Konto nicht gefunden ");
                    return response;
                }

                // The amount, payee account and details are written into sub-objects of the new
                // request rather than assigned as new objects.
                var ltRequest = new Rendazo.LetsTrade.Types.Requests.SetupSEPAStandingOrderRequest();
                ltRequest.Amount.Currency = request.Amount.Currency;
                ltRequest.Amount.Value = request.Amount.Value;
                ltRequest.PayeeAcct.IBAN = request.PayeeAccount.IBAN;
                ltRequest.PayeeAcct.BIC = request.PayeeAccount.BIC;
                ltRequest.PayeeName_1 = request.PayeeName1;

                ltRequest.SEPAPurpose = request.SEPAPurpose;
                // Both dates are passed as the raw strings from the request inside VirtualDate
                // wrappers, without parsing here.
                ltRequest.SEPAStandingOrder_Details.Execute_FirstTimeOn =
                    new VirtualDate { Date = request.SEPAStandingOrderDetails.ExecuteFirstTimeOn };
                ltRequest.SEPAStandingOrder_Details.LastScheduledDate =
                    new VirtualDate { Date = request.SEPAStandingOrderDetails.LastScheduledDate };
                // For monthly orders the executing day is taken as given by the caller.
                if (request.SEPAStandingOrderDetails.TimeUnit == TimeUnits.Monthly)
                {
                    ltRequest.SEPAStandingOrder_Details.TimeUnit = StandingOrder_Details.TimeUnits.Monthly;
                    ltRequest.SEPAStandingOrder_Details.ExecDay = request.SEPAStandingOrderDetails.ExecutingDay;
                }
                // For weekly orders the caller's executing day is ignored and derived from the
                // first execution date instead; e.g. "20240315" gives 5 (Friday). A date not 8
                // characters long leaves ExecDay null. If the time unit is neither monthly nor
                // weekly, TimeUnit and ExecDay keep whatever the new request starts with.
                if (request.SEPAStandingOrderDetails.TimeUnit == TimeUnits.Weekly)
                {
                    ltRequest.SEPAStandingOrder_Details.TimeUnit = StandingOrder_Details.TimeUnits.Weekly;
                    ltRequest.SEPAStandingOrder_Details.ExecDay = GetExecDayForWeekly(request.SEPAStandingOrderDetails.ExecuteFirstTimeOn);
                }
                ltRequest.SEPAStandingOrder_Details.PeriodLen = request.SEPAStandingOrderDetails.PeriodLength;
                // The TAN medium and procedure are put on the account object, not on the request,
                // and must be set before the adapter call that uses the account.
                ltAccount.TanMedium = request.TanMedium;
                ltAccount.TanVerfahren = request.TanVerfahren;

                string message;
                SetupSEPAStandingOrderResponse ltResponse = GlobalAdapter.Instance.LtAdapter.SetupSEPAStandingOrder(ltAccount, ltRequest, out message);
                // FillResponseProperties decides ErrorOccured from the adapter result and message;
                // its return value replaces the local response.
                response = ResponseHelper.FillResponseProperties(ltResponse, message, response);
                // The order ID is copied only when the adapter returned something; otherwise it
                // stays unset.
                if (ltResponse != null)
                    response.OrderID = ltResponse.OrderID;

                // As in the other methods, a failed call resets the shared adapter before the
                // result is returned.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }
                // Uses the null-conditional operator because ltResponse can be null on failure.
                GlobalAdapter.Instance.LoggingService.Log((Rendazo.ApplicationModel.Contracts.Category)LogCategories.LtProxy,
                "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SepaStandingOrder \n \t-- Method: CreateSetupStandingOrder Ende Konto gefunden " + "\n\t\t--- Parameter: " +
                "\n\t\t\t---- Message " + message + "\n\t\t\t---- Transresult " + ltResponse?.TransResult);

                return response;
            }
            else
            {
                GlobalAdapter.Instance.LoggingService.Log((Rendazo.ApplicationModel.Contracts.Category)LogCategories.LtProxy,
                "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SepaStandingOrder \n \t-- Method: CreateSepaStandingOrder Ende Fehler. AccountNumber und ContactID nicht belegt ");
            }
            // Reached only when validation fails; callers must handle a null result.
            return null;
        }

        /// <summary>
        /// Changes an existing standing order, identified by OrderId, using the pain message the
        /// caller supplies.
        /// </summary>
        public StandingOrderResponse ModifyStandingOrder(ModifySEPAStandingOrderRequest request)
        {
            GlobalAdapter.Instance.LoggingService.Log((Rendazo.ApplicationModel.Contracts.Category)LogCategories.LtProxy,
                "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SepaStandingOrder \n \t-- Method: ModifyStandingOrder " + "\n\t\t--- Parameter: " +
                "\n\t\t\t---- Access " + request.AccessType +
                "\n\t\t\t---- accNr " + request.PayeeAccount?.AccountNumber +
                "\n\t\t\t---- contactID: " + request.ContactId +
                "\n\t\t\t---- currency " + request.Amount?.Currency +
                "\n\t\t\t---- amount " + request.Amount?.Value +
                "\n\t\t\t---- payeeName1: " + request.PayeeName1 +
                "\n\t\t\t---- payeeAccountBankCountryCode " + request.PayeeAccount?.BankID?.CountryCode +
                "\n\t\t\t---- paymentPurpose " + request.SEPAPurpose +
                "\n\t\t\t---- firstExecuteDate: " + request.SEPAStandingOrderDetails?.ExecuteFirstTimeOn +
                "\n\t\t\t---- lastScheduledDate: " + request.SEPAStandingOrderDetails?.LastScheduledDate +
                "\n\t\t\t---- executingDay " + request.SEPAStandingOrderDetails?.ExecutingDay +
                "\n\t\t\t---- timeUnit " + request.SEPAStandingOrderDetails?.TimeUnit +
                "\n\t\t\t---- turnus " + request.SEPAStandingOrderDetails?.PeriodLength +
                "\n\t\t\t---- OrderId " + request.OrderId +
                "\n\t\t\t---- PainMessage " + request.PainMessage);

            // Besides the checks in AllDataAvailable, both OrderId and PainMessage must be
            // non-empty, because the order is addressed by ID and the descriptor comes from the
            // pain message.
            if (AllDataAvailable(request) && !string.IsNullOrEmpty(request.OrderId) && !string.IsNullOrEmpty(request.PainMessage))
            {
                var response = new StandingOrderResponse();

                LTAccount ltAccount;
                LTContact ltContact;

                GetContactAndAccount(request.ContactId, request.AccessType, request.BankCode, request.AccountNumber,
                                LTTransactionType.ModifySEPAStandingOrder, false, request.Unterkontomerkmal, request.HbciName, request.Waehrungskuerzel, out ltContact, out ltAccount);
                if (ltAccount == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "Konto wurde nicht gefunden.";
                    GlobalAdapter.Instance.LoggingService.Log((Rendazo.ApplicationModel.Contracts.Category)LogCategories.LtProxy,
                        "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SepaStandingOrder \n \t-- Method: ModifyStandingOrder Ende Konto nicht gefunden ");
                    return response;
                }
                // Parsed only after the account was found, so a missing account returns before any
                // parsing.
                var sepaPainInformation = SEPAPainInformation.Deserialize(request.PainMessage);
                // Unlike creation, the executing day is always taken from the request, even for
                // weekly orders. Any time unit other than Weekly is sent as Monthly.
                var standingOrderDetails = new StandingOrder_Details
                {
                    ExecDay = request.SEPAStandingOrderDetails.ExecutingDay,
                    Execute_FirstTimeOn = new VirtualDate(request.SEPAStandingOrderDetails.ExecuteFirstTimeOn),
                    LastScheduledDate = new VirtualDate(request.SEPAStandingOrderDetails.LastScheduledDate),
                    PeriodLen = request.SEPAStandingOrderDetails.PeriodLength,
                    TimeUnit = request.SEPAStandingOrderDetails.TimeUnit == TimeUnits.Weekly ? StandingOrder_Details.TimeUnits.Weekly : StandingOrder_Details.TimeUnits.Monthly
                };
                var ltRequest = new Rendazo.LetsTrade.Types.Requests.ModifySEPAStandingOrderRequest();
                ltRequest.OrderId = request.OrderId;
                ltRequest.SEPAPainDescriptor = sepaPainInformation.Descriptor;
                // Here the amount is assigned as a new Amount built from value and currency,
                // instead of writing into an existing one.
                ltRequest.Amount = new Amount(request.Amount.Value, request.Amount.Currency);
                ltRequest.VerifySchema = request.VerifySchema;
                // Creates the payee account object only when the request does not already have
                // one, so the IBAN and BIC lines below have a target.
                if (ltRequest.PayeeAcct == null)
                    ltRequest.PayeeAcct = new Account();
                ltRequest.PayeeAcct.IBAN = request.PayeeAccount.IBAN;
                ltRequest.PayeeAcct.BIC = request.PayeeAccount.BIC;
                ltRequest.PayeeName_1 = request.PayeeName1;
                ltRequest.SEPAPurpose = request.SEPAPurpose;
                // Assigns the details object built above, replacing any default details on the
                // request.
                ltRequest.SEPAStandingOrder_Details = standingOrderDetails;

                string message = string.Empty;
                // The message starts as empty and is set by the adapter through the out parameter.
                ModifySEPAStandingOrderResponse ltResponse = GlobalAdapter.Instance.LtAdapter.ModifySEPAStandingOrder(ltAccount, ltRequest, out message);
                
                // The error handling matches CreateSepaStandingOrder: the result is built from the
                // adapter response and message, and the adapter is reset on error.
                response = ResponseHelper.FillResponseProperties(ltResponse, message, response);
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }
                GlobalAdapter.Instance.LoggingService.Log((Rendazo.ApplicationModel.Contracts.Category)LogCategories.LtProxy,
                "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SepaPostdatedSingRemitt \n \t-- Method: ModifyPostdatedSingRemitt Ende" + "\n\t\t--- Parameter: " +
                "\n\t\t\t---- Message " + message + "\n\t\t\t---- Transresult " + ltResponse?.TransResult);
                return response;
            }
            else
            {
                GlobalAdapter.Instance.LoggingService.Log((Rendazo.ApplicationModel.Contracts.Category)LogCategories.LtProxy,
                "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SepaStandingOrder \n \t-- Method: ModifyStandingOrder Ende. Fehler Amount, PayeeAccount, PayeeName, OrderId oder PainMessage fehlt.");
            }
            // Reached only when validation fails, so null means the request was incomplete, not
            // that the bank call failed.
            return null;
        }

        /// <summary>
        /// Cancels a standing order and, like the other write methods, returns null when validation
        /// fails.
        /// </summary>
        public StandingOrderResponse CancelStandingOrder(CancelSEPAStandingOrderRequest request)
        {
            GlobalAdapter.Instance.LoggingService.Log((Rendazo.ApplicationModel.Contracts.Category)LogCategories.LtProxy,
                "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SepaStandingOrder \n \t-- Method: CancelStandingOrder " + "\n\t\t--- Parameter: " +
                "\n\t\t\t---- OrderId " + request.OrderId +
                "\n\t\t\t---- PainMessage " + request.PainMessage);

            // Cancelling checks only the order id and the pain message. Amount, payee and
            // AllDataAvailable are not required here; the standing order details are passed on
            // when the request has them.
            if (!string.IsNullOrEmpty(request.OrderId) && !string.IsNullOrEmpty(request.PainMessage))
            {
                StandingOrderResponse response = new StandingOrderResponse();

                LTAccount ltAccount;
                LTContact ltContact;
                GetContactAndAccount(request.ContactId, request.AccessType, request.BankCode, request.AccountNumber,
                                LTTransactionType.CancelSEPAStandingOrder, false, request.Unterkontomerkmal, request.HbciName, request.Waehrungskuerzel, out ltContact, out ltAccount);
                if (ltAccount == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "Konto wurde nicht gefunden.";
                    GlobalAdapter.Instance.LoggingService.Log((Rendazo.ApplicationModel.Contracts.Category)LogCategories.LtProxy,
                        "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SepaStandingOrder \n \t-- Method: CancelStandingOrder Ende Konto nicht gefunden ");
                    return response;
                }
                // Unlike modification, the whole parsed pain information is passed on, not just
                // its descriptor.
                SEPAPainInformation sepaPainInformation = SEPAPainInformation.Deserialize(request.PainMessage);
                // The details are optional here; a request without them sends null details instead
                // of throwing. Non-weekly units map to Monthly as in ModifyStandingOrder.
                StandingOrder_Details standingOrderDetails = request.SEPAStandingOrderDetails == null ? null : new StandingOrder_Details
                {
                    ExecDay = request.SEPAStandingOrderDetails.ExecutingDay,
                    Execute_FirstTimeOn = new VirtualDate(request.SEPAStandingOrderDetails.ExecuteFirstTimeOn),
                    LastScheduledDate = new VirtualDate(request.SEPAStandingOrderDetails.LastScheduledDate),
                    PeriodLen = request.SEPAStandingOrderDetails.PeriodLength,
                    TimeUnit = request.SEPAStandingOrderDetails.TimeUnit == TimeUnits.Weekly ? StandingOrder_Details.TimeUnits.Weekly : StandingOrder_Details.TimeUnits.Monthly
                };
                Rendazo.LetsTrade.Types.Requests.CancelSEPAStandingOrderRequest ltRequest = new Rendazo.LetsTrade.Types.Requests.CancelSEPAStandingOrderRequest();
                ltRequest.VerifySchema = request.VerifySchema;
                ltRequest.OrderId = request.OrderId;
                ltRequest.SepaPainInformation = sepaPainInformation;
                ltRequest.SEPAStandingOrder_Details = standingOrderDetails;

                string message = string.Empty;
                var ltResponse = GlobalAdapter.Instance.LtAdapter.CancelSEPAStandingOrder(ltAccount, ltRequest, out message);

                // A failed cancel resets the shared adapter, the same as the other methods.
                response = ResponseHelper.FillResponseProperties(ltResponse, message, response);
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }
                GlobalAdapter.Instance.LoggingService.Log((Rendazo.ApplicationModel.Contracts.Category)LogCategories.LtProxy,
                "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SepaPostdatedSingRemitt \n \t-- Method: CancelStandingOrder Ende" + "\n\t\t--- Parameter: " +
                "\n\t\t\t---- Message " + message + "\n\t\t\t---- Transresult " + ltResponse?.TransResult);
                return response;
            }
            else
            {
                GlobalAdapter.Instance.LoggingService.Log((Rendazo.ApplicationModel.Contracts.Category)LogCategories.LtProxy,
                "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SepaStandingOrder \n \t-- Method: CancelStandingOrder Ende OrderId oder PainMessage nicht gesetzt ");
            }
            // Reached only when the order ID or pain message is missing.
            return null;
        }


        /// <summary>
        /// Checks the fields the write calls read without null checks, and changes the request as a
        /// side effect.
        /// </summary>
        private bool AllDataAvailable(SetupSEPAStandingOrderRequest request)
        {
            // Without these objects the later field accesses, such as Amount.Currency or
            // PayeeAccount.IBAN, would throw, so the request is rejected first.
            if (request.Amount == null || request.PayeeAccount == null || request.SEPAStandingOrderDetails == null)
                return false;

            // Only the currency is checked; Amount.Value, IBAN and BIC are not validated here.
            if (String.IsNullOrEmpty(request.Amount.Currency))
                return false;
            // The literal "NotSet" is treated like an empty payee name.
            if (request.PayeeName1 == "NotSet" || string.IsNullOrEmpty(request.PayeeName1))
            {
                return false;
            }
            // Names longer than 27 characters are cut, not rejected; a 30-character name keeps its
            // first 27 characters. The caller's request object is changed in place.
            if(request.PayeeName1.Length > 27)
            {
                request.PayeeName1 = request.PayeeName1.Substring(0, 27);
            }
            return true;
        }

        /// <summary>
        /// Returns the weekday of a yyyyMMdd date as 1 (Monday) to 7 (Sunday), not the .NET
        /// DayOfWeek numbering where Sunday is 0.
        /// </summary>
        private static int? GetExecDayForWeekly(string firstExecuteDate)
        {
            // Any other length returns null; a null string would throw on Length.
            if (firstExecuteDate.Length == 8)
            {
                int year, month, day;

                // Each part must parse as an integer, or the method returns null.
                if (!int.TryParse(firstExecuteDate.Substring(0, 4), out year)) return null;
                if (!int.TryParse(firstExecuteDate.Substring(4, 2), out month)) return null;
                if (!int.TryParse(firstExecuteDate.Substring(6, 2), out day)) return null;

                DateTime specifiedDate;
                DateTime zeroDate = new DateTime();
                // Builds the date by adding offsets to 0001-01-01, so out-of-range parts roll over
                // instead of failing: month 13 becomes January of the next year and day 32 spills
                // into the next month. Year 0 makes AddYears(-1) throw. For "20240315":
                // 2024-01-01, plus 2 months gives 2024-03-01, plus 14 days gives 2024-03-15.
                specifiedDate = zeroDate.AddYears(year - 1).AddMonths(month - 1).AddDays(day - 1);

                // All seven weekdays are covered, so the switch returns for every date that was
                // built.
                switch (specifiedDate.DayOfWeek)
                {
                    case DayOfWeek.Monday:
                        return 1;
                    case DayOfWeek.Tuesday:
                        return 2;
                    case DayOfWeek.Wednesday:
                        return 3;
                    case DayOfWeek.Thursday:
                        return 4;
                    case DayOfWeek.Friday:
                        return 5;
                    case DayOfWeek.Saturday:
                        return 6;
                    case DayOfWeek.Sunday:
                        return 7;
                }
            }
            // Reached only when the input is not exactly 8 characters long.
            return null;
        }
    }
}
