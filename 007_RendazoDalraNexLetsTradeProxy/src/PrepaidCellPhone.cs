/*
 * Loads credit onto a prepaid mobile phone. It resolves the contact and account for the
 * PrepaidLoad transaction, builds a LoadPrepaidCellPhoneRequest and sends it through the shared
 * GlobalAdapter. The short overload forwards with empty TAN medium and security function. The full
 * overload returns null for NotSet identifiers and an error response when no account is found, and
 * it resets the adapter when the mapped response reports an error.
 */
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.Types;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.DalraNex.LetsTrade.Constanten;
using Rendazo.DalraNex.LetsTrade.Constanten.Helper;
using Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Contracts;
using Rendazo.DalraNex.LetsTrade.Proxy.Helper;
using AccessType = Rendazo.DalraNex.LetsTrade.Constanten.AccessType;
using ResponseTypes = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Types = Rendazo.DalraNex.LetsTrade.Constanten.Types;
using LetsTradeError=Rendazo.DalraNex.LetsTrade.Constanten.Helper.LetsTradeError;
namespace Rendazo.DalraNex.LetsTrade.Proxy
{
    public class PrepaidCellPhone: ProxyBase, IPrepaidCellPhone
    {
        /// <summary>
        /// Forwards with empty strings for both TAN medium and security function.
        /// </summary>
        public BaseResponse CreateLoadPrepaidCellPhone(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string mobileNumber, int mobileProvider, string unterkontenMerkmal, string hbciname)
        {
            return CreateLoadPrepaidCellPhone(accessType, accountNumber, bankCode, contactId, currency, amount, mobileNumber, mobileProvider, unterkontenMerkmal, hbciname, string.Empty,string.Empty);
        }

        public BaseResponse CreateLoadPrepaidCellPhone(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string mobileNumber, int mobileProvider, string unterkontenMerkmal, string hbciname, string tanMedium,string sicherheitsfunktion)
        {
            // If either account number or bank code is the literal "NotSet", nothing is looked up
            // and the caller gets null rather than a BaseResponse.
            if (!(accountNumber == "NotSet" || bankCode == "NotSet"))
            {
                BaseResponse response = new BaseResponse();
                string loadPrepaid;
                LTAccount account;
                LTContact contact;
                // isDepot is fixed to false, and currency serves both as the lookup currency and
                // as the amount's currency below.
                GetContactAndAccount(contactId, accessType, bankCode, accountNumber, LTTransactionType.PrepaidLoad,  false, unterkontenMerkmal, hbciname, currency, out contact, out account);
                if (account == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";
                    return response;
                }
                Rendazo.LetsTrade.Types.Requests.LoadPrepaidCellPhoneRequest loadPrepaidCellPhoneData = new Rendazo.LetsTrade.Types.Requests.LoadPrepaidCellPhoneRequest();
                // Example: amount 15 with currency "EUR" becomes Betrag with Value 15 and Currency
                // "EUR".
                loadPrepaidCellPhoneData.Betrag = new Rendazo.LetsTrade.Types.BaseTypes.Amount { Currency = currency, Value = amount };
                loadPrepaidCellPhoneData.Mobilfunknummer = mobileNumber;
                loadPrepaidCellPhoneData.Mobilfunkprovider = mobileProvider;
                // TAN medium and security function are written onto the looked-up LTAccount
                // itself, and that same account is then passed to PrepaidLoad.
                account.TanMedium = tanMedium;
                account.TanVerfahren = sicherheitsfunktion;
                Rendazo.LetsTrade.Types.Responses.LoadPrepaidCellPhoneResponse loadCellPhoneResponse = GlobalAdapter.Instance.LtAdapter.PrepaidLoad(account, loadPrepaidCellPhoneData, out loadPrepaid);
                // ResponseHelper maps the adapter response and its out messages into the
                // BaseResponse that is returned.
                response = Helper.ResponseHelper.FillResponseProperties<BaseResponse>(loadCellPhoneResponse, loadPrepaid, response);
                // Reset acts on the shared GlobalAdapter singleton, not just on this request.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }
                return response;
            }
            return null;
        }
    }
}
