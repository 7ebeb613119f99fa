/// <summary>
/// Type of a my room as the room change and purchase packets send it: the room type id of the my
/// room type master (MyRoomTypeElement.myroom_type_id, an int). Callers pass the number through,
/// so no type is named here.
/// </summary>
public enum MyRoomType
{
}
