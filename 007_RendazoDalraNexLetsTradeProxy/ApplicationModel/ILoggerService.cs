using System;

namespace Rendazo.ApplicationModel.Contracts
{
    /// <summary>
    /// Log categories of the application model.
    /// </summary>
    public enum Category
    {
        Application,
        Debug,
        Error,
        Exception,
        Method,
        ProcedureStart,
        TabProtocol
    }

    /// <summary>
    /// Priority of a log entry.
    /// </summary>
    public enum Priority
    {
        Low,
        Normal,
        High
    }

    /// <summary>
    /// The logging service the application resolves from its Unity container.
    /// </summary>
    public interface ILoggerService
    {
        void Log(Category category, string message);

        /// <summary>
        /// Writes the message only when canLog is true.
        /// </summary>
        void Log(Category category, string message, bool canLog);

        void Log(Category category, Exception exception);

        void Log(Category category, Exception exception, bool canLog, string message, Priority priority);

        /// <summary>
        /// Starts a new log, so later entries no longer go to the old one.
        /// </summary>
        void ResetLogger();
    }
}
