using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;
using Rendazo.LansaLin;
using Rendazo.Plugin;

namespace Rendazo.Zalbenix.Dialogs
{
  // Singelton Class (without constructor)
  /// <summary>
  /// Class to manage the DlgWait-Object
  /// With this manager you can open and close the instance of the DlgWait-dialog.
  /// To do this use the following methods:
  ///   ShowWaitDlg:      opens the instanced DlgWait-ownerForm/dialog, if it is closed. Otherwise it does nothing.
  ///                     It sets the parameters for topmost and monitor screen for displaying.
  ///                     Then the dialog is displayed.
  ///   CLoseWaitDlg:     closes the instance of the DlgWait-ownerForm/dialog.
  ///   SetWaitDlgCursor: sets the cursor in the DlgWait to "waitcursor" - or to the "default"-cursor,
  ///                     if the parameter wait=false.
  /// </summary>
  /// <remarks>
  /// Code Example:
  ///   // Display waitdialog
  ///   DlgWaitManager.ShowWaitDlg(this, false, 0);
  ///   // do any stuff here
  ///   DateTime starttime = DateTime.Now;
  ///   while (DateTime.Now.CompareTo(starttime) < 5000 && !m_cancelled)
  ///   {
  ///     Thread.Sleep(100);
  ///   }
  ///   // hide the window if the dialog is open
  ///   DlgWaitManager.CloseWaitDlg();
  /// </remarks>
  public static class DlgWaitManager
  {
    #region Delegates
    /// <summary>
    /// Raised via OnWaitDlgClose when the wait dialog reports its own closing.
    /// </summary>
    public delegate void CloseWaitDelegate();
    public static event CloseWaitDelegate OnCloseWaitDlg;
    #endregion

  

    /// <summary>
    /// closing the dialog
    /// </summary>
    public static void DoCloseWaitDlg()
    {
      // Checking for null makes repeated calls harmless once the dialog has been closed and
      // released.
      if (m_waitDlg != null)
      {
        m_waitDlg.Close();
        m_waitDlg = null;
        // The closing flag is reset only here, so every close path must end in this method, or
        // later close requests are ignored.
        m_isClosing = false;
        WriteLogTimer(true, "Closing WaitDlg", true) ;
      }
    }
    /// <summary>
    /// dialog call back - do the closing
    /// </summary>
    public static void OnWaitDlgClose()
    {
      if (OnCloseWaitDlg != null)
      {
        OnCloseWaitDlg();
      }
    }
    /// <summary>
    /// background worker for time used
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private static void waitWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      // With no argument the worker sleeps only 1 ms; otherwise the argument is in seconds, so 3
      // gives 3000 ms.
      int mSec = 1;
      if (e.Argument != null)
      {
        mSec = int.Parse(e.Argument.ToString()) * 1000;
      }
      Thread.Sleep(mSec);
    }
    /// <summary>
    /// background worker for close the dialog
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private static void waitWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // The worker reference is cleared before closing, so an immediate CloseWaitDlg(0) after this
      // point is no longer blocked.
      waitWorker = null;
      DoCloseWaitDlg();
    }
    #region private functions 
    /// <summary>
    /// waiting for specific time to elapse and then close the dialog
    /// </summary>
    /// <param name="secondsToWait"></param>
    private static void DoWait(object secondsToWait)
    {
      // Waits in 100 ms steps until the time is up or cancelled; for 2 seconds that is about 20
      // polls before closing.
      if ((int)secondsToWait > 0)
      {
        int startTicks = Environment.TickCount;
        try
        {
          // Elapsed time is the difference of TickCount values, so the result stays correct across
          // a TickCount wrap.
          m_timeRemain = ((int)secondsToWait * 1000) - (Environment.TickCount - startTicks );
          while (m_timeRemain > 0 && !m_cancelled)
          {
            Thread.Sleep(100);
            m_timeRemain = ((int)secondsToWait * 1000) - (Environment.TickCount - startTicks );
          }

        }
        catch (Exception ex)
        {
          WriteLog("Exception occurred in DoWait.");
          WriteLog(ex);
        }
        CloseWaitDlg();
      }
      // Reset on every path, including a zero or negative argument, which skips waiting and
      // closing.
      m_timeRemain = 0;
    }
    /// <summary>
    /// writes a log file entry  
    /// </summary>
    /// <param name="logMsg">text to write</param>
    private static void WriteLog(string logMsg)
    {
      if (m_logWriter != null)
      {
        m_logWriter.Write(logMsg);
      }
    }
    /// <summary>
    /// log file entry 
    /// </summary>
    /// <param name="ex">exception to write</param>
    private static void WriteLog(Exception ex)
    {
      if (m_logWriter != null)
      {
        m_logWriter.Write(ex, false, false);
      }
    }
    /// <summary>
    /// reset the lof´file timeer
    /// </summary>
    /// <param name="isFirstReset"></param>
    private static void ResetLogTimer(bool isFirstReset)
    { 
      // Timer logging happens only when a writer is set and time debugging is on.
      if (m_logWriter != null && m_debugTime)
      {
        m_logWriter.ResetTimer(isFirstReset);
      }
    }
    /// <summary>
    /// write a log file with time from reset or since start
    /// </summary>
    /// <param name="sinceStart"></param>
    /// <param name="infoText"></param>
    /// <param name="writeWithTime"></param>
    private static void WriteLogTimer(bool sinceStart, string infoText, bool writeWithTime)
    { 
      if (m_logWriter != null && m_debugTime)
      {
        m_logWriter.LogTimer(sinceStart, infoText, writeWithTime );
      }
    }
    #endregion
    #region public props
    public static bool IsWaitDlgOpen
    {
      get { return m_waitDlg != null ; }
    }
    public static bool IsWaitDlgClosing
    {
      get { return m_isClosing; }
    }
    #endregion
    #region Public functions
    /// <summary>
    /// parameter for debugging
    /// </summary>
    /// <param name="doDebug"></param>
    /// <param name="doDebugTime"></param>
    public static void SetParams(bool doDebug, bool doDebugTime)
    { 
      m_debug = doDebug;
      m_debugTime = doDebugTime;
      // This overload also drops any previously set log writer, which silences all logging.
      m_logWriter = null;
    }

    /// <summary>
    /// parameter for debugging
    /// </summary>
    /// <param name="doDebug"></param>
    /// <param name="doDebugTime"></param>
    public static void SetParams(bool doDebug, bool doDebugTime, LogWriter logWriter)
    {
      m_debug = doDebug;
      m_debugTime = doDebugTime;
      m_logWriter = logWriter;
    }
    /// <summary>
    /// show the DlgWait-ownerForm/dialog
    /// </summary>
    /// <param name="ownerForm"></param>
    public static void ShowWaitDlg(Form ownerForm, bool topMost, uint monitorNo)
    {
      // Only one wait dialog exists at a time; calling it again while one is open does nothing and
      // keeps the first owner and settings.
      if(m_waitDlg == null)
      {
        WriteLogTimer(true, "Showing WaitDlg", true);
        m_cancelled = false;
        m_ownerForm = ownerForm;
        m_topMost = topMost;
        m_waitDlg = new DlgWait();
        m_waitDlg.Owner = ownerForm;
        m_waitDlg.TopMost = topMost;
        m_waitDlg.Monitor = monitorNo;
        m_waitDlg.OnClose += new DlgWait.OnCloseDelegate(OnWaitDlgClose);
        m_waitDlg.UseWaitCursor = true;
        m_waitDlg.Cursor = Cursors.WaitCursor;
        m_waitDlg.Show();
        // Pumps messages so the new window paints before the caller continues with blocking work
        // on the UI thread.
        Application.DoEvents();
      }
    }

    /// <summary>
    /// Close the DlgWait-ownerForm to release it from system memory
    /// </summary>
    public static void CloseWaitDlg()
    {
      if (IsWaitDlgOpen && !IsWaitDlgClosing )
      {
        // Setting the flag first makes later close requests no-ops until DoCloseWaitDlg resets it.
        m_isClosing = true; 
        DoCloseWaitDlg();
      }
    }
    /// <summary>
    /// Close the DlgWait-ownerForm to release it from system memory
    /// </summary>
    public static void CloseWaitDlg(uint secondsToClose)
    {
      if (IsWaitDlgOpen && !IsWaitDlgClosing)
      {
        m_isClosing = true;
        // A positive delay closes the dialog from RunWorkerCompleted, which runs back on the
        // creating thread when it has a synchronization context.
        if (secondsToClose > 0)
        {
          // wait a few seconds for cancelling task or just to display a okay/error message  
          waitWorker = new BackgroundWorker();
          waitWorker.DoWork += new DoWorkEventHandler(waitWorker_DoWork);
          waitWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(waitWorker_RunWorkerCompleted);
          waitWorker.RunWorkerAsync(secondsToClose);
        }
        else
        {
          // With a delayed close pending, a zero-second request does not close at once but leaves
          // closing set.
          if (waitWorker == null)
          {
            DoCloseWaitDlg();
          }
        }
      }
    }
    /// <summary>
    /// Set the new cursor in the DlgWait.
    /// If the paramter wait==true then the "waitcursor" else the "defaultcursor".
    /// </summary>
    /// <param name="wait"></param>
    public static void SetWaitDlgCursor(bool wait)
    {
      if (m_waitDlg != null)
      {
        m_waitDlg.UseWaitCursor = wait;
        if (wait)
        {
          // Cursor.Current affects only the current thread's cursor until the next mouse message.
          Cursor.Current = Cursors.WaitCursor;
        }
        else
        {
          Cursor.Current = Cursors.Default;
        }
      }
    }
    #endregion
    #region fields
    private static Form m_ownerForm;
    private static bool m_topMost;
    private static DlgWait m_waitDlg;
    private static bool m_isClosing = false;
    private static LogWriter m_logWriter = null;
    private static bool m_debugTime = false;
    private static bool m_debug = false;
    private static BackgroundWorker waitWorker;
    /// <summary>
    /// Volatile, because DoWait polls these fields in a loop.
    /// </summary>
    private static volatile bool m_cancelled = false;
    private static volatile int m_timeRemain = 0;
    #endregion
  }
}
