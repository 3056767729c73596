using System;
using System.IO;
using ProxyClient;
using Rendazo.DalraNex.LetsTrade.Contracts;
using Rendazo.LetsTrade.LetsTradeDB;

namespace LetsTrade.Proxy.Tests
{
    /// <summary>
    /// The proxy as the client program sees it: its services on a loopback remoting channel, the engine
    /// behind them over a fresh technical DB, and the LetsTrade-server and PayPal stand-ins.
    /// </summary>
    public static class Proxy
    {
        private static LetsTradeServer.LetsTradeServer _server;
        private static PayPalApiServer.PayPalApiServer _payPal;

        public static LetsTradeServer.LetsTradeServer Server
        {
            get
            {
                Start();
                return _server;
            }
        }

        public static void Start()
        {
            if (_server != null)
            {
                return;
            }
            _server = new LetsTradeServer.LetsTradeServer(Data("proxy-banks.xml"));
            _payPal = new PayPalApiServer.PayPalApiServer(Data("paypal-accounts.xml"));
            Environment.SetEnvironmentVariable("LETSTRADE_SERVER_URL", _server.Url);
            Environment.SetEnvironmentVariable("PAYPAL_API_URL", _payPal.Url);
            Environment.SetEnvironmentVariable("VELSAFEN_FINTS_BANK", Data("FinTSBank.xml"));
            LTTechDB.Instance.Filename = Path.Combine(Path.GetTempPath(), "lt-proxy-" + Guid.NewGuid().ToString("N") + ".tdb");
            Program.HostProxy();
            // As the client program does on start: tell the engine who calls it.
            Program.Connect<IGlobalAdapter>("GlobalAdapter").SetServerProperties("ProxyTests", "1.0", "GUID-1", "WKZ-1", "Client-1", false, Path.GetTempPath());
        }

        public static T Connect<T>(string service)
        {
            Start();
            return Program.Connect<T>(service);
        }

        public static IGlobalAdapter Global
        {
            get { return Connect<IGlobalAdapter>("GlobalAdapter"); }
        }

        public static string Data(string file)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(Proxy).Assembly.Location), file);
        }
    }
}
