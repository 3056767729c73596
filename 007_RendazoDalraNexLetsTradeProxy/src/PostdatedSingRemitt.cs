/*
 * Wraps a banking adapter reached through the shared GlobalAdapter.Instance to list, create,
 * modify and cancel postdated single remittances for one ordering account. Each public operation
 * first rejects the "NotSet" sentinel for account number or bank code by returning null. It then
 * resolves the adapter account, either by scanning all contacts or through GetContactAndAccount,
 * and returns an error response with "LTAccount nicht vorhanden" when no account is found.
 * Otherwise it copies its inputs into an adapter request, calls the matching LtAdapter method and
 * turns the outcome into a response object. Adapter state is shared: create, modify and cancel
 * call Reset before every request and again when the response reports an error, while the listing
 * resets only on a bank change or a failed call.
 */
using Rendazo.LetsTrade.Types.Requests;
using System;
using System.Collections.Generic;
using Rendazo.DalraNex.LetsTrade.Constanten.Types;
using Rendazo.DalraNex.LetsTrade.Constanten;
using Account = Rendazo.DalraNex.LetsTrade.Constanten.Types.Account;
using Bank = Rendazo.LetsTrade.Types.BaseTypes.Bank;
using Amount = Rendazo.DalraNex.LetsTrade.Constanten.Types.Amount;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Contracts;
using TransactionResponseBankInfo = Rendazo.DalraNex.LetsTrade.Constanten.Types.TransactionResponseBankInfo;
using TransactionResponsePostdatedSingRemitt = Rendazo.DalraNex.LetsTrade.Constanten.Types.TransactionResponsePostdatedSingRemitt;
using BankItem = Rendazo.DalraNex.LetsTrade.Constanten.Types.BankItem;
using System.Linq;
using Rendazo.DalraNex.LetsTrade.Proxy.Helper;
using AccessType = Rendazo.DalraNex.LetsTrade.Constanten.AccessType;

namespace Rendazo.DalraNex.LetsTrade.Proxy
{
    /// <summary>
    /// Implements IPostdatedSingRemitt on top of ProxyBase and declares no fields of its own, so
    /// all session state used between calls lives in GlobalAdapter.Instance. The shorter create,
    /// modify and cancel overloads forward to the fullest one with String.Empty for TAN medium and
    /// security function.
    /// </summary>
    public class PostdatedSingRemitt : ProxyBase, IPostdatedSingRemitt
    {
        /// <summary>
        /// Fetches the outstanding postdated remittances of one account for startDate to endDate,
        /// limited to maxNoOfEntries, and maps them into contract types. Most parameters only
        /// describe the ordering account's bank inside the request. The method returns null when
        /// account number or bank code is "NotSet", an error response when no account is found, and
        /// otherwise a response whose ErrorOccured tells whether the adapter call failed or was
        /// cancelled.
        /// </summary>
        public OutstandingPostdatedSingRemittResponse GetOuststandingPostdatedSingRemitt(AccessType accessType, string accountNumber, string bankCode, string currency, DateTime startDate, DateTime endDate, int maxNoOfEntries, string bankName, int bankID, string blz, string countryCode, string fullName, int iconID, System.Drawing.Icon largeIcon, System.Drawing.Icon smallIcon, string name, string location, string plz, string web, string bankIdentityCode, string bankIBANCode, string accountSubAccountCharacteristic, string scrollReferenz, string contactId, string unterkontenmerkmal, string hbciName)
        {
            // Both values must differ from the literal "NotSet". For example, accountNumber
            // "NotSet" with any bank code skips all work, and the method returns null rather than
            // an error response, so callers must handle a null result.
            if (accountNumber != "NotSet" && bankCode != "NotSet")
            {
                OutstandingPostdatedSingRemittResponse response = new OutstandingPostdatedSingRemittResponse();                
                // The adapter session is reset only when the caller switches banks, so consecutive
                // listings against the same bank code reuse the existing session. After a switch
                // the new code is stored, and the next call with that code skips the reset.
                if (GlobalAdapter.Instance.CurrentBankCode != bankCode)
                {
                    GlobalAdapter.Instance.Reset();
                    GlobalAdapter.Instance.CurrentBankCode = bankCode;
                }
                // Set to true when the adapter result is missing or signals cancellation or error.
                // It then drives both the session reset and the final ErrorOccured flag.
                var doDisconnect = false;

                var message = ""; 
                Rendazo.LetsTrade.LTAccount selectedAccount;
                Rendazo.LetsTrade.LTContact contact;


                // Resolves contact and account for the listing transaction type, passing
                // unterkontenmerkmal, hbciName and currency on to the lookup. Only the account
                // output is used afterwards.
                GetContactAndAccount(contactId, accessType, bankCode, accountNumber, Rendazo.LetsTrade.LTTransactionType.GetPostdSingRemitt, false, unterkontenmerkmal, hbciName, currency, out contact, out selectedAccount);

                // When no account is found, no adapter call is made and no reset happens. The
                // response carries the fixed message "LTAccount nicht vorhanden" with ErrorOccured
                // true.
                if (selectedAccount == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";
                    return response;
                }

                // Date range and entry limit are passed on unchanged. Nothing here checks that
                // startDate precedes endDate or that maxNoOfEntries is positive.
                var request = new Rendazo.LetsTrade.Types.Requests.OutstandingPostdatedSingRemittRequest();
                request.EndDate = endDate;
                request.MaxNo_Entries = maxNoOfEntries;
                request.StartDate = startDate;

                // The account number sent is the resolved account's Kontonummer, not the
                // accountNumber argument. The bank details come entirely from the caller's
                // parameters, with currency stored as the bank's Waehrung and scrollReferenz
                // passed on as ScrollRef.
                request.OrderingCustAcct = new Rendazo.LetsTrade.Types.BaseTypes.Account();
                request.OrderingCustAcct.AcctNo = selectedAccount.Kontonummer;
                request.OrderingCustAcct.BankID = new Rendazo.LetsTrade.Types.BaseTypes.Bank();
                request.OrderingCustAcct.BankID.BankCode = bankCode;
                request.OrderingCustAcct.BankID.Bankname = bankName;
                request.OrderingCustAcct.BankID.BankID = bankID;
                request.OrderingCustAcct.BankID.BLZ = blz;
                request.OrderingCustAcct.BankID.CountryCode = countryCode;
                request.OrderingCustAcct.BankID.FullName = fullName;
                request.OrderingCustAcct.BankID.IconID = iconID;
                request.OrderingCustAcct.BankID.LargeIcon = largeIcon;
                request.OrderingCustAcct.BankID.Name = name;
                request.OrderingCustAcct.BankID.Ort = location;
                request.OrderingCustAcct.BankID.PLZ = plz;
                request.OrderingCustAcct.BankID.SmallIcon = smallIcon;
                request.OrderingCustAcct.BankID.Waehrung = currency;
                request.OrderingCustAcct.BankID.WEB = web;
                request.OrderingCustAcct.BIC = bankIdentityCode;
                request.OrderingCustAcct.IBAN = bankIBANCode;
                request.OrderingCustAcct.SubAccountCharacteristic = accountSubAccountCharacteristic;
                request.ScrollRef = scrollReferenz;

                // The adapter also returns text through the out parameter message. Only the result
                // object's own Message is copied into the response below.
                var transResult = GlobalAdapter.Instance.LtAdapter.OutstandingPostdatedSingRemitt(selectedAccount, request, out message);

                // There are three failure signals: a null result, TransResult "RC_USER_CANCELLED"
                // or TransResult "RC_ERROR". Any other TransResult string, including an unknown
                // one, counts as success, and its lists are mapped.
                if (transResult == null || transResult.TransResult == "RC_USER_CANCELLED" || transResult.TransResult == "RC_ERROR")
                {
                    doDisconnect = true;
                }

                // Message, SecurityID and TransResult are copied whenever a result exists, so a
                // call ending with "RC_ERROR" still reports the bank's message. With a null result
                // these properties keep their defaults.
                if (transResult != null)
                {
                    response.Message = transResult.Message;
                    response.SecurityID = transResult.SecurityID;
                    response.TransResult = transResult.TransResult;
                }

                // Resetting after a failure makes the next call start a fresh session, even if it
                // uses the same bank code.
                if (doDisconnect)
                {
                    GlobalAdapter.Instance.Reset();
                }

                // Reached only with a non-null result, because a null result already set
                // doDisconnect. That is why transResult can be read here without a null check.
                if (!doDisconnect)
                {
                    List<TransactionResponseBankInfo> infoBucket = new List<TransactionResponseBankInfo>();
                    // Each bank info entry is copied field by field into the contract type. An
                    // empty InfoList yields an empty list rather than null.
                    foreach (var info in transResult.InfoList)
                    {
                        infoBucket.Add(new TransactionResponseBankInfo
                        {
                            InfoDate = info.InfoDate,
                            Message = info.Message,
                            SourceName = info.SourceName,
                            SourceType = info.SourceType,
                            Subject = info.Subject,
                            Valid = info.Valid,
                        });
                    }
                    var transResponseRemittBucket = new List<TransactionResponsePostdatedSingRemitt>();
                    // Each remittance becomes a contract object holding two full account copies,
                    // ordering and payee. Several names change on the way: Waehrung becomes
                    // Currency, WEB becomes Web, PayeeName_1 and PayeeName_2 become PayeeName1 and
                    // PayeeName2, and TextKeyExt becomes TextKeyExtension. Every nested account
                    // and BankID must be non-null, or the mapping throws.
                    foreach (var remitt in transResult.PostdatedSingRemitts)
                    {
                        // The amount is rebuilt through the Amount constructor from value and
                        // currency. For example, a value of 150.00 in "EUR" becomes new
                        // Amount(150.00, "EUR").
                        var remittResult = new TransactionResponsePostdatedSingRemitt
                        {
                            Amount = new Amount(remitt.Amount.Value, remitt.Amount.Currency),
                            OrderID = remitt.OrderID,
                            OrderingAccount = new Account
                                {
                                    AccountNumber = remitt.OrderingCustAcct.AcctNo,
                                    BankID = new BankItem
                                        {                                            
                                            BankCode = remitt.OrderingCustAcct.BankID.BankCode,
                                            BankID = remitt.OrderingCustAcct.BankID.BankID,
                                            Bankname = remitt.OrderingCustAcct.BankID.Bankname,
                                            BLZ = remitt.OrderingCustAcct.BankID.BLZ,
                                            CountryCode = remitt.OrderingCustAcct.BankID.CountryCode,
                                            FullName = remitt.OrderingCustAcct.BankID.FullName,
                                            IconID = remitt.OrderingCustAcct.BankID.IconID,
                                            LargeIcon = remitt.OrderingCustAcct.BankID.LargeIcon,
                                            Name = remitt.OrderingCustAcct.BankID.Name,
                                            Ort = remitt.OrderingCustAcct.BankID.Ort,
                                            PLZ = remitt.OrderingCustAcct.BankID.PLZ,
                                            SmallIcon = remitt.OrderingCustAcct.BankID.SmallIcon,
                                            Currency = remitt.OrderingCustAcct.BankID.Waehrung,
                                            Web = remitt.OrderingCustAcct.BankID.WEB
                                        },
                                    BIC = remitt.OrderingCustAcct.BIC,
                                    IBAN = remitt.OrderingCustAcct.IBAN,
                                    SubAccountCharacteristic = remitt.OrderingCustAcct.SubAccountCharacteristic
                                },
                            PayeeAccount = new Account
                                {
                                    AccountNumber = remitt.PayeeAcct.AcctNo,
                                    BankID = new BankItem
                                    {                                        
                                        BankCode = remitt.PayeeAcct.BankID.BankCode,
                                        BankID = remitt.PayeeAcct.BankID.BankID,
                                        Bankname = remitt.PayeeAcct.BankID.Bankname,
                                        BLZ = remitt.PayeeAcct.BankID.BLZ,
                                        CountryCode = remitt.PayeeAcct.BankID.CountryCode,
                                        FullName = remitt.PayeeAcct.BankID.FullName,
                                        IconID = remitt.PayeeAcct.BankID.IconID,
                                        LargeIcon = remitt.PayeeAcct.BankID.LargeIcon,
                                        Name = remitt.PayeeAcct.BankID.Name,
                                        Ort = remitt.PayeeAcct.BankID.Ort,
                                        PLZ = remitt.PayeeAcct.BankID.PLZ,
                                        SmallIcon = remitt.PayeeAcct.BankID.SmallIcon,
                                        Currency = remitt.PayeeAcct.BankID.Waehrung,
                                        Web = remitt.PayeeAcct.BankID.WEB
                                    },
                                    BIC = remitt.PayeeAcct.BIC,
                                    IBAN = remitt.PayeeAcct.IBAN,
                                    SubAccountCharacteristic = remitt.PayeeAcct.SubAccountCharacteristic
                                },
                            PayeeName1 = remitt.PayeeName_1,
                            PayeeName2 = remitt.PayeeName_2,
                            PaymentPurpose = remitt.PaymentPurpose,
                            ScheduledDate = remitt.ScheduledDate,
                            TextKey = remitt.TextKey,
                            TextKeyExtension = remitt.TextKeyExt
                        };
                        transResponseRemittBucket.Add(remittResult);
                    }

                    // The remittance list, UsedTAN and the info list are set only on success. On
                    // failure the response keeps whatever defaults its constructor gives these
                    // properties.
                    response.ResponsePostdatedSignRemittBucket = transResponseRemittBucket;
                    response.UsedTAN = transResult.UsedTAN;
                    response.TransactionResponseBankInfoBucket = infoBucket;

                }

                // ErrorOccured mirrors doDisconnect. For example, TransResult "RC_USER_CANCELLED"
                // yields ErrorOccured true while the bank message is still set.
                response.ErrorOccured = doDisconnect;
                return response;
            }
            // Sentinel case: no lookup, no adapter call and no reset, only a null result.
            return null;
        }

        /// <summary>
        /// Legacy create overload without hbciName. It finds the account by scanning every contact
        /// for a matching account number and bank code instead of calling GetContactAndAccount. It
        /// also sets no TAN medium or security function on the account, and its Obsolete attribute
        /// points callers to the overload with hbciName.
        /// </summary>
        [Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.62 ! Für neuere Versionen Variante mit hbciName als Parameter benutzen!")]
        public PostdatedSingRemittResponse CreatePostdatedSingRemitt(AccessType accessType, string accountNumber, string bankCode, string contactID, decimal amount, string countryCode, string currency, string subAccountCharacteristic, string payeeAccountNumber, string payeeAccountBankCode, string payeeAccountBankCountryCode, string payeeName1, string payeeName2, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose, string textKey, string textKeyExtension, string orderID, DateTime scheduledDate)
        {
            // Debug log of the incoming parameters, written before the sentinel check so rejected
            // calls are logged too. paymentPurpose is concatenated as the list object itself, not
            // its entries.
            GlobalAdapter.Instance.LoggingService.Log(Rendazo.ApplicationModel.Contracts.Category.Debug, "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SetupStandingOrder \n \t-- Method: CreateSetupStandingOrder \n\t\t--- Parameter: \n\t\t\t---- Access "
                                                      + accessType + "\n\t\t\t---- accNr " + accountNumber + "\n\t\t\t---- bankCode " + bankCode + "\n\t\t\t---- contactID: " + contactID + "\n\t\t\t---- amount "
                                                      + amount + "\n\t\t\t---- countryCode " + countryCode + "\n\t\t\t---- currency " + currency + "\n\t\t\t---- subAccountCharacteristic " + subAccountCharacteristic
                                                      + "\n\t\t\t---- payeeAccountNumber: " + payeeAccountNumber + "\n\t\t\t---- payeeAccountBankCode: " + payeeAccountBankCode + "\n\t\t\t---- payeeAccountBankCountryCode "
                                                      + payeeAccountBankCountryCode + "\n\t\t\t---- payeeName1: " + payeeName1 + "\n\t\t\t---- payeeName2: " + payeeName2 + "\n\t\t\t---- payeeAccountSubAccountCharacteristic: "
                                                      + payeeAccountSubAccountCharacteristic + "\n\t\t\t---- paymentPurpose " + paymentPurpose + "\n\t\t\t---- textKey: " + textKey + "\n\t\t\t---- textKeyExtension "
                                                      + textKeyExtension + "\n\t\t\t---- orderID " + orderID + "\n\t\t\t---- scheduledDate " + scheduledDate);

            // Same sentinel rule as the listing: either value equal to "NotSet" ends the call with
            // a logged null result.
            if (accountNumber != "NotSet" && bankCode != "NotSet")
            {
                // Payee names longer than 27 characters are cut to their first 27. A 30-character
                // name loses its last 3 characters, shorter names stay untouched, and a null name
                // throws at Length.
                if(payeeName1.Length > 27)
                {
                    payeeName1 = payeeName1.Substring(0, 27);
                }
                if (payeeName2.Length > 27)
                {
                    payeeName2 = payeeName2.Substring(0, 27);
                }
                var response = new PostdatedSingRemittResponse();
                var message = String.Empty;
                // Unlike the listing, the reset here is unconditional, so every create starts with
                // a fresh adapter session before the account lookup.
                GlobalAdapter.Instance.Reset();
                Rendazo.LetsTrade.LTAccount selectedAccount = null;
                var accessType2 = (Rendazo.LetsTrade.LTAccessType)Enum.Parse(typeof(Rendazo.LetsTrade.LTAccessType), accessType.ToString());

                Rendazo.LetsTrade.LTContacts contacts = GlobalAdapter.Instance.LtAdapter.ContactManager.Contacts;
                // Takes the first contact that holds an account matching both number and bank
                // code. OfType drops the nulls that FirstOrDefault yields for contacts without a
                // match. If no contact holds the account, an error response is returned.
                selectedAccount = contacts.Select(dynamic => dynamic.Accounts.FirstOrDefault(account => account.Kontonummer == accountNumber && account.BankCode == bankCode)).OfType<Rendazo.LetsTrade.LTAccount>().FirstOrDefault();

                // Same early exit as the listing: an error response is returned, and no adapter
                // call or second reset happens.
                if (selectedAccount == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";
                    return response;
                }

                // Both accounts receive only number, bank code and country code, and the ordering
                // account also receives subAccountCharacteristic. The nested Amount, PayeeAcct and
                // OrderingCustAcct objects are written to without being created here.
                var request = new SubmitPostdatedSingRemittRequest();

                request.OrderID = orderID;
                request.Amount.Currency = currency;
                request.Amount.Value = amount;
                request.PayeeAcct.AcctNo = payeeAccountNumber;
                request.PayeeAcct.BankID.BankCode = payeeAccountBankCode;
                request.PayeeAcct.BankID.CountryCode = payeeAccountBankCountryCode;
                request.OrderingCustAcct.AcctNo = accountNumber;
                request.OrderingCustAcct.BankID.BankCode = bankCode;
                request.OrderingCustAcct.BankID.CountryCode = countryCode;
                request.OrderingCustAcct.SubAccountCharacteristic = subAccountCharacteristic;                        
                request.PayeeName_1 = payeeName1;
                request.PayeeName_2 = payeeName2;
                request.PaymentPurpose = paymentPurpose;
                request.ScheduledDate = scheduledDate;
                request.TextKey = textKey;
                request.TextKeyExt = textKeyExtension;
                // The adapter submits the remittance for the resolved account and returns extra
                // text through message. That text goes to ResponseHelper together with the result.
                var transResult = GlobalAdapter.Instance.LtAdapter.SubmitPostdatedSingRemitt(selectedAccount, request, out message);

                // FillResponseProperties returns the response used from here on. Its ErrorOccured
                // flag decides whether the session is reset again below.
                response = ResponseHelper.FillResponseProperties(transResult, message, response);

                // A second reset on error means the next call does not reuse the session of the
                // failed submission.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }

                // The closing debug log records the adapter message and TransResult, reading
                // transResult.TransResult directly.
                GlobalAdapter.Instance.LoggingService.Log(Rendazo.ApplicationModel.Contracts.Category.Debug, "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SetupStandingOrder \n \t-- Method: CreateSetupStandingOrder Ende" +
                                                          "\n\t\t--- Parameter: \n\t\t\t---- Message " + message + "\n\t\t\t---- Transresult " + transResult.TransResult);

                return response;
            }            
            // Reached only in the sentinel case. The rejection is logged and null is returned
            // without any reset.
            GlobalAdapter.Instance.LoggingService.Log(Rendazo.ApplicationModel.Contracts.Category.Debug, "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SetupStandingOrder " + 
                                                              "\n \t-- Method: CreateSetupStandingOrder Ende. Fehler AccountNumber und Bankcode fehlt.");
            return null;
        }

        /// <summary>
        /// Forwards to the fullest overload with String.Empty for TAN medium and security function.
        /// As a result, the resolved account's TAN settings are set to empty strings before
        /// submission.
        /// </summary>
        public PostdatedSingRemittResponse CreatePostdatedSingRemitt(AccessType accessType, string accountNumber, string bankCode, string contactID, decimal amount, string countryCode, string currency, string subAccountCharacteristic, string payeeAccountNumber, string payeeAccountBankCode, string payeeAccountBankCountryCode, string payeeName1, string payeeName2, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose, string textKey, string textKeyExtension, string orderID, DateTime scheduledDate, string hbciName)
        {

            // The two trailing String.Empty arguments fill tanMedium and sicherheitsfunktion in
            // that order.
            return CreatePostdatedSingRemitt(accessType, accountNumber, bankCode, contactID, amount, countryCode, currency, subAccountCharacteristic, payeeAccountNumber, payeeAccountBankCode, payeeAccountBankCountryCode, payeeName1, payeeName2, payeeAccountSubAccountCharacteristic, paymentPurpose, textKey, textKeyExtension, orderID, scheduledDate, hbciName, String.Empty, String.Empty);
        }

        /// <summary>
        /// Fullest create overload. It resolves the account through GetContactAndAccount with the
        /// submit transaction type and hbciName, applies the given TAN medium and security
        /// function, then submits. The steps run in this order: log, sentinel check, name
        /// truncation, reset, lookup, request build, TAN settings, adapter call, and a second reset
        /// on error.
        /// </summary>
        public PostdatedSingRemittResponse CreatePostdatedSingRemitt(AccessType accessType, string accountNumber, string bankCode, string contactID, decimal amount, string countryCode, string currency, string subAccountCharacteristic, string payeeAccountNumber, string payeeAccountBankCode, string payeeAccountBankCountryCode, string payeeName1, string payeeName2, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose, string textKey, string textKeyExtension, string orderID, DateTime scheduledDate, string hbciName, string tanMedium, string sicherheitsfunktion)
        {
            GlobalAdapter.Instance.LoggingService.Log(Rendazo.ApplicationModel.Contracts.Category.Debug, "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SetupStandingOrder \n \t-- Method: CreateSetupStandingOrder \n\t\t--- Parameter: \n\t\t\t---- Access "
                                                      + accessType + "\n\t\t\t---- accNr " + accountNumber + "\n\t\t\t---- bankCode " + bankCode + "\n\t\t\t---- contactID: " + contactID + "\n\t\t\t---- amount "
                                                      + amount + "\n\t\t\t---- countryCode " + countryCode + "\n\t\t\t---- currency " + currency + "\n\t\t\t---- subAccountCharacteristic " + subAccountCharacteristic
                                                      + "\n\t\t\t---- payeeAccountNumber: " + payeeAccountNumber + "\n\t\t\t---- payeeAccountBankCode: " + payeeAccountBankCode + "\n\t\t\t---- payeeAccountBankCountryCode "
                                                      + payeeAccountBankCountryCode + "\n\t\t\t---- payeeName1: " + payeeName1 + "\n\t\t\t---- payeeName2: " + payeeName2 + "\n\t\t\t---- payeeAccountSubAccountCharacteristic: "
                                                      + payeeAccountSubAccountCharacteristic + "\n\t\t\t---- paymentPurpose " + paymentPurpose + "\n\t\t\t---- textKey: " + textKey + "\n\t\t\t---- textKeyExtension "
                                                      + textKeyExtension + "\n\t\t\t---- orderID " + orderID + "\n\t\t\t---- scheduledDate " + scheduledDate);

            
            // Both sentinel values must be absent. Otherwise the call is logged and returns null
            // without touching the adapter.
            if (accountNumber != "NotSet" && bankCode != "NotSet")
            {
                // Same 27-character truncation as the legacy overload, applied before logging
                // nothing further and before the request is filled.
                if (payeeName1.Length > 27)
                {
                    payeeName1 = payeeName1.Substring(0, 27);
                }
                if (payeeName2.Length > 27)
                {
                    payeeName2 = payeeName2.Substring(0, 27);
                }

                var response = new PostdatedSingRemittResponse();
                var message = String.Empty;
                // The reset comes before GetContactAndAccount, so the lookup runs against a
                // freshly reset adapter.
                GlobalAdapter.Instance.Reset();
                
                Rendazo.LetsTrade.LTAccount selectedAccount;
                Rendazo.LetsTrade.LTContact contact;

                // contactID, bank code and account number select the account for the submit
                // transaction type. subAccountCharacteristic, hbciName and currency are passed on,
                // and the contact output is not used further.
                GetContactAndAccount(contactID, accessType, bankCode, accountNumber, Rendazo.LetsTrade.LTTransactionType.SubmitPostdSingRemitt, false, subAccountCharacteristic, hbciName, currency, out contact, out selectedAccount);

                // A missing account returns an error response before any TAN setting or adapter
                // call.
                if (selectedAccount == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";
                    return response;
                }

                // The request is filled exactly as in the legacy create overload. Only the account
                // resolution and the TAN settings differ.
                var request = new SubmitPostdatedSingRemittRequest();

                request.OrderID = orderID;
                request.Amount.Currency = currency;
                request.Amount.Value = amount;
                request.PayeeAcct.AcctNo = payeeAccountNumber;
                request.PayeeAcct.BankID.BankCode = payeeAccountBankCode;
                request.PayeeAcct.BankID.CountryCode = payeeAccountBankCountryCode;
                request.OrderingCustAcct.AcctNo = accountNumber;
                request.OrderingCustAcct.BankID.BankCode = bankCode;
                request.OrderingCustAcct.BankID.CountryCode = countryCode;
                request.OrderingCustAcct.SubAccountCharacteristic = subAccountCharacteristic;
                request.PayeeName_1 = payeeName1;
                request.PayeeName_2 = payeeName2;
                request.PaymentPurpose = paymentPurpose;
                request.ScheduledDate = scheduledDate;
                request.TextKey = textKey;
                request.TextKeyExt = textKeyExtension;
                 // The TAN medium and security function are stored on the account object handed to
                 // the adapter, so they must be set before SubmitPostdatedSingRemitt. When the
                 // call comes through the forwarding overload, both are String.Empty.
                 selectedAccount.TanMedium = tanMedium;
                 selectedAccount.TanVerfahren = sicherheitsfunktion;
                var transResult = GlobalAdapter.Instance.LtAdapter.SubmitPostdatedSingRemitt(selectedAccount, request, out message);

                response = ResponseHelper.FillResponseProperties(transResult, message, response);

                // As in the legacy overload, an error reported by the filled response triggers a
                // second reset.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }

                GlobalAdapter.Instance.LoggingService.Log(Rendazo.ApplicationModel.Contracts.Category.Debug, "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SetupStandingOrder \n \t-- Method: CreateSetupStandingOrder Ende" +
                                                          "\n\t\t--- Parameter: \n\t\t\t---- Message " + message + "\n\t\t\t---- Transresult " + transResult.TransResult);

                return response;
            }
            GlobalAdapter.Instance.LoggingService.Log(Rendazo.ApplicationModel.Contracts.Category.Debug, "---------------------------" + DateTime.Now + "-------------------------------\n-Class: SetupStandingOrder " +
                                                              "\n \t-- Method: CreateSetupStandingOrder Ende. Fehler AccountNumber und Bankcode fehlt.");
            // Sentinel case: logged, then null.
            return null;
        }

        /// <summary>
        /// Legacy modify overload. It uses the same contact scan and request layout as the legacy
        /// create but calls ModifyPostdatedSingRemitt and logs nothing, with orderID sent as the
        /// request's OrderID. Its Obsolete attribute points to the hbciName overload.
        /// </summary>
        [Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.62 ! Für neuere Versionen Variante mit hbciName als Parameter benutzen!")]
        public PostdatedSingRemittResponse ModifyPostdatedSingRemitt(AccessType accessType, string accountNumber, string bankCode, decimal amount, string countryCode, string currency, string subAccountCharacteristic, string payeeAccountNumber, string payeeAccountBankCode, string payeeAccountBankCountryCode, string payeeName1, string payeeName2, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose, string textKey, string textKeyExtension, string orderID, DateTime scheduledDate)
        {
            if (accountNumber != "NotSet" && bankCode != "NotSet")
            {
                // Same 27-character truncation as create. A 40-character payee name is sent as its
                // first 27 characters.
                if (payeeName1.Length > 27)
                {
                    payeeName1 = payeeName1.Substring(0, 27);
                }
                if (payeeName2.Length > 27)
                {
                    payeeName2 = payeeName2.Substring(0, 27);
                }

                var response = new PostdatedSingRemittResponse();
                var message = String.Empty;
                // Unconditional reset before the contact scan, as in create.
                GlobalAdapter.Instance.Reset();
                Rendazo.LetsTrade.LTAccount selectedAccount = null;
                var accessType2 = (Rendazo.LetsTrade.LTAccessType)Enum.Parse(typeof(Rendazo.LetsTrade.LTAccessType), accessType.ToString());

                // The contacts are read from the adapter's contact manager after the reset, so the
                // scan sees the state following Reset.
                Rendazo.LetsTrade.LTContacts contacts = GlobalAdapter.Instance.LtAdapter.ContactManager.Contacts;
                // An error response is returned when no contact has a matching account. OfType
                // drops the null entries from contacts without one.
                selectedAccount = contacts.Select(dynamic => dynamic.Accounts.FirstOrDefault(account => account.Kontonummer == accountNumber && account.BankCode == bankCode)).OfType<Rendazo.LetsTrade.LTAccount>().FirstOrDefault();

                if (selectedAccount == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";
                    return response;
                }

                var request = new Rendazo.LetsTrade.Types.Requests.ModifyPostdatedSingRemittRequest();                

                request.OrderID = orderID;
                request.Amount.Currency = currency;
                request.Amount.Value = amount;
                request.PayeeAcct.AcctNo = payeeAccountNumber;
                request.PayeeAcct.BankID.BankCode = payeeAccountBankCode;
                request.PayeeAcct.BankID.CountryCode = payeeAccountBankCountryCode;
                request.OrderingCustAcct.AcctNo = accountNumber;
                request.OrderingCustAcct.BankID.BankCode = bankCode;
                request.OrderingCustAcct.BankID.CountryCode = countryCode;
                request.OrderingCustAcct.SubAccountCharacteristic = subAccountCharacteristic;
                request.PayeeName_1 = payeeName1;
                request.PayeeName_2 = payeeName2;
                request.PaymentPurpose = paymentPurpose;
                request.ScheduledDate = scheduledDate;
                request.TextKey = textKey;
                request.TextKeyExt = textKeyExtension;

                // The adapter changes the postdated remittance for the resolved account and
                // reports extra text through message.
                var transResult = GlobalAdapter.Instance.LtAdapter.ModifyPostdatedSingRemitt(selectedAccount, request, out message);                

                response = ResponseHelper.FillResponseProperties(transResult, message, response);

                // A failed modification resets the session so the next call starts fresh.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }

                return response;
            }            
            return null;
        }

        /// <summary>
        /// Forwards to the fullest modify overload with empty TAN medium and security function. Its
        /// Obsolete attribute directs callers to the overload that takes both.
        /// </summary>
        [Obsolete("Nur noch aus Abwärtskompabilität! Für neuere Versionen Variante mit tanMedium und Sicherheitsfunktion als Parameter benutzen!")]
        public PostdatedSingRemittResponse ModifyPostdatedSingRemitt(AccessType accessType, string accountNumber, string bankCode, decimal amount, string countryCode, string currency, string subAccountCharacteristic, string payeeAccountNumber, string payeeAccountBankCode, string payeeAccountBankCountryCode, string payeeName1, string payeeName2, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose, string textKey, string textKeyExtension, string orderID, DateTime scheduledDate, string contactID, string hbciName)
        {
            // The trailing String.Empty arguments fill tanMedium and sicherheitsfunktion in that
            // order.
            return ModifyPostdatedSingRemitt(accessType, accountNumber, bankCode, amount, countryCode, currency, subAccountCharacteristic, payeeAccountNumber, payeeAccountBankCode, payeeAccountBankCountryCode, payeeName1, payeeName2, payeeAccountSubAccountCharacteristic, paymentPurpose, textKey, textKeyExtension, orderID, scheduledDate, contactID, hbciName, String.Empty, String.Empty);
        }

        /// <summary>
        /// Fullest modify overload. It follows the fullest create, with two differences: it uses
        /// the modify transaction type, and it applies the TAN settings right after the lookup
        /// rather than after the request is built. It writes no debug log.
        /// </summary>
        public PostdatedSingRemittResponse ModifyPostdatedSingRemitt(AccessType accessType, string accountNumber, string bankCode, decimal amount, string countryCode, string currency, string subAccountCharacteristic, string payeeAccountNumber, string payeeAccountBankCode, string payeeAccountBankCountryCode, string payeeName1, string payeeName2, string payeeAccountSubAccountCharacteristic, List<string> paymentPurpose, string textKey, string textKeyExtension, string orderID, DateTime scheduledDate, string contactID, string hbciName, string tanMedium, string sicherheitsfunktion)
        {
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
                
                var response = new PostdatedSingRemittResponse();
                var message = String.Empty;
                // The reset precedes the lookup so GetContactAndAccount works against a fresh
                // session.
                GlobalAdapter.Instance.Reset();

                Rendazo.LetsTrade.LTAccount selectedAccount;
                Rendazo.LetsTrade.LTContact contact;

                // The account is resolved for the modify transaction type using contactID,
                // subAccountCharacteristic, hbciName and currency.
                GetContactAndAccount(contactID, accessType, bankCode, accountNumber, Rendazo.LetsTrade.LTTransactionType.ModifyPostdSingRemitt, false, subAccountCharacteristic, hbciName, currency, out contact, out selectedAccount);

                if (selectedAccount == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";
                    return response;
                }

                // The TAN settings only need to be in place before the adapter call. Setting them
                // here or after building the request has the same effect on the submission.
                selectedAccount.TanMedium = tanMedium;
                selectedAccount.TanVerfahren = sicherheitsfunktion;

                var request = new ModifyPostdatedSingRemittRequest();

                request.OrderID = orderID;
                request.Amount.Currency = currency;
                request.Amount.Value = amount;
                request.PayeeAcct.AcctNo = payeeAccountNumber;
                request.PayeeAcct.BankID.BankCode = payeeAccountBankCode;
                request.PayeeAcct.BankID.CountryCode = payeeAccountBankCountryCode;
                request.OrderingCustAcct.AcctNo = accountNumber;
                request.OrderingCustAcct.BankID.BankCode = bankCode;
                request.OrderingCustAcct.BankID.CountryCode = countryCode;
                request.OrderingCustAcct.SubAccountCharacteristic = subAccountCharacteristic;
                request.PayeeName_1 = payeeName1;
                request.PayeeName_2 = payeeName2;
                request.PaymentPurpose = paymentPurpose;
                request.ScheduledDate = scheduledDate;
                request.TextKey = textKey;
                request.TextKeyExt = textKeyExtension;

                // The adapter call receives the account with the TAN settings already applied, and
                // the result is turned into the response by ResponseHelper.
                var transResult = GlobalAdapter.Instance.LtAdapter.ModifyPostdatedSingRemitt(selectedAccount, request, out message);

                response = ResponseHelper.FillResponseProperties(transResult, message, response);

                // Error responses trigger a second reset, as in the other modifying operations.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }

                return response;
            }
                return null;
        }

        /// <summary>
        /// Legacy cancel overload. It takes a remittance of the contract type produced by the
        /// listing method and sends its data back. The account is found by scanning contacts for
        /// the remittance's ordering account number and bank code.
        /// </summary>
        [Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.62 ! Für neuere Versionen Variante mit hbciName als Parameter benutzen!")]
        public PostdatedSingRemittResponse CancelPostdatedSingRemitt(AccessType accessType, TransactionResponsePostdatedSingRemitt selectedOutstandingSingRemitt)
        {
            // The sentinel check reads the remittance's ordering account. A null remittance,
            // OrderingAccount or BankID throws here instead of returning null.
            if (selectedOutstandingSingRemitt.OrderingAccount.AccountNumber != "NotSet" && selectedOutstandingSingRemitt.OrderingAccount.BankID.BankCode != "NotSet")
            {
                var response = new PostdatedSingRemittResponse();
                var message = String.Empty;
                GlobalAdapter.Instance.Reset();
                Rendazo.LetsTrade.LTAccount selectedAccount = null;
                var accessType2 = (Rendazo.LetsTrade.LTAccessType)Enum.Parse(typeof(Rendazo.LetsTrade.LTAccessType), accessType.ToString());

                Rendazo.LetsTrade.LTContacts contacts = GlobalAdapter.Instance.LtAdapter.ContactManager.Contacts;
                // Picks the first account, across all contacts, whose Kontonummer and BankCode
                // equal those of the remittance's ordering account. OfType removes the nulls from
                // contacts without a match, and no match leads to the error response below.
                selectedAccount = contacts.Select(dynamic => dynamic.Accounts.FirstOrDefault(account => account.Kontonummer == selectedOutstandingSingRemitt.OrderingAccount.AccountNumber && account.BankCode == selectedOutstandingSingRemitt.OrderingAccount.BankID.BankCode)).OfType<Rendazo.LetsTrade.LTAccount>().FirstOrDefault();

                if (selectedAccount == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";
                    return response;
                }

                // The cancel request is rebuilt entirely from the remittance object, mapping names
                // back to the adapter's form. PayeeName1 goes to PayeeName_1 and TextKeyExtension
                // to TextKeyExt.
                var request = new CancelPostdatedSingRemittRequest();


                // Payee names are not truncated on this path. They are sent exactly as stored in
                // the remittance.
                request.OrderID = selectedOutstandingSingRemitt.OrderID;
                request.Amount.Currency = selectedOutstandingSingRemitt.Amount.Currency;
                request.Amount.Value = selectedOutstandingSingRemitt.Amount.Value;
                request.PayeeAcct.AcctNo = selectedOutstandingSingRemitt.PayeeAccount.AccountNumber;
                request.PayeeAcct.BankID.BankCode = selectedOutstandingSingRemitt.PayeeAccount.BankID.BankCode;
                request.PayeeAcct.BankID.CountryCode = selectedOutstandingSingRemitt.PayeeAccount.BankID.CountryCode;
                request.OrderingCustAcct.AcctNo = selectedOutstandingSingRemitt.OrderingAccount.AccountNumber;
                request.OrderingCustAcct.BankID.BankCode = selectedOutstandingSingRemitt.OrderingAccount.BankID.BankCode;
                request.OrderingCustAcct.BankID.CountryCode = selectedOutstandingSingRemitt.OrderingAccount.BankID.CountryCode;
                request.OrderingCustAcct.SubAccountCharacteristic = selectedOutstandingSingRemitt.OrderingAccount.SubAccountCharacteristic;
                request.PayeeName_1 = selectedOutstandingSingRemitt.PayeeName1;
                request.PayeeName_2 = selectedOutstandingSingRemitt.PayeeName2;
                request.PaymentPurpose = selectedOutstandingSingRemitt.PaymentPurpose;
                request.ScheduledDate = selectedOutstandingSingRemitt.ScheduledDate;
                request.TextKey = selectedOutstandingSingRemitt.TextKey;
                request.TextKeyExt = selectedOutstandingSingRemitt.TextKeyExtension;
                // The adapter cancels the remittance for the resolved account and returns extra
                // text through message.
                var transResult = GlobalAdapter.Instance.LtAdapter.CancelPostdatedSingRemitt(selectedAccount, request, out message);

                response = ResponseHelper.FillResponseProperties(transResult, message, response);

                // A failed cancellation resets the session again.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }

                return response;
            }            
            return null;
        }

        /// <summary>
        /// Forwards to the fullest cancel overload with empty TAN medium and security function. Its
        /// Obsolete attribute points callers to that overload.
        /// </summary>
        [Obsolete("Nur noch aus Abwärtskompabilität! Für neuere Versionen Variante mit tanMedium und Sicherheitsfunktion als Parameter benutzen!")]
        public PostdatedSingRemittResponse CancelPostdatedSingRemitt(AccessType accessType, TransactionResponsePostdatedSingRemitt selectedOutstandingSingRemitt, string contactID, string bankCode, string accountNumber, string subAccountCharacteristic, string hbciName, string currency)
        {
            // The last two String.Empty arguments fill tanMedium and sicherheitsfunktion in that
            // order.
            return CancelPostdatedSingRemitt(accessType, selectedOutstandingSingRemitt, contactID, bankCode, accountNumber,
                                             subAccountCharacteristic, hbciName, currency, String.Empty, String.Empty);
        }
        
        /// <summary>
        /// Fullest cancel overload. The sentinel check reads the remittance's ordering account,
        /// while account resolution uses the separate contactID, bankCode, accountNumber,
        /// subAccountCharacteristic, hbciName and currency parameters. The request itself is built
        /// only from the remittance.
        /// </summary>
        public PostdatedSingRemittResponse CancelPostdatedSingRemitt(AccessType accessType, TransactionResponsePostdatedSingRemitt selectedOutstandingSingRemitt, string contactID, string bankCode, string accountNumber, string subAccountCharacteristic, string hbciName, string currency, string tanMedium, string sicherheitsfunktion)
        {
            if (selectedOutstandingSingRemitt.OrderingAccount.AccountNumber != "NotSet" && selectedOutstandingSingRemitt.OrderingAccount.BankID.BankCode != "NotSet")
            {
                var response = new PostdatedSingRemittResponse();
                var message = String.Empty;
                // The unconditional reset precedes the lookup, as in create and modify.
                GlobalAdapter.Instance.Reset();

                Rendazo.LetsTrade.LTAccount selectedAccount;
                Rendazo.LetsTrade.LTContact contact;

                // The account is resolved for the cancel transaction type from the explicit
                // parameters, not from the remittance.
                GetContactAndAccount(contactID, accessType, bankCode, accountNumber, Rendazo.LetsTrade.LTTransactionType.CancelPostdSingRemitt, false, subAccountCharacteristic, hbciName, currency, out contact, out selectedAccount);

                if (selectedAccount == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";
                    return response;
                }

                var request = new CancelPostdatedSingRemittRequest();


                // The fields are copied from the remittance just as in the legacy cancel overload.
                // The request therefore describes the remittance as the listing returned it.
                request.OrderID = selectedOutstandingSingRemitt.OrderID;
                request.Amount.Currency = selectedOutstandingSingRemitt.Amount.Currency;
                request.Amount.Value = selectedOutstandingSingRemitt.Amount.Value;
                request.PayeeAcct.AcctNo = selectedOutstandingSingRemitt.PayeeAccount.AccountNumber;
                request.PayeeAcct.BankID.BankCode = selectedOutstandingSingRemitt.PayeeAccount.BankID.BankCode;
                request.PayeeAcct.BankID.CountryCode = selectedOutstandingSingRemitt.PayeeAccount.BankID.CountryCode;
                request.OrderingCustAcct.AcctNo = selectedOutstandingSingRemitt.OrderingAccount.AccountNumber;
                request.OrderingCustAcct.BankID.BankCode = selectedOutstandingSingRemitt.OrderingAccount.BankID.BankCode;
                request.OrderingCustAcct.BankID.CountryCode = selectedOutstandingSingRemitt.OrderingAccount.BankID.CountryCode;
                request.OrderingCustAcct.SubAccountCharacteristic = selectedOutstandingSingRemitt.OrderingAccount.SubAccountCharacteristic;
                request.PayeeName_1 = selectedOutstandingSingRemitt.PayeeName1;
                request.PayeeName_2 = selectedOutstandingSingRemitt.PayeeName2;
                request.PaymentPurpose = selectedOutstandingSingRemitt.PaymentPurpose;
                request.ScheduledDate = selectedOutstandingSingRemitt.ScheduledDate;
                request.TextKey = selectedOutstandingSingRemitt.TextKey;
                request.TextKeyExt = selectedOutstandingSingRemitt.TextKeyExtension;
                // The TAN medium and security function are applied to the resolved account
                // immediately before the adapter call. From the forwarding overload both are
                // String.Empty.
                selectedAccount.TanMedium = tanMedium;
                selectedAccount.TanVerfahren = sicherheitsfunktion;
                var transResult = GlobalAdapter.Instance.LtAdapter.CancelPostdatedSingRemitt(selectedAccount, request, out message);

                response = ResponseHelper.FillResponseProperties(transResult, message, response);

                // A failed cancellation resets the session so later calls start fresh.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }

                return response;
            }
            // Reached when the remittance's ordering account number or bank code is "NotSet".
            return null;
        }
    }    
}
