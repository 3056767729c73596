using System;
using System.IO;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.LetsTradeDB;
using Rendazo.LetsTrade.Types;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.Responses;
using Xunit;

namespace LetsTrade.Core.Tests
{
    public class StoreTestContact : LTContact
    {
        public string Bankname { get; set; }
    }

    // The contact store keeps adapter contacts in the technical DB; reconciliation drops bookings delivered before.
    [Collection("TechDB")]
    public class ContactStoreTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "ltstore-" + Guid.NewGuid().ToString("N") + ".tdb");

        public void Dispose()
        {
            File.Delete(file);
        }

        [Fact]
        public void KeepsContactsInTechnicalDB()
        {
            LTTechDB.Instance.Filename = file;
            LTContactStore.Initialize();
            StoreTestContact contact = new StoreTestContact { ContactID = "K1", BankCode = "10020030", UserID = "anna", AccessType = LTAccessType.PIN_TAN, Bankname = "Testbank" };
            contact.Accounts.Add(new LTAccount { BankCode = "10020030", Kontonummer = "1234567", AccountType = LTAccountType.Girokonto });
            contact.Accounts.Add(new LTAccount { BankCode = "10020030", Kontonummer = "7654321", AccountType = LTAccountType.Wertpapierdepot });
            LTContactStore.Instance.SaveContact(contact);

            LTTechDB.Instance.Refresh();
            LTContactStore.Initialize();
            LTContact loaded = LTContactStore.Instance.GetContact("K1");
            Assert.IsType<StoreTestContact>(loaded);
            Assert.Equal("Testbank", ((StoreTestContact)loaded).Bankname);
            Assert.Same(loaded, loaded.Accounts[1].Contact);
            Assert.Same(loaded, LTContactStore.Instance.GetContact("anna", "10020030", "", LTAccessType.PIN_TAN));
            Assert.Null(LTContactStore.Instance.GetContact("anna", "10020030", "", LTAccessType.HBCI));

            LTContact found;
            LTAccount account;
            LTContactStore.Instance.GetContactAndAccount(new LegacyAccountKey("10020030", "7654321", LTAccessType.PIN_TAN, "", "", "", "", "EUR"), false, true, LTTransactionType.Unknown, out found, out account);
            Assert.Same(loaded.Accounts[1], account);
            LTContactStore.Instance.GetContactAndAccount(new LegacyAccountKey("10020030", "1234567", LTAccessType.PIN_TAN, "", "", "", "", "EUR"), false, true, LTTransactionType.Unknown, out found, out account);
            Assert.Null(found);

            LTContactStore.Instance.DeleteContact(loaded);
            LTTechDB.Instance.Refresh();
            LTContactStore.Initialize();
            Assert.Empty(LTContactStore.Instance.Contacts);
        }

        private static SwiftStatementLine Booking(int day, decimal amount)
        {
            SwiftStatementLine line = new SwiftStatementLine { EntryDate = new DateTime(2026, 3, day), Amount = new Amount(amount, "EUR"), Name = "Shop " + day };
            CalculateBookingHash hash = new CalculateBookingHash();
            hash.InsertBonusCardBooking(line, false);
            line.MatchingHash = hash.GetHash();
            return line;
        }

        [Fact]
        public void ReconcilesOverlappingDownloads()
        {
            Buchungsabgleich abgleich = new Buchungsabgleich();
            AccountMovementsSpecifiedPeriodResponse first = new AccountMovementsSpecifiedPeriodResponse();
            first.BookedTransactions.StatementLines.AddRange(new[] { Booking(1, -10), Booking(5, 20), Booking(9, -3) });
            first.BookedTransactions.ClosingBalance = new Balance { Amount = new Amount(100, "EUR") };
            abgleich.AdjustFromDate(first, new DateTime(2026, 3, 2));
            Assert.Equal(2, first.BookedTransactions.StatementLines.Count);
            Assert.Equal(new DateTime(2026, 3, 9), abgleich.CreateNewFromDate(first, null));
            abgleich.AdjustStartBalance(first);
            Assert.Equal(83, first.BookedTransactions.OpeningBalance.Amount.Value);
            BookingHashBlob blob = BookingHashSerializer.Deserialize(BookingHashSerializer.Serialize(abgleich.CreateNewBlob(first, null, new DateTime(2026, 3, 4))));

            AccountMovementsSpecifiedPeriodResponse second = new AccountMovementsSpecifiedPeriodResponse();
            second.BookedTransactions.StatementLines.AddRange(new[] { Booking(5, 20), Booking(9, -3), Booking(12, 7) });
            Assert.True(abgleich.Comparision(ref second, blob));
            Assert.Equal(new[] { StatementAction.sa_Ignore, StatementAction.sa_Ignore, StatementAction.sa_Insert },
                second.BookedTransactions.StatementLines.ConvertAll(l => l.Action).ToArray());
        }
    }
}
