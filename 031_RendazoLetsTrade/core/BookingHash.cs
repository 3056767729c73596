using System;
using System.Collections.Generic;

namespace Rendazo.LetsTrade.Types
{
    /// <summary>
    /// What a turnover download keeps between runs to recognise bookings already delivered.
    /// </summary>
    public partial class BookingHashBlob
    {
        public bool UseBlob { get; set; }
        public DateTime Grenztag { get; set; }
        public Abgleichmethode Methode { get; set; }

        /// <summary>
        /// Matching hashes of the bookings from Grenztag on that were delivered already.
        /// </summary>
        public List<string> Hashes { get; set; } = new List<string>();
    }
}

namespace Rendazo.LetsTrade.Types
{
    /// <summary>
    /// A booking hash blob to and from the text the client keeps between downloads.
    /// </summary>
    public static partial class BookingHashSerializer
    {
        public static string Serialize(BookingHashBlob blob)
        {
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(BookingHashBlob));
            using (System.IO.StringWriter writer = new System.IO.StringWriter())
            {
                serializer.Serialize(writer, blob);
                return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(writer.ToString()));
            }
        }

        public static BookingHashBlob Deserialize(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(BookingHashBlob));
            using (System.IO.StringReader reader = new System.IO.StringReader(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(text))))
                return (BookingHashBlob)serializer.Deserialize(reader);
        }
    }
}
