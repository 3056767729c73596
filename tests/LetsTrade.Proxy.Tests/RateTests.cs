using System.Collections.Generic;
using System.Linq;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.Types;
using Rendazo.DalraNex.LetsTrade.Contracts;
using Xunit;

namespace LetsTrade.Proxy.Tests
{
    // Exchange rates and security prices from the LetsTrade-server stand-in (rates and prices in proxy-banks.xml).
    [Collection("Proxy")]
    public class RateTests
    {
        [Fact]
        public void ExchangeRatesOfTheLastDays()
        {
            ExchangeRateResponse rates = Proxy.Connect<IExchangeRates>("ExchangeRates").GetExchangeRates("EUR", "USD", 3);
            Assert.Equal("OK", rates.ErrorCode);
            Assert.Equal(3, rates.ExchangeRates.Count);
            Assert.All(rates.ExchangeRates, r => Assert.Equal(1.08m, r.Rate));
            Assert.Empty(Proxy.Connect<IExchangeRates>("ExchangeRates").GetExchangeRates("EUR", "XXX", 3).ExchangeRates);
        }

        [Fact]
        public void SecurityPricesNeedTheCustomersLogin()
        {
            var securities = new List<SecurityPricesRequest> { new SecurityPricesRequest { Isin = "DE0005190003", Wkn = "519000", Currency = "EUR" } };
            SecurityPricesResponse prices = Proxy.Connect<ISecurityPrices>("SecurityPrices").GetSecurityPrices(securities, "anna", "geheim");
            Assert.Equal("OK", prices.ErrorCode);
            Assert.Equal(85.50m, prices.Items.Single().Rates.Single().RateValue);
            Assert.Equal("AUTH", Proxy.Connect<ISecurityPrices>("SecurityPrices").GetSecurityPrices(securities, "", "").ErrorCode);
        }
    }
}
