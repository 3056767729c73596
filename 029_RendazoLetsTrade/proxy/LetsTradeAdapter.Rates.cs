// The LetsTrade server's rate services as the proxy (007) calls them: exchange rates and security prices.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Rendazo.LetsTrade.ServerAdapter;
using Rendazo.LetsTrade.ServerAdapter.LTWebservice;
using Rendazo.LetsTrade.Types.PropertyTypes;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.Responses;

namespace Rendazo.LetsTrade
{
	public partial class LetsTradeAdapter
	{
		/// <summary>
		/// The daily rates of one currency pair for the last days.
		/// </summary>
		public GetExchangeRateResponse GetExchangeRate(string currencyFrom, string currencyTo, int days)
		{
			return GetExchangeRate(new Dictionary<string, string> { { currencyFrom, currencyTo } }, days);
		}

		/// <summary>
		/// The daily rates of several currency pairs (key: from, value: to) for the last days.
		/// </summary>
		public GetExchangeRateResponse GetExchangeRate(Dictionary<string, string> currencies, int days)
		{
			var request = new ExchangeRateRequest
			{
				ServerProperties = ServerProperties,
				Days = days,
				Pairs = currencies.Select(c => new CurrencyPair { From = c.Key, To = c.Value }).ToArray()
			};
			return LTServerClient.Post<ExchangeRateRequest, GetExchangeRateResponse>("GetExchangeRate", request);
		}

		/// <summary>
		/// The prices of the requested securities; the service needs the customer's user name and password.
		/// </summary>
		public GetSecurityPricesResponse GetSecurityPrices(GetSecurityPricesRequest request, string username, string password)
		{
			var serverRequest = new SecurityPricesServerRequest
			{
				ServerProperties = ServerProperties,
				Username = username,
				Password = password,
				Items = request.Items.ToArray()
			};
			return LTServerClient.Post<SecurityPricesServerRequest, GetSecurityPricesResponse>("GetSecurityPrices", serverRequest);
		}
	}
}

namespace Rendazo.LetsTrade.ServerAdapter.LTWebservice
{
	[XmlType(Namespace = Synonyms.Namespace)]
	public class CurrencyPair
	{
		public string From;
		public string To;
	}

	[XmlType(Namespace = Synonyms.Namespace)]
	public class ExchangeRateRequest
	{
		public ServerProperties ServerProperties;
		public CurrencyPair[] Pairs;
		public int Days;
	}

	[XmlType(Namespace = Synonyms.Namespace)]
	public class SecurityPricesServerRequest
	{
		public ServerProperties ServerProperties;
		public string Username;
		public string Password;
		public SecurityPriceRequestItem[] Items;
	}
}
