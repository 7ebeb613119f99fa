/// <summary>Reads of whole values from a ByteArrayInputStream, little-endian as DataInputStream reads them.</summary>
public static class ByteArrayInputStreamRead32
{
	/// <summary>The next four bytes as an int, low byte first; bytes past the end read as 0xFF (read gives -1).</summary>
	public static int read32(this ByteArrayInputStream stream)
	{
		int b0 = stream.read() & 0xFF;
		int b1 = stream.read() & 0xFF;
		int b2 = stream.read() & 0xFF;
		int b3 = stream.read() & 0xFF;
		return b0 | (b1 << 8) | (b2 << 16) | (b3 << 24);
	}
}
