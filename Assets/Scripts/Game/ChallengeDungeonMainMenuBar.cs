/// <summary>Choices of the advent pull-down of the challenge dungeon main menu (their list order).</summary>
public static class ChallengeDungeonMainMenuBar
{
	public enum ADVENT_CATEGORY
	{
		/// <summary>Every dungeon open to all (guild-only dungeons left out).</summary>
		ALL = 0,
		/// <summary>Guild-only dungeons.</summary>
		TREASURE = 1,
	}
}
