/// <summary>Course (bracket) of the PvP total ranking.</summary>
public enum PvpTotalRankingCorse
{
	DEFAULT = 0,
	PVP = 1,
	TRAINING = 2,
	ONSLAUGHT = 3,
	CLUB = 4,
	Guild = 5,
	ALL = 6,
	TOTAL = 7,
	FEATURE = 8,
	Final = 9,
	Main = 10,
	Final2 = 11,
	Main2 = 12,
	OfficialFinal = 13,
	Official = 14,
	MIDDLE = 15,
	HIGH = 16,
}
