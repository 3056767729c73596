using System;
using System.Globalization;
using Rendazo.LetsTrade.Types.BaseTypes;
using VELSAFEN.Net;

namespace Rendazo.LetsTrade.Types.Parameter
{
    public partial class AllStandingOrdersParameter
    {
        public AllStandingOrdersParameter(VELSAFEN.Net.FinTS.AllStandingOrders.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }

    public partial class CancelStandingOrderParameter
    {
        public CancelStandingOrderParameter(VELSAFEN.Net.FinTS.CancelStandingOrder.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }

    public partial class CancelPostdatedSingRemittParameter
    {
        public CancelPostdatedSingRemittParameter(VELSAFEN.Net.FinTS.CancelPostdatedSingRemitt.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }

    public partial class AllSEPAStandingOrdersParameter
    {
        public AllSEPAStandingOrdersParameter(VELSAFEN.Net.FinTS.SEPA.AllSEPAStandingOrders.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }

    public partial class CancelSEPAStandingOrderParameter
    {
        public CancelSEPAStandingOrderParameter(VELSAFEN.Net.FinTS.SEPA.CancelSEPAStandingOrder.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }

    public partial class CancelPostdatedSEPASingRemittParameter
    {
        public CancelPostdatedSEPASingRemittParameter(VELSAFEN.Net.FinTS.SEPA.CancelPostdatedSEPASingRemitt.Parameter param)
        {
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
}

namespace Rendazo.LetsTrade.Types.Responses
{
    internal static partial class FinTSConversions
    {
        /// <summary>
        /// A kept standing order. A national one names the payee by account number and bank code, its cycle
        /// in the units the proxy's national list reads (weekly, monthly); a SEPA one by IBAN and BIC, with
        /// its pain format and its cycle in SEPA details (Week, Month).
        /// </summary>
        internal static StandingOrder ToStandingOrder(BACSegment order, bool sepa, bool changeable, bool deleteable)
        {
            StandingOrder standing = new StandingOrder();
            string currency = order["Waehrung", 1] as string;
            standing.OrderID = Convert.ToString(order["Auftragsidentifikation", 1], CultureInfo.InvariantCulture);
            standing.Amount = AmountOf(order);
            standing.OrderingCustAcct.AcctNo = order[BACDataElements.AccountNumber, 1] as string;
            standing.OrderingCustAcct.BankID.BankCode = order[BACDataElements.BankCode, 1] as string;
            standing.PayeeName_1 = order["Empfaengername", 1] as string;
            standing.TextKey = order["Textschluessel", 1] as string;
            standing.Changeable = changeable;
            standing.Deleteable = deleteable;
            standing.StandingOrder_Interruption = new StandingOrder_Interruption { DifferingAmt = new Amount(0m, currency) };

            StandingOrder_Details details = standing.StandingOrder_Details;
            bool weekly = order["Zeiteinheit", 1] as string == "W";
            details.TimeUnit = sepa ? (weekly ? StandingOrder_Details.TimeUnits.Week : StandingOrder_Details.TimeUnits.Month)
                : (weekly ? StandingOrder_Details.TimeUnits.weekly : StandingOrder_Details.TimeUnits.monthly);
            details.PeriodLen = Number(order["Turnus", 1]);
            details.ExecDay = Number(order["Ausfuehrungstag", 1]);
            details.Execute_FirstTimeOn = new VirtualDate(order["ErsteAusfuehrung", 1] as string);
            details.LastScheduledDate = new VirtualDate(order["LetzteAusfuehrung", 1] as string);
            details.FirstExecutionDate = Date(details.Execute_FirstTimeOn.Date);
            details.LastExecutionDate = Date(details.LastScheduledDate.Date);
            standing.ScheduledDate = details.FirstExecutionDate ?? DateTime.MinValue;

            if (sepa)
            {
                standing.PayeeAcct.IBAN = order["Empfaengerkonto", 1] as string;
                standing.PayeeAcct.BIC = order["Empfaengerbank", 1] as string;
                standing.SEPAPurpose = order["Verwendungszweck", 1] as string;
                standing.Descriptor = order["SEPADescriptor", 1] as string;
                standing.SepaPainInformation = new SEPAPainInformation { Descriptor = standing.Descriptor };
                standing.SEPAStandingOrder_Details = details;
            }
            else
            {
                standing.PayeeAcct.AcctNo = order["Empfaengerkonto", 1] as string;
                standing.PayeeAcct.BankID.BankCode = order["Empfaengerbank", 1] as string;
                standing.PaymentPurpose.AddRange(PurposeLines(order));
            }
            return standing;
        }

        private static int? Number(object value)
        {
            return value == null ? (int?)null : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        private static DateTime? Date(string yyyyMMdd)
        {
            DateTime date;
            return DateTime.TryParseExact(yyyyMMdd, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : (DateTime?)null;
        }
    }

    public partial class AllStandingOrdersResponse
    {
        public AllStandingOrdersResponse()
        {
        }

        public AllStandingOrdersResponse(VELSAFEN.Net.FinTS.AllStandingOrders order)
        {
            bool changeable = order.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.ModifyStandingOrder.Parameter.HBCICode) != null;
            bool deleteable = order.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.CancelStandingOrder.Parameter.HBCICode) != null;
            foreach (BACSegment segment in order.Results)
                StandingOrders.Add(FinTSConversions.ToStandingOrder(segment, false, changeable, deleteable));
        }
    }

    public partial class AllSEPAStandingOrdersResponse
    {
        public AllSEPAStandingOrdersResponse()
        {
        }

        public AllSEPAStandingOrdersResponse(VELSAFEN.Net.FinTS.SEPA.AllSEPAStandingOrders order)
        {
            bool changeable = order.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.ModifySEPAStandingOrder.Parameter.HBCICode) != null;
            bool deleteable = order.Account.FindOptimalBPDSegment(VELSAFEN.Net.FinTS.SEPA.CancelSEPAStandingOrder.Parameter.HBCICode) != null;
            foreach (BACSegment segment in order.Results)
                StandingOrders.Add(FinTSConversions.ToStandingOrder(segment, true, changeable, deleteable));
        }
    }

    public partial class SetupStandingOrderResponse
    {
        public SetupStandingOrderResponse()
        {
        }

        public SetupStandingOrderResponse(VELSAFEN.Net.FinTS.SetupStandingOrder.Response response)
        {
            OrderID = response.OrderID;
        }
    }

    public partial class SetupSEPAStandingOrderResponse
    {
        public SetupSEPAStandingOrderResponse()
        {
        }

        public SetupSEPAStandingOrderResponse(VELSAFEN.Net.FinTS.SEPA.SetupSEPAStandingOrder.Response response)
        {
            OrderID = response.OrderID;
        }
    }

    public partial class ModifyStandingOrderResponse
    {
        public ModifyStandingOrderResponse()
        {
        }

        /// <summary>
        /// The changed order's id as the bank gives it back, and the id it had.
        /// </summary>
        public ModifyStandingOrderResponse(VELSAFEN.Net.FinTS.ModifyStandingOrder order)
        {
            OrderID = order.getResponse.OrderID;
            OrderID_Old = order.OrderID;
        }
    }

    public partial class SepaPostdatedSingleRemittResponse
    {
        public SepaPostdatedSingleRemittResponse()
        {
        }

        public SepaPostdatedSingleRemittResponse(VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPASingRemitt.Response response)
        {
            OrderId = response.OrderID;
        }
    }
}
