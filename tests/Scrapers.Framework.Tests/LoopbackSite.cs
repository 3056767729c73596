using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Scrapers.Framework.Tests
{
    /// <summary>A web site on 127.0.0.1 whose pages come from the test's handler (path, form body) -> HTML;
    /// an answer "redirect:/path" redirects there and sets the cookie "session".</summary>
    internal sealed class LoopbackSite : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Func<string, string, string> handler;

        public LoopbackSite(Func<string, string, string> handler)
        {
            this.handler = handler;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; private set; }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                string path = context.Request.Url.AbsolutePath;
                Cookie session = context.Request.Cookies["session"];
                string answer = handler(session == null ? path : path + ";" + session.Value, body);
                if (answer.StartsWith("redirect:"))
                {
                    context.Response.SetCookie(new Cookie("session", "s1", "/"));
                    context.Response.Redirect(Url + answer.Substring(10));
                    answer = "";
                }
                byte[] page = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "text/html; charset=utf-8";
                context.Response.OutputStream.Write(page, 0, page.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
