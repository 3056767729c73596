using System.Linq;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.VELSAFENAdapter;
using VELSAFEN.Net;
using Xunit;

namespace LetsTrade.Engine.Tests
{
    public partial class FinTSAdapterTests
    {
        // The foreign transfer without notification, which no proxy service calls: through the engine facade.
        [Fact]
        public void ForeignTransferWithoutNotification()
        {
            string message;
            LTAccount giro = StoredContact().Accounts[0];

            var response = engine.InternationalRemittNonNotify(giro, new InternationalRemittNonNotifyRequest { Amount = new Amount(80m, "EUR"), PayeeIBAN = "NL91ABNA0417164300",
                PayeeBIC = "ABNANL2AXXX", PayeeName_AZV = "Hotel", PaymtPurpose_AZV = "Zimmer" }, out message);
            Assert.Equal("RC_OK", response.TransResult);
            Assert.Equal(new object[] { "HKAOM", "NL91ABNA0417164300", 80m }, new[] { FinTSBank.Journal.Last().Type, FinTSBank.Journal.Last()["Empfaengerkonto", 1], FinTSBank.Journal.Last()["Betrag", 1] });
        }
    }
}
