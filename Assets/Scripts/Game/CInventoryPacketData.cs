/// <summary>Markup pieces the item descriptions join into NGUI label text.</summary>
public static class CInventoryPacketData
{
	/// <summary>Line break.</summary>
	public const string CLIENT_LF = "\n";

	/// <summary>Ends the last colour tag (NGUI "[-]").</summary>
	public const string CLIENT_COLOR_RESET = "[-]";

	/// <summary>Switches the text colour to white.</summary>
	public const string CLIENT_COLOR_WHITE = "[FFFFFF]";
}
