using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Rendazo.LorleVan;
using Xunit;

namespace Zalbenix.App.Tests
{
    // Timed waits: AsyncWaitAndExecute, which 001 uses to show a page after a wait (Start3) and
    // to break a wait off (Stop).
    public class TimedWaitTests : IDisposable
    {
        readonly List<WaitEventType> m_events = new List<WaitEventType>();
        readonly ManualResetEvent m_complete = new ManualResetEvent(false);
        WaitTarget m_target;
        object m_info;

        public TimedWaitTests()
        {
            AsyncWaitAndExecute.OnWaitWorkerEvent += OnWait;
        }

        public void Dispose()
        {
            AsyncWaitAndExecute.Stop();
            AsyncWaitAndExecute.OnWaitWorkerEvent -= OnWait;
        }

        void OnWait(object sender, WaitEventParams e)
        {
            lock (m_events) m_events.Add(e.WaitEventType);
            m_target = e.ActionTarget;
            m_info = e.ActionInfo;
            if (e.WaitEventType == WaitEventType.Complete) m_complete.Set();
        }

        [Fact]
        public void Start1BlocksForTheTimeAndReportsStartProgressComplete()
        {
            var watch = Stopwatch.StartNew();
            AsyncWaitAndExecute.Start1(600, WaitTarget.ErrorInfoPage, "info");

            Assert.True(watch.ElapsedMilliseconds >= 600);
            Assert.Equal(WaitEventType.Start, m_events[0]);
            Assert.Equal(WaitEventType.Complete, m_events[m_events.Count - 1]);
            Assert.Contains(WaitEventType.Progress, m_events);
            Assert.Equal(WaitTarget.ErrorInfoPage, m_target);
            Assert.Equal("info", m_info);
        }

        [Fact]
        public void Start2AndStart3ReturnAtOnceAndStopEndsTheWait()
        {
            foreach (Action<int> start in new Action<int>[]
                {
                    ms => AsyncWaitAndExecute.Start2(ms, WaitTarget.StartPage, null),
                    ms => AsyncWaitAndExecute.Start3((uint)ms, WaitTarget.StartPage, null),
                })
            {
                m_complete.Reset();
                var watch = Stopwatch.StartNew();
                start(60000);
                Assert.True(watch.ElapsedMilliseconds < 1000);
                Thread.Sleep(300);
                Assert.False(m_complete.WaitOne(0));

                AsyncWaitAndExecute.Stop();

                Assert.True(m_complete.WaitOne(2000));
                Assert.True(watch.ElapsedMilliseconds < 3000);
            }
        }

        [Fact]
        public void NegativeTimeMeansNoWait()
        {
            // 001 shows the start page this way
            var watch = Stopwatch.StartNew();
            AsyncWaitAndExecute.Start3(-1, WaitTarget.StartPage, null);
            Assert.True(m_complete.WaitOne(2000));
            Assert.True(watch.ElapsedMilliseconds < 1000);
            Assert.Equal(new[] { WaitEventType.Start, WaitEventType.Progress, WaitEventType.Complete }, m_events.ToArray());
        }
    }
}
