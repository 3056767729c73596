// Stand-in for VELSAFEN.Net's bank list (outside banking library, not on NuGet): bank records and
// PIN rules from the data file Data/BlzInfo.xml (embedded), IBAN built and checked with the ISO 7064 check.
using System;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Reflection;
using System.Xml;

namespace VELSAFEN.Net
{
    public partial class BlzInfo
    {
        private static XmlDocument data;

        internal static XmlDocument Data
        {
            get
            {
                if (data == null)
                {
                    XmlDocument doc = new XmlDocument();
                    using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("VELSAFEN.Net.BlzInfo.xml"))
                        doc.Load(s);
                    data = doc;
                }
                return data;
            }
        }

        /// <summary>The bank record (&lt;BANK&gt;...&lt;/BANK&gt;) of a bank code; null when unknown.</summary>
        public string FindByBLZ(string blz)
        {
            XmlNode bank = Data.SelectSingleNode("/BlzInfo/Bank[@ID='" + blz + "']");
            return bank == null ? null : "<BANK>" + bank.InnerXml + "</BANK>";
        }

        /// <summary>The outer XML of the first node an XPath finds in the bank list; null if none.</summary>
        public string FindByXPath(string xpath)
        {
            XmlNode node = Data.SelectSingleNode(xpath);
            return node == null ? null : node.OuterXml;
        }

        /// <summary>The text an XPath finds in a bank record; null if none.</summary>
        public string GetValue(string bankXml, string xpath)
        {
            if (string.IsNullOrEmpty(bankXml))
                return null;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(bankXml);
            XmlNode node = doc.SelectSingleNode(xpath);
            return node == null ? null : node.InnerText;
        }

        /// <summary>A parameter of a bank (e.g. "TAN") as a ParameterInfo; null when unknown.</summary>
        public ParameterInfo GetParameterInfo(string blz, string name)
        {
            XmlElement value = Data.SelectSingleNode("/BlzInfo/Bank[@ID='" + blz + "']/" + name) as XmlElement;
            if (value == null)
                return null;
            ParameterInfo info = new ParameterInfo { ID = name, Name = name, Info = value.InnerText };
            int n;
            if (int.TryParse(value.InnerText, out n))
                info.MinLength = info.MaxLength = n;
            return info;
        }

        /// <summary>German IBAN of a bank code and account number; the country is given as ISO
        /// numeric ("276") or alpha-2 code.</summary>
        public string GenerateIBAN(string country, string blz, string accountNumber, string reserved1, string reserved2)
        {
            string cc = country == "276" || country == "280" ? "DE" : country;
            string bban = blz + (accountNumber ?? "").PadLeft(10, '0');
            int check = 98 - Mod97(bban + cc + "00");
            return cc + check.ToString("00") + bban;
        }

        /// <summary>True when the check digits of an IBAN are right (ISO 7064 MOD 97-10).</summary>
        public static bool CheckIBAN(string iban)
        {
            iban = (iban ?? "").Replace(" ", "").ToUpperInvariant();
            foreach (char c in iban)
                if (!char.IsLetterOrDigit(c))
                    return false;
            return iban.Length >= 15 && Mod97(iban.Substring(4) + iban.Substring(0, 4)) == 1;
        }

        /// <summary>The remainder mod 97 of a text whose letters count as 10 (A) to 35 (Z).</summary>
        private static int Mod97(string text)
        {
            string digits = "";
            foreach (char c in text)
                digits += char.IsLetter(c) ? (c - 'A' + 10).ToString(CultureInfo.InvariantCulture) : c.ToString();
            return (int)(BigInteger.Parse(digits) % 97);
        }

        /// <summary>The BIC of the bank of a German IBAN; found tells whether the bank is listed.</summary>
        public string FindBIC(string iban, ref bool found)
        {
            string bank = iban != null && iban.Length >= 12 ? FindByBLZ(iban.Substring(4, 8)) : null;
            found = bank != null;
            return found ? GetValue(bank, "//BANK/BIC") : null;
        }
    }

    /// <summary>PIN rules per security method, from the bank list's PinRule entries.</summary>
    public static partial class BACSecurityMediaDetail
    {
        private static XmlElement Rule(string securityMethod)
        {
            foreach (XmlElement rule in BlzInfo.Data.SelectNodes("/BlzInfo/PinRule"))
                if (securityMethod != null && securityMethod.StartsWith(rule.GetAttribute("Method")))
                    return rule;
            return null;
        }

        public static string GetPinRequirements(string securityMethod)
        {
            XmlElement rule = Rule(securityMethod);
            return rule == null ? null : rule.InnerText;
        }

        public static int GetMinPinLength(string securityMethod)
        {
            XmlElement rule = Rule(securityMethod);
            return rule == null ? 1 : int.Parse(rule.GetAttribute("Min"));
        }

        public static int GetMaxPinLength(string securityMethod)
        {
            XmlElement rule = Rule(securityMethod);
            return rule == null ? 99 : int.Parse(rule.GetAttribute("Max"));
        }

        public static bool IsPinOnlyNumeric(string securityMethod)
        {
            XmlElement rule = Rule(securityMethod);
            return rule != null && rule.GetAttribute("Numeric") == "true";
        }
    }
}
