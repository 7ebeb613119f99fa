using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Reads little-endian values from the bytes of an InputStream, which are taken in whole when the
/// stream is wrapped, so a reader can seek back and forth within them.
/// </summary>
public class DataInputStream
{
	protected byte[] buffer;
	protected int position;

	public DataInputStream(InputStream input)
	{
		var bytes = new List<byte>();
		int b;
		while ((b = input.read()) >= 0)
		{
			bytes.Add((byte)b);
		}
		buffer = bytes.ToArray();
	}

	public DataInputStream(byte[] bytes)
	{
		buffer = bytes;
	}

	public int Position
	{
		get { return position; }
		set { position = value; }
	}

	public int Length
	{
		get { return buffer.Length; }
	}

	private void Need(int n)
	{
		if (position + n > buffer.Length)
		{
			throw new System.IO.EndOfStreamException("read past the end of the data at " + position);
		}
	}

	public byte readByte()
	{
		Need(1);
		return buffer[position++];
	}

	public bool readBool()
	{
		return readByte() != 0;
	}

	public short readShort()
	{
		Need(2);
		short v = BitConverter.ToInt16(buffer, position);
		position += 2;
		return v;
	}

	public int readInt()
	{
		Need(4);
		int v = BitConverter.ToInt32(buffer, position);
		position += 4;
		return v;
	}

	public long readLong()
	{
		Need(8);
		long v = BitConverter.ToInt64(buffer, position);
		position += 8;
		return v;
	}

	public float readFloat()
	{
		Need(4);
		float v = BitConverter.ToSingle(buffer, position);
		position += 4;
		return v;
	}

	public double readDouble()
	{
		Need(8);
		double v = BitConverter.ToDouble(buffer, position);
		position += 8;
		return v;
	}

	/// <summary>UTF-8 text after a one-byte length.</summary>
	public string readUtf8Len1()
	{
		return readUtf8Bytes(readByte());
	}

	/// <summary>UTF-8 text after a two-byte length.</summary>
	public string readUtf8()
	{
		return readUtf8Bytes((ushort)readShort());
	}

	private string readUtf8Bytes(int len)
	{
		Need(len);
		string s = Encoding.UTF8.GetString(buffer, position, len);
		position += len;
		return s;
	}
}
