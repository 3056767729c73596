// Stand-in for the Miles & More web site that LoyaltyConsole (033) reads: an HTTP server on
// 127.0.0.1 (argument 1, default http://127.0.0.1:8733/, the address in LoyaltyConsole.exe.config)
// serving the login form and, for a member of MilesAndMore.xml (argument 2, default beside the
// program) who posts the right card number and PIN, the balance page with the member's miles; a
// wrong card number or PIN gets the refusal page. Runs until it is stopped.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Xml.Linq;

namespace MilesAndMoreSite
{
    internal static class Program
    {
        private static string Page(string path, string body, XElement members)
        {
            if (path != "/login")
                return "<html><body><h1>Miles &amp; More</h1><form action='/login' method='post'>Kartennummer <input name='user'/>"
                    + " PIN <input type='password' name='pin'/><input type='submit' value='Anmelden'/></form></body></html>";
            var form = HttpUtility.ParseQueryString(body);
            XElement member = members.Elements("Member").FirstOrDefault(m => (string)m.Attribute("user") == form["user"] && (string)m.Attribute("pin") == form["pin"]);
            if (member == null)
                return "<html><body><p>Die Anmeldung ist fehlgeschlagen. Bitte prüfen Sie Kartennummer und PIN.</p></body></html>";
            return "<html><body><p>Willkommen, " + HttpUtility.HtmlEncode((string)member.Attribute("name")) + "</p>"
                + "<p>Prämienmeilen: <span id='miles'>" + HttpUtility.HtmlEncode((string)member.Attribute("miles")) + "</span></p></body></html>";
        }

        private static void Main(string[] args)
        {
            XElement members = XElement.Load(args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MilesAndMore.xml"));
            var listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 0 ? args[0] : "http://127.0.0.1:8733/");
            listener.Start();
            Console.WriteLine("Miles & More site stand-in at " + listener.Prefixes.First());
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                byte[] page = Encoding.UTF8.GetBytes(Page(context.Request.Url.AbsolutePath, body, members));
                context.Response.ContentType = "text/html; charset=utf-8";
                context.Response.OutputStream.Write(page, 0, page.Length);
                context.Response.Close();
            }
        }
    }
}
