public partial class CommonUtil
{
	/// <summary>Tells the player a serial code was taken, with how many more times it can be used.</summary>
	public static void SerialCodeNoticeText(string serialcode, int remaining)
	{
		CommonApiBase.MessageBoxStart(serialcode + "\n" + remaining);
	}

	/// <summary>Tells the player a gift card code was taken (its gift goes to the present box).</summary>
	public static void GainedGiftCardMessage()
	{
		CommonApiBase.MessageBoxStart(StringTable.GetStringData(StringTable.TableData.GIFT));
	}
}
