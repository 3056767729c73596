using System;
using System.Collections.Generic;
using System.IO;

namespace Rendazo.Plugin
{
    public static partial class FileUtils
    {
        /// <summary>
        /// writes targetFile from the text of templateFile with each key of replaceList replaced by
        /// its value
        /// </summary>
        public static bool WriteAndReplaceTextFile(string targetFile, string templateFile, SortedList<string, string> replaceList, out string errorInfo)
        {
            errorInfo = string.Empty;
            string text = string.Empty;
            if (LoadTextFile(templateFile, ref text, ref errorInfo) != FileError.FILE_ERROR_NOTHING)
                return false;

            foreach (KeyValuePair<string, string> item in replaceList)
                text = text.Replace(item.Key, item.Value);

            return WriteTextFile(targetFile, text, ref errorInfo, true) == FileError.FILE_ERROR_NOTHING;
        }
    }
}
