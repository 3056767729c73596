using System;
using System.Drawing;
using System.Windows.Forms;

namespace Rendazo.Zalbenix.Dialogs
{
  /// <summary>
  /// Wait dialog shown by DlgWaitManager while the main window prepares its page:
  /// a small borderless window centred on the chosen monitor.
  /// </summary>
  public class DlgWait : Form
  {
    public delegate void OnCloseDelegate();

    /// <summary>
    /// raised when the user closes the dialog himself (Alt+F4)
    /// </summary>
    public event OnCloseDelegate OnClose;

    private uint m_monitor;

    public DlgWait()
    {
      Label lblWait = new Label();
      lblWait.Text = "Bitte warten ...";
      lblWait.Dock = DockStyle.Fill;
      lblWait.TextAlign = ContentAlignment.MiddleCenter;
      Controls.Add(lblWait);

      FormBorderStyle = FormBorderStyle.FixedToolWindow;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.Manual;
      ClientSize = new Size(240, 80);
      Text = "Rendazo Data Service";
    }

    /// <summary>
    /// number of the screen to show on
    /// </summary>
    public uint Monitor
    {
      get { return m_monitor; }
      set
      {
        m_monitor = value;
        Screen[] screens = Screen.AllScreens;
        Rectangle area = screens[value < screens.Length ? value : 0].WorkingArea;
        Location = new Point(area.Left + (area.Width - Width) / 2, area.Top + (area.Height - Height) / 2);
      }
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);
      if (e.CloseReason == CloseReason.UserClosing && !DlgWaitManager.IsWaitDlgClosing && OnClose != null)
      {
        OnClose();
      }
    }
  }
}
