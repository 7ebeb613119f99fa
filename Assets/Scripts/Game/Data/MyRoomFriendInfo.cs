/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class MyRoomFriendInfo
{
	public int CharacterNo;
	public int MyRoomType;
	public bool Enable;
	public string CharacterName;
	public byte JobNo;
	public short Level;
	public bool Logined;

	/// <summary>The friend as the character bars show one.</summary>
	public FriendInfo GetFriendInfo()
	{
		return new FriendInfo { inCharaNo = CharacterNo, inCharaName = CharacterName, inJobNo = JobNo, inLevel = Level, inLogined = Logined };
	}
}
