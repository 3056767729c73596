using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Rendazo.LorleVan;
using Xunit;
using ZalbenixServers;

namespace Zalbenix.App.Tests
{
    // Downloads: 003's DownloadHandler / DownloadInfo / RendazoWebClient set up and awaited as
    // 001's DownloadFiles does it (asynchronous, events on the form's thread), against the update
    // server stand-in on 127.0.0.1.
    public class DownloadTests : IDisposable
    {
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "z12dl_" + Guid.NewGuid().ToString("N"));
        readonly ZalbenixServer m_server;
        readonly DownloadHandler m_handler = new DownloadHandler();
        readonly List<DownloadProgChangedEventArgs> m_progress = new List<DownloadProgChangedEventArgs>();
        readonly List<DownloadCompletedEventArgs> m_completed = new List<DownloadCompletedEventArgs>();
        WaitLoop m_loop;

        public DownloadTests()
        {
            Directory.CreateDirectory(Path.Combine(m_dir, "served"));
            Directory.CreateDirectory(Path.Combine(m_dir, "target"));
            m_server = new ZalbenixServer(Path.Combine(m_dir, "served"), null);
            m_handler.TimeOut = 9900;
            m_handler.Preauthenticate = true;
            m_handler.AssynchronDownload = true;
            m_handler.DownloadType = RendazoWebClient.DownloadTypeEnum.DownloadTypeUpdate;
            m_handler.DownloadProgressChangedEvent += (s, e) => m_progress.Add(e);
            m_handler.DownloadCompletedEvent += (s, e) => m_completed.Add(e);
        }

        public void Dispose()
        {
            m_handler.Dispose();
            m_server.Dispose();
            try { Directory.Delete(m_dir, true); } catch { }
        }

        byte[] Serve(string name, int size)
        {
            var data = new byte[size];
            new Random(size).NextBytes(data);
            File.WriteAllBytes(Path.Combine(m_dir, "served", name), data);
            return data;
        }

        string Target(string name) => Path.Combine(m_dir, "target", name);

        // GetFile with autostart, then 001's wait until the download ends.
        DownloadInfo Download(Guid guid, string name, params string[] urls)
        {
            m_loop = WaitLoop.Install();
            m_handler.GetFile(guid, urls.Select(u => new Uri(u)).ToArray(), Path.Combine(m_dir, "target"), name,
                new ZalbenixProxyHandler("bypass", "", ""), true);
            return m_loop.Await(m_handler[guid.ToString()]);
        }

        [Fact]
        public void FileIsDownloadedWithProgressAndCompletedEvents()
        {
            byte[] data = Serve("update.cab", 300000);
            Guid guid = Guid.NewGuid();

            DownloadInfo info = Download(guid, "update.cab", m_server.UpdateUrl + "update.cab");

            Assert.Equal(DownloadStatus.Succeeded, info.Status);
            Assert.Equal(data, File.ReadAllBytes(Target("update.cab")));
            Assert.Equal(1, m_handler.CountSucceeded);
            Assert.Equal(100, m_handler.PercentageDone(guid.ToString()));
            // the zero-byte announcement before the start, then the client's reports up to the whole file
            Assert.Equal(0, m_progress[0].BytesReceived);
            Assert.Equal(data.Length, m_progress.Last().BytesReceived);
            Assert.Equal(data.Length, m_progress.Last().TotalBytesToReceive);
            DownloadCompletedEventArgs done = Assert.Single(m_completed);
            Assert.True(done.Succeeded);
            Assert.True(done.AllCompleted);
            Assert.Equal(Target("update.cab"), done.FileName);
            Assert.Equal(data.Length, done.FileSize);
        }

        [Fact]
        public void MissingFileFailsAndRegetFetchesItOnceItIsThere()
        {
            Guid guid = Guid.NewGuid();
            DownloadInfo info = Download(guid, "late.cab", m_server.UpdateUrl + "late.cab");

            Assert.Equal(DownloadStatus.Failed, info.Status);
            Assert.Contains("404", info.Error);
            Assert.False(info.WebClient.ProxyAuthNeeded);
            Assert.False(Assert.Single(m_completed).Succeeded);
            Assert.Equal(1, m_handler.CountFailed);

            // 001 retries a failed or stalled download with Reget; the retry counter (Tag) survives
            byte[] data = Serve("late.cab", 5000);
            info.Tag = 1;
            info.Reget();
            m_loop.Await(info);

            Assert.Equal(DownloadStatus.Succeeded, info.Status);
            Assert.Equal(1, info.Tag);
            Assert.Equal(data, File.ReadAllBytes(Target("late.cab")));
            Assert.True(m_completed.Last().Succeeded);
        }

        [Fact]
        public void NextMirrorIsTriedWhenTheFirstAddressFails()
        {
            byte[] data = Serve("plugin.dll", 20000);
            Guid guid = Guid.NewGuid();

            DownloadInfo info = Download(guid, "plugin.dll",
                m_server.UpdateUrl + "gone/plugin-old.dll", m_server.UpdateUrl + "plugin.dll");

            Assert.Equal(DownloadStatus.Succeeded, info.Status);
            Assert.Equal(1, info.DownloadURIIndex);
            Assert.Equal(data, File.ReadAllBytes(Target("plugin.dll")));
            // the failed first address is reported before the retry, then the success
            Assert.Equal(new[] { false, true }, m_completed.Select(c => c.Succeeded).ToArray());
        }

        [Fact]
        public void CancelledDownloadFailsWithoutTryingTheNextMirror()
        {
            Serve("big.cab", 1000);
            var stalling = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            stalling.Start(); // takes the connection, never answers
            try
            {
                Guid guid = Guid.NewGuid();
                m_loop = WaitLoop.Install();
                m_handler.GetFile(guid, new[] { new Uri("http://127.0.0.1:" + ((System.Net.IPEndPoint)stalling.LocalEndpoint).Port + "/big.cab"),
                    new Uri(m_server.UpdateUrl + "big.cab") }, Path.Combine(m_dir, "target"), "big.cab", new ZalbenixProxyHandler("bypass", "", ""), true);
                DownloadInfo info = m_handler[guid.ToString()];
                Assert.Equal(DownloadStatus.Busy, info.Status);

                // the user's cancel in 001's wait loop
                m_handler.CancelAll();
                m_loop.Await(info);

                Assert.Equal(DownloadStatus.Failed, info.Status);
                Assert.True(info.Cancelled);
                Assert.Equal(0, info.DownloadURIIndex);
                Assert.True(Assert.Single(m_completed).Cancelled);
                Assert.False(File.Exists(Target("big.cab")) && new FileInfo(Target("big.cab")).Length > 0);
            }
            finally
            {
                stalling.Stop();
            }
        }

        [Fact]
        public void GetFileRefusesADuplicateGuidAMissingFolderAndNoAddress()
        {
            Guid guid = Guid.NewGuid();
            var proxy = new ZalbenixProxyHandler("bypass", "", "");
            Uri[] url = { new Uri(m_server.UpdateUrl + "a.cab") };
            m_handler.GetFile(guid, url, Path.Combine(m_dir, "target"), "a.cab", proxy, false);

            Assert.Throws<ArgumentException>(() => m_handler.GetFile(guid, url, Path.Combine(m_dir, "target"), "b.cab", proxy, false));
            Assert.Throws<DirectoryNotFoundException>(() => m_handler.GetFile(Guid.NewGuid(), url, Path.Combine(m_dir, "nowhere"), "a.cab", proxy, false));
            Assert.Throws<ArgumentNullException>(() => m_handler.GetFile(Guid.NewGuid(), new Uri[0], Path.Combine(m_dir, "target"), "a.cab", proxy, false));
            // only the first was queued, and without autostart it has not started
            Assert.Equal(1, m_handler.Count);
            Assert.Equal(DownloadStatus.NotStarted, m_handler.Status(guid.ToString()));
        }
    }

    // The form's thread as the downloads see it: what the web clients post runs in order on the
    // thread that waits, as in 001's wait loop (Application.DoEvents on the form's thread).
    sealed class WaitLoop : SynchronizationContext
    {
        readonly BlockingCollection<KeyValuePair<SendOrPostCallback, object>> m_posted = new BlockingCollection<KeyValuePair<SendOrPostCallback, object>>();

        public static WaitLoop Install()
        {
            var loop = new WaitLoop();
            SetSynchronizationContext(loop);
            return loop;
        }

        public override void Post(SendOrPostCallback d, object state) => m_posted.Add(new KeyValuePair<SendOrPostCallback, object>(d, state));

        public override SynchronizationContext CreateCopy() => this;

        // runs what is posted until done() holds, 30 s at most
        public void RunUntil(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!done() && DateTime.Now < end)
                if (m_posted.TryTake(out KeyValuePair<SendOrPostCallback, object> call, 20))
                    call.Key(call.Value);
        }

        public DownloadInfo Await(DownloadInfo info)
        {
            RunUntil(() => info.Status != DownloadStatus.NotStarted && info.Status != DownloadStatus.Busy);
            return info;
        }
    }
}
