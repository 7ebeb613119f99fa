namespace Recycle
{
	/// <summary>
	/// One item and count handed in for recycle points.
	/// </summary>
	public class ExchangeItemInfo
	{
		public long itemUniqueNo;
		public byte count;

		public ExchangeItemInfo()
		{
		}

		public ExchangeItemInfo(long itemUniqueNo, byte count)
		{
			this.itemUniqueNo = itemUniqueNo;
			this.count = count;
		}
	}
}
