/// <summary>
/// One request of the old offline sign-in (CommonApi.OldOfflineConnectTask): its header, the bytes
/// to send (the kind byte, then the request body) and, once end is set, the reply frame.
/// </summary>
public class NetworkUnit
{
	public class Header
	{
		/// <summary>Wire type id of the request.</summary>
		public int command;
		/// <summary>Size of the request body in bytes.</summary>
		public int size;
	}

	public string clientIpAddress;
	public int chNo;
	public Header head = new Header();
	public byte[] sendData;
	/// <summary>The reply frame (empty when no reply came).</summary>
	public byte[] recieveData;
	/// <summary>Bytes of recieveData to read.</summary>
	public int pBSize;
	public bool end;

	public void SetBuffer(byte[] buffer)
	{
		sendData = buffer;
	}
}
