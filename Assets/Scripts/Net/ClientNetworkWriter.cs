using System.IO;

/// <summary>
/// Byte buffer a request is written into on the old offline path.
/// </summary>
public class ClientNetworkWriter
{
	private readonly MemoryStream stream;

	public ClientNetworkWriter(int size)
	{
		stream = new MemoryStream(size);
	}

	public void Write(byte value)
	{
		stream.WriteByte(value);
	}

	public void Write(byte[] bytes)
	{
		stream.Write(bytes, 0, bytes.Length);
	}

	public byte[] ToArray()
	{
		return stream.ToArray();
	}
}
