/*
 * Declares plugin-wide types: a delegate that passes an MSHTML event object, a set of script
 * languages, and a logging contract that accepts text, exceptions, string builders, or binary
 * data.
 */
using System;
using System.Text;


using mshtml;
using System.Runtime.CompilerServices;

namespace Rendazo.Plugin
{
    /// <summary>
    /// This delegate is used for raising Dhtml Events.
    /// </summary>
    public delegate void DHTMLEvent(IHTMLEventObj e);

    /// <summary>
    /// Specifies a script's type.
    /// </summary>
    public enum ScriptType
    {
        /// <summary>
        /// Explicit values fix each script language to a stable integer.
        /// </summary>
        JavaScript = 0,
        JScript = 1,
        VBScript = 2
    }

    #region ILogWriter Interface

    /// <summary>
    /// Selects how the byte-array Write overload renders data: hexadecimal text or Base64.
    /// </summary>
    public enum LogWriterBinaryDataType
    {
        TypeHex = 0,
        TypeBase64 = 1
    }

    public interface ILogWriter
    {
        bool Enabled { get; set; }

        bool Start();
        void Stop();
        bool Append { get; }
        string Filename { get; }

        void ResetTimer(bool isFirstReset);
        void LogTimer(bool sinceStart,string infoText, bool writeWithTime);

        void Write(byte[] binaryData, LogWriterBinaryDataType type);
        void Write(string msg);
        void Write(Exception e,bool recurse, bool trace);
        void Write(System.Text.StringBuilder strings);

        void WriteWitoutTime(string msg);
    }

    #endregion
}
