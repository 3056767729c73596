using Xunit;

namespace Zalbenix.App.Tests
{
    public class ConfigPagesAndErrorsTests
    {
        const string ErrorPage = "<html><body><h1 id=\"caption\"></h1><p id=\"main\"></p><p id=\"status\"></p>" +
                                 "<input type=\"button\" name=\"RetryButton\" value=\"Wiederholen\"></body></html>";

        // Start and error page are unpacked from the config's Base64 zips; an error is
        // shown on the config's error page with the system error code as exit code.
        [Fact]
        public void MissingStartPageIsShownOnTheConfigsErrorPage()
        {
            using (var app = new ZalbenixProcess())
            {
                // the config has a page for another action only
                string cfg = app.Config("DoRegistration", "<html><body>Registrierung</body></html>", "", ErrorPage);
                string output = app.Drive(ZalbenixProcess.Request("DoActivation", cfg), "internal|cancel|0|");

                Assert.Contains("Setting errorpage to: ", app.Log);
                Assert.Contains("Set ExitCode: -202 [ErrorInfoTypeSystem]", app.Log); // SYSTEM_ERROR_START_PAGE_MISSING
                Assert.Contains("Zalbenix.Error.htm [PageTypeError, local]", app.Log);
                // The texts are written into the error page's elements (BdmscDocHandler)
                Assert.Contains("<h1 id=\"caption\">Client Fehler</h1>", output);
                Assert.Contains("<p id=\"main\">Bei der Verarbeitung ist ein Fehler aufgetreten.", output);
                // "cancel" on the error page closes without asking: 98
                Assert.Contains("call internal|cancel|0| => 1 ExitCode 98", output);
            }
        }

        [Fact]
        public void StartPageOfTheActionIsUnpackedFromTheConfig()
        {
            using (var app = new ZalbenixProcess())
            {
                string cfg = app.Config("DoRegistration", "<html><body>Registrierung</body></html>", "", ErrorPage);
                app.Drive(ZalbenixProcess.Request("DoRegistration", cfg));

                Assert.Contains("Success copying file", app.Log);
                Assert.Contains("DoRegistration.htm [PageTypeStart, local]", app.Log);
                Assert.DoesNotContain("Set ExitCode: -2", app.Log);
            }
        }
    }
}
