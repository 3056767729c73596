// Stand-in for the postage services the postage clients call: the SymeLin login and messaging
// SOAP services in front of Internetmarke (027), and the WebStamp SOAP service with its HTTP
// helper pages (038). One HttpListener on 127.0.0.1 answers from the accounts, wallets and
// price lists of a data file; Redirect points the clients' fixed URLs at it.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace PostageServices
{
    public partial class PostageServer : IDisposable
    {
        /// <summary>The hosts the clients name in their code and settings.</summary>
        private static readonly string[] Hosts = {
            "https://www.rennedex.de/", "http://www.stampserver.example/", "http://stampserver.example/", "https://ws.sso.post.ch/" };

        private static PostageServer current;

        private readonly HttpListener _listener = new HttpListener();
        private readonly XDocument _data;
        private int _serial;

        public string Url { get; private set; }

        /// <summary>The data model: accounts, wallets, users and products; changes stay in memory.</summary>
        public XDocument Data { get { return _data; } }

        public PostageServer(string dataFile)
        {
            _data = XDocument.Load(dataFile);
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Sends every request for the clients' hosts in this process to this server. The prefixes
        /// are registered once per process; the latest server redirected receives the requests.
        /// </summary>
        public void Redirect()
        {
            current = this;
            foreach (string host in Hosts)
                WebRequest.RegisterPrefix(host, new Forward());
        }

        private class Forward : IWebRequestCreate
        {
            public WebRequest Create(Uri uri)
            {
                return WebRequest.CreateDefault(new Uri(current.Url + uri.PathAndQuery.TrimStart('/')));
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); } catch { return; }
                ThreadPool.QueueUserWorkItem(delegate { Answer(ctx); });
            }
        }

        private void Answer(HttpListenerContext ctx)
        {
            int status = 200;
            string type = "text/xml; charset=utf-8";
            byte[] reply;
            try
            {
                string path = ctx.Request.Url.AbsolutePath;
                lock (_data)
                {
                    if (path.StartsWith("/services/"))
                        reply = Soap(SymeLin(Operation(ctx.Request)));
                    else if (path.StartsWith("/business/soap_v4/"))
                        reply = Soap(WebstampSoap(Operation(ctx.Request)));
                    else
                        reply = WebstampPage(path, ctx.Request.QueryString, ref status, ref type);
                }
            }
            catch (SoapFault fault)
            {
                status = 500;
                XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
                reply = Soap(new XElement(soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", fault.Message)));
            }
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        }

        /// <summary>The operation element of a SOAP request body.</summary>
        private static XElement Operation(HttpListenerRequest request)
        {
            XDocument envelope = XDocument.Load(request.InputStream);
            return envelope.Root.Elements().First(e => e.Name.LocalName == "Body").Elements().First();
        }

        private static byte[] Soap(XElement payload)
        {
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
            XElement envelope = new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap.NamespaceName),
                new XElement(soap + "Body", payload));
            return Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + envelope.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>The text of the unqualified child element name, or null.</summary>
        private static string Field(XElement parent, string name)
        {
            XElement element = parent == null ? null : parent.Elements().FirstOrDefault(e => e.Name.LocalName == name);
            return element == null ? null : element.Value;
        }

        /// <summary>A price written in the data file ("0.85") in hundredths.</summary>
        private static int Cents(XElement product)
        {
            return (int)Math.Round(decimal.Parse((string)product.Attribute("price"), System.Globalization.CultureInfo.InvariantCulture) * 100);
        }

        /// <summary>Draws a stamp as a PNG: the given lines and a running serial number.</summary>
        private byte[] StampImage(params string[] lines)
        {
            lines = lines.Concat(new[] { DateTime.Now.ToString("dd.MM.yyyy"), "Nr. " + (++_serial).ToString("D8") }).ToArray();
            using (Bitmap bitmap = new Bitmap(220, 12 + 18 * lines.Length))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 10))
            using (MemoryStream stream = new MemoryStream())
            {
                graphics.Clear(Color.White);
                graphics.DrawRectangle(Pens.Black, 0, 0, bitmap.Width - 1, bitmap.Height - 1);
                for (int i = 0; i < lines.Length; i++)
                    graphics.DrawString(lines[i], font, Brushes.Black, 6, 6 + 18 * i);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private class SoapFault : Exception
        {
            public SoapFault(string message) : base(message) { }
        }
    }
}
