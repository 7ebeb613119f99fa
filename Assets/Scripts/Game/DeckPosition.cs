/// <summary>
/// Seats of a PvP room that are not teams. PvpAuthority is the team_type of the room's authority
/// (referee) entry, which DungeonControllerSuperClass leaves out of the participants. Its number is
/// not known from the client; 255 (the byte's last value, beyond every team index) is the one the
/// stand-in server must send for that seat.
/// </summary>
public enum DeckPosition
{
	PvpAuthority = 255,
}
