using System;

/// <summary>
/// Reads a master data file: a short version, the position of the record offset table and, after
/// the header, what the file's reader expects (most tables: a record count, a column list and the
/// records). seekElementAt moves to a record through the offset table at the end of the file.
/// </summary>
public class FileDataInputStream : DataInputStream
{
	private short version;
	private int offsetTable;

	public FileDataInputStream(InputStream input) : base(input)
	{
	}

	public FileDataInputStream(byte[] bytes) : base(bytes)
	{
	}

	public short Version
	{
		get { return version; }
	}

	public void readHeader(ref short headerVersion)
	{
		version = readShort();
		offsetTable = readInt();
		headerVersion = version;
	}

	public void readHeader()
	{
		short v = 0;
		readHeader(ref v);
	}

	public bool seekElementAt(int index)
	{
		int at = offsetTable + index * 4;
		if (index < 0 || at + 4 > buffer.Length)
		{
			return false;
		}
		position = BitConverter.ToInt32(buffer, at);
		return true;
	}
}
