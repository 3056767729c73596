// Stand-in for TCabinetFile, the cabinet (CAB) library class that 001's InstallUpdateFiles uses to
// unpack downloaded update cabinets, with the members it calls. It hands the work on to Debian's
// cabextract: the file list comes from "cabextract -l", each Extract(i) unpacks one file into
// OutputDirectory. Events: FileFound and ListChanged while the list is read, FileExtractBefore
// and FileExtractComplete around each file, the sender being the file's entry (its name).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Rendazo.LansaLin
{
    public class TCabinetFile
    {
        /// <summary>One file of the cabinet; ToString gives its name inside the cabinet.</summary>
        public sealed class CabinetEntry
        {
            public string FileName;
            public long Size;

            public override string ToString()
            {
                return FileName;
            }
        }

        private List<CabinetEntry> m_entries;

        public event EventHandler FileExtractBefore;
        public event EventHandler FileExtractComplete;
        public event EventHandler FileFound;
        public event ListChangedEventHandler ListChanged;

        public TCabinetFile(string fileName)
        {
            Name = fileName;
            OutputDirectory = Path.GetDirectoryName(Path.GetFullPath(fileName));
        }

        /// <summary>The cabinet file.</summary>
        public string Name { get; private set; }

        public string OutputDirectory { get; set; }

        /// <summary>Number of files in the cabinet; the list is read on first use.</summary>
        public int Count
        {
            get { return Entries.Count; }
        }

        public CabinetEntry this[int index]
        {
            get { return Entries[index]; }
        }

        private List<CabinetEntry> Entries
        {
            get
            {
                if (m_entries == null)
                    ReadList();
                return m_entries;
            }
        }

        /// <summary>Unpacks file number index into OutputDirectory, keeping its folders.</summary>
        public void Extract(int index)
        {
            CabinetEntry entry = Entries[index];
            if (FileExtractBefore != null)
                FileExtractBefore(entry, EventArgs.Empty);
            Directory.CreateDirectory(OutputDirectory);
            StringBuilder pattern = new StringBuilder();
            foreach (char c in entry.FileName)
            {
                if (c == '*' || c == '?' || c == '[' || c == ']' || c == '\\')
                    pattern.Append('\\');
                pattern.Append(c);
            }
            CabExtract(string.Format("-q -d \"{0}\" -F \"{1}\" \"{2}\"", OutputDirectory, pattern, Name));
            if (!File.Exists(Path.Combine(OutputDirectory, entry.FileName)))
                throw new IOException(string.Format("{0} was not extracted from {1}", entry.FileName, Name));
            if (FileExtractComplete != null)
                FileExtractComplete(entry, EventArgs.Empty);
        }

        /// <summary>Reads the listing: a line " size | date time | name" per file.</summary>
        private void ReadList()
        {
            string listing = CabExtract(string.Format("-l \"{0}\"", Name));
            m_entries = new List<CabinetEntry>();
            bool inList = false;
            foreach (string line in listing.Split('\n'))
            {
                if (line.StartsWith("-----------+"))
                {
                    inList = true;
                    continue;
                }
                string[] parts = line.Split(new[] { " | " }, 3, StringSplitOptions.None);
                if (!inList || parts.Length != 3)
                    continue;
                CabinetEntry entry = new CabinetEntry { FileName = parts[2].TrimEnd('\r'), Size = long.Parse(parts[0].Trim()) };
                m_entries.Add(entry);
                if (FileFound != null)
                    FileFound(entry, EventArgs.Empty);
                if (ListChanged != null)
                    ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, m_entries.Count - 1));
            }
        }

        private static string CabExtract(string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo("cabextract", arguments);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            using (Process process = Process.Start(start))
            {
                System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new IOException("cabextract " + arguments + ": " + error.Result.Trim());
                return output;
            }
        }
    }
}
