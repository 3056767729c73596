/*
 * Builds an available-banks list from the e-payment service dictionary, turning each entry into a
 * Bank whose code and names come from that entry and whose Waehrung comes from a Base64-decoded
 * string.
 */
using System;
using System.Text;
using Rendazo.LetsTrade.EPaymentAdapter;
using Rendazo.LetsTrade.Types.BaseTypes;



namespace Rendazo.LetsTrade.AdminTransactions
{
    public class EPAvailableBanks : LTAvailableBanks
    {
        public EPAvailableBanks()
        {
        }

        public override AvailableBanksList GetAvailableBanks()
        {
            AvailableBanksList abl = new AvailableBanksList();

            EPaymentInfo info = new EPaymentInfo();
            LTEPayment lte;
            Bank bank;

            // Banks follow the dictionary's key enumeration order; an empty dictionary yields an
            // empty list.
            foreach (string key in info.ZahlungsServiceDictionary.Keys)
            {
                lte = info.ZahlungsServiceDictionary[key];
                bank = new Bank();
                bank.BankCode = lte.BLZ;
                bank.FullName = lte.TargetName.ToString();
                bank.Name = lte.TargetName.ToString();
                bank.Waehrung = EncodedText.Decode("RQBVAFIA");
                abl.Banks.Add(bank);
            }
            return abl;
        }

    }

    internal static class EncodedText
    {
        internal static string Decode(string encoded)
        {
            // Invalid Base64 throws FormatException; the decoded bytes are read as UTF-16
            // little-endian text.
            byte[] bytes = Convert.FromBase64String(encoded);
            return Encoding.Unicode.GetString(bytes, 0, bytes.Length);
        }
    }
}
