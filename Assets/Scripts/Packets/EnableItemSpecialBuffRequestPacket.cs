/// <summary>
/// Empty request whose attribute names EnableItemSpecialBuffResponsePacket as its reply, which
/// lists each item's uid and the time its special buff has left.
/// </summary>
[Packet(PacketType.ENABLE_ITEM_SPECIAL_BUFF_REQ, typeof(EnableItemSpecialBuffResponsePacket))]
public class EnableItemSpecialBuffRequestPacket : RequestPacket
{
	public EnableItemSpecialBuffRequestPacket()
	{
	}
}

[Packet(PacketType.ENABLE_ITEM_SPECIAL_BUFF_RES)]
public class EnableItemSpecialBuffResponsePacket : ResponsePacket
{
	/// <summary>One item's special buff still running.</summary>
	public class Info
	{
		public long ItemUid;
		/// <summary>Time the buff has left.</summary>
		public long RemainingTime;
	}

	/// <summary>
	/// A newly built reply holds an empty list, not null.
	/// </summary>
	public System.Collections.Generic.List<Info> InfoList = new System.Collections.Generic.List<Info>();
}
