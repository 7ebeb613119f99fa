/// <summary>The field layout file of the current field (CommonUtilBase.GetFLDPath), kept as read.</summary>
public class FLDData
{
	public byte[] data = new byte[0];

	public bool create(byte[] bytes, int length)
	{
		data = new byte[length];
		System.Array.Copy(bytes, data, length);
		return true;
	}
}
