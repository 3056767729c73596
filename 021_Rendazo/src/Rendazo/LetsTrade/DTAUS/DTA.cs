/*
 * Collects the sender's bank code, account number, name, reference and execution date together
 * with a list of DTARecord entries, and derives sums over those entries. The sender values live in
 * field objects whose SetValue rejects bad input, so the My* and ReferenceNumber setters can
 * throw. The two check sums and the total amount are not cached: each read of those properties
 * recomputes them over all records and fails if any record does not pass CheckRecord.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using NumericFields;
using DtausFields;

namespace Rendazo.LetsTrade.DTAUS
{
    public class DTA
    {
        private long bankCodeCheckSum;   // Bankleitzahlen-Prüfsumme
        private long accountNumberCheckSum;   // Kontonummer-Prüfsumme
        private decimal totalAmount;// Betrag
        private DTAType type;

        internal NumericString BankCodeField = new NumericString(8, 8, true);
        internal NumericString AccountNumberField = new NumericString(2, 10, true);
        internal NumericString ReferenceNumberField = new NumericString(0, 10, true);
        /// <summary>
        /// The name accepts 2 to 27 characters after upper-casing and normalization.
        /// </summary>
        internal TextField NameField = new TextField(2, 27); // Absender
        private DateTime? executionDate;

        private List<DTARecord> records = new List<DTARecord>();

        /// <summary>
        /// Initialisiert eine <codef>DTA</codef>-Instanz.
        /// </summary>
        public DTA()
        {
        }

        public DTAType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        public int RecordCount
        {
            get
            {
                return Records.Count;
            }
        }

        public DateTime? ExecutionDate
        {
            get { return executionDate; }
            set { executionDate = value; }
        }

        public string MyBankCode 
        {
            get { return BankCodeField.GetValue(); }
            set { BankCodeField.SetValue(value); }
        }

        public string MyAccountNumber
        {
            get { return AccountNumberField.GetValue(); }
            set { AccountNumberField.SetValue(value); }
        }

        public string MyName
        {
            get { return NameField.GetValue(); }
            set { NameField.SetValue(value); }
        }

        public string ReferenceNumber
        {
            get { return ReferenceNumberField.GetValue(); }
            set { ReferenceNumberField.SetValue(value); }
        }

        public long AccountNumberCheckSum
        {
            get
            {
                CalculateSums();
                return accountNumberCheckSum;
            }
        }

        public long BankCodeCheckSum
        {
            get
            {
                CalculateSums();
                return bankCodeCheckSum;
            }
        }
        
        public decimal TotalAmount
        {
            get
            {
                CalculateSums();
                return totalAmount;
            }
        }

        /// <summary>
        /// Returns a read-only wrapper over the live list, so callers see later AddRecord and
        /// DeleteRecord changes but cannot add or remove entries themselves.
        /// </summary>
        public ReadOnlyCollection<DTARecord> Records
        {
            get { return records.AsReadOnly(); }
        }

        /// <summary>
        /// The new record gets this DTA as its owner and is appended before it is returned, so the
        /// caller fills in its fields afterwards.
        /// </summary>
        public DTARecord AddRecord()
        {
            DTARecord rec = new DTARecord(this);
            records.Add(rec);
            return rec;
        }

        /// <summary>
        /// A record that is not in the list is silently ignored, because the bool result of Remove
        /// is discarded.
        /// </summary>
        public void DeleteRecord(DTARecord rec)
        {
            records.Remove(rec);
        }

        /// <summary>
        /// Stops at the first record that fails CheckRecord; an empty list counts as valid.
        /// </summary>
        public bool CheckAllRecords()
        {
            foreach (DTARecord rec in Records)
            {
                if (!rec.CheckRecord())
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Resets all three totals and rebuilds them on every call. An invalid record throws midway
        /// and leaves the totals partly summed. Example: records with bank codes 10020030 and
        /// 20030040 give a bank code sum of 30050070.
        /// </summary>
        private void CalculateSums()
        {
            bankCodeCheckSum = 0;
            accountNumberCheckSum = 0;
            totalAmount = 0;

            foreach (DTARecord rec in Records)
            {
                if (!rec.CheckRecord())
                    throw new Exception(StringHelpers.DecodeBase64Unicode("QQB0ACAAbABlAGEAcwB0ACAAbwBuAGUAIAByAGUAYwBvAHIAZAAgAGkAcwAgAGkAbgB2AGEAbABpAGQALgA="));
                bankCodeCheckSum += long.Parse(rec.HisBankCode);
                accountNumberCheckSum += long.Parse(rec.HisAccountNumber);
                totalAmount += rec.Amount;
            }
        }
    }
}
