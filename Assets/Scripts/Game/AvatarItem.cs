/// <summary>One avatar item kept in the avatar garage, as its info reply sends it.</summary>
public class AvatarItem
{
	/// <summary>Where the item sits in the garage.</summary>
	public class Slot
	{
		public short num;
	}

	public int item_id;
	public long item_uid;
	public int expire_time;
	public Slot slot;
}
