/// <summary>
/// Asks for the account's character list, and its Packet attribute names two reply classes: a list
/// reply and an avatar reply. The list reply has a LoginCharacterInfo array, a byte count inChrNum,
/// the slot limit inChrMax and the number of the character last logged in.
/// </summary>
[Packet(PacketType.CHR_LIST_REQ, typeof(ChrListResponsePacket), typeof(ChrAvatar2ResponsePacket))]
public class ChrListRequestPacket : RequestPacket
{
	public ChrListRequestPacket()
	{
	}
}

[Packet(PacketType.CHR_LIST_RES)]
public class ChrListResponsePacket : ResponsePacket
{
	public struct LoginCharacterInfo
	{
		public int inCharaNo;
		public string inCharaName;
		public int? inFieldNo;
		public byte inJobNo;
		public byte inCountryNo;
		public short inLv;
		public int reincarnationCount;
		public int wvw_clone_player_no;
		public bool need_rename;
	}

	public byte inChrNum;
	public ChrListResponsePacket.LoginCharacterInfo[] inCharaInfo;
	public int inLastLoginCharacterNo;
	public byte inChrMax;

	/// <summary>The character this account logs in with: the one last logged in.</summary>
	public int CharacterNo { get { return inLastLoginCharacterNo; } }
}
