/*
 * Carries the outcome of one finished download on top of AsyncCompletedEventArgs: whether it
 * succeeded, whether all downloads are done, and the file's name and size. A handler can change
 * Succeeded, FileName and FileSize after construction, while AllCompleted stays as the constructor
 * set it.
 */
using System;
using System.ComponentModel;

namespace Rendazo.LorleVan
{
    public class DownloadCompletedEventArgs : AsyncCompletedEventArgs
    {
        private bool m_succeeded;
        private bool m_allCompleted;
        private string m_fileName = string.Empty;
        private long m_fileSize = 0;

        /// <summary>
        /// Error, cancelled and userState go to the base class; the other four arguments fill this
        /// class's fields.
        /// </summary>
        public DownloadCompletedEventArgs(Exception error, bool cancelled, object userState,
            bool succeeded, bool allCompleted, string fileName, long fileSize)            
            : base(error, cancelled, userState)
        {
            m_succeeded = succeeded;
            m_allCompleted = allCompleted;
            m_fileName = fileName;
            m_fileSize = fileSize;
        }

        public string FileName
        {
            get
            {
                return m_fileName;
            }
            set
            {
                m_fileName = value;
            }
        }
        
        public long FileSize
        {
            get
            {
                return m_fileSize;
            }
            set
            {
                m_fileSize = value;
            }
        }

        public bool Succeeded
        {
            get
            {
                return m_succeeded;
            }
            set
            {
                m_succeeded = value;
            }
        }

        public bool AllCompleted
        {
            get
            {
                return m_allCompleted;
            }
        }
    }
}
