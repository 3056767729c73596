using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Rendazo.LansaLin.WinApi
{
    // The Windows API calls of LansaLin and its callers. Under Mono on Linux there is no kernel32,
    // user32 or shlwapi: each member does its work with the platform's equivalent (libdl for
    // loading libraries, the managed file and window APIs for the rest).

    [Flags]
    public enum ErrorModes : uint
    {
        SYSTEM_DEFAULT = 0x0,
        SEM_FAILCRITICALERRORS = 0x0001,
        SEM_NOALIGNMENTFAULTEXCEPT = 0x0004,
        SEM_NOGPFAULTERRORBOX = 0x0002,
        SEM_NOOPENFILEERRORBOX = 0x8000
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    public static class Kernel32
    {
        private const int RTLD_NOW = 2;
        private static ErrorModes s_errorMode = ErrorModes.SYSTEM_DEFAULT;
        private static string s_lastError = string.Empty;

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string fileName, int flags);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlsym(IntPtr handle, string symbol);

        [DllImport("libdl.so.2")]
        private static extern int dlclose(IntPtr handle);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlerror();

        /// <summary>
        /// there are no critical-error boxes to suppress here: the mode is only kept and returned
        /// </summary>
        public static ErrorModes SetErrorMode(ErrorModes mode)
        {
            ErrorModes previous = s_errorMode;
            s_errorMode = mode;
            return previous;
        }

        public static IntPtr LoadLibrary(string fileName)
        {
            dlerror();
            IntPtr module = dlopen(fileName, RTLD_NOW);
            if (module == IntPtr.Zero)
            {
                s_lastError = Marshal.PtrToStringAnsi(dlerror()) ?? string.Empty;
            }
            return module;
        }

        public static IntPtr GetProcAddress(IntPtr module, string procName)
        {
            return dlsym(module, procName);
        }

        public static bool FreeLibrary(IntPtr module)
        {
            return dlclose(module) == 0;
        }

        /// <summary>
        /// error code of the last failed call (1 with a message from the loader, else 0)
        /// </summary>
        public static int GetLastError()
        {
            return s_lastError.Length > 0 ? 1 : Marshal.GetLastWin32Error();
        }

        public static string GetErrorMessage(int errorCode)
        {
            if (errorCode == 1 && s_lastError.Length > 0)
                return s_lastError;
            return new Win32Exception(errorCode).Message;
        }
    }

    public static class User32
    {
        public static bool GetWindowRect(IntPtr hWnd, out RECT rect)
        {
            rect = new RECT();
            Control control = Control.FromHandle(hWnd);
            if (control == null)
                return false;

            System.Drawing.Rectangle bounds = control.RectangleToScreen(control.ClientRectangle);
            rect.Left = bounds.Left;
            rect.Top = bounds.Top;
            rect.Right = bounds.Right;
            rect.Bottom = bounds.Bottom;
            return true;
        }

        public static bool InvalidateRect(IntPtr hWnd, IntPtr lpRect, bool bErase)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
                return false;
            control.Invalidate();
            return true;
        }

        public static bool UpdateWindow(IntPtr hWnd)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
                return false;
            control.Update();
            return true;
        }
    }

    public static class ShlwApi
    {
        public static bool PathIsDirectoryEmpty(string path)
        {
            return Directory.Exists(path) && !Directory.EnumerateFileSystemEntries(path).Any();
        }
    }
}
