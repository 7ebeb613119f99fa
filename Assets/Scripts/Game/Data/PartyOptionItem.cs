/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class PartyOptionItem
{
	public int PartyGroupIndex;
	public int PartyIndex;
	public Dirty<string> Name;
	public Dirty<int> CharacterMax;
	public Dirty<int> VerifyType;
}
