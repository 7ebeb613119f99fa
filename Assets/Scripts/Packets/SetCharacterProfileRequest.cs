/// <summary>
/// Profile update request with height, weight, profile_text and name. The three-argument
/// constructor leaves name null, while RequestPacket.CreateSetCharacterProfile sets only name and
/// profile_text.
/// </summary>
[Packet(PacketType.SET_CHARACTER_PROFILE_REQ, typeof(SetCharacterProfileRespons))]
public class SetCharacterProfileRequest : RequestPacket
{
	public int height;
	public int weight;
	public string profile_text;
	public string name;

	public SetCharacterProfileRequest()
	{
	}

	public SetCharacterProfileRequest(int height, int weight, string profile_text)
	{
		this.height = height;
		this.weight = weight;
		this.profile_text = profile_text;
	}
}

[Packet(PacketType.SET_CHARACTER_PROFILE_RES)]
public class SetCharacterProfileRespons : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Returns the same value as the public result field.
	/// </summary>
	public ServerApiResult GetResult()
	{
		return result;
	}
}
