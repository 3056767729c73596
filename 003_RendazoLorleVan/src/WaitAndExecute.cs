/*
 * Waits a given number of milliseconds on another thread while raising OnWaitWorkerEvent with
 * Start, then Progress about every 250 ms, then Complete. Start1 blocks its caller until the wait
 * ends, Start2 returns at once and raises Complete from the async callback, and Start3 runs the
 * wait in a BackgroundWorker. All three share the static fields, so one wait at a time is assumed:
 * a new Start replaces the event arguments and clears the stop flag. Stop ends the wait at the
 * loop's next check.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace Rendazo.LorleVan
{
    /// <summary>
    /// One instance serves a whole wait: DoEvent overwrites WaitEventType before each raise, so a
    /// handler that keeps the object sees the value change later.
    /// </summary>
    public class WaitEventParams : EventArgs
    {
        WaitEventType m_waitEventType;
        WaitTarget m_actionTarget;
        object m_actionInfo;

        public WaitEventParams(WaitTarget actionTarget, object actionInfo)
        {
            m_actionTarget = actionTarget;
            m_actionInfo = actionInfo;
        }

        public WaitEventType WaitEventType { get { return m_waitEventType; } set { m_waitEventType = value; } }
        public WaitTarget ActionTarget { get { return m_actionTarget; } }
        public object ActionInfo { get { return m_actionInfo; } }
    }

    /// <summary>
    /// Summary description for AsyncWaitAndExecute.
    /// </summary>
    public static class AsyncWaitAndExecute
    {
        static private int m_timeToWait;
        static private WaitEventParams m_waitEventParams;
        static private bool m_stopped;
        /// <summary>
        /// Only Start3 sets it; after Start1 or Start2 it is null, so Stop only sets m_stopped.
        /// </summary>
        static private BackgroundWorker bw;

        private delegate void AsyncWaiterDelegate(int ms);
        static private AsyncWaiterDelegate m_waitDelegate;
        static private event AsyncWaiterDelegate AsyncWait;

        static public event EventHandler<WaitEventParams> OnWaitWorkerEvent;

        static public void Start1(int timeToWait, WaitTarget actionTarget, object actionInfo)
        {
            // Async call with waiting for Termination
            bw = null;
            m_timeToWait = timeToWait;
            m_stopped = false;
            m_timeToWait = timeToWait;
            m_waitEventParams = new WaitEventParams(actionTarget, actionInfo);
            m_waitDelegate = new AsyncWaiterDelegate(ExceuteWaitAction);
            // The delegate is passed as the state object so OnWaitFinished can cast it back and
            // call EndInvoke. The loop polls every 100 ms and keeps the caller blocked until the
            // wait finishes; Complete is then raised on the caller's thread.
            IAsyncResult ar = m_waitDelegate.BeginInvoke(m_timeToWait, null, m_waitDelegate);
            while (!ar.AsyncWaitHandle.WaitOne(100, false));
            OnWaitFinished(ar);
        }

        static public void Start2(int timeToWait, WaitTarget actionTarget, object actionInfo)
        {
            // Asnc call with callback
            bw = null;
            m_timeToWait = timeToWait;
            m_stopped = false;
            m_timeToWait = timeToWait;
            m_waitEventParams = new WaitEventParams(actionTarget, actionInfo);
            m_waitDelegate = new AsyncWaiterDelegate(ExceuteWaitAction);
            // Complete is raised on the thread-pool thread that runs the callback, not on the
            // caller's thread.
            AsyncCallback cb = new AsyncCallback(OnWaitFinished);
            m_waitDelegate.BeginInvoke(m_timeToWait, cb, m_waitDelegate); // with callback
        }

        /// <summary>
        /// The cast is unchecked: values above int.MaxValue become negative, for example 3000000000
        /// gives -1294967296, and a negative wait skips the loop.
        /// </summary>
        static public void Start3(uint timeToWait, WaitTarget actionTarget, object actionInfo)
        {
            Start3((int)timeToWait, actionTarget, actionInfo);
        }

        static public void Start3(int timeToWait, WaitTarget actionTarget,object actionInfo)
        {
            // Asnc call via BackgroundWorker
            bw = new BackgroundWorker();
            m_timeToWait = timeToWait;
            m_stopped = false;
            m_waitEventParams = new WaitEventParams(actionTarget, actionInfo);
            bw.WorkerSupportsCancellation = true;
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            bw.RunWorkerAsync();
            // Returns about 10 ms after starting the worker; it does not wait for the Start event.
            Thread.Sleep(10);
        }

        /// <summary>
        /// The wait loops check only m_stopped, so Stop takes effect within about 250 ms;
        /// CancelAsync only matters if the worker has not yet reached its first check.
        /// </summary>
        static public void Stop()
        {
            m_stopped = true;
            if (bw != null)
            {
                if (bw.WorkerSupportsCancellation)
                {
                    // Cancel the asynchronous operation.
                    bw.CancelAsync();
                }
            }
        }

        #region Worker functions
        static private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Get the BackgroundWorker that raised this event.
            BackgroundWorker worker = sender as BackgroundWorker;

            // If Stop ran before the worker started, no Start or Progress events are raised, but
            // bw_RunWorkerCompleted still raises Complete.
            if ((worker.CancellationPending == true))
            {
                e.Cancel = true;
                return;
            }

            DoEvent(worker, WaitEventType.Start);
            System.Threading.Thread.Sleep(100);                   // cue time to Backgroundworker
            DoEvent(worker, WaitEventType.Progress);

            int t0 = System.Environment.TickCount;
            // Subtracting TickCount values in unchecked arithmetic stays correct across its
            // wraparound. Example: with timeToWait 1000 the loop runs until more than 1000 ms have
            // passed, about five 250 ms sleeps, each followed by Progress; with 0 it still runs
            // once, and with a negative value not at all.
            bool timeElapsed = ((System.Environment.TickCount - t0) > m_timeToWait);
            while (!timeElapsed && !m_stopped)
            {
                // do wait 
                System.Threading.Thread.Sleep(250);
                DoEvent(worker, WaitEventType.Progress);
                timeElapsed = ((System.Environment.TickCount - t0) > m_timeToWait);
            }
        }
        /// <summary>
        /// Runs on the synchronization context that was current when RunWorkerAsync was called,
        /// such as a UI thread, or on a pool thread otherwise.
        /// </summary>
        static private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            DoEvent(sender, WaitEventType.Complete);
        }
        #endregion

        #region Other Help functions

        /// <summary>
        /// Same loop as bw_DoWork but with sender null and no cancellation check, used by the
        /// delegate paths of Start1 and Start2.
        /// </summary>
        static private void ExceuteWaitAction(int timeToWait)
        {
            // called by Worker or Asynch call
            DoEvent(null, WaitEventType.Start);

            System.Threading.Thread.Sleep(100);                   // cue time to doWork 
            DoEvent(null, WaitEventType.Progress);

            int t0 = System.Environment.TickCount;
            bool timeElapsed = ((System.Environment.TickCount - t0) > timeToWait);
            while (!timeElapsed && !m_stopped)
            {
                // do wait 
                System.Threading.Thread.Sleep(250);
                DoEvent(null, WaitEventType.Progress);
                timeElapsed = ((System.Environment.TickCount - t0) > timeToWait);
            }
        }

        /// <summary>
        /// EndInvoke rethrows any exception from the wait, and Complete is raised only after it
        /// returns.
        /// </summary>
        static private void OnWaitFinished(IAsyncResult result)
        {
            // called by Start1()/Start2()
            AsyncWaiterDelegate del = (AsyncWaiterDelegate)result.AsyncState;
            del.EndInvoke(result);
            DoEvent(null, WaitEventType.Complete);
        }

        /// <summary>
        /// Events fire only when a handler is attached; sender is the BackgroundWorker for Start3
        /// and null otherwise.
        /// </summary>
        static private void DoEvent(object sender, WaitEventType eventType)
        {
            if (OnWaitWorkerEvent != null)
            {
                m_waitEventParams.WaitEventType = eventType;
                OnWaitWorkerEvent(sender, m_waitEventParams);
            }
        }
        #endregion
    }
}
