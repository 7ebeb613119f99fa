/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class VirtualCurrencyInfo
{
	public int element;
	public int applyCount;
	public int characterNo;
	public bool isApplied;
	public int eventNo;
	public string appliedPlayerName;
	public int appliedUnitNum;
}
