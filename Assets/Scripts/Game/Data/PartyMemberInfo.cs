/// <summary>One member of the player's party.</summary>
public struct PartyMemberInfo
{
	public int playerNo;
	public int seatNo;
	public string name;
	public int jobNo;
	public int lv;
	public bool logined;
	public int login_channel;
	/// <summary>HP and MP as fractions of their maximum (0..1).</summary>
	public float hpRate;
	public float mpRate;
}
