/*
 * Reads a command line whose second argument carries an XML document, optionally base64 encoded,
 * and turns it into a CmdXmlHandler with XmlSerializer. Parsing runs from either constructor or
 * from ParseCmdLine. Each parse first resets the validity, data and error fields, then decodes the
 * data, deserializes it and collects any arguments that follow it. DeserializeCmdLine writes the
 * handler back out as text, but only after a parse has ended valid. WriteLog handles every
 * message; it also keeps the last error text, which LastError and CmdLineParameters report.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using Rendazo.LansaLin;
using Rendazo.Plugin;
using System.Collections.Generic;

namespace Rendazo.LorleVan
{
    public class CmdLineHandler
    {
        /// <summary>
        /// DoParseCmdLine requires more than this many characters in the data argument, so "abc" is
        /// accepted and "ab" is reported as no data.
        /// </summary>
        private const int MIN_CMDLINE_LEN = 2;

        private LogWriter m_logWriter;
        private bool m_dataAvailable;
        private bool m_valid;
        private CmdXmlHandler m_cmdXmlHandler;
        /// <summary>
        /// Filled only when arguments follow the XML argument; otherwise it stays null, so callers
        /// of AdditionalParams must handle null.
        /// </summary>
        private List<string> m_additionalParams;
        private string m_cmdString = string.Empty;
        private string m_lastError = string.Empty;

        /// <summary>
        /// Caller-supplied parameters must use the same layout as Environment.GetCommandLineArgs:
        /// index 0 is skipped as the program path and index 1 holds the data. A null or empty array
        /// falls back to the process's own arguments. No log writer is set here, so error messages
        /// are only kept for LastError.
        /// </summary>
        public CmdLineHandler(bool parse, string[] parameters)
        {
            if (parse)
            {
                if (parameters != null && parameters.Length > 0)
                {
                    DoParseCmdLine(true, parameters);
                }
                else
                {
                    DoParseCmdLine(true, Environment.GetCommandLineArgs());
                }
            }
        }

        public CmdLineHandler(LogWriter logWriter, bool parse)
        {
            m_logWriter = logWriter;
            if (parse)
            {
                DoParseCmdLine(true, Environment.GetCommandLineArgs());
            }
        }

        public bool ParseCmdLine(bool isBase64Encoded, string[] parameters)
        {
            if (parameters != null && parameters.Length > 0)
            {
                return DoParseCmdLine(true, parameters);
            }
            return DoParseCmdLine(true, Environment.GetCommandLineArgs());
        }

        public bool DeserializeCmdLine(bool isBase64Encoded, ref string cmdXml)
        {
            return DoSerializeCmdLine(isBase64Encoded, ref cmdXml);
        }

        /// <summary>
        /// Serializes the handler from the last parse back into XML, converting it to base64 when
        /// asked. cmdLine is cleared first so any failure returns false with an empty string;
        /// success also requires a non-empty result.
        /// </summary>
        private bool DoSerializeCmdLine(bool isBase64Encoded, ref string cmdLine)
        {
            cmdLine = string.Empty;
            if (!m_valid)
            {
                WriteLog("SerializerCmdLine: can't deserialize invalid commandline", true);
                return false;
            }

            XmlSerializer serializer = new XmlSerializer(typeof(CmdXmlHandler));
            try
            {
                using (StringWriter writer = new StringWriter())
                {
                    serializer.Serialize(writer, m_cmdXmlHandler);
                    string xml = writer.ToString();
                    cmdLine = isBase64Encoded ? ConvertHelper.ConvertStringToBase64(xml) : xml;
                }
                WriteLog(string.Format("SerializerCmdLine: success ({0} characters)", cmdLine.Length), false);
                return cmdLine != string.Empty;
            }
            catch (Exception ex)
            {
                WriteLog("SerializerCmdLine: exception.", true);
                WriteLog(ex);
                return false;
            }
        }

        private bool DoParseCmdLine(bool isBase64Encoded, string[] parms)
        {
            // State is reset before any check so a failed reparse cannot leave Valid or
            // DataAvailable true from an earlier call.
            m_valid = false;
            m_dataAvailable = false;
            m_cmdString = string.Empty;
            m_lastError = string.Empty;

            // the xml data is expected as first parameter after the program path
            m_dataAvailable = (parms.Length >= 2) && (parms[1].Length > MIN_CMDLINE_LEN);
            if (!m_dataAvailable)
            {
                WriteLog("No commandline parameters available.", true);
                return false;
            }

            byte[] xmlBytes;
            Encoding xmlEncoding;
            if (isBase64Encoded)
            {
                string base64Param = parms[1];
                WriteLog(string.Format("CallParameters[Base64]: {0} characters", base64Param.Length), false);
                try
                {
                    // The bytes returned through the out parameter are what the XML reader parses;
                    // the encoding found from them is used only in the log line below. A decoding
                    // exception is caught, logged and turned into a false result.
                    m_cmdString = ConvertHelper.Base64Decode(base64Param, out xmlBytes);
                    xmlEncoding = ConvertHelper.GetEncoding(xmlBytes);
                }
                catch (Exception ex)
                {
                    WriteLog("Exception: Decoding base64 command line.", true);
                    WriteLog(ex);
                    return false;
                }
            }
            else
            {
                // Plain text is converted with Encoding.ASCII, which replaces any character
                // outside ASCII with '?' before parsing.
                xmlEncoding = Encoding.ASCII;
                m_cmdString = parms[1];
                xmlBytes = Encoding.ASCII.GetBytes(m_cmdString);
            }

            WriteLog(string.Format("CallParameters[Xml Coding: {0}]: {1} characters", xmlEncoding.EncodingName, m_cmdString.Trim().Length), false);

            XmlSerializer serializer = new XmlSerializer(typeof(CmdXmlHandler));
            try
            {
                // DTD processing is prohibited and no resolver is set, so a document containing a
                // DTD throws, caught below as a false result, and no external resources are
                // fetched while reading.
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                readerSettings.XmlResolver = null;
                using (MemoryStream xmlStream = new MemoryStream(xmlBytes))
                using (XmlReader xmlReader = XmlReader.Create(xmlStream, readerSettings))
                {
                    m_cmdXmlHandler = (CmdXmlHandler)serializer.Deserialize(xmlReader);
                }

                if (m_cmdXmlHandler == null)
                {
                    WriteLog("Error: unable to deserialize commandline.", true);
                    return false;
                }

                // Validity comes from the deserialized handler's own Valid; an invalid handler is
                // kept so its LastError can still be reported, and the trailing arguments are
                // still collected.
                m_valid = m_cmdXmlHandler.Valid;
                if (m_valid)
                {
                    WriteLog("Success parsing commandline.", false);
                }
                else
                {
                    WriteLog("Error: Invalid commandline parameters.", false);
                    WriteLog(m_cmdXmlHandler.LastError, true);
                }

                // everything behind the xml data is kept as additional parameter
                if (parms.Length > 2)
                {
                    WriteLog("Additional paramters present: " + (parms.Length - 2), false);
                    m_additionalParams = new List<string>();
                    for (int index = 2; index < parms.Length; index++)
                    {
                        m_additionalParams.Add(parms[index]);
                    }
                }
                return m_valid;
            }
            catch (Exception ex)
            {
                WriteLog("Exception: Deserializing command line.", true);
                WriteLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Each message goes to the log writer when one is set; messages flagged as errors are also
        /// kept even without a writer, the most recent one overwriting earlier ones.
        /// </summary>
        private void WriteLog(string msg, bool isError)
        {
            if (m_logWriter != null)
            {
                m_logWriter.Write(msg);
            }
            if (isError)
            {
                m_lastError = msg;
            }
        }

        private void WriteLog(Exception e)
        {
            if (m_logWriter != null)
            {
                m_logWriter.Write(e, true, true);
                m_lastError = e.Message;
            }
        }

        /// <summary>
        /// Errors recorded by this class take precedence; the handler's own LastError is returned
        /// only when none was recorded here.
        /// </summary>
        public string LastError
        {
            get
            {
                if (m_lastError != string.Empty)
                {
                    return m_lastError;
                }
                if (m_cmdXmlHandler != null && m_cmdXmlHandler.LastError != string.Empty)
                {
                    return m_cmdXmlHandler.LastError;
                }
                return string.Empty;
            }
        }

        public bool Valid { get { return m_valid; } }
        public bool DataAvailable { get { return m_dataAvailable; } }
        public string CommandString { get { return m_cmdString; } }
        public List<string> AdditionalParams { get { return m_additionalParams; } }

        /// <summary>
        /// Without a deserialized handler a fresh object is built from the raw state, including
        /// DataAvailable; otherwise the handler's Parameters object is returned with Handler,
        /// AdditionalParams, CommandLine and ErrorStr overwritten from this instance on each read.
        /// </summary>
        public CmdLineParameters CmdLineParameters
        {
            get
            {
                CmdLineParameters parameters;
                if (m_cmdXmlHandler == null)
                {
                    parameters = new CmdLineParameters();
                    parameters.Handler = this;
                    parameters.CommandLine = m_cmdString;
                    parameters.DataAvailable = m_dataAvailable;
                    parameters.AdditionalParams = m_additionalParams;
                    parameters.ErrorStr = LastError;
                    return parameters;
                }

                parameters = m_cmdXmlHandler.Parameters;
                parameters.Handler = this;
                parameters.AdditionalParams = m_additionalParams;
                parameters.CommandLine = m_cmdString;
                parameters.ErrorStr = LastError;
                return parameters;
            }
        }
    }
}
