/// <summary>
/// Build-up request under ITEM_BUILDUP2, filled in one of two shapes by its constructors: a target
/// uid with parallel arrays of cost item uids and amounts, or a box type with equipment and
/// material numbers. The other shape's fields keep their defaults.
/// </summary>
[Packet(PacketType.ITEM_BUILDUP2_REQ, typeof(ItemBuildup2Respons))]
public class ItemBuildup2Request : RequestPacket
{
	public long item_uid;
	public long[] cost_item_uidS;
	public int[] cost_amountS;
	public byte item_box_type;
	public int equipment_no;
	public int material_no;

	public ItemBuildup2Request()
	{
	}

	/// <summary>
	/// Both arrays are kept by reference as given; nothing here checks that their lengths match.
	/// </summary>
	public ItemBuildup2Request(long item_uid, long[] cost_item_uidS, int[] cost_amountS)
	{
		this.item_uid = item_uid;
		this.cost_item_uidS = cost_item_uidS;
		this.cost_amountS = cost_amountS;
	}

	public ItemBuildup2Request(byte item_box_type, int equipment_no, int material_no)
	{
		this.item_box_type = item_box_type;
		this.equipment_no = equipment_no;
		this.material_no = material_no;
	}
}

[Packet(PacketType.ITEM_BUILDUP2_RES)]
public class ItemBuildup2Respons : ResponsePacket
{
	/// <summary>
	/// SUCCESS_CODE declares no members, so success_code only holds cast numbers or its default 0.
	/// </summary>
	public enum SUCCESS_CODE
	{
	}

	public ServerApiResult result;
	public int build_value;
	public ItemBuildup2Respons.SUCCESS_CODE success_code;
	public int buildup_value;

	public ServerApiResult api_result { get { return result; } }
}
