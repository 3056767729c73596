using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Rendazo.LorleVan;
using Xunit;

namespace Zalbenix.App.Tests
{
    // User data: the address section of %Windir%\Rendazo.ini (IniHandler) and the product
    // registrations below HKCU\Software\Rendazo Data Service (RegHandler, Mono's registry).
    public class UserDataTests : IDisposable
    {
        // one %Windir% for the process: IniHandler takes its default location from it once
        static readonly string m_windir = Path.Combine(Path.GetTempPath(), "z12win_" + Guid.NewGuid().ToString("N"));
        readonly string m_product = "Z12-" + Guid.NewGuid().ToString("N");
        readonly string m_oldWindir = Environment.GetEnvironmentVariable("Windir");

        public UserDataTests()
        {
            Directory.CreateDirectory(m_windir);
            Environment.SetEnvironmentVariable("Windir", m_windir);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("Windir", m_oldWindir);
            Registry.CurrentUser.DeleteSubKeyTree(RegHandler.DEFAULT_PRODUCT_REG_PATH + m_product, false);
            File.Delete(Path.Combine(m_windir, "Rendazo.ini"));
        }

        [Fact]
        public void UserDataIsSavedToTheWindowsIniAndReadBackUnderItsOldNames()
        {
            var address = new SortedList<string, string>
            {
                { "Salutation", "Frau" }, { "Firstname", "Erika" }, { "Lastname", "Muster" },
                { "PostalCode", "12345" }, { "City", "Berlin" }, { "Birthday", "1970-03-05" }
            };

            // a blank location is the default one, %Windir%\Rendazo.ini
            IniHandler.SaveUserDataToIni(" ", IniHandler.MapUserdataToOldNames(address));
            Assert.True(File.Exists(Path.Combine(m_windir, "Rendazo.ini")));

            var read = new SortedList<string, string>();
            Assert.True(IniHandler.GetUserDataFromIni(@"%Windir%\Rendazo.ini", read));
            Assert.Equal("05.03.1970", read["geburtsdatum"]);
            SortedList<string, string> back = IniHandler.MapUserdataFromOldNames(read);
            Assert.Equal("Erika", back["Firstname"]);
            Assert.Equal("Berlin", back["City"]);
            Assert.Equal("", back["Street"]); // all fourteen fields come back, missing ones empty
            Assert.Equal(14, back.Count);
        }

        [Fact]
        public void BirthdayReadFromTheIniIsSavedBackUnchanged()
        {
            string ini = Path.Combine(m_windir, "Rendazo.ini");
            File.WriteAllLines(ini, new[] { "[Adresse]", "nachname=Muster", "geburtsdatum=05.03.1970" });
            var read = new SortedList<string, string>();
            Assert.True(IniHandler.GetUserDataFromIni(ini, read));

            IniHandler.SaveUserDataToIni(ini, read);

            Assert.Contains("geburtsdatum=05.03.1970", IniHandler.GetDataFromIni(ini, "Adresse"));
            // no ini: no data
            Assert.False(IniHandler.GetUserDataFromIni(Path.Combine(m_windir, "none.ini"), new SortedList<string, string>()));
        }

        [Fact]
        public void ProductRegistrationIsStoredAndFoundByItsKey()
        {
            Registry.CurrentUser.CreateSubKey(RegHandler.DEFAULT_PRODUCT_REG_PATH).Close();

            RegHandler.SaveStrValuesToReg(RegHandler.DEFAULT_PRODUCT_REG_PATH, m_product, new[] { "Serial=1111-2222", "User=bob" });
            RegHandler.SaveValuesToReg(RegHandler.DEFAULT_PRODUCT_REG_PATH, m_product, new SortedList<string, object> { { "Count", 3 } });

            Assert.Contains(m_product, RegHandler.GetRendazoRegistrationsFromReg(), StringComparer.OrdinalIgnoreCase);
            List<string> info = RegHandler.GetRendazoProductInfoFromReg(m_product);
            Assert.Contains("Serial=1111-2222", info);
            Assert.Contains("User=bob", info);
            Assert.Equal(3, RegHandler.GetValuesFromReg(RegHandler.DEFAULT_PRODUCT_REG_PATH + m_product)["Count"]);
            // an unknown product or key gives null
            Assert.Null(RegHandler.GetRendazoProductInfoFromReg(m_product + "-other"));
            Assert.Null(RegHandler.GetStrValuesFromReg(RegHandler.DEFAULT_PRODUCT_REG_PATH + m_product + "-other"));
        }
    }
}
