using Xunit;

namespace Zalbenix.App.Tests
{
    // The page's script API (window.external.InvokeExternalAction / GetExternalData).
    public class PageScriptTests
    {
        [Fact]
        public void InternalActionsOfThePageReachTheForm()
        {
            using (var app = new ZalbenixProcess())
            {
                string cfg = app.Config("DoActivation", "<html><body><form name=\"f\"><input type=\"hidden\" name=\"job\" value=\"\"></form></body></html>");
                string output = app.Drive(ZalbenixProcess.Request("DoActivation", cfg),
                    "internal|init|0|", "internal|unknownfunction|0|", "internal|close|0|");

                Assert.Contains("call internal|init|0| => 1", output);
                Assert.Contains("call internal|unknownfunction|0| => 0", output);
                // "close" records 99 and closes the window
                Assert.Contains("call internal|close|0| => 1 ExitCode 99", output);
                Assert.Equal(99, app.ExitCode);
                Assert.Contains("ExitCode history: 99;", app.Log);
            }
        }
    }
}
