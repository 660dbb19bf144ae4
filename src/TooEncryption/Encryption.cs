using System;
using System.Security.Cryptography;
using System.Text;

namespace TooEncryption
{
	/// <summary>
	/// The protocol's message encoding, shared with the servers: AES-256-CBC with PKCS7 padding,
	/// the key is the SHA-256 of the key string's UTF-8 bytes, a random 16-byte IV goes in front of
	/// the ciphertext, and the whole is written as Base64 (one line, no CR/LF).
	/// </summary>
	public class Encryption
	{
		public string EncryptString(string plain, string key)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = KeyBytes(key);
				aes.GenerateIV();
				byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV, PaddingMode.PKCS7);
				byte[] all = new byte[aes.IV.Length + cipher.Length];
				Buffer.BlockCopy(aes.IV, 0, all, 0, aes.IV.Length);
				Buffer.BlockCopy(cipher, 0, all, aes.IV.Length, cipher.Length);
				return Convert.ToBase64String(all);
			}
		}

		/// <summary>
		/// Throws on text that is not Base64 or whose padding does not check out (usually another key).
		/// </summary>
		public string DecryptString(string cipher, string key)
		{
			byte[] all = Convert.FromBase64String(cipher);
			using (Aes aes = Aes.Create())
			{
				aes.Key = KeyBytes(key);
				byte[] iv = new byte[16];
				Buffer.BlockCopy(all, 0, iv, 0, 16);
				byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(all, 16, all.Length - 16), iv, PaddingMode.PKCS7);
				return Encoding.UTF8.GetString(plain);
			}
		}

		static byte[] KeyBytes(string key)
		{
			return SHA256.HashData(Encoding.UTF8.GetBytes(key));
		}
	}
}
