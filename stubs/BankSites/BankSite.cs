// Stand-in for the bank web sites: a small HTTP server on 127.0.0.1. The scraper's fixed site URLs
// are pointed at it through WebRequest.RegisterPrefix; each site serves its pages from an account
// model (Data/<Site>.xml) and keeps one session (the single user logged in or not).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace BankSites
{
    public abstract class BankSite : IDisposable
    {
        private static readonly Dictionary<string, BankSite> sites = new Dictionary<string, BankSite>();
        private readonly HttpListener listener = new HttpListener();
        private readonly string[] roots;
        protected readonly XElement Data;

        /// <summary>The site root on loopback, e.g. http://127.0.0.1:4711</summary>
        public string BaseUrl { get; private set; }
        public bool LoggedIn { get; protected set; }
        /// <summary>Every form posted to the site, in order (path and fields).</summary>
        public List<KeyValuePair<string, NameValueCollection>> Posts = new List<KeyValuePair<string, NameValueCollection>>();

        protected BankSite(string dataFile, params string[] siteRoots)
        {
            using (Stream data = typeof(BankSite).Assembly.GetManifestResourceStream("BankSites." + dataFile))
                Data = XElement.Load(data);
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            roots = siteRoots;
            lock (sites)
                foreach (string root in roots)
                {
                    if (!sites.ContainsKey(root))
                        WebRequest.RegisterPrefix(root, new Redirect(root));
                    sites[root] = this;
                }
        }

        /// <summary>Sends requests for a site root to the stand-in that serves it now.</summary>
        private class Redirect : IWebRequestCreate
        {
            private readonly string root;
            public Redirect(string root) { this.root = root; }
            public WebRequest Create(Uri uri)
            {
                BankSite site;
                lock (sites) site = sites[root];
                return WebRequest.Create(site.BaseUrl + uri.PathAndQuery);
            }
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                var form = new NameValueCollection();
                if (context.Request.HasEntityBody)
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        form = HttpUtility.ParseQueryString(reader.ReadToEnd(), Encoding.UTF8);
                foreach (string key in context.Request.QueryString)
                    if (key != null && form[key] == null) form[key] = context.Request.QueryString[key];
                if (context.Request.HttpMethod == "POST")
                    lock (Posts) Posts.Add(new KeyValuePair<string, NameValueCollection>(context.Request.Url.AbsolutePath, form));
                string page;
                ContentType = "text/html; charset=utf-8";
                try { page = Page(context.Request.Url.AbsolutePath, form); }
                catch (Exception ex) { page = null; Console.Error.WriteLine(ex); }
                if (page != null && page.StartsWith("redirect:"))
                {
                    context.Response.Redirect(BaseUrl + page.Substring(9));
                    context.Response.Close();
                    continue;
                }
                byte[] body = Encoding.UTF8.GetBytes(page ?? "<html><body><h1>Not found</h1></body></html>");
                context.Response.StatusCode = page == null ? 404 : 200;
                context.Response.ContentType = ContentType;
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>The content type of the answer Page gives (HTML unless Page sets another).</summary>
        protected string ContentType;

        /// <summary>The page for a path, "redirect:/path", or null (404). form holds the posted fields and the query.</summary>
        protected abstract string Page(string path, NameValueCollection form);

        protected IEnumerable<XElement> Accounts { get { return Data.Elements("Account"); } }
        protected string User(string attribute) { return (string)Data.Element("User").Attribute(attribute); }
        /// <summary>Whether the form was sent by clicking the named button (its value, or its click coordinates).</summary>
        protected static bool Clicked(NameValueCollection form, string button) { return form[button] != null || form[button + ".x"] != null; }
        protected static string Html(string body) { return "<html><head><title>Bank</title></head><body>" + body + "</body></html>"; }
        protected static string Enc(string text) { return HttpUtility.HtmlEncode(text); }

        public void Dispose()
        {
            lock (sites)
                foreach (string root in roots)
                    if (sites[root] == this) sites[root] = null;
            listener.Close();
        }
    }
}
