/*
 * Fetches an account balance through the shared GlobalAdapter's LtAdapter and copies the library's
 * AccountBalanceResponse into a NewAccountBalanceResponse built from the Constanten types. There
 * are three working overloads: one finds the contact and account with GetContact and GetAccount,
 * one uses GetContactAndAccount with access type and bank code, and one takes an LTContact and
 * LTAccount the caller already resolved; two obsolete overloads forward with an empty
 * secureMediaId. Each checks that the contact store is not empty, may clear the shared Pin, calls
 * AccountBalance and logs. It then decides the error flag from TransResult and copies the detail
 * fields only when no error was found.
 */
using System;
using System.Collections.Generic;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.Types;
using Rendazo.LetsTrade.Types.Responses;

using Rendazo.DalraNex.LetsTrade.Constanten;
using Rendazo.DalraNex.LetsTrade.Constanten.Helper;
using Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.Types;
using Rendazo.DalraNex.LetsTrade.Contracts;
using AccessType = Rendazo.DalraNex.LetsTrade.Constanten.AccessType;
using ResponseTypes = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Types = Rendazo.DalraNex.LetsTrade.Constanten.Types;
namespace Rendazo.DalraNex.LetsTrade.Proxy
{
    /// <summary>
    /// Implements INewAccountBalance on top of ProxyBase, whose lookup helpers supply the LTContact
    /// and LTAccount the balance call needs; the class declares no fields, so the only shared state
    /// it touches lives on GlobalAdapter.Instance.
    /// </summary>
    public class NewAccountBalance : ProxyBase, INewAccountBalance
    {
        /// <summary>
        /// REMARK: Do not use this interface it is just for the actual KO 2012 which was delivered until the version: 14.5.0.59. New versions should use the other variant.
        /// </summary>
        [Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen Variante mit AccessType als Parameter benutzen!")]
        public NewAccountBalanceResponse GetNewAccountBalance(string kontonummer, string contactId, bool isDepot,string unterkontenmerkmal,string hbciName, string waehrung)
        {
            // The response is created up front so every return path below hands back this same
            // object, filled only as far as the lookup and the balance call got.
            NewAccountBalanceResponse baseResponse = new NewAccountBalanceResponse();
            bool error = false;
            // Only an empty contact store reaches the exception at the end; if the store has
            // contacts but the lookup yields no account, the method returns normally with
            // ErrorOccured set.
            if (GlobalAdapter.Instance.LtAdapter.ContactManager.Contacts.Count != 0)
            {
                LTContact contact = GetContact(contactId);
                // The account is matched for the AccountBalance transaction type on account
                // number, depot flag, sub-account mark, HBCI name and currency; this older
                // overload passes no bank code or access type.
                LTAccount account = GetAccount(contactId, Rendazo.LetsTrade.LTTransactionType.AccountBalance, kontonummer, isDepot, unterkontenmerkmal, hbciName, waehrung);
                if (account != null)
                {
                    baseResponse.ContactID = contact.ContactID;
                    // Pin is state on the GlobalAdapter singleton, so emptying it for a
                    // PinRequired contact affects every later user of that instance; this overload
                    // clears it unconditionally, without the secureMediaId test the newer
                    // overloads make.
                    if (contact.AccessType == Rendazo.LetsTrade.LTAccessType.PinRequired)
                    {
                        GlobalAdapter.Instance.Pin = string.Empty;
                    }
                    string accountMessages;
                    // A null result is treated as failure below; in that case the out parameter
                    // accountMessages is the only text left and becomes the caller's Message.
                    Rendazo.LetsTrade.Types.Responses.AccountBalanceResponse balanceResponse = GlobalAdapter.Instance.LtAdapter.AccountBalance(account, out accountMessages);
                    // Debug entry with the account number, bank code and contact, written before
                    // the result is checked so it appears for failed calls too.
                    GlobalAdapter.Instance.LoggingService.Log(Rendazo.ApplicationModel.Contracts.Category.Debug, String.Concat("---------------------------", DateTime.Now, "--------------------------------Class: NewAccountBalance \n ", "\t-- Method: GetNewAccountBalance n", "\t\t--- Parameter: \n", "\t\t\t---- Kontonummer:", account.Kontonummer, "\n", "\t\t\t---- Bankcode:", account.BankCode, "\n", "\t\t\t---- ContactID:", account.Contact));
                    // Only a null response, RC_USER_CANCELLED or RC_ERROR count as failure; any
                    // other TransResult lets the detail copy run. Example: a response whose
                    // TransResult is null leaves error false and is copied as a success.
                    if (balanceResponse == null || balanceResponse.TransResult == "RC_USER_CANCELLED" || balanceResponse.TransResult == "RC_ERROR")
                    {
                        error = true;
                    }
                    if (balanceResponse != null)
                    {
                        GlobalAdapter.Instance.LoggingService.Log(Rendazo.ApplicationModel.Contracts.Category.Debug, String.Concat("---------------------------", DateTime.Now, "--------------------------------Class: NewAccountBalance \n ", "\t-- Method: GetNewAccountBalance Ende n", "\t\t--- Parameter: \n", "\t\t\t---- Message:", balanceResponse.Message, "\n", "\t\t\t---- Bankcode:", balanceResponse.TransResult));
                        
                        if (balanceResponse.TransResult == "RC_OK")
                        {
                            error = false;
                        }
                        // Message, SecurityID and TransResult are passed through for every
                        // non-null response, failed or not, so callers see the bank's text even
                        // when ErrorOccured ends up true.
                        baseResponse.Message = balanceResponse.Message;
                        baseResponse.SecurityID = balanceResponse.SecurityID;
                        baseResponse.TransResult = balanceResponse.TransResult;
                    }
                   
                    else
                    {
                        // With no response object, SecurityID and TransResult stay at their
                        // defaults and only the adapter's out messages are reported.
                        baseResponse.Message = accountMessages;
                    }
                    // This block is reached only with a non-null balanceResponse, because a null
                    // one set error above, so the member reads below do not test the response
                    // itself.
                    if (!error)
                    {
                        // The currency falls back to the current value-date balance. Example:
                        // AccountCurrency null and CurrentValutaBalance.Amount.Currency "EUR"
                        // gives AccountCurrency "EUR".
                        if(balanceResponse.AccountCurrency!=null)
                            baseResponse.AccountCurrency = balanceResponse.AccountCurrency;
                        else
                            baseResponse.AccountCurrency = balanceResponse.CurrentValutaBalance.Amount.Currency;

                        baseResponse.AccountName = balanceResponse.AccountName;

                        
                        // Each amount is rebuilt as a Types.Amount from Value and Currency, so the
                        // response carries the Constanten type rather than the library's; a null
                        // source leaves the target property unset.
                        if (balanceResponse.AlreadyDrawnOnAmount != null)
                        {
                            baseResponse.AlreadyDrawnOnAmount = new Types.Amount(balanceResponse.AlreadyDrawnOnAmount.Value,balanceResponse.AlreadyDrawnOnAmount.Currency);
                        }
                        if (balanceResponse.AvailableFunds != null)
                        {
                            baseResponse.AvailableFunds = new Types.Amount(balanceResponse.AvailableFunds.Value, balanceResponse.AvailableFunds.Currency);
                        }

                        // Booking time is copied field by field into a new TimeStamp, and only
                        // when the response has one.
                        if (balanceResponse.BookingTime != null)
                        {
                            baseResponse.BookingTime = new TimeStamp()
                                                           {
                                                               Date = balanceResponse.BookingTime.Date,
                                                               Time = balanceResponse.BookingTime.Time
                                                           };
                        }
                        // The current value-date balance keeps its date and time and gets a
                        // freshly built Types.Amount.
                        if (balanceResponse.CurrentValutaBalance != null)
                        {
                            baseResponse.CurrentValutaBalance = new Balance()
                                                                    {
                                                                        Date = balanceResponse.CurrentValutaBalance.Date,
                                                                        Time = balanceResponse.CurrentValutaBalance.Time,
                                                                        Amount = new Types.Amount(balanceResponse.CurrentValutaBalance.Amount.Value,balanceResponse.CurrentValutaBalance.Amount.Currency)
                                                                    };
                        }
                        // The pending-transactions balance needs both the balance and its Amount
                        // to be present, whereas the current balance above tests only the outer
                        // object.
                        if (balanceResponse.IncludingPendingTransactionsBalance != null && balanceResponse.IncludingPendingTransactionsBalance.Amount != null)
                        {
                            baseResponse.IncludingPendingTransactionsBalance = new Balance()
                                                                                   {
                                                                                       Date = balanceResponse.IncludingPendingTransactionsBalance.Date,
                                                                                       Time = balanceResponse.IncludingPendingTransactionsBalance.Time,
                                                                                       Amount = new Types.Amount(balanceResponse.IncludingPendingTransactionsBalance.Amount.Value,balanceResponse.IncludingPendingTransactionsBalance.Amount.Currency)
                                                                                   };
                        }
                        // The bucket is always assigned on the success path, empty when the
                        // response has no InfoList, so callers get a list rather than null;
                        // BankInfo entries are mapped one to one in their original order.
                        List<TransactionResponseBankInfo> infoList = new List<TransactionResponseBankInfo>();
                        if(balanceResponse.InfoList != null)
                        {
                            foreach (Rendazo.LetsTrade.Types.Responses.TransactionResponse.BankInfo b in balanceResponse.InfoList)
                            {
                                infoList.Add(
                                    new TransactionResponseBankInfo()
                                    {
                                        InfoDate = b.InfoDate,
                                        Message = b.Message,
                                        SourceName = b.SourceName,
                                        SourceType = b.SourceType,
                                        Subject = b.Subject,
                                        Valid = b.Valid
                                    }
                                );
                            }
                        }
                        baseResponse.TransactionResponseBankInfoBucket = infoList;
                        // A missing maturity date is reported as DateTime.MinValue, so callers
                        // must test for that value rather than for null.
                        baseResponse.MaturityDate = balanceResponse.MaturityDate ?? DateTime.MinValue;
                        // AcctNo becomes AccountNumber and the bank fields move into a nested
                        // BankItem; this mapping runs on every successful response with no
                        // presence test of its own.
                        baseResponse.OrderingCustomerAccount = new Account
                                                                    {
                                                                        AccountNumber =
                                                                            balanceResponse.OrderingCustomerAccount.
                                                                            AcctNo,
                                                                        BankID = new BankItem
                                                                                     {
                                                                                         BankCode = balanceResponse.OrderingCustomerAccount.BankID.BankCode,
                                                                                         BankID = balanceResponse.OrderingCustomerAccount.BankID.BankID,
                                                                                         CountryCode = balanceResponse.OrderingCustomerAccount.BankID.CountryCode,
                                                                                         IconID = balanceResponse.OrderingCustomerAccount.BankID.IconID
                                                                                     },
                                                                        BIC = balanceResponse.OrderingCustomerAccount.BIC,
                                                                        IBAN = balanceResponse.OrderingCustomerAccount.IBAN,
                                                                        SubAccountCharacteristic = balanceResponse.OrderingCustomerAccount.SubAccountCharacteristic
                                                                    };
                        if (balanceResponse.Overdraft != null)
                        {
                            // The overdraft goes into the response property spelled Overdarft.
                            baseResponse.Overdarft = new Types.Amount(balanceResponse.Overdraft.Value,balanceResponse.Overdraft.Currency);
                        }
                        if (balanceResponse.OverdraftLimit != null)
                        {
                            baseResponse.OverdraftLimit = new Types.Amount(balanceResponse.OverdraftLimit.Value,balanceResponse.OverdraftLimit.Currency);
                            // UsedTAN is copied only inside the overdraft-limit branch, so it
                            // keeps its default whenever the response reports no limit.
                            baseResponse.UsedTAN = balanceResponse.UsedTAN;
                        }
                    }
                }
                // ErrorOccured is true when the call failed or no account was found; a missing
                // account leaves every other field at its default.
                baseResponse.ErrorOccured = error || account == null;
                return baseResponse;
            }
            // Thrown only when the ContactManager holds no contacts at all.
            throw new InvalidOperationException("You cannot get balance for accounts which do not exist in store");
        }
        /// <summary>
        /// REMARK: Do not use this interface it is just for Version 16.0.0.13. New versions should use the other variant.
        /// </summary>
        [Obsolete("Nur noch aus Kompabilität für Version 16.0.0.13 ! Für neuere Versionen Variante mit secureMediaId als Parameter benutzen!")]
        public NewAccountBalanceResponse GetNewAccountBalance(AccessType accessType, string kontonummer, string blz, string contactId, bool isDepot, string unterkontenmerkmal, string hbciName, string waehrung)
        {
            // Forwards with an empty secureMediaId, so the Pin handling compares an empty string
            // with the string form of LoginType.File.
            return GetNewAccountBalance(accessType, kontonummer, blz, contactId, isDepot, unterkontenmerkmal, hbciName, waehrung, String.Empty);
        }
        /// <summary>
        /// Identifier-based lookup that resolves contact and account in one GetContactAndAccount
        /// call using access type and bank code, then follows the same balance steps as the older
        /// overload.
        /// </summary>
        public NewAccountBalanceResponse GetNewAccountBalance(AccessType accessType, string kontonummer, string blz, string contactId, bool isDepot, string unterkontenmerkmal, string hbciName, string waehrung, string secureMediaId)
        {
            NewAccountBalanceResponse baseResponse = new NewAccountBalanceResponse();
            bool error = false;
            if (GlobalAdapter.Instance.LtAdapter.ContactManager.Contacts.Count != 0)
            {
                LTContact contact;      
                LTAccount account;
                // Contact and account come back through out parameters; only account is tested,
                // and contact is read as soon as an account was found.
                GetContactAndAccount(contactId, accessType, blz, kontonummer, Rendazo.LetsTrade.LTTransactionType.AccountBalance, isDepot, unterkontenmerkmal, hbciName, waehrung, out contact, out account);
                if (account != null)
                {
                    baseResponse.ContactID = contact.ContactID;
                    if (contact.AccessType == Rendazo.LetsTrade.LTAccessType.PinRequired)
                    {
                        // If secureMediaId equals the string form of LoginType.File, the shared
                        // Pin is kept for a PinRequired contact; any other value, including the
                        // empty string the obsolete overload passes, clears it.
                        if (secureMediaId != Rendazo.DalraNex.LetsTrade.Constanten.Helper.LoginType.File.ToString())
                        {
                            GlobalAdapter.Instance.Pin = string.Empty;
                        }
                    }
                    string accountMessages;
                    // Same adapter call as in the older overload; its out messages stand in for
                    // Message when no response object comes back.
                    Rendazo.LetsTrade.Types.Responses.AccountBalanceResponse balanceResponse = GlobalAdapter.Instance.LtAdapter.AccountBalance(account, out accountMessages);
                    GlobalAdapter.Instance.LoggingService.Log(Rendazo.ApplicationModel.Contracts.Category.Debug, String.Concat("---------------------------", DateTime.Now, "--------------------------------Class: NewAccountBalance \n ", "\t-- Method: GetNewAccountBalance n", "\t\t--- Parameter: \n", "\t\t\t---- Kontonummer:", account.Kontonummer, "\n", "\t\t\t---- Bankcode:", account.BankCode, "\n", "\t\t\t---- ContactID:", account.Contact));
                    // The codes are compared as exact strings, so a TransResult differing only in
                    // case, such as "rc_error", is not caught here and counts as success.
                    if (balanceResponse == null || balanceResponse.TransResult == "RC_USER_CANCELLED" || balanceResponse.TransResult == "RC_ERROR")
                    {
                        error = true;
                    }
                    if (balanceResponse != null)
                    {
                        // The second debug entry records the bank's Message and TransResult, the
                        // latter under the Bankcode label.
                        GlobalAdapter.Instance.LoggingService.Log(Rendazo.ApplicationModel.Contracts.Category.Debug, String.Concat("---------------------------", DateTime.Now, "--------------------------------Class: NewAccountBalance \n ", "\t-- Method: GetNewAccountBalance Ende n", "\t\t--- Parameter: \n", "\t\t\t---- Message:", balanceResponse.Message, "\n", "\t\t\t---- Bankcode:", balanceResponse.TransResult));

                        if (balanceResponse.TransResult == "RC_OK")
                        {
                            error = false;
                        }
                        // These three fields are set for failed responses too; the detail fields
                        // below are not.
                        baseResponse.Message = balanceResponse.Message;
                        baseResponse.SecurityID = balanceResponse.SecurityID;
                        baseResponse.TransResult = balanceResponse.TransResult;
                    }

                    else
                    {
                        baseResponse.Message = accountMessages;
                    }
                    if (!error)
                    {
                        // Same currency fallback as the older overload: the current value-date
                        // balance's currency is used when AccountCurrency is null.
                        if (balanceResponse.AccountCurrency != null)
                            baseResponse.AccountCurrency = balanceResponse.AccountCurrency;
                        else
                            baseResponse.AccountCurrency = balanceResponse.CurrentValutaBalance.Amount.Currency;

                        baseResponse.AccountName = balanceResponse.AccountName;


                        if (balanceResponse.AlreadyDrawnOnAmount != null)
                        {
                            baseResponse.AlreadyDrawnOnAmount = new Types.Amount(balanceResponse.AlreadyDrawnOnAmount.Value, balanceResponse.AlreadyDrawnOnAmount.Currency);
                        }
                        if (balanceResponse.AvailableFunds != null)
                        {
                            baseResponse.AvailableFunds = new Types.Amount(balanceResponse.AvailableFunds.Value, balanceResponse.AvailableFunds.Currency);
                        }

                        if (balanceResponse.BookingTime != null)
                        {
                            baseResponse.BookingTime = new TimeStamp()
                            {
                                Date = balanceResponse.BookingTime.Date,
                                Time = balanceResponse.BookingTime.Time
                            };
                        }
                        if (balanceResponse.CurrentValutaBalance != null)
                        {
                            baseResponse.CurrentValutaBalance = new Balance()
                            {
                                Date = balanceResponse.CurrentValutaBalance.Date,
                                Time = balanceResponse.CurrentValutaBalance.Time,
                                Amount = new Types.Amount(balanceResponse.CurrentValutaBalance.Amount.Value, balanceResponse.CurrentValutaBalance.Amount.Currency)
                            };
                        }
                        // Both the pending balance and its Amount must be present before anything
                        // is copied from it.
                        if (balanceResponse.IncludingPendingTransactionsBalance != null && balanceResponse.IncludingPendingTransactionsBalance.Amount != null)
                        {
                            baseResponse.IncludingPendingTransactionsBalance = new Balance()
                            {
                                Date = balanceResponse.IncludingPendingTransactionsBalance.Date,
                                Time = balanceResponse.IncludingPendingTransactionsBalance.Time,
                                Amount = new Types.Amount(balanceResponse.IncludingPendingTransactionsBalance.Amount.Value, balanceResponse.IncludingPendingTransactionsBalance.Amount.Currency)
                            };
                        }
                        // Maps each BankInfo entry one to one; with no InfoList the bucket is an
                        // empty list.
                        List<TransactionResponseBankInfo> infoList = new List<TransactionResponseBankInfo>();
                        if (balanceResponse.InfoList != null)
                        {
                            foreach (Rendazo.LetsTrade.Types.Responses.TransactionResponse.BankInfo b in balanceResponse.InfoList)
                            {
                                infoList.Add(
                                    new TransactionResponseBankInfo()
                                    {
                                        InfoDate = b.InfoDate,
                                        Message = b.Message,
                                        SourceName = b.SourceName,
                                        SourceType = b.SourceType,
                                        Subject = b.Subject,
                                        Valid = b.Valid
                                    }
                                );
                            }
                        }
                        baseResponse.TransactionResponseBankInfoBucket = infoList;
                        // DateTime.MinValue stands for a missing maturity date.
                        baseResponse.MaturityDate = balanceResponse.MaturityDate ?? DateTime.MinValue;
                        // OrderingCustomerAccount and its BankID are read directly and copied on
                        // every successful response.
                        baseResponse.OrderingCustomerAccount = new Account
                        {
                            AccountNumber = balanceResponse.OrderingCustomerAccount.AcctNo,
                            BankID = new BankItem
                            {
                                BankCode = balanceResponse.OrderingCustomerAccount.BankID.BankCode,
                                BankID = balanceResponse.OrderingCustomerAccount.BankID.BankID,
                                CountryCode = balanceResponse.OrderingCustomerAccount.BankID.CountryCode,
                                IconID = balanceResponse.OrderingCustomerAccount.BankID.IconID
                            },
                            BIC = balanceResponse.OrderingCustomerAccount.BIC,
                            IBAN = balanceResponse.OrderingCustomerAccount.IBAN,
                            SubAccountCharacteristic = balanceResponse.OrderingCustomerAccount.SubAccountCharacteristic
                        };
                        if (balanceResponse.Overdraft != null)
                        {
                            baseResponse.Overdarft = new Types.Amount(balanceResponse.Overdraft.Value, balanceResponse.Overdraft.Currency);
                        }
                        if (balanceResponse.OverdraftLimit != null)
                        {
                            // Overdraft limit and UsedTAN are copied together; without a limit
                            // UsedTAN keeps its default.
                            baseResponse.OverdraftLimit = new Types.Amount(balanceResponse.OverdraftLimit.Value, balanceResponse.OverdraftLimit.Currency);
                            baseResponse.UsedTAN = balanceResponse.UsedTAN;
                        }
                    }
                }
                // The same flag is also set when no account was found, and in that case it is
                // true with an empty response.
                baseResponse.ErrorOccured = error || account == null;
                return baseResponse;
            }
            // The store check runs before any lookup, so an empty store throws whatever
            // identifiers were passed.
            throw new InvalidOperationException("You cannot get balance for accounts which do not exist in store");
        }

        /// <summary>
        /// REMARK: Do not use this interface it is just for Version 16.0.0.13. New versions should use the other variant.
        /// </summary>
        [Obsolete("Nur noch aus Kompabilität für Version 16.0.0.13 ! Für neuere Versionen Variante mit secureMediaId als Parameter benutzen!")]
        public NewAccountBalanceResponse GetNewAccountBalance(Rendazo.LetsTrade.LTContact ltContact, Rendazo.LetsTrade.LTAccount ltAccount)
        {
            // Same empty-secureMediaId forwarding as the other obsolete overload.
            return GetNewAccountBalance(ltContact, ltAccount, String.Empty);
        }
        /// <summary>
        /// Uses a contact and account the caller already resolved, so no ProxyBase lookup runs; the
        /// store check still requires at least one contact in the ContactManager even though the
        /// passed objects are used directly.
        /// </summary>
        public NewAccountBalanceResponse GetNewAccountBalance(Rendazo.LetsTrade.LTContact ltContact, Rendazo.LetsTrade.LTAccount ltAccount, string secureMediaId)
        {
            NewAccountBalanceResponse baseResponse = new NewAccountBalanceResponse();
            bool error = false;
            if (GlobalAdapter.Instance.LtAdapter.ContactManager.Contacts.Count != 0)
            {
                // A null ltAccount skips all work; ltContact is read only when ltAccount is
                // present.
                if (ltAccount != null)
                {
                    baseResponse.ContactID = ltContact.ContactID;
                    if (ltContact.AccessType == Rendazo.LetsTrade.LTAccessType.PinRequired)
                    {
                        // Same Pin rule as the identifier-based overload: the Pin is kept only for
                        // a File login.
                        if (secureMediaId != Rendazo.DalraNex.LetsTrade.Constanten.Helper.LoginType.File.ToString())
                        {
                            GlobalAdapter.Instance.Pin = string.Empty;
                        }
                    }
                    string accountMessages;
                    // The caller's LTAccount object goes straight to the adapter, and its
                    // Kontonummer, BankCode and Contact are what the debug entry logs.
                    Rendazo.LetsTrade.Types.Responses.AccountBalanceResponse balanceResponse = GlobalAdapter.Instance.LtAdapter.AccountBalance(ltAccount, out accountMessages);
                    GlobalAdapter.Instance.LoggingService.Log(Rendazo.ApplicationModel.Contracts.Category.Debug, String.Concat("---------------------------", DateTime.Now, "--------------------------------Class: NewAccountBalance \n ", "\t-- Method: GetNewAccountBalance n", "\t\t--- Parameter: \n", "\t\t\t---- Kontonummer:", ltAccount.Kontonummer, "\n", "\t\t\t---- Bankcode:", ltAccount.BankCode, "\n", "\t\t\t---- ContactID:", ltAccount.Contact));
                    // Same failure rule as the other overloads: a null response, RC_USER_CANCELLED
                    // or RC_ERROR.
                    if (balanceResponse == null || balanceResponse.TransResult == "RC_USER_CANCELLED" || balanceResponse.TransResult == "RC_ERROR")
                    {
                        error = true;
                    }
                    if (balanceResponse != null)
                    {
                        GlobalAdapter.Instance.LoggingService.Log(Rendazo.ApplicationModel.Contracts.Category.Debug, String.Concat("---------------------------", DateTime.Now, "--------------------------------Class: NewAccountBalance \n ", "\t-- Method: GetNewAccountBalance Ende n", "\t\t--- Parameter: \n", "\t\t\t---- Message:", balanceResponse.Message, "\n", "\t\t\t---- Bankcode:", balanceResponse.TransResult));

                        if (balanceResponse.TransResult == "RC_OK")
                        {
                            error = false;
                        }
                        // As in the other overloads, these pass-through fields are filled whether
                        // or not the call failed.
                        baseResponse.Message = balanceResponse.Message;
                        baseResponse.SecurityID = balanceResponse.SecurityID;
                        baseResponse.TransResult = balanceResponse.TransResult;
                    }

                    else
                    {
                        baseResponse.Message = accountMessages;
                    }
                    // The detail copy below mirrors the other two overloads field for field, so
                    // any change to the response mapping has to be made in all three places.
                    if (!error)
                    {
                        if (balanceResponse.AccountCurrency != null)
                            baseResponse.AccountCurrency = balanceResponse.AccountCurrency;
                        else
                            baseResponse.AccountCurrency = balanceResponse.CurrentValutaBalance.Amount.Currency;

                        baseResponse.AccountName = balanceResponse.AccountName;


                        if (balanceResponse.AlreadyDrawnOnAmount != null)
                        {
                            baseResponse.AlreadyDrawnOnAmount = new Types.Amount(balanceResponse.AlreadyDrawnOnAmount.Value, balanceResponse.AlreadyDrawnOnAmount.Currency);
                        }
                        if (balanceResponse.AvailableFunds != null)
                        {
                            baseResponse.AvailableFunds = new Types.Amount(balanceResponse.AvailableFunds.Value, balanceResponse.AvailableFunds.Currency);
                        }

                        if (balanceResponse.BookingTime != null)
                        {
                            baseResponse.BookingTime = new TimeStamp()
                            {
                                Date = balanceResponse.BookingTime.Date,
                                Time = balanceResponse.BookingTime.Time
                            };
                        }
                        if (balanceResponse.CurrentValutaBalance != null)
                        {
                            baseResponse.CurrentValutaBalance = new Balance()
                            {
                                Date = balanceResponse.CurrentValutaBalance.Date,
                                Time = balanceResponse.CurrentValutaBalance.Time,
                                Amount = new Types.Amount(balanceResponse.CurrentValutaBalance.Amount.Value, balanceResponse.CurrentValutaBalance.Amount.Currency)
                            };
                        }
                        if (balanceResponse.IncludingPendingTransactionsBalance != null && balanceResponse.IncludingPendingTransactionsBalance.Amount != null)
                        {
                            baseResponse.IncludingPendingTransactionsBalance = new Balance()
                            {
                                Date = balanceResponse.IncludingPendingTransactionsBalance.Date,
                                Time = balanceResponse.IncludingPendingTransactionsBalance.Time,
                                Amount = new Types.Amount(balanceResponse.IncludingPendingTransactionsBalance.Amount.Value, balanceResponse.IncludingPendingTransactionsBalance.Amount.Currency)
                            };
                        }
                        // Empty list when the bank sent no InfoList.
                        List<TransactionResponseBankInfo> infoList = new List<TransactionResponseBankInfo>();
                        if (balanceResponse.InfoList != null)
                        {
                            foreach (Rendazo.LetsTrade.Types.Responses.TransactionResponse.BankInfo b in balanceResponse.InfoList)
                            {
                                infoList.Add(
                                    new TransactionResponseBankInfo()
                                    {
                                        InfoDate = b.InfoDate,
                                        Message = b.Message,
                                        SourceName = b.SourceName,
                                        SourceType = b.SourceType,
                                        Subject = b.Subject,
                                        Valid = b.Valid
                                    }
                                );
                            }
                        }
                        baseResponse.TransactionResponseBankInfoBucket = infoList;
                        baseResponse.MaturityDate = balanceResponse.MaturityDate ?? DateTime.MinValue;
                        baseResponse.OrderingCustomerAccount = new Account
                        {
                            AccountNumber = balanceResponse.OrderingCustomerAccount.AcctNo,
                            BankID = new BankItem
                            {
                                BankCode = balanceResponse.OrderingCustomerAccount.BankID.BankCode,
                                BankID = balanceResponse.OrderingCustomerAccount.BankID.BankID,
                                CountryCode = balanceResponse.OrderingCustomerAccount.BankID.CountryCode,
                                IconID = balanceResponse.OrderingCustomerAccount.BankID.IconID
                            },
                            BIC = balanceResponse.OrderingCustomerAccount.BIC,
                            IBAN = balanceResponse.OrderingCustomerAccount.IBAN,
                            SubAccountCharacteristic = balanceResponse.OrderingCustomerAccount.SubAccountCharacteristic
                        };
                        if (balanceResponse.Overdraft != null)
                        {
                            baseResponse.Overdarft = new Types.Amount(balanceResponse.Overdraft.Value, balanceResponse.Overdraft.Currency);
                        }
                        if (balanceResponse.OverdraftLimit != null)
                        {
                            // UsedTAN again depends on an overdraft limit being present.
                            baseResponse.OverdraftLimit = new Types.Amount(balanceResponse.OverdraftLimit.Value, balanceResponse.OverdraftLimit.Currency);
                            baseResponse.UsedTAN = balanceResponse.UsedTAN;
                        }
                    }
                }
                // Unlike the other overloads, ErrorOccured reflects only the balance result: a
                // null ltAccount gives an empty response with ErrorOccured false.
                baseResponse.ErrorOccured = error;
                return baseResponse;
            }
            // Thrown only for an empty contact store, before the passed contact or account is
            // looked at.
            throw new InvalidOperationException("You cannot get balance for accounts which do not exist in store");
        }
    }
}
