using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace Rendazo.LansaLin
{
    /// <summary>
    /// Authenticode check of a signed file (exe, dll, cab), handed on to osslsigncode, which checks
    /// the signature against the system's trusted root certificates.
    /// </summary>
    public static class CertficateHelper
    {
        /// <summary>
        /// true when the signature holds, its chain leads to a trusted root and the signer's CN is
        /// subjectName; signerName gets the signer's CN, trusted whether signature and chain hold
        /// </summary>
        public static bool TestFile(string fileName, string subjectName, ref string signerName, ref bool trusted)
        {
            trusted = false;
            if (!File.Exists(fileName))
            {
                signerName = "file not found";
                return false;
            }

            string output;
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo("osslsigncode", "verify -in \"" + fileName + "\"");
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                using (Process p = Process.Start(psi))
                {
                    p.StandardError.ReadToEndAsync();
                    output = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                signerName = ex.Message;
                return false;
            }

            Match subject = Regex.Match(output, @"Subject: .*?CN=([^/\r\n]*)");
            signerName = subject.Success ? subject.Groups[1].Value.Trim() : string.Empty;
            trusted = output.Contains("Signature verification: ok");
            return trusted && signerName == subjectName;
        }
    }
}
