using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WinApi = Rendazo.LansaLin.WinApi;
namespace Rendazo.Plugin
{
    /// <summary>
    /// util class for files and directories
    /// builds Exceptions for all possible error cases
    /// </summary>
    public static partial class FileUtils
    {
        #region local error stuff
        /// <summary>
        /// Shared by every method and every thread. m_lastError holds the text of the latest
        /// failure, whether it came from an exception or from a DoEvent call with a non-success
        /// status. m_lastException holds only the latest exception passed to SetLastError, and only
        /// CanWriteToTarget clears it. Neither field is reset by a successful call, so LastError
        /// can still report a failure from an earlier, unrelated call.
        /// </summary>
        private static string m_lastError;
        private static Exception m_lastException;
        #endregion

        /// <summary>
        /// log writer used for log entries
        /// </summary>
        public static LogWriter LogWriter;

        #region public events definitions
        /// <summary>
        /// event arguments - created for public events to contain more than 
        /// a string
        /// </summary>
        public class FileUtilsEventArgs : EventArgs
        {
            /// <summary>
            /// Initializes a new instance of the FileUtilsEventArgs class
            /// </summary>
            /// <param name="message"></param>
            public FileUtilsEventArgs(string message, OperationStatus status)
            {
                // Both values are fixed at construction and exposed only through read-only
                // properties, so one handler of a multicast callBack cannot change what later
                // handlers of the same call see.
                m_message = message;
                m_status = status;
            }
            /// <summary>
            /// field for message property
            /// </summary>
            private string m_message;
            public string Message
            {
                get { return m_message; }
            }
            /// <summary>
            /// field for status property
            /// </summary>
            private OperationStatus m_status;

            public OperationStatus Status
            {
                get { return m_status; }
            }
        }

        /// <summary>
        /// Signature of the optional callBack parameter taken by many methods. DoEvent passes the
        /// fixed string "FileUtilsClass" as sender because the class is static and has no instance
        /// to pass. Handlers run synchronously on the calling thread, so the file operation waits
        /// until they return.
        /// </summary>
        public delegate void FileUtilsEventHandler(object sender,FileUtilsEventArgs e);
        #endregion

        /// <summary>
        /// Define file copy criteria
        /// <remarks>
        /// FILE_COPY_ALLWAYS       : Overwrite files ignoring any criteria 
        /// FILE_COPY_GREATER       : Overwrite files with greater version number
        /// FILE_COPY_LOWER         : Overwrite files with lower version number
        /// FILE_COPY_EQUAL:        : Overwrite files with same version number
        /// FILE_COPY_GREATER_OR_EQUAL:  Overwrite files with same or greater version number
        /// FILE_COPY_LOWER_OR_EQUAL:    Equals Copy Allways
        /// FILE_COPY_NOT_EQUAL     : Overwrite files with different version number
        /// 
        /// Interpretation of file version / last modified date :
        /// FileVersion exists / FileVersion exists   : greater or less by version number
        /// FileVersion missing / FileVersion missing : greater or less by last modified date
        /// FileVersion exists / FileVersion missing  : Always overwrite
        /// FileVersion missing / FileVersion exists  : Never overwrite
        /// </remarks>
        /// </summary>
        public enum FileCopyEnum
        {
            /// <summary>
            /// Overwrite files ignoring any criteria 
            /// </summary>
            FILE_COPY_ALLWAYS = 0,
            /// <summary>
            /// Overwrite files with greater version number
            /// </summary>
            FILE_COPY_GREATER = 1,
            /// <summary>
            /// Overwrite files with lower version number
            /// </summary>
            FILE_COPY_LOWER = 2,
            /// <summary>
            /// Overwrite files with same version number
            /// </summary>
            FILE_COPY_EQUAL = 3,
            /// <summary>
            /// Overwrite files with same or greater version number
            /// </summary>
            FILE_COPY_GREATER_OR_EQUAL = 4,
            /// <summary>
            /// Equals Copy Allways
            /// </summary>
            FILE_COPY_LOWER_OR_EQUAL = 5,
            /// <summary>
            /// Overwrite files with different version number
            /// </summary>
            FILE_COPY_NOT_EQUAL = 6,
            /// <summary>
            /// Has no case in either comparison switch of CopyFileWithVersionCheck, and the
            /// mixed-version branch tests for it explicitly, so an existing target is never
            /// overwritten under this value. A target that does not exist yet is still copied.
            /// </summary>
            FILE_COPY_NEVER = 7,
        }

        /// <summary>
        /// Zero means success and each failure has its own negative value, so callers test against
        /// FILE_ERROR_NOTHING. Some codes also serve as starting values that stay when a branch is
        /// not taken. For example, WriteTextFile returns FILE_ERROR_FILE_EXIST when the file is
        /// there and doOverride is false.
        /// </summary>
        public enum FileError
        {
            FILE_ERROR_NOTHING = 0,
            FILE_ERROR_FILE_NOT_EXIST = -1,
            FILE_ERROR_FILE_EXIST = -2,
            FILE_ERROR_DIR_NOT_EXIST = -3,
            FILE_ERROR_DIR_EXIST = -4,
            FILE_ERROR_DIR_NOT_EMPTY = -5,
            FILE_ERROR_DIR_CREATE = -6,
            FILE_ERROR_DIR_DELETE = -7,
            FILE_ERROR_BASE64_DECODE = -8,
            FILE_ERROR_BASE64_ENCODE = -9,
            FILE_ERROR_READ_FILE = -10,
            FILE_ERROR_WRITE_FILE = -11,
            FILE_ERROR_DIFFERENT_TYPES = -12,
            FILE_ERROR_CHANGE_ATTRIB = -13,
            FILE_ERROR_COPY_FILE = -14,
            FILE_ERROR_COPY_CRITERIA = -15,
            FILE_ERROR_INVALID_PARAMTER = -16,
            FILE_ERROR_EXCEPTION = -17,
            FILE_ERROR_MASS_COPY = -18,
            FILE_ERROR_UNKNOWN = -19
        }
        /// <summary>
        /// DoEvent logs Succeeded with a status prefix and routes Failed and Exception to
        /// SetLastError, so only the two failure states change LastError.
        /// </summary>
        public enum OperationStatus
        {
            Succeeded = 0,
            Failed = 1,
            Exception = 2
        }

        #region private text file writing functions
        /// <summary>
        /// writes Log messages
        /// </summary>
        /// <param name="msg"></param>
        private static void WriteLog(string msg)
        {
            // Logging is optional. With no LogWriter assigned the message is dropped without
            // error, while SetLastError still keeps the text in m_lastError.
            if (LogWriter != null)
            {
                LogWriter.Write(msg);
            }
        }
        /// <summary>
        /// sets last error property of FileUtils
        /// writes log entry
        /// </summary>
        /// <param name="msg"></param>
        private static void SetLastError(string msg)
        {
            // Replaces the previous text rather than appending to it, so only the most recent
            // failure survives. m_lastException is not touched here, so after a text-only error it
            // can still point at an older exception.
            m_lastError = msg;
            //write log entry for last error
            WriteLog(msg);
        }
        private static void SetLastError(Exception ex)
        {
            // The exception object is stored so that CanWriteToTarget can check its type and
            // TargetSite afterwards. Only the message, without the stack trace, goes to the log.
            m_lastException = ex;
            m_lastError = ex.Message;
            //write log entry for last error
            WriteLog(m_lastError);
        }
        #endregion text file writing functions
        #region file utils
        #region static .ctor
        static FileUtils()
        {
        }
        #endregion

        #region miscellaneous wrappers ""

        #region internal call back event implementations
        /// <summary>
        /// file util event
        /// </summary>
        private static void DoEvent(string msg, OperationStatus status, FileUtilsEventHandler callBack)
        {
            // The callback, when given, runs before the error bookkeeping. Failed and Exception
            // messages then go to SetLastError even when nobody subscribed, so a missing file
            // reported by DoDeleteFile still updates LastError. Success messages are only logged,
            // with a prefix such as "Succeeded: Deleting file ...".
            if (callBack != null)
            {
                //we have some event subscribed
                FileUtilsEventArgs e = new FileUtilsEventArgs(msg, status);
                callBack("FileUtilsClass", e);
            }
            //alwayse write last error
            if (status != OperationStatus.Succeeded)
            {
                SetLastError(msg); 
            }
            else
            {
                WriteLog(status.ToString() + ": " + msg);
            }
        }
        #endregion


        /// <summary>
        /// Reads a stream to its end into one exactly sized array without knowing the length in
        /// advance. The buffer starts at initialLength and doubles whenever it fills and a probe
        /// byte shows that more data follows. The last step trims the result to the bytes actually
        /// read.
        /// </summary>
        private static byte[] LoadFromStream(System.IO.Stream stream, int initialLength)
        {
            // If we've been passed an unhelpful initial length, just
            // use 32K.
            if (initialLength < 1)
            {
                // LoadBinFile passes 0 here, so every file read starts with this size and grows by
                // doubling once it is larger.
                initialLength = 32768;
            }

            byte[] buffer = new byte[initialLength];
            int read = 0;

            int chunk;
            // Read may return fewer bytes than requested. The loop ends only when Read returns 0,
            // so partial reads simply accumulate at offset read.
            while ((chunk = stream.Read(buffer, read, buffer.Length - read)) > 0)
            {
                read += chunk;

                // If we've reached the end of our buffer, check to see if there's
                // any more information.
                if (read == buffer.Length)
                {
                    // A full buffer does not prove the stream has ended, so one probe byte is
                    // read. For a stream of exactly 32768 bytes the probe returns -1 and the full
                    // buffer is returned as is, without the trimming copy at the end.
                    int nextByte = stream.ReadByte();

                    // End of stream? If so, we're done, so return.
                    if (nextByte == -1)
                    {
                        return buffer;
                    }
                    // Nope. Resize the buffer, put in the byte we've just
                    // read, and continue.
                    byte[] newBuffer = new byte[buffer.Length * 2];
                    // copy   buffer in
                    System.Array.Copy(buffer, newBuffer, buffer.Length);
                    // put in extra byte 
                    newBuffer[read] = ((byte)nextByte);
                    // use as buffer 
                    buffer = newBuffer;
                    // increment counter
                    read++;
                }
            }
            // Buffer is now too big. Shrink it.
            // create buffer on just read bytes 
            byte[] ret = new byte[read];
            // copy buffer into ret buffer 
            System.Array.Copy(buffer, ret, read);
            // For a 40000 byte stream, the first buffer fills at 32768 bytes. The probe byte goes
            // to index 32768 of a new 65536 byte buffer, the remaining 7231 bytes follow it, and
            // ret is trimmed to 40000 bytes. An empty stream gives a zero-length array.
            return ret;
        }
        #region AssocQueryString
        /// <summary>
        /// Flag values for the shell AssocQueryString call; as a [Flags] enum they can be combined
        /// with OR. Init_ByExeName and Open_ByExeName share the value 2, so either name selects the
        /// same bit.
        /// </summary>
        [Flags]
        public enum AssocF
        {
            Init_NoRemapCLSID = 0x1,
            Init_ByExeName = 0x2,
            Open_ByExeName = 0x2,
            Init_DefaultToStar = 0x4,
            Init_DefaultToFolder = 0x8,
            NoUserSettings = 0x10,
            NoTruncate = 0x20,
            Verify = 0x40,
            RemapRunDll = 0x80,
            NoFixUps = 0x100,
            IgnoreBaseClass = 0x200
        }
        /// <summary>
        /// Values start at 1 and rise by one per member, so Executable is 2. Only the integer
        /// reaches AssocQueryString, so the members must keep this order and numbering.
        /// </summary>
        public enum AssocStr
        {
            Command = 1,
            Executable,
            FriendlyDocName,
            FriendlyAppName,
            NoOpen,
            ShellNewValue,
            DDECommand,
            DDEIfExec,
            DDEApplication,
            DDETopic
        }

        /// <summary>
        /// CharSet.Auto selects the Unicode entry point on current Windows, so the StringBuilder
        /// capacity and pcchOut count characters, not bytes. The uint return value is the call's
        /// HRESULT.
        /// </summary>
        [DllImport("Shlwapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint AssocQueryString(
           AssocF flags,
           AssocStr str,
           string pszAssoc,
           string pszExtra,
           [Out] StringBuilder pszOut,
           [In][Out] ref uint pcchOut
        );
        #endregion

        /// <summary>
        /// Uses a two-pass call. The first call passes a null buffer so that the API only reports
        /// the needed length in pcchOut, and the second fills a StringBuilder of that capacity.
        /// doctype is the association key handed to the shell, such as an extension like ".txt".
        /// AssocF.Verify asks the shell for verified association data.
        /// </summary>
        public static string GetExecutableForFile(string doctype)
        {
            uint pcchOut = 0;
            AssocQueryString(AssocF.Verify, AssocStr.Executable, doctype, null, null, ref pcchOut);

            StringBuilder pszOut = new StringBuilder((int)pcchOut);
            AssocQueryString(AssocF.Verify, AssocStr.Executable, doctype, null, pszOut, ref pcchOut);
            // StringBuilder.ToString never returns null, so a lookup that writes nothing yields an
            // empty string.
            string result = pszOut.ToString();
            return result;
        }
        #endregion

        #region filename tests
        /// <summary>
        /// Overload for callers that only need the yes or no answer; the FileInfo built during the
        /// check is discarded.
        /// </summary>
        public static bool IsValidFilePathName(string filePathName)
        {
            FileInfo fileInfo = null;
            return (IsValidFilePathName(filePathName, out fileInfo));
        }
        /// <summary>
        /// Valid means that the folder part passes IsValidPathName, the name part passes
        /// IsValidFileName, and a FileInfo can be constructed. For example, "C:\data\a.txt" splits
        /// into "C:\data" and "a.txt" and returns true. "data\a.txt" fails because its folder is
        /// not rooted, and "C:\data\" fails because its name part is empty. Whether the file exists
        /// on disk is not checked.
        /// </summary>
        public static bool IsValidFilePathName(string filePathName, out FileInfo fileInfo)
        {
            fileInfo = null;
            if (string.IsNullOrEmpty(filePathName))
            {
                return false;
            }
            // A backslash or the platform's separator separates folder from name. A path without
            // one, or with one only at position 0, is rejected.
            int pos = filePathName.LastIndexOfAny(new char[] { '\\', Path.DirectorySeparatorChar });
            if (pos > 0)
            {
                string filePath = filePathName.Substring(0, pos);
                string fileName = filePathName.Substring(pos + 1);
                // check directory and filename
                bool pathOk = IsValidPathName(filePath);
                bool fileOk = IsValidFileName(fileName);
                if (pathOk && fileOk)
                {
                    try
                    {
                        // FileInfo construction can still throw for names that passed the
                        // character checks. Any such exception leaves fileInfo null, so the method
                        // returns false instead of passing the exception on.
                        fileInfo = new FileInfo(filePathName);
                    }
                    catch
                    {
                        //system.ArgumentException 
                        //PathTooLongException 
                        //NotSupportedException
                        //InvalidOperationException
                        //UnauthorizedAccessException 
                    }
                    return (fileInfo != null);
                }
            }
            return false;
        }

        public static bool IsValidPathName(string filePath)
        {
            DirectoryInfo directoryInfo = null;
            return (IsValidPathName(filePath, out directoryInfo));
        }
        /// <summary>
        /// Checks in this order: the name is not empty, does not start with a double backslash,
        /// contains no character from Path.GetInvalidPathChars, is rooted, and can be turned into a
        /// DirectoryInfo. "C:\temp" passes and "temp\sub" fails as not rooted. A name without a
        /// drive such as "\temp" passes, because IsPathRooted accepts it. The folder does not need
        /// to exist.
        /// </summary>
        public static bool IsValidPathName(string filePath, out DirectoryInfo directoryInfo)
        {
            directoryInfo = null;
            if (string.IsNullOrEmpty(filePath))
            {
                return (false);
            }
            // dont accept UNC style paths, e.g. \\servername\sharename\dir1\dir2
            // only a filename is expected
            if (filePath.StartsWith(@"\\"))
            {
                return (false);
            }


            // look for invalid filename symbols
            string invalidchars = string.Format("{0}", new string(Path.GetInvalidPathChars()));
            // search pattern = "[ invalidSymbols ]"
            Regex searchchars = new Regex(string.Format("[{0}]", Regex.Escape(invalidchars)));

            // path name isn't valid when invalid characters are found
            // or if it is not rooted, means it's a local directory, 
            // but not a root directory
            if (!searchchars.IsMatch(filePath) && Path.IsPathRooted(filePath))
            {
                // Reached only for a rooted name without invalid characters. The character set is
                // matched through a Regex.Escape'd character class, so each invalid character
                // counts literally.
                try
                {
                    // try to create file info instance
                    directoryInfo = new DirectoryInfo(filePath);

                }
                catch
                {
                    //system.ArgumentException 
                    //PathTooLongException 
                    //NotSupportedException
                    //InvalidOperationException
                    //UnauthorizedAccessException 

                }
                // return true if fileInfo object has been created
                return (directoryInfo != null);
            }
            // Reached when an invalid character was found or the path is not rooted.
            return (false);
        }


        /// <summary>
        /// checks filename with regular expression
        /// true  : if filename is NOT match with searchpattern
        /// false : if filename is match with searchpattern
        /// </summary>
        /// <param name="filename"></param>
        /// <returns>true/false</returns>
        public static bool IsValidFileName(string fileName)
        {
            // The name must be non-empty and free of every character in
            // Path.GetInvalidFileNameChars, which on Windows includes both separators. So "a.txt"
            // passes, while "sub\a.txt" or "a?.txt" fail. Reserved device names and trailing dots
            // are not checked.
            if (string.IsNullOrEmpty(fileName))
            {
                return (false);
            }
            // look for invalid filename symbols
            string invalidchars = string.Format("{0}", new string(Path.GetInvalidFileNameChars()));
            // search pattern = "[ invalidSymbols ]"
            Regex searchchars = new Regex(string.Format("[{0}]", Regex.Escape(invalidchars)));

            // return false if invalid characters are found
            return (!searchchars.IsMatch(fileName));
        }
        #endregion

        /// <summary>
        /// search replace and write to other file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fileNameNew"></param>
        /// <param name="replaceList"> search, replace</param>
        /// <param name="makeSearchStr">makes a string to search
        /// like '&lt;%[search key]%>'. Put [search key] without &lt; % and % >
        /// this allow to integrate the replace string directly into html or pages
        /// </param>
        /// <param name="replaceCount"></param>
        /// <param name="errorInfo"></param>
        /// <returns></returns>
        public static FileError ReplaceInTextFile(string fileName, string fileNameNew, SortedList<string, string> replaceList, bool makeSearchStr, ref int replaceCount, ref string errorInfo)
        {
            // Reads the source through LoadTextFile, applies each pair of replaceList in turn to
            // the text in memory and writes the result through WriteTextFile. Invalid source or
            // target names throw ArgumentException. Read and write problems come back as the
            // FileError of those helpers, with errorInfo filled in.
            FileInfo file = null;
            FileInfo fileNew = null;
            if (!IsValidFilePathName(fileName, out file))
            {
                throw new ArgumentException("Ungültiger Quell-Dateiname");
            }
            // null oder empty bedeute gleich bestehende Datei überschreiben
            if (string.IsNullOrEmpty(fileNameNew))
            {
                // Here fileNew is the same FileInfo instance as file, so the file != fileNew test
                // below is false and the file is rewritten only when a key actually matched.
                fileNew = file;
            }
            else if (!IsValidFilePathName(fileNameNew, out fileNew))
            {
                throw new ArgumentException("Ungültiger Ziel-Dateiname");
            }


            FileError result = FileError.FILE_ERROR_NOTHING;
            // how many replacing operations was done
            replaceCount = 0;
            string textBuffer = string.Empty;
            string searchString = string.Empty;
            errorInfo = string.Empty;

            // A null or empty replaceList returns FILE_ERROR_NOTHING without reading or writing
            // anything, so no copy is made to a separate target either.
            if (replaceList != null && replaceList.Count > 0)
            {
                // load text file with full path
                result = LoadTextFile(file.FullName, ref textBuffer, ref errorInfo);
                // An empty source file counts as nothing to do: no write, FILE_ERROR_NOTHING and
                // replaceCount 0. LoadTextFile rejoins the lines with Environment.NewLine and ends
                // the text with one, so the written file gets those line endings and a final line
                // break.
                if (result == FileError.FILE_ERROR_NOTHING && textBuffer != string.Empty)
                {
                    // found something to replace at all
                    bool needsWriting = false;
                    // all entries in replace list
                    foreach (KeyValuePair<string, string> entry in replaceList)
                    {
                        // format key string to replace
                        if (makeSearchStr)
                        {
                            // it's difficult to find a literal percentage char
                            // in a free text, especially in html :(
                            searchString = string.Format("<%{0}%>", entry.Key);
                        }
                        else
                        {
                            searchString = entry.Key;
                        }

                        // found search item in text
                        if (textBuffer.IndexOf(searchString) > -1)
                        {
                            needsWriting = true;
                            // replace search item
                            textBuffer = textBuffer.Replace(searchString, entry.Value);
                            // Counted once per key that matched, not once per occurrence. For
                            // example, text "x x" with key "x" gives replaceCount 1 although two
                            // spots change.
                            replaceCount += 1;
                        }
                    }
                    // write textfile 
                    if (needsWriting || file != fileNew)
                    {
                        // doOverride is true, so an existing target is force-deleted, with its
                        // attributes reset, and then recreated through StreamWriter.
                        result = WriteTextFile(fileNew.FullName, textBuffer, ref errorInfo, true);
                    }
                }
            }

            return (result);
        }

        #region text file stuff
        /// <summary>
        /// Writes textContent as the whole file. A null text or an invalid name throws
        /// ArgumentException before anything on disk changes. Other failures return
        /// FILE_ERROR_WRITE_FILE, with the message in errorInfo and LastError. Success is
        /// FILE_ERROR_NOTHING once the file exists after writing.
        /// </summary>
        public static FileError WriteTextFile(string fileName, string textContent, ref string errorInfo, bool doOverride)
        {

            FileInfo fileInfo = null;
            if (textContent == null)
            {
                throw new ArgumentException("Ungültige Parameter bei \"WriteTextFile\"");
            }
            if (!IsValidFilePathName(fileName, out fileInfo))
            {
                throw new ArgumentException("Ungültige Dateiname bei \"WriteTextFile\"");
            }
            // Stays FILE_ERROR_FILE_EXIST when the file exists and doOverride is false. Nothing is
            // written then, and errorInfo keeps what the caller passed in.
            FileError result = FileError.FILE_ERROR_FILE_EXIST;
            if (doOverride)
            {
                // Deleting first through ForceDeleteFile clears read-only and hidden attributes
                // that could make StreamWriter fail. A failed delete is not fatal here: errorInfo
                // is reset below and the write is still tried.
                ForceDeleteFile(fileInfo.FullName, ref errorInfo);
            }
            if (!File.Exists(fileInfo.FullName) || doOverride)
            {
                errorInfo = string.Empty;
                // use streamWriter, throws IOException if directory doesn't exit 
                // does overwrite if exists 
                StreamWriter sw = null;
                // SetErrorMode returns the mode in force before the change. It is kept in mode and
                // put back after the write, also after a caught exception.
                WinApi.ErrorModes mode = WinApi.Kernel32.SetErrorMode(WinApi.ErrorModes.SEM_FAILCRITICALERRORS);
                try
                {
                    // StreamWriter(path) creates or truncates the file and writes UTF-8 without a
                    // byte order mark. It throws when the folder does not exist, which the catch
                    // below turns into FILE_ERROR_WRITE_FILE.
                    sw = new StreamWriter(fileInfo.FullName); 
                    sw.Write((string)textContent);
                    if (File.Exists(fileInfo.FullName))
                    {
                        result = FileError.FILE_ERROR_NOTHING;
                    }
                    // close stream
                    sw.Flush();
                    sw.Close();
                }

                catch (Exception ex2)
                {
                    SetLastError(ex2);
                    result = FileError.FILE_ERROR_WRITE_FILE;
                    errorInfo = ex2.Message;
                }
                WinApi.Kernel32.SetErrorMode(mode);
            }
            return (result);
        }
        /// <summary>
        /// Reads the file line by line and joins the lines with Environment.NewLine, adding one
        /// after the last line as well. So "a\nb" comes back as "a\r\nb\r\n" on Windows, and a file
        /// holding just "x" gains a trailing line break. An empty file yields an empty string and
        /// FILE_ERROR_NOTHING.
        /// </summary>
        public static FileError LoadTextFile(string fileName, ref string textContent, ref string errorInfo)
        {
            FileInfo fileInfo = null;
            if (!IsValidFilePathName(fileName, out fileInfo))
            {
                throw new ArgumentException("Ungültige Dateiname bei \"LoadTextFile\"");
            }
            FileError result = FileError.FILE_ERROR_FILE_NOT_EXIST;

            // alloc string container
            textContent = string.Empty;
            errorInfo = string.Empty;
            // A missing file returns FILE_ERROR_FILE_NOT_EXIST, with a German message naming the
            // full path in errorInfo and textContent left empty.
            if (fileInfo.Exists)
            {
                // StringBuilder to accumulate text read 
                StringBuilder completeFile = new StringBuilder();  // character buffer
                WinApi.ErrorModes mode = WinApi.Kernel32.SetErrorMode(WinApi.ErrorModes.SEM_FAILCRITICALERRORS);
                try
                {
                    // create/copen new text file for reading
                    StreamReader sr = File.OpenText(fileInfo.FullName);
                    // string to bu used for read and write operation
                    string textLine = null;
                    // read file to end, Read() returns null if EOF
                    while ((textLine = sr.ReadLine()) != null)
                    {
                        // since we split the text lines in ReadLine(), we add platform dependent linefeed 
                        completeFile.Append(textLine + Environment.NewLine);
                    }
                    // Output the entire text we gathered ...
                    textContent = completeFile.ToString();

                    // close file
                    sr.Close();
                    // Reached only when every line has been read. File.OpenText detects the
                    // encoding from a byte order mark and otherwise reads UTF-8.
                    result = FileError.FILE_ERROR_NOTHING;
                }
                catch (Exception ex2)
                {
                    SetLastError(ex2);
                    errorInfo = ex2.Message;
                }
                // Puts back the error mode saved before the read, whether the read succeeded or
                // not.
                WinApi.Kernel32.SetErrorMode(mode);
            }
            else
            {
                errorInfo = string.Format("Zu lesende Textdatei {0} nicht gefunden", fileInfo.FullName);
            }
            return (result);
        }
        #endregion


        #region binary file stuff
        /// <summary>
        /// Opens the file read-only with the caller's share mode and reads it completely through
        /// LoadFromStream. FILE_ERROR_NOTHING requires at least one byte, so an existing empty file
        /// returns FILE_ERROR_FILE_NOT_EXIST with a zero-length fileContent. A read exception gives
        /// FILE_ERROR_READ_FILE.
        /// </summary>
        public static FileError LoadBinFile(string fileName, FileShare shareMode, out byte[] fileContent, ref string errorInfo)
        {
            fileContent = null;
            FileInfo fileInfo = null;
            if (!IsValidFilePathName(fileName, out fileInfo))
            {
                throw new ArgumentException("Ungültige Dateiname bei \"LoadBinFile\"");
            }
            FileError result = FileError.FILE_ERROR_FILE_NOT_EXIST;
            errorInfo = string.Format("file {0} not found", string.IsNullOrEmpty(fileName) ? string.Empty : fileName);
            if (fileInfo.Exists)
            {
                FileStream fs = null;
                WinApi.ErrorModes mode = WinApi.Kernel32.SetErrorMode(WinApi.ErrorModes.SEM_FAILCRITICALERRORS);
                try
                {
                    // shareMode sets what other handles may do with the file while it is open
                    // here. FileShare.ReadWrite, as used by LoadBinToBase64, lets a file that
                    // another process has open for writing still be read. The using block closes
                    // the stream before the finally restores the error mode.
                    using (fs = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read, shareMode))
                    {
                        fileContent = LoadFromStream(fs, 0);
                        if (fileContent != null && fileContent.Length > 0)
                        {
                            result = FileError.FILE_ERROR_NOTHING;
                        }
                    }
                }
                catch (Exception ex2)
                {
                    SetLastError(ex2);
                    errorInfo = ex2.Message;
                    result = FileError.FILE_ERROR_READ_FILE;
                }
                finally
                {
                    WinApi.Kernel32.SetErrorMode(mode);
                }
            }
            return (result);
        }

        #region base64 encoding
        /// <summary>
        /// Loads the whole file into memory through LoadBinFile and converts it, so 3 bytes become
        /// 4 Base64 characters and 4 bytes become 8, padding included. Read failures pass the
        /// LoadBinFile code through unchanged, with base64String left empty.
        /// </summary>
        public static FileError LoadBinToBase64(string fileName, ref string base64String, ref string errorInfo)
        {
            FileInfo fileInfo = null;
            if (!IsValidFilePathName(fileName, out fileInfo))
            {
                throw new ArgumentException("Ungültige Dateiname bei \"LoadBinToBase64\"");
            }
            base64String = string.Empty;
            errorInfo = string.Empty;

            byte[] fileContent = null;
            FileError result = LoadBinFile(fileInfo.FullName, FileShare.ReadWrite, out fileContent, ref errorInfo);
            if (result == FileError.FILE_ERROR_NOTHING)
            {
                try
                {
                    base64String = Convert.ToBase64String(fileContent);
                }
                catch (Exception ex2)
                {
                    SetLastError(ex2);
                    errorInfo = ex2.Message;
                    result = FileError.FILE_ERROR_BASE64_ENCODE;
                }
            }
            return (result);
        }
        /// <summary>
        /// Decodes Base64 to bytes, turns them into text with encoding, or UTF-8 when encoding is
        /// null, and saves that text, replacing any existing file. Empty Base64 or an invalid name
        /// throws ArgumentException.
        /// </summary>
        public static FileError SaveBase64ToText(string base64String, string fileName, Encoding encoding, ref string errorInfo)
        {
            FileInfo fileInfo = null;
            if (string.IsNullOrEmpty(base64String))
            {
                throw new ArgumentException("Ungültiger Base64 Wert bei \"SaveBase64ToText\"");
            }
            if (!IsValidFilePathName(fileName, out fileInfo))
            {
                throw new ArgumentException("Ungültiger Dateiname bei \"SaveBase64ToText\"");
            }

            FileError result = FileError.FILE_ERROR_NOTHING;
            string textContent = string.Empty;
            // if encoding = null then use UTF8
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }
            try
            {
                // convert back to bytes array
                byte[] fileContent = Convert.FromBase64String(base64String);
                // convert to string with correct encoding
                textContent = encoding.GetString(fileContent);
            }
            catch (Exception ex2)
            {
                SetLastError(ex2);
                errorInfo = ex2.Message;
                result = FileError.FILE_ERROR_BASE64_DECODE;
            }
            // only write if content string is not empty
            if (!string.IsNullOrEmpty(textContent))
            {
                // WriteTextFile stores the text as UTF-8 whatever encoding decoded it. For
                // example, a Latin-1 "é" decoded with a Latin-1 encoding is saved as the two UTF-8
                // bytes C3 A9.
                result = WriteTextFile(fileInfo.FullName, textContent, ref errorInfo, true);
            }
            return (result);
        }

        /// <summary>
        /// Decodes Base64 and writes the bytes unchanged to fileName. Without doOverride an
        /// existing file is kept and FILE_ERROR_FILE_EXIST is returned; with doOverride the old
        /// file is force-deleted first.
        /// </summary>
        public static FileError SaveBase64ToBin(string base64String, string fileName, bool doOverride, ref string errorInfo)
        {
            FileInfo fileInfo = null;
            if (!IsValidFilePathName(fileName, out fileInfo))
            {
                throw new ArgumentException("Ungültige Dateiname bei \"SaveBase64ToBin\"");
            }
            errorInfo = string.Empty;
            FileStream fs = null;
            BinaryWriter bw = null;
            FileError result = FileError.FILE_ERROR_FILE_EXIST;
            if (doOverride)
            {
                ForceDeleteFile(fileInfo.FullName, ref errorInfo);
            }
            if (!fileInfo.Exists || doOverride)
            {
                WinApi.ErrorModes mode = WinApi.Kernel32.SetErrorMode(WinApi.ErrorModes.SEM_FAILCRITICALERRORS);
                try
                {
                    // Decoding happens before the file is opened, so malformed Base64 raises
                    // FormatException and no new content is written.
                    byte[] fileContent = Convert.FromBase64String(base64String);
                    // create new binary file (override if exists)
                    fs = new FileStream(fileInfo.FullName, FileMode.OpenOrCreate, FileAccess.Write);
                    // FileMode.OpenOrCreate does not truncate. When doOverride is set, the earlier
                    // ForceDeleteFile makes the write start from an empty file.
                    bw = new BinaryWriter(fs);
                    // write all bytes to file
                    bw.Write(fileContent);
                    result = FileError.FILE_ERROR_NOTHING;
                }
                catch (FormatException ex)
                {
                    // This handler comes before the general one, which would also catch
                    // FormatException. The order keeps decode errors, FILE_ERROR_BASE64_DECODE,
                    // apart from write errors, FILE_ERROR_WRITE_FILE.
                    SetLastError(ex);
                    errorInfo = ex.Message;
                    result = FileError.FILE_ERROR_BASE64_DECODE;
                }
                catch (Exception ex2)
                {
                    SetLastError(ex2);
                    errorInfo = ex2.Message;
                    result = FileError.FILE_ERROR_WRITE_FILE;
                }
                finally
                {
                    // Runs on every path: it restores the error mode, then closes the writer
                    // before the stream it wraps.
                    WinApi.Kernel32.SetErrorMode(mode);
                    if (bw != null) { bw.Close(); }
                    if (fs != null) { fs.Close(); }
                }
            }
            return (result);
        }
        #endregion 
        #endregion

        #region directory stuff
        /// <summary>
        /// Builds a missing directory chain one level at a time from the drive root. Each level
        /// goes through CreateDirectory, so the callback sees one event per created level. An
        /// existing directory returns FILE_ERROR_NOTHING at once, and the first level that cannot
        /// be created ends the walk with FILE_ERROR_DIR_CREATE.
        /// </summary>
        public static FileError ForceDirectory(string directoryName, FileUtilsEventHandler callBack)
        {
            DirectoryInfo directoryInfo = null;
            if (!IsValidPathName(directoryName, out directoryInfo))
            {
                throw new ArgumentException(string.Format("Ungültige Verzeichnisname '{0}' bei \"ForceDirectory\"", directoryName));
            }
            FileError result = FileError.FILE_ERROR_NOTHING;
            if (!directoryInfo.Exists)
            {
                // Get Root Directory
                string root = Directory.GetDirectoryRoot(directoryInfo.FullName);
                // Example: "C:\a\b" splits into "C:", "a" and "b". Starting from root "C:\", the
                // loop creates "C:\a" and then "C:\a\b". Index 0, the drive, is skipped because
                // root already holds it. A trailing separator yields an empty last part, and
                // combining with an empty string leaves root unchanged.
                string[] directories = directoryInfo.FullName.Split(Path.DirectorySeparatorChar);

                // skip first entry
                for (int i = 1; i < directories.Length; i++)
                {
                    // Combine with Root
                    root = Path.Combine(root, directories[i]);

                    // Create if path doesn't exist
                    CreateDirectory(root, callBack);
                    // if attempt fails: leave loop
                    if (!Directory.Exists(root))
                    {
                        // CreateDirectory returns FILE_ERROR_DIR_EXIST for levels that already
                        // exist, and that is accepted here. Only a level still missing afterwards
                        // stops the loop. Levels created before the failure stay in place.
                        return (FileError.FILE_ERROR_DIR_CREATE);
                    }
                }
            }
            return (result);
        }
        /// <summary>
        /// Returns FILE_ERROR_DIR_EXIST, not success, when the directory is already there, and
        /// raises no event in that case. Directory.CreateDirectory also creates missing parents.
        /// The Directory.Exists check afterwards turns a creation that silently did not happen into
        /// FILE_ERROR_DIR_CREATE.
        /// </summary>
        public static FileError CreateDirectory(string directoryName, FileUtilsEventHandler callBack)
        {
            DirectoryInfo directoryInfo = null;
            if (!IsValidPathName(directoryName, out directoryInfo))
            {
                throw new ArgumentException("Ungültige Verzeichnisname bei \"CreateDirectory\"");
            }
            FileError result = FileError.FILE_ERROR_DIR_EXIST;
            // if not existing then create
            if (!directoryInfo.Exists)
            {
                WinApi.ErrorModes mode = WinApi.Kernel32.SetErrorMode(WinApi.ErrorModes.SEM_FAILCRITICALERRORS);
                try
                {
                    // Create dire
                    Directory.CreateDirectory(directoryInfo.FullName);
                    if (Directory.Exists(directoryInfo.FullName))
                    {
                        result = FileError.FILE_ERROR_NOTHING;
                        DoEvent(string.Format("Creating directory: {0}", directoryInfo.FullName), OperationStatus.Succeeded, callBack);
                    }
                    else
                    {
                        result = FileError.FILE_ERROR_DIR_CREATE;
                        DoEvent(string.Format("Creating directory: {0}", directoryInfo.FullName), OperationStatus.Failed, callBack);
                    }
                }
                catch (Exception ex)
                {
                    result = FileError.FILE_ERROR_DIR_CREATE;
                    // The exception goes to SetLastError here and its message again through
                    // DoEvent with the Exception status. So m_lastException is the caught
                    // exception, while m_lastError ends up as the longer event message.
                    SetLastError(ex);
                    DoEvent(string.Format("Creating directory: {0}\r\n{1}", directoryInfo.FullName, ex.Message), OperationStatus.Exception, callBack);
                }
                WinApi.Kernel32.SetErrorMode(mode);
            }
            return (result);
        }
        /// <summary>
        /// Directory.Delete without the recursive flag removes only an empty directory. One that
        /// holds files or subdirectories throws IOException, which is caught as
        /// FILE_ERROR_DIR_DELETE. A missing directory returns FILE_ERROR_DIR_NOT_EXIST.
        /// </summary>
        public static FileError SimpleDeleteDirectory(string directoryName, FileUtilsEventHandler callBack)
        {
            DirectoryInfo directoryInfo = null;
            if (!IsValidPathName(directoryName, out directoryInfo))
            {
                throw new ArgumentException("Ungültiger Verzeichnisname bei \"SimpleDeleteDirectory\"");
            }
            FileError result = FileError.FILE_ERROR_DIR_NOT_EXIST;
            // if existing then delete
            if (directoryInfo.Exists)
            {
                WinApi.ErrorModes mode = WinApi.Kernel32.SetErrorMode(WinApi.ErrorModes.SEM_FAILCRITICALERRORS);
                try
                {
                    // Delte create dire
                    Directory.Delete(directoryInfo.FullName);
                    if (!Directory.Exists(directoryInfo.FullName))
                    {
                        result = FileError.FILE_ERROR_NOTHING;
                    }
                    else
                    {
                        result = FileError.FILE_ERROR_DIR_DELETE;
                    }

                }
                catch (Exception ex2)
                {
                    result = FileError.FILE_ERROR_DIR_DELETE;
                    SetLastError(ex2);
                }
                WinApi.Kernel32.SetErrorMode(mode);
            }
            return (result);
        }
        /// <summary>
        /// Empties the tree from the bottom up. First every file at any depth is deleted with its
        /// attributes reset, then every subdirectory deepest first, then the root itself with
        /// deleteFiles false. Failures of single files or subfolders do not stop the run; the
        /// outcome depends only on whether the root is gone afterwards.
        /// </summary>
        public static FileError ForceDeleteDirectory(string directoryName, FileUtilsEventHandler callBack)
        {
            DirectoryInfo directoryInfo = null;
            if (!IsValidPathName(directoryName, out directoryInfo))
            {
                throw new ArgumentException("Ungültiger Verzeichnisname bei \"ForceDeleteDirectory\"");
            }
            FileError result = FileError.FILE_ERROR_DIR_EXIST;
            // if exist try to delete 
            if (directoryInfo.Exists)
            {
                WinApi.ErrorModes mode = WinApi.Kernel32.SetErrorMode(WinApi.ErrorModes.SEM_FAILCRITICALERRORS);
                try
                {
                    // collect all files 
                    FileInfo[] filesToDelete = directoryInfo.GetFiles("*.*", SearchOption.AllDirectories);
                    // delete files as list of filenames 
                    DeleteFiles(filesToDelete, false, true, callBack);
                    // collect all directories
                    DirectoryInfo[] directoryToDelete = directoryInfo.GetDirectories("*", SearchOption.AllDirectories);
                    // delete directories
                    DeleteDirectories(directoryToDelete, callBack);               
                    // try deleting empty directory
                    // don't try to delete files with DeleteDirectory()  here
                    DeleteDirectory(directoryInfo.FullName, false, callBack);

                    if (!Directory.Exists(directoryInfo.FullName))
                    {
                        result = FileError.FILE_ERROR_NOTHING;
                    }
                    else
                    {
                        result = FileError.FILE_ERROR_DIR_DELETE;
                    }

                }
                catch (Exception ex2)
                {
                    SetLastError(ex2);
                    result = FileError.FILE_ERROR_DIR_DELETE;
                }
                WinApi.Kernel32.SetErrorMode(mode);
            }
            return (result);
        }


        /// <summary>
        /// delete multible directories
        /// </summary>
        /// <param name="directories">array of directories to delete</param>
        /// <param name="callBack">event delegate</param>
        /// <returns>true: no error</returns>
        public static bool DeleteDirectories(DirectoryInfo[] directories, FileUtilsEventHandler callBack)
        {
            // A null or empty array returns false. The names are copied into a new list because
            // the list overload sorts its argument in place.
            bool success = false;
            if (directories != null && directories.Length > 0)
            {
                List<string> directoryList = new List<string>();
                for (int i = 0; i < directories.Length; i++)
                {
                    // collect all subdirectories
                    directoryList.Add(directories[i].FullName);
                }
                // delete directory list 
                success = DeleteDirectories(directoryList, callBack);
            }
            return (success);

        }


        /// <summary>
        /// delete multible directories
        /// </summary>
        /// <param name="directoryNames">array of directories to delete</param>
        /// <param name="callBack">event delegate</param>
        /// <returns>true: no error</returns>
        public static bool DeleteDirectories(string[] directoryNames, FileUtilsEventHandler callBack)

        {
            // Same as the DirectoryInfo overload but for plain names. Copying into a list keeps
            // the caller's array unsorted, and a null or empty array yields false.
            bool success = false;
            if (directoryNames != null && directoryNames.Length > 0)
            {
                List<string> directoryList = new List<string>();
                for (int i = 0; i < directoryNames.Length; i++)
                {
                    // collect all subdirectories
                    directoryList.Add(directoryNames[i]);
                }
                // delete directory list 
                success = DeleteDirectories(directoryList, callBack);
            }
            return (success);
        }


        /// <summary>
        /// delete a list of directories, deepest first
        /// </summary>
        /// <param name="directoryNames">list of directories to delete</param>
        /// <param name="callBack">event delegate</param>
        /// <returns>true: no error</returns>
        public static bool DeleteDirectories(List<string> directoryNames, FileUtilsEventHandler callBack)
        {
            // Sorting puts a parent before its children, e.g. "C:\a" before "C:\a\b" before
            // "C:\a\b\c", so walking backwards removes children first and each parent is empty
            // when reached. The caller's list is sorted in place. Every entry is tried even after
            // failures, and success is true only when all deletions returned FILE_ERROR_NOTHING.
            bool success = false;
            if (directoryNames != null && directoryNames.Count > 0)
            {
                // sort 
                FileError resultError = FileError.FILE_ERROR_NOTHING;
                // error counter
                int errorCount = 0;
                directoryNames.Sort();

                // reverse direction 
                for (int l = directoryNames.Count - 1; l >= 0; l--)
                {
                    // do delete directory 
                    resultError = FileUtils.DeleteDirectory(directoryNames[l], false, callBack);
                    if (resultError != FileError.FILE_ERROR_NOTHING)
                    {
                        errorCount++;
                    }
                }
                success = (errorCount == 0);
            }
            return (success);
        }
        /// <summary>
        /// With deleteFiles false, only an empty directory, as PathIsDirectoryEmpty reports it, is
        /// removed; otherwise the result is FILE_ERROR_DIR_NOT_EMPTY. With deleteFiles true, only
        /// the files directly inside are force-deleted. Subdirectories are left alone, so a folder
        /// that has one still fails in SimpleDeleteDirectory. A missing directory returns
        /// FILE_ERROR_DIR_NOT_EXIST.
        /// </summary>
        public static FileError DeleteDirectory(string directoryName, bool deleteFiles, FileUtilsEventHandler callBack)
        {
            DirectoryInfo directoryInfo = null;
            if (!IsValidPathName(directoryName, out directoryInfo))
            {
                throw new ArgumentException("Ungültiger Verzeichnisname bei \"DeleteDirectory\"");
            }
            FileError result = FileError.FILE_ERROR_DIR_NOT_EXIST;
            // if exist then try to delete 
            if (directoryInfo.Exists)
            {
                // is it allowed to delete files in this directory 
                result = FileError.FILE_ERROR_DIR_NOT_EMPTY;

                if (deleteFiles || WinApi.ShlwApi.PathIsDirectoryEmpty(directoryInfo.FullName))
                {
                    try
                    {
                        // do we have to delete files before 
                        if (deleteFiles)
                        {
                            // search files
                            FileInfo[] filesToDelete = directoryInfo.GetFiles();
                            // are there files to delete 
                            if (filesToDelete.Length > 0)
                            {
                                // delete files
                                DeleteFiles(filesToDelete, false, true, callBack);
                            }
                        }
                        result  = SimpleDeleteDirectory(directoryInfo.FullName,  callBack);
                        // The events name the directory as it was passed, not its full path. The
                        // return value is still the code from SimpleDeleteDirectory.
                        if (!Directory.Exists(directoryName))
                        {
                            DoEvent(string.Format("Deleting directory: {0}", directoryName), OperationStatus.Succeeded, callBack);
                        }
                        else
                        {
                            DoEvent(string.Format("Deleting directory: {0}", directoryName), OperationStatus.Failed, callBack);
                        }
                    }
                    catch (Exception ex2)
                    {
                        result = FileError.FILE_ERROR_DIR_DELETE;
                        SetLastError(ex2);
                        DoEvent(string.Format("Deleting directory: {0}\r\n{1}", directoryName, ex2.Message), OperationStatus.Exception, callBack);
                    }
                }
            }
            return (result);
        }

        #endregion

        #region file stuff


        #region private delete file stuff
        /// <summary>
        /// Deletes one file and reports through events, errorInfo and the bool result. An invalid
        /// name throws ArgumentException; everything else is caught. The Force and Simple wrappers
        /// differ only in the force flag.
        /// </summary>
        private static bool DoDeleteFile(string fileName, bool force, ref string errorInfo, FileUtilsEventHandler callBack)
        {
            FileInfo fileInfo = null;
            if (!IsValidFilePathName(fileName, out fileInfo))
            {
                throw new ArgumentException("Ungültiger Dateiname bei DoDeleteFile");
            }
           
            bool success = false;
            errorInfo = string.Empty;
            
            WinApi.ErrorModes mode = WinApi.Kernel32.SetErrorMode(WinApi.ErrorModes.SEM_FAILCRITICALERRORS);
            try
            {
                if (fileInfo.Exists)
                {
                    if (force)
                    {
                        // Setting Normal clears the read-only, hidden and system bits, so Delete
                        // does not fail on a read-only file.
                        fileInfo.Attributes = FileAttributes.Normal;
                        DoEvent(string.Format("Setting file attribute: \"{0}\"", fileInfo.FullName), OperationStatus.Succeeded, callBack);
                    }
                    fileInfo.Delete();
                    DoEvent(string.Format("Deleting file: \"{0}\"", fileInfo.FullName), OperationStatus.Succeeded, callBack);
                    // Delete returns nothing, so success is judged by checking the disk again. The
                    // success event above is raised before this check.
                    success = (!File.Exists(fileInfo.FullName));
                }
                else
                {
                    // A missing file counts as failure here. Because DoEvent routes Failed to
                    // SetLastError, it also changes LastError when no callback is given.
                    errorInfo = "Datei existiert nicht";
                    DoEvent(string.Format("File to delete missing: \"{0}\"", fileInfo.FullName), OperationStatus.Failed, callBack);
                }
            }
            catch (Exception ex)
            {
                SetLastError(ex);
                errorInfo = ex.Message;
                DoEvent(string.Format("Exception deleteing file: \"{0}\"", fileInfo.FullName), OperationStatus.Exception, callBack);
            }
            WinApi.Kernel32.SetErrorMode(mode);
            return success;
        }
        #endregion 

        /// <summary>
        /// delete multiple files
        /// </summary>
        /// <param name="filesToDelete">files to delete</param>
        /// <param name="deleteEmptyDirs">delete the directories of the files afterwards if empty</param>
        /// <param name="force">reset file attributes before deleting</param>
        /// <param name="callBack">event delegate</param>
        /// <returns>true: no error</returns>
        public static bool DeleteFiles(FileInfo[] filesToDelete, bool deleteEmptyDirs, bool force, FileUtilsEventHandler callBack)
        {
            // A null or empty array returns false without delegating, whereas the string[]
            // overload itself returns true for an empty array.
            bool success = false;
            if (filesToDelete != null && filesToDelete.Length > 0)
            {
                string[] fileNames = new string[filesToDelete.Length];
                for (int i = 0; i < filesToDelete.Length; i++)
                {
                    // collect all file names
                    fileNames[i] = filesToDelete[i].FullName;
                }
                // delete file name list
                success = DeleteFiles(fileNames, deleteEmptyDirs, force, callBack);
            }
            return (success);
        }

        /// <summary>
        /// delete all files matching a file specification, e.g. c:\dir\*.tmp
        /// </summary>
        /// <param name="fileSpec">directory and file pattern</param>
        /// <param name="deleteEmptyDirs">delete the directories of the files afterwards if empty</param>
        /// <param name="force">reset file attributes before deleting</param>
        /// <param name="callBack">event delegate</param>
        /// <returns>true: no error</returns>
        public static bool DeleteFiles(string fileSpec, bool deleteEmptyDirs, bool force, FileUtilsEventHandler callBack)
        {
            // Example: "C:\dir\*.tmp" gives the folder "C:\dir" and the pattern "*.tmp", and only
            // that folder is searched, not its subfolders. False comes back when the folder is
            // missing, the spec ends in a separator or nothing matches, so false alone does not
            // mean that a delete failed. A pattern with a three-letter extension also matches
            // longer extensions such as ".tmpx" in Directory.GetFiles.
            if (string.IsNullOrEmpty(fileSpec))
            {
                throw new Exception("Ungültige File Spezifikation bei \"DeleteFiles\"");
            }
            bool success = false;
            string directoryName = Path.GetDirectoryName(fileSpec);
            if (Directory.Exists(directoryName))
            {
                string filePattern = Path.GetFileName(fileSpec);
                if (filePattern != string.Empty)
                {
                    // search matching files
                    string[] fileNames = Directory.GetFiles(directoryName, filePattern);
                    if (fileNames.Length > 0)
                    {
                        success = DeleteFiles(fileNames, deleteEmptyDirs, force, callBack);
                    }
                }
            }
            return (success);
        }

        /// <summary>
        /// delete multiple files
        /// </summary>
        /// <param name="filesToDelete">file names to delete</param>
        /// <param name="deleteEmptyDirs">delete the directories of the files afterwards if empty</param>
        /// <param name="force">reset file attributes before deleting</param>
        /// <param name="callBack">event delegate</param>
        /// <returns>true: no error</returns>
        public static bool DeleteFiles(string[] filesToDelete, bool deleteEmptyDirs, bool force, FileUtilsEventHandler callBack)
        {
            // Each file is tried on its own, and failures are counted and reported, never thrown.
            // A file that was already missing counts as deleted, because the result is judged by
            // File.Exists afterwards. The helpers get no callback, so the subscriber sees one
            // event per file, raised here.
            bool success = false;
            // error counter
            int errorCount = 0;
            int deleteCount = 0;
            string errorInfo = string.Empty;
            // directories of the deleted files
            List<string> directoryList = new List<string>();
            foreach (string fileName in filesToDelete)
            {
                try
                {
                    if (force)
                    {
                        ForceDeleteFile(fileName, ref errorInfo);
                    }
                    else
                    {
                        SimpleDeleteFile(fileName, ref errorInfo);
                    }
                    // Folder names are lower-cased before the duplicate check, so "C:\Dir" and
                    // "c:\dir" count once. Windows paths are case-insensitive, so the lower-cased
                    // name still finds the folder.
                    string directoryName = Path.GetDirectoryName(fileName).ToLower();
                    if (directoryList.IndexOf(directoryName) == -1)
                    {
                        directoryList.Add(directoryName);
                    }
                    if (!File.Exists(fileName))
                    {
                        deleteCount++;
                        // errorInfo still holds the text left by the helper for this file, for
                        // example the German missing-file message, and is appended to the event
                        // text.
                        DoEvent(string.Format("Deleting file: \"{0}\" {1}", fileName, errorInfo), OperationStatus.Succeeded, callBack);
                    }
                    else
                    {
                        errorCount++;
                        DoEvent(string.Format("Deleting file: \"{0}\" {1}", fileName, errorInfo), OperationStatus.Failed, callBack);
                    }
                }
                catch (Exception ex)
                {
                    errorCount++;
                    SetLastError(ex);
                    DoEvent(string.Format("Deleting file: \"{0}\" {1}", fileName, ex.Message), OperationStatus.Exception, callBack);
                }
            }
            success = (errorCount == 0);
            // delete directories, deepest first
            if (deleteEmptyDirs && directoryList.Count > 0)
            {
                // Same sort-then-reverse order as DeleteDirectories, so a deeper folder is tried
                // before its parent. Only folders that directly held a listed file are tried.
                // SimpleDeleteDirectory leaves non-empty ones in place, and these attempts do not
                // change the returned success.
                directoryList.Sort();
                for (int l = directoryList.Count - 1; l >= 0; l--)
                {
                    SimpleDeleteDirectory(directoryList[l], callBack);
                }
            }
            return (success);
        }

        /// <summary>
        /// No attribute reset here: a read-only file makes Delete throw, and DoDeleteFile turns
        /// that into false with the message in errorInfo.
        /// </summary>
        public static bool SimpleDeleteFile(string fileName)
        {
            string errorInfo = string.Empty;
            return DoDeleteFile(fileName, false, ref errorInfo, null);
        }
        public static bool SimpleDeleteFile(string fileName, ref string errorInfo)
        {
            return DoDeleteFile(fileName, false, ref errorInfo, null);
        }
        public static bool SimpleDeleteFile(string fileName, ref string errorInfo, FileUtilsEventHandler callBack)
        {
            return DoDeleteFile(fileName, false, ref errorInfo, callBack);
        }


        /// <summary>
        /// Clears the attributes to Normal before deleting, so read-only or hidden files are
        /// removed as well. errorInfo receives the reason on failure.
        /// </summary>
        public static bool ForceDeleteFile(string fileName)
        {
            string errorInfo = string.Empty;
            return DoDeleteFile(fileName, true, ref errorInfo, null);
        }
        public static bool ForceDeleteFile(string fileName, ref string errorInfo)
        {
            return DoDeleteFile(fileName, true, ref errorInfo, null);
        }
        public static bool ForceDeleteFile(string fileName, ref string errorInfo, FileUtilsEventHandler callBack)
        {
            return DoDeleteFile(fileName, true, ref errorInfo, callBack);
        }


        /// <summary>
        /// check subdirectory 
        /// </summary>
        /// <param name="directory1"></param>
        /// <param name="directory2"></param>
        /// <returns></returns>
        public static string GetSubdirectory(string directory1, string directory2)
        {
            // Works on the parents of both names, taken with Path.GetDirectoryName of each full
            // path, not on the names themselves. Example: "C:\a\b" and "C:\a\b\c" become "C:\a"
            // and "C:\a\b"; the shorter is a prefix of the longer at position 0, so "b" is
            // returned whichever argument comes first. The prefix test compares lower-cased text.
            // Equal parents, unrelated paths or an exception give an empty string.
            DirectoryInfo directoryInfo1 = null;
            DirectoryInfo directoryInfo2 = null;
            if (!IsValidPathName(directory1, out directoryInfo1))
            {
                throw new ArgumentException("Ungültiger Pfadname bei \"GetSubdirectory\"");
            }
            if (!IsValidPathName(directory2, out directoryInfo2))
            {
                throw new ArgumentException("Ungültiger Pfadname bei \"GetSubdirectory\"");
            }

            WinApi.ErrorModes mode = WinApi.Kernel32.SetErrorMode(WinApi.ErrorModes.SEM_FAILCRITICALERRORS);
            try
            {
                string path1 = Path.GetDirectoryName(directoryInfo1.FullName);
                string path2 = Path.GetDirectoryName(directoryInfo2.FullName);
                // identical directories 
                if (path1.ToLower() == path2.ToLower())
                {
                    return (string.Empty);
                }
                int pos = 0;
                if (path1.Length > path2.Length)
                {
                    pos = path1.ToLower().IndexOf(path2.ToLower());
                    if (pos == 0)
                    {
                        return (path1.Substring(path2.Length + 1));
                    }
                }
                else
                {
                    pos = path2.ToLower().IndexOf(path1.ToLower());
                    if (pos == 0)
                    {
                        return (path2.Substring(path1.Length + 1));
                    }
                }
                return (string.Empty);
            }
            catch (Exception ex)
            {
                SetLastError(ex);
            }
            finally
            {
                WinApi.Kernel32.SetErrorMode(mode);
            }
            return (string.Empty);
        }
        /// <summary>
        /// Tests write access by writing "dummy" to a file named "~tmp" in the folder and
        /// force-deleting it again; an existing file of that name is overwritten and removed.
        /// m_lastException is cleared first, so any exception found afterwards comes from this
        /// attempt. On failure the name of the method that threw is appended to errorInfo.
        /// isIOError separates IOException and its subclasses, such as DirectoryNotFoundException,
        /// from others such as UnauthorizedAccessException.
        /// </summary>
        public static bool CanWriteToTarget(string targetFolder, ref bool isIOError, ref string errorInfo)
        {
            DirectoryInfo directoryInfo = null;
            if (!IsValidPathName(targetFolder, out directoryInfo))
            {
                throw new ArgumentException("Ungültiger Pfadname");
            }
            FileError result = FileError.FILE_ERROR_DIR_NOT_EXIST;
            m_lastException = null;
            isIOError = false;
            errorInfo = string.Empty;
            string testFile = Path.Combine(directoryInfo.FullName, "~tmp");
            result = WriteTextFile(testFile, "dummy", ref errorInfo, true);
            if (result == FileError.FILE_ERROR_NOTHING)
            {
                ForceDeleteFile(testFile, ref errorInfo);
            }
            else
            {
                if (m_lastException != null)
                {
                    errorInfo = errorInfo + " - " + m_lastException.TargetSite.Name;
                    isIOError = (m_lastException is IOException);
                }
            }
            return (result == FileError.FILE_ERROR_NOTHING);
        }
        /// <summary>
        /// Writes the bytes, replacing the file, since FileMode.Create truncates. Read-only or
        /// hidden attributes are switched to Normal first, and the original attribute set is put
        /// back after a successful write. The encoding affects only string writes on BinaryWriter,
        /// so fileData is written byte for byte. When the folder is missing or a step throws, the
        /// method returns false and raises an Exception-status event.
        /// </summary>
        public static bool WriteToFile(string fileLocation, byte[] fileData, Encoding encoding, FileUtilsEventHandler callBack)
        {
            FileInfo fileInfo = null;
            if (!IsValidFilePathName(fileLocation, out fileInfo))
            {
                throw new ArgumentException("Ungültiger Dateiname bei \"WriteToFile\"");
            }
            if (Directory.Exists(fileInfo.DirectoryName))
            {
                try
                {
                    bool overrideAttr = false;
                    FileAttributes attr = FileAttributes.Normal;
                    if (File.Exists(fileInfo.FullName))
                    {
                        attr = File.GetAttributes(fileInfo.FullName);
                        if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly ||
                            (attr & FileAttributes.Hidden) == FileAttributes.Hidden)
                        {
                            File.SetAttributes(fileInfo.FullName, FileAttributes.Normal);
                            overrideAttr = true;
                        }
                    }
                    // default to the system ANSI encoding
                    if (encoding == null)
                    {
                        encoding = Encoding.Default;
                    }
                    // Disposing the writer also closes the FileStream it wraps, so the file is
                    // released before its attributes are restored.
                    using (BinaryWriter w = new BinaryWriter(new FileStream(fileInfo.FullName, FileMode.Create), encoding))
                    {
                        w.Write(fileData, 0, fileData.Length);
                    }
                    // write event on succees 
                    DoEvent(string.Format("Writing to \"{0}\" succeeded", fileInfo.FullName), OperationStatus.Succeeded, callBack);
                    if (File.Exists(fileInfo.FullName))
                    {
                        if (overrideAttr)
                        {
                            File.SetAttributes(fileInfo.FullName, attr);
                        }
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    SetLastError(ex);
                    DoEvent(string.Format("Writing to {0} failed: {1}", fileInfo.FullName, ex.Message), OperationStatus.Exception, callBack);
                }
            }
            else
            {
                DoEvent(string.Format("Writing to {0} failed: {1}", fileInfo.FullName, "invalid file location"), OperationStatus.Exception, callBack);
            }
            return false;
        }

        /// <summary>
        /// Checks file and calls copy of do not exist or if criteria is correct.
        /// </summary>
        /// <param name="fileFrom"></param>
        /// <param name="fileTo"></param>
        /// <param name="criteria"></param>
        /// <param name="callBack"></param>
        public static FileError CopyFileWithVersionCheck(string fileFrom, string fileTo, FileCopyEnum criteria, FileUtilsEventHandler callBack)
        {
            // Outcomes: a missing source gives FILE_ERROR_FILE_NOT_EXIST, a missing target folder
            // FILE_ERROR_DIR_NOT_EXIST, and a criteria check that says no
            // FILE_ERROR_COPY_CRITERIA. A failed attribute reset gives FILE_ERROR_CHANGE_ATTRIB, a
            // failed copy FILE_ERROR_COPY_FILE, and a completed copy FILE_ERROR_NOTHING. A target
            // that does not exist yet is copied under any criteria.
            FileInfo fileInfoFrom = null;
            FileInfo fileInfoTo = null;
            if (!IsValidFilePathName(fileFrom, out fileInfoFrom))
            {
                throw new ArgumentException("Ungültiger Quell-Dateiname bei \"CopyFileWithVersionCheck\"");
            }
            if (!IsValidFilePathName(fileTo, out fileInfoTo))
            {
                throw new ArgumentException("Ungültiger Ziel-Dateiname bei \"CopyFileWithVersionCheck\"");
            }

            FileError result = FileError.FILE_ERROR_FILE_NOT_EXIST;
            bool doCopy = false;
            FileAttributes fileAttr = FileAttributes.Normal;
            if (fileInfoFrom.Exists)
            {
                // copy from exists 
                result = FileError.FILE_ERROR_COPY_FILE;
                if (fileInfoTo.Exists)
                {
                    // copy to exists - check criteria
                    if (criteria != FileCopyEnum.FILE_COPY_ALLWAYS)
                    {
                        doCopy = false;
                        // get version info of both files
                        FileVersionInfo fvi1 = null;
                        FileVersionInfo fvi2 = null;
                        try
                        {
                            fvi1 = FileVersionInfo.GetVersionInfo(fileInfoFrom.FullName);
                            fvi2 = FileVersionInfo.GetVersionInfo(fileInfoTo.FullName);
                        }
                        catch
                        {
                            // When reading either version info throws, the checks below are
                            // skipped, no copy is made and FILE_ERROR_FILE_NOT_EXIST is returned.
                            result = FileError.FILE_ERROR_FILE_NOT_EXIST;
                        }
                        if (fvi1 != null && fvi2 != null) // Get Version Info
                        {
                            result = FileError.FILE_ERROR_COPY_CRITERIA;
                            // check select criteria
                            if (!string.IsNullOrEmpty(fvi1.FileVersion) && !string.IsNullOrEmpty(fvi2.FileVersion))
                            {
                                // Create System.Version objects from the FileVersionInfo strings.
                                System.Version v1 = new System.Version(fvi1.FileMajorPart, fvi1.FileMinorPart, fvi1.FileBuildPart, fvi1.FilePrivatePart);
                                System.Version v2 = new System.Version(fvi2.FileMajorPart, fvi2.FileMinorPart, fvi2.FileBuildPart, fvi2.FilePrivatePart);
                                switch (criteria)
                                {
                                    case FileCopyEnum.FILE_COPY_NOT_EQUAL:
                                        doCopy = (v1 != v2);
                                        break;
                                    case FileCopyEnum.FILE_COPY_EQUAL:
                                        doCopy = (v1 == v2);
                                        break;
                                    case FileCopyEnum.FILE_COPY_GREATER:
                                        doCopy = (v1 > v2);
                                        break;
                                    case FileCopyEnum.FILE_COPY_LOWER:
                                        doCopy = (v1 < v2);
                                        break;
                                    case FileCopyEnum.FILE_COPY_GREATER_OR_EQUAL:
                                        doCopy = (v1 >= v2);
                                        break;
                                    case FileCopyEnum.FILE_COPY_LOWER_OR_EQUAL:
                                        doCopy = (v1 <= v2);
                                        break;
                                }
                            }
                            else if (string.IsNullOrEmpty(fvi1.FileVersion) && string.IsNullOrEmpty(fvi2.FileVersion))
                            {
                                // Neither file has a version, so the last write times, read as
                                // local time, decide with the same operators as the version case.
                                // Times must match to the tick to count as equal, so
                                // FILE_COPY_EQUAL copies only files with identical timestamps.
                                doCopy = false;
                                // if not both version are present , try to evaluate last modified file date
                                DateTime file1Date = new DateTime(504911268000000000, DateTimeKind.Utc);
                                DateTime file2Date = new DateTime(504911268000000000, DateTimeKind.Utc);
                                // find out the last file date
                                try
                                {

                                    file1Date = File.GetLastWriteTime(fileInfoFrom.FullName);
                                    file2Date = File.GetLastWriteTime(fileInfoTo.FullName);
                                }
                                catch
                                {
                                    result = FileError.FILE_ERROR_READ_FILE;
                                }
                                // if we can get the date
                                if (file2Date.Year > 1601 && file1Date.Year > 1601)
                                {
                                    // and then test criteria
                                    switch (criteria)
                                    {
                                        case FileCopyEnum.FILE_COPY_NOT_EQUAL:
                                            doCopy = (file1Date != file2Date);
                                            break;
                                        case FileCopyEnum.FILE_COPY_EQUAL:
                                            doCopy = (file1Date == file2Date);
                                            break;
                                        case FileCopyEnum.FILE_COPY_GREATER:
                                            doCopy = (file1Date > file2Date);
                                            break;
                                        case FileCopyEnum.FILE_COPY_LOWER:
                                            doCopy = (file1Date < file2Date);
                                            break;
                                        case FileCopyEnum.FILE_COPY_GREATER_OR_EQUAL:
                                            doCopy = (file1Date >= file2Date);
                                            break;
                                        case FileCopyEnum.FILE_COPY_LOWER_OR_EQUAL:
                                            doCopy = (file1Date <= file2Date);
                                            break;
                                    }
                                }
                            }
                            else // overwrite if source has version but target not
                            {
                                // Source with a version against target without one copies, unless the
                                // criteria never overwrite. Target with a version against source without
                                // one never copies.
                                doCopy = !string.IsNullOrEmpty(fvi1.FileVersion) && criteria != FileCopyEnum.FILE_COPY_NEVER;
                            }
                        }
                    }
                    else
                    {
                        // FILE_COPY_ALLWAYS with an existing target skips all version and date
                        // checks.
                        doCopy = true;
                    }
                }
                else if (Directory.Exists(fileInfoTo.DirectoryName) )
                {
                    // copy to don't exists 
                    doCopy = true;
                }
                else
                {
                    result = FileError.FILE_ERROR_DIR_NOT_EXIST;
                    // destination directory doesn't exist
                    DoEvent(string.Format("Destination directory \"{0}\" doesn't exist.", fileInfoTo.DirectoryName),
                        OperationStatus.Failed, callBack);
                }
                // need to copy 
                if (doCopy)
                {
                    // Only the read-only bit triggers a reset. The whole attribute set is then
                    // replaced by Normal, and the saved fileAttr is written back after the copy,
                    // so hidden or system bits come back as well.
                    bool attributeHasChanged = false;
                    // check if read only flag must be changed 
                    if (fileInfoTo.Exists)
                    {
                        WinApi.ErrorModes mode = WinApi.Kernel32.SetErrorMode(WinApi.ErrorModes.SEM_FAILCRITICALERRORS);
                        try
                        {
                            fileAttr = File.GetAttributes(fileInfoTo.FullName);
                            // check readonly 
                            if ((fileAttr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                            {
                                // reset read only attribute
                                File.SetAttributes(fileInfoTo.FullName, FileAttributes.Normal);
                                attributeHasChanged = true;
                            }
                        }
                        catch (Exception ex3)
                        {
                            SetLastError(ex3);
                            // A failed attribute read or reset cancels the copy, so the target
                            // keeps its old content.
                            doCopy = false;
                            result = FileError.FILE_ERROR_CHANGE_ATTRIB;
                            // event on error
                            DoEvent(string.Format("Changing attribute of {0} failed: {1}", fileInfoTo.FullName, ex3.Message),
                                OperationStatus.Exception, callBack);
                        }
                        WinApi.Kernel32.SetErrorMode(mode);
                    }
                    if (doCopy)
                    {
                        WinApi.ErrorModes mode = WinApi.Kernel32.SetErrorMode(WinApi.ErrorModes.SEM_FAILCRITICALERRORS);
                        try
                        {
                            // do copy
                            File.Copy(fileInfoFrom.FullName, fileInfoTo.FullName, true);
                            if (File.Exists(fileInfoTo.FullName))
                            {
                                if (attributeHasChanged)
                                {
                                    // set back read only attributes
                                    try
                                    {
                                        File.SetAttributes(fileInfoTo.FullName, fileAttr);
                                    }
                                    catch (Exception ex)
                                    {
                                        SetLastError(ex);
                                        DoEvent(string.Format("Restoring attribute of {0} failed: {1}", fileInfoTo.FullName, ex.Message),
                                            OperationStatus.Exception, callBack);
                                    }
                                }
                                // A failure to restore the attributes is reported through an
                                // event, but it does not undo the copy, and the result is still
                                // success.
                                result = FileError.FILE_ERROR_NOTHING;
                                // event on success
                                DoEvent(string.Format("File {0} successfully copied to {1}.", fileInfoFrom.FullName, fileInfoTo.FullName),
                                OperationStatus.Succeeded, callBack);
                            }
                        }
                        catch (Exception ex2)
                        {
                            SetLastError(ex2);

                            result = FileError.FILE_ERROR_COPY_FILE;
                            // event on error
                            DoEvent(string.Format("Copying file {0} to {1} failed: {2}", fileInfoFrom.FullName, fileInfoTo.FullName, ex2.Message),
                                OperationStatus.Exception, callBack);
                        }
                        WinApi.Kernel32.SetErrorMode(mode);
                    }
                }
            }
            else
            {
                // event on error
                DoEvent(string.Format("Destination file \"{0}\" not found.", fileInfoFrom.FullName),
                    OperationStatus.Failed, callBack);
            }

            return (result);
        }
        /// <summary>
        /// Copies each pair from filesFrom[i] to filesTo[i]. A file left alone because of the
        /// criteria counts toward copyCount and as success. With breakOnError the loop stops at the
        /// first other outcome, and that result decides the return. Without it every pair is tried,
        /// and the return is true only if copyCount reaches the number of pairs. Example: three
        /// pairs, with one copied, one skipped by the criteria and one failing, give copyCount 2
        /// and false.
        /// </summary>
        public static bool CopyFilesWithVersionCheck(string[] filesFrom, string[] filesTo, FileCopyEnum criteria, bool breakOnError, ref int copyCount, FileUtilsEventHandler callBack)
        {
            FileError result = FileError.FILE_ERROR_INVALID_PARAMTER;
            copyCount = 0;
            // must be not null and equal length 
            if (filesFrom != null && filesTo != null && filesFrom.Length > 0 && filesFrom.Length == filesTo.Length)
            {

                // do copy
                for (int i = 0; i < filesFrom.Length; i++)
                {
                    try
                    {
                        result = CopyFileWithVersionCheck(filesFrom[i], filesTo[i], criteria, callBack);
                        if (result == FileError.FILE_ERROR_NOTHING || result == FileError.FILE_ERROR_COPY_CRITERIA)
                        {
                            copyCount += 1;
                            result = FileError.FILE_ERROR_NOTHING;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Invalid names throw ArgumentException inside CopyFileWithVersionCheck.
                        // This catch turns that into FILE_ERROR_EXCEPTION plus an event, so the
                        // loop can continue or break as for any other failure.
                        SetLastError(ex);
                        result = FileError.FILE_ERROR_EXCEPTION;
                        // event on error
                        DoEvent(string.Format("Copying file \"{0}\" to \"{1}\" failed: {2}", filesFrom[i], filesTo[i], ex.Message),
                            OperationStatus.Exception, callBack);

                    }
                    if (result != FileError.FILE_ERROR_NOTHING)
                    {
                        if (breakOnError)
                        {
                            break;
                        }
                    }
                }

            }
            // Checked only without breakOnError. It also replaces FILE_ERROR_INVALID_PARAMTER when
            // filesFrom is not null, and the method still returns false.
            if (!breakOnError && filesFrom != null && copyCount != filesFrom.Length)
            {
                result = FileError.FILE_ERROR_MASS_COPY;
            }
            return (result == FileError.FILE_ERROR_NOTHING);
        }
        /// <summary>
        /// Every pair is validated with IsValidFilePathName before anything is copied, so one bad
        /// source or target name returns false with copyCount 0 and no copies. Keys are unique, so
        /// each source appears once, and pairs are copied in key order.
        /// </summary>
        public static bool CopyFilesWithVersionCheck(SortedList<string, string> copyList, FileCopyEnum criteria, bool breakOnError, ref int copyCount, FileUtilsEventHandler callBack)
        {
            bool success = false;
            copyCount = 0;
            // must be not null and equal length 
            if (copyList != null && copyList.Count > 0)
            {
                int arraySize = 0;
                bool filesOk = true;
                // create array 
                string[] filesFrom = new string[copyList.Count];
                string[] filesTo = new string[copyList.Count];
                foreach (KeyValuePair<string, string> entry in copyList)
                {
                    if (IsValidFilePathName(entry.Key) && IsValidFilePathName(entry.Value))
                    {
                        filesFrom[arraySize] = entry.Key;
                        filesTo[arraySize] = entry.Value;
                        arraySize++;
                    }
                    else
                    {
                        filesOk = false;
                        break;
                    }
                }
                if (filesOk)
                {
                    success = CopyFilesWithVersionCheck(filesFrom, filesTo, criteria, breakOnError, ref copyCount, callBack);
                }
            }
            return (success);
        }



        /// <summary>
        /// set file attributes readonly / hidden
        /// </summary>
        /// <param name="fileLocation">file name</param>
        /// <param name="attributes">attribute string</param>
        /// <returns>true no error</returns>
        public static bool SetFileAttributes(string fileLocation, FileAttributes attributes)
        {
            // The given set replaces all current attributes instead of adding to them: passing
            // ReadOnly to a hidden file leaves it read-only but no longer hidden. Returns false
            // for a missing file or a failed call, and the exception is not recorded in LastError.
            if (System.IO.File.Exists(fileLocation))
            {
                try
                {
                    // do overwrite in any case
                    System.IO.File.SetAttributes(fileLocation, attributes);
                    return (true);
                }
                catch (Exception)
                {

                }
            }
            return (false);
        }








        /// <summary>
        /// tool to find out relative path
        /// </summary>
        /// <param name="mainDirPath">
        /// absoulute path to be relative to
        /// </param>
        /// <param name="absoluteFilePath">
        /// path to be turned into a relative path
        /// </param>
        /// <returns>
        /// relative path
        /// </returns>
        public static string EvaluateRelativePath(string mainDirPath, string absoluteFilePath)
        {
            // separate path elements of the main path
            string[] mainDirPathComponents = mainDirPath.Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);
            // separate path elements of the target path
            string[] absoluteFilePathComponents = absoluteFilePath.Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);

            // number of identical elements 
            int componentNumbers = 0;
            // calculate the same path elements 
            for (int componentCount = 0; componentCount < Math.Min(mainDirPathComponents.Length, absoluteFilePathComponents.Length); componentCount++)
            {
                // if path elements missmatch break
                if (!mainDirPathComponents[componentCount].ToLower().Equals(absoluteFilePathComponents[componentCount].ToLower()))
                {
                    // Components are compared lower-cased, so "C:\Data" and "c:\data\x" share two
                    // components. Leading and trailing separators were trimmed before splitting,
                    // so "C:\a\" and "C:\a" split the same way.
                    break;
                }
                // network name prefix or drive name 
                componentNumbers++;
            }

            //  nothing is identical return absolute path 
            if (componentNumbers == 0)
            {
                // With no shared first component, as with a different drive, there is no relative
                // form, and the absolute path is returned unchanged.
                return (absoluteFilePath);
            }
            // create backwards jumps 

            string tempRelativePath = string.Empty;
            // Adds one ".." for each main component past the shared ones. Example: main "C:\a\b\c"
            // and file "C:\a\d\e.txt" share "C:" and "a". Components "b" and "c" remain and give
            // "..\..", and the forward loop below adds "\d\e.txt", for "..\..\d\e.txt".
            for (int componentCount = componentNumbers; componentCount < mainDirPathComponents.Length; componentCount++)
            {
                if (componentCount > componentNumbers)
                {
                    tempRelativePath += Path.DirectorySeparatorChar;
                }
                tempRelativePath += "..";
            }

            // instert "." for same folder location
            if (tempRelativePath.Length == 0)
            {
                // A file inside the main folder gets a "." start, so main "C:\a" with "C:\a\x.txt"
                // gives ".\x.txt". Identical paths give just ".".
                tempRelativePath = ".";
            }
            //  add forward jumps 
            for (int componentCount = componentNumbers; componentCount < absoluteFilePathComponents.Length; componentCount++)
            {
                tempRelativePath += Path.DirectorySeparatorChar;
                tempRelativePath += absoluteFilePathComponents[componentCount];
            }

            return (tempRelativePath);
        }
        /// <summary>
        /// just used during testing phase to simulate access of singe functions
        /// </summary>
        /// <param name="paramStr"></param>
        /// <returns></returns>
		public static bool Test(string paramStr)
		{

			string errorInf = string.Empty;
			string test1 = string.Empty;
			bool accessOk = false;
			FileError ret = FileError.FILE_ERROR_NOTHING;
			try
			{
                // Creates a fixed folder chain on drive F: and tests paramStr for write access.
                // Exceptions from either call are swallowed. The return value reflects only the
                // ForceDirectory result, which starts as FILE_ERROR_NOTHING.
                ret = ForceDirectory(@"F:\temp1\a\b\c", null);
				bool ioError = false;
				accessOk = CanWriteToTarget(paramStr, ref ioError, ref errorInf);
			}
			catch
			{
			}
			return (ret == FileError.FILE_ERROR_NOTHING);
        }
        #endregion

        #endregion

        /// <summary>
        /// Text of the most recent failure from any method, including failure events raised through
        /// DoEvent. Successful calls do not clear it, so read it right after the call that failed.
        /// </summary>
        public static string LastError
        {
            get { return m_lastError; }
        }
    }
}
