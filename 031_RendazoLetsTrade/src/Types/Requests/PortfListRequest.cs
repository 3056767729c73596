using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    /// <summary>
    /// Portfolio - Wertpapierliste. Dient der Abfrage der Wertpapierliste des Depots zum Account
    /// </summary>
    public class PortfListRequest
    {
        /// <summary>
        /// All four fields are nullable or reference types, so each stays null when the caller does
        /// not set it.
        /// </summary>
        private int? _exchRateQuality;
        private int? _maxNo_Entries;
        private string _portfolioSecur_List_Ccy;
        private string _scrollRef;

        public override string ToString()
        {
            return this.ToNameValueString(false);
        }
        
        /// <summary>
        /// Art des Wechselkurses. 0=Portfolionenwährung zu Handelswährung; 1=Handelswährung zu Portfolionenwährung
        /// </summary>
        public int? ExchRateQuality
        {
            get { return _exchRateQuality; }
            set { _exchRateQuality = value; }
        }

        /// <summary>
        /// Maximale Anzahl Datensätze bei einer Abfrage. 0=alle
        /// </summary>
        public int? MaxNo_Entries
        {
            get { return _maxNo_Entries; }
            set { _maxNo_Entries = value; }
        }

        /// <summary>
        /// Portfoliowährung der Wertpapiere.
        /// </summary>
        public string PortfolioSecur_List_Ccy
        {
            get { return _portfolioSecur_List_Ccy; }
            set { _portfolioSecur_List_Ccy = value; }
        }

        /// <summary>
        /// Referenz auf vorherige Abfragen
        /// </summary>
        public string ScrollRef
        {
            get { return _scrollRef; }
            set { _scrollRef = value; }
        }
    }
}
