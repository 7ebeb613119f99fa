public partial class CommonUtil
{
	/// <summary>The formatted amount without its colour code (GetTextOfMoneyAmount with color_on false).</summary>
	public static string GetTextOfMoneyAmount(long money)
	{
		return GetTextOfMoneyAmount(money, false);
	}
}
