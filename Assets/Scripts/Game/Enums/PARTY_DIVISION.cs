/// <summary>Division of a party (how members share a party setting).</summary>
public enum PARTY_DIVISION
{
}
