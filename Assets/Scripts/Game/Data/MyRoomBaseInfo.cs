/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class MyRoomBaseInfo
{
	public int MyRoomType;
	public int CharacterNo;
	public bool FriendEnterRoomFlg;
	public bool Enable;
	public int HousingExp;
	public int HousingLevel;
	public int MaxObjCount;
	/// <summary>How many visitors the room takes; 0 or below means it cannot be entered.</summary>
	public int Capacity;
}
