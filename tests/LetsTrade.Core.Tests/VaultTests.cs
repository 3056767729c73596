using System;
using System.IO;
using Rendazo.LetsTrade.Datentresor;
using Xunit;

namespace LetsTrade.Core.Tests
{
    // The engine's vault (ITresorManager over the native vault library's stand-in) keeps PINs in a vault file.
    public class VaultTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "dts-" + Guid.NewGuid().ToString("N"));

        public VaultTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("DATENTRESOR_REGISTRY", Path.Combine(dir, "tresors.reg"));
        }

        public void Dispose()
        {
            DatenTresor.TresorManager.Close();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void KeepsPinsInAPasswordProtectedVaultFile()
        {
            Assert.True(DatenTresor.TresorAvailable);
            ITresorManager vault = DatenTresor.TresorManager;
            DTTresorInfo info = new DTTresorInfo { Name = "Haushalt", Path = dir, Username = "anna", Password = "geheim" };
            DTTresorEntryKey key = new DTTresorEntryKey { AccessType = Zugriffart.PINTAN, AccountNumber = "1234567", BankCode = "10020030", Merkmal = "EUR" };
            DTTresorEntry entry = new DTTresorEntry { Name = "Girokonto", TresorKey = key };
            DTPinTanResult result;
            bool flag;

            Assert.Equal(DTResult.OK, vault.CreateTresor(info));
            Assert.True(File.Exists(Path.Combine(dir, "Haushalt.dts")));
            Assert.Equal(DTResult.OK, vault.InsertEntry(entry, "24680", false));
            Assert.Equal(DTResult.Error, vault.InsertEntry(entry, "11111", false));
            Assert.Equal(-107, vault.LastError.ErrorValue);
            Assert.Equal("The entry already exists.", vault.LastError.ToString());
            Assert.Equal(DTResult.ok, vault.PinAvailable(key));
            Assert.Equal(DTResult.OK, vault.GetPin(key, out result));
            Assert.Equal("24680", result.Pin);

            Assert.Equal(DTResult.OK, vault.Close());
            Assert.Equal(DTResult.OK, vault.IsOpen(out flag));
            Assert.False(flag);
            Assert.Equal(DTResult.Error, vault.GetPin(key, out result));
            Assert.Equal(-116, vault.LastError.ErrorValue);
            Assert.Equal(DTResult.Error, vault.OpenTresor(new DTTresorInfo { Name = "Haushalt", Path = dir, Username = "anna", Password = "falsch" }));
            Assert.Equal(-118, vault.LastError.ErrorValue);

            Assert.Equal(DTResult.OK, vault.OpenTresor(info));
            Assert.Equal(DTResult.OK, vault.ExistsEntry(key, out flag));
            Assert.True(flag);
            Assert.Equal(DTResult.OK, vault.ChangePin(key, "13579"));
            Assert.Equal(DTResult.OK, vault.GetPin(key, out result));
            Assert.Equal("13579", result.Pin);
            Assert.Equal(DTResult.Error, vault.GetNewPin(key, out result));
            Assert.Equal(DTResult.OK, vault.DeleteEntry(key, false));
            Assert.Equal(DTResult.Error, vault.GetPin(key, out result));
            Assert.Equal(-108, vault.LastError.ErrorValue);

            Assert.Equal(DTResult.OK, vault.RegisterTresor(info.Name, dir, false));
            Assert.Equal(DTResult.Error, vault.RegisterTresor(info.Name, dir, false));
            Assert.Equal(dir, Array.Find(vault.GetRegisteredTresors(), t => t.Name == "Haushalt").Path);
            Assert.Equal(DTResult.OK, vault.DeregisterTresor(info.Name));
            Assert.Empty(vault.GetRegisteredTresors());

            vault.Close();
            Assert.Equal(DTResult.OK, vault.DeleteTresor(info));
            Assert.False(File.Exists(Path.Combine(dir, "Haushalt.dts")));
        }
    }
}
