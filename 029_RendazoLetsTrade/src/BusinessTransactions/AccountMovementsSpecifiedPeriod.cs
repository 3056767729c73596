using System;
using System.Globalization;
using System.Xml;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.BusinessTransactions
{
    public static class AccountMovementsSpecifiedPeriod
    {
        /// <summary>
        /// Writes a movements response into the host's result node: the transaction's id, result and
        /// message, the bank's infos and one Buchung element per booked statement line.
        /// </summary>
        public static XmlNode ConvertAccountMovementsSpecifiedPeriodResponse(RequestBusinessTransaction Transaction, AccountMovementsSpecifiedPeriodResponse Response, XmlNode ResultNode)
        {
            XmlAttribute attribut = ResultNode.OwnerDocument.CreateAttribute(a.i("SQBEAA=="));
            attribut.Value = Transaction.ID;
            ResultNode.Attributes.Append(attribut);

            attribut = ResultNode.OwnerDocument.CreateAttribute(a.i("RQByAGcAZQBiAG4AaQBzAA=="));
            attribut.Value = Response.TransResult;
            ResultNode.Attributes.Append(attribut);

            attribut = ResultNode.OwnerDocument.CreateAttribute(a.i(""));
            attribut.Value = Response.Message;
            ResultNode.Attributes.Append(attribut);

            LTUtils.AddBankInfoList(ResultNode, Response.InfoList);

            if (Response.BookedTransactions != null)
            {
                foreach (SwiftStatementLine line in Response.BookedTransactions.StatementLines)
                {
                    XmlElement booking = ResultNode.OwnerDocument.CreateElement("Buchung");
                    booking.SetAttribute("Datum", line.EntryDate.ToString("yyyy-MM-dd"));
                    booking.SetAttribute("Betrag", line.Amount == null ? "" : line.Amount.Value.ToString(CultureInfo.InvariantCulture));
                    booking.SetAttribute("Waehrung", line.Amount == null ? "" : line.Amount.Currency);
                    booking.SetAttribute("Name", line.Name ?? "");
                    booking.InnerText = String.Join(" ", line.PurposeLines);
                    ResultNode.AppendChild(booking);
                }
            }
            return ResultNode;
        }
    }
}
