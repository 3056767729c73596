using System;
using System.IO;
using Rendazo.LetsTrade.Logging;

namespace Rendazo.LetsTrade.LetsTradeDB
{
    public static class Utils
    {
        private static LTLogger logger = new LTLogger(LTLogger.ConfiguredLoggers.LogLogger);

        /// <summary>
        /// the stick directory
        /// </summary>
        public static string StickDir
        {
            get
            {
                if (LTTechDB.Instance != null)
                {
                    if (LTTechDB.Instance.IsStickEdition && !String.IsNullOrEmpty(LTTechDB.Instance.StickDirectory))
                        return LTTechDB.Instance.StickDirectory;
                    else
                        return "";
                }
                else
                    return "";
            }
        }

        /// <summary>
        /// true if LetsTrade is running in STICK edition
        /// false otherwise
        /// </summary>
        public static bool IsStick
        {
            get { return (LTTechDB.Instance != null && LTTechDB.Instance.IsStickEdition && !String.IsNullOrEmpty(LTTechDB.Instance.StickDirectory)); }
        }

        /// <summary>
        /// Checks whether given sPath is relative
        /// </summary>
        /// <returns>true if path is relative, false if it is an absolute path or empty</returns>
        public static bool IsRelativ(string sPath)
        {
            if (String.IsNullOrEmpty(sPath))
                return false;

            return !Path.IsPathRooted(sPath);
        }

        /// <summary>
        /// If running as STICK version => returns the drive letter of the
        /// root of the stick drive.
        /// </summary>
        public static string GetStickRoot()
        {
            if (IsStick && !IsRelativ(StickDir))
                return Path.GetPathRoot(StickDir);

            return "";
        }

        /// <summary>
        /// If running as STICK version => converts the path given from absolute
        /// to relative path
        /// </summary>
        /// <param name="sAbsPath">path to convert</param>
        /// <returns></returns>
        public static string GetRelativPathToStickRoot(string sAbsPath)
        {
            string sRetVal = sAbsPath;
            string sPostFix = "";

            logger.Info(TextHelpers.DecodeBase64Unicode("") + sAbsPath + TextHelpers.DecodeBase64Unicode("KQA="));
            if (sRetVal.Contains(TextHelpers.DecodeBase64Unicode("PwA=")))
            {
                sPostFix = sRetVal.Substring(sRetVal.IndexOf('?'), sRetVal.Length - sRetVal.IndexOf('?'));
                sRetVal = sRetVal.Replace(sPostFix, TextHelpers.DecodeBase64Unicode("IAA="));
                sRetVal = sRetVal.Trim();
            }

            try
            {
                if (IsStick && !IsRelativ(sRetVal) && File.Exists(sRetVal))
                {
                    string sStickRoot = GetStickRoot();

                    if (!String.IsNullOrEmpty(sStickRoot))
                    {
                        sStickRoot = TextHelpers.DecodeBase64Unicode("XgA=") + sStickRoot.Replace(TextHelpers.DecodeBase64Unicode("XAA="), TextHelpers.DecodeBase64Unicode("IAA=")).Trim();

                        if (System.Text.RegularExpressions.Regex.IsMatch(sRetVal, sStickRoot, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                            sRetVal = System.Text.RegularExpressions.Regex.Replace(sRetVal, TextHelpers.DecodeBase64Unicode("XgBbAGEALQB6AHwAQQAtAFoAXQB7ADEAfQA6AA=="), TextHelpers.DecodeBase64Unicode("LgA=")); //Replace first 'x:' with '.'
                    }
                }
            }
            catch
            {
                return sAbsPath;
            }


            if (!String.IsNullOrEmpty(sPostFix))
                sRetVal += sPostFix;

            logger.Info(TextHelpers.DecodeBase64Unicode("UgBlAHQAdQByAG4AIABWAGEAbAB1AGUAOgAgAA==") + sRetVal);

            return sRetVal;
        }

        /// <summary>
        /// If running as STICK version => convert a relative path to an absolute path
        /// </summary>
        /// <param name="sRelPath">path to convert</param>
        /// <returns>absolute path if running as STICK version, sRelPath if not running as STICK</returns>
        public static string GetAbsolutePathToStickRoot(string sRelPath)
        {
            string sRetVal = sRelPath;
            string sPostFix = "";

            logger.Info(TextHelpers.DecodeBase64Unicode("") + sRelPath + TextHelpers.DecodeBase64Unicode("KQA="));
            if (sRetVal.Contains(TextHelpers.DecodeBase64Unicode("PwA=")))
            {
                sPostFix = sRetVal.Substring(sRetVal.IndexOf('?'), sRetVal.Length - sRetVal.IndexOf('?'));
                sRetVal = sRetVal.Replace(sPostFix, TextHelpers.DecodeBase64Unicode("IAA="));
                sRetVal = sRetVal.Trim();
            }

            try
            {
                if (IsStick && IsRelativ(sRetVal))
                {
                    string sStickRoot = GetStickRoot();

                    if (!String.IsNullOrEmpty(sStickRoot))
                        sRetVal = System.Text.RegularExpressions.Regex.Replace(sRetVal, TextHelpers.DecodeBase64Unicode("XgAuAFwAXAA="), sStickRoot.ToUpper());
                }
            }
            catch
            {
                return sRelPath;
            }


            if (!String.IsNullOrEmpty(sPostFix))
                sRetVal += sPostFix;

            logger.Info(TextHelpers.DecodeBase64Unicode("UgBlAHQAdQByAG4AIABWAGEAbAB1AGUAOgAgAA==") + sRetVal);

            return sRetVal;
        }

        /// <summary>
        /// Checks for existence of certificate (string)
        /// </summary>
        /// <param name="sKeyFile"></param>
        /// <returns></returns>
        public static bool ExistsKeyFile(string sKeyFile)
        {
            string sLocalFile = sKeyFile;
            string sPostFix = "";

            if (sLocalFile.Contains(TextHelpers.DecodeBase64Unicode("PwA=")))
            {
                sPostFix = sLocalFile.Substring(sLocalFile.IndexOf('?'), sLocalFile.Length - sLocalFile.IndexOf('?'));
                sLocalFile = sLocalFile.Replace(sPostFix, TextHelpers.DecodeBase64Unicode("IAA="));
                sLocalFile = sLocalFile.Trim();
            }

            return File.Exists(sLocalFile);
        }
    }
}
