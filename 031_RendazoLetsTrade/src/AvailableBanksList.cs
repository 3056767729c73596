/*
 * Loads bank records from a data file into a list of Bank objects and records whether the last
 * LoadBankList call succeeded. LoadBankList first tries ReadBankListXML, which needs two companion
 * files named by adding encoded suffixes to the given path, reads a schema and then data into a
 * DataSet, and copies each row into a Bank. Only if that returns false does it try
 * ReadBankListTxt, which reads the given path itself as tab-separated lines after one header line.
 * Both readers clear the same banks list before checking any file.
 */
namespace Rendazo.LetsTrade
{
    using Rendazo.LetsTrade.Types.BaseTypes;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// Zusammenfassung für AvailableBanksList.
    /// </summary>
    [Serializable()]
    public class AvailableBanksList
    {
        private List<Rendazo.LetsTrade.Types.BaseTypes.Bank> banks;
        /// <summary>
        /// Only LoadBankList sets this from its result; calling either reader directly leaves it
        /// unchanged, and the public setter can make it disagree with the list.
        /// </summary>
        private bool bankListLoaded;

        public AvailableBanksList()
        {
            banks = new List<Bank>();
        }

        // properties
        public System.Collections.Generic.List<Rendazo.LetsTrade.Types.BaseTypes.Bank> Banks
        {
            get { return banks; }
            set { banks = value; }
        }

        public bool BankListLoaded
        {
            get { return bankListLoaded; }
            set { bankListLoaded = value; }
        }

        // methods
        public bool LoadBankList(string BankDataFile)
        {
            bankListLoaded = false;
            // Only a false return leads to the text fallback; an exception from ReadBankListXML,
            // such as a non-numeric ID column, leaves LoadBankList without trying the text file.
            bankListLoaded = ReadBankListXML(BankDataFile);
            if (!bankListLoaded)
            {
                bankListLoaded = ReadBankListTxt(BankDataFile);
            }
            return bankListLoaded;
        }

        public bool ReadBankListXML(string BankFile)
        {
            if (banks == null)
            {
                banks = new List<Bank>();
            }
            // Clearing happens before the existence checks, so a false return leaves the list
            // empty and drops anything loaded earlier.
            banks.Clear();

            // Both companion files must exist before anything is read; if either is missing the
            // method returns false, and LoadBankList then tries the text format.
            FileInfo schemaFile = new FileInfo(BankFile + EncodedStrings.Decode("LgB4AHMAZAA="));
            if (!schemaFile.Exists)
            {
                return false;
            }
            FileInfo dataFile = new FileInfo(BankFile + EncodedStrings.Decode("LgB4AG0AbAA="));
            if (!dataFile.Exists)
            {
                return false;
            }

            DataSet dataSet = new DataSet(EncodedStrings.Decode(""));
            using (XmlReader schemaReader = CreateXmlReader(BankFile + EncodedStrings.Decode("LgB4AHMAZAA=")))
            {
                // The schema is loaded first so that XmlReadMode.Auto reads the data into the
                // tables it defines instead of inferring them.
                dataSet.ReadXmlSchema(schemaReader);
            }
            using (XmlReader dataReader = CreateXmlReader(BankFile + EncodedStrings.Decode("LgB4AG0AbAA=")))
            {
                dataSet.ReadXml(dataReader, XmlReadMode.Auto);
            }

            DataTable table = dataSet.Tables[EncodedStrings.Decode("")];
            Bank bank;
            foreach (DataRow row in table.Rows)
            {
                bank = new Bank();
                // Columns are found by name and then read by ordinal; a missing column, or an
                // empty or non-numeric ID value reaching Convert.ToInt32, throws, and nothing in
                // this method catches it.
                bank.BankID = Convert.ToInt32(row[table.Columns[EncodedStrings.Decode("QgBhAG4AawBJAEQA")].Ordinal].ToString());
                bank.BLZ = row[table.Columns[EncodedStrings.Decode("QgBMAFoA")].Ordinal].ToString();
                bank.Bankname = row[table.Columns[EncodedStrings.Decode("")].Ordinal].ToString();
                bank.PLZ = row[table.Columns[EncodedStrings.Decode("UABMAFoA")].Ordinal].ToString();
                bank.Ort = row[table.Columns[EncodedStrings.Decode("TwByAHQA")].Ordinal].ToString();
                bank.IconID = Convert.ToInt32(row[table.Columns[EncodedStrings.Decode("SQBjAG8AbgBJAEQA")].Ordinal].ToString());
                bank.WEB = row[table.Columns[EncodedStrings.Decode("VwBFAEIA")].Ordinal].ToString();
                banks.Add(bank);
            }
            dataSet.Clear();
            return true;
        }

        public bool ReadBankListTxt(string BankFile)
        {
            char[] separator = new char[] { '\t' };
            string[] fields = null;

            if (banks == null)
            {
                banks = new List<Bank>();
            }
            banks.Clear();

            FileInfo bankFileInfo = new FileInfo(BankFile);
            if (!bankFileInfo.Exists)
            {
                return false;
            }

            StreamReader reader = null;
            try
            {
                reader = File.OpenText(BankFile);
                string line = reader.ReadLine();
                // The first line is read and discarded as a header; an empty file gives null on
                // both reads, so the list stays empty and the method returns true.
                line = reader.ReadLine();
                while (line != null)
                {
                    // Each line needs at least seven tab-separated fields in a fixed order:
                    // 7<tab>A<tab>B<tab>C<tab>D<tab>3<tab>E gives BankID 7, BLZ A, Bankname B, PLZ
                    // C, Ort D, IconID 3 and WEB E. Extra fields are ignored; fewer fields or a
                    // non-numeric ID throws into the catch.
                    fields = line.Split(separator);
                    Bank bank = new Bank();
                    bank.BankID = Convert.ToInt32(fields[0]);
                    bank.BLZ = fields[1];
                    bank.Bankname = fields[2];
                    bank.PLZ = fields[3];
                    bank.Ort = fields[4];
                    bank.IconID = Convert.ToInt32(fields[5]);
                    bank.WEB = fields[6];
                    banks.Add(bank);
                    line = reader.ReadLine();
                }
                reader.Close();
            }
            catch
            {
                if (reader != null)
                {
                    reader.Close();
                }
                // Banks added before the failing line stay in the list even though false is
                // returned.
                return false;
            }
            return true;
        }

        /// <summary>
        /// With DTD processing prohibited and no resolver, a document containing a DOCTYPE makes
        /// reading throw XmlException, which ReadBankListXML does not catch.
        /// </summary>
        private static XmlReader CreateXmlReader(string path)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            return XmlReader.Create(path, settings);
        }
    }
}
