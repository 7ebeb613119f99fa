/// <summary>Values of the place the player is in now.</summary>
public static class GlobalValueManager
{
	/// <summary>Area (field number) of the channel the player is in; 0 before entering one.</summary>
	public static int mapAreaId
	{
		get { return NetManager.inst != null ? NetManager.inst.channelFieldNo : 0; }
	}
}
