using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Equipment upgrade screen: holds the player's items (bag, garage, crystal case, element case),
/// their weapon/cloth details and the money, and switches between the select, material, count,
/// confirm and result windows. Awake makes it the one instance the windows reach through inst.
/// </summary>
public class EQUpgradeWindowManager : MonoBehaviour
{
	/// <summary>Where the upgrade target is listed; the order matches the select window's labels.</summary>
	public enum ITEMLIST_TYPE
	{
		BAG,
		GARAGE,
		CRYSTALCASE,
		ELEMENTCASE,
	}

	/// <summary>Texts of the upgrade windows, read from the string table as "TEXT_KEY.NAME".</summary>
	public enum TEXT_KEY
	{
		OK,
		CANCEL,
		CONF_TITLE,
		CONF_MSG,
		CONF_UPG_EQ,
		CONF_UPG_ITEM,
		CONF_UPG_COST,
		CONF_UPGRADE,
		CONF_CANCEL,
		MAT_CAT_NAME,
		MAT_BAG,
		MAT_HAVE_MONEY,
		MAT_COST_NAME,
		MAT_EXP_NAME,
		MAT_OK,
		MAT_ITEM_NONE,
		MAT_EQUIP_MSG,
		MAT_NOT_USE,
		MATD_TITLE,
		CNT_TITLE,
		CNT_COUNT,
		CNT_SELECT,
		CNT_DELETE,
		CNT_CANCEL,
		FAIL_TITLE,
		FAIL_MONEY_LOW,
		SUCCESS_TITLE,
		SUCCESS_MSG,
		SEL_UP_CONF_TITLE,
		SEL_UP_ERR_MSG_MAX,
	}

	private const string WINDOW_PATH = "Prefabs/Window/";

	public static EQUpgradeWindowManager inst;

	public List<InventoryListResponsePacket.Bag> bagList = new List<InventoryListResponsePacket.Bag>();
	public List<InventoryListResponsePacket.Bag> warehouseList = new List<InventoryListResponsePacket.Bag>();
	private List<InventoryListResponsePacket.Bag> crystalCaseList = new List<InventoryListResponsePacket.Bag>();
	private List<InventoryListResponsePacket.Bag> elementCaseList = new List<InventoryListResponsePacket.Bag>();

	/// <summary>Weapon and cloth details of every listed item, by unique number.</summary>
	public Dictionary<long, ItemInfoWeaponResponsePacket> m_WeaponUniqueDict = new Dictionary<long, ItemInfoWeaponResponsePacket>();
	public Dictionary<long, ItemInfoClothingResponsePacket> m_ClothUniqueDict = new Dictionary<long, ItemInfoClothingResponsePacket>();

	public EquipListResponsePacket m_EquipPacket;
	/// <summary>Bag entries of the items the character wears.</summary>
	public List<InventoryListResponsePacket.Bag> m_EquipAllItemList = new List<InventoryListResponsePacket.Bag>();
	/// <summary>The worn items that are weapons or armour (upgradeable).</summary>
	public List<InventoryListResponsePacket.Bag> m_EquipUpgradeItemInfo = new List<InventoryListResponsePacket.Bag>();

	public InventoryListResponsePacket.Bag upgradeTargetItem;
	public bool isTargetInCase;
	public bool isBulkUpgrade;

	// Options of the select window, handed over when it moves on to the materials.
	public bool isDetCheck;
	public bool isCntCheck;
	public bool isEQItemCheck;
	public bool isRareItemCheck;

	private int m_HaveMoney;
	private bool m_UseNewFilterSort;

	private EQUpgradeSelectWindow m_SelectWindow;
	private EQUpgradeItemSelectWindow m_ItemSelectWindow;
	private EQUpgradeCountWindow m_CountWindow;
	private EQUpgradeCountOnlyWindow m_CountOnlyWindow;
	private EQUpgradeCheckWindow m_CheckWindow;
	private EQUpgradeResultWindow m_ResultWindow;
	/// <summary>The window shown last.</summary>
	private Component m_CurrentWindow;

	private static readonly SortFilterUtil.UpgradeSortKind[] SORT_KINDS =
	{
		SortFilterUtil.UpgradeSortKind.OLDER,
		SortFilterUtil.UpgradeSortKind.CATEGORY,
		SortFilterUtil.UpgradeSortKind.RANK_ASC,
		SortFilterUtil.UpgradeSortKind.RANK_DESC,
		SortFilterUtil.UpgradeSortKind.LEVEL_ASC,
		SortFilterUtil.UpgradeSortKind.LEVEL_DESC,
		SortFilterUtil.UpgradeSortKind.SETTING,
	};

	public int HaveMoney { get { return m_HaveMoney; } }

	public bool IsUseNewFilterSort { get { return m_UseNewFilterSort; } }

	public EQUpgradeItemSelectWindow ItemSelectWindow { get { return m_ItemSelectWindow; } }

	/// <summary>Unique number of the item being upgraded.</summary>
	public long EquipID { get { return upgradeTargetItem.itemUniqueNo; } }

	private void Awake()
	{
		inst = this;
		m_UseNewFilterSort = SortFilterUtil.IsEnableUseNewFilterSort(GameConstants.USE_NEW_SORT_FILTER_GARAGE);
	}

	private void Start()
	{
		UIManager.MainUIVisible = false;
		ChangeUpgradeSelectWindow();
	}

	private void OnDestroy()
	{
		if (inst == this)
		{
			inst = null;
		}
	}

	public string GetText(TEXT_KEY key)
	{
		return StringTable.GetStringTable(key);
	}

	//===================================================================
	// Items
	//===================================================================

	/// <summary>
	/// Reads the bag, garage, both cases, the worn items and the money, and builds the weapon/cloth
	/// details of every item from its bag entry.
	/// </summary>
	public IEnumerator GetItemInfo()
	{
		InventoryListResponsePacket.Bag[] bags = null;
		InventoryListResponsePacket.Bag[] garage = null;
		InventoryListResponsePacket.Bag[] crystal = null;
		InventoryListResponsePacket.Bag[] element = null;

		yield return CommonApi.GetInventoryItemListStart((list) => { bags = list.inBag; });
		yield return CommonApi.ListupGarageStart((list, cap) => { garage = list; });
		yield return CommonApi.ListupCrystalCaseStart((list, cap) => { crystal = list; });
		yield return CommonApi.ListupElementCaseStart((list, cap) => { element = list; });
		yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>((res) => { m_EquipPacket = res; }, new EquipListRequestPacket());
		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>((res) => { m_HaveMoney = res.inHaveMoney; }, new ChrStatRequestPacket());

		m_WeaponUniqueDict.Clear();
		m_ClothUniqueDict.Clear();
		SetList(bagList, bags);
		SetList(warehouseList, garage);
		SetList(crystalCaseList, crystal);
		SetList(elementCaseList, element);

		m_EquipAllItemList.Clear();
		m_EquipUpgradeItemInfo.Clear();
		long[] equipped = (m_EquipPacket != null && m_EquipPacket.inEquipItemList != null) ? m_EquipPacket.inEquipItemList : new long[0];
		foreach (InventoryListResponsePacket.Bag bag in bagList)
		{
			if (bag.itemUniqueNo <= 0 || Array.IndexOf(equipped, bag.itemUniqueNo) < 0)
			{
				continue;
			}
			m_EquipAllItemList.Add(bag);
			if (m_WeaponUniqueDict.ContainsKey(bag.itemUniqueNo) || m_ClothUniqueDict.ContainsKey(bag.itemUniqueNo))
			{
				m_EquipUpgradeItemInfo.Add(bag);
			}
		}
	}

	private void SetList(List<InventoryListResponsePacket.Bag> dst, InventoryListResponsePacket.Bag[] src)
	{
		dst.Clear();
		if (src == null)
		{
			return;
		}
		ItemData itemData = GlobalResources.GLOBAL_RESOURCES.itemData;
		for (int i = 0; i < src.Length; i++)
		{
			InventoryListResponsePacket.Bag bag = src[i];
			if (bag.itemElement == null)
			{
				bag.itemElement = itemData.find(bag.itemNo);
			}
			dst.Add(bag);
			if (bag.itemElement == null || m_WeaponUniqueDict.ContainsKey(bag.itemUniqueNo) || m_ClothUniqueDict.ContainsKey(bag.itemUniqueNo))
			{
				continue;
			}
			if (bag.itemElement.isWeapon)
			{
				m_WeaponUniqueDict.Add(bag.itemUniqueNo, CommonUtil.GetDisguiseWeaponUniquePacket(ref bag));
			}
			else if (bag.itemElement.isArmor || bag.itemElement.isAccessory)
			{
				m_ClothUniqueDict.Add(bag.itemUniqueNo, CommonUtil.GetDisguiseClothUniquePacket(ref bag));
			}
		}
	}

	public List<InventoryListResponsePacket.Bag> GetInventoryInfo(ITEMLIST_TYPE type)
	{
		switch (type)
		{
		case ITEMLIST_TYPE.GARAGE:
			return warehouseList;
		case ITEMLIST_TYPE.CRYSTALCASE:
			return crystalCaseList;
		case ITEMLIST_TYPE.ELEMENTCASE:
			return elementCaseList;
		default:
			return bagList;
		}
	}

	/// <summary>
	/// The items of one place that can still be upgraded (weapons and armour below their upgrade
	/// limit, or Astra items), passing the filter; lockOnly keeps only locked bag/garage items.
	/// </summary>
	public List<UpgradeItemContainer> GetPossibleUpgradeList(bool lockOnly, UpgradeFilteringSetting filter, ITEMLIST_TYPE type)
	{
		List<UpgradeItemContainer> result = new List<UpgradeItemContainer>();
		bool useLock = type == ITEMLIST_TYPE.BAG || type == ITEMLIST_TYPE.GARAGE;
		foreach (InventoryListResponsePacket.Bag bag in GetInventoryInfo(type))
		{
			ItemElement element = bag.itemElement;
			if (element == null || element.upgMaxLv <= 0)
			{
				continue;
			}
			if (lockOnly && useLock && !bag.locked)
			{
				continue;
			}
			if (filter != null && !filter.CheckEnableFiltering(element))
			{
				continue;
			}

			UpgradeItemContainer container = new UpgradeItemContainer();
			container.itemInfo = bag;
			ItemInfoWeaponResponsePacket weapon;
			ItemInfoClothingResponsePacket cloth;
			if (m_WeaponUniqueDict.TryGetValue(bag.itemUniqueNo, out weapon))
			{
				container.weaponUniqueInfo = weapon;
			}
			else if (m_ClothUniqueDict.TryGetValue(bag.itemUniqueNo, out cloth))
			{
				container.clothUniqueInfo = cloth;
			}
			else
			{
				continue;
			}
			result.Add(container);
		}
		return result;
	}

	/// <summary>Hands the weapon or cloth details of an item (the other one is null) to result.</summary>
	public void GetItemUniqueInfo(Action<ItemInfoWeaponResponsePacket, ItemInfoClothingResponsePacket> result, long uniqueNo, ItemElement element)
	{
		ItemInfoWeaponResponsePacket weapon = null;
		ItemInfoClothingResponsePacket cloth = null;
		if (element == null || element.isWeapon)
		{
			m_WeaponUniqueDict.TryGetValue(uniqueNo, out weapon);
		}
		if (weapon == null)
		{
			m_ClothUniqueDict.TryGetValue(uniqueNo, out cloth);
		}
		result(weapon, cloth);
	}

	public void GetupgradeTargetUniqueInfo(Action<ItemInfoWeaponResponsePacket, ItemInfoClothingResponsePacket> result)
	{
		GetItemUniqueInfo(result, upgradeTargetItem.itemUniqueNo, upgradeTargetItem.itemElement);
	}

	public List<string> GetSortNameList()
	{
		List<string> names = new List<string>();
		foreach (SortFilterUtil.UpgradeSortKind kind in SORT_KINDS)
		{
			names.Add(StringTable.GetStringTable(kind));
		}
		return names;
	}

	/// <summary>The sort kind whose name is shown as name (OLDER when none matches).</summary>
	public SortFilterUtil.UpgradeSortKind GetSortKind(string name)
	{
		foreach (SortFilterUtil.UpgradeSortKind kind in SORT_KINDS)
		{
			if (StringTable.GetStringTable(kind) == name)
			{
				return kind;
			}
		}
		return SortFilterUtil.UpgradeSortKind.OLDER;
	}

	//===================================================================
	// Experience and cost
	//===================================================================

	/// <summary>
	/// Progress to the next upgrade level in percent (floored). Each arousal multiplies the
	/// experience of a level by 1.2; at the upgrade limit Astra items show their stocked experience.
	/// </summary>
	public static int GetExpRatio(int? upgradeCount, int exp, ItemElement element, byte arousalCount)
	{
		int count = upgradeCount ?? 0;
		int percent = 0;
		ItemLevelElement next = GlobalResources.GLOBAL_RESOURCES.itemLevelData.find(count + 1);
		ItemLevelElement now = GlobalResources.GLOBAL_RESOURCES.itemLevelData.find(count);
		if (next != null && now != null)
		{
			int needExp = next.exp - now.exp;
			if (arousalCount > 0)
			{
				needExp = (int)(needExp * Mathf.Pow(1.2f, arousalCount));
			}
			if (needExp > 0)
			{
				percent = Mathf.FloorToInt((float)exp / needExp * 100);
			}
		}
		if (element != null && element.isAstra && count >= element.upgMaxLv)
		{
			percent = GlobalResources.GLOBAL_RESOURCES.itemAstraStockExpData.GetStockExpPercent(element.itemLv, exp);
		}
		return percent;
	}

	/// <summary>
	/// Experience still needed to take the target from level baseLv to its upgrade limit (plus the
	/// stock of an Astra item), less the experience it already holds.
	/// </summary>
	public int CalcExpToMax(int itemNo, byte arousalCount, int baseLv)
	{
		ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
		if (element == null)
		{
			return 0;
		}
		float rate = arousalCount > 0 ? Mathf.Pow(1.2f, arousalCount) : 1f;
		int total = 0;
		for (int lv = Mathf.Max(baseLv, 0); lv < element.upgMaxLv; lv++)
		{
			ItemLevelElement now = GlobalResources.GLOBAL_RESOURCES.itemLevelData.find(lv);
			ItemLevelElement next = GlobalResources.GLOBAL_RESOURCES.itemLevelData.find(lv + 1);
			if (now == null || next == null)
			{
				break;
			}
			total += (int)((next.exp - now.exp) * rate);
		}
		if (element.isAstra)
		{
			ItemAstraStockExpElement stock = GlobalResources.GLOBAL_RESOURCES.itemAstraStockExpData.find(element.itemLv);
			if (stock != null)
			{
				total += stock.exp_max;
			}
		}

		int currentExp = 0;
		GetupgradeTargetUniqueInfo((weapon, cloth) =>
		{
			if (weapon != null)
			{
				currentExp = weapon.Exp;
			}
			else if (cloth != null)
			{
				currentExp = cloth.Exp;
			}
		});
		return Mathf.Max(total - currentExp, 0);
	}

	/// <summary>Experience one piece of the material gives.</summary>
	public int CalcurateUpgradeExp(InventoryListResponsePacket.Bag item)
	{
		ItemElement element = item.itemElement ?? GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
		return element == null ? 0 : element.upgExp;
	}

	/// <summary>
	/// Cost of an upgrade from the materials' experience without the same-item bonus (the material
	/// window passes that sum): one coin per point.
	/// </summary>
	public int PriceCalc(int materialExp)
	{
		return Mathf.Max(materialExp, 0);
	}

	/// <summary>
	/// Shows the upgrade target on bar with its level and progress, and the level it reaches with
	/// upgradeExp more; onLevel gets that level and the experience the target holds now.
	/// </summary>
	public void SetUpgradeItemInfoDispBar(EQUpgradeDispItemBar bar, int upgradeExp, Action<int, int> onLevel)
	{
		ItemInfoWeaponResponsePacket weapon = null;
		ItemInfoClothingResponsePacket cloth = null;
		GetupgradeTargetUniqueInfo((w, c) =>
		{
			weapon = w;
			cloth = c;
		});

		InventoryListResponsePacket.Bag item = upgradeTargetItem;
		bar.SetItemInfo(item);
		int count = 0;
		int exp = 0;
		if (weapon != null)
		{
			bar.SetWeaponUniInfo(item, weapon);
			count = weapon.inUpgradeCount;
			exp = weapon.Exp;
		}
		else if (cloth != null)
		{
			bar.SetClothUniInfo(item, cloth);
			count = cloth.inUpgradeCount;
			exp = cloth.Exp;
		}

		byte arousalCount = item.arousal_count.HasValue ? item.arousal_count.Value : (byte)0;
		bar.SetExp(count, GetExpRatio(count, exp, item.itemElement, arousalCount));
		int level = bar.SetUpgradeExp(count, exp, upgradeExp, item.itemNo, arousalCount);
		if (onLevel != null)
		{
			onLevel(level >= 0 ? level : count, exp);
		}
	}

	//===================================================================
	// Windows
	//===================================================================

	private T CreateWindow<T>(T window, string name) where T : Component
	{
		if (window == null)
		{
			window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, WINDOW_PATH + name).GetComponent<T>();
		}
		window.gameObject.SetActive(true);
		return window;
	}

	private void Hide(Component window)
	{
		if (window != null)
		{
			window.gameObject.SetActive(false);
		}
	}

	private void HideAll()
	{
		Hide(m_SelectWindow);
		Hide(m_ItemSelectWindow);
		Hide(m_CountWindow);
		Hide(m_CountOnlyWindow);
		Hide(m_CheckWindow);
		Hide(m_ResultWindow);
	}

	/// <summary>
	/// Back to the target list. isAftarUpgrade/isBackWnd keep the last target selected; isCancel
	/// (from the result window) reloads the list from the new state.
	/// </summary>
	public void ChangeUpgradeSelectWindow(bool isAftarUpgrade = false, bool isBackWnd = false, bool isCancel = false)
	{
		HideAll();
		isBulkUpgrade = false;
		if (m_SelectWindow == null)
		{
			m_SelectWindow = EQUpgradeSelectWindow.Create();
			m_SelectWindow.manager = this;
		}
		m_SelectWindow.gameObject.SetActive(true);
		m_CurrentWindow = m_SelectWindow;
		StartCoroutine(m_SelectWindow.Init(isAftarUpgrade || isCancel, isBackWnd));
	}

	/// <summary>
	/// Shows the material window. Coming from the target list it starts over for the chosen target;
	/// coming back from a count or the confirm window it keeps its materials, and isUpdate (a count
	/// was confirmed) redraws it.
	/// </summary>
	public void ChangeItemSelectWindow(bool isUpdate)
	{
		bool fromSelect = m_CurrentWindow == null || m_CurrentWindow == m_SelectWindow;
		HideAll();
		bool created = m_ItemSelectWindow == null;
		m_ItemSelectWindow = CreateWindow(m_ItemSelectWindow, "EQUpgradeItemSelectWindow");
		m_CurrentWindow = m_ItemSelectWindow;
		if (created || fromSelect)
		{
			m_ItemSelectWindow.Init();
		}
		else if (isUpdate)
		{
			m_ItemSelectWindow.WindowUpdate();
		}
	}

	/// <summary>Bulk upgrade: materials are chosen for the target as in the material window.</summary>
	public IEnumerator BulkUpgradeWindow()
	{
		ChangeItemSelectWindow(true);
		isBulkUpgrade = true;
		yield break;
	}

	public void ChangeCountWindow(EQUpgradeItemBar bar, int maxCount, EQUpgradeCountWindow.WINDOW_MODE mode)
	{
		Hide(m_ItemSelectWindow);
		m_CountWindow = CreateWindow(m_CountWindow, "EQUpgradeCountWindow");
		m_CurrentWindow = m_CountWindow;
		m_CountWindow.ItemBar = bar;
		m_CountWindow.MaxCnt = maxCount;
		m_CountWindow.Init(mode);
	}

	public void ChangeCountOnlyWindow(EQUpgradeItemBar bar, int maxCount, EQUpgradeCountOnlyWindow.WINDOW_MODE mode)
	{
		Hide(m_ItemSelectWindow);
		m_CountOnlyWindow = CreateWindow(m_CountOnlyWindow, "EQUpgradeCountOnlyWindow");
		m_CurrentWindow = m_CountOnlyWindow;
		m_CountOnlyWindow.ItemBar = bar;
		m_CountOnlyWindow.MaxCnt = maxCount;
		m_CountOnlyWindow.Init(mode);
	}

	public void ChangeUpgradeCheckWindow(int price, int exp)
	{
		Hide(m_ItemSelectWindow);
		m_CheckWindow = CreateWindow(m_CheckWindow, "EQUpgradeCheckWindow");
		m_CurrentWindow = m_CheckWindow;
		m_CheckWindow.Init(price, exp);
	}

	/// <summary>Answer of the upgrade request: the result window on success, the material window otherwise.</summary>
	public void OnOk(ServerApiResult result, ItemBuildup2Respons.SUCCESS_CODE successCode)
	{
		if (result != ServerApiResult.Success)
		{
			ChangeItemSelectWindow(false);
			return;
		}
		HideAll();
		m_ResultWindow = CreateWindow(m_ResultWindow, "EQUpgradeResultWindow");
		m_CurrentWindow = m_ResultWindow;
		// A success code other than the plain one (0) is a great success.
		StartCoroutine(m_ResultWindow.Init(successCode != default(ItemBuildup2Respons.SUCCESS_CODE)));
	}

	/// <summary>Closes every upgrade window and this manager, and brings the main UI back.</summary>
	public void AllClose()
	{
		foreach (Component window in new Component[] { m_SelectWindow, m_ItemSelectWindow, m_CountWindow, m_CountOnlyWindow, m_CheckWindow, m_ResultWindow })
		{
			if (window != null)
			{
				Destroy(window.gameObject);
			}
		}
		UIManager.MainUIVisible = true;
		Destroy(gameObject);
	}
}
