using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using Rendazo.LansaLin;
using Rendazo.LorleVan;
using Xunit;

namespace Zalbenix.App.Tests
{
    // Proxy settings from the registry (HKCU on4u3 Proxy/ProxyUser/ProxyPassword) read by 003's
    // ZalbenixProxyHandler, used by the downloads, and the 407 answer that makes 001 ask for credentials.
    public class ProxyTests : IDisposable
    {
        static readonly string[] Names = { "Proxy", "ProxyUser", "ProxyPassword" };
        readonly Dictionary<string, object> m_saved = new Dictionary<string, object>();
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "z9_" + Guid.NewGuid().ToString("N"));

        public ProxyTests()
        {
            Directory.CreateDirectory(m_dir);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ZalbenixHelper.ON4U3_REG_PATH))
                foreach (string name in Names)
                {
                    m_saved[name] = key.GetValue(name);
                    key.DeleteValue(name, false);
                }
        }

        public void Dispose()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ZalbenixHelper.ON4U3_REG_PATH))
                foreach (string name in Names)
                {
                    if (m_saved[name] == null) key.DeleteValue(name, false);
                    else key.SetValue(name, m_saved[name]);
                }
            try { Directory.Delete(m_dir, true); } catch { }
        }

        static void SetRegistry(string proxy, string user, string password)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ZalbenixHelper.ON4U3_REG_PATH))
            {
                key.SetValue("Proxy", proxy);
                key.SetValue("ProxyUser", user);
                key.SetValue("ProxyPassword", password);
            }
        }

        static string ReadRegistry(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ZalbenixHelper.ON4U3_REG_PATH))
                return (string)key.GetValue(name);
        }

        // A download through the proxy as 001 sets it up (see DownloadTests); the target host
        // exists only behind the proxy.
        DownloadInfo StartDownload(DownloadHandler handler, ZalbenixProxyHandler proxy, WaitLoop loop, bool await = true)
        {
            handler.TimeOut = 9900;
            handler.Preauthenticate = true;
            handler.AssynchronDownload = true;
            Guid guid = Guid.NewGuid();
            handler.GetFile(guid, new[] { new Uri("http://update.example/updates/z9.cab") }, m_dir, "z9.cab", proxy, true);
            return await ? loop.Await(handler[guid.ToString()]) : handler[guid.ToString()];
        }

        [Fact]
        public void ProgramLogsTheProxySettingsFromTheRegistry()
        {
            using (var app = new ZalbenixProcess("Proxy", "proxy.example:3128", "ProxyUser", @"office\bob", "ProxyPassword", "s3cret"))
            {
                app.Start("not-base64!");
                Assert.True(app.WaitForLog("Proxy Type:"), app.Log);
                Assert.Contains("Proxy Type: 2 Address: http://proxy.example:3128/ Port: 3128 UserDomain: \"office\" User: \"bob\" Pwd: \"******\"", app.Log);
                app.CloseAndWait();
            }
        }

        [Fact]
        public void RegistryProxyCarriesTheDownloadWithItsCredentials()
        {
            using (var proxy = new LoopbackProxy("bob:s3cret"))
            using (var handler = new DownloadHandler())
            {
                SetRegistry("127.0.0.1:" + proxy.Port, @"office\bob", "s3cret");

                DownloadInfo info = StartDownload(handler, new ZalbenixProxyHandler(), WaitLoop.Install());

                Assert.Equal(DownloadStatus.Succeeded, info.Status);
                Assert.Equal("payload of http://update.example/updates/z9.cab", File.ReadAllText(Path.Combine(m_dir, "z9.cab")));
                Assert.Contains("GET http://update.example/updates/z9.cab HTTP/1.1", proxy.RequestLines);
            }
        }

        [Fact]
        public void ProxyAsking407IsReportedAndTheRetryWithEnteredCredentialsSucceeds()
        {
            using (var proxy = new LoopbackProxy("bob:s3cret"))
            using (var handler = new DownloadHandler())
            {
                SetRegistry("127.0.0.1:" + proxy.Port, "", "");
                var proxyInfo = new ZalbenixProxyHandler();

                var loop = WaitLoop.Install();
                DownloadInfo info = StartDownload(handler, proxyInfo, loop);

                // what makes 001 open the logon dialog
                Assert.Equal(DownloadStatus.Failed, info.Status);
                Assert.True(info.WebClient.ProxyAuthNeeded);

                // the dialog's answer as 001's GetProxyCredentials stores it, then its retry
                proxyInfo.UserDomain = "office";
                proxyInfo.UserName = "bob";
                proxyInfo.Password = "s3cret";
                proxyInfo.WriteProxyData();
                info.SetProxy(proxyInfo);
                info.Reget();
                loop.Await(info);

                Assert.Equal(DownloadStatus.Succeeded, info.Status);
                Assert.Equal("127.0.0.1:" + proxy.Port, ReadRegistry("Proxy"));
                Assert.Equal(@"office\bob", ReadRegistry("ProxyUser"));
            }
        }

        [Fact]
        public void RegistryValueSelectsDefaultBypassOrServer()
        {
            Assert.Equal(0, new ZalbenixProxyHandler().Enabled); // nothing stored: the system's proxy

            SetRegistry("bypass", "", "");
            Assert.Equal(1, new ZalbenixProxyHandler().Enabled);
            Assert.Null(new ZalbenixProxyHandler().WebProxy); // a direct connection, not the system's proxy

            SetRegistry("Proxy.Example:3128", "bob", "pw");
            var proxy = new ZalbenixProxyHandler();
            Assert.Equal(2, proxy.Enabled);
            Assert.Equal(new Uri("http://proxy.example:3128/"), ((WebProxy)proxy.WebProxy).Address);
            Assert.Equal("bob", proxy.WebProxy.Credentials.GetCredential(proxy.Server, "Basic").UserName);
            proxy.ServerAddress = "no such host:x"; // an entry that is no address replaces the valid one
            Assert.False(proxy.ServerValid);

            SetRegistry("no such host:x", "", "");
            proxy = new ZalbenixProxyHandler();
            Assert.Equal(2, proxy.Enabled);
            Assert.False(proxy.ServerValid);
            Assert.Null(proxy.WebProxy);
        }

        [Fact]
        public void RegetOfAStalledDownloadStillGoesThroughTheRegistryProxy()
        {
            using (var proxy = new LoopbackProxy("bob:s3cret") { StallFirst = true })
            using (var handler = new DownloadHandler())
            {
                SetRegistry("127.0.0.1:" + proxy.Port, @"office\bob", "s3cret");
                var loop = WaitLoop.Install();
                DownloadInfo info = StartDownload(handler, new ZalbenixProxyHandler(), loop, false);
                loop.RunUntil(() => proxy.RequestLines.Count > 0);
                Assert.Equal(DownloadStatus.Busy, info.Status);

                // 001's answer to a download that receives nothing: Reget, on a new client
                info.Reget();
                loop.Await(info);

                Assert.True(DownloadStatus.Succeeded == info.Status, info.ToString());
                Assert.Equal("payload of http://update.example/updates/z9.cab", File.ReadAllText(Path.Combine(m_dir, "z9.cab")));
            }
        }

        [Fact]
        public void EnteredCredentialsKeepTheDefaultAndBypassModes()
        {
            foreach (string mode in new[] { "default", "bypass" })
            {
                SetRegistry(mode, "", "");
                var proxy = new ZalbenixProxyHandler();
                int enabled = proxy.Enabled;

                proxy.UserDomain = "office";
                proxy.UserName = "bob";
                proxy.Password = "s3cret";
                proxy.WriteProxyData();

                Assert.Equal(enabled, proxy.Enabled);
                Assert.Equal(mode, ReadRegistry("Proxy"));
                var again = new ZalbenixProxyHandler();
                Assert.Equal(enabled, again.Enabled);
                Assert.Equal(@"office\bob", again.UserNameFull);
            }
        }

        // A proxy on 127.0.0.1: answers 407 (Basic) until the request carries the expected
        // credentials, then a small payload naming the requested address; StallFirst: the first
        // request gets no answer.
        internal sealed class LoopbackProxy : IDisposable
        {
            readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
            readonly string m_credentials;
            readonly ManualResetEvent m_stopped = new ManualResetEvent(false);
            public readonly List<string> RequestLines = new List<string>();
            public bool StallFirst;

            public LoopbackProxy(string userAndPassword)
            {
                m_credentials = userAndPassword;
                m_listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public int Port => ((IPEndPoint)m_listener.LocalEndpoint).Port;

            void Serve()
            {
                while (true)
                {
                    TcpClient client;
                    try { client = m_listener.AcceptTcpClient(); } catch { return; }
                    new Thread(() => Answer(client)) { IsBackground = true }.Start();
                }
            }

            void Answer(TcpClient client)
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    string requestLine = reader.ReadLine(), line, auth = null;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                        if (line.StartsWith("Proxy-Authorization: Basic ", StringComparison.OrdinalIgnoreCase))
                            auth = Encoding.UTF8.GetString(Convert.FromBase64String(line.Substring(27).Trim()));
                    bool stall;
                    lock (RequestLines)
                    {
                        RequestLines.Add(requestLine);
                        stall = StallFirst && RequestLines.Count == 1;
                    }
                    if (stall)
                    {
                        m_stopped.WaitOne(); // a proxy that takes the request and never answers
                        return;
                    }
                    string answer;
                    if (auth == null || !auth.EndsWith(m_credentials))
                        answer = "HTTP/1.1 407 Proxy Authentication Required\r\nProxy-Authenticate: Basic realm=\"z9\"\r\nContent-Length: 0\r\nConnection: close\r\n\r\n";
                    else
                    {
                        string body = "payload of " + requestLine.Split(' ')[1];
                        answer = "HTTP/1.1 200 OK\r\nContent-Type: application/octet-stream\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body;
                    }
                    byte[] bytes = Encoding.ASCII.GetBytes(answer);
                    stream.Write(bytes, 0, bytes.Length);
                }
            }

            public void Dispose()
            {
                m_stopped.Set();
                m_listener.Stop();
            }
        }
    }
}
