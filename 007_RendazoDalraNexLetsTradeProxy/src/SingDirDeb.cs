/*
 * Turns caller data for direct debits into LetsTrade requests. CreateSingDirDeb builds one
 * SingDirDebRequest for an account found by the inherited GetContactAndAccount. CreateMultDirDeb
 * builds one DTAUS file with a record per entry, for an account matched against the shared contact
 * list. Both map the adapter's reply into a BaseResponse with
 * ResponseHelper.FillResponseProperties and call GlobalAdapter.Instance.Reset when that response
 * reports an error. A missing account gives an error response and no request is sent, while input
 * marked "NotSet" makes them return null.
 */
using System.Collections.Generic;
using System.Linq;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.DalraNex.LetsTrade.Constanten;
using Rendazo.DalraNex.LetsTrade.Constanten.Types;
using Rendazo.DalraNex.LetsTrade.Proxy;
using Rendazo.DalraNex.LetsTrade.Proxy.Helper;
using VELSAFEN.Net.DTAUS;
using AccessType = Rendazo.DalraNex.LetsTrade.Constanten.AccessType;
using BaseResponse = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.BaseResponse;

namespace Rendazo.DalraNex.LetsTrade.Proxy
{
    public class SingDirDeb : ProxyBase, Contracts.ISingDirDeb
    {
        /// <summary>
        /// Passes string.Empty for TAN medium and security function, so the full overload writes
        /// empty strings into the account's TanMedium and TanVerfahren.
        /// </summary>
        public BaseResponse CreateSingDirDeb(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string payerAccountNumber, string payerAccountBankCode, string payerName1, string payerName2, string payerAccountBankCountryCode, List<string> paymentPurpose, string textKey, string textKeyExtension, bool isDepot, string unterkontenMerkmal, string hbciname)
        {
            return CreateSingDirDeb(accessType, accountNumber, bankCode, contactId, currency, amount, payerAccountNumber, payerAccountBankCode, payerName1, payerName2, payerAccountBankCountryCode, paymentPurpose, textKey, textKeyExtension, isDepot, unterkontenMerkmal, hbciname, string.Empty, string.Empty);
        }

        public BaseResponse CreateSingDirDeb(AccessType accessType, string accountNumber, string bankCode, string contactId, string currency, decimal amount, string payerAccountNumber, string payerAccountBankCode, string payerName1, string payerName2, string payerAccountBankCountryCode, List<string> paymentPurpose, string textKey, string textKeyExtension, bool isDepot, string unterkontenMerkmal, string hbciname, string tanMedium, string sicherheitsfunktion)
        {
            // The "NotSet" marker in accountNumber, or a null or empty contactId, makes the method
            // return null instead of a BaseResponse, so callers must test for null as well as
            // ErrorOccured.
            if (accountNumber != "NotSet" && !string.IsNullOrEmpty(contactId))
            {
                BaseResponse response = new BaseResponse();
                LTContact contact;
                LTAccount account;
                // The lookup uses transaction type SingDirDeb; contact is filled but not used
                // further, and a null account is the only lookup failure reported.
                GetContactAndAccount(contactId, accessType, bankCode, accountNumber, LTTransactionType.SingDirDeb, isDepot, unterkontenMerkmal, hbciname, currency, out contact, out account);
                if (account == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";
                    return response;
                }

                SingDirDebRequest request = new SingDirDebRequest();
                request.Amount.Currency = currency;
                request.Amount.Value = amount;
                request.PayerAcct.AcctNo = payerAccountNumber;
                request.PayerAcct.BankID.BankCode = payerAccountBankCode;
                request.PayerName_1 = payerName1;
                request.PayerName_2 = payerName2;
                request.PaymentPurpose = paymentPurpose;
                request.PayerAcct.BankID.CountryCode = payerAccountBankCountryCode;
                request.TextKey = textKey;
                request.TextKeyExt = textKeyExtension;
                // TAN medium and method are set on the looked-up account object itself, not on the
                // request.
                account.TanMedium = tanMedium;
                account.TanVerfahren = sicherheitsfunktion;

                string errorMessage;
                // The adapter reports its error text through errorMessage; both reply and text go
                // to FillResponseProperties, whose returned object replaces the response created
                // above.
                SingDirDebResponse ltResponse = GlobalAdapter.Instance.LtAdapter.SingDirDeb(account, request, out errorMessage);
                response = ResponseHelper.FillResponseProperties(ltResponse, errorMessage, response);
                // Any error in the mapped response triggers GlobalAdapter.Instance.Reset; the
                // error response is still returned, not thrown.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }
                return response;
            }
            return null;
        }

        /// <summary>
        /// Only the first entry decides the debiting account and the file header, so remittDataList
        /// must hold at least one item; an empty list fails at index 0 with
        /// ArgumentOutOfRangeException.
        /// </summary>
        public BaseResponse CreateMultDirDeb(AccessType accessType, List<RemittData> remittDataList)
        {
            // Both the account number and the bank code of the first entry must differ from
            // "NotSet", otherwise null is returned.
            if (remittDataList[0].AccountNumber != "NotSet" && remittDataList[0].BankCode != "NotSet")
            {
                BaseResponse response = new BaseResponse();
                var ltAccesType = (LTAccessType)System.Enum.Parse(typeof(LTAccessType), accessType.ToString());
                var contacts = GlobalAdapter.Instance.LtAdapter.ContactManager.Contacts;
                // Takes the first contact that has an account matching the first entry; with no
                // match an error response is returned.
                var account = contacts.Select(c => c.Accounts.FirstOrDefault(a => a.Kontonummer == remittDataList[0].AccountNumber && a.BankCode == remittDataList[0].BankCode)).OfType<LTAccount>().FirstOrDefault();
                if (account == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";
                    return response;
                }

                // One DTAUS file is built: its header takes account number, bank code and name
                // from the first entry, and its type is the literal "LK".
                MultDirDebRequest request = new MultDirDebRequest();
                request.DTA_DataRec = new Rendazo.LetsTrade.Types.BaseTypes.DTA();
                request.DTA_DataRec.DTAFile = new BACDTAUSFile();
                request.DTA_DataRec.DTAFile.MyAccountNumber = remittDataList[0].AccountNumber;
                request.DTA_DataRec.DTAFile.MyBankCode = remittDataList[0].BankCode;
                request.DTA_DataRec.DTAFile.MyName = remittDataList[0].Name;
                request.DTA_DataRec.DTAFile.Type = "LK";
                
                // Every entry, the first included, adds one record, so three entries give one
                // header and three records; each record takes its own fields from its entry and
                // the His fields from the Payee fields.
                foreach(var remitt in remittDataList)
                {
                    var dtaRecord = request.DTA_DataRec.DTAFile.AddRecord();
                    dtaRecord.MyBankCode = remitt.BankCode;
                    dtaRecord.MyName = remitt.Name;
                    dtaRecord.MyAccountNumber = remitt.AccountNumber;
                    dtaRecord.HisAccountNumber = remitt.PayeeAccountNumber;
                    dtaRecord.HisBankCode = remitt.PayeeBankCode;
                    dtaRecord.HisName = remitt.PayeeName;
                    dtaRecord.Amount = remitt.Amount;
                    dtaRecord.Purpose = remitt.Purpose;
                    dtaRecord.TextKey = remitt.TextKey;
                    dtaRecord.TextKeyExtension = remitt.TextKeyExtension;
                }
				string errorMessage =  string.Empty;

                // The request is sent for the single account found from the first entry, whatever
                // account data the later entries carry.
                MultDirDebResponse ltResponse = GlobalAdapter.Instance.LtAdapter.MultDirDeb(account, request, out errorMessage);

                response = ResponseHelper.FillResponseProperties(ltResponse, errorMessage, response);
                // Reset on error, as in CreateSingDirDeb.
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
