/*
 * Shows a recruitment window for one challenge dungeon room and lets the player join it or back
 * out. Create instantiates the UI and calls Init, which fills the fixed labels and starts a
 * coroutine that fetches the room's details from the server. When the details arrive, SetRoomtInfo
 * fills the dungeon data from the global tables and CreateBar adds one bar per listed player.
 * Clicks go through OnChildClick to OnClickTask, where the yes button runs JoinRoom's checks on
 * level, key item, wait time and dungeon points before it reserves a slot and enters the map. The
 * result callback receives OK or CANCEL just before the panel destroys itself, and m_isBackKey
 * blocks the back key while a join is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class ChallengeDungeonRecruitMenu : UiPanelControl
{
	/// <summary>生成されたダンジョンリストのパネル</summary>
	[SerializeField] private ScrollBarPanel m_ScrollBarPanel;

	/// <summary>左側のタイトルのラベル</summary>
	[SerializeField] private UILabel m_LeftTitleLabel;

	/// <summary>右側のタイトルのラベル</summary>
	[SerializeField] private UILabel m_RightTitleLabel;

	/// <summary>消費DPのラベル</summary>
	[SerializeField] private UILabel m_UseDPLabel;

	/// <summary>消費DPの値を示すラベル</summary>
	[SerializeField] private UILabel m_UseDPValLabel;

	/// <summary>制限時間のラベル</summary>
	[SerializeField] private UILabel m_LimitTimeLabel;

	/// <summary>制限時間を示すラベル</summary>
	[SerializeField] private UILabel m_LimitTimeValLabel;

	/// <summary>制限人数のラベル</summary>
	[SerializeField] private UILabel m_JoinLabel;

	/// <summary>制限人数を示すラベル</summary>
	[SerializeField] private UILabel m_JoinValLabel;

	/// <summary>推奨レベルのラベル</summary>
	[SerializeField] private UILabel m_RecomLvLabel;

	/// <summary>推奨レベルの値を示すラベル</summary>
	[SerializeField] private UILabel m_RecomLvValLabel;

	/// <summary>Dpのラベル</summary>
	[SerializeField] private UILabel m_DpLabel;

	/// <summary>Dpの値を示すラベル</summary>
	[SerializeField] private UILabel m_DpValLabel;

	/// <summary>ダンジョン概要のラベル</summary>
	[SerializeField] private UILabel m_DispLabel;

	/// <summary>鍵アイテムの値を示すラベル</summary>
	[SerializeField] private UILabel m_KeyItemValLabel;

	/// <summary>鍵アイテムのラベル</summary>
	[SerializeField] private UILabel m_KeyItemLabel;

	/// <summary>参加ボタンのラベル</summary>
	[SerializeField] private UILabel m_joinButtonLabel;

	/// <summary>キャンセルボタンのラベル</summary>
	[SerializeField] private UILabel m_backButtonLabel;

	/// <summary>
	/// Parent transform for the instantiated player bars, repositioned after they are added.
	/// </summary>
	[SerializeField] private UIGrid m_Grid;

	/// <summary>
	/// Room list entry passed to Create; its room_uid is used for every server request here.
	/// </summary>
	PvpRoomInfo m_RoomInfo;
	ChallengeDungeonElement m_ChalleDunElement;
	List<ChallengeDungeonMenuBar> m_BarList;
	GameObject m_BarPrefab;
	bool m_isBackKey;
	/// <summary>
	/// Caller's callback, invoked with OK after a successful reservation or with CANCEL from the no
	/// button or back key, right before the panel is destroyed.
	/// </summary>
	Action<GameConstants.WindowResult> m_Result;

	/// <summary>
	/// Room details from the server, first set by GetRoomDetailInfo and fetched again in JoinRoom
	/// before the wait time check; a null response leaves the previous value in place.
	/// </summary>
	PvpRoomDetailInfo m_RoomDetailInfo;
	/// <summary>
	/// Campaign for the room, or null when it has none; it changes both the displayed and the
	/// checked DP cost.
	/// </summary>
	RoutineCampaignElement campaignElement { get; set; }

	// フォーカスコンポーネントの参照
	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// ラスダンリクエストウィンドウ生成リソース
	/// </summary>
	public static ChallengeDungeonRecruitMenu Create(Action<GameConstants.WindowResult> in_result, PvpRoomInfo in_room)
	{
		var ret = CommonApi.CreateUi(GameConstants.UI_ROOT_PATH, "ChallengeDungeonRecruitMenu").GetComponent<ChallengeDungeonRecruitMenu>();
		// Init runs after creation so the callback and room are set before the detail request
		// starts.
		ret.Init(in_result, in_room);
		return ret;
	}


	void Init(Action<GameConstants.WindowResult> in_result, PvpRoomInfo in_room)
	{
		m_Result = in_result;
		m_RoomInfo = in_room;

		m_UseDPLabel.text = StringTable.GetStringTable(StringTable.TableData.TDATA_2930);
		m_LimitTimeLabel.text = StringTable.GetStringTable(StringTable.TableData.TDATA_2920);
		m_JoinLabel.text = StringTable.GetStringTable(StringTable.TableData.TDATA_2921);
		m_RecomLvLabel.text = StringTable.GetStringTable(StringTable.TableData.TDATA_536);
		// OnEnable sets the same text again, so the count is refreshed whenever the panel is
		// re-enabled.
		m_DpValLabel.text = string.Format("{0}/{1}", ChallengeDungeonMenuManager.inst.TryNum, 100);
		// Replaced by the dungeon's dispMessage once SetRoomtInfo runs.
		m_DispLabel.text = "test Dungeon";
		m_KeyItemLabel.text = StringTable.GetStringTable(StringTable.TableData.TDATA_2896);

		m_joinButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TDATA_2925);
		m_backButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TDATA_2929);

		// The remaining labels and the player bars are filled only when this request completes.
		StartCoroutine(GetRoomDetailInfo(m_RoomInfo));
		// From here until JoinRoom starts, the back key can cancel the window.
		m_isBackKey = true;
	}

	protected override void Awake()
	{
		base.Awake();

		m_BarList = new List<ChallengeDungeonMenuBar>();
		// Prefab for each player bar in CreateBar, loaded once per panel.
		m_BarPrefab = (GameObject)Resources.Load("UI/Window/ChallengeDungeonDetailMenuBar");

		// No bars exist yet, so the first focus list holds only the yes and no buttons; CreateBar
		// refreshes it later.
		SetFocus();
	}


	IEnumerator GetRoomDetailInfo(PvpRoomInfo roomInfo)
	{
		// The connect dialog stays up until the request finishes, whether or not details came
		// back.
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.PvpGetRoomDetailStart(ret =>
		{
			if (ret != null)
			{
				// On a null result the labels keep their initial text and no bars are created.
				m_RoomDetailInfo = ret.Value;
				SetRoomtInfo(ret.Value, roomInfo);
			}
		}, roomInfo.room_uid);

		CommonUtilBase.DeleteConnectDialog();
	}

	void SetRoomtInfo(PvpRoomDetailInfo detInfo, PvpRoomInfo roomInfo)
	{
		m_ChalleDunElement = GlobalResources.GLOBAL_RESOURCES.challeDungeonData.Find(roomInfo.mission_no);
		// Default key item text, kept unless the dungeon consumes a key item with a nonzero
		// number.
		m_KeyItemValLabel.text = StringTable.GetStringTable(StringTable.TableData.TDATA_2897);
		// キーアイテムを持っていない場合にNo指定でとってくるとバグるため
		if (m_ChalleDunElement.key_item_no != 0 && m_ChalleDunElement.consumeType == ChallengeDungeonElement.ConsumeType.KEY_ITEM)
		{
			var item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_ChalleDunElement.key_item_no);
			m_KeyItemValLabel.text = item.jpName;
		}
		// キャンペーンデータの取得
		campaignElement = roomInfo.campaign_id > 0 ? GlobalResources.GLOBAL_RESOURCES.routineCampaignData.Find(roomInfo.campaign_id) : null;
		m_LeftTitleLabel.text = m_ChalleDunElement.dungeon_name;

		// TimeSpanで受けとらないと日をまたいでいた場合に時間表示がおかしくなってしまう
		TimeSpan timeSpan = TimeSpan.FromSeconds(m_ChalleDunElement.limit_time);
		// Example: a limit_time of 5400 seconds gives 1時間30分0秒.
		m_LimitTimeValLabel.text = string.Format("{0}時間{1}分{2}秒",
						timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
		// The campaign passed here is null when the room has no campaign id.
		m_UseDPValLabel.text = string.Format("{0}", RoutineCampaignUtil.GetDPValueWithArrow(m_ChalleDunElement.use_dp, campaignElement));
		m_JoinValLabel.text = string.Format(
		StringTable.GetStringTable(StringTable.TableData.TDATA_2036), m_ChalleDunElement.person_num);
		m_DispLabel.text = m_ChalleDunElement.dispMessage;
		// Current and maximum join counts come from the room list entry, not from the fetched
		// details.
		m_RightTitleLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TDATA_3697), roomInfo.current_join, roomInfo.maximum_join);
		// JoinRoom checks the player's level against these same bounds.
		m_RecomLvValLabel.text = string.Format("lv.{0}～{1}", detInfo.limit_lv_min, detInfo.limit_lv_max);

		CreateBar(detInfo.playerInfoS);
	}

	void CreateBar(PvpRoomPalyerInfo[] playerInfoAry)
	{
		m_BarList.Clear();
		// Each player in the details gets one bar; an empty array adds no bars but still resets
		// the layout and focus.
		for (int i = 0; i < playerInfoAry.Length; i++)
		{
			PvpRoomPalyerInfo pryaliyFullInfo = playerInfoAry[i];

			ChallengeDungeonMenuBar bar = ChatWindowExec.CreatePreUI(m_BarPrefab, m_Grid.transform).GetComponent<ChallengeDungeonMenuBar>();
			string jobName = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(pryaliyFullInfo.feature_no);
			// Example: a player named X at level 30 whose job short name is Y shows as "X  Lv.30
			// Y".
			bar.NameLabel.text = string.Format("{0}  Lv.{1}  {2}", pryaliyFullInfo.name, pryaliyFullInfo.base_lv, jobName);
			bar.SetCategoryTag(ChallengeDungeonElement.Category.TYPE1);
			m_ScrollBarPanel.AddBar(bar.gameObject, null);
		}
		// The scroll and grid layout is reset after all bars are added, so it covers the full set.
		m_ScrollBarPanel.ScrollReset(false);
		m_Grid.Reposition();

		m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	void BarDestroy()
	{
		// The bar objects themselves are destroyed through the scroll panel that holds them.
		m_BarList.Clear();

		m_ScrollBarPanel.AllBarDestroy();
	}

	IEnumerator JoinRoom()
	{
		// Blocks the back key while the checks and server calls run.
		m_isBackKey = false;
		int charLevel = PlayerController.inst.playerStatus.level;
		// The bounds are inclusive: with limits 10 and 20, levels 10 through 20 pass.
		if (charLevel < m_RoomDetailInfo.limit_lv_min || charLevel > m_RoomDetailInfo.limit_lv_max)
		{
			OkWindowExec levelWindow = OkWindowExec.Create(res => { },
							StringTable.GetStringTable(StringTable.TableData.TDATA_2928),
							StringTable.GetStringTable(StringTable.TableData.TDATA_563));
			// Waits for the OK window to be destroyed before releasing the back key.
			while (levelWindow)
			{
				yield return null;
			}
			m_isBackKey = true;
			yield break;
		}

		bool isPossibleTry = false;
		// The key item check reports through its callback; a false result ends the join here
		// without a further message.
		yield return ChallengeDungeonMenuManager.inst.CheckHaveKeyItem(res =>
		{
			isPossibleTry = res;
		},
				m_ChalleDunElement, true);

		if (!isPossibleTry)
		{
			m_isBackKey = true;
			yield break;
		}

		// Fetches the room again so the wait time check uses current server data.
		yield return CommonApi.PvpGetRoomDetailStart(ret =>
		{
			if (ret != null)
			{
				m_RoomDetailInfo = ret.Value;
			}
		}, m_RoomInfo.room_uid);

		// A negative wait time ends the join with a message window.
		if (m_RoomDetailInfo.waitTime_sec < 0)
		{
			OkWindowExec waitWindow = OkWindowExec.Create(res => { },
							StringTable.GetStringTable(StringTable.TableData.TDATA_2928),
							StringTable.GetStringTable(StringTable.TableData.TDATA_3696));
			while (waitWindow)
			{
				yield return null;
			}
			m_isBackKey = true;
			yield break;
		}

		int dungeonPoint = 0;
		CommonUtilBase.CreateConnectDialog();
		//プレイヤー情報貰わないととれない
		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(
		(chrStat) =>
		{
			// The player's current dungeon points come from the character status response.
			dungeonPoint = chrStat.inAdventurePoint;
		},
		new ChrStatRequestPacket());

		// キャンペーンが開催されている時はPacketと数値が違うのでその対応
		int campeingNumber = (campaignElement == null)
				? m_ChalleDunElement.use_dp
				: Mathf.FloorToInt(m_ChalleDunElement.use_dp * campaignElement.dpMagnification);
		/** 消費値がプレイヤーが、持っている値より多いなら */
		if (campeingNumber > dungeonPoint)
		{
			// Example: a use_dp of 25 with a dpMagnification of 0.5 floors to 12, so a player with
			// 11 points ends up here; the connect dialog is closed before the repair window opens.
			CommonUtilBase.DeleteConnectDialog();
			yield return ChallengeDungeonMenuManager.inst.CreateRepairWindow(gameObject, true);
			yield break;
		}

		// Set by the reservation callback; its result code picks the branch below.
		PvpReserveResponsePacket response = null;
		yield return CommonApi.PvpReserveStart(reserveResponse =>
		{
			response = reserveResponse;
		},
		m_RoomInfo.room_uid);

		CommonUtilBase.DeleteConnectDialog();
		var serverErr = response.result;
		if (serverErr == ServerApiResult.SUCCESS)
		{
			// Records the current channel field as the last entered field before moving to the
			// room's map.
			NetManager.inst.LastEnteredFieldNo = NetManager.inst.channelFieldNo;
			CommonApi.PvpEnterMap(m_RoomInfo.room_uid);
			BarDestroy();
			// Bars are destroyed and the caller is notified before the panel destroys itself.
			m_Result(GameConstants.WindowResult.OK);
			Destroy(gameObject);
			m_isBackKey = true;
		}
		else if (serverErr == ServerApiResult.DUPLICATE_ENTRY)
		{
			// Number of the character that already holds an entry; its name is looked up through
			// CharacterSelectWindow for the message.
			int charaNo = response.deplicateEntryCharacterNo;
			var charaInfo = CharacterSelectWindow.FindCharacter(charaNo);
			OkWindowExec duplicateWindow = OkWindowExec.Create(res => { },
							StringTable.GetStringTable(StringTable.TableData.TDATA_4),
							string.Format(
									StringTable.GetStringTable(StringTable.TableData.TDATA_6), charaNo, charaInfo.inCharaName)
							, UIWidget.Pivot.Left);
			while (duplicateWindow)
			{
				yield return null;
			}
			m_isBackKey = true;
		}
		else
		{
			// Any other result code shows a generic error window.
			OkWindowExec errorWindow = OkWindowExec.Create(res => { },
							StringTable.GetStringTable(StringTable.TableData.TDATA_2928),
							StringTable.GetStringTable(StringTable.TableData.TDATA_2081));
			while (errorWindow)
			{
				yield return null;
			}
			m_isBackKey = true;
		}
	}

	public override void OnChildClick(GameObject component)
	{
		// Runs as a coroutine so JoinRoom can wait on server requests and message windows.
		StartCoroutine(OnClickTask(component));
	}

	IEnumerator OnClickTask(GameObject component)
	{
		string name = component.name;

		// Clicks are told apart by object name; any other name does nothing.
		if (name == "YesButton")
		{
			yield return JoinRoom();
		}
		else if (name == "NoButton")
		{
			m_Result(GameConstants.WindowResult.CANCEL);
			Destroy(gameObject);
		}
	}

	// OverlayUiPanelControl 消去オーバーライド
	public override void OnBackKey()
	{
		// Ignored while an overlay panel exists.
		if (OverlayUiPanelControl.isExist)
		{
			return;
		}
		// Cancels only when no join is running.
		if (m_isBackKey)
		{
			m_Result(GameConstants.WindowResult.CANCEL);
			Destroy(gameObject);
		}
	}

	void OnEnable()
	{
		m_DpValLabel.text = string.Format("{0}/{1}", ChallengeDungeonMenuManager.inst.TryNum, 100);
	}

	void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.FIXED, gameObject);
	}

	List<GameObject> GetFocusObjList()
	{
		List<GameObject> ret = new List<GameObject>();

		// The yes button comes first and the no button last in the focus order.
		ret.Add(transform.Find("LeftDetailContents/YesButton").gameObject);

		foreach (var bar in m_BarList)
		{
			ret.Add(bar.gameObject);
		}

		ret.Add(transform.Find("LeftDetailContents/NoButton").gameObject);

		return ret;

	}
}
