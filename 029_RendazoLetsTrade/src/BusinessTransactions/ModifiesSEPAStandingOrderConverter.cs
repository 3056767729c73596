/*
 * Builds a SEPA standing-order modification request from an XML node by probing optional child
 * nodes one at a time. It also copies the outcome back onto a result node. Each lookup reuses
 * childNode. A missing node leaves its field untouched, except the last scheduled date, which is
 * then set to a VirtualDate built from an empty string. The start-date node feeds both a
 * VirtualDate and a parsed startTime, and the weekly-rhythm step later uses startTime to derive
 * ExecDay. For that reason the start date must be read before the rhythm nodes. A null node
 * returns the request with only its constructor defaults.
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
    public static class ModifiesSEPAStandingOrderConverter
    {

        public static ModifySEPAStandingOrderRequest ConvertModifyStandingOrderRequest(XmlNode xmlRequestNode)
        {
            ModifySEPAStandingOrderRequest request = new ModifySEPAStandingOrderRequest();
            DateTime? startTime = null;
            // A null node returns the freshly constructed request, not null as the remittance
            // converters do.
            if (xmlRequestNode != null)
            {
                XmlNode childNode = xmlRequestNode.SelectSingleNode(a.i("TwByAGQAZQByAEkARAA="));
                if (childNode != null)
                {
                    request.OrderId = childNode.InnerText;
                }
                childNode = xmlRequestNode.SelectSingleNode(a.i("UwBFAFAAQQBQAGEAaQBuAE0AZQBzAHMAYQBnAGUA"));
                if (childNode != null)
                {
                    request.SepaPainInformation = SEPAPainInformation.Deserialize(childNode.InnerText);
                }
                childNode = xmlRequestNode.SelectSingleNode(a.i("KwBfAFIARQBDAEkAUABJAEUATgBUAF8AQQBDAEMATwBVAE4AVABfAEEAUwBTAEkA" + "dQBuAG0AYQBpAEwA" + "RQB4AHQAZQBuAHMAaQBvAG4A" + "dQBuAG0AYQBpAEwA" + "VAByAGEAbgBzAGEA" + "YwB0AGkAbwBuAEQAZQB0AGEAaQBsAC4A" + "dQBuAG0AYQBpAEwA" + "QwBfAFAAYQB5AG0A" + "dQBuAG0AYQBpAEwA" + "VAByAGEAbgBzAGEA" + "YwB0AGkAbwBu" + "dQBuAG0AYQBpAEwA" + "QQB0AF8A" + "dQBuAG0AYQBpAEwA" + "UwBlAHIA" + "dQBuAG0AYQBpAEwA" + "QwBlAHIA" + "dQBuAG0AYQBpAEwA" + "dABFAF8A" + "dQBuAG0AYQBpAEwA" + "SQBiAGEA" + "dQBuAG0AYQBpAEwA" + "bgBOAF8A" + "dQBuAG0AYQBpAEwA" + "UABhAHkA" + "dQBuAG0AYQBpAEwA" + "ZQBlAEQA" + "dQBuAG0AYQBpAEwA" + "YQBpAGwA"));
                if (childNode != null)
                {
                    // The payee block found above must contain all three children. Any missing one
                    // makes InnerText throw NullReferenceException.
                    request.PayeeName_1 = childNode.SelectSingleNode(a.i("TgBhAG0AZQA=")).InnerText;
                    // PayeeAcct is written without being created here, so it must already exist
                    // after construction.
                    request.PayeeAcct.BIC = childNode.SelectSingleNode(a.i("QgBJAEMA")).InnerText;
                    request.PayeeAcct.IBAN = childNode.SelectSingleNode(a.i("SQBCAEEATgA=")).InnerText;
                }
                childNode = xmlRequestNode.SelectSingleNode(a.i("KwBfAFIARQBDAEkAUABJAEUATgBUAF8AQQBDAEMATwBVAE4AVABfAEEAUwBTAEkA" + "dQBuAG0AYQBpAEwA" + "RQB4AHQAZQBuAHMAaQBvAG4A" + "dQBuAG0AYQBpAEwA" + "VAByAGEAbgBzAGEA" + "YwB0AGkAbwBuAEQAZQB0AGEAaQBsAC4A" + "dQBuAG0AYQBpAEwA" + "QwBfAFAAYQB5AG0A" + "dQBuAG0AYQBpAEwA" + "VAByAGEAbgBzAGEA" + "YwB0AGkAbwBuAEEA" + "dQBuAG0AYQBpAEwA" + "bQBvAHUA" + "dQBuAG0AYQBpAEwA" + "bgB0AEEA" + "dQBuAG0AYQBpAEwA" + "bQBvAHUA" + "dQBuAG0AYQBpAEwA" + "bgB0AA=="));
                if (childNode != null)
                {
                    // The same applies to Amount. In addition, its node must carry the currency
                    // attribute, or the indexer returns null and InnerText throws.
                    request.Amount.Value = Conversions.StringToDecimal(childNode.InnerText, a.i("LgA="));
                    request.Amount.Currency = childNode.Attributes[a.i("QwB1AHIAcgBlAG4AYwB5AA==")].InnerText;
                }
                childNode = xmlRequestNode.SelectSingleNode(a.i("KwBfAFIARQBDAEkAUABJAEUATgBUAF8AQQBDAEMATwBVAE4AVABfAEEAUwBTAEkA" + "dQBuAG0AYQBpAEwA" + "RQB4AHQAZQBuAHMAaQBvAG4A" + "dQBuAG0AYQBpAEwA" + "VAByAGEAbgBzAGEA" + "YwB0AGkAbwBuAEQAZQB0AGEAaQBsAC4A" + "dQBuAG0AYQBpAEwA" + "QwBfAFAAYQB5AG0A" + "dQBuAG0AYQBpAEwA" + "VAByAGEAbgBzAGEA" + "YwB0AGkAbwBuAA=="));
                if (childNode != null)
                {
                    // The purpose is trimmed of leading and trailing whitespace before it is
                    // stored.
                    request.SEPAPurpose = childNode.InnerText.Trim();
                }

                childNode = xmlRequestNode.SelectSingleNode(a.i("QQBuAGYAYQBuAGcAcwB0AGUAcgBtAGkAbgA="));
                if (childNode != null)
                {
                    // The same text is converted twice: into a VirtualDate for the request, and by
                    // the exact parse below into startTime, which only the weekly branch uses.
                    request.SEPAStandingOrder_Details.Execute_FirstTimeOn = LTUtils.TranslateRequestStringToVirtualDate(childNode.InnerText);
                    try
                    {
                        // The parse uses a fixed format with the invariant culture. Any failure is
                        // swallowed and leaves startTime null, in which case the weekly branch
                        // does not touch ExecDay.
                        startTime = DateTime.ParseExact(childNode.InnerText, a.i("eQB5AHkAeQAtAE0ATQAtAGQAZAA="), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch {}
                }
                childNode = xmlRequestNode.SelectSingleNode(a.i("RQBuAGQAZQB0AGUAcgBtAGkAbgA="));
                if (childNode != null)
                {
                    // When the end node is absent, the else branch still assigns an explicit
                    // VirtualDate instead of leaving the field as constructed.
                    request.SEPAStandingOrder_Details.LastScheduledDate = LTUtils.TranslateRequestStringToVirtualDate(childNode.InnerText);
                }
                else
                {
                    request.SEPAStandingOrder_Details.LastScheduledDate = new VirtualDate("");
                }
                childNode = xmlRequestNode.SelectSingleNode(a.i("KwBfAEUAeABlAGMARABhAHkA"));
                if (childNode != null)
                {
                    // This explicit execution day can be overwritten by the weekly branch below
                    // when the start date parsed.
                    request.SEPAStandingOrder_Details.ExecDay = Convert.ToInt32(childNode.InnerText);
                }
                childNode = xmlRequestNode.SelectSingleNode(a.i("TQBvAG4AYQB0AHMAcgBoAHkAdABoAG0AdQBzAA=="));
                if (childNode != null)
                {
                    // The monthly node sets the unit and length. If the weekly node is also
                    // present, it runs later and replaces both.
                    request.SEPAStandingOrder_Details.TimeUnit = StandingOrder_Details.TimeUnits.Months;
                    request.SEPAStandingOrder_Details.PeriodLen = Convert.ToInt32(childNode.InnerText);
                }
                childNode = xmlRequestNode.SelectSingleNode(a.i("KwBfAEkAcgByAGUAZwB1AGwA" + "dQBuAG0AYQBpAEwA" + "YQByAFQAaQBtAGUAUgBhAHQAaQBvAA=="));
                if (childNode != null)
                {
                    // Because this step comes after the monthly one, weekly wins when both nodes
                    // exist.
                    request.SEPAStandingOrder_Details.TimeUnit = StandingOrder_Details.TimeUnits.Weeks;
                    request.SEPAStandingOrder_Details.PeriodLen = Convert.ToInt32(childNode.InnerText);
                    if (startTime.HasValue)
                    {
                        DateTime time = startTime.Value;
                        // Maps weekdays to 1 through 7 with Monday first, unlike DayOfWeek, which
                        // numbers Sunday as 0. A start that falls on a Wednesday gives ExecDay 3,
                        // while a Sunday gives 7 instead of 0.
                        switch (time.DayOfWeek)
                        {
                            case DayOfWeek.Monday:
                                request.SEPAStandingOrder_Details.ExecDay = 1;
                                break;
                            case DayOfWeek.Tuesday:
                                request.SEPAStandingOrder_Details.ExecDay = 2;
                                break;
                            case DayOfWeek.Wednesday:
                                request.SEPAStandingOrder_Details.ExecDay = 3;
                                break;
                            case DayOfWeek.Thursday:
                                request.SEPAStandingOrder_Details.ExecDay = 4;
                                break;
                            case DayOfWeek.Friday:
                                request.SEPAStandingOrder_Details.ExecDay = 5;
                                break;
                            case DayOfWeek.Saturday:
                                request.SEPAStandingOrder_Details.ExecDay = 6;
                                break;
                            case DayOfWeek.Sunday:
                                request.SEPAStandingOrder_Details.ExecDay = 7;
                                break;

                            default:
                                break;
                        }
                    }

                }

            }
            return request;

        }

        /// <summary>
        /// Writes the same attributes and bank info list as the other converters. The echo element
        /// has a fixed name here, so this method does not read Transaction.requestXMLNode.
        /// </summary>
        public static XmlNode ConvertModifyStandingOrderResponse(RequestBusinessTransaction Transaction, ModifySEPAStandingOrderResponse Response, XmlNode ResultNode)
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


                // The element name is fixed rather than copied from the request node, so the
                // result carries the same element whatever the request was named.
                XmlNode SepaGeneralNode = ResultNode.OwnerDocument.CreateElement(a.i("UwBFAFAAQQBfAEQAQQBVAEUAUgBBAFUARgBUAFIAQQBHAF8AQQBFAE4ARABFAFIATgA="));
                ResultNode.AppendChild(SepaGeneralNode);

                // The used-TAN element is appended last, after the fixed-name element, matching
                // the order used by the remittance responses.
                XmlNode usedTanNode = ResultNode.OwnerDocument.CreateElement(a.i("UwBlAGMAdQByAGkAdAB5AEkARAA="));
                usedTanNode.InnerText = Response.UsedTAN;
                ResultNode.AppendChild(usedTanNode);

                return ResultNode;
            }
        }
    }
}
