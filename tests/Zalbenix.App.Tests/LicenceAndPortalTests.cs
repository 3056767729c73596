using System.IO;
using System.Linq;
using Xunit;
using ZalbenixServers;

namespace Zalbenix.App.Tests
{
    public class LicenceAndPortalTests
    {
        // The page's form (its hidden fields) goes to the portal when the page asks for
        // "autoforward"; the portal stand-in on 127.0.0.1 receives the POST.
        [Fact]
        public void AutoforwardPostsThePageFormToThePortal()
        {
            using (var server = new ZalbenixServer(Path.GetTempPath(), Path.GetTempPath()))
            using (var app = new ZalbenixProcess())
            {
                string page = "<html><body><form name=\"on4u3\" method=\"post\" action=\"" + server.Url + "test1/CMS/cms.aspx\">" +
                    "<input type=\"hidden\" name=\"job\" value=\"unset\"><input type=\"hidden\" name=\"ProductlineID\" value=\"7\"></form></body></html>";
                string output = app.Drive(ZalbenixProcess.Request("DoActivation", app.Config("DoActivation", page)), "internal|autoforward|0|");

                Assert.Contains("call internal|autoforward|0| => 1", output);
                PortalRequest post = server.Received.Single(r => r.Method == "POST");
                Assert.Equal("/test1/CMS/cms.aspx", post.Path);
                Assert.Equal("unset", post["job"]);
                Assert.Equal("7", post["ProductlineID"]);
            }
        }

        // A licence action (start trial) runs through DrmHandler to the DRM library; its
        // signature check refuses the unsigned stand-in, so no licence value reaches the page.
        [Fact]
        public void TrialActionEndsAtTheDrmRefusal()
        {
            using (var app = new ZalbenixProcess())
            {
                string page = "<html><body><form name=\"f\"><input type=\"hidden\" name=\"job\" value=\"\"><input type=\"hidden\" name=\"serial\" value=\"\"></form></body></html>";
                string output = app.Drive(ZalbenixProcess.Request("DoActivation", app.Config("DoActivation", page)), "internal|init|0|");

                Assert.Contains("Error: DRM Handler Check signature: CN=\"\" Signature=\"False\"", app.Log);
                Assert.Contains("Error: calling DrmHandler.PerformRequest(): GetUserDef, GetSerial, GetGUID", app.Log);
                Assert.Contains("ExitCode -213", output); // SYSTEM_ERROR_DRM_CALL
                Assert.Contains("Hidden field values found: [0]", app.Log);
            }
        }

        // The forced offline wizard (no page completes under it) closes like the start page:
        // a window close records 99, its Abbrechen answered Ja records 98.
        [Fact]
        public void ForcedOfflineWizardClosesOnWindowCloseAndOnCancel()
        {
            const string force = "<ForcedOfflineType>Force</ForcedOfflineType>";
            using (var app = new ZalbenixProcess { Title = "Z5 Wizard" })
            {
                app.Start(ZalbenixProcess.Request("DoActivation", app.Config("DoActivation", "<html><body></body></html>", "<CaptionText>Z5 Wizard</CaptionText>"), force));
                Assert.True(app.WaitForLog("Invoking Offline Registration"), app.Log);
                Assert.Equal(99, app.CloseAndWait());
                Assert.Contains("ExitCode history: 99;", app.Log);
            }
            using (var app = new ZalbenixProcess())
            {
                app.Drive(ZalbenixProcess.Request("DoActivation", app.Config("DoActivation", "<html><body></body></html>"), force), "click|&Abbrechen", "click|Yes");
                Assert.Contains("ExitCode history: 98;", app.Log);
                Assert.Equal(98, app.ExitCode);
            }
        }
    }
}
