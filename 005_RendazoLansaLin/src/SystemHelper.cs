using System;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Rendazo.LansaLin
{
    /// <summary>
    /// System information, cursor and window helpers, and the html resources (type 23, RT_HTML)
    /// of a resource dll such as data.dll, read from the file's PE resource directory.
    /// </summary>
    public static class SystemHelper
    {
        private const int RT_HTML = 23;

        public static bool ResourceExists(string resourceFile, string resourceName)
        {
            byte[] data;
            return FindResource(resourceFile, resourceName, RT_HTML, out data);
        }

        public static bool LoadResourceAsString(string resourceFile, string resourceName, int resourceType, ref string content)
        {
            byte[] data;
            if (!FindResource(resourceFile, resourceName, resourceType, out data))
                return false;
            content = ConvertHelper.GetEncoding(data).GetString(data);
            return true;
        }

        /// <summary>
        /// sets the wait cursor (restoreDefault false) or the default cursor; true when the
        /// default cursor is set
        /// </summary>
        public static bool AutoSetSystemCursor(bool restoreDefault, uint cursorId = 0)
        {
            Cursor.Current = restoreDefault ? Cursors.Default : Cursors.WaitCursor;
            return restoreDefault;
        }

        public static bool GetIEInfoFromReg(out string version)
        {
            version = string.Empty;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Internet Explorer"))
            {
                object value = key == null ? null : (key.GetValue("svcVersion") ?? key.GetValue("Version"));
                if (value == null)
                    return false;
                version = value.ToString();
                return true;
            }
        }

        public static bool IsAdminEx(out string info)
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            bool isAdmin = new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            info = identity.Name + (isAdmin ? ": Administrator" : ": User");
            return isAdmin;
        }

        public static bool IsReallyVista()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;
        }

        /// <summary>
        /// stops (lockWindow) or resumes the layout and painting of a window
        /// </summary>
        public static void LockWindow(IntPtr handle, bool lockWindow)
        {
            Control control = Control.FromHandle(handle);
            if (control == null)
                return;
            if (lockWindow)
            {
                control.SuspendLayout();
            }
            else
            {
                control.ResumeLayout();
                control.Refresh();
            }
        }

        // ---- PE resource directory: type -> name -> language -> data ----

        private static bool FindResource(string file, string name, int type, out byte[] data)
        {
            data = null;
            if (!File.Exists(file))
                return false;
            try
            {
                byte[] pe = File.ReadAllBytes(file);
                int peHeader = BitConverter.ToInt32(pe, 0x3C);
                if (BitConverter.ToUInt32(pe, peHeader) != 0x00004550)
                    return false;
                int sections = BitConverter.ToUInt16(pe, peHeader + 6);
                int optHeader = peHeader + 24;
                int optSize = BitConverter.ToUInt16(pe, peHeader + 20);
                bool pe32Plus = BitConverter.ToUInt16(pe, optHeader) == 0x20B;
                int resRva = BitConverter.ToInt32(pe, optHeader + (pe32Plus ? 112 : 96) + 2 * 8);
                Func<int, int> toOffset = rva =>
                {
                    for (int i = 0; i < sections; i++)
                    {
                        int sec = optHeader + optSize + i * 40;
                        int va = BitConverter.ToInt32(pe, sec + 12);
                        int size = Math.Max(BitConverter.ToInt32(pe, sec + 8), BitConverter.ToInt32(pe, sec + 16));
                        if (rva >= va && rva < va + size)
                            return rva - va + BitConverter.ToInt32(pe, sec + 20);
                    }
                    return -1;
                };
                int resBase = toOffset(resRva);
                if (resRva == 0 || resBase < 0)
                    return false;

                int typeDir = FindEntry(pe, resBase, resBase, null, type);
                int nameDir = typeDir < 0 ? -1 : FindEntry(pe, resBase, typeDir, name, -1);
                if (nameDir < 0)
                    return false;
                // first language
                int entry = BitConverter.ToInt32(pe, nameDir + 16 + 4) & 0x7FFFFFFF;
                int dataEntry = resBase + entry;
                int dataOffset = toOffset(BitConverter.ToInt32(pe, dataEntry));
                data = new byte[BitConverter.ToInt32(pe, dataEntry + 4)];
                Array.Copy(pe, dataOffset, data, 0, data.Length);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// offset of the sub directory for a name (case-insensitive) or an id
        /// </summary>
        private static int FindEntry(byte[] pe, int resBase, int dir, string name, int id)
        {
            int count = BitConverter.ToUInt16(pe, dir + 12) + BitConverter.ToUInt16(pe, dir + 14);
            for (int i = 0; i < count; i++)
            {
                int entry = dir + 16 + i * 8;
                uint nameField = BitConverter.ToUInt32(pe, entry);
                uint target = BitConverter.ToUInt32(pe, entry + 4);
                bool match;
                if ((nameField & 0x80000000) != 0)
                {
                    int str = resBase + (int)(nameField & 0x7FFFFFFF);
                    string entryName = Encoding.Unicode.GetString(pe, str + 2, BitConverter.ToUInt16(pe, str) * 2);
                    match = name != null && string.Equals(entryName, name, StringComparison.OrdinalIgnoreCase);
                }
                else
                {
                    match = name == null && nameField == id;
                }
                if (match && (target & 0x80000000) != 0)
                    return resBase + (int)(target & 0x7FFFFFFF);
            }
            return -1;
        }
    }
}
