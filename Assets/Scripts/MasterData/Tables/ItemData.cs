using System;
using System.Collections.Generic;

/// <summary>GlobalResources.itemData: rows of ItemElement, found by the first column of the file.</summary>
public class ItemData : MasterTable<ItemData, ItemElement>
{
	public ItemElement FindFromItemNo(long itemNo) { return find(itemNo); }
	public ItemElement FindItemElement(long itemNo) { return find(itemNo); }
	public ItemElement Get(long itemNo) { return find(itemNo); }
	public ItemElement GetItem(long itemNo) { return find(itemNo); }
	public ItemElement GetItemElement(long itemNo) { return find(itemNo); }
	public ItemElement GetItemInfo(long itemNo) { return find(itemNo); }
	public ItemElement Load(long itemNo) { return find(itemNo); }
	public ItemElement getInfo(long itemNo) { return find(itemNo); }
	/// <summary>A row asked by the file's key column, item_no (the shortcut bar), is the row of that item number.</summary>
	public new ItemElement RowData(string column, object value) { return column == "item_no" ? find(Convert.ToInt64(value)) : base.RowData(column, value); }

	/// <summary>Stars shown per tier of the rank display; a higher rank starts the next tier's star sprite.</summary>
	public const int LankDispMax = 5;

	/// <summary>Star sprite of each rank tier (CalcRankIconIndex).</summary>
	public static readonly string[] LankIconName = { "icon_rank_star_1", "icon_rank_star_2", "icon_rank_star_3", "icon_rank_star_4" };

	/// <summary>Tier of a rank: ranks 1-5 are tier 0, 6-10 tier 1 ..., at most the last tier; rank 0 is tier 0.</summary>
	public static int CalcRankIconIndex(int rank)
	{
		if (rank <= 0)
		{
			return 0;
		}
		return Math.Min((rank - 1) / LankDispMax, LankIconName.Length - 1);
	}

	public static bool IsTwoHanded(ItemElement item)
	{
		return item != null && item.isTwoHandWeapon;
	}

	/// <summary>The fixed element of an item type (its itemElement column); None for no item.</summary>
	public static ElementType GetElementType(ItemElement item)
	{
		return item == null ? ElementType.None : (ElementType)item.itemElement;
	}

	public ElementType GetElementType(long itemNo)
	{
		return GetElementType(find(itemNo));
	}

	/// <summary>The items for which match(the item itemNo, candidate) holds; empty when itemNo is not an item.</summary>
	public List<ItemElement> findAll(long itemNo, Func<ItemElement, ItemElement, bool> match)
	{
		ItemElement baseItem = find(itemNo);
		return baseItem == null ? new List<ItemElement>() : FindAll(item => match(baseItem, item));
	}

	/// <summary>
	/// Whether candidate is a higher-level variant of baseItem: the same name, kind and sub kind at a
	/// higher item level.
	/// </summary>
	public bool hasUpperItemsLevel(ItemElement baseItem, ItemElement candidate)
	{
		return baseItem != null && candidate != null && candidate.itemNo != baseItem.itemNo
			&& candidate.jpName == baseItem.jpName && candidate.itemKind == baseItem.itemKind
			&& candidate.itemsubKind == baseItem.itemsubKind && candidate.itemLv > baseItem.itemLv;
	}

	/// <summary>The items are read with the table, so there is nothing to wait for.</summary>
	public System.Collections.IEnumerator WaitLoadItemInfo()
	{
		yield break;
	}

	/// <summary>Numbers of the items of a kind and sub kind (and rank, when not negative) whose equip level lies in [minLv, maxLv].</summary>
	public List<int> GetItemListByEquipLv<TKind, TSubKind>(int minLv, int maxLv, int rank, TKind kind, TSubKind subKind)
	{
		long itemKind = System.Convert.ToInt64(kind);
		long itemSubKind = System.Convert.ToInt64(subKind);
		return FindAll(item => item.equipLv >= minLv && item.equipLv <= maxLv && (rank < 0 || item.rank == rank)
			&& item.itemKind == itemKind && item.itemsubKind == itemSubKind).ConvertAll(item => item.itemNo);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public partial class ItemElement : ItemElementBase
{
	/// <summary>Groups an item belongs to (item_group holds them as bits; an item may be in several).</summary>
	[System.Flags]
	public enum ITEM_GROUP
	{
		NONE = 0,
		COMMON = 1 << 0,
		RENEW = 1 << 1,
		PV = 1 << 2,
		TOWER = 1 << 3,
		ARK1 = 1 << 4,
		AA = 1 << 5,
		TEST = 1 << 6,
	}

	public enum ITEM_KIND
	{
		ITEM_KIND_ARMOR,
		ITEM_KIND_AVATAR_CLOTH,
		ITEM_KIND_AVATAR_WEAPON,
		ITEM_KIND_COLLECTION,
		ITEM_KIND_CONSUMPTION,
		ITEM_KIND_WEAPON,
	}

	public enum ITEM_SUBKIND
	{
		ITEM_SUBKIND_ANKLET,
		ITEM_SUBKIND_RING,
	}

	public enum ItemKind
	{
		GROWTH_EVOLUTION,
		MAGIC_STONE,
	}

	public enum ItemKindCategory
	{
		APPEAR,
		COMPETITION,
		EQUIP,
		RESOURCES,
		TREASURE,
		WEAPON,
		XP_UP_ITEM,
	}

	public enum ItemSubKind
	{
		PROTECTOR,
	}

	public enum ItemSubKindCategory
	{
		TICKET_SD,
		TICKET_SKIN,
	}

	public int DEF;
	public int HIT;
	public bool IsRareDrop;
	/// <summary>The item is a digital currency (it gets its own effect when taken out).</summary>
	public bool isDigitalCurrency;

	public bool IsDigitalCurrency()
	{
		return isDigitalCurrency;
	}

	/// <summary>A valuable item (IsRareDrop): it gets an effect when taken out.</summary>
	public bool IsRareItem()
	{
		return IsRareDrop;
	}

	public int ItemSubKindId;
	public string JpNameWithColor;
	public int MDEF;
	public int adddef;
	public int addmagdef;
	public int adjustDEX;
	public int adjustHP;
	public int adjustINT;
	public int adjustMEN;
	public int adjustSP;
	public int adjustSTR;
	public int adjustVIT;
	public int arousal_count;
	public int base_item;
	public string bundleTitle;
	public int buyPrice;
	public string cat1_name;
	public string cat2_name;
	public int cooltime;
	public int cost;
	public int cost_amount;
	public int[] createMaterialInfos;
	public int create_item;
	public bool dualEquip;
	public int emotion_no;
	public int equipLv;
	public bool fixing_owner_flg;
	public int gender;
	public string hurigana;
	public string icon_name_id;
	public string icon_path;
	public int id;
	public bool isArmor;
	public bool isAstra;
	public bool isAvatarArmor;
	public bool isAvatarWeapon;
	public bool isAxe;
	public bool isBlunt;
	public bool isChangeReincarnationBonusSkill;
	public bool isCollectItem;
	public bool isCompositeALL;
	public bool isCompositeArmor;
	public bool isElementStrengthening2;
	public bool isElementStrengtheningCategory;
	public bool isEmotion;
	public bool isFurniture;
	public bool isGenderChangeItem;
	public bool isGun;
	public bool isJewel;
	public bool isKnuckle;
	public bool isMagicTool;
	public bool isNameChangeItem;
	public bool isOneHandCane;
	public bool isPet;
	public bool isPrev;
	public bool isRandomStatusItem;
	public bool isRecoveryItem;
	public bool isRecycle;
	public bool isRestorationCharaItem;
	public bool isShield;
	public int isShortCut;
	public bool isShortSword;
	public bool isSlotAttachItem;
	public bool isSpear;
	public bool isSword;
	public int isTrade;
	public bool isTradeMaster;
	public bool isTwoHandWeapon;
	public bool isUseItem;
	public bool isUserRaidStart;
	public bool isVoice;
	public bool isWeaponCategory;
	public int itemCount;
	public int itemElement;
	public int itemLv;
	public int itemUniqueNo;
	public int item_amount;
	/// <summary>ITEM_GROUP bits of the item.</summary>
	public int item_group;
	public int item_id;
	public int item_no;
	public int item_number;
	public int item_uid;
	public int item_unique_id;
	public string jpDescription;
	public int key_material_info;
	public int locked;
	public string m_itemName;
	public int m_itemNo;
	public string m_itemTexture;
	public int material_category;
	public int material_sub_category;
	public int maxATK;
	public int maxMATK;
	public int metaData;
	public int minATK;
	public int minMATK;
	public int modelGroupID;
	public string name;
	public int needPoint;
	public int paymentValue;
	public string pet_desc;
	public string pet_name;
	public int pet_no;
	public int rank;
	/// <summary>Rarity rank (compared with the gacha and sell-filter thresholds).</summary>
	public int rare;
	public int released_character_no;
	public string script;
	public int sellPrice;
	public int type;
	public int upgExp;
	public int upgHpUpVal;
	public int upgMagicUpVal;
	public int upgMaxLv;
	public int upgPhysicUpVal;
	public int upgSpUpVal;
	public string[] value;
	public string[] weaponIDs;
	public int y;

	public bool IsGroupItem(ITEM_GROUP group)
	{
		return ((ITEM_GROUP)item_group & group) != 0;
	}
}
