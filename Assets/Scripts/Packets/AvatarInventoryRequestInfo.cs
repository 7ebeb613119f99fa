namespace AvatarGarage
{
	/// <summary>
	/// One item and count moved between the bag and the avatar garage.
	/// </summary>
	public class AvatarInventoryRequestInfo
	{
		public long itemUniqueNo;
		public int count;

		public AvatarInventoryRequestInfo()
		{
		}

		public AvatarInventoryRequestInfo(long itemUniqueNo, int count)
		{
			this.itemUniqueNo = itemUniqueNo;
			this.count = count;
		}
	}
}
