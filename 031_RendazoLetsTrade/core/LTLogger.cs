using System;
using System.Diagnostics;

namespace Rendazo.LetsTrade
{
    /// <summary>
    /// The engine's log: each logger writes its lines, tagged with its name, to the trace listeners.
    /// </summary>
    public partial class LTLogger
    {
        public enum ConfiguredLoggers { None, LT_Bank, CommonNLogger, EXTERN, LogLogger, LetsTrade, LetsTradeLogger, LetsTradeTransLogger, LetsBanking }

        private readonly ConfiguredLoggers logger;

        /// <summary>
        /// Set while an error report is being put together.
        /// </summary>
        public static bool IsReporting { get; set; }

        /// <summary>
        /// When set, the lines are also appended to this file.
        /// </summary>
        public static string LogFileName { get; set; }

        public LTLogger(ConfiguredLoggers logger)
        {
            this.logger = logger;
        }

        public void Info(string message)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + logger + "] " + message;
            Trace.WriteLine(line);
            string file = LogFileName;
            if (!string.IsNullOrEmpty(file))
            {
                lock (typeof(LTLogger))
                    System.IO.File.AppendAllText(file, line + Environment.NewLine);
            }
        }
    }
}

namespace Rendazo.LetsTrade.Logging
{
    /// <summary>
    /// The engine's log under the name the FinTS adapter uses.
    /// </summary>
    public partial class LTLogger : Rendazo.LetsTrade.LTLogger
    {
        public LTLogger(ConfiguredLoggers logger) : base(logger)
        {
        }
    }
}
