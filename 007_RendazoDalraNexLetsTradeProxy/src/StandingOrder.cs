/*
 * Carries standing-order operations (list, create, modify and cancel) between the proxy's own
 * request and response types and the LetsTrade adapter held by the GlobalAdapter singleton. Each
 * operation first resolves an LTAccount through GetContactAndAccount for its own transaction type.
 * It then builds a LetsTrade request, calls the matching adapter method and maps the result back
 * into a proxy response. The singleton is shared state across calls: listing resets it when the
 * bank code differs from the last one used, and every operation resets it after a failed adapter
 * call. Create, modify and cancel each have a shorter overload that forwards empty TAN medium and
 * security function values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.Types;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.DalraNex.LetsTrade.Constanten;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.Types;
using Rendazo.DalraNex.LetsTrade.Contracts;
using Rendazo.DalraNex.LetsTrade.Proxy.Helper;
using AccessType = Rendazo.DalraNex.LetsTrade.Constanten.AccessType;
using Rendazo.ApplicationModel.Contracts;

namespace Rendazo.DalraNex.LetsTrade.Proxy
{
    /// <summary>
    /// Implements IStandingOrder on top of ProxyBase, from which GetContactAndAccount is called.
    /// All adapter access goes through GlobalAdapter.Instance, so calls made through different
    /// instances of this class still share one adapter state.
    /// </summary>
    public class StandingOrder : ProxyBase, IStandingOrder
    {

        /// <summary>
        /// Lists the standing orders of one account. The bank fields are copied into the ordering
        /// account of the request, and scrollReferenz and maxNoOfEntries are passed on as given.
        /// The response carries the mapped orders and bank infos only when the adapter result
        /// counts as successful; otherwise ErrorOccured is set and only the message fields are
        /// filled.
        /// </summary>
        public Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.AllStandingOrdersResponse GetAllStandingOrders(AccessType accessType,
                                                              string accountNumber,
                                                              string bankCode,
                                                              string currency,
                                                              DateTime? startDate,
                                                              DateTime? endDate,
                                                              int maxNoOfEntries,
                                                              string bankName,
                                                              int bankID,
                                                              string blz,
                                                              string countryCode,
                                                              string fullName,
                                                              int iconID,
                                                              Icon largeIcon,
                                                              Icon smallIcon,
                                                              string name,
                                                              string location,
                                                              string plz,
                                                              string web,
                                                              string bankIdentityCode,
                                                              string bankIBANCode,
                                                              string accountSubAccountCharacteristic,
                                                              string scrollReferenz,
                                                              string contactId,
                                                              string unterkontenMerkmal,
                                                              string hbciname)
        {
            var response = new Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.AllStandingOrdersResponse();

            // The adapter keeps state for one bank at a time, so switching to a different bank
            // code clears it before the new code is recorded. Repeated calls for the same bank
            // skip the reset and reuse that state.
            if (GlobalAdapter.Instance.CurrentBankCode != bankCode)
            {
                GlobalAdapter.Instance.Reset();
                GlobalAdapter.Instance.CurrentBankCode = bankCode;
            }
            // Set when the adapter result is missing or reports cancellation or error; it decides
            // whether the adapter is reset, whether the result lists are mapped, and the final
            // ErrorOccured value.
            bool needReset = false;

            string message;



            LTAccount account;
            LTContact contact;
            // Resolves contact and account for a standing-order listing. Only the account is used
            // afterwards; the contact output is not read in this method.
            GetContactAndAccount(contactId, accessType, bankCode, accountNumber, LTTransactionType.GET_STANDING_ORDERS, false, unterkontenMerkmal, hbciname, currency, out contact, out account);

            // Without a resolved account no request can be sent, so the method returns at once
            // with an error message and leaves the adapter state untouched.
            if (account == null)
            {
                response.ErrorOccured = true;
                response.Message = "LTAccount nicht vorhanden";

                return response;
            }

            var req = new AllStandingOrdersRequest();

            // The ordering account takes its number from the resolved LTAccount, not from the
            // accountNumber argument, while BIC, IBAN and sub-account characteristic come straight
            // from the arguments.
            var orderingCustAcct = new Rendazo.LetsTrade.Types.BaseTypes.Account();
            orderingCustAcct.AcctNo = account.Kontonummer;


            // Builds the bank description from the caller's fields; currency is stored in Waehrung
            // and location in Ort, the property names the LetsTrade Bank type uses.
            var bankID1 = new Bank()
            {
                BankCode = bankCode,
                Bankname = bankName,
                BankID = bankID,
                BLZ = blz,
                CountryCode = countryCode,
                FullName = fullName,
                IconID = iconID,
                LargeIcon = largeIcon,
                Name = name,
                Ort = location,
                PLZ = plz,
                SmallIcon = smallIcon,
                Waehrung = currency,
                WEB = web
            };


            orderingCustAcct.BankID = bankID1;
            orderingCustAcct.BIC = bankIdentityCode;
            orderingCustAcct.IBAN = bankIBANCode;
            orderingCustAcct.SubAccountCharacteristic = accountSubAccountCharacteristic;

            // scrollReferenz and maxNoOfEntries are forwarded unchanged, so paging through long
            // order lists is driven by the caller.
            req.OrderingCustAcct = orderingCustAcct;
            req.ScrollRef = scrollReferenz;
            req.MaxNo_Entries = maxNoOfEntries;


            // The adapter writes a text into message; it is used as the response message only when
            // no response object comes back.
            var sResp = GlobalAdapter.Instance.LtAdapter.AllStandingOrders(account, req, out message);

            // Only two TransResult values count as failure here. Any other value, including one
            // this code does not know, is treated as success and the lists are mapped.
            if (sResp == null || sResp.TransResult == "RC_USER_CANCELLED" || sResp.TransResult == "RC_ERROR")
            {
                needReset = true;
            }

            // When a response exists its own Message, SecurityID and TransResult are copied even
            // on failure, so callers can see why the bank rejected the request.
            if (sResp != null)
            {
                response.Message = sResp.Message;

                response.SecurityID = sResp.SecurityID;
                response.TransResult = sResp.TransResult;

            }
            else
            {
                response.Message = message;
            }


            // A failed or cancelled call clears the shared adapter so the next call starts from a
            // fresh state.
            if (needReset)
            {
                GlobalAdapter.Instance.Reset();
            }



            // Result lists are mapped only on success, since in the failure cases sResp may be
            // null.
            if (needReset == false)
            {

                var infoList = new List<TransactionResponseBankInfo>();

                // Copies each bank info entry field by field into the proxy's
                // TransactionResponseBankInfo type.
                foreach (
                    Rendazo.LetsTrade.Types.Responses.TransactionResponse.BankInfo d in sResp.InfoList)
                {
                    infoList.Add(new TransactionResponseBankInfo()
                    {
                        InfoDate = d.InfoDate,
                        Message = d.Message,
                        SourceName = d.SourceName,
                        SourceType = d.SourceType,
                        Subject = d.Subject,
                        Valid = d.Valid
                    });
                }


                var darz = new List<TransactionResponseAllStandingOrders>();

                // Each LetsTrade standing order becomes one TransactionResponseAllStandingOrders,
                // including nested details, interruption and both accounts with their bank data.
                foreach (Rendazo.LetsTrade.Types.BaseTypes.StandingOrder d in sResp.StandingOrders)
                {

                    // Only weekly maps to Weekly; every other LetsTrade time unit is reported as
                    // Monthly.
                    var timeUnit = TimeUnits.Monthly;

                    if (d.StandingOrder_Details.TimeUnit == StandingOrder_Details.TimeUnits.weekly)
                    {
                        timeUnit = TimeUnits.Weekly;
                    }

                    // Execution dates are taken from the Date member of the LetsTrade values, and
                    // the bank fields Waehrung and WEB are exposed as Currency and Web on the
                    // proxy BankItem.
                    darz.Add(new TransactionResponseAllStandingOrders()
                    {
                        Amount = new Rendazo.DalraNex.LetsTrade.Constanten.Types.Amount(d.Amount.Value, d.Amount.Currency),
                        Changeable = d.Changeable,
                        Deletable = d.Deleteable,
                        Interruptable = d.Interruptable,
                        OrderID = d.OrderID,
                        PayeeName1 = d.PayeeName_1,
                        PayeeName2 = d.PayeeName_2,
                        PaymentPurpose = d.PaymentPurpose,
                        ScheduledDate = d.ScheduledDate,
                        TextKey = d.TextKey,
                        TextKeyExtension = d.TextKeyExt,
                        Details = new StandingOrderDetails
                        {
                            ExecuteFirstTimeOn = d.StandingOrder_Details.Execute_FirstTimeOn.Date,
                            ExecutingDay = d.StandingOrder_Details.ExecDay,
                            LastScheduledDate = d.StandingOrder_Details.LastScheduledDate.Date,
                            PeriodLength = d.StandingOrder_Details.PeriodLen,
                            TimeUnit = timeUnit
                        },
                        Interruption = new StandingOrderInterruption()
                        {
                            AnnualInterruption = d.StandingOrder_Interruption.AnnualInterruption,
                            DifferingAmount =
                                new Rendazo.DalraNex.LetsTrade.Constanten.Types.Amount(d.StandingOrder_Interruption.DifferingAmt.Value,
                                           d.StandingOrder_Interruption.DifferingAmt.Currency),
                            InterruptionFrom = d.StandingOrder_Interruption.Interruption_From,
                            InterruptionTo = d.StandingOrder_Interruption.Interruptoin_To,
                            PaymentSkippedNumber = d.StandingOrder_Interruption.PaymtSkipped_No
                        },
                        OrderingCustAccount = new Rendazo.DalraNex.LetsTrade.Constanten.Types.Account()
                        {
                            AccountNumber = d.OrderingCustAcct.AcctNo,
                            BIC = d.OrderingCustAcct.BIC,
                            IBAN = d.OrderingCustAcct.IBAN,
                            SubAccountCharacteristic = d.OrderingCustAcct.SubAccountCharacteristic,
                            BankID = new BankItem()
                            {
                                BankCode = d.OrderingCustAcct.BankID.BankCode,
                                BankID = d.OrderingCustAcct.BankID.BankID,
                                Bankname = d.OrderingCustAcct.BankID.Bankname,
                                BLZ = d.OrderingCustAcct.BankID.BLZ,
                                CountryCode = d.OrderingCustAcct.BankID.CountryCode,
                                FullName = d.OrderingCustAcct.BankID.FullName,
                                IconID = d.OrderingCustAcct.BankID.IconID,
                                LargeIcon = d.OrderingCustAcct.BankID.LargeIcon,
                                Name = d.OrderingCustAcct.BankID.Name,
                                Ort = d.OrderingCustAcct.BankID.Ort,
                                PLZ = d.OrderingCustAcct.BankID.PLZ,
                                SmallIcon = d.OrderingCustAcct.BankID.SmallIcon,
                                Currency = d.OrderingCustAcct.BankID.Waehrung,
                                Web = d.OrderingCustAcct.BankID.WEB
                            }
                        },
                        PayeeAccount = new Rendazo.DalraNex.LetsTrade.Constanten.Types.Account()
                        {
                            AccountNumber = d.PayeeAcct.AcctNo,
                            BIC = d.PayeeAcct.BIC,
                            IBAN = d.PayeeAcct.IBAN,
                            SubAccountCharacteristic = d.PayeeAcct.SubAccountCharacteristic,
                            BankID = new BankItem()
                            {
                                BankCode = d.PayeeAcct.BankID.BankCode,
                                BankID = d.PayeeAcct.BankID.BankID,
                                Bankname = d.PayeeAcct.BankID.Bankname,
                                BLZ = d.PayeeAcct.BankID.BLZ,
                                CountryCode = d.PayeeAcct.BankID.CountryCode,
                                FullName = d.PayeeAcct.BankID.FullName,
                                IconID = d.PayeeAcct.BankID.IconID,
                                LargeIcon = d.PayeeAcct.BankID.LargeIcon,
                                Name = d.PayeeAcct.BankID.Name,
                                Ort = d.PayeeAcct.BankID.Ort,
                                PLZ = d.PayeeAcct.BankID.PLZ,
                                SmallIcon = d.PayeeAcct.BankID.SmallIcon,
                                Currency = d.PayeeAcct.BankID.Waehrung,
                                Web = d.PayeeAcct.BankID.WEB
                            }
                        }
                    });
                }

                // The mapped lists and UsedTAN are set only in this success branch; on failure
                // they keep the response object's initial values.
                response.ResponseAllStandingOrdersBucket = darz;


                response.UsedTAN = sResp.UsedTAN;
                response.TransactionResponseBankInfoBucket = infoList;
            }
            else
            {

                GlobalAdapter.Instance.Reset();
            }

            // ErrorOccured mirrors needReset, so a result with any TransResult other than the two
            // failure codes reports no error.
            response.ErrorOccured = needReset;

            return response;
        }

        /// <summary>
        /// Convenience overload that forwards every argument and passes string.Empty for both the
        /// TAN medium and the security function.
        /// </summary>
        public StandingOrderResponse CreateStandingOrder(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode, string payeeName1, string payeeName2, string payeeAccountBankCountryCode, List<string> paymentPurpose, string firstExecuteDate, string lastScheduledDate, int executingDay, string timeUnit, int turnus, string textKey, string textKeyExtension, string unterkontenMerkmal, string hbciname)
        {
            return CreateStandingOrder(accessType, accountNumber, bankCode, contactId, currency, amount, payeeAccountNumber, payeeAccountBankCode, payeeName1, payeeName2, payeeAccountBankCountryCode, paymentPurpose, firstExecuteDate, lastScheduledDate, executingDay, timeUnit, turnus, textKey, textKeyExtension, unterkontenMerkmal, hbciname, string.Empty, string.Empty);
        }


        /// <summary>
        /// Creates a new standing order. It returns null when accountNumber or contactId is the
        /// "NotSet" marker, an error response when no account is found, and otherwise the adapter
        /// result mapped by ResponseHelper with the new OrderID.
        /// </summary>
        public StandingOrderResponse CreateStandingOrder(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode, string payeeName1, string payeeName2, string payeeAccountBankCountryCode, List<string> paymentPurpose, string firstExecuteDate, string lastScheduledDate, int executingDay, string timeUnit, int turnus, string textKey, string textKeyExtension, string unterkontenMerkmal, string hbciname, string tanMedium, string sicherheitsfunktion)

        {
            // Writes the call parameters to the protocol tab before any checks, so rejected calls
            // are logged too.
            GlobalAdapter.Instance.LoggingService.Log(Category.TabProtocol, "---------------------------" + DateTime.Now + "-------------------------------\n" + "-Class: SetupStandingOrder \n \t-- Method: CreateSetupStandingOrder \n\t\t--- Parameter: \n\t\t\t---- Access " + accessType + "\n\t\t\t---- accNr " + accountNumber + "\n\t\t\t---- contactID: " + contactId + "\n\t\t\t---- currency " + currency + "\n\t\t\t---- amount " + amount + "\n\t\t\t---- payeeName1: " + payeeName1 + "\n\t\t\t---- payeeName2: " + payeeName2 + "\n\t\t\t---- payeeAccountBankCountryCode " + payeeAccountBankCountryCode + "\n\t\t\t---- paymentPurpose " + paymentPurpose + "\n\t\t\t---- firstExecuteDate: " + firstExecuteDate + "\n\t\t\t---- lastScheduledDate: " + lastScheduledDate + "\n\t\t\t---- executingDay " + executingDay + "\n\t\t\t---- timeUnit " + timeUnit + "\n\t\t\t---- turnus " + turnus + "\n\t\t\t---- textKey: " + textKey + "\n\t\t\t---- textKeyExtension " + textKeyExtension);


            // "NotSet" is the marker for a missing value. Create checks accountNumber and
            // contactId, whereas modify and cancel check accountNumber and bankCode.
            if (accountNumber != "NotSet" && contactId != "NotSet")
            {
                // Payee names are cut to at most 27 characters; a 30-character name keeps its
                // first 27. Both names must be non-null, since their Length is read.
                if (payeeName1.Length > 27)
                {
                    payeeName1 = payeeName1.Substring(0, 27);
                }

                if (payeeName2.Length > 27)
                {
                    payeeName2 = payeeName2.Substring(0, 27);
                }


                var response = new StandingOrderResponse();

                LTAccount account;
                LTContact contact;

                // Resolves the account for a single standing-order setup; the unterkontenMerkmal
                // and hbciname values select the sub-account and HBCI name used for the lookup.
                GetContactAndAccount(contactId, accessType, bankCode, accountNumber, LTTransactionType.SETUP_STANDING_ORDER_SINGLE, false, unterkontenMerkmal, hbciname, currency, out contact, out account);
                if (account == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "Konto wurde nicht gefunden.";
                    GlobalAdapter.Instance.LoggingService.Log(Category.TabProtocol, "---------------------------" + DateTime.Now + "-------------------------------\n" + "-Class: SetupStandingOrder \n \t-- Method: CreateSetupStandingOrder Ende Konto nicht gefunden ");

                    return response;
                }

                // The request is filled by writing into its nested Amount, PayeeAcct and
                // StandingOrder_Details members. Dates are passed as strings inside VirtualDate,
                // with no parsing here.
                var req = new SetupStandingOrderRequest();

                req.Amount.Currency = currency;
                req.Amount.Value = amount;

                req.PayeeAcct.AcctNo = payeeAccountNumber;
                req.PayeeAcct.BankID.BankCode = payeeAccountBankCode;
                req.PayeeAcct.BankID.CountryCode = payeeAccountBankCountryCode;

                req.PayeeName_1 = payeeName1;
                req.PayeeName_2 = payeeName2;
                req.PaymentPurpose = paymentPurpose;
                req.TextKey = textKey;
                req.TextKeyExt = textKeyExtension;
                req.StandingOrder_Details.Execute_FirstTimeOn = new VirtualDate()
                {
                    Date = firstExecuteDate
                };
                req.StandingOrder_Details.LastScheduledDate = new VirtualDate()
                {
                    Date = lastScheduledDate
                };

                // timeUnit is compared case-sensitively with "monthly" and "weekly". Any other
                // value leaves both TimeUnit and ExecDay at the request's initial values.
                if (timeUnit == "monthly")
                {
                    StandingOrder_Details.TimeUnits lttimeUnit = StandingOrder_Details.TimeUnits.monthly;
                    req.StandingOrder_Details.TimeUnit = lttimeUnit;
                    req.StandingOrder_Details.ExecDay = executingDay;
                }

                // For weekly orders the executingDay argument is not used; the weekday is derived
                // from firstExecuteDate instead.
                if (timeUnit == "weekly")
                {
                    StandingOrder_Details.TimeUnits lttimeUnit = StandingOrder_Details.TimeUnits.weekly;
                    req.StandingOrder_Details.TimeUnit = lttimeUnit;

                    // An unparseable firstExecuteDate yields null here, so ExecDay is sent empty.
                    req.StandingOrder_Details.ExecDay = GetExecDayForWeekly(firstExecuteDate);
                }

                // turnus becomes the period length, the number of time units between executions;
                // for example, 3 with monthly means every third month.
                req.StandingOrder_Details.PeriodLen = turnus;


                // TAN medium and security function are stored on the account object before the
                // adapter call. The short overload sets them to empty strings.
                account.TanMedium = tanMedium;
                account.TanVerfahren = sicherheitsfunktion;


                string message;
                // The adapter reports a text through message even when bResp is null, and
                // ResponseHelper uses both values.
                SetupStandingOrderResponse bResp = GlobalAdapter.Instance.LtAdapter.SetupStandingOrder(account, req, out message);


                // The null-conditional read leaves OrderID null when the adapter returned no
                // response.
                response.OrderID = bResp?.OrderID;

                // The object returned by FillResponseProperties replaces response, and its
                // ErrorOccured flag drives the reset below.
                response = ResponseHelper.FillResponseProperties(bResp, message, response);

                // After a failed setup the shared adapter is reset so the next operation does not
                // reuse its state.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }


                // Logs the adapter message and TransResult; bResp?.TransResult keeps this line
                // from failing when no response came back.
                GlobalAdapter.Instance.LoggingService.Log(Category.TabProtocol, "---------------------------" + DateTime.Now + "-------------------------------\n" + "-Class: SetupStandingOrder \n \t-- Method: CreateSetupStandingOrder Ende Konto gefunden \n\t\t--- Parameter: \n\t\t\t---- Message " + message + "\n\t\t\t---- Transresult " + bResp?.TransResult);

                return response;
            }
            else
            {
                GlobalAdapter.Instance.LoggingService.Log(Category.TabProtocol, "---------------------------" + DateTime.Now + "-------------------------------\n" + "-Class: SetupStandingOrder \n \t-- Method: CreateSetupStandingOrder Ende Fehler. AccountNumber und ContactID nicht belegt ");

            }



            // Reached only when the "NotSet" check fails; callers receive null rather than an
            // error response in this case.
            return null;
        }

        /// <summary>
        /// Turns a yyyyMMdd date string into a weekday number from 1 for Monday to 7 for Sunday. It
        /// returns null when the string is not exactly eight characters or a part is not an
        /// integer.
        /// </summary>
        private static int? GetExecDayForWeekly(string firstExecuteDate)
        {

            int year;
            int month;
            int day;
            // Splits the eight characters as year (0-3), month (4-5) and day (6-7); "20240102"
            // gives year 2024, month 1, day 2.
            if (firstExecuteDate.Length == 8
                           && int.TryParse(firstExecuteDate.Substring(0, 4), out year)
                           && int.TryParse(firstExecuteDate.Substring(4, 2), out month)
                           && int.TryParse(firstExecuteDate.Substring(6, 2), out day)
                           )
            {

                DateTime date;
                DateTime dummy = new DateTime();
                // Builds the date by offsets from 1 January of year 1. "20240102" gives
                // AddYears(2023) = 2024-01-01, then no month offset, then one day = 2024-01-02. A
                // day past the month's end rolls forward: "20230230" becomes 2 March 2023.
                date = dummy.AddYears(year - 1).AddMonths(month - 1).AddDays(day - 1);

                // Maps DayOfWeek, in which Sunday is 0, to a Monday-first numbering in which
                // Sunday is 7; 2024-01-02 is a Tuesday, so the result is 2.
                switch (date.DayOfWeek)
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
            // Any input that fails the length or parse checks ends here with null.
            return null;
        }

        /// <summary>
        /// Convenience overload that forwards every argument and passes string.Empty for both the
        /// TAN medium and the security function.
        /// </summary>
        public StandingOrderResponse ModifyStandingOrder(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode, string payeeName1, string payeeName2, string payeeAccountBankCountryCode, List<string> paymentPurpose, string firstExecuteDate, string lastScheduledDate, int? executingDay, string timeUnit, int? turnus, string orderID, string textKey, string textKeyExtension, string unterkontenmerkmal, string hbciname)
        {
            return ModifyStandingOrder(accessType, accountNumber, bankCode, contactId, currency, amount, payeeAccountNumber, payeeAccountBankCode, payeeName1, payeeName2, payeeAccountBankCountryCode, paymentPurpose, firstExecuteDate, lastScheduledDate, executingDay, timeUnit, turnus, orderID, textKey, textKeyExtension, unterkontenmerkmal, hbciname, string.Empty, string.Empty);
        }

        /// <summary>
        /// Changes an existing standing order identified by orderID. The full order data is sent
        /// again, and the response carries both the new and the old order ID.
        /// </summary>
        public StandingOrderResponse ModifyStandingOrder(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode, string payeeName1, string payeeName2, string payeeAccountBankCountryCode, List<string> paymentPurpose, string firstExecuteDate, string lastScheduledDate, int? executingDay, string timeUnit, int? turnus, string orderID, string textKey, string textKeyExtension, string unterkontenmerkmal, string hbciname, string tanMedium, string sicherheitsfunktion)
        {
            // Unlike create, this guard checks bankCode instead of contactId; if either value is
            // "NotSet", null is returned.
            if (accountNumber != "NotSet" && bankCode != "NotSet")
            {
                if (payeeName1.Length > 27)
                {
                    payeeName1 = payeeName1.Substring(0, 27);
                }

                if (payeeName2.Length > 27)
                {
                    payeeName2 = payeeName2.Substring(0, 27);
                }

                var response = new StandingOrderResponse();
                string message;

                LTAccount account;
                LTContact contact;

                // Uses the MODIFY_STANDING_ORDER transaction type, so the account is resolved for
                // the modify operation.
                GetContactAndAccount(contactId, accessType, bankCode, accountNumber, LTTransactionType.MODIFY_STANDING_ORDER, false, unterkontenmerkmal, hbciname, currency, out contact, out account);
                if (account == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";

                    return response;
                }

                // The request is filled the same way as in create, apart from ExecDay and the
                // added OrderID.
                var req = new ModifyStandingOrderRequest();

                req.Amount.Currency = currency;
                req.Amount.Value = amount;

                req.PayeeAcct.AcctNo = payeeAccountNumber;
                req.PayeeAcct.BankID.BankCode = payeeAccountBankCode;
                req.PayeeAcct.BankID.CountryCode = payeeAccountBankCountryCode;

                req.PayeeName_1 = payeeName1;
                req.PayeeName_2 = payeeName2;
                req.PaymentPurpose = paymentPurpose;
                req.TextKey = textKey;
                req.TextKeyExt = textKeyExtension;
                req.StandingOrder_Details.Execute_FirstTimeOn = new VirtualDate()
                {
                    Date = firstExecuteDate
                };
                req.StandingOrder_Details.LastScheduledDate = new VirtualDate()
                {
                    Date = lastScheduledDate
                };
                // executingDay is passed as given, even for weekly orders, and may be null;
                // nothing is derived from the date here.
                req.StandingOrder_Details.ExecDay = executingDay;

                // As in create, only the exact strings "monthly" and "weekly" set a time unit;
                // other values leave the request's initial one.
                if (timeUnit == "monthly")
                {
                    StandingOrder_Details.TimeUnits lttimeUnit = StandingOrder_Details.TimeUnits.monthly;
                    req.StandingOrder_Details.TimeUnit = lttimeUnit;
                }

                if (timeUnit == "weekly")
                {
                    StandingOrder_Details.TimeUnits lttimeUnit = StandingOrder_Details.TimeUnits.weekly;
                    req.StandingOrder_Details.TimeUnit = lttimeUnit;
                }

                // turnus is nullable here, so a null period length can be sent.
                req.StandingOrder_Details.PeriodLen = turnus;

                // OrderID names the standing order the bank should change.
                req.OrderID = orderID;

                // TAN medium and security function are stored on the account object before the
                // adapter call. The short overload sets them to empty strings.
                account.TanMedium = tanMedium;
                account.TanVerfahren = sicherheitsfunktion;

                // The adapter writes its text into message, which ResponseHelper combines with
                // bResp below.
                ModifyStandingOrderResponse bResp = GlobalAdapter.Instance.LtAdapter.ModifyStandingOrder(account, req, out message);

                // A modify can yield a new order ID, so both the new and the previous ID are
                // copied; both stay null when no response came back.
                response.OrderID = bResp?.OrderID;

                response.OrderID_Old = bResp?.OrderID_Old;

                // The object returned by FillResponseProperties replaces response, and its
                // ErrorOccured flag decides whether the adapter is reset.
                response = ResponseHelper.FillResponseProperties(bResp, message, response);

                // After a failed modify the shared adapter is reset.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }

                return response;
            }

            // Returned only when accountNumber or bankCode is "NotSet".
            return null;
        }

        /// <summary>
        /// Convenience overload that forwards every argument and passes string.Empty for both the
        /// TAN medium and the security function.
        /// </summary>
        public StandingOrderResponse CancelStandingOrder(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode, string payeeName1, string payeeName2, string payeeAccountBankCountryCode, List<string> paymentPurpose, string firstExecuteDate, string lastScheduledDate, int? executingDay, string timeUnit, int? turnus, string orderID, string textKey, string textKeyExtension, string unterkontenmerkmal, string hbciname)
        {
            return CancelStandingOrder(accessType, accountNumber, bankCode, contactId, currency, amount, payeeAccountNumber, payeeAccountBankCode, payeeName1, payeeName2, payeeAccountBankCountryCode, paymentPurpose, firstExecuteDate, lastScheduledDate, executingDay, timeUnit, turnus, orderID, textKey, textKeyExtension, unterkontenmerkmal, hbciname, string.Empty, string.Empty);
        }

        /// <summary>
        /// Cancels the standing order identified by orderID. The same order fields as for modify
        /// are sent along with the ID, and the response is mapped by ResponseHelper without order
        /// IDs.
        /// </summary>
        public StandingOrderResponse CancelStandingOrder(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string payeeAccountNumber, string payeeAccountBankCode, string payeeName1, string payeeName2, string payeeAccountBankCountryCode, List<string> paymentPurpose, string firstExecuteDate, string lastScheduledDate, int? executingDay, string timeUnit, int? turnus, string orderID, string textKey, string textKeyExtension, string unterkontenmerkmal, string hbciname, string tanMedium, string sicherheitsfunktion)
        {
            // If accountNumber or bankCode is "NotSet", the method returns null without contacting
            // the bank.
            if (accountNumber != "NotSet" && bankCode != "NotSet")
            {
                if (payeeName1.Length > 27)
                {
                    payeeName1 = payeeName1.Substring(0, 27);
                }

                if (payeeName2.Length > 27)
                {
                    payeeName2 = payeeName2.Substring(0, 27);
                }

                var response = new StandingOrderResponse();
                string message;

                LTAccount account;
                LTContact contact;

                // Uses the CANCEL_STANDING_ORDER transaction type, so the account is resolved for
                // the cancel operation.
                GetContactAndAccount(contactId, accessType, bankCode, accountNumber, LTTransactionType.CANCEL_STANDING_ORDER, false, unterkontenmerkmal, hbciname, currency, out contact, out account);
                if (account == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";

                    return response;
                }

                // The cancel request carries the complete order data, built with the same steps as
                // the modify request.
                var req = new CancelStandingOrderRequest();

                req.Amount.Currency = currency;
                req.Amount.Value = amount;

                req.PayeeAcct.AcctNo = payeeAccountNumber;
                req.PayeeAcct.BankID.BankCode = payeeAccountBankCode;
                req.PayeeAcct.BankID.CountryCode = payeeAccountBankCountryCode;

                req.PayeeName_1 = payeeName1;
                req.PayeeName_2 = payeeName2;
                req.PaymentPurpose = paymentPurpose;
                req.TextKey = textKey;
                req.TextKeyExt = textKeyExtension;
                req.StandingOrder_Details.Execute_FirstTimeOn = new VirtualDate()
                {
                    Date = firstExecuteDate
                };
                req.StandingOrder_Details.LastScheduledDate = new VirtualDate()
                {
                    Date = lastScheduledDate
                };
                // As in modify, executingDay is forwarded unchanged and may be null.
                req.StandingOrder_Details.ExecDay = executingDay;

                if (timeUnit == "monthly")
                {
                    StandingOrder_Details.TimeUnits lttimeUnit = StandingOrder_Details.TimeUnits.monthly;
                    req.StandingOrder_Details.TimeUnit = lttimeUnit;
                }

                if (timeUnit == "weekly")
                {
                    StandingOrder_Details.TimeUnits lttimeUnit = StandingOrder_Details.TimeUnits.weekly;
                    req.StandingOrder_Details.TimeUnit = lttimeUnit;
                }

                req.StandingOrder_Details.PeriodLen = turnus;

                // OrderID names the standing order the bank should cancel.
                req.OrderID = orderID;


                account.TanMedium = tanMedium;
                account.TanVerfahren = sicherheitsfunktion;

                // The adapter writes its text into message, which ResponseHelper combines with
                // bResp below.
                CancelStandingOrderResponse bResp = GlobalAdapter.Instance.LtAdapter.CancelStandingOrder(account, req, out message);

                // No order IDs are copied for a cancel; the response holds only what
                // FillResponseProperties sets.
                response = ResponseHelper.FillResponseProperties(bResp, message, response);

                // After a failed cancel the shared adapter is reset.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }

                return response;
            }

            // Returned only when accountNumber or bankCode is "NotSet".
            return null;
        }

    }
}
