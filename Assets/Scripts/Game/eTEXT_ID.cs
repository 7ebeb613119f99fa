/// <summary>Keys of the shop category bars' texts in ShopWindowManager.m_TextDict (SHOP_TEXT_100..106, apart from the windows' own numbers).</summary>
public enum eTEXT_ID
{
	ITEM_CATEGORY_PREFIX = 100,
	FUKUBUKURO_PREFIX,
	CLOTH_NAME0,
	CLOTH_NAME1,
	CLOTH_NAME2,
	CLOTH_NAME3,
	OTHER_CATEGORY
}
