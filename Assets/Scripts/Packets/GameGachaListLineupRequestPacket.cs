[Packet(PacketType.GAME_GACHA_LIST_LINEUP_REQ, typeof(GameGachaListLineupResponse))]
public class GameGachaListLineupRequestPacket : RequestPacket
{
	public int gacha_no;

	public GameGachaListLineupRequestPacket()
	{
	}

	public GameGachaListLineupRequestPacket(int gacha_no)
	{
		this.gacha_no = gacha_no;
	}
}

[Packet(PacketType.GAME_GACHA_LIST_LINEUP_RES)]
public class GameGachaListLineupResponse : ResponsePacket
{
	public class LineupData
	{
		public int item_no;
		public bool new_flg;
		public int rare;
	}

	/// <summary>An entry of the lineup in the older form: its card number only.</summary>
	public class LineupCard
	{
		public int cardNo;
	}

	/// <summary>The lineup: array in the older form, res in the newer one.</summary>
	public class LineupList
	{
		public LineupCard[] array;
		public LineupData[] res;
	}

	public ServerApiResult result;
	public LineupList ret;
	/// <summary>The items of the lineup, in the server's order.</summary>
	public LineupData[] dataS;
}
