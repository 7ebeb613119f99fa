using UnityEngine;

/// <summary>
/// Data carried by the event packets (team event, guild battle event).
/// </summary>
public static class EventPacketDefine
{
	public struct NicoTeamDetailInfo
	{
		public GameConstants.TeamType TeamType;
		public string Name;
		public int Score;
		public Color32 Color;
		public string ViewIconPath;
		public string PlayerIconPath;
	}

	public struct NicoTeamScoreInfo
	{
		public GameConstants.TeamType TeamType;
		public int Score;
	}

	public class AsfGuildBattleGuildInfo
	{
		public string guildName;
		public int coreKillCount;
	}
}
