/*
 * Converts responses from the LetsTrade library into the proxy's own response types.
 * FillResponseProperties copies status, any error report and bank info onto a response object the
 * caller passes in, and it resets contact security through the GlobalAdapter singleton when an
 * error is detected. GetLTAccountTypeByID turns numeric account-type codes into LTAccountType
 * values and logs codes it cannot map. The two Map methods build standing-order and
 * postdated-remittance lists, copying every account and bank field and adding SEPA fields when a
 * Descriptor is present. All methods are static, keep no state of their own and need no call
 * order.
 */
using System;
using System.Collections.Generic;
using Rendazo.LetsTrade;
using System.Reflection;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.DalraNex.LetsTrade.Constanten.Types;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.LetsTrade.Types.BaseTypes;
using OutstandingPostdatedSingRemittResponse = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.OutstandingPostdatedSingRemittResponse;
using AllStandingOrdersResponse = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.AllStandingOrdersResponse;
using Instruction = Rendazo.DalraNex.LetsTrade.Constanten.Types.Instruction;
using Account = Rendazo.DalraNex.LetsTrade.Constanten.Types.Account;
using Amount = Rendazo.DalraNex.LetsTrade.Constanten.Types.Amount;

namespace Rendazo.DalraNex.LetsTrade.Proxy.Helper
{
    /// <summary>
    /// Stateless static helpers; the only shared state they touch is GlobalAdapter.Instance, which
    /// supplies logging, logging permission and the contact manager.
    /// </summary>
    public class ResponseHelper
    {
        /// <summary>
        /// Fills and returns the same baseResponse instance, so baseResponse must be non-null. When
        /// response is null, only Message (taken from the message argument) and ErrorOccured (true)
        /// are set. Otherwise the result fields come from response, and the error report and bank
        /// info are copied depending on the outcome.
        /// </summary>
        public static T FillResponseProperties<T>(TransactionResponse response, string message, T baseResponse) where T : BaseResponse
        {
            // Only a null response or one of these three result codes counts as an error, and
            // RC_WARNING is included. Any other TransResult, including null or an empty string, is
            // treated as success.
            var errorOccured = response == null
                               || response.TransResult == "RC_USER_CANCELLED"
                               || response.TransResult == "RC_ERROR"
                               || response.TransResult == "RC_WARNING";

            if (response != null)
            {
                baseResponse.Message = response.Message;
                baseResponse.SecurityID = response.SecurityID;
                baseResponse.TransResult = response.TransResult;

                // The error report is copied only when present. ContactInformation and
                // Instructions are read without null checks, so both are expected whenever
                // ErrorReportReply is set.
                if (response.ErrorReportReply != null)
                {

                    var person = new Person()
                    {
                        City = response.ErrorReportReply.ContactInformation.City,
                        CustomerNumber = response.ErrorReportReply.ContactInformation.CustomerNumber,
                        EMailAdress = response.ErrorReportReply.ContactInformation.EMailAdress,
                        Fax = response.ErrorReportReply.ContactInformation.Fax,
                        Name = response.ErrorReportReply.ContactInformation.Name,
                        PostCode = response.ErrorReportReply.ContactInformation.PostCode,
                        Street = response.ErrorReportReply.ContactInformation.Street,
                        Telephone = response.ErrorReportReply.ContactInformation.Telephone,
                        URL = response.ErrorReportReply.ContactInformation.URL
                    };

                    var instructions = new List<Instruction>();
                    // Numbering is 1-based and advances for every instruction, including ones with
                    // empty LongText. Each number therefore matches the instruction's position in
                    // the list, even when some numbers are never printed.
                    var counter = 1;
                    foreach (var instruction in response.ErrorReportReply.Instructions)
                    {
                        var inst = new Instruction()
                        {
                            Activity = instruction.Activity,
                            Command = instruction.Command,
                                
                        };

                        var longText = instruction.LongText;
                        if(!string.IsNullOrEmpty(longText))
                        {
                            // "->" is swapped for a placeholder first so that its '>' is not
                            // turned into ']'. Angle brackets then become square brackets, and the
                            // placeholder is restored last. Example for the third instruction, "a
                            // -> <b>": first "a PfeilNachRechts <b>", then "a PfeilNachRechts
                            // [b]", giving "3. a -> [b]".
                            longText = string.Format("{0}. ", counter) + instruction.LongText.
                               Replace("->", "PfeilNachRechts").Replace("<", "[").Replace(">", "]").Replace("PfeilNachRechts", "->");
                        }
                            
                        // A null or empty LongText is stored unchanged, without a number prefix.
                        inst.LongText = longText;

                        inst.PossibleReason = instruction.PossibleReason;
                        inst.ShortText = instruction.ShortText;

                        instructions.Add(inst);
                        counter++;
                    }


                    // Both Message and ErrorMessage take the report's ErrorMessage, and the
                    // rebuilt contact and instruction list replace the library objects.
                    var errorReplyInfo = new LTErrorReportReply()
                    {
                        BucketID = response.ErrorReportReply.BucketID,
                        ContactInformation = person,
                        ErrorMessage = response.ErrorReportReply.ErrorMessage,
                        Instructions = instructions,
                        Message = response.ErrorReportReply.ErrorMessage,
                        NeedLogFiles = response.ErrorReportReply.NeedLogFiles,
                        ReportID = response.ErrorReportReply.ReportID,
                        TrackingID = response.ErrorReportReply.TrackingID
                    };

                    baseResponse.ErrorReportReply = errorReplyInfo;
                }
            }
            else
            {
                baseResponse.Message = message;
            }

            if (errorOccured)
            {
                // Runs for every error case, including a null response, after any error report has
                // already been copied.
                GlobalAdapter.Instance.LtAdapter.ContactManager.ResetContactsSecurity();
            }

            // Reaching this branch means response is non-null, so its members can be read.
            // InfoList is enumerated without a null check, and on error UsedTAN and the info
            // bucket are left untouched.
            if (!errorOccured)
            {
                var infoBucket = new List<TransactionResponseBankInfo>();
                foreach (var info in response.InfoList)
                {
                    infoBucket.Add( new TransactionResponseBankInfo()
                    {
                        InfoDate = info.InfoDate,
                        Message = info.Message,
                        SourceName = info.SourceName,
                        SourceType = info.SourceType,
                        Subject = info.Subject,
                        Valid = info.Valid
                    });
                }

                baseResponse.UsedTAN = response.UsedTAN;
                baseResponse.TransactionResponseBankInfoBucket = infoBucket;
            }

            // Set on every path, so callers can always rely on this flag rather than inspecting
            // TransResult.
            baseResponse.ErrorOccured = errorOccured;

            return baseResponse;
        }

        /// <summary>
        /// A null code logs an error and returns Unknown. Codes 104, 203 and 205 jump to the
        /// default branch, so they are logged like any unlisted code. For example, 999 logs
        /// "Kontotyp(999) = Unknown". Code 402 returns Unknown without logging, and 301 and 302
        /// both map to CreditCard.
        /// </summary>
        public static LTAccountType GetLTAccountTypeByID(
            int? kontotyp)
        {
            if (!kontotyp.HasValue)
            {
                // The method name and declaring type are read through reflection so that the log
                // line identifies its source. CanLog is passed along, which leaves the decision to
                // the logging service.
                GlobalAdapter.Instance.LoggingService.Log(Rendazo.ApplicationModel.Contracts.Category.Error,
                    string.Format("{0} in {1}: Kontotyp==null", MethodInfo.GetCurrentMethod().Name,
                    MethodInfo.GetCurrentMethod().DeclaringType), GlobalAdapter.Instance.CanLog);
                return LTAccountType.Unknown;
            }
            switch (kontotyp)
            {
                case 101:
                    return LTAccountType.CheckingAccount;
                case 102:
                    return LTAccountType.SavingsAccounts;
                case 103:
                    return LTAccountType.FixedTermDeposit;
                case 104:
                    // Shares the default branch's logging so that this code is reported as unknown
                    // rather than dropped silently.
                    goto default;
                case 105:
                    return LTAccountType.TermDepositAccount;
                case 106:
                    return LTAccountType.LoanAccount;
                case 201:
                    return LTAccountType.Loan;
                case 202:
                    return LTAccountType.Mortgage;
                case 203:
                    goto default;
                case 204:
                    return LTAccountType.HousingSavingsLoan;
                case 205:
                    goto default;
                case 206:
                    return LTAccountType.RevolvingCredit;
                case 301:
                    return LTAccountType.CreditCard;
                case 302:
                    return LTAccountType.CreditCard;
                case 303:
                    return LTAccountType.LifeInsurance;
                case 304:
                    return LTAccountType.Exchange;
                case 401:
                    return LTAccountType.Deposit;
                case 402:
                    // Unlike the default branch, this known code yields Unknown without writing a
                    // log entry.
                    return LTAccountType.Unknown;
                case 501:
                    return LTAccountType.Portfolio;
                case 601:
                    return LTAccountType.OverdraftAccount;
                default:
                    GlobalAdapter.Instance.LoggingService.Log(Rendazo.ApplicationModel.Contracts.Category.Error,
                        string.Format("{0} in {1}: Kontotyp({2}) = Unknown", MethodInfo.GetCurrentMethod().Name,
                        MethodInfo.GetCurrentMethod().DeclaringType, kontotyp.Value), GlobalAdapter.Instance.CanLog);
                    return LTAccountType.Unknown;
            }

        }

        /// <summary>
        /// Builds a new AllStandingOrdersResponse from the library response. Unlike
        /// FillResponseProperties, it sets no Message, TransResult or ErrorOccured; only the
        /// orders, UsedTAN and bank info are filled. InfoList, StandingOrders and every nested
        /// account, bank and detail object are dereferenced directly, so all must be non-null.
        /// </summary>
        public static AllStandingOrdersResponse MapAllStandingOrdersResponse(AllSEPAStandingOrdersResponse ltResponse)
        {
            var response = new AllStandingOrdersResponse();

            var infoBucket = new List<TransactionResponseBankInfo>();
            foreach (var info in ltResponse.InfoList)
            {
                infoBucket.Add(new TransactionResponseBankInfo()
                {
                    InfoDate = info.InfoDate,
                    Message = info.Message,
                    SourceName = info.SourceName,
                    SourceType = info.SourceType,
                    Subject = info.Subject,
                    Valid = info.Valid
                });
            }

                // Declared outside the loop but reset at the start of each iteration.
                var timeUnit = Constanten.TimeUnits.Month;

            {
                var orders = new List<TransactionResponseAllStandingOrders>();
                foreach (var standingOrder in ltResponse.StandingOrders)
                {
                    // The reset keeps a Week value from the previous order from carrying over to
                    // the next one.
                    timeUnit = Constanten.TimeUnits.Month;
                    // Only Week is mapped explicitly; every other source time unit becomes Month.
                    if (standingOrder.SEPAStandingOrder_Details.TimeUnit == StandingOrder_Details.TimeUnits.Week)
                    {
                        timeUnit = Constanten.TimeUnits.Week;
                    }

                    // Each order starts as non-SEPA. ExecuteFirstTimeOn and LastScheduledDate keep
                    // only the date part, dropping the time of day. The icons are cast to
                    // System.Drawing.Icon, and Deletable is copied from the source's Deleteable.
                    var order = new TransactionResponseAllStandingOrders()
                    {
                        IsSepa = false,
                        Amount = new Amount(standingOrder.Amount.Value, standingOrder.Amount.Currency),
                        Changeable = standingOrder.Changeable,
                        Deletable = standingOrder.Deleteable,
                        Interruptable = standingOrder.Interruptable,
                        OrderID = standingOrder.OrderID,
                        PayeeName1 = standingOrder.PayeeName_1,
                        PayeeName2 = standingOrder.PayeeName_2,
                        PaymentPurpose = standingOrder.PaymentPurpose,
                        ScheduledDate = standingOrder.ScheduledDate,
                        TextKey = standingOrder.TextKey,
                        TextKeyExtension = standingOrder.TextKeyExt,
                        Details = new Constanten.Types.StandingOrderDetails()
                        {
                            ExecuteFirstTimeOn = standingOrder.SEPAStandingOrder_Details.Execute_FirstTimeOn.Date,
                            ExecutingDay = standingOrder.SEPAStandingOrder_Details.ExecDay,
                            LastScheduledDate = standingOrder.SEPAStandingOrder_Details.LastScheduledDate.Date,
                            PeriodLength = standingOrder.SEPAStandingOrder_Details.PeriodLen,
                            TimeUnit = timeUnit
                        },

                        OrderingCustAccount = new Account()
                        {
                            AccountNumber = standingOrder.OrderingCustAcct.AcctNo,
                            BIC = standingOrder.OrderingCustAcct.BIC,
                            IBAN = standingOrder.OrderingCustAcct.IBAN,
                            SubAccountCharacteristic = standingOrder.OrderingCustAcct.SubAccountCharacteristic,
                            BankID = new BankItem()
                            {
                                BankCode = standingOrder.OrderingCustAcct.BankID.BankCode,
                                BankID = standingOrder.OrderingCustAcct.BankID.BankID,
                                Bankname = standingOrder.OrderingCustAcct.BankID.Bankname,
                                BLZ = standingOrder.OrderingCustAcct.BankID.BLZ,
                                CountryCode = standingOrder.OrderingCustAcct.BankID.CountryCode,
                                FullName = standingOrder.OrderingCustAcct.BankID.FullName,
                                IconID = standingOrder.OrderingCustAcct.BankID.IconID,
                                LargeIcon = (System.Drawing.Icon)standingOrder.OrderingCustAcct.BankID.LargeIcon,
                                Name = standingOrder.OrderingCustAcct.BankID.Name,
                                Ort = standingOrder.OrderingCustAcct.BankID.Ort,
                                PLZ = standingOrder.OrderingCustAcct.BankID.PLZ,
                                SmallIcon = (System.Drawing.Icon)standingOrder.OrderingCustAcct.BankID.SmallIcon,
                                Currency = standingOrder.OrderingCustAcct.BankID.Waehrung,
                                Web = standingOrder.OrderingCustAcct.BankID.WEB
                            }
                        },

                        PayeeAccount = new Account()
                        {
                            AccountNumber = standingOrder.PayeeAcct.AcctNo,
                            BIC = standingOrder.PayeeAcct.BIC,
                            IBAN = standingOrder.PayeeAcct.IBAN,
                            SubAccountCharacteristic = standingOrder.PayeeAcct.SubAccountCharacteristic,
                            BankID = new BankItem()
                            {
                                BankCode = standingOrder.PayeeAcct.BankID.BankCode,
                                BankID = standingOrder.PayeeAcct.BankID.BankID,
                                Bankname = standingOrder.PayeeAcct.BankID.Bankname,
                                BLZ = standingOrder.PayeeAcct.BankID.BLZ,
                                CountryCode = standingOrder.PayeeAcct.BankID.CountryCode,
                                FullName = standingOrder.PayeeAcct.BankID.FullName,
                                IconID = standingOrder.PayeeAcct.BankID.IconID,
                                LargeIcon = (System.Drawing.Icon)standingOrder.PayeeAcct.BankID.LargeIcon,
                                Name = standingOrder.PayeeAcct.BankID.Name,
                                Ort = standingOrder.PayeeAcct.BankID.Ort,
                                PLZ = standingOrder.PayeeAcct.BankID.PLZ,
                                SmallIcon = (System.Drawing.Icon)standingOrder.PayeeAcct.BankID.SmallIcon,
                                Currency = standingOrder.PayeeAcct.BankID.Waehrung,
                                Web = standingOrder.PayeeAcct.BankID.WEB
                            }
                        }
                    };

                    // A non-empty Descriptor marks the order as SEPA. The pain information is then
                    // serialized and the SEPA-only fields are copied. Without a Descriptor these
                    // fields keep their defaults and IsSepa stays false.
                    if (!string.IsNullOrEmpty(standingOrder.Descriptor))
                    {
                        order.IsSepa = true;
                        order.PainMessage = SEPAPainInformation.Serialize(standingOrder.SepaPainInformation);
                        order.Descriptor = standingOrder.Descriptor;
                        order.EndToEndId = standingOrder.EndToEndId;
                        order.OrderName = standingOrder.OrderName;
                        order.SepaPurpose = standingOrder.SEPAPurpose;
                    }

                    orders.Add(order);
                }

                // The list is assigned only after every order has been mapped; an exception during
                // mapping leaves the response unreturned.
                response.ResponseAllStandingOrdersBucket = orders;

                response.UsedTAN = ltResponse.UsedTAN;
                response.TransactionResponseBankInfoBucket = infoBucket;
                return response;
                
            }

        }

        /// <summary>
        /// Follows the same pattern as MapAllStandingOrdersResponse, but for one-off postdated
        /// remittances. No schedule details or time-unit mapping are involved, and no error or
        /// status fields are set. Every nested account and bank object is read without null checks.
        /// </summary>
        public static OutstandingPostdatedSingRemittResponse MapAllPostdatedSEPASingRemittResponse(OutstandingPostdatedSEPASingRemittResponse ltResponse)
        {
            var response = new OutstandingPostdatedSingRemittResponse();

            var infoBucket = new List<TransactionResponseBankInfo>();
            foreach (var info in ltResponse.InfoList)
            {
                infoBucket.Add(new TransactionResponseBankInfo()
                {
                    InfoDate = info.InfoDate,
                    Message = info.Message,
                    SourceName = info.SourceName,
                    SourceType = info.SourceType,
                    Subject = info.Subject,
                    Valid = info.Valid
                });
            }

            {
                var orders = new List<TransactionResponsePostdatedSingRemitt>();
                foreach (var remittance in ltResponse.PostdatedSingRemitts)
                {
                    var order = new TransactionResponsePostdatedSingRemitt()
                    {
                        IsSepa = false,
                        Amount = new Amount(remittance.Amount.Value, remittance.Amount.Currency),
                        OrderID = remittance.OrderID,
                        OrderingAccount = new Account()
                        {
                            AccountNumber = remittance.OrderingCustAcct.AcctNo,
                            BankID = new BankItem()
                            {
                                BankCode = remittance.OrderingCustAcct.BankID.BankCode,
                                BankID = remittance.OrderingCustAcct.BankID.BankID,
                                Bankname = remittance.OrderingCustAcct.BankID.Bankname,
                                BLZ = remittance.OrderingCustAcct.BankID.BLZ,
                                CountryCode = remittance.OrderingCustAcct.BankID.CountryCode,
                                FullName = remittance.OrderingCustAcct.BankID.FullName,
                                IconID = remittance.OrderingCustAcct.BankID.IconID,
                                LargeIcon = (System.Drawing.Icon)remittance.OrderingCustAcct.BankID.LargeIcon,
                                Name = remittance.OrderingCustAcct.BankID.Name,
                                Ort = remittance.OrderingCustAcct.BankID.Ort,
                                PLZ = remittance.OrderingCustAcct.BankID.PLZ,
                                SmallIcon = (System.Drawing.Icon)remittance.OrderingCustAcct.BankID.SmallIcon,
                                Currency = remittance.OrderingCustAcct.BankID.Waehrung,
                                Web = remittance.OrderingCustAcct.BankID.WEB
                            },
                            BIC = remittance.OrderingCustAcct.BIC,
                            IBAN = remittance.OrderingCustAcct.IBAN,
                            SubAccountCharacteristic = remittance.OrderingCustAcct.SubAccountCharacteristic
                        },
                        PayeeAccount = new Account()
                        {
                            AccountNumber = remittance.PayeeAcct.AcctNo,
                            BankID = new BankItem()
                            {
                                BankCode = remittance.PayeeAcct.BankID.BankCode,
                                BankID = remittance.PayeeAcct.BankID.BankID,
                                Bankname = remittance.PayeeAcct.BankID.Bankname,
                                BLZ = remittance.PayeeAcct.BankID.BLZ,
                                CountryCode = remittance.PayeeAcct.BankID.CountryCode,
                                FullName = remittance.PayeeAcct.BankID.FullName,
                                IconID = remittance.PayeeAcct.BankID.IconID,
                                LargeIcon = (System.Drawing.Icon)remittance.PayeeAcct.BankID.LargeIcon,
                                Name = remittance.PayeeAcct.BankID.Name,
                                Ort = remittance.PayeeAcct.BankID.Ort,
                                PLZ = remittance.PayeeAcct.BankID.PLZ,
                                SmallIcon = (System.Drawing.Icon)remittance.PayeeAcct.BankID.SmallIcon,
                                Currency = remittance.PayeeAcct.BankID.Waehrung,
                                Web = remittance.PayeeAcct.BankID.WEB
                            },
                            BIC = remittance.PayeeAcct.BIC,
                            IBAN = remittance.PayeeAcct.IBAN,
                            SubAccountCharacteristic = remittance.PayeeAcct.SubAccountCharacteristic
                        },
                        PayeeName1 = remittance.PayeeName_1,
                        PayeeName2 = remittance.PayeeName_2,
                        PaymentPurpose = remittance.PaymentPurpose,
                        ScheduledDate = remittance.ScheduledDate,
                        TextKey = remittance.TextKey,
                        TextKeyExtension = remittance.TextKeyExt
                    };

                    // The same SEPA rule applies: a non-empty Descriptor sets IsSepa and fills the
                    // serialized pain message plus the SEPA-only fields.
                    if(!string.IsNullOrEmpty(remittance.Descriptor))
                    {
                        order.IsSepa = true;
                        order.PainMessage = SEPAPainInformation.Serialize(remittance.SepaPainInformation);
                        order.Descriptor = remittance.Descriptor;
                        order.EndToEndId = remittance.EndToEndId;
                        order.OrderName = remittance.OrderName;
                        order.SepaPurpose = remittance.SEPAPurpose;
                    }
                    orders.Add(order);
                }

                // Mapped orders keep the source order, and UsedTAN plus the info bucket are copied
                // unconditionally.
                response.ResponsePostdatedSignRemittBucket = orders;

                response.UsedTAN = ltResponse.UsedTAN;
                response.TransactionResponseBankInfoBucket = infoBucket;
                return response;
                
            }

        }
    }
}
