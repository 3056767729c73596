using System.IO;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.Types;
using Xunit;

namespace LetsTrade.Core.Tests
{
    // The bank list is read from its tab-separated file, and feature flags answer from the options.
    public class BankListTests
    {
        [Fact]
        public void LoadsBankListFromTextFile()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "ID\tBLZ\tName\tPLZ\tOrt\tIcon\tWEB\n1\t10020030\tTestbank Berlin\t10115\tBerlin\t7\thttp://bank.test/\n2\t50010517\tMusterbank\t60311\tFrankfurt\t3\t\n");
            AvailableBanksList list = new AvailableBanksList();
            Assert.True(list.LoadBankList(file));
            Assert.True(list.BankListLoaded);
            Assert.Equal(2, list.Banks.Count);
            Assert.Equal("10020030", list.Banks[0].BLZ);
            Assert.Equal("Testbank Berlin", list.Banks[0].Bankname);
            Assert.Equal(3, list.Banks[1].IconID);

            File.WriteAllText(file, "ID\tBLZ\nkeine Zahl\t1\n");
            Assert.False(list.LoadBankList(file));
            Assert.False(list.LoadBankList(file + ".missing"));
            File.Delete(file);
        }

        [Fact]
        public void FeatureFlagsFollowOptions()
        {
            LTFeaturehandler features = new LTFeaturehandler();
            Assert.False(features.HKDSESupported);
            Assert.False(features.ClientVersionSupported(2013));
            features.Options.Add("HKDSE", "true");
            features.Options.Add("ClientYear", 2014);
            Assert.True(features.HKDSESupported);
            Assert.False(features.HKCDBSupported);
            Assert.True(features.ClientVersionSupported(2013));
            Assert.False(features.ClientVersionSupported(2015));
            features.Options.Add("SEPA_ALL", "True");
            Assert.True(features.HKCDBSupported);
            Assert.Equal(-1, features.TransactionsSupported("HKCCS"));
            features.Options.Add("HKCCS", false);
            Assert.Equal(0, features.TransactionsSupported("HKCCS"));
            Assert.Same(features, LTFeaturehandler.LTFeaturhandlerFactory());
        }
    }
}
