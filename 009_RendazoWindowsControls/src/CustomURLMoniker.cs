using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace Rendazo.Windows.Controls
{
	/// <summary>
	/// A URL moniker that serves an HTML text held in memory: a document loaded through it gets the
	/// text as content and the URL as its address (relative links resolve against it).
	/// </summary>
	public class CustomURLMoniker : IMoniker {
		private string m_url = string.Empty;
		public string text = string.Empty;

		public void InitDocument(string url) {
			m_url = url;
		}

		public void GetDisplayName(IBindCtx pbc, IMoniker pmkToLeft, out string ppszDisplayName) {
			ppszDisplayName = m_url;
		}

		public void BindToStorage(IBindCtx pbc, IMoniker pmkToLeft, ref Guid riid, out object ppvObj) {
			// The text goes out as UTF-16 with a byte order mark, so no code page is guessed.
			MemoryStream data = new MemoryStream();
			data.Write(Encoding.Unicode.GetPreamble(), 0, 2);
			byte[] content = Encoding.Unicode.GetBytes(text ?? string.Empty);
			data.Write(content, 0, content.Length);
			data.Position = 0;
			ppvObj = new ManagedStream(data);
		}

		public void GetClassID(out Guid pClassID) { pClassID = Guid.Empty; }
		public int IsDirty() { return HRESULT.S_FALSE; }
		public void Load(IStream pStm) { throw new NotImplementedException(); }
		public void Save(IStream pStm, bool fClearDirty) { throw new NotImplementedException(); }
		public void GetSizeMax(out long pcbSize) { pcbSize = 0; }
		public void BindToObject(IBindCtx pbc, IMoniker pmkToLeft, ref Guid riidResult, out object ppvResult) { throw new NotImplementedException(); }
		public void Reduce(IBindCtx pbc, int dwReduceHowFar, ref IMoniker ppmkToLeft, out IMoniker ppmkReduced) { ppmkReduced = this; }
		public void ComposeWith(IMoniker pmkRight, bool fOnlyIfNotGeneric, out IMoniker ppmkComposite) { throw new NotImplementedException(); }
		public void Enum(bool fForward, out IEnumMoniker ppenumMoniker) { ppenumMoniker = null; }
		public int IsEqual(IMoniker pmkOtherMoniker) { return pmkOtherMoniker == this ? HRESULT.S_OK : HRESULT.S_FALSE; }
		public void Hash(out int pdwHash) { pdwHash = m_url.GetHashCode(); }
		public int IsRunning(IBindCtx pbc, IMoniker pmkToLeft, IMoniker pmkNewlyRunning) { return HRESULT.S_FALSE; }
		public void GetTimeOfLastChange(IBindCtx pbc, IMoniker pmkToLeft, out System.Runtime.InteropServices.ComTypes.FILETIME pFileTime) { pFileTime = new System.Runtime.InteropServices.ComTypes.FILETIME(); }
		public void Inverse(out IMoniker ppmk) { throw new NotImplementedException(); }
		public void CommonPrefixWith(IMoniker pmkOther, out IMoniker ppmkPrefix) { throw new NotImplementedException(); }
		public void RelativePathTo(IMoniker pmkOther, out IMoniker ppmkRelPath) { throw new NotImplementedException(); }
		public void ParseDisplayName(IBindCtx pbc, IMoniker pmkToLeft, string pszDisplayName, out int pchEaten, out IMoniker ppmkOut) { throw new NotImplementedException(); }
		public int IsSystemMoniker(out int pdwMksys) { pdwMksys = 0; return HRESULT.S_FALSE; }
	}
}
