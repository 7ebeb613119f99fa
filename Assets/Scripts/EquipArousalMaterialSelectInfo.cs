/*
 * Runs a picker panel for the materials spent to awaken one piece of gear, in one of three modes:
 * a material equip slot, stone slots, or orb slots sorted by status type. The caller builds it
 * with Create, calls SetArousalItem to fill the target, price and slots, and calls SetDispItems to
 * supply the candidates. OnChildClick opens an ItemSelectWindow for a clicked slot, and
 * ShowSelectWindow's callback swaps items between the candidate lists and the slot maps.
 * CheckItemOK turns the OK buttons on only when every active slot holds a pick. The panel reports
 * back through m_Result: the picks and whether the 100 button was used, or null when cancelled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipArousalMaterialSelectInfo : UiPanelControl
{
	public enum WindowMode
	{
		MaterialEquip,
		MaterialStone,
		MaterialOrb
	}

	/// <summary>
	/// Fixed multiplier in the price formula in SetArousalItem.
	/// </summary>
	private readonly int COST_MULTI_INDEX = 500;

	[SerializeField]
	private UILabel m_LeftTitleLabel;

	[SerializeField]
	private UILabel m_RightTitleLabel;

	[SerializeField]
	private UILabel m_MessageLabel;

	[SerializeField]
	private UILabel m_SelectWarningLabel;

	[SerializeField]
	private UILabel m_MaterialItemLabel;

	[SerializeField]
	private UILabel m_CancelButtonLabel;

	[SerializeField]
	private UILabel m_OKButtonLabel;

	[SerializeField]
	private ItemBarBase m_MaterialEquip;

	[SerializeField]
	private ItemBarBase m_ArousalEquipBar;

	[SerializeField]
	private ScrollBarPanel m_ScrollBarPanel;

	[SerializeField]
	private UILabel m_OKButton100Label;

	[SerializeField]
	private UILabel m_PriceLabel;

	[SerializeField]
	private UILabel m_PriceValueLabel;

	[SerializeField]
	private UILabel m_MyMoneyLabel;

	[SerializeField]
	private UILabel m_MyMoneyValueLabel;

	[SerializeField]
	private UILabel m_WarningMessageLabel;

	[SerializeField]
	private PullDownListButton m_PullDownListButton;

	[SerializeField]
	private UILabel m_OrbCountLabel;

	/// <summary>
	/// Set by the list callback in CreateBar.
	/// </summary>
	private List<ItemBarBase> m_BarList = new List<ItemBarBase>();

	/// <summary>
	/// Candidates for equip and stone modes. Picks are removed from it and replaced ones are added
	/// back, so the same item can't fill two slots.
	/// </summary>
	private List<InventoryListResponsePacket.Bag> m_DispItems = new List<InventoryListResponsePacket.Bag>();

	/// <summary>
	/// Maps each slot GameObject to its pick in equip and stone modes. Null means empty.
	/// </summary>
	private CompactDictionary<GameObject, InventoryListResponsePacket.Bag?> m_StateItems = new CompactDictionary<GameObject, InventoryListResponsePacket.Bag?>();

	/// <summary>
	/// Orb candidates per status type, filled by SetDispItems. An item goes into every bucket its
	/// status-up data raises.
	/// </summary>
	private List<InventoryListResponsePacket.Bag>[] m_DispStateItems = new List<InventoryListResponsePacket.Bag>[7];

	/// <summary>
	/// Orb picks per status type. Every orb bar is a key in each of these maps, so each type keeps
	/// its own picks on the same bars.
	/// </summary>
	private CompactDictionary<GameObject, InventoryListResponsePacket.Bag?>[] m_StateItemList = new CompactDictionary<GameObject, InventoryListResponsePacket.Bag?>[7];

	/// <summary>
	/// Starts as a no-op delegate, so it can be invoked before a handler is set. A null list means
	/// cancel. The bool is true only for the 100 button path.
	/// </summary>
	public Action<List<InventoryListResponsePacket.Bag?>, bool> m_Result = delegate(List<InventoryListResponsePacket.Bag?> res, bool is100Button)
	{
	};

	private InventoryListResponsePacket.Bag? m_ArousalEquip;

	private ItemSelectWindow m_ItemSelectWindow;

	/// <summary>
	/// Picks which orb bucket and slot map are in use. It keeps its default value until the
	/// pull-down callback changes it.
	/// </summary>
	private StatusUpDefsElement.StatusUpType m_SelectStateUpType;

	private CompactDictionary<StatusUpDefsElement.StatusUpType, string> m_StatusUpTypeDic;

	private WindowMode m_WindowMode;

	/// <summary>
	/// Cached result of CheckItemOK, which gates both OK paths in OnChildClick.
	/// </summary>
	private bool m_IsItemOK;

	private UIFocusableComponent m_FocusCom;

	private int m_priceValue;

	private int m_myMoneyValue;

	/// <summary>
	/// Chooses the prefab variant by mode. m_WindowMode is set only after CreateUi returns, and
	/// Awake never reads it.
	/// </summary>
	public static EquipArousalMaterialSelectInfo Create(WindowMode mode)
	{
		string uiName = string.Empty;
		switch (mode)
		{
		case WindowMode.MaterialEquip:
			uiName = "1618050447".gwnd("3200450125");
			break;
		case WindowMode.MaterialStone:
			uiName = "623538132".gwnd("1228950805");
			break;
		case WindowMode.MaterialOrb:
			uiName = "771192767".gwnd("117150937");
			break;
		}
		GameObject gameObject = CommonApiBase.CreateUi("GUI/EquipArousalMaterialSelectInfo", uiName);
		EquipArousalMaterialSelectInfo panel = gameObject.GetComponent<EquipArousalMaterialSelectInfo>();
		panel.m_WindowMode = mode;
		return panel;
	}

	protected override void Awake()
	{
		base.Awake();
		// The loop is bounded by the array length (7), so it relies on the Str-based enum values
		// fitting indices 0 to 6.
		for (StatusUpDefsElement.StatusUpType statusUpType = StatusUpDefsElement.StatusUpType.Str; statusUpType < (StatusUpDefsElement.StatusUpType)m_DispStateItems.Length; statusUpType++)
		{
			m_DispStateItems[(int)statusUpType] = new List<InventoryListResponsePacket.Bag>();
		}
		for (StatusUpDefsElement.StatusUpType statusUpType2 = StatusUpDefsElement.StatusUpType.Str; statusUpType2 < StatusUpDefsElement.StatusUpType.Num; statusUpType2++)
		{
			m_StateItemList[(int)statusUpType2] = new CompactDictionary<GameObject, InventoryListResponsePacket.Bag?>();
		}
		// The dictionary keeps insertion order, Str, Hp, Dex, Men, Int, Sp, Vit, which becomes the
		// order of the orb pull-down entries.
		m_StatusUpTypeDic = new CompactDictionary<StatusUpDefsElement.StatusUpType, string>();
		m_StatusUpTypeDic.Add(StatusUpDefsElement.StatusUpType.Str, StatusUpDefsElement.GetStateName(StatusUpDefsElement.StatusUpType.Str));
		m_StatusUpTypeDic.Add(StatusUpDefsElement.StatusUpType.Hp, StatusUpDefsElement.GetStateName(StatusUpDefsElement.StatusUpType.Hp));
		m_StatusUpTypeDic.Add(StatusUpDefsElement.StatusUpType.Dex, StatusUpDefsElement.GetStateName(StatusUpDefsElement.StatusUpType.Dex));
		m_StatusUpTypeDic.Add(StatusUpDefsElement.StatusUpType.Men, StatusUpDefsElement.GetStateName(StatusUpDefsElement.StatusUpType.Men));
		m_StatusUpTypeDic.Add(StatusUpDefsElement.StatusUpType.Int, StatusUpDefsElement.GetStateName(StatusUpDefsElement.StatusUpType.Int));
		m_StatusUpTypeDic.Add(StatusUpDefsElement.StatusUpType.Sp, StatusUpDefsElement.GetStateName(StatusUpDefsElement.StatusUpType.Sp));
		m_StatusUpTypeDic.Add(StatusUpDefsElement.StatusUpType.Vit, StatusUpDefsElement.GetStateName(StatusUpDefsElement.StatusUpType.Vit));
		// Each button's root sits two parents above its label, and it gets a UiComponentControl
		// pointing back to this panel.
		m_OKButtonLabel.transform.parent.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_CancelButtonLabel.transform.parent.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_MaterialEquip.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		// The 100 button is optional in the prefab. Every use of it is null-checked.
		if (m_OKButton100Label != null)
		{
			m_OKButton100Label.transform.parent.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			m_OKButton100Label.text = StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialOK100);
		}
		m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialOK);
		m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialCancel);
		m_PriceLabel.text = StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialPrice);
		m_MyMoneyLabel.text = StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialMyMoney);
		m_WarningMessageLabel.text = StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialWarningMessage);
		m_SelectWarningLabel.text = StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialSelectWarning);
		m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialRightTitle);
	}

	private void Start()
	{
		// OK stays gray and inactive until CheckItemOK finds every slot filled.
		m_OKButtonLabel.color = Color.gray;
		m_IsItemOK = false;
		if (m_OKButton100Label != null)
		{
			m_OKButton100Label.color = Color.gray;
		}
	}

	public void SetArousalItem(InventoryListResponsePacket.Bag? item, ItemInfoWeaponResponsePacket wepPacket, ItemInfoClothingResponsePacket clothPacket, int myMoney)
	{
		ItemData itemData = GlobalResources.GLOBAL_RESOURCES.itemData;
		// item.Value throws when item is null, so callers must pass an item that holds a value.
		InventoryListResponsePacket.Bag arousalBag = item.Value;
		ItemElement itemElement = itemData.find(arousalBag.itemNo);
		m_ArousalEquip = item.Value;
		m_ArousalEquipBar.SetItem(item.Value);
		if (wepPacket != null)
		{
			m_ArousalEquipBar.SetWeaponUniqueInfo(item.Value, wepPacket);
		}
		else if (clothPacket != null)
		{
			m_ArousalEquipBar.SetClothUniqueInfo(item.Value, clothPacket);
		}
		m_MaterialEquip.NameLabel.text = StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialNotSelected);
		m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialEquipTitle);
		m_MaterialEquip.SetItemIconEnable(false);
		m_MaterialEquip.IconSprite.spriteName = "1136152361".gwnd("662230054");
		// Clears the picks from any earlier call before the slots are rebuilt for the current
		// mode.
		m_StateItems.Clear();
		CompactDictionary<GameObject, InventoryListResponsePacket.Bag?>[] stateItemList = m_StateItemList;
		for (int i = 0; i < stateItemList.Length; i++)
		{
			stateItemList[i].Clear();
		}
		switch (m_WindowMode)
		{
		// Equip mode uses the fixed m_MaterialEquip bar as its single slot, and the scroll list is
		// emptied.
		case WindowMode.MaterialEquip:
			m_MessageLabel.text = StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialEquipMessage);
			if (GenericDictionaryExtention.ContainsKey(m_StateItems, m_MaterialEquip.gameObject))
			{
				m_StateItems[m_MaterialEquip.gameObject] = null;
				m_MaterialEquip.Reset();
			}
			else
			{
				GenericDictionaryExtention.Add(m_StateItems, m_MaterialEquip.gameObject, null);
			}
			m_ScrollBarPanel.AllBarDestroy();
			m_IsItemOK = false;
			CheckItemOK();
			break;
		case WindowMode.MaterialStone:
		{
			m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialStoneTitle);
			m_MessageLabel.text = StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialStoneMessage);
			m_ScrollBarPanel.AllBarDestroy();
			// Stone mode uses one scroll bar, registered as an empty slot.
			GameObject gameObject = CreateBar(StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialNotSelected));
			GenericDictionaryExtention.Add(m_StateItems, gameObject.gameObject, null);
			m_ScrollBarPanel.ScrollReset(false);
			m_IsItemOK = false;
			CheckItemOK();
			break;
		}
		case WindowMode.MaterialOrb:
		{
			m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialOrbTitle);
			m_MessageLabel.text = StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialOrbMessage);
			m_SelectWarningLabel.text = StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialOrbSelectWarning);
			m_OrbCountLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialOrbCount), GetUseOrbCount(item));
			m_ScrollBarPanel.AllBarDestroy();
			// GetUseOrbCount returns 1, so one orb bar is created. The bar is added to all
			// status-type maps as empty.
			for (int j = 0; j < GetUseOrbCount(item); j++)
			{
				GameObject orbBar = CreateBar(StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialNotSelected));
				for (StatusUpDefsElement.StatusUpType statusUpType = StatusUpDefsElement.StatusUpType.Str; statusUpType < StatusUpDefsElement.StatusUpType.Num; statusUpType++)
				{
					GenericDictionaryExtention.Add(m_StateItemList[(int)statusUpType], orbBar.gameObject, null);
				}
			}
			m_ScrollBarPanel.ScrollReset(false);
			List<string> statusTypeNames = new List<string>();
			foreach (KeyValuePair<StatusUpDefsElement.StatusUpType, string> statusTypeEntry in GenericDictionaryExtention.GetEnumerable(m_StatusUpTypeDic))
			{
				statusTypeNames.Add(statusTypeEntry.Value);
			}
			// Pull-down callback: switches the active status type, redraws the shared orb bars
			// from that type's picks, rechecks OK and updates the remaining count. For example,
			// with 1 orb and that type's bar already filled, the label shows 1 - 1 = 0.
			m_PullDownListButton.Init(statusTypeNames, delegate(string name)
			{
				foreach (KeyValuePair<StatusUpDefsElement.StatusUpType, string> statusTypeEntry in GenericDictionaryExtention.GetEnumerable(m_StatusUpTypeDic))
				{
					// If no name matches, m_SelectStateUpType stays as it was.
					if (statusTypeEntry.Value == name)
					{
						m_SelectStateUpType = statusTypeEntry.Key;
						break;
					}
				}
				int filledCount = 0;
				foreach (KeyValuePair<GameObject, InventoryListResponsePacket.Bag?> barEntry in GenericDictionaryExtention.GetEnumerable(m_StateItemList[(int)m_SelectStateUpType]))
				{
					ItemBarBase itemBarBase = barEntry.Key.GetComponent<ItemBarBase>();
					InventoryListResponsePacket.Bag? pick = barEntry.Value;
					if (pick.HasValue)
					{
						itemBarBase.SetItem(pick.Value);
						itemBarBase.SetItemIconEnable(true);
						filledCount++;
					}
					else
					{
						itemBarBase.NameLabel.text = StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialNotSelected);
						itemBarBase.SetItemIconEnable(false);
						itemBarBase.IconSprite.spriteName = "292422063".gwnd("3587199971");
						itemBarBase.Reset();
					}
				}
				m_IsItemOK = false;
				CheckItemOK();
				m_OrbCountLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialOrbCount), GetUseOrbCount(item) - filledCount);
			});
			m_PullDownListButton.Grid.repositionNow = true;
			// Selecting the current type's entry at startup brings the bars and labels in line
			// with m_SelectStateUpType.
			m_PullDownListButton.SelectBar(m_StatusUpTypeDic[m_SelectStateUpType]);
			m_IsItemOK = false;
			CheckItemOK();
			break;
		}
		}
		// The focus list is built after the slot bars exist, so they can be reached by cursor.
		SetFocus();
		ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find("1711118147".gwnd("1711118147"));
		// The rate is parsed from the first value of a const-data entry. int.Parse throws if that
		// value is not an integer.
		int costRate = int.Parse(constElement.value[0]);
		int arousalCount = 1;
		if (item.HasValue && item.Value.arousal_count.HasValue)
		{
			// The awakening count is one past the stored count, or 1 if none is stored.
			arousalCount = item.Value.arousal_count.Value + 1;
		}
		// Price = cost × 500 × awakening count × rate. For example, cost 10, stored count 2 (so 3)
		// and rate 2 give 10 × 500 × 3 × 2 = 30000. Overflow is not checked.
		m_priceValue = itemElement.cost * COST_MULTI_INDEX * arousalCount * costRate;
		m_myMoneyValue = myMoney;
		// One of two prefix strings is chosen by whether the player's money is below the price.
		m_PriceValueLabel.text = ((m_myMoneyValue < m_priceValue) ? "447291878".gwnd("447291878") : "2133328376".gwnd("2133328376")) + m_priceValue.ToString() + "1095458314".gwnd("1095458314");
		m_MyMoneyValueLabel.text = myMoney + "3217494199".gwnd("3217494199");
		m_MaterialItemLabel.text = EquipArousalManager.m_Instance.m_ArousalData.GetInfoText();
	}

	public void SetDispItems(List<InventoryListResponsePacket.Bag> items)
	{
		// In orb mode the list is sorted into per-status buckets. The other modes keep it as the
		// single candidate list.
		if (m_WindowMode == WindowMode.MaterialOrb)
		{
			// The caller's list is stored by reference. ShowSelectWindow adds to it and removes
			// from it.
			m_DispItems = items;
			List<InventoryListResponsePacket.Bag>[] dispStateItems = m_DispStateItems;
			for (int i = 0; i < dispStateItems.Length; i++)
			{
				dispStateItems[i].Clear();
			}
			using (List<InventoryListResponsePacket.Bag>.Enumerator enumerator = items.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					InventoryListResponsePacket.Bag current = enumerator.Current;
					// Status-up data is found through the item's awakening entry. An item with
					// several positive stats lands in several buckets.
					ItemArousalsElement itemArousalsElement = GlobalResources.GLOBAL_RESOURCES.itemArousalData.FindFromItem(current.itemNo);
					StatusUpDefsElement statusUpDefsElement = GlobalResources.GLOBAL_RESOURCES.statusUpDefsData.Find(itemArousalsElement.type);
					if (statusUpDefsElement.Str > 0)
					{
						m_DispStateItems[0].Add(current);
					}
					if (statusUpDefsElement.Hp > 0)
					{
						m_DispStateItems[1].Add(current);
					}
					if (statusUpDefsElement.Dex > 0)
					{
						m_DispStateItems[2].Add(current);
					}
					if (statusUpDefsElement.Men > 0)
					{
						m_DispStateItems[3].Add(current);
					}
					if (statusUpDefsElement.Int > 0)
					{
						m_DispStateItems[4].Add(current);
					}
					if (statusUpDefsElement.Sp > 0)
					{
						m_DispStateItems[5].Add(current);
					}
					if (statusUpDefsElement.Vit > 0)
					{
						m_DispStateItems[6].Add(current);
					}
				}
				// Returns here, so the plain assignment below runs only outside orb mode.
				return;
			}
		}
		m_DispItems = items;
	}

	public void ScrollReset()
	{
		m_ScrollBarPanel.ScrollReset(false);
	}

	public void ShowSpecialItemButton(bool isShow)
	{
		if (m_OKButton100Label != null)
		{
			m_OKButton100Label.transform.parent.parent.gameObject.SetActive(isShow);
		}
	}

	/// <summary>
	/// Matches the clicked object's name against the cancel button, the OK button, the 100 button
	/// and the slot-name prefix.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		if (name == "1136952881".gwnd("784632765"))
		{
			CancelTask();
		}
		else if (name == "74643638".gwnd("1840428928"))
		{
			// Plain OK checks money before selection. Short money opens a notice, and closing it
			// cancels the whole panel.
			if (m_myMoneyValue < m_priceValue)
			{
				gameObject.SetActive(false);
				OkWindowExec.Create(delegate
				{
					gameObject.SetActive(true);
					CancelTask();
				}, StringTable.GetStringTable(StringTable.TableData.EquipArousalShortOfMoneyTitle), StringTable.GetStringTable(StringTable.TableData.ShortOfMoney));
			}
			else if (m_IsItemOK)
			{
				List<InventoryListResponsePacket.Bag?> selection = new List<InventoryListResponsePacket.Bag?>();
				// Orb mode reports only the active status type's picks. The other modes report
				// every slot in m_StateItems.
				if (m_WindowMode == WindowMode.MaterialOrb)
				{
					foreach (KeyValuePair<GameObject, InventoryListResponsePacket.Bag?> current in GenericDictionaryExtention.GetEnumerable(m_StateItemList[(int)m_SelectStateUpType]))
					{
						selection.Add(current.Value);
					}
				}
				else
				{
					foreach (KeyValuePair<GameObject, InventoryListResponsePacket.Bag?> current in GenericDictionaryExtention.GetEnumerable(m_StateItems))
					{
						selection.Add(current.Value);
					}
				}
				m_Result(selection, false);
			}
		}
		else if (name == "3578894115".gwnd("363806069"))
		{
			// The 100 button checks the selection first, then money. Outside orb mode, a valid
			// click with enough money does nothing.
			if (m_IsItemOK)
			{
				if (m_myMoneyValue < m_priceValue)
				{
					gameObject.SetActive(false);
					OkWindowExec.Create(delegate
					{
						gameObject.SetActive(true);
						CancelTask();
					}, StringTable.GetStringTable(StringTable.TableData.EquipArousalShortOfMoneyTitle), StringTable.GetStringTable(StringTable.TableData.ShortOfMoney));
				}
				else if (m_WindowMode == WindowMode.MaterialOrb)
				{
					List<InventoryListResponsePacket.Bag?> selection = new List<InventoryListResponsePacket.Bag?>();
					foreach (KeyValuePair<GameObject, InventoryListResponsePacket.Bag?> current in GenericDictionaryExtention.GetEnumerable(m_StateItemList[(int)m_SelectStateUpType]))
					{
						selection.Add(current.Value);
					}
					m_Result(selection, true);
				}
			}
		}
		// This check is separate from the button chain. Any clicked object whose name has the bar
		// prefix opens the item picker for that slot.
		if (component.name.StartsWith("3155821179".gwnd("1494289749")))
		{
			switch (m_WindowMode)
			{
			case WindowMode.MaterialEquip:
			case WindowMode.MaterialStone:
				ShowSelectWindow(component);
				break;
			case WindowMode.MaterialOrb:
				ShowSelectWindow(component);
				break;
			}
		}
	}

	public override void OnBackKey()
	{
		CancelTask();
	}

	/// <summary>
	/// Closes an open picker and reports a null result. This path serves cancel, back key and short
	/// money.
	/// </summary>
	private void CancelTask()
	{
		if (!(this.m_ItemSelectWindow == null))
		{
			UnityEngine.Object.Destroy(this.m_ItemSelectWindow.gameObject);
			this.m_ItemSelectWindow = null;
		}
		m_Result(null, false);
	}

	/// <summary>
	/// Destroys a leftover picker without reporting a result.
	/// </summary>
	private void OnDestroy()
	{
		if (!(m_ItemSelectWindow == null))
		{
			UnityEngine.Object.Destroy(m_ItemSelectWindow.gameObject);
		}
	}

	/// <summary>
	/// Ignores the item and returns 1. It sets both the orb bar count and the remaining-count
	/// label.
	/// </summary>
	private int GetUseOrbCount(InventoryListResponsePacket.Bag? item)
	{
		return 1;
	}

	/// <summary>
	/// Hides this panel while the picker is open. Every callback path shows it again.
	/// </summary>
	private void ShowSelectWindow(GameObject _bar)
	{
		if (m_ItemSelectWindow != null)
		{
			UnityEngine.Object.Destroy(m_ItemSelectWindow.gameObject);
		}
		gameObject.SetActive(false);
		// Orb mode offers only items whose status-up data raises the selected stat.
		List<InventoryListResponsePacket.Bag> candidates = (m_WindowMode != WindowMode.MaterialOrb) ? m_DispItems : m_DispStateItems[(int)m_SelectStateUpType];
		// With no candidates, a notice opens instead of the picker, and closing it brings the
		// panel back.
		if (candidates.Count <= 0)
		{
			OkWindowExec.Create(delegate
			{
				gameObject.SetActive(true);
			}, StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialNoItemTitle), StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialNoItemMessage));
		}
		else
		{
			m_ItemSelectWindow = ItemSelectWindow.Create(delegate(bool selected, InventoryListResponsePacket.Bag item)
			{
				gameObject.SetActive(true);
				if (selected)
				{
					EquipArousalMaterialSelectInfo.WindowMode windowMode = m_WindowMode;
					if (windowMode == WindowMode.MaterialEquip || windowMode == WindowMode.MaterialStone)
					{
						ItemBarBase itemBar = _bar.GetComponent<ItemBarBase>();
						itemBar.SetItem(item);
						itemBar.SetItemIconEnable(true);
						// The slot's previous pick, if any, goes back into the candidates before
						// the new pick is taken out, so swapping slots never loses an item.
						InventoryListResponsePacket.Bag? previousPick = m_StateItems[_bar];
						if (previousPick.HasValue)
						{
							m_DispItems.Add(m_StateItems[_bar].Value);
						}
						m_StateItems[_bar] = item;
						m_DispItems.Remove(item);
						// In equip mode the material-equip slot mirrors the last pick, and _bar
						// is that slot itself.
						if (windowMode == WindowMode.MaterialEquip)
						{
							m_StateItems[m_MaterialEquip.gameObject] = item;
							// Loads weapon or clothing details for the picked equipment so the bar
							// shows them.
							SetMaterialEquip(item);
						}
					}
					else if (windowMode == WindowMode.MaterialOrb)
					{
						ItemBarBase itemBar = _bar.GetComponent<ItemBarBase>();
						itemBar.SetItem(item);
						itemBar.SetItemIconEnable(true);
						// Swaps the same way in the active type's bucket and slot map. Buckets for
						// other stats still hold the picked item.
						if (m_StateItemList[(int)m_SelectStateUpType][_bar].HasValue)
						{
							m_DispStateItems[(int)m_SelectStateUpType].Add(m_StateItemList[(int)m_SelectStateUpType][_bar].Value);
						}
						m_DispStateItems[(int)m_SelectStateUpType].Remove(item);
						m_StateItemList[(int)m_SelectStateUpType][_bar] = item;
						int filledCount = 0;
						foreach (KeyValuePair<GameObject, InventoryListResponsePacket.Bag?> barEntry in GenericDictionaryExtention.GetEnumerable(m_StateItemList[(int)m_SelectStateUpType]))
						{
							if (barEntry.Value.HasValue)
							{
								filledCount++;
							}
						}
						// Remaining orbs = GetUseOrbCount minus filled slots. With 1 orb and 1
						// filled this shows 0.
						m_OrbCountLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialOrbCount), GetUseOrbCount(m_ArousalEquip.Value) - filledCount);
					}
					CheckItemOK();
					CompactDictionary<GameObject, InventoryListResponsePacket.Bag?> selections = (m_WindowMode == WindowMode.MaterialOrb) ? m_StateItemList[(int)m_SelectStateUpType] : m_StateItems;
					string infoText = EquipArousalManager.m_Instance.m_ArousalData.GetInfoText();
					// Tallies picks by item name, so each name appears once in the info text. For
					// example, two picks of the same material give one entry with count 2.
					CompactDictionary<string, int> countByName = new CompactDictionary<string, int>();
					foreach (KeyValuePair<GameObject, InventoryListResponsePacket.Bag?> entry in GenericDictionaryExtention.GetEnumerable(selections))
					{
						InventoryListResponsePacket.Bag? pick = entry.Value;
						if (pick.HasValue)
						{
							ItemData itemData = GlobalResources.GLOBAL_RESOURCES.itemData;
							InventoryListResponsePacket.Bag pickedBag = pick.Value;
							ItemElement itemElement = itemData.find(pickedBag.itemNo);
							if (GenericDictionaryExtention.ContainsKey(countByName, itemElement.jpName))
							{
								countByName[itemElement.jpName]++;
							}
							else
							{
								GenericDictionaryExtention.Add(countByName, itemElement.jpName, 1);
							}
						}
					}
					foreach (KeyValuePair<string, int> current5 in GenericDictionaryExtention.GetEnumerable(countByName))
					{
						infoText = infoText + "2080014863".gwnd("4226807038") + current5.Key;
						// A count suffix is added only when a name repeats.
						if (current5.Value > 1)
						{
							string str = infoText;
							infoText = str + "829162644".gwnd("1619159617") + current5.Value + "1480251275".gwnd("3953156063");
						}
						infoText += "3811849384".gwnd("2495033505");
					}
					m_MaterialItemLabel.text = infoText;
				}
				// The picker is hidden, not destroyed. The next ShowSelectWindow, CancelTask or
				// OnDestroy destroys it.
				m_ItemSelectWindow.gameObject.SetActive(false);
			}, candidates, EquipArousalManager.m_Instance.EquipList, StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialSelectTitle), StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialSelectButton), StringTable.GetStringTable(StringTable.TableData.EquipArousalMaterialSelectMessage));
		}
	}

	private void SetMaterialEquip(InventoryListResponsePacket.Bag? item)
	{
		// A null pick leaves the bar unchanged.
		if (!item.HasValue)
		{
			return;
		}
		// Runs as a coroutine. The bar is filled only after GetItemInfo calls back with the weapon
		// or clothing packet.
		StartCoroutine(EquipArousalManager.m_Instance.GetItemInfo(delegate(ItemInfoWeaponResponsePacket wepPacket, ItemInfoClothingResponsePacket clothPacket)
		{
			m_MaterialEquip.SetItem(item.Value);
			EquipListResponsePacket equipList = EquipArousalManager.m_Instance.EquipList;
			int equipIndex = 0;
			if (wepPacket != null)
			{
				m_MaterialEquip.SetWeaponUniqueInfo(item.Value, wepPacket);
			}
			else if (clothPacket != null)
			{
				m_MaterialEquip.SetClothUniqueInfo(item.Value, clothPacket);
			}
			// The E mark shows when the material is in the equipped or avatar list. Without an
			// equip list, equipIndex stays 0 and the mark shows.
			if (equipList != null)
			{
				// Searches the equipped list first and the avatar list only on a miss. FindIndex
				// returns -1 when the unique number is in neither list.
				equipIndex = Array.FindIndex(equipList.inEquipItemList, (long uniqueNo) => uniqueNo == item.Value.itemUniqueNo);
				if (equipIndex < 0)
				{
					equipIndex = Array.FindIndex(equipList.avatarItemList, (long uniqueNo) => uniqueNo == item.Value.itemUniqueNo);
				}
			}
			m_MaterialEquip.SetItemIconEnable(true);
			m_MaterialEquip.Emark.enabled = equipIndex >= 0;
		}, item));
	}

	/// <summary>
	/// Valid only when every slot in the active map holds a pick. An empty map counts as valid. For
	/// example, one unpicked stone slot grays both OK labels and shows the warning.
	/// </summary>
	private bool CheckItemOK()
	{
		m_IsItemOK = true;
		CompactDictionary<GameObject, InventoryListResponsePacket.Bag?> activeSelections = (m_WindowMode != WindowMode.MaterialOrb) ? m_StateItems : m_StateItemList[(int)m_SelectStateUpType];
		foreach (KeyValuePair<GameObject, InventoryListResponsePacket.Bag?> entry in GenericDictionaryExtention.GetEnumerable(activeSelections))
		{
			if (!entry.Value.HasValue)
			{
				m_IsItemOK = false;
				break;
			}
		}
		m_OKButtonLabel.color = ((!m_IsItemOK) ? Color.gray : Color.white);
		if (m_OKButton100Label != null)
		{
			m_OKButton100Label.color = ((!m_IsItemOK) ? Color.gray : Color.white);
		}
		m_SelectWarningLabel.gameObject.SetActive(!m_IsItemOK);
		return m_IsItemOK;
	}

	/// <summary>
	/// Builds one bar and returns it. ret is set inside the callback, so this returns null if
	/// CreateAndSetBar does not invoke the callback before returning.
	/// </summary>
	private GameObject CreateBar(string labelText)
	{
		GameObject ret = null;
		m_ScrollBarPanel.CreateAndSetBar(delegate(ItemBarBase bar, int idx)
		{
			ret = bar.gameObject;
			bar.NameLabel.text = labelText;
			// The name suffix comes from the current m_StateItems count.
			bar.name = bar.name + "8350485".gwnd("1130632483") + m_StateItems.Count;
			bar.SetItemIconEnable(false);
		}, delegate(List<ItemBarBase> list)
		{
			m_BarList = list;
		}, 1, ItemBarBase.ResPath, this);
		return ret;
	}

	private void SetFocus()
	{
		// Rebuilds cursor focus from GetFocusObjList. The cancel key moves the cursor to the
		// cancel button instead of closing.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Cursor_2D, base.gameObject);
		m_FocusCom.onCancelKeyAction = delegate
		{
			m_FocusCom.SelectObject(m_CancelButtonLabel.transform.parent.parent.gameObject, false);
		};
	}

	/// <summary>
	/// Focus order: pull-down entries, the material equip bar, slot bars, orb bars from every
	/// status map (the same bar once per map), the 100 button, cancel, then OK.
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjects = new List<GameObject>();
		if (this.m_PullDownListButton != null)
		{
			focusObjects.AddRange(m_PullDownListButton.GetFocusObjList());
		}
		if (this.m_MaterialEquip != null)
		{
			focusObjects.Add(m_MaterialEquip.gameObject);
		}
		using (GenericDictionaryExtention.Enumerator<GameObject, InventoryListResponsePacket.Bag?> enumerator = GenericDictionaryExtention.GetEnumerable(m_StateItems).GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<GameObject, InventoryListResponsePacket.Bag?> current = enumerator.Current;
				focusObjects.Add(current.Key);
			}
		}
		CompactDictionary<GameObject, InventoryListResponsePacket.Bag?>[] stateItemList = m_StateItemList;
		for (int typeIndex = 0; typeIndex < stateItemList.Length; typeIndex++)
		{
			CompactDictionary<GameObject, InventoryListResponsePacket.Bag?> typeSelections = stateItemList[typeIndex];
			foreach (KeyValuePair<GameObject, InventoryListResponsePacket.Bag?> current2 in GenericDictionaryExtention.GetEnumerable(typeSelections))
			{
				focusObjects.Add(current2.Key);
			}
		}
		if (this.m_OKButton100Label != null)
		{
			focusObjects.Add(m_OKButton100Label.transform.parent.parent.gameObject);
		}
		focusObjects.Add(m_CancelButtonLabel.transform.parent.parent.gameObject);
		focusObjects.Add(m_OKButtonLabel.transform.parent.parent.gameObject);
		return focusObjects;
	}
}
