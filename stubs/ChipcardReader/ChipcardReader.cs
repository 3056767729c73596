// Stand-in for the chip-card reader (a device): the card "in the reader" is the XML file named by the
// environment variable CHIPCARD_READER_CARD; without it no card is inserted.
using System;
using System.IO;
using System.Xml.Linq;

namespace Rendazo.ChipcardReaders
{
    public static class ChipcardReader
    {
        /// <summary>The inserted card's data, or null when there is no card.</summary>
        public static XElement Card
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("CHIPCARD_READER_CARD");
                return string.IsNullOrEmpty(path) || !File.Exists(path) ? null : XElement.Load(path);
            }
        }

        public static bool CardPresent
        {
            get { return Card != null; }
        }
    }
}
