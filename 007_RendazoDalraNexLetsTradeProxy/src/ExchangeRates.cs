/*
 * Fetches exchange rates through the shared LetsTrade adapter and converts the adapter's reply
 * into the contract's ExchangeRateResponse. One public overload takes a single currency pair and
 * the other a dictionary of pairs. Both pass the day count (30 by default) straight to the adapter
 * and share one mapping step.
 */
using System.Collections.Generic;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.Types;
using Rendazo.DalraNex.LetsTrade.Contracts;

namespace Rendazo.DalraNex.LetsTrade.Proxy
{
	public class ExchangeRates:ProxyBase,IExchangeRates
	{
		#region Public methods

		public ExchangeRateResponse GetExchangeRates(string currencyFrom, string currencyTo, int days = 30)
		{
			var ltResponse = GlobalAdapter.Instance.LtAdapter.GetExchangeRate(currencyFrom, currencyTo, days);
			return MapExchangeRateResponse(ltResponse);
		}

		public ExchangeRateResponse GetExchangeRates(Dictionary<string, string> currencies, int days = 30)
		{
			var ltResponse = GlobalAdapter.Instance.LtAdapter.GetExchangeRate(currencies, days);
			return MapExchangeRateResponse(ltResponse);
		}

		#endregion

		#region Private methods

		private ExchangeRateResponse MapExchangeRateResponse(GetExchangeRateResponse ltResponse)
		{
			var response = new ExchangeRateResponse { ErrorCode = ltResponse.ErrorCode, Message = ltResponse.Message };
			// Error code and message are always copied. Rates are copied only when the code is
			// exactly "OK" and the adapter list is non-null, so any other code gives a response
			// carrying only the error and no added rates.
			if (ltResponse.ErrorCode == "OK" && ltResponse.ExchangeRates!=null)
			{
				foreach (var rate in ltResponse.ExchangeRates)
				{
					var newrate = new Rendazo.DalraNex.LetsTrade.Constanten.Types.ExchangeRate
									  {
										  CurrencyFrom = rate.CurrencyFrom,
										  CurrencyTo = rate.CurrencyTo,
										  Date = rate.Date,
										  Rate=rate.Rate
									  };
					response.ExchangeRates.Add(newrate);
				}
			}
			return response;
		}

		#endregion
	}
}
