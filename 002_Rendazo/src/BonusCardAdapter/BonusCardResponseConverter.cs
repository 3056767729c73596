/*
 * Turns XML replies for bonus card accounts into the trading library's movement and balance
 * response objects, and answers whether a reply's status is acceptable. Every entry point loads
 * the XML into a fresh XmlDocument and looks up a status node, trying a first path and then an
 * alternate one. It then compares that node's code child with an expected value before reading any
 * data. ConvertAccountMovementsResponse builds statement lines from the movements XML, then
 * reloads the same document with the balance XML to set the closing balance. All methods are
 * static and share only the logger.
 */
namespace BonusCardAdapter
{
    using Rendazo.LetsTrade;
    using System;
    using System.Xml;
    using Types = Rendazo.LetsTrade.Types;
    using Utils = Rendazo.LetsTrade.Utils;

    /// <summary>
    /// Stateless static helpers: each call works only on its arguments and a local XmlDocument, so
    /// calls can be made in any order.
    /// </summary>
    internal class BonusCardResponseConverter
    {
        /// <summary>
        /// Shared by every conversion; assigned once in the static constructor before any method
        /// runs.
        /// </summary>
        private static LTLogger Logger;

        static BonusCardResponseConverter()
        {
            Logger = new LTLogger(default(LTLogger.ConfiguredLoggers));
        }

        /// <summary>
        /// Returns true only when a status node exists under either path and its code child's text
        /// equals the expected value exactly; returns false when neither path finds a status node.
        /// Malformed XML makes LoadXml throw an XmlException rather than return false.
        /// </summary>
        public static bool IsStatusOk(string xml)
        {
            bool flag = true;
            XmlDocument document = new XmlDocument();
            // With no resolver, external DTDs and entities named in the reply are not fetched
            // while loading.
            document.XmlResolver = null;
            document.LoadXml(xml);
            XmlNode node = document.SelectSingleNode(a.h("VQBtAHMAYQBlAHQAegBlAC8AUwB0AGEAdAB1AHMA"));
            // The second path is queried only when the first finds nothing, so a reply that
            // contains both is judged by the first.
            if (node == null)
            {
                node = document.SelectSingleNode(a.h("VQBtAHMA5AB0AHoAZQAvAFMAdABhAHQAdQBzAA=="));
            }
            if (node != null)
            {
                // The comparison is ordinal and case-sensitive, so any other spelling or casing of
                // the code counts as not OK.
                if (node.SelectSingleNode(a.h("QwBvAGQAZQA=")).InnerText != a.h("TwBLAA=="))
                {
                    flag = false;
                }
                return flag;
            }
            flag = false;
            return flag;
        }

        /// <summary>
        /// Builds a statement from movementsXml and attaches a closing balance read from
        /// balanceXml, which may be null or empty. request may be null, and its period filters
        /// lines only when StartDate is set. cardType chooses which amount and balance nodes are
        /// used. A bad movements status throws, while any failure in the balance stage is logged
        /// and absorbed.
        /// </summary>
        public static Types.Responses.AccountMovementsSpecifiedPeriodResponse ConvertAccountMovementsResponse(string movementsXml, string balanceXml, Types.Requests.AccountMovementsSpecifiedPeriodRequest request, string cardType)
        {
            // Holds the latest entry date among lines kept by the period filter; while it still
            // equals this sentinel, the closing balance falls back to the current time. With no
            // StartDate, lines are never tested against the period, so this stays at the sentinel.
            DateTime time = new DateTime(0x76c, 1, 1);
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            Logger.Info(a.h("VAByAHkAIABsAG8AYQBkACAAWABNAEwALgAuAC4A"));
            document.LoadXml(movementsXml);
            Logger.Info(a.h(""));
            XmlNode node = document.SelectSingleNode(a.h("VQBtAHMAYQBlAHQAegBlAC8AUwB0AGEAdAB1AHMA"));
            if (node == null)
            {
                node = document.SelectSingleNode(a.h("VQBtAHMA5AB0AHoAZQAvAFMAdABhAHQAdQBzAA=="));
            }
            // Unlike IsStatusOk, a missing status node here is an error: both branches below throw
            // instead of returning a partial result.
            if (node != null)
            {
                if (node.SelectSingleNode(a.h("QwBvAGQAZQA=")).InnerText != a.h("TwBLAA=="))
                {
                    Logger.Info(a.h("TgBvAHQAIABPAEsAOgAgAA==") + node.SelectSingleNode(a.h("")).InnerText);
                    throw new Exception(node.SelectSingleNode(a.h("")).InnerText);
                }
            }
            else
            {
                Logger.Info(a.h("UwB0AGEAdAB1AHMAIABOAG8AZABlACAAaQBzACAATgB1AGwAbAAuACAAWABNAEwAOgA=") + movementsXml);
                throw new Exception(a.h("WABNAEwAIABkAGUAcgAgAFUAbQBzAGEAdAB6AGEAYgBmAHIAYQBnAGUAIABlAG4AdABoAOQAbAB0ACAARgBlAGgAbABlAHIA"));
            }
            XmlNodeList list = null;
            list = document.SelectNodes(a.h("VQBtAHMAYQBlAHQAegBlAC8AVQBtAHMAYQB0AHoA"));
            // The fallback path is also tried when the first path matches no nodes, not only on
            // null. If both match nothing, the loop adds no lines and the statement is empty.
            if (list == null || list.Count == 0)
            {
                list = document.SelectNodes(a.h("VQBtAHMA5AB0AHoAZQAvAFUAbQBzAGEAdAB6AA=="));
            }
            if (list == null)
            {
                Logger.Info(a.h("VQBtAHMAYQB0AHoAIABOAG8AZABlACAAaQBzACAATgB1AGwAbAAuACAAWABNAEwAOgA=") + movementsXml);
                throw new Exception(a.h("RABhAHMAIABYAE0ATAAgAGUAbgB0AGgA5ABsAHQAIABrAGUAaQBuAGUAIABVAG0AcwDkAHQAegBlAA=="));
            }
            // The closing balance is created up front with a default date, so it is never null
            // even when the balance stage below sets nothing.
            Types.Responses.AccountMovementsSpecifiedPeriodResponse response = new Types.Responses.AccountMovementsSpecifiedPeriodResponse();
            response.BookedTransactions = new Types.BaseTypes.SwiftStatement();
            response.BookedTransactions.ClosingBalance = new Types.BaseTypes.Balance();
            response.BookedTransactions.ClosingBalance.Date = new DateTime();
            foreach (XmlNode node2 in list)
            {
                Types.CalculateBookingHash hash;
                Types.BaseTypes.SwiftStatementLine item = new Types.BaseTypes.SwiftStatementLine();
                // DateTime.Parse uses the current culture and throws on unreadable text, which
                // aborts the whole conversion. A missing date node stamps the line with the
                // current time instead.
                item.EntryDate = (node2.SelectSingleNode(a.h("")) != null) ? DateTime.Parse(node2.SelectSingleNode(a.h("")).InnerText) : DateTime.Now;
                item.ValidityDate = item.EntryDate;
                // Purpose lines are built in a fixed order. The partner text comes first, then the
                // first non-blank of two alternative nodes, then a labelled order-number line when
                // that node has non-blank text.
                if (node2.SelectSingleNode(a.h("UABhAHIAdABuAGUAcgA=")) != null)
                {
                    item.PurposeLines.Add(node2.SelectSingleNode(a.h("UABhAHIAdABuAGUAcgA=")).InnerText);
                }
                if ((node2.SelectSingleNode(a.h("")) != null) && !string.IsNullOrEmpty(node2.SelectSingleNode(a.h("")).InnerText.Trim()))
                {
                    item.PurposeLines.Add(node2.SelectSingleNode(a.h("")).InnerText);
                }
                else if ((node2.SelectSingleNode(a.h("")) != null) && !string.IsNullOrEmpty(node2.SelectSingleNode(a.h("")).InnerText.Trim()))
                {
                    item.PurposeLines.Add(node2.SelectSingleNode(a.h("")).InnerText);
                }
                if ((node2.SelectSingleNode(a.h("TwByAGQAZQByAG4AdQBtAG0AZQByAA==")) != null) && !string.IsNullOrEmpty(node2.SelectSingleNode(a.h("TwByAGQAZQByAG4AdQBtAG0AZQByAA==")).InnerText.Trim()))
                {
                    item.PurposeLines.Add(a.h("TwByAGQAZQByAG4AdQBtAG0AZQByADoAIAA=") + node2.SelectSingleNode(a.h("TwByAGQAZQByAG4AdQBtAG0AZQByAA==")).InnerText);
                }
                if (node2.SelectSingleNode(a.h("UABhAHIAdABuAGUAcgA=")) != null)
                {
                    item.Name = node2.SelectSingleNode(a.h("UABhAHIAdABuAGUAcgA=")).InnerText;
                }
                // Amount precedence: the first node wins whenever it exists, and its empty text
                // gives zero. Otherwise a points node is used only for one card type, then another
                // node only for the other card type, then a price node, and finally zero. Each
                // branch uses the same currency code.
                if (node2.SelectSingleNode(a.h("")) != null)
                {
                    if (!string.IsNullOrEmpty(node2.SelectSingleNode(a.h("")).InnerText))
                    {
                        item.Amount = new Types.BaseTypes.Amount(Utils.Conversions.StringToDecimalEx(node2.SelectSingleNode(a.h("")).InnerText, a.h("LAA=")), a.h("UABLAFQA"));
                    }
                    else
                    {
                        item.Amount = new Types.BaseTypes.Amount(Utils.Conversions.StringToDecimal(a.h("MAAuADAAMAA="), a.h("LgA=")), a.h("UABLAFQA"));
                    }
                }
                else if (((node2.SelectSingleNode(a.h("QgBhAGgAbgBCAG8AbgB1AHMAUAB1AG4AawB0AGUA")) != null) && !string.IsNullOrEmpty(node2.SelectSingleNode(a.h("QgBhAGgAbgBCAG8AbgB1AHMAUAB1AG4AawB0AGUA")).InnerText)) && (cardType == a.h("YgBhAGgAbgAuAGIAbwBuAHUAcwA=")))
                {
                    // Each card-type branch needs both the matching cardType and non-empty node
                    // text; otherwise evaluation falls through to the price node.
                    item.Amount = new Types.BaseTypes.Amount(Utils.Conversions.StringToDecimalEx(node2.SelectSingleNode(a.h("QgBhAGgAbgBCAG8AbgB1AHMAUAB1AG4AawB0AGUA")).InnerText, a.h("LAA=")), a.h("UABLAFQA"));
                }
                else if (((node2.SelectSingleNode(a.h("")) != null) && !string.IsNullOrEmpty(node2.SelectSingleNode(a.h("")).InnerText)) && (cardType == a.h("YgBhAGgAbgAuAGMAbwBtAGYAbwByAHQA")))
                {
                    item.Amount = new Types.BaseTypes.Amount(Utils.Conversions.StringToDecimalEx(node2.SelectSingleNode(a.h("")).InnerText, a.h("LAA=")), a.h("UABLAFQA"));
                }
                else if (node2.SelectSingleNode(a.h("UAByAGUAaQBzAA==")) != null)
                {
                    item.Amount = new Types.BaseTypes.Amount(Utils.Conversions.StringToDecimalEx(node2.SelectSingleNode(a.h("UAByAGUAaQBzAA==")).InnerText, a.h("LAA=")), a.h("UABLAFQA"));
                }
                else
                {
                    item.Amount = new Types.BaseTypes.Amount(Utils.Conversions.StringToDecimal(a.h("MAAuADAAMAA="), a.h("LgA=")), a.h("UABLAFQA"));
                }
                if (item != null)
                {
                    // The hash is computed only after all fields above are set on the line, so any
                    // new field assignment that should affect matching must be placed before this
                    // step.
                    hash = new Types.CalculateBookingHash();
                    hash.InsertBonusCardBooking(item, false);
                    item.MatchingHash = hash.GetHash();
                }
                // Lines are filtered only when a request with a StartDate is given; otherwise
                // every parsed line is added below, whatever its date.
                if ((request != null) && request.StartDate.HasValue)
                {
                    try
                    {
                        // Both bounds are inclusive, and a missing EndDate leaves the period
                        // open-ended. For example, with only StartDate set, every line dated on or
                        // after it is kept and the rest are dropped.
                        if ((item.EntryDate >= request.StartDate) && (!request.EndDate.HasValue || (item.EntryDate <= request.EndDate)))
                        {
                            // time advances only for lines that pass the filter, so dropped lines
                            // never influence the closing balance date.
                            if (item.EntryDate > time)
                            {
                                time = item.EntryDate;
                            }
                            response.BookedTransactions.StatementLines.Add(item);
                        }
                        continue;
                    }
                    catch (Exception exception)
                    {
                        Logger.Info(exception.Message + a.h("IAAoAEIAQwBVAHQAaQBsAHMALgBDAG8AbgB2AGUAcgB0AEEAYwBjAG8AdQBuAHQATQBvAHYAZQBtAGUAbgB0AHMAUwBwAGUAYwBpAGYAaQBlAGQAUABlAHIAaQBvAGQAUgBlAHMAcABvAG4AcwBlACkA"));
                        response.BookedTransactions.StatementLines.Add(item);
                        continue;
                    }
                }
                response.BookedTransactions.StatementLines.Add(item);
            }
            // Every failure in the balance stage, including a non-OK balance status, is caught
            // below. The movements already collected are returned with a closing balance dated by
            // time.
            try
            {
                // With no balance XML, the closing balance gets no amount, and its date and time
                // are set from time. This means the sentinel date when no lines passed the filter
                // or no period was given.
                if (!string.IsNullOrEmpty(balanceXml))
                {
                    Logger.Info(a.h("QwBvAG4AdgBlAHIAdAAgAFMAQQBMACAAUgBlAHMAcABvAG4AcwBlAA=="));
                    // Reloading replaces the movements content of the same document, so all
                    // movement nodes must be read before this point.
                    document.LoadXml(balanceXml);
                    node = document.SelectSingleNode(a.h(""));
                    if (node.SelectSingleNode(a.h("QwBvAGQAZQA=")).InnerText != a.h("TwBLAA=="))
                    {
                        Logger.Info(a.h("TgBvAHQAIABPAEsAOgAgAA==") + node.SelectSingleNode(a.h("")).InnerText);
                        throw new Exception(node.SelectSingleNode(a.h("")).InnerText);
                    }
                    Logger.Info(a.h("UwBBAEwAIABSAGUAcwBwAG8AbgBzAGUAIABYAE0ATAAgAGwAbwBhAGQAZQBkAA=="));
                    // Balance node lookup tries a general path, then a second fixed path, then a
                    // path chosen by card type. The first match wins.
                    XmlNode node4 = document.SelectSingleNode(a.h(""));
                    if (node4 == null)
                    {
                        node4 = document.SelectSingleNode(a.h("UwBhAGwAZABlAG4ALwBQAHUAbgBrAHQAZQBzAHQAYQBuAGQA"));
                    }
                    if ((node4 == null) && (!string.IsNullOrEmpty(cardType) && (cardType == a.h("YgBhAGgAbgAuAGMAbwBtAGYAbwByAHQA"))))
                    {
                        node4 = document.SelectSingleNode(a.h(""));
                    }
                    if ((node4 == null) && (!string.IsNullOrEmpty(cardType) && (cardType == a.h("YgBhAGgAbgAuAGIAbwBuAHUAcwA="))))
                    {
                        node4 = document.SelectSingleNode(a.h("UwBhAGwAZABlAG4ALwBCAGEAaABuAEIAbwBuAHUAcwBTAGEAbABkAG8A"));
                    }
                    if (node4 != null)
                    {
                        response.BookedTransactions.ClosingBalance = new Types.BaseTypes.Balance();
                        response.BookedTransactions.ClosingBalance.Amount = new Types.BaseTypes.Amount(Utils.Conversions.StringToDecimalEx(node4.InnerText, a.h("LAA=")), a.h("UABLAFQA"));
                        // The date takes the latest kept entry date when any line was kept,
                        // otherwise the current time. For example, if kept lines are dated on two
                        // different days, the later of the two is used for both Date and Time.
                        if (time > new DateTime(0x76c, 1, 1))
                        {
                            response.BookedTransactions.ClosingBalance.Date = time;
                        }
                        else
                        {
                            response.BookedTransactions.ClosingBalance.Date = DateTime.Now;
                        }
                        if (time > new DateTime(0x76c, 1, 1))
                        {
                            response.BookedTransactions.ClosingBalance.Time = new DateTime?(time);
                        }
                        else
                        {
                            response.BookedTransactions.ClosingBalance.Time = new DateTime?(DateTime.Now);
                        }
                    }
                    else
                    {
                        XmlNodeList list2;
                        // With no direct balance node, only one card type falls back to scanning
                        // candidate nodes. It takes the first node whose text contains cardType,
                        // ignoring case and surrounding spaces, and that also has a balance child.
                        if (!string.IsNullOrEmpty(cardType) && (cardType == a.h("YgBhAGgAbgAuAGMAbwBtAGYAbwByAHQA")))
                        {
                            Logger.Info(a.h("SQBzACAA") + cardType);
                            list2 = document.SelectNodes(a.h(""));
                            foreach (XmlNode node3 in list2)
                            {
                                if (node3.InnerText.ToUpper().Trim().Contains(cardType.ToUpper().Trim()))
                                {
                                    node4 = node3.SelectSingleNode(a.h(""));
                                    if (node4 != null)
                                    {
                                        response.BookedTransactions.ClosingBalance = new Types.BaseTypes.Balance();
                                        response.BookedTransactions.ClosingBalance.Amount = new Types.BaseTypes.Amount(Utils.Conversions.StringToDecimalEx(node4.InnerText, a.h("LAA=")), a.h("UABLAFQA"));
                                        if (time > new DateTime(0x76c, 1, 1))
                                        {
                                            response.BookedTransactions.ClosingBalance.Date = time;
                                        }
                                        else
                                        {
                                            response.BookedTransactions.ClosingBalance.Date = DateTime.Now;
                                        }
                                        if (time > new DateTime(0x76c, 1, 1))
                                        {
                                            response.BookedTransactions.ClosingBalance.Time = new DateTime?(time);
                                        }
                                        else
                                        {
                                            response.BookedTransactions.ClosingBalance.Time = new DateTime?(DateTime.Now);
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For the other card types, the reply is only logged. The closing
                            // balance keeps the default-dated object created before the loop, with
                            // no amount.
                            Logger.Info(a.h("") + balanceXml);
                        }
                    }
                }
                else
                {
                    response.BookedTransactions.ClosingBalance = new Types.BaseTypes.Balance();
                    response.BookedTransactions.ClosingBalance.Date = time;
                    response.BookedTransactions.ClosingBalance.Time = new DateTime?(time);
                }
            }
            catch (Exception exception2)
            {
                // Logs the message with the failing balance XML. The closing balance is then reset
                // to a new object dated by time, so any amount set before the failure is
                // discarded.
                Logger.Info(exception2.Message + a.h("IAAoAEEAYwBjAG8AdQBuAHQATQBvAHYAZQBtAGUAbgB0AHMAUwBwAGUAYwBpAGYAaQBlAGQAUABlAHIAaQBvAGQAUgBlAHMAcABvAG4AcwBlACwAIABBAGIAZgByAGEAZwBlACAAUwBBAEwAKQAgAFgATQBMADoAIAA=") + balanceXml);
                response.BookedTransactions.ClosingBalance = new Types.BaseTypes.Balance();
                response.BookedTransactions.ClosingBalance.Date = time;
                response.BookedTransactions.ClosingBalance.Time = new DateTime?(time);
            }
            Logger.Info(a.h(""));
            return response;
        }

        /// <summary>
        /// Returns null when no balance node is found or when reading it throws, so callers must
        /// handle a null result. A non-OK status throws instead, because that check runs before the
        /// try block.
        /// </summary>
        public static Types.Responses.AccountBalanceResponse ConvertAccountBalanceResponse(string xml, string cardType)
        {
            Types.Responses.AccountBalanceResponse response = null;
            Logger.Info(a.h("RQBuAHQAZQByACAAQwBvAG4AdgBlAHIAdABBAGMAYwBvAHUAbgB0AEIAYQBsAGEAbgBjAGUAUgBlAHMAcABvAG4AcwBlAA=="));
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.LoadXml(xml);
            XmlNode node = document.SelectSingleNode(a.h(""));
            if (node.SelectSingleNode(a.h("QwBvAGQAZQA=")).InnerText != a.h("TwBLAA=="))
            {
                Logger.Info(a.h("TgBvAHQAIABPAEsAOgAgAA==") + node.SelectSingleNode(a.h("")).InnerText);
                throw new Exception(node.SelectSingleNode(a.h("")).InnerText);
            }
            try
            {
                XmlNode node2 = document.SelectSingleNode(a.h(""));
                if (node2 == null)
                {
                    node2 = document.SelectSingleNode(a.h("UwBhAGwAZABlAG4ALwBQAHUAbgBrAHQAZQBzAHQAYQBuAGQA"));
                }
                if ((node2 == null) && (!string.IsNullOrEmpty(cardType) && (cardType == a.h("YgBhAGgAbgAuAGMAbwBtAGYAbwByAHQA"))))
                {
                    node2 = document.SelectSingleNode(a.h(""));
                }
                if ((node2 == null) && (!string.IsNullOrEmpty(cardType) && (cardType == a.h("YgBhAGgAbgAuAGIAbwBuAHUAcwA="))))
                {
                    node2 = document.SelectSingleNode(a.h("UwBhAGwAZABlAG4ALwBCAGEAaABuAEIAbwBuAHUAcwBTAGEAbABkAG8A"));
                }
                if (node2 != null)
                {
                    // The response is created before the amount is parsed, so a parse failure
                    // leaves a non-null response without an amount, which is then returned after
                    // the catch logs it.
                    response = new Types.Responses.AccountBalanceResponse();
                    response.CurrentValutaBalance = new Types.BaseTypes.Balance();
                    response.CurrentValutaBalance.Amount = new Types.BaseTypes.Amount(Utils.Conversions.StringToDecimalEx(node2.InnerText, a.h("LAA=")), a.h("UABLAFQA"));
                    // The reply supplies no timestamp that is read here, so both Date and Time are
                    // the moment of conversion.
                    response.CurrentValutaBalance.Date = DateTime.Now;
                    response.CurrentValutaBalance.Time = new DateTime?(DateTime.Now);
                    response.AccountCurrency = a.h("UABLAFQA");
                }
                else
                {
                    // Same card-type scan as in the movement conversion: the first candidate node
                    // that contains cardType and has a balance child supplies the amount.
                    if (!string.IsNullOrEmpty(cardType) && (cardType == a.h("YgBhAGgAbgAuAGMAbwBtAGYAbwByAHQA")))
                    {
                        Logger.Info(a.h("SQBzACAA") + cardType);
                        foreach (XmlNode node3 in document.SelectNodes(a.h("")))
                        {
                            if (node3.InnerText.ToUpper().Trim().Contains(cardType.ToUpper().Trim()))
                            {
                                XmlNode node4 = node3.SelectSingleNode(a.h(""));
                                if (node4 != null)
                                {
                                    response = new Types.Responses.AccountBalanceResponse();
                                    response.CurrentValutaBalance = new Types.BaseTypes.Balance();
                                    response.CurrentValutaBalance.Amount = new Types.BaseTypes.Amount(Utils.Conversions.StringToDecimalEx(node4.InnerText, a.h("LAA=")), a.h("UABLAFQA"));
                                    response.CurrentValutaBalance.Date = DateTime.Now;
                                    response.CurrentValutaBalance.Time = new DateTime?(DateTime.Now);
                                    response.AccountCurrency = a.h("UABLAFQA");
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        Logger.Info(a.h("") + xml);
                    }
                }
            }
            catch (Exception exception)
            {
                // The exception message and the full reply XML are logged, and the exception is
                // not rethrown.
                Logger.Info(a.h("RQB4AGMAZQBwAHQAaQBvAG4AIABlADoAIAA=") + exception.Message);
                Logger.Info(a.h("WABNAEwAOgAgAA==") + xml);
            }
            Logger.Info(a.h("RgBpAG4AaQBzAGgAZQBkACAAKABDAG8AbgB2AGUAcgB0AEEAYwBjAG8AdQBuAHQAQgBhAGwAYQBuAGMAZQBSAGUAcwBwAG8AbgBzAGUAKQA="));
            return response;
        }
    }
}
