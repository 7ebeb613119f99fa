/// <summary>
/// Sends one creation of one recipe in one of five modes, answered by CreationResponsePacket. Three
/// constructors take shorter and shorter argument lists. Fields they leave out keep their defaults:
/// ignore_lock stays false and the arrays stay null.
/// </summary>
[Packet(PacketType.CREATIN_REQ, typeof(CreationResponsePacket))]
public class CreatinRequest : RequestPacket
{
	public enum CreationMode
	{
		/// <summary>
		/// Values run from 0 to 4 in declaration order; ItemNpcRecipeResearch is 0 and is mode's
		/// default.
		/// </summary>
		ItemNpcRecipeResearch,
		ItemMake,
		RECYCLE,
		RECYCLE_SECOND,
		USE_SUCCESS_ITEM,
	}

	public class TypeGarageItem
	{
	}

	public CreatinRequest.CreationMode mode;
	public int recipe_no;
	public long[] cost_item_uidS;
	public MinimumItemInfo[] spc_cost_itemS;
	public bool ignore_lock;
	public int[] rewrite_items;

	public CreatinRequest()
	{
	}

	public CreatinRequest(CreatinRequest.CreationMode mode, int recipe_no, long[] cost_item_uidS, MinimumItemInfo[] spc_cost_itemS, bool ignore_lock, int[] rewrite_items)
	{
		this.mode = mode;
		this.recipe_no = recipe_no;
		this.cost_item_uidS = cost_item_uidS;
		this.spc_cost_itemS = spc_cost_itemS;
		this.ignore_lock = ignore_lock;
		this.rewrite_items = rewrite_items;
	}

	public CreatinRequest(CreatinRequest.CreationMode mode, int recipe_no, long[] cost_item_uidS, MinimumItemInfo[] spc_cost_itemS)
	{
		this.mode = mode;
		this.recipe_no = recipe_no;
		this.cost_item_uidS = cost_item_uidS;
		this.spc_cost_itemS = spc_cost_itemS;
	}

	/// <summary>
	/// Example: building with ItemMake, recipe 10 and a uid array leaves spc_cost_itemS and
	/// rewrite_items null and ignore_lock false.
	/// </summary>
	public CreatinRequest(CreatinRequest.CreationMode mode, int recipe_no, long[] cost_item_uidS)
	{
		this.mode = mode;
		this.recipe_no = recipe_no;
		this.cost_item_uidS = cost_item_uidS;
	}
}
