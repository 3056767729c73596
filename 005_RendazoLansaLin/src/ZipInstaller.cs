/*
 * Extracts one or more zip archives into private temporary folders, then hands every extracted
 * file to the inherited file-copy machinery so it is installed under a chosen install directory.
 * Add records each archive as a ZipCopyInfo; Install then calls Deflate, which unzips each archive
 * in order and queues the copies, and runs the base install only if every archive extracted.
 * Extraction progress is reported per file through ZipExtractEvent and the log writer. Temporary
 * folders that Deflate created are removed afterwards, whether the install ran or extraction
 * failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Rendazo.Plugin;

namespace Rendazo.LansaLin
{
  /// <summary>
  /// Class to install one or more zip files into another dir(s)
  /// </summary>
  public class ZipInstaller : FileInstaller
  {
    #region Fields

    /// <summary>
    /// Archives in the order they were added; each entry's ID is its 1-based position. Deflate, the
    /// unzip counts, the events and Purge all read this one list.
    /// </summary>
    protected List<ZipCopyInfo> m_zipsToInstall;

    #endregion

    #region Public Delegate

    public delegate void ZipExtractEventHandler(object sender, ZipExtractEventArgs e);

    #endregion

    #region Constructors

    /// <summary>
    /// constructor
    /// </summary>
    public ZipInstaller() : base()
    {
      m_zipsToInstall = new List<ZipCopyInfo>();
    }

    #endregion

  /// <summary>
  /// get the number of failed or succeeded extractions
   /// </summary>
    private int GetUnzipCount(bool failed)
    {
      // With failed true this counts archives whose ExtractSuccess is still false, so before
      // Install runs every added archive counts as failed.
      var failureOrSuccessCount = 0;

      foreach (var zipInfo in m_zipsToInstall)
      {
        if (failed && !zipInfo.ExtractSuccess)
        {
          failureOrSuccessCount++;
        }

        if (!failed && zipInfo.ExtractSuccess)
        {
          failureOrSuccessCount++;
        }
      }
      return failureOrSuccessCount;
    }

    private void Purge()
    {
      // Source files go first through the base class, then only the temp folders this installer
      // created itself (TempDirCreated) are deleted.
      this.DeleteSourceFiles();

      //if temp directory created, delete it
      foreach (var zipInfo in this.ZipToInstall)
      {
        if (zipInfo.TempDirCreated)
        {
          FileUtils.DeleteDirectory(zipInfo.TempDir, false, m_fileUtilsEventHandler);
        }
      }
    }

    /// <summary>
    /// called by Unzip
    /// </summary>
    private void DoEvent(ZipCopyInfo zipCopyInfo, string fileExtracted)
    {
      if (ZipExtractEvent != null)
      {
        // ExtractSuccess is only set to true after Unzip's entry loop ends, so these per-file
        // events carry the value from before the current archive finished.
        var args = new ZipExtractEventArgs(zipCopyInfo.ID, m_zipsToInstall.Count, zipCopyInfo.ZipName,
                                           fileExtracted, zipCopyInfo.ExtractSuccess, zipCopyInfo.Info);
        ZipExtractEvent(this, args);
      }

      if (m_logwriter != null)
      {
        var msg = string.Format("Deflating: #{0} of {1} {2} to {3} extracted: {4} files info: {5}", zipCopyInfo.ID,
                                m_zipsToInstall.Count, zipCopyInfo.ZipName, fileExtracted, zipCopyInfo.FilesExtracted,
                                zipCopyInfo.Info);
        m_logwriter.Write(msg);
      }
    }

    /// <summary>
    ///  Unzip archive into temp dir 
    /// </summary>
    /// <returns>files extracted</returns>
    private List<string> Unzip(ZipCopyInfo zipCopyInfo)
    {
      // The stream reads entries one at a time; cancellation, an escaping path or an I/O error
      // leaves the loop by exception, and ExtractSuccess then stays false for this archive.
      var zipinput = new ZipInputStream(File.OpenRead(zipCopyInfo.ZipName));

      var filesExtracted = new List<string>();

      try
      {
        ZipEntry zipEntry;

        while ((zipEntry = zipinput.GetNextEntry()) != null)
        {
          if (m_copyCancelled)
          {
            // Cancellation is raised as an exception so that Deflate's catch logs it and reports
            // failure like any other extraction error.
            throw new Exception(string.Format("deflation {0} cancelled", zipCopyInfo.ZipName));
          }
          var fulldir = zipCopyInfo.TempDir;
          var directorName = Path.GetDirectoryName(zipEntry.Name);
          var fileName = Path.GetFileName(zipEntry.Name);

          if (directorName != string.Empty)
          {
            fulldir = Path.Combine(zipCopyInfo.TempDir, directorName);
            // Combining with a space and trimming it off leaves a trailing separator, e.g. TempDir
            // "C:\Tmp\abc\" and entry "sub/a.txt" give "C:\Tmp\abc\sub\", so fulldir + fileName
            // below forms a valid path.
            fulldir = Path.Combine(fulldir, " ").Trim();
            // Entries such as "../x.txt" resolve above TempDir and are rejected here before any
            // folder is created.
            if (!IsWithinDirectory(zipCopyInfo.TempDir, fulldir))
            {
              throw new IOException(string.Format("entry {0} in {1} lies outside the extraction folder", zipEntry.Name, zipCopyInfo.ZipName));
            }
            // An entry with a folder part but no file name is a directory entry and only creates
            // that folder.
            if (fileName == string.Empty)
            {
              FileUtils.CreateDirectory(fulldir, m_fileUtilsEventHandler);
            }
          }

          if (fileName != string.Empty)
          {
            // Checked again for the full file path, which also covers entries with no folder part,
            // where fulldir is the TempDir itself.
            if (!IsWithinDirectory(zipCopyInfo.TempDir, fulldir + fileName))
            {
              throw new IOException(string.Format("entry {0} in {1} lies outside the extraction folder", zipEntry.Name, zipCopyInfo.ZipName));
            }
            var streamWriter = File.Create(fulldir + fileName);
            try
            {
              // An entry whose compressed size is zero skips the copy loop and produces an empty
              // file.
              if (zipEntry.CompressedSize != 0)
              {
                var size = 2048;
                var data = new byte[2048];
                while (true)
                {
                  // Read returns at most 2048 bytes per call and zero or less at the end of the
                  // current entry, which ends this file.
                  size = zipinput.Read(data, 0, data.Length);
                  if (size <= 0) break;
                  streamWriter.Write(data, 0, size);

                }
              }
            }
            finally
            {
              streamWriter.Close();
            }

            if (File.Exists(fulldir + fileName))
            {
              var dt = zipEntry.DateTime;
              // The entry's time is moved back one hour and then stored as the UTC last-write
              // time.
              dt = dt.AddHours(-1);
              File.SetLastWriteTimeUtc(fulldir + fileName, dt);

              filesExtracted.Add(fulldir + fileName);
              zipCopyInfo.FilesExtracted++;

              zipCopyInfo.Info = "file successfully extracted";
            }
            else
            {
              zipCopyInfo.Info = "file not extracted";
            }
            DoEvent(zipCopyInfo, fulldir + fileName);
          }
        }
      }
      finally
      {
        zipinput.Close();
      }

      // Reached only when every entry was processed without an exception.
      zipCopyInfo.ExtractSuccess = true;
      DoLog(string.Format("Archive {0} successfully extracted", Path.GetFileName(zipCopyInfo.ZipName)));
      return filesExtracted;
    }

    /// <summary>
    /// true if path resolves to baseDir or a location below it
    /// </summary>
    private static bool IsWithinDirectory(string baseDir, string path)
    {
      var separators = new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
      // Both paths are resolved to absolute form and stripped of trailing separators so that
      // "C:\Tmp\abc\" and "C:\Tmp\abc" compare equal.
      var fullBase = Path.GetFullPath(baseDir).TrimEnd(separators);
      var fullPath = Path.GetFullPath(path).TrimEnd(separators);
      // Appending a separator before StartsWith stops a sibling such as "C:\Tmp\abcd\x" from
      // matching base "C:\Tmp\abc". The comparison ignores case.
      return string.Equals(fullPath, fullBase, StringComparison.OrdinalIgnoreCase) ||
             fullPath.StartsWith(fullBase + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// deflate all archives, copies files into temp dir 
    /// </summary>
    private bool Deflate()
    {
      List<string> listFiles;

      // The first archive that fails to get a temp folder or to extract stops the loop with false,
      // and later archives are not processed.
      foreach (var zipInfo in this.ZipToInstall)
      {
        DoLog(string.Format("Starting deflating {0} archive(s)",m_zipsToInstall.Count));

        // Add only reserves a temp folder name, so the folder is created here. TempDirCreated
        // records that this installer owns it, and cleanup deletes only such folders.
        if (!Directory.Exists(zipInfo.TempDir))
        {
          FileUtils.CreateDirectory(zipInfo.TempDir, m_fileUtilsEventHandler);
          if (!Directory.Exists(zipInfo.TempDir))
          {
            return false;
          }
          zipInfo.TempDirCreated = true;
        }

        try
        {
          listFiles = Unzip(zipInfo);

          foreach (var file in listFiles)
          {
            var installFile = string.Empty;
            // The extracted file's place under TempDir decides its place under InstallDir. For
            // example, with InstallDir "D:\App\" a result of "sub" gives "D:\App\sub\a.txt", and
            // an empty result gives "D:\App\a.txt".
            var destSubDir = FileUtils.GetSubdirectory(zipInfo.TempDir, file);

            if (destSubDir != string.Empty)
            {
              installFile = zipInfo.InstallDir + destSubDir + "\\" + Path.GetFileName(file);
            }
            else
            {
              installFile = zipInfo.InstallDir + Path.GetFileName(file);
            }

            //copy files
            base.Add(file, installFile, zipInfo.ForceOverride,zipInfo.ForceDirectory);
          }
        }
        catch (Exception exp)
        {
          DoLog("Exception occurred during deflating\r\n", exp);
          return false;
        }
      }

      var totalUnzipped = GetUnzipCount(false);
      var totalFailed = GetUnzipCount(true);

      DoLog(string.Format("Archive(s) to extract: {0} succeeeded: {1} failed: {2}",
        m_zipsToInstall.Count, totalUnzipped, totalFailed));

      // True only when every archive is marked extracted. For example, with 3 archives of which 2
      // succeeded, 2 != 3 gives false.
      return totalUnzipped == m_zipsToInstall.Count ? true : false;
    }

    #region Overrides

    public override void Add(string[] zipFiles, string installDir, bool forceOverride,bool forceDirectory)
    {
      // An empty array also raises ArgumentNullException. If a later element fails validation, the
      // archives added before it stay in the list.
      if (zipFiles == null || zipFiles.Length == 0)
      {
        throw new ArgumentNullException("no zip files passed");
      }
      foreach (var zipFile in zipFiles)
      {
        Add(zipFile, installDir,forceOverride, forceDirectory);
      }
    }

    public override void Add(FileInfo[] zipFiles, string installDir, bool forceOverride,bool forceDirectory)
    {
      if (zipFiles == null || zipFiles.Length == 0)
      {
        throw new ArgumentNullException("no zip files passed");
      }

      foreach (var zipFile in zipFiles)
      {
        Add(zipFile.FullName, installDir, forceOverride,forceDirectory);
      }
    }

    public override void Add(string zipFileName, string installDir, bool forceOverride,bool forceDirectory)
    {
      // Both the archive path and the install directory must be non-empty, and the directory must
      // already exist.
      if (string.IsNullOrEmpty(zipFileName) || string.IsNullOrEmpty(installDir))
      {
        throw new ArgumentNullException("invalid parameter passed to AddZip");
      }

      if (!Directory.Exists(installDir))
      {
        throw new DirectoryNotFoundException("install directory not found: " + installDir);
      }

      // Gives installDir a trailing separator, which Deflate relies on when it appends subfolder
      // and file names.
      installDir = Path.Combine(installDir, " ").Trim();

      var fileInfo = new FileInfo(zipFileName);
      if (!fileInfo.Exists)
      {
        throw new FileNotFoundException("zip file not found: " + zipFileName);
      }

      //temporary directory to extract this zip file to
      var tempDir = Path.GetTempFileName();
      File.Delete(tempDir);
      //trailing slash
      tempDir = Path.Combine(tempDir, " ").Trim();

      //add to list
      var zinstall = new ZipCopyInfo(m_zipsToInstall.Count + 1, zipFileName, installDir, tempDir, forceOverride,forceDirectory);
      m_zipsToInstall.Add(zinstall);
    }

    public override bool Install(List<string> unzipFileList)
    {
      var success = false;

      // The base install and the source and temp cleanup in Purge run only when every archive
      // extracted.
      if (Deflate())
      {
        success = base.Install(unzipFileList);
        Purge();
      }
      else
      {
        //purge temp dir, must have been one that wasn't extracted
        foreach (var zipInfo in this.ZipToInstall)
        {
          if (zipInfo.TempDirCreated)
          {
            // On failure only the created temp folders are removed, through the forced delete.
            // Queued copies are not performed and success stays false.
            FileUtils.ForceDeleteDirectory(zipInfo.TempDir, m_fileUtilsEventHandler);
          }
        }
      }
      return success;
    }
    
    /// <summary>
    /// clear previous incidarion of installers
    /// </summary>
    public override void Reset()
    {
      base.Reset();
      // After the base state is reset, the archive list is emptied, so Count and the unzip counts
      // return to zero.
      this.m_zipsToInstall.Clear();
    }

    #endregion

    #region Public Properties

    public int Count
    {
      get
      {
        return m_zipsToInstall.Count;
      }
    }

    /// <summary>
    /// true if the install succeeded and no archive failed to extract
    /// </summary>
    public override bool Success
    {
      get
      {
        // Combines the base result with the extraction results, so one unextracted archive makes
        // the whole install report failure.
        return base.Success && GetUnzipCount(true) == 0 ? true : false;
      }
    }

    /// <summary>
    /// count of how many failed to extract
    /// </summary>
    public int CountUnzipFailed
    {
      get
      {
        return GetUnzipCount(true);
      }
    }

    /// <summary>
    /// count how many succedded to extract
    /// </summary>
    public int CountUnzipSucceeded
    {
      get
      {
        return GetUnzipCount(false);
      }
    }

    /// <summary>
    /// get a list of zip files to be installed
    /// </summary>
    public List<ZipCopyInfo> ZipToInstall
    {
      get
      {
        return m_zipsToInstall;
      }
    }

    #endregion

    #region Events

    /// <summary>
    /// event for extracting a zip file
    /// </summary>
    public event ZipExtractEventHandler ZipExtractEvent;

    #endregion

    #region Classes

    /// <summary>
    /// Class that represents a single zip install occurance 
    /// </summary>
    public class ZipCopyInfo
    {
      private int m_Id;
      private string m_zipName;
      private string m_installDir;
      private string m_tempDir;
      private int m_filesExtracted;
      private bool m_forceOverride;
      private bool m_forceDirectory;
      private bool m_extractSuccess;
      private string m_info;
      private bool m_tempDirCreated;

      /// <summary>
      /// Checks again that the archive exists. The tempDir passed by Add already ends with a
      /// separator.
      /// </summary>
      public ZipCopyInfo(int id, string zipName, string installDir, string tempDir, bool forceOverride, bool forceDirectory)
      {
        //validate
        if (!File.Exists(zipName))
        {
          throw new FileNotFoundException("Zip file doesn't exist: " + zipName);
        }

        m_Id = id;
        m_zipName = zipName;
        m_installDir = installDir;
        m_tempDir = tempDir;
        m_forceOverride = forceOverride;
        m_forceDirectory = forceDirectory;
        m_extractSuccess = false;
        m_filesExtracted = 0;
        m_info = string.Empty;
        m_tempDirCreated = false;
      }

      public int ID
      {
        get
        {
          return m_Id;
        }
      }

      public string ZipName
      {
        get
        {
          return m_zipName;
        }
      }

      public string InstallDir
      {
        get
        {
          return m_installDir;
        }
      }

      public string TempDir
      {
        get
        {
          return m_tempDir;
        }
      }

      /// <summary>
      /// force directory into relative structure
      /// </summary>
      public bool ForceDirectory
      {
        get
        {
          return m_forceDirectory;
        }
      }

      /// <summary>
      /// abitlity to override a file if already exists in a diff directory
      /// </summary>
      public bool ForceOverride
      {
        get
        {
          return m_forceOverride;
        }
      }

      /// <summary>
      /// true if temp dir created
      /// </summary>
      public bool TempDirCreated
      {
        get
        {
          return m_tempDirCreated;
        }
        set
        {
          m_tempDirCreated = value;
        }
      }

      /// <summary>
      /// sucessfull extract
      /// </summary>
      public bool ExtractSuccess
      {
        get
        {
          return m_extractSuccess;
        }
        set
        {
          m_extractSuccess = value;
        }
      }

      /// <summary>
      /// user info
      /// </summary>
      public string Info
      {
        get
        {
          return m_info;
        }
        set
        {
          m_info = value;
        }
      }

      /// <summary>
      ///  count of how many files deflateds
      /// </summary>
      public int FilesExtracted
      {
        get
        {
          return m_filesExtracted;
        }
        set
        {
          m_filesExtracted = value;
        }
      }

    }

    /// <summary>
    /// Progress data for one extracted file. AllExtracted takes the archive's ExtractSuccess at the
    /// moment the event is raised.
    /// </summary>
    public class ZipExtractEventArgs : System.EventArgs
    {
      private int m_zipPos;
      private int m_totalZipCount;
      private string m_zipName;
      private string m_extractedFileName;
      private bool m_allExtracted;
      private string m_info;

      public ZipExtractEventArgs(int zipPos, int totalZipCount, string zipName, string extractedFileName,bool allExtracted,string info)
      {
        m_zipPos = zipPos;
        m_totalZipCount = totalZipCount;
        m_zipName = zipName;
        m_extractedFileName = extractedFileName;
        m_allExtracted = allExtracted;
        m_info = info;
      }

      /// <summary>
      /// summary/info from the install
      /// </summary>
      public string Info
      {
        get
        {
          return m_info;
        }
      }

      /// <summary>
      /// name of the zip file being deflated
      /// </summary>
      public string ZipName
      {
        get
        {
          return m_zipName;
        }
      }

      /// <summary>
      /// name of file being deflated
      /// </summary>
      public string ExtractedFileName
      {
        get
        {
          return m_extractedFileName;
        }
      }

      /// <summary>
      /// archives being processed
      /// </summary>
      public int TotalZipCount
      {
        get
        {
          return m_totalZipCount;
        }
      }

      /// <summary>
      /// position of archive being deflated
      /// </summary>
      public int ZipPos
      {
        get
        {
          return m_zipPos;
        }
      }
      /// <summary>
      /// did the deflation occur with success
      /// </summary>
      public bool AllExtracted
      {
        get
        {
          return m_allExtracted;
        }
      }
    }
    #endregion
  }
}
