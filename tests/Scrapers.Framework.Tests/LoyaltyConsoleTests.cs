using System.Diagnostics;
using System.IO;
using Xunit;

namespace Scrapers.Framework.Tests
{
    /// <summary>LoyaltyConsole.exe reads the request on stdin and answers on stdout, or on stderr with exit code 1.</summary>
    public class LoyaltyConsoleTests
    {
        private const string Request =
            "<request><MilesAndMore><Balance><fields><user>4711</user><pin>1234</pin></fields></Balance></MilesAndMore></request>";

        private static string Site(string path, string body)
        {
            if (path == "/login")
                return body.Contains("user=4711") && body.Contains("pin=1234")
                    ? "<html><body>Meilen: <span id='miles'>40630</span></body></html>"
                    : "<html><body>Falsche PIN</body></html>";
            return "<html><body><form action='/login' method='post'><input name='user'/><input type='password' name='pin'/></form></body></html>";
        }

        private static int Run(string siteUrl, string stdin, out string stdout, out string stderr)
        {
            string dir = Path.Combine(Path.GetTempPath(), "loyalty-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string bin = System.AppDomain.CurrentDomain.BaseDirectory;
            foreach (string file in Directory.GetFiles(bin, "*.dll"))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            File.Copy(Path.Combine(bin, "LoyaltyConsole.exe"), Path.Combine(dir, "LoyaltyConsole.exe"));
            File.WriteAllText(Path.Combine(dir, "LoyaltyConsole.exe.config"),
                "<configuration><appSettings><add key='MilesAndMore.Url' value='" + siteUrl + "'/></appSettings></configuration>");
            ProcessStartInfo info = new ProcessStartInfo("mono", "LoyaltyConsole.exe")
            {
                WorkingDirectory = dir, UseShellExecute = false,
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
            };
            using (Process p = Process.Start(info))
            {
                p.StandardInput.Write(stdin);
                p.StandardInput.Close();
                stdout = p.StandardOutput.ReadToEnd();
                stderr = p.StandardError.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        [Fact]
        public void BalanceRequestLogsInAndPrintsTheMiles()
        {
            using (LoopbackSite site = new LoopbackSite(Site))
            {
                string stdout, stderr;
                Assert.Equal(0, Run(site.Url, Request, out stdout, out stderr));
                Assert.Equal("40630", stdout);
            }
        }

        [Fact]
        public void BadRequestsEndWithMessageAndExitCode1()
        {
            using (LoopbackSite site = new LoopbackSite(Site))
            {
                string stdout, stderr;
                Assert.Equal(1, Run(site.Url, "<request><MilesAndMore/></request>", out stdout, out stderr));
                Assert.NotEmpty(stderr);
                Assert.Equal(1, Run(site.Url, Request.Replace("MilesAndMore", "Unknown"), out stdout, out stderr));
                Assert.Contains("Unknown loyalty programme: Unknown", stderr);
                Assert.Equal(1, Run(site.Url, Request.Replace("1234", "9999"), out stdout, out stderr));
                Assert.Contains("Login failed", stderr);
                Assert.Equal("", stdout);
            }
        }
    }
}
