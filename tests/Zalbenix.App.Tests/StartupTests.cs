using System.IO;
using Xunit;

namespace Zalbenix.App.Tests
{
    // Start-up of zalbenix.exe with a request on the command line.
    public class StartupTests
    {
        [Fact]
        public void MalformedRequestSetsTheCommandLineErrorCode()
        {
            using (var app = new ZalbenixProcess())
            {
                app.Start("not-base64!");
                // the command line error (-200) is the exit code while the error text is shown ...
                Assert.True(app.WaitForLog("Set ExitCode: -200"), app.Log);
                Assert.Contains("Exception: Decoding base64 command line.", app.Log);
                // ... until the user closes the window, which the program records as 99 on top
                Assert.Equal(99, app.CloseAndWait());
                Assert.Contains("ExitCode history: 99;-200;", app.Log);
            }
            using (var app = new ZalbenixProcess())
            {
                // a request whose action needs a config file that is not there
                string output = app.Drive(ZalbenixProcess.Request("GetUser", Path.Combine(app.Home, "missing.cfg")), "internal|close|0|");
                Assert.Contains("(-200 \"Konfigurationsdatei Datei konnte nicht gefunden werden", output);
            }
        }

        [Fact]
        public void GoodRequestOpensTheStartPageOfTheConfig()
        {
            using (var app = new ZalbenixProcess())
            {
                string cfg = app.Config("DoActivation", "<html><body><p id=\"main\">Start</p></body></html>", "<CaptionText>Z1 Test</CaptionText>");
                app.Start(ZalbenixProcess.Request("DoActivation", cfg));
                Assert.True(app.WaitForLog("[PageTypeStart, local]"), app.Log);
                Assert.Contains("Success parsing commandline.", app.Log);
                Assert.Contains("Navigating to startpage: '" + Path.Combine(app.Home, "tmp"), app.Log);
                // the plug-ins were copied to the user's plug-in folder and loaded from there
                Assert.True(File.Exists(Path.Combine(app.Home, ".config", "Rendazo Data Service", "on4u3", "plugins", "FirstPlugin.dll")));
                Assert.DoesNotContain("Error loading plugins", app.Log);
                app.Title = "Z1 Test";
                app.CloseAndWait();
            }
        }
    }
}
