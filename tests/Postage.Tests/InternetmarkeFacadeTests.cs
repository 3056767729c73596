using System;
using System.Linq;
using System.Xml.Linq;
using Internetmarke;
using Xunit;

namespace Postage.Tests
{
    public class InternetmarkeFacadeTests
    {
        [Fact]
        public void BuysStampsThroughTheWholeSession()
        {
            using (PostageRun postage = new PostageRun())
            {
                IMarke.createInternetmarke("kunde1", "geheim1", postage.Dir);
                Assert.Equal(0, IMarke.loginOnlinePoststelle());
                Assert.Equal(0, IMarke.checkPricelist());
                Assert.Equal(3d, IMarke.getPricelistVersion());
                Assert.Equal(0, IMarke.downloadPricelist());
                XElement pricelist = XElement.Load(postage.Dir + "pricelist.xml");
                Assert.Equal("3", (string)pricelist.Element("version"));
                Assert.Equal(10, pricelist.Elements("product").Count());
                Assert.Equal(0, IMarke.loginInternetMarke("porto@musterfirma.example", "kasse1", false));
                Assert.Equal(10d, IMarke.getBalance());

                Assert.Equal(0, IMarke.checkoutInternetmarke(1, 2, 170, "session1"));
                Assert.Equal(8.3d, IMarke.getBalance(), 6);
                Assert.Equal("830", (string)postage.Record("internetmarke", "wallet", "email", "porto@musterfirma.example").Attribute("balance"));
                XElement stamps = XElement.Load(postage.Dir + "session1.xml");
                Assert.Equal("2", (string)stamps.Element("length"));
                Assert.Equal(2, postage.Stamps().Length);
                Assert.All(stamps.Elements("stamp"), s => Assert.True(System.IO.File.Exists(postage.Dir + "stamps/" + (string)s.Element("guid") + ".png")));

                Assert.Equal(0, IMarke.logout());
                Assert.Throws<NullReferenceException>(() => IMarke.getBalance());
            }
        }

        [Fact]
        public void RefusalsReturnTheProviderCodeAndMessage()
        {
            using (PostageRun postage = new PostageRun())
            {
                IMarke.createInternetmarke("kunde1", "falsch", postage.Dir);
                Assert.Equal(1, IMarke.loginOnlinePoststelle());
                Assert.Equal("Benutzername oder Passwort falsch", IMarke.getError());

                IMarke.createInternetmarke("kunde1", "geheim1", postage.Dir);
                IMarke.loginOnlinePoststelle();
                IMarke.checkPricelist();
                Assert.Equal(3, IMarke.loginInternetMarke("porto@musterfirma.example", "falsch", false));
                Assert.Equal(-1d, IMarke.getBalance());
                IMarke.loginInternetMarke("porto@musterfirma.example", "kasse1", false);
                // A total that does not match the price list, and one above the balance.
                Assert.Equal(8, IMarke.checkoutInternetmarke(1, 2, 169, "s"));
                Assert.Equal(9, IMarke.checkoutInternetmarke(31, 4, 1100, "s"));
                Assert.Equal("Guthaben nicht ausreichend", IMarke.getError());
                Assert.Equal(10d, IMarke.getBalance());
                Assert.Empty(postage.Stamps());
            }
        }
    }
}
