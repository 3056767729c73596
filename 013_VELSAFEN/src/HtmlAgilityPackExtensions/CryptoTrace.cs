using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace HtmlAgilityPackExtensions
{
    /// <summary>
    /// Manage TraceOuput and encrypt it.
    /// The Trace Output is encrypted with Rijndael 256 Bit.
    /// The 256 Bit Key and IV is used with RSA 2048 Bit Encryption.
    /// The finally encrypted output is saved in the first 256 Bytes of any TraceOutput
    /// This file contains:
    ///  - The Rijndael encrypted Trace Output
    ///  - The RSA encrypted Rijndael Key (32 Bytes)
    ///  - The RSA encrypted Rijndael IV (32 Bytes)
    /// So any trace output can only be read by the party which owns the RSAPrivate Key.
    /// For debugging a VELSAFEN Bug-Report simply save the .velsafen.encrypted.trace file and send it to us.
    /// We will decrypt it with our private RSA key and solve the bug. None else (neither the initial TraceOutput nor us) can
    /// read the encrypted trace reports.
    /// No more loss of privacy due to wrong information hiding or bad information classification. The huge RSA Key can't be broken (hopefully)
    /// </summary>
    public partial class CryptoTrace
    {
        private const string pubkey = "20110701";

        static readonly string pubKeyString =
            "<RSAKeyValue>"
            + "<Modulus>2mf9eid0Q3z3nXO1FcR487cNuC3m4etoxR2D"
            + "Owmh/aASIFVkgI3NgJAzdOLCiseQsk51GRPcIsSlPusN"
            + "uiOqSbA4jOCw0kJhdRZ68Xkz2orjaBNGf6OkvR7s0x7l"
            + "Wi64R2AH/PcrvvEzHO2+BU+NxCMFwAo/91q/L88c/Ke/"
            + "g3KtiFW1KL94a5BD2fd2vnwXBn5iLOCG/9U45Nm+rqA+"
            + "BfD/IMMY8TNzRXJmatKbvZUYnF2wccSS9Sq7iySHSY+r"
            + "yWvUsIvuNzKzFDuTOe7R9K6SePw59F7wY4EUPAPIjbyB"
            + "EIjyS2ummcJwh6Rz+9YFbXgLogldzfunMWbvFN5uyW4s"
            + "k8KdKe1N4JuxZRq3daznETsj0zI7c1xnLOFKsjpuQQ1q"
            + "XliXbIyIGwB5oI+25KnOGH8jJxkWuda9DvJ6HYWNYam0"
            + "DxANizx4rbTvZqjR+eDXVx0LJxtDbpwr9HV+opkaF/fB"
            + "/I94p0Z6E1u9x2w/2YIf4p72sFrx4BD0BiFVriWvpLhH"
            + "iqlkszxaiN8HvGD7EeFGReL8Qq7pSSyzG8PIOS03xWGu"
            + "PeqaSLp99GQmY9848qN6Bz3j7Y5OFDXGHQF2HPpco+q9"
            + "iJVGL61NAK/irTZJAI+G1mlTekGBi+HgFJMVGvp/MIjn"
            + "mIEVOOPb4+uDNN/zgBThCR4z5JPvCPMLk30mg13MU5at"
            + "3F8SNjc=</Modulus>"
            + "<Exponent>AQAB</Exponent></RSAKeyValue>";

        private static bool _traceScraperOn;

        static ICryptoTransform aesObj;
        static string EncryptedKey, EncryptedIV;
        static readonly int MaxRecusion = 10;

        /// <summary>
        /// One key and IV are created per process, so every trace line is encrypted under the same
        /// pair and the header written by WriteHeader holds for all of them.
        /// </summary>
        static readonly bool lineKeyReady = CreateLineKey();

        private static bool CreateLineKey()
        {
            // A 256-bit block makes the IV 32 bytes, the same size as the key, so both fit in one
            // RSA block each.
            var rijAlg = new RijndaelManaged { KeySize = 256, BlockSize = 256, Mode = CipherMode.CBC };
            aesObj = rijAlg.CreateEncryptor();
            var rsaObj = new RSACryptoServiceProvider();
            rsaObj.FromXmlString(pubKeyString);

            // PKCS#1 v1.5 padding is used for the key and the IV; reading them back needs the
            // matching private key and the same padding mode.
            EncryptedKey = Convert.ToBase64String(rsaObj.Encrypt(rijAlg.Key, false));
            EncryptedIV = Convert.ToBase64String(rsaObj.Encrypt(rijAlg.IV, false));
            return true;
        }

        public static TraceListenerCollection Listeners
        {
            get
            {
                return Trace.Listeners;
            }
        }

        public static void Flush()
        {
            if (IsScraperTraceOn)
                Trace.Flush();
        }

        public static void Indent()
        {
            if (IsScraperTraceOn)
                Trace.Indent();
        }

        public static void Unindent()
        {
            if (IsScraperTraceOn)
                Trace.Unindent();
        }

        public static void TraceError(string message)
        {
            if (IsScraperTraceOn)
                Trace.TraceError(Utils(message));
        }

        public static void TraceException(Exception e)
        {
            TraceException(e, 0);
        }

        private static void TraceException(Exception e, int level)
        {
            if (IsScraperTraceOn)
            {
                // Level 0 marks the top exception; deeper levels are labelled as inner exceptions.
                if (level == 0)
                    Trace.TraceError(Utils("An exception occured: "));
                else
                    Trace.TraceError(Utils("InnerException: "));
                Trace.TraceError(Utils("Message: " + e.Message));
                if (e.StackTrace != null)
                {
                    Trace.TraceError(Utils("StackTrace: " + e.StackTrace));
                }
                if (e.InnerException != null)
                {
                    // The depth is checked only after a level has been written, so up to twelve
                    // exceptions are written in total: the outer one plus eleven inner ones.
                    if (level > MaxRecusion)
                    {
                        Trace.TraceError(Utils("Maximum inner exception depth reached."));
                        return;
                    }
                    TraceException(e.InnerException, level + 1);
                }
                
            }
        }



        /// <summary>
        /// Anonymise the finTS ID tokens
        /// </summary>
        private static string Anonymize(string message)
        {
            // Replace SecStamp
            int pos = message.IndexOf("<SecStamp>");
            if (pos != -1)
            {
                int start = message.IndexOf("<Value>", pos);
                if (start != -1)
                {
                    int quote = message.IndexOf('"', start);
                    if (quote != -1)
                    {
                        int end = message.IndexOf('"', quote + 1);
                        if (end != -1)
                        {
                            string value = message.Substring(quote + 1, end - quote - 1);
                            // Every occurrence of the stamp value anywhere in the message is
                            // replaced, not only the one inside the SecStamp element.
                            if (value.Length > 0)
                                message = message.Replace(value, "VELSAFEN_SECSTAMP");
                        }
                    }
                }
            }
            // Replace UID
            pos = message.IndexOf("<UID>");
            if (pos != -1)
            {
                int end = message.IndexOf('&', pos + 1);
                if (end == -1)
                    end = message.Length;
                // Skips the ten characters of "<UID>" plus the five that follow it; a tag
                // sitting within ten characters of the end leaves nothing to replace.
                string value = end - pos > 10 ? message.Substring(pos + 10, end - pos - 10) : "";
                if (value.Length > 0)
                    message = message.Replace(value, "VELSAFEN_UID");
            }
            return message;
        }

        public static void WriteLine(string message)
        {
            if (IsScraperTraceOn)
                Trace.WriteLine(Utils(Anonymize(message)));
        }

        public static void WriteLine(object value)
        {
            if (IsScraperTraceOn)
                Trace.WriteLine(Utils(Anonymize(value.ToString())));
        }

        public static void WriteLine(string message, string category)
        {
            if (IsScraperTraceOn)
                Trace.WriteLine(Utils(Anonymize(message)), category);
        }

        public static void WriteHeader(string header)
        {
            if (IsScraperTraceOn)
            {
                
                // Pending trace output is flushed first, so the header starts after anything
                // already written.
                Flush();
                Trace.Write(header);
                // The header carries the RSA-sealed key and IV needed to decrypt every later <dc>
                // line; it is written unencrypted.
                Trace.Write("<ayE>" + Environment.NewLine + "<yek>" + EncryptedKey + "</yek>" + Environment.NewLine + "<vi>" + EncryptedIV + "</vi>");
            }
            
        }

        /// <summary>
        /// Encrypt the trace string
        /// </summary>
        private static string Utils(string s)
        {
            Byte[] inBuf = Encoding.Unicode.GetBytes(s);
            MemoryStream d = new MemoryStream();
            // The CryptoStream shares the single static encryptor; concurrent callers can corrupt
            // each other's output.
            CryptoStream cs = new CryptoStream(d, aesObj, CryptoStreamMode.Write);
            cs.Write(inBuf, 0, inBuf.Length);
            // The final block must be flushed before the buffer is read, otherwise the padded last
            // block is missing. With a 32-byte block, a 10-character message (20 bytes in UTF-16)
            // pads to 32 bytes of ciphertext.
            cs.FlushFinalBlock();
            cs.Close();
            Byte[] inbuf = d.ToArray();
            d.Close();
            StringBuilder sb = new StringBuilder();
            // Every line is a separate ciphertext wrapped in <dc> tags, so a reader can split the
            // trace into chunks and decrypt each one on its own.
            sb.AppendFormat("<dc>{0}</dc>", Convert.ToBase64String(inbuf));
            return sb.ToString();
        }
    }
    
}
