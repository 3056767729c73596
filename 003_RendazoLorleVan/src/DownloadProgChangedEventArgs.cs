/*
 * Read-only snapshot of download progress: bytes received, expected total, overall percentage and
 * the caller's user state, all set once in the constructor. The class derives from no framework
 * event-args type, so it carries its own UserState.
 */
namespace Rendazo.LorleVan
{
    public class DownloadProgChangedEventArgs
    {
        private object m_userState;
        /// <summary>
        /// Stored as a byte, so the value ranges from 0 to 255 with no check against 100 here.
        /// </summary>
        private byte m_allPercentageDone = 0;
        private long m_bytesReceived = 0;
        private long m_totalBytesToReceive = 0;

        public DownloadProgChangedEventArgs(object userState, long bytesReceived, long totalBytesToReceive, byte allPercentageDone)
        {
            this.m_userState = userState;
            this.m_bytesReceived = bytesReceived;
            this.m_totalBytesToReceive = totalBytesToReceive;
            this.m_allPercentageDone = allPercentageDone;
        }

        public byte AllPercentage
        {
            get
            {
                return m_allPercentageDone;
            }
        }

        public long BytesReceived
        {
            get
            {
                return m_bytesReceived;
            }
        }

        public long TotalBytesToReceive
        {
            get
            {
                return m_totalBytesToReceive;
            }
        }

        public object UserState
        {
            get
            {
                return m_userState;
            }
        }
    }
}
