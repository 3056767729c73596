/*
 * Wraps a numeric text value whose length must stay between a minimum and a maximum. SetValue is
 * the single entry point: it rejects null, removes every occurrence of a fixed substring, checks
 * the rest with IsNumeric and then checks its length. The constructor sets both limits before the
 * initial value, so that value is checked against them. The initial value is either a zero-filled
 * string of maxLength or an empty string. PadToWidth fits the stored value to a width with zeros
 * on the side chosen by PadMode.
 */
namespace NumericFields
{
    using System;
    using System.Runtime.CompilerServices;

    internal class NumericString
    {
        private int minLength;
        private string value;
        /// <summary>
        /// The int.MaxValue default is always replaced by the constructor.
        /// </summary>
        private int maxLength = 0x7fffffff;

        public NumericString(int minLength, int maxLength, bool padValue)
        {
            // Both limits must be in place before SetValue, which validates against them. An empty
            // initial value passes only if the minimum allows length 0.
            this.SetMinLength(minLength);
            this.SetMaxLength(maxLength);
            if (padValue)
            {
                this.SetValue(TextUtilities.FieldFormatter.FitToLength("", maxLength, '0', true));
            }
            else
            {
                this.SetValue(string.Empty);
            }
        }

        [SpecialName]
        public int GetMinLength()
        {
            return this.minLength;
        }

        [SpecialName]
        public void SetMinLength(int length)
        {
            this.minLength = length;
        }

        [SpecialName]
        public int GetMaxLength()
        {
            return this.maxLength;
        }

        [SpecialName]
        public void SetMaxLength(int length)
        {
            this.maxLength = length;
        }

        [SpecialName]
        public string GetValue()
        {
            return this.value;
        }

        [SpecialName]
        public void SetValue(string newValue)
        {
            if (newValue == null)
            {
                throw new ArgumentNullException(StringHelpers.DecodeBase64Unicode(""), StringHelpers.DecodeBase64Unicode(""));
            }
            string str = newValue;
            // The length checks below measure the string after this removal, not the caller's
            // original.
            str = str.Replace(StringHelpers.DecodeBase64Unicode("IAA="), "");
            if (!TextUtilities.FieldFormatter.IsNumeric(str))
            {
                throw new ArgumentException(StringHelpers.DecodeBase64Unicode("RABUAEEATgB1AG0AZQByAGkAYwBTAHQAcgBpAG4AZwAgAGkAcwAgAG4AbwB0ACAAbgB1AG0AZQByAGkAYwAhAA=="));
            }
            // Both bounds are inclusive. For example, with min 3 and max 5, lengths 3 to 5 pass.
            if ((str.Length < this.GetMinLength()) || (str.Length > this.GetMaxLength()))
            {
                throw new ArgumentException(StringHelpers.DecodeBase64Unicode(""));
            }
            this.value = str;
        }

        public string PadToWidth(int width, PadMode mode)
        {
            // Only Left sets the flag; Default and Right produce the same result.
            bool padLeft = mode == PadMode.Left;
            string text = this.GetValue();
            return TextUtilities.FieldFormatter.FitToLength(text, width, '0', padLeft);
        }

        public override string ToString()
        {
            return this.GetValue();
        }

        internal enum PadMode
        {
            Default = 0,
            Left = 1,
            Right = 2
        }
    }
}
