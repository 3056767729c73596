// Stand-in for the Rabo Direkt online banking site (www.rabo-direkt.de) read by the PriveLor
// scraper: JSF login, account overview, balances, statement selection and the "~"-separated
// statement download (application/mt940); served from Data/PriveLor.xml.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace BankSites
{
    public class PriveLor : BankSite
    {
        public PriveLor() : base("PriveLor.xml", "https://www.rabo-direkt.de") { }

        private const string Login = "/mfo/subscribers/login/login.xhtml";

        /// <summary>The transfer forms confirmed with the right TAN.</summary>
        public List<NameValueCollection> Transfers = new List<NameValueCollection>();

        protected override string Page(string path, NameValueCollection form)
        {
            if (path == Login && form["bankingapplication:subscriber:input:subscriberNumber"] == null)
                return Html("<form action='" + Login + "' method='post'><input id='bankingapplication:subscriber:input:subscriberNumber' name='bankingapplication:subscriber:input:subscriberNumber'/>"
                    + "<input type='password' id='bankingapplication:identificationmedium:input:pin' name='bankingapplication:identificationmedium:input:pin'/></form>");
            if (path == Login)
            {
                LoggedIn = form["bankingapplication:subscriber:input:subscriberNumber"] == User("name") && form["bankingapplication:identificationmedium:input:pin"] == User("pin");
                return LoggedIn ? Jsf(Overview()) : Html("<p><b>Anmeldung fehlgeschlagen</b></p>");
            }
            if (!LoggedIn)
                return Html("<p><font>Sitzung abgelaufen</font></p>");
            if (path == "/mfo/logout.xhtml")
            {
                LoggedIn = false;
                return Html("<h1>Abgemeldet</h1>");
            }
            if (path == "/mfo/offlineservices/changecurrentaccount.xhtml" && form["j_idt189"] == null)
                return Jsf("<h1>Konto wechseln</h1>");
            if (path == "/mfo/offlineservices/changecurrentaccount.xhtml")
                return Jsf("<multibankingaccounts>" + string.Concat(Data.Elements("Recipient").Select(r => "<multibankingaccount value='" + (string)r.Attribute("id") + "'"
                    + ((bool?)r.Attribute("checked") == true ? " checked='checked'" : "") + ">" + Enc((string)r.Attribute("name")) + "</multibankingaccount>")) + "</multibankingaccounts>"
                    + "<select id='bankingapplication:subscriber:select' name='recipient'>" + string.Concat(Data.Elements("Recipient").Select(r => "<option value='"
                    + (string)r.Attribute("id") + "'>" + Enc((string)r.Attribute("name")) + "</option>")) + "</select>"
                    + "<input type='radio' name='transfer:recipient' value='newrecipient'/><div id='transfer:recipientdata'></div>"
                    + "<input type='radio' name='transfer:executiontype' value='now'/><input type='radio' name='transfer:executiontype' value='date'/>"
                    + "<input id='transfer:iban' name='transfer:iban'/><input id='transfer:purpose' name='transfer:purpose'/>");
            if (path == "/mfo/applications/transfer/transfer.xhtml")
                return Jsf("<label for='transferconfirm:tan'>TAN:</label><input id='transferconfirm:tan' name='transferconfirm:tan'/>");
            if (path == "/mfo/applications/transfer/transferconfirm.xhtml")
            {
                bool done = form["transferconfirm:tan"] == User("tan") && form["token"] == User("token");
                if (done)
                    Transfers.Add(Posts[Posts.Count - 2].Value);
                return Jsf("<span class='at-transferState'>" + (done ? "1" : "0") + "</span>");
            }
            if (path == "/mfo/applications/saldo/Saldo.xhtml")
                return Jsf(Balances());
            if (path == "/mfo/applications/accountstatement/accountstatementselection.xhtml")
                return Jsf("<select id='bankingapplication:subscriber:select' name='bankingapplication:subscriber:select'>"
                    + string.Concat(Accounts.Select(a => "<option value='" + (string)a.Attribute("number") + "'>" + (string)a.Attribute("number") + "</option>")) + "</select>");
            if (path == "/mfo/applications/accountstatement/accountstatementDownload.xhtml")
                return Statement(form["start"]);
            return null;
        }

        /// <summary>A JSF page: view state, token, context token and the logout entry around the body.</summary>
        private string Jsf(string body)
        {
            return Html(body + "<input type='hidden' name='javax.faces.ViewState' value='view-1'/><input type='hidden' name='token' value='" + User("token") + "'/>"
                + "<script>var contexttoken=\"" + User("context") + "\";</script><ul><li><a href='/mfo/logout.xhtml'><span class='saveLogout'>Abmelden</span></a></li></ul>");
        }

        /// <summary>One booking block per account; the i-th block names its account in the i-th entry of the account list.</summary>
        private string Overview()
        {
            string list = "<ul>" + string.Concat(Accounts.Select(a => "<li><span class='at-currentAccountNumber'>" + (string)a.Attribute("number") + "</span></li>")) + "</ul>";
            return "<div class='chooseaccountheader'><span><span>" + Enc(User("owner")) + " Rabo Konto Plus</span></span></div>"
                + string.Concat(Accounts.Select(a => "<div class='booking'>" + list + "</div>"));
        }

        /// <summary>One row per account; the i-th row holds its account in its i-th cell.</summary>
        private string Balances()
        {
            var html = new StringBuilder("<table class='at-currentAccountTable'><tbody>");
            int i = 0;
            foreach (XElement a in Accounts)
                html.Append("<tr>" + string.Concat(Enumerable.Repeat("<td></td>", i++)) + "<td><span class='at-accountNumber'>" + (string)a.Attribute("number")
                    + "</span><span class='amount'>" + (string)a.Attribute("balance") + " EUR</span><span class='best_amount'>" + (string)a.Attribute("available") + " EUR</span></td></tr>");
            return html.Append("</tbody></table>").ToString();
        }

        /// <summary>The statement download: one "~"-separated line per turnover, after a header line.</summary>
        private string Statement(string start)
        {
            ContentType = "application/mt940; charset=utf-8";
            XElement account = Accounts.First(a => start.EndsWith((string)a.Attribute("number")));
            var text = new StringBuilder("Nr~Buchungstag~Valuta~Text~Betrag~Waehrung~Konto~Name~Verwendungszweck\r\n");
            int n = 0;
            foreach (XElement t in account.Elements("Turnover"))
                text.Append(++n + "~" + (string)t.Attribute("date") + "~" + (string)t.Attribute("valuta") + "~" + (string)t.Attribute("text") + "~" + (string)t.Attribute("amount")
                    + "~" + (string)t.Attribute("currency") + "~~" + (string)t.Attribute("name") + "~" + (string)t.Attribute("purpose") + "\r\n");
            return text.ToString();
        }
    }
}
