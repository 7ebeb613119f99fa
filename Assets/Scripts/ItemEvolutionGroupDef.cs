/// <summary>
/// Pairs an item number with the base item number of its evolution chain.
/// </summary>
public struct ItemEvolutionGroupDef
{
	public int item_no;

	public int base_item_no;

	public ItemEvolutionGroupDef(int item_no, int base_item_no)
	{
		this.item_no = item_no;
		this.base_item_no = base_item_no;
	}
}
