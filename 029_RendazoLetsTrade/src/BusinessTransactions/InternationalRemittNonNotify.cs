/*
 * Maps a payment order held in an XML node onto a flat non-notify remittance request, and writes
 * the transaction outcome back onto a result node. Unlike the file-based conversion in
 * InternationalRemitt, this one sets the amount, currency, payee IBAN, BIC and name, the ordering
 * customer name and the purpose directly on the request. It also fixes the cost bearer to Shared.
 * A null node, or a node whose name matches neither accepted name, yields null. The response side
 * follows the same sequence as the other converters: ID, result and message attributes, then the
 * bank info list, the echo element and the used-TAN element.
 */
using System.Xml;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Utils;
using Rendazo.LetsTrade.Types.Responses;
using Utils;

namespace Rendazo.LetsTrade.BusinessTransactions
{
    public class InternationalRemittNonNotify
    {

        public static InternationalRemittNonNotifyRequest ConvertInternationalRemittNonNotifyRequest(RequestBusinessTransaction aTransaction)
        {
            InternationalRemittNonNotifyRequest request = new InternationalRemittNonNotifyRequest();

            if (aTransaction.requestXMLNode != null)
            {
                XmlNode request_xmlNode = aTransaction.requestXMLNode;
                if (request_xmlNode.Name == a.i("RQBVAF8AVQBFAEIARQBSAFcARQBJAFMAVQBOAEcA") || request_xmlNode.Name == a.i("QQBVAFMATABBAE4ARABfAE8ASABOAEUAXwBNAEUATABEAEUAVABFAEkATAA="))
                {
                    XmlElement target_Node = request_xmlNode[a.i("")];
                    XmlElement amount_Node = request_xmlNode[a.i("")];
                    XmlElement purpose_Node = request_xmlNode[a.i("")];

                    // request.Amount is filled without being created here, so it must already
                    // exist after construction. The amount element must be present, or reading
                    // InnerText throws NullReferenceException.
                    request.Amount.Value = Conversions.StringToDecimal(amount_Node.InnerText, a.i("LgA="));
                    request.Amount.Currency = amount_Node.Attributes[a.i("")].InnerText;
                    // The cost bearer is always Shared, whatever the input says.
                    request.CostBearer = InternationalRemittNonNotifyRequest.CostBearers.Shared;
                    request.OrderingCustName_AZV = aTransaction.Ausgangskonto.Inhabername;
                    request.PayeeIBAN = target_Node[a.i("SQBCAEEATgA=")].InnerText;
                    request.PayeeBIC = target_Node[a.i("QgBJAEMA")].InnerText;
                    request.PayeeName_AZV = target_Node[a.i("TgBhAG0AZQA=")].InnerText;
                    // The purpose is copied unchanged. It does not get the 35-character line
                    // breaking that InternationalRemitt applies.
                    if (purpose_Node != null)
                        request.PaymtPurpose_AZV = purpose_Node.InnerText;
                }
                else
                    return null;
            }
            else
                return null;

            return request;
        }

        /// <summary>
        /// Mutates and returns the given ResultNode. Transaction.requestXMLNode must be non-null,
        /// because its name becomes the echo element.
        /// </summary>
        public static XmlNode ConvertInternationalRemittNonNotifyResponse(RequestBusinessTransaction Transaction,
            InternationalRemittNonNotifyResponse Response, XmlNode ResultNode)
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

            XmlNode internationalRemittNonNotifyGeneralNode = ResultNode.OwnerDocument.CreateElement(Transaction.requestXMLNode.Name);
            ResultNode.AppendChild(internationalRemittNonNotifyGeneralNode);

            XmlNode usedTanNode = ResultNode.OwnerDocument.CreateElement(a.i("UwBlAGMAdQByAGkAdAB5AEkARAA="));
            usedTanNode.InnerText = Response.UsedTAN;
            ResultNode.AppendChild(usedTanNode);

            return ResultNode;
        }
    }
}
