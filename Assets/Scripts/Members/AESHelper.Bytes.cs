using System.Security.Cryptography;
using System.Text;

public partial class AESHelper
{
	/// <summary>Decrypt for raw bytes: the same key and ECB mode, without the Base64 step.</summary>
	public static byte[] DecryptBytes(byte[] toDecrypt)
	{
		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = Encoding.UTF8.GetBytes(key.Substring(0, 16));
		rDel.Mode = CipherMode.ECB;

		ICryptoTransform cTransform = rDel.CreateDecryptor();
		return cTransform.TransformFinalBlock(toDecrypt, 0, toDecrypt.Length);
	}
}
