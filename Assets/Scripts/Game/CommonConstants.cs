/// <summary>
/// ConstData keys shared by the field scene; a key is the member's own name, as in GameConstants.
/// </summary>
public static class CommonConstants
{
	/// <summary>Guild-room field number: the channel number is not shown on that field's map name.</summary>
	public const string GUILDROOM_BGDISPTIME_1SECONDS = "GUILDROOM_BGDISPTIME_1SECONDS";

	/// <summary>Object name of a count input whose submit checks the typed number.</summary>
	public const string InputCheckObjName = "InputCheck";
}
