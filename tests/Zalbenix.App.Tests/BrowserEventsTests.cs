using Xunit;

namespace Zalbenix.App.Tests
{
    // The browser's navigation events reach the form and are logged (wbc.log); a failed
    // navigation is handled as a navigation error with its exit code.
    public class BrowserEventsTests
    {
        [Fact]
        public void FailedNavigationOfThePageBecomesANavigationError()
        {
            using (var app = new ZalbenixProcess())
            {
                // nothing listens on port 9 of this machine
                string page = "<html><body><form name=\"f\" method=\"post\" action=\"http://127.0.0.1:9/x\"><input type=\"hidden\" name=\"job\" value=\"unset\"></form></body></html>";
                string output = app.Drive(ZalbenixProcess.Request("DoActivation", app.Config("DoActivation", page)), "internal|autoforward|0|");

                Assert.Contains(">>>>> BeforeNavigate: http://127.0.0.1:9/x", app.Log);
                Assert.Contains("NavigateError [", app.Log);
                Assert.Contains("Set ExitCode: -214", app.Log); // SYSTEM_ERROR_NAVIGATION
                Assert.Contains("exit " + (-214), output);
            }
        }
    }
}
