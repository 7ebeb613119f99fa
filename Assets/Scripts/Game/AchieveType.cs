/// <summary>
/// What an achievement counts (AchievementElement.kind). The numbers follow the order the progress
/// text lists the kinds in (AchievementCategory.GetValue); no master data here says otherwise.
/// </summary>
public enum AchieveType
{
	ReachANewPlayerRank = 1,
	FurnishingItemRoom = 2,
	FurnishingItemField = 3,
	AcquireEventRank = 4,
	ReachLevelOfPlayer = 5,
	AcquireCollectRank = 6,
	HasMoney = 7,
	DefeatTheEnemyOnMap = 8,
	PlayTimeOfPlayer = 9,
	PlayTimeOfBattle = 10,
	QuestClear = 11,
	GotTheDesignatedItemOnMap = 12,
	UseTheItem = 13,
	MyFriendCheck = 14,
	MyGuildCheck = 15,
	MyPartyCheck = 16,
	CostTheConsumptionCoin = 17,
	AcquireAdventureRank = 18,
	RegularVisit = 19,
	IsTitleOwned = 20,
	EquipedTitle = 21
}
