/*
 * Runs the evolution dungeon main menu panel, which switches between a paged list of recruiting
 * rooms and a paged list of dungeons the player can try, ten bars per page. Init is the entry
 * coroutine: it fetches both lists and the current time through the shared
 * EvolutionDungeonMenuManager, then shows the recruit tab. Page changes, tab clicks and data
 * refreshes all go through UpdateBar, which reuses one fixed set of bars and rebuilds gamepad
 * focus links after every redraw. Update polls the manager each frame for the try count and repair
 * timer and refreshes the DP repair button state.
 */
using System.Collections.Generic;
using UnityEngine;

public class EvolutionDungeonMainMenu : UiPanelControl
{
	private enum DISP_BAR_KIND
	{
		RECRUIT = 0,
		TRY = 1
	}

	/// <summary>
	/// Both entries are overwritten in SetText with string table values, so the right title shows
	/// localized text after Awake. Index 0 is the recruit title and index 1 is the try title,
	/// matching DISP_BAR_KIND.
	/// </summary>
	private readonly string[] RIGHT_TITLE_STR = new string[2] { Module.gwp<string>(4023305492u), Module.gwl<string>(2895658922u) };

	/// <summary>
	/// Number of bars on one page. Page N shows list items from 10*(N-1) up to 10*N-1.
	/// </summary>
	private const int BAR_MAX = 10;

	[SerializeField]
	private BarPageControl m_BarPageCtrl;

	[SerializeField]
	private UILabel m_TryCountLabel;

	[SerializeField]
	private UILabel m_TryRepairLabel;

	[SerializeField]
	private UISprite m_TrySprite;

	[SerializeField]
	private UISprite m_RecruitSprite;

	[SerializeField]
	private BoxCollider m_TryButtonCol;

	[SerializeField]
	private BoxCollider m_RecruitingButtonCol;

	/// <summary>
	/// Gates OnBackKey. It is cleared while GetEvoDungeonInfo is loading so the back key cannot
	/// close the menu mid-request.
	/// </summary>
	private bool m_isBackKey;

	/// <summary>
	/// Replaced in Awake by the DP_MAX constant when one is set. Otherwise it stays at 100.
	/// </summary>
	private int TRY_MAX = 100;

	private DISP_BAR_KIND m_DispBarKind;

	[SerializeField]
	private ScrollBarPanel_lambda m_ScrollBarPanel;

	[SerializeField]
	private UILabel m_LeftTitleLabel;

	[SerializeField]
	private UILabel m_RightTitleLabel;

	[SerializeField]
	private UILabel m_RecruitButtonLabel;

	[SerializeField]
	private UILabel m_TryButtonLabel;

	[SerializeField]
	private UILabel m_CloseButtonLabel;

	[SerializeField]
	private UILabel m_DPRepairButtonLabel;

	[SerializeField]
	private UISprite m_DPRepairButtonSprite;

	[SerializeField]
	private Collider m_DPRepairButtonCollider;

	private List<EvolutionDungeonMenuBar> m_BarList;

	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// The selected tab sprite is tinted green at half alpha (84, 255, 0, 128). The unselected tab
	/// uses opaque white.
	/// </summary>
	private static readonly Color32 SELECT_COLOR = new Color32(84, byte.MaxValue, 0, 128);

	private static readonly Color32 NON_SELECT_COLOR = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);

	protected override void Awake()
	{
		base.Awake();
		int? dpMaxSetting = GlobalResources.GLOBAL_RESOURCES.constData.GetIntValueTry(GameConstants.DP_MAX);
		TRY_MAX = dpMaxSetting.GetValueOrDefault(100);
		// Bar clicks from the scroll panel are routed to ClickBar, and page changes from the pager
		// are routed to UpdateBar.
		m_ScrollBarPanel.BarClickFunc = delegate(GameObject barObject)
		{
			ClickBar(barObject);
		};
		m_TrySprite.color = (Color)NON_SELECT_COLOR;
		m_RecruitSprite.color = (Color)SELECT_COLOR;
		// The list must exist before SetFocus, because GetFocusObjList iterates it. At this point
		// it is empty, so no bars are registered for focus yet.
		m_BarList = new List<EvolutionDungeonMenuBar>();
		m_DispBarKind = DISP_BAR_KIND.RECRUIT;
		m_BarPageCtrl.UpdateFunc = delegate(int nowPage)
		{
			UpdateBar(nowPage);
		};
		SetText();
		m_isBackKey = true;
		// Creates m_FocusCom, which UpdateBar and UpdateFocusLink later use without any null
		// check.
		SetFocus();
	}

	private void Update()
	{
		string repairTimeText = string.Empty;
		string tryCountText = string.Empty;
		EvolutionDungeonMenuManager.Instance.TimeUpdate(ref tryCountText, ref repairTimeText);
		m_TryRepairLabel.text = repairTimeText;
		m_TryCountLabel.text = tryCountText;
		// Called every frame. isRepairButton only changes visuals when the enabled state actually
		// needs to flip.
		isRepairButton();
	}

	public System.Collections.IEnumerator Init()
	{
		// Data must be loaded before ClickRecruit. Otherwise the first UpdateBar would page
		// through empty lists.
		yield return GetEvoDungeonInfo();
		ClickRecruit();
		isRepairButton();
		UpdateFocusLink();
		// Re-registers focus parts now that the bars exist. Awake registered them while the bar
		// list was still empty.
		m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	private void SetText()
	{
		RIGHT_TITLE_STR[0] = StringTable.GetStringTable(StringTable.TableData.EVO_DUNGEON_RECRUIT_LIST);
		RIGHT_TITLE_STR[1] = StringTable.GetStringTable(StringTable.TableData.EVO_DUNGEON_TRY_LIST);
		m_RightTitleLabel.text = RIGHT_TITLE_STR[0];
		m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.EVO_DUNGEON_MENU_TITLE);
		m_RecruitButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.EVO_DUNGEON_RECRUIT_LIST);
		m_TryButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.EVO_DUNGEON_TRY);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.EVO_DUNGEON_CLOSE);
		m_DPRepairButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.EVO_DUNGEON_DP_REPAIR);
	}

	public void isRepairButton()
	{
		// Repair is offered only while the try count is below TRY_MAX. For example, with TRY_MAX
		// 100 and TryNum 100, the button is grayed and its collider turned off.
		if (EvolutionDungeonMenuManager.Instance.TryNum < TRY_MAX)
		{
			// This branch and the else branch check the collider first, so the colors are written
			// only on a state change rather than on every frame.
			if (!m_DPRepairButtonCollider.enabled)
			{
				m_DPRepairButtonSprite.color = Color.white;
				m_DPRepairButtonLabel.color = Color.white;
				m_DPRepairButtonLabel.transform.parent.GetComponent<Collider>().enabled = true;
			}
		}
		else
		{
			if (m_DPRepairButtonCollider.enabled)
			{
				m_DPRepairButtonSprite.color = Color.gray;
				m_DPRepairButtonLabel.color = Color.gray;
				m_DPRepairButtonCollider.enabled = false;
			}
		}
	}

	public override void OnChildClick(GameObject component)
	{
		string text = component.name;
		// Dispatches on the clicked child's GameObject name. The four names are, in order: close,
		// try, recruit and DP repair.
		if (!(text != Module.gwp<string>(3369589948u)))
		{
			ClickClose();
		}
		else if (!(text != Module.gwm<string>(1026639725u)))
		{
			ClickTry();
		}
		else if (!(text != Module.gwn<string>(12226504u)))
		{
			ClickRecruit();
		}
		else if (!(text != Module.gwo<string>(2474486428u)))
		{
			StartCoroutine(DPRepairButton());
		}
	}

	private System.Collections.IEnumerator DPRepairButton()
	{
		// If a repair item is already owned, the flow goes to the manager's try fail window,
		// passing this panel object. The shop path below is skipped.
		if (EvolutionDungeonMenuManager.Instance.IsHaveRepairItem())
		{
			EvolutionDungeonMenuManager.Instance.ChangeTryFailWindow(null, gameObject, false);
			yield break;
		}
		// The panel is hidden while the confirm dialog and shop are open. A failed purchase shows
		// the panel again.
		gameObject.SetActive(false);
		yield return OkWindowExec.Create(delegate(bool res)
		{
			// When the shop is disabled for the platform or globally, the callback returns before
			// opening the buy menu.
			if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
			{
				return;
			}
			AcShopItemBuyMenu.Create(delegate(bool buyResult, InventoryListResponsePacket.Bag bag)
			{
				if (buyResult)
				{
					// After a successful purchase, the purchased bag goes to the manager's DP
					// repair use window.
					EvolutionDungeonMenuManager.Instance.ChangeDPRepairUseWindow(bag);
				}
				else
				{
					gameObject.SetActive(true);
				}
			}, AvabelSetting.Instance.GetDataOnPlatform().ACShopItemIdDungeonPoint, IndividualWebItemBuyDialog.ProductSituationCodeType.dp_repair, StringTable.GetStringTable(StringTable.TableData.EVO_DUNGEON_DP_REPAIR));
		}, StringTable.GetStringTable(StringTable.TableData.EVO_DUNGEON_DP_REPAIR), StringTable.GetStringTable(StringTable.TableData.EVO_DUNGEON_DP_REPAIR_CONFIRM));
	}

	public override void OnBackKey()
	{
		if (m_isBackKey)
		{
			ClickClose();
		}
	}

	private void ClickBar(GameObject barObject)
	{
		EvolutionDungeonElement evolutionDungeonElement;
		// Try bars carry their dungeon element directly. Recruit bars carry a room, so the element
		// is looked up by the room's mission_no.
		if (m_DispBarKind == DISP_BAR_KIND.TRY)
		{
			evolutionDungeonElement = barObject.GetComponent<EvolutionDungeonMenuBar>().DungeonInfo;
		}
		else
		{
			PvpRoomInfo barRoomInfo = barObject.GetComponent<EvolutionDungeonMenuBar>().RoomInfo;
			evolutionDungeonElement = GlobalResources.GLOBAL_RESOURCES.evoDungeonData.find(barRoomInfo.mission_no);
		}
		if ((object)evolutionDungeonElement == null)
		{
			return;
		}
		// Dungeons flagged with pet_box_check are blocked unless the manager reports an empty pet
		// box. A dialog explains this and restores the panel when it closes.
		if (evolutionDungeonElement.pet_box_check && !EvolutionDungeonMenuManager.Instance.isPetBoxEmpty)
		{
			gameObject.SetActive(false);
			OkWindowExec.Create(delegate
			{
				gameObject.SetActive(true);
			}, StringTable.GetStringTable(StringTable.TableData.EVO_DUNGEON_PET_BOX_FULL_TITLE), StringTable.GetStringTable(StringTable.TableData.EVO_DUNGEON_PET_BOX_FULL_TEXT));
			return;
		}
		if (m_DispBarKind == DISP_BAR_KIND.TRY)
		{
			EvolutionDungeonMenuManager.Instance.ChangeDetailWindow(evolutionDungeonElement);
		}
		else
		{
			PvpRoomInfo roomInfo = barObject.GetComponent<EvolutionDungeonMenuBar>().RoomInfo;
			// Rooms whose room_uid is 0 open no recruit window.
			if (roomInfo.room_uid != 0L)
			{
				EvolutionDungeonMenuManager.Instance.ChangeRecruitWindow(roomInfo);
			}
		}
	}

	private void ClickRecruit()
	{
		m_TrySprite.color = (Color)NON_SELECT_COLOR;
		m_RecruitSprite.color = (Color)SELECT_COLOR;
		m_RightTitleLabel.text = RIGHT_TITLE_STR[0];
		m_DispBarKind = DISP_BAR_KIND.RECRUIT;
		// The active tab's collider is disabled so it cannot be clicked again, and the other tab's
		// collider is enabled.
		m_TryButtonCol.enabled = true;
		m_RecruitingButtonCol.enabled = false;
		DispRecrutingList();
	}

	private void ClickTry()
	{
		m_TrySprite.color = (Color)SELECT_COLOR;
		m_RecruitSprite.color = (Color)NON_SELECT_COLOR;
		m_RightTitleLabel.text = RIGHT_TITLE_STR[1];
		m_DispBarKind = DISP_BAR_KIND.TRY;
		m_TryButtonCol.enabled = false;
		m_RecruitingButtonCol.enabled = true;
		DispTryBarList();
	}

	private void ClickClose()
	{
		EvolutionDungeonMenuManager.Instance.BackDungeonSelect();
	}

	private void DispRecrutingList()
	{
		m_BarPageCtrl.NowPage = 1;
		// Page count is count/10 rounded up, with at least one page. For 25 rooms: 25/10+1 = 3.
		// For 20 rooms: 3, then reduced to 2 because 20%10 is 0. For 0 rooms: 1, kept because
		// pageCount is 1.
		int pageCount = EvolutionDungeonMenuManager.Instance.RecruitInfoList.Count / BAR_MAX + 1;
		if (EvolutionDungeonMenuManager.Instance.RecruitInfoList.Count % BAR_MAX == 0 && pageCount != 1)
		{
			pageCount--;
		}
		m_BarPageCtrl.MaxPage = pageCount;
		UpdateBar(m_BarPageCtrl.NowPage);
	}

	private void DispTryBarList()
	{
		m_BarPageCtrl.NowPage = 1;
		// Same page arithmetic as DispRecrutingList, applied to the try list.
		int pageCount = EvolutionDungeonMenuManager.Instance.TryDungeonInfoList.Count / BAR_MAX + 1;
		if (EvolutionDungeonMenuManager.Instance.TryDungeonInfoList.Count % BAR_MAX == 0 && pageCount != 1)
		{
			pageCount--;
		}
		m_BarPageCtrl.MaxPage = pageCount;
		UpdateBar(m_BarPageCtrl.NowPage);
	}

	private void UpdateBar(int nowPage)
	{
		int firstIndex = 0;
		int barIndex;
		// The first call creates the bars and leaves firstIndex at 0. Later calls start at
		// BAR_MAX*(nowPage-1), so page 3 starts at index 20.
		if (m_BarList.Count == 0)
		{
			CreateBar();
		}
		else
		{
			firstIndex = BAR_MAX * (nowPage - 1);
		}
		if (m_DispBarKind == DISP_BAR_KIND.RECRUIT)
		{
			barIndex = 0;
			while (barIndex < BAR_MAX)
			{
				// Bars past the end of the list are hidden. On a last page holding 5 items, bars 5
				// to 9 are deactivated.
				if (firstIndex + barIndex < EvolutionDungeonMenuManager.Instance.RecruitInfoList.Count)
				{
					m_BarList[barIndex].RoomInfo = EvolutionDungeonMenuManager.Instance.RecruitInfoList[firstIndex + barIndex];
					m_BarList[barIndex].gameObject.SetActive(true);
				}
				else
				{
					m_BarList[barIndex].gameObject.SetActive(false);
				}
				barIndex++;
			}
			// An empty recruit list still shows bar 0, switched to its none state.
			if (EvolutionDungeonMenuManager.Instance.RecruitInfoList.Count == 0)
			{
				m_BarList[0].SetNoneBar();
				m_BarList[0].gameObject.SetActive(true);
			}
		}
		else
		{
			barIndex = 0;
			while (barIndex < BAR_MAX)
			{
				if (firstIndex + barIndex < EvolutionDungeonMenuManager.Instance.TryDungeonInfoList.Count)
				{
					m_BarList[barIndex].DungeonInfo = EvolutionDungeonMenuManager.Instance.TryDungeonInfoList[firstIndex + barIndex];
					// Try bars are refreshed with the manager's NowTime, which GetEvoDungeonInfo
					// fetches during loading.
					m_BarList[barIndex].UpdateRemainingTime(EvolutionDungeonMenuManager.Instance.NowTime);
					m_BarList[barIndex].gameObject.SetActive(true);
				}
				else
				{
					m_BarList[barIndex].gameObject.SetActive(false);
				}
				barIndex++;
			}
		}
		m_ScrollBarPanel.ScrollReset();
		// The focus parts and links are rebuilt after each redraw, because the set of active bars
		// changes with the page and the tab.
		m_FocusCom.SetParts(GetFocusObjList(), false);
		UpdateFocusLink();
	}

	private System.Collections.IEnumerator GetEvoDungeonInfo()
	{
		m_isBackKey = false;
		CommonUtilBase.CreateConnectDialog();
		// Yields one frame at a time until the manager singleton exists, since every step below
		// depends on it.
		while (!(EvolutionDungeonMenuManager.Instance != null))
		{
			yield return null;
		}
		yield return GetRecrutingList();
		// The lists and the time are fetched one after another. The back key and the connect
		// dialog are restored only after all three requests finish.
		yield return StartCoroutine(GetTryDungeonList());
		yield return EvolutionDungeonMenuManager.Instance.GetNowTime();
		m_isBackKey = true;
		CommonUtilBase.DeleteConnectDialog();
	}

	private System.Collections.IEnumerator GetRecrutingList()
	{
		// The list is cleared before the request, so a refresh replaces old rooms rather than
		// appending to them.
		EvolutionDungeonMenuManager.Instance.RecruitInfoList.Clear();
		yield return CommonApi.EvolutionDungeonListRoomStart(delegate(long arg1, PvpRoomInfo[] arg2)
		{
			for (int i = 0; i < arg2.Length; i++)
			{
				PvpRoomInfo pvpRoomInfo = arg2[i];
				// Only rooms with a positive waitTime_sec are kept for display.
				if (0 < pvpRoomInfo.waitTime_sec)
				{
					EvolutionDungeonMenuManager.Instance.RecruitInfoList.Add(pvpRoomInfo);
				}
			}
		}, 2);
	}

	private System.Collections.IEnumerator GetTryDungeonList()
	{
		EvolutionDungeonMenuManager.Instance.TryDungeonInfoList.Clear();
		// Bag items are refreshed before UpdateTryDungeonList rebuilds the try list.
		yield return EvolutionDungeonMenuManager.Instance.UpdateBagItem();
		EvolutionDungeonMenuManager.Instance.UpdateTryDungeonList();
	}

	private void CreateBar()
	{
		// Creates 10 bars, which matches BAR_MAX, and places each one at local z -1. The callback
		// replaces m_BarList with the created bars.
		m_ScrollBarPanel.CreateAndSetBar((System.Action<EvolutionDungeonMenuBar, int>)delegate(EvolutionDungeonMenuBar bar, int idx)
		{
			TransformExtend.SetLocalPosZ(bar.transform, -1f);
		}, delegate(List<EvolutionDungeonMenuBar> createdBars)
		{
			m_BarList = createdBars;
		}, 10, Module.gwm<string>(3977758562u));
	}

	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.CONTEXT, gameObject);
	}

	private List<GameObject> GetFocusObjList()
	{
		// Order of focus parts: the four left-side buttons, then every bar (hidden ones included),
		// then the pager's controls.
		List<GameObject> focusObjects = new List<GameObject>();
		focusObjects.Add(m_DPRepairButtonLabel.transform.parent.gameObject);
		focusObjects.Add(m_RecruitButtonLabel.transform.parent.gameObject);
		focusObjects.Add(m_TryButtonLabel.transform.parent.gameObject);
		focusObjects.Add(m_CloseButtonLabel.transform.parent.gameObject);
		foreach (EvolutionDungeonMenuBar current in m_BarList)
		{
			focusObjects.Add(current.gameObject);
		}
		focusObjects.AddRange(m_BarPageCtrl.GetFocusObjList());
		return focusObjects;
	}

	private void UpdateFocusLink()
	{
		// Drops link entries whose owner object no longer exists before updating the remaining
		// links.
		m_FocusCom.RemoveOwnerNullLinkElement();
		GameObject linkTarget = null;
		// With no bars yet, the buttons' right link is set to null.
		if (0 < m_BarList.Count)
		{
			linkTarget = m_BarList[0].gameObject;
		}
		m_FocusCom.enableDisabledColMove = true;
		GameObject repairButton = m_DPRepairButtonLabel.transform.parent.gameObject;
		// Each link is updated in place when an entry exists. Otherwise a new entry is added, so
		// repeated calls do not duplicate entries.
		if (!m_FocusCom.UpdateItemLinkElem(repairButton, UIFocusableComponent.PadInputDir.RIGHT, linkTarget))
		{
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(repairButton, null, null, linkTarget, null));
		}
		GameObject recruitButton = m_RecruitButtonLabel.transform.parent.gameObject;
		if (!m_FocusCom.UpdateItemLinkElem(recruitButton, UIFocusableComponent.PadInputDir.RIGHT, linkTarget))
		{
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(recruitButton, null, null, linkTarget, null));
		}
		GameObject tryButton = m_TryButtonLabel.transform.parent.gameObject;
		if (!m_FocusCom.UpdateItemLinkElem(tryButton, UIFocusableComponent.PadInputDir.RIGHT, linkTarget))
		{
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(tryButton, null, null, linkTarget, null));
		}
		linkTarget = null;
		// After the loop, linkTarget is the last active bar, which the page controls move up to.
		foreach (EvolutionDungeonMenuBar current in m_BarList)
		{
			// Pressing left on any bar moves focus to the recruit tab button.
			if (!m_FocusCom.UpdateItemLinkElem(current.gameObject, UIFocusableComponent.PadInputDir.LEFT, recruitButton))
			{
				m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(current.gameObject, null, null, null, recruitButton));
			}
			if (current.gameObject.activeSelf)
			{
				linkTarget = current.gameObject;
			}
		}
		if (!m_FocusCom.UpdateItemLinkElem(m_BarPageCtrl.LeftArrowObject, UIFocusableComponent.PadInputDir.UP, linkTarget))
		{
			// When no entry exists for the left arrow yet, the new one links to the close button
			// rather than to a bar.
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarPageCtrl.LeftArrowObject, null, null, null, m_CloseButtonLabel.transform.parent.gameObject));
		}
		if (!m_FocusCom.UpdateItemLinkElem(m_BarPageCtrl.PageInputObject, UIFocusableComponent.PadInputDir.UP, linkTarget))
		{
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarPageCtrl.PageInputObject, linkTarget, null, null, null));
		}
		if (!m_FocusCom.UpdateItemLinkElem(m_BarPageCtrl.RightArrowObject, UIFocusableComponent.PadInputDir.UP, linkTarget))
		{
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarPageCtrl.RightArrowObject, linkTarget, null, null, null));
		}
	}
}
