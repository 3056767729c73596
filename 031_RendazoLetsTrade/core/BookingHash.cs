using System;

namespace Rendazo.LetsTrade.Types.BaseTypes
{
    /// <summary>
    /// What a turnover download keeps between runs to recognise bookings already delivered.
    /// </summary>
    public partial class BookingHashBlob
    {
        public bool UseBlob { get; set; }
        public DateTime Grenztag { get; set; }
        public Abgleichmethode Methode { get; set; }
    }
}
