using System;
using LetsTradeDTAUS;
using Rendazo.LetsTrade.DTAUS;
using Xunit;

namespace LetsTrade.Core.Tests
{
    // An order file is created through DTAManager, records are added and checked.
    public class DtausTests
    {
        [Fact]
        public void CreatesOrderFileWithCheckedRecordsAndTextKeys()
        {
            DTAManager manager = new DTAManager();
            DTA dta = manager.CreateDTA();
            dta.Type = DTAType.Gutschrift;
            dta.MyBankCode = "10020030";
            dta.MyAccountNumber = "1234567";
            dta.MyName = "Müller GmbH";
            Assert.Equal("M]LLER GMBH", dta.MyName);

            DTARecord first = dta.AddRecord();
            first.HisName = "Jörg Groß";
            first.HisBankCode = "50010517";
            first.HisAccountNumber = "1000";
            first.Amount = 12.50M;
            first.Purpose = "Rechnung 1" + Environment.NewLine + "Kunde 7";
            DTARecord second = dta.AddRecord();
            second.HisName = "Anna";
            second.HisBankCode = "30020010";
            second.HisAccountNumber = "2000";
            second.Amount = 7.50M;

            Assert.Equal(DTARecordType.Gutschrift, first.Type);
            Assert.Equal("M]LLER GMBH" + Environment.NewLine, first.MyName);
            Assert.Equal("J\\RG GRO~", first.GetHisNameLine(0));
            Assert.Equal("KUNDE 7", first.GetPurposeLine(1));
            Assert.Throws<ArgumentException>(() => first.GetPurposeLine(14));
            Assert.True(dta.CheckAllRecords());
            Assert.Equal(80030527L, dta.BankCodeCheckSum);
            Assert.Equal(3000L, dta.AccountNumberCheckSum);
            Assert.Equal(20.00M, dta.TotalAmount);
            Assert.True(manager.CanRecordBeAddedToDTA(dta, first));

            first.SetTypeByTextKeyString("05000");
            Assert.Equal(DTARecordType.LastschriftEinzugsermaechtigungsverfahren, first.Type);
            Assert.Equal("05000", first.GetTypeAsTextKeyString());
            Assert.False(manager.CanRecordBeAddedToDTA(dta, first));
            Assert.Throws<Exception>(() => first.SetTypeByTextKeyString("99999"));

            // Capital-forming payments carry rate and year in the key; the record needs the full year to be valid.
            first.SetTypeByTextKeyString("54105");
            Assert.Equal(DTARecordType.GutschriftVermoegenswirksameLeistung, first.Type);
            Assert.Equal("10", first.VLProzentsatzSparzulage);
            Assert.Equal("54105", first.GetTypeAsTextKeyString());
            Assert.False(first.CheckRecord());
            first.VLFuerJahr = "2025";
            Assert.True(first.CheckRecord());

            dta.DeleteRecord(second);
            Assert.Equal(1, dta.RecordCount);
        }

        [Fact]
        public void RejectsInvalidFieldsAndRecords()
        {
            DTA dta = new DTAManager().CreateDTA();
            DTARecord rec = dta.AddRecord();
            Assert.Throws<ArgumentException>(() => rec.HisBankCode = "12A45678");
            Assert.Throws<Exception>(() => rec.HisName = "Name <mit> Klammern");
            Assert.Throws<Exception>(() => rec.Amount = 0M);
            Assert.False(rec.CheckRecord());
            Assert.Contains("HisName", rec.CheckRecordString());
            Assert.False(dta.CheckAllRecords());
            Assert.Throws<Exception>(() => dta.TotalAmount);
        }
    }
}
