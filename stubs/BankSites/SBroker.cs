// Stand-in for the s-broker web site (www.s-broker.de) read by sBrokerScraper: login form, depot
// overview (cash balance and depots) and holdings pages, served from Data/SBroker.xml.
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace BankSites
{
    public class SBroker : BankSite
    {
        public SBroker() : base("SBroker.xml", "https://www.s-broker.de") { }

        protected override string Page(string path, NameValueCollection form)
        {
            if (path == "/" || path == "")
                return Html("<form action='/Brk-Trial/Login.action' method='post'><input name='name'/>"
                    + "<input type='password' name='password'/></form><div class='container'>"
                    + "<input type='hidden' name='lang' value='de'/><center>Anmelden</center></div>");
            if (path == "/Brk-Trial/Login.action")
            {
                LoggedIn = form["name"] == User("name") && form["password"] == User("password");
                if (!LoggedIn)
                    return Html("<form action='/Brk-Trial/Login.action' method='post'><input type='password' name='password'/></form>");
                return Overview();
            }
            if (path == "/Brk-Trial/LogoutBrokerage!logoutXceed.action")
            {
                LoggedIn = false;
                return Html("<p>Abgemeldet</p>");
            }
            if (!LoggedIn)
                return Html("<div class='system_message_content'>Sitzung abgelaufen</div>");
            if (path == "/Brk-Trial/Holdings.action")
                return Holdings(Accounts.First(a => (string)a.Attribute("number") == form["depot"]), form["lines"] != null);
            return null;
        }

        private string Overview()
        {
            var html = new StringBuilder("<div class='BrkAccntInfo'>Kontostand:&nbsp; " + User("balance") + "</div>"
                + "<span id='MKP_Results.rows:0.colRetOwn-Own'>");
            foreach (XElement a in Accounts)
                html.Append("<span><font>" + Enc((string)a.Attribute("product") + " " + (string)a.Attribute("name") + " "
                    + (string)a.Attribute("currency")) + " **OC**</font></span>");
            html.Append("</span><div class='balUnitsDataHdr'><table><tr><td>Stand</td><td>" + System.DateTime.Today.ToString("dd.MM.yyyy")
                + "</td></tr></table></div><div class='portfolioMultiChoiceLine'>");
            foreach (XElement a in Accounts)
                html.Append("<div class='holdingsChoiceLine'><div><span><span>" + (string)a.Attribute("number") + "</span><span>"
                    + (string)a.Attribute("total") + "</span><a href='/Brk-Trial/Holdings.action?depot=" + (string)a.Attribute("number")
                    + "'>Bestand</a></span></div></div>");
            return Html(html.Append("</div>").ToString());
        }

        private string Holdings(XElement account, bool marketValues)
        {
            var html = new StringBuilder("<form action='/Brk-Trial/Holdings.action?depot=" + (string)account.Attribute("number")
                + "&amp;lines=1' method='post'><select name='OEDE_DP_BROKER_LINESPERPAGE'><option value='10'>10</option>"
                + "<option value='20'>20</option><option value='50'>50</option><option value='100'>100</option>"
                + "<option value='all'>alle</option></select><div class='secondaryAction'><span><a id='DefaultDisplayArea_3' href='#'>Anzeigen</a></span></div></form>");
            foreach (XElement h in account.Elements("Holding"))
                html.Append("<div class='structuredProductsHoldings sphContentRow0'><div class='securityTitle'><span title='" + Enc((string)h.Attribute("title"))
                    + "'>" + Enc((string)h.Attribute("title")) + "</span></div><div class='amount'><span>" + (string)h.Attribute("amount")
                    + "</span></div><td></td><td></td><td><div><span>" + (string)h.Attribute("state") + "</span></div></td><div class='isin'><span>"
                    + (string)h.Attribute("isin") + "</span></div>"
                    + (marketValues ? "<span class='sph_text_numbers'><span>" + (string)h.Attribute("value") + "</span></span>" : "") + "</div>");
            return Html(html.ToString());
        }
    }
}
