namespace Rendazo.Plugin
{
	using System;
	using System.IO;
	using System.Text;

	/// <summary>
	///   LogWriter
	/// </summary>
	public class LogWriter : ILogWriter, IDisposable
	{
		/// <summary>
		///   Already disposed
		/// </summary>
		bool m_alreadyDisposed = false;

		/// <summary>
		///   Log File path
		/// </summary>
		protected string m_logfileName = string.Empty;

		/// <summary>
		///   Log is active?
		/// </summary>
		protected bool m_logActive = false;

		/// <summary>
		///   Enable Log?
		/// </summary>
		protected bool m_enableLog = false;

		/// <summary>
		///   Append Log?
		/// </summary>
		protected bool m_appendLog = false;

		/// <summary>
		///   Log File
		/// </summary>
		protected FileStream m_logfile;

		/// <summary>
		///   Log Writer
		/// </summary>
		protected StreamWriter m_logWriter;

		/// <summary>
		///   Ticks at start
		/// </summary>
		protected int m_startTicks;

		/// <summary>
		///   Ticks at last reset
		/// </summary>
		protected int m_ticks;

		/// <summary>
		///   Encoding
		/// </summary>
		protected Encoding m_encoding = Encoding.Default;

		/// <summary>
		///   Default constructor.
		/// </summary>
		public LogWriter()
			: this("log.log")
		{ }

		/// <summary>
		///   Parameter constructor.
		/// </summary>
		/// <param name="logFilename"></param>
		public LogWriter(string logFilename)
			: this(logFilename, false, false)
		{ }

		/// <summary>
		///   Parameter constructor.
		/// </summary>
		/// <param name="logFilename"></param>
		/// <param name="appendLog"></param>
		public LogWriter(string logFilename, bool appendLog)
			: this(logFilename, appendLog, false)
		{ }

		/// <summary>
		///   Parameter constructor.
		/// </summary>
		/// <param name="logFilename"></param>
		/// <param name="appendLog"></param>
		/// <param name="autoStart"></param>
		public LogWriter(string logFilename, bool appendLog, bool autoStart)
		{
			// Timer
			this.ResetTimer(true);

			// set params
			m_logfileName = logFilename;
			m_appendLog = appendLog;

			// start immidiately
			if (autoStart) {
				// The start result is dropped here, so check Active.
				DoStartLog();
			}
		}

		/// <summary>
		///   Parameter constructor.
		/// </summary>
		/// <param name="logFilename"></param>
		/// <param name="appendLog"></param>
		/// <param name="autoStart"></param>
		public LogWriter(string logFilename, Encoding encoding, bool appendLog, bool autoStart)
		{
			// Timer
			this.ResetTimer(true);

			// Set params
			if (encoding != null) {
				// A null encoding keeps Encoding.Default.
				m_encoding = encoding;
			}
			m_logfileName = logFilename;
			m_appendLog = appendLog;

			// start immidiately
			if (autoStart) {
				DoStartLog();
			}
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~LogWriter()
		{ }

		/// <summary>
		///   Dispose
		/// </summary>
		public void Dispose()
		{
			if (!m_alreadyDisposed) {

				// The flag is set first, so a second Dispose does nothing.
				this.m_alreadyDisposed = true;

				if (m_logActive) {
					// stop log if active
					this.Stop();
				}

				// say to GC suppress release
				GC.SuppressFinalize(this);
			}
		}

		/// <summary>
		/// Init and start log with options.
		/// </summary>
		protected bool DoStartLog()
		{
			// The base name is kept so that each retry replaces the suffix instead of adding to
			// it. m_logfileName keeps the last name tried, and Filename reports it.
			string baseFilename = m_logfileName;
			int newSuffix = 1;
			bool res = false;

			try {
				// Log init
				if (!m_logActive) {
					// file already exists
					if (File.Exists(m_logfileName) && m_appendLog) {
						// retry until create new file, 4 retry attemps alloved.
						while (!res) {
							try {
								// file opened with write/append settings
								// ... If opening fails, a suffix is added to the filename and a new write stream is tried.
								m_logfile = new FileStream(m_logfileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
								res = true;

							} catch (IOException) {
								// retry with new suffix file index
								m_logfileName = baseFilename + "_" + newSuffix.ToString();
								// Tries the base name, then _1, _2 and _3. The loop stops once the
								// fourth failure has set the name to the _4 suffix. The suffix
								// goes after the extension, e.g. "log.log_2".
								res = (newSuffix++ == 4);
							}
						}
					} else {
						// file opened with write settings
						m_logfile = new FileStream(m_logfileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
					}

					// Stream writable, create a new StreamWriter, active log, and say ok
					if (m_logfile.CanWrite == true) {
						m_logWriter = new StreamWriter(m_logfile, m_encoding);
						// Each write reaches the file at once, since the finalizer does nothing
						// and an undisposed writer is never flushed.
						m_logWriter.AutoFlush = true;

						// say res, if logWriter is null, it's can be disabled later for other process.
						m_enableLog = !(m_logWriter == null);
						// Active follows Enabled only at start. Enabled can later be cleared to
						// mute writes while the file stays open.
						m_logActive = m_enableLog;

						return m_enableLog;
					} else {
						return false;
					}
				} else {
					// Starting again while active keeps the current file and returns false.
					return false;
				}
			} catch (Exception) {
				// Any failure to open, in append or create mode, returns false and leaves the log
				// inactive.
				return false;
			}
		}

		/// <summary>
		///  Is Log Actived?
		/// </summary>
		public bool Active { get { return m_logActive; } }

		/// <summary>
		/// Is Log Enabled?
		/// </summary>
		public bool Enabled { get { return m_enableLog; } set { m_enableLog = value; } }

		/// <summary>
		/// Append on Start?
		/// </summary>
		public bool Append { get { return m_appendLog; } set { m_appendLog = value; } }

		/// <summary>
		/// Filename
		/// </summary>
		public string Filename
		{
			get {
				return m_logfileName;
			}
			set {
				// A new name is ignored while the stream is open. It takes effect on the next
				// Start.
				if (!m_logActive) {
					m_logfileName = value;
				}
			}
		}

		/// <summary>
		///   Start Log
		/// </summary>
		/// <returns></returns>
		public virtual bool Start()
		{
			return DoStartLog();
		}

		/// <summary>
		///   Stop Log
		/// </summary>
		public virtual void Stop()
		{
			if (this.m_logActive) {
				// Closing the writer also closes the FileStream. Enabled stays set, so later
				// writes fail inside Write's catch.
				this.m_logWriter.Close();
				this.m_logActive = false;
			}
		}

		/// <summary>
		///   Stopwatch Start
		/// </summary>
		public virtual void ResetTimer(bool isFirstReset)
		{
			// Timer
			m_ticks = System.Environment.TickCount;

			// Start only if is first reset
			if (isFirstReset) {
				// Later resets move only the interval mark. The start mark stays.
				m_startTicks = m_ticks;
			}
		}

		/// <summary>
		///   Stopwatch interval time.
		/// </summary>
		/// <returns></returns>
		public virtual void LogTimer(bool sinceStart, string infoText, bool writeWithTime)
		{
			string border = "=";
			int ticksUsed = 0;

			// Check params
			if (String.IsNullOrEmpty(infoText)) {
				// A null text becomes empty, shown as "[]".
				infoText = String.Empty;
			}

			// Get interval time
			if (sinceStart) {
				// TickCount is an int of milliseconds and wraps about every 24.9 days. Unchecked
				// subtraction still gives the right interval across a wrap: int.MinValue+99 minus
				// int.MaxValue-100 is 200.
				ticksUsed = System.Environment.TickCount - m_startTicks;
				infoText = String.Format("===== Time elapsed since start for [{0}]: {1} ms =====", infoText, ticksUsed);
			} else {
				ticksUsed = System.Environment.TickCount - m_ticks;
				infoText = String.Format("===== Time elapsed for [{0}]: {1} ms =====", infoText, ticksUsed);
			}

			// Write
			if (writeWithTime) {
				// Padding "=" to 80 gives a line of 80 '=' characters.
				Write(border.PadLeft(80, '='));
				Write(infoText);
				Write(border.PadLeft(80, '='));
			} else {
				// WriteWitoutTime adds no line break, so these three parts run together on one
				// line.
				WriteWitoutTime(border.PadLeft(80, '='));
				WriteWitoutTime(infoText);
				WriteWitoutTime(border.PadLeft(80, '='));
			}
		}

		/// <summary>
		///   Write binary data in log
		/// </summary>
		/// <param name="binaryData"></param>
		/// <param name="type"></param>
		public virtual void Write(byte[] binaryData, LogWriterBinaryDataType type)
		{
			string str = string.Empty;

			switch (type)
			{
				case LogWriterBinaryDataType.TypeHex:
					str = HexEncoding.ToString(binaryData);
					break;
				case LogWriterBinaryDataType.TypeBase64:
					// Base64 lines break every 76 characters.
					str = Convert.ToBase64String(binaryData, Base64FormattingOptions.InsertLineBreaks);
					break;
				default:
					break;
			}

			// Empty data, or a type not listed above, writes nothing.
			if (!string.IsNullOrEmpty(str)) {
				this.Write(str);
			}
		}

		/// <summary>
		///   Write string text message in log
		/// </summary>
		/// <param name="msg"></param>
		public virtual void Write(string msg)
		{
			// Print strings
			var stringToLog = new StringBuilder();
			stringToLog.AppendLine(String.Format("[{0}] {1}", System.DateTime.Now.ToString(), msg));
			Write(stringToLog);
		}

		/// <summary>
		///   Write Exception in Log
		/// </summary>
		/// <param name="exception"></param>
		public virtual void Write(Exception Exception, bool recurse, bool trace)
		{
			// Print strings
			var stringToLog = new StringBuilder();
			Exception aux = null;

			// Header
			stringToLog.AppendLine(String.Format("[{0}] {1}", System.DateTime.Now.ToString(), "Exception:"));

			// Exception
			stringToLog.AppendLine(Exception.Message);

			if (recurse) {
				// Get Inner Exception
				aux = Exception.InnerException;
				// Inner exceptions are written outermost first, each with its own trace. The outer
				// trace follows only when trace is set.
				while (aux != null) {
					stringToLog.AppendLine("Inner Exception:" + aux.Message);
					stringToLog.AppendLine(aux.StackTrace);
					aux = aux.InnerException;
				}
			}

			if (trace) {
				// Stack Trace
				stringToLog.AppendLine(Exception.StackTrace);
			}

			// Write Exception
			Write(stringToLog);
		}

		/// <summary>
		///   Write string in log
		/// </summary>
		/// <param name="strings"></param>
		public virtual void Write(StringBuilder strings)
		{
			// The check is on Enabled, not Active. Writer errors are swallowed, so logging never
			// throws to the caller.
			if (!m_enableLog) {
				return;
			}

			try {
				// Write Log
				this.m_logWriter.Write(strings);
			} catch (Exception) {
			}
		}

		/// <summary>
		///   Write string without timestamp in log
		/// </summary>
		/// <param name="msg"></param>
		public virtual void WriteWitoutTime(string msg)
		{
			if (!m_enableLog) {
				return;
			}

			try {
				// Write Log
				this.m_logWriter.Write(msg);
			} catch (Exception) {
			}
		}
	}
}
