using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.Win32;

namespace Rendazo.LansaLin
{
    /// <summary>
    /// Product helpers: the on4u3 registry entries (HKCU\Software\Rendazo Data Service\on4u3), the
    /// product folders below %APPDATA%\Rendazo Data Service\on4u3, versions and small conversions.
    /// (Called BdmscHelper in older callers.)
    /// </summary>
    public static class ZalbenixHelper
    {
        public const string ON4U3_REG_PATH = @"Software\Rendazo Data Service\on4u3";

        public static readonly string ON4U3_PATH = Path.Combine(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Rendazo Data Service"), "on4u3");

        /// <summary>
        /// reads a value of the on4u3 key; false (value unchanged) when it is missing
        /// </summary>
        public static bool ReadOn4u3RegEntry(string name, ref string value)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ON4U3_REG_PATH))
            {
                object regValue = key == null ? null : key.GetValue(name);
                if (regValue == null)
                    return false;
                value = regValue.ToString();
                return true;
            }
        }

        public static bool WriteOn4u3RegEntry(string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ON4U3_REG_PATH))
            {
                if (key == null)
                    return false;
                key.SetValue(name, value ?? string.Empty);
                return true;
            }
        }

        /// <summary>
        /// product folder of the given kind ("log", "download", "plugins" ...) with a trailing
        /// separator; created when asked for. False when the folder does not exist.
        /// </summary>
        public static bool GetZalbenixPath(string pathType, ref string path, bool create)
        {
            string dir = Path.Combine(ON4U3_PATH, pathType) + Path.DirectorySeparatorChar;
            try
            {
                if (create && !Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
            }
            catch (Exception)
            {
                return false;
            }
            if (!Directory.Exists(dir))
                return false;
            path = dir;
            return true;
        }

        /// <summary>
        /// log switch of a module: on4u3 value "Log" + module, 1 = log to a new file, 2 = append
        /// </summary>
        public static bool IsLogActive(string module, out bool appendLog)
        {
            string value = string.Empty;
            int level = 0;
            if (ReadOn4u3RegEntry("Log" + module, ref value))
                int.TryParse(value, out level);
            appendLog = level > 1;
            return level > 0;
        }

        /// <summary>
        /// compares the version last stored for a program folder (entry named by the folder) with
        /// the program's assembly version: &lt; 0 when it changed or was never stored, else 0
        /// </summary>
        public static int VersionChanged(string path, string fileName, out Version version)
        {
            version = AssemblyName.GetAssemblyName(Path.Combine(path, fileName)).Version;
            string stored = string.Empty;
            if (!ReadOn4u3RegEntry(path, ref stored) || stored.Trim() != version.ToString())
                return -1;
            return 0;
        }

        /// <summary>
        /// file version of a file, empty when the file is missing
        /// </summary>
        public static string GetVerInfoString(string fileName)
        {
            if (!File.Exists(fileName))
                return string.Empty;
            return FileVersionInfo.GetVersionInfo(fileName).FileVersion ?? string.Empty;
        }

        /// <summary>
        /// replaces environment variables such as %Windir% or %APPDATA% in a path
        /// </summary>
        public static string ExtractSpecialPath(string path)
        {
            return Environment.ExpandEnvironmentVariables(path);
        }

        public static DateTime ConvertFromISODateTime(string isoDateTime)
        {
            return XmlConvert.ToDateTime(isoDateTime.Trim(), XmlDateTimeSerializationMode.Local);
        }

        /// <summary>
        /// adds every match of pattern in input to results; true when there was one
        /// </summary>
        public static bool RegexSearcher(string input, string pattern, List<string> results)
        {
            foreach (Match m in Regex.Matches(input ?? string.Empty, pattern))
                results.Add(m.Value);
            return results.Count > 0;
        }

        public static void GetUserInfo(out string machineName, out string userName, out string domainName, bool upperCase)
        {
            machineName = Environment.MachineName;
            userName = Environment.UserName;
            domainName = Environment.UserDomainName;
            if (upperCase)
            {
                machineName = machineName.ToUpperInvariant();
                userName = userName.ToUpperInvariant();
                domainName = domainName.ToUpperInvariant();
            }
        }
    }
}
