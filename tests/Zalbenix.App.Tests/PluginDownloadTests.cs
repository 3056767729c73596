using System;
using Xunit;
using ZalbenixServers;

namespace Zalbenix.App.Tests
{
    // Plug-ins through the program: the page's xml island asks for a newer FirstPlugin than the one
    // installed, so the program downloads it from the island's address (plug-in server stand-in
    // on 127.0.0.1) and loads the plug-ins again.
    public class PluginDownloadTests
    {
        [Theory]
        [InlineData("default")]
        [InlineData("bypass")] // a direct connection: no proxy on the requests
        public void OutdatedPluginIsDownloadedFromTheIslandsAddress(string proxy)
        {
            using (var server = new ZalbenixServer(AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.BaseDirectory))
            using (var app = new ZalbenixProcess("ForcePluginDownload", "1", "Proxy", proxy))
            {
                string island = "<xml id=\"metasystem\">" + ZalbenixProcess.PluginMetasystem("2.0", server.PluginUrl + "FirstPlugin.dll") + "</xml>";
                app.Drive(ZalbenixProcess.Request("DoActivation", app.Config("DoActivation", "<html><body>" + island + "</body></html>")), "internal|init|0|");

                Assert.Contains("- Plugin FirstPlugin version 2.0 not available or out of date", app.Log);
                Assert.Contains("Downloading 1 plugin(s)", app.Log);
                Assert.Contains("Success download plugin(s) [1]", app.Log);
            }
        }
    }
}
