// Plays the client program of the LetsTrade proxy: the proxy services are published on a .NET Remoting
// TCP channel bound to 127.0.0.1 and called through their contract interfaces, as the client does.
// The LetsTrade-server stand-in answers the bank-login request; its URL is handed to the engine by
// the LETSTRADE_SERVER_URL setting.
using System;
using System.Collections;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using Rendazo.DalraNex.LetsTrade.Constanten;
using Rendazo.DalraNex.LetsTrade.Contracts;
using Rendazo.DalraNex.LetsTrade.Proxy;

namespace ProxyClient
{
    /// <summary>
    /// The client's PIN source: when the proxy asks for a PIN it hands over the one the user entered.
    /// </summary>
    public class PinSource : MarshalByRefObject
    {
        private readonly IGlobalAdapter _global;
        private readonly string _pin;
        private readonly string _bankCode;

        public PinSource(IGlobalAdapter global, string pin, string bankCode)
        {
            _global = global;
            _pin = pin;
            _bankCode = bankCode;
        }

        public void OnPinRequested(object sender, EventArgs e)
        {
            _global.SetPinInfos(_pin, PinStatus.Pin, _bankCode);
        }
    }

    public static class Program
    {
        private static TcpChannel _channel;

        /// <summary>
        /// Publishes the proxy services on a loopback TCP channel (a free port).
        /// </summary>
        public static void HostProxy()
        {
            if (_channel != null)
            {
                return;
            }
            var properties = new Hashtable { { "port", 0 }, { "bindTo", "127.0.0.1" }, { "machineName", "127.0.0.1" } };
            _channel = new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full });
            ChannelServices.RegisterChannel(_channel, false);
            var services = new[]
            {
                typeof(GlobalAdapter), typeof(NewBankLoginInfoSet), typeof(NewAccountInfoSet), typeof(NewAccountBalance),
                typeof(NewAccountTransactionSet), typeof(AccountStatement), typeof(AccountPortfolioSet),
                typeof(AccountBusinessTransactions), typeof(SingRemitt), typeof(SingDirDeb), typeof(StandingOrder),
                typeof(SepaStandingOrder), typeof(PostdatedSingRemitt), typeof(SepaPostdatedSingRemitt), typeof(PrepaidCellPhone),
                typeof(TanOperations), typeof(TanMediaAndMethods), typeof(TextSchluessel), typeof(ExchangeRates),
                typeof(SecurityPrices), typeof(HbciChipcardSet2), typeof(Syncronize), typeof(HbciAdministrator)
            };
            foreach (var type in services)
            {
                RemotingConfiguration.RegisterWellKnownServiceType(type, type.Name, WellKnownObjectMode.Singleton);
            }
        }

        /// <summary>
        /// A client-side reference to a published proxy service.
        /// </summary>
        public static T Connect<T>(string service)
        {
            return (T)Activator.GetObject(typeof(T), _channel.GetUrlsForUri(service)[0]);
        }

        public static int Main(string[] args)
        {
            string blz = args.Length > 0 ? args[0] : "12299000";
            using (var server = new LetsTradeServer.LetsTradeServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "letstrade-banks.xml")))
            {
                Environment.SetEnvironmentVariable("LETSTRADE_SERVER_URL", server.Url);
                HostProxy();

                var global = Connect<IGlobalAdapter>("GlobalAdapter");
                global.SetServerProperties("ProxyClient", "1.0", Guid.NewGuid().ToString(), "0000", "ProxyClient", false, Path.GetTempPath());
                global.SepaTransactions(true);
                global.RegisterEventHandler(new PinSource(global, "12345", blz).OnPinRequested);

                var loginInfo = Connect<INewBankLoginInfoSet>("NewBankLoginInfoSet").GetBankLoginInfos(AccountType.Girokonto, ContactType.VELSAFEN, blz);
                foreach (var bank in loginInfo)
                {
                    Console.WriteLine("{0} {1}: {2} access types", bank.BankCode, bank.Bankname, bank.NewBankLoginParameterInfoList.Count);
                    foreach (var access in bank.NewBankLoginParameterInfoList)
                    {
                        Console.WriteLine("  {0} ({1}), {2} fields", access.Bezeichnung, access.Schnittstelle, access.AccountSetupFields.Count);
                    }
                }
            }
            return 0;
        }
    }
}
