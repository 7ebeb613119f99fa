/// <summary>
/// Requests about the field the player is on.
/// </summary>
public static class FieldPacket
{
	/// <summary>
	/// The characters around the player. The request carries no conditions: the server answers
	/// with the characters it sees near the player.
	/// </summary>
	public static RequestPacket NearCharacterInfo(ServerApiCallTask task, bool isNearRequest, bool isVillageRequest, int spotId)
	{
		return new NearCharacterInfoRequest();
	}
}
