/// <summary>
/// Request sending value1, a target character number, a flag and a game_product_id. The
/// three-argument constructor leaves game_product_id at 0.
/// </summary>
[Packet(PacketType.SHOP_PRODUCT_CONSUME_REQ, typeof(ShopProductConsumeResponse))]
public class ShopProductConsumeRequest : RequestPacket
{
	public int value1;
	public int target_character_no;
	public bool flag;
	public int game_product_id;

	public ShopProductConsumeRequest()
	{
	}

	public ShopProductConsumeRequest(int value1, int target_character_no, bool flag, int game_product_id)
	{
		this.value1 = value1;
		this.target_character_no = target_character_no;
		this.flag = flag;
		this.game_product_id = game_product_id;
	}

	public ShopProductConsumeRequest(int value1, int target_character_no, bool flag)
	{
		this.value1 = value1;
		this.target_character_no = target_character_no;
		this.flag = flag;
	}
}

[Packet(PacketType.SHOP_PRODUCT_CONSUME_RES)]
public class ShopProductConsumeResponse : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Returns the public result field. Here it is a method, whereas other replies expose the same
	/// value through a property or an implicit conversion.
	/// </summary>
	public ServerApiResult ApiResult()
	{
		return result;
	}
}
