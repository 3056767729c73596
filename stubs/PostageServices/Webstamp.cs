// Stand-in for the WebStamp SOAP service (v4: get_customer_data, get_info_billing, new_order) and
// its HTTP helper pages on the stamp server (price list version and download, demo stamp
// generator, demo stamp file and its deletion) over the <webstamp> part of the data file.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace PostageServices
{
    public partial class PostageServer
    {
        private static readonly XNamespace WebstampNs = "https://ws.sso.post.ch/business/soap_v4/literal/user/";

        /// <summary>Demo stamps made by the generator, by the caller's session id.</summary>
        private readonly Dictionary<string, byte[]> _demoStamps = new Dictionary<string, byte[]>();

        private XElement Webstamp { get { return _data.Root.Element("webstamp"); } }

        private XElement WebstampSoap(XElement operation)
        {
            string name = operation.Name.LocalName;
            XElement args = operation.Elements().First();
            XElement identification = args.Elements().FirstOrDefault(e => e.Name.LocalName == "identification");
            XElement user = Webstamp.Elements("user").FirstOrDefault(u =>
                (string)u.Attribute("userid") == Field(identification, "userid") && (string)u.Attribute("password") == Field(identification, "password"));
            if (user == null)
                throw new SoapFault("Benutzer oder Passwort falsch");
            int[] lists = ((string)user.Attribute("lists")).Split(' ').Select(int.Parse).ToArray();
            XElement result = new XElement(name + "Result");
            switch (name)
            {
                case "get_customer_data":
                    result.Add(new XElement("license_state", (string)user.Attribute("license")),
                        new XElement("payment_type", (string)user.Attribute("payment")),
                        new XElement("product_lists", lists.Select(l => new XElement("item", l))));
                    break;
                case "get_info_billing":
                    result.Add(new XElement("balance", (string)user.Attribute("balance")));
                    break;
                case "new_order":
                    XElement product = Webstamp.Elements("product").FirstOrDefault(p =>
                        (string)p.Attribute("id") == Field(args, "product") && lists.Contains((int)p.Attribute("list")));
                    int quantity = int.Parse(Field(args, "quantity") ?? "1");
                    if (product == null)
                        throw new SoapFault("Produkt nicht in den Produktlisten des Kunden");
                    if (Field(args, "file_type") != "png")
                        throw new SoapFault("Dateityp nicht unterstützt");
                    if (quantity < 1)
                        throw new SoapFault("Ungültige Menge");
                    decimal balance = decimal.Parse((string)user.Attribute("balance"), CultureInfo.InvariantCulture);
                    decimal cost = Cents(product) * quantity / 100m;
                    if (cost > balance)
                        throw new SoapFault("Guthaben nicht ausreichend");
                    user.SetAttributeValue("balance", (balance - cost).ToString("0.00", CultureInfo.InvariantCulture));
                    XElement stamps = new XElement("stamps");
                    for (int i = 0; i < quantity; i++)
                        stamps.Add(new XElement("item", new XElement("print_data", Convert.ToBase64String(StampImage("WebStamp",
                            (string)product.Attribute("name"), (Cents(product) / 100m).ToString("0.00", CultureInfo.InvariantCulture) + " CHF", Field(args, "reference"))))));
                    result.Add(stamps);
                    break;
                default:
                    throw new SoapFault("Operation nicht angeboten: " + name);
            }
            return new XElement(WebstampNs + (name + "Response"), result);
        }

        /// <summary>The stamp server's pages under /webstamp/.</summary>
        private byte[] WebstampPage(string path, NameValueCollection query, ref int status, ref string type)
        {
            type = "text/plain";
            string page = path.Substring(path.LastIndexOf('/') + 1);
            if (path.StartsWith("/webstamp/demostamps/"))
            {
                byte[] stamp;
                if (_demoStamps.TryGetValue(page.Replace(".png", ""), out stamp))
                {
                    type = "image/png";
                    return stamp;
                }
                status = 404;
                return Encoding.ASCII.GetBytes("not found");
            }
            switch (page)
            {
                case "003webstamp_getVersion.php":
                    return Encoding.ASCII.GetBytes((string)Webstamp.Attribute("version"));
                case "001webstamp_downloadPricelist.php":
                    // List 1 is the business customers' ("gk") list; the others are the private one.
                    bool business = query["priceliste"] == "gk";
                    XElement pricelist = new XElement("pricelist",
                        new XElement("version", (string)Webstamp.Attribute("version")),
                        new XElement("kundenArt", business ? "gk" : "pk"),
                        Webstamp.Elements("product").Where(p => ((int)p.Attribute("list") == 1) == business).Select(p => new XElement("product",
                            new XElement("name", (string)p.Attribute("name")),
                            new XElement("description", (string)p.Attribute("description") ?? ""),
                            new XElement("price", (string)p.Attribute("price")),
                            new XElement("productId", (string)p.Attribute("id")))));
                    type = "text/xml; charset=utf-8";
                    return Encoding.UTF8.GetBytes(new XDocument(new XDeclaration("1.0", "utf-8", null), pricelist).Declaration + pricelist.ToString());
                case "002webstamp_generator.php":
                    XElement product = Webstamp.Elements("product").FirstOrDefault(p => (string)p.Attribute("id") == query["prodID"] && (int)p.Attribute("list") != 1);
                    if (product == null || string.IsNullOrEmpty(query["sessionID"]))
                        return Encoding.ASCII.GetBytes("1");
                    _demoStamps[query["sessionID"]] = StampImage("WebStamp MUSTER", (string)product.Attribute("name"), "ungültig");
                    return Encoding.ASCII.GetBytes("0");
                case "005webstamp_delete_demostamp.php":
                    return Encoding.ASCII.GetBytes(_demoStamps.Remove(query["sessionID"] ?? "") ? "0" : "1");
            }
            status = 404;
            return Encoding.ASCII.GetBytes("not found");
        }
    }
}
