/// <summary>
/// Pushes the server sends on its own (NetManager's system packet handlers read them).
/// </summary>

/// <summary>A player starts (emotionNo above 0) or ends (0) an emotion.</summary>
[Packet(PacketType.PACKET_TYPE_EMOTION_KBN)]
public class EmotionNoticePacket : ResponsePacket
{
	public SeatNo seatNo;
	public int emotionNo;
}

/// <summary>A mail has come for the player: of a friend, the GM or the guild.</summary>
[Packet(PacketType.PACKET_TYPE_MAIL_NOTICE)]
public class MailNoticePacket : ResponsePacket
{
	public MailNotifyWindow.NotifyType type;
}

/// <summary>Text the server makes the client show at once.</summary>
[Packet(PacketType.PACKET_TYPE_FORCE_CLIENT_SHOW_SESSION)]
public class SessionNoticePacket : ResponsePacket
{
	public string message;
}

/// <summary>The head icon of a player was set (iconNo 0: removed).</summary>
[Packet(PacketType.PACKET_TYPE_HEAD_ICON_SET)]
public class HeadIconSetNoticePacket : ResponsePacket
{
	public SeatNo seatNo;
	public int iconNo;
}

/// <summary>An enemy the server has taken off the field.</summary>
[Packet(PacketType.PACKET_TYPE_FORCE_ENEMY_REMOVE)]
public class ForceEnemyRemovePacket : ResponsePacket
{
	public SeatNo seatNo;
}

/// <summary>The pet a player has taken out (0: none).</summary>
[Packet(PacketType.PACKET_TYPE_PET_EQUPPING_STATE)]
public class PetEquippingStatePacket : ResponsePacket
{
	public SeatNo seatNo;
	public int petNo;
}

/// <summary>Team scores of the team event, with its remaining and starting times in seconds.</summary>
[Packet(PacketType.PACKET_TYPE_NICOTEAM_GET_SCORE)]
public class NicoTeamScoreNoticePacket : ResponsePacket
{
	public int restTime_sec;
	public EventPacketDefine.NicoTeamScoreInfo[] scoreInfo;
	public int restStartTime_sec;
}

/// <summary>Result text of an item creation, for the system chat.</summary>
[Packet(PacketType.PACKET_TYPE_CREATION_KBN)]
public class CreationNoticePacket : ResponsePacket
{
	public string message;
}

/// <summary>Result texts of a multiple item creation.</summary>
[Packet(PacketType.PACKET_TYPE_CREATION_MULTI_KBN)]
public class CreationMultiNoticePacket : ResponsePacket
{
	public string[] messages;
}

/// <summary>The bag is full.</summary>
[Packet(PacketType.PACKET_TYPE_INVENTORYNOTIFYFULL)]
public class InventoryNotifyFullPacket : ResponsePacket
{
}

/// <summary>The bag has room again.</summary>
[Packet(PacketType.PACKET_TYPE_INVENTORYNOTIFY_REDUCE)]
public class InventoryNotifyReducePacket : ResponsePacket
{
}

/// <summary>An achievement was reached.</summary>
[Packet(PacketType.PACKET_TYPE_ACHIEVE_NOTIFY)]
public class AchieveNotifyPacket : ResponsePacket
{
}

/// <summary>Someone asked to become a friend.</summary>
[Packet(PacketType.PACKET_TYPE_FRIEND_ASK_KBN)]
public class FriendAskNoticePacket : ResponsePacket
{
}

/// <summary>The daily login bonus can be received.</summary>
[Packet(PacketType.PACKET_TYPE_EVERYDAYLOGIN_NOTIFY)]
public class EverydayLoginNoticePacket : ResponsePacket
{
}

/// <summary>The player is put off the installation weapon.</summary>
[Packet(PacketType.PACKET_TYPE_WVW_FORCE_GET_OUT_WEAPON)]
public class WvWForceGetOutWeaponPacket : ResponsePacket
{
}

/// <summary>Enemies left in the dungeon (also sent on boss death and clear).</summary>
[Packet(PacketType.PACKET_TYPE_DUNGEON_ENEMY_COUNT_NOTIFY)]
public class DungeonEnemyRest : ResponsePacket
{
	public int remainingCount;
	public int maxCount;
}

/// <summary>A player's auto-hunt state (0: off).</summary>
[Packet(PacketType.PACKET_TYPE_AUTO_HUNT_STATUS_NOTICE)]
public class AutoHuntStatusNotice : ResponsePacket
{
	public int target_seat_no;
	public int autohunt_status;
}
