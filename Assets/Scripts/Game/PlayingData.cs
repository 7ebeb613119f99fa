/// <summary>What the player is doing in this session (GlobalResources.PlayingData).</summary>
public class PlayingData
{
	/// <summary>The facility the player last used.</summary>
	public ExbAccessFlag exbAccessFlag = ExbAccessFlag.NONE;
}
