using System;
using System.Collections.Generic;

namespace Utils
{
    public static class StringUtils
    {
        /// <summary>
        /// Splits a text into at most maxLines lines of lineLength characters, each with the prefix,
        /// separated by line feeds; with wordWrap a line breaks after the last blank that fits.
        /// </summary>
        public static string SeparateStringWithLineFeed(string text, int lineLength, int maxLines, string prefix, bool wordWrap)
        {
            List<string> lines = new List<string>();
            string rest = (text ?? "").Trim();
            while (rest.Length > 0 && lines.Count < maxLines)
            {
                int cut = Math.Min(lineLength, rest.Length);
                if (wordWrap && cut < rest.Length && rest.LastIndexOf(' ', cut) > 0)
                    cut = rest.LastIndexOf(' ', cut);
                lines.Add(prefix + rest.Substring(0, cut).Trim());
                rest = rest.Substring(cut).Trim();
            }
            return String.Join(Environment.NewLine, lines);
        }
    }
}
