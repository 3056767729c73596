/*
 * Forwards four SEPA postdated single remittance operations to the shared
 * GlobalAdapter.Instance.LtAdapter: listing the outstanding orders of an account, and creating,
 * modifying and cancelling one order. Each public method logs its input and checks the fields it
 * needs. It then resolves the contact and account through GetContactAndAccount with its own
 * LTTransactionType, builds the adapter request, and turns the adapter result into a response,
 * mostly through ResponseHelper. GlobalAdapter.Instance holds state shared between calls,
 * including CurrentBankCode. The listing path resets that state only when the bank code changes,
 * while create, modify and cancel reset it before every lookup and again when the adapter result
 * is flagged as an error. When validation fails, create, modify and cancel return null instead of
 * a response object.
 */
using System;
using Rendazo.ApplicationModel.Contracts;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes.Base;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Contracts;
using Rendazo.DalraNex.LetsTrade.Proxy.Helper;
using ApplicationModel.Types.Constants;
using OutstandingPostdatedSingRemittResponse = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.OutstandingPostdatedSingRemittResponse;

namespace Rendazo.DalraNex.LetsTrade.Proxy
{
    /// <summary>
    /// Abbildung der Operationen mit dem Service
    /// </summary>
    public class SepaPostdatedSingRemitt : ProxyBase, ISepaPostdatedSingRemitt
    {
        /// <summary>
        /// Lists the outstanding SEPA postdated single remittances of one account and never returns
        /// null. A missing account gives ErrorOccured with a fixed message. Otherwise the adapter
        /// result decides: a null response, or a TransResult of RC_USER_CANCELLED or RC_ERROR,
        /// counts as failure, and any other value counts as success.
        /// </summary>
        public OutstandingPostdatedSingRemittResponse GetAllOuststandingPostdatedSingRemitt(
            AllSEPAPostdatedSingRemittRequest request)
        {
            #region  log request

            // The request is dereferenced here without a null check, so a null request throws
            // before any other work. Each log entry starts with a separator line stamped with the
            // local DateTime.Now.
            GlobalAdapter.Instance.LoggingService.Log(Category.Debug,
                                                      "---------------------------" + DateTime.Now +
                                                      "-------------------------------\n" +
                                                      "-Class: SepaPostdatedSingRemitt " + WebConstants.NewLine
                                                      + " \t-- Method: GetAllOuststandingPostdatedSingRemitt " +
                                                      WebConstants.NewLine +
                                                      "\t\t--- Parameter: " + WebConstants.NewLine +
                                                      "\t\t\t---- Access " +
                                                      request.AccessType + WebConstants.NewLine +
                                                      "\t\t\t---- accNr " +
                                                      request.AccountNumber +
                                                      WebConstants.NewLine +
                                                      "\t\t\t---- contactID: " + request.ContactId + WebConstants.NewLine +
                                                      "\t\t\t---- BankCode " + request.BankCode + WebConstants.NewLine +
                                                      "\t\t\t---- Unterkontomerkmal " + request.Unterkontomerkmal +
                                                      WebConstants.NewLine +
                                                      "\t\t\t---- HbciName: " + request.HbciName + WebConstants.NewLine +
                                                      "\t\t\t---- Währungskürzel: " + request.Waehrungskuerzel);

            #endregion

            // Created up front so the account-missing branch has an object to return. On success
            // this object is replaced by the mapped result further down.
            var response = new OutstandingPostdatedSingRemittResponse();

            ///Wenn das ein anderer BankCode als der aktuelle ist, rufen wir
            /// Reset auf um wirklich alle Adapter zurückzusetzen
            if (GlobalAdapter.Instance.CurrentBankCode != request.BankCode)
            {
                // Unlike create, modify and cancel, listing keeps the shared adapter state when
                // the bank code matches the last one recorded. For example, two listings for the
                // same bank code in a row reset nothing, while switching from one bank code to
                // another resets once and records the new code.
                GlobalAdapter.Instance.Reset();
                // Recorded after Reset, so the comparison above sees this bank code on the next
                // call and skips the reset.
                GlobalAdapter.Instance.CurrentBankCode = request.BankCode;
            }


            ///Erst einmal überprüfen ob das Konto vorhanden ist und uns besorgen
            LTContact ltContact;
            LTAccount ltAccount;

            // Passes LTTransactionType.GetSEPAPostdatedSingleRemittList and false along with the
            // account identifiers. The two out values carry the resolved contact and account, and
            // only the account is used afterwards.
            GetContactAndAccount(request.ContactId, request.AccessType, request.BankCode, request.AccountNumber,
                                 LTTransactionType.GetSEPAPostdatedSingleRemittList, false,
                                 request.Unterkontomerkmal, request.HbciName, request.Waehrungskuerzel, out ltContact,
                                 out ltAccount);

            // A null account stops the call before any adapter traffic, and no Reset happens on
            // this branch.
            if (ltAccount == null)
            {
                response.ErrorOccured = true;
                response.Message = "LTAccount nicht vorhanden";

                #region  log response
                GlobalAdapter.Instance.LoggingService.Log(Category.Debug,
                                                         "---------------------------" + DateTime.Now +
                                                         "-------------------------------\n" +
                                                         "-Class: SepaPostdatedSingRemitt " + WebConstants.NewLine
                                                         +
                                                         " \t-- Method: GetAllOuststandingPostdatedSingRemitt Ende Konto nicht gefunden ");

                #endregion

                return response;
            }

            // The adapter request is sent with its default values only, so the account alone
            // determines what is listed.
            var outstandingPostdatedSEPASingRemittRequest = new OutstandingPostdatedSEPASingRemittRequest();

            // Filled by the adapter as an out value. It becomes the response message only when the
            // adapter returns no response object, but it is always written to the closing log.
            String message;
            OutstandingPostdatedSEPASingRemittResponse ltResponse =
                GlobalAdapter.Instance.LtAdapter.SepaOutstandingPostdatedSingRemitt(
                                                                                   ltAccount,
                                                                                   outstandingPostdatedSEPASingRemittRequest
                                                                                   , out message);

            // Failure is decided by exact string comparison. For example, TransResult "RC_ERROR"
            // gives true, while any other text, including an empty string or a differently cased
            // value, gives false and takes the success path.
            bool bFehler = ltResponse == null ||
                           ltResponse.TransResult == "RC_USER_CANCELLED" ||
                           ltResponse.TransResult == "RC_ERROR";


            // Copies the adapter's own Message, SecurityID and TransResult when a response exists.
            // Without one, the out message is the only explanation left for the caller.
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

            if(!bFehler)
            {
                // On success the whole response object is replaced by the helper's mapping of
                // ltResponse. The fields copied above therefore remain only on the failure path,
                // unless the helper sets them as well.
                response = ResponseHelper.MapAllPostdatedSEPASingRemittResponse(ltResponse);
            }
            else
            {
                // After a failure the shared adapter state is reset, whatever the bank code.
                GlobalAdapter.Instance.Reset();
            }
            // Set after the possible replacement above, so the returned object always carries the
            // error flag decided here rather than whatever the mapper produced.
            response.ErrorOccured = bFehler;

            #region  log response

            // Logs the adapter's out message rather than response.Message, together with the final
            // TransResult.
            GlobalAdapter.Instance.LoggingService.Log(Category.Debug,
                                                      "---------------------------" + DateTime.Now +
                                                      "-------------------------------\n" +
                                                      "-Class: SepaPostdatedSingRemitt " + WebConstants.NewLine
                                                      +
                                                      " \t-- Method: GetAllOuststandingPostdatedSingRemitt Ende Konto gefunden " +
                                                      WebConstants.NewLine +
                                                      "\t\t--- Parameter: " + WebConstants.NewLine +
                                                      "\t\t\t---- Message " + message + WebConstants.NewLine
                                                      + "\t\t\t---- Transresult " + response.TransResult);

            #endregion

            return response;
        }

        /// <summary>
        /// Creates one SEPA postdated single remittance. Returns null when AllDataAvailable rejects
        /// the request. Otherwise it returns a response that reports either a missing account or
        /// the adapter outcome, including the new order identifier.
        /// </summary>
        public PostdatedSingRemittResponse CreatePostdatedSingRemitt(
            SetupSEPAPostdatedSingRemittRequest request)
        {
            #region  log request

            // This log runs before AllDataAvailable checks Amount and PayeeAccount, so it reads
            // them null-safely.
            GlobalAdapter.Instance.LoggingService.Log(Category.Debug,
                                                      "---------------------------" + DateTime.Now +
                                                      "-------------------------------\n" +
                                                      "-Class: SepaPostdatedSingRemitt " + WebConstants.NewLine
                                                      + " \t-- Method: CreatePostdatedSingRemitt " + WebConstants.NewLine +
                                                      "\t\t--- Parameter: " + WebConstants.NewLine +
                                                      "\t\t\t---- Access " +
                                                      request.AccessType + WebConstants.NewLine +
                                                      "\t\t\t---- accNr " +
                                                      request.AccountNumber +
                                                      WebConstants.NewLine +
                                                      "\t\t\t---- bankCode " +
                                                      request.BankCode + WebConstants.NewLine +
                                                      "\t\t\t---- contactID: " + request.ContactId + WebConstants.NewLine +
                                                      "\t\t\t---- amount " + request.Amount?.Value + WebConstants.NewLine +
                                                      "\t\t\t---- currency " + request.Waehrungskuerzel +
                                                      WebConstants.NewLine +
                                                      "\t\t\t---- payeeAccountNumber: " + request.PayeeAccount?.AccountNumber + WebConstants.NewLine +
                                                      "\t\t\t---- payeeAccountBIC: " + request.PayeeAccount?.BIC + WebConstants.NewLine +
                                                      "\t\t\t---- payeeAccountBankCountryCode " + request.PayeeAccount?.BankID?.CountryCode +
                                                      WebConstants.NewLine +
                                                      "\t\t\t---- payeeName1: " + request.PayeeName1 + WebConstants.NewLine +
                                                      "\t\t\t---- payeeAccountSubAccountCharacteristic: " + request.PayeeAccount?.SubAccountCharacteristic +
                                                      WebConstants.NewLine +
                                                      "\t\t\t---- SepaPurpose " +
                                                      request.SEPAPurpose + WebConstants.NewLine +
                                                      "\t\t\t---- ExecutingDate " +
                                                      request.ExecutingDate);

            #endregion

            // AllDataAvailable may shorten PayeeName1 in place. The remittance below is then built
            // from the shortened name, while the request log above shows the original.
            if (AllDataAvailable(request))
            {
                var response = new PostdatedSingRemittResponse();
                // Create always resets the shared adapter state before resolving the account,
                // unlike the listing path, which resets only on a bank code change.
                GlobalAdapter.Instance.Reset();

                ///Erst einmal überprüfen ob das Konto vorhanden ist und uns besorgen
                LTContact ltContact;
                LTAccount ltAccount;

                // Same lookup as the listing path but with
                // LTTransactionType.CreateSEPAPostdatedSingleRemitt.
                GetContactAndAccount(request.ContactId, request.AccessType, request.BankCode, request.AccountNumber,
                                     LTTransactionType.CreateSEPAPostdatedSingleRemitt, false,
                                     request.Unterkontomerkmal, request.HbciName, request.Waehrungskuerzel,
                                     out ltContact, out ltAccount);

                // A missing account returns an error response with no further Reset and no adapter
                // call.
                if (ltAccount == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";

                    #region  log response
                    GlobalAdapter.Instance.LoggingService.Log(Category.Debug,
                                                              "---------------------------" + DateTime.Now +
                                                              "-------------------------------\n" +
                                                              "-Class: SepaPostdatedSingRemitt " + WebConstants.NewLine
                                                              +
                                                              " \t-- Method: CreatePostdatedSingRemitt Ende Konto nicht gefunden ");

                    #endregion
                    return response;
                }

                /////Create new SingleRemittRequest
                var sepaPostdatedSingleRemittRequest = new SepaPostdatedSingleRemittRequest();
                // These writes go into the Amount and PayeeAcct members of the newly constructed
                // request, so those members must already be non-null after construction. Reading
                // request.Amount and request.PayeeAccount is covered by the null checks in
                // AllDataAvailable.
                sepaPostdatedSingleRemittRequest.Amount.Currency = request.Amount.Currency;
                sepaPostdatedSingleRemittRequest.Amount.Value = request.Amount.Value;
                // Only IBAN and BIC of the payee account are passed on. The account number,
                // country code and sub-account value shown in the request log are not part of the
                // adapter request.
                sepaPostdatedSingleRemittRequest.PayeeAcct.IBAN = request.PayeeAccount.IBAN;
                sepaPostdatedSingleRemittRequest.PayeeAcct.BIC = request.PayeeAccount.BIC;
                sepaPostdatedSingleRemittRequest.PayeeName_1 = request.PayeeName1;
                sepaPostdatedSingleRemittRequest.SEPAPurpose = request.SEPAPurpose;
                sepaPostdatedSingleRemittRequest.ExecutionDate = request.ExecutingDate;
                sepaPostdatedSingleRemittRequest.VerifySchema = request.VerifySchema;

                // TAN medium and TAN procedure are set on the resolved account object, not on the
                // remittance request, so they travel with ltAccount into the adapter call.
                ltAccount.TanMedium = request.TanMedium;
                ltAccount.TanVerfahren = request.TanVerfahren;

                    ///Senden
                String message;
                SepaPostdatedSingleRemittResponse ltResponse = GlobalAdapter.Instance.LtAdapter.
                    SepaPostdatedSingleRemitt(ltAccount, sepaPostdatedSingleRemittRequest, out message);

                // ResponseHelper fills the prepared response from the adapter result and the out
                // message and returns it, which is why the result is assigned back.
                response = ResponseHelper.FillResponseProperties(ltResponse, message, response);
                // The null-conditional read leaves OrderID null when the adapter returns no
                // response, so callers cannot count on an order identifier after a failure.
                response.OrderID = ltResponse?.OrderId;

                // ErrorOccured here is whatever FillResponseProperties decided. A true value
                // resets the shared state after the failed create.
                if(response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }

                #region  log response

                // TransResult is read null-safely because ltResponse may be null at this point.
                GlobalAdapter.Instance.LoggingService.Log(Category.Debug,
                                                          "---------------------------" + DateTime.Now +
                                                          "-------------------------------\n" +
                                                          "-Class: SepaPostdatedSingRemitt " + WebConstants.NewLine
                                                          +
                                                          " \t-- Method: CreatePostdatedSingRemitt Ende" +
                                                          WebConstants.NewLine +
                                                          "\t\t--- Parameter: " + WebConstants.NewLine +
                                                          "\t\t\t---- Message " + message + WebConstants.NewLine
                                                          + "\t\t\t---- Transresult " + ltResponse?.TransResult);

                #endregion

                return response;
            }

            #region  log response

            // Reached only when AllDataAvailable returned false. The method then returns null
            // instead of a response with ErrorOccured set.
            GlobalAdapter.Instance.LoggingService.Log(Category.Debug,
                                                      "---------------------------" + DateTime.Now +
                                                      "-------------------------------\n" +
                                                      "-Class: SepaPostdatedSingRemitt " + WebConstants.NewLine
                                                      +
                                                      " \t-- Method: CreatePostdatedSingRemitt Ende. Fehler Amount, PayeeAccount oder PayeeName fehlt.");

            #endregion

            return null;
        }

        /// <summary>
        /// Modifies an existing postdated remittance identified by OrderId. It needs everything
        /// AllDataAvailable checks plus a non-empty OrderId and PainMessage, and returns null
        /// otherwise. The request is passed to AllDataAvailable as a
        /// SetupSEPAPostdatedSingRemittRequest, so the same shortening of PayeeName1 applies.
        /// </summary>
        public PostdatedSingRemittResponse ModifyPostdatedSingRemitt(
            ModifySEPAPostdatedSingRemittRequest request)
        {

            #region  log request

            // Amount, PayeeAccount and BankID are read null-safely because validation only happens
            // after this log.
            GlobalAdapter.Instance.LoggingService.Log(Category.Debug,
                                                      "---------------------------" + DateTime.Now +
                                                      "-------------------------------\n" +
                                                      "-Class: SepaPostdatedSingRemitt " + WebConstants.NewLine
                                                      + " \t-- Method: ModifyPostdatedSingRemitt " + WebConstants.NewLine +
                                                      "\t\t--- Parameter: " + WebConstants.NewLine +
                                                      "\t\t\t---- Access " +
                                                      request.AccessType + WebConstants.NewLine +
                                                      "\t\t\t---- accNr " +
                                                      request.AccountNumber +
                                                      WebConstants.NewLine +
                                                      "\t\t\t---- bankCode " +
                                                      request.BankCode + WebConstants.NewLine +
                                                      "\t\t\t---- contactID: " + request.ContactId + WebConstants.NewLine +
                                                      "\t\t\t---- amount " + request.Amount?.Value + WebConstants.NewLine +
                                                      "\t\t\t---- currency " + request.Waehrungskuerzel +
                                                      WebConstants.NewLine +
                                                      "\t\t\t---- payeeAccountNumber: " + request.PayeeAccount?.AccountNumber + WebConstants.NewLine +
                                                      "\t\t\t---- payeeAccountBIC: " + request.PayeeAccount?.BIC + WebConstants.NewLine +
                                                      "\t\t\t---- payeeAccountBankCountryCode " + request.PayeeAccount?.BankID?.CountryCode +
                                                      WebConstants.NewLine +
                                                      "\t\t\t---- payeeName1: " + request.PayeeName1 + WebConstants.NewLine +
                                                      "\t\t\t---- payeeAccountSubAccountCharacteristic: " + request.PayeeAccount?.SubAccountCharacteristic +
                                                      WebConstants.NewLine +
                                                      "\t\t\t---- SepaPurpose " +
                                                      request.SEPAPurpose + WebConstants.NewLine +
                                                      "\t\t\t---- ExecutingDate " +
                                                      request.ExecutingDate +WebConstants.NewLine +
                                                      "\t\t\t---- OrderId " +
                                                      request.OrderId + WebConstants.NewLine +
                                                      "\t\t\t---- PainMessage " +
                                                      request.PainMessage);

            #endregion

            // The && chain evaluates AllDataAvailable first. PayeeName1 may therefore already be
            // shortened even when OrderId or PainMessage turns out empty and null is returned.
            if (AllDataAvailable(request) && !string.IsNullOrEmpty(request.OrderId) && !string.IsNullOrEmpty(request.PainMessage))
            {
                var response = new PostdatedSingRemittResponse();
                // Reset before the lookup, as in the create path.
                GlobalAdapter.Instance.Reset();

                ///Erst einmal überprüfen ob das Konto vorhanden ist und uns besorgen
                LTContact ltContact;
                LTAccount ltAccount;

                GetContactAndAccount(request.ContactId, request.AccessType, request.BankCode, request.AccountNumber,
                                     LTTransactionType.ModifySEPAPostdatedSingleRemitt, false,
                                     request.Unterkontomerkmal, request.HbciName, request.Waehrungskuerzel,
                                     out ltContact, out ltAccount);

                // Returns the error response without Reset or adapter call, as in create.
                if (ltAccount == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";

                    #region  log response
                    GlobalAdapter.Instance.LoggingService.Log(Category.Debug,
                                                              "---------------------------" + DateTime.Now +
                                                              "-------------------------------\n" +
                                                              "-Class: SepaPostdatedSingRemitt " + WebConstants.NewLine
                                                              +
                                                              " \t-- Method: ModifyPostdatedSingRemitt Ende Konto nicht gefunden ");

                    #endregion
                    return response;
                }

                // PainMessage has only been checked for being non-empty, so its content is first
                // parsed here, and only the Descriptor of the parsed result is forwarded. Unlike
                // create, the amount is handed over as a new Amount built from value and currency
                // rather than written into an existing member.
                SEPAPainInformation sepaPainInformation = SEPAPainInformation.Deserialize(request.PainMessage);
                /////Create new ModifyPostdatedSEPASingRemittRequest
                var modifyPostdatedSEPASingRemittRequest = new ModifyPostdatedSEPASingRemittRequest
                    {
                        OrderId = request.OrderId,
                        RecipientName = request.PayeeName1,
                        Purpose = request.SEPAPurpose,
                        IBAN = request.PayeeAccount.IBAN,
                        BIC = request.PayeeAccount.BIC,
                        VerifySchema = request.VerifySchema,
                        ExecutionDate = request.ExecutingDate,
                        SEPAPainDescriptor = sepaPainInformation.Descriptor,
                        RemittAmount = new Amount(request.Amount.Value, request.Amount.Currency)
                    };


                ///Aufruf
                string message = string.Empty;
                // The adapter receives the resolved account together with OrderId and the payee,
                // purpose, date and amount data set just above.
                ModifyPostdatedSEPASingRemittResponse ltResponse = GlobalAdapter.Instance.LtAdapter.
                    ModifyPostdatedSEPASingRemitt(ltAccount, modifyPostdatedSEPASingRemittRequest, out message);

                // Filled the same way as in create, but no OrderID is copied onto the response
                // afterwards.
                response = ResponseHelper.FillResponseProperties(ltResponse, message, response);

                // A failed modification resets the shared adapter state.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }

                #region  log response 

                // TransResult is read null-safely because ltResponse may be null.
                GlobalAdapter.Instance.LoggingService.Log(Category.Debug,
                                                          "---------------------------" + DateTime.Now +
                                                          "-------------------------------\n" +
                                                          "-Class: SepaPostdatedSingRemitt " + WebConstants.NewLine
                                                          +
                                                          " \t-- Method: ModifyPostdatedSingRemitt Ende" +
                                                          WebConstants.NewLine +
                                                          "\t\t--- Parameter: " + WebConstants.NewLine +
                                                          "\t\t\t---- Message " + message + WebConstants.NewLine
                                                          + "\t\t\t---- Transresult " + ltResponse?.TransResult);

                #endregion

                return response;
            }

            #region  log response

            // Covers any missing field named in the message. The method returns null rather than
            // an error response.
            GlobalAdapter.Instance.LoggingService.Log(Category.Debug,
                                                      "---------------------------" + DateTime.Now +
                                                      "-------------------------------\n" +
                                                      "-Class: SepaPostdatedSingRemitt " + WebConstants.NewLine
                                                      +
                                                      " \t-- Method: ModifyPostdatedSingRemitt Ende. Fehler Amount, PayeeAccount, PayeeName, OrderId oder PainMessage fehlt.");

            #endregion

            return null;
        }

        /// <summary>
        /// Cancels a postdated remittance by OrderId and the parsed PainMessage. Only these two
        /// values are validated, amount and payee data are neither required nor logged, and an
        /// empty OrderId or PainMessage yields null.
        /// </summary>
        public PostdatedSingRemittResponse CancelPostdatedSingRemitt(
           CancelSEPAPostdatedSingRemittRequest request)
        {
            #region  log request

            // The log shows only OrderId and PainMessage, not the account fields used for the
            // lookup below.
            GlobalAdapter.Instance.LoggingService.Log(Category.Debug,
                                                      "---------------------------" + DateTime.Now +
                                                      "-------------------------------\n" +
                                                      "-Class: SepaPostdatedSingRemitt " + WebConstants.NewLine
                                                      + " \t-- Method: CancelPostdatedSingRemitt " + WebConstants.NewLine +
                                                      "\t\t--- Parameter: " + WebConstants.NewLine +
                                                      "\t\t\t---- OrderId " +
                                                      request.OrderId + WebConstants.NewLine +
                                                      "\t\t\t---- PainMessage " +
                                                      request.PainMessage);

            #endregion

            // There is no AllDataAvailable check here, so a request without amount or payee still
            // proceeds.
            if (!string.IsNullOrEmpty(request.OrderId) && !string.IsNullOrEmpty(request.PainMessage))
            {
                var response = new PostdatedSingRemittResponse();
                // Reset before the lookup, as in create and modify.
                GlobalAdapter.Instance.Reset();

                ///Erst einmal überprüfen ob das Konto vorhanden ist und uns besorgen
                LTContact ltContact;
                LTAccount ltAccount;

                // The account is still identified by ContactId, AccessType, BankCode,
                // AccountNumber, Unterkontomerkmal, HbciName and Waehrungskuerzel from the
                // request, with LTTransactionType.CancelSEPAPostdatedSingleRemitt.
                GetContactAndAccount(request.ContactId, request.AccessType, request.BankCode, request.AccountNumber,
                                     LTTransactionType.CancelSEPAPostdatedSingleRemitt, false,
                                     request.Unterkontomerkmal, request.HbciName, request.Waehrungskuerzel,
                                     out ltContact, out ltAccount);

                // Unlike the other methods, this branch returns its error response without writing
                // a log entry.
                if (ltAccount == null)
                {
                    response.ErrorOccured = true;
                    response.Message = "LTAccount nicht vorhanden";
                    return response;
                }

                /////Create new CancelPostdatedSEPASingRemittRequest
                var cancelPostdatedSEPASingRemittRequest = new CancelPostdatedSEPASingRemittRequest
                {
                    OrderId = request.OrderId,
                    SepaPainInformation = SEPAPainInformation.Deserialize(request.PainMessage)
                };


                ///Aufruf
                string message = string.Empty;
                // The adapter receives the order identifier and the PainMessage, which is
                // deserialized while the request is built just above.
                CancelPostdatedSEPASingRemittResponse ltResponse = GlobalAdapter.Instance.LtAdapter.
                    CancelPostdatedSEPASingRemitt(ltAccount, cancelPostdatedSEPASingRemittRequest, out message);

                // Filled the same way as in create and modify, with no OrderID copied back.
                response = ResponseHelper.FillResponseProperties(ltResponse, message, response);

                // A failed cancellation resets the shared adapter state.
                if (response.ErrorOccured)
                {
                    GlobalAdapter.Instance.Reset();
                }

                #region  log response

                GlobalAdapter.Instance.LoggingService.Log(Category.Debug,
                                                          "---------------------------" + DateTime.Now +
                                                          "-------------------------------\n" +
                                                          "-Class: SepaPostdatedSingRemitt " + WebConstants.NewLine
                                                          +
                                                          " \t-- Method: CancelPostdatedSingRemitt Ende" +
                                                          WebConstants.NewLine +
                                                          "\t\t--- Parameter: " + WebConstants.NewLine +
                                                          "\t\t\t---- Message " + message + WebConstants.NewLine
                                                          + "\t\t\t---- Transresult " + ltResponse?.TransResult);

                #endregion

                return response;
            }

            #region  log response

            // Reached when OrderId or PainMessage is null or empty, and the caller gets null.
            GlobalAdapter.Instance.LoggingService.Log(Category.Debug,
                                                      "---------------------------" + DateTime.Now +
                                                      "-------------------------------\n" +
                                                      "-Class: SepaPostdatedSingRemitt " + WebConstants.NewLine
                                                      +
                                                      " \t-- Method: CancelPostdatedSingRemitt Ende OrderId oder PainMessage nicht gesetzt ");

            #endregion

            return null;
        }

        /// <summary>
        /// Check ob die notwendigen Daten für die jeweilge Operation gefüllt wurde
        /// </summary>
        /// <param name="request">Der Request für den Check</param>
        /// <returns>True wenn alle notwendigen Daten zur Verfügung stehen</returns>
        private bool AllDataAvailable(SetupSEPAPostdatedSingRemittRequest request)
        {
            // Both objects are dereferenced later in create and modify, so a null here rejects the
            // request before any adapter call. Amount.Value, IBAN and BIC are not checked by this
            // method.
            if (request.Amount == null || request.PayeeAccount == null)
            {
                return false;
            }

            // A null or empty currency rejects the request. The currency text is not validated any
            // further.
            if (string.IsNullOrEmpty(request.Amount.Currency))
            {
                return false;
            }

            // Treats the literal "NotSet" like a missing name. The == comparison on a null string
            // simply yields false, so a null PayeeName1 still reaches IsNullOrEmpty without an
            // exception.
            if (request.PayeeName1 == "NotSet" || string.IsNullOrEmpty(request.PayeeName1))
            {
                return false;
            }

            // Names longer than 27 characters are cut to the first 27 and written back into the
            // request, which changes the caller's object. For example, a 35-character name keeps
            // characters 0 to 26, while a name of exactly 27 characters stays as it is.
            if (request.PayeeName1.Length > 27)
            {
                request.PayeeName1 = request.PayeeName1.Substring(0, 27);
            }

            // True does not mean the name was left unchanged, since it may have been shortened
            // above.
            return true;
        }

    }
}
