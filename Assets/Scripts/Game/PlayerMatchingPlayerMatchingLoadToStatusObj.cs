/// <summary>
/// The map chosen for a player-matching room, sent in PvpMakeRoomRequestPacket.chooseMap
/// (CommonApi.connectSetCreateRoom). No caller reads or fills a field of it.
/// </summary>
public class PlayerMatchingPlayerMatchingLoadToStatusObj
{
}
