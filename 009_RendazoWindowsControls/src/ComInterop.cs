using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace Rendazo.Windows.Controls
{
	/// <summary>
	/// The WebBrowser automation interface, as far as CyleVel and its hosts call it. Declared as a
	/// dispatch interface, so members are reached by DISPID and need not follow the vtable order.
	/// </summary>
	[ComImport, Guid("D30C1661-CDAF-11d0-8A3E-00C04FC9E26E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IWebBrowser2 {
		[DispId(106)] void Stop();
		[DispId(200)] object Application { get; }
		[DispId(203)] object Document { get; }
		[DispId(407)] bool FullScreen { get; set; }
		[DispId(500)] void Navigate2([In] ref object URL, [In] ref object Flags, [In] ref object TargetFrameName, [In] ref object PostData, [In] ref object Headers);
		[DispId(501)] ComEnums.OLECMDF QueryStatusWB([In] ComEnums.OLECMDID cmdID);
		[DispId(502)] void ExecWB([In] ComEnums.OLECMDID cmdID, [In] ComEnums.OLECMDEXECOPT cmdexecopt, ref object pvaIn, IntPtr pvaOut);
		[DispId(-525)] System.Windows.Forms.WebBrowserReadyState ReadyState { get; }
		[DispId(550)] bool Offline { get; set; }
		[DispId(551)] bool Silent { get; set; }
		[DispId(552)] bool RegisterAsBrowser { get; set; }
		[DispId(554)] bool TheaterMode { get; set; }
	}

	public static class HRESULT {
		public const int S_OK = 0;
		public const int S_FALSE = 1;
		public const int E_NOTIMPL = unchecked((int)0x80004001);
		public const int E_NOINTERFACE = unchecked((int)0x80004002);
		public const int E_FAIL = unchecked((int)0x80004005);
	}

	internal static class NativeMethods {
		public const int DISPID_AMBIENT_DLCONTROL = -5512;
		public const int WM_MOUSEMOVE = 0x0200;
		public const int WM_COMMAND = 0x0111;
		public const int GW_CHILD = 5;
	}

	public static class ComEnums {
		[Flags]
		public enum DOCHOSTUIFLAG : int {
			NO3DBORDER = 0x00000004,
			SCROLL_NO = 0x00000008,
			DISABLE_SCRIPT_INACTIVE = 0x00000010,
			FLAT_SCROLLBAR = 0x00000080,
			ENABLE_INPLACE_NAVIGATION = 0x00010000,
			THEME = 0x00040000,
		}

		public enum DOCHOSTUIDBLCLK : int {
			DEFAULT = 0,
			SHOWPROPERTIES = 1,
			SHOWCODE = 2,
		}

		[Flags]
		public enum DOCDOWNLOADCTLFLAG : uint {
			DLIMAGES = 0x00000010,
			VIDEOS = 0x00000020,
			BGSOUNDS = 0x00000040,
		}

		public enum OLECMDID : int {
			OLECMDID_OPEN = 1,
			OLECMDID_SAVEAS = 4,
			OLECMDID_PROPERTIES = 10,
			OLECMDID_COPY = 12,
		}

		public enum OLECMDEXECOPT : int {
			OLECMDEXECOPT_DODEFAULT = 0,
			OLECMDEXECOPT_PROMPTUSER = 1,
			OLECMDEXECOPT_DONTPROMPTUSER = 2,
			OLECMDEXECOPT_SHOWHELP = 3,
		}

		[Flags]
		public enum OLECMDF : int {
			OLECMDF_SUPPORTED = 1,
			OLECMDF_ENABLED = 2,
			OLECMDF_LATCHED = 4,
			OLECMDF_NINCHED = 8,
		}
	}

	public static class ComClasses {
		[StructLayout(LayoutKind.Sequential)]
		public struct tagPOINT {
			public int x;
			public int y;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct tagMSG {
			public IntPtr hwnd;
			public int message;
			public IntPtr wParam;
			public IntPtr lParam;
			public int time;
			public tagPOINT pt;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct comRECT {
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		[StructLayout(LayoutKind.Sequential)]
		public class DOCHOSTUIINFO {
			public int cbSize;
			public int dwFlags;
			public int dwDoubleClick;
			public IntPtr dwReserved1;
			public IntPtr dwReserved2;
		}

		public static class Iid_Clsids {
			public static readonly Guid CLSID_ShellUIHelper = new Guid("64AB4BB7-111E-11d1-8F79-00C04FC2FBE1");
		}
	}

	public static class OleInterfaces {
		[ComImport, Guid("00000114-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IOleWindow {
			void GetWindow(ref IntPtr phwnd);
			void ContextSensitiveHelp(bool fEnterMode);
		}

		[ComImport, Guid("00000115-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IOleInPlaceUIWindow {
			void GetWindow(ref IntPtr phwnd);
			void ContextSensitiveHelp(bool fEnterMode);
		}

		[ComImport, Guid("00000116-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IOleInPlaceFrame {
			void GetWindow(ref IntPtr phwnd);
			void ContextSensitiveHelp(bool fEnterMode);
		}

		[ComImport, Guid("00000117-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IOleInPlaceActiveObject {
			void GetWindow(ref IntPtr phwnd);
			void ContextSensitiveHelp(bool fEnterMode);
		}

		[ComImport, Guid("0000011B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IOleContainer {
			void ParseDisplayName(object pbc, [MarshalAs(UnmanagedType.BStr)] string pszDisplayName, int[] pchEaten, object[] ppmkOut);
		}

		[ComImport, Guid("00000118-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IOleClientSite {
			[PreserveSig] int SaveObject();
			[PreserveSig] int GetMoniker(uint dwAssign, uint dwWhichMoniker, out IMoniker ppmk);
			[PreserveSig] int GetContainer(out IOleContainer ppContainer);
			[PreserveSig] int ShowObject();
			[PreserveSig] int OnShowWindow(bool fShow);
			[PreserveSig] int RequestNewObjectLayout();
		}

		[ComImport, Guid("00000112-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IOleObject {
			[PreserveSig] int SetClientSite(IOleClientSite pClientSite);
		}

		[ComImport, Guid("B196B288-BAB4-101A-B69C-00AA00341D07"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IOleControl {
			[PreserveSig] int GetControlInfo(IntPtr pCI);
			[PreserveSig] int OnMnemonic(IntPtr pMsg);
			[PreserveSig] int OnAmbientPropertyChange(int dispID);
		}
	}

	public static class ComInterfaces {
		[ComImport, Guid("BD3F23C0-D43E-11CF-893B-00AA00BDCE1A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IDocHostUIHandler {
			[PreserveSig] int ShowContextMenu(uint dwID, ref ComClasses.tagPOINT ppt, [MarshalAs(UnmanagedType.IUnknown)] object pcmdtReserved, [MarshalAs(UnmanagedType.IDispatch)] object pdispReserved);
			[PreserveSig] int GetHostInfo([In, Out] ComClasses.DOCHOSTUIINFO info);
			[PreserveSig] int ShowUI(int dwID, OleInterfaces.IOleInPlaceActiveObject activeObject, [MarshalAs(UnmanagedType.IUnknown)] object commandTarget, OleInterfaces.IOleInPlaceFrame frame, [MarshalAs(UnmanagedType.IUnknown)] object doc);
			[PreserveSig] int HideUI();
			[PreserveSig] int UpdateUI();
			[PreserveSig] int EnableModeless(bool fEnable);
			[PreserveSig] int OnDocWindowActivate(bool fActivate);
			[PreserveSig] int OnFrameWindowActivate(bool fActivate);
			[PreserveSig] int ResizeBorder(ref ComClasses.comRECT prcBorder, OleInterfaces.IOleInPlaceUIWindow pUIWindow, int frameWindow);
			[PreserveSig] int TranslateAccelerator(ref ComClasses.tagMSG msg, ref Guid group, int nCmdID);
			[PreserveSig] int GetOptionKeyPath(out IntPtr pbstrKey, uint dw);
			[PreserveSig] int GetDropTarget([MarshalAs(UnmanagedType.IUnknown)] object pDropTarget, [MarshalAs(UnmanagedType.IUnknown)] out object ppDropTarget);
			[PreserveSig] int GetExternal([MarshalAs(UnmanagedType.IDispatch)] out object ppDispatch);
			[PreserveSig] int TranslateUrl(int dwTranslate, [MarshalAs(UnmanagedType.LPWStr)] string strURLIn, [MarshalAs(UnmanagedType.LPWStr)] out string pstrURLOut);
			[PreserveSig] int FilterDataObject([MarshalAs(UnmanagedType.IUnknown)] object pDO, [MarshalAs(UnmanagedType.IUnknown)] out object ppDORet);
		}

		[ComImport, Guid("3050F6D0-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IDocHostUIHandler2 {
			[PreserveSig] int ShowContextMenu(uint dwID, ref ComClasses.tagPOINT ppt, [MarshalAs(UnmanagedType.IUnknown)] object pcmdtReserved, [MarshalAs(UnmanagedType.IDispatch)] object pdispReserved);
			[PreserveSig] int GetHostInfo([In, Out] ComClasses.DOCHOSTUIINFO info);
			[PreserveSig] int ShowUI(int dwID, OleInterfaces.IOleInPlaceActiveObject activeObject, [MarshalAs(UnmanagedType.IUnknown)] object commandTarget, OleInterfaces.IOleInPlaceFrame frame, [MarshalAs(UnmanagedType.IUnknown)] object doc);
			[PreserveSig] int HideUI();
			[PreserveSig] int UpdateUI();
			[PreserveSig] int EnableModeless(bool fEnable);
			[PreserveSig] int OnDocWindowActivate(bool fActivate);
			[PreserveSig] int OnFrameWindowActivate(bool fActivate);
			[PreserveSig] int ResizeBorder(ref ComClasses.comRECT prcBorder, OleInterfaces.IOleInPlaceUIWindow pUIWindow, int fRameWindow);
			[PreserveSig] int TranslateAccelerator(ref ComClasses.tagMSG msg, ref Guid group, int nCmdID);
			[PreserveSig] int GetOptionKeyPath(out IntPtr pbstrKey, uint dw);
			[PreserveSig] int GetDropTarget([MarshalAs(UnmanagedType.IUnknown)] object pDropTarget, [MarshalAs(UnmanagedType.IUnknown)] out object ppDropTarget);
			[PreserveSig] int GetExternal([MarshalAs(UnmanagedType.IDispatch)] out object ppDispatch);
			[PreserveSig] int TranslateUrl(int dwTranslate, [MarshalAs(UnmanagedType.LPWStr)] string strURLIn, [MarshalAs(UnmanagedType.LPWStr)] out string pstrURLOut);
			[PreserveSig] int FilterDataObject([MarshalAs(UnmanagedType.IUnknown)] object pDO, [MarshalAs(UnmanagedType.IUnknown)] out object ppDORet);
			[PreserveSig] int GetOverrideKeyPath(out IntPtr pbstrKey, uint dw);
		}

		[ComImport, Guid("C4D244B0-D43E-11CF-893B-00AA00BDCE1A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IDocHostShowUI {
			[PreserveSig] int ShowMessage(IntPtr hwnd, [MarshalAs(UnmanagedType.LPWStr)] string lpstrText, [MarshalAs(UnmanagedType.LPWStr)] string lpstrCaption, uint dwType, [MarshalAs(UnmanagedType.LPWStr)] string lpstrHelpFile, uint dwHelpContext, ref int lpResult);
			[PreserveSig] int ShowHelp(IntPtr hwnd, [MarshalAs(UnmanagedType.LPWStr)] string pszHelpFile, uint uCommand, uint dwData, WinApi.tagPOINT ptMouse, [MarshalAs(UnmanagedType.IDispatch)] object pDispatchObjectHit);
		}

		[ComImport, Guid("3050F3F0-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface ICustomDoc {
			[PreserveSig] int SetUIHandler(IDocHostUIHandler pUIHandler);
		}

		[ComImport, Guid("B722BCCB-4E68-101B-A2BC-00AA00404770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IOleCommandTarget {
			[PreserveSig] int QueryStatus(ref Guid pguidCmdGroup, int cCmds, IntPtr prgCmds, IntPtr pCmdText);
			[PreserveSig] int Exec(ref Guid pguidCmdGroup, int nCmdID, int nCmdexecopt, object[] pvaIn, int pvaOut);
		}

		/// <summary>The same interface declared with raw pointers, for calls without a command group.</summary>
		[ComImport, Guid("B722BCCB-4E68-101B-A2BC-00AA00404770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IOleCommandTarget2 {
			[PreserveSig] int QueryStatus(IntPtr pguidCmdGroup, uint cCmds, IntPtr prgCmds, IntPtr pCmdText);
			[PreserveSig] int Exec(IntPtr pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut);
		}

		[ComImport, Guid("79EAC9C9-BAF9-11CE-8C82-00AA004BA90B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IPersistMoniker {
			void GetClassID(out Guid pClassID);
			[PreserveSig] int IsDirty();
			void Load(int fFullyAvailable, IMoniker pimkName, IBindCtx pibc, uint grfMode);
		}

		[ComImport, Guid("7FD52380-4E07-101B-AE2D-08002B2EC713"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IPersistStreamInit {
			void GetClassID(out Guid pClassID);
			[PreserveSig] int IsDirty();
			[PreserveSig] int Load(IStream pstm);
			[PreserveSig] int Save(IStream pstm, bool fClearDirty);
			[PreserveSig] int GetSizeMax(out long pcbSize);
			[PreserveSig] int InitNew();
		}

		[ComImport, Guid("729FE2F8-1EA8-11D1-8F85-00C04FC2FBE1"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
		public interface IShellUIHelper {
			[DispId(0x0000000d)] void ShowBrowserUI([MarshalAs(UnmanagedType.BStr)] string bstrName, ref object pvarIn);
		}

		[ComImport, Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
		public interface DWebBrowserEvents2 {
			[DispId(250)] void BeforeNavigate2([MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object URL, [In] ref object Flags, [In] ref object TargetFrameName, [In] ref object PostData, [In] ref object Headers, [In, Out] ref bool Cancel);
			[DispId(251)] void NewWindow2([MarshalAs(UnmanagedType.IDispatch)] ref object ppDisp, [In, Out] ref bool Cancel);
			[DispId(273)] void NewWindow3([MarshalAs(UnmanagedType.IDispatch)] ref object ppDisp, [In, Out] ref bool Cancel, uint dwFlags, [MarshalAs(UnmanagedType.BStr)] string bstrUrlContext, [MarshalAs(UnmanagedType.BStr)] string bstrUrl);
			[DispId(102)] void StatusTextChange([MarshalAs(UnmanagedType.BStr)] string Text);
			[DispId(108)] void ProgressChange(int Progress, int ProgressMax);
			[DispId(105)] void CommandStateChange(int Command, bool Enable);
			[DispId(106)] void DownloadBegin();
			[DispId(104)] void DownloadComplete();
			[DispId(113)] void TitleChange([MarshalAs(UnmanagedType.BStr)] string Text);
			[DispId(112)] void PropertyChange([MarshalAs(UnmanagedType.BStr)] string szProperty);
			[DispId(252)] void NavigateComplete2([MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object URL);
			[DispId(259)] void DocumentComplete([MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object URL);
			[DispId(253)] void OnQuit();
			[DispId(254)] void OnVisible(bool Visible);
			[DispId(255)] void OnToolBar(bool ToolBar);
			[DispId(256)] void OnMenuBar(bool MenuBar);
			[DispId(257)] void OnStatusBar(bool StatusBar);
			[DispId(258)] void OnFullScreen(bool FullScreen);
			[DispId(260)] void OnTheaterMode(bool TheaterMode);
			[DispId(262)] void WindowSetResizable(bool Resizable);
			[DispId(264)] void WindowSetLeft(int Left);
			[DispId(265)] void WindowSetTop(int Top);
			[DispId(266)] void WindowSetWidth(int Width);
			[DispId(267)] void WindowSetHeight(int Height);
			[DispId(263)] void WindowClosing([In] bool IsChildWindow, [In, Out] ref bool Cancel);
			[DispId(268)] void ClientToHostWindow([In, Out] ref int CX, [In, Out] ref int CY);
			[DispId(269)] void SetSecureLockIcon([In] int SecureLockIcon);
			[DispId(270)] void FileDownload([In] bool ActiveDocument, [In, Out] ref bool Cancel);
			[DispId(271)] void NavigateError([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object URL, [In] ref object Frame, [In] ref object StatusCode, [In, Out] ref bool Cancel);
			[DispId(225)] void PrintTemplateInstantiation([MarshalAs(UnmanagedType.IDispatch)] object pDisp);
			[DispId(226)] void PrintTemplateTeardown([MarshalAs(UnmanagedType.IDispatch)] object pDisp);
			[DispId(227)] void UpdatePageStatus([MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object nPage, [In] ref object fDone);
			[DispId(272)] void PrivacyImpactedStateChange([In] bool bImpacted);
		}
	}

	/// <summary>user32 calls of the browser control.</summary>
	public static class WinApi {
		[StructLayout(LayoutKind.Sequential)]
		public struct tagPOINT {
			public int x;
			public int y;
		}

		public static class User32 {
			/// <summary>MessageBox through WinForms, whose buttons, icons and results carry the
			/// MB_* and ID* values of user32.</summary>
			public static int MessageBox(IntPtr hWnd, string text, string caption, uint type) {
				return (int)System.Windows.Forms.MessageBox.Show(System.Windows.Forms.Control.FromHandle(hWnd), text, caption,
					(System.Windows.Forms.MessageBoxButtons)(type & 0xF), (System.Windows.Forms.MessageBoxIcon)(type & 0xF0));
			}

			[DllImport("user32.dll", CharSet = CharSet.Auto)]
			public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

			[DllImport("user32.dll", CharSet = CharSet.Auto)]
			public static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);

			[DllImport("user32.dll")]
			public static extern bool IsWindow(IntPtr hWnd);

			[DllImport("user32.dll")]
			public static extern IntPtr GetWindow(IntPtr hWnd, int uCmd);
		}
	}
}
