/// <summary>One character of the friend list (also built from party members for display).</summary>
public struct FriendInfo
{
	public int inCharaNo;
	public string inCharaName;
	public byte inJobNo;
	public short inLevel;
	public bool inLogined;
	/// <summary>Channel the friend is logged in on.</summary>
	public int login_channel;
	public System.DateTime login_date;
}
