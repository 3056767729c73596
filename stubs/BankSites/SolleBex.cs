// Stand-in for the telrotia portfolio site (meine.telrotia.de/mportal) read by the SolleBex
// scraper: an ASP.NET WebForms page whose login and logout post back through __doPostBack,
// and the portfolio table; served from Data/SolleBex.xml.
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace BankSites
{
    public class SolleBex : BankSite
    {
        public SolleBex() : base("SolleBex.xml", "https://meine.telrotia.de") { }

        protected override string Page(string path, NameValueCollection form)
        {
            if (path != "/mportal/logon")
                return null;
            string target = form["__EVENTTARGET"];
            if (target == "ctl00$btnLogin")
            {
                LoggedIn = form["userid"] == User("name") && form["controlInfo"] == User("password");
                if (!LoggedIn)
                    return WebForm("<ul><li class='error'>Anmeldung fehlgeschlagen</li></ul><div id='ctl00_ctl00_InhaltRechts_InhaltRechts_StatusMessages_ctlStatusMessages'>"
                        + "Benutzerkennung oder Passwort falsch</div>" + LoginFields());
            }
            else if (target == "ctl00$ctl00$InhaltRechts$UserTagContainer$LogoutButton")
                LoggedIn = false;
            return WebForm(LoggedIn ? Portfolio() : LoginFields());
        }

        private static string LoginFields()
        {
            return "<input id='userid' name='userid'/><input type='password' id='controlInfo' name='controlInfo'/>"
                + "<a id='btnLogin' href=\"javascript:__doPostBack('ctl00$btnLogin','')\">Anmelden</a>";
        }

        private static string WebForm(string body)
        {
            return Html("<form id='aspnetForm' name='aspnetForm' action='/mportal/logon' method='post'><input type='hidden' id='__EVENTTARGET' name='__EVENTTARGET'/>"
                + "<input type='hidden' id='__EVENTARGUMENT' name='__EVENTARGUMENT'/>" + body + "</form>");
        }

        /// <summary>The owner and one row per fund of each depot, following the table headed "fonds".</summary>
        private string Portfolio()
        {
            var html = new StringBuilder("<a id='CancelHeaderNameButton'>" + Enc(User("owner")) + "</a>"
                + "<a id='ctl00_ctl00_InhaltRechts_UserTagContainer_LogoutButton' href=\"javascript:__doPostBack('ctl00$ctl00$InhaltRechts$UserTagContainer$LogoutButton','')\">Abmelden</a>"
                + "<div><table><th class='fonds'>Fonds</th></table>");
            foreach (XElement a in Accounts)
                foreach (XElement h in a.Elements("Holding"))
                    html.Append("<tr><td>" + (string)a.Attribute("number") + "</td><td>" + Enc((string)h.Attribute("title")) + "</td><td>" + (string)h.Attribute("date")
                        + "</td><td>" + (string)h.Attribute("balance") + "</td><td>" + (string)h.Attribute("price") + "</td><td><span>" + (string)h.Attribute("isin")
                        + "</span></td><td class='cell-right'>" + (string)h.Attribute("quantity") + "</td><td class='cell-right'>EUR</td></tr>");
            return html.Append("</div>").ToString();
        }
    }
}
