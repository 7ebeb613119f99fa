/// <summary>
/// Base of the item master data element (ItemElement): the kind and sub-kind values its itemKind
/// and itemsubKind columns take.
/// </summary>
public partial class ItemElementBase
{
	/// <summary>
	/// Item kind (ItemElement.itemKind). The numbered kinds are those the item windows test for:
	/// 1 consumables, 2 weapons, 3 armour, 4 materials, 6 and 7 avatar weapons and clothes.
	/// The other members are the filters and groupings the windows offer on top of them.
	/// </summary>
	public enum NewItemKind
	{
		NONE = 0,
		ALL = NONE,
		CONSUMPTION = 1,
		CONSUMABLE = CONSUMPTION,
		ITEM = CONSUMPTION,
		UTILITY = CONSUMPTION,
		WEAPON = 2,
		EQUIP_WEAPON = WEAPON,
		KIND_WEAPON = WEAPON,
		ItemClass_Weapon = WEAPON,
		ARMOR = 3,
		CLOATH = ARMOR,
		EQUIP_ARMOR = ARMOR,
		KIND_ARMOR = ARMOR,
		ItemClass_Body = ARMOR,
		MATERIAL = 4,
		COLLECT = MATERIAL,
		OTHER = 5,
		AVATER_WEAPON = 6,
		AVATER_CLOATH = 7,
		AVATAR = 8,
		GUN = 9,
		APPEAL = 10,
		ACCESSORY = 11,
		KIND_FUKUBUKURO = 12,
		KIND_ARMOR_SELECT = 13,
		RENTAL_WEAPON = 14,
		RENTAL_ARMOR = 15,
		NEW_ITEM_KIND_HEAD = 16,
		NEW_ITEM_KIND_BOTTOM = 17,
		NEW_ITEM_KIND_ACCE = 18,
		NEW_ITEM_KIND_SET = 19,
		NEW_ITEM_KIND_ONEPIECE = 20,
		NEW_ITEM_KIND_SHOES = 21,
		Unlock_Equip_Lv = 22,
		GACHA_RESULT = 23,
		PROP = 24,
		RARE = 25,
		ADVENTURE = 26,
		FPS_WEAPON = 27,
		FPS_ARMOR = 28,
		USE = CONSUMPTION, CLOTH = ARMOR, AVA_WEAPON = AVATER_WEAPON, AVA_CLOTH = AVATER_CLOATH,
	}

	/// <summary>
	/// Item sub-kind (ItemElement.itemsubKind): weapon types, avatar parts, slot items. The avatar
	/// part numbers are those the character creation screen places: 1 head, 2 tops, 3 bottoms,
	/// 4 accessory, 52 shield (left hand).
	/// </summary>
	public enum NewItemSubKind
	{
		INVALID = -1,
		NEW_ITEM_SUBKIND_ALL = 0,
		AVATAR_COMPOSITE_FULL = 5,
		AVATAR_COMPOSITE_SPECIAL = 6,
		KIND_BODY = 7,
		KIND_GUN = 8,
		KIND_HEROIN_COSTUME = 9,
		KIND_MEAT = 10,
		KIND_FACE = 11,
		SLOT_CANCEL = 12,
		SLOT_UNLOCK = 13,
		AVATAR_COMPOSITE_HEAD_TOPS = 14,
		AVATAR_COMPOSITE_TOPS_BOTTOMS = 15,
		HAMMER = 16,
		SWORD_1H = 17,
		AXE_1H = 18,
		GUN_1H = 19,
		LANCE = 20,
		SCEPTER = 21,
		STICK = 22,
		WAND = 23,
		RAPIER = 24,
		HARP = 25,
		HAT = 26,
		SHIELD = 27,
		PISTOL_DOUBLE = 28,
		SHOES = 29,
		GLOVE = 30,
		KNOCKER = 31,
		GUN_RIFLE = 32,
		FIRE = 33,
		CHAIN = 34,
		KIND_HELMET = 35,
		TWO_HAND_SWORD = 36,
		TWO_HAND_AXE = 37,
		TWO_HAND_BLUNT = 38,
		ONE_HAND_CANE = 39,
		SPEAR = 40,
		BOW = 41,
		MASTER_RIFLE = 42,
		HIGH_RIFLE = 43,
		SLING = 44,
		RUNE_SAX = 45,
		RUNE_SPEAR = 46,
		CROSS_BOW = 47,
		AVATAR_HEAD = 1,
		AVATAR_TOPS = 2,
		AVATAR_BOTTOMS = 3,
		AVATAR_ACCESSORY = 4,
		AVATAR_SHIELD = 52,
	}

	/// <summary>Sub-kinds of the slot items.</summary>
	public enum NewSubKindItem
	{
		Jewel = 1,
	}

	/// <summary>Item kinds by their number in the master data (compared with ItemElement.itemKind).</summary>
	public static class ITEMKIND
	{
		public const int WEAPON = 2;
	}
}
