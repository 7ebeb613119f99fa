/// <summary>An item kind and amount not tied to a held instance (rewards, harvests).</summary>
public class CatalogItemInfo
{
	public int item_no;
	public int item_amount;
	public int build_lv;

	public FullItemInfo ToFullItem()
	{
		FullItemInfo info = new FullItemInfo();
		info.item_no = item_no;
		info.item_amount = item_amount;
		info.build_lv = build_lv;
		return info;
	}
}
