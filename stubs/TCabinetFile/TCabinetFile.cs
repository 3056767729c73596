// Stand-in for TCabinetFile, the CAB archive reader the updater extracts its downloads with:
// the archive is listed and extracted by Debian's cabextract.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace Rendazo.LansaLin
{
    public class TCabinetFile
    {
        private readonly string m_fileName;
        private List<string> m_files;

        /// <summary>raised with the entry name as sender before and after each extraction</summary>
        public event EventHandler FileExtractBefore;
        public event EventHandler FileExtractComplete;
        /// <summary>raised with the entry name as sender for each entry of the archive</summary>
        public event EventHandler FileFound;
        public event ListChangedEventHandler ListChanged;

        public string OutputDirectory = string.Empty;

        public TCabinetFile(string fileName)
        {
            m_fileName = fileName;
        }

        public string Name
        {
            get { return m_fileName; }
        }

        /// <summary>number of files in the archive</summary>
        public int Count
        {
            get { return Files.Count; }
        }

        public void Extract(int index)
        {
            string entry = Files[index];
            if (FileExtractBefore != null) FileExtractBefore(entry, EventArgs.Empty);
            string dir = string.IsNullOrEmpty(OutputDirectory) ? Path.GetDirectoryName(m_fileName) : OutputDirectory;
            Run("-q -F \"" + entry + "\" -d \"" + dir + "\" \"" + m_fileName + "\"");
            if (FileExtractComplete != null) FileExtractComplete(Path.Combine(dir, entry), EventArgs.Empty);
        }

        private List<string> Files
        {
            get
            {
                if (m_files == null)
                {
                    // cabextract -l: a header, a dashed line, then "size | date time | name" rows
                    List<string> files = new List<string>();
                    bool rows = false;
                    foreach (string line in Run("-l \"" + m_fileName + "\"").Split('\n'))
                    {
                        string[] cols = line.Split('|');
                        if (line.StartsWith("-----"))
                            rows = true;
                        else if (rows && cols.Length == 3)
                        {
                            files.Add(cols[2].Trim());
                            if (FileFound != null) FileFound(cols[2].Trim(), EventArgs.Empty);
                        }
                    }
                    m_files = files;
                    if (ListChanged != null) ListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
                }
                return m_files;
            }
        }

        private static string Run(string arguments)
        {
            ProcessStartInfo psi = new ProcessStartInfo("cabextract", arguments);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                System.Threading.Tasks.Task<string> errorTask = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                string error = errorTask.Result;
                if (p.ExitCode != 0)
                    throw new IOException("cabextract " + arguments + ": " + error);
                return output;
            }
        }
    }
}
