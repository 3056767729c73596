// Stand-in for the servers the forms application (001) talks to: the portal that receives the
// hidden-field post (cms.aspx on the code's fixed portal hosts), the update server that serves the
// files named by the DRM's update list, and the plug-in download server. One HttpListener on
// 127.0.0.1 on a free port, started and stopped by the test or run that needs it. The portal records what it
// receives and answers a page; it grants no licence: every licence job (activation, registration,
// unlock, upgrade, update registration) is answered as refused.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace ZalbenixServers
{
    /// <summary>One request the portal received: method, path and the form fields of its body.</summary>
    public sealed class PortalRequest
    {
        public string Method;
        public string Path;
        public string Body;
        public NameValueCollection Fields;

        public string this[string name] { get { return Fields[name]; } }
    }

    public sealed class ZalbenixServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<PortalRequest> received = new List<PortalRequest>();

        /// <summary>Starts the server; files under /updates/ and /plugins/ come from the two folders.</summary>
        public ZalbenixServer(string updateFolder, string pluginFolder)
        {
            UpdateFolder = updateFolder;
            PluginFolder = pluginFolder;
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
        public string UpdateUrl { get { return Url + "updates/"; } }
        public string PluginUrl { get { return Url + "plugins/"; } }
        public string UpdateFolder { get; private set; }
        public string PluginFolder { get; private set; }

        /// <summary>What the portal received, oldest first.</summary>
        public PortalRequest[] Received
        {
            get { lock (received) return received.ToArray(); }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch { return; }
                ThreadPool.QueueUserWorkItem(delegate { Answer(ctx); });
            }
        }

        private void Answer(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            byte[] reply;
            try
            {
                if (path.StartsWith("/updates/"))
                    reply = ServeFile(UpdateFolder, path, ctx.Response);
                else if (path.StartsWith("/plugins/"))
                    reply = ServeFile(PluginFolder, path, ctx.Response);
                else
                    reply = Portal(ctx.Request, ctx.Response);
            }
            catch (Exception e)
            {
                ctx.Response.StatusCode = 500;
                reply = Encoding.UTF8.GetBytes(e.Message);
            }
            ctx.Response.ContentLength64 = reply.Length;
            if (ctx.Request.HttpMethod != "HEAD")
                ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        }

        /// <summary>A file of the folder by its name (no sub-folders); 404 when it is missing.</summary>
        private static byte[] ServeFile(string folder, string path, HttpListenerResponse response)
        {
            string file = folder == null ? null : Path.Combine(folder, Path.GetFileName(Uri.UnescapeDataString(path)));
            if (file == null || !File.Exists(file))
            {
                response.StatusCode = 404;
                return Encoding.UTF8.GetBytes("Not found: " + path);
            }
            response.ContentType = "application/octet-stream";
            return File.ReadAllBytes(file);
        }

        /// <summary>Records the request and answers the page set for it, or a page with what was received.</summary>
        private byte[] Portal(HttpListenerRequest request, HttpListenerResponse response)
        {
            PortalRequest got = new PortalRequest { Method = request.HttpMethod, Path = request.Url.PathAndQuery };
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                got.Body = reader.ReadToEnd();
            got.Fields = HttpUtility.ParseQueryString(got.Body, Encoding.UTF8);
            lock (received)
                received.Add(got);

            response.ContentType = "text/html; charset=utf-8";

            string job = got.Fields["job"] ?? string.Empty;
            bool licenceJob = job.Length > 0 && job != "unset";
            StringBuilder page = new StringBuilder("<html><head><title>Portal</title></head><body>");
            page.AppendFormat("<p id=\"job\">{0}</p>", HttpUtility.HtmlEncode(job));
            page.AppendFormat("<p id=\"result\">{0}</p>", licenceJob
                ? "Abgelehnt: dieser Portal-Ersatz erteilt keine Lizenz."
                : "Erhalten: " + got.Fields.Count + " Felder.");
            page.Append("<table id=\"received\">");
            foreach (string key in got.Fields.AllKeys)
                page.AppendFormat("<tr><td>{0}</td><td>{1}</td></tr>", HttpUtility.HtmlEncode(key), HttpUtility.HtmlEncode(got.Fields[key]));
            page.Append("</table></body></html>");
            return Encoding.UTF8.GetBytes(page.ToString());
        }
    }
}
