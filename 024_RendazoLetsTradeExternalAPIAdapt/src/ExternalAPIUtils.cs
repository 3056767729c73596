/*
 * Converts PayPal web-service results into the program's own account response types.
 * ConvertAccountMovementsSpecifiedPeriodResponse walks each search result and builds one
 * SwiftStatementLine from its summary fields. It can enrich that line from the matching
 * transaction-details entry, then stamps it with a matching hash and keeps it only if its currency
 * is EUR. ConvertAccountBalanceResponse maps a balance reply onto an AccountBalanceResponse
 * stamped with the local time. Both use one static logger, through DoLog for progress markers and
 * directly for exceptions.
 */
namespace Rendazo.LetsTrade.ExternalAPIAdapter
{
    using Rendazo.LetsTrade.Logging;
    using Rendazo.LetsTrade.Types;
    using Rendazo.LetsTrade.Types.BaseTypes;
    using Rendazo.LetsTrade.Types.Requests;
    using Rendazo.LetsTrade.Types.Responses;
    using Rendazo.LetsTrade.Utils;
    using System;
    using System.Collections.Generic;

    using PayPalWebService;

    /// <summary>
    /// Holds only static conversion helpers and the shared logger; there is no per-instance state.
    /// </summary>
    internal class ExternalAPIUtils
    {
        /// <summary>
        /// Static, so one logger instance serves every call of both converters.
        /// </summary>
        private static LTLogger ltLog = new LTLogger(LTLogger.ConfiguredLoggers.CommonNLogger);

        /// <summary>
        /// Prefixes each message with the converter's name, so the numbered markers "1" to "10"
        /// written during detail enrichment can be found in the shared log. The last marker that
        /// appears shows how far enrichment got before an exception.
        /// </summary>
        private static void DoLog(string Message)
        {
            ExternalAPIUtils.ltLog.Info("ConvertAccountMovementsSpecifiedPeriodResponse: " + Message);
        }

        /// <summary>
        /// Movements must not be null, because the foreach runs outside any try. DetailList may be
        /// null, in which case no line is enriched. An empty Movements yields an empty response. If
        /// any statement throws outside the detail block, null is returned and the lines already
        /// built are discarded.
        /// </summary>
        public static AccountMovementsSpecifiedPeriodResponse ConvertAccountMovementsSpecifiedPeriodResponse(List<PaymentTransactionSearchResultType> Movements, List<GetTransactionDetailsResponseType> DetailList)
        {
            AccountMovementsSpecifiedPeriodResponse accountMovementsSpecifiedPeriodResponse = new AccountMovementsSpecifiedPeriodResponse();
            DateTime minValue = DateTime.MinValue;
            foreach (PaymentTransactionSearchResultType Statement in Movements)
            {
                try
                {
                    SwiftStatementLine line1 = new SwiftStatementLine();
                    line1.AccountNumber = "";
                    // GrossAmount.Value is text; it is converted by Conversions.StringToDecimal
                    // with "." as the second argument, and the currency enum is rendered as its
                    // name. A null GrossAmount throws into the outer catch, so the whole result
                    // becomes null.
                    line1.Amount = new Amount(Conversions.StringToDecimal(Statement.GrossAmount.Value, "."), Statement.GrossAmount.currencyID.ToString());
                    // Entry date and validity date both take the search result's timestamp.
                    line1.EntryDate = Statement.Timestamp;
                    line1.Name = Statement.PayerDisplayName;
                    line1.ValidityDate = Statement.Timestamp;
                    line1.TransactionType = "NMSC";
                    // Four purpose lines are appended in a fixed order: payer, status, transaction
                    // ID, then type.
                    line1.PurposeLines.Add(Statement.Payer);
                    line1.PurposeLines.Add(Statement.Status);
                    line1.PurposeLines.Add(Statement.TransactionID);
                    line1.PurposeLines.Add(Statement.Type);

                    // Type is matched after lower-casing: "Payment" gives 10000, "Order" 10001,
                    // "Authorization" 10002 and "Gebühren" 10003. Any other type leaves
                    // BusinessTransactionCode as constructed. A null Type throws and aborts the
                    // whole conversion.
                    if (Statement.Type.ToLower() == "payment")
                    {
                        line1.BusinessTransactionCode = 10000;
                    }

                    if (Statement.Type.ToLower() == "order")
                    {
                        line1.BusinessTransactionCode = 10001;
                    }

                    if (Statement.Type.ToLower() == "authorization")
                    {
                        line1.BusinessTransactionCode = 10002;
                    }

                    if (Statement.Type.ToLower() == "gebühren")
                    {
                        line1.BusinessTransactionCode = 10003;
                    }


                    if (minValue.CompareTo(line1.EntryDate) < 0)
                    {
                        minValue = line1.EntryDate;
                    }
                    GetTransactionDetailsResponseType Detail = null;
                    // Find returns the first detail whose PaymentInfo.TransactionID equals the
                    // statement's, or null when none does. The lambda reads
                    // PaymentTransactionDetails.PaymentInfo of every entry it checks, so an entry
                    // lacking these throws into the outer catch.
                    if (DetailList != null)
                    {
                        Detail = DetailList.Find(detail => detail.PaymentTransactionDetails.PaymentInfo.TransactionID == Statement.TransactionID);
                    }
                    // Enrichment runs only when a detail was found and the global option
                    // LTOptions.RequestPayPalAPIDetails is on. Otherwise the line carries only the
                    // summary fields.
                    if (Detail != null && LTOptions.RequestPayPalAPIDetails)
                    {
                        try
                        {
                            // Set first so the inner catch can flip it back to false if an
                            // unguarded step throws. Fields filled before that point stay on the
                            // line.
                            line1.IsEbayStatementLine = true;
                            ExternalAPIUtils.DoLog("1");
                            // Each optional field has its own empty catch. A missing nested
                            // object, such as the payer name or address, therefore skips only that
                            // field rather than ending enrichment.
                            try
                            {
                                line1.NamePayPal = Detail.PaymentTransactionDetails.PayerInfo.PayerName.FirstName + " " + Detail.PaymentTransactionDetails.PayerInfo.PayerName.LastName;
                            }
                            catch { }
                            try
                            {
                                line1.Status = Detail.PaymentTransactionDetails.PaymentInfo.PaymentStatus.ToString();
                            }
                            catch { }
                            // PaymentInfo itself is read here without a guard; if it is null, the
                            // inner catch ends enrichment.
                            if (Detail.PaymentTransactionDetails.PaymentInfo.FeeAmount != null)
                            {
                                try
                                {
                                    line1.Gebuehr = Detail.PaymentTransactionDetails.PaymentInfo.FeeAmount.Value;
                                }
                                catch { }
                            }
                            ExternalAPIUtils.DoLog("2");
                            try
                            {
                                line1.KaeuferID = Detail.PaymentTransactionDetails.PayerInfo.PayerID;
                            }
                            catch { }
                            try
                            {
                                // Land is first set from the payer country code. It is overwritten
                                // further down with Address.CountryName whenever that lookup
                                // succeeds.
                                line1.Land = Detail.PaymentTransactionDetails.PayerInfo.PayerCountry.ToString();

                            }
                            catch { }
                            try
                            {
                                line1.Art = Detail.PaymentTransactionDetails.PaymentInfo.Subject;
                            }
                            catch { }
                            // The EbayTransactionID stored here is cleared when Artikelnummer is
                            // reset below, so the final value comes from the item numbers.
                            if (Detail.PaymentTransactionDetails.PaymentInfo.EbayTransactionID != null)
                            {
                                line1.Artikelnummer = Detail.PaymentTransactionDetails.PaymentInfo.EbayTransactionID;
                            }
                            ExternalAPIUtils.DoLog("3");
                            try
                            {
                                line1.ArtikelURL = Detail.PaymentTransactionDetails.PaymentItemInfo.InvoiceID;
                            }
                            catch { }

                            try
                            {
                                line1.VonEMailAdresse = Detail.PaymentTransactionDetails.PayerInfo.Payer;
                            }
                            catch { }
                            try
                            {
                                line1.AnEMailAdresse = Detail.PaymentTransactionDetails.ReceiverInfo.Receiver;
                            }
                            catch { }
                            ExternalAPIUtils.DoLog("4");
                            try
                            {
                                line1.TransactionsCode = Detail.PaymentTransactionDetails.PaymentInfo.TransactionID;
                            }
                            catch { }
                            try
                            {
                                line1.StatusDerGegenPartei = Detail.PaymentTransactionDetails.PayerInfo.PayerStatus.ToString();
                            }
                            catch { }
                            try
                            {
                                line1.Adressstatus = Detail.PaymentTransactionDetails.PayerInfo.Address.AddressStatus.ToString();
                            }
                            catch { }
                            ExternalAPIUtils.DoLog("5");
                            // These three are reset so the item loop starts from empty strings.
                            // Verwendungszweck is not reset, so item names are appended to
                            // whatever it already holds.
                            line1.BetragfuerVersandkosten = string.Empty;
                            line1.Menge = string.Empty;
                            line1.Artikelnummer = string.Empty;
                            ExternalAPIUtils.DoLog("6");
                            int count = 0;
                            // PaymentItemInfo and its PaymentItem collection are read without a
                            // guard; a null there ends enrichment through the inner catch. Per
                            // item, shipping amount, quantity, name and number are each joined
                            // with commas. For example, two items with quantities 1 and 3 give
                            // Menge "1,3".
                            foreach (PaymentItemType item in Detail.PaymentTransactionDetails.PaymentItemInfo.PaymentItem)
                            {
                                ExternalAPIUtils.DoLog("7 (" + count.ToString() + ")");
                                try
                                {
                                    // The first value is appended to the empty string; each later
                                    // value is added after a comma.
                                    if (string.IsNullOrEmpty(line1.BetragfuerVersandkosten))
                                    {
                                        line1.BetragfuerVersandkosten += item.ShippingAmount;
                                    }
                                    else
                                    {
                                        line1.BetragfuerVersandkosten = line1.BetragfuerVersandkosten + "," + item.ShippingAmount;
                                    }
                                }
                                catch { }
                                try
                                {
                                    if (string.IsNullOrEmpty(line1.Menge))
                                    {
                                        line1.Menge += item.Quantity;
                                    }
                                    else
                                    {
                                        line1.Menge = line1.Menge + "," + item.Quantity;
                                    }
                                }
                                catch { }
                                try
                                {
                                    if (string.IsNullOrEmpty(line1.Verwendungszweck))
                                    {
                                        line1.Verwendungszweck += item.Name;
                                    }
                                    else
                                    {
                                        line1.Verwendungszweck = line1.Verwendungszweck + "," + item.Name;
                                    }
                                }
                                catch { }
                                try
                                {
                                    if (string.IsNullOrEmpty(line1.Artikelnummer))
                                    {
                                        line1.Artikelnummer += item.Number;
                                    }
                                    else
                                    {
                                        line1.Artikelnummer = line1.Artikelnummer + "," + item.Number;
                                    }
                                }
                                catch { }
                                // count only feeds the log marker above.
                                count++;
                            }
                            try
                            {
                                line1.Versicherungsbetrag = Detail.PaymentTransactionDetails.PaymentInfo.InsuranceAmount;
                            }
                            catch { }
                            try
                            {
                                // ArtikelURL, Rechnungsnummer and RechnungsNr all receive the same
                                // InvoiceID.
                                line1.Rechnungsnummer = Detail.PaymentTransactionDetails.PaymentItemInfo.InvoiceID;
                            }
                            catch { }
                            try
                            {
                                line1.RechnungsNr = Detail.PaymentTransactionDetails.PaymentItemInfo.InvoiceID;
                            }
                            catch { }
                            ExternalAPIUtils.DoLog("8");
                            try
                            {
                                line1.Adresse = Detail.PaymentTransactionDetails.PayerInfo.Address.Street1;
                            }
                            catch { }
                            try
                            {
                                line1.ZusaetzlicheAngaben = Detail.PaymentTransactionDetails.PayerInfo.Address.Street2;
                            }
                            catch { }
                            try
                            {
                                line1.Stadt = Detail.PaymentTransactionDetails.PayerInfo.Address.CityName;
                            }
                            catch { }
                            try
                            {
                                line1.StaatProvinzRegionLandkreisTerritoriumPraefekturRepublik = Detail.PaymentTransactionDetails.PayerInfo.Address.StateOrProvince;
                            }
                            catch { }
                            try
                            {
                                line1.PLZ = Detail.PaymentTransactionDetails.PayerInfo.Address.PostalCode;
                            }
                            catch { }
                            try
                            {
                                line1.Land = Detail.PaymentTransactionDetails.PayerInfo.Address.CountryName;
                            }
                            catch { }
                            try
                            {
                                line1.TelefonnummerderKontaktperson = Detail.PaymentTransactionDetails.PayerInfo.ContactPhone;
                            }
                            catch { }
                            ExternalAPIUtils.DoLog("9");
                            try
                            {
                                // When an auction buyer ID is available, it replaces the PayerID
                                // stored in KaeuferID earlier.
                                line1.KaeuferID = Detail.PaymentTransactionDetails.PaymentItemInfo.Auction.BuyerID;
                            }
                            catch { }
                            try
                            {
                                line1.Brutto = Detail.PaymentTransactionDetails.PaymentInfo.GrossAmount.Value;
                            }
                            catch { }
                            ExternalAPIUtils.DoLog("10");

                        }
                        catch (Exception ex)
                        {

                            // Logs the exception and marks the line as not enriched. The line is
                            // still hashed and, if in EUR, kept.
                            ExternalAPIUtils.ltLog.Info(ex + " (ConvertAccountMovementsSpecifiedPeriodResponse, Details)");
                            line1.IsEbayStatementLine = false;
                        }

                    }

                    if (line1 != null)
                    {
                        // The hash is computed from the finished line together with the
                        // transaction ID and stored in MatchingHash. Because this runs after
                        // enrichment, enriched fields can take part in it.
                        var hasher = new CalculateBookingHash();
                        hasher.InsertPayPalBooking(line1, Statement.TransactionID);
                        line1.MatchingHash = hasher.GetHash();


                    }
                    // Only EUR lines enter BookedTransactions; lines in other currencies are built
                    // and hashed but then dropped. The code is upper-cased before comparing, so
                    // "eur" also qualifies.
                    if (line1.Amount.Currency.ToUpper() == "EUR")
                    {
                        accountMovementsSpecifiedPeriodResponse.BookedTransactions.StatementLines.Add(line1);
                    }




                }
                catch (Exception ex)
                {
                    // A failure on any one statement is logged, and null is returned for the whole
                    // period.
                    ExternalAPIUtils.ltLog.Info(ex + " (ConvertAccountMovementsSpecifiedPeriodResponse, ExternalAPIAdapter)");
                    return (AccountMovementsSpecifiedPeriodResponse)null;
                }
            }
            return accountMovementsSpecifiedPeriodResponse;
        }

        /// <summary>
        /// A null Balance yields a response with CurrentValutaBalance and AccountCurrency left as
        /// the constructor leaves them. A non-null Balance whose inner Balance is null throws to
        /// the caller.
        /// </summary>
        public static AccountBalanceResponse ConvertAccountBalanceResponse(GetBalanceResponseType Balance)
        {
            AccountBalanceResponse accountBalanceResponse = new AccountBalanceResponse();
            if (Balance != null)
            {
                accountBalanceResponse.CurrentValutaBalance = new Balance();
                // The amount text is converted the same way as in the movements converter, with
                // "." as the second argument.
                accountBalanceResponse.CurrentValutaBalance.Amount = new Amount(Conversions.StringToDecimal(Balance.Balance.Value, "."), Balance.Balance.currencyID.ToString());
                // Date and Time both come from the local clock at conversion time, not from the
                // reply.
                accountBalanceResponse.CurrentValutaBalance.Date = DateTime.Now;
                accountBalanceResponse.CurrentValutaBalance.Time = new DateTime?(DateTime.Now);
                // AccountCurrency repeats the currency code used for the amount.
                accountBalanceResponse.AccountCurrency = Balance.Balance.currencyID.ToString();
            }
            return accountBalanceResponse;
        }
    }
}
