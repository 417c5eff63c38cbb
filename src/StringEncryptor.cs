/*
 * Static wrappers that pass a string to XOREncryptionDecryption's Encode or Decode with one of two
 * fixed keys, so a value must be decoded by the pair, plain or Control, that encoded it.
 */
using UnityEngine;

public class StringEncryptor
{
    public static string EncryptStr(string valueStr)
    {
        return XOREncryptionDecryption.Encode(valueStr, "ENCRYPTION_KEY_PLACEHOLDER");
    }

    public static string DecryptStr(string valueStr)
    {
        return XOREncryptionDecryption.Decode(valueStr, "ENCRYPTION_KEY_PLACEHOLDER");
    }

    public static string EncryptStrControl(string valueStr)
    {
        return XOREncryptionDecryption.Encode(valueStr, "CONTROL_KEY_PLACEHOLDER");
    }

    public static string DecryptStrControl(string valueStr)
    {
        return XOREncryptionDecryption.Decode(valueStr, "CONTROL_KEY_PLACEHOLDER");
    }
}
