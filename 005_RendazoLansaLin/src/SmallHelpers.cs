using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;

namespace Rendazo.LansaLin
{
    /// <summary>
    /// elevation checks (Vista and later)
    /// </summary>
    public static class VistaTools
    {
        public static bool IsElevatedByTokenType()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }

        public static bool IsElevatedEx()
        {
            return IsElevatedByTokenType();
        }
    }

    public static class ProcessExtensions
    {
        /// <summary>
        /// index of the screen the mouse cursor is on
        /// </summary>
        public static uint GetMonitorAtCursor()
        {
            Screen[] screens = Screen.AllScreens;
            for (int i = 0; i < screens.Length; i++)
            {
                if (screens[i].Bounds.Contains(Cursor.Position))
                    return (uint)i;
            }
            return 0;
        }
    }

    /// <summary>
    /// local user accounts (WMI Win32_UserAccount on Windows; here the accounts of /etc/passwd
    /// that have a login shell)
    /// </summary>
    public static class WMIHelper
    {
        public static void GetLocalUsers(List<string> userList, bool withDomain)
        {
            string prefix = withDomain ? Environment.UserDomainName + "\\" : string.Empty;
            foreach (string line in File.ReadAllLines("/etc/passwd"))
            {
                string[] fields = line.Split(':');
                if (fields.Length > 6 && !fields[6].EndsWith("nologin") && !fields[6].EndsWith("false"))
                    userList.Add(prefix + fields[0]);
            }
        }
    }

    public static class Win32Messages
    {
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_CLOSE = 0xF060;
        public const int SC_RESTORE = 0xF120;
    }
}
