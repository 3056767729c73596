/*
 * Copies a file over any existing destination, creating its folder and clearing a read-only flag
 * first; missing files are skipped silently.
 */
using System.IO;

namespace App.FileOps
{
	internal struct FileHelpers
	{
		internal static void ClearReadOnly(string path)
		{
			if (!File.Exists(path))
				return;

			File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
		}

		internal static void CopyFileOverwrite(string source, string destination)
		{
			if (!File.Exists(source))
				return;

			string directory = Path.GetDirectoryName(destination);
			if (!string.IsNullOrEmpty(directory))
				Directory.CreateDirectory(directory);
			// File.Copy refuses to overwrite a read-only target.
			FileHelpers.ClearReadOnly(destination);

			File.Copy(source, destination, true);
		}
	}
}
