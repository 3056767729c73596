// Stand-in for VELSAFEN.Net's SEPA message (outside banking library, not on NuGet): the pain.001
// credit transfer carried in an order segment, read into orders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace VELSAFEN.Net
{
    public partial class BACSepaAccount
    {
        public string IBAN { get; set; }
        public string BIC { get; set; }
        public string NameEins { get; set; }
    }

    public partial class BACSepaOrder
    {
        public BACSepaOrder() { ToAccount = new BACSepaAccount(); FromAccount = new BACSepaAccount(); }
        public decimal Amount { get; set; }
        public string CurrencyCode { get; set; }
        public string Purpose { get; set; }
        public string EndToEndId { get; set; }
        public BACSepaAccount FromAccount { get; private set; }
        public BACSepaAccount ToAccount { get; set; }
    }

    public partial class BACSepaOrders : List<BACSepaOrder>
    {
        public BACSepaOrder Add()
        {
            BACSepaOrder order = new BACSepaOrder();
            Add(order);
            return order;
        }
    }

    /// <summary>A SEPA message; setting Segment reads the pain XML in its element "SEPA pain message".</summary>
    public partial class BACSepaMessage
    {
        public const string PainElement = "SEPA pain message";
        private BACSegment segment;

        public BACSepaMessage() { Orders = new BACSepaOrders(); }

        public BACSepaOrders Orders { get; private set; }

        public BACSegment Segment
        {
            get { return segment; }
            set
            {
                segment = value;
                Orders.Clear();
                string pain = value == null ? null : value[PainElement, 1] as string;
                if (!string.IsNullOrEmpty(pain))
                    Read(pain);
            }
        }

        private static string Text(XmlNode node, string path)
        {
            XmlNode n = node.SelectSingleNode(path);
            return n == null ? null : n.InnerText;
        }

        /// <summary>Reads each CdtTrfTxInf of a pain.001 document as one order.</summary>
        private void Read(string pain)
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(pain);
            foreach (XmlNode pmt in xml.SelectNodes("//*[local-name()='PmtInf']"))
            {
                foreach (XmlNode tx in pmt.SelectNodes("*[local-name()='CdtTrfTxInf']"))
                {
                    BACSepaOrder order = Orders.Add();
                    XmlElement amount = (XmlElement)tx.SelectSingleNode(".//*[local-name()='InstdAmt']");
                    order.Amount = decimal.Parse(amount.InnerText, CultureInfo.InvariantCulture);
                    order.CurrencyCode = amount.GetAttribute("Ccy");
                    order.EndToEndId = Text(tx, ".//*[local-name()='EndToEndId']");
                    order.Purpose = Text(tx, ".//*[local-name()='Ustrd']");
                    order.ToAccount.NameEins = Text(tx, "*[local-name()='Cdtr']/*[local-name()='Nm']");
                    order.ToAccount.IBAN = Text(tx, "*[local-name()='CdtrAcct']//*[local-name()='IBAN']");
                    order.ToAccount.BIC = Text(tx, "*[local-name()='CdtrAgt']//*[local-name()='BIC' or local-name()='BICFI']");
                    order.FromAccount.NameEins = Text(pmt, "*[local-name()='Dbtr']/*[local-name()='Nm']");
                    order.FromAccount.IBAN = Text(pmt, "*[local-name()='DbtrAcct']//*[local-name()='IBAN']");
                    order.FromAccount.BIC = Text(pmt, "*[local-name()='DbtrAgt']//*[local-name()='BIC' or local-name()='BICFI']");
                }
            }
        }
    }
}
