using System;
using Xunit;
using ZalbenixServers;

namespace Zalbenix.App.Tests
{
    // Z3 through the program: the page's xml island asks for a newer FirstPlugin than the one
    // installed, so the program downloads it from the island's address (plug-in server stand-in
    // on 127.0.0.1) and loads the plug-ins again.
    public class Z3PluginDownloadTests
    {
        [Fact]
        public void OutdatedPluginIsDownloadedFromTheIslandsAddress()
        {
            using (var server = new ZalbenixServer(AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.BaseDirectory))
            using (var app = new ZalbenixProcess("ForcePluginDownload", "1"))
            {
                string island = "<xml id=\"metasystem\"><metasystem xmlns=\"http://schema-host.example/schema/bdmsc\" xmlns:p=\"http://www.vendor.example/schema/plugins\">" +
                    "<content><info><action>start</action><location>file:///tmp/x</location><buildtime>2026-01-01T00:00:00</buildtime></info>" +
                    "<pluginsrequired><plugin><p:name>FirstPlugin</p:name><p:version>2.0</p:version><p:guid>27f00970-09be-4b77-8a01-f0f5f9a9eee6</p:guid>" +
                    "<p:publickeytoken>00</p:publickeytoken><p:download><url>" + server.PluginUrl + "FirstPlugin.dll</url></p:download></plugin></pluginsrequired>" +
                    "</content></metasystem></xml>";
                app.Drive(ZalbenixProcess.Request("DoActivation", app.Config("DoActivation", "<html><body>" + island + "</body></html>")), "internal|init|0|");

                Assert.Contains("- Plugin FirstPlugin version 2.0 not available or out of date", app.Log);
                Assert.Contains("Downloading 1 plugin(s)", app.Log);
                Assert.Contains("Success download plugin(s) [1]", app.Log);
            }
        }
    }
}
