/// <summary>The own character's values, read from its status.</summary>
public static class PlayerInfoUtil
{
	public static int Player_Level
	{
		get { return PlayerController.inst.playerStatus.level; }
	}

	/// <summary>How many times the character was reborn.</summary>
	public static int Player_Reincarnation_Count
	{
		get { return PlayerController.inst.playerStatus.reincarnationCount; }
	}
}
