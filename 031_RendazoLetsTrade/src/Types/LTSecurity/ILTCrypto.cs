using System.Security.Cryptography;

namespace Rendazo.LetsTrade.Types.LTSecurity
{
	/// <summary>
	/// Interface to abstract all LetsTrade Authentications
	/// </summary>
	public interface ILTCrypto
	{
		string	Encrypt(string plainText);
		string	Decrypt(string cipherText);

		void	SetIV(byte[] IV);
		void	SetKey(byte[] Key);

		CipherMode	Mode {get; set;}
		bool		Base64Encryption {get;}
		bool		Enabled { get; set; }
	}
}
