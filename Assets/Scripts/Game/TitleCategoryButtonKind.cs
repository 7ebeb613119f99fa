/// <summary>The buttons of the title menu list, in menu order (the top row first).</summary>
public enum TitleCategoryButtonKind
{
	TUTORIAL,
	SCENARIO,
	VS,
	FRIENDBATTLE,
	COOP,
	EVENT,
	GIFT,
	MONEYSHOP,
	OTHER,
	FACEBOOK,
	OTHER_URL,
	FRIENDCODE
}
