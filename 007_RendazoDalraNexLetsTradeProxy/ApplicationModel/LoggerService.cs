using System;
using System.IO;
using Rendazo.ApplicationModel.Contracts;

namespace Rendazo.ApplicationModel
{
    /// <summary>
    /// Writes log entries as lines to a text file (appSettings "LogFile", by default
    /// Rendazo.log in the temp folder).
    /// </summary>
    public class LoggerService : ILoggerService
    {
        private readonly object _lock = new object();

        public string FileName { get; set; } =
            System.Configuration.ConfigurationManager.AppSettings["LogFile"]
            ?? Path.Combine(Path.GetTempPath(), "Rendazo.log");

        public void Log(Category category, string message)
        {
            Log(category, message, true);
        }

        public void Log(Category category, string message, bool canLog)
        {
            if (!canLog)
            {
                return;
            }

            lock (_lock)
            {
                File.AppendAllText(FileName, string.Format("{0:s} {1}: {2}{3}", DateTime.Now, category, message, Environment.NewLine));
            }
        }

        public void Log(Category category, Exception exception)
        {
            Log(category, exception.ToString(), true);
        }

        public void Log(Category category, Exception exception, bool canLog, string message, Priority priority)
        {
            Log(category, string.Format("[{0}] {1}: {2}", priority, message, exception), canLog);
        }

        public void ResetLogger()
        {
            lock (_lock)
            {
                if (File.Exists(FileName))
                {
                    File.Delete(FileName);
                }
            }
        }
    }
}
