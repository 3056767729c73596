using System;
using Xunit;

namespace Zalbenix.App.Tests
{
    // Z9: a server asking for proxy authentication (HTTP 407) makes the program ask for the
    // credentials in its logon dialog (SelectUserDlg); closed by the user, the download fails.
    public class Z9ProxyCredentialsTests
    {
        [Fact]
        public void Http407AsksForCredentials()
        {
            // a server that answers 407 to a request without proxy credentials
            using (var server = new Z9ProxyTests.LoopbackProxy("x:y"))
            using (var app = new ZalbenixProcess("ForcePluginDownload", "1"))
            {
                int port = server.Port;
                string island = "<xml id=\"metasystem\"><metasystem xmlns=\"http://schema-host.example/schema/bdmsc\" xmlns:p=\"http://www.vendor.example/schema/plugins\">" +
                    "<content><info><action>start</action><location>file:///tmp/x</location><buildtime>2026-01-01T00:00:00</buildtime></info>" +
                    "<pluginsrequired><plugin><p:name>FirstPlugin</p:name><p:version>2.0</p:version><p:guid>27f00970-09be-4b77-8a01-f0f5f9a9eee6</p:guid>" +
                    "<p:publickeytoken>00</p:publickeytoken><p:download><url>http://127.0.0.1:" + port + "/FirstPlugin.dll</url></p:download></plugin></pluginsrequired>" +
                    "</content></metasystem></xml>";
                app.StartDrive(ZalbenixProcess.Request("DoActivation", app.Config("DoActivation", "<html><body>" + island + "</body></html>")), "internal|init|0|");

                Assert.True(app.CloseWindowWhenShown("Proxy-Server Anmeldung"), app.Log);
                app.DriveOutput();
                Assert.Contains("(407)", app.Log);
                Assert.Contains("Error downloading plugins", app.Log);
            }
        }
    }
}
