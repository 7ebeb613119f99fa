/// <summary>Room notice the server pushes to the members of a PvP room.</summary>
public enum PvpNotifyType
{
	START = 0,
	Exit = 1,
	End = 2,
	END = End,
	DELETE = 3,
	delete_ok = 4,
	enemy_unEncounter = 5,
	end_ok = 6,
	BattleStart = 7,
	Dissolution = 8,
	BATTLE_READY = 9,
	BATTLE_END = 10,
	FINISH = 11,
	Start = START,
	All = 12,
	Clear = 13,
	ROOM_REMOVE = 14,
	MEMBER_LEAVE = 15,
	PVP_STATE_END = 16,
}
