// Stand-in for the Sparkasse online banking portal (banking.sparkasse.de/portal) read by the
// ZalmeRo scraper: login, navigation, account overview with linked account details, turnover
// filter and list with linked booking details, transfer form with TAN; served from Data/ZalmeRo.xml.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace BankSites
{
    public class ZalmeRo : BankSite
    {
        public ZalmeRo() : base("ZalmeRo.xml", "https://banking.sparkasse.de") { }

        /// <summary>The transfer forms confirmed with the right TAN.</summary>
        public List<NameValueCollection> Transfers = new List<NameValueCollection>();
        private NameValueCollection pending;

        protected override string Page(string path, NameValueCollection form)
        {
            if (path == "/portal/login.htm" && form["user"] == null)
                return Html("<form action='/portal/login.htm' method='post'><input id='j_id_id5:VELSAFEN_LoginWithPK_edit_user_rzbk' name='user'/>"
                    + "<input type='password' id='j_id_id5:VELSAFEN_LoginWithPK_edit_pin_rzbk' name='pin'/></form>");
            if (path == "/portal/login.htm")
            {
                LoggedIn = form["user"] == User("name") && form["pin"] == User("pin");
                return LoggedIn ? Portal("<h1>Willkommen</h1>")
                    : "<html><body class='oo login_dialog'><div class='oo'><h2>Anmeldung fehlgeschlagen</h2></div></body></html>";
            }
            if (path == "/portal/benutzer/logout.htm")
            {
                LoggedIn = false;
                return Html("<h1>Abgemeldet</h1>");
            }
            if (!LoggedIn)
                return "<html><body class='newLogin'><div><div><p>Anmeldung</p><p>Bitte melden Sie sich an.</p></div></div></body></html>";
            XElement account = Accounts.FirstOrDefault(a => (string)a.Attribute("number") == form["kontoNummer"]);
            const string field = "VELSAFEN_OnlineBanking_edit_";
            switch (path)
            {
                case "/portal/konten.htm":
                    return Portal("<form><table><tbody>" + string.Concat(Accounts.Select(a => "<tr><td>" + (string)a.Attribute("type") + "</td><td></td><td></td><td><table><tr><td>"
                        + "<a href='/portal/kontodetails.htm?kontoNummer=" + (string)a.Attribute("number") + "'>Details</a></td></tr></table></td></tr>")) + "</tbody></table></form>");
                case "/portal/kontodetails.htm":
                    return Html("<div>Kontonummer: " + (string)account.Attribute("number") + "</div><div>Bankleitzahl: " + (string)account.Attribute("bankCode")
                        + " (BIC/BLZ)</div><div>IBAN/IK: " + (string)account.Attribute("iban") + "</div><div>Kontoart: " + (string)account.Attribute("type")
                        + "</div><div>Kontoinhaber: " + Enc(User("owner")) + "</div><div>Kontostand: " + (string)account.Attribute("balance")
                        + " EUR</div><div>Kreditlinie: " + (string)account.Attribute("creditLine") + " EUR</div>");
                case "/portal/auftraege.htm":
                    return Portal("<a id='submitBankDetails' href='/portal/auftraege.htm'>Bankverbindung</a>");
                case "/portal/postfach.htm":
                    return Portal("<h1>Postfach</h1>");
                case "/portal/umsatz/buchungen.htm":
                    return form["doFilter"] == null ? Portal(Filter(account)) : Portal(Turnovers(account));
                case "/portal/":
                    return Portal("<form id='j_new_request_form' name='execEmptySubmit' action='/portal/ueberweisung/pruefen' method='post'>"
                        + "<select id='j_MultiUsageAccountId' name='konto'>" + string.Concat(Accounts.Select(a => "<option value='ACC-" + (string)a.Attribute("number") + "'>"
                        + (string)a.Attribute("iban") + "</option>")) + "</select>" + string.Concat(new[] { "recipientname", "recipientiban", "recipientbic", "purposeline1",
                        "purposeline2", "purposeline3", "purposeline4" }.Select(n => "<input id='" + field + n + "' name='" + n + "'/>"))
                        + "<input id='amountToPayEC-euro' name='euro'/><input id='amountToPayEC-cent' name='cent'/>"
                        + "<input type='radio' id='" + field + "registerExecutionDate__value:0' name='termin' value='" + field + "registerExecutionDate__value:0'/>"
                        + "<input type='radio' id='" + field + "registerExecutionDate__value:1' name='termin' value='" + field + "registerExecutionDate__value:1'/>"
                        + string.Concat(new[] { "day", "month", "year" }.Select(n => "<input id='" + field + "registerExecutionDate__value:1_" + n + "' name='" + n + "'/>")) + "</form>");
                case "/portal/ueberweisung/pruefen":
                    pending = form;
                    return Portal("<span id='j_txtMessage'>Bitte bestätigen Sie den Auftrag mit einer TAN.</span><form name='VELSAFEN_OnlineBanking_cmd_hidden_sendRequest' "
                        + "action='/portal/ueberweisung/senden' method='post'><input id='" + field + "submittedResponse_input' name='tan'/>"
                        + "<input type='hidden' id='VELSAFEN_OnlineBanking_hidden_registerInputCheckerSecondCallValue' name='second'/></form>");
                case "/portal/ueberweisung/senden":
                    if (form["tan"] != User("tan"))
                        return Portal("<div class='errorItem' id='j_InputErrors'><span class='message_number'>DDB 2000</span><ul><li>1. TAN</li></ul></div><div>Die TAN ist ungültig.</div>");
                    Transfers.Add(pending);
                    return Portal("<h1>Ihr Auftrag wurde ausgeführt.</h1>");
                case "/portal/umsatz/buchung.htm":
                    return Html("<div id='djv_account_details_purpose'><p>" + Enc((string)account.Elements("Turnover").ElementAt(int.Parse(form["nr"])).Attribute("purpose")) + "</p></div>");
            }
            return null;
        }

        /// <summary>A portal page: the navigation (eight entries) and the accounts' turnover links around the body.</summary>
        private string Portal(string body)
        {
            string[] nav = { "start", "konten", "auftraege", "depot", "service", "profil", "hilfe", "postfach" };
            return Html("<nav><ul>" + string.Concat(nav.Select(n => "<li><a href='/portal/" + n + ".htm'>" + n + "</a></li>")) + "</ul></nav>" + body
                + string.Concat(Accounts.Select(a => "<a href='/portal/umsatz/buchungen.htm?kontoNummer=" + (string)a.Attribute("number") + "&amp;bankCode=" + (string)a.Attribute("bankCode") + "'>Umsätze</a>")));
        }

        private static string Filter(XElement account)
        {
            return "<form id='cmdFilter' name='execFilter' action='/portal/umsatz/buchungen.htm?kontoNummer=" + (string)account.Attribute("number") + "' method='post'><table><tbody>"
                + "<tr><td><div><input type='radio' name='zeitraum' value='VELSAFEN_OnlineBanking_radio_acctstatement_shownMonths:0'/></div></td></tr>"
                + "<tr><td><div><input type='radio' name='zeitraum' value='VELSAFEN_OnlineBanking_radio_acctstatement_shownMonths:1'/></div></td></tr></tbody></table>"
                + "<select id='select-buchungstag' name='buchungstag'><option value='last30days'>30 Tage</option><option value='last90days'>90 Tage</option></select>"
                + "<input type='submit' name='doFilter' value='Anzeigen'/></form>";
        }

        private static string Turnovers(XElement account)
        {
            var html = new StringBuilder("<form id='panel'><div><table><tbody>");
            int nr = 0;
            foreach (XElement t in account.Elements("Turnover"))
                html.Append("<tr><td><div><a href='/portal/umsatz/buchung.htm?kontoNummer=" + (string)account.Attribute("number") + "&amp;nr=" + nr++ + "'></a></div>"
                    + (string)t.Attribute("date") + "</td><td>" + (string)t.Attribute("valuta") + "</td><td>" + (string)t.Attribute("text") + "</td><td></td><td>"
                    + (string)t.Attribute("amount") + "</td><td>" + (string)t.Attribute("saldo") + "</td></tr>");
            return html.Append("</tbody></table></div><select id='page-select'>" + string.Concat(account.Elements("Turnover").Select(t => "<option>1</option>")) + "</select></form>").ToString();
        }
    }
}
