/*
 * Shows one PvP room's details and lets the player join it, cancel a reservation or enter its
 * field, depending on the Mode passed to Init. Init fetches the room from the server and keeps it
 * in m_DetailInfo. It then configures the buttons through InitJoin, InitRemove or InitQuickIn,
 * fills the labels in SetInfo, and builds either one scrolling member list or a paged GvG list of
 * ten bars per page. Update counts m_Time down each frame and calls GetTime every ten seconds to
 * resync it with the server. Button clicks go through ClickTask, which enables m_ScreenCollider to
 * block input while a handler runs. m_isBackKey decides whether OnBackKey acts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class PvRoomDetailWindow : UiPanelControl
{
	/// <summary>
	/// Parent of the member bars; Reposition lays out whatever bars are currently children.
	/// </summary>
	[SerializeField]
	private UIGrid m_Grid;

	[SerializeField]
	private UIDraggablePanel m_BarPanel;

	[SerializeField]
	private UILabel m_JoinButtonLabel;

	[SerializeField]
	private UISlicedSprite m_JoinButtonSprite;

	/// <summary>
	/// Disabling this collider is how SetInfo makes the join button unclickable, paired with
	/// greying its label and sprite.
	/// </summary>
	[SerializeField]
	private BoxCollider m_JoinCollider;

	[SerializeField]
	private UILabel m_FieldInButtonLabel;

	[SerializeField]
	private UILabel m_CancelButtonLabel;

	[SerializeField]
	private UILabel m_PersonNumLabel;

	[SerializeField]
	private UILabel m_TimeLabel;

	/// <summary>
	/// Full-screen input blocker, enabled while Init or a click handler is running so other widgets
	/// cannot be clicked.
	/// </summary>
	[SerializeField]
	private BoxCollider m_ScreenCollider;

	[SerializeField]
	private UISlicedSprite m_KeySprite;

	[SerializeField]
	private UISlicedSprite m_WatchKeySprite;

	[SerializeField]
	private UILabel m_LeftTitleLabel;

	[SerializeField]
	private UILabel m_FieldNameLabel;

	[SerializeField]
	private UILabel m_TeamTypeNameLabel;

	[SerializeField]
	private UILabel m_TeamTypeDescLabel;

	[SerializeField]
	private UISprite m_TeamTypeDescFrame;

	[SerializeField]
	private UILabel m_ruleNameLabel;

	[SerializeField]
	private UILabel m_RightTitleLabel;

	[SerializeField]
	private UILabel m_BackButtonLabel;

	[SerializeField]
	private UILabel m_LevelLimitLabel;

	[SerializeField]
	private ItemDescPanel m_DescPanel;

	public enum Mode
	{
		Join = 0,
		Remove = 1,
		QuickIn = 2,
	}

	public enum TimeCountMode
	{
		Wait = 0,
		Play = 1,
		Not = 2,
	}

	/// <summary>
	/// Set by Init; selects the button setup, what the back key does and whether ClickFieldIn
	/// reserves before entering.
	/// </summary>
	private Mode m_WindowMode;

	/// <summary>
	/// Bars currently parented under m_Grid; DestroyBar empties it and GetFocusObjList adds each
	/// entry as a focus target.
	/// </summary>
	private List<PvRoomBar> m_MemberBarList;

	/// <summary>
	/// Room snapshot taken in Init. GetTime and ClickJoinButton fetch fresh data but do not replace
	/// it; GetTime only updates m_Time from its reply.
	/// </summary>
	private PvpRoomDetailInfo m_DetailInfo;

	/// <summary>
	/// Stays Not until SetInfo picks Wait or Play; GetTime ignores replies while in Not.
	/// </summary>
	private TimeCountMode m_TimeCountMode = TimeCountMode.Not;

	/// <summary>
	/// Kept across Init calls, so an Init with a null roomID reopens the previous room.
	/// </summary>
	private long m_RoomID;

	private const float ADJUST_TIME = 10f;

	/// <summary>
	/// Seconds shown on the time label; Update counts it down only while it is above zero.
	/// </summary>
	private float m_Time;

	/// <summary>
	/// Seconds left until Update next calls GetTime; reset to 10 after each call.
	/// </summary>
	private float m_AdjustCount;

	private bool m_isInit;

	/// <summary>
	/// Paging controls created by GvgWindowSet; null until then, and GetFocusObjList adds page
	/// targets only when it is set.
	/// </summary>
	private GameObject m_PageButtonObj;

	/// <summary>
	/// Used only as the denominator in the placeholder person count that SetText writes.
	/// </summary>
	private const int barSize = 100;

	/// <summary>
	/// Bars per GvG page, used when computing pageMax.
	/// </summary>
	private const int maxBarCount = 10;

	/// <summary>
	/// Number of GvG pages, at least 1 once GvgWindowSet has run.
	/// </summary>
	private int pageMax = 1;

	/// <summary>
	/// Current 1-based GvG page.
	/// </summary>
	private int numPage = 1;

	/// <summary>
	/// Taken from the page object's child named "FieldInButton"; it shows "current/max".
	/// </summary>
	private UILabel m_PageLabel;

	private UIInput m_PageInputLabel;

	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// While false, OnBackKey does nothing; the click coroutines set it back to true on every exit
	/// path shown.
	/// </summary>
	private bool m_isBackKey;

	protected override void Awake()
	{
		base.Awake();
		// The blocker starts disabled, is moved to z -500 and is sized to the whole screen, so
		// when enabled it sits in front of the window and catches every click.
		m_ScreenCollider.enabled = false;
		m_ScreenCollider.center = new Vector3(m_ScreenCollider.center.x, m_ScreenCollider.center.y, -500f);
		m_ScreenCollider.size = new Vector3(Screen.width, Screen.height, 1f);
		m_MemberBarList = new List<PvRoomBar>();
		m_Time = 0f;
		// The first resync happens ten seconds after the countdown starts.
		m_AdjustCount = 10f;
		m_isInit = false;
		m_isBackKey = true;
		// Writes placeholder text with zero values until SetInfo fills in the real room data.
		SetText();
		SetFocus();
	}

	/// <summary>
	/// Builds label text from PvRoomWindowManager's text dictionary and the string table. The
	/// person count shows 0 out of barSize, and the level limit runs from 1 to the maximum level
	/// that ReincarnationUtilBase reports.
	/// </summary>
	private void SetText()
	{
		PvRoomWindowManager inst = PvRoomWindowManager.inst;
		m_PersonNumLabel.text = string.Format(Module.Get<string>(1807763910u), inst.m_TextDict[56], 0, barSize);
		m_RightTitleLabel.text = inst.m_TextDict[55];
		m_FieldInButtonLabel.text = inst.m_TextDict[61];
		m_BackButtonLabel.text = inst.m_TextDict[99];
		m_FieldNameLabel.text = string.Format(Module.Get<string>(2263488382u), inst.m_TextDict[68]);
		m_TeamTypeNameLabel.text = string.Format(Module.Get<string>(1286957784u), inst.m_TextDict[69], inst.m_TextDict[44]);
		m_TimeLabel.text = string.Format(Module.Get<string>(3836438506u), StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_PLAY_TIME), 0, 0, 0);
		m_LevelLimitLabel.text = string.Format(Module.Get<string>(3139950709u), StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_LEVEL_LIMIT), Module.Get<string>(2131892370u), 1, ReincarnationUtilBase.GetMaxLevelFromReinCountMax());
	}

	private void Start()
	{
		SetText();
	}

	private void Update()
	{
		PvRoomWindowManager inst = PvRoomWindowManager.inst;
		// Nothing runs until Init has loaded a room, so the countdown never uses a stale or empty
		// snapshot.
		if (!m_isInit)
		{
			return;
		}
		// Once m_Time reaches zero, later frames return here, so the label keeps its last text and
		// no further resyncs happen.
		if (!(0f < m_Time))
		{
			return;
		}
		m_Time -= Time.deltaTime;
		m_AdjustCount -= Time.deltaTime;
		// GetTime runs as a separate coroutine; its reply overwrites m_Time whenever it arrives,
		// which may be several frames later.
		if (m_AdjustCount <= 0f)
		{
			StartCoroutine(GetTime());
			m_AdjustCount = 10f;
		}
		// Clamps a negative overshoot from a large deltaTime to zero so the label never shows
		// negative time.
		if (!(m_Time > 0f))
		{
			m_Time = 0f;
		}
		// Splits the seconds into hours, minutes and seconds. For example, 3725.4 floors to 3725,
		// giving seconds 5, minutes (3720/60)%60 = 2 and hours 1, so the label reads 1:02:05.
		int totalSeconds = Mathf.FloorToInt(m_Time);
		int num2 = totalSeconds % 60;
		int num3 = (totalSeconds - num2) / 60 % 60;
		int num4 = totalSeconds / 3600;
		// Play mode always shows the play-time text with h/m/s. Wait mode shows the wait text with
		// h/m/s while time remains, and a separate text once the countdown reaches exactly zero.
		if (m_TimeCountMode == TimeCountMode.Play)
		{
			m_TimeLabel.text = string.Format(Module.Get<string>(1008887662u), StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_PLAY_TIME), num4, num3, num2);
		}
		else if (m_Time != 0f)
		{
			m_TimeLabel.text = string.Format(Module.Get<string>(1881862936u), inst.m_TextDict[57], num4, num3, num2);
		}
		else
		{
			m_TimeLabel.text = string.Format(Module.Get<string>(1706418875u), inst.m_TextDict[57], inst.m_TextDict[58]);
		}
	}

	/// <summary>
	/// Refreshes m_Time from the server. A null reply leaves it unchanged. Wait mode uses
	/// waitTime_sec, and Play mode uses duration_sec + waitTime_sec, so a wait of 30 and a duration
	/// of 600 give 630.
	/// </summary>
	private IEnumerator GetTime()
	{
		yield return CommonApi.PvpGetRoomDetailStart(delegate(PvpRoomDetailInfo? detailInfo)
		{
			if (detailInfo.HasValue)
			{
				int seconds;
				if (m_TimeCountMode == TimeCountMode.Wait)
				{
					seconds = detailInfo.Value.waitTime_sec;
				}
				else
				{
					if (m_TimeCountMode != TimeCountMode.Play)
					{
						return;
					}
					seconds = detailInfo.Value.duration_sec + detailInfo.Value.waitTime_sec;
				}
				m_Time = seconds;
			}
		}, m_RoomID);
	}

	public IEnumerator Init(Mode mode, long? roomID)
	{
		PvRoomWindowManager pvDefWindow = PvRoomWindowManager.inst;
		// Blocks input and stops the Update countdown while the room is loading.
		m_ScreenCollider.enabled = true;
		m_Time = 0f;
		m_isInit = false;
		if (roomID.HasValue)
		{
			m_RoomID = roomID.Value;
		}
		// Clears the title, description, person count and bars so the previous room is not shown
		// while this one loads.
		ResetInfo();
		PvpRoomDetailInfo? temp = null;
		yield return CommonApi.PvpGetRoomDetailStart(delegate(PvpRoomDetailInfo? obj)
		{
			temp = obj;
		}, m_RoomID);
		// When the fetch fails, a modal OK window is shown and polled each frame until it hides.
		// Init then destroys it and switches to the search window without going further.
		if (!temp.HasValue)
		{
			GameObject okWindowObj = CommonApiBase.CreateUi(Module.Get<string>(3801310531u), Module.Get<string>(3436975689u));
			OKWindow okWindowCom = okWindowObj.AddComponent<OKWindow>();
			okWindowCom.SetText(pvDefWindow.m_TextDict[83], pvDefWindow.m_TextDict[84]);
			okWindowCom.SetModal();
			while (okWindowObj.activeSelf)
			{
				yield return null;
			}
			UnityEngine.Object.Destroy(okWindowObj);
			PvRoomWindowManager.inst.OpenSearchWindow();
			yield break;
		}
		// Must be stored before the Init* methods run, since InitJoin reads password and
		// inspection_ok from it.
		m_DetailInfo = temp.Value;
		m_WindowMode = mode;
		switch (mode)
		{
		case Mode.Join:
			InitJoin();
			break;
		case Mode.Remove:
			InitRemove();
			break;
		case Mode.QuickIn:
			InitQuickIn();
			break;
		}
		// SetInfo also decides whether the join button is enabled; after it, input is released and
		// the countdown starts.
		SetInfo();
		m_ScreenCollider.enabled = false;
		m_isInit = true;
		// GvG rooms get the paged layout, starting at page 1 after GvgWindowSet resets numPage.
		// Other rooms get all players in one scrolling list.
		if (FieldVsRuleExtension.IsGvG(m_DetailInfo.rule))
		{
			GvgWindowSet();
			CreateBar(numPage);
		}
		else
		{
			NormalWindowSet();
			CreateBar();
		}
		// The focus targets are rebuilt after the bars exist so the new bars can be reached;
		// SetFocus in Awake only had the fixed buttons.
		m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(ClickTask(component));
	}

	/// <summary>
	/// Dispatches on the clicked object's name. Join and Remove reuse one button, renamed by the
	/// Init* methods. Those two handlers are awaited, so the blocker stays up until they finish.
	/// </summary>
	private IEnumerator ClickTask(GameObject component)
	{
		m_ScreenCollider.enabled = true;
		string name = component.name;
		switch (name)
		{
		case "JoinButton":
			yield return ClickJoinButton();
			break;
		case "RemoveButton":
			yield return ClickRemove();
			break;
		case "FieldInButton":
			// Not awaited, so the blocker is released immediately while ClickFieldIn keeps running
			// and shows its own modal windows.
			StartCoroutine(ClickFieldIn());
			break;
		case "ButtonLeft":
			// PageUpdate wraps out-of-range pages, so moving left from page 1 goes to the last
			// page.
			PageUpdate(numPage - 1);
			break;
		case "ButtonRight":
			PageUpdate(numPage + 1);
			break;
		case "BackButton":
			PvRoomWindowManager.inst.Close();
			break;
		}
		m_ScreenCollider.enabled = false;
	}

	public override void OnBackKey()
	{
		if (!m_isBackKey)
		{
			return;
		}
		// In Join mode the back key returns to the search window; in the other modes it closes the
		// whole PvRoom UI.
		if (m_WindowMode == Mode.Join)
		{
			PvRoomWindowManager.inst.OpenSearchWindow();
		}
		else
		{
			PvRoomWindowManager.inst.Close();
		}
	}

	/// <summary>
	/// Sets up the button for joining and names it "JoinButton" so ClickTask routes it to
	/// ClickJoinButton.
	/// </summary>
	private void InitJoin()
	{
		PvRoomWindowManager inst = PvRoomWindowManager.inst;
		m_JoinButtonLabel.text = inst.m_TextDict[60];
		m_JoinButtonLabel.transform.parent.name = "JoinButton";
		m_CancelButtonLabel.text = inst.m_TextDict[99];
		// A key icon marks rooms whose password is not empty.
		if (m_DetailInfo.password != string.Empty)
		{
			m_KeySprite.gameObject.SetActive(true);
		}
		else
		{
			m_KeySprite.gameObject.SetActive(false);
		}
		m_FieldInButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_FIELD_IN);
		// When inspection_ok is false, the field-in button is hidden and the watch-key icon is
		// shown instead.
		if (!m_DetailInfo.inspection_ok)
		{
			m_WatchKeySprite.gameObject.SetActive(true);
			m_FieldInButtonLabel.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			m_WatchKeySprite.gameObject.SetActive(false);
			m_FieldInButtonLabel.transform.parent.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Renames the shared button to "RemoveButton" so ClickTask routes it to ClickRemove. The
	/// field-in button is always shown in this mode.
	/// </summary>
	private void InitRemove()
	{
		PvRoomWindowManager inst = PvRoomWindowManager.inst;
		m_JoinButtonLabel.text = inst.m_TextDict[59];
		m_JoinButtonLabel.transform.parent.name = "RemoveButton";
		m_FieldInButtonLabel.transform.parent.gameObject.SetActive(true);
		m_FieldInButtonLabel.text = inst.m_TextDict[61];
		m_CancelButtonLabel.text = inst.m_TextDict[98];
		m_KeySprite.gameObject.SetActive(false);
		m_WatchKeySprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides the field-in button but keeps the "JoinButton" name, so the main button still goes
	/// through ClickJoinButton.
	/// </summary>
	private void InitQuickIn()
	{
		PvRoomWindowManager inst = PvRoomWindowManager.inst;
		m_FieldInButtonLabel.transform.parent.gameObject.SetActive(false);
		m_FieldInButtonLabel.text = inst.m_TextDict[61];
		m_JoinButtonLabel.text = inst.m_TextDict[61];
		m_CancelButtonLabel.text = inst.m_TextDict[99];
		m_KeySprite.gameObject.SetActive(false);
		m_WatchKeySprite.gameObject.SetActive(false);
		m_JoinButtonLabel.transform.parent.name = "JoinButton";
	}

	/// <summary>
	/// Rebuilds one bar for every player in a single list. It resets the clip centre to y -50,
	/// turns off any SpringPanel so no scroll animation continues, and scrolls to the top before
	/// adding bars.
	/// </summary>
	private void CreateBar()
	{
		DestroyBar();
		UIPanel uIPanel = m_BarPanel.transform.GetComponent<UIPanel>();
		uIPanel.clipRange = new Vector4(uIPanel.clipRange.x, -50f, uIPanel.clipRange.z, uIPanel.clipRange.w);
		uIPanel.gameObject.transform.localPosition = new Vector3(uIPanel.transform.localPosition.x, 0f);
		SpringPanel springPanel = m_BarPanel.GetComponent<SpringPanel>();
		if ((bool)springPanel)
		{
			springPanel.enabled = false;
		}
		m_BarPanel.ResetPosition();
		m_BarPanel.verticalScrollBar.scrollValue = 0f;
		UIPanel clipPanel = m_BarPanel.gameObject.GetComponent<UIPanel>();
		// The visible vertical band of the clip area, in grid-local coordinates. For example, clip
		// y -50, height 400 and grid y 100 give (-50-200-100, -50+200-100) = (-350, 50). Each bar
		// receives it as ColOffPos.
		Vector2 clipYRange = new Vector2(clipPanel.clipRange.y - clipPanel.clipRange.w / 2f - m_Grid.transform.localPosition.y, clipPanel.clipRange.y + clipPanel.clipRange.w / 2f - m_Grid.transform.localPosition.y);
		int playerIndex = 0;
		while (playerIndex < m_DetailInfo.playerInfoS.Length)
		{
			PvRoomBar bar = CommonApiBase.CreateUi("PvPartyBar", "PvRoomBar", true).GetComponent<PvRoomBar>();
			bar.transform.parent = m_Grid.gameObject.transform;
			Vector3 localPosition = bar.transform.localPosition;
			localPosition.z = -1f;
			bar.transform.localPosition = localPosition;
			// Registers this window as the bar's panel control.
			bar.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			bar.Label.text = m_DetailInfo.playerInfoS[playerIndex].name + "[f7f0ff]Lv." + m_DetailInfo.playerInfoS[playerIndex].base_lv + "[-][font=\"SDM_Icons\"]\ue4dd[/font]" + GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(m_DetailInfo.playerInfoS[playerIndex].feature_no);
			// BarNo is the player's index in playerInfoS.
			bar.BarNo = playerIndex;
			bar.ColOffPos = new Vector2(clipYRange.x, clipYRange.y);
			m_MemberBarList.Add(bar);
			playerIndex++;
			// playerIndex has already been incremented, so -1 selects this bar's player. The guild
			// lookup later replaces the label text set above.
			GuildLabelSet(bar, m_DetailInfo.playerInfoS[playerIndex - 1]);
		}
		m_Grid.Reposition();
	}

	/// <summary>
	/// Bars are detached before Destroy because Unity delays destruction until the end of the
	/// frame. Without detaching, a following Reposition in the same frame would still lay them out.
	/// </summary>
	private void DestroyBar()
	{
		foreach (PvRoomBar memberBar in m_MemberBarList)
		{
			memberBar.transform.parent = null;
			UnityEngine.Object.Destroy(memberBar.gameObject);
		}
		m_MemberBarList.Clear();
	}

	private IEnumerator ClickJoinButton()
	{
		PvRoomWindowManager inst = PvRoomWindowManager.inst;
		bool finishedFlag = false;
		// Fetches the room again by room_uid. A missing room, a finished one, or one with 10
		// seconds or less left (duration + wait) counts as finished; for example, 5 + 4 = 9
		// counts.
		yield return CommonApi.PvpGetRoomDetailStart(delegate(PvpRoomDetailInfo? dst)
		{
			if (!dst.HasValue)
			{
				finishedFlag = true;
				return;
			}
			PvpRoomDetailInfo temp = dst.Value;
			if (temp.finished || 10 >= temp.duration_sec + temp.waitTime_sec)
			{
				finishedFlag = true;
			}
		}, m_DetailInfo.room_uid);
		if (finishedFlag)
		{
			yield return GuildManager.CreateOkWindowTask(inst.m_TextDict[86], inst.m_TextDict[87]);
			m_isBackKey = true;
			PvRoomWindowManager.inst.Close();
			yield break;
		}
		// Password rooms open a modal input window, which is polled each frame until m_isResult
		// becomes true. If the window is destroyed or hidden first, the coroutine ends quietly and
		// ClickTask releases the blocker.
		if (m_DetailInfo.password != string.Empty)
		{
			GameObject passInputObj = CommonApiBase.CreateUi(Module.Get<string>(1190965769u), Module.Get<string>(326235039u));
			PvRoomPassInputWindow passInputWindow = passInputObj.GetComponent<PvRoomPassInputWindow>();
			passInputWindow.Modal();
			bool tmpFlag = passInputWindow.m_isResult;
			while (!tmpFlag)
			{
				if (passInputObj == null || !passInputObj.activeSelf)
				{
					yield break;
				}
				yield return null;
				tmpFlag = passInputWindow.m_isResult;
			}
			// The text is read before DestroyImmediate and compared with the password held in
			// m_DetailInfo.
			string tmpPass = passInputWindow.m_Input.label.text;
			UnityEngine.Object.DestroyImmediate(passInputObj);
			if (m_DetailInfo.password != tmpPass)
			{
				GameObject okWindowObj = CommonApiBase.CreateUi(Module.Get<string>(3801310531u), Module.Get<string>(1039009025u));
				OKWindow okWindowCom = okWindowObj.AddComponent<OKWindow>();
				okWindowCom.SetText(inst.m_TextDict[75], inst.m_TextDict[85]);
				okWindowCom.SetModal();
				// The back key is disabled while the wrong-password dialog is up and enabled again
				// after it closes.
				m_isBackKey = false;
				while (okWindowObj.activeSelf)
				{
					yield return null;
				}
				UnityEngine.Object.Destroy(okWindowObj);
				m_isBackKey = true;
				yield break;
			}
		}
		if (FieldVsRuleExtension.IsGvG(m_DetailInfo.rule))
		{
			bool guildTeamFull = false;
			// For GvG, PvController reports whether the player's guild already fills its member
			// count; if so, the window closes after an OK dialog.
			yield return PvController.IsGuildMemberJoinCount(delegate(bool res)
			{
				guildTeamFull = res;
			}, m_DetailInfo);
			if (guildTeamFull)
			{
				yield return GuildManager.CreateOkWindowTask(inst.m_TextDict[86], inst.m_TextDict[88]);
				m_isBackKey = true;
				PvRoomWindowManager.inst.Close();
				yield break;
			}
		}
		// Starts as Timeout, so a callback that never runs is handled as a failure.
		ServerApiResult result = ServerApiResult.Timeout;
		yield return CommonApi.PvpReserveStart(delegate(ServerApiResult obj)
		{
			result = obj;
		}, m_RoomID);
		if (result != ServerApiResult.Success)
		{
			GameObject okWindowObj2 = CommonApiBase.CreateUi(Module.Get<string>(3115240240u), Module.Get<string>(3436975689u));
			OKWindow okWindowCom2 = okWindowObj2.AddComponent<OKWindow>();
			okWindowCom2.SetModal();
			okWindowCom2.SetText(inst.m_TextDict[75], inst.m_TextDict[76]);
			while (okWindowObj2.activeSelf)
			{
				yield return null;
			}
			UnityEngine.Object.Destroy(okWindowObj2);
			m_isBackKey = true;
			yield break;
		}
		// After a successful reservation, a timer is created from the snapshot's wait time and
		// room_uid.
		PvRoomWindowManager.inst.TimeManagerCreate(m_DetailInfo.waitTime_sec, m_DetailInfo.room_uid);
		GameObject yesNoObj = CommonApiBase.CreateUi(Module.Get<string>(3018954045u), Module.Get<string>(4120399465u));
		YesNoWindow yesNoWindow = yesNoObj.AddComponent<YesNoWindow>();
		yesNoWindow.SetModal();
		yesNoWindow.SetText(inst.m_TextDict[75], inst.m_TextDict[82]);
		yesNoWindow.SetButtonText(inst.m_TextDict[101], inst.m_TextDict[102]);
		while (yesNoObj.activeSelf)
		{
			yield return null;
		}
		// Yes stores the current channel field as the last entered field, enters the room's map
		// and closes. No only closes; the reservation made above is not cancelled here.
		bool tmpRes = yesNoWindow.m_result;
		UnityEngine.Object.Destroy(yesNoObj);
		if (tmpRes)
		{
			NetManager.inst.LastEnteredFieldNo = NetManager.inst.channelFieldNo;
			CommonApi.PvpEnterMap(m_RoomID);
			PvRoomWindowManager.inst.Close();
		}
		else
		{
			PvRoomWindowManager.inst.Close();
		}
		m_ScreenCollider.enabled = false;
		m_isBackKey = true;
	}

	private void SetInfo()
	{
		PvRoomWindowManager inst = PvRoomWindowManager.inst;
		// Player reincarnation count and the rule and field records are looked up once for the
		// label and join checks below.
		bool isGvG = FieldVsRuleExtension.IsGvG(m_DetailInfo.rule);
		int reincarnationCount = PlayerController.inst.playerStatus.reincarnationCount;
		PvRuleElement pvRuleElement = GlobalResources.GLOBAL_RESOURCES.pvRuleData.find(m_DetailInfo.any_master_id);
		FieldElement fieldElement = GlobalResources.GLOBAL_RESOURCES.fieldData.find(m_DetailInfo.map_no);
		// A positive wait time starts Wait mode. Otherwise Play mode counts duration + wait, the
		// same choice GetTime makes on each resync.
		if (m_DetailInfo.waitTime_sec > 0)
		{
			m_TimeCountMode = TimeCountMode.Wait;
			m_Time = m_DetailInfo.waitTime_sec;
		}
		else
		{
			m_TimeCountMode = TimeCountMode.Play;
			m_Time = m_DetailInfo.duration_sec + m_DetailInfo.waitTime_sec;
		}
		m_FieldNameLabel.text = string.Format(Module.Get<string>(1841353957u), inst.m_TextDict[68], fieldElement.field_jname);
		m_ruleNameLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_RULE), pvRuleElement.jpName);
		// The title shows the room name when one is set, and the rule's name otherwise.
		if (!string.IsNullOrEmpty(m_DetailInfo.roomName))
		{
			m_LeftTitleLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_NAME), m_DetailInfo.roomName);
		}
		else
		{
			m_LeftTitleLabel.text = pvRuleElement.jpName;
		}
		string teamName;
		string teamTypeDesc;
		// Team type A or B gets its own name and description text; any other type uses the default
		// pair.
		if (m_DetailInfo.TeamType == PvRuleElement.TeamType.A)
		{
			teamName = inst.m_TextDict[45];
			teamTypeDesc = inst.m_TextDict[71];
		}
		else if (m_DetailInfo.TeamType == PvRuleElement.TeamType.B)
		{
			teamName = inst.m_TextDict[46];
			teamTypeDesc = inst.m_TextDict[72];
		}
		else
		{
			teamName = inst.m_TextDict[44];
			teamTypeDesc = inst.m_TextDict[70];
		}
		m_TeamTypeNameLabel.text = string.Format(Module.Get<string>(3659722261u), inst.m_TextDict[69], teamName);
		m_TeamTypeDescLabel.text = teamTypeDesc;
		// The description has three parts: a header with a separator, the rule-specific settings
		// from SetDescRuleSetting, then a second header with the rule's own description.
		string desc = inst.m_TextDict[62] + Module.Get<string>(526549487u);
		desc += SetDescRuleSetting();
		desc = desc + inst.m_TextDict[63] + Module.Get<string>(526549487u) + pvRuleElement.jpDesc;
		m_DescPanel.DescText = desc;
		// Same hours/minutes/seconds split as Update, so the first frame's label matches the
		// countdown.
		int totalSeconds = Mathf.FloorToInt(m_Time);
		int num2 = totalSeconds % 60;
		int num3 = (totalSeconds - num2) / 60 % 60;
		int num4 = totalSeconds / 3600;
		if (m_TimeCountMode == TimeCountMode.Wait)
		{
			m_TimeLabel.text = string.Format(Module.Get<string>(3386228775u), inst.m_TextDict[57], num4, num3, num2);
		}
		else
		{
			m_TimeLabel.text = string.Format(Module.Get<string>(1334920624u), StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_PLAY_TIME), num4, num3, num2);
		}
		m_LevelLimitLabel.text = string.Format(Module.Get<string>(3032247227u), StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_LEVEL_LIMIT), Module.Get<string>(1702598759u), m_DetailInfo.limit_lv_min, m_DetailInfo.limit_lv_max);
		// GvG rooms always show a capacity of 200; other rooms show maximum_join.
		int num6 = isGvG ? 200 : m_DetailInfo.maximum_join;
		m_PersonNumLabel.text = string.Format(Module.Get<string>(4194013954u), inst.m_TextDict[56], m_DetailInfo.playerInfoS.Length, num6);
		if (m_PageLabel != null)
		{
			m_PageLabel.text = string.Concat(numPage, "/", pageMax);
		}
		if (m_PageInputLabel != null)
		{
			m_PageInputLabel.text = numPage.ToString();
		}
		// In Remove and QuickIn modes the button is always enabled. In Join mode it is disabled
		// when the player's reincarnation count or level is outside the room limits, when the
		// player is in a party, or in GvG when the guild name is empty. Otherwise it is enabled
		// only if isPvpRoomJoinable passes and fewer than 200 players are in the room.
		if (m_WindowMode != Mode.Join)
		{
			m_JoinButtonLabel.color = Color.white;
			m_JoinButtonSprite.color = Color.white;
			m_JoinCollider.enabled = true;
		}
		else if (reincarnationCount < m_DetailInfo.limit_reincarnation_count_min || reincarnationCount > m_DetailInfo.limit_reincarnation_count_max || inst.PlayerLevel < m_DetailInfo.limit_lv_min || inst.PlayerLevel > m_DetailInfo.limit_lv_max)
		{
			m_JoinButtonLabel.color = Color.gray;
			m_JoinButtonSprite.color = Color.black;
			m_JoinCollider.enabled = false;
		}
		else if (PartyManager.inst.IsPartyAffiliation() || (isGvG && PlayerController.inst.guildName == string.Empty))
		{
			m_JoinButtonLabel.color = Color.gray;
			m_JoinButtonSprite.color = Color.black;
			m_JoinCollider.enabled = false;
		}
		else if (isPvpRoomJoinable() && m_DetailInfo.playerInfoS.Length < 200)
		{
			m_JoinButtonLabel.color = Color.white;
			m_JoinButtonSprite.color = Color.white;
			m_JoinCollider.enabled = true;
		}
		else
		{
			m_JoinButtonLabel.color = Color.gray;
			m_JoinButtonSprite.color = Color.black;
			m_JoinCollider.enabled = false;
		}
	}

	/// <summary>
	/// GvG rooms return true here; their caps are checked by SetInfo's 200-player test and, on
	/// join, by PvController. Rooms without teams need playerInfoS.Length below maximum_join. Team
	/// rooms check the team whose search number equals search_no. If neither matches, the result is
	/// true when either team's search number is 0, and false otherwise.
	/// </summary>
	private bool isPvpRoomJoinable()
	{
		bool result = true;
		if (!FieldVsRuleExtension.IsGvG(m_DetailInfo.rule))
		{
			if (m_DetailInfo.TeamType == PvRuleElement.TeamType.None)
			{
				result = m_DetailInfo.playerInfoS.Length < m_DetailInfo.maximum_join;
			}
			else if (m_DetailInfo.team1_search_no == m_DetailInfo.search_no)
			{
				result = isPvpTeamJoinable(1);
			}
			else if (m_DetailInfo.team2_search_no == m_DetailInfo.search_no)
			{
				result = isPvpTeamJoinable(2);
			}
			else if (m_DetailInfo.team1_search_no == 0L || m_DetailInfo.team2_search_no == 0L)
			{
				result = true;
			}
			else
			{
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// Each team gets half of maximum_join, rounded down by integer division. For example,
	/// maximum_join 9 gives 4, so a team with 4 members is full.
	/// </summary>
	private bool isPvpTeamJoinable(int _team_idx)
	{
		int teamMemberCount = 0;
		int teamCapacity = m_DetailInfo.maximum_join / 2;
		for (int i = 0; i < m_DetailInfo.playerInfoS.Length; i++)
		{
			if ((int)m_DetailInfo.playerInfoS[i].team_type == _team_idx)
			{
				teamMemberCount++;
			}
		}
		return teamMemberCount < teamCapacity;
	}

	/// <summary>
	/// Builds the rule-settings part of the description. Time is shown in whole minutes through
	/// integer division (150 seconds shows as 2), and some rules also append rule_option. Any rule
	/// not listed returns an empty string.
	/// </summary>
	private string SetDescRuleSetting()
	{
		string text = string.Empty;
		PvRoomWindowManager inst = PvRoomWindowManager.inst;
		FieldVsRule rule = m_DetailInfo.rule;
		string text2;
		switch (rule)
		{
		case FieldVsRule.arenaOpenBasic:
		case FieldVsRule.arenaComBasic:
			text2 = text;
			text = text2 + inst.m_TextDict[64] + Module.Get<string>(4097245284u) + m_DetailInfo.duration_sec / 60 + inst.m_TextDict[66];
			text += Module.Get<string>(3882410139u);
			text += Module.Get<string>(2839202155u);
			text += Module.Get<string>(3238958533u);
			break;
		case FieldVsRule.arenaOpenLessKO:
		case FieldVsRule.arenaComLessKO:
			text2 = text;
			text = text2 + inst.m_TextDict[64] + Module.Get<string>(4097245284u) + m_DetailInfo.duration_sec / 60 + inst.m_TextDict[66];
			text += Module.Get<string>(1975004718u);
			text2 = text;
			text = text2 + inst.m_TextDict[65] + Module.Get<string>(377303431u) + m_DetailInfo.rule_option + inst.m_TextDict[67];
			text += Module.Get<string>(2839202155u);
			text += Module.Get<string>(1975004718u);
			text += Module.Get<string>(3238958533u);
			break;
		case FieldVsRule.slotsOpenFortune:
			text2 = text;
			text = text2 + inst.m_TextDict[64] + Module.Get<string>(4097245284u) + m_DetailInfo.duration_sec / 60 + inst.m_TextDict[66];
			text += Module.Get<string>(3882410139u);
			text2 = text;
			text = text2 + inst.m_TextDict[65] + Module.Get<string>(4097245284u) + m_DetailInfo.rule_option + inst.m_TextDict[67];
			text += Module.Get<string>(1975004718u);
			text += Module.Get<string>(3238958533u);
			break;
		case FieldVsRule.arenaOpen:
		case FieldVsRule.arenaCom:
		case FieldVsRule.tdmGvgFort:
		case FieldVsRule.tdmGvgFortRelay:
			text2 = text;
			text = text2 + inst.m_TextDict[64] + Module.Get<string>(2547496306u) + m_DetailInfo.duration_sec / 60 + inst.m_TextDict[66];
			text2 = text;
			text = text2 + inst.m_TextDict[65] + Module.Get<string>(1608236598u) + m_DetailInfo.rule_option + inst.m_TextDict[67];
			text += Module.Get<string>(1975004718u);
			text += Module.Get<string>(3238958533u);
			break;
		case FieldVsRule.carGvgFort:
		case FieldVsRule.carGvgFortRelay:
			text2 = text;
			text = text2 + inst.m_TextDict[64] + Module.Get<string>(2547496306u) + m_DetailInfo.duration_sec / 60 + inst.m_TextDict[66];
			text += Module.Get<string>(1975004718u);
			text += Module.Get<string>(3238958533u);
			break;
		}
		return text;
	}

	/// <summary>
	/// Asks for confirmation first; answering no returns without contacting the server.
	/// </summary>
	private IEnumerator ClickRemove()
	{
		PvRoomWindowManager inst = PvRoomWindowManager.inst;
		GameObject yesNoObj = CommonApiBase.CreateUi(Module.Get<string>(3801310531u), Module.Get<string>(2854931247u));
		YesNoWindow yesNoWindow = yesNoObj.AddComponent<YesNoWindow>();
		yesNoWindow.SetModal();
		yesNoWindow.SetText(inst.m_TextDict[77], inst.m_TextDict[80]);
		yesNoWindow.SetButtonText(inst.m_TextDict[81], inst.m_TextDict[99]);
		while (yesNoObj.activeSelf)
		{
			yield return null;
		}
		bool tmpRes = yesNoWindow.m_result;
		UnityEngine.Object.Destroy(yesNoObj);
		if (!tmpRes)
		{
			m_isBackKey = true;
			yield break;
		}
		// Holds Success until the cancel call's callback overwrites it with the server's result.
		ServerApiResult result = ServerApiResult.Success;
		yield return CommonApi.PvpCancelStart(delegate(ServerApiResult obj)
		{
			result = obj;
		}, m_RoomID);
		if (result != ServerApiResult.Success)
		{
			GameObject okWindowObj = CommonApiBase.CreateUi(Module.Get<string>(1190965769u), Module.Get<string>(2068003013u));
			OKWindow okWindowCom = okWindowObj.AddComponent<OKWindow>();
			okWindowCom.SetModal();
			okWindowCom.SetText(inst.m_TextDict[77], inst.m_TextDict[78]);
			while (okWindowObj.activeSelf)
			{
				yield return null;
			}
			UnityEngine.Object.Destroy(okWindowObj);
			m_isBackKey = true;
		}
		else
		{
			// On success, any running start timer is destroyed before the confirmation dialog, and
			// the window closes after it.
			if (PvStartTimer.inst)
			{
				PvStartTimer.inst.Destroy();
			}
			GameObject okWindowObj2 = CommonApiBase.CreateUi(Module.Get<string>(2852783885u), Module.Get<string>(1039009025u));
			OKWindow okWindowCom2 = okWindowObj2.AddComponent<OKWindow>();
			okWindowCom2.SetModal();
			okWindowCom2.SetText(inst.m_TextDict[77], inst.m_TextDict[79]);
			while (okWindowObj2.activeSelf)
			{
				yield return null;
			}
			UnityEngine.Object.Destroy(okWindowObj2);
			m_isBackKey = true;
			PvRoomWindowManager.inst.Close();
		}
	}

	/// <summary>
	/// Fetches the room again to check it still exists. In Join and QuickIn modes it then checks
	/// the password, asks for confirmation, reserves and creates the timer before entering. In
	/// Remove mode it goes straight to entering the map.
	/// </summary>
	private IEnumerator ClickFieldIn()
	{
		m_isBackKey = true;
		PvRoomWindowManager inst = PvRoomWindowManager.inst;
		PvpRoomDetailInfo? info = null;
		yield return CommonApi.PvpGetRoomDetailStart(delegate(PvpRoomDetailInfo? obj)
		{
			info = obj;
		}, m_RoomID);
		if (!info.HasValue)
		{
			GameObject okWindowObj = CommonApiBase.CreateUi(Module.Get<string>(3801310531u), Module.Get<string>(1039009025u));
			OKWindow okWindowCom = okWindowObj.AddComponent<OKWindow>();
			okWindowCom.SetModal();
			okWindowCom.SetText(inst.m_TextDict[75], inst.m_TextDict[86]);
			while (okWindowObj.activeSelf)
			{
				yield return null;
			}
			UnityEngine.Object.Destroy(okWindowObj);
			m_isBackKey = true;
			yield break;
		}
		if (m_WindowMode == Mode.Join || m_WindowMode == Mode.QuickIn)
		{
			if (m_DetailInfo.password != string.Empty)
			{
				GameObject passInputObj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.Get<string>(2203996786u));
				PvRoomPassInputWindow passInputWindow = passInputObj.GetComponent<PvRoomPassInputWindow>();
				passInputWindow.Modal();
				// Unlike ClickJoinButton, this waits for the password window to hide and then
				// reads m_isResult; false means the player cancelled.
				while (passInputObj.activeSelf)
				{
					yield return null;
				}
				bool tmpFlag = passInputWindow.m_isResult;
				string tmpPass = passInputWindow.m_Input.label.text;
				UnityEngine.Object.DestroyImmediate(passInputObj);
				if (!tmpFlag)
				{
					m_isBackKey = true;
					yield break;
				}
				if (m_DetailInfo.password != tmpPass)
				{
					GameObject okWindowObj2 = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.Get<string>(3436975689u));
					OKWindow okWindowCom2 = okWindowObj2.AddComponent<OKWindow>();
					okWindowCom2.SetModal();
					okWindowCom2.SetText(inst.m_TextDict[75], inst.m_TextDict[85]);
					while (okWindowObj2.activeSelf)
					{
						yield return null;
					}
					UnityEngine.Object.Destroy(okWindowObj2);
					m_isBackKey = true;
					yield break;
				}
			}
			GameObject yesNoObj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.Get<string>(2854931247u));
			YesNoWindow yesNoWindow = yesNoObj.AddComponent<YesNoWindow>();
			yesNoWindow.SetModal();
			yesNoWindow.SetText(StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_FIELD_IN_TITLE), StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_FIELD_IN_CONFIRM));
			yesNoWindow.SetButtonText(inst.m_TextDict[101], inst.m_TextDict[102]);
			while (yesNoObj.activeSelf)
			{
				yield return null;
			}
			bool flag = yesNoWindow.m_result;
			UnityEngine.Object.Destroy(yesNoObj);
			if (!flag)
			{
				m_isBackKey = true;
				yield break;
			}
			// Holds Success until the reserve callback overwrites it with the server's result.
			ServerApiResult result = ServerApiResult.Success;
			yield return CommonApi.PvpReserveStart(delegate(ServerApiResult obj)
			{
				result = obj;
			}, m_RoomID);
			if (result != ServerApiResult.Success)
			{
				GameObject okWindowObj3 = CommonApiBase.CreateUi(Module.Get<string>(1190965769u), Module.Get<string>(3764460412u));
				OKWindow okWindowCom3 = okWindowObj3.AddComponent<OKWindow>();
				okWindowCom3.SetModal();
				okWindowCom3.SetText(inst.m_TextDict[73], inst.m_TextDict[74]);
				while (okWindowObj3.activeSelf)
				{
					yield return null;
				}
				UnityEngine.Object.Destroy(okWindowObj3);
				m_isBackKey = true;
				yield break;
			}
			PvRoomWindowManager.inst.TimeManagerCreate(m_DetailInfo.waitTime_sec, m_DetailInfo.room_uid);
		}
		// Enters by room_uid from the snapshot, after recording the current channel field as the
		// last entered field.
		NetManager.inst.LastEnteredFieldNo = NetManager.inst.channelFieldNo;
		CommonApi.PvpEnterMap(m_DetailInfo.room_uid);
		PvRoomWindowManager.inst.Close();
		m_ScreenCollider.enabled = false;
		m_isBackKey = true;
	}

	/// <summary>
	/// Used by Init before the fetch, so a failed fetch leaves these labels and the member list
	/// empty.
	/// </summary>
	private void ResetInfo()
	{
		m_LeftTitleLabel.text = string.Empty;
		m_DescPanel.DescText = string.Empty;
		m_PersonNumLabel.text = string.Empty;
		DestroyBar();
	}

	private Coroutine GuildLabelSet(PvRoomBar bar, PvpRoomPalyerInfo playerInfo)
	{
		return StartCoroutine(guildLabelSet(bar, playerInfo));
	}

	/// <summary>
	/// Requests the player's profile, then polls once per frame for a reply. The handler keeps only
	/// GetCharacterProfileRespons packets whose character_no matches this player, so replies meant
	/// for other bars are ignored. Once the reply arrives it unsubscribes and rewrites the bar with
	/// the guild name on its own first line.
	/// </summary>
	private IEnumerator guildLabelSet(PvRoomBar bar, PvpRoomPalyerInfo playerInfo)
	{
		GetCharacterProfileRespons res = null;
		PacketRecieveHandler handler = delegate(PacketType packetType, ResponsePacket packet)
		{
			if (packet is GetCharacterProfileRespons && ((GetCharacterProfileRespons)packet).info.character_no == playerInfo.character_no)
			{
				res = (GetCharacterProfileRespons)packet;
			}
		};
		NetManager.inst.SendPacket(new GetCharacterProfileRequest(playerInfo.character_no), true);
		NetManager.inst.packetRecieveEvent += handler;
		while (true)
		{
			if (res != null)
			{
				NetManager.inst.packetRecieveEvent -= handler;
				string guildName = res.info.guild_name;
				bar.Label.text = guildName + "[-]\n" + playerInfo.name + "[f7f0ff]Lv." + playerInfo.base_lv + "[-]" + GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(playerInfo.feature_no);
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Switches to the GvG layout: hides the team description, creates the paging controls, and
	/// moves the grid, scroll bar and clip area higher (clip centre y 70, height 400).
	/// </summary>
	private void GvgWindowSet()
	{
		m_TeamTypeDescLabel.gameObject.SetActive(false);
		m_PageButtonObj = CommonApiBase.CreateUi(Module.Get<string>(2216939040u), Module.Get<string>(2770813125u));
		Transform transform = base.transform.Find("DescFrame/DescFrame_SINGLE");
		transform.localPosition = new Vector3(transform.localPosition.x, 70f, transform.localPosition.z);
		transform.localScale = new Vector3(transform.localScale.x, 400f, transform.localScale.z);
		m_Grid.transform.localPosition = new Vector3(260f, 220f, 0f);
		m_BarPanel.verticalScrollBar.transform.localPosition = new Vector3(530f, 270f, 0f);
		m_BarPanel.verticalScrollBar.transform.Find("Background").localScale = new Vector3(30f, 400f, 1f);
		UIPanel uIPanel = m_BarPanel.panel;
		uIPanel.clipRange = new Vector4(uIPanel.clipRange.x, 70f, uIPanel.clipRange.z, 400f);
		m_TeamTypeDescFrame.gameObject.SetActive(false);
		// Only children with a collider are wired. "FieldInButton" supplies the page label and
		// still gets click routing; "pageInput" supplies the input field and skips it through
		// continue; any other such child just gets click routing.
		foreach (Transform item in m_PageButtonObj.transform)
		{
			if (item.GetComponent<Collider>() != null)
			{
				if (item.name == "FieldInButton")
				{
					m_PageLabel = item.GetComponent<UILabel>();
				}
				else if (item.name == "pageInput")
				{
					m_PageInputLabel = item.GetComponent<UIInput>();
					continue;
				}
				item.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			}
		}
		// pageMax is the ceiling of players/10 with a minimum of 1. For example, 23 players give 2
		// + 1 = 3 pages, and 0 players give 0, raised to 1.
		numPage = 1;
		int num = m_DetailInfo.playerInfoS.Length;
		pageMax = num / maxBarCount;
		if (num % maxBarCount > 0)
		{
			pageMax++;
		}
		if (pageMax == 0)
		{
			pageMax++;
		}
	}

	/// <summary>
	/// Restores the single-list layout with a fixed clip (centre 260,-50, size 500x400) and
	/// destroys any paging controls left from an earlier GvG room.
	/// </summary>
	private void NormalWindowSet()
	{
		m_TeamTypeDescLabel.gameObject.SetActive(true);
		Transform transform = base.transform.Find("DescFrame/DescFrame_SINGLE");
		transform.localPosition = new Vector3(transform.localPosition.x, -50f, transform.localPosition.z);
		transform.localScale = new Vector3(transform.localScale.x, 400f);
		m_Grid.transform.localPosition = new Vector3(260f, 100f, 0f);
		if (m_PageButtonObj != null)
		{
			UnityEngine.Object.Destroy(m_PageButtonObj);
		}
		m_BarPanel.verticalScrollBar.transform.localPosition = new Vector3(530f, 150f, 0f);
		m_BarPanel.verticalScrollBar.transform.Find("Background").localScale = new Vector3(30f, 400f, 1f);
		UIPanel uIPanel = m_BarPanel.panel;
		uIPanel.clipRange = new Vector4(260f, -50f, 500f, 400f);
		m_TeamTypeDescFrame.gameObject.SetActive(true);
	}

	/// <summary>
	/// Builds up to ten bars for one GvG page. BarNo keeps the player's overall index, not the
	/// position on the page.
	/// </summary>
	private void CreateBar(int page)
	{
		DestroyBar();
		UIPanel uIPanel = m_BarPanel.transform.GetComponent<UIPanel>();
		uIPanel.clipRange = new Vector4(uIPanel.clipRange.x, 70f, uIPanel.clipRange.z, 400f);
		uIPanel.gameObject.transform.localPosition = new Vector3(uIPanel.transform.localPosition.x, 0f);
		SpringPanel springPanel = m_BarPanel.GetComponent<SpringPanel>();
		if ((bool)springPanel)
		{
			springPanel.enabled = false;
		}
		m_BarPanel.ResetPosition();
		m_BarPanel.verticalScrollBar.scrollValue = 0f;
		UIPanel clipPanel = m_BarPanel.gameObject.GetComponent<UIPanel>();
		Vector2 clipYRange = new Vector2(clipPanel.clipRange.y - clipPanel.clipRange.w / 2f - m_Grid.transform.localPosition.y, clipPanel.clipRange.y + clipPanel.clipRange.w / 2f - m_Grid.transform.localPosition.y);
		// For example, 23 players on page 3 give firstIndex 20 and barCount 3, so indices 20 to 22
		// are shown.
		int firstIndex = (page - 1) * 10;
		int barCount = m_DetailInfo.playerInfoS.Length - firstIndex;
		if (barCount > 10)
		{
			barCount = 10;
		}
		for (int i = firstIndex; i < firstIndex + barCount; i++)
		{
			PvRoomBar bar = CommonApiBase.CreateUi("DefPartyBar", "PvRoomBar", true).GetComponent<PvRoomBar>();
			bar.transform.parent = m_Grid.gameObject.transform;
			bar.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			bar.Label.text = m_DetailInfo.playerInfoS[i].name + "[f7f0ff]Lv." + m_DetailInfo.playerInfoS[i].base_lv + "[-][font=\"SDM_Icons\"]\ue4dd[/font]" + GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(m_DetailInfo.playerInfoS[i].feature_no);
			bar.BarNo = i;
			bar.ColOffPos = new Vector2(clipYRange.x, clipYRange.y);
			m_MemberBarList.Add(bar);
			GuildLabelSet(bar, m_DetailInfo.playerInfoS[i]);
		}
		m_Grid.Reposition();
	}

	/// <summary>
	/// Wraps the page number. With pageMax above 1, a page past the end goes to 1 and a page below
	/// 1 goes to pageMax; for example, with pageMax 3, page 4 becomes 1 and page 0 becomes 3. With
	/// pageMax 1, the page is set to 0, then raised to pageMax. It then rebuilds the bars and
	/// updates both page labels, which exist only in the GvG layout.
	/// </summary>
	private void PageUpdate(int in_page)
	{
		int page = 0;
		if (pageMax > 1)
		{
			page = in_page;
			if (page > pageMax)
			{
				page = 1;
			}
		}
		if (page < 1)
		{
			page = pageMax;
		}
		numPage = page;
		CreateBar(numPage);
		m_PageLabel.text = string.Concat(numPage, "/", pageMax);
		m_PageInputLabel.text = numPage.ToString();
	}

	public override void OnChildSubmit(GameObject component)
	{
		if (component.name == "pageInput")
		{
			SubmitTask();
		}
	}

	/// <summary>
	/// Typed page numbers are clamped instead of wrapped: 7 with pageMax 3 becomes 3, and 0 becomes
	/// 1. Text that does not parse resets to page 1.
	/// </summary>
	private void SubmitTask()
	{
		int result;
		if (int.TryParse(m_PageInputLabel.text, out result))
		{
			if (result > pageMax)
			{
				result = pageMax;
			}
			else if (result < 1)
			{
				result = 1;
			}
			numPage = result;
			PageUpdate(numPage);
		}
		else
		{
			numPage = 1;
			m_PageLabel.text = string.Concat(numPage, "/", pageMax);
			m_PageInputLabel.text = numPage.ToString();
			PageUpdate(numPage);
		}
	}

	/// <summary>
	/// Called from Awake, before any bars exist; Init later replaces the targets through SetParts.
	/// </summary>
	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.ButtonCenter, base.gameObject);
	}

	/// <summary>
	/// Order of focus targets: description panel parts, the join and back buttons, each member bar,
	/// the paging controls when they exist, then the field-in button.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		list.AddRange(m_DescPanel.GetFocusObjList());
		list.Add(m_JoinButtonLabel.transform.parent.gameObject);
		list.Add(m_BackButtonLabel.transform.parent.gameObject);
		foreach (PvRoomBar memberBar in m_MemberBarList)
		{
			list.Add(memberBar.gameObject);
		}
		if (m_PageButtonObj != null)
		{
			list.Add(m_PageButtonObj.transform.Find("ButtonRight").gameObject);
			list.Add(m_PageButtonObj.transform.Find("pageInput").gameObject);
			list.Add(m_PageButtonObj.transform.Find("FieldInButton").gameObject);
		}
		list.Add(m_FieldInButtonLabel.transform.parent.gameObject);
		return list;
	}
}
