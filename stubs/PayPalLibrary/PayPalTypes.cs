// Stand-in for the PayPal API reply types (the classic API's GetBalance, TransactionSearch and
// GetTransactionDetails replies), with only the members the external-API adapter (024) reads.
using System;

namespace Rendazo.LetsTrade.ExternalAPIAdapter.PayPalWebService
{
    public enum AckCodeType { Success, Failure, Warning, SuccessWithWarning, FailureWithWarning, PartialSuccess }

    public enum CurrencyCodeType { EUR, USD, GBP, CHF, JPY, CAD, AUD }

    public class BasicAmountType
    {
        public string Value;
        public CurrencyCodeType currencyID;
    }

    public class ErrorType
    {
        public string ErrorCode;
        public string ShortMessage;
        public string LongMessage;
    }

    public abstract class AbstractResponseType
    {
        public AckCodeType Ack;
        public ErrorType[] Errors = new ErrorType[0];
    }

    public class GetBalanceResponseType : AbstractResponseType
    {
        public BasicAmountType Balance;
    }

    public class PaymentTransactionSearchResultType
    {
        public DateTime Timestamp;
        public string Type;
        public string Payer;
        public string PayerDisplayName;
        public string TransactionID;
        public string Status;
        public BasicAmountType GrossAmount;
        public BasicAmountType FeeAmount;
    }

    public class PersonNameType
    {
        public string FirstName;
        public string LastName;
    }

    public class AddressType
    {
        public string Street1;
        public string Street2;
        public string CityName;
        public string StateOrProvince;
        public string PostalCode;
        public string CountryName;
        public string AddressStatus;
    }

    public class PayerInfoType
    {
        public string Payer;
        public string PayerID;
        public string PayerStatus;
        public PersonNameType PayerName;
        public string PayerCountry;
        public string ContactPhone;
        public AddressType Address;
    }

    public class ReceiverInfoType
    {
        public string Receiver;
    }

    public class PaymentInfoType
    {
        public string TransactionID;
        public string EbayTransactionID;
        public string PaymentStatus;
        public BasicAmountType GrossAmount;
        public BasicAmountType FeeAmount;
        public string Subject;
        public string InsuranceAmount;
    }

    public class PaymentItemType
    {
        public string Name;
        public string Number;
        public string Quantity;
        public string ShippingAmount;
    }

    public class AuctionInfoType
    {
        public string BuyerID;
    }

    public class PaymentItemInfoType
    {
        public string InvoiceID;
        public PaymentItemType[] PaymentItem = new PaymentItemType[0];
        public AuctionInfoType Auction;
    }

    public class PaymentTransactionType
    {
        public ReceiverInfoType ReceiverInfo;
        public PayerInfoType PayerInfo;
        public PaymentInfoType PaymentInfo;
        public PaymentItemInfoType PaymentItemInfo;
    }

    public class GetTransactionDetailsResponseType : AbstractResponseType
    {
        public PaymentTransactionType PaymentTransactionDetails;
    }
}
