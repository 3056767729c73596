// Stand-in for the PayPal API wrapper (PayPalLibrary) of the external-API adapter (024): talks the
// classic API's name-value protocol over HTTP POST. The endpoint comes from the environment
// variable PAYPAL_API_URL (default: the live endpoint).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace Rendazo.LetsTrade.ExternalAPIAdapter.PayPalWebService
{
    public class PayPalLibrary : IDisposable
    {
        private const string ApiVersion = "124.0";
        private string _user = "", _password = "", _signature = "";

        public static string ApiUrl
        {
            get { return Environment.GetEnvironmentVariable("PAYPAL_API_URL") ?? "https://api-3t.paypal.com/nvp"; }
        }

        public void SetUserData(string user, string password, string signature)
        {
            _user = user ?? "";
            _password = password ?? "";
            _signature = signature ?? "";
        }

        public GetBalanceResponseType GetBalance()
        {
            NameValueCollection reply = Call("GetBalance", new NameValueCollection { { "RETURNALLCURRENCIES", "0" } });
            GetBalanceResponseType result = new GetBalanceResponseType();
            ReadAck(reply, result);
            if (reply["L_AMT0"] != null)
                result.Balance = Amount(reply["L_AMT0"], reply["L_CURRENCYCODE0"]);
            return result;
        }

        /// <summary>
        /// Searches the period and fetches the details of each hit. A search that reports more hits
        /// than one reply holds (warning 11002) is repeated for the rest of the period.
        /// </summary>
        public List<PaymentTransactionSearchResultType> GetFullTransactionList(DateTime from, DateTime to, ref bool hasError, ref string errorMessage, ref List<GetTransactionDetailsResponseType> details)
        {
            List<PaymentTransactionSearchResultType> list = new List<PaymentTransactionSearchResultType>();
            DateTime end = to;
            while (true)
            {
                NameValueCollection reply = Call("TransactionSearch", new NameValueCollection {
                    { "STARTDATE", from.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'") },
                    { "ENDDATE", end.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'") } });
                GetBalanceResponseType ack = new GetBalanceResponseType();
                ReadAck(reply, ack);
                if (ack.Ack != AckCodeType.Success && ack.Ack != AckCodeType.SuccessWithWarning)
                {
                    hasError = true;
                    errorMessage = ack.Errors.Length > 0 ? ack.Errors[0].LongMessage : "";
                    return null;
                }
                DateTime oldest = end;
                for (int i = 0; reply["L_TRANSACTIONID" + i] != null; i++)
                {
                    PaymentTransactionSearchResultType r = new PaymentTransactionSearchResultType();
                    r.Timestamp = DateTime.Parse(reply["L_TIMESTAMP" + i], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal).ToLocalTime();
                    r.Type = reply["L_TYPE" + i];
                    r.Payer = reply["L_EMAIL" + i];
                    r.PayerDisplayName = reply["L_NAME" + i];
                    r.TransactionID = reply["L_TRANSACTIONID" + i];
                    r.Status = reply["L_STATUS" + i];
                    r.GrossAmount = Amount(reply["L_AMT" + i], reply["L_CURRENCYCODE" + i]);
                    if (reply["L_FEEAMT" + i] != null)
                        r.FeeAmount = Amount(reply["L_FEEAMT" + i], reply["L_CURRENCYCODE" + i]);
                    list.Add(r);
                    if (r.Timestamp < oldest) oldest = r.Timestamp;
                    details.Add(GetTransactionDetails(r.TransactionID));
                }
                if (!Array.Exists(ack.Errors, e => e.ErrorCode == "11002") || oldest >= end)
                    return list;
                end = oldest.AddSeconds(-1);
            }
        }

        public GetTransactionDetailsResponseType GetTransactionDetails(string transactionId)
        {
            NameValueCollection r = Call("GetTransactionDetails", new NameValueCollection { { "TRANSACTIONID", transactionId } });
            GetTransactionDetailsResponseType result = new GetTransactionDetailsResponseType();
            ReadAck(r, result);
            PaymentTransactionType d = new PaymentTransactionType();
            d.ReceiverInfo = new ReceiverInfoType { Receiver = r["RECEIVEREMAIL"] };
            d.PayerInfo = new PayerInfoType
            {
                Payer = r["EMAIL"], PayerID = r["PAYERID"], PayerStatus = r["PAYERSTATUS"], PayerCountry = r["COUNTRYCODE"],
                ContactPhone = r["PHONENUM"], PayerName = new PersonNameType { FirstName = r["FIRSTNAME"], LastName = r["LASTNAME"] },
                Address = new AddressType
                {
                    Street1 = r["SHIPTOSTREET"], Street2 = r["SHIPTOSTREET2"], CityName = r["SHIPTOCITY"], StateOrProvince = r["SHIPTOSTATE"],
                    PostalCode = r["SHIPTOZIP"], CountryName = r["SHIPTOCOUNTRYNAME"], AddressStatus = r["ADDRESSSTATUS"]
                }
            };
            d.PaymentInfo = new PaymentInfoType
            {
                TransactionID = r["TRANSACTIONID"], EbayTransactionID = r["EBAYITEMTXNID"], PaymentStatus = r["PAYMENTSTATUS"],
                GrossAmount = Amount(r["AMT"], r["CURRENCYCODE"]), Subject = r["SUBJECT"], InsuranceAmount = r["INSURANCEAMOUNT"],
                FeeAmount = r["FEEAMT"] == null ? null : Amount(r["FEEAMT"], r["CURRENCYCODE"])
            };
            List<PaymentItemType> items = new List<PaymentItemType>();
            for (int i = 0; r["L_NAME" + i] != null || r["L_NUMBER" + i] != null; i++)
                items.Add(new PaymentItemType { Name = r["L_NAME" + i], Number = r["L_NUMBER" + i], Quantity = r["L_QTY" + i], ShippingAmount = r["L_SHIPPINGAMT" + i] });
            d.PaymentItemInfo = new PaymentItemInfoType { InvoiceID = r["INVNUM"], PaymentItem = items.ToArray(),
                Auction = r["BUYERID"] == null ? null : new AuctionInfoType { BuyerID = r["BUYERID"] } };
            result.PaymentTransactionDetails = d;
            return result;
        }

        public void Dispose()
        {
            _password = "";
        }

        private static BasicAmountType Amount(string value, string currency)
        {
            BasicAmountType a = new BasicAmountType();
            a.Value = value;
            a.currencyID = (CurrencyCodeType)Enum.Parse(typeof(CurrencyCodeType), currency ?? "EUR");
            return a;
        }

        private static void ReadAck(NameValueCollection reply, AbstractResponseType result)
        {
            result.Ack = (AckCodeType)Enum.Parse(typeof(AckCodeType), reply["ACK"] ?? "Failure");
            List<ErrorType> errors = new List<ErrorType>();
            for (int i = 0; reply["L_ERRORCODE" + i] != null; i++)
                errors.Add(new ErrorType { ErrorCode = reply["L_ERRORCODE" + i], ShortMessage = reply["L_SHORTMESSAGE" + i], LongMessage = reply["L_LONGMESSAGE" + i] });
            result.Errors = errors.ToArray();
        }

        private NameValueCollection Call(string method, NameValueCollection args)
        {
            args.Add("METHOD", method);
            args.Add("VERSION", ApiVersion);
            args.Add("USER", _user);
            args.Add("PWD", _password);
            args.Add("SIGNATURE", _signature);
            StringBuilder body = new StringBuilder();
            foreach (string key in args.Keys)
                body.Append(body.Length == 0 ? "" : "&").Append(key).Append('=').Append(HttpUtility.UrlEncode(args[key]));
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                return HttpUtility.ParseQueryString(client.UploadString(ApiUrl, body.ToString()));
            }
        }
    }
}
