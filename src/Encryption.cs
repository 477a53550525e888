using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Cipher of the files the game keeps on the device (the Kii cache file, the ZDatabase values):
/// AES with the key below, a fresh IV in front of every text, so the same text never gives the
/// same bytes twice.
/// </summary>
public static class Encryption
{
	private static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("mLocalStore/Encryption/2015"));

	/// <summary>
	/// The UTF-8 text encrypted: 16 bytes of IV, then the cipher text.
	/// </summary>
	public static byte[] EncryptString(string text)
	{
		using (Aes aes = Aes.Create()) {
			aes.Key = Key;
			aes.GenerateIV();
			byte[] plain = Encoding.UTF8.GetBytes(text ?? string.Empty);
			byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
			byte[] bytes = new byte[aes.IV.Length + cipher.Length];
			Buffer.BlockCopy(aes.IV, 0, bytes, 0, aes.IV.Length);
			Buffer.BlockCopy(cipher, 0, bytes, aes.IV.Length, cipher.Length);
			return bytes;
		}
	}

	/// <summary>
	/// The text back from EncryptString's bytes. Bytes it did not write (too short, another key)
	/// give null, which the callers treat as an empty file.
	/// </summary>
	public static string DecryptString(byte[] bytes)
	{
		if (bytes == null || bytes.Length <= 16) return null;
		using (Aes aes = Aes.Create()) {
			aes.Key = Key;
			byte[] iv = new byte[16];
			Buffer.BlockCopy(bytes, 0, iv, 0, 16);
			aes.IV = iv;
			try {
				return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(bytes, 16, bytes.Length - 16));
			} catch (CryptographicException) {
				return null;
			}
		}
	}
}
