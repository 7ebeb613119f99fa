/*
 * Shows the repair items the player holds, lets the player pick one, asks for confirmation and
 * hands the choice back to whichever owning screen is active. The item numbers come from the
 * constant data and are matched against that screen's bag list, and stacks with the same item
 * number are merged into one bar. The owning screen is resolved by checking four singleton
 * managers in the same fixed order when loading items, going back and confirming. Awake prepares
 * the labels and the focus component, and Init must then be called to build the bars and refresh
 * focus. m_NowSelectBar holds the highlighted bar shared by every click handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 修復アイテム選択
/// </summary>
public class EvolutionDungeonItemSelectMenu : UiPanelControl
{
	/// <summary>
	/// Gates OnBackKey and is set to true in Awake.
	/// </summary>
	private bool m_isBackKey;

	/// <summary>
	/// Stored by Init and passed unchanged to the owning screen on back or confirm.
	/// </summary>
	private bool m_isMsg;

	private List<EvolutionDungeonItemBar> m_ItemBarList;

	/// <summary>
	/// Null until CreateBar builds a bar, and both ClickRepairItemBar and ClickOKButton dereference
	/// it.
	/// </summary>
	private EvolutionDungeonItemBar m_NowSelectBar;

	[SerializeField]
	private ScrollBarPanel m_ScrollBarPannel;

	[SerializeField]
	private UILabel m_DescLabel;

	[SerializeField]
	private UILabel m_LeftTitleLabel;

	[SerializeField]
	private UILabel m_RightTitleLabel;

	[SerializeField]
	private UILabel m_BackButtonLabel;

	[SerializeField]
	private UILabel m_SelectButtonLabel;

	[SerializeField]
	private UILabel m_ItemNameLabel;

	[SerializeField]
	private UISprite m_IconSprite;

	[SerializeField]
	private UISprite m_IconWaku;

	private UIFocusableComponent m_FocusCom;

	protected override void Awake()
	{
		base.Awake();
		m_isBackKey = true;
		m_ItemBarList = new List<EvolutionDungeonItemBar>();
		// m_ItemBarList must exist before SetFocus reads it, and because it is still empty here
		// only the buttons are focusable until Init runs.
		SetText();
		SetFocus();
	}

	private void SetText()
	{
		m_SelectButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SCD_B_0535);
		m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.SCD_T_0291);
		m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SCD_B_0042);
	}

	public void Init(bool isMsg)
	{
		m_isMsg = isMsg;
		// Clearing the selection makes CreateBar treat the first bar it builds as the selected
		// one.
		m_NowSelectBar = null;
		CreateBar();
		// The focus list is rebuilt after CreateBar so the new bars can be navigated.
		m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	private void CreateBar()
	{
		List<ConstElement> repairItemConsts = GlobalResources.GLOBAL_RESOURCES.constData.FindList(GameConstants.DUNGEON_POINT_REPAIR_ITEM);
		List<int> repairItemNos = new List<int>();
		if (repairItemConsts != null)
		{
			int entryIndex = 0;
			// Reading stops at the first entry whose first value is null, even if later entries
			// exist, and int.Parse throws if that value is not numeric.
			while (entryIndex < repairItemConsts.Count && repairItemConsts[entryIndex].value[0] != null)
			{
				repairItemNos.Add(int.Parse(repairItemConsts[entryIndex].value[0]));
				entryIndex++;
			}
		}
		List<InventoryListResponsePacket.Bag> bagItems = null;
		// The owning screen is resolved by priority, and only the first non-null manager is used.
		if (EvolutionDungeonMenuManager.Instance != null)
		{
			bagItems = EvolutionDungeonMenuManager.Instance.BagItemList;
		}
		else if (QuestDetailMenu.instance != null)
		{
			bagItems = QuestDetailMenu.instance.BagItemList;
		}
		else if (ChallengeDungeonMenuManager.inst != null)
		{
			bagItems = ChallengeDungeonMenuManager.inst.BagItemList;
		}
		else if (TechBattleManager.Inst != null)
		{
			bagItems = TechBattleManager.Inst.BagItem;
		}
		// Bags with the same item number are summed into one entry, so counts of 3 and 4 for the
		// same item give a single entry with count 7.
		CompactDictionary<int, InventoryListResponsePacket.Bag> mergedBags = new CompactDictionary<int, InventoryListResponsePacket.Bag>();
		// bagItems stays null when none of the four owner screens exists, and this loop then throws;
		// the menu must only be opened from one of them.
		foreach (InventoryListResponsePacket.Bag bag in bagItems)
		{
			foreach (int repairItemNo in repairItemNos)
			{
				if (repairItemNo == bag.itemNo)
				{
					if (!mergedBags.ContainsKey(bag.itemNo))
					{
						mergedBags.Add(bag.itemNo, bag);
						continue;
					}
					InventoryListResponsePacket.Bag merged = mergedBags[bag.itemNo];
					merged.itemCount += bag.itemCount;
					mergedBags[bag.itemNo] = merged;
				}
			}
		}
		// Old bars are removed first so that repeated Init calls do not stack duplicates.
		m_ItemBarList.Clear();
		m_ScrollBarPannel.AllBarDestroy();
		foreach (InventoryListResponsePacket.Bag inventoryData in mergedBags.Values)
		{
			// The break after adding a bar means each merged entry gets exactly one bar, in the
			// order of mergedBags.Values.
			foreach (int repairItemNo in repairItemNos)
			{
				if (repairItemNo != inventoryData.itemNo)
				{
					continue;
				}
				EvolutionDungeonItemBar itemBar = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "EvolutionDungeonItemBar", true).GetComponent<EvolutionDungeonItemBar>();
				itemBar.Item = inventoryData;
				// Only the first bar built gets the selected state, the icon, both name labels and
				// the description text.
				if (m_NowSelectBar == null)
				{
					m_NowSelectBar = itemBar;
					itemBar.Select();
					ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_NowSelectBar.Item.itemNo);
					AtlasResources.inst.SetItemSpriteAtlas(m_IconSprite, itemElement.iconPath);
					UILabel rightTitleLabel = m_RightTitleLabel;
					string jpName = itemElement.jpName;
					m_ItemNameLabel.text = jpName;
					rightTitleLabel.text = jpName;
					StartCoroutine(ItemDescription.SetDescription(m_NowSelectBar.Item, 0, delegate(ItemDescription.ItemDescInfo descInfo)
					{
						// The description is filled in later by the coroutine, so the label can
						// briefly show older text.
						m_DescLabel.text = descInfo.desc;
					}));
				}
				m_ScrollBarPannel.AddBar(itemBar.gameObject, this);
				m_ItemBarList.Add(itemBar);
				break;
			}
		}
		m_ScrollBarPannel.ScrollReset(false);
	}

	public override void OnChildClick(GameObject component)
	{
		// Dispatch depends on the clicked GameObject name, so these strings must match the object
		// names in the panel.
		string name = component.name;
		if (name != null)
		{
			if (name == "BackButton")
			{
				ClickBackButton();
			}
			else if (name == "RecoverButton")
			{
				// This runs as a coroutine because the confirmation has to wait for the player's
				// answer.
				StartCoroutine(ClickOKButton());
			}
			else if (name == "EvolutionDungeonItemBar")
			{
				ClickRepairItemBar(component);
			}
		}
	}

	public override void OnBackKey()
	{
		if (m_isBackKey)
		{
			ClickBackButton();
		}
	}

	private void ClickRepairItemBar(GameObject barObject)
	{
		// The previous bar is deselected before the clicked one is highlighted, so only one bar
		// appears selected.
		m_NowSelectBar.NonSelect();
		m_NowSelectBar = barObject.GetComponent<EvolutionDungeonItemBar>();
		m_NowSelectBar.Select();
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_NowSelectBar.Item.itemNo);
		AtlasResources.inst.SetItemSpriteAtlas(m_IconSprite, itemElement.iconPath);
		UILabel rightTitleLabel = m_RightTitleLabel;
		string jpName = itemElement.jpName;
		m_ItemNameLabel.text = jpName;
		rightTitleLabel.text = jpName;
		StartCoroutine(ItemDescription.SetDescription(m_NowSelectBar.Item, 0, delegate(ItemDescription.ItemDescInfo arg1)
		{
			m_DescLabel.text = arg1.desc;
		}));
	}

	private void ClickBackButton()
	{
		// The bars are destroyed before control returns to the owning screen.
		m_ItemBarList.Clear();
		m_ScrollBarPannel.AllBarDestroy();
		if (EvolutionDungeonMenuManager.Instance != null)
		{
			// A null bar, or an empty Bag for the managers that take a Bag, tells the owner that
			// no item was chosen.
			EvolutionDungeonMenuManager.Instance.ChangeTryFailWindow(null, base.gameObject, m_isMsg);
		}
		else if (QuestDetailMenu.instance != null)
		{
			QuestDetailMenu.instance.ChangeDpRecoverWindow(null, m_isMsg);
		}
		else if (ChallengeDungeonMenuManager.inst != null)
		{
			InventoryListResponsePacket.Bag select = default(InventoryListResponsePacket.Bag);
			ChallengeDungeonMenuManager.inst.ChangeDPReparMenu(select, m_isMsg);
		}
		else if (TechBattleManager.Inst != null)
		{
			InventoryListResponsePacket.Bag select2 = new InventoryListResponsePacket.Bag();
			TechBattleManager.Inst.ChangeDPReparMenu(select2, m_isMsg);
		}
	}

	private IEnumerator ClickOKButton()
	{
		bool isSelect = true;
		// isSelect stays true unless the dialog callback reports a different answer.
		YesNoExec copyExec = YesNoExec.Create(delegate(bool res)
		{
			isSelect = res;
		}, StringTable.GetStringTable(StringTable.TableData.SCD_T_0286), string.Format(StringTable.GetStringTable(StringTable.TableData.SCD_M_0035), m_NowSelectBar.Item.itemElement.jpName));
		while (!copyExec)
		{
			yield return null;
		}
		if (isSelect)
		{
			// A locked item is not handed back, and the panel stays open with its bars intact.
			if (!m_NowSelectBar.Item.locked)
			{
				m_ItemBarList.Clear();
				m_ScrollBarPannel.AllBarDestroy();
				if (EvolutionDungeonMenuManager.Instance != null)
				{
					EvolutionDungeonMenuManager.Instance.ChangeTryFailWindow(m_NowSelectBar, base.gameObject, m_isMsg);
				}
				else if (QuestDetailMenu.instance != null)
				{
					QuestDetailMenu.instance.ChangeDpRecoverWindow(m_NowSelectBar, m_isMsg);
				}
				else if (ChallengeDungeonMenuManager.inst != null)
				{
					ChallengeDungeonMenuManager.inst.ChangeDPReparMenu(m_NowSelectBar.Item, m_isMsg);
				}
				else if (TechBattleManager.Inst != null)
				{
					TechBattleManager.Inst.ChangeDPReparMenu(m_NowSelectBar.Item, m_isMsg);
				}
			}
		}
	}

	private void SetFocus()
	{
		// Builds vertical navigation over the bars and buttons, then links the back and select
		// buttons to each other in both directions.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VERTICAL, base.gameObject);
		UIFocusableItemLinkElem element = new UIFocusableItemLinkElem(m_BackButtonLabel.transform.parent.gameObject, null, null, m_SelectButtonLabel.transform.parent.gameObject, null);
		m_FocusCom.AddItemLinkElem(element);
		element = new UIFocusableItemLinkElem(m_SelectButtonLabel.transform.parent.gameObject, null, null, null, m_BackButtonLabel.transform.parent.gameObject);
		m_FocusCom.AddItemLinkElem(element);
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		// The bars come first, then the back button, the recover button and the select button's
		// parent.
		foreach (EvolutionDungeonItemBar itemBar in m_ItemBarList)
		{
			list.Add(itemBar.gameObject);
		}
		list.Add(m_BackButtonLabel.transform.parent.gameObject);
		// The path must exist under this panel, because Find returns null otherwise and reading
		// .gameObject then throws.
		list.Add(base.transform.Find("Window/RecoverButton").gameObject);
		list.Add(m_SelectButtonLabel.transform.parent.gameObject);
		return list;
	}
}
