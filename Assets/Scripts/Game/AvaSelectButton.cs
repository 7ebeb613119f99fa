/// <summary>
/// Names of the buttons (their GameObject names) of the title menu and information screens; a click
/// is told apart by the name of the object clicked.
/// </summary>
public static class AvaSelectButton
{
	public const string B_BACK = "B_BACK";
	public const string TUTORIAL = "TUTORIAL";
	public const string SCENARIO = "SCENARIO";
	public const string VS = "VS";
	public const string FRIENDBATTLE = "FRIENDBATTLE";
	public const string COOP = "COOP";
	public const string EVENT = "EVENT";
	public const string GIFT = "GIFT";
	public const string MONEYSHOP = "MONEYSHOP";
	public const string SPECIAL_PACK = "SPECIAL_PACK";
	public const string OTHER = "OTHER";
	public const string FACEBOOK = "FACEBOOK";
	public const string OTHER_URL = "OTHER_URL";
	public const string FRIENDCODE = "FRIENDCODE";
}
