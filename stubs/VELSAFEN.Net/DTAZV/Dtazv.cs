// Stand-in for VELSAFEN.Net.DTAZV (outside banking library, not on NuGet): foreign transfer
// records (DTAZV "T" records with their U/V/W reporting records) and their key lists.
using System;
using System.Collections.Generic;

namespace VELSAFEN.Net.DTAZV
{
    /// <summary>Who bears the charges (DTAZV field T-30).</summary>
    public enum ChargingKey { AlwaysOurCostAccount = 0, AlwaysOurCostCash = 1, Share = 2 }

    /// <summary>Instruction keys (DTAZV fields T-31..T-34).</summary>
    public enum InstructionKey { Orders = 91, Salaries = 90, Payslips = 92, Proceeds = 93, Consolidated = 94 }

    public partial class BACDTAZVRecord
    {
        public BACDTAZVRecord()
        {
            ReportingRecordsU = new List<string>();
            ReportingRecordsV = new List<string>();
            ReportingRecordsW = new List<string>();
        }

        public decimal Amount { get; set; }
        public string Currency { get; set; }
        public string Purpose { get; set; }
        public string HisAddress { get; set; }
        public string HisBankAddress { get; set; }
        public string HisAccountNumber { get; set; }
        public string HisBankCode { get; set; }
        public string HisBankCountryCode { get; set; }
        public int CostChargingKey { get; set; }
        public int InstructionCode1 { get; set; }
        public int InstructionCode2 { get; set; }
        public int InstructionCode3 { get; set; }
        public int InstructionCode4 { get; set; }
        public List<string> ReportingRecordsU { get; set; }
        public List<string> ReportingRecordsV { get; set; }
        public List<string> ReportingRecordsW { get; set; }
    }

    /// <summary>A DTAZV file: its T records in order.</summary>
    public partial class BACDTAZVFile : List<BACDTAZVRecord>
    {
        public BACDTAZVRecord RecordAdd(int kind)
        {
            BACDTAZVRecord record = new BACDTAZVRecord();
            Add(record);
            return record;
        }
    }
}

namespace VELSAFEN.Net
{
    public partial class BACDataObject
    {
        /// <summary>Copies the DTAZV records held by this object into the target file.</summary>
        partial void CopyTo(object target, ref bool done)
        {
            DTAZV.BACDTAZVFile from = source as DTAZV.BACDTAZVFile, to = target as DTAZV.BACDTAZVFile;
            if (from != null && to != null && from != to)
            {
                to.AddRange(from);
                done = true;
            }
        }
    }
}

namespace VELSAFEN.Net
{
    /// <summary>A DTAUS text key (Textschluessel) "cc" or "cc eee": transfer code and extension.</summary>
    public partial class TransferKey
    {
        public int IdTransferCode { get; set; }
        public int TransferTextKeyField { get; set; }

        public static TransferKey Parse(string text)
        {
            string[] parts = (text ?? "").Trim().Split(new[] { ' ', '-' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                throw new FormatException("Empty transfer key");
            TransferKey key = new TransferKey { IdTransferCode = int.Parse(parts[0]) };
            if (parts.Length > 1)
                key.TransferTextKeyField = int.Parse(parts[1]);
            return key;
        }
    }
}
