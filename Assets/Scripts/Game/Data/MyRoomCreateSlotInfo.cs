/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class MyRoomCreateSlotInfo
{
	public int SlotIndex;
	public int RecipeId;
	public int LeftTime;
}
