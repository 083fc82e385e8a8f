using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts text with Triple DES keyed from a secret (the MD5 hash of its UTF-8 bytes, ECB, PKCS7 padding):
/// the text's UTF-16 (Unicode) bytes are encrypted and returned as base64 text, and decrypted back.
/// </summary>
public class TripleDES
{
	static System.Security.Cryptography.TripleDES Create(string inSecret)
	{
		System.Security.Cryptography.TripleDES des = System.Security.Cryptography.TripleDES.Create();
		des.Key = MD5.HashData(Encoding.UTF8.GetBytes(inSecret));
		des.Mode = CipherMode.ECB;
		des.Padding = PaddingMode.PKCS7;
		return des;
	}

	public static string EncryptUnicode(string inText, string inSecret)
	{
		using (System.Security.Cryptography.TripleDES des = Create(inSecret))
		{
			byte[] data = Encoding.Unicode.GetBytes(inText);
			return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
		}
	}

	/// <summary>The text that EncryptUnicode encrypted with the same secret; throws on data that is not such text.</summary>
	public static string DecryptUnicode(string inEncrypted, string inSecret)
	{
		using (System.Security.Cryptography.TripleDES des = Create(inSecret))
		{
			byte[] data = Convert.FromBase64String(inEncrypted);
			return Encoding.Unicode.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
		}
	}
}
