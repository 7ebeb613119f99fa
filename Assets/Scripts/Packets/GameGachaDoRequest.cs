/// <summary>
/// Request carrying an int value and a flag, which stays false unless the two-argument constructor
/// sets it. The reply has a result code, overflow item numbers, gained items with rarity, amount
/// and garage flag, and gained pet symbols.
/// </summary>
[Packet(PacketType.GAME_GACHA_DO_REQ, typeof(GameGachaDoResponse))]
public class GameGachaDoRequest : RequestPacket
{
	public int value;
	public bool flag;

	public GameGachaDoRequest()
	{
	}

	public GameGachaDoRequest(int value, bool flag)
	{
		this.value = value;
		this.flag = flag;
	}

	public GameGachaDoRequest(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.GAME_GACHA_DO_RES)]
public class GameGachaDoResponse : ResponsePacket
{
	public class GainPetInfoSData
	{
		public int pet_symbol_item_no;
	}

	public class GainItemInfo
	{
		public int item_no;
		public int rare;
		public int amount;
		public bool is_garage;
	}

	public class GainPetInfo
	{
		public int pet_symbol_item_no;
		public int rare;
	}

	public ServerApiResult result;
	public int[] overflowItemNoS;
	public GameGachaDoResponse.GainItemInfo[] gain_item_infoS;
	public GainPetInfoSData[] gain_pet_infoS;
}
