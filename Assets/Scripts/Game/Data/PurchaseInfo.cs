/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class PurchaseInfo
{
	public int purchase;
	public int reqIdx;
	public int exist_repeat;
}
