using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Rendazo.LetsTrade.Utils
{
    public static partial class ObjectExtensions
    {
        /// <summary>
        /// "Name=Value" of each public property, one a line (for logs); lists give their count.
        /// </summary>
        public static string ToNameValueString(this object obj, bool withNulls)
        {
            StringBuilder sb = new StringBuilder(obj.GetType().Name);
            foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length > 0)
                    continue;
                object value = property.GetValue(obj, null);
                if (value == null && !withNulls)
                    continue;
                if (value is ICollection)
                    value = "Count=" + ((ICollection)value).Count;
                sb.Append(Environment.NewLine).Append(property.Name).Append('=').Append(value);
            }
            return sb.ToString();
        }
    }

    public static partial class Conversions
    {
        /// <summary>
        /// Amount text to decimal; the separator tells which character is the decimal point.
        /// </summary>
        public static decimal StringToDecimal(string value, string decimalSeparator)
        {
            NumberFormatInfo format = new NumberFormatInfo();
            format.NumberDecimalSeparator = decimalSeparator;
            format.NumberGroupSeparator = decimalSeparator == "," ? "." : ",";
            return decimal.Parse(value.Trim(), NumberStyles.Number, format);
        }

        /// <summary>
        /// As StringToDecimal, but 0 for empty or unreadable text.
        /// </summary>
        public static decimal StringToDecimalEx(string value, string decimalSeparator)
        {
            if (string.IsNullOrEmpty(value))
                return 0;
            try
            {
                return StringToDecimal(value, decimalSeparator);
            }
            catch (FormatException)
            {
                return 0;
            }
        }
    }
}
