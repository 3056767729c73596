// Stand-in for the SymeLin login and messaging SOAP services (www.rennedex.de/services/login and
// /messaging) that sell Internetmarke stamps: portal login, price list, wallet login, purchase
// and logout over the <internetmarke> part of the data file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace PostageServices
{
    public partial class PostageServer
    {
        private static readonly XNamespace SymeLinNs = "http://service.symelin.de/";

        /// <summary>Portal credentials issued by reqLogin, and the account they stand for.</summary>
        private readonly Dictionary<string, XElement> _credentials = new Dictionary<string, XElement>();

        /// <summary>Wallet tokens issued by reqLoginInternetMarke: the portal credentials they
        /// belong to, and the wallet they stand for.</summary>
        private readonly Dictionary<string, Tuple<string, XElement>> _userTokens = new Dictionary<string, Tuple<string, XElement>>();

        private XElement Internetmarke { get { return _data.Root.Element("internetmarke"); } }

        private XElement SymeLin(XElement operation)
        {
            string name = operation.Name.LocalName;
            XElement request = operation.Elements().First();
            XElement result = new XElement("return");
            int code = 0;
            string message = "OK";
            XElement account = null;
            if (name != "reqLogin")
            {
                _credentials.TryGetValue(Field(request, "credentials") ?? "", out account);
                if (account == null || (string)account.Attribute("organization") != Field(request, "organization"))
                {
                    code = 2;
                    message = "Nicht angemeldet";
                }
            }
            if (code == 0)
            {
                switch (name)
                {
                    case "reqLogin": code = Login(request, result, ref message); break;
                    case "reqCheckInternetMarkePricelist": result.Add(new XElement("version", (int)Internetmarke.Attribute("version"))); break;
                    case "reqDownloadInternetMarkePricelist": result.Add(new XElement("pricelist", Internetmarke.Elements("product").Select(PricelistEntry))); break;
                    case "reqLoginInternetMarke": code = LoginWallet(account, request, result, ref message); break;
                    case "reqRetrieveInternetMarke": code = Retrieve(request, result, ref message); break;
                    case "reqLogoutInternetMarke": Logout(request); break;
                    default: code = 99; message = "Operation nicht angeboten: " + name; break;
                }
            }
            result.AddFirst(new XElement("responseCode", code), new XElement("responseMessage", message));
            return new XElement(SymeLinNs + (name + "Response"), result);
        }

        private int Login(XElement request, XElement result, ref string message)
        {
            XElement account = Internetmarke.Elements("account").FirstOrDefault(a =>
                (string)a.Attribute("identifier") == Field(request, "identifier") && (string)a.Attribute("password") == Field(request, "password"));
            if (account == null)
            {
                message = "Benutzername oder Passwort falsch";
                return 1;
            }
            string credentials = Guid.NewGuid().ToString("N");
            _credentials[credentials] = account;
            result.Add(new XElement("credentials", credentials), new XElement("organization", (string)account.Attribute("organization")));
            return 0;
        }

        /// <summary>
        /// Without e-mail and password the wallet stored for the portal account is used; with them
        /// the wallet is checked and, when store is true, stored for the account.
        /// </summary>
        private int LoginWallet(XElement account, XElement request, XElement result, ref string message)
        {
            string email = Field(request, "internetMarkeAccount");
            XElement wallet;
            if (email == null)
            {
                wallet = Internetmarke.Elements("wallet").FirstOrDefault(w => (string)w.Attribute("account") == (string)account.Attribute("identifier"));
            }
            else
            {
                wallet = Internetmarke.Elements("wallet").FirstOrDefault(w =>
                    (string)w.Attribute("email") == email && (string)w.Attribute("password") == Field(request, "internetMarkePassword"));
                if (wallet != null && Field(request, "store") == "true")
                {
                    foreach (XElement other in Internetmarke.Elements("wallet").Where(w => (string)w.Attribute("account") == (string)account.Attribute("identifier")))
                        other.SetAttributeValue("account", null);
                    wallet.SetAttributeValue("account", (string)account.Attribute("identifier"));
                }
            }
            if (wallet == null)
            {
                message = "Kein Zugang zur Portokasse";
                return 3;
            }
            string token = Guid.NewGuid().ToString("N");
            _userTokens[token] = Tuple.Create(Field(request, "credentials"), wallet);
            result.Add(new XElement("balance", (int)wallet.Attribute("balance")), new XElement("userToken", token));
            return 0;
        }

        /// <summary>Ends the wallet sessions of the portal credentials; the portal login stays valid.</summary>
        private void Logout(XElement request)
        {
            foreach (string token in _userTokens.Where(t => t.Value.Item1 == Field(request, "credentials")).Select(t => t.Key).ToList())
                _userTokens.Remove(token);
        }

        private int Retrieve(XElement request, XElement result, ref string message)
        {
            Tuple<string, XElement> session;
            _userTokens.TryGetValue(Field(request, "userToken") ?? "", out session);
            XElement wallet = session != null && session.Item1 == Field(request, "credentials") ? session.Item2 : null;
            XElement product = Internetmarke.Elements("product").FirstOrDefault(p => (string)p.Attribute("id") == Field(request, "product"));
            int amount = int.Parse(Field(request, "amount") ?? "0");
            int total = int.Parse(Field(request, "total") ?? "-1");
            int code = 0;
            if (wallet == null) { code = 4; message = "Nicht an der Portokasse angemeldet"; }
            else if (Field(request, "version") != (string)Internetmarke.Attribute("version")) { code = 5; message = "Preisliste veraltet"; }
            else if (product == null) { code = 6; message = "Unbekanntes Produkt"; }
            else if (amount < 1) { code = 7; message = "Ungültige Menge"; }
            else if (total != Cents(product) * amount) { code = 8; message = "Summe stimmt nicht mit der Preisliste überein"; }
            else if (total > (int)wallet.Attribute("balance")) { code = 9; message = "Guthaben nicht ausreichend"; }
            if (code != 0)
                return code;
            wallet.SetAttributeValue("balance", (int)wallet.Attribute("balance") - total);
            result.Add(new XElement("balance", (int)wallet.Attribute("balance")));
            for (int i = 0; i < amount; i++)
                result.Add(new XElement("stamps", Convert.ToBase64String(StampImage("Internetmarke", (string)product.Attribute("name"),
                    (Cents(product) / 100m).ToString("0.00", CultureInfo.InvariantCulture) + " EUR"))));
            return 0;
        }

        private static XElement PricelistEntry(XElement product)
        {
            Func<string, string> flag = name => (string)product.Attribute(name) ?? "false";
            return new XElement("pricelist",
                new XElement("description", (string)product.Attribute("description") ?? ""),
                new XElement("eilInternational", flag("eilInternational")),
                new XElement("einschreiben", flag("einschreiben")),
                new XElement("einschreibenEigenhaendig", flag("einschreibenEigenhaendig")),
                new XElement("einschreibenEinwurf", flag("einschreibenEinwurf")),
                new XElement("link", (string)product.Attribute("link") ?? ""),
                new XElement("name", (string)product.Attribute("name")),
                new XElement("national", flag("national")),
                new XElement("price", (string)product.Attribute("price")),
                new XElement("productId", (string)product.Attribute("id")),
                new XElement("zusatzEntgelt", flag("zusatzEntgelt")));
        }
    }
}
