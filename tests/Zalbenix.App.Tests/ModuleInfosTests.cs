using System;
using System.IO;
using System.Linq;
using Rendazo.LorleVan;
using Rendazo.Plugin;
using Xunit;

namespace Zalbenix.App.Tests
{
    // Module inventory: ZalbenixModuleInfos and BdmscModuleInfosLogger list the program's
    // modules and plug-ins with version and signature (osslsigncode) in the log.
    public class ModuleInfosTests : IDisposable
    {
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "z12mod_" + Guid.NewGuid().ToString("N"));
        readonly string m_config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_config);
            try { Directory.Delete(m_dir, true); } catch { }
        }

        static string Built(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);

        [Fact]
        public void ProgramLogsItsModulesInDebugMode()
        {
            using (var app = new ZalbenixProcess("debug", "1"))
            {
                app.Start("not-base64!");
                Assert.True(app.WaitForLog("Module versions end", 120), app.Log);
                string log = app.Log;
                Assert.Contains("zalbenix.exe\" Company: ", log);
                // the program's own libraries, unsigned here, so the signature check fails
                Assert.Contains("\"Modul: \"" + Built("rendazo.lorlevan.dll") + "\" Company: ", log);
                Assert.Contains("Signature: failed", log);
                app.CloseAndWait();
            }
        }

        [Fact]
        public void ModulesAreTypedByTheirFolderAndAFolderWithoutTheProgramIsNoInventory()
        {
            string main = Path.Combine(m_dir, "app");
            string plugins = Path.Combine(m_dir, "config", "Rendazo Data Service", "on4u3", "plugins");
            Directory.CreateDirectory(main);
            Directory.CreateDirectory(plugins);
            File.Copy(Built("zalbenix.exe"), Path.Combine(main, "zalbenix.exe"));
            File.Copy(Built("rendazo.lorlevan.dll"), Path.Combine(main, "Rendazo.LorleVan.dll"));
            File.Copy(Built("FirstPlugin.dll"), Path.Combine(main, "FirstPlugin.dll"));
            File.Copy(Built("HtmlAgilityPack.dll"), Path.Combine(main, "HtmlAgilityPack.dll"));
            File.Copy(Built("FirstPlugin.dll"), Path.Combine(plugins, "FirstPlugin.dll"));
            File.Copy(Built("rendazo.xml.dll"), Path.Combine(plugins, "rendazo.xml.dll"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(m_dir, "config"));

            var infos = new ZalbenixModuleInfos(main);
            Assert.True(infos.PathValid);
            Assert.Equal(6, infos.GetModulesInfo());
            // (the code joins its folders with '\\', so a name is matched at the end of the path)
            string Type(string folder, string name) => infos.ModuleInfoList.Single(m =>
                m.FullModuleName.EndsWith(name) && m.FullModuleName.Contains("plugins") == (folder == plugins)).ModuleType.ToString();
            Assert.Equal("Bdmsc", Type(main, "zalbenix.exe"));
            Assert.Equal("Bdmsc", Type(main, "Rendazo.LorleVan.dll"));
            Assert.Equal("Bdmsc", Type(main, "FirstPlugin.dll"));       // a plug-in name in the program folder
            Assert.Equal("Unknown", Type(main, "HtmlAgilityPack.dll"));  // not a product file
            Assert.Equal("Plugin", Type(plugins, "FirstPlugin.dll"));
            Assert.Equal("Unknown", Type(plugins, "rendazo.xml.dll"));  // a program library in the plug-in folder
            Assert.Contains("FirstPlugin.dll\" Company: ", infos.ModulesInfoStr.Split('\n').Single(l => l.StartsWith("\"Plugin: ")));

            // without zalbenix.exe the folder is no installation: nothing is listed or logged
            File.Delete(Path.Combine(main, "zalbenix.exe"));
            string logFile = Path.Combine(m_dir, "modules.log");
            using (var log = new LogWriter(logFile, false, true))
                BdmscModuleInfosLogger.WriteModuleInfosToLog(main, log);
            Assert.False(new ZalbenixModuleInfos(main).PathValid);
            Assert.Equal(0, new ZalbenixModuleInfos(main).GetModulesInfo());
            Assert.Equal("", File.ReadAllText(logFile));
        }
    }
}
