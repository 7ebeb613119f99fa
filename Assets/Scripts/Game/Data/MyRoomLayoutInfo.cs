/// <summary>
/// One placed piece of a my-room layout, as the server sends it and as layout changes are sent.
/// ClientPosX is the slot of a ceiling or wall piece and the x of a floor piece, ClientPosY the
/// z of a floor piece; a positive ParentItemUniqueId marks an accessory attached at PlacementNo
/// of that parent.
/// </summary>
public class MyRoomLayoutInfo
{
	public long ItemUniqueId;
	public int Direction;
	public long ParentItemUniqueId;
	public int PlacementNo;
	public int ItemNo;
	public int ClientPosX;
	public int ClientPosY;

	public MyRoomLayoutInfo()
	{
	}

	public MyRoomLayoutInfo(long itemUniqueId, int direction, long parentItemUniqueId, int placementNo, int itemNo, int clientPosX, int clientPosY)
	{
		ItemUniqueId = itemUniqueId;
		Direction = direction;
		ParentItemUniqueId = parentItemUniqueId;
		PlacementNo = placementNo;
		ItemNo = itemNo;
		ClientPosX = clientPosX;
		ClientPosY = clientPosY;
	}
}
