using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Rendazo.LetsTrade.Types.LTSecurity;

namespace Rendazo.LetsTrade.LTSecurity
{
    /// <summary>
    /// The security context of the session with the LetsTrade server; its persistent crypto encrypts
    /// data kept on disk (the technical DB) once a key is set and it is enabled.
    /// </summary>
    public partial class ServerSession
    {
        private static readonly ServerSession instance = new ServerSession();

        public static ServerSession Instance
        {
            get { return instance; }
        }

        private ILTCrypto sessionPersistantSecurity = new LTCrypto();

        public ILTCrypto SessionPersistantSecurity
        {
            get { return sessionPersistantSecurity; }
            set { sessionPersistantSecurity = value; }
        }
    }

    /// <summary>
    /// AES over UTF-8 text, cipher text as Base64.
    /// </summary>
    public partial class LTCrypto : ILTCrypto
    {
        private byte[] key;
        private byte[] iv;

        public LTCrypto()
        {
            Mode = CipherMode.CBC;
        }

        public CipherMode Mode { get; set; }

        public bool Base64Encryption
        {
            get { return true; }
        }

        public bool Enabled { get; set; }

        public void SetIV(byte[] IV)
        {
            iv = IV;
        }

        public void SetKey(byte[] Key)
        {
            key = Key;
        }

        public string Encrypt(string plainText)
        {
            using (SymmetricAlgorithm aes = CreateAlgorithm())
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(plainText);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        public string Decrypt(string cipherText)
        {
            using (SymmetricAlgorithm aes = CreateAlgorithm())
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] cipher = Convert.FromBase64String(cipherText);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        private SymmetricAlgorithm CreateAlgorithm()
        {
            if (key == null || iv == null)
                throw new CryptographicException("No key set.");
            SymmetricAlgorithm aes = Aes.Create();
            aes.Mode = Mode;
            aes.Key = key;
            aes.IV = iv;
            return aes;
        }
    }
}
