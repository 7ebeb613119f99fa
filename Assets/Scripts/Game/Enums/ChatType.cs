/// <summary>Channel a chat line was said on (and the chat log filter that shows it).</summary>
public enum ChatType
{
	SYSTEM = 0,
	SAY = 1,
	GUILD = 2,
	WHIS = 3,
	PARTY = 4,
	ALLIANCE = 5,
	SHOUT = 6,
	LINE = 7,
	TWITTER = 8,
	ALL = 9,
	GAME_MASTER = 10,
	WVWTEAMAll = 11,
	ELECTION_INFO = 12,
	WVWFIXED = 13,
	WVWFIXED_AREA = 14,
	ANNOUNCE = 15,
}
