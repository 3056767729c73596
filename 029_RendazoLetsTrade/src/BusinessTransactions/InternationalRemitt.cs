/*
 * Converts an incoming payment order held in an XML node into a request that carries one
 * foreign-payment file record, and writes the outcome of that transaction back onto a result XML
 * node. On the request side, the file header is filled first from the transaction's source account
 * and the current clock. Then, only when the node's name matches one of two accepted names, one
 * record is added, built from the target, amount, purpose and date child elements. A null node or
 * any other name yields null rather than a partly built request. The response side appends three
 * attributes, then the bank info list, an element echoing the request's name and an element
 * holding the used TAN, in that order.
 */
using System;
using System.Xml;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Utils;
using Rendazo.LetsTrade.Types.Responses;
using Utils;
using VELSAFEN.Net;
using VELSAFEN.Net.DTAZV;

namespace Rendazo.LetsTrade.BusinessTransactions
{
    public class InternationalRemitt
    {

        /// <summary>
        /// Returns null in two cases: requestXMLNode is null, or its name is not accepted. The
        /// header below is built before the name check, so on rejection that work is simply
        /// discarded.
        /// </summary>
        public static InternationalRemittRequest ConvertInternationalRemittRequest(RequestBusinessTransaction aTransaction)
        {
            InternationalRemittRequest request = new InternationalRemittRequest();

            if (aTransaction.requestXMLNode != null)
            {
                request.DTAZV_DataRec = new DTAZV();
                request.DTAZV_DataRec.DTAZVFile = new BACDTAZVFile();
                request.DTAZV_DataRec.DTAZVFile.CompanyId = a.i("MAAwADkAOQA5ADkAOQA1AA==");
                // Creation and execution date both start as the current time. The execution date
                // is overwritten further down when the request carries a date element.
                request.DTAZV_DataRec.DTAZVFile.CreationDate = DateTime.Now;
                request.DTAZV_DataRec.DTAZVFile.DailySerialNumber = 1;
                request.DTAZV_DataRec.DTAZVFile.ExecutionDate = DateTime.Now;
                request.DTAZV_DataRec.DTAZVFile.FirstBankCode = aTransaction.Ausgangskonto.BLZ;
                request.DTAZV_DataRec.DTAZVFile.ForwardingToAuthority = false;
                // The holder name goes through the same helper with the same arguments (35, 4) as
                // the payee address further down, so both addresses get the same layout.
                request.DTAZV_DataRec.DTAZVFile.MyAddress =
                    StringUtils.SeparateStringWithLineFeed(aTransaction.Ausgangskonto.Inhabername, 35, 4, "", true);
                request.DTAZV_DataRec.DTAZVFile.MyNumber = aTransaction.Ausgangskonto.KontoNummer;

                XmlNode request_xmlNode = aTransaction.requestXMLNode;
                if (request_xmlNode.Name == a.i("RQBVAF8AVQBFAEIARQBSAFcARQBJAFMAVQBOAEcA") || request_xmlNode.Name == a.i("QQBVAFMATABBAE4ARABTAF8AVQBFAEIARQBSAFcARQBJAFMAVQBOAEcA"))
                {
                    XmlElement target_Node = request_xmlNode[a.i("")];
                    XmlElement amount_Node = request_xmlNode[a.i("")];
                    XmlElement purpose_Node = request_xmlNode[a.i("")];
                    XmlElement date_Node = request_xmlNode[a.i("")];

                    VELSAFEN.Net.DTAZV.BACDTAZVRecord rec = request.DTAZV_DataRec.DTAZVFile.RecordAdd(0);
                    rec.CostChargingKey = 0;
                    rec.Amount = Conversions.StringToDecimal(amount_Node.InnerText, a.i("LgA="));
                    rec.Currency = amount_Node.Attributes[a.i("")].Value;
                    rec.MyBankCode = aTransaction.Ausgangskonto.BLZ;
                    rec.MyAccountNumber = aTransaction.Ausgangskonto.KontoNummer;
                    rec.MyAccountCurrency = a.i("RQBVAFIA");
                    rec.HisAccountNumber = target_Node[a.i("SQBCAEEATgA=")].InnerText;
                    // The country code is the first two characters of the account number. The
                    // account number needs at least two characters, or Substring throws
                    // ArgumentOutOfRangeException.
                    rec.HisCountryCode = rec.HisAccountNumber.Substring(0, 2);
                    rec.HisBankCode = target_Node[a.i("QgBJAEMA")].InnerText;
                    rec.HisAddress = StringUtils.SeparateStringWithLineFeed(target_Node[a.i("TgBhAG0AZQA=")].InnerText, 35, 4, "", true);
                    rec.HisBankAddress = a.i("VQBOAEIARQBLAEEATgBOAFQA");
                    // The record's execution date defaults to now. It is replaced together with
                    // the file-level date when a date element exists, which keeps the two equal.
                    rec.ExecutionDate = DateTime.Now;
                    rec.PaymentType = 13;

                    if (date_Node != null)
                    {
                        // DateTime.Parse uses the current culture. Text it cannot read throws
                        // FormatException, and the whole conversion fails.
                        request.DTAZV_DataRec.DTAZVFile.ExecutionDate = DateTime.Parse(date_Node.InnerText);
                        rec.ExecutionDate = request.DTAZV_DataRec.DTAZVFile.ExecutionDate;
                    }

                    if (purpose_Node != null)
                    {
                        string purpose_raw = purpose_Node.InnerText;
                        // Line breaks are added only to text longer than 35 characters that does
                        // not contain the string checked here. Shorter text, and text containing
                        // it, is stored unchanged.
                        if (purpose_raw != null && purpose_raw.Length > 35 && !purpose_raw.Contains(a.i("CgA=")))
                        {
                            // Breaks are inserted from the back to the front, so each insertion
                            // leaves the earlier positions untouched. For example, 120 characters
                            // get breaks at 105, then 70, then 35, giving lines of 35, 35, 35 and
                            // 15 characters. Text beyond 140 characters stays on the fourth line.
                            if (purpose_raw.Length > 105)
                                purpose_raw = purpose_raw.Insert(105, Environment.NewLine);
                            if (purpose_raw.Length > 70)
                                purpose_raw = purpose_raw.Insert(70, Environment.NewLine);
                            if (purpose_raw.Length > 35)
                                purpose_raw = purpose_raw.Insert(35, Environment.NewLine);
                        }
                        rec.Purpose = purpose_raw;
                    }
                }
                else
                    return null;
            }
            else
                return null;

            return request;
        }

        /// <summary>
        /// Mutates the given ResultNode and returns that same node. Transaction.requestXMLNode must
        /// not be null, because its name is reused for the echo element.
        /// </summary>
        public static XmlNode ConvertInternationalRemittResponse(RequestBusinessTransaction Transaction,
            InternationalRemittResponse Response, XmlNode ResultNode)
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

            // Appends an empty child element named after the request node, so the result mirrors
            // whichever of the accepted names the request used.
            XmlNode internationalRemittGeneralNode = ResultNode.OwnerDocument.CreateElement(Transaction.requestXMLNode.Name);
            ResultNode.AppendChild(internationalRemittGeneralNode);

            XmlNode usedTanNode = ResultNode.OwnerDocument.CreateElement(a.i("UwBlAGMAdQByAGkAdAB5AEkARAA="));
            usedTanNode.InnerText = Response.UsedTAN;
            ResultNode.AppendChild(usedTanNode);

            return ResultNode;
        }
    }
}
