/// <summary>Names of the technical battle screens.</summary>
public static class Wizard
{
	/// <summary>Prefab names of the windows (made under the UI root).</summary>
	public static class STRING_UI
	{
		public const string TECH_BATTLE_ROOM_DETAIL_MENU = "TechBattleRoomDetailMenu";
	}
}
