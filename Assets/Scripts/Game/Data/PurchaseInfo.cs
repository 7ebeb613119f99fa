/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class PurchaseInfo
{
	/// <summary>Rows gathered page by page (listings or sale records, as the request asked for).</summary>
	public System.Collections.ArrayList purchase = new System.Collections.ArrayList();
	public int reqIdx;
	public bool exist_repeat;
}
