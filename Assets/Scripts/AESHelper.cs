/*
 * Encrypts strings to Base64 and decrypts them back using Rijndael in ECB mode under one static
 * key, with UTF-8 text on both ends. Decrypt builds its key from only the first 16 characters, so
 * a key shorter than that makes Substring throw.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public partial class AESHelper : MonoBehaviour {

    private static string key = "YOUR_AES_KEY_16B";

    public static string Encrypt(string toEncrypt)
    {
        byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);
        var key_a = Encoding.UTF8.GetBytes(key);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.BlockSize = 128;
        rDel.Key = key_a;
        rDel.Mode = CipherMode.ECB;

        ICryptoTransform cTransform = rDel.CreateEncryptor();
        // The default PKCS7 padding rounds the output up to the next 16-byte block, so a 5-byte
        // input gives 16 bytes and a 24-character Base64 string.
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    public static string Decrypt(string toDecrypt)
    {
        byte[] key_a = Encoding.UTF8.GetBytes(key.Substring(0, 16));
         
        byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = key_a;
        rDel.Mode = CipherMode.ECB;

        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return Encoding.UTF8.GetString(resultArray);
    }
}
