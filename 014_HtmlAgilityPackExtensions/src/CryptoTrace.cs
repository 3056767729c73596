/*
 * Encrypts trace output so that only readers holding the matching RSA private key can read it. The
 * static constructor creates one random Rijndael key and IV per process, encrypts both with the
 * bundled RSA public key, and keeps them as Base64 strings. WriteHeader emits those strings, and
 * every message written afterwards is encrypted with the same shared transform and wrapped as
 * msg<Base64>. All output is gated by IsScraperTraceOn.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Security.Cryptography;

namespace HtmlAgilityPackExtensions
{
    public class CryptoTrace
    {
        /// <summary>
        /// Written into every header next to the encrypted key and IV.
        /// </summary>
        private const string PUBLIC_KEY_VERSION = "20110701";
        private static readonly string PUBLIC_KEY;
        private static ICryptoTransform CRYPTOOBJECT;
        private static string ENCRYPTED_KEY;
        private static string ENCRYPTED_VI;
        /// <summary>
        /// Off by default, so every write, flush and indent call does nothing until a caller sets
        /// IsScraperTraceOn to true.
        /// </summary>
        private static bool isScraperTraceOn = false;

        static CryptoTrace()
        {
            PUBLIC_KEY = Resource.PublicKey;
            // Both key size and block size are 256 bits in CBC mode. No key or IV is set, so the
            // class generates random ones.
            RijndaelManaged asyEncryptor = new RijndaelManaged();
            asyEncryptor.KeySize = 256;
            asyEncryptor.BlockSize = 256;
            asyEncryptor.Mode = CipherMode.CBC;
            CRYPTOOBJECT = (ICryptoTransform)asyEncryptor.CreateEncryptor();
            RSACryptoServiceProvider asyEncryptorKeys = new RSACryptoServiceProvider();
            asyEncryptorKeys.FromXmlString(PUBLIC_KEY);
            // The false argument selects PKCS#1 v1.5 padding. Base64 lets the encrypted key fit
            // into the text header.
            ENCRYPTED_KEY = Convert.ToBase64String(
                            asyEncryptorKeys.Encrypt(
                                asyEncryptor.Key,
                                false));
            ENCRYPTED_VI = Convert.ToBase64String(
                            asyEncryptorKeys.Encrypt(
                                asyEncryptor.IV,
                                false));
        }

        public static TraceListenerCollection Listeners
        {
            get { return Trace.Listeners; }
        }

        public static void Flush()
        {
            if (IsScraperTraceOn) Trace.Flush();
        }

        public static void Indent()
        {
            if (IsScraperTraceOn) Trace.Indent();
        }

        public static void Unindent()
        {
            if (IsScraperTraceOn) Trace.Unindent();
        }

        public static void TraceError(string message)
        {
            if (IsScraperTraceOn) Trace.TraceError(Encrypt(message));
        }
        
        public static void WriteLine(string message)
        {
            if (IsScraperTraceOn) Trace.WriteLine(Encrypt(message));
        }
        
        public static void WriteLine(Object value)
        {
            // Calls ToString on value only when tracing is on, so a null value throws only in that
            // case.
            if (IsScraperTraceOn) Trace.WriteLine(Encrypt(value.ToString()));
        }
        
        public static void WriteLine(string message, string category)
        {
            if (IsScraperTraceOn) Trace.WriteLine(Encrypt(message), category);
        }

        public static void WriteHeader(string header)
        {
            if (IsScraperTraceOn)
            {
                // Flushing first makes earlier buffered output appear before the new header.
                Flush();
                Trace.Write(header);
                Trace.Write(
                    "\n\n#pubkey-ver: " +
                    PUBLIC_KEY_VERSION +
                    Environment.NewLine +
                    "#aes256-cbc-key: " +
                    ENCRYPTED_KEY +
                    Environment.NewLine +
                    "#aes256-cbc-iv: " +
                    ENCRYPTED_VI +
                    "\n");
            }
        }

        private static string Encrypt(string plainText)
        {
            // Uses UTF-16 bytes, so decrypted output must be decoded as UTF-16. For example, "ab"
            // gives 4 bytes, which pad to one 32-byte block and become 44 Base64 characters.
            byte[] inputBuffer = System.Text.Encoding.Unicode.GetBytes(plainText);
            MemoryStream memStream = new MemoryStream();
            CryptoStream cs =
                new CryptoStream(memStream, CRYPTOOBJECT, CryptoStreamMode.Write);
            cs.Write(inputBuffer, 0, inputBuffer.Length);
            // Writes the final padded block. Without this step, the last partial block would be
            // missing from memStream.
            cs.FlushFinalBlock();
            cs.Close();
            byte[] encrypted = memStream.ToArray();
            memStream.Close();
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(
                    "msg<{0}>",
                    Convert.ToBase64String(encrypted));
            return sb.ToString();
        }

        public static bool IsScraperTraceOn
        {
            get { return isScraperTraceOn; }
            set { isScraperTraceOn = value; }
        }
    }
}
