/// <summary>Difficulty numbers of a world boss: as the quest side writes them and as the local battle uses them.</summary>
public static class KnownWorldBossDifficulty
{
	public enum Quest
	{
		Normal = 0,
		Hard = 1,
	}

	public enum Local
	{
		Normal = 0,
		Hard = 1,
		Veryhard = 2,
	}
}

/// <summary>Choices the player made in the menus that the following screens read.</summary>
public static class MenuData
{
	public static class Quest
	{
		/// <summary>The world boss difficulty chosen on the quest side (KnownWorldBossDifficulty.Quest).</summary>
		public static int WorldBossDifficulty;
	}
}

/// <summary>The world boss fight the player is entering: the boss's map, an id of this fight, and its difficulty.</summary>
public static class WorldBossInstance
{
	private static long lastInstanceId;

	public static int WorldBossID { get; private set; }
	public static long InstanceID { get; private set; }
	public static KnownWorldBossDifficulty.Local Difficulty { get; private set; }

	/// <summary>Sets the boss (its map); the difficulty goes back to normal until SetDifficulty.</summary>
	public static void SetWorldBossID(int mapCode)
	{
		WorldBossID = mapCode;
		Difficulty = KnownWorldBossDifficulty.Local.Normal;
	}

	/// <summary>Gives the fight a new id, one past the last.</summary>
	public static void CreateWorldBossInstanceID()
	{
		InstanceID = ++lastInstanceId;
	}

	public static void SetDifficulty(KnownWorldBossDifficulty.Local difficulty)
	{
		Difficulty = difficulty;
	}
}
