using System.Linq;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Contracts;
using Xunit;
using AccessType = Rendazo.DalraNex.LetsTrade.Constanten.AccessType;

namespace LetsTrade.Proxy.Tests
{
    public partial class FinTSContactTests
    {
        // Depot: the securities of anna's depot 7654321 (account type 501) at the simulated FinTS bank.
        [Fact]
        public void DepotListsTheSecurities()
        {
            AccountPortfolioSetResponse depot = Proxy.Connect<IAccountPortfolioSet>("AccountPortfolioSet")
                .GetDepotPortfolio(AccessType.PIN_TAN, "7654321", BankCode, contactId, false, string.Empty, string.Empty, "EUR", 501);
            Assert.False(depot.ErrorOccured, depot.Message);
            AccountPortfolioResponse security = Assert.Single(depot.StatementEntries);
            Assert.Equal("DE0005190003", security.ISIN);
        }
    }
}
