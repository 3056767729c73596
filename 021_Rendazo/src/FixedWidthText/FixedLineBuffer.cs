/*
 * Holds a fixed number of text lines in an array, where a null slot means unused, and runs every
 * stored line through NormalizeLine first. NormalizeLine upper-cases the text, normalizes and
 * validates its characters, then checks its length. Lines go in through AddLine (first free slot),
 * SetItem (a given slot) or SetText (the whole buffer at once from newline-separated text).
 * CountFilledLines and JoinLines read slots from the start and stop at the first null, so lines
 * after a gap are skipped. GetPaddedLine returns one stored line fitted to a width, using a fill
 * character and side chosen by the Alignment value.
 */
namespace FixedWidthText
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using Microsoft.VisualBasic;

    /// <summary>
    /// Marks Item as the default member, which the GetItem/SetItem pair backs.
    /// </summary>
    [DefaultMember("Item")]
    internal class FixedLineBuffer
    {
        /// <summary>
        /// Null entries are empty slots; the array is sized from lineCount only in the constructor
        /// and in ClearLines.
        /// </summary>
        private string[] lines;
        private int lineLength;
        /// <summary>
        /// The initial value 1 is always overwritten by the constructor.
        /// </summary>
        private int lineCount = 1;

        public FixedLineBuffer(int lineCount, int lineLength)
        {
            // A count or length of zero or less is rejected before anything is stored.
            if ((lineCount < 1) || (lineLength < 1))
            {
                throw new ArgumentException(StringHelpers.DecodeBase64Unicode("SQBuAHYAYQBsAGkAZAAgAEQAVABBAE0AdQBsAHQAaQBTAHQAcgBpAG4AZwAgAGMAbwBuAHMAdAByAHUAYwB0AGkAbwBuACAAYQByAGcAdQBtAGUAbgB0AHMA"));
            }
            // The count must be set first because the array size on the next lines is read back
            // through GetLineCount.
            this.SetLineCount(lineCount);
            this.SetLineLength(lineLength);
            this.lines = new string[this.GetLineCount()];
        }

        [SpecialName]
        public int GetLineCount()
        {
            return this.lineCount;
        }

        /// <summary>
        /// Only the recorded count changes; the array keeps its old size until ClearLines
        /// reallocates it.
        /// </summary>
        [SpecialName]
        public void SetLineCount(int count)
        {
            this.lineCount = count;
        }

        [SpecialName]
        public int GetLineLength()
        {
            return this.lineLength;
        }

        [SpecialName]
        public void SetLineLength(int length)
        {
            this.lineLength = length;
        }

        /// <summary>
        /// Only the upper bound is checked, so a negative index fails in the array access itself;
        /// an unused slot returns null.
        /// </summary>
        public string GetLine(int lineNumber)
        {
            if (lineNumber >= this.GetLineCount())
            {
                throw new ArgumentException(StringHelpers.DecodeBase64Unicode("bABpAG4AZQBOAHUAbQBiAGUAcgAgAG8AdQB0ACAAbwBmACAAYgBvAHUAbgBkAHMA"));
            }
            return this.lines[lineNumber];
        }

        public string GetPaddedLine(int lineNumber, int width, Alignment alignment)
        {
            if (lineNumber >= this.GetLineCount())
            {
                throw new ArgumentException(StringHelpers.DecodeBase64Unicode("bABpAG4AZQBOAHUAbQBiAGUAcgAgAG8AdQB0ACAAbwBmACAAYgBvAHUAbgBkAHMA"));
            }
            string str = this.lines[lineNumber];
            // An unused slot is treated as an empty string, so it still comes back filled out to
            // the requested width.
            if (str == null)
            {
                str = string.Empty;
            }
            switch (alignment)
            {
                case Alignment.SpaceLeft:
                    return TextUtilities.FieldFormatter.FitToLength(str, width, ' ', true);

                case Alignment.SpaceRight:
                    return TextUtilities.FieldFormatter.FitToLength(str, width, ' ', false);

                case Alignment.ZeroRight:
                    return TextUtilities.FieldFormatter.FitToLength(str, width, '0', false);

                case Alignment.ZeroLeft:
                    return TextUtilities.FieldFormatter.FitToLength(str, width, '0', true);
            }
            // Reached only when alignment holds a value outside the four named members, for
            // example an integer cast to Alignment.
            throw new InvalidOperationException(StringHelpers.DecodeBase64Unicode(""));
        }

        /// <summary>
        /// Stores into the first null slot, which can be a gap left by SetItem. When every slot is
        /// filled, the text is silently dropped. Normalization errors are thrown before anything is
        /// stored.
        /// </summary>
        public void AddLine(string text)
        {
            for (int i = 0; i < this.GetLineCount(); i++)
            {
                if (this.lines[i] == null)
                {
                    this.lines[i] = this.NormalizeLine(text);
                    return;
                }
            }
        }

        private string NormalizeLine(string text)
        {
            // Upper-casing runs before normalization and validation, so lower-case input is
            // accepted. The length limit is checked on the final normalized string.
            string s = text.ToUpper();
            s = TextUtilities.FieldFormatter.NormalizeChars(s);
            if (!TextUtilities.FieldFormatter.ValidateCharacters(s))
            {
                throw new ArgumentException(StringHelpers.DecodeBase64Unicode("RABUAEEATQB1AGwAdABpAFMAdAByAGkAbgBnACAAYwBvAG4AdABhAGkAbgBzACAAbgBvAHQAIABhAGwAbABvAHcAZQBkACAAYwBoAGEAcgBhAGMAdABlAHIAcwAuACAAQQBsAGwAbwB3AGUAZAAgAGMAaABhAHIAYQBjAHQAZQByAHMAIABhAHIAZQA6ACAAQQBCAEMARABFAEYARwBIAEkASgBLAEwATQBOAE8AUABRAFIAUwBUAFUAVgBXAFgAWQBaADEAMgAzADQANQA2ADcAOAA5ADAAIAAuACwAJgAtACsAKgAlAC8AJABbAFwAXQB+AC4A"));
            }
            if (s.Length > this.GetLineLength())
            {
                throw new ArgumentException(StringHelpers.DecodeBase64Unicode("RABUAEEATQB1AGwAdABpAFMAdAByAGkAbgBnACAAaABhAHMAIAB3AHIAbwBuAGcAIABsAGUAbgBnAHQAaAAhAA=="));
            }
            return s;
        }

        public void ClearLines()
        {
            // Reallocates using the current count, discarding every stored line.
            this.lines = new string[this.GetLineCount()];
        }

        [SpecialName]
        public string GetItem(int lineNumber)
        {
            if (lineNumber >= this.GetLineCount())
            {
                throw new ArgumentException(StringHelpers.DecodeBase64Unicode("bABpAG4AZQBOAHUAbQBiAGUAcgAgAG8AdQB0ACAAbwBmACAAYgBvAHUAbgBkAHMA"));
            }
            return this.lines[lineNumber];
        }

        [SpecialName]
        public void SetItem(int lineNumber, string text)
        {
            if (lineNumber >= this.GetLineCount())
            {
                throw new ArgumentException(StringHelpers.DecodeBase64Unicode("bABpAG4AZQBOAHUAbQBiAGUAcgAgAG8AdQB0ACAAbwBmACAAYgBvAHUAbgBkAHMA"));
            }
            this.lines[lineNumber] = this.NormalizeLine(text);
        }

        [SpecialName]
        public int CountFilledLines()
        {
            int filled = 0;
            int count = this.GetLineCount();
            for (int i = 0; i < count; i++)
            {
                if (this.lines[i] == null)
                {
                    break;
                }
                filled++;
            }
            return filled;
        }

        [SpecialName]
        public string GetFirstLine()
        {
            return this.lines[0];
        }

        [SpecialName]
        public string JoinLines()
        {
            string joined = string.Empty;
            int count = this.GetLineCount();
            for (int i = 0; i < count; i++)
            {
                if (this.lines[i] == null)
                {
                    break;
                }
                joined = joined + this.lines[i] + Environment.NewLine;
            }
            return joined;
        }

        [SpecialName]
        public void SetText(string text)
        {
            // The limit equals the line count, so the last part keeps the remaining text, newlines
            // included. For example, with 2 lines, "A", newline, "B", newline, "C" splits into "A"
            // and "B", newline, "C".
            string[] parts = Strings.Split(text, Environment.NewLine, this.GetLineCount(), CompareMethod.Text);
            // Walks backward and nulls trailing empty parts, stopping at the first non-empty one.
            // "A" plus a newline becomes "A" and null, but an empty part between lines stays empty
            // and is stored.
            for (int i = parts.Length; i > 0; i--)
            {
                if (!string.IsNullOrEmpty(parts[i - 1]))
                {
                    break;
                }
                parts[i - 1] = null;
            }
            // The old contents are cleared only after splitting. If NormalizeLine throws partway
            // through, the buffer keeps just the lines already stored.
            this.ClearLines();
            int lastIndex = parts.Length - 1;
            for (int j = 0; j <= lastIndex; j++)
            {
                if (parts[j] != null)
                {
                    this.lines[j] = this.NormalizeLine(parts[j]);
                }
            }
        }

        public override string ToString()
        {
            return this.JoinLines();
        }

        /// <summary>
        /// Chooses the fill character, zero or space, and the flag passed to FitToLength in
        /// GetPaddedLine.
        /// </summary>
        internal enum Alignment
        {
            ZeroLeft = 0,
            ZeroRight = 1,
            SpaceLeft = 2,
            SpaceRight = 3
        }
    }
}
