using System;
using System.Collections.Generic;
using System.IO;
using mshtml;
using Rendazo.MetaPluginManager;
using Xunit;

namespace Zalbenix.Controls.Tests
{
    public class PluginTests
    {
        private const string FirstPluginGuid = "27f00970-09be-4b77-8a01-f0f5f9a9eee6";

        [Fact]
        public void CalvaLorLoadsFirstPluginInItsOwnDomainAndCallsItByName()
        {
            // The host copies the plug-in and its contract into the plugins folder, then loads them.
            string plugins = Path.Combine(Path.GetTempPath(), "zc-plugins-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(plugins);
            foreach (string file in new[] { "FirstPlugin.dll", "IMetaClass.dll" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(plugins, file));
            }
            CalvaLor manager = new CalvaLor();
            try
            {
                List<string> messages = new List<string>();
                string error = string.Empty;
                Assert.True(manager.DoLoadPlugin(plugins, "*.dll", ref error), error);
                Assert.True(manager.StillLoaded(true));

                int index = manager.GetPluginByGuidAndVersion(FirstPluginGuid, "1.0");
                Assert.Equal(0, index);
                Assert.Equal(-1, manager.GetPluginByGuidAndVersion(FirstPluginGuid, "1.1"));
                Assert.Equal("FirstPlugin", manager.ModulName(index));

                HTMLDocumentClass page = new HTMLDocumentClass("<html><body><p id='status'></p></body></html>", "file:///page.html");
                Assert.True(manager.Invoke(index, page, "Ping"));
                Assert.True(manager.Invoke(index, "Init", new byte[] { (byte)('p' ^ 15), (byte)('w' ^ 15) }, 2));
                // DownloadUpdates is found and run by reflection: it answers false without an error;
                // a name the plug-in lacks answers false with one.
                Assert.False(manager.Invoke(index, "DownloadUpdates", plugins, plugins, "<files/>", new SortedList<string, string>(), new List<string>()));
                Assert.Equal(string.Empty, manager.LastError(index));
                Assert.False(manager.Invoke(index, "NoSuchFunction"));
                Assert.NotEqual(string.Empty, manager.LastError(index));
            }
            finally
            {
                manager.DoUnload();
                Directory.Delete(plugins, true);
            }
        }

        [Fact]
        public void ANativeLibraryInThePluginsFolderLeavesFirstPluginLoadable()
        {
            string plugins = Path.Combine(Path.GetTempPath(), "zc-plugins-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(plugins);
            foreach (string file in new[] { "FirstPlugin.dll", "IMetaClass.dll" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(plugins, file));
            }
            // a native library that the mask matches as well
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libuser32.dll.so"), Path.Combine(plugins, "user32.dll"));
            CalvaLor manager = new CalvaLor();
            try
            {
                string error = string.Empty;
                Assert.True(manager.DoLoadPlugin(plugins, "*.dll", ref error), error);
                Assert.Equal(0, manager.GetPluginByGuidAndVersion(FirstPluginGuid, "1.0"));
            }
            finally
            {
                manager.DoUnload();
                Directory.Delete(plugins, true);
            }
        }
    }
}
