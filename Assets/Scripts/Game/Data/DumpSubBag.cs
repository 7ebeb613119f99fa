/// <summary>One held item (and how many of it) to throw away in a bulk dump.</summary>
public class DumpSubBag
{
	public long itemUniqueNo;
	public int itemCount;

	public DumpSubBag()
	{
	}

	public DumpSubBag(long itemUniqueNo, int itemCount)
	{
		this.itemUniqueNo = itemUniqueNo;
		this.itemCount = itemCount;
	}
}
