using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace Rendazo.Utils
{
    /// <summary>
    /// Decrypts password protected content (e.g. encrypted nodes of the embedded xml).
    /// Format: Base64 of the 8 byte IV followed by the TripleDES (CBC, ISO 10126 padding) cipher text
    /// of the UTF-8 content, as XmlDocumentEncryption writes an element's content; the key is the
    /// UTF-8 password cut or repeated to the key size, as XmlDocumentEncryption builds it.
    /// </summary>
    public static class CryptoHelper
    {
        public static string Decrypt(string base64Data, SecureString password)
        {
            byte[] data = Convert.FromBase64String(base64Data);

            using (TripleDES algorithm = TripleDES.Create())
            {
                algorithm.Padding = PaddingMode.ISO10126;
                byte[] key = new byte[algorithm.KeySize / 8];
                IntPtr bstr = Marshal.SecureStringToBSTR(password);
                try
                {
                    byte[] pwd = Encoding.UTF8.GetBytes(Marshal.PtrToStringBSTR(bstr));
                    for (int i = 0; i < key.Length; i++)
                        key[i] = pwd[i % pwd.Length];
                }
                finally
                {
                    Marshal.ZeroFreeBSTR(bstr);
                }

                byte[] iv = new byte[algorithm.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);

                using (ICryptoTransform decryptor = algorithm.CreateDecryptor(key, iv))
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
