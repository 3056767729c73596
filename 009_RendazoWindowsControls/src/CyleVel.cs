/*
 * Hosts the browser ActiveX object inside a Windows Forms WebBrowser subclass and adds its own
 * hooks for host UI, keys, message boxes, document loading and command execution. AttachInterfaces
 * keeps the native browser interface and makes the control its client site. CreateSink connects a
 * RendazoWebBrowserEvents sink, and where no ActiveX browser attaches, OnHandleCreated puts an
 * InternetExplorerStandIn behind the same sink. Browser notifications flow from the sink into the
 * protected On methods, which raise the public events and apply settings such as
 * AllowOpenInNewWindow or AllowRefresh. After a document completes, SetUIHandler registers the
 * control as IDocHostUIHandler, so later context menu, key, URL and host flag callbacks run
 * through it. Public wrappers cover navigation, loading from strings, files and streams, OLE
 * commands, and window messages sent to cached child window handles.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;

namespace Rendazo.Windows.Controls
{

	/// <summary>
	/// ComVisible with an AutoDispatch class interface exposes public members, including the
	/// DispId-tagged IDispatch_Invoke_Handler, through IDispatch. The control also hands itself to
	/// the browser as IOleClientSite (SetClientSite) and as IDocHostUIHandler (SetUIHandler).
	/// </summary>
	[
	Docking(DockingBehavior.Ask),
	ToolboxItem(true),
	DefaultProperty("BorderStyle"),
	ToolboxBitmap(typeof(CyleVel), "CyleVel.bmp"),
	ClassInterface(ClassInterfaceType.AutoDispatch),
	ComVisible(true)
	]
	public class CyleVel: System.Windows.Forms.WebBrowser, ComInterfaces.IDocHostUIHandler, OleInterfaces.IOleClientSite {

// -- constants ---------------------------------------
		//	IE-Menoditems for the ID parameter of IWebBrowser2.ExecWB
		private const int ID_IE_CONTEXTMENU_ADDFAV = 0x0000008d5; 
		private const int ID_IE_FIND = 0x000000043; 
		private const int ID_IE_PAGESETUP = 0x00000103; 
		private const int ID_IE_PRINT = 0x00000104; 
		private const int ID_IE_PRINTPREVIEW = 0x000000115; 
		private const int ID_IE_FILE_NEWMAIL = 0x000000117; 
		/// <summary>
		/// This ID and the next three are sent as the WM_COMMAND wParam to the shell doc object
		/// window, by SendPageByEmail, SendLinkByEmail, SendShortcutToDesktop and ImportExport in
		/// that order.
		/// </summary>
		private const int ID_IE_FILE_SENDPAGE = 0x00000011a; 
		private const int ID_IE_FILE_SENDLINK = 0x00000011b; 
		private const int ID_IE_FILE_SENDDESKTOPSHORTCUT = 0x00000011c; 
		private const int ID_IE_FILE_IMPORTEXPORT = 0x000000176; 
		private const int ID_IE_FILE_ADDTRUST = 0x000000178; 
		private const int ID_IE_FILE_ADDLOCAL = 0x000000179; 
		private const int ID_IE_FILE_NEWCALL = 0x00000018b; 

// -- variables ---------------------------------------
		private IWebBrowser2						m_axIWebBrowser2; 
		/// <summary>
		/// Connection between the ActiveX instance and m_events, made in CreateSink and
		/// disconnected and cleared in DetachSink; null whenever no sink is connected.
		/// </summary>
		private	System.Windows.Forms.AxHost.ConnectionPointCookie m_cookie;
		/// <summary>
		/// Receives DWebBrowserEvents2 calls and forwards each to an On method of this control; it
		/// is created either in CreateSink for the ActiveX browser or in OnHandleCreated for the
		/// InternetExplorerStandIn.
		/// </summary>
		private	RendazoWebBrowserEvents 				m_events = null;
		/// <summary>
		/// Set in AttachInterfaces from m_WBUnknown; until then it is null, and both OleCommandExec
		/// overloads return S_FALSE without executing anything.
		/// </summary>
		private ComInterfaces.IOleCommandTarget2	m_OleCommandTarget = null;
		/// <summary>
		/// Filled from the result of SetUIHandler on each DocumentComplete, so registration is
		/// retried for every completed document until one call returns S_OK, and never again after
		/// that.
		/// </summary>
		private bool								m_docHostUIHandlerSet = false;		// as we can't change the handler several times
		/// <summary>
		/// Kept from AttachInterfaces so that SetClientSite can query the raw object for
		/// IOleObject.
		/// </summary>
		private object								m_nativeActiveXObject = null;
		/// <summary>
		/// Command group passed by reference to IOleCommandTarget.Exec in InvokeCmd; the small
		/// command numbers used by Find, ViewSource and ShowInternetOptions are IDs within this
		/// group.
		/// </summary>
		private Guid 								m_cmdGuid 			= new System.Guid("ED016940-BD5B-11cf-BA4E-00C04FD70816");
		/// <summary>
		/// Handed to the browser by GetOptionKeyPath; no member of this class assigns it, so that
		/// method returns a Zero pointer.
		/// </summary>
		private string								m_optionKeyPath		= string.Empty;
 		private bool 								m_border3D =false;
        private bool 								m_flatScrollBar = false;
		private bool 								m_xpThemed = false;
		/// <summary>
		/// Read by OnStartNewWindow after the StartNewWindow handlers have run, where it alone
		/// decides whether the new window is cancelled.
		/// </summary>
		private bool 								m_allowOpenInNewWindow = false;
		/// <summary>
		/// While false, OnTranslateAccelerator marks the F5 key as handled so the browser does not
		/// refresh.
		/// </summary>
		private bool 								m_allowRefresh = false;
		/// <summary>
		/// Re-applied through the Options setter in AttachInterfaces, and returned to the browser
		/// as the ambient download control value by IDispatch_Invoke_Handler.
		/// </summary>
		private BrowserOptions 						m_options = BrowserOptions.Images;
		/// <summary>
		/// Object over the browser's IUnknown, set in AttachInterfaces; the casts to
		/// IOleCommandTarget2, IOleWindow and IOleControl all start from it, and while it is null
		/// WBShellEmbedingHandle returns Zero.
		/// </summary>
		private object								m_WBUnknown = null;
		/// <summary>
		/// When not empty, OnGetOverrideKeyPath uses it directly and the GetOverrideKeyPath event
		/// is not raised.
		/// </summary>
		private string 								m_regKeyPath =string.Empty;
		/// <summary>
		/// Only consulted when no BrowserMessage handler is attached; true makes OnBrowserMessage
		/// show the message box itself.
		/// </summary>
		private bool 		   						m_handleBrowserMessages = true;
		private string 		   						m_messageCaption =string.Empty;
		/// <summary>
		/// Copied into DOCHOSTUIINFO.dwDoubleClick each time the browser calls GetHostInfo.
		/// </summary>
		private ComEnums.DOCHOSTUIDBLCLK 			m_hostUiDbClkFlag = ComEnums.DOCHOSTUIDBLCLK.DEFAULT;
		private bool		   						m_scrollBarsVisible = true;
		private bool		   						m_webbrowserNavigationKeysEnabled = true;
		private bool		   						m_webbrowserSaveAsKeyEnabled = true;
		private bool		   						m_autoFocus = true;
		/// <summary>
		/// Cached handles of the browser's window chain, shell embedding to its first child (doc
		/// object) to that child's first child (server); each getter checks IsWindow before reusing
		/// its cached value.
		/// </summary>
		private IntPtr 		  						m_hWBServerHandle = IntPtr.Zero; 
		private IntPtr		  						m_hWBShellEmbeddingHandle = IntPtr.Zero;
		private IntPtr		  						m_hWBShellDocObjHandle = IntPtr.Zero;
		/// <summary>
		/// Host UI flags returned by GetHostInfo; the Border3D, ScrollBarsVisible, XPThemed and
		/// FlatScrollBar setters add or remove single bits through SetDocHostUiFlag.
		/// </summary>
		private ComEnums.DOCHOSTUIFLAG 		  		m_hostUiFlags = ComEnums.DOCHOSTUIFLAG.NO3DBORDER
													| ComEnums.DOCHOSTUIFLAG.DISABLE_SCRIPT_INACTIVE
													| ComEnums.DOCHOSTUIFLAG.FLAT_SCROLLBAR
													| ComEnums.DOCHOSTUIFLAG.ENABLE_INPLACE_NAVIGATION;

		/// <summary>
		/// Download control flags that Options reads and writes by a direct cast from and to
		/// BrowserOptions; outside design mode, AttachInterfaces assigns Options from m_options,
		/// which replaces these initial flags with that value.
		/// </summary>
		private ComEnums.DOCDOWNLOADCTLFLAG 		  	m_hostDLCtlFlags   = ComEnums.DOCDOWNLOADCTLFLAG.VIDEOS
														| ComEnums.DOCDOWNLOADCTLFLAG.BGSOUNDS
														| ComEnums.DOCDOWNLOADCTLFLAG.DLIMAGES;



// API-Calls

		//The LockWindowUpdate function disables or enables drawing in the specified window. Only one window can be locked at a time.
		[DllImport("user32.dll", EntryPoint="LockWindowUpdate", ExactSpelling=true, CharSet=CharSet.Auto, SetLastError=true, CallingConvention=CallingConvention.StdCall )]
		public static extern long LockWindow(IntPtr Handle);
		/// <summary>
		/// Same LockWindowUpdate entry point declared with an int handle; LockBrowserUpdate uses
		/// the IntPtr overload above.
		/// </summary>
		[DllImport("user32.dll", EntryPoint="LockWindowUpdate", ExactSpelling=true, CharSet=CharSet.Auto, SetLastError=true, CallingConvention=CallingConvention.StdCall )]
		public static extern long LockWindow(int Handle);



#region constructors and destructores
// ====================================================	
		public CyleVel()
		{
			// WebBrowser's documented defaults, which Mono's base class leaves false.
			this.WebBrowserShortcutsEnabled = true;
			this.IsWebBrowserContextMenuEnabled = true;
		}
#endregion

#region public Dispose, because parent calling it protected
		// So we can use it in a using-statement
		protected override void Dispose(Boolean Disposing)
		{
			base.Dispose(Disposing);
		}
		#endregion

#region protected method called as result of creating a window via CreateWindow() on windows platform
// ====================================================
		// create the handle, can be called many times
		protected override void OnHandleCreated(EventArgs e) {
			// Runs after the base call, so a browser interface already set by AttachInterfaces is
			// kept, and only a control still without one, outside design mode, gets the
			// InternetExplorerStandIn.
			base.OnHandleCreated( e);
			// Where no ActiveX browser was attached (no IE, as under Mono) the browser stand-in
			// takes its place, with this control's event sink connected.
			if (m_axIWebBrowser2 == null && !this.DesignMode) {
				InternetExplorerStandIn standIn = new InternetExplorerStandIn(this);
				m_events = new RendazoWebBrowserEvents(this);
				// Advise connects m_events to the InternetExplorerStandIn, so its notifications
				// reach the On methods along the same path as COM DWebBrowserEvents2 calls; the
				// sink is advised before the field is set.
				standIn.Advise(m_events);
				m_axIWebBrowser2 = standIn;
			}
		}
		#endregion

#region IE-Specific
#region protected overrites
		// casts a superclass instance into the wrapping class
		// called at Create()
		[PermissionSet(SecurityAction.LinkDemand, Name="FullTrust")]
		protected override void AttachInterfaces(Object nativeActiveXObject) {
			// The field is set before base.AttachInterfaces, so anything the base step triggers
			// already sees the browser interface.
			m_axIWebBrowser2 		= (IWebBrowser2) nativeActiveXObject;
			base.AttachInterfaces(nativeActiveXObject);

			m_nativeActiveXObject = nativeActiveXObject;
			// AttachInterface must be called before
			this.m_WBUnknown = Marshal.GetObjectForIUnknown(Marshal.GetIUnknownForObject(m_axIWebBrowser2));
			// A direct cast, so an object without this interface throws here instead of leaving
			// the field null.
			this.m_OleCommandTarget = (ComInterfaces.IOleCommandTarget2)m_WBUnknown;
			if(!this.DesignMode){
				// show new windows
				this.SetClientSite(); 
				// Assigning Options again now that m_WBUnknown exists lets the setter notify the
				// browser of the ambient download control value and refresh.
				this.Options = this.m_options;
			}
		}

		// refers the interface objetc to its default value (null)
		// call in destructor, do NOT call explicitly
		[PermissionSet(SecurityAction.LinkDemand, Name="FullTrust")]
		protected override void DetachInterfaces() {
			// After this, the null-checked members such as Stop, ReadyState and Document fall back
			// to doing nothing or returning Uninitialized or null.
			m_axIWebBrowser2 = null;
			base.DetachInterfaces();
		}

	//	attaches a AxHost.ConnectionPointCookie to the WebBrowser instance which allows to handle events
	//	connectionpointcookie can handle COM event sinks as managed .net events. 
		[PermissionSet(SecurityAction.LinkDemand, Name="FullTrust")]
		protected override void CreateSink()
		{
			// The base sink is created first; then this control's own sink is connected for
			// DWebBrowserEvents2, and m_events is replaced with a new instance.
			base.CreateSink();

			m_events	= new RendazoWebBrowserEvents(this);
			// Events from ActiveXInstance on the DWebBrowserEvents2 connection point are delivered
			// to m_events, which calls back into this control.
			m_cookie	= new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ActiveXInstance, m_events, typeof(ComInterfaces.DWebBrowserEvents2));
		}

		// Releases the WebBrowser sink
		[PermissionSet(SecurityAction.LinkDemand, Name="FullTrust")]
		protected override void DetachSink()
		{
			// Disconnects and clears the cookie, so a second call finds null and does nothing.
			if (m_cookie != null){
				m_cookie.Disconnect();
				m_cookie = null;
			}
		}

		// specifies what class to use as site
		// called in CreateSink
		[PermissionSet(SecurityAction.LinkDemand, Name="FullTrust")]
	    protected override System.Windows.Forms.WebBrowserSiteBase CreateWebBrowserSiteBase() {
			// The returned site forwards GetOverrideKeyPath and ShowMessage requests back to this
			// control's OnGetOverrideKeyPath and OnBrowserMessage.
			RendazoWebBrowserSite s = new RendazoWebBrowserSite(this);
            return s;
        }

		// raises the quit event when the window is destroyed
		[PermissionSet(SecurityAction.LinkDemand, Name="FullTrust")]
		protected override void WndProc(ref Message m) {
			// WBQuit is raised before base.WndProc processes the destroy message, so handlers run
			// while the window handle is still valid.
			if (m.Msg == 0x00000002) {	// WM_DESTROY
				this.OnQuit(new EventArgs());
			}
			base.WndProc(ref m);
		}
		#endregion

		#region protected methods called from public event handlers
		private void OnBrowserWindowResize(object sender, HtmlElementEventArgs e) {
		}

		private void OnBrowserWindowError(object sender, HtmlElementErrorEventArgs e) {
		}

		/// <summary>
		/// Raised for DownloadBegin from the event sink; unlike the other On methods it does not
		/// check its argument for null.
		/// </summary>
		protected void OnDownloading(EventArgs e) {
			if (Downloading != null) {
				Downloading(this, e);
			}
		}

		/// <summary>
		/// Receives NewWindow2 and NewWindow3 from the sink, which afterwards copy Cancel back to
		/// the browser.
		/// </summary>
		protected void OnStartNewWindow(Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			if (StartNewWindow != null) {	// to be very compatible
				StartNewWindow(this, e);
			}
			
			// Set after the handlers run, so it overrides them: with AllowOpenInNewWindow false,
			// Cancel ends true even if a handler set it false; with it true, Cancel ends false
			// even if a handler set it true.
			e.Cancel = !m_allowOpenInNewWindow;
		}


		protected void OnBeforeNavigate(Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}

			// Calls this control's own ShowUI before the handlers run, so m_hWBServerHandle can be
			// captured from the browser's window ahead of each navigation.
			GetBrowserServerHandle();
			if (BeforeNavigate != null) {	// to be very compatible
				BeforeNavigate(this, e);
			}
		}

		protected virtual void OnDownloadComplete(EventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			if (DownloadComplete != null) {	// to be very compatible
				DownloadComplete(this, e);
			}
		}

		protected virtual void OnProgressChange(WebBrowserProgressChangedEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			if (ProgressChange != null) {	// to be very compatible
				ProgressChange(this, e);
			}
		}

		protected virtual void OnStatusTextChange(WebBrowserTextChangeEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			if (StatusTextChange != null) {	// to be very compatible
				StatusTextChange(this, e);
			}
		}

		protected virtual void OnTitleChange(WebBrowserTextChangeEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			if (TitleChange != null) {	// to be very compatible
				TitleChange(this, e);
			}
		}

		protected virtual void OnPropertyChange(WebBrowserPropertyChangeEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			if (PropertyChange != null) {	// to be very compatible
				PropertyChange(this, e);
			}
		}


		protected virtual void OnQuit(EventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			if (WBQuit != null) {	// to be very compatible
				WBQuit(this, e);
			}
		}

		protected virtual void OnCommandStateChange(WebBrowserCommandStateChangeEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			if (CommandStateChange != null) {	// to be very compatible
				CommandStateChange(this, e);
			}
		}

		protected virtual void OnDocumentComplete(Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
	
			// we have to set the handle when document is ready
			if(!m_docHostUIHandlerSet){
				// Registration is attempted here because it needs a loaded document; once
				// SetUIHandler returns true the flag stops further attempts.
				this.m_docHostUIHandlerSet = this.SetUIHandler();
			}
			if (DocumentComplete != null) {	// to be very compatible
				DocumentComplete(this, e);
			}
		}

		protected virtual void OnNavigateComplete2(Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			if (NavigateComplete2 != null) {	// to be very compatible
				NavigateComplete2(this, e);
			}
		}

		protected virtual void OnNavigateError(Rendazo.Windows.Controls.BrowserNavigateErrorEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			if (NavigateError != null) {	// to be very compatible
				NavigateError(this, e);
			}
		}

		protected virtual void OnFileDownload(CancelEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			if (StartFileDownload != null) {	// to be very compatible
				StartFileDownload(this, e);
			}
		}

		protected virtual void OnSetSecureLockIcon(WebBrowserSetSecureLockIconEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			if (SetSecureLockIcon != null) {	// to be very compatible
				SetSecureLockIcon(this, e);
			}
		}

		/// <summary>
		/// Filters keys before the TranslateAccelerators handlers see them; setting e.Handled makes
		/// the IDocHostUIHandler TranslateAccelerator return S_OK, so the browser does not act on
		/// that key.
		/// </summary>
		protected virtual void OnTranslateAccelerator(WebBrowserTranslateAcceleratorEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}		
			bool msgIsSysKeyDown	= (e.Msg.message == CyleVel.ID_IE_PRINT);
			bool msgIsKeyDown		= (e.Msg.message == 0x000000100);

			// Only messages matching one of the two checks above are inspected; every other
			// message goes straight to the handlers.
			if(msgIsKeyDown || msgIsSysKeyDown){
				int msgScanCode, msgIsKeyClicked;
				bool msgIsCtrl, msgIsAlt, msgIsF5, msgIsCtrl_S, msgIsCtrl_N, msgIsAlt_Arrow;

				IntPtr lParam = e.Msg.lParam;				
				// The scan code sits in bits 16 to 23 of lParam; for example lParam 0x003F0001
				// shifts to 0x003F, and the mask leaves 63, which msgIsF5 matches.
				msgScanCode 	= lParam.ToInt32() >> 16 & 0x000000ff;
				// wParam carries the virtual key code, compared against 27 for Escape below.
				msgIsKeyClicked = (int) e.Msg.wParam;
				// Modifier state is read from Control.ModifierKeys at the time of the call, not
				// from the message itself.
				msgIsCtrl		= ( (Control.ModifierKeys & Keys.Control) == Keys.Control); // STRG
				msgIsAlt		= ( (Control.ModifierKeys & Keys.Alt) == Keys.Alt);
				msgIsF5			= (msgScanCode == 63);
				msgIsCtrl_S 	= (msgScanCode == 31 && msgIsCtrl);
				msgIsCtrl_N		= (msgScanCode == 49 && msgIsCtrl);
				msgIsAlt_Arrow	= ( (msgScanCode == 75 || msgScanCode == 77) && msgIsAlt); // alt left (75) and right (77)
				// Blocks every key when shortcuts are off, Alt with left or right when navigation
				// keys are disabled, Ctrl+N always, and F5 unless AllowRefresh; for example F5
				// with AllowRefresh false gives scan code 63 and Handled true.
				if (!this.WebBrowserShortcutsEnabled || 
					(msgIsAlt_Arrow && !this.m_webbrowserNavigationKeysEnabled) ||		// navigation key
					msgIsCtrl_N ||														// new window key
					(msgIsF5 && !this.m_allowRefresh)									/* refresh key*/){
					e.Handled = true;
				}else{
					// Escape stops the current navigation, but Handled stays false, so the browser
					// also receives the key.
					if(msgIsKeyClicked==27){// ESC
						this.Stop();
					}
					// Ctrl+S opens the base Save As dialog here while Handled stays false, so the
					// key still reaches the browser as well.
					if(msgIsCtrl_S && this.m_webbrowserSaveAsKeyEnabled ){
						this.ShowSaveAsDialog();
					}
				}
			}

			// Handlers run after the built-in filtering and can still change Handled or the
			// message.
			if (TranslateAccelerators != null) {	// to be very compatible
				TranslateAccelerators(this, e);
			}
		}

		protected virtual void OnResizeBorder(WebBrowserResizeBorderEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			// Pumps pending window messages before the handlers run, so other events can be
			// processed inside this call.
			System.Windows.Forms.Application.DoEvents();
			if (ResizeBorders != null) {	// to be very compatible
				ResizeBorders(this, e);
			}
		}

		protected virtual void OnContextMenu(Rendazo.Windows.Controls.WebBrowserContextMenuEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			if (DisplayContextMenu != null) {	// to be very compatible
				DisplayContextMenu(this, e);
			}
		}
		
		protected virtual void OnTranslateUrl(WebBrowserTranslateUrlEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			if (TranslateUrls != null) {	// to be very compatible
				TranslateUrls(this, e);
			}
		}

		protected virtual void OnGetOverrideKeyPath(Rendazo.Windows.Controls.WebBrowserOverrideKeyPathArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			// RegKeyPath takes precedence: when it is set, the GetOverrideKeyPath event is not
			// raised at all.
			if(m_regKeyPath!=string.Empty){
				e.KeyPath = m_regKeyPath;
			}else if(GetOverrideKeyPath!=null){
				GetOverrideKeyPath(this, e);
			}
		}

		/// <summary>
		/// Called by the site's ShowMessage; a handled result returns e.Result to the browser as
		/// the dialog result, otherwise the browser gets S_FALSE.
		/// </summary>
		protected virtual void OnBrowserMessage(Rendazo.Windows.Controls.WebbrowserShowMsgArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			// Any attached handler replaces the built-in message box, even if it leaves Handled
			// false.
			if (BrowserMessage != null) {	// to be very compatible
				BrowserMessage(this, e);
			}else if(this.m_handleBrowserMessages){
				// The box uses MessageCaption instead of the caption the browser supplied; the
				// type flags and owner window come from the request.
				e.Result = (int)WinApi.User32.MessageBox(e.Hwnd, e.Text, this.m_messageCaption, e.Type);
				e.Handled = true;
			}
		}
		#endregion

#region individual implementation for public interfaces 		
		#region IDocHostUIHandler Members
		// host settings for ActiveX
		int ComInterfaces.IDocHostUIHandler.ShowContextMenu(uint dwID, ref ComClasses.tagPOINT ppt, object pcmdtReserved, object pdispReserved) {
			// Returning S_OK while the menu is disabled tells the browser the menu was dealt with,
			// so no menu appears at all.
			if(!this.IsWebBrowserContextMenuEnabled){
				return HRESULT.S_OK;
			}
			Rendazo.Windows.Controls.WebBrowserContextMenuEventArgs e = new Rendazo.Windows.Controls.WebBrowserContextMenuEventArgs(dwID, ppt);
			this.OnContextMenu(e);
			// A handler that sets handled wins and may move the point; otherwise a
			// ContextMenuStrip is shown; with neither, S_FALSE lets the browser show its own menu.
			if(e.handled){
				ppt.x = e.x;
				ppt.y = e.y;
				return HRESULT.S_OK;
			}else if(this.ContextMenuStrip!= null){
				Point tmpPoint = new Point(ppt.x, ppt.y);
				// ppt arrives in screen coordinates; PointToClient converts it because
				// ContextMenuStrip.Show expects a position relative to this control.
				tmpPoint = this.PointToClient(tmpPoint);
				this.ContextMenuStrip.Show(this, tmpPoint);
				return HRESULT.S_OK;
			}else{
				return HRESULT.S_FALSE;
			}
		}

		/// <summary>
		/// The browser reads host flags through this call, so changes made later by
		/// SetDocHostUiFlag take effect only when it calls again; that setter follows each change
		/// with a Refresh.
		/// </summary>
		int ComInterfaces.IDocHostUIHandler.GetHostInfo(ComClasses.DOCHOSTUIINFO info){
			info.cbSize			= Marshal.SizeOf(info);
			info.dwDoubleClick	= (int)m_hostUiDbClkFlag;
			info.dwFlags		= (int)m_hostUiFlags;
			return HRESULT.S_OK;
		}

		/// <summary>
		/// Also called directly by GetBrowserServerHandle; it records the window of the active
		/// object only when its class name is exactly Internet Explorer_Server, and always returns
		/// S_OK.
		/// </summary>
		int ComInterfaces.IDocHostUIHandler.ShowUI(int dwID, OleInterfaces.IOleInPlaceActiveObject activeObject, object commandTarget, OleInterfaces.IOleInPlaceFrame frame, object doc){
			if(activeObject != null){
			IntPtr hWnd = IntPtr.Zero; 
			activeObject.GetWindow(ref hWnd);
				if(hWnd != IntPtr.Zero){
					// Buffer of 255 characters, matching the length passed to GetClassName, which
					// truncates longer class names.
					StringBuilder sb= new StringBuilder(255);
					WinApi.User32.GetClassName(hWnd, sb, 255);
					if(sb.ToString()=="Internet Explorer_Server"){
						this.m_hWBServerHandle  = hWnd;
					}
				}
			}
			return HRESULT.S_OK;
		}

		int ComInterfaces.IDocHostUIHandler.HideUI(){
			return HRESULT.S_OK;
		}

		int ComInterfaces.IDocHostUIHandler.UpdateUI(){
			return HRESULT.S_OK;
		}

		int ComInterfaces.IDocHostUIHandler.EnableModeless(bool fEnable){
			return HRESULT.S_OK;
		}

		int ComInterfaces.IDocHostUIHandler.OnDocWindowActivate(bool fActivate){
			return HRESULT.S_OK;
		}

		int ComInterfaces.IDocHostUIHandler.OnFrameWindowActivate(bool fActivate){
			return HRESULT.S_OK;
		}

		int ComInterfaces.IDocHostUIHandler.ResizeBorder(ref ComClasses.comRECT prcBorder, OleInterfaces.IOleInPlaceUIWindow pUIWindow, int frameWindow){
//WEBBROWSER_BORDERSIZE_FRAMEAPPLICATION 	= 0
//WEBBROWSER_BORDERSIZE_FRAMEDOCUMENTATION	= 1
//WEBBROWSER_BORDERSIZE_FRAMEDOCOBJECT		= 2
			Rendazo.Windows.Controls.WebBrowserResizeBorderEventArgs e = new Rendazo.Windows.Controls.WebBrowserResizeBorderEventArgs(prcBorder, pUIWindow, frameWindow);
			this.OnResizeBorder(e);
			// Only a handler that marks the arguments changed writes a new border rectangle back
			// and returns S_OK; otherwise the browser gets S_FALSE and keeps its own border.
			if(e.Changed){
				prcBorder = e.Rect;
				return HRESULT.S_OK;
			}else{
				return HRESULT.S_FALSE;
			}
		}

		int ComInterfaces.IDocHostUIHandler.TranslateAccelerator(ref ComClasses.tagMSG msg, ref Guid group, int nCmdID){
			msg.time = (int)System.DateTime.Now.Ticks;
			Rendazo.Windows.Controls.WebBrowserTranslateAcceleratorEventArgs e = new Rendazo.Windows.Controls.WebBrowserTranslateAcceleratorEventArgs(msg, group,  nCmdID);
			this.OnTranslateAccelerator(e);
			// S_OK tells the browser the key was consumed; a changed but unhandled message is
			// copied back into msg and the method still returns S_FALSE.
			if(e.Handled){
				return HRESULT.S_OK;
			}else if(e.MsgChanged){
				msg = e.Msg;
			}
			return HRESULT.S_FALSE;
		}

		int ComInterfaces.IDocHostUIHandler.GetOptionKeyPath(out IntPtr pbstrKey, UInt32 dw){
			// Null or empty gives a Zero pointer; otherwise the path is returned as a newly
			// allocated BSTR.
			if(string.IsNullOrEmpty(this.m_optionKeyPath)){
				pbstrKey = IntPtr.Zero;
			}else{
				pbstrKey = Marshal.StringToBSTR(this.m_optionKeyPath);
			}
			return HRESULT.S_OK;
		}

		int ComInterfaces.IDocHostUIHandler.GetDropTarget(object pDropTarget, out  object ppDropTarget){
			ppDropTarget = null;
			return HRESULT.E_FAIL;
		}

		/// <summary>
		/// The ObjectForScripting object is what page script reaches as window.external; without
		/// one the browser gets E_FAIL.
		/// </summary>
		int ComInterfaces.IDocHostUIHandler.GetExternal(out  object ppDispatch){
			ppDispatch = this.ObjectForScripting;
			if(ppDispatch!=null){
				return HRESULT.S_OK;
			}
			return HRESULT.E_FAIL;
		}

		/// <summary>
		/// pstrURLOut starts as the input, so the out parameter is assigned even on the S_FALSE
		/// path where no translation is applied.
		/// </summary>
		int ComInterfaces.IDocHostUIHandler.TranslateUrl(int dwTranslate, string strURLIn, out string pstrURLOut){
//TRANSLATEURL_FLAG_DECODE	0x00000001
//TRANSLATEURL_FLAG_NOFIND 	0x00000004
//TRANSLATEURL_FLAG_NOSEARCH	0x00000002
			pstrURLOut = strURLIn;
			// Only a handler that sets Changed supplies a different URL, returned with S_OK.
			Rendazo.Windows.Controls.WebBrowserTranslateUrlEventArgs e = new Rendazo.Windows.Controls.WebBrowserTranslateUrlEventArgs(strURLIn);
			this.OnTranslateUrl(e);
			if(e.Changed){
				pstrURLOut = e.UrlOut;
				return HRESULT.S_OK;
			}else{
				return HRESULT.S_FALSE;
			}
		}

		int ComInterfaces.IDocHostUIHandler.FilterDataObject(object pDO, out object ppDORet){
			ppDORet = null;
			return HRESULT.E_NOTIMPL;
		}
		#endregion

		#region IOleClientSite Members
		// points to ourself to enable IDocHostUIHandler for this object
		int OleInterfaces.IOleClientSite.SaveObject(){
			return HRESULT.E_NOTIMPL;
		}

		int OleInterfaces.IOleClientSite.GetMoniker(uint dwAssign, uint dwWhichMoniker, out  System.Runtime.InteropServices.ComTypes.IMoniker ppmk){
			ppmk = null;
			return HRESULT.E_NOTIMPL;
		}

		int OleInterfaces.IOleClientSite.GetContainer(out OleInterfaces.IOleContainer ppContainer){
			// Returns E_NOINTERFACE and a null container unless this object implements
			// IOleContainer.
			ppContainer = this as OleInterfaces.IOleContainer;
			if(ppContainer==null){
				return HRESULT.E_NOINTERFACE;
			}
			return HRESULT.S_OK;
		}

		int OleInterfaces.IOleClientSite.ShowObject(){
			return HRESULT.S_OK;
		}

		int OleInterfaces.IOleClientSite.OnShowWindow(bool fShow){
			return HRESULT.E_NOTIMPL;
		}

		int OleInterfaces.IOleClientSite.RequestNewObjectLayout(){
			return HRESULT.E_NOTIMPL;
		}
		#endregion

#region IDocHostUIHandler2-Class
		/// <summary>
		/// This is the site object from CreateWebBrowserSiteBase. It passes override key path and
		/// message box requests on to the owning CyleVel.
		/// </summary>
		protected class RendazoWebBrowserSite :  System.Windows.Forms.WebBrowser.WebBrowserSite, ComInterfaces.IDocHostUIHandler2, ComInterfaces.IDocHostShowUI
		{
			/// <summary>
			/// The WebBrowser passed in by CreateWebBrowserSiteBase, kept to call back into the
			/// owning CyleVel.
			/// </summary>
			private System.Windows.Forms.WebBrowser m_host;

			public RendazoWebBrowserSite(System.Windows.Forms.WebBrowser host) : base(host)
			{
				this.m_host = host;
			}

#region IDocHostUIHandler2 
			int ComInterfaces.IDocHostUIHandler2.ShowContextMenu(uint dwID, ref ComClasses.tagPOINT ppt, object pcmdtReserved, object pdispReserved){
				throw new Exception("The method or operation is not implemented."); 
			}

			int ComInterfaces.IDocHostUIHandler2.GetHostInfo(ComClasses.DOCHOSTUIINFO info){
				throw new Exception("The method or operation is not implemented."); 
			}

			int ComInterfaces.IDocHostUIHandler2.ShowUI(int dwID, OleInterfaces.IOleInPlaceActiveObject activeObject, object commandTarget, OleInterfaces.IOleInPlaceFrame frame, object doc){
				throw new Exception("The method or operation is not implemented."); 
			}

			int ComInterfaces.IDocHostUIHandler2.HideUI(){
				throw new Exception("The method or operation is not implemented."); 
			}

			int ComInterfaces.IDocHostUIHandler2.UpdateUI(){
				throw new Exception("The method or operation is not implemented."); 
			}

			int ComInterfaces.IDocHostUIHandler2.EnableModeless(bool fEnable){
				throw new Exception("The method or operation is not implemented."); 
			}

			int ComInterfaces.IDocHostUIHandler2.OnDocWindowActivate(bool fActivate){
				throw new Exception("The method or operation is not implemented."); 
			}

			int ComInterfaces.IDocHostUIHandler2.OnFrameWindowActivate(bool fActivate){
				throw new Exception("The method or operation is not implemented."); 
			}

			int ComInterfaces.IDocHostUIHandler2.ResizeBorder(ref ComClasses.comRECT prcBorder, OleInterfaces.IOleInPlaceUIWindow pUIWindow, int fRameWindow){
				throw new Exception("The method or operation is not implemented."); 
			}

			int ComInterfaces.IDocHostUIHandler2.TranslateAccelerator(ref ComClasses.tagMSG msg, ref Guid group, int nCmdID){
				throw new Exception("The method or operation is not implemented."); 
			}

			int ComInterfaces.IDocHostUIHandler2.GetOptionKeyPath(out IntPtr pbstrKey, uint dw){
				throw new Exception("The method or operation is not implemented."); 
			}

			int ComInterfaces.IDocHostUIHandler2.GetDropTarget(object pDropTarget, out  object ppDropTarget){
                throw new Exception("The method or operation is not implemented."); 
			}

			int ComInterfaces.IDocHostUIHandler2.GetExternal(out  object ppDispatch){
				throw new Exception("The method or operation is not implemented."); 
			}

			int ComInterfaces.IDocHostUIHandler2.TranslateUrl(int dwTranslate, string strURLIn, out string pstrURLOut){
				throw new Exception("The method or operation is not implemented."); 
			}

			int ComInterfaces.IDocHostUIHandler2.FilterDataObject(object pDO, out object ppDORet){
				throw new Exception("The method or operation is not implemented."); 
			}

			int ComInterfaces.IDocHostUIHandler2.GetOverrideKeyPath(out IntPtr pbstrKey, uint dw){
				CyleVel host = m_host as CyleVel;
				pbstrKey = IntPtr.Zero;
				// Without an CyleVel host, or when the key path stays empty, E_NOTIMPL is returned
				// with a Zero pointer.
				if(host!=null){
					Rendazo.Windows.Controls.WebBrowserOverrideKeyPathArgs e = new Rendazo.Windows.Controls.WebBrowserOverrideKeyPathArgs();
					// Runs the control's key path logic, RegKeyPath first, then the
					// GetOverrideKeyPath event.
					host.OnGetOverrideKeyPath(e);
					if(e.KeyPath!=string.Empty){
						// The string is copied into memory from the COM task allocator and handed
						// to the browser with S_OK; for example a key path of length 10 becomes 11
						// UTF-16 units including the terminator.
						pbstrKey = Marshal.StringToCoTaskMemUni(e.KeyPath);
						return HRESULT.S_OK;
					}
				}
				return HRESULT.E_NOTIMPL;
			}
#endregion

#region IDocHostUIShowHandler
			int ComInterfaces.IDocHostShowUI.ShowMessage(IntPtr hwnd, String lpstrText, String lpstrCaption, 
																							uint dwType, String lpstrHelpFile, 
																							uint dwHelpContext, ref int lpResult){
				// Bundles the browser's dialog request; the control decides whether to handle it
				// and which result value to report back.
				Rendazo.Windows.Controls.WebbrowserShowMsgArgs e = new Rendazo.Windows.Controls.WebbrowserShowMsgArgs(hwnd, lpstrText, lpstrCaption, dwType, lpstrHelpFile, dwHelpContext);
				// Created through CreateWebBrowserSiteBase, m_host is always an CyleVel.
				CyleVel host = m_host as CyleVel;
				host.OnBrowserMessage(e);
				// Only a handled request writes lpResult; S_FALSE otherwise lets the browser show
				// the dialog itself.
				if(e.Handled){
					lpResult = e.Result;
					return HRESULT.S_OK;
				}else{
					return HRESULT.S_FALSE;
				}
			}

			int ComInterfaces.IDocHostShowUI.ShowHelp(IntPtr hwnd, String  pszHelpFile, uint uCommand, uint dwData, 
																							WinApi.tagPOINT ptMouse, Object pDispatchObjectHit) {
				return HRESULT.E_NOTIMPL;
			}
#endregion
		}	
#endregion

#region IWebBrowser2 Events
		/// <summary>
		/// Translates DWebBrowserEvents2 calls into typed argument objects and passes them to the
		/// owning control's On methods, copying any Cancel decision back to the caller.
		/// </summary>
		private class RendazoWebBrowserEvents : ComInterfaces.DWebBrowserEvents2 {
			private CyleVel m_Browser;
			public RendazoWebBrowserEvents(){
			}

			public RendazoWebBrowserEvents(CyleVel browser){
				this.m_Browser = browser;
			}

			void ComInterfaces.DWebBrowserEvents2.BeforeNavigate2(object pDisp,
															     ref object URL,
															     ref object Flags,
															     ref object TargetFrameName,
																 ref object PostData,
																 ref object Headers,
																 ref bool Cancel) {

				// new Uri throws UriFormatException for a string that is not an absolute URI, so a
				// relative or malformed URL stops this call before any handler runs.
				Uri UrlValue = new Uri(URL.ToString());
				string frameName = null;

				if (TargetFrameName != null) {
					frameName = TargetFrameName.ToString();
				}
				// Frame names come through as strings, or null when the browser supplies none; the
				// URL context is always None for this event.
				Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs args = new Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs(pDisp, UrlValue, frameName, UrlContext.None);
				m_Browser.OnBeforeNavigate(args);
				// The handlers' Cancel decision is returned to the browser through the ref
				// parameter.
				Cancel = args.Cancel;
				pDisp = args.AutomationObject;
			}

			void ComInterfaces.DWebBrowserEvents2.NewWindow2(ref object ppDisp, ref bool Cancel) {
				// NewWindow2 carries no URL, so the arguments hold null for both the URL and the
				// frame name.
				Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs args = new Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs(ppDisp, null, null, UrlContext.None);
				m_Browser.OnStartNewWindow(args);
				Cancel = args.Cancel;
				ppDisp = args.AutomationObject;
			}

			void ComInterfaces.DWebBrowserEvents2.NewWindow3(ref object ppDisp, ref bool Cancel, uint dwFlags, string bstrUrlContext, string bstrUrl) {
				// Unlike NewWindow2, this event carries a URL; dwFlags is cast into UrlContext and
				// bstrUrlContext is not used.
				Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs args = new Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs(ppDisp, new Uri(bstrUrl), null, (UrlContext)(int) dwFlags);
				m_Browser.OnStartNewWindow(args);
				Cancel = args.Cancel;
				ppDisp = args.AutomationObject;
			}

			void ComInterfaces.DWebBrowserEvents2.StatusTextChange(string Text) {
				// Empty or whitespace-only status text is dropped, so StatusTextChange only fires
				// for text with visible characters.
				if (string.Empty != Text.Trim()) {
					Rendazo.Windows.Controls.WebBrowserTextChangeEventArgs args = new Rendazo.Windows.Controls.WebBrowserTextChangeEventArgs(Text);
					m_Browser.OnStatusTextChange(args);
				}
			}

			void ComInterfaces.DWebBrowserEvents2.ProgressChange(Int32 Progress, Int32 ProgressMax) {
				System.Windows.Forms.WebBrowserProgressChangedEventArgs args = new System.Windows.Forms.WebBrowserProgressChangedEventArgs(Progress, ProgressMax);
				m_Browser.OnProgressChange(args);
			}

			void ComInterfaces.DWebBrowserEvents2.CommandStateChange(int Command, bool Enable) {
				Rendazo.Windows.Controls.WebBrowserCommandStateChangeEventArgs args = new Rendazo.Windows.Controls.WebBrowserCommandStateChangeEventArgs(Command, Enable);
				m_Browser.OnCommandStateChange(args);
			}

			void ComInterfaces.DWebBrowserEvents2.DownloadBegin() {
                m_Browser.OnDownloading(EventArgs.Empty);
			}

			void ComInterfaces.DWebBrowserEvents2.DownloadComplete() {
				m_Browser.OnDownloadComplete(EventArgs.Empty);
			}

			void ComInterfaces.DWebBrowserEvents2.TitleChange(string Text) {
				// Same filtering as status text: blank titles do not raise TitleChange.
				if (string.Empty != Text.Trim()) {
					Rendazo.Windows.Controls.WebBrowserTextChangeEventArgs args = new Rendazo.Windows.Controls.WebBrowserTextChangeEventArgs(Text);
					m_Browser.OnTitleChange(args);
				}
			}

			void ComInterfaces.DWebBrowserEvents2.PropertyChange(String szProperty) {
				Rendazo.Windows.Controls.WebBrowserPropertyChangeEventArgs args = new Rendazo.Windows.Controls.WebBrowserPropertyChangeEventArgs(szProperty);
				m_Browser.OnPropertyChange(args);
			}

			void ComInterfaces.DWebBrowserEvents2.NavigateComplete2(object pDisp, ref object URL) {
				Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs args = new Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs(pDisp, new Uri(URL.ToString()), null, UrlContext.None);
				m_Browser.OnNavigateComplete2(args);
			}

			void ComInterfaces.DWebBrowserEvents2.DocumentComplete(object pDisp, ref object URL) {
				Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs args = new Rendazo.Windows.Controls.BrowserExtendedNavigatingEventArgs(pDisp, new Uri(URL.ToString()), null, UrlContext.None);
				m_Browser.OnDocumentComplete(args);
			}

			void ComInterfaces.DWebBrowserEvents2.OnQuit() {
				throw new Exception("The method or operation is not implemented.");
			}

			void ComInterfaces.DWebBrowserEvents2.OnVisible(bool Visible) {
				throw new Exception("The method or operation is not implemented.");
			}

			void ComInterfaces.DWebBrowserEvents2.OnToolBar(bool ToolBar) {
				throw new Exception("The method or operation is not implemented.");
			}

			void ComInterfaces.DWebBrowserEvents2.OnMenuBar(bool MenuBar) {
				throw new Exception("The method or operation is not implemented.");
			}

			void ComInterfaces.DWebBrowserEvents2.OnStatusBar(bool StatusBar) {
				throw new Exception("The method or operation is not implemented.");
			}

			void ComInterfaces.DWebBrowserEvents2.OnFullScreen(bool FullScreen) {
				throw new Exception("The method or operation is not implemented.");
			}

			void ComInterfaces.DWebBrowserEvents2.OnTheaterMode(bool TheaterMode) {
				throw new Exception("The method or operation is not implemented.");
			}

			void ComInterfaces.DWebBrowserEvents2.WindowSetResizable(bool Resizable) {
				throw new Exception("The method or operation is not implemented.");
			}

			void ComInterfaces.DWebBrowserEvents2.WindowSetLeft(int Left) {
				throw new Exception("The method or operation is not implemented.");
			}


			void ComInterfaces.DWebBrowserEvents2.WindowSetTop(int Top) {
				throw new Exception("The method or operation is not implemented.");
			}


			void ComInterfaces.DWebBrowserEvents2.WindowSetWidth(int Width) {
				throw new Exception("The method or operation is not implemented.");
			}


			void ComInterfaces.DWebBrowserEvents2.WindowSetHeight(int Height) {
				throw new Exception("The method or operation is not implemented.");
			}

			[DispId(263)]
			void ComInterfaces.DWebBrowserEvents2.WindowClosing(bool IsChildWindow, ref bool Cancel) {
				throw new Exception("The method or operation is not implemented.");
			}

			void ComInterfaces.DWebBrowserEvents2.ClientToHostWindow(ref int CX, ref int CY) {
				throw new Exception("The method or operation is not implemented.");
			}


			void ComInterfaces.DWebBrowserEvents2.SetSecureLockIcon(int SecureLockIcon) {
				Rendazo.Windows.Controls.WebBrowserSetSecureLockIconEventArgs args = new Rendazo.Windows.Controls.WebBrowserSetSecureLockIconEventArgs(SecureLockIcon);
				m_Browser.OnSetSecureLockIcon(args);
			}

			void ComInterfaces.DWebBrowserEvents2.FileDownload(bool ActiveDocument, ref bool Cancel) {
				// The browser's incoming Cancel value seeds the arguments, so handlers see it and
				// can change it before it is copied back.
				CancelEventArgs args = new CancelEventArgs((bool) Cancel);
				m_Browser.OnFileDownload(args);
				Cancel = args.Cancel;
			}

			/// <summary>
			/// Missing frame and status code values become a null name and a code of 0.
			/// </summary>
			void ComInterfaces.DWebBrowserEvents2.NavigateError(object pDisp, ref object URL, ref object Frame, ref object StatusCode, ref bool Cancel) {
				Uri UrlValue = new Uri(URL.ToString());
				string frameName = null;
				int statusCode = 0;
				if (Frame != null) {
					frameName = Frame.ToString();
				}

				if (StatusCode != null) {
					// Unboxing requires the boxed value to be exactly an int; any other boxed type
					// throws InvalidCastException.
					statusCode = (int) StatusCode;
				}
				Rendazo.Windows.Controls.BrowserNavigateErrorEventArgs args = new Rendazo.Windows.Controls.BrowserNavigateErrorEventArgs(pDisp, UrlValue, frameName, statusCode);
				m_Browser.OnNavigateError(args);
				Cancel = args.Cancel;
			}


			void ComInterfaces.DWebBrowserEvents2.PrintTemplateInstantiation(object pDisp) {
			}

			void ComInterfaces.DWebBrowserEvents2.PrintTemplateTeardown(object pDisp) {
			}

			void ComInterfaces.DWebBrowserEvents2.UpdatePageStatus(object pDisp, ref object nPage, ref object fDone) {
			}

			void ComInterfaces.DWebBrowserEvents2.PrivacyImpactedStateChange([In] bool bImpacted){
			}

		}
#endregion

#endregion
#endregion
#region methods
		private void InitDebug(){
			string fileName = "buhlbrowser.log";
			StreamWriter sw = new StreamWriter(fileName, true);
			System.Diagnostics.Debug.Listeners.Add(new System.Diagnostics.TextWriterTraceListener(sw));
			System.Diagnostics.Debug.AutoFlush = true;
			WriteDebug("****************************** starting log ******************************");
		}

		private void CloseDebug(){
			WriteDebug("****************************** closing  log ******************************");
			System.Diagnostics.Debug.Listeners[1].Close();
			System.Diagnostics.Debug.Listeners.Remove(System.Diagnostics.Debug.Listeners[1]);
		}

		private void WriteDebug(string debugMsg){
			if(string.IsNullOrEmpty(debugMsg))
				return;
		}
#endregion
#region transparency Browser wrapps
// Wrapped methods for BrowserCall
// ===========================================
		private int ShellUIHelperMiscCommands(string scommand) {
			ComInterfaces.IShellUIHelper axIShellUIHelper;
			object result = null;
			int toRet = 0;
			Type type = Type.GetTypeFromCLSID(ComClasses.Iid_Clsids.CLSID_ShellUIHelper, true);
			axIShellUIHelper = (ComInterfaces.IShellUIHelper) Activator.CreateInstance(type);
			axIShellUIHelper.ShowBrowserUI(scommand, ref result);
			return toRet;
		}
		/// <summary>
		/// Loads markup into the current document through IPersistMoniker and a CustomURLMoniker
		/// carrying the text, so the document gets the given display name as its address.
		/// </summary>
		private void LoadDocFromStringByMoniker(String documentVal, string displayName) {
			if (Document== null) {
				throw new ArgumentNullException("Document is empty");
			}
			if (string.IsNullOrEmpty(documentVal)) {
				throw new ArgumentNullException("Document value is empty");
			}
			if(string.IsNullOrEmpty(displayName)){
				// Without a display name, a fixed default address is used as the moniker name.
				displayName="http://devhost.example/develop/" ;
			}else{
				// A given name must be an absolute URI or the Uri constructor throws; AbsoluteUri
				// normalises it, for example a space in the path becomes %20.
				Uri helpURI = new Uri(displayName);		 
				displayName = helpURI.AbsoluteUri; 
			}
			// Throws InvalidOperationException when the current document does not expose
			// IPersistMoniker.
			ComInterfaces.IPersistMoniker pPersistMoniker = Document.DomDocument as ComInterfaces.IPersistMoniker;
			if (pPersistMoniker == null) {
				throw new InvalidOperationException("Persist moniker is null");
			}
			//Create a URL moniker first.
			System.Runtime.InteropServices.ComTypes.IBindCtx cBind = null;
			try{
				CustomURLMoniker pMk = new CustomURLMoniker();
				pMk.InitDocument(displayName);
				pMk.text  = documentVal;
				OleApi.CreateBindCtx(0, out cBind);
				// The bind context is created just before Load; the moniker has already received
				// the display name and the markup text.
				pPersistMoniker.Load(1, pMk, cBind , 0);
			}finally{
				pPersistMoniker = null;
				cBind = null;

			}
		}
		
		/// <summary>
		/// Replaces the current document's content with the string through IPersistStreamInit;
		/// every public caller passes true, so the ANSI branch is the one they use.
		/// </summary>
		private void LoadDocFromString(System.String documentVal, bool LoadAsAnsi) {

			if (Document == null) {
				throw new ArgumentNullException("Document is empty");
			}
			 // The ANSI path is chosen when either the platform check or the argument asks for it;
			 // the size correction further down depends only on the platform check.
			 bool loadAsAnsi = System.Environment.OSVersion.Platform == PlatformID.Win32Windows;
			if (string.IsNullOrEmpty(documentVal)) {
				// An empty or null value is replaced with an empty html element, so Load always
				// receives some markup.
				documentVal = "<html></html>";
			}
			System.Runtime.InteropServices.ComTypes.IStream pStream = null;
			if (loadAsAnsi || LoadAsAnsi){
				// The stream wraps the global memory holding the string, and the true argument
				// lets the stream free that memory when it is released.
				OleApi.CreateStreamOnHGlobal(Marshal.StringToHGlobalAnsi(documentVal), true, out pStream);
			}else{
				// Without one of these leading marks, the UTF-16 preamble from Encoding.Unicode is
				// prepended as one character, so for example the value <p> becomes U+FEFF followed
				// by <p>.
				if (	!documentVal.StartsWith("\uFEFF", StringComparison.Ordinal) 
					&&	!documentVal.StartsWith("\uEFBB", StringComparison.Ordinal) 
					&&	!documentVal.StartsWith("\uFFFE", StringComparison.Ordinal) 
					&&	!documentVal.StartsWith("\0\uFEFF", StringComparison.Ordinal) 
				)
				{
					byte[] preamble = System.Text.Encoding.Unicode.GetPreamble();
					string pre = System.Text.Encoding.Unicode.GetString(preamble, 0, preamble.Length);

					documentVal = pre + documentVal;
				}
				OleApi.CreateStreamOnHGlobal(Marshal.StringToHGlobalUni(documentVal), true, out pStream);
			}
			if (pStream == null) {
				throw new InvalidOperationException("Could not allocate document stream");
			}

			// because converting to Ansi/Uni leads to an referring null char on the end as length wrapper
			// we do have to adapt this here
			UInt64 pStreamSize = 0;
			 // Seeks to the end, origin 2, reading the new position as the stream size; if that
			 // differs from the string length plus its terminating null, the size is set to that;
			 // for example the default 13-character markup yields a size of 14.
			 if (loadAsAnsi)
			{
				// correct the strange width on 98 (string will be seen as stream) - check wether is covered                     
				IntPtr pv;
				int size = Marshal.SizeOf(typeof(Int64));
				pv = Marshal.AllocHGlobal(size);
				if(pv==IntPtr.Zero){
					throw new InvalidOperationException("Could not load document");
				}
				pStream.Seek(0, 2, pv);
				pStreamSize = (UInt64) Marshal.ReadInt64(pv);
				Marshal.FreeHGlobal(pv);
                pStream.SetSize((long)pStreamSize);
				if ((long) pStreamSize != (documentVal.Length + 1)) {
                    pStream.SetSize((long)(documentVal.Length + 1));
				}
			}
			// Rewinds to the start, origin 0, so Load reads the document from its first byte.
			pStream.Seek(0, 0, IntPtr.Zero);

			// A direct cast, so a document without IPersistStreamInit throws here; the else branch
			// below is only reached when DomDocument is null.
			ComInterfaces.IPersistStreamInit pPersistStreamInit = (ComInterfaces.IPersistStreamInit)Document.DomDocument;
			if (pPersistStreamInit != null) {
				int hresult = 0;
				// InitNew must succeed before Load; any result other than S_OK from either call
				// throws InvalidOperationException.
				hresult = pPersistStreamInit.InitNew();

				if (hresult == HRESULT.S_OK) {
					hresult = pPersistStreamInit.Load(pStream);
					if (hresult != HRESULT.S_OK) {
						throw new InvalidOperationException("Could not load document");
					}
				
				} else {
					throw new InvalidOperationException("Could not load document");
				}
				pPersistStreamInit = null;
			} else {
				throw new InvalidOperationException("Could not load document");
			}
			pStream = null;
		}

		/// <summary>
		/// Feeds the browser interface to this control's own ShowUI as the active object; when it
		/// does not implement IOleInPlaceActiveObject the cast gives null and ShowUI records
		/// nothing.
		/// </summary>
		private void GetBrowserServerHandle() {
			ComInterfaces.IDocHostUIHandler pIDocHostUIHandler =  (ComInterfaces.IDocHostUIHandler)this;
			if(pIDocHostUIHandler != null) {
				OleInterfaces.IOleInPlaceActiveObject activeObj = m_axIWebBrowser2 as OleInterfaces.IOleInPlaceActiveObject;
				pIDocHostUIHandler.ShowUI(0,activeObj, null, null, null);
			}
		}
		// replace default internet explorer navigation
		private bool SetUIHandler() {
			if(Document!=null){
				ComInterfaces.ICustomDoc customDoc = Document.DomDocument as ComInterfaces.ICustomDoc;
				if(customDoc != null){
					int hresult = customDoc.SetUIHandler(this);
					return hresult == HRESULT.S_OK;
				}
			}
			return false;
		}
		private bool SetClientSite() {
			// The raw native object is queried, not m_axIWebBrowser2; false when it is not an
			// IOleObject or SetClientSite fails.
			OleInterfaces.IOleObject oleObject = m_nativeActiveXObject as OleInterfaces.IOleObject;
			if(oleObject != null){
				int hresult = oleObject.SetClientSite(this);
				return hresult == HRESULT.S_OK;
			}
			return false;
		}
		/// <summary>
		/// Shorthand that runs a command with the default execution option and no input or output
		/// values.
		/// </summary>
		private void ExecWB(ComEnums.OLECMDID cmd) {
			object input = null;
			object output = null;
			this.ExecWB(cmd, ComEnums.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, ref input, ref output);
		}
		/// <summary>
		/// Does nothing when no browser is attached; any exception from the call is passed to
		/// WriteDebug and not rethrown.
		/// </summary>
		private void ExecWB(ComEnums.OLECMDID cmd, ComEnums.OLECMDEXECOPT cmdexecopt, ref object pvaIn , ref object pvaOut) {
			try {
				if(this.m_axIWebBrowser2 != null) {
					m_axIWebBrowser2.ExecWB(cmd, cmdexecopt, ref pvaIn, pvaOut == null ? IntPtr.Zero : (IntPtr)pvaOut);
				}
			} catch(Exception ex) {
				this.WriteDebug(ex.Message);
			}
		}
		/// <summary>
		/// Runs the command only when QueryOleClientStatus reports it enabled; unlike ExecWB,
		/// exceptions from the call propagate to the caller.
		/// </summary>
		private void ExecWBWithCheck(ComEnums.OLECMDID cmd, ComEnums.OLECMDEXECOPT cmdexecopt, ref object pvaIn , ref object pvaOut) {
			if(this.m_axIWebBrowser2 != null) {
				if(!QueryOleClientStatus(cmd)) {
					return;
				}
				m_axIWebBrowser2.ExecWB(cmd, cmdexecopt, ref pvaIn, pvaOut == null ? IntPtr.Zero : (IntPtr)pvaOut);
			}
		}
		/// <summary>
		/// True only when the status returned by QueryStatusWB has the OLECMDF_ENABLED bit; a
		/// command that is only supported but disabled gives false, as does a missing browser.
		/// </summary>
		private bool QueryOleClientStatus(ComEnums.OLECMDID cmd) {
			if(this.m_axIWebBrowser2 != null) {
				int status = (int)m_axIWebBrowser2.QueryStatusWB(cmd);
				if((status & (int)ComEnums.OLECMDF.OLECMDF_ENABLED) == 0) {
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Sends a command from the m_cmdGuid group to the document's IOleCommandTarget; true only
		/// when Exec returns 0, false when the document lacks that interface or the call throws.
		/// </summary>
		private bool InvokeCmd(int cmdID,  ComEnums.OLECMDEXECOPT cmdexecopt, object[] pvaIn, ref int pvaOut){
			ComInterfaces.IOleCommandTarget iOleCommandTarget = this.m_axIWebBrowser2.Document as ComInterfaces.IOleCommandTarget;
			if(iOleCommandTarget != null) {
				try{
					return (iOleCommandTarget.Exec(ref m_cmdGuid, cmdID, (int)cmdexecopt,  pvaIn, (int)pvaOut) == 0);
				}catch(Exception e) {
					this.WriteDebug(e.Message);
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// OleCommandExec raw, not checking any rights
		/// Be aware that some of the OLECMD calls (i.e. SHOWPAGESETUP) do not have a (guided) correspondence in the Activex-Object. Please refer directly to the
		/// IOleCommandTarget and its Exec-Method
		/// </summary>
		/// <param name="command"></param>
		/// <returns></returns>
		private int OleCommandExec(ComEnums.OLECMDID command) {
			// Executes without prompting the user and with a null command group; S_FALSE is
			// returned when no command target was attached.
			int hresult = HRESULT.S_FALSE;
			if(this.m_OleCommandTarget != null) {
				hresult = this.m_OleCommandTarget.Exec(IntPtr.Zero, (uint)command, (uint)ComEnums.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER , IntPtr.Zero, IntPtr.Zero);
			}	
			return hresult;
		}

		/// <summary>
		/// OleCommandExec overloaded
		/// </summary>
		/// <param name="command"></param>
		/// <param name="cmdopt"></param>
		/// <returns></returns>
		private int OleCommandExec(ComEnums.OLECMDID command, ComEnums.OLECMDEXECOPT cmdopt) {
			// Same as the overload above, with the caller choosing the execution option.
			int hresult = HRESULT.S_FALSE;
			if(this.m_OleCommandTarget != null) {
				hresult = this.m_OleCommandTarget.Exec(IntPtr.Zero, (UInt32)command, (UInt32)cmdopt , IntPtr.Zero, IntPtr.Zero);
			}	
			return hresult;
		}

		/// <summary>
		/// The browser reads the ambient download control property under this DispId; it receives
		/// m_options, and the Options setter announces changes through OnAmbientPropertyChange for
		/// the same DispId.
		/// </summary>
		[DispId(NativeMethods.DISPID_AMBIENT_DLCONTROL)]
		[ComVisible(true)]
		public virtual int IDispatch_Invoke_Handler() {
			return (int)this.m_options;
		}
		/// <summary>
		/// Posts pointer movement to the server window to make the browser repaint; lParam holds x
		/// in its low word and y in its high word, so the positions are x 20, y 10 and then x 10, y
		/// 20.
		/// </summary>
		public void RefreshBrowser() {
			IntPtr hWnd = this.WBIEServerHandle();
			// refresh
			HandleRef hWBServerRef = new HandleRef(null, hWnd);
			{
				IntPtr temp;
				// Two passes, four mouse move messages in all, each alternating between the two
				// positions.
				for(int i=0; i < 2; i++){
					temp = (IntPtr) 0x000A0014;
					WinApi.User32.SendMessage(hWBServerRef, NativeMethods.WM_MOUSEMOVE, IntPtr.Zero , temp);
					temp = (IntPtr) 0x0014000A;
					WinApi.User32.SendMessage(hWBServerRef, NativeMethods.WM_MOUSEMOVE, IntPtr.Zero , temp);
				}
			}
		}
		/// <summary>
		/// Returns the cached shell embedding window while it still exists; otherwise asks the
		/// browser's IOleWindow again.
		/// </summary>
		public IntPtr WBShellEmbedingHandle() {
			if (this.m_WBUnknown == null) {
				return IntPtr.Zero;
			}
			if(!this.m_hWBShellEmbeddingHandle.Equals(IntPtr.Zero) && WinApi.User32.IsWindow(this.m_hWBShellEmbeddingHandle)){
				return this.m_hWBShellEmbeddingHandle;
			}
			// reset and retrieve again
			this.m_hWBShellEmbeddingHandle	= IntPtr.Zero;
			//We send the next message to the Shell Embedding window directly, 
			//because sending it to the IOleWindow member of the WebBrowser object (using WebBrowser.Handle) 
			//doesn't set the Shell Embedding window in the activation state. So Internet Explorer knows, that the window is not in the active state. 
			OleInterfaces.IOleWindow oleWindow = (OleInterfaces.IOleWindow)this.m_WBUnknown;
			// GetWindow writes the handle straight into the cache field, so the next call can
			// reuse it.
			oleWindow.GetWindow(ref this.m_hWBShellEmbeddingHandle);
			return this.m_hWBShellEmbeddingHandle;
		}
		/// <summary>
		/// The doc object window is taken as the first child of the shell embedding window, which
		/// this call refreshes first when needed.
		/// </summary>
		public IntPtr WBShellDocObjHandle() {
			if(!this.m_hWBShellDocObjHandle.Equals(IntPtr.Zero) && WinApi.User32.IsWindow(this.m_hWBShellDocObjHandle)){
				return this.m_hWBShellDocObjHandle;
			}
			// reset and retrieve again
			this.m_hWBShellDocObjHandle	= IntPtr.Zero;
			
			// WBShellEmbedingHandle refreshes m_hWBShellEmbeddingHandle, so the field read on the
			// next line holds the current value.
			if(!this.WBShellEmbedingHandle().Equals(IntPtr.Zero)){
				this.m_hWBShellDocObjHandle	= WinApi.User32.GetWindow(this.m_hWBShellEmbeddingHandle, NativeMethods.GW_CHILD);
			}

			return this.m_hWBShellDocObjHandle;
		}
		/// <summary>
		/// The server window may come from two sources: the first child of the doc object window
		/// here, or the class-name match in ShowUI.
		/// </summary>
		public IntPtr WBIEServerHandle() {
			if(!this.m_hWBServerHandle.Equals(IntPtr.Zero) && WinApi.User32.IsWindow(this.m_hWBServerHandle)){
				return this.m_hWBServerHandle;
			}
			// reset and retrieve again
			if(!this.WBShellDocObjHandle().Equals(IntPtr.Zero)){
				this.m_hWBServerHandle	= WinApi.User32.GetWindow(this.m_hWBShellDocObjHandle, NativeMethods.GW_CHILD);
			}
			return this.m_hWBServerHandle;
		}
		
		/// <summary>
		/// Adds or removes one host UI flag and refreshes only when the set actually changed; for
		/// example Border3D set to true removes NO3DBORDER, and nothing refreshes if that bit was
		/// already clear.
		/// </summary>
		private void SetDocHostUiFlag(ComEnums.DOCHOSTUIFLAG flag, bool add)
		{
			// Design mode leaves the flags untouched, so these UI properties are not reflected at
			// design time.
			if (!this.DesignMode){
				ComEnums.DOCHOSTUIFLAG tempFlag = this.m_hostUiFlags;
				try
				{
					if (add){
						tempFlag |= flag;
					}else {
						tempFlag = tempFlag & ~flag;
					}
					if (tempFlag != this.m_hostUiFlags){
						this.m_hostUiFlags = tempFlag;
                        // The refresh lets the browser take up the new flags; exceptions from it
                        // are passed to WriteDebug.
                        this.Refresh(WebBrowserRefreshOption.IfExpired);
					}
				}catch (Exception e){
					WriteDebug(e.Message);
				}
			}
		}
		/// <summary>
		/// Reads the whole file as text with StreamReader's default encoding detection; closing the
		/// reader in finally also closes the file stream.
		/// </summary>
		private	string LoadFile(string pathToFile){
			FileStream fileStream = new FileStream(pathToFile, FileMode.Open, FileAccess.Read, FileShare.Read);
			StreamReader streamReader = new StreamReader(fileStream);
			try{
				string toRet = streamReader.ReadToEnd();
				return toRet;
			}finally{
				streamReader.Close();
			}
		}
#endregion
#region transparency navigation
		// These hide the WebBrowser members of the same name so that they act on the attached
		// browser object, where IE's WebBrowser sends them too; navigating creates the browser
		// when the control has none yet.
		public new void Navigate(string urlString) {
			this.Navigate(urlString, null, null, null);
		}

		public new void Navigate(Uri url) {
			this.Navigate(url.ToString());
		}

		public new void Navigate(string urlString, string targetFrameName, byte[] postData, string additionalHeaders) {
			// CreateHandle runs OnHandleCreated, which supplies a browser object when none was
			// attached, so the call below has a target.
			if (m_axIWebBrowser2 == null && !IsHandleCreated) {
				CreateHandle();
			}
			// Navigate2 takes its arguments by reference as objects, so each value is boxed first;
			// null target, post data and headers are passed on as null.
			object oUrl = urlString;
			object oOptions = null;
			object oTargetFrame = targetFrameName;
			object oPostData = postData;
			object oHeaders = additionalHeaders;
			this.m_axIWebBrowser2.Navigate2(ref oUrl, ref oOptions, ref oTargetFrame, ref oPostData, ref oHeaders);
		}

		/// <summary>
		/// Without an attached browser there is nothing to stop, and the call returns without doing
		/// anything.
		/// </summary>
		public new void Stop() {
			if (this.m_axIWebBrowser2 != null) {
				this.m_axIWebBrowser2.Stop();
			}
		}

		public new WebBrowserReadyState ReadyState {
			get {
				// Reports Uninitialized when no browser is attached, rather than asking the base
				// control.
				return this.m_axIWebBrowser2 == null ? WebBrowserReadyState.Uninitialized : this.m_axIWebBrowser2.ReadyState;
			}
		}

		public new BrowserDocument Document {
			get {
				// A new BrowserDocument wrapper is built on every access, null when there is no
				// browser or no document.
				object doc = this.m_axIWebBrowser2 == null ? null : this.m_axIWebBrowser2.Document;
				return doc == null ? null : new BrowserDocument(doc);
			}
		}

		// basic setting for navigate
		public void NavigateEx(string url, Rendazo.Windows.Controls.CyleVel.NavigateOptions options) {
			this.NavigateEx(url, options, null, null, null);
		}
		public void NavigateEx(string url, Rendazo.Windows.Controls.CyleVel.NavigateOptions options, string targetFrame) {
			this.NavigateEx(url, options, targetFrame, null, null);
		}
		/// <summary>
		/// Returns quietly for a null or empty URL; otherwise shows the wait cursor during the call
		/// and restores the default cursor in finally.
		/// </summary>
		public void NavigateEx(string url, Rendazo.Windows.Controls.CyleVel.NavigateOptions options, string targetFrame , string postData, string headers) {
			try{
				if (string.IsNullOrEmpty(url)) {
					return;
				}
				Cursor.Current = Cursors.WaitCursor;
				object oUrl = url;
				object oOptions = null;
				// Options are passed only when some flag is set; for example NoHistory with
				// NoReadFromCache gives 2 | 4 = 6, while None sends null.
				if((int)(uint)options > 0){
					oOptions = (int)(uint)options;
				}
				object oTargetFrame = targetFrame;
				object oPostData = postData;
				object oHeaders = headers;
				this.m_axIWebBrowser2.Navigate2(ref oUrl, ref oOptions, ref oTargetFrame, ref oPostData, ref oHeaders);	
			}finally{
				Cursor.Current = Cursors.Default;
			}		
		}
#endregion
#region -- public accessores



		#region public Debug-Methods
		/// <summary>
		/// The Load methods below catch every exception, pass its message to WriteDebug and report
		/// failure as false instead of throwing.
		/// </summary>
		public bool LoadFromStringByMoniker(string documentVal, string displayName) {
			try{
				this.LoadDocFromStringByMoniker(documentVal, displayName);
				return true;
			}catch(Exception e){
				WriteDebug(e.Message);
				return false;								   
			}
		}

		public bool LoadFromFileByMoniker(string fileName, string displayName) {
			try{
				if (string.IsNullOrEmpty(fileName)) {
					throw new ArgumentNullException("Filename");
				}
				// Argument and file checks throw inside the try, so a missing name or file also
				// ends as false.
				if (!File.Exists(fileName)) {
					throw new FileNotFoundException("File not found", fileName);
				}
				string script = this.LoadFile(fileName);
				LoadDocFromStringByMoniker(script, displayName);
				return true;
			}catch(Exception e){
				WriteDebug(e.Message);
				return false;								   
			}
		}

		public bool LoadFromStreamByMoniker(Stream aStream, string displayName) {
			try{
				if (aStream == null) {
					throw new ArgumentNullException("Stream is null");
				}
				// Reads the whole stream from its start and decodes it as ASCII, so each byte
				// above 127 becomes a question mark.
				ASCIIEncoding enc = new ASCIIEncoding();
				Byte[] arrByte = new Byte[aStream.Length];
				aStream.Seek(0, System.IO.SeekOrigin.Begin);
				aStream.Read(arrByte, 0, (int) aStream.Length); 
				string script = enc.GetString(arrByte, 0, (int)aStream.Length);
				LoadDocFromStringByMoniker(script, displayName);
				return true;
			}catch(Exception e){
				WriteDebug(e.Message);
				return false;								   
			}
		}

		public bool LoadFromString(string documentVal) {
			try{
				// true selects the ANSI stream path in LoadDocFromString.
				LoadDocFromString(documentVal, true);
				return true;
			}catch(Exception e){
				WriteDebug(e.Message);
				return false;								   
			}
		}

		public bool LoadFromFile(string fileName) {
			try{
				if (string.IsNullOrEmpty(fileName)) {
					throw new ArgumentNullException("Filename");
				}
				if (!File.Exists(fileName)) {
					throw new FileNotFoundException("File not found", fileName);
				}
				string script = this.LoadFile(fileName);
				LoadDocFromString(script, true);
				return true;
			}catch(Exception e){
				WriteDebug(e.Message);
				return false;								   
			}
		}

		public bool LoadFromStream(Stream aStream) {
			try{
				if (aStream == null) {
					throw new ArgumentNullException("Stream is null");
				}
				ASCIIEncoding enc = new ASCIIEncoding();
				Byte[] arrByte = new Byte[aStream.Length];
				aStream.Seek(0, System.IO.SeekOrigin.Begin);
				aStream.Read(arrByte, 0, (int) aStream.Length); 
				string script = enc.GetString(arrByte, 0, (int)aStream.Length);
				LoadDocFromString(script, true);
				return true;
			}catch(Exception e){
				WriteDebug(e.Message);
				return false;								   
			}
		}
		#endregion
		#region update-lock
		#region LockBrowserUpdate
		// turns off/on redraw of the browser-window
		public void LockBrowserUpdate( bool startLock ){
			if (startLock){
				// Reading Handle creates the window handle if it does not exist yet, before the
				// lock is applied.
				if(this.Handle != IntPtr.Zero) { 
					CyleVel.LockWindow(this.Handle); 
				} 
			}else{
				// no redraw of all others windows (otherwise we are not able to unlock)
				CyleVel.LockWindow(IntPtr.Zero); 
			} 
		}
		#endregion
		#region ExtenalData
		public object GetExternalData(){
			object o = new object();
			o = "test";
			return o;
		}
		#endregion
		#endregion
		#region public other properties
		/// <summary>
		/// Returns the Application object of the attached browser interface.
		/// </summary>
		public object Application {
			get {
				return m_axIWebBrowser2.Application;
			}
		}
		#endregion
		#region Browser-Navigation methods
		/// <summary>
		/// These editing helpers run the named command on the current document and do nothing when
		/// no document is loaded.
		/// </summary>
		public void Italic() {
			if(this.Document !=null){
				this.Document.ExecCommand("Italic", false, null);
			}
		}

		public void Bold() {
			if(this.Document !=null){
				this.Document.ExecCommand("Bold", false, null);
			}
		}

		public void Open() {
			// Runs through ExecWB, so failures only reach WriteDebug and a missing browser is
			// skipped.
			this.ExecWB(ComEnums.OLECMDID.OLECMDID_OPEN);
		}

        public void SaveAs()
		{
			object pvaIn=null; object pvaOut =null;
			// Same path as Open, but asks the browser to prompt the user for the save location.
			this.ExecWB(ComEnums.OLECMDID.OLECMDID_SAVEAS, ComEnums.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER, ref pvaIn, ref pvaOut);
		}
		public void ViewSource() {
			int hresult = 0;
			object pvaIn = new object();
			object[] pIn = new object[] { pvaIn };
			// Command 2 of the m_cmdGuid group, run through InvokeCmd; whether it succeeded is not
			// reported to the caller.
			InvokeCmd(2, ComEnums.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, pIn, ref hresult);
		}

		public void Find() {
			int	hresult = 0;
			object pvaIn = new object();
			
			object[] pIn = new object[] { pvaIn };
			// Command 1 of the m_cmdGuid group; like ViewSource, the boolean result is discarded.
			InvokeCmd(1, ComEnums.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, pIn, ref hresult);
		}

		public void ShowInternetOptions() {
			int	hresult = 0;
			object pvaIn = new object();
			object[] pIn = new object[] { pvaIn };
			// Command 3 of the m_cmdGuid group, run the same way as Find and ViewSource.
			InvokeCmd(3, ComEnums.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, pIn, ref hresult);
		}

		public void Copy() {
			if(this.Document !=null){
				this.Document.ExecCommand("Copy", false, null);
			}
		}

		public void Cut() {
			if(this.Document !=null){
				this.Document.ExecCommand("Cut", false, null);
			}
		}

		public void SelectAll() {
			if(this.Document !=null){
				this.Document.ExecCommand("SelectAll", false, null);
			}
		}

		public void Test() {
			// Runs the properties command through the OLE command target without prompting; the
			// HRESULT is discarded.
			this.OleCommandExec(ComEnums.OLECMDID.OLECMDID_PROPERTIES);
		}
		public void Unselect() {
			if(this.Document !=null){
				this.Document.ExecCommand("Unselect", false, null);
			}
		}

		public void Paste() {
			if(this.Document !=null){
				this.Document.ExecCommand("Paste", false, null);
			}
		}

		public bool CanCopy() {
			// True only when the browser reports the copy command as enabled, for example while
			// text is selected.
			return this.QueryOleClientStatus(ComEnums.OLECMDID.OLECMDID_COPY);
		}

		public void SetFocusToDoc(){
			if(this.Document!=null){
				this.Document.Body.Focus();
			}
		}

		/// <summary>
		/// Each of these opens a browser dialog by name through a fresh ShellUIHelper instance.
		/// </summary>
		public void OrganizeFavorites() {
			this.ShellUIHelperMiscCommands("OrganizeFavorites");
		}
		public void PrivacySettings() {
			this.ShellUIHelperMiscCommands("PrivacySettings");
		}
		public void LanguageDialog() {
			this.ShellUIHelperMiscCommands("LanguageDialog");
		}
		public void ProgramAccessAndDefaults() {
			this.ShellUIHelperMiscCommands("ProgramAccessAndDefaults");
		}

		#endregion
		#region Browser Hosting (e.g. fav for host, import/export for resource)
		#region ShellDocObj fore send methods
		public void ImportExport() {
			// Open 'Import/Export' Wizard Programmatically 
			if(!this.WBShellDocObjHandle().Equals(IntPtr.Zero)){
				HandleRef hWBShellDocObjHandle = new HandleRef(this, this.m_hWBShellDocObjHandle);
				WinApi.User32.SendMessage(hWBShellDocObjHandle, NativeMethods.WM_COMMAND, (IntPtr)ID_IE_FILE_IMPORTEXPORT, IntPtr.Zero);
			}
		}
		#endregion
		#region IEServer fore send methods
		public void AddToFavorites() {
			// Unlike the send commands, this one goes to the server window rather than the doc
			// object window.
			if(!this.WBIEServerHandle().Equals(IntPtr.Zero)){
				HandleRef hWBServerRef = new HandleRef(this, m_hWBServerHandle);
				WinApi.User32.SendMessage(hWBServerRef,  NativeMethods.WM_COMMAND , (IntPtr)CyleVel.ID_IE_CONTEXTMENU_ADDFAV, IntPtr.Zero);
			}
		}
		#endregion
        //ShellDocObj for send methods
		public void SendLinkByEmail() {
			if(!this.WBShellDocObjHandle().Equals(IntPtr.Zero)){
				HandleRef hWBShellDocObjHandle = new HandleRef(this, this.m_hWBShellDocObjHandle);
				WinApi.User32.SendMessage(hWBShellDocObjHandle, NativeMethods.WM_COMMAND, (IntPtr)ID_IE_FILE_SENDLINK, IntPtr.Zero);
			}
		}

		public void SendPageByEmail() {
			if(!this.WBShellDocObjHandle().Equals(IntPtr.Zero)){
				HandleRef hWBShellDocObjHandle = new HandleRef(this, this.m_hWBShellDocObjHandle);
				WinApi.User32.SendMessage(hWBShellDocObjHandle, NativeMethods.WM_COMMAND, (IntPtr)ID_IE_FILE_SENDPAGE, IntPtr.Zero);
			}
		}

		public void SendShortcutToDesktop() {
			if(!this.WBShellDocObjHandle().Equals(IntPtr.Zero)){
				HandleRef hWBShellDocObjHandle = new HandleRef(this, this.m_hWBShellDocObjHandle);
				WinApi.User32.SendMessage(hWBShellDocObjHandle, NativeMethods.WM_COMMAND, (IntPtr)ID_IE_FILE_SENDDESKTOPSHORTCUT, IntPtr.Zero);
			}
		}
#endregion
#region transparency properies
#region misc
#region misc-design

		/// <summary>
		/// Whether the control uses double buffering.
		/// </summary>
		/// <returns>True for double buffering</returns>
		[DefaultValue(true)]
		[Browsable(true)]
		public bool WBDoubleBuffered {
			get {
				// Forwards to the base DoubleBuffered property.
				return this.DoubleBuffered;
			}
			set {
				this.DoubleBuffered = value;
			}
		}
#endregion
#region messages
		/// <summary>
		/// Whether the messageCaption property is used for message boxes that are shown (e.g. alert)
		/// </summary>
		[DefaultValue(""),
		Browsable(true)]
		public string MessageCaption{
			get{
				// Used as the caption of the message boxes shown by OnBrowserMessage when no
				// BrowserMessage handler is attached.
				return m_messageCaption;
			}
			set{
				this.m_messageCaption = value;
			}
		}

		[DefaultValue(true),
		Browsable(true)]
		public bool HandleBrowserMessages{
			// With this false and no BrowserMessage handler, the request stays unhandled,
			// ShowMessage returns S_FALSE and the browser shows its own dialog.
			get{
				return this.m_handleBrowserMessages;
			}
			set{
				this.m_handleBrowserMessages = value;
			}
		}

		/// <summary>
		/// Registry key path handed to the browser for its user configuration settings
		/// </summary>
		[Browsable(true),
		DefaultValue("")]
		public string RegKeyPath{
			get{
				// Consulted by OnGetOverrideKeyPath whenever the site asks for the override key
				// path.
				return this.m_regKeyPath;
			}
			set{
				this.m_regKeyPath = value;
			}
		}

		/// <summary>
		/// The url of the current document; setting it navigates to the url at runtime
		/// </summary>
		[Browsable(true),
		DefaultValue("about:blank")]
		public new Uri Url{
			get{
				// Reads the base Url; the setter routes runtime changes through this class's
				// Navigate.
				return base.Url;
			}
			set{
				// In design mode only base.Url is stored and no navigation starts; at runtime
				// Navigate alone loads the page, since base.Url would start a second navigation.
				if(this.DesignMode){
					base.Url = value;
				}else{
					try{
						Cursor.Current = Cursors.WaitCursor;
						this.Navigate(value);
					}finally{
						Cursor.Current = Cursors.Default;
					}
				}
			}
		}

		#endregion
#region user interface
		///<summary>
		///User interface: Whether the browser will display a 3D border or not.
		///Changes to this property will not be reflected at design time.
		///</summary>
		[Description("Gets or sets whether a 3D border is drawn for the web browser control. Changes to this property will not be reflected at design time."),
		Browsable(true),
		DefaultValue(false)]
		public bool Border3D{
			get{
				return m_border3D;
			}
			set{
				this.m_border3D = value;
				// The flag has inverted sense: a 3D border means NO3DBORDER is removed, so value
				// true passes add false.
				this.SetDocHostUiFlag(ComEnums.DOCHOSTUIFLAG.NO3DBORDER , !value);
			}
		}
		///<summary>
		///User interface: Whether the browser will display a scrollbar or not.
		///Setting this to true will mean that scrollbars appear only when the HTML content does not fit the screen - the scrollbars are not forced.
		///Changes to this property will not be reflected at design time.
		///</summary>
		[Browsable(true),
		Description("Gets or sets whether vertical and horizontal scrollbars display for the web browser control. Setting this to true will mean that scrollbars appear only when the HTML content does not fit the screen - the scrollbars are not forced. Changes to this property will not be reflected at design time."),
		DefaultValue(true)]
		public bool ScrollBarsVisible{
			get{
				return this.m_scrollBarsVisible;
			}
			set{
				this.m_scrollBarsVisible = value;
				// Hiding scrollbars sets SCROLL_NO; showing them clears it and leaves the browser
				// to add scrollbars only when content overflows.
				this.SetDocHostUiFlag(ComEnums.DOCHOSTUIFLAG.SCROLL_NO, !value);
			}
		}

		/// <summary>
		/// Whether form elements are XP themed
		/// </summary>
		[
		Browsable(true),
		Description("Gets or sets whether the form elements on a HTML page have the XP themed look (rounded buttons etc.)"), 
		DefaultValue(false)
		]
		public bool XPThemed {
			get {
				return m_xpThemed;
			}
			set {
				m_xpThemed = value;
				// Sets or clears the THEME host flag directly from the value.
				this.SetDocHostUiFlag(ComEnums.DOCHOSTUIFLAG.THEME, value);
			}
		}
		/// <summary>
		/// Whether the websites scrollbars have a flat look
		/// </summary>
		[
		Browsable(true),
		Description("Gets or sets whether the scrollbar has a flat appearance."),
		DefaultValue(false)]
		public bool FlatScrollBar {
			get {
				return m_flatScrollBar;
			}
			set {
				this.m_flatScrollBar = value;
				// Sets or clears FLAT_SCROLLBAR, then refreshes through SetDocHostUiFlag when the
				// flags changed.
				this.SetDocHostUiFlag(ComEnums.DOCHOSTUIFLAG.FLAT_SCROLLBAR, value);
			}
		}


		[
		Description("Sets or retrieves a Boolean value that indicates whether Microsoft Internet Explorer is in full-screen or normal window mode."), 
		DefaultValue(false),
		Browsable(true)
		]
		public bool FullScreen {
			get {
				// Forwards directly to the attached browser interface, as do TheaterMode, Offline,
				// RegisterAsBrowser and Silent.
				return m_axIWebBrowser2.FullScreen;
			}
			set {
				m_axIWebBrowser2.FullScreen = value;
			}
		}

		[
		Description("Sets or retrieves a value that indicates whether the object is in theater mode. The WebBrowser object ignores this property."),
		Browsable(true),
		DefaultValue(false)
		]
		public bool TheaterMode {
			get {
				return m_axIWebBrowser2.TheaterMode;
			}
			set {
				m_axIWebBrowser2.TheaterMode = value;
			}
		}
#endregion
#region user interaction
		
#endregion
#endregion
#region ExtenderProvider
		[
		Description("Gets or set the Offline."),
		DefaultValue(false),
		Browsable(true)
		]
		public bool Offline {
			get {
				return m_axIWebBrowser2.Offline;
			}
			set {
				m_axIWebBrowser2.Offline = value;
			}
		}
		[
		Description("Gets or set the RegisterAsBrowser."),
		DefaultValue(false),
		Browsable(true)
		]
		public bool RegisterAsBrowser {
			get {
				return m_axIWebBrowser2.RegisterAsBrowser;
			}
			set {
				m_axIWebBrowser2.RegisterAsBrowser = value;
			}
		}
		#endregion
#region TridentDiverted
		[
		Description("Sets or retrieves a value that indicates whether the object can show dialog boxes."),
		DefaultValue(false),
		Browsable(true)
		]
		public bool Silent {
			get {
				return m_axIWebBrowser2.Silent;
			}
			set {
				m_axIWebBrowser2.Silent = value;
			}
		}

		[
		Browsable(true),
		DefaultValue(BrowserOptions.Images),
		Description("Gets or set the Options."),
		Editor(typeof(BrowserOptionsEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public BrowserOptions Options {
			get {
				// The getter reads the download flags field, while the setter writes both it and
				// m_options; outside design mode they match after AttachInterfaces.
				return (BrowserOptions) this.m_hostDLCtlFlags;
			}
			set {
				this.m_hostDLCtlFlags= (ComEnums.DOCDOWNLOADCTLFLAG) value;
				this.m_options = value;
				try {
					// Before attachment m_WBUnknown is null, the cast gives null and nothing is
					// notified; AttachInterfaces later assigns Options again. Exceptions, such as
					// an object without IOleControl, go to WriteDebug.
					OleInterfaces.IOleControl oleControl = (OleInterfaces.IOleControl) (this.m_WBUnknown);
					if (oleControl != null) {
						oleControl.OnAmbientPropertyChange(NativeMethods.DISPID_AMBIENT_DLCONTROL);
						this.Refresh(WebBrowserRefreshOption.IfExpired);
					}
				}
				catch (Exception excep) {
					this.WriteDebug(excep.Message);
				}

			}
		}
#endregion
#region IE-Specific
		public IWebBrowser2 Webbrowser {
			get {
				// The raw browser interface, either the ActiveX object or the InternetObject from
				// OnHandleCreated, and null before attachment or after DetachInterfaces.
				return m_axIWebBrowser2;
			}
		}
		///	<summary>
		///	Whether the browser can open new windows
		///	</summary>
		[
		Browsable(true),
		Description("Gets/Sets if the browser can open new windows."),
		DefaultValue(false)
		]
		public bool AllowOpenInNewWindow {
			get {
				// Consulted after the StartNewWindow handlers; see OnStartNewWindow.
				return m_allowOpenInNewWindow;
			}
			set {
				m_allowOpenInNewWindow = value;
			}
		}

		///	<summary>
		///	Whether F5 can refresh the page
		///	</summary>
		[
		Description("Gets/Sets if the F5 Refresh is enabled."),
		DefaultValue(false),
		Browsable(true)
		]
		public bool AllowRefresh {
			get {
				// Checked by OnTranslateAccelerator for the F5 key.
				return m_allowRefresh;
			}
			set {
				m_allowRefresh = value;
			}
		}

		// because messes up forms
		[
		Description("Gets/Sets if navigation keys (ALT-LEFT/ALT-RIGHT are working)."),
		DefaultValue(true),
		Browsable(true)
		]
		public bool WebbrowserNavigationKeysEnabled {
			get {
				// Checked by OnTranslateAccelerator for Alt with left or right.
				return m_webbrowserNavigationKeysEnabled;
			}
			set {
				m_webbrowserNavigationKeysEnabled = value;
			}
		}	
		// because messes up forms
		[
		Description("Sets/Gets if the STRG-S SavAs key is enabled."),
		DefaultValue(true),
		Browsable(true)
		]
		public bool WebbrowserSaveAsKeyEnabled {
			get {
				// Checked by OnTranslateAccelerator before Ctrl+S opens the Save As dialog.
				return m_webbrowserSaveAsKeyEnabled;
			}
			set {
				m_webbrowserSaveAsKeyEnabled = value;
			}
		}	
#endregion
#region DocumentReady-method
		// we need this for html pages which are loaded from stream or string
		[Description("Gets whether the actual document is loaded completely"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public bool DocumentReady{
			// True at Interactive as well as Complete, so documents loaded from a string or stream
			// count as ready before their load fully finishes.
			get{
				return (
					// check not only for a completed document, because of some pages which could not be called on IE+DOM
					  Document!=null 
					&&
					(
                    	ReadyState == WebBrowserReadyState.Interactive
					 || ReadyState == WebBrowserReadyState.Complete
					)
				);
			}
		}
		#endregion
#region HostUI-Navigation
		[
		Browsable(true),
		Description("Gets/Sets if the focust should be set automatically to the current document."),
		DefaultValue(true)
		]
		public bool AutoFocus {
			get {
				return m_autoFocus;
			}
			set {
				m_autoFocus = value;
			}
		}
		#endregion
#endregion
#endregion
#region public Events
		/// <summary>
		/// Each event below is raised only from its matching protected On method, which the event
		/// sink, the site or the IDocHostUIHandler members call.
		/// </summary>
		[Browsable(true)]
		[Description("Fires when downloading is completed.")]
		public event System.EventHandler DownloadComplete;	// duplicated to enable browsable

		[Browsable(true)]
		[Description("Fires when downloading of a document begins.")]
		public event System.EventHandler Downloading;	// duplicated to enable browsable

		[Browsable(true)]
		[Description("Fires before navigation occurs in the given object (on either a window or frameset element).")]
		public event System.EventHandler<BrowserExtendedNavigatingEventArgs> BeforeNavigate;	// duplicated to enable browsable

		[Browsable(true)]
		[Description("Raised when a new window is to be created.")]
		public event System.EventHandler<BrowserExtendedNavigatingEventArgs> StartNewWindow;	// duplicated to enable browsable

		[Browsable(true)]
		[Description("Fires when download progress changes.")]
		public event System.EventHandler<WebBrowserProgressChangedEventArgs> ProgressChange;	// duplicated to enable browsable

		[Browsable(true)]
		[Description("Fires when status text changes.")]
		public event System.EventHandler<WebBrowserTextChangeEventArgs> StatusTextChange;	// duplicated to enable browsable

		[Browsable(true)]
		[Description("Fires when webrowser property changes.")]
		public event System.EventHandler<WebBrowserPropertyChangeEventArgs> PropertyChange;	// duplicated to enable browsable

		[Browsable(true)]
		[Description("Fires when webrowser quits.")]
		public event System.EventHandler WBQuit;	// duplicated to enable browsable

		[Browsable(true)]
		[Description("Fires when title text changes.")]
		public event System.EventHandler<WebBrowserTextChangeEventArgs> TitleChange;	// duplicated to enable browsable

		[Browsable(true)]
		[Description("Fires when the command state changes.")]
		public event System.EventHandler<WebBrowserCommandStateChangeEventArgs> CommandStateChange;	// duplicated to enable browsable

		[Browsable(true)]
		[Description("Fires when the document is loaded completley")]
		public event System.EventHandler<BrowserExtendedNavigatingEventArgs> DocumentComplete;	// duplicated to enable browsable

		// bubbled up from pages
		[Browsable(true)]
		[Description("Fires after a navigation to a link is completed on either a window or frameSet element.")]
		public event System.EventHandler<BrowserExtendedNavigatingEventArgs> NavigateComplete2;	// duplicated to enable browsable

		[Browsable(true)]
		[Description("Fires when an error occurs during navigation.")]
		public event System.EventHandler<BrowserNavigateErrorEventArgs> NavigateError;	// duplicated to enable browsable

		[Browsable(true)]
		[Description("Fires when when the WebBrowser control downloads a file.")]
		public event System.EventHandler<CancelEventArgs> StartFileDownload;	// duplicated to enable browsable

		[Browsable(true)]
		[Description("Fires when there is a change in encryption level.")]
		public event System.EventHandler<WebBrowserSetSecureLockIconEventArgs> SetSecureLockIcon;	// duplicated to enable browsable

		[Browsable(true)]
		[Description("Fires when a key was pressed in the Webbrowser.")]
		public event System.EventHandler<WebBrowserTranslateAcceleratorEventArgs> TranslateAccelerators;	// duplicated to enable browsable

		[Browsable(true)]
		[Description("Fires when border bounds has changed.")]
		public event System.EventHandler<WebBrowserResizeBorderEventArgs> ResizeBorders;	// duplicated to enable browsable

		[Browsable(true)]
		[Description("Fires when the browser is about to navigate to an Url.")]
		public event System.EventHandler<WebBrowserTranslateUrlEventArgs> TranslateUrls;	// duplicated to enable browsable

		[Browsable(true)]
		[Description("Fires when the context menu is about to displayed.")]
		public event System.EventHandler<Rendazo.Windows.Controls.WebBrowserContextMenuEventArgs> DisplayContextMenu;	// duplicated to enable browsable

		/// <summary>
		/// Raised only while RegKeyPath is empty; a handler supplies the key path by setting
		/// KeyPath.
		/// </summary>
		[Browsable(false)]
		[Description("Fires when the Browser needs registry key path for user configuration settings.")]
		public event System.EventHandler<WebBrowserOverrideKeyPathArgs> GetOverrideKeyPath;

		/// <summary>
		/// Attaching any handler turns off the built-in message box fallback in OnBrowserMessage.
		/// </summary>
		[Browsable(true)]
		[Description("Fires when the Browser shows a dialog box (e.g. alert().")]
		public event System.EventHandler<WebbrowserShowMsgArgs> BrowserMessage;
#endregion

#region enums

		[FlagsAttribute()]
		[Editor(typeof(BrowserOptionsEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public enum BrowserOptions: uint {
			None				= (0),
			AlwaysOffline		= (0x10000000),
			BackgroundSounds	= (0x000000040),
			DontRunActiveX		= (0x000000200),
			IgnoreCache			= (0x000002000),
			IgnoreProxy			= (0x000004000),
			Images				= (0x000000010),
			NoActiveXDownload	= (0x000000400),
			NoBehaviours		= (0x000008000),
			NoCharSets			= (0x000010000),
			NoClientPull		= (0x020000000),
			NoJava				= (0x000000100),
			NoFrameDownload		= (0x080000),
			NoScripts			= (0x000000080),
			OfflineIfNotConnected= (0x080000000),
			UTF8				= (0x000040000),
			Videos				= (0x000000020),
		}

		[
		Flags()
		]
		public enum NavigateOptions: uint {
			None				= 0x00000000,
			OpenInNewWindow		= 0x00000001,
			NoHistory			= 0x00000002,
			NoReadFromCache		= 0x00000004,
			NoWriteToCache		= 0x00000008,
			AllowAutosearch		= 0x00000010,
			BrowserBar			= 0x00000020,
			Hyperlink			= 0x00000040,
		}
		#endregion
	}


		#region Webbrowser-interfaces
	/// <summary>
	/// Carries a context menu request; handlers set handled and may change x and y, which
	/// ShowContextMenu then copies back to the browser's point.
	/// </summary>
	public class WebBrowserContextMenuEventArgs : EventArgs {
		public uint dwID;
		public int x, y;
		public bool handled;
		/// <summary>
		/// Starts unhandled, with the menu ID and the point's coordinates copied from the request.
		/// </summary>
		public WebBrowserContextMenuEventArgs(uint dwID, ComClasses.tagPOINT ppt) : base() {
			this.dwID= dwID;
			this.x = ppt.x;
			this.y = ppt.y;
			this.handled = false;
		}
	}
	#endregion
}
