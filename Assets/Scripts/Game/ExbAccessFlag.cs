/// <summary>The facility the player last used (PlayingData.exbAccessFlag); the upgrade sets ITEM_FACTORY.</summary>
public enum ExbAccessFlag
{
	NONE,
	ITEM_FACTORY,
}
