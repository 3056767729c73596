// Stand-in for the PayPal API server (classic name-value API): answers GetBalance,
// TransactionSearch and GetTransactionDetails on 127.0.0.1 from the accounts in a data file.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace PayPalApiServer
{
    public class PayPalApiServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly XDocument _data;

        public string Url { get; private set; }

        public PayPalApiServer(string dataFile)
        {
            _data = XDocument.Load(dataFile);
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/nvp/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            using (PayPalApiServer server = new PayPalApiServer(args.Length > 0 ? args[0] : "paypal-accounts.xml"))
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
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                byte[] reply = Encoding.UTF8.GetBytes(Answer(HttpUtility.ParseQueryString(body)));
                ctx.Response.ContentType = "text/plain";
                ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                ctx.Response.Close();
            }
        }

        private string Answer(NameValueCollection q)
        {
            XElement account = _data.Root.Elements("Account").FirstOrDefault(a =>
                (string)a.Attribute("User") == q["USER"] && (string)a.Attribute("Password") == q["PWD"] && (string)a.Attribute("Signature") == q["SIGNATURE"]);
            if (account == null)
                return Failure("10002", "Security error", "Security header is not valid");
            NameValueCollection r = new NameValueCollection { { "ACK", "Success" } };
            string currency = (string)account.Attribute("Currency") ?? "EUR";
            switch (q["METHOD"])
            {
                case "GetBalance":
                    r["L_AMT0"] = (string)account.Attribute("Balance");
                    r["L_CURRENCYCODE0"] = currency;
                    break;
                case "TransactionSearch":
                    DateTime from = DateTime.Parse(q["STARTDATE"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                    DateTime to = q["ENDDATE"] == null ? DateTime.MaxValue : DateTime.Parse(q["ENDDATE"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                    int limit = (int?)_data.Root.Attribute("MaxResults") ?? 100;
                    var hits = account.Elements("Transaction").Select(t => new { t, time = Time(t) })
                        .Where(x => x.time >= from && x.time <= to).OrderByDescending(x => x.time).ToList();
                    int n = 0;
                    foreach (var x in hits.Take(limit))
                    {
                        XElement t = x.t;
                        r["L_TIMESTAMP" + n] = x.time.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
                        r["L_TYPE" + n] = (string)t.Attribute("Type");
                        r["L_EMAIL" + n] = (string)t.Attribute("Payer");
                        r["L_NAME" + n] = (string)t.Attribute("PayerName");
                        r["L_TRANSACTIONID" + n] = (string)t.Attribute("Id");
                        r["L_STATUS" + n] = (string)t.Attribute("Status");
                        r["L_AMT" + n] = (string)t.Attribute("Gross");
                        r["L_FEEAMT" + n] = (string)t.Attribute("Fee");
                        r["L_CURRENCYCODE" + n] = (string)t.Attribute("Currency") ?? currency;
                        n++;
                    }
                    if (hits.Count > limit)
                    {
                        r["ACK"] = "SuccessWithWarning";
                        r["L_ERRORCODE0"] = "11002";
                        r["L_SHORTMESSAGE0"] = "Search warning";
                        r["L_LONGMESSAGE0"] = "The number of results were truncated.";
                    }
                    break;
                case "GetTransactionDetails":
                    XElement tx = account.Elements("Transaction").FirstOrDefault(t => (string)t.Attribute("Id") == q["TRANSACTIONID"]);
                    if (tx == null)
                        return Failure("10004", "Invalid transaction ID value", "The transaction id is not valid");
                    r["TRANSACTIONID"] = (string)tx.Attribute("Id");
                    r["RECEIVEREMAIL"] = (string)account.Attribute("Email");
                    r["AMT"] = (string)tx.Attribute("Gross");
                    r["CURRENCYCODE"] = (string)tx.Attribute("Currency") ?? currency;
                    r["PAYMENTSTATUS"] = (string)tx.Attribute("Status");
                    foreach (XAttribute a in tx.Attributes().Where(a => a.Name.LocalName == a.Name.LocalName.ToUpperInvariant()))
                        r[a.Name.LocalName] = a.Value;
                    int i = 0;
                    foreach (XElement item in tx.Elements("Item"))
                    {
                        r["L_NAME" + i] = (string)item.Attribute("Name");
                        r["L_NUMBER" + i] = (string)item.Attribute("Number");
                        r["L_QTY" + i] = (string)item.Attribute("Quantity");
                        r["L_SHIPPINGAMT" + i] = (string)item.Attribute("Shipping");
                        i++;
                    }
                    break;
                default:
                    return Failure("81002", "Unspecified Method", "Method Specified is not Supported");
            }
            return Encode(r);
        }

        private static DateTime Time(XElement t)
        {
            return DateTime.Parse((string)t.Attribute("Timestamp"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }

        private static string Failure(string code, string shortMessage, string longMessage)
        {
            return Encode(new NameValueCollection { { "ACK", "Failure" }, { "L_ERRORCODE0", code }, { "L_SHORTMESSAGE0", shortMessage }, { "L_LONGMESSAGE0", longMessage } });
        }

        private static string Encode(NameValueCollection r)
        {
            return string.Join("&", r.AllKeys.Where(k => r[k] != null).Select(k => k + "=" + HttpUtility.UrlEncode(r[k])));
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
