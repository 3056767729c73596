// Stand-in for the Internet Explorer browser object (the WebBrowser ActiveX control, IWebBrowser2
// with its DWebBrowserEvents2 events). It is compiled into Rendazo.Windows.Controls; CyleVel takes it
// when no ActiveX browser was attached (as under Mono). Navigate2 loads the file or URL (file:, http:,
// https:, about:blank; posts too) into the mshtml stand-in's DOM and raises the navigation events; it
// renders nothing and runs no script.
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Windows.Forms;
using mshtml;

namespace Rendazo.Windows.Controls
{
	public class InternetExplorerStandIn : IWebBrowser2
	{
		// INET_E_RESOURCE_NOT_FOUND: what IE reports for an address it cannot reach.
		private const int INET_E_RESOURCE_NOT_FOUND = unchecked((int)0x800C0005);
		private const uint CONTEXT_MENU_DEFAULT = 0;

		private readonly Control m_host;
		private readonly StandInDocument m_document;
		private ComInterfaces.DWebBrowserEvents2 m_sink;
		private WebBrowserReadyState m_readyState = WebBrowserReadyState.Uninitialized;
		private int m_navigation;

		public InternetExplorerStandIn(Control host)
		{
			m_host = host;
			m_document = new StandInDocument(this);
			m_document.NavigateRequested += delegate(string url, string frame, byte[] postData, string headers) {
				object oUrl = url, oFlags = null, oFrame = frame, oPost = postData, oHeaders = headers;
				Navigate2(ref oUrl, ref oFlags, ref oFrame, ref oPost, ref oHeaders);
			};
			// A right click on the page offers the context menu to the host's UI handler first; the
			// stand-in has no menu of its own to show when the handler declines.
			host.MouseUp += delegate(object sender, MouseEventArgs e) {
				if (e.Button == MouseButtons.Right && m_document.UIHandler != null) {
					System.Drawing.Point screen = host.PointToScreen(e.Location);
					ComClasses.tagPOINT pt = new ComClasses.tagPOINT { x = screen.X, y = screen.Y };
					m_document.UIHandler.ShowContextMenu(CONTEXT_MENU_DEFAULT, ref pt, null, null);
				}
			};
		}

		/// <summary>Connects the event sink, as IConnectionPoint.Advise does.</summary>
		public void Advise(ComInterfaces.DWebBrowserEvents2 sink)
		{
			m_sink = sink;
		}

		public object Application { get { return this; } }
		public object Document { get { return m_readyState == WebBrowserReadyState.Uninitialized ? null : m_document; } }
		public WebBrowserReadyState ReadyState { get { return m_readyState; } }
		public bool FullScreen { get; set; }
		public bool Offline { get; set; }
		public bool Silent { get; set; }
		public bool RegisterAsBrowser { get; set; }
		public bool TheaterMode { get; set; }

		public void Stop()
		{
			m_navigation++;
			if (m_readyState == WebBrowserReadyState.Loading)
			{
				m_readyState = WebBrowserReadyState.Complete;
			}
		}

		/// <summary>No command (open, save as, print ...) is offered: there is nothing to show them on.</summary>
		public ComEnums.OLECMDF QueryStatusWB(ComEnums.OLECMDID cmdID)
		{
			return ComEnums.OLECMDF.OLECMDF_SUPPORTED;
		}

		public void ExecWB(ComEnums.OLECMDID cmdID, ComEnums.OLECMDEXECOPT cmdexecopt, ref object pvaIn, IntPtr pvaOut)
		{
		}

		public void Navigate2(ref object URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			string url = Convert.ToString(URL);
			if (url.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase) || url.StartsWith("vbscript:", StringComparison.OrdinalIgnoreCase))
			{
				return;
			}
			if (!url.Contains("://") && !url.StartsWith("about:", StringComparison.OrdinalIgnoreCase))
			{
				url = new Uri(Path.GetFullPath(url)).AbsoluteUri;
			}
			byte[] postData = PostData as byte[] ?? (PostData is string ? Encoding.UTF8.GetBytes((string)PostData) : null);
			object oUrl = url;
			bool cancel = false;
			if (m_sink != null)
			{
				m_sink.BeforeNavigate2(this, ref oUrl, ref Flags, ref TargetFrameName, ref PostData, ref Headers, ref cancel);
			}
			if (cancel)
			{
				return;
			}
			int navigation = ++m_navigation;
			m_readyState = WebBrowserReadyState.Loading;
			string headers = Convert.ToString(Headers);
			// IE loads after Navigate2 returns; the events come through the host's message loop.
			m_host.BeginInvoke((MethodInvoker)delegate { Load(navigation, url, postData, headers); });
		}

		private void Load(int navigation, string url, byte[] postData, string headers)
		{
			if (navigation != m_navigation)
			{
				return;
			}
			if (m_sink != null)
			{
				m_sink.DownloadBegin();
			}
			string html;
			int status = Fetch(url, postData, headers, out html);
			if (navigation != m_navigation)
			{
				return;
			}
			object oUrl = url;
			if (status != 0)
			{
				object frame = null, code = status;
				bool cancel = false;
				m_readyState = WebBrowserReadyState.Complete;
				if (m_sink != null)
				{
					m_sink.NavigateError(this, ref oUrl, ref frame, ref code, ref cancel);
					m_sink.DownloadComplete();
				}
				return;
			}
			m_document.Load(html, url);
			m_readyState = WebBrowserReadyState.Complete;
			if (m_sink != null)
			{
				m_sink.NavigateComplete2(this, ref oUrl);
				m_sink.TitleChange(m_document.title.Length > 0 ? m_document.title : url);
				m_sink.DownloadComplete();
				m_sink.DocumentComplete(this, ref oUrl);
			}
		}

		/// <summary>Reads the page; returns 0, an HTTP status or an INET_E_* code.</summary>
		private static int Fetch(string url, byte[] postData, string headers, out string html)
		{
			html = string.Empty;
			try
			{
				Uri uri = new Uri(url);
				if (uri.Scheme == "about")
				{
					html = "<html><head></head><body></body></html>";
				}
				else if (uri.IsFile)
				{
					html = File.ReadAllText(uri.LocalPath);
				}
				else
				{
					HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
					foreach (string line in (headers ?? string.Empty).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
					{
						string[] parts = line.Split(new[] { ':' }, 2);
						if (parts.Length == 2 && parts[0].Trim().Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
						{
							request.ContentType = parts[1].Trim();
						}
						else if (parts.Length == 2)
						{
							request.Headers[parts[0].Trim()] = parts[1].Trim();
						}
					}
					if (postData != null)
					{
						request.Method = "POST";
						request.ContentLength = postData.Length;
						using (Stream body = request.GetRequestStream())
						{
							body.Write(postData, 0, postData.Length);
						}
					}
					using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
					using (StreamReader reader = new StreamReader(response.GetResponseStream(), true))
					{
						html = reader.ReadToEnd();
					}
				}
				return 0;
			}
			catch (WebException e)
			{
				HttpWebResponse response = e.Response as HttpWebResponse;
				return response != null ? (int)response.StatusCode : INET_E_RESOURCE_NOT_FOUND;
			}
			catch (Exception)
			{
				// Missing files, unknown schemes (res:) and unreachable hosts.
				return INET_E_RESOURCE_NOT_FOUND;
			}
		}

		/// <summary>A document was loaded in place (from a stream or moniker): IE reports it complete.</summary>
		internal void DocumentLoaded(string url)
		{
			m_navigation++;
			m_readyState = WebBrowserReadyState.Complete;
			m_host.BeginInvoke((MethodInvoker)delegate {
				object oUrl = url;
				if (m_sink != null)
				{
					m_sink.DocumentComplete(this, ref oUrl);
				}
			});
		}
	}

	/// <summary>
	/// The browser's document: the mshtml stand-in's DOM, which also takes content the way IE's
	/// document does (IPersistStreamInit, IPersistMoniker) and accepts the host's UI handler.
	/// </summary>
	public class StandInDocument : HTMLDocumentClass, ComInterfaces.IPersistStreamInit, ComInterfaces.IPersistMoniker, ComInterfaces.ICustomDoc
	{
		private readonly InternetExplorerStandIn m_browser;

		public StandInDocument(InternetExplorerStandIn browser)
		{
			m_browser = browser;
		}

		public void GetClassID(out Guid pClassID)
		{
			pClassID = Guid.Empty;
		}

		public int IsDirty()
		{
			return HRESULT.S_FALSE;
		}

		public int InitNew()
		{
			return HRESULT.S_OK;
		}

		public int Load(IStream pstm)
		{
			Load(ReadText(pstm), "about:blank");
			m_browser.DocumentLoaded("about:blank");
			return HRESULT.S_OK;
		}

		public void Load(int fFullyAvailable, IMoniker pimkName, IBindCtx pibc, uint grfMode)
		{
			string url;
			object stream;
			Guid iidStream = typeof(IStream).GUID;
			pimkName.GetDisplayName(pibc, null, out url);
			pimkName.BindToStorage(pibc, null, ref iidStream, out stream);
			Load(ReadText((IStream)stream), url);
			m_browser.DocumentLoaded(url);
		}

		public int Save(IStream pstm, bool fClearDirty)
		{
			byte[] data = Encoding.UTF8.GetBytes(DocumentHtml);
			pstm.Write(data, data.Length, IntPtr.Zero);
			return HRESULT.S_OK;
		}

		public int GetSizeMax(out long pcbSize)
		{
			pcbSize = Encoding.UTF8.GetByteCount(DocumentHtml);
			return HRESULT.S_OK;
		}

		/// <summary>The host's UI handler, asked before the context menu shows.</summary>
		internal ComInterfaces.IDocHostUIHandler UIHandler;

		public int SetUIHandler(ComInterfaces.IDocHostUIHandler pUIHandler)
		{
			UIHandler = pUIHandler;
			return HRESULT.S_OK;
		}

		/// <summary>The whole stream as text: UTF-16 or UTF-8 by its byte order mark, else UTF-8.</summary>
		private static string ReadText(IStream stream)
		{
			MemoryStream data = new MemoryStream();
			byte[] buffer = new byte[4096];
			IntPtr read = Marshal.AllocHGlobal(4);
			try
			{
				while (true)
				{
					stream.Read(buffer, buffer.Length, read);
					int count = Marshal.ReadInt32(read);
					if (count <= 0)
					{
						break;
					}
					data.Write(buffer, 0, count);
				}
			}
			finally
			{
				Marshal.FreeHGlobal(read);
			}
			data.Position = 0;
			return new StreamReader(data, Encoding.UTF8, true).ReadToEnd();
		}
	}
}
