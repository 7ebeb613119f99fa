/// <summary>Resource paths of the party screens' prefabs.</summary>
public static class ResourceFileListManager
{
	/// <summary>Button that opens the party recruitment.</summary>
	public const string PARTY_RECURUIT_BUTTON_PREFAB = PartyConst.Resources.PREFAB_PATH + "PartyRecruitButton";
}
