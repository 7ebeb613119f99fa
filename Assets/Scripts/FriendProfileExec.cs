/*
 * Runs a profile popup for another player, opened from a nearby-character list, the friend list, a
 * ranking entry or the street-stall list. Each static Create builds the UI and calls the matching
 * SetInfo, which fills the labels, asks the server for the full profile, and then lays out buttons
 * and cursor focus for the chosen kind. Clicks are routed by GameObject name through OnClickTask.
 * Most flows hide this panel, open a child window, and in its callback reactivate the panel and
 * rerun SetWindow. Paths that close the panel call result with Back or Close and then destroy it
 * at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FriendProfileExec : UiPanelControl
{
	/// <summary>
	/// Key into constData whose first value is a comma-separated list of lobby field numbers where
	/// CheckMyRooomButtonShowMap hides the my-room button.
	/// </summary>
	protected static readonly string IgnoreLobbyFieldNoKey = Module.gwm<string>(3592028701u);
	/// <summary>
	/// ChangeFriendApplyButtonActive uses this gray for the apply button background when disabled
	/// and for its label when enabled.
	/// </summary>
	private readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);

	#region FriendProfileKind
	/// <summary>
	/// The kind selects which SetInfo overload runs and which button layout SetWindow builds. It
	/// also decides whether the apply button sends a party invite (FriendMenu) or a friend request
	/// (every other kind).
	/// </summary>
	public enum FriendProfileKind : int
	{
		Search = 0,	// プロフィール検索用
		FriendMenu,	// フレンドメニューからの遷移
		Ranking,	// ランキングからの遷移
		StreetStall,// 露店一覧からの遷移
	}
	#endregion FriendProfileKind

	#region members
	[SerializeField] private UILabel LeftTitleLabel;
	[SerializeField] private UILabel RightTitleLabel;
	[SerializeField] private UILabel NameTextLabel;
	[SerializeField] private UILabel IDTextLabel;
	[SerializeField] private UILabel LevelTextLabel;
	[SerializeField] private UILabel JobTextLabel;
	[SerializeField] private UILabel InspectionTextLabel;
	[SerializeField] private UILabel GuildTextLabel;
	[SerializeField] private UILabel MessageTextLabel;
	[SerializeField] private UILabel MyRoomButtonLabel;
	[SerializeField] private UILabel ApplyButtonLabel;
	[SerializeField] private UILabel RemoveButtonLabel;
	[SerializeField] private UILabel InviteButtonLabel;
	[SerializeField] private UILabel AchieveButtonLabel;
	[SerializeField] private UILabel LeagueResultButtonLabel;
	[SerializeField] private UILabel BackButtonLabel;

	[SerializeField] private UILabel NameLabel;
	[SerializeField] private UILabel IDLabel;
	[SerializeField] private UILabel LevelLabel;
	[SerializeField] private UILabel JobLabel;
	[SerializeField] private UILabel InspectionLabel;
	[SerializeField] private UILabel GuildLabel;
	[SerializeField] private UILabel MessageLabel;

	[SerializeField] private GameObject ApplyButtonObj;
	[SerializeField] private UISlicedSprite ApplyButtonBack;
	[SerializeField] private GameObject InviteButtonObj;
	[SerializeField] private UISlicedSprite InviteButtonBack;
	[SerializeField] private GameObject RemoveButtonObj;
	[SerializeField] private GameObject AchieveButtonObj;
	[SerializeField] private UISprite MyRoomButtonSprite;
	[SerializeField] private GameObject LeagueResultButtonObj;

	/// <summary>
	/// Filled by the GetCharacterProfileStart callback. Only the setInfo coroutine waits for it
	/// before reading character_name; the other SetInfo overloads read it only inside the callback.
	/// </summary>
	private GetCharacterProfileRespons.CharacterProfileInfo m_prof;
	/// <summary>
	/// True only when the party manager reports at least one member entry. It is computed once in
	/// Awake and gates the apply button in the FriendMenu layout.
	/// </summary>
	private bool partyFlag;

	//char_infoを渡してくれないとき
	private int m_playerNo;
	/// <summary>
	/// m_playerNo and m_name identify the viewed player for every server call and message format in
	/// this class. On the number-only path, m_name is unknown until the profile arrives.
	/// </summary>
	private string m_name;

	/// <summary>
	/// Set only by the FriendMenu overload. ApplyExec reads inLogined and inCharaName from it only
	/// when kind is FriendMenu.
	/// </summary>
	private FriendInfo friendInfo;
	/// <summary>
	/// Caller's callback, invoked exactly before each DestroyImmediate of this panel so the caller
	/// learns whether the user backed out or an action closed the window.
	/// </summary>
	private Action<FriendManager.Result> result;

	private bool m_enableLeagueMode;
	/// <summary>
	/// Updated only in the setInfo coroutine. The other SetInfo paths leave it false, so SetWindow
	/// shows the apply button there for non-FriendMenu kinds.
	/// </summary>
	private bool m_is_friend = false;
	private bool isMyRoomButtonShowMap = false;
	private FriendProfileKind kind;
	/// <summary>
	/// Created in SetFocus after the layout is set, so it sees the final button set.
	/// </summary>
	private UIFocusableComponent m_FocusCom;
	#endregion

	#region create

	/// <summary>
	/// フレンドから詳細を見る
	/// </summary>
	public static FriendProfileExec Create(Action<FriendManager.Result> res, FriendInfo in_friendInfo)
	{
		// The component is taken from the created UI object, and SetInfo fills it synchronously
		// apart from the server callbacks it starts.
		FriendProfileExec exec = CommonApiBase.CreateUi(Module.gwp<string>(3115240240u), Module.gwn<string>(3922892537u)).GetComponent<FriendProfileExec>();
		exec.SetInfo(res, in_friendInfo, FriendProfileKind.FriendMenu);
		return exec;
	}

	/// <summary>
	/// そのそばにいる人から詳細を見る
	/// </summary>
	public static FriendProfileExec Create(Action<FriendManager.Result> res, NearCharacterInfoResponse.NearCharacterInfo char_info)
	{
		FriendProfileExec exec = CommonApiBase.CreateUi(Module.gwm<string>(3018954045u), Module.gwl<string>(656436983u)).GetComponent<FriendProfileExec>();
		exec.SetInfo(res, char_info, FriendProfileKind.Search);
		return exec;
	}

	/// <summary>
	/// ランキングから詳細を見る
	/// </summary>
	public static FriendProfileExec Create(Action<FriendManager.Result> res, int in_playerNo)
	{
		// The coroutine returned by SetInfo is discarded, so this returns before the profile and
		// friend list have loaded.
		FriendProfileExec exec = CommonApiBase.CreateUi(Module.gwp<string>(3115240240u), Module.gwm<string>(2386860719u)).GetComponent<FriendProfileExec>();
		exec.SetInfo(res, in_playerNo, FriendProfileKind.Ranking);
		return exec;
	}

	/// <summary>
	/// 露店一覧から詳細を見る
	/// </summary>
	public static IEnumerator Create(Action<FriendManager.Result> res, Action<FriendProfileExec> prof, int in_playerNo)
	{
		// Unlike the ranking variant, this runs as a coroutine and waits for SetInfo's coroutine.
		FriendProfileExec exec = CommonApiBase.CreateUi(Module.gwl<string>(2852783885u), Module.gwl<string>(656436983u)).GetComponent<FriendProfileExec>();
		yield return exec.SetInfo(res, in_playerNo, FriendProfileKind.StreetStall);
		// The prof callback therefore receives the panel only after the profile and friend list
		// are loaded and the layout is final.
		prof(exec);
	}
	#endregion

	#region unity

	protected override void Awake()
	{
		AddRedirectComponentToAllChild(gameObject);

		this.inputEvent += () => { BackEvent(); };

		// League mode is read once here, so a change while the panel is open does not move or hide
		// the league button until it is reopened.
		m_enableLeagueMode = LeagueUtil.IsEnableLeagueMode();
		SetText();

		// A null member array and an empty array both leave partyFlag false; for example, Length 0
		// turns an initial true back to false.
		partyFlag = (PartyManager.inst.memberInfoS == null ? false : true);
		if(partyFlag && PartyManager.inst.memberInfoS.Length <= 0 )
		{
			partyFlag = false;
		}
		// The lobby check runs before SetInfo, so SetWindow can already use it. The button then
		// starts in the "cannot enter" state until MyRoomButtonCheck reports a capacity.
		isMyRoomButtonShowMap = CheckMyRooomButtonShowMap();
		ChangeMyRoomButtonColor(false);
	}
	#endregion

	/// <summary>
	/// テキストを設定する
	/// </summary>
	private void SetText()
	{
		//タイトル
		LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.FPRO_1);
		RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.FPRO_2);

		//プロフィールフレーム
		NameTextLabel.text =  StringTable.GetStringTable(StringTable.TableData.FPRO_3);
		IDTextLabel.text = StringTable.GetStringTable(StringTable.TableData.FPRO_4);
		JobTextLabel.text = StringTable.GetStringTable(StringTable.TableData.FPRO_5);
		InspectionTextLabel.text = StringTable.GetStringTable(StringTable.TableData.FPRO_6);
		GuildTextLabel.text = StringTable.GetStringTable(StringTable.TableData.FPRO_7);
		MessageTextLabel.text = StringTable.GetStringTable(StringTable.TableData.FPRO_8);

		//マイルームボタン
		MyRoomButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MYROOM_EDIT_366);

		//フレンド解除ボタン
		RemoveButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.FPRO_9);

		//フレンド申請ボタン
		ApplyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.FPRO_10);

		//パーティー招待
		InviteButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.FPRO_18);

		//実績ボタン
		AchieveButtonLabel.text =  StringTable.GetStringTable(StringTable.TableData.FPRO_12);

		//ボタン
		LeagueResultButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.LEAGUE_RESULT_1820);
		BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.FPRO_13);

	}

	/// <summary>
	/// ジャンターポータルにて表示するマップ判断
	/// </summary>
	private bool CheckMyRooomButtonShowMap()
	{
		// Looks up the field data of the channel the local player is currently in.
		var fieldNo = GlobalResources.GLOBAL_RESOURCES.fieldData.find(NetManager.inst.channelFieldNo);
		// Only lobby fields consult the exclusion list; any other field type shows the button.
		if ( fieldNo.field_type == FieldType.LOBBY )
		{
			ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(IgnoreLobbyFieldNoKey);
			if (constElement != null)
			{
				int fieldCode = 0;
				// For a value like "10,,25", the empty entry is dropped, giving "10" and "25". If
				// the current field_no is 25, the method returns false.
				string[] splitCode = constElement.value[0].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				for (int ii = 0; ii < splitCode.Length; ii++)
				{
					// Entries that fail to parse are skipped rather than ending the search.
					if (int.TryParse(splitCode[ii], out fieldCode))
					{
						if (fieldCode == fieldNo.field_no)
						{
							return false;
						}
					}
				}
			}
		}
		// Also reached when the const entry is missing, so a missing key shows the button in every
		// lobby.
		return true;
	}

	/// <summary>
	/// ウィンドウの情報を設定する　そばにいる人から詳細を見るとき
	/// </summary>
	public void SetInfo(Action<FriendManager.Result>  res, NearCharacterInfoResponse.NearCharacterInfo char_info, FriendProfileKind in_kind)
	{
		result = res;
		m_playerNo = char_info.player_no;
		m_name = char_info.name;
		kind = in_kind;

		// The profile request is not awaited here. Guild, inspection and message are filled
		// whenever the callback runs, independent of the labels set below.
		CommonApi.GetCharacterProfileStart(
		prof =>
		{
			m_prof = prof;
			SetCharacterProfileCommonElements(m_prof);
		}, m_playerNo);

		NameLabel.text = m_name;
		IDLabel.text = string.Format(Module.gwo<string>(700703905u), m_playerNo);
		LevelLabel.text = char_info.level.ToString();
		JobLabel.text = GlobalResources.GLOBAL_RESOURCES.jobData.GetFullName(char_info.job_no);
		// The message stays empty unless the profile callback finds release_enabled true.
		MessageLabel.text = string.Empty;

		// Runs in parallel; the my-room button stays disabled until the capacity answer arrives.
		StartCoroutine(MyRoomButtonCheck(char_info.player_no));

		// SetWindow must run before SetFocus because the focus list is built from the buttons as
		// laid out.
		SetWindow();
		SetFocus();
	}

	/// <summary>
	/// ウィンドウの情報を設定する　フレンドメニューから詳細を見るとき
	/// </summary>
	public void SetInfo(Action<FriendManager.Result>  res, FriendInfo in_friendInfo, FriendProfileKind in_kind)
	{
		result = res;
		friendInfo = in_friendInfo;
		m_name = friendInfo.inCharaName;
		m_playerNo = friendInfo.inCharaNo;
		kind = in_kind;

		CommonApi.GetCharacterProfileStart(
		prof =>
		{
			m_prof = prof;
			SetCharacterProfileCommonElements(m_prof);
		}, m_playerNo);

		NameLabel.text = m_name;
		IDLabel.text = string.Format(Module.gwm<string>(4007384213u), m_playerNo);
		LevelLabel.text = friendInfo.inLevel.ToString();
		JobLabel.text = GlobalResources.GLOBAL_RESOURCES.jobData.GetFullName(friendInfo.inJobNo);
		MessageLabel.text = string.Empty;

		// Uses the friend entry's character number, the same value stored in m_playerNo above.
		StartCoroutine(MyRoomButtonCheck(in_friendInfo.inCharaNo));

		SetWindow();
		SetFocus();
	}

	/// <summary>
	/// ウィンドウの情報を設定する　ランキングから詳細を見るとき
	/// </summary>
	public Coroutine SetInfo(Action<FriendManager.Result> res, int in_playerNo, FriendProfileKind in_kind)
	{
		return StartCoroutine(setInfo(res, in_playerNo, in_kind));
	}

	/// <summary>
	/// ウィンドウの情報を設定する コルーチン
	/// </summary>
	public IEnumerator setInfo(Action<FriendManager.Result> res, int in_playerNo, FriendProfileKind in_kind)
	{
		// A connect dialog covers the panel until both server requests finish; it is removed
		// before SetFocus.
		CommonUtilBase.CreateConnectDialog();
		result = res;
		CommonUtilBase.SetActiveRecursively(gameObject, true);
		kind = in_kind;
		// Laid out once early with m_is_friend still false, so the buttons exist while loading.
		// The layout is redone after friendship is known.
		SetWindow();
		m_playerNo = in_playerNo;

		// Waits for the profile, so m_prof is set before character_name is read below.
		yield return CommonApi.GetCharacterProfileStart(
		prof =>
		{
			m_prof = prof;
			SetCharacterProfileCommonElements(m_prof);
		}, m_playerNo);

		// FindIndex returns -1 when absent. For example, a list of three with a match at index 2
		// gives true, and SetWindow then hides the apply button.
		yield return CommonApi.ListingFriend(friend_infos => m_is_friend = Array.FindIndex(friend_infos, friend_info => friend_info.inCharaNo == m_playerNo) >= 0, false);

		// Only a player number was supplied on this path, so the displayed name comes from the
		// profile.
		NameLabel.text = m_name = m_prof.character_name;
		IDLabel.text = string.Format(Module.gwl<string>(3768376101u), m_playerNo);
		LevelLabel.text = m_prof.level.ToString();
		JobLabel.text = GlobalResources.GLOBAL_RESOURCES.jobData.GetFullName(m_prof.job_no);
		// Second layout pass, applying the friendship result to the apply button.
		SetWindow();

		CommonUtilBase.DeleteConnectDialog();
		SetFocus();
	}

	/// <summary>
	/// プロフィールの共通部分を設定
	/// </summary>
	private void SetCharacterProfileCommonElements(GetCharacterProfileRespons.CharacterProfileInfo profile)
	{
		GuildLabel.text = profile.guild_name;
		// The final inspection text is the fixed string-table entry assigned on the next line.
		InspectionLabel.text = CommonUtil.GetTextOfMoneyAmount(profile.inspection_index, false); //検挙数は閲覧できない場合があるため、上書きする
		InspectionLabel.text = StringTable.GetStringTable(StringTable.TableData.FPRO_21); //検挙数は非表示
		if(profile.release_enabled) //未開放のメッセージは非表示
		{
			// The message first goes through the chat word filter and then through
			// invalid-character replacement. When release_enabled is false, the label keeps
			// whatever the caller set.
			MessageLabel.text = CommonUtilBase.ReplaceInvalidChars(GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(profile.message));
		}
	}
	
	/// <summary>
	/// フレンド申請ボタンを使えるようにする。
	/// </summary>
	private void ChangeFriendApplyButtonActive(bool enable)
	{
		// Disabling the collider stops clicks; the background and label colors swap between white
		// and the gray constant.
		ApplyButtonObj.GetComponent<Collider>().enabled = enable;
		if(enable)
		{
			ApplyButtonBack.color = Color.white;
			ApplyButtonLabel.color = OFF_BUTTON_COLOR;
		}
		else
		{
			ApplyButtonBack.color = OFF_BUTTON_COLOR;
			ApplyButtonLabel.color = Color.white;
		}
	}

	/// <summary>
	/// ウィンドウの表示を操作する
	/// </summary>
	public void SetWindow()
	{
		// Three layouts are possible. FriendMenu keeps the remove button, hides invite, shows
		// achievements and puts the league button at y 10. StreetStall hides everything but apply
		// and back. Search and Ranking show apply to non-friends and put the league button at y
		// -90.
		if(kind == FriendProfileKind.FriendMenu)
		{
			// ApplyButtonはパーティー招待
			ChangeFriendApplyButtonActive(partyFlag);
			// In FriendMenu, ApplyButtonObj is the party invite button, and its active state is
			// left untouched here.
			ApplyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.FPRO_10);
			CommonUtilBase.SetActiveRecursively(InviteButtonObj, false);
			CommonUtilBase.SetActiveRecursively(AchieveButtonObj, true);
			if(m_enableLeagueMode)
			{
				// リーグボタンを表示する
				LeagueResultButtonObj.SetActive(true);
				LeagueResultButtonObj.transform.localPosition = new Vector3(LeagueResultButtonObj.transform.localPosition.x, 10f, 0f);
			}
			else
			{
				// リーグボタンを非表示にする
				LeagueResultButtonObj.SetActive(false);
			}
			MyRoomButtonSprite.transform.parent.gameObject.SetActive(isMyRoomButtonShowMap);
		}
		else if(kind == FriendProfileKind.StreetStall) //露店一覧にて表示の場合
		{
			ApplyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.FPRO_19);
			// Already-friends get no apply button on the street-stall layout.
			ApplyButtonObj.SetActive(!m_is_friend);
			InviteButtonObj.SetActive(false);
			AchieveButtonObj.SetActive(false);
			RemoveButtonObj.SetActive(false);
			LeagueResultButtonObj.SetActive(false);
			MyRoomButtonSprite.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			// ApplyButtonはフレンド申請
			ApplyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.FPRO_19);
			ApplyButtonObj.SetActive(!m_is_friend);
			CommonUtilBase.SetActiveRecursively(InviteButtonObj, false);
			CommonUtilBase.SetActiveRecursively(RemoveButtonObj, false);
			CommonUtilBase.SetActiveRecursively(AchieveButtonObj, false);
			Vector3 tmp;
			if(m_enableLeagueMode)
			{
				// リーグボタンを表示する
				CommonUtilBase.SetActiveRecursively(LeagueResultButtonObj, true);
				tmp = LeagueResultButtonObj.transform.localPosition;
				LeagueResultButtonObj.transform.localPosition = new Vector3(tmp.x, -90f, 0f);
			}
			else
			{
				// リーグボタンを非表示にする
				CommonUtilBase.SetActiveRecursively(LeagueResultButtonObj, false);
			}
			MyRoomButtonSprite.transform.parent.gameObject.SetActive(isMyRoomButtonShowMap);
		}
		ChangeFriendApplyButtonActive(!GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo) && (kind != FriendProfileKind.FriendMenu || partyFlag));
	}

	/// <summary>
	/// フレンド申請・パーティー招待
	/// </summary>
	private IEnumerator ApplyExec()
	{
		if(kind == FriendProfileKind.FriendMenu)
		{
			//パーティーの人数を確認
			if(PartyManager.inst.memberInfoS == null || PartyManager.inst.memberInfoS.Length < PartyManager.PARTY_MEMBER_MAX)
			{
				// An offline friend only gets a notice, and the profile is restored afterwards.
				if(!friendInfo.inLogined)
				{
					//ログインをしていないユーザーに対する招待
					CommonUtilBase.SetActiveRecursively(gameObject, false);
					OkWindowExec.Create(
						delegate(bool res)
						{
							CommonUtilBase.SetActiveRecursively(gameObject, true);
							SetWindow();
						},
						StringTable.GetStringTable(StringTable.TableData.FPRO_51),
						string.Format(StringTable.GetStringTable(StringTable.TableData.FPRO_39), friendInfo.inCharaName)
					);
				}
				else
				{
					CommonUtilBase.SetActiveRecursively(gameObject, false);
					FriendInputExec.Create(
						delegate(bool res, string message)
						{
							if (!res)
							{
								CommonUtilBase.SetActiveRecursively(gameObject, true);
								SetWindow();
								return;
							}
							CommonUtilBase.SetActiveRecursively(gameObject, true);
							// The root is active but its children are off, so the panel stays
							// alive for the coroutine without showing buttons.
							CommonUtilBase.SetChildActiveRecursively(gameObject, false);
							StartCoroutine(PartyApplyExec(message));
						},
						StringTable.GetStringTable(StringTable.TableData.FPRO_51),
						string.Format(StringTable.GetStringTable(StringTable.TableData.FPRO_52), m_name),
						StringTable.GetStringTable(StringTable.TableData.FPRO_53) + Module.gwl<string>(1608236598u),
						StringTable.GetStringTable(StringTable.TableData.FPRO_59)
					);
				}
			}
			else
			{
				//パーティーが満員
				CommonUtilBase.SetActiveRecursively(gameObject, false);
				OkWindowExec.Create(
					delegate(bool res)
					{
						CommonUtilBase.SetActiveRecursively(gameObject, true);
						SetWindow();
					},
					StringTable.GetStringTable(StringTable.TableData.FPRO_51),
					StringTable.GetStringTable(StringTable.TableData.FPRO_58)
				);
			}
		}
		else
		{
			//フレンド申請
			CommonUtilBase.SetActiveRecursively(gameObject, false);
			FriendInputExec.Create(
				delegate(bool res, string message)
				{
					if (!res)
					{
						CommonUtilBase.SetActiveRecursively(gameObject, true);
						SetWindow();
						return;
					}
					// The friend request message goes through invalid-character replacement.
					// Completion closes the panel with Close instead of returning to the profile.
					FriendManager.m_inst.FriendApplyTask(m_playerNo, m_name, CommonUtilBase.ReplaceInvalidChars(message),
						delegate
						{
							result(FriendManager.Result.Close);
							DestroyImmediate(gameObject);
						}
					);
				},
				StringTable.GetStringTable(StringTable.TableData.FPRO_19),
				string.Format(StringTable.GetStringTable(StringTable.TableData.FPRO_30), m_name),
				StringTable.GetStringTable(StringTable.TableData.FPRO_53) + Module.gwp<string>(377303431u),
				StringTable.GetStringTable(StringTable.TableData.FPRO_32)
			);
		}
		// The method finishes at once; every outcome continues inside the child window callbacks.
		yield break;
	}

	/// <summary>
	/// パーティー招待への申請
	/// </summary>
	private IEnumerator PartyApplyExec(string message)
	{
		// Friend data fetched less than 180 seconds ago is trusted. For example, 100 seconds old
		// invites directly, while 200 seconds old reloads the friend list to recheck login state.
		if (System.DateTime.Now - FriendManager.m_inst.infoGetTime < System.TimeSpan.FromSeconds(180d))
		{
			// パーティー招待
			FriendManager.m_inst.PartyApplyTask(m_playerNo, m_name, message,
				delegate
				{
					result(FriendManager.Result.Close);
					DestroyImmediate(gameObject);
				}
			);
			yield break;
		}

		// An empty default means that if the list callback never assigns, no match is found and
		// the offline branch runs.
		FriendInfo[] friendInfos = new FriendInfo[0];

		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.ListingFriend(in_info => { friendInfos = in_info; }, true);

		// Nullable so that "not in the friend list" can be told apart from a found entry.
		FriendInfo? info = new FriendInfo?();
		foreach (FriendInfo friend_info in friendInfos)
		{
			if (friend_info.inCharaNo == m_playerNo)
			{
				info = friend_info;
				break;
			}
		}
		CommonUtilBase.DeleteConnectDialog();

		// Both a missing entry and an offline friend end with a notice and close the panel with
		// Close rather than returning to the profile.
		if (!info.HasValue || !info.Value.inLogined)
		{
			//ログインをしていないユーザーに対する申請
			// メッセージを出して閉じる
			OkWindowExec.Create(
				in_result =>
				{
					result(FriendManager.Result.Close);
					DestroyImmediate(gameObject);
				},
				StringTable.GetStringTable(StringTable.TableData.FPRO_51),
				string.Format(StringTable.GetStringTable(StringTable.TableData.FPRO_39), m_name)
			);
			yield break;
		}

		// パーティー招待
		FriendManager.m_inst.PartyApplyTask(m_playerNo, m_name, message,
			delegate
			{
				result(FriendManager.Result.Close);
				DestroyImmediate(gameObject);
			}
		);
	}

	/// <summary>
	/// フレンド解除をする
	/// </summary>
	private IEnumerator FriendRemoveExec()
	{
		string title;
		string message;

		// Starts as inProgress, so any result other than success, including one never set by the
		// callback, shows the failure message.
		ServerApiResult a_res = ServerApiResult.inProgress;

		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.DelFriend((obj) => { a_res = obj; }, m_playerNo);

		title = string.Empty;
		message = string.Empty;

		if (ServerApiResult.success == a_res)
		{
			title = StringTable.GetStringTable(StringTable.TableData.FPRO_22);
			message = string.Format(StringTable.GetStringTable(StringTable.TableData.FPRO_24), m_name);

			// On success the minimap drops this player's friend number and rechecks its
			// other-player icons.
			MiniMapWindow.inst.DeleteFriendNo(m_playerNo);
			MiniMapWindow.inst.CheckChangeOPCIcon();
		}
		else
		{
			title = StringTable.GetStringTable(StringTable.TableData.FPRO_20);
			message = StringTable.GetStringTable(StringTable.TableData.FPRO_26);
		}

		CommonUtilBase.DeleteConnectDialog();
		// The panel is hidden under the result window, and both success and failure close it with
		// Close.
		CommonUtilBase.SetActiveRecursively(gameObject, false);

		OkWindowExec.Create(
			in_result =>
			{
				result(FriendManager.Result.Close);

				DestroyImmediate(gameObject);
			},
			title,
			message
		);
	}

	/// <summary>
	/// ボタンが押されたときのイベント
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		// Handlers run as a coroutine so the my-room branch can wait for its confirmation window.
		StartCoroutine(OnClickTask(component));
	}

	/// <summary>
	/// ボタンが押されたときのイベントの処理
	/// </summary>
	private IEnumerator OnClickTask(GameObject component)
	{
		// Dispatch compares the clicked object's name with the stored names; a name that matches
		// no branch does nothing.
		string objectName = component.name;

		if (objectName == Module.gwm<string>(107892755u)) //戻るボタン
		{
			result(FriendManager.Result.Back);
			DestroyImmediate(gameObject);
		}
		else if (objectName == Module.gwn<string>(193296176u)) //申請ボタン
		{
			yield return ApplyExec();
		}
		else if (objectName == Module.gwn<string>(3861415294u)) //フレンド解除ボタン
		{
			CommonUtilBase.SetActiveRecursively(gameObject, false);
			// Removal asks for confirmation first. Cancelling restores the panel, and confirming
			// leaves only the root active while FriendRemoveExec runs.
			YesNoExec.Create(delegate(bool res)
			{
				if (!res)
				{
					CommonUtilBase.SetActiveRecursively(gameObject, true);
					SetWindow();
					return;
				}
				CommonUtilBase.SetActiveRecursively(gameObject, true);
				CommonUtilBase.SetChildActiveRecursively(gameObject, false);
				StartCoroutine(FriendRemoveExec());
			}, StringTable.GetStringTable(StringTable.TableData.FPRO_22), string.Format(StringTable.GetStringTable(StringTable.TableData.FPRO_23), m_name)
			);
		}
		else if (objectName == Module.gwo<string>(4133919472u)) //実績ボタン
		{
			CommonUtilBase.SetActiveRecursively(gameObject, false);
			// The achievements window replaces this panel until it calls back; SetWindow then
			// rebuilds the buttons.
			AchievementOpcCategoryMenu.Create(delegate(bool res)
			{
				CommonUtilBase.SetActiveRecursively(gameObject, true);
				SetWindow(); //ボタン再設定
			}, m_playerNo);
		}
		else if (objectName == Module.gwm<string>(236749711u)) //マイルームボタン
		{
			bool isEnter = false;
			YesNoExec yes_no_exec = YesNoExec.Create(res => { isEnter = res; },
				StringTable.GetStringTable(StringTable.TableData.MYROOM_EDIT_366),
				StringTable.GetStringTable(StringTable.TableData.MYROOM_EDIT_368));

			// Unity objects compare false once destroyed, so this polls each frame until the
			// yes/no window is closed.
			while (yes_no_exec)
				yield return null;

			if (isEnter)
			{
				// The room info is set first, and only its callback requests the map change into
				// that player's room. This panel is not closed on this path.
				yield return MyRoomEdit.MyRoomEditManager.GetInstance().SetRoomInfo(() =>
				{
					CommonApi.MapChangeCharactorRoom(m_playerNo);
				}, m_playerNo, false);
			}
		}
		else if (objectName == Module.gwo<string>(2131532415u)) //リーグ戦績ボタン
		{
			CommonUtilBase.SetActiveRecursively(gameObject, false);
			LeagueResultWindow.Create(delegate
			{
				CommonUtilBase.SetActiveRecursively(gameObject, true);
				SetWindow();
			}, m_playerNo, m_name);
		}
		else if (objectName == Module.gwp<string>(582526960u)) //名前履歴ボタン
		{
			CommonUtilBase.SetActiveRecursively(gameObject, false);
			NameChangeHistory.StartTask(delegate
			{
				CommonUtilBase.SetActiveRecursively(gameObject, true);
				SetWindow();
			}, m_playerNo);
		}
	}

	/// <summary>
	/// マイルームボタンの色を変更する
	/// </summary>
	private void ChangeMyRoomButtonColor(bool canEnter)
	{
		if(canEnter)
		{
			MyRoomButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MYROOM_EDIT_366);
			MyRoomButtonLabel.color = Color.white;
			MyRoomButtonSprite.color = Color.white;
			// The collider sits on the sprite's parent, the clickable button object also used by
			// SetWindow and the focus list.
			MyRoomButtonSprite.transform.parent.GetComponent<Collider>().enabled = true;
		}
		else //自分がそのマップに入れない場合
		{
			MyRoomButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.FPRO_29);
			MyRoomButtonLabel.color = Color.gray;
			MyRoomButtonSprite.color = Color.gray;
			MyRoomButtonSprite.transform.parent.GetComponent<Collider>().enabled = false;
		}
	}

	/// <summary>
	/// マイルームボタンの色を変更する
	/// </summary>
	private IEnumerator MyRoomButtonCheck(int playerNo)
	{
		int currentCapacity = 0;

		// PlusCount and MinusCount bracket the request; the decrement happens inside the response
		// callback.
		ConnectCounter.GetInstance().PlusCount();
		yield return CommonApi.GetMyRoomBaseInfo(
			(result, my_room_base_info)  =>
			{
				ConnectCounter.GetInstance().MinusCount();
				currentCapacity = my_room_base_info.Capacity;
				// Any positive capacity enables the button. For example, a capacity of 0 keeps the
				// gray "cannot enter" text and disables the collider.
				ChangeMyRoomButtonColor((currentCapacity > 0));
			},playerNo);
	}

	//バツボタンが押されたときのやつ
	public override void OnBackKey()
	{
		// Behaves like the back button: Back is reported, then the panel is destroyed.
		result(FriendManager.Result.Back);
		DestroyImmediate(gameObject);
	}

	private void SetFocus()
	{
		// Focus objects are passed in list order, which sets the cursor sequence.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Cursol, gameObject);
		m_FocusCom.onCancelKeyAction = () =>
		{
			// The cancel key moves the cursor to the back button instead of closing the panel.
			m_FocusCom.SelectObject(BackButtonLabel.transform.parent.gameObject, false);
		};
	}
	
	private List<GameObject> GetFocusObjList()
	{
		// Objects are added whether or not SetWindow activated them, so hidden buttons are still
		// entries in the list.
		List<GameObject> list = new List<GameObject>();

		// A
		list.Add(ApplyButtonObj);
		list.Add(RemoveButtonObj);

		// Y
		if(kind == FriendProfileKind.FriendMenu)
		{
			// In FriendMenu the league button comes before achievements; the other kinds use the
			// opposite order.
			list.Add(LeagueResultButtonObj);
			list.Add(AchieveButtonObj);
		}
		else
		{
			list.Add(AchieveButtonObj);
			list.Add(LeagueResultButtonObj);
		}

		// X
		list.Add(MyRoomButtonLabel.transform.parent.gameObject);

		// B
		list.Add(BackButtonLabel.transform.parent.gameObject);

		return list;
	}
}
