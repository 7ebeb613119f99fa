/// <summary>One party recruiting entry: its leader, conditions and free places.</summary>
public struct PartyAcceptInfo
{
	public int party_no;
	public int seatNo;
	public int leader_no;
	public string leader_name;
	public int channel_no;
	public string comment;
	/// <summary>Empty when the party has no password.</summary>
	public string password;
	/// <summary>Number of members sought.</summary>
	public int amount;
	public int minLv;
	public int maxLv;
	public int minReincarnation;
	public int maxReincarnation;
}
