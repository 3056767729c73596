/*
 * Finds an installed program folder, then lists its DLLs and those in a per-user plugin folder,
 * with each file's version details and a signature check result. The constructor settles every
 * path once and sets pathValid only when the folder holds zalbenix.exe. GetModulesInfo does the
 * work: Reset clears the shared list and seeds it with the main executable, both folders are
 * scanned and each file is classified, then BuildModuleInfoStr turns the list into text.
 * ModulesInfoStr and LogModulesInfo run that scan again on each use, so the list and the text
 * always reflect the latest call.
 */
namespace Rendazo.LorleVan
{
    using Rendazo.LansaLin;
    using Rendazo.Plugin;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;

    public class ZalbenixModuleInfos
    {
        /// <summary>
        /// Passed to CertficateHelper.TestFile for every listed file when the signature text is
        /// built.
        /// </summary>
        private const string MODULESIGNATURESTRING = "Rendazo Data Service GmbH";

        /// <summary>
        /// All entries are lowercase because ZalbenixModuleExists compares them with the lowercased
        /// file name; an entry with capitals would never match.
        /// </summary>
        private readonly string[] MODULES_ZALBENIX = new string[]
        {
            "zalbenix.exe",
            "drmtool.exe",
            "preload.exe",
            "bdrm.dll",
            "bdrmf.dll",
            "rendazo.lorlevan.dll",
            "rendazo.lorlevan.xmlserializers.dll",
            "rendazo.bdmscdialogs.dll",
            "rendazo.lansalin.dll",
            "rendazo.dhtml.dll",
            "rendazo.xml.dll",
            "cylevel.dll",
            "calvalor.dll",
            "data.dll",
            "firstplugin.dll",
            "icsharpcode.sharpziplib.dll",
            "imetaclass.dll",
            "buhlwizlardpages.dll",
            "pelrelin.dll",
            "microsoft.mshtml.dll",
            "sparbuchresource.dll"
        };

        /// <summary>
        /// Checked only for files in the plugin folder; a firstplugin.dll in the main folder
        /// matches MODULES_ZALBENIX first and counts as Bdmsc.
        /// </summary>
        private readonly string[] MODULES_PLUGIN = new string[]
        {
            "firstplugin.dll",
            "imetaclass.dll"
        };

        private readonly LogWriter logWriter;

        private string zalbenixDownloadPath = string.Empty;

        private string zalbenixMainModule = string.Empty;

        private string zalbenixMainPath = string.Empty;

        private string zalbenixPluginPath = string.Empty;

        /// <summary>
        /// One instance for the object's lifetime; ModuleInfoList hands out this same list, so a
        /// caller holding it sees it cleared and refilled by each later GetModulesInfo.
        /// </summary>
        private readonly List<BdmscModuleInfo> moduleInfoList;

        private string moduleInfoStr = string.Empty;

        /// <summary>
        /// Gates every scan and log call; stays false unless the constructor found both the folder
        /// and zalbenix.exe inside it.
        /// </summary>
        private bool pathValid;

        public ZalbenixModuleInfos()
            : this(string.Empty, null)
        {
        }

        public ZalbenixModuleInfos(LogWriter logWriter)
            : this(string.Empty, logWriter)
        {
        }

        public ZalbenixModuleInfos(string on4uLocation)
            : this(on4uLocation, null)
        {
        }

        public ZalbenixModuleInfos(string on4uLocation, LogWriter logWriter)
        {
            pathValid = false;
            this.logWriter = logWriter;
            moduleInfoList = new List<BdmscModuleInfo>();
            // With no location given, the entry assembly's own folder is used.
            if (string.IsNullOrEmpty(on4uLocation))
            {
                // Keeps the directory with its trailing separator, e.g. "C:\App\zalbenix.exe"
                // becomes "C:\App\".
                on4uLocation = Assembly.GetEntryAssembly().Location.Remove(Assembly.GetEntryAssembly().Location.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            }

            if (Directory.Exists(on4uLocation))
            {
                zalbenixMainPath = Path.GetFullPath(on4uLocation);
                // If zalbenix.exe is absent, all paths stay empty and pathValid stays false, so
                // later scans do nothing.
                if (File.Exists(zalbenixMainPath + "\\zalbenix.exe"))
                {
                    zalbenixMainModule = zalbenixMainPath + "\\zalbenix.exe";
                    // The plugin and download folders do not depend on on4uLocation; both sit
                    // under the current user's ApplicationData folder.
                    zalbenixPluginPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Rendazo Data Service\\on4u3\\plugins\\";
                    zalbenixDownloadPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Rendazo Data Service\\on4u3\\download\\";
                    pathValid = true;
                }
            }
        }

        public bool PathValid
        {
            get
            {
                return pathValid;
            }
        }

        public string ZalbenixMainModule
        {
            get
            {
                return zalbenixMainModule;
            }
        }

        public string ZalbenixMainPath
        {
            get
            {
                return zalbenixMainPath;
            }
        }

        public string ZalbenixPluginPath
        {
            get
            {
                return zalbenixPluginPath;
            }
        }

        public string ZalbenixDownloadPath
        {
            get
            {
                return zalbenixDownloadPath;
            }
        }

        public List<BdmscModuleInfo> ModuleInfoList
        {
            get
            {
                return moduleInfoList;
            }
        }

        /// <summary>
        /// Each read rescans both folders and rebuilds the list, so repeated reads repeat the file
        /// system work.
        /// </summary>
        public string ModulesInfoStr
        {
            get
            {
                GetModulesInfo();
                return moduleInfoStr;
            }
        }

        public void LogModulesInfo()
        {
            // Needs both a valid path and a writer; otherwise nothing is scanned at all.
            if (pathValid && logWriter != null)
            {
                GetModulesInfo();
                WriteLogWithoutTime("*********************** Module versions start ********************************************\r\n");
                WriteLogWithoutTime(moduleInfoStr);
                WriteLogWithoutTime("*********************** Module versions end   ********************************************\r\n");
            }
        }

        /// <summary>
        /// Returns the entry count. When pathValid is false the list is not touched and the count
        /// left by any earlier scan is returned.
        /// </summary>
        public int GetModulesInfo()
        {
            if (pathValid)
            {
                // Must run first: it clears earlier results and adds the main executable, so a
                // valid scan yields at least one entry.
                Reset();
                if (Directory.Exists(ZalbenixMainPath))
                {
                    // Only *.dll files are searched, so zalbenix.exe reaches the list only through
                    // Reset, and other executables named in MODULES_ZALBENIX never do.
                    string[] files = Directory.GetFiles(ZalbenixMainPath, "*.dll", SearchOption.TopDirectoryOnly);
                    var moduleType = BdmscModuleInfo.BdmscModuleType.Unknown;
                    // With no DLL in the main folder, the plugin folder is skipped and the text
                    // stays empty while the list still holds the main executable.
                    if (files.Length > 0)
                    {
                        foreach (string moduleLocation in files)
                        {
                            moduleType = ZalbenixModuleExists(moduleLocation, false);
                            var versionInfo = FileVersionInfo.GetVersionInfo(moduleLocation);
                            var zalbenixModuleInfo = new BdmscModuleInfo(moduleLocation, versionInfo, moduleType);
                            moduleInfoList.Add(zalbenixModuleInfo);
                        }

                        // A missing plugin folder is not an error; the text is then built from the
                        // main folder alone.
                        if (Directory.Exists(ZalbenixPluginPath))
                        {
                            files = Directory.GetFiles(ZalbenixPluginPath, "*.dll", SearchOption.TopDirectoryOnly);
                            foreach (string moduleLocation in files)
                            {
                                moduleType = ZalbenixModuleExists(moduleLocation, true);
                                var versionInfo = FileVersionInfo.GetVersionInfo(moduleLocation);
                                var zalbenixModuleInfo = new BdmscModuleInfo(moduleLocation, versionInfo, moduleType);
                                moduleInfoList.Add(zalbenixModuleInfo);
                            }
                        }

                        BuildModuleInfoStr();
                    }
                    else
                    {
                        WriteLog($"Error GetModules: no module found in {ZalbenixMainPath}");
                    }
                }
            }

            if (moduleInfoList != null)
            {
                return moduleInfoList.Count;
            }

            return 0;
        }

        /// <summary>
        /// Picks the name list by checkPlugin and compares it with the lowercased file name, e.g.
        /// "C:\App\Rendazo.Xml.dll" gives "rendazo.xml.dll", which is Bdmsc; a name in neither list
        /// gives Unknown.
        /// </summary>
        private BdmscModuleInfo.BdmscModuleType ZalbenixModuleExists(string moduleLocation, bool checkPlugin)
        {
            string fileName = Path.GetFileName(moduleLocation);
            BdmscModuleInfo.BdmscModuleType result;
            if (!checkPlugin)
            {
                foreach (string moduleName in MODULES_ZALBENIX)
                {
                    if (moduleName == fileName.ToLower())
                    {
                        result = BdmscModuleInfo.BdmscModuleType.Bdmsc;
                        return result;
                    }
                }
            }
            else
            {
                foreach (string pluginName in MODULES_PLUGIN)
                {
                    if (pluginName == fileName.ToLower())
                    {
                        result = BdmscModuleInfo.BdmscModuleType.Plugin;
                        return result;
                    }
                }
            }

            return BdmscModuleInfo.BdmscModuleType.Unknown;
        }

        private void Reset()
        {
            moduleInfoStr = string.Empty;
            moduleInfoList.Clear();
            // pathValid also guarantees that ZalbenixMainModule names an existing file, so reading
            // its version info here can rely on that.
            if (pathValid)
            {
                var versionInfo = FileVersionInfo.GetVersionInfo(ZalbenixMainModule);
                var zalbenixModuleInfo = new BdmscModuleInfo(ZalbenixMainModule, versionInfo, BdmscModuleInfo.BdmscModuleType.Bdmsc);
                moduleInfoList.Add(zalbenixModuleInfo);
            }
        }

        private void WriteLog(string logMsg)
        {
            if (logWriter != null)
            {
                logWriter.Write(logMsg);
            }
        }

        private void WriteLogWithoutTime(string logMsg)
        {
            if (logWriter != null)
            {
                logWriter.WriteWitoutTime(logMsg);
            }
        }

        /// <summary>
        /// A null exception is ignored in the same way as a missing writer.
        /// </summary>
        private void WriteLog(Exception e)
        {
            if (logWriter != null && e != null)
            {
                logWriter.Write(e, true, true);
            }
        }

        /// <summary>
        /// Writes one line per list entry in list order: main executable first, then main-folder
        /// DLLs, then plugins, each ending with Environment.NewLine.
        /// </summary>
        private void BuildModuleInfoStr()
        {
            string signatureText;
            string testResult;
            moduleInfoStr = string.Empty;
            if (moduleInfoList != null && moduleInfoList.Count > 0)
            {
                bool isTrusted;
                bool isValid;
                foreach (BdmscModuleInfo zalbenixModuleInfo in moduleInfoList)
                {
                    isTrusted = false;
                    isValid = false;
                    signatureText = string.Empty;
                    testResult = string.Empty;
                    isValid = CertficateHelper.TestFile(zalbenixModuleInfo.ModuleVersion.FileName, MODULESIGNATURESTRING, ref testResult, ref isTrusted);
                    // Either flag is enough for the text from TestFile to be shown; only when both
                    // are false does the entry read "failed".
                    if (isTrusted || isValid)
                    {
                        signatureText = testResult;
                    }
                    else
                    {
                        signatureText = "failed";
                    }

                    // Entries for which IsPlugin is true get the "Plugin:" label, all others
                    // "Modul:"; otherwise the two formats are the same.
                    if (!zalbenixModuleInfo.IsPlugin)
                    {
                        moduleInfoStr = moduleInfoStr + string.Format("\"Modul: \"{0}\" Company: {1} Version: {2} Signature: {3}",
                            zalbenixModuleInfo.ModuleVersion.FileName, zalbenixModuleInfo.ModuleVersion.CompanyName,
                            zalbenixModuleInfo.ModuleVersion.FileVersion, signatureText) + Environment.NewLine;
                    }
                    else
                    {
                        moduleInfoStr = moduleInfoStr + string.Format("\"Plugin: \"{0}\" Company: {1} Version: {2} Signature: {3}",
                            zalbenixModuleInfo.ModuleVersion.FileName, zalbenixModuleInfo.ModuleVersion.CompanyName,
                            zalbenixModuleInfo.ModuleVersion.FileVersion, signatureText) + Environment.NewLine;
                    }
                }
            }
        }
    }
}
