// Stand-in for the LetsTrade server's web services: account setup step 1 (the access types of a
// bank, from a data file), the business-transaction check, the error-report service (reports are
// numbered and kept; a report sent again with the customer's data gets a tracking id) and the rate
// services (exchange rates and security prices from the data file's Rates/Prices attributes). XML
// documents are posted to http://127.0.0.1:port/service/<operation>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace LetsTradeServer
{
    public class LetsTradeServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly XDocument _banks;

        /// <summary>The error reports received, in order.</summary>
        public List<XElement> Reports { get; } = new List<XElement>();

        /// <summary>The business transactions checked, in order.</summary>
        public List<XElement> Checks { get; } = new List<XElement>();

        public string Url { get; private set; }

        public LetsTradeServer(string bankFile)
        {
            _banks = XDocument.Load(bankFile);
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/service/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            using (LetsTradeServer server = new LetsTradeServer(args.Length > 0 ? args[0] : "letstrade-banks.xml"))
            {
                Console.WriteLine(server.Url);
                Console.ReadLine();
            }
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); } catch { return; }
                XElement reply;
                try
                {
                    XElement request = XElement.Load(new StreamReader(ctx.Request.InputStream, Encoding.UTF8));
                    lock (this)
                        reply = Answer(ctx.Request.Url.Segments.Last(), request);
                }
                catch (Exception ex)
                {
                    reply = null;
                    ctx.Response.StatusCode = 500;
                    Console.Error.WriteLine(ex.Message);
                }
                byte[] body = Encoding.UTF8.GetBytes(reply == null ? "" : reply.ToString());
                ctx.Response.ContentType = "text/xml; charset=utf-8";
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }

        private XElement Answer(string operation, XElement request)
        {
            // The serializer puts the root element in no namespace and its members in the service's.
            XNamespace root = request.Name.Namespace;
            XNamespace ns = request.Elements().Select(e => e.Name.Namespace).FirstOrDefault() ?? root;
            switch (operation)
            {
                case "AccountSetup1":
                    string blz = (string)request.Element(ns + "BLZ");
                    XElement bank = _banks.Root.Elements("Bank").FirstOrDefault(b => (string)b.Attribute("BLZ") == blz);
                    return new XElement(root + "AccountSetup1Result",
                        new XElement(ns + "Success", "true"),
                        new XElement(ns + "ErrorMessage", bank == null ? "Keine Zugangsdaten für Bankleitzahl " + blz + " vorhanden." : ""),
                        new XElement(ns + "BankInformationInDB", bank == null ? "false" : "true"),
                        new XElement(ns + "Zugangsarten", bank == null ? null : bank.Elements().Select(a => Qualify(a, ns))));
                case "CheckBusinessTransaction":
                    Checks.Add(request);
                    return new XElement(root + "AccountSetup1Result", new XElement(ns + "Success", "true"));
                case "ReportErrorExtended":
                    string reportId = (string)request.Element(ns + "ID");
                    XElement customer = request.Element(ns + "Customer");
                    bool isNew = string.IsNullOrEmpty(reportId);
                    Reports.Add(request);
                    if (isNew)
                        reportId = "R" + Reports.Count.ToString("D6");
                    return new XElement(root + "LTErrorReport_Reply",
                        new XElement(ns + "Message", isNew ? "Fehlerbericht erhalten." : "Vielen Dank, wir melden uns."),
                        new XElement(ns + "ReportID", reportId),
                        new XElement(ns + "TrackingID", customer == null ? "" : "T-" + reportId),
                        new XElement(ns + "NeedLogFiles", string.IsNullOrEmpty((string)request.Element(ns + "LogFile")) ? "true" : "false"));
                case "GetExchangeRate":
                    var rates = ((string)_banks.Root.Attribute("Rates") ?? "").Split(';').Where(r => r.Contains("=")).ToDictionary(r => r.Split('=')[0], r => decimal.Parse(r.Split('=')[1], System.Globalization.CultureInfo.InvariantCulture));
                    rates["EUR"] = 1m;
                    int days = (int)request.Element(ns + "Days");
                    var pairs = request.Element(ns + "Pairs").Elements().Select(p => new { From = (string)p.Element(ns + "From"), To = (string)p.Element(ns + "To") }).ToList();
                    if (pairs.Any(p => !rates.ContainsKey(p.From) || !rates.ContainsKey(p.To)))
                        return new XElement("GetExchangeRateResponse", new XElement("ErrorCode", "UNKNOWN_CURRENCY"), new XElement("Message", "Unbekannte Währung"));
                    return new XElement("GetExchangeRateResponse", new XElement("ErrorCode", "OK"), new XElement("Message", ""),
                        new XElement("ExchangeRates", pairs.SelectMany(p => Enumerable.Range(0, days).Select(d => new XElement("ExchangeRateItem",
                            new XElement("CurrencyFrom", p.From), new XElement("CurrencyTo", p.To), new XElement("Date", DateTime.Today.AddDays(-d).ToString("s")),
                            new XElement("Rate", (rates[p.To] / rates[p.From]).ToString(System.Globalization.CultureInfo.InvariantCulture)))))));
                case "GetSecurityPrices":
                    if (string.IsNullOrEmpty((string)request.Element(ns + "Username")) || string.IsNullOrEmpty((string)request.Element(ns + "Password")))
                        return new XElement("GetSecurityPricesResponse", new XElement("ErrorCode", "AUTH"), new XElement("Message", "Anmeldung fehlgeschlagen"), new XElement("Items"));
                    var prices = ((string)_banks.Root.Attribute("Prices") ?? "").Split(';').Where(r => r.Contains("=")).ToDictionary(r => r.Split('=')[0], r => r.Split('=')[1]);
                    return new XElement("GetSecurityPricesResponse", new XElement("ErrorCode", "OK"), new XElement("Message", ""),
                        new XElement("Items", request.Element(ns + "Items").Elements().Select(i => new XElement("SecurityPriceItem",
                            new XElement("Currency", (string)i.Element(ns + "Currency")), new XElement("Error", prices.ContainsKey((string)i.Element(ns + "ISIN")) ? "" : "UNKNOWN"),
                            new XElement("ISIN", (string)i.Element(ns + "ISIN")), new XElement("WKN", (string)i.Element(ns + "WKN")),
                            new XElement("Rates", prices.ContainsKey((string)i.Element(ns + "ISIN")) ? new XElement("SecurityPriceRate", new XElement("RateDate", DateTime.Today.ToString("s")),
                                new XElement("RateValue", prices[(string)i.Element(ns + "ISIN")])) : null)))));
                default:
                    throw new InvalidOperationException("Unknown operation " + operation);
            }
        }

        /// <summary>Puts a data-file element and its children into the service's namespace.</summary>
        private static XElement Qualify(XElement e, XNamespace ns)
        {
            return new XElement(ns + e.Name.LocalName, e.Attributes(), e.Nodes().Select(n => n is XElement ? Qualify((XElement)n, ns) : n));
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
