/// <summary>
/// Requests one character's profile by character_no. The reply carries records of the nested
/// CharacterProfileInfo type and a player_no.
/// </summary>
[Packet(PacketType.GET_CHARACTER_PROFILE_REQ, typeof(GetCharacterProfileRespons))]
public class GetCharacterProfileRequest : RequestPacket
{
	public int character_no;

	public GetCharacterProfileRequest(int character_no)
	{
		this.character_no = character_no;
	}

	public GetCharacterProfileRequest()
	{
	}
}

[Packet(PacketType.GET_CHARACTER_PROFILE_RES)]
public class GetCharacterProfileRespons : ResponsePacket
{
	public class CharacterProfileInfo
	{
		public string character_name;
		public int character_no;
		public string message;
		public string guild_name;
		public bool release_enabled;
		public long inspection_index;
		public int level;
		public int job_no;
		public long create_date;
		public int guild_no;
		public int alli_no;
	}

	/// <summary>
	/// info and character_info both use CharacterProfileInfo and stay null until the reply fills
	/// them, so check for null before reading their fields.
	/// </summary>
	public GetCharacterProfileRespons.CharacterProfileInfo info;
	public GetCharacterProfileRespons.CharacterProfileInfo character_info;
	public int player_no;
}
