using System;
using Xunit;

namespace Zalbenix.App.Tests
{
    // A server asking for proxy authentication (HTTP 407) makes the program ask for the
    // credentials in its logon dialog (SelectUserDlg); closed by the user, the download fails.
    public class ProxyCredentialsTests
    {
        [Fact]
        public void Http407AsksForCredentials()
        {
            // a server that answers 407 to a request without proxy credentials
            using (var server = new ProxyTests.LoopbackProxy("x:y"))
            using (var app = new ZalbenixProcess("ForcePluginDownload", "1"))
            {
                string island = "<xml id=\"metasystem\">" + ZalbenixProcess.PluginMetasystem("2.0", "http://127.0.0.1:" + server.Port + "/FirstPlugin.dll") + "</xml>";
                app.StartDrive(ZalbenixProcess.Request("DoActivation", app.Config("DoActivation", "<html><body>" + island + "</body></html>")), "internal|init|0|");

                Assert.True(app.CloseWindowWhenShown("Proxy-Server Anmeldung"), app.Log);
                app.DriveOutput();
                Assert.Contains("(407)", app.Log);
                Assert.Contains("Error downloading plugins", app.Log);
            }
        }
    }
}
