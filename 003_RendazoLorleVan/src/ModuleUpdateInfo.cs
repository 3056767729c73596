/*
 * Holds one module's update details as strings plus per-file entries, with Files mapped by
 * XmlSerializer to a Files element of File children. GetCopy returns a new instance with fresh
 * file entries and with PatchSize recomputed from those entries.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Rendazo.LorleVan {
    /// <summary>
    /// Data container for update information
    /// determined od the rendazo web site
    /// </summary>
	[Serializable]
	public struct ModuleUpdateInfo {
		public string CanUpdate;
		public string ActualVersion;
		public string ErrorMessage;
		public string DownloadPath;
		public string InfoHtml;
		public string PatchSize;
		public string ModuleName;
		[XmlArray("Files")]
		[XmlArrayItem("File")]
		public UpdateFileInfo[] Files;

		public ModuleUpdateInfo GetCopy() {
			ModuleUpdateInfo other = new ModuleUpdateInfo();
			other.CanUpdate = this.CanUpdate;
			other.ActualVersion = this.ActualVersion;
			other.ErrorMessage = this.ErrorMessage;
			other.DownloadPath = this.DownloadPath;
			other.InfoHtml = this.InfoHtml;
            other.ModuleName = this.ModuleName;
			if(this.Files != null) {
				UpdateFileInfo ufi;
				int totPatchSize = 0;
				other.Files = new UpdateFileInfo[this.Files.Length];
				for(int i = 0; i < this.Files.Length; i++) {
					ufi = new UpdateFileInfo();
					ufi.CRC32 = this.Files[i].CRC32;
					ufi.FileName = this.Files[i].FileName;
					ufi.Size = this.Files[i].Size;
					other.Files[i] = ufi;
					try {
						// Sizes "100", "x" and "250" give a PatchSize of "350", because a size
						// that Convert.ToInt32 rejects is skipped; with Files null, PatchSize is
						// never set and stays null in the copy.
						totPatchSize += Convert.ToInt32(this.Files[i].Size);
                    }
                    catch {
					}
				}
				other.PatchSize = totPatchSize.ToString();
			}
			return other;
		}
	}
}
