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
            if (path == "/ffw/umsaetze" && (string)Accounts.First(a => (string)a.Attribute("number") == form["konto"]).Attribute("turnovers") == "blocked")
                return Html("<div class='ld_error'><h2>Fehler</h2></div>" + Logout);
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
            if (path == "/ffw/dauerauftraege")
                return StandingOrders(form["konto"]);
            if (path == "/ffw/dauerauftrag")
                return StandingOrder(Accounts.SelectMany(a => a.Elements("StandingOrder")).ElementAt(int.Parse(form["nr"])));
            if (path == "/ffw/dauerauftrag/neu")
                return OrderForm("/ffw/dauerauftrag/anlegen", form["konto"], "");
            if (path == "/ffw/dauerauftrag/bearbeiten")
            {
                pending = new NameValueCollection(form);
                pending["auftrag"] = "/ffw/dauerauftrag/loeschen";
                return OrderForm("/ffw/dauerauftrag/aendern", form["nr"], "<div id='gpinp'><input id='responseTANText' name='tan'/></div>"
                    + "<input type='button' id='authSubmitBtn' name='authSubmitBtn' value='Löschen mit TAN'/>");
            }
            if (path == "/ffw/veerueberweisungueberblick" || path == "/ffw/dauerauftrag/aendern" || path == "/ffw/dauerauftrag/anlegen" || path == "/ffw/nachricht_an_die_bank/senden")
            {
                pending = new NameValueCollection(form);
                pending["auftrag"] = path;
                return Html("<form action='/ffw/headerloginTanVersuche' method='post'><div id='gpinp'><input id='responseTANText' name='tan'/></div>"
                    + "<input type='button' id='authSubmitBtn' name='authSubmitBtn' value='TAN senden'/></form>" + Logout);
            }
            if (path == "/ffw/headerloginTanVersuche")
            {
                if (form["tan"] != User("tan"))
                    return Html("<div class='ld_error'>Die Auftragserteilung konnte nicht durchgeführt werden, weitere Informationen finden Sie in der Nachricht der Bank.</div>"
                        + "<pre>TAN ungültig</pre>" + (pending["auftrag"] == "/ffw/nachricht_an_die_bank/senden"
                        ? "<div class='ld_info'><p>Ihre Nachricht an die Bank konnte nicht gesendet werden.</p></div>" : "") + Logout);
                Executed.Add(pending);
                return Html("<div class='ld_error'>Der Auftrag wurde ausgeführt.</div>" + Logout);
            }
            if (path == "/ffw/ueberweisungsformular")
                return Html("<form id='ZeigeKontoFormWcms' action='/ffw/kontoansicht'><input type='hidden' name='seite' value='2'/></form>" + Logout);
            if (path == "/ffw/kontoansicht")
                return Html("<a id='serviceLink' href='/ffw/service'>Service</a>" + Logout);
            if (path == "/ffw/service")
                return Html("<a id='messageLink' href='/ffw/nachricht_an_die_bank'>Nachricht an die Bank</a>" + Logout);
            if (path == "/ffw/nachricht_an_die_bank")
                return Html("<form action='/ffw/nachricht_an_die_bank/senden' method='post'><select id='orderToBeginningText' name='betreff'><option value='Allgemein'>Allgemein</option>"
                    + "<option value='Konto'>Konto</option></select><textarea id='orderCheckMessageText' name='text'></textarea><div id='bottomBarLeft'><a href='#'>Senden</a></div></form>" + Logout);
            if (path == "/ffw/zeigeKontostand")
                return Turnovers(Accounts.First(a => (string)a.Attribute("number") == form["konto"]));
            return null;
        }

        /// <summary>The standing order form (new or change; a change page can also delete the order with a TAN).</summary>
        private string OrderForm(string action, string key, string delete)
        {
            return Html("<form action='" + action + "' method='post'><input type='hidden' name='key' value='" + key + "'/>"
                    + "<input id='orderReceiverNameText' name='name'/><input id='orderknownaccountNumberbox0' name='iban'/><input id='orderBankCodeText' name='bic'/>"
                    + "<input name='amountEuro'/><input name='amountCent'/><input id='orderReferenceTimeUnitText' name='einheit'/><input id='orderReferenceMonthsText' name='monate'/>"
                    + "<input id='orderReferenceDayText' name='tag'/><select id='orderReferenceYearCounterbox' name='ende'><option value='0'>unbefristet</option>"
                    + "<option value='20271231'>31.12.2027</option></select><a title='Auswahl bestätigen' href='#'>OK</a>" + delete + "</form>" + Logout);
        }

        private string Overview()
        {
            var html = new StringBuilder(Logout + "<form id='ZeigeUeberweisung' action='/ffw/ueberweisungsformular'><input type='hidden' name='seite' value='1'/></form>");
            foreach (XElement a in Accounts)
            {
                string number = (string)a.Attribute("number");
                html.Append("<div class='konto'><h3 class='bankkonto_kontonummer'>Konto-Nr. " + number);
                if ((bool)a.Attribute("giro"))
                    html.Append("<a data-analytics-event='Überweisung' href='/ffw/ueberweisung?konto=" + number + "'>Überweisung</a>"
                        + "<a data-analytics-event='Terminüberweisung' href='/ffw/ueberweisung?konto=" + number + "&amp;termin=1'>Terminüberweisung</a>"
                        + "<a data-analytics-event='StandingOrderLink' href='/ffw/dauerauftraege?konto=" + number + "'>Daueraufträge</a>");
                html.Append("<a data-analytics-event='Umsätze Kontoansicht' href='/ffw/umsaetze?konto=" + number + "'>Umsätze</a></h3>"
                    + "<div class='bankkonto_ouvert'>Guthaben<span>" + (string)a.Attribute("balance") + "</span>€</div>"
                    + "<div class='unterziehungsrahmen_ouvert'>Dispo<span>" + (string)a.Attribute("creditLine") + "</span></div>"
                    + "<div class='unterziehungsrahmen_vorgemerkt'>Vorgemerkter Betrag<span>" + (string)a.Attribute("prebooked") + "</span>€</div>"
                    + "<div class='unterziehungsrahmen_verfuegt'>Verfügbar<span>" + (string)a.Attribute("available") + "</span></div></div>");
            }
            return Html(html.ToString());
        }

        /// <summary>The account's standing orders, each with its delete link first and its detail form; then the form for a new one.</summary>
        private string StandingOrders(string number)
        {
            var html = new StringBuilder();
            int nr = 0;
            foreach (XElement a in Accounts)
                foreach (XElement o in a.Elements("StandingOrder"))
                {
                    if ((string)a.Attribute("number") == number)
                        html.Append("<div class='bg-sand formListRow'><a href='/ffw/dauerauftrag/bearbeiten?nr=" + nr + "'>Bearbeiten</a><form action='/ffw/dauerauftrag'>"
                            + "<input type='hidden' name='nr' value='" + nr + "'/></form>" + Enc((string)o.Attribute("name")) + "</div>");
                    nr++;
                }
            return Html(html + "<form name='orderForm' action='/ffw/dauerauftrag/neu' method='post'><input type='hidden' name='konto' value='" + number + "'/></form>" + Logout);
        }

        private string StandingOrder(XElement order)
        {
            return Html("<div id='orderDetails'><span id='orderReceiverName'>" + Enc((string)order.Attribute("name")) + "</span><span id='orderReceiverAccount'>"
                + (string)order.Attribute("iban") + "</span><span id='orderReceiverBankCode'>" + (string)order.Attribute("bic") + "</span><span id='orderAmount'>"
                + (string)order.Attribute("amount") + " EUR</span><span id='orderFirstExecution'>" + (string)order.Attribute("first") + "</span><span id='orderFrequency'>monatlich</span>"
                + "<span class='orderPurpose'><span>" + Enc((string)order.Attribute("purpose")) + "</span></span><span id='orderSenderName'>Max Mustermann</span></div>"
                + "<input type='hidden' id='orderKnownAccountNumberHidden0' value='" + (string)order.Attribute("iban") + "'/>"
                + "<input type='hidden' id='orderknownaccountNumberbox0' value='" + (string)order.Attribute("iban") + "'/>" + Logout);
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
