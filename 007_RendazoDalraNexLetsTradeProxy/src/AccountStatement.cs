/*
 * Retrieves one account's statement in SWIFT format. GetAccountStatement resets the shared
 * GlobalAdapter when the bank code differs from the last one stored, resolves contact and account
 * through ProxyBase and sends an AcctStatementRequest. ResponseHelper then fills the common
 * response fields and sets the error flag. Statement data is copied only when no error is flagged;
 * otherwise the adapter is reset again.
 */
namespace Rendazo.DalraNex.LetsTrade.Proxy
{
    using Rendazo.LetsTrade;
    using Rendazo.LetsTrade.Types.Requests;
    using Rendazo.LetsTrade.Types.Responses;
    using Rendazo.DalraNex.LetsTrade.Constanten;
    using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
    using Rendazo.DalraNex.LetsTrade.Contracts;
    using Rendazo.DalraNex.LetsTrade.Proxy.Helper;
    using AccessType = Rendazo.DalraNex.LetsTrade.Constanten.AccessType;

    /// <summary>
    /// Class AccountStatement.
    /// </summary>
    public class AccountStatement : ProxyBase, IAccountStatement
    {
        /// <summary>
        /// Gets the account statement.
        /// </summary>
        /// <param name="chosenBankAccess">The chosen bank access.</param>
        /// <param name="accountNumber">The account number.</param>
        /// <param name="bankCode">The bank code.</param>
        /// <param name="contactId">The contact id.</param>
        /// <param name="isDepot">if set to <c>true</c> [is depot].</param>
        /// <param name="unterkontenMerkmal">The recipient.</param>
        /// <param name="hbciname">The HBCIName.</param>
        /// <param name="waehrung">The Waehrung.</param>
        /// <returns>AccountStatementResponse result;</returns>
        public AccountStatementResponse GetAccountStatement(AccessType chosenBankAccess, string accountNumber, string bankCode, string contactId, bool isDepot, string unterkontenMerkmal, string hbciname, string waehrung)
        {
            AccountStatementResponse accountStatementResponse = new AccountStatementResponse();          
            
            string debugMessage;

            // Example: the last call stored bank code A and this call passes B, so Reset runs and
            // then B is stored; a repeat call with A keeps the adapter state. Reset must come
            // first, or it could discard the newly stored code.
            if (GlobalAdapter.Instance.CurrentBankCode != bankCode)
            {
                GlobalAdapter.Instance.Reset();
                GlobalAdapter.Instance.CurrentBankCode = bankCode;       
            }

            LTAccount account;
            LTContact contact;

            // A failed lookup, including an access type name that LTAccessType lacks, is caught in
            // GetContactAndAccount and leaves account null.
            this.GetContactAndAccount(contactId, chosenBankAccess, bankCode, accountNumber, LTTransactionType.AccountStatement, isDepot, unterkontenMerkmal, hbciname, waehrung, out contact, out account);

            if (account == null)
            {
                accountStatementResponse.ErrorOccured = true;
                accountStatementResponse.Message = "LTAccount nicht vorhanden";
                return accountStatementResponse;
            }

            // Format is set to the integer value of the SWIFT member of the request's own enum.
            AcctStatementRequest request = new AcctStatementRequest
                                               {
                                                   Format = (int)AcctStatementRequest.RequestType.SWIFT
                                               };

            AcctStatementResponse response = GlobalAdapter.Instance.LtAdapter.AcctStatement(account, request,out debugMessage);
            // The helper's returned object replaces the local response, and its ErrorOccured
            // decides which branch runs below.
            accountStatementResponse = ResponseHelper.FillResponseProperties(response, debugMessage, accountStatementResponse); 
            
            if (!accountStatementResponse.ErrorOccured)
            {
                // The raw response is read here, so the success branch relies on
                // FillResponseProperties flagging an error whenever no response object came back.
                accountStatementResponse.BinaryData = response.BinaryData;
                accountStatementResponse.StartDate = response.StartDate;
                accountStatementResponse.EndDate = response.EndDate;
                accountStatementResponse.Format = response.Format;
                accountStatementResponse.NameOne = response.Name1;
                accountStatementResponse.NameTwo = response.Name2;
                // The bank's Quittungscode is exposed as ReceiptCode.
                accountStatementResponse.ReceiptCode = response.Quittungscode;
            }
            else
            {
                // Reset also runs on every flagged error, not only on a bank code change;
                // CurrentBankCode is not set again at this point.
                GlobalAdapter.Instance.Reset();
            }            

            return accountStatementResponse;
        }
    }
}
