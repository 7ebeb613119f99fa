public partial class ConnectCounter
{
	/// <summary>Whether a request sent on the game connection still waits for its reply (not the count: PublishManager waits on this with its own count raised).</summary>
	public bool IsConnecting()
	{
		return NetManager.inst != null && NetManager.inst.NumPacketQueue > 0;
	}
}
