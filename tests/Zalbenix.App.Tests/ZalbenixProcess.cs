using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Zalbenix.App.Tests
{
    // Runs zalbenix.exe as a user would: its own HOME (registry, log, plug-in folder), the request
    // as Base64 on the command line, the window closed through the X server like a user's click.
    public sealed class ZalbenixProcess : IDisposable
    {
        public readonly string Home = Path.Combine(Path.GetTempPath(), "zalbenix_" + Guid.NewGuid().ToString("N"));
        public string Title = "Rendazo Data Service GmbH";
        Process m_process;

        public ZalbenixProcess(params string[] registryValues)
        {
            // on4u3 settings as Mono's registry stores them: log on, plus the test's own values
            var values = new List<string> { "LogWBC", "1" };
            values.AddRange(registryValues);
            string key = Path.Combine(Home, ".mono", "registry", "CurrentUser", "software", "rendazo data service", "on4u3");
            Directory.CreateDirectory(key);
            var xml = new StringBuilder("<values>");
            for (int i = 0; i < values.Count; i += 2)
                xml.AppendFormat("<value name=\"{0}\" type=\"string\">{1}</value>", values[i], System.Security.SecurityElement.Escape(values[i + 1]));
            File.WriteAllText(Path.Combine(key, "values.xml"), xml.Append("</values>").ToString());
        }

        public string LogFile => Path.Combine(Home, ".config", "Rendazo Data Service", "on4u3", "log", "wbc.log");
        public string Log => File.Exists(LogFile) ? ReadShared(LogFile) : string.Empty;

        public static string Request(string type, string configFile, string extra = "") =>
            Convert.ToBase64String(Encoding.UTF8.GetBytes(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><Request><Type>" + type + "</Type><ProductlineID>1</ProductlineID>" +
                "<ProgKey>TEST</ProgKey><ConfigFile>" + configFile + "</ConfigFile>" + extra + "</Request>"));

        // The page's xml island data (metasystem) requiring FirstPlugin of a version, downloaded from url.
        public static string PluginMetasystem(string version, string url) =>
            "<metasystem xmlns=\"http://schema-host.example/schema/bdmsc\" xmlns:p=\"http://www.vendor.example/schema/plugins\">" +
            "<content><info><action>start</action><location>file:///tmp/x</location><buildtime>2026-01-01T00:00:00</buildtime></info>" +
            "<pluginsrequired><plugin><p:name>FirstPlugin</p:name><p:version>" + version + "</p:version><p:guid>27f00970-09be-4b77-8a01-f0f5f9a9eee6</p:guid>" +
            "<p:publickeytoken>00</p:publickeytoken><p:download><url>" + url + "</url></p:download></plugin></pluginsrequired>" +
            "</content></metasystem>";

        // A config file whose start page for `action` is the html in a Base64 zip (default.htm),
        // with an error page (error.htm) when errorHtml is given and infoXml as further sections.
        public string Config(string action, string html, string productXml = "", string errorHtml = null, string infoXml = "")
        {
            string cfg = Path.Combine(Home, "test.cfg");
            File.WriteAllText(cfg, "<?xml version=\"1.0\" encoding=\"utf-8\"?><Info><Product><Name>Test</Name><Serial>1111-2222</Serial>" + productXml +
                "</Product>" + infoXml + "<Pages><Page width=\"720\" height=\"540\"><PageName>" + action + ".htm</PageName><PageContent>" +
                Zip("default.htm", html) + "</PageContent></Page></Pages>" +
                (errorHtml == null ? "" : "<ErrorPage><Content>" + Zip("error.htm", errorHtml) + "</Content></ErrorPage>") + "</Info>");
            return cfg;
        }

        static string Zip(string name, string text)
        {
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (var w = new StreamWriter(archive.CreateEntry(name).Open()))
                w.Write(text);
            return Convert.ToBase64String(zip.ToArray());
        }

        public void Start(string argument) => Run("zalbenix.exe", argument);

        // zalbenix.exe's form driven by the page's script calls (see Zalbenix.PageDriver); returns
        // the driver's output once the program has ended.
        public string Drive(string request, params string[] calls)
        {
            StartDrive(request, calls);
            return DriveOutput();
        }

        public void StartDrive(string request, params string[] calls)
        {
            Run("Zalbenix.PageDriver.exe", request + (calls.Length == 0 ? "" : " \"" + string.Join("\" \"", calls) + "\""), true);
        }

        public string DriveOutput()
        {
            string output = m_process.StandardOutput.ReadToEnd();
            Assert(m_process.WaitForExit(120000), "driver did not end");
            return output;
        }

        public int ExitCode => m_process.ExitCode;

        void Run(string exe, string argument, bool redirect = false)
        {
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\" " + argument);
            psi.RedirectStandardOutput = redirect;
            psi.UseShellExecute = false;
            psi.EnvironmentVariables["HOME"] = Home;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            // its own temp folder: the program writes its pages there under fixed names
            psi.EnvironmentVariables["TMPDIR"] = Directory.CreateDirectory(Path.Combine(Home, "tmp")).FullName;
            psi.WorkingDirectory = Home;
            m_process = Process.Start(psi);
        }

        // Waits until the log holds `text`; false after the timeout.
        public bool WaitForLog(string text, int seconds = 60)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                if (Log.Contains(text)) return true;
                if (m_process.HasExited) return Log.Contains(text);
                Thread.Sleep(200);
            }
            return false;
        }

        // Closes the main window as the window manager would and returns the exit status (the
        // low 8 bits of the program's exit code).
        public int CloseAndWait(int seconds = 30)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!m_process.HasExited && DateTime.Now < end)
            {
                X11.CloseWindows(Title);
                m_process.WaitForExit(1000);
            }
            Assert(m_process.HasExited, "zalbenix.exe did not close");
            return m_process.ExitCode;
        }

        public static int Status(int exitCode) => exitCode & 0xFF;

        // Closes the first window titled `title` (a dialog of the program) once it is shown.
        public bool CloseWindowWhenShown(string title, int seconds = 60)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end && !m_process.HasExited)
            {
                if (X11.CloseWindows(title) > 0) return true;
                Thread.Sleep(300);
            }
            return false;
        }

        static void Assert(bool ok, string msg) { if (!ok) throw new Exception(msg); }

        static string ReadShared(string file)
        {
            using (var s = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var r = new StreamReader(s))
                return r.ReadToEnd();
        }

        public void Dispose()
        {
            if (m_process != null && !m_process.HasExited) m_process.Kill();
            try { Directory.Delete(Home, true); } catch { }
        }

        static class X11
        {
            [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
            [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);
            [DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr display);
            [DllImport("libX11.so.6")] static extern int XQueryTree(IntPtr d, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr children, out int n);
            [DllImport("libX11.so.6")] static extern int XFetchName(IntPtr d, IntPtr w, out IntPtr name);
            [DllImport("libX11.so.6")] static extern int XFree(IntPtr data);
            [DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr d, string name, bool onlyIfExists);
            [DllImport("libX11.so.6")] static extern int XSendEvent(IntPtr d, IntPtr w, bool propagate, IntPtr mask, byte[] ev);
            [DllImport("libX11.so.6")] static extern int XFlush(IntPtr d);

            public static int CloseWindows(string title)
            {
                IntPtr d = XOpenDisplay(IntPtr.Zero);
                if (d == IntPtr.Zero) return 0;
                try { int closed = Walk(d, XDefaultRootWindow(d), title); XFlush(d); return closed; }
                finally { XCloseDisplay(d); }
            }

            static int Walk(IntPtr d, IntPtr w, string title)
            {
                int closed = 0;
                if (XFetchName(d, w, out IntPtr name) != 0 && name != IntPtr.Zero)
                {
                    if (Marshal.PtrToStringAnsi(name) == title) { Close(d, w); closed++; }
                    XFree(name);
                }
                if (XQueryTree(d, w, out _, out _, out IntPtr children, out int n) == 0 || children == IntPtr.Zero) return closed;
                for (int i = 0; i < n; i++) closed += Walk(d, Marshal.ReadIntPtr(children, i * IntPtr.Size), title);
                XFree(children);
                return closed;
            }

            // ClientMessage WM_PROTOCOLS / WM_DELETE_WINDOW (XClientMessageEvent on 64 bit)
            static void Close(IntPtr d, IntPtr w)
            {
                var ev = new byte[192];
                BitConverter.GetBytes(33).CopyTo(ev, 0);
                BitConverter.GetBytes(1).CopyTo(ev, 16);
                BitConverter.GetBytes(d.ToInt64()).CopyTo(ev, 24);
                BitConverter.GetBytes(w.ToInt64()).CopyTo(ev, 32);
                BitConverter.GetBytes(XInternAtom(d, "WM_PROTOCOLS", false).ToInt64()).CopyTo(ev, 40);
                BitConverter.GetBytes(32).CopyTo(ev, 48);
                BitConverter.GetBytes(XInternAtom(d, "WM_DELETE_WINDOW", false).ToInt64()).CopyTo(ev, 56);
                XSendEvent(d, w, false, IntPtr.Zero, ev);
            }
        }
    }
}
