using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Rendazo.Windows.Controls
{
	/// <summary>
	/// The NewWindow3 flags (NWMF_*) describing why a new window is asked for.
	/// </summary>
	[Flags]
	public enum UrlContext {
		None = 0x0,
		Unloading = 0x1,
		UserInited = 0x2,
		First = 0x4,
		OverrideKey = 0x8,
		ShowHelp = 0x10,
		HtmlDialog = 0x20,
		FromProxy = 0x40,
	}

	public class BrowserExtendedNavigatingEventArgs : CancelEventArgs {
		private object m_pDisp;
		private Uri m_url;
		private string m_frame;
		private UrlContext m_navigationContext;

		public BrowserExtendedNavigatingEventArgs(object automation, Uri url, string frame, UrlContext navigationContext) : base() {
			m_pDisp = automation;
			m_url = url;
			m_frame = frame;
			m_navigationContext = navigationContext;
		}

		public Uri Url { get { return m_url; } }
		public string Frame { get { return m_frame; } }
		public UrlContext NavigationContext { get { return m_navigationContext; } }

		/// <summary>The browser object the event is about; a handler may hand back another one.</summary>
		public object AutomationObject {
			get { return m_pDisp; }
			set { m_pDisp = value; }
		}
	}

	public class BrowserNavigateErrorEventArgs : CancelEventArgs {
		private object m_pDisp;
		private Uri m_url;
		private string m_frame;
		private int m_statusCode;

		public BrowserNavigateErrorEventArgs(object automation, Uri url, string frame, int statusCode) : base() {
			m_pDisp = automation;
			m_url = url;
			m_frame = frame;
			m_statusCode = statusCode;
		}

		public object AutomationObject { get { return m_pDisp; } }
		public Uri Url { get { return m_url; } }
		public string Frame { get { return m_frame; } }
		public int StatusCode { get { return m_statusCode; } }
	}

	public class WebBrowserTextChangeEventArgs : EventArgs {
		private string m_text;
		public WebBrowserTextChangeEventArgs(string text) { m_text = text; }
		public string Text { get { return m_text; } }
	}

	public class WebBrowserPropertyChangeEventArgs : EventArgs {
		private string m_property;
		public WebBrowserPropertyChangeEventArgs(string property) { m_property = property; }
		public string Property { get { return m_property; } }
	}

	public class WebBrowserCommandStateChangeEventArgs : EventArgs {
		private int m_command;
		private bool m_enable;
		public WebBrowserCommandStateChangeEventArgs(int command, bool enable) { m_command = command; m_enable = enable; }
		public int Command { get { return m_command; } }
		public bool Enable { get { return m_enable; } }
	}

	public class WebBrowserSetSecureLockIconEventArgs : EventArgs {
		private int m_secureLockIcon;
		public WebBrowserSetSecureLockIconEventArgs(int secureLockIcon) { m_secureLockIcon = secureLockIcon; }
		public int SecureLockIcon { get { return m_secureLockIcon; } }
	}

	/// <summary>A key message offered to the host. Handled consumes it; a changed Msg is passed on.</summary>
	public class WebBrowserTranslateAcceleratorEventArgs : EventArgs {
		private ComClasses.tagMSG m_msg;
		private Guid m_group;
		private int m_cmdID;
		private bool m_msgChanged;
		public bool Handled;

		public WebBrowserTranslateAcceleratorEventArgs(ComClasses.tagMSG msg, Guid group, int cmdID) {
			m_msg = msg;
			m_group = group;
			m_cmdID = cmdID;
		}

		public ComClasses.tagMSG Msg {
			get { return m_msg; }
			set { m_msg = value; m_msgChanged = true; }
		}
		public bool MsgChanged { get { return m_msgChanged; } }
		public Guid Group { get { return m_group; } }
		public int CmdID { get { return m_cmdID; } }
	}

	public class WebBrowserResizeBorderEventArgs : EventArgs {
		private ComClasses.comRECT m_rect;
		private OleInterfaces.IOleInPlaceUIWindow m_uiWindow;
		private int m_frameWindow;
		private bool m_changed;

		public WebBrowserResizeBorderEventArgs(ComClasses.comRECT rect, OleInterfaces.IOleInPlaceUIWindow uiWindow, int frameWindow) {
			m_rect = rect;
			m_uiWindow = uiWindow;
			m_frameWindow = frameWindow;
		}

		public ComClasses.comRECT Rect {
			get { return m_rect; }
			set { m_rect = value; m_changed = true; }
		}
		public bool Changed { get { return m_changed; } }
		public OleInterfaces.IOleInPlaceUIWindow UIWindow { get { return m_uiWindow; } }
		public int FrameWindow { get { return m_frameWindow; } }
	}

	public class WebBrowserTranslateUrlEventArgs : EventArgs {
		private string m_urlIn;
		private string m_urlOut;
		private bool m_changed;

		public WebBrowserTranslateUrlEventArgs(string urlIn) {
			m_urlIn = urlIn;
			m_urlOut = urlIn;
		}

		public string UrlIn { get { return m_urlIn; } }
		public string UrlOut {
			get { return m_urlOut; }
			set { m_urlOut = value; m_changed = true; }
		}
		public bool Changed { get { return m_changed; } }
	}

	public class WebBrowserOverrideKeyPathArgs : EventArgs {
		public string KeyPath = string.Empty;
	}

	/// <summary>A message box the page asks for (alert, confirm). Result is the button pressed.</summary>
	public class WebbrowserShowMsgArgs : EventArgs {
		private IntPtr m_hwnd;
		private string m_text;
		private string m_caption;
		private uint m_type;
		private string m_helpFile;
		private uint m_helpContext;
		public int Result;
		public bool Handled;

		public WebbrowserShowMsgArgs(IntPtr hwnd, string text, string caption, uint type, string helpFile, uint helpContext) {
			m_hwnd = hwnd;
			m_text = text;
			m_caption = caption;
			m_type = type;
			m_helpFile = helpFile;
			m_helpContext = helpContext;
		}

		public IntPtr Hwnd { get { return m_hwnd; } }
		public string Text { get { return m_text; } }
		public string Caption { get { return m_caption; } }
		public uint Type { get { return m_type; } }
		public string HelpFile { get { return m_helpFile; } }
		public uint HelpContext { get { return m_helpContext; } }
	}

	/// <summary>Design-time editor of CyleVel.Options: the flags enum is edited as its text.</summary>
	public class BrowserOptionsEditor : UITypeEditor {
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.None;
		}
	}
}
