using System;
using System.Collections.Generic;
using System.IO;
using Rendazo.Plugin;

namespace Rendazo.LansaLin
{
	/// <summary>
	/// Helper class to copy a list of files from their source to destination.
	/// </summary>
	/// <remarks>
	/// I don't knwo if the existing setup can do this. Nonetheless I needed this and could not
	/// find an existingapproach. This could be wrong, but I could not find a built in interface for this.
	/// In any case this satisfies our needs.
	/// </remarks>
	public class FileInstaller
	{
		/// <summary>
		/// class to hold info about copying one file
		/// </summary>
		public class FileCopyInfo
		{
			#region member variables

			/// <summary>
			/// Fixed at construction: ID, source, destination and the force flags. Copied, Error
			/// and Info are status set during DoInstall.
			/// </summary>
			int m_id;
			string m_source;
			bool m_copied;
			string m_destination;
			bool m_forceOverride;
			bool m_forceDirectory;
			bool m_error;
			string m_info;

			#endregion

			
			#region constructors

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="id"></param>
            /// <param name="source"></param>
            /// <param name="destination"></param>
            public FileCopyInfo(int id, string source, string destination) : this(id, source, destination, false, false)
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="id"></param>
            /// <param name="source"></param>
            /// <param name="destination"></param>
            /// <param name="forceOverride"></param>
            public FileCopyInfo(int id, string source, string destination, bool forceOverride) : this(id, source, destination, forceOverride, false)
            {
            }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="id">a unique id</param>
            /// <param name="source">the full path to the source file</param>
            /// <param name="destination">the full path to the destination file. 
            /// If the path is not terminated by the directory separator 
            /// the last item will be regarded as the target file</param>
            /// <param name="forceOverride">override the file/directory (true)</param>
            /// <param name="forceDirectory">only valid if a directory name has been passed. If true create 
            /// the directory. Please use this with care, as you can can potentially create
            /// a lot of directories. If false, throw an exception if the directory is not
            /// found.</param>
            public FileCopyInfo(int id, string source, string destination, bool forceOverride, bool forceDirectory)
			{
                //check if we have an existing source file.
                if (!File.Exists(source))
                    throw new FileNotFoundException("Source file doesn't exist: " + source);

				m_id = id;
				// Every entry starts out as failed, and only DoInstall clears the flag. Entries
				// never reached, for example after a cancel or an early exception, still count as
				// failed in GetFileCount and Success.
				m_error = true;
				m_info = string.Empty;
				m_copied = false;	
				m_forceOverride = forceOverride;
                m_forceDirectory = forceDirectory;


                //the member variables will hold the values
                m_source = source;
                m_destination = destination;

			}

			#endregion
 
			
			#region properties

			/// <summary>
			/// gets the ID
			/// </summary>
			public int ID
			{
				get { return m_id; }
			}
			
			/// <summary>
			/// gets the source file
			/// </summary>
			public string Source
			{
				get { return m_source; }
			}

			/// <summary>
			/// gets the destination file
			/// </summary>
			public string Destination
			{
				get { return m_destination; }
			}

			/// <summary>
			/// Do we force override the target
			/// </summary>
			public bool ForceOverride
			{
				get { return m_forceOverride; }
			}

			/// <summary>
			/// If true and the target directory doesn't exist,
			/// then create the directory.
			/// </summary>
			public bool ForceDirectory
			{
				get { return m_forceDirectory; }
			}

			/// <summary>
			/// Gets or sets if the filehas been copied.
			/// </summary>
			public bool Copied
			{
				get { return m_copied; }
				set { m_copied = value; }
			}

			/// <summary>
			/// gets or sets if we have an error
			/// </summary>
			public bool Error
			{
				get { return m_error; }
				set { m_error = value; }
			}

            /// <summary>
            /// gets or sets the info about a failed copy
            /// </summary>
            public string Info
            {
                get { return m_info; }
                set { m_info = value; }
            }


			#endregion
 
		}

		/// <summary>
		/// class to hold info about copying one file
		/// </summary>
		public class FileCopyEventArgs : EventArgs
		{
			#region member variables

			int m_filePos;
			int m_totalFileCount;
			string m_sourceFile;
			bool m_copied;
			string m_destinationFile;
			bool m_error;
			string m_info;

			#endregion


			#region constructors

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="filePos"></param>
            /// <param name="totalFileCount"></param>
            /// <param name="destinationFile"></param>
            /// <param name="sourceFile"></param>
            /// <param name="copied"></param>
            /// <param name="error"></param>
            /// <param name="info"></param>
			public FileCopyEventArgs(int filePos, int totalFileCount, string sourceFile, string destinationFile,
					bool copied, bool error, string info)
			{
				this.m_filePos = filePos;
				this.m_totalFileCount = totalFileCount;
				this.m_sourceFile = sourceFile;
				this.m_destinationFile = destinationFile;
				this.m_copied = copied;
				this.m_error = error;
				this.m_info = info;
			}

			#endregion


			#region properties

			/// <summary>
			/// Gets the file position
			/// </summary>
			public int FilePos
			{
				get { return m_filePos; }
			}

			/// <summary>
			/// gets the file count
			/// </summary>
			public int TotalFileCount
			{
				get { return m_totalFileCount; }
			}

			/// <summary>
			/// gets the source file
			/// </summary>
			public string SourceFile
			{
				get { return m_sourceFile; }
			}

			/// <summary>
			/// gets the destination file
			/// </summary>
			public string DestinationFile
			{
				get { return m_destinationFile; }
			}

			/// <summary>
			/// true if the file is copied successfully
			/// </summary>
			public bool Copied
			{
				get { return m_copied; }
			}

			/// <summary>
			/// true if there has been an error
			/// </summary>
			public bool Error
			{
				get { return m_error; }
			}

			/// <summary>
			/// info about a failed copyactivity
			/// </summary>
			public string Info
			{
				get { return m_info; }
			}

			#endregion


		}

		#region delegate

		/// <summary>
		/// delegate for <see cref="FileCopyEvent"/>
		/// </summary>
		public delegate void FileCopyEventHandler(object sender, FileCopyEventArgs e);

		#endregion

		#region member variables

		/// <summary>Raise cancel</summary>
		protected bool m_copyCancelled;
        /// <summary>collection of files that needs to be installed.</summary>
        protected List<FileCopyInfo> m_filesToInstall;
        /// <summary>Should we raise exceptions when an error occurs.</summary>
		protected bool m_raiseExceptionOnError = true;
		private bool m_overrideExistingFiles = true;
		/// <summary>log writer.</summary>
		protected ILogWriter m_logwriter;
        /// <summary>Eventhandler used when file check/copy has been performed</summary>
		protected FileUtils.FileUtilsEventHandler m_fileUtilsEventHandler;
        /// <summary>The real event</summary>
        private FileCopyEventHandler FileCopyInfoEvent;

		#endregion

		#region constructors

        /// <summary>
        /// Constructor.
        /// </summary>
		public FileInstaller()
		{
			m_filesToInstall = new List<FileCopyInfo>();
            // A single delegate instance is reused for every FileUtils call so that their messages
            // go through DoLog.
            m_fileUtilsEventHandler = new FileUtils.FileUtilsEventHandler(FileUtilsEventHandler);
		}

		#endregion


		#region functions

        /// <summary>
        /// Method to log output from the file utility functions.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void FileUtilsEventHandler(object sender, FileUtils.FileUtilsEventArgs e)
        {
            if (e.Status != FileUtils.OperationStatus.Exception)
            {
                // For example, a message with status Done is logged as "message [Done]". Exception
                // messages are logged without the status suffix.
                string status = Enum.GetName(typeof(FileUtils.OperationStatus), e.Status);
                DoLog(string.Format("{0} [{1}]", e.Message, status));
            }
            else
                DoLog(e.Message);

        }

        /// <summary>
        /// Virtual function to delete the source files once install is done. Can be overridden.
        /// </summary>
		protected virtual void DeleteSourceFiles()
		{

			if (m_filesToInstall.Count > 0)
			{
				string[] fileNames = new string[m_filesToInstall.Count];
				for (int i = 0; i < m_filesToInstall.Count; i++)
				{
					fileNames[i] = m_filesToInstall[i].Source;
				}
                // Every source in the list is passed, whether its copy succeeded, was skipped or
                // failed.
                FileUtils.DeleteFiles(fileNames, true, false, m_fileUtilsEventHandler);
            }
		}

		/// <summary>
		/// help function to get number of files failed/copied
		/// </summary>
		/// <param name="failed"></param>
		/// <returns></returns>
        private int GetFileCount(bool failed)
		{
			int count = 0;
            
			// One pass per call, so Install's summary walks the list twice.
			foreach (FileCopyInfo info in m_filesToInstall)
			{
				if (failed)
				{
					// Counting Error rather than Copied makes skipped files count as succeeded.
					if (info.Error)
						count++;
				}
				else
				{
					if (!info.Error)
						count++;
				}
			}
            
			return count;
		}

		/// <summary>
		/// Check if the target file already exists, and the source 
		/// file is newer. Also check the version.
		/// </summary>
		/// <param name="fileCopyInfo"></param>
		/// <returns>true if the source file version is greater or the associate time is newer.</returns>
		private bool CheckFileTimeAndVersion(FileCopyInfo fileCopyInfo)
		{
		
			try 
            {
				// A file without a version resource reports all parts as 0. Two such files get
				// equal weights and fall through to the write-time comparison.
				System.Diagnostics.FileVersionInfo sourceVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(fileCopyInfo.Source);
				System.Diagnostics.FileVersionInfo destVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(fileCopyInfo.Destination);
				
				// The weight is used to ensure that we can compare 
				// individual version parts thesee a can be any interger number from 0->infinity
				Version sourceVersionWeigth = new Version(sourceVersionInfo.FileMajorPart,
					sourceVersionInfo.FileMinorPart,
					sourceVersionInfo.FileBuildPart,
					sourceVersionInfo.FilePrivatePart);

				Version destVersionWeigth = new Version(destVersionInfo.FileMajorPart,
					destVersionInfo.FileMinorPart,
					destVersionInfo.FileBuildPart,
					destVersionInfo.FilePrivatePart);

                // hvis source version er højere end destination version er det selvsagt
                // at vi kopierer
                if (sourceVersionWeigth == destVersionWeigth)
				{
					// The comparison is strict, so equal write times leave the destination
					// untouched.
					FileInfo fileInfoSource = new FileInfo(fileCopyInfo.Source);
					FileInfo fileInfoDest = new FileInfo(fileCopyInfo.Destination);

                    //if source is newer return true, else false
                    return fileInfoSource.LastWriteTime > fileInfoDest.LastWriteTime;
				}

                // else we return the version comparison.
				return sourceVersionWeigth > destVersionWeigth;
			}
				// catch all
			catch (Exception ex) 
			{
				fileCopyInfo.Error = true;
				fileCopyInfo.Info = ex.Message;

				// DoEvent can throw here when RaiseExceptionOnError is set, so the DoLog below
				// only runs when exceptions are off.
				DoEvent(fileCopyInfo);
				DoLog(fileCopyInfo);
				return false;
			}

		}

		/// <summary>
		/// do the actual install.
		/// All files are copied the operation will 
		/// generate a <see cref="FileCopyEvent"/>  
		/// for each file copied.
		/// </summary>
		/// <param name="unzipFileList"></param>
		private void DoInstall(List<string> unzipFileList)
		{
			FileCopyInfo info; 
			bool toBeCopied = true;

			DoLog(string.Format("Starting installing {0} file(s)", m_filesToInstall.Count));

			//copy the files one by one.
			for (int i = 0; i < m_filesToInstall.Count; i++)
			{
				// check if we should stop
				if (m_copyCancelled)
					return;

				// get the next file.
				info = (FileCopyInfo) m_filesToInstall[i];

                //check for existence of source file
                if (!File.Exists(info.Source))
                {
                    info.Error = true;
                    info.Info = "source file not found";
                    // This throw bypasses RaiseExceptionOnError and raises no event for the file.
                    // It always ends the whole install, and Install returns false.
                    throw new FileNotFoundException("source file not found: " + info.Source);
                }

				// weather or not we need to copy.
				info.Error = false;
				toBeCopied = (!File.Exists(info.Destination)) ||
					(File.Exists(info.Destination) && (info.ForceOverride || CheckFileTimeAndVersion(info)));

				if (toBeCopied)
				{
					if (File.Exists(info.Destination))
					{
						FileAttributes atts = File.GetAttributes(info.Destination);

						if ((atts & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
						{
							// The ReadOnly bit is known to be set here, so XOR clears it.
							// File.Copy with overwrite fails on a read-only destination.
							File.SetAttributes(info.Destination, atts ^ FileAttributes.ReadOnly);
						}
					}
					
					try 
                    {

                        // build destination path
                        string strToDir = Path.GetDirectoryName(info.Destination);

                        // create directory if not exist
                        if (!Directory.Exists(strToDir) && info.ForceDirectory)
                            FileUtils.ForceDirectory(strToDir, m_fileUtilsEventHandler);
                        
                        // copy the file - if already exists override
                        File.Copy(info.Source, info.Destination, true);

                        // set status fields
                        info.Copied = File.Exists(info.Destination);
						// Success is judged by the destination existing after the copy, not by
						// File.Copy alone.
						info.Error = !info.Copied;

						
						if (info.Copied) 
                        {
							// Both copied and skipped destinations go into unzipFileList. Failed
							// ones never do.
							unzipFileList.Add(info.Destination);
							info.Info = string.Format("file successfully copied from {0} to {1}", info.Source, info.Destination);
						}
						else
							info.Info = string.Format("error copying file from {0} to {1}", info.Source, info.Destination);

					}
					catch (Exception ex) 
					{
						info.Error = true;
						info.Info = ex.Message;
					}

					// always raise event an log.
					DoEvent(info);
					DoLog(info);
				} 
				else if (!info.Error)
				{
					// always raise event an log.
					unzipFileList.Add(info.Destination);

					// A skipped file counts as a success in the totals.
					info.Error = false;
					info.Info = string.Format("destination file {0} already exists", info.Destination);
					DoEvent(info);
					DoLog(info);

				}
	

			}
		}

		/// <summary>
		/// Log info about an exception
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="e"></param>
        protected void DoLog(string msg, Exception e)
		{
			if (m_logwriter != null)
			{
				if (msg != string.Empty)
					m_logwriter.Write(msg);

				// The exception goes to the log writer even when msg is empty.
				m_logwriter.Write(e, true, true);
			}
		}

		/// <summary>
		/// log an info message
		/// </summary>
		/// <param name="msg"></param>
		protected void DoLog(string msg)
		{
			if (m_logwriter != null)
			{
				m_logwriter.Write(msg);
			}
		}

		/// <summary>
		/// Log info about a <see cref="FileCopyInfo"/> object
		/// </summary>
		/// <param name="copyInfo"></param>
		private void DoLog(FileCopyInfo copyInfo)
		{
			if (m_logwriter != null)
			{
				// ID and list size give lines like "Copy file: #3 of 10".
				m_logwriter.Write(string.Format("Copy file: #{0} of {1} '{2}' to '{3}' copied: [{4}] error: [{5}] info: {6}",
					copyInfo.ID, m_filesToInstall.Count, copyInfo.Source, copyInfo.Destination, copyInfo.Copied, copyInfo.Error, copyInfo.Info));
			}
		}


		/// <summary>
		/// Raise <see cref="FileCopyEvent"/> event
		/// </summary>
		/// <param name="copyInfo"></param>
		protected void DoEvent(FileCopyInfo copyInfo)
		{
			if (FileCopyInfoEvent != null)
			{
				// FilePos in the event carries the entry's 1-based ID, not a loop index.
				FileCopyEventArgs args = new FileCopyEventArgs(copyInfo.ID, m_filesToInstall.Count,
					copyInfo.Source, copyInfo.Destination, copyInfo.Copied, copyInfo.Error, copyInfo.Info);

				FileCopyInfoEvent(this, args);
			}

            // With RaiseExceptionOnError set, a failed entry throws only after its event has been
            // raised. The caller's DoLog for that entry is then skipped and the remaining files
            // are not processed. Install catches the exception and returns false.
            if (copyInfo.Error && m_raiseExceptionOnError)
            {
                throw new InvalidOperationException(copyInfo.Info);
            }
		}


        /// <summary>
        /// resets the installer. Clears the file collection and resets the cancel flag
        /// </summary>
		public virtual void Reset()
		{
			// Reset is the only place the cancel flag is cleared. After Cancel, every later
			// Install returns without copying until Reset is called.
			m_copyCancelled = false;
			m_filesToInstall.Clear();
		}

        /// <summary>
        /// Cancels the install.
        /// </summary>
        public virtual void Cancel()
        {
            m_copyCancelled = true;
        }

		/// <summary>
		/// copy all files to it's destination
		/// </summary>
		/// <returns>true of success, else false</returns>
		public virtual bool Install(List<string> unzipFileList)
		{

            // do the install
			try 
			{
				// Any exception escaping DoInstall is logged here and turns into a false return.
				// The summary line below is then not written.
				DoInstall(unzipFileList);
			}
			catch (Exception e) 
			{
				DoLog("Exception occured during install", e);
				return false;
			}

			// log if not already logged
			DoLog(string.Format("File(s) to install: {0} succeeded: {1} failed: {2}",
					m_filesToInstall.Count,
					this.GetFileCount(false),
					this.GetFileCount(true)));

			// return the status
			return this.Success;

		}

        /// <summary>
		/// Add file(s) to the install list.
		/// </summary>
		/// <param name="sourceFile"></param>
		/// <param name="destinationFile"></param>
		/// <param name="forceOverride"></param>
        /// <param name="forceDirectory"></param>
        public virtual void Add(string sourceFile, string destinationFile, bool forceOverride, bool forceDirectory)
		{
			
			// create file and add to list
			FileCopyInfo copyInfo = new FileCopyInfo(m_filesToInstall.Count + 1, sourceFile, destinationFile, forceOverride, forceDirectory);
			// The ID was taken as Count + 1 before this add, so entries are numbered 1, 2, 3 in
			// list order. After Reset the numbering starts again at 1.
			m_filesToInstall.Add(copyInfo);
		}

		/// <summary>
		///  Add file(s) to the install list.
		/// </summary>
        /// <param name="sourceFiles"></param>
        /// <param name="destinationDir"></param>
        /// <param name="forceOverride"></param>
        /// <param name="forceDirectory"></param>
        public virtual void Add(string[] sourceFiles, string destinationDir, bool forceOverride, bool forceDirectory)
		{
            // The destination folder must already exist, and it is the direct parent of every
            // entry added here. So ForceDirectory never causes a folder to be created for entries
            // added through this overload.
            if (!Directory.Exists(destinationDir))
                throw new DirectoryNotFoundException("Destination directory does not exist: " + destinationDir);
			
            // add '\' to destination dir if missing
            if (destinationDir[destinationDir.Length - 1] != '\\')
                destinationDir += '\\';

			// This check runs after the directory check, so a missing directory is reported even
			// when no files are passed.
			if (sourceFiles.Length == 0)
				throw new ArgumentException("No source files passed");
		
			FileCopyInfo copyInfo;
            FileInfo fileInfo;
			foreach (string sourceFile in sourceFiles)
			{
                // The FileCopyInfo constructor throws for a missing source. Entries added earlier
                // in this loop stay in the list.
                fileInfo = new FileInfo(sourceFile);
                copyInfo = new FileCopyInfo(m_filesToInstall.Count + 1, sourceFile, destinationDir + fileInfo.Name,
					forceOverride, forceDirectory);

				m_filesToInstall.Add(copyInfo);
			}
		}

        /// <summary>
		///  Add file(s) to the install list.
		/// </summary>
        /// <param name="sourceFiles"></param>
        /// <param name="destinationDir"></param>
        /// <param name="forceOverride"></param>
        /// <param name="forceDirectory"></param>
        public virtual void Add(FileInfo[] sourceFiles, string destinationDir, bool forceOverride, bool forceDirectory)
        {
            // Same rules as the string[] overload: the folder must exist and gets a trailing
            // backslash.
            if (!Directory.Exists(destinationDir))
                throw new DirectoryNotFoundException("Destination directory does not exist: " + destinationDir);

            // add '\' to destination dir if missing
            if (destinationDir[destinationDir.Length - 1] != '\\')
                destinationDir += '\\';

            if (sourceFiles.Length == 0)
                throw new ArgumentException("No source files passed");
			
			FileCopyInfo copyInfo;
			foreach (FileInfo sourceFileInfo in sourceFiles)
			{
				// FullName is stored as the source, so relative paths are resolved at the time of
				// adding.
				copyInfo = new FileCopyInfo(m_filesToInstall.Count + 1, sourceFileInfo.FullName, destinationDir + sourceFileInfo.Name,
					forceOverride, forceDirectory);

				m_filesToInstall.Add(copyInfo);
			}
		}

		#endregion


		#region properties

		/// <summary>
		/// true if installing went according to plan
		/// </summary>
		public virtual bool Success
		{
			// True for an empty list, since nothing can be marked as failed.
			get { return GetFileCount(true) == 0; }
		}

        /// <summary>
        /// true if installation operation has been cancelled.
        /// </summary>
        public bool Cancelled
        {
            get { return m_copyCancelled; }
        }

        /// <summary>
        /// Get number of files failed
        /// </summary>
        public int CountFilesFailed
        {
            get { return GetFileCount(true); }
        }

        /// <summary>
        /// Get number of files succeeeded
        /// </summary>
        public int CountFilesSucceeded
        {
            get { return GetFileCount(false); }
        }

        /// <summary>
		/// gets or sets logwriter
		/// </summary>
		public ILogWriter LogWriter
		{
			get { return m_logwriter; }
			set { m_logwriter = value; }
		}

		/// <summary>
		/// should we raise exception or not (default = true)
		/// </summary>
		public bool RaiseExceptionOnError
		{
			get { return m_raiseExceptionOnError; }
			set { m_raiseExceptionOnError = value; }
		}

		/// <summary>
		/// Should existing files be overriden (default = true)
		/// </summary>
		public bool OverrideExistingFiles
		{
			get { return m_overrideExistingFiles; }
			set { m_overrideExistingFiles = value; }
		}

        /// <summary>
        /// Gets Files to Install
        /// </summary>
        public List<FileCopyInfo> FilesToInstall
        {
            get { return m_filesToInstall; }
        }


        #endregion



		#region events

		/// <summary>
		/// Event that gets raised when copying one file
		/// </summary>
		public event FileCopyEventHandler FileCopyEvent
		{
			add
			{
				// Adding and removing handlers are serialized on this instance.
				lock(this) 
				{
					FileCopyInfoEvent += value;
				}
			}
			remove
			{
				
				lock(this) 
				{
					FileCopyInfoEvent -= value;
				}
			}
		}

		#endregion
		
	}
}
