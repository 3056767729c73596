/*
 * Reads a prepaid phone top-up order from XML into a request object, and writes the result
 * attributes back onto a result node. Unlike the remittance converters, the request side never
 * returns null: a null node or a node with another name gives back the freshly constructed,
 * unfilled request. When the name matches, the phone number and provider elements must both exist.
 * The amount is optional and is only filled if its node is found. The response side writes the ID,
 * result and message attributes plus the bank info list, and adds no echo or TAN element.
 */
using System;
using System.Xml;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.LetsTrade.Utils;
using Utils;

namespace Rendazo.LetsTrade.BusinessTransactions
{
    public static class LoadCellPhone
    {

        public static LoadPrepaidCellPhoneRequest ConvertLoadPrepaidCellPhoneRequest(XmlNode xmlRequestNode)
        {
            LoadPrepaidCellPhoneRequest request = new LoadPrepaidCellPhoneRequest();
            if (xmlRequestNode != null && xmlRequestNode.Name == a.i("UABSAEUAUABBAEkARABLAEEAUgBUAEUAXwBMAEEARABFAE4A"))
            {
                request.Mobilfunknummer = xmlRequestNode[a.i("KwBfAFIARQBDAEkAUABJAEUATgBUAF8AQQBDAEMATwBVAE4AVABfAEEAUwBTAEkA" + "dQBuAG0AYQBpAEwA" + "TwBuAGwAbwBhAGQARgBlAEUAbgBlAC4AdQA=")].InnerText;
                // Convert.ToInt32 throws FormatException for non-numeric provider text, and
                // OverflowException for values outside the Int32 range.
                request.Mobilfunkprovider = Convert.ToInt32(xmlRequestNode[a.i("TQBvAGIAaQBsAGYAdQBuAGsAUAByAG8AdgBpAGQAZQByAA==")].InnerText);
                XmlNode childNode = xmlRequestNode.SelectSingleNode(a.i("KwBfAFIARQBDAEkAUABJAEUATgBUAF8AQQBDAEMATwBVAE4AVABfAEEAUwBTAEkA" + "dQBuAG0AYQBpAEwA" + "VAByAGEAbgBzAGEA" + "YwB0AGkAbwBuAEEAbQB0AA=="));
                if (childNode != null)
                {
                    // Betrag is assigned a new Amount only here. With no amount node it keeps
                    // whatever the constructor left in it.
                    request.Betrag = new Amount();
                    request.Betrag.Value = Conversions.StringToDecimal(childNode.InnerText, a.i("LgA="));
                    request.Betrag.Currency = childNode.Attributes[a.i("QwB1AHIAcgBlAG4AYwB5AA==")].InnerText;
                }
            }
            return request;

        }

        public static XmlNode ConvertLoadPrepaidCellPhoneResponse(RequestBusinessTransaction Transaction, LoadPrepaidCellPhoneResponse Response, XmlNode ResultNode)
        {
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
                return ResultNode;
            }
        }
    }
}
