using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Controller of the equipment screen (EquipSetManager in equipment mode), the counterpart of
/// EquipSetAvatarPartsController: one bar per equipment slot on EquipSetWindow, the list of the bag
/// items a slot takes (EquipSelectListWindow) and the equip / remove confirmation
/// (EquipChangeConformWindow).
/// </summary>
public class EquipSetPartsController : MonoBehaviour
{
	/// <summary>Where the equipment tutorial points: the recommend button, then the close button.</summary>
	public enum TUTORIAL_STATE
	{
		NONE,
		RECOMMEND,
		CLOSE,
	}

	private const string PARTS_BAR_PATH = "EquipSet/EquipPartsBar";
	private const string SELECT_WINDOW_PATH = "EquipSet/EquipSelectListWindow";
	private const string CHANGE_WINDOW_PATH = "EquipSet/EquipChangeConformWindow";
	/// <summary>Object name EquipSetWindow sends slot bar clicks for.</summary>
	private const string PARTS_BAR_NAME = "PartsItem";

	/// <summary>
	/// The slots shown, by their index in the equipment list: 0 right hand, 1 left hand (shield or a
	/// second one-handed weapon), 2 head, 3 tops, 4 bottoms, 5 accessory (the places the item
	/// descriptions compare armour sub kinds 52, 1, 2, 3 and 4 with).
	/// </summary>
	private static readonly EquipListResponsePacket.EquipParts[] PartsSort =
	{
		(EquipListResponsePacket.EquipParts)0,
		(EquipListResponsePacket.EquipParts)1,
		(EquipListResponsePacket.EquipParts)2,
		(EquipListResponsePacket.EquipParts)3,
		(EquipListResponsePacket.EquipParts)4,
		(EquipListResponsePacket.EquipParts)5,
	};

	private EquipSetWindow equipSetWindow;
	private EquipSelectListWindow selectWindow;
	private EquipChangeConformWindow changeWindow;
	private CompactDictionary<EquipListResponsePacket.EquipParts, EquipPartsBar> m_PartsBarDict = new CompactDictionary<EquipListResponsePacket.EquipParts, EquipPartsBar>();
	private CompactDictionary<EquipListResponsePacket.EquipParts, List<InventoryListResponsePacket.Bag>> m_EquipItemList = new CompactDictionary<EquipListResponsePacket.EquipParts, List<InventoryListResponsePacket.Bag>>();
	private EquipListResponsePacket.EquipParts currentSelectParts = (EquipListResponsePacket.EquipParts)0;
	private UIFocusableComponent focusCom;
	private GameObject prevSelectOnSelectWindow;

	public Action OnClose;

	public TUTORIAL_STATE tutorialState { get; private set; }

	public EquipSetManager Mane { get; set; }

	/// <summary>The bag items each slot takes, the one worn there first.</summary>
	public CompactDictionary<EquipListResponsePacket.EquipParts, List<InventoryListResponsePacket.Bag>> EquipItemDic
	{
		get { return m_EquipItemList; }
	}

	/// <summary>Clicks on the slot bars and buttons of the screen (off while a description loads).</summary>
	public bool AllowClick
	{
		get { return equipSetWindow.AllowClick; }
		set { equipSetWindow.AllowClick = value; }
	}

	protected void Awake()
	{
		for (int i = 0; i < PartsSort.Length; i++)
		{
			m_EquipItemList.Add(PartsSort[i], new List<InventoryListResponsePacket.Bag>());
		}
	}

	public void CreateWindow(EquipSetWindow commonUi)
	{
		equipSetWindow = commonUi;

		selectWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, SELECT_WINDOW_PATH).GetComponent<EquipSelectListWindow>();
		selectWindow.Ctrl = this;
		selectWindow.OnEquipBar = OnEquipBar;

		changeWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, CHANGE_WINDOW_PATH).GetComponent<EquipChangeConformWindow>();
		changeWindow.Ctrl = this;
		changeWindow.gameObject.SetActive(false);
	}

	public void OnChangeUiCategory()
	{
		StartCoroutine(ChangeUiCategory());
	}

	/// <summary>
	/// Fills and shows the screen a frame after it is asked for, as the avatar screen is: the manager
	/// hides the windows (DisableWindow) and sets OnClose right after asking.
	/// </summary>
	private IEnumerator ChangeUiCategory()
	{
		yield return null;
		equipSetWindow.AllowClick = false;

		equipSetWindow.OnEquipSetNoChangeButtonClick = () => StartCoroutine(SelectButton());
		equipSetWindow.OnPartsClick = OnPartsClick;
		equipSetWindow.OnCloseButtonClick = () => OnClose();
		equipSetWindow.OnBackKeyClick = OnBackKey;
		equipSetWindow.HelpBookButtonObject.SetActive(false);
		equipSetWindow.TitleLabel = StringTable.GetStringTable(StringTable.TableData.Item_Equip);
		equipSetWindow.CloseButtonLabel = StringTable.GetStringTable(StringTable.TableData.StringTable_2);
		equipSetWindow.EquipsetNoButtonLabel = Mane.CurrentEquipSetNo.ToString();

		if (TutorialFlowManager.instance != null && TutorialFlowManager.instance.IsViewRecommendEquipSet)
		{
			tutorialState = TUTORIAL_STATE.RECOMMEND;
		}

		CreatePartsBarList();
		UpdateEquipInfo();
		SwitchEquipSelect();
		// Initialize waits for the list ChangePartsCategory hands the window.
		StartCoroutine(selectWindow.Initialize());
		ChangePartsCategory(currentSelectParts);
		CreateFocus();

		equipSetWindow.AllowClick = true;
	}

	private void CreatePartsBarList()
	{
		equipSetWindow.PartsBarPanel.AllBarDestroy();
		m_PartsBarDict.Clear();
		for (int i = 0; i < PartsSort.Length; i++)
		{
			EquipPartsBar bar = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, PARTS_BAR_PATH, true).GetComponent<EquipPartsBar>();
			equipSetWindow.PartsBarPanel.AddBar(bar.gameObject, equipSetWindow);
			bar.Init(PARTS_BAR_NAME, PartsSort[i]);
			bar.IsExtension = true;
			bar.SetHeadLabel(GetPartsName(PartsSort[i]));
			m_PartsBarDict.Add(PartsSort[i], bar);
		}
		equipSetWindow.PartsBarPanel.ScrollReset(false);
	}

	private string GetPartsName(EquipListResponsePacket.EquipParts parts)
	{
		switch ((int)parts)
		{
		case 0:
			return StringTable.GetStringTable(StringTable.TableData.EQUIP_PARTS_RIGHT_HAND);
		case 1:
			return StringTable.GetStringTable(StringTable.TableData.EQUIP_PARTS_LEFT_HAND);
		case 2:
			return StringTable.GetStringTable(StringTable.TableData.EQUIPSET_AVATAR_PARTS_HEAD);
		case 3:
			return StringTable.GetStringTable(StringTable.TableData.EQUIPSET_AVATAR_PARTS_TOPS);
		case 4:
			return StringTable.GetStringTable(StringTable.TableData.EQUIPSET_AVATAR_PARTS_BOTTOMS);
		default:
			return StringTable.GetStringTable(StringTable.TableData.EQUIP_PARTS_ACCESSORY);
		}
	}

	/// <summary>Fills the slot bars from the equipment list and sorts the bag items into the slots.</summary>
	private void UpdateEquipInfo()
	{
		long[] equipInfo = Mane.EquipListRes.inEquipItemList;
		foreach (List<InventoryListResponsePacket.Bag> list in m_EquipItemList.Values)
		{
			list.Clear();
		}

		ItemElement rightWeapon = null;
		foreach (InventoryListResponsePacket.Bag bag in Mane.BagItemList)
		{
			if (bag.itemUniqueNo == Equipped(equipInfo, 0))
			{
				rightWeapon = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
			}
		}
		bool canEquipLeftHand = rightWeapon == null || !ItemData.IsTwoHanded(rightWeapon);
		int featureNo = PlayerController.inst.playerStatus.featureNo;

		foreach (InventoryListResponsePacket.Bag bag in Mane.BagItemList)
		{
			ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
			if (ele == null || ele.isAvatar || !ele.CheckEquipJobAllTree(featureNo))
			{
				continue;
			}
			if (ele.isWeapon)
			{
				SortingEquip(bag, equipInfo, 0);
				if (canEquipLeftHand && !ItemData.IsTwoHanded(ele) && bag.itemUniqueNo != Equipped(equipInfo, 0))
				{
					SortingEquip(bag, equipInfo, 1);
				}
				continue;
			}
			if (!ele.isArmor)
			{
				continue;
			}
			switch (ele.itemsubKind)
			{
			case 52:
				if (canEquipLeftHand)
				{
					SortingEquip(bag, equipInfo, 1);
				}
				break;
			case 1:
			case 2:
			case 3:
			case 4:
				SortingEquip(bag, equipInfo, ele.itemsubKind + 1);
				break;
			}
		}

		for (int i = 0; i < PartsSort.Length; i++)
		{
			SetPartsBarItem(PartsSort[i], Equipped(equipInfo, (int)PartsSort[i]));
		}
	}

	/// <summary>The unique number of the item worn at a slot (0: none).</summary>
	private static long Equipped(long[] equipInfo, int site)
	{
		return equipInfo != null && site < equipInfo.Length ? equipInfo[site] : 0;
	}

	/// <summary>Adds the item to the slot's list: first when it is worn there, else last.</summary>
	private void SortingEquip(InventoryListResponsePacket.Bag bag, long[] equipInfo, int site)
	{
		EquipListResponsePacket.EquipParts parts = (EquipListResponsePacket.EquipParts)site;
		if (bag.itemUniqueNo == Equipped(equipInfo, site))
		{
			m_EquipItemList[parts].Insert(0, bag);
		}
		else
		{
			m_EquipItemList[parts].Add(bag);
		}
	}

	private void SetPartsBarItem(EquipListResponsePacket.EquipParts parts, long uid)
	{
		EquipPartsBar bar = m_PartsBarDict[parts];
		int index = uid == 0 ? -1 : Mane.BagItemList.FindIndex(b => b.itemUniqueNo == uid);
		if (index < 0)
		{
			bar.DefaultBar(string.Empty);
			return;
		}
		InventoryListResponsePacket.Bag bag = Mane.BagItemList[index];
		bar.SetItem(bag, GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo), Mane.GetItemSpecialBuffRemainingTime(uid));
		if (Mane.WeaponUniqueInfoDic.ContainsKey(uid))
		{
			bar.GetWeaponInfo(Mane.WeaponUniqueInfoDic[uid], Mane.BuffInfos);
		}
		else if (Mane.ClothUniqueInfoDic.ContainsKey(uid))
		{
			bar.GetArmorInfo(Mane.ClothUniqueInfoDic[uid], Mane.BuffInfos);
		}
	}

	private void OnPartsClick(GameObject obj)
	{
		EquipPartsBar bar = obj.GetComponent<EquipPartsBar>();
		if (bar == null && obj.transform.parent != null)
		{
			bar = obj.transform.parent.GetComponent<EquipPartsBar>();
		}
		if (bar != null)
		{
			SwitchEquipSelect();
			ChangePartsCategory(bar.m_PartsName);
			UpdateFocus();
		}
	}

	private void ChangePartsCategory(EquipListResponsePacket.EquipParts parts)
	{
		m_PartsBarDict[currentSelectParts].SetSelect(false);
		currentSelectParts = parts;
		m_PartsBarDict[currentSelectParts].SetSelect(true);
		selectWindow.SetDispEquipKind(parts, m_EquipItemList[parts]);
	}

	/// <summary>A bar of the item list: asks to remove the item worn there, or to equip another.</summary>
	private void OnEquipBar(ItemBarBase bar, EquipListResponsePacket.EquipParts parts)
	{
		long uid = selectWindow.selectUniqueID;
		int index = Mane.BagItemList.FindIndex(b => b.itemUniqueNo == uid);
		if (index < 0)
		{
			return;
		}
		prevSelectOnSelectWindow = focusCom != null ? focusCom.selectedObject : null;

		long equipped = Equipped(Mane.EquipListRes.inEquipItemList, (int)parts);
		int equippedIndex = equipped == 0 ? -1 : Mane.BagItemList.FindIndex(b => b.itemUniqueNo == equipped);

		SwitchEquipChange();
		changeWindow.SetPartsName(parts);
		changeWindow.SetCompareItem(equippedIndex < 0 ? 0 : Mane.BagItemList[equippedIndex].itemNo);
		changeWindow.SetItem(Mane.BagItemList[index]);
		changeWindow.SetKind(uid == equipped ? EquipChangeConformWindow.ChangeKind.Remove : EquipChangeConformWindow.ChangeKind.Equip);
		changeWindow.Init();
		UpdateFocus();
		focusCom.selectedObject = changeWindow.DecideButton;
	}

	/// <summary>Reads the equipment and the bag again and rebuilds the screen.</summary>
	public IEnumerator Init()
	{
		CommonUtilBase.CreateConnectDialog();
		yield return Mane.UpdateInfoRequiredEquipAvatarSet();
		CommonUtilBase.DeleteConnectDialog();
		UpdateEquipInfo();
		selectWindow.SetDispEquipKind(currentSelectParts, m_EquipItemList[currentSelectParts]);
		UpdateFocus();
	}

	/// <summary>After an equip or remove: saves the set, rebuilds the screen and shows the slot's list.</summary>
	public IEnumerator PartReInitialize(EquipListResponsePacket.EquipParts parts)
	{
		CommonUtilBase.CreateConnectDialog();
		yield return Mane.UpdateInfoRequiredEquipAvatarSet();
		yield return Mane.Save();
		CommonUtilBase.DeleteConnectDialog();

		UpdateEquipInfo();
		ChangePartsCategory(parts);
		if (tutorialState == TUTORIAL_STATE.RECOMMEND)
		{
			tutorialState = TUTORIAL_STATE.CLOSE;
			equipSetWindow.CreateTutorialGuideFinger(tutorialState);
		}
		UpdateFocus();
		SetFocusPrevSelectWindow();
	}

	/// <summary>Item of the bag changed (level unlimit): the list shows it anew.</summary>
	public void UpdateItemInfo(InventoryListResponsePacket.Bag bag)
	{
		selectWindow.UpdateBagItemInfo(bag);
	}

	/// <summary>Switches to the next equipment set.</summary>
	private IEnumerator SelectButton()
	{
		equipSetWindow.AllowClick = false;
		CommonUtilBase.CreateConnectDialog();
		yield return Mane.ChangeEquipList();
		yield return Mane.UpdateInfoRequiredEquipAvatarSet();
		CommonUtilBase.DeleteConnectDialog();

		equipSetWindow.EquipsetNoButtonLabel = Mane.CurrentEquipSetNo.ToString();
		UpdateEquipInfo();
		ChangePartsCategory(currentSelectParts);
		UpdateFocus();
		equipSetWindow.AllowClick = true;
	}

	public void OnBackKey()
	{
		// While the confirmation is open the back key belongs to it.
		if (!changeWindow.gameObject.activeSelf)
		{
			OnClose();
		}
	}

	public void ResourcesDestroy()
	{
		if (selectWindow != null)
		{
			Destroy(selectWindow.gameObject);
		}
		if (changeWindow != null)
		{
			Destroy(changeWindow.gameObject);
		}
	}

	/// <summary>Shows the confirmation in place of the item list.</summary>
	public void SwitchEquipChange()
	{
		equipSetWindow.gameObject.SetActive(true);
		selectWindow.gameObject.SetActive(false);
		changeWindow.gameObject.SetActive(true);
	}

	/// <summary>Shows the item list in place of the confirmation.</summary>
	public void SwitchEquipSelect()
	{
		equipSetWindow.gameObject.SetActive(true);
		changeWindow.gameObject.SetActive(false);
		selectWindow.gameObject.SetActive(true);
	}

	public void DisableWindow()
	{
		equipSetWindow.gameObject.SetActive(false);
		selectWindow.gameObject.SetActive(false);
		changeWindow.gameObject.SetActive(false);
	}

	private void CreateFocus()
	{
		focusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObject().ToArray(), UIFocusableComponent.OperationMode.MANUAL, gameObject);
		focusCom.SetCancelButtonChange(equipSetWindow.cancelObject);
		UpdateFocus();
	}

	private List<GameObject> GetFocusObject()
	{
		List<GameObject> focusObjects = new List<GameObject>();
		focusObjects.AddRange(equipSetWindow.GetFocusObjList());
		focusObjects.AddRange(selectWindow.GetFocusObjList());
		focusObjects.AddRange(changeWindow.GetFocusObjList());
		return focusObjects;
	}

	public void UpdateFocus()
	{
		if (focusCom == null)
		{
			return;
		}
		focusCom.SetParts(GetFocusObject(), true);
		focusCom.ResetItemLinkElem();
		equipSetWindow.SetFocusLink(focusCom, equipSetWindow.cancelObject, selectWindow.TopObject);
		changeWindow.SetFocusLink(focusCom, equipSetWindow.TopObject, equipSetWindow.cancelObject);
	}

	/// <summary>Focus goes back to the list item chosen before the confirmation opened.</summary>
	public void SetFocusPrevSelectWindow()
	{
		if (focusCom != null && prevSelectOnSelectWindow != null)
		{
			focusCom.selectedObject = prevSelectOnSelectWindow;
		}
	}
}
