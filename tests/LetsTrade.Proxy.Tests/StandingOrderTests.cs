using System;
using System.Collections.Generic;
using System.Linq;
using Rendazo.DalraNex.LetsTrade.Constanten;
using Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.Types;
using Rendazo.DalraNex.LetsTrade.Contracts;
using Xunit;
using AccessType = Rendazo.DalraNex.LetsTrade.Constanten.AccessType;

namespace LetsTrade.Proxy.Tests
{
    // Standing orders and changes of scheduled transfers of the FinTS contact, as the client manages them
    // through the proxy; the simulated bank keeps them with the giro account.
    public partial class FinTSContactTests
    {
        private TransactionResponseAllStandingOrders StandingOrder(string orderId)
        {
            AllStandingOrdersResponse list = Proxy.Connect<IStandingOrder>("StandingOrder").GetAllStandingOrders(AccessType.PIN_TAN, Giro, BankCode, "EUR", null, null, 0,
                "Testbank", 0, BankCode, "280", "Testbank", 0, null, null, "Testbank", "Berlin", "10115", string.Empty, "TESTDEDDXXX", string.Empty, string.Empty,
                string.Empty, contactId, string.Empty, string.Empty);
            Assert.False(list.ErrorOccured, list.Message);
            return list.ResponseAllStandingOrdersBucket.SingleOrDefault(o => o.OrderID == orderId);
        }

        /// <summary>A request of the client for the giro account of the stored contact.</summary>
        private T GiroRequest<T>(T request) where T : Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes.Base.BaseRequest
        {
            request.AccessType = AccessType.PIN_TAN;
            request.AccountNumber = Giro;
            request.BankCode = BankCode;
            request.ContactId = contactId;
            request.Waehrungskuerzel = "EUR";
            return request;
        }

        private TransactionResponseAllStandingOrders SepaStandingOrder(string orderId)
        {
            AllStandingOrdersResponse list = Proxy.Connect<ISepaStandingOrder>("SepaStandingOrder").GetAllSepaStandingOrders(GiroRequest(new AllSEPAStandingOrdersRequest()));
            Assert.False(list.ErrorOccured, list.Message);
            return list.ResponseAllStandingOrdersBucket.SingleOrDefault(o => o.OrderID == orderId);
        }

        private TransactionResponsePostdatedSingRemitt SepaScheduledTransfer(string orderId)
        {
            OutstandingPostdatedSingRemittResponse list = Proxy.Connect<ISepaPostdatedSingRemitt>("SepaPostdatedSingRemitt")
                .GetAllOuststandingPostdatedSingRemitt(GiroRequest(new AllSEPAPostdatedSingRemittRequest()));
            Assert.False(list.ErrorOccured, list.Message);
            return list.ResponsePostdatedSignRemittBucket.SingleOrDefault(o => o.OrderID == orderId);
        }

        private TransactionResponsePostdatedSingRemitt ScheduledTransfer(Func<TransactionResponsePostdatedSingRemitt, bool> match)
        {
            OutstandingPostdatedSingRemittResponse list = Proxy.Connect<IPostdatedSingRemitt>("PostdatedSingRemitt").GetOuststandingPostdatedSingRemitt(AccessType.PIN_TAN,
                Giro, BankCode, "EUR", DateTime.Today, DateTime.Today.AddDays(60), 10, "Testbank", 0, BankCode, "280", "Testbank", 0, null, null, "Testbank", "Berlin",
                "10115", string.Empty, "TESTDEDDXXX", string.Empty, string.Empty, string.Empty, contactId, string.Empty, string.Empty);
            Assert.False(list.ErrorOccured, list.Message);
            return list.ResponsePostdatedSignRemittBucket.SingleOrDefault(match);
        }

        [Fact]
        public void StandingOrderIsListedChangedAndCancelled()
        {
            var service = Proxy.Connect<IStandingOrder>("StandingOrder");
            StandingOrderResponse created = service.CreateStandingOrder(AccessType.PIN_TAN, Giro, BankCode, contactId, "EUR", 50m, "7654321", BankCode, "Vermieter", "",
                "280", new List<string> { "Miete" }, "20310115", "20311215", 15, "monthly", 1, "51", "000", "", "");
            Assert.False(created.ErrorOccured, created.Message);

            TransactionResponseAllStandingOrders order = StandingOrder(created.OrderID);
            Assert.Equal(new object[] { 50m, "Vermieter", "7654321", "Miete", TimeUnits.Monthly, 1, 15, "20310115", "20311215" },
                new object[] { order.Amount.Value, order.PayeeName1, order.PayeeAccount.AccountNumber, order.PaymentPurpose.Single(), order.Details.TimeUnit,
                    order.Details.PeriodLength, order.Details.ExecutingDay, order.Details.ExecuteFirstTimeOn, order.Details.LastScheduledDate });

            StandingOrderResponse changed = service.ModifyStandingOrder(AccessType.PIN_TAN, Giro, BankCode, contactId, "EUR", 55m, "7654321", BankCode, "Vermieter", "",
                "280", new List<string> { "Miete" }, "20310115", "20311215", 15, "monthly", 1, created.OrderID, "51", "000", "", "");
            Assert.False(changed.ErrorOccured, changed.Message);
            Assert.Equal(55m, StandingOrder(created.OrderID).Amount.Value);

            StandingOrderResponse cancelled = service.CancelStandingOrder(AccessType.PIN_TAN, Giro, BankCode, contactId, "EUR", 55m, "7654321", BankCode, "Vermieter", "",
                "280", new List<string> { "Miete" }, "20310115", "20311215", 15, "monthly", 1, created.OrderID, "51", "000", "", "");
            Assert.False(cancelled.ErrorOccured, cancelled.Message);
            Assert.Null(StandingOrder(created.OrderID));
        }

        [Fact]
        public void SepaStandingOrderIsListedChangedAndCancelled()
        {
            var service = Proxy.Connect<ISepaStandingOrder>("SepaStandingOrder");
            // Weekly from Friday, 7 February 2031: the proxy takes the execution day from that date.
            var details = new StandingOrderDetails { ExecuteFirstTimeOn = "20310207", LastScheduledDate = "", PeriodLength = 2, TimeUnit = TimeUnits.Weekly };
            var payee = new Account { IBAN = "AT611904300234573201", BIC = "TESTATWWXXX", BankID = new BankItem() };
            StandingOrderResponse created = service.CreateSepaStandingOrder(GiroRequest(new SetupSEPAStandingOrderRequest
            {
                Amount = new Amount(20m, "EUR"), PayeeAccount = payee, PayeeName1 = "Sportverein", SEPAPurpose = "Beitrag", SEPAStandingOrderDetails = details
            }));
            Assert.False(created.ErrorOccured, created.Message);

            TransactionResponseAllStandingOrders order = SepaStandingOrder(created.OrderID);
            Assert.Equal(new object[] { true, 20m, "Sportverein", "AT611904300234573201", "Beitrag", TimeUnits.Week, 2, 5, "20310207" },
                new object[] { order.IsSepa, order.Amount.Value, order.PayeeName1, order.PayeeAccount.IBAN, order.SepaPurpose, order.Details.TimeUnit,
                    order.Details.PeriodLength, order.Details.ExecutingDay, order.Details.ExecuteFirstTimeOn });

            details.ExecutingDay = order.Details.ExecutingDay;
            StandingOrderResponse changed = service.ModifyStandingOrder(GiroRequest(new ModifySEPAStandingOrderRequest
            {
                Amount = new Amount(25m, "EUR"), PayeeAccount = payee, PayeeName1 = "Sportverein", SEPAPurpose = "Beitrag", SEPAStandingOrderDetails = details,
                OrderId = created.OrderID, PainMessage = order.PainMessage
            }));
            Assert.False(changed.ErrorOccured, changed.Message);
            Assert.Equal(25m, SepaStandingOrder(created.OrderID).Amount.Value);

            StandingOrderResponse cancelled = service.CancelStandingOrder(GiroRequest(new CancelSEPAStandingOrderRequest
            {
                OrderId = created.OrderID, PainMessage = order.PainMessage // no schedule details: a cancel needs none
            }));
            Assert.False(cancelled.ErrorOccured, cancelled.Message);
            Assert.Null(SepaStandingOrder(created.OrderID));
        }

        [Fact]
        public void SepaScheduledTransferIsListedChangedAndCancelled()
        {
            var service = Proxy.Connect<ISepaPostdatedSingRemitt>("SepaPostdatedSingRemitt");
            var payee = new Account { IBAN = "AT611904300234573201", BIC = "TESTATWWXXX", BankID = new BankItem() };
            PostdatedSingRemittResponse created = service.CreatePostdatedSingRemitt(GiroRequest(new SetupSEPAPostdatedSingRemittRequest
            {
                Amount = new Amount(70m, "EUR"), PayeeAccount = payee, PayeeName1 = "Hotel", SEPAPurpose = "Anzahlung", ExecutingDate = DateTime.Today.AddDays(20)
            }));
            Assert.False(created.ErrorOccured, created.Message);
            // without amount and payee account the request is incomplete: no order, no answer
            Assert.Null(service.CreatePostdatedSingRemitt(GiroRequest(new SetupSEPAPostdatedSingRemittRequest { PayeeName1 = "Hotel" })));

            TransactionResponsePostdatedSingRemitt transfer = SepaScheduledTransfer(created.OrderID);
            Assert.Equal(new object[] { true, 70m, "Hotel", "AT611904300234573201", "Anzahlung", DateTime.Today.AddDays(20) },
                new object[] { transfer.IsSepa, transfer.Amount.Value, transfer.PayeeName1, transfer.PayeeAccount.IBAN, transfer.SepaPurpose, transfer.ScheduledDate });

            PostdatedSingRemittResponse changed = service.ModifyPostdatedSingRemitt(GiroRequest(new ModifySEPAPostdatedSingRemittRequest
            {
                Amount = new Amount(70m, "EUR"), PayeeAccount = payee, PayeeName1 = "Hotel", SEPAPurpose = "Anzahlung", ExecutingDate = DateTime.Today.AddDays(25),
                OrderId = created.OrderID, PainMessage = transfer.PainMessage
            }));
            Assert.False(changed.ErrorOccured, changed.Message);
            Assert.Equal(DateTime.Today.AddDays(25), SepaScheduledTransfer(created.OrderID).ScheduledDate);

            PostdatedSingRemittResponse cancelled = service.CancelPostdatedSingRemitt(GiroRequest(new CancelSEPAPostdatedSingRemittRequest
            {
                OrderId = created.OrderID, PainMessage = transfer.PainMessage
            }));
            Assert.False(cancelled.ErrorOccured, cancelled.Message);
            Assert.Null(SepaScheduledTransfer(created.OrderID));
        }

        [Fact]
        public void ScheduledTransferIsChangedAndCancelled()
        {
            var service = Proxy.Connect<IPostdatedSingRemitt>("PostdatedSingRemitt");
            PostdatedSingRemittResponse created = service.CreatePostdatedSingRemitt(AccessType.PIN_TAN, Giro, BankCode, contactId, 30m, "280", "EUR", string.Empty,
                "7654321", BankCode, "280", "Stadtwerke", string.Empty, string.Empty, new List<string> { "Abschlag" }, "51", "000", string.Empty, DateTime.Today.AddDays(5), string.Empty);
            Assert.False(created.ErrorOccured, created.Message);
            // The client learns the order id from the bank's list.
            string orderId = ScheduledTransfer(r => r.PayeeName1 == "Stadtwerke").OrderID;

            PostdatedSingRemittResponse changed = service.ModifyPostdatedSingRemitt(AccessType.PIN_TAN, Giro, BankCode, 35m, "280", "EUR", string.Empty, "7654321", BankCode,
                "280", "Stadtwerke", string.Empty, string.Empty, new List<string> { "Abschlag" }, "51", "000", orderId, DateTime.Today.AddDays(6), contactId, string.Empty);
            Assert.False(changed.ErrorOccured, changed.Message);
            TransactionResponsePostdatedSingRemitt transfer = ScheduledTransfer(r => r.OrderID == orderId);
            Assert.Equal(new object[] { 35m, DateTime.Today.AddDays(6), "Stadtwerke", "Abschlag" },
                new object[] { transfer.Amount.Value, transfer.ScheduledDate, transfer.PayeeName1, transfer.PaymentPurpose.Single() });

            PostdatedSingRemittResponse cancelled = service.CancelPostdatedSingRemitt(AccessType.PIN_TAN, transfer, contactId, BankCode, Giro, string.Empty, string.Empty, "EUR");
            Assert.False(cancelled.ErrorOccured, cancelled.Message);
            Assert.Null(ScheduledTransfer(r => r.OrderID == orderId));
        }

        [Fact]
        public void AnOrderTheBankDoesNotHoldEndsAtTheBanksMessage()
        {
            StandingOrderResponse cancelled = Proxy.Connect<IStandingOrder>("StandingOrder").CancelStandingOrder(AccessType.PIN_TAN, Giro, BankCode, contactId, "EUR", 50m,
                "7654321", BankCode, "Vermieter", "", "280", new List<string> { "Miete" }, "20310115", "", 15, "monthly", 1, "D999999", "51", "000", "", "");
            Assert.True(cancelled.ErrorOccured);
            Assert.Equal("RC_ERROR", cancelled.TransResult);
            Assert.Equal("Auftrag D999999 ist bei der Bank nicht vorhanden.", cancelled.Message);
        }
    }
}
