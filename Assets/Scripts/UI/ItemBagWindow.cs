using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inventory window ItemBagUIManager opens on its panel; closing it (its close button or the
/// back key) reports the result and removes it, and the manager then takes the whole bag UI down.
/// It holds the bag as last loaded (items, equipped list, unique weapon and cloth infos), which
/// the item detail window reads, and the items shown for the current mode (all items, or in a
/// slot mode only the equipment the slot item can be used on), one bar each: a bar's click shows that
/// item in the detail window.
/// </summary>
public class ItemBagWindow : UiPanelControl
{
	private const string CLOSE_BUTTON = "CloseButton";
	private const string BAR_PREFAB = "ItemBag/ItemBagBar";

	[SerializeField]
	private UIGrid m_Grid;
	private readonly List<DispItemBarBase> m_Bars = new List<DispItemBarBase>();

	private Action<GameConstants.WindowResult> m_Result;

	private readonly List<InventoryListResponsePacket.Bag> m_ItemInfoList = new List<InventoryListResponsePacket.Bag>();
	private readonly List<InventoryListResponsePacket.Bag> m_ShowItemList = new List<InventoryListResponsePacket.Bag>();
	private readonly CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos> m_WeaponUniqueInfoList = new CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos>();
	private readonly CompactDictionary<long, CommonUtilBase.ClothUniqueInfos> m_ClothUniqueInfoList = new CompactDictionary<long, CommonUtilBase.ClothUniqueInfos>();
	private EquipListResponsePacket m_EQListPacket;

	private ItemDetailWindow.ItemDetailWindowMode m_WindowMode = ItemDetailWindow.ItemDetailWindowMode.Normal;
	/// <summary>The item number of the slot item in use (0 in Normal mode).</summary>
	private int m_SlotItemNo;
	private ItemDetailWindow m_DetailWindow;
	private bool m_isUseClick;

	/// <summary>The equipped list of the last load.</summary>
	public EquipListResponsePacket EQListPacket { get { return m_EQListPacket; } }

	/// <summary>True while the bag is being loaded: the detail window ignores clicks meanwhile.</summary>
	public bool IsUseClick { get { return m_isUseClick; } }

	public static ItemBagWindow Create(Action<GameConstants.WindowResult> result)
	{
		ItemBagWindow window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ItemBag/ItemBagWindow").GetComponent<ItemBagWindow>();
		window.m_Result = result;
		return window;
	}

	private IEnumerator Start()
	{
		yield return Init();
	}

	/// <summary>
	/// Loads the equipped list and the bag again, works out the unique info of every weapon and
	/// cloth not yet known, and rebuilds the items shown for the current mode.
	/// </summary>
	public IEnumerator Init()
	{
		m_isUseClick = true;
		m_ItemInfoList.Clear();

		CommonUtilBase.CreateConnectDialog();
		yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>(obj => { m_EQListPacket = obj; }, new EquipListRequestPacket());

		int frame = 0;
		int frameMax = 0;
		yield return CommonApi.GetInventoryItemListStart(obj =>
		{
			if (obj.inBag != null)
			{
				m_ItemInfoList.AddRange(obj.inBag);
			}
			frame = obj.inBagItemCount;
			frameMax = obj.inBagFrameCount;
		});
		CommonUtilBase.DeleteConnectDialog();

		int weight = 0;
		foreach (InventoryListResponsePacket.Bag bag in m_ItemInfoList)
		{
			ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
			if (element == null)
			{
				continue;
			}
			weight += element.weight * bag.itemCount;
			if (element.itemKind == (int)ItemElementBase.NewItemKind.WEAPON)
			{
				GetWeaponUniqueInfo(bag.itemUniqueNo);
			}
			else if (element.itemKind == (int)ItemElementBase.NewItemKind.ARMOR)
			{
				GetClothUniqueInfo(bag.itemUniqueNo);
			}
		}

		if (ItemBagUIManager.m_inst != null)
		{
			ItemBagUIManager.m_inst.SerBagInfo(weight, frame, frameMax);
		}

		ChangeWindowMode(m_WindowMode, m_SlotItemNo);
		m_isUseClick = false;
	}

	/// <summary>Every item of the bag as last loaded.</summary>
	public InventoryListResponsePacket.Bag[] GetItemBagInfos()
	{
		return m_ItemInfoList.ToArray();
	}

	public bool IsWeaponEquip(long itemUniqueNo)
	{
		return m_EQListPacket != null && m_EQListPacket.inEquipItemList != null
			&& Array.IndexOf(m_EQListPacket.inEquipItemList, itemUniqueNo) >= 0;
	}

	/// <summary>Worn as equipment (armor) or as an avatar item.</summary>
	public bool IsAvatarEquip(long itemUniqueNo)
	{
		return IsWeaponEquip(itemUniqueNo)
			|| (m_EQListPacket != null && m_EQListPacket.avatarItemList != null
				&& Array.IndexOf(m_EQListPacket.avatarItemList, itemUniqueNo) >= 0);
	}

	/// <summary>The unique info of a weapon of the bag, worked out from its bag entry the first time it is asked for.</summary>
	public CommonUtilBase.WeaponUniqueInfos GetWeaponUniqueInfo(long itemUniqueNo)
	{
		CommonUtilBase.WeaponUniqueInfos info;
		if (!m_WeaponUniqueInfoList.TryGetValue(itemUniqueNo, out info))
		{
			InventoryListResponsePacket.Bag? bag = FindBag(itemUniqueNo);
			if (bag != null)
			{
				CommonUtil.GetWeaponUniqueInfoNotSever(bag.Value, (weapon) => { info = weapon; }, true);
				m_WeaponUniqueInfoList[itemUniqueNo] = info;
			}
		}
		return info;
	}

	/// <summary>The unique info of a cloth of the bag, worked out from its bag entry the first time it is asked for.</summary>
	public CommonUtilBase.ClothUniqueInfos GetClothUniqueInfo(long itemUniqueNo)
	{
		CommonUtilBase.ClothUniqueInfos info;
		if (!m_ClothUniqueInfoList.TryGetValue(itemUniqueNo, out info))
		{
			InventoryListResponsePacket.Bag? bag = FindBag(itemUniqueNo);
			if (bag != null)
			{
				CommonUtil.GetClothUniqueInfoNotSever(bag.Value, (cloth) => { info = cloth; }, true);
				m_ClothUniqueInfoList[itemUniqueNo] = info;
			}
		}
		return info;
	}

	/// <summary>Forgets the unique info of an item whose slots or status changed, so the next load works it out again.</summary>
	public void DeleteUniqueInfo(ref InventoryListResponsePacket.Bag bag)
	{
		m_WeaponUniqueInfoList.Remove(bag.itemUniqueNo);
		m_ClothUniqueInfoList.Remove(bag.itemUniqueNo);
	}

	/// <summary>The weapon being worn, or null.</summary>
	public InventoryListResponsePacket.Bag? GetEquipWeaponInfo()
	{
		return FindEquipped(element => element.itemKind == (int)ItemElementBase.NewItemKind.WEAPON);
	}

	/// <summary>The armor being worn at the given site (ARMER_UPPER is the body, as in AvatarPreview), or null.</summary>
	public InventoryListResponsePacket.Bag? GetEquipArmorInfo(EquipSite site)
	{
		if (site == EquipSite.ARMER_UPPER)
		{
			site = EquipSite.Body;
		}
		return FindEquipped(element => element.itemKind == (int)ItemElementBase.NewItemKind.ARMOR
			&& ItemBagUIManager.EquipPartsCheck((byte)element.itemKind, element.itemsubKind) == site);
	}

	/// <summary>
	/// The weapons (and with includeArmor the clothes too) an element upgrade of the given element
	/// can be used on: those whose element, by its last decimal digit, is that element. Worn items
	/// are left out unless includeEquipped.
	/// </summary>
	public void GetElementWeapons(ElementType elementType, bool includeArmor, bool includeEquipped,
		Action<InventoryListResponsePacket.Bag[], CommonUtilBase.WeaponUniqueInfos[], CommonUtilBase.ClothUniqueInfos[]> dst)
	{
		List<InventoryListResponsePacket.Bag> bags = new List<InventoryListResponsePacket.Bag>();
		List<CommonUtilBase.WeaponUniqueInfos> weapons = new List<CommonUtilBase.WeaponUniqueInfos>();
		List<CommonUtilBase.ClothUniqueInfos> cloths = new List<CommonUtilBase.ClothUniqueInfos>();

		foreach (InventoryListResponsePacket.Bag bag in m_ItemInfoList)
		{
			ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
			if (element == null)
			{
				continue;
			}
			if (!includeEquipped && IsAvatarEquip(bag.itemUniqueNo))
			{
				continue;
			}
			if (element.itemKind == (int)ItemElementBase.NewItemKind.WEAPON)
			{
				CommonUtilBase.WeaponUniqueInfos weapon = GetWeaponUniqueInfo(bag.itemUniqueNo);
				if ((int)weapon.elementType % 10 == (int)elementType)
				{
					bags.Add(bag);
					weapons.Add(weapon);
				}
			}
			else if (includeArmor && element.itemKind == (int)ItemElementBase.NewItemKind.ARMOR)
			{
				CommonUtilBase.ClothUniqueInfos cloth = GetClothUniqueInfo(bag.itemUniqueNo);
				if ((int)cloth.elementType % 10 == (int)elementType)
				{
					bags.Add(bag);
					cloths.Add(cloth);
				}
			}
		}

		dst(bags.ToArray(), weapons.ToArray(), cloths.ToArray());
	}

	/// <summary>
	/// Switches the items shown: all items in Normal mode; in a slot mode the weapons and clothes
	/// the slot item can be used on (attach: a free slot, detach: a jewel set, unlock: a sealed
	/// slot left). Returns false, keeping the mode as it was, when a slot mode finds no such item.
	/// </summary>
	public bool ChangeWindowMode(ItemDetailWindow.ItemDetailWindowMode windowMode, int itemNo)
	{
		List<InventoryListResponsePacket.Bag> shown = new List<InventoryListResponsePacket.Bag>();
		foreach (InventoryListResponsePacket.Bag bag in m_ItemInfoList)
		{
			if (windowMode == ItemDetailWindow.ItemDetailWindowMode.Normal || IsSlotTarget(windowMode, bag))
			{
				shown.Add(bag);
			}
		}

		if (windowMode != ItemDetailWindow.ItemDetailWindowMode.Normal && shown.Count == 0)
		{
			return false;
		}

		m_WindowMode = windowMode;
		m_SlotItemNo = windowMode == ItemDetailWindow.ItemDetailWindowMode.Normal ? 0 : itemNo;
		m_ShowItemList.Clear();
		m_ShowItemList.AddRange(shown);
		CreateBars();
		return true;
	}

	/// <summary>A bar for each item shown, in the grid.</summary>
	private void CreateBars()
	{
		foreach (DispItemBarBase bar in m_Bars)
		{
			DestroyImmediate(bar.gameObject);
		}
		m_Bars.Clear();
		GameObject prefab = (GameObject)Resources.Load(BAR_PREFAB);
		foreach (InventoryListResponsePacket.Bag bag in m_ShowItemList)
		{
			DispItemBarBase bar = NGUITools.AddChild(m_Grid.gameObject, prefab).GetComponent<DispItemBarBase>();
			bar.SetItemInfo(bag);
			m_Bars.Add(bar);
		}
		m_Grid.Reposition();
		AddRedirectComponentToChild(m_Grid.gameObject);
	}

	/// <summary>Shows the detail of the first item shown for the current mode.</summary>
	public void SelectFrontBar()
	{
		SelectBar(0);
	}

	/// <summary>Shows the detail of the item of the given bar.</summary>
	private void SelectBar(int index)
	{
		if (index < 0 || index >= m_ShowItemList.Count)
		{
			return;
		}
		if (m_DetailWindow == null)
		{
			m_DetailWindow = ItemDetailWindow.Create(this);
		}
		m_DetailWindow.SetInfo(m_ShowItemList[index]);
	}

	private bool IsSlotTarget(ItemDetailWindow.ItemDetailWindowMode windowMode, InventoryListResponsePacket.Bag bag)
	{
		ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
		if (element == null || (element.itemKind != (int)ItemElementBase.NewItemKind.WEAPON && element.itemKind != (int)ItemElementBase.NewItemKind.ARMOR))
		{
			return false;
		}
		switch (windowMode)
		{
			case ItemDetailWindow.ItemDetailWindowMode.SlotAttachItem:
				return bag.slot_item_no != null && Array.FindAll(bag.slot_item_no, no => no > 0).Length < bag.slot_cnt;
			case ItemDetailWindow.ItemDetailWindowMode.SlotDetachItem:
				return bag.slot_item_no != null && Array.Exists(bag.slot_item_no, no => no > 0);
			case ItemDetailWindow.ItemDetailWindowMode.SlotUnLockItem:
				return bag.slot_cnt < bag.slot_cap;
		}
		return false;
	}

	private InventoryListResponsePacket.Bag? FindBag(long itemUniqueNo)
	{
		int index = m_ItemInfoList.FindIndex(bag => bag.itemUniqueNo == itemUniqueNo);
		return index >= 0 ? m_ItemInfoList[index] : (InventoryListResponsePacket.Bag?)null;
	}

	private InventoryListResponsePacket.Bag? FindEquipped(Predicate<ItemElement> match)
	{
		foreach (InventoryListResponsePacket.Bag bag in m_ItemInfoList)
		{
			if (!IsWeaponEquip(bag.itemUniqueNo))
			{
				continue;
			}
			ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
			if (element != null && match(element))
			{
				return bag;
			}
		}
		return null;
	}

	public override void OnChildClick(GameObject component)
	{
		if (component.name == CLOSE_BUTTON)
		{
			Close(GameConstants.WindowResult.Back);
			return;
		}
		if (!m_isUseClick)
		{
			SelectBar(m_Bars.FindIndex(bar => bar.gameObject == component));
		}
	}

	public override void OnBackKey()
	{
		Close(GameConstants.WindowResult.BackKey);
	}

	private void Close(GameConstants.WindowResult result)
	{
		if (m_Result != null)
		{
			m_Result(result);
		}
		if (m_DetailWindow != null)
		{
			Destroy(m_DetailWindow.gameObject);
		}
		Destroy(gameObject);
	}
}
