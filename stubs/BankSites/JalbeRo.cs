// Stand-in for the Talviza online banking site read by the JalbeRo scraper: its login page. The
// scraper's page paths and element names are hidden strings, so no page after it is served.
using System.Collections.Specialized;

namespace BankSites
{
    public class JalbeRo : BankSite
    {
        public JalbeRo() : base("JalbeRo.xml", "https://banking.talviza.de") { }

        public int LoginPageLoads;

        protected override string Page(string path, NameValueCollection form)
        {
            if (path != "/login")
                return null;
            LoginPageLoads++;
            return Html("<form name='login' action='/login' method='post'><div id='profile'>Talviza Online-Banking</div><input id='user1' name='user1'/>"
                + "<input id='user2' name='user2'/><input id='user3' name='user3'/><input type='password' id='pin' name='pin'/></form>");
        }
    }
}
