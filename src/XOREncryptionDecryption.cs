using System;
using System.Text;

/// <summary>
/// XORs the UTF-8 bytes of a string with a repeating key. The result is kept as Base64 text so it
/// survives being stored in PlayerPrefs; Decode with the same key gives the original back.
/// </summary>
public class XOREncryptionDecryption
{
	public static string Encode(string value, string key)
	{
		return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(value), key));
	}

	public static string Decode(string value, string key)
	{
		return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(value), key));
	}

	static byte[] Xor(byte[] data, string key)
	{
		byte[] keyBytes = Encoding.UTF8.GetBytes(key);
		byte[] result = new byte[data.Length];
		for (int i = 0; i < data.Length; i++)
		{
			result[i] = (byte)(data[i] ^ keyBytes[i % keyBytes.Length]);
		}
		return result;
	}
}
