/// <summary>
/// Sends a build request under BUILD_AROSAL_REQ, either as two long values with three
/// AmountStackInfo arrays or as a building number. The reply carries a ServerApiResult, a
/// deactivation flag and a success flag.
/// </summary>
[Packet(PacketType.BUILD_AROSAL_REQ, typeof(BuildArosalResponse))]
public class BuildArosalRequest : RequestPacket
{
	public long value1;
	public long value2;
	public AmountStackInfo[] stacks1;
	public AmountStackInfo[] stacks2;
	public AmountStackInfo[] stacks3;
	public int building_no;

	public BuildArosalRequest()
	{
	}

	/// <summary>
	/// Fills the two values and the three stack arrays, which are held by reference and not copied.
	/// building_no stays 0.
	/// </summary>
	public BuildArosalRequest(long value1, long value2, AmountStackInfo[] stacks1, AmountStackInfo[] stacks2, AmountStackInfo[] stacks3)
	{
		this.value1 = value1;
		this.value2 = value2;
		this.stacks1 = stacks1;
		this.stacks2 = stacks2;
		this.stacks3 = stacks3;
	}

	/// <summary>
	/// Sets only building_no. value1 and value2 stay 0, and the three stack arrays stay null.
	/// </summary>
	public BuildArosalRequest(int building_no)
	{
		this.building_no = building_no;
	}
}

[Packet(PacketType.BUILD_AROSAL_RES)]
public class BuildArosalResponse : ResponsePacket
{
	public ServerApiResult result;
	public bool target_system_deactivated;
	/// <summary>True when the building was raised.</summary>
	public bool sucess;

	/// <summary>
	/// A read-only view of result under another name.
	/// </summary>
	public ServerApiResult apiResult { get { return result; } }
}
