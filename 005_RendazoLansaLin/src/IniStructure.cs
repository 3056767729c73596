using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Rendazo.LansaLin
{
    /// <summary>
    /// Reads and writes the lines of one section of an ini file
    /// </summary>
    public static class IniStructure
    {
        /// <summary>
        /// the non-empty lines of a section (null when the file or section is missing)
        /// </summary>
        public static string[] GetDataFromIni(string iniLocation, string sectionName)
        {
            if (!File.Exists(iniLocation))
                return null;

            List<string> lines = new List<string>(File.ReadAllLines(iniLocation, Encoding.Default));
            int start = FindSection(lines, sectionName);
            if (start < 0)
                return null;

            List<string> data = new List<string>();
            for (int i = start + 1; i < lines.Count && !IsSection(lines[i]); i++)
            {
                if (lines[i].Trim().Length > 0)
                    data.Add(lines[i].Trim());
            }
            return data.ToArray();
        }

        /// <summary>
        /// replaces the content of a section (created when missing); without a section name the
        /// values are added at the end of the file
        /// </summary>
        public static void SaveDataToIni(string iniLocation, string sectionName, string[] values)
        {
            List<string> lines = File.Exists(iniLocation)
                ? new List<string>(File.ReadAllLines(iniLocation, Encoding.Default))
                : new List<string>();

            if (string.IsNullOrEmpty(sectionName))
            {
                lines.AddRange(values);
            }
            else
            {
                int start = FindSection(lines, sectionName);
                if (start < 0)
                {
                    lines.Add("[" + sectionName + "]");
                    start = lines.Count - 1;
                }
                int end = start + 1;
                while (end < lines.Count && !IsSection(lines[end]))
                    end++;
                lines.RemoveRange(start + 1, end - start - 1);
                lines.InsertRange(start + 1, values);
            }
            File.WriteAllLines(iniLocation, lines.ToArray(), Encoding.Default);
        }

        private static bool IsSection(string line)
        {
            string s = line.Trim();
            return s.StartsWith("[") && s.EndsWith("]");
        }

        private static int FindSection(List<string> lines, string sectionName)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (IsSection(lines[i]) && string.Equals(lines[i].Trim().Trim('[', ']'), sectionName, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
