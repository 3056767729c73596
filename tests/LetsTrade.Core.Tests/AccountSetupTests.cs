using System.Collections.Generic;
using Rendazo.LetsTrade;
using Xunit;

namespace LetsTrade.Core.Tests
{
    // Account setup step 2 takes the chosen access type of step 1 and the user's entries in its fields.
    public class AccountSetupTests
    {
        [Fact]
        public void StepTwoFillsTheNewContactFromTheChosenAccess()
        {
            LTAccountAccessType pinTan = new LTAccountAccessType { _Schnittstelle = "PTAN", URL = "https://fints.test/" };
            pinTan.AccountSetupFields.Add(new LTAccountAccessType.LTAccountSetupField { ID = "UserID", Value = "anna" });
            pinTan.AccountSetupFields.Add(new LTAccountAccessType.LTAccountSetupField { ID = "CustomerID", DefaultValue = "K-7" });
            pinTan.AccountSetupParameters.Add(new LTAccountAccessType.LTAccountSetupParameter { ID = "USR", FieldRule = "$UserID" });
            pinTan.AccountSetupParameters.Add(new LTAccountAccessType.LTAccountSetupParameter { ID = "ID", FieldRule = "$CustomerID" });
            LTAccountAccessType payPal = new LTAccountAccessType { Schnittstelle = LTAccessType.ExternalAPI };
            LTAccountSetupData data = new LTAccountSetupData("10020030", "DE", "de", LTAccountType.Girokonto);

            Assert.False(data.AccountSetup2(LTAccessType.PTAN));
            Assert.False(string.IsNullOrEmpty(data.ErrorMessage));
            data.AccountSetup1AccessTypes = new List<LTAccountAccessType> { pinTan, payPal };
            Assert.True(data.AccountSetup1DataAvailable);

            Assert.True(data.AccountSetup2(LTAccessType.PIN_TAN));
            Assert.Equal(LTContactType.VELSAFEN, data.NewContact.ContactType);
            Assert.Equal("anna", data.NewContact.UserID);
            Assert.Equal("K-7", data.NewContact.CustomerID);
            Assert.Equal("https://fints.test/", data.NewContact.aBACContact.CommunicationsAddress);
            Assert.Equal("10020030", data.NewContact.aBACContact.BankCode);

            Assert.True(data.AccountSetup2(LTAccessType.ExternalAPI));
            Assert.Equal(LTContactType.ExternalAPI, data.NewContact.ContactType);
        }
    }
}
