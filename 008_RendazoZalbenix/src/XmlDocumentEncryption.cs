/*
 * Encrypts and decrypts the content of one element of an XmlDocument with a TripleDES key, using
 * the .NET XML Encryption classes. A constructor binds the document and sets up the algorithm. The
 * algorithm is either taken as given or built from a byte or SecureString key plus an IV, and the
 * IV is generated when none is passed. Encrypt replaces the content of the first element with the
 * given tag name by an EncryptedData element, and Decrypt finds the first EncryptedData element
 * and puts the plain content back. Both use the key and IV held in the algorithm field, so
 * decryption works only with the key used to encrypt.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Runtime.InteropServices;
using System.Xml;

namespace Rendazo.Zalbenix
{
	namespace Xml
	{
		/// <summary>
		/// Class XmlDocumentEncryption
		/// </summary>
		public sealed class XmlDocumentEncryption
		{
			private XmlDocument m_docValue = null;
			/// <summary>
			/// Default provider that the byte and SecureString constructors fill with key and IV;
			/// the first constructor replaces it with the caller's algorithm.
			/// </summary>
			private TripleDES m_algorithm = new TripleDESCryptoServiceProvider( );

			public XmlDocumentEncryption( XmlDocument xmlDoc, TripleDES algorithm )
			{
				if ( xmlDoc == null )
				{
					throw new ArgumentNullException("Empty document passed to TrippleDESDocumentEncryption()");
				}

				if ( algorithm == null )
				{
					throw new ArgumentNullException("Empty algorithm passed to TrippleDESDocumentEncryption()");
				}

				this.m_docValue	= xmlDoc;
				this.m_algorithm= algorithm;
			}


			public XmlDocumentEncryption( XmlDocument xmlDoc, Byte[] key, Byte[] iv )
			{
				if ( xmlDoc == null )
				{
					throw new ArgumentNullException("Empty document passed to TrippleDESDocumentEncryption()");
				}
				if ( key == null )
				{
					throw new ArgumentNullException("Empty key information passed to TrippleDESDocumentEncryption()");
				}
				this.SetKey( key );
				if ( iv == null )
				{
					// Without an IV a random one is generated, so each such instance starts with a
					// different IV.
					m_algorithm.GenerateIV();
				}
				else
				{
					m_algorithm.IV = iv;
				}
				this.m_docValue = xmlDoc;
			}
	
			public XmlDocumentEncryption( XmlDocument xmlDoc, SecureString key, Byte[] iv )
			{
				if ( xmlDoc == null )
				{
					throw new ArgumentNullException("Empty document passed to TrippleDESDocumentEncryption()");
				}
				// No null check here because SetKey(SecureString) throws on a null key.
				this.SetKey( key );

				if ( iv == null )
				{
					m_algorithm.GenerateIV();
				}
				else
				{
					m_algorithm.IV = iv;
				}

				this.m_docValue = xmlDoc;
			}


			private void SetKey( Byte[] key )
			{
				if ( key == null || key.Length == 0 )
				{
					throw new ArgumentNullException("Empty key information passed to TrippleDESDocumentEncryption()");
				}
				// KeySize is in bits, so the provider's default of 192 bits gives a 24-byte
				// buffer. A 5-byte key fills bytes 0 to 23 with key[0..4] repeated, ending with
				// key[3] at byte 23. A 30-byte key is cut to its first 24 bytes.
				Byte[] KeyToPass = new Byte[ m_algorithm.KeySize / 8 ];
				// repeat key information in case it doesn't exceed the size of the key (m_Algorithm.KeySize/8):
				// zeros after it would make a weak key, which Mono refuses
				if ( key.Length <= KeyToPass.Length )
				{
					for ( int i = 0; i < KeyToPass.Length; i++ )
					{
						KeyToPass[i] = key[i % key.Length];
					}
				}
				else
				{
					Array.Copy( key, KeyToPass, KeyToPass.Length );
				}
				this.m_algorithm.Key = KeyToPass;
			}

			private void SetKey( SecureString key )
			{
				if ( key == null )
				{
					throw new ArgumentNullException("Empty key information passed to TrippleDESDocumentEncryption()");
				}

				Byte[] ConvertedKey;
				
				// Convert SecureString to byte[] key
				IntPtr value = Marshal.SecureStringToBSTR(key);
				try
				{
					string tempstr = Marshal.PtrToStringBSTR(value);
					UTF8Encoding encoding = new UTF8Encoding();
					// The key bytes are the UTF-8 form of the string, so a non-ASCII character
					// takes several bytes before SetKey repeats or cuts the key.
					ConvertedKey = encoding.GetBytes(tempstr.ToString());
				}
				finally
				{
					// Zeroes and frees the unmanaged BSTR copy even when the conversion throws.
					Marshal.ZeroFreeBSTR(value);
				}
				
				// pass altered data to SetKey
				this.SetKey( ConvertedKey );
			}

			/// <summary>
			/// SymmetricAlgorithm.Clear disposes the algorithm and its key data, so Encrypt or
			/// Decrypt after this needs a new Algorithm.
			/// </summary>
			public void Clear()
			{
				if ( m_algorithm != null )
				{
					m_algorithm.Clear();
				}
			}

			/// <SUMMARY>
			/// This Method performs the encryption of the element's content
			/// </SUMMARY>
			public void Encrypt( string Element )
			{
				XmlElement xmlelement = this.m_docValue.GetElementsByTagName(Element)[0] as XmlElement;
				if ( xmlelement == null )
				{
					throw new Exception("The element was not found. Can't process Encrypt()");
				}
				EncryptedXml encryptedxml = new EncryptedXml( this.m_docValue );
				// Passing true encrypts only the element's content. This is why the Type below is
				// the element-content URI and ReplaceElement keeps the outer tag.
				Byte[] str = encryptedxml.EncryptData( xmlelement, this.m_algorithm, true );
				EncryptedData encrypteddata = new EncryptedData();
				encrypteddata.Type = EncryptedXml.XmlEncElementContentUrl;
				encrypteddata.EncryptionMethod = new EncryptionMethod( EncryptedXml.XmlEncTripleDESUrl );
				encrypteddata.CipherData = new CipherData();
				encrypteddata.CipherData.CipherValue = str;
				EncryptedXml.ReplaceElement( xmlelement, encrypteddata, true );
			}
			/// <SUMMARY>
			/// This Method performs the decryption
			/// </SUMMARY>
			public void Decrypt()
			{
				// Only the first EncryptedData element in the document is decrypted, so each
				// further one needs another call.
				XmlElement xmlelement = this.m_docValue.GetElementsByTagName("EncryptedData")[0] as XmlElement;
				if ( xmlelement == null )
				{
					throw new Exception("The EncryptedData element was not found.");
				}
				EncryptedData encrypteddata = new EncryptedData();
				encrypteddata.LoadXml( xmlelement );
				EncryptedXml encryptedxml = new EncryptedXml();
				Byte[] result = encryptedxml.DecryptData( encrypteddata, this.m_algorithm );
				// Replaces the EncryptedData element with the nodes parsed from the decrypted
				// bytes.
				encryptedxml.ReplaceData( xmlelement, result );
			}

			#region Properties
			/// <SUMMARY>
			/// Gets/Sets the Document
			/// </SUMMARY>
			public XmlDocument Document
			{
				get
				{
					return this.m_docValue;
				}
				set
				{
					this.m_docValue = value;
				}
			}

			/// <SUMMARY>
			/// Gets/Sets the Algorithm (set only adds the algorithm)
			/// </SUMMARY>
			public TripleDES Algorithm
			{
				get
				{
					return this.m_algorithm;
				}
				set
				{
					this.m_algorithm = value;
				}
			}

			/// <SUMMARY>
			/// Gets/Sets the Algorithms IV
			/// </SUMMARY>
			public Byte[] IV
			{
				get
				{
					return this.m_algorithm.IV;
				}
				set
				{
					this.m_algorithm.IV = value;
				}
			}

			/// <SUMMARY>
			/// Gets/Sets the Algorithms Key
			/// </SUMMARY>
			public Byte[] Key
			{
				get
				{
					return this.m_algorithm.Key;
				}
				set
				{
					// Unlike KeyString, this setter passes the bytes straight to the algorithm
					// with no repeating or cutting, so they must already have a length TripleDES
					// accepts.
					this.m_algorithm.Key = value;
				}
			}

			/// <SUMMARY>
			/// Sets the algorithms key
			/// </SUMMARY>
			/// 
			public SecureString KeyString
			{
				set
				{
					this.SetKey( value );
				}
			}

			#endregion
		}
	}
}
