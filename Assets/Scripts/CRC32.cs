public class CRC32
{
	private static readonly uint[] TABLE;

	public static uint Calc(byte[] _data)
	{
		// The register starts at all ones and is inverted on return, so empty input gives 0.
		uint num = uint.MaxValue;
		byte[] array = _data;
		for (int i = 0; i < array.Length; i++)
		{
			byte b = array[i];
			num = CRC32.TABLE[(num ^ b) & 0xFF] ^ (num >> 8);
		}
		return ~num;
	}
}
