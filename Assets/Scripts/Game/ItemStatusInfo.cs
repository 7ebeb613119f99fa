/// <summary>
/// One status-up of an item as the item status replies send it: which status-up definition, how
/// many times it applies, and its success rate (entries with a rate of 0 did not take).
/// </summary>
public class ItemStatusInfo
{
	public int statusup_no;
	public int amount;
	public int success_rate;
}
