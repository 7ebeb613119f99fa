/*
 * Drives the detail panel for one evolution dungeon and, on OK, the flow that creates and enters a
 * room for it. Awake fills the fixed labels and builds keyboard focus, Init fills the per-dungeon
 * values, and Update refreshes the point and refill text through EvolutionDungeonMenuManager. The
 * OK button starts the MakeRoom coroutine: key-item check, point fetch, shortage handling, room
 * creation, confirmation, optional chat notice, then EnterRoom and closing all menus. m_isClick
 * and m_isBackKey gate input while that flow runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EvolutionDungeonDetailMenu : UiPanelControl
{
	[SerializeField]
	private UILabel m_LimitTimeLabel;

	[SerializeField]
	private UILabel m_JoinNumLabel;

	[SerializeField]
	private UILabel m_SupInspectionLabel;

	[SerializeField]
	private UILabel m_UseDPLabel;

	[SerializeField]
	private UILabel m_KeyItemInfoLabel;

	[SerializeField]
	private UILabel m_TryRepairLabel;

	[SerializeField]
	private UILabel m_TryNumLabel;

	[SerializeField]
	private UILabel m_KeyItemLabel;

	[SerializeField]
	private UILabel m_LimitTimeValLabel;

	[SerializeField]
	private UILabel m_JoinNumValLabel;

	[SerializeField]
	private UILabel m_SupInspectionValLabel;

	[SerializeField]
	private UILabel m_OKButtonLabel;

	[SerializeField]
	private UILabel m_CancelButtonLabel;

	[SerializeField]
	private UILabel m_CheckBoxLabel;

	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_UseDPValLabel;

	[SerializeField]
	private UICheckbox m_InformCheckBox;

	/// <summary>
	/// Set only by Init and read throughout MakeRoom, so Init must run before the OK button can be
	/// used.
	/// </summary>
	private EvolutionDungeonElement m_DungeonInfo;

	/// <summary>
	/// Cleared at the start of every Update, so it only swallows further clicks arriving after OK
	/// within the same frame.
	/// </summary>
	private bool m_isClick;

	/// <summary>
	/// The back key cancels only while this is true; it is cleared during server requests and set
	/// again on the return paths.
	/// </summary>
	private bool m_isBackKey;

	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// Starts at 0, so the first refresh happens once Time.unscaledTime reaches the 0.5 s interval.
	/// </summary>
	private float prevDPTextUpdateTime;

	private const float DP_TEXT_UPDATE_INTERVAL = 0.5f;

	protected override void Awake()
	{
		base.Awake();
		SetText();
		m_isBackKey = true;
		SetFocus();
	}

	private void SetText()
	{
		m_LimitTimeLabel.text = StringTable.GetStringTable(StringTable.TableData.EVT_DUNGEON_DETAIL_LIMIT_TIME);
		m_JoinNumLabel.text = StringTable.GetStringTable(StringTable.TableData.EVT_DUNGEON_DETAIL_JOIN_NUM);
		m_SupInspectionLabel.text = StringTable.GetStringTable(StringTable.TableData.EVT_DUNGEON_SEARCH_SUP_INSPECTION);
		m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.EVT_DUNGEON_CHECK_POP_CANCEL);
		m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.EVT_DUNGEON_DETAIL_OK_BUTTON);
		m_CheckBoxLabel.text = StringTable.GetStringTable(StringTable.TableData.EVT_DUNGEON_CHECK_POP_TEXT);
		m_UseDPLabel.text = StringTable.GetStringTable(StringTable.TableData.EVT_DUNGEON_CHECK_POP_TITLE);
		m_KeyItemLabel.text = StringTable.GetStringTable(StringTable.TableData.EVT_DUNGEON_SEARCH_BASE_TITLE);
	}

	private void Update()
	{
		// Reset before the throttle check so that it is cleared on every frame, not just on
		// refresh frames.
		m_isClick = false;
		string timeText = string.Empty;
		string countText = string.Empty;
		// Limits the point and refill text refresh to once every DP_TEXT_UPDATE_INTERVAL (0.5 s)
		// of unscaled time, so it keeps ticking while the game is paused or time-scaled.
		if (DP_TEXT_UPDATE_INTERVAL > Time.unscaledTime - prevDPTextUpdateTime)
		{
			return;
		}
		prevDPTextUpdateTime = Time.unscaledTime;
		// TimeUpdate writes both strings through ref; if it leaves them untouched, the labels are
		// set to empty.
		EvolutionDungeonMenuManager.Instance.TimeUpdate(ref countText, ref timeText);
		m_TryRepairLabel.text = timeText;
		m_TryNumLabel.text = countText;
	}

	public void Init(EvolutionDungeonElement dungeonInfo)
	{
		m_DungeonInfo = dungeonInfo;
		// limit_time is taken as seconds, for example 5400 gives 1 h 30 m 0 s; TimeSpan.Hours
		// wraps at 24, so 90000 s would show 1 hour.
		System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(m_DungeonInfo.limit_time);
		m_LimitTimeValLabel.text = string.Format(Module.gwm<string>(44913659u), timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
		m_JoinNumValLabel.text = string.Format(Module.gwm<string>(136910031u), m_DungeonInfo.person_num, StringTable.GetStringTable(StringTable.TableData.PARTY_MEMBER_NUM_NUM));
		UILabel supInspectionValLabel = m_SupInspectionValLabel;
		// A null or empty value falls back to the shared table string also used below when no key
		// item is needed.
		if (string.IsNullOrEmpty(m_DungeonInfo.supposition_inspection))
		{
			supInspectionValLabel.text = StringTable.GetStringTable(StringTable.TableData.EVT_DUNGEON_SEARCH_POSSIBILITY_IS_NOT_GAIN);
		}
		else
		{
			supInspectionValLabel.text = m_DungeonInfo.supposition_inspection;
		}
		m_UseDPValLabel.text = string.Format(Module.gwl<string>(2883589789u), dungeonInfo.use_dp);
		// A key item number of 0 means the dungeon needs none.
		if (dungeonInfo.key_item_no != 0)
		{
			ItemElement keyItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(dungeonInfo.key_item_no);
			m_KeyItemInfoLabel.text = keyItem.jpName;
		}
		else
		{
			m_KeyItemInfoLabel.text = StringTable.GetStringTable(StringTable.TableData.EVT_DUNGEON_SEARCH_POSSIBILITY_IS_NOT_GAIN);
		}
		m_TitleLabel.text = dungeonInfo.dungeon_name;
		// The announcement checkbox is turned back on every time the panel is initialised.
		m_InformCheckBox.isChecked = true;
	}

	public override void OnChildClick(GameObject component)
	{
		if (m_isClick)
		{
			return;
		}
		string text = component.name;
		if (text == null)
		{
			return;
		}
		// The clicked child is identified by comparing its GameObject name with the strings
		// returned by Module.
		if (Module.gwp<string>(2130575200u) == text)
		{
			ClickCancel();
			return;
		}
		if (Module.gwm<string>(2166007391u) == text)
		{
			// The flag is set before the connecting-dialog test, so an OK press while that dialog
			// exists is absorbed and does nothing.
			m_isClick = true;
			if (ConnectingDialogBase.Inst != null)
			{
				return;
			}
			ClickOKButton();
		}
	}

	public override void OnBackKey()
	{
		if (m_isBackKey)
		{
			ClickCancel();
		}
	}

	private void ClickOKButton()
	{
		StartCoroutine(MakeRoom());
	}

	private IEnumerator MakeRoom()
	{
		bool isPossibleTry = false;
		// The key-item check reports through the callback; isPossibleTry stays false if the
		// callback never runs.
		yield return EvolutionDungeonMenuManager.Instance.CheckHaveKeyItem(delegate(bool res)
		{
			isPossibleTry = res;
		}, m_DungeonInfo, false);
		if (!isPossibleTry)
		{
			m_isBackKey = true;
			yield break;
		}
		int dungeonPoint = 0;
		CommonUtilBase.CreateConnectDialog();
		// The current dungeon points come from a character status exchange, shown with a
		// connecting dialog around it.
		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(delegate(ChrStatResponsePacket obj)
		{
			dungeonPoint = obj.inAdventurePoint;
		}, new ChrStatRequestPacket());
		CommonUtilBase.DeleteConnectDialog();
		// Shortage case, for example 3 points against a use_dp of 5; the coroutine ends here
		// whichever branch is taken.
		if (dungeonPoint < m_DungeonInfo.use_dp)
		{
			if (EvolutionDungeonMenuManager.Instance.IsHaveRepairItem())
			{
				// With a repair item on hand, control passes to the manager's try-fail window
				// instead of the shop prompt.
				EvolutionDungeonMenuManager.Instance.ChangeTryFailWindow(null, base.gameObject, true);
			}
			else
			{
				// The panel is hidden while the shortage message and the possible shop purchase
				// are shown.
				base.gameObject.SetActive(false);
				yield return OkWindowExec.Create(delegate(bool flag)
				{
					// When either shop-ignore flag is set, the callback returns without opening
					// the shop.
					if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
					{
						return;
					}
					AcShopItemBuyMenu.Create(delegate(bool _res, InventoryListResponsePacket.Bag _bag)
					{
						// A successful purchase moves to the repair-use window with the returned
						// bag; otherwise this panel is shown again.
						if (_res)
						{
							EvolutionDungeonMenuManager.Instance.ChangeDPRepairUseWindow(_bag);
							return;
						}
						base.gameObject.SetActive(true);
					}, AvabelSetting.Instance.GetDataOnPlatform().ACShopItemIdDungeonPoint, IndividualWebItemBuyDialog.ProductSituationCodeType.dp_repair, StringTable.GetStringTable(StringTable.TableData.MENU_BUY_ITEM_WINDOW_TITLE));
				}, StringTable.GetStringTable(StringTable.TableData.MENU_BUY_ITEM_WINDOW_TITLE), StringTable.GetStringTable(StringTable.TableData.EVT_DUNGEON_DP_SHORTAGE_TEXT));
				m_isBackKey = true;
			}
			yield break;
		}
		CommonUtilBase.CreateConnectDialog();
		ServerApiResult serverApiResult = ServerApiResult.ERROR;
		// The back key is disabled so the panel cannot be cancelled while the room creation
		// request is pending.
		m_isBackKey = false;
		yield return CommonApi.EvolutionDungeonMakeRoomStart(delegate(ServerApiResult arg1)
		{
			serverApiResult = arg1;
		}, m_DungeonInfo.field_no, m_DungeonInfo.person_num, m_DungeonInfo.limit_time, 600, string.Empty, string.Empty, FieldVsRule.EVOLUTION_DUNGEON, 1, m_DungeonInfo.dungeon_id, 1, 999);
		CommonUtilBase.DeleteConnectDialog();
		// On any result other than SUCCESS, a modal error window is shown, awaited until it is
		// deactivated, then destroyed.
		if (serverApiResult != ServerApiResult.SUCCESS)
		{
			m_isBackKey = true;
			GameObject errorDialog = CommonApiBase.CreateUi(Module.gwl<string>(2852783885u), Module.gwo<string>(2068003013u));
			OKWindow errorWindow = errorDialog.AddComponent<OKWindow>();
			errorWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData.MENU_BACK));
			errorWindow.SetText(StringTable.GetStringTable(StringTable.TableData.MAKE_ROOM_FAILED), StringTable.GetStringTable(StringTable.TableData.MAKE_ROOM_FAILED));
			errorWindow.SetModal();
			while (errorDialog.activeSelf)
			{
				yield return null;
			}
			UnityEngine.Object.DestroyImmediate(errorDialog);
			yield break;
		}
		GameObject confogDialog = CommonApiBase.CreateUi(Module.gwp<string>(3115240240u), Module.gwo<string>(2068003013u));
		OKWindow mOk = confogDialog.AddComponent<OKWindow>();
		mOk.SetButtonText(StringTable.GetStringTable(StringTable.TableData.MENU_BACK));
		mOk.SetText(StringTable.GetStringTable(StringTable.TableData.EVT_DUNGEON_MAKE_ROOM_TITLE), StringTable.GetStringTable(StringTable.TableData.EVT_DUNGEON_MAKE_ROOM_TEXT));
		mOk.SetModal();
		// Waits frame by frame until the confirmation window deactivates itself before continuing.
		while (confogDialog.activeSelf)
		{
			yield return null;
		}
		UnityEngine.Object.DestroyImmediate(confogDialog);
		// Set before entering, so the controller can tell that the creator is entering for the
		// first time.
		EvolutionDungeonController.isAuthorFirstEnter = true;
		if (m_InformCheckBox.isChecked)
		{
			// The chat notice is sent only if the checkbox is still ticked.
			CommonApi.ChatSay(3, StringTable.GetStringTable(StringTable.TableData.EVT_DUNGEON_MAKE_ROOM_CHAT));
		}
		// AllClose runs only after EnterRoom has finished its request and started the map entry.
		yield return EnterRoom();
		EvolutionDungeonMenuManager.Instance.AllClose();
	}

	private IEnumerator EnterRoom()
	{
		long room = 0L;
		CommonUtilBase.CreateConnectDialog();
		m_isBackKey = false;
		yield return CommonApi.EvolutionDungeonListRoomStart(delegate(long arg1, PvpRoomInfo[] arg2)
		{
			// Only the room number from the first callback argument is used; if the callback never
			// runs, room stays 0.
			room = arg1;
		}, 0);
		// Back key input is allowed again once the room list request has returned.
		m_isBackKey = true;
		CommonUtilBase.DeleteConnectDialog();
		CommonApi.PvpEnterMap(room);
	}

	private void ClickCancel()
	{
		EvolutionDungeonMenuManager.Instance.ChangeMainWindow(true);
	}

	private void SetFocus()
	{
		// Focus order is checkbox, OK button, cancel button, taken from GetFocusObjList.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.DIRECT, base.gameObject);
		// Adds an extra focus link pairing the cancel button with the checkbox.
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_CancelButtonLabel.transform.parent.gameObject, m_InformCheckBox.gameObject, null, null, null));
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjList = new List<GameObject>();
		focusObjList.Add(m_InformCheckBox.gameObject);
		// Each label's parent is used as the button object that receives focus.
		focusObjList.Add(m_OKButtonLabel.transform.parent.gameObject);
		focusObjList.Add(m_CancelButtonLabel.transform.parent.gameObject);
		return focusObjList;
	}
}
