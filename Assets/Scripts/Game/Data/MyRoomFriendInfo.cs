/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class MyRoomFriendInfo
{
	public int CharacterNo;
	public int MyRoomType;
	public bool Enable;
}
