/// <summary>One party's settings as PartyOptionSetRequestPacket sends them.</summary>
public class PartyOption
{
	public int partyGroupIndex;
	public int partyIndex;
	public string name;
	public int characterMax;
	/// <summary>Password of the party; null for none.</summary>
	public string password;
	public int verifyType;

	public PartyOption()
	{
	}

	public PartyOption(int partyGroupIndex, int partyIndex, string name, int characterMax, string password, int verifyType)
	{
		this.partyGroupIndex = partyGroupIndex;
		this.partyIndex = partyIndex;
		this.name = name;
		this.characterMax = characterMax;
		this.password = password;
		this.verifyType = verifyType;
	}
}
