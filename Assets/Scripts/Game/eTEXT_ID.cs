/// <summary>Keys of the shop window's texts (ShopWindowManager.m_TextDict, keyed by the number).</summary>
public enum eTEXT_ID
{
	ITEM_CATEGORY_PREFIX,
	FUKUBUKURO_PREFIX,
	CLOTH_NAME0,
	CLOTH_NAME1,
	CLOTH_NAME2,
	CLOTH_NAME3,
	OTHER_CATEGORY
}
