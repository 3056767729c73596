using System;
using System.Collections.Generic;
using System.Globalization;
using Rendazo.LetsTrade.Types.BaseTypes;
using VELSAFEN.Net;

namespace Rendazo.LetsTrade.Types.Responses
{
    /// <summary>
    /// Answers of the FinTS orders (VELSAFEN.Net) turned into the engine's responses.
    /// </summary>
    internal static partial class FinTSConversions
    {
        /// <summary>
        /// A transfer the bank holds (its order segment) as a pending transfer.
        /// </summary>
        internal static PostdatedSingRemitt ToPostdatedSingRemitt(BACSegment order)
        {
            return Fill(new PostdatedSingRemitt(), order);
        }

        /// <summary>
        /// Puts a held transfer into a pending transfer, under the names the orders and the proxy read.
        /// </summary>
        internal static T Fill<T>(T remitt, BACSegment order) where T : PostdatedSingRemitt
        {
            remitt.OrderId = order["Auftragsidentifikation", 1] as string;
            remitt.ExecutionDate = order["Datum", 1] as DateTime?;
            remitt.PayeeAcct = new Account { AcctNo = order["Empfaengerkonto", 1] as string, BankID = new Bank { BankCode = order["Empfaengerbank", 1] as string } };
            remitt.PayeeName_1 = order["Empfaengername", 1] as string;
            remitt.Amount = AmountOf(order);
            remitt.PaymentPurpose.AddRange(PurposeLines(order));
            return remitt;
        }

        /// <summary>
        /// The amount of an order segment.
        /// </summary>
        internal static Amount AmountOf(BACSegment order)
        {
            return new Amount(Convert.ToDecimal(order["Betrag", 1] ?? 0m, CultureInfo.InvariantCulture), order["Waehrung", 1] as string);
        }

        /// <summary>
        /// The purpose lines of an order segment, which the bank keeps joined by line breaks.
        /// </summary>
        internal static string[] PurposeLines(BACSegment order)
        {
            string purpose = order["Verwendungszweck", 1] as string;
            return string.IsNullOrEmpty(purpose) ? new string[0] : purpose.Split('\n');
        }

        internal static List<PostdatedSingRemitt> ToPostdatedSingRemitts(List<BACSegment> orders)
        {
            return orders.ConvertAll(ToPostdatedSingRemitt);
        }
    }

    public partial class DirDebListResponse
    {
        public DirDebListResponse()
        {
        }

        public DirDebListResponse(VELSAFEN.Net.FinTS.DirDebList order)
        {
            DirectDebits = FinTSConversions.ToPostdatedSingRemitts(order.Results);
        }

        /// <summary>
        /// The debits the bank holds for the account in the period.
        /// </summary>
        public List<PostdatedSingRemitt> DirectDebits { get; set; } = new List<PostdatedSingRemitt>();
    }

    public partial class OutstandingPostdatedSingRemittResponse
    {
        public OutstandingPostdatedSingRemittResponse()
        {
        }

        public OutstandingPostdatedSingRemittResponse(VELSAFEN.Net.FinTS.OutstandingPostdatedSingRemitt order)
        {
            PostdatedSingRemitts = FinTSConversions.ToPostdatedSingRemitts(order.Results);
        }
    }

    public partial class OutstandingPostdatedSEPASingRemittResponse
    {
        public OutstandingPostdatedSEPASingRemittResponse()
        {
        }

        public OutstandingPostdatedSEPASingRemittResponse(VELSAFEN.Net.FinTS.SEPA.OutstandingPostdatedSEPASingRemitt order)
        {
            foreach (BACSegment segment in order.Results)
            {
                // A SEPA transfer names its payee by IBAN and BIC and keeps its pain format, which a change or
                // cancellation hands back.
                SEPAPostdatedSingRemitt remitt = FinTSConversions.Fill(new SEPAPostdatedSingRemitt(), segment);
                remitt.PayeeAcct.IBAN = remitt.PayeeAcct.AcctNo;
                remitt.PayeeAcct.BIC = remitt.PayeeAcct.BankID.BankCode;
                remitt.SEPAPurpose = segment["Verwendungszweck", 1] as string;
                remitt.Descriptor = segment["SEPADescriptor", 1] as string;
                remitt.SepaPainInformation = new SEPAPainInformation { Descriptor = remitt.Descriptor };
                PostdatedSingRemitts.Add(remitt);
            }
        }
    }

    public partial class ExistentPayeeAcctResponse
    {
        public ExistentPayeeAcctResponse()
        {
        }

        public ExistentPayeeAcctResponse(VELSAFEN.Net.FinTS.ExistentPayeeAcct.Response response)
        {
            foreach (BACOrderAccount account in response.PayeeAccounts)
                ExistentPayeeAccounts.Add(new ExistentPayeeAccount { NationalAccountNumber = account.AcctNo, NationalBankCode = account.BankCode,
                    CountryCode = account.CountryCode, IBAN = account.IBAN, BIC = account.BIC });
        }
    }

    public partial class PortfListResponse
    {
        public PortfListResponse()
        {
        }

        /// <summary>
        /// The securities statement: one entry a holding (quantity, price, value; no purchase price or accrued
        /// interest given, so zero) and the total as final amount.
        /// </summary>
        public PortfListResponse(VELSAFEN.Net.FinTS.PortfList.Response response)
        {
            PortfolioContent = new PortfolioContent();
            foreach (VELSAFEN.Net.FinTS.PortfList.Holding holding in response.Holdings)
                PortfolioContent.StatementEntries.Add(new SwiftStatementEntry
                {
                    ISIN = holding.ISIN,
                    IdentificationOfSecurities = holding.Name,
                    SecuritiesQuantity = holding.Quantity.ToString(CultureInfo.InvariantCulture),
                    PricePerUnit = new Balance { Amount = new Amount(holding.Price, holding.Currency) },
                    InitialPricePerUnit = new Balance { Amount = new Amount(0m, holding.Currency) },
                    AccruedInterest = new Balance { Amount = new Amount(0m, holding.Currency) },
                    Value = new Balance { Amount = new Amount(holding.Quantity * holding.Price, holding.Currency) }
                });
            PortfolioContent.FinalAmount = new Balance { Amount = new Amount(response.TotalValue, response.Currency), Date = DateTime.Now };
        }
    }

    public partial class SubmitPostdatedSingRemittResponse
    {
        public SubmitPostdatedSingRemittResponse()
        {
        }

        public SubmitPostdatedSingRemittResponse(VELSAFEN.Net.FinTS.SubmitPostdatedSingRemitt.Response response)
        {
            OrderID = response.OrderID;
        }

        public string OrderID { get; set; }
    }
}
