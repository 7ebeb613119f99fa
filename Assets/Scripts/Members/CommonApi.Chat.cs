public partial class CommonApi
{
	/// <summary>NGUI colour markup that wraps a line of server-wide chat ({0}: the text).</summary>
	public const string SPECIAL_WRAPPER_GLOBAL_CHAT = "[ffe080]{0}[-]";

	/// <summary>NGUI colour markup that wraps a line of personal chat ({0}: the text).</summary>
	public const string SPECIAL_WRAPPER_LOCAL_CHAT = "[ff9ad0]{0}[-]";

	/// <summary>
	/// The player's text with any markup of its own removed, put inside the wrapper of its chat kind
	/// (ChatSay), so the receiver shows the two kinds apart.
	/// </summary>
	public static string ConvertSpecialWapper(string text, string wrapper)
	{
		return string.Format(wrapper, NGUITools.StripSymbols(text, ""));
	}
}
