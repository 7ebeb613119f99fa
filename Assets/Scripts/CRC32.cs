/// <summary>
/// Starts from all ones, folds each byte in via TABLE and an 8-bit shift, then returns the
/// complement.
/// </summary>
public class CRC32
{
	private static readonly uint[] TABLE;

	public static uint Calc(byte[] _data)
	{
		uint crc = uint.MaxValue;
		for (int i = 0; i < _data.Length; i++)
		{
			byte b = _data[i];
			crc = CRC32.TABLE[(crc ^ b) & 0xFF] ^ (crc >> 8);
		}
		return ~crc;
	}
}
