/// <summary>
/// Ids of the texts the native alerts show.
/// </summary>
public static class SendIds
{
	/// <summary>Localised UI texts, looked up by their names (AlertMessages.GetTxt).</summary>
	public enum eUI_LOC
	{
		eUI_LOC_DIALOGUE_TITLE,
		eUI_LOC_DIALOGUE_MSG_A_PERMISSION_ALERT,
	}
}
