// Stand-in for VELSAFEN.Net.DTAUS (outside banking library, not on NuGet): a DTAUS order file
// (header of the ordering party and its C records), and the DTAZV header fields and record fields
// the proxy (007) fills.
using System;
using System.Collections.Generic;

namespace VELSAFEN.Net.DTAUS
{
    /// <summary>A DTAUS "C" record: one payment of the file.</summary>
    public class BACDTAUSRecord
    {
        public string MyBankCode { get; set; }
        public string MyName { get; set; }
        public string MyAccountNumber { get; set; }
        public string HisAccountNumber { get; set; }
        public string HisBankCode { get; set; }
        public string HisName { get; set; }
        public decimal Amount { get; set; }
        public string Purpose { get; set; }
        public string TextKey { get; set; }
        public string TextKeyExtension { get; set; }
    }

    /// <summary>A DTAUS file: type GK (credit transfers) or LK (debits), the ordering party and its records.</summary>
    public class BACDTAUSFile : List<BACDTAUSRecord>
    {
        public string Type { get; set; }
        public string MyAccountNumber { get; set; }
        public string MyBankCode { get; set; }
        public string MyName { get; set; }

        public BACDTAUSRecord AddRecord()
        {
            var record = new BACDTAUSRecord();
            Add(record);
            return record;
        }
    }
}

namespace VELSAFEN.Net.DTAZV
{
    public partial class BACDTAZVRecord
    {
        public string MyBankCode { get; set; }
        public string MyAccountNumber { get; set; }
        public string MyAccountCurrency { get; set; }
        public string HisCountryCode { get; set; }
        public DateTime ExecutionDate { get; set; }
        public int PaymentType { get; set; }
    }

    public partial class BACDTAZVFile
    {
        public string CompanyId { get; set; }
        public DateTime CreationDate { get; set; }
        public int DailySerialNumber { get; set; }
        public DateTime ExecutionDate { get; set; }
        public string FirstBankCode { get; set; }
        public bool ForwardingToAuthority { get; set; }
        public string MyAddress { get; set; }
        public string MyNumber { get; set; }
    }
}
