/*
 * Runs a portrait-layout chat panel that moves between three states: a friend list (Top), a
 * whisper log for one friend (WhisperLog), and the full log (AllLog). Awake builds the
 * fixed-message bars and labels, and Start connects ChatDatas, the friend list, the drag control
 * and the buttons to handlers. Those handlers switch windowType and show or hide buttons with
 * ActiveWithTween. Free-text sends go through remarkWindow, and preset lines go through
 * fixedChatManager, which has a cooldown: bars are greyed after a send and turned white again from
 * Update once remark_enabled returns. Child clicks reach OnChildClick by GameObject name through
 * UiComponentControl components that point back at this panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PortraitChatWindow : UiPanelControl
{
	[SerializeField]
	private PortraitChatFriendList _friendListWindow;
	[SerializeField]
	private PortraitChatLogWindow _chatLogTextWindow;
	[SerializeField]
	private PortraitControlPad _controlPad;
	[SerializeField]
	private GameObject _visibleRoot;
	[SerializeField]
	private GameObject _friendListTitle;
	[SerializeField]
	private GameObject _logWindowTitle;
	[SerializeField]
	private GameObject _speechButton;
	[SerializeField]
	private GameObject _closeButton;
	[SerializeField]
	private GameObject _backButton;
	[SerializeField]
	private UILabel _sayListLabel;
	[SerializeField]
	private UILabel _speechLabel;
	[SerializeField]
	private UILabel _fixedListLabel;
	[SerializeField]
	private UILabel _dispListLabel;
	[SerializeField]
	private UILabel _friendListTitleLabel;
	[SerializeField]
	private UILabel _logWindowTitleLabel;
	[SerializeField]
	private LogWindowDragControl _dragControl;
	[SerializeField]
	private List<PortraitChatDispButton> _dispButtons;
	[SerializeField]
	private List<PortraitChatSayButton> _sayButtons;
	[SerializeField]
	private SwitchButton _sayListButton;
	[SerializeField]
	private SwitchButton _dispListButton;
	[SerializeField]
	private SwitchButton _fixedListButton;

	[SerializeField]
	private ScrollBarPanel_lambda _fixedBarRootOne;
	[SerializeField]
	private ScrollBarPanel_lambda _fixedBarRootTwo;
	[SerializeField]
	private ScrollBarPanel_lambda _fixedBarRootThree;
	/// <summary>
	/// Lazily built cache for GetChatType, shared by all instances because it is static. It is
	/// filled on the first non-null call.
	/// </summary>
	private static Dictionary<string, int> keys;
	/// <summary>
	/// Filled once in Awake from the three fixed-message data sets, each matching the
	/// ScrollBarPanel_lambda root of the same ordinal. SetFixedMessageColor walks these lists.
	/// </summary>
	private List<FixedChatBar> _fixedBarListOne = new List<FixedChatBar>();
	private List<FixedChatBar> _fixedBarListTwo = new List<FixedChatBar>();
	private List<FixedChatBar> _fixedBarListThree = new List<FixedChatBar>();
	private RemarkWindow _remarkWindow = new RemarkWindow();
	private FixedChatManager _fixedChatManager = new FixedChatManager();

	/// <summary>
	/// Base scale for sayListLabel. UpdateChatSayType applies it directly, or multiplied by 0.8
	/// (giving 20,20,0) for TWITTER.
	/// </summary>
	protected static readonly Vector3 listButtonLabelScale = new Vector3(25f,25f,0f);

	//----------------------------------------------------------------------------------------------------
	#region プロパティ

	private ChatDatas chatDatas
	{
		get { return GameSystem.inst.chatDatas; }
	}

	protected virtual PortraitChatFriendList friendListWindow
	{
		get { return _friendListWindow; }
	}
	protected virtual PortraitChatLogWindow chatLogTextWindow
	{
		get { return _chatLogTextWindow; }
	}
	public virtual PortraitControlPad controlPad
	{
		get { return _controlPad; }
	}
	public GameObject visibleRoot
	{
		get { return _visibleRoot; }
	}
	protected GameObject friendListTitle
	{
		get { return _friendListTitle; }
	}
	protected GameObject logWindowTitle
	{
		get { return _logWindowTitle; }
	}
	protected GameObject speechButton
	{
		get { return _speechButton; }
	}
	protected GameObject closeButton
	{
		get { return _closeButton; }
	}
	protected GameObject backButton
	{
		get { return _backButton; }
	}
	protected UILabel sayListLabel
	{
		get { return _sayListLabel; }
	}
	protected UILabel speechLabel
	{
		get { return _speechLabel; }
	}
	protected UILabel fixedListLabel
	{
		get { return _fixedListLabel; }
	}
	protected UILabel dispListLabel
	{
		get { return _dispListLabel; }
	}
	protected UILabel friendListTitleLabel
	{
		get { return _friendListTitleLabel; }
	}
	protected UILabel logWindowTitleLabel
	{
		get { return _logWindowTitleLabel; }
	}
	protected LogWindowDragControl dragControl
	{
		get { return _dragControl; }
	}
	protected List<PortraitChatDispButton> dispButtons
	{
		get { return _dispButtons; }
	}
	protected List<PortraitChatSayButton> sayButtons
	{
		get { return _sayButtons; }
	}
	protected SwitchButton sayListButton
	{
		get { return _sayListButton; }
	}
	protected SwitchButton dispListButton
	{
		get { return _dispListButton; }
	}
	protected SwitchButton fixedListButton
	{
		get { return _fixedListButton; }
	}
	protected ScrollBarPanel_lambda fixedBarRootOne
	{
		get { return _fixedBarRootOne; }
	}
	protected ScrollBarPanel_lambda fixedBarRootTwo
	{
		get { return _fixedBarRootTwo; }
	}
	protected ScrollBarPanel_lambda fixedBarRootThree
	{
		get { return _fixedBarRootThree; }
	}
	protected List<FixedChatBar> fixedBarListOne
	{
		get { return _fixedBarListOne; }
	}
	protected List<FixedChatBar> fixedBarListTwo
	{
		get { return _fixedBarListTwo; }
	}
	protected List<FixedChatBar> fixedBarListThree
	{
		get { return _fixedBarListThree; }
	}

	/// <summary>
	/// Starts at Top, the enum's default value. Most handlers check it first, so each transition
	/// can only happen from the expected state.
	/// </summary>
	protected WindowType windowType { get; set; }
	protected enum WindowType
	{
		Top,
		WhisperLog,
		AllLog
	}

	protected RemarkWindow remarkWindow
	{
		get { return _remarkWindow; }
	}
	protected FixedChatManager fixedChatManager
	{
		get { return _fixedChatManager; }
	}

	/// <summary>
	/// Friend chosen in OnClickFriendBar. It is only set in WhisperLog and is cleared when entering
	/// AllLog or going back to Top.
	/// </summary>
	protected FriendInfo? selectFriendInfo { get; set; }
	/// <summary>
	/// Holds the offline-friend dialog while it exists. OnBackKey and OnDestroy use Unity's
	/// destroyed-object check on it, so it is not set back to null after the dialog closes.
	/// </summary>
	protected GameObject friendNoExistDialog { get; set; }

	#endregion
	//----------------------------------------------------------------------------------------------------

	//----------------------------------------------------------------------------------------------------
	#region UiPanelControl

	protected override void Awake()
	{
		base.Awake();
		
		// Builds the three fixed-message bar lists before any colouring, because
		// SetFixedMessageColor only touches bars already added to the lists.
		remarkWindow.IsChatCheck = false;

		FixedChatListAcquisiton meta_datas = GameSystem.inst.fixedChatListAcquisiton;
		RegistFixedMessage(meta_datas.meta_datas1, fixedBarListOne, fixedBarRootOne.BarRoot.transform);
		RegistFixedMessage(meta_datas.meta_datas2, fixedBarListTwo, fixedBarRootTwo.BarRoot.transform);
		RegistFixedMessage(meta_datas.meta_datas3, fixedBarListThree, fixedBarRootThree.BarRoot.transform);

		// Fixed messages start disabled: the cooldown is reset and every bar is greyed.
		// UpdateFixedSendWaitTime turns them white once fixedChatManager reports remark_enabled.
		fixedChatManager.ResetRemarkEnabledStartTime();

		SetFixedMessageColor(false);

		for(int i = 0; i < sayButtons.Count; ++i)
		{
			sayButtons[i].Init(chatDatas.remarkType);
		}

		speechLabel.text = StringTable.GetStringTable(StringTable.TableData.NetSetting_SayList_Title1);
		dispListLabel.text = StringTable.GetStringTable(StringTable.TableData.NetSetting_DispList_Title1);
		fixedListLabel.text = StringTable.GetStringTable(StringTable.TableData.NetSetting_FixedList_Title1);
		friendListTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.NetSetting_WhisperList_Title1);

		// Opens in the Top state, so the speech and list buttons stay hidden until a friend bar or
		// the chat-type button is clicked.
		speechButton.SetActive(false);
		sayListButton.gameObject.SetActive(false);
		dispListButton.gameObject.SetActive(false);
		fixedListButton.gameObject.SetActive(false);

		friendListTitle.SetActive(true);
		logWindowTitle.SetActive(false);
	}
	// Use this for initialization
	protected virtual void Start ()
	{
		// Shows all chat types first, then loads the existing log, then labels the say button with
		// the current remark type. After this, new messages arrive through the onChatAdded
		// listener.
		UpdateChatLogType(ChatType.ALL);

		chatLogTextWindow.SetChatLog(chatDatas.logDatas);

		UpdateChatSayType(chatDatas.remarkType);
		
		// イベントへの追加
		chatDatas.onChatAdded.AddListener(AddChatLog);
		chatDatas.onChatRemarkTypeChanged.AddListener(UpdateChatSayType);

		fixedListButton.onClick.AddListener(OnClickFixedListButton);

		friendListWindow.onClickFriendBar.AddListener(OnClickFriendBar);
		friendListWindow.onClickTypeButton.AddListener(OnClickChatTypeButton);

		dragControl.onPageBack.AddListener(OnPageBack);

		for (int i = 0; i < dispButtons.Count; ++i)
		{
			dispButtons[i].onClick.AddListener(UpdateChatLogType);
		}

		// LINE, TWITTER and WHIS are replaced by SAY as the remark type when the panel opens. This
		// happens after UpdateChatSayType has already run with the old value.
		if(chatDatas.remarkType == ChatType.LINE || chatDatas.remarkType == ChatType.TWITTER || chatDatas.remarkType == ChatType.WHIS)
		{
			chatDatas.remarkType = ChatType.SAY;
		}

		// Attaches UiComponentControl components pointing back to this panel so clicks on these
		// buttons arrive at OnChildClick.
		speechButton.AddComponent<UiComponentControl>().panelControll = this;
		closeButton.AddComponent<UiComponentControl>().panelControll = this;
		sayListButton.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		dispListButton.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		_backButton.AddComponent<UiComponentControl>().panelControll = this;
	}
	// Update is called once per frame
	protected virtual void Update ()
	{
		remarkWindow.Update();

		// Runs every frame, but only does work while fixed messages are on cooldown.
		UpdateFixedSendWaitTime();
	}

	protected virtual void OnDestroy()
	{
		remarkWindow.Close();

		// イベントからの削除
		chatDatas.onChatAdded.RemoveListener(AddChatLog);
		chatDatas.onChatRemarkTypeChanged.RemoveListener(UpdateChatSayType);

		// The dialog is destroyed only while GameSystem.inst still exists.
		if(GameSystem.inst != null)
		{
			if(friendNoExistDialog != null)
			{
				Destroy(friendNoExistDialog);
			}
		}
	}

	public override void OnChildClick(GameObject component)
	{
		if (PauseFilter.isPause)
		{
			return;
		}

		string name = component.name;

		// Every check below is a separate if rather than else-if. Each branch compares against a
		// different name, so at most one runs.
		if(null == name)
		{
			return;
		}
	
		//送信
		if(name == "Button_Whisper_Send")
		{
			SendMessage();
		}
		//閉じる
		if (name == "Close_Button")
		{
			Destroy(gameObject);
		}
		// These two buttons each close the fixed-message dropdown and one other dropdown, and
		// reset the fixed-list label to its default title.
		if (name == "Button_Message3")
		{
			fixedListLabel.text = StringTable.GetStringTable(StringTable.TableData.NetSetting_FixedList_Title1);
			fixedListButton.ForceStop();
			dispListButton.ForceStop();
		}
		if (name == "Button_Message2")
		{
			fixedListLabel.text = StringTable.GetStringTable(StringTable.TableData.NetSetting_FixedList_Title1);
			fixedListButton.ForceStop();
			sayListButton.ForceStop();
		}
		//定型文送信
		if(name == "FixedMessageBar")
		{
			SendFixedMessage(component);
		}
		//戻るボタン
		if (name == "Button_Back")
		{
			OnClickBackButton();
		}
	}
	public override void OnBackKey()
	{
		// The back key is ignored while the panel is hidden, while the drag tween is running, or
		// while the offline dialog is open. From Top it closes the whole panel; from any other
		// state it returns to Top.
		if(visibleRoot.activeInHierarchy)
		{
			if(dragControl.tweenEnable)
			{
				return;
			}
			if(friendNoExistDialog)
			{
				return;
			}

			//最上位に戻る
			if(windowType == WindowType.Top)
			{
				Destroy(gameObject);
			}
			else
			{
				OnClickBackButton();
			}
		}
	}

	#endregion
	//----------------------------------------------------------------------------------------------------

	//----------------------------------------------------------------------------------------------------
	#region チャット送信・受信

	//発言
	protected virtual void SendMessage()
	{
		// Nothing can be sent from the friend list. Before a send, all three dropdowns are closed
		// and the fixed-list label is reset.
		if(windowType == WindowType.Top)
		{
			return;
		}

		fixedListLabel.text = StringTable.GetStringTable(StringTable.TableData.NetSetting_FixedList_Title1);
		fixedListButton.ForceStop();
		sayListButton.ForceStop();
		dispListButton.ForceStop();

		if(windowType == WindowType.WhisperLog)
		{
			// With no friend selected, nothing happens. An offline friend gets the dialog instead
			// of the remark window, which would otherwise be addressed by inCharaNo.
			if(selectFriendInfo != null)
			{
				FriendInfo friend_info = selectFriendInfo.Value;
				if(friend_info.inLogined)
				{
					remarkWindow.StartWindow(null, friend_info.inCharaNo);
				}
				else
				{
					StartCoroutine(DispFriendOfflineDialog());
				}
			}
		}
		else
		{
			// In AllLog the remark window opens only for SAY, SHOUT, PARTY, GUILD and ALLIANCE.
			// Any other remark type leaves the click with no effect.
			switch(chatDatas.remarkType)
			{
				case ChatType.SAY:
				case ChatType.SHOUT:
				case ChatType.PARTY:
				case ChatType.GUILD:
				case ChatType.ALLIANCE:
					{
						remarkWindow.StartWindow();
					}
					break;
			}
		}
	}
	protected virtual void SendFixedMessage(GameObject component)
	{
		if(windowType == WindowType.Top)
		{
			return;
		}

		// Presses are dropped while the fixed-message cooldown is running, the same period in
		// which the bars are grey.
		if(!fixedChatManager.remark_enabled)
		{
			return;
		}

		var fixed_bar = component.GetComponent<FixedChatBar>();

		if(fixed_bar != null)
		{
			if(windowType == WindowType.WhisperLog)
			{
				if(selectFriendInfo != null && selectFriendInfo.Value.inLogined)
				{
					FriendInfo friend_info = selectFriendInfo.Value;
					fixedChatManager.Remark(fixed_bar.FixedString, friend_info.inCharaNo);
				}
				else
				{
					StartCoroutine(DispFriendOfflineDialog());
					return;
				}
			}
			else
			{
				fixedChatManager.Remark(fixed_bar.FixedString);
			}

			// Greys the bars right after a send. UpdateFixedSendWaitTime restores white once
			// remark_enabled is true again.
			SetFixedMessageColor(false);

			fixedListButton.ForceStop();
			fixedListLabel.text = StringTable.GetStringTable(StringTable.TableData.NetSetting_FixedList_Title1);
		}
	}
	protected virtual IEnumerator DispFriendOfflineDialog()
	{
		// Waits one frame before creating the dialog. The window shows the friend's name, or an
		// empty string if no friend is selected.
		yield return null;

		friendNoExistDialog = GuildManager.CreateOkWindow(StringTable.GetStringTable(StringTable.TableData.NetSetting_End_Title), 
			string.Format(StringTable.GetStringTable(StringTable.TableData.NetSetting_End_Text), selectFriendInfo.HasValue ? selectFriendInfo.Value.inCharaName : string.Empty));
		friendNoExistDialog.transform.SetLocalPosZ(-500.0f);

		// Keeps the coroutine alive until the dialog GameObject is destroyed, ending on the first
		// frame its Unity null-check fails.
		while (true)
		{
			if(!friendNoExistDialog)
			{
				break;
			}

			yield return null;
		}
	}

	//ログ更新
	protected virtual void UpdateChatLogType(ChatType type)
	{
		chatLogTextWindow.UpdateChatLogType(type);

		//出力チャットボタンの状態変更
		for (int i = 0; i < dispButtons.Count; ++i)
		{
			PortraitChatDispButton dispButton = dispButtons[i];
			// Turns each display-filter button on or off based on the log window's filter state
			// after the change.
			dispButton.SetButtonEnable(chatLogTextWindow.IsEnableType(dispButton.chatType));
		}
	}
	protected virtual void AddChatLog(ChatLogTextBar.BarMetaData data)
	{
		chatLogTextWindow.AddChatLog(data);
	}

	//ウィンドウ切り替え
	protected virtual void OnClickChatTypeButton(ChatType type)
	{
		// Chat-type buttons act only from the friend list. They switch to AllLog, show all four
		// action buttons with tweens, and clear any selected friend.
		if(windowType == WindowType.Top)
		{
			UpdateChatLogType(type);

			ActiveWithTween(logWindowTitle);

			logWindowTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.NetSetting_LogList_Title4);
			friendListTitle.SetActive(false);

			dragControl.ForceTween(false);

			ActiveWithTween(speechButton);
			ActiveWithTween(sayListButton.gameObject);
			ActiveWithTween(dispListButton.gameObject);
			ActiveWithTween(fixedListButton.gameObject);

			windowType = WindowType.AllLog;
			selectFriendInfo = null;
		}
	}
	//フレンドリストバーをクリック
	protected virtual void OnClickFriendBar(FriendInfo friendInfo)
	{
		// A friend bar opens that friend's whisper log with the friend's name as the title. Only
		// the speech and fixed-list buttons are shown, since the say-type and display-filter lists
		// do not apply to whispers.
		if(windowType == WindowType.Top)
		{
			ActiveWithTween(logWindowTitle);

			chatLogTextWindow.UpdateChatLogWhisper(friendInfo.inCharaNo);
			logWindowTitleLabel.text = friendInfo.inCharaName;
			friendListTitle.SetActive(false);
			dragControl.ForceTween(false);

			ActiveWithTween(speechButton);
			sayListButton.gameObject.SetActive(false);
			dispListButton.gameObject.SetActive(false);
			ActiveWithTween(fixedListButton.gameObject);

			windowType = WindowType.WhisperLog;
			selectFriendInfo = friendInfo;
		}
	}
	//戻るボタン
	protected virtual void OnClickBackButton()
	{
		// Does nothing when already at Top. Otherwise it hides every action button, closes all
		// dropdowns and the remark window, and drops the selected friend.
		if(windowType != WindowType.Top)
		{
			windowType = WindowType.Top;

			ActiveWithTween(friendListTitle);
			logWindowTitle.SetActive(false);

			fixedListLabel.text = StringTable.GetStringTable(StringTable.TableData.NetSetting_FixedList_Title1);
			speechButton.SetActive(false);
			sayListButton.ForceStop();
			sayListButton.gameObject.SetActive(false);
			dispListButton.gameObject.SetActive(false);
			dispListButton.ForceStop();
			fixedListButton.ForceStop();
			fixedListButton.gameObject.SetActive(false);

			dragControl.ForceTween(true);

			remarkWindow.Close();

			selectFriendInfo = null;
		}
	}
	protected virtual void OnPageBack(bool isBack)
	{
		//強制的に戻る
		if(isBack)
		{
			OnClickBackButton();
		}
	}
	#endregion
	//----------------------------------------------------------------------------------------------------

	//発言設定ラベル切り替え
	protected virtual void UpdateChatSayType(ChatType type)
	{
		sayListLabel.text = GetChatTypeLabel(type);

		if(type == ChatType.TWITTER)
		{
			sayListLabel.transform.localScale = listButtonLabelScale * 0.8f;
		}
		else
		{
			sayListLabel.transform.localScale = listButtonLabelScale;
		}

		// Each say button gets the new type so it can show whether it is the selected one, and the
		// say dropdown is then closed.
		for(int i = 0; i < sayButtons.Count; ++i)
		{
			sayButtons[i].SetSelectColor(type);
		}

		sayListButton.ForceStop();
	}
	protected virtual void RegistFixedMessage(FixedChatBar2.BarMetaData[] sourceList, List<FixedChatBar> destList, Transform destRoot)
	{
		// Loads the bar prefab once per call. Each data entry makes one child bar under destRoot,
		// keeping local transform values because SetParent is called with false.
		GameObject source = (GameObject)Resources.Load("UI_mini/Chat/FixedMessageBar");

		for(int i = 0; i < sourceList.Length; ++i)
		{
			FixedChatBar2.BarMetaData bar_data = sourceList[i];

			GameObject bar = GameObject.Instantiate(source) as GameObject;
			bar.transform.SetParent(destRoot, false);
			bar.AddComponent<UiComponentControl>().panelControll = this;
			FixedChatBar fixed_bar = bar.GetComponent<FixedChatBar>();
			// The bar's number comes from the data's index field, not from the loop position.
			fixed_bar.CountLabel = bar_data.index.ToString();
			fixed_bar.SetFixedString(bar_data.text);
			destList.Add(fixed_bar);
		}
	}
	protected virtual void UpdateFixedSendWaitTime()
	{
		// While remark_enabled is true there is nothing to count down, so the manager is not
		// updated. Bars turn white only on the frame the flag becomes true.
		if(fixedChatManager.remark_enabled)
		{
			return;
		}

		fixedChatManager.Update();

		if(fixedChatManager.remark_enabled)
		{
			SetFixedMessageColor(true);
		}
	}
	protected virtual void OnClickFixedListButton(int? currentIndex)
	{
		sayListButton.ForceStop();

		dispListButton.ForceStop();

		// A null index means the dropdown was closed and restores the default title. Index 0, 1
		// and 2 each pick their own label; any other value leaves the label unchanged.
		if(currentIndex.HasValue)
		{
			int index = currentIndex.Value;

			if(index == 0)
			{
				fixedListLabel.text = StringTable.GetStringTable(StringTable.TableData.NetSetting_TextBtn0);
			}
			if(index == 1)
			{
				fixedListLabel.text = StringTable.GetStringTable(StringTable.TableData.NetSetting_TextBtn3);
			}
			if(index == 2)
			{
				fixedListLabel.text = StringTable.GetStringTable(StringTable.TableData.NetSetting_TextBtn9);
			}
		}
		else
		{
			fixedListLabel.text = StringTable.GetStringTable(StringTable.TableData.NetSetting_FixedList_Title1);
		}
	}

	protected virtual void SetFixedMessageColor(bool isEnableColor)
	{
		SetFixedMessageColor(fixedBarListOne, isEnableColor);
		SetFixedMessageColor(fixedBarListTwo, isEnableColor);
		SetFixedMessageColor(fixedBarListThree, isEnableColor);
	}
	protected virtual void SetFixedMessageColor(List<FixedChatBar> barList, bool isEnableColor)
	{
		// An empty list is a no-op. Otherwise every bar in the list gets the same colour.
		for(int i = 0; i < barList.Count; ++i)
		{
			if(isEnableColor)
			{
				barList[i].SetWhiteColor();
			}
			else
			{
				barList[i].SetGreyColor();
			}
		}
	}

	public static string GetChatTypeLabel(ChatType type)
	{
		// Returns null for any type without a case here, such as ChatType.ALL.
		switch (type)
		{
			case ChatType.SAY:
				{
					return StringTable.GetStringTable(StringTable.TableData.NetSetting_SayList_SayLabel);
				}
			case ChatType.SHOUT:
				{
					return StringTable.GetStringTable(StringTable.TableData.NetSetting_SayList_ShoutLabel);
				}
			case ChatType.SYSTEM:
				{
					return StringTable.GetStringTable(StringTable.TableData.NetSetting_SayList_SystemLabel);
				}
			case ChatType.WHIS:
				{
					return StringTable.GetStringTable(StringTable.TableData.NetSetting_SayList_WhisperLabel);
				}
			case ChatType.LINE:
				{
					return StringTable.GetStringTable(StringTable.TableData.NetSetting_SayList_LineLabel);
				}
			case ChatType.GUILD:
				{
					return StringTable.GetStringTable(StringTable.TableData.NetSetting_SayList_GuildLabel);
				}
			case ChatType.PARTY:
				{
					return StringTable.GetStringTable(StringTable.TableData.NetSetting_SayList_PrartyLabel);
				}
			case ChatType.ALLIANCE:
				{
					return StringTable.GetStringTable(StringTable.TableData.NetSetting_SayList_GuildAllyLabel);
				}
			case ChatType.TWITTER:
				{
					return StringTable.GetStringTable(StringTable.TableData.NetSetting_SayList_TwitterLabel);
				}
		}

		return null;
	}

	public static ChatType GetChatType(string name)
	{
		// A null name, or one missing from the table, falls back to SAY.
		if(name == null)
		{
			return ChatType.SAY;
		}

		//文字列比較を減らすための処理
		if(keys == null)
		{
			Dictionary<string, int> table = new Dictionary<string, int>(10);
			table.Add("SAY", 		0);
			table.Add("同盟",		1);
			table.Add("SYSTEM", 		2);
			table.Add("PARTY",		3);
			table.Add("公会",		4);
			table.Add("WHISPER",		5);
			table.Add("TWIT",		6);
			table.Add("回線",		7);
			table.Add("通報",		8);
			table.Add("ShoutAndAll",	9);
			keys = table;
		}

		int number;
		if(keys.TryGetValue(name, out number))
		{
			switch(number)
			{
				case 0: return ChatType.SAY;
				case 1: return ChatType.ALLIANCE;
				case 2: return ChatType.SHOUT;
				case 3: return ChatType.PARTY;
				case 4: return ChatType.GUILD;
				case 5: return ChatType.WHIS;
				case 6: return ChatType.TWITTER;
				case 7: return ChatType.LINE;
				case 8: return ChatType.SYSTEM;
				case 9: return ChatType.ALL;
			}
		}

		return ChatType.SAY;
	}
	protected static void ActiveWithTween(GameObject obj)
	{
		// Activates the object. If it has a UITweener, the tween is reset and played forward so it
		// animates again each time.
		obj.SetActive(true);

		UITweener tween = obj.GetComponent<UITweener>();
		if(tween)
		{
			tween.Reset(false);
			tween.Play(true);
		}
	}
}
