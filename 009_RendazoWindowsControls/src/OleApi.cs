using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Rendazo.Windows.Controls
{
	/// <summary>
	/// The ole32 calls CyleVel uses to hand a document to the browser, done in managed code so
	/// that they need no ole32: the stream holds a copy of the caller's NUL-terminated text block
	/// (a block starting with a UTF-16 byte order mark ends at a 16-bit NUL).
	/// </summary>
	internal static class OleApi {
		public static int CreateBindCtx(uint reserved, out IBindCtx ppbc) {
			ppbc = null;
			return HRESULT.S_OK;
		}

		public static int CreateStreamOnHGlobal(IntPtr hGlobal, bool fDeleteOnRelease, out IStream ppstm) {
			MemoryStream data = new MemoryStream();
			if (hGlobal != IntPtr.Zero) {
				bool wide = Marshal.ReadByte(hGlobal, 0) == 0xFF && Marshal.ReadByte(hGlobal, 1) == 0xFE;
				for (int i = 0; ; i += wide ? 2 : 1) {
					if (wide ? Marshal.ReadInt16(hGlobal, i) == 0 : Marshal.ReadByte(hGlobal, i) == 0) {
						break;
					}
					data.WriteByte(Marshal.ReadByte(hGlobal, i));
					if (wide) {
						data.WriteByte(Marshal.ReadByte(hGlobal, i + 1));
					}
				}
				if (fDeleteOnRelease) {
					Marshal.FreeHGlobal(hGlobal);
				}
			}
			data.Position = 0;
			ppstm = new ManagedStream(data);
			return HRESULT.S_OK;
		}
	}

	/// <summary>An IStream over a .NET stream.</summary>
	public class ManagedStream : IStream {
		private readonly Stream m_stream;

		public ManagedStream(Stream stream) {
			m_stream = stream;
		}

		public void Read(byte[] pv, int cb, IntPtr pcbRead) {
			int read = m_stream.Read(pv, 0, cb);
			if (pcbRead != IntPtr.Zero) {
				Marshal.WriteInt32(pcbRead, read);
			}
		}

		public void Write(byte[] pv, int cb, IntPtr pcbWritten) {
			m_stream.Write(pv, 0, cb);
			if (pcbWritten != IntPtr.Zero) {
				Marshal.WriteInt32(pcbWritten, cb);
			}
		}

		public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition) {
			long pos = m_stream.Seek(dlibMove, (SeekOrigin)dwOrigin);
			if (plibNewPosition != IntPtr.Zero) {
				Marshal.WriteInt64(plibNewPosition, pos);
			}
		}

		public void SetSize(long libNewSize) {
			m_stream.SetLength(libNewSize);
		}

		public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag) {
			pstatstg = new System.Runtime.InteropServices.ComTypes.STATSTG();
			pstatstg.type = 2; // STGTY_STREAM
			pstatstg.cbSize = m_stream.Length;
		}

		public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) {
			byte[] buffer = new byte[cb];
			int read = m_stream.Read(buffer, 0, (int)cb);
			pstm.Write(buffer, read, IntPtr.Zero);
			if (pcbRead != IntPtr.Zero) {
				Marshal.WriteInt64(pcbRead, read);
			}
			if (pcbWritten != IntPtr.Zero) {
				Marshal.WriteInt64(pcbWritten, read);
			}
		}

		public void Commit(int grfCommitFlags) { m_stream.Flush(); }
		public void Revert() { }
		public void LockRegion(long libOffset, long cb, int dwLockType) { }
		public void UnlockRegion(long libOffset, long cb, int dwLockType) { }

		public void Clone(out IStream ppstm) {
			ppstm = new ManagedStream(new MemoryStream(((MemoryStream)m_stream).ToArray()));
		}
	}
}
