/*
 * Encrypts strings to Base64 AES ciphertext and decrypts them back. CreateAesSetting builds a new
 * cipher with a fixed key and IV on every call, so Encyript and Decrypt always agree on their
 * settings. A switch lets both methods return their input unchanged.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace com.garnorex.auth
{
    public static class CryptUtility
    {
        /// <summary>
        /// When true, both methods return their input unchanged, so text stored while it is set
        /// stays plain and must be read back with the same setting.
        /// </summary>
        private static bool CyptOff = false;

        private const string defaultKey = "YOUR_16_CHAR_KEY";

        /// <summary>
        /// 加密
        /// </summary>
        public static string Encyript(string text)
        {
            if (CyptOff)
            {
                return text;
            }

            using (MemoryStream ms = new MemoryStream())
            using (CryptoStream cs = new CryptoStream(ms, CreateAesSetting().CreateEncryptor(), CryptoStreamMode.Write))
            {
                //平文中の文字列をbyte配列に格納する
                //Encoding.GetEncodingでエンコーディングが指定できる
                //なくても動く
                byte[] buffer = Encoding.UTF8.GetBytes(text);

                cs.Write(buffer, 0, buffer.Length);
                cs.FlushFinalBlock();

                // With zero padding, 5 UTF-8 bytes fill one 16-byte block, which gives 16 cipher
                // bytes and 24 Base64 characters.
                return System.Convert.ToBase64String(ms.ToArray()).TrimEnd(new char[1]);
            }
        }

        /// <summary>
        /// 解密
        /// </summary>
        public static string Decrypt(string cryptText)
        {
            if (CyptOff)
            {
                return cryptText;
            }

            // Base64文字列をbyte配列に戻す
            byte[] input = System.Convert.FromBase64String(cryptText);
            // Ciphertext is never shorter than the plaintext, so input.Length bytes are enough,
            // and any unused tail stays zero.
            byte[] buffer = new byte[input.Length];

            // 復号化
            using (MemoryStream ms = new MemoryStream(input))
            using (CryptoStream cs = new CryptoStream(ms, CreateAesSetting().CreateDecryptor(), CryptoStreamMode.Read))
            {
                cs.Read(buffer, 0, buffer.Length);

                // Trimming '\0' drops the zero padding and the unused tail, and it also drops any
                // '\0' characters that end the original text.
                return Encoding.UTF8.GetString(buffer).TrimEnd(new char[1]);
            }
        }

        /// <summary>
        /// 设置 加密数据
        /// </summary>
        private static RijndaelManaged CreateAesSetting()
        {
            // AES暗号化サービスプロバイダ
            RijndaelManaged rm = new RijndaelManaged();
            rm.BlockSize = 128;
            rm.KeySize = 128;
            rm.Padding = PaddingMode.Zeros;
            rm.Mode = CipherMode.CBC;
            // The key is the UTF-8 bytes of defaultKey, so that constant must encode to 16 bytes
            // to match the 128-bit key size.
            byte[] key = Encoding.UTF8.GetBytes(defaultKey);
            rm.Key = key;
            rm.IV = new byte[16];

            return rm;
        }
    }
}
