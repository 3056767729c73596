// Stand-in for the 1822direkt online banking site (banking.1822direkt.com) read by Direkt1822Scraper:
// login form, account overview, turnover selection and list, logout; served from Data/Direkt1822.xml.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace BankSites
{
    public class Direkt1822 : BankSite
    {
        public Direkt1822() : base("Direkt1822.xml", "https://banking.1822direkt.com") { }

        /// <summary>The orders confirmed with the right TAN, as their forms were posted.</summary>
        public List<NameValueCollection> Executed = new List<NameValueCollection>();
        /// <summary>The order form waiting for its TAN.</summary>
        private NameValueCollection pending;

        private const string Logout = "<a title='Logout' href='/ffw/logout'>Logout</a>";

        protected override string Page(string path, NameValueCollection form)
        {
            if (path == "/loginapp/login" && form["username"] == null)
                return Html("<form id='loginForm' action='/loginapp/login' method='post'><input id='loginFormFieldUsername' name='username'/>"
                    + "<input id='loginFormFieldPassword' name='password' type='password'/><div id='loginformButtons'><a href='#'>Login</a></div></form>");
            if (path == "/loginapp/login")
            {
                LoggedIn = form["username"] == User("name") && form["password"] == User("password");
                return LoggedIn ? "redirect:/ffw/loginversteckt" : "redirect:/ffw/heutelogin";
            }
            if (path == "/ffw/heutelogin")
                return Html("<div class='alert alert-danger'><p>Anmeldung fehlgeschlagen</p></div>");
            if (!LoggedIn)
                return Html("<div id='sessionUebersicht' class='ld_empty'></div>");
            if (path == "/ffw/loginversteckt")
                return Html("<ul class='pos2'><li>Willkommen</li><li>" + Enc(User("owner")) + "</li></ul>" + Logout);
            if (path == "/ffw/logout")
            {
                LoggedIn = false;
                return Html("<p>Sie sind abgemeldet.</p>");
            }
            if (path == "/ffw/konten_und_kredite")
                return Overview();
            if (path == "/ffw/umsaetze")
                return Html("<form action='/ffw/umsaetze' method='post'><input type='hidden' name='konto' value='" + form["konto"] + "'/>"
                    + "<select id='startDay' name='startDay'/><select id='startMonth' name='startMonth'/><select id='startYear' name='startYear'/>"
                    + "<select id='endDay' name='endDay'/><select id='endMonth' name='endMonth'/><select id='endYear' name='endYear'/>"
                    + "<a title='Auswahl bestätigen' href='#'>OK</a></form>" + Logout);
            if (path == "/ffw/ueberweisung")
                return Html("<form action='/ffw/veerueberweisungueberblick' method='post'><input type='hidden' name='konto' value='" + form["konto"] + "'/>"
                    + "<input name='PayeePaymentAccountProductIdentifier'/><input name='CPayeePrintData5'/><input name='CPayeePrintData6'/><input name='amountEuro'/>"
                    + "<input name='amountCent'/><input name='purposeLine1'/><input name='purposeLine2'/>" + (form["termin"] == null ? ""
                    : "<input id='orderReferenceDayBox' name='day'/><input id='orderReferenceMonthBox' name='month'/><input name='orderReferenceYearBox'/>") + "</form>" + Logout);
            if (path == "/ffw/veerueberweisungueberblick")
            {
                pending = form;
                return Html("<form action='/ffw/headerloginTanVersuche' method='post'><div id='gpinp'><input id='responseTANText' name='tan'/></div>"
                    + "<input type='button' id='authSubmitBtn' name='authSubmitBtn' value='TAN senden'/></form>" + Logout);
            }
            if (path == "/ffw/headerloginTanVersuche")
            {
                if (form["tan"] != User("tan"))
                    return Html("<div class='ld_error'>Die Auftragserteilung konnte nicht durchgeführt werden, weitere Informationen finden Sie in der Nachricht der Bank.</div>"
                        + "<pre>TAN ungültig</pre>" + Logout);
                Executed.Add(pending);
                return Html("<div class='ld_error'>Der Auftrag wurde ausgeführt.</div>" + Logout);
            }
            if (path == "/ffw/zeigeKontostand")
                return Turnovers(Accounts.First(a => (string)a.Attribute("number") == form["konto"]));
            return null;
        }

        private string Overview()
        {
            var html = new StringBuilder(Logout);
            foreach (XElement a in Accounts)
            {
                string number = (string)a.Attribute("number");
                html.Append("<div class='konto'><h3 class='bankkonto_kontonummer'>Konto-Nr. " + number);
                if ((bool)a.Attribute("giro"))
                    html.Append("<a data-analytics-event='Überweisung' href='/ffw/ueberweisung?konto=" + number + "'>Überweisung</a>"
                        + "<a data-analytics-event='Terminüberweisung' href='/ffw/ueberweisung?konto=" + number + "&amp;termin=1'>Terminüberweisung</a>");
                html.Append("<a data-analytics-event='Umsätze Kontoansicht' href='/ffw/umsaetze?konto=" + number + "'>Umsätze</a></h3>"
                    + "<div class='bankkonto_ouvert'>Guthaben<span>" + (string)a.Attribute("balance") + "</span>€</div>"
                    + "<div class='unterziehungsrahmen_ouvert'>Dispo<span>" + (string)a.Attribute("creditLine") + "</span></div>"
                    + "<div class='unterziehungsrahmen_vorgemerkt'>Vorgemerkter Betrag<span>" + (string)a.Attribute("prebooked") + "</span>€</div>"
                    + "<div class='unterziehungsrahmen_verfuegt'>Verfügbar<span>" + (string)a.Attribute("available") + "</span></div></div>");
            }
            return Html(html.ToString());
        }

        private string Turnovers(XElement account)
        {
            var html = new StringBuilder("<form><table><tbody><tr><td>Konto</td><td><span><span><span>" + System.DateTime.Today.ToString("dd.MM.yyyy")
                + "</span></span></span></td><td></td><td></td><td><span><span><span>Saldo</span><span>" + (string)account.Attribute("balance")
                + " €</span></span></span></td></tr></tbody></table></form><table>");
            foreach (XElement t in account.Elements("Turnover"))
                html.Append("<tr class='portlet-section-body'><td>" + (string)t.Attribute("valuta") + "</td></tr>");
            return Html(html.Append("</table>" + Logout).ToString());
        }
    }
}
