/*
 * Fetches the securities portfolio of one account and maps it into an AccountPortfolioSetResponse.
 * GetDepotPortfolio logs, records the bank code on the shared GlobalAdapter, resolves contact and
 * account through ProxyBase and overwrites the account type from kontotyp. It sends a
 * PortfListRequest only when the adapter offers AccountPortfolioSet for the account and that type
 * is Depot. A null reply or a cancel or error result code counts as a list error and resets
 * contact security on the shared contact manager. Otherwise the statement entries, the final
 * balance and the bank info messages are copied. When the request is not sent, the response
 * returns with no error flag and no data.
 */
namespace Rendazo.DalraNex.LetsTrade.Proxy
{
    using Rendazo.ApplicationModel.Contracts;
    using Rendazo.LetsTrade;
    using Rendazo.LetsTrade.Types.BaseTypes;
    using Rendazo.LetsTrade.Types.Requests;
    using Rendazo.LetsTrade.Types.Responses;
    using Rendazo.DalraNex.LetsTrade.Constanten;
    using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
    using Rendazo.DalraNex.LetsTrade.Constanten.Types;
    using Rendazo.DalraNex.LetsTrade.Contracts;
    using Rendazo.DalraNex.LetsTrade.Proxy.Dialogs;
    using Rendazo.DalraNex.LetsTrade.Proxy.Helper;
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using AccessType = Rendazo.DalraNex.LetsTrade.Constanten.AccessType;
    using Balance = Rendazo.DalraNex.LetsTrade.Constanten.Types.Balance;
    using Amount = Rendazo.DalraNex.LetsTrade.Constanten.Types.Amount;

    /// <summary>
    /// Class AccountPortfolioSet.
    /// </summary>
    public class AccountPortfolioSet : ProxyBase, IAccountPortfolioSet
    {
        /// <summary>
        /// Log template: {0} is the timestamp, {1} the class name, {2} the method name, {3} the
        /// bank code, {4} the contact id and {5} the account number, filled in the same order at
        /// the application log call below.
        /// </summary>
        private const string LoggingString = "---------------------------{0}-------------------------------\n-Class: {1} \n \t-- Method: {2}\n\t\t--- Parameter: \n\t\t\t---- bankCode {3}\n\t\t\t---- contactID: {4}\n\t\t\t---- accountNumber {5}";

        /// <summary>
        /// Gets the depot portfolio.
        /// </summary>
        /// <param name="accessType">The chosen bank access.</param>
        /// <param name="accountNumber">The account number.</param>
        /// <param name="bankCode">The bank code.</param>
        /// <param name="contactId">The contact id.</param>
        /// <param name="isDepot">if set to <c>true</c> [is depot].</param>
        /// <param name="unterkontenmerkmal">The unterkontenmerkmal.</param>
        /// <param name="hbciName">Name of the hbci.</param>
        /// <param name="waehrung">The currency.</param>
        /// <returns>AccountPortfolioSetResponse result;</returns>
        public AccountPortfolioSetResponse GetDepotPortfolio(AccessType accessType, string accountNumber, string bankCode, string contactId, bool isDepot, string unterkontenmerkmal, string hbciName, string waehrung, int? kontotyp)
        {            
            GlobalAdapter.Instance.LoggingService.Log(Category.Debug, string.Format("{0} in {1} betreten", MethodBase.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType), GlobalAdapter.Instance.CanLog);
            GlobalAdapter.Instance.LoggingService.Log(Category.Application, string.Format(LoggingString, DateTime.Now, this.GetType().Name, MethodBase.GetCurrentMethod().Name, bankCode, contactId, accountNumber), GlobalAdapter.Instance.CanLog);
            
            var response = new AccountPortfolioSetResponse();            

            bool hasListError = false;
            
            // The bank code is stored on every call with no reset, unlike AccountStatement, which
            // resets the adapter when the code changes.
            GlobalAdapter.Instance.CurrentBankCode = bankCode;
            string debugMessage;

            LTAccount account;
            LTContact contact;

            // The lookup passes LTTransactionType.AccountTransactions; the portfolio transaction
            // type is only checked later, against the resolved account.
            this.GetContactAndAccount(contactId, accessType, bankCode, accountNumber, LTTransactionType.AccountTransactions, isDepot, unterkontenmerkmal, hbciName, waehrung, out contact, out account);
            
            if (account == null)
            {
                response.ErrorOccured = true;
                response.Message = "LTAccount nicht vorhanden";
                GlobalAdapter.Instance.LoggingService.Log(Category.Debug, string.Format("{0} in {1} verlassen, weil account == null", MethodBase.GetCurrentMethod().Name, MethodBase.GetCurrentMethod().DeclaringType), GlobalAdapter.Instance.CanLog);
                return response;
            }

            // This replaces whatever account type the store lookup set, so the Depot check below
            // depends on the caller's kontotyp as mapped by ResponseHelper, not on the stored
            // account.
            account.AccountType = ResponseHelper.GetLTAccountTypeByID(kontotyp);

            // Both conditions are required; if either fails, the method skips straight to the
            // return and gives a response with ErrorOccured false and no portfolio data.
            if (GlobalAdapter.Instance.LtAdapter.TransactionAvailable(account, LTTransactionType.AccountPortfolioSet) && account.AccountType == LTAccountType.Depot)
            {
                PortfListRequest portfolioListRequest = new PortfListRequest();

                // debugMessage is read only when no reply object comes back, where it becomes the
                // response message.
                PortfListResponse portfolioResponse = GlobalAdapter.Instance.LtAdapter.PortfList(account, portfolioListRequest, out debugMessage);

                // Only a null reply and the two exact codes "RC_USER_CANCELLED" and "RC_ERROR"
                // count as failure; any other TransResult string takes the success path.
                if (portfolioResponse == null || portfolioResponse.TransResult == "RC_USER_CANCELLED" || portfolioResponse.TransResult == "RC_ERROR")
                {
                    hasListError = true;
                }

                // Message, SecurityID and TransResult are copied even on failure, so the caller
                // also sees the bank's result on an error.
                if (portfolioResponse != null)
                {
                    response.Message = portfolioResponse.Message;
                    response.SecurityID = portfolioResponse.SecurityID;
                    response.TransResult = portfolioResponse.TransResult;
                }
                else
                {
                    response.Message = debugMessage;
                }

                if (hasListError)
                {
                    // The contact security reset runs once per failed list request, before
                    // anything is mapped.
                    GlobalAdapter.Instance.LtAdapter.ContactManager.ResetContactsSecurity();
                }

                // Here portfolioResponse is non-null, because a null reply already set
                // hasListError above.
                if (!hasListError)
                {
                    List<AccountPortfolioResponse> accountPortfolioResponses = new List<AccountPortfolioResponse>();

                    // With no PortfolioContent, a successful result leaves StatementEntries,
                    // FinalBalance, UsedTAN and the bank info list unset while ErrorOccured stays
                    // false.
                    if (portfolioResponse.PortfolioContent != null)
                    {
                        foreach (SwiftStatementEntry entry in portfolioResponse.PortfolioContent.StatementEntries)
                        {
                            // Each SwiftStatementEntry becomes one AccountPortfolioResponse, and
                            // its four nested balances are rebuilt as contract Balance and Amount
                            // objects; each entry must carry all four with an Amount, because the
                            // dereferences here throw NullReferenceException otherwise, and no
                            // catch surrounds this loop.
                            accountPortfolioResponses.Add(new AccountPortfolioResponse
                            {
                                AccruedInterest = new Balance
                                {
                                    Amount = new Amount(entry.AccruedInterest.Amount.Value, entry.AccruedInterest.Amount.Currency),
                                    Date = entry.AccruedInterest.Date,
                                    Time = entry.AccruedInterest.Time
                                },
                                AccruedInterestDays = entry.AccruedInterestDays,
                                DateOfPrice = entry.DateOfPrice,
                                DetailsNarrative = entry.DetailsNarrative,
                                EntryIdentification = entry.EntryIdentification,
                                ExchangeFirstCurrency = entry.ExchangeFirstCurrency,
                                ExchangeRate = entry.ExchangeRate,
                                ExchangeRateEx = entry.ExchangeRateEx,
                                ExchangeSecondCurrency = entry.ExchangeSecondCurrency,
                                IdentificationOfSecurities = entry.IdentificationOfSecurities,
                                InitialPricePerUnit = new Balance
                                {
                                    Amount = new Amount(entry.InitialPricePerUnit.Amount.Value, entry.InitialPricePerUnit.Amount.Currency),
                                    Date = entry.InitialPricePerUnit.Date,
                                    Time = entry.InitialPricePerUnit.Time
                                },
                                InterestRate = entry.InterestRate,
                                ISIN = entry.ISIN,
                                PlaceOfPrice = entry.PlaceOfPrice,
                                PlaceOfSafeKeeping = entry.PlaceOfSafeKeeping,
                                PricePerUnit = new Balance
                                { 
                                    Amount = new Amount(entry.PricePerUnit.Amount.Value, entry.PricePerUnit.Amount.Currency),
                                    Date = entry.PricePerUnit.Date,
                                    Time = entry.PricePerUnit.Time
                                },
                                PricePerUnitQualifier = entry.PricePerUnitQualifier,
                                SecuritiesAvailable = entry.SecuritiesAvailable,
                                SecuritiesAvailableQualifier = entry.SecuritiesAvailableQualifier,
                                SecuritiesNotAvailableDetailsNarrative = entry.SecuritiesNotAvailableDetailsNarrative,
                                SecuritiesNotAvailableUntilDate = entry.SecuritiesNotAvailableUntilDate,
                                SecuritiesQualifier = entry.SecuritiesQualifier,
                                SecuritiesQuantity = entry.SecuritiesQuantity,
                                SecuritiesType = entry.SecuritiesType,
                                SenderToReceiverInformation = entry.SenderToReceiverInformation,
                                TypeOfSafeKeeping = entry.TypeOfSafeKeeping,
                                Value = new Balance
                               {
                                   Amount = new Amount(entry.Value.Amount.Value, entry.Value.Amount.Currency),
                                   Date = entry.Value.Date,
                                   Time = entry.Value.Time
                               },
                                ValueDate = entry.ValueDate,
                                WKN = entry.WKN
                            });
                        }

                        // FinalAmount and its Amount are read directly, so the content must carry
                        // them whenever it is present.
                        response.CurrentFilename = portfolioResponse.PortfolioContent.CurrentFilename;
                        response.FinalBalance = new Balance
                            {
                                Amount = new Amount(portfolioResponse.PortfolioContent.FinalAmount.Amount.Value, portfolioResponse.PortfolioContent.FinalAmount.Amount.Currency),
                                Date = portfolioResponse.PortfolioContent.FinalAmount.Date,
                                Time = portfolioResponse.PortfolioContent.FinalAmount.Time
                            };
                        response.PageNumber = portfolioResponse.PortfolioContent.PageNumber;
                        response.RelatedReference = portfolioResponse.PortfolioContent.RelatedReference;
                        response.SafekeepingAccount = portfolioResponse.PortfolioContent.SafekeepingAccount;
                        // The list built above is assigned here; content with no statement entries
                        // gives an empty list.
                        response.StatementEntries = accountPortfolioResponses;
                        response.StatementPeriod = portfolioResponse.PortfolioContent.StatementPeriod;
                        response.TransactionReferenceNumber = portfolioResponse.PortfolioContent.TransactionReferenceNumber;
                        {
                            // Bank info messages are collected into a new list, so a null InfoList
                            // gives an empty bucket rather than null.
                            List<TransactionResponseBankInfo> bankInfoBucket = new List<TransactionResponseBankInfo>();

                            if (portfolioResponse.InfoList != null)
                            {
                                foreach (TransactionResponse.BankInfo info in portfolioResponse.InfoList)
                                {
                                    bankInfoBucket.Add(new TransactionResponseBankInfo
                                    {
                                        InfoDate = info.InfoDate,
                                        Message = info.Message,
                                        SourceName = info.SourceName,
                                        SourceType = info.SourceType,
                                        Subject = info.Subject,
                                        Valid = info.Valid
                                    });
                                }
                            }

                            // UsedTAN and the bank info bucket are only set inside the
                            // PortfolioContent branch, so both stay unset when the content is
                            // missing.
                            response.UsedTAN = portfolioResponse.UsedTAN;
                            response.TransactionResponseBankInfoBucket = bankInfoBucket;
                        }
                    }
                }

                // The error flag is written only when the request was sent; outside this branch it
                // keeps its default of false.
                response.ErrorOccured = hasListError;
                GlobalAdapter.Instance.LoggingService.Log(Category.Application, string.Concat("---------------------------", DateTime.Now, "-------------------------------\n-Class: AccountPortfolioSetResponse \n \t-- Method: GetAccountTransactions \n\t\t--- Ende "));
            }
            
            // The same response object is returned on every path past the account check, with as
            // many fields filled as the path reached.
            return response;
        }
    }
}
