/// <summary>A source of bytes read one at a time, as the master data readers consume it.</summary>
public abstract class InputStream
{
	/// <summary>The next byte (0-255), or -1 at the end.</summary>
	public abstract int read();
}

/// <summary>Reads the first length bytes of an array.</summary>
public class ByteArrayInputStream : InputStream
{
	private readonly byte[] m_Buffer;
	private readonly int m_Count;
	private int m_Position;

	public ByteArrayInputStream(byte[] buffer, int length)
	{
		m_Buffer = buffer;
		m_Count = System.Math.Min(length, (buffer != null) ? buffer.Length : 0);
	}

	public override int read()
	{
		return (m_Position < m_Count) ? m_Buffer[m_Position++] : -1;
	}
}
