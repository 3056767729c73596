/*
 * Wraps one LTGeldkarte contents request so callers get a bool result and an out string, with
 * exceptions logged rather than thrown.
 */
using System;

using Rendazo.LetsTrade.Logging;
using Rendazo.LetsTrade.Utils;
using Rendazo.LetsTrade.VELSAFENAdapter;

namespace Rendazo.LetsTrade.DispatcherTargets
{
    public static class LTGeldkarteRequests 
    {
        static LTLogger _log;

        static LTGeldkarteRequests()
        {
            _log = new LTLogger(LTLogger.ConfiguredLoggers.LetsTrade);
        }

        public static bool DoGeldkarte(out string sXMLOut)
        {
            bool bRetVal = false;
            // Set before the try so a throwing call leaves an empty string rather than a partial
            // value.
            sXMLOut = ""; 

            try
            {
                sXMLOut = LTGeldkarte.GetContentsAsXML();
                bRetVal = true;
            }
            catch (Exception ex)
            {
                // Failures are logged at info level only, so bRetVal stays false.
                _log.Info(ex.Message + global::TextHelpers.DecodeBase64Text("IAAoAEQAbwBHAGUAbABkAGsAYQByAHQAZQApAA=="));
            }

            return bRetVal;
        }
    }
}
