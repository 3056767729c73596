/*
 * Holds one text field of bounded length. SetValue upper-cases the input, normalizes its
 * characters through FieldFormatter, and rejects disallowed characters or an out-of-range length
 * before storing anything. Pad then fits the stored text to a given width, with spaces or zeros on
 * either side.
 */
using System;

namespace DtausFields
{
    /// <summary>
    /// Zeichenkette mit fester Länge.
    /// </summary>
    class TextField
    {
        internal enum PaddingMode { ZeroLeading, ZeroTrailing, SpaceLeading, SpaceTrailing };

        /// <summary>
        /// Both length bounds are inclusive. When minLength is zero the value starts as an empty
        /// string; otherwise it stays null until SetValue succeeds.
        /// </summary>
        public TextField(int minLength, int maxLength)
        {
            SetMinLength(minLength);
            SetMaxLength(maxLength);

            if (minLength == 0)
                text = string.Empty;
        }

        private int minimumLength;

        public int GetMinLength()
        {
            return minimumLength;
        }

        public void SetMinLength(int length)
        {
            minimumLength = length;
        }

        private string text;

        private int maximumLength = Int32.MaxValue;

        public int GetMaxLength()
        {
            return maximumLength;
        }

        public void SetMaxLength(int length)
        {
            maximumLength = length;
        }

        public string GetValue()
        {
            return text;
        }

        /// <summary>
        /// Each check throws ArgumentException before text is assigned, so a rejected value leaves
        /// the previous one in place. The length check runs on the upper-cased, normalized string,
        /// not on the raw input, and a null value fails already at ToUpper.
        /// </summary>
        public void SetValue(string value)
        {
            string x = value;
            x = x.ToUpper();
            x = TextUtilities.FieldFormatter.NormalizeChars(x);

            if (!TextUtilities.FieldFormatter.ValidateCharacters(x))
                throw new ArgumentException(StringHelpers.DecodeBase64Unicode("RABUAEEAUwB0AHIAaQBuAGcAIABjAG8AbgB0AGEAaQBuAHMAIABuAG8AdAAgAGEAbABsAG8AdwBlAGQAIABjAGgAYQByAGEAYwB0AGUAcgBzAC4AIABBAGwAbABvAHcAZQBkACAAYwBoAGEAcgBhAGMAdABlAHIAcwAgAGEAcgBlADoAIABBAEIAQwBEAEUARgBHAEgASQBKAEsATABNAE4ATwBQAFEAUgBTAFQAVQBWAFcAWABZAFoAMQAyADMANAA1ADYANwA4ADkAMAAgAC4ALAAmAC0AKwAqACUALwAkAFsAXABdAH4ALgA="));

            if (x.Length < GetMinLength() || x.Length > GetMaxLength())
                throw new ArgumentException(StringHelpers.DecodeBase64Unicode("RABUAEEAUwB0AHIAaQBuAGcAIABoAGEAcwAgAHcAcgBvAG4AZwAgAGwAZQBuAGcAdABoACEA"));

            text = x;
        }

        /// <summary>
        /// The leading variants pass true to FitToLength and the trailing ones pass false. An
        /// arbitrary integer cast to PaddingMode falls to the default branch and throws
        /// InvalidOperationException.
        /// </summary>
        public string Pad(int fillTo, PaddingMode fillType)
        {
            switch (fillType)
            {
                case PaddingMode.SpaceLeading:
                    return TextUtilities.FieldFormatter.FitToLength(GetValue(), fillTo, ' ', true);

                case PaddingMode.SpaceTrailing:
                    return TextUtilities.FieldFormatter.FitToLength(GetValue(), fillTo, ' ', false);

                case PaddingMode.ZeroLeading:
                    return TextUtilities.FieldFormatter.FitToLength(GetValue(), fillTo, '0', true);

                case PaddingMode.ZeroTrailing:
                    return TextUtilities.FieldFormatter.FitToLength(GetValue(), fillTo, '0', false);

                default:
                    throw new InvalidOperationException();
            }
        }

        public override string ToString()
        {
            return GetValue();
        }
    }
}
