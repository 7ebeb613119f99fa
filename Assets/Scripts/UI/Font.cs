/// <summary>
/// NGUI colour codes that begin a coloured run of label text; the run ends with "[/c]" (as
/// "[/c]" closes "[c]", which keeps the label's tint off the colour).
/// </summary>
public static class Font
{
	public const string CRT_BLACK = "[c][000000]";
	public const string CRT_WHITE = "[c][FFFFFF]";
}
