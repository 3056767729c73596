// Example: a host calling the postage clients as their outside caller does, the services being
// the PostageServices stand-in on 127.0.0.1. "Postage.exe" runs the Internetmarke facade, the
// Webstamp facade and the Webstamp demo account; "Postage.exe gui" opens the purchase dialog.
using System;
using System.IO;
using PostageServices;

namespace PostageExample
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            string root = Path.Combine(Path.GetTempPath(), "postage-example-" + Guid.NewGuid().ToString("N"));
            string imDir = Path.Combine(root, "internetmarke") + Path.DirectorySeparatorChar;
            string wsDir = Path.Combine(root, "webstamp") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(imDir);
            Directory.CreateDirectory(wsDir);
            using (PostageServer server = new PostageServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "postage-data.xml")))
            {
                server.Redirect();
                if (args.Length > 0 && args[0] == "gui")
                {
                    int bought = InternetmarkeGUI.IMarke.start("kunde1", "geheim1", imDir, "gui-session");
                    Console.WriteLine("Dialog result: " + bought + " (1 = bought), files in " + imDir);
                    return 0;
                }

                Console.WriteLine("Internetmarke, files in " + imDir);
                Internetmarke.IMarke.createInternetmarke("kunde1", "geheim1", imDir);
                int rc = Step("loginOnlinePoststelle", Internetmarke.IMarke.loginOnlinePoststelle(), Internetmarke.IMarke.getError);
                rc += Step("checkPricelist", Internetmarke.IMarke.checkPricelist(), Internetmarke.IMarke.getError);
                Console.WriteLine("  price list version " + Internetmarke.IMarke.getPricelistVersion());
                rc += Step("downloadPricelist", Internetmarke.IMarke.downloadPricelist(), Internetmarke.IMarke.getError);
                rc += Step("loginInternetMarke", Internetmarke.IMarke.loginInternetMarke("porto@musterfirma.example", "kasse1", false), Internetmarke.IMarke.getError);
                Console.WriteLine("  balance " + Internetmarke.IMarke.getBalance());
                rc += Step("checkoutInternetmarke", Internetmarke.IMarke.checkoutInternetmarke(1, 2, 170, "im-session"), Internetmarke.IMarke.getError);
                Console.WriteLine("  balance " + Internetmarke.IMarke.getBalance());
                rc += Step("logout", Internetmarke.IMarke.logout(), Internetmarke.IMarke.getError);

                Console.WriteLine("Webstamp, files in " + wsDir);
                Webstamp.IMarke.createInternetmarke("", "", wsDir);
                rc += Step("loginOnlinePoststelle", Webstamp.IMarke.loginOnlinePoststelle(), Webstamp.IMarke.getError);
                rc += Step("checkPricelist", Webstamp.IMarke.checkPricelist(), Webstamp.IMarke.getError);
                rc += Step("downloadPricelist", Webstamp.IMarke.downloadPricelist(), Webstamp.IMarke.getError);
                rc += Step("loginInternetMarke", Webstamp.IMarke.loginInternetMarke("ws-firma", "ws-pass1", false), Webstamp.IMarke.getError);
                Console.WriteLine("  balance " + Webstamp.IMarke.getBalance());
                rc += Step("checkoutInternetmarke", Webstamp.IMarke.checkoutInternetmarke(101, 2, 200, "ws-session"), Webstamp.IMarke.getError);
                Console.WriteLine("  balance " + Webstamp.IMarke.getBalance());
                rc += Step("logout", Webstamp.IMarke.logout(), Webstamp.IMarke.getError);

                Console.WriteLine("Webstamp demo account");
                Webstamp.IMarke.createInternetmarke("", "", wsDir);
                rc += Step("loginInternetMarke", Webstamp.IMarke.loginInternetMarke("123456", "123456", false), Webstamp.IMarke.getError);
                Console.WriteLine("  balance " + Webstamp.IMarke.getBalance());
                rc += Step("checkoutInternetmarke", Webstamp.IMarke.checkoutInternetmarke(201, 1, 110, "demo-session"), Webstamp.IMarke.getError);
                return rc == 0 ? 0 : 1;
            }
        }

        private static int Step(string name, int result, Func<string> error)
        {
            Console.WriteLine("  " + name + ": " + (result == 0 ? "OK" : result + " " + error()));
            return result;
        }
    }
}
