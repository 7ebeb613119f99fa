/// <summary>
/// Frame sprites of a quest's target item: weapons and armor get the blue frame, other items the plain one
/// (the same pair the item bars use).
/// </summary>
public sealed partial class QuestUtil
{
	public const string WEAPON_ARMOR = "waku_blue";

	public const string NORMAL_ITEM = "waku";
}
