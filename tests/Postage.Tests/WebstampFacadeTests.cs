using System.Linq;
using System.Xml.Linq;
using Webstamp;
using Xunit;

namespace Postage.Tests
{
    public class WebstampFacadeTests
    {
        [Fact]
        public void BuysStampsWithABusinessAccount()
        {
            using (PostageRun postage = new PostageRun())
            {
                IMarke.createInternetmarke("", "", postage.Dir);
                Assert.Equal(0, IMarke.loginOnlinePoststelle());
                Assert.Equal(0, IMarke.checkPricelist());
                Assert.Equal(7d, IMarke.getPricelistVersion());
                Assert.Equal(0, IMarke.downloadPricelist());
                Assert.Equal("pk", XElement.Load(postage.Dir + "pricelist.xml").Element("kundenArt").Value);

                // The customer has one product list, the business one: the stored list is replaced.
                Assert.Equal(0, IMarke.loginInternetMarke("ws-firma", "ws-pass1", false));
                XElement pricelist = XElement.Load(postage.Dir + "pricelist.xml");
                Assert.Equal("gk", pricelist.Element("kundenArt").Value);
                Assert.Equal(new[] { "101", "102" }, pricelist.Elements("product").Select(p => p.Element("productId").Value));
                Assert.Equal(50d, IMarke.getBalance());

                Assert.Equal(0, IMarke.checkoutInternetmarke(101, 2, 200, "order1"));
                Assert.Equal(48d, IMarke.getBalance());
                Assert.Equal("2", XElement.Load(postage.Dir + "order1.xml").Element("length").Value);
                Assert.Equal(2, postage.Stamps().Length);
                Assert.Equal(0, IMarke.logout());
            }
        }

        [Fact]
        public void RefusedOrdersReturnOneWithTheServiceMessage()
        {
            using (PostageRun postage = new PostageRun())
            {
                IMarke.createInternetmarke("", "", postage.Dir);
                Assert.Equal(1, IMarke.loginInternetMarke("ws-privat", "falsch", false));
                Assert.Equal("Benutzer oder Passwort falsch", IMarke.getError());

                IMarke.createInternetmarke("", "", postage.Dir);
                Assert.Equal(0, IMarke.loginInternetMarke("ws-privat", "ws-pass2", false));
                Assert.Equal(1, IMarke.checkoutInternetmarke(202, 10, 900, "order2"));
                Assert.Equal("Guthaben nicht ausreichend", IMarke.getError());
                Assert.Equal(1, IMarke.checkoutInternetmarke(101, 1, 100, "order2"));
                Assert.Equal(5d, IMarke.getBalance());
                Assert.Empty(postage.Stamps());
            }
        }

        [Fact]
        public void DemoAccountGetsDemoStampsWithoutTheService()
        {
            using (PostageRun postage = new PostageRun())
            {
                IMarke.createInternetmarke("", "", postage.Dir);
                Assert.Equal(0, IMarke.loginInternetMarke("123456", "123456", false));
                Assert.Equal(20d, IMarke.getBalance());
                Assert.Equal(0, IMarke.checkoutInternetmarke(201, 1, 110, "demo"));
                XElement stamp = XElement.Load(postage.Dir + "demo.xml").Element("stamp");
                Assert.Equal("201", stamp.Element("productId").Value);
                Assert.True(System.IO.File.Exists(postage.Dir + "stamps/" + stamp.Element("guid").Value + ".png"));

                // The demo generator makes stamps of the private list only.
                Assert.Equal(1, IMarke.checkoutInternetmarke(101, 1, 100, "demo"));
                Assert.Equal("Demoserver derzeit nicht Verfügbar!", IMarke.getError());
            }
        }
    }
}
