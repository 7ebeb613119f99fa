/*
 * Runs a party window with two tabs, a member list and a recruitment form. Awake sets the labels,
 * builds a fixed pool of member bars under the grid and registers keyboard focus. Start sets the
 * recruit-count and level ranges, then runs DispExec. DispExec refreshes party data from the
 * server through PartyInfoUpdate and shows the panel that m_MenuMode selects. Clicks reach
 * OnClickTask and are matched by GameObject name, while member bars call back by method name.
 * Child windows hide this one and show it again in their callbacks, and closing, leaving or
 * finishing a recruit removes every party window through PartyWindowManager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PartyInfoWindow : UiPanelControl
{
	//**********************************************************
	//定数
	//**********************************************************
	private readonly string SELECT_SPRITE = "UI_inputbox_selected";
	private readonly string NON_SELECT_SPRITE = "UI_inputbox_normal";
	/// <summary>
	/// These strings are handed to each member bar as callback method names, so they must stay
	/// equal to the names of SelectExec and NullSelectExec, which nothing else in this class calls.
	/// </summary>
	private readonly string SELECT_METHOD_NAME = "SelectExec";
	private readonly string NULL_SELECT_METHOD_NAME = "NullSelectExec";
	/// <summary>
	/// SELECT_COLOR tints the active tab's background, and OFF_BUTTON_COLOR greys out the recruit
	/// tab for players who are not the leader.
	/// </summary>
	private readonly Color32 SELECT_COLOR = new Color32(153, 255, 51, 255);
	private readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);

	/// <summary>メニューモード</summary>
	private enum MenuMode {
		Member,		// パーティメンバー
		Recruit,	// パーティー募集
	}

	//**********************************************************
	//制御
	//**********************************************************

	/// <summary>タイトルラベル</summary>
	[SerializeField]
	private UILabel m_TitleLabel = null;

	/// <summary>パーティーメンバーボタンテキスト</summary>
	[SerializeField]
	private UILabel m_MemberButtonLabel = null;

	/// <summary>パーティー募集ボタンテキスト</summary>
	[SerializeField]
	private UILabel m_RecruitButtonLabel = null;

	/// <summary>閉じるボタンテキスト</summary>
	[SerializeField]
	private UILabel m_CloseButtonLabel = null;

	/// <summary>メンバー一覧ボタン背景</summary>
	[SerializeField]
	private UISlicedSprite m_MemberButtonBack = null;

	/// <summary>パーティー募集ボタン背景</summary>
	[SerializeField]
	private UISlicedSprite m_RecruitButtonBack = null;

	/// <summary>パーティー募集ボタンオブジェクト</summary>
	[SerializeField]
	private GameObject m_RecruitButtonObj = null;

	/// <summary>パーティー募集ボタンのコライダー</summary>
	[SerializeField]
	private Collider recruitButtonCollider = null;
	
	/// <summary>ヘルプ本ボタン</summary>
	[SerializeField]
	private GameObject m_helpBookButton = null;
	/// <summary>ヘルプ本エレメント</summary>
	private HelpBookElement m_helpBookElement = null;

	//メンバーパネル*******************************************
	/// <summary>メンバー表示欄</summary>
	[SerializeField]
	private GameObject m_MemberListObject = null;

	/// <summary>セッション脱退ボタンのテキスト</summary>
	[SerializeField]
	private UILabel m_SecedeButtonLabel = null;

	/// <summary>メンバー脱退ボタンオブジェクト</summary>
	[SerializeField]
	private GameObject m_SecedeButtonObj = null;

	/// <summary>UIGrid</summary>
	[SerializeField]
	private UIGrid m_Grid = null;

	/// <summary>当たり判定</summary>
	[SerializeField]
	private BoxCollider m_Collider = null;

	/// <summary>パーティー効果ボタンオブジェクト</summary>
	[SerializeField]
	private GameObject m_PartyBonusButton = null;

	/// <summary>パーティー効果ボタンラベル</summary>
	[SerializeField]
	private UILabel m_PartyBonusButtonLabel = null;

	//募集中情報
	private PartyMemberInfo[] m_MemberInfos = null;

	//募集中メンバーバー
	private PartyMemberInfoBar[] m_MemberInfoArray = null;

	//メンバーバー用プレハブ
	private GameObject m_BarPrefab = null;

	//フォーカス用
	private UIFocusableComponent m_FocusCom = null;

	//制限レベルの範囲
	private int m_LimitLevelMin = 1;
	/// <summary>
	/// Level bounds of the recruit form. OnChildSubmit keeps min no greater than max, and Start
	/// replaces this max with the level cap from ReincarnationUtilBase.
	/// </summary>
	private int m_LimitLevelMax = 100;

	//募集中パネル*********************************************
	/// <summary>募集中表示欄</summary>
	[SerializeField]
	private GameObject m_PartyRecruitObject = null;

	/// <summary>募集コメント、メンバ募集人数、参加可能レベル、パスを指定するのご説明テキスト</summary>
	[SerializeField]
	private UILabel m_CommentTextLabel = null;

	[SerializeField]
	private UILabel m_CountTextLabel = null;

	[SerializeField]
	private UILabel m_LimitTextLabel = null;

	[SerializeField]
	private UILabel m_PasswordTextLabel = null;

	/// <summary>募集決定ボタンテキスト</summary>
	[SerializeField]
	private UILabel m_RecruitEnterButtonLabel = null;

	/// <summary>募集コメント入力</summary>
	[SerializeField]
	private InputCheck m_CommentInput = null;

	/// <summary>制限レベル下限入力</summary>
	[SerializeField]
	private InputCheck m_LimitMinInput = null;

	/// <summary>制限レベル上限入力</summary>
	[SerializeField]
	private InputCheck m_LimitMaxInput = null;

	/// <summary>パスワード入力</summary>
	[SerializeField]
	private InputCheck m_PasswordInput = null;

	/// <summary>メンバ募集人数入力</summary>
	[SerializeField]
	private CountInput m_CountInput = null;

	/// <summary>入力ボックスの背景部</summary>
	[SerializeField]
	private UISprite m_CommentInputBack = null;

	/// <summary>
	/// Each input background switches between SELECT_SPRITE (editable) and NON_SELECT_SPRITE
	/// (locked) in PartyRecruitUpdate.
	/// </summary>
	[SerializeField]
	private UISprite m_CountInputBack = null;

	[SerializeField]
	private UISprite m_LimitMinInputBack = null;

	[SerializeField]
	private UISprite m_LimitMaxInputBack = null;

	[SerializeField]
	private UISprite m_PasswordInputBack = null;

	[SerializeField]
	private UISprite m_RecruitEnterButtonBack = null;

	/// <summary>募集決定ボタンオブジェクト</summary>
	[SerializeField]
	private GameObject m_RecruitEnterButtonObj = null;

	/// <summary>UpArrowオブジェクト</summary>
	[SerializeField]
	private GameObject m_UpButtonObj = null;

	/// <summary>DownArrowオブジェクト</summary>
	[SerializeField]
	private GameObject m_DownButtonObj = null;

	/// <summary>パーティメンバー枠用のcollider</summary>
	[SerializeField]
	private BoxCollider m_CountInputColl = null;

	//メニューモード
	private MenuMode m_MenuMode = MenuMode.Member;

	//PartyManager
	private PartyManager m_PartyManager = null;

	// 自分のプレイヤーナンバー
	private int m_MyPlayerNo = 0;

    //**********************************************************
    //ユーザメソッド
    //**********************************************************
    protected override void Awake()
    {
		base.Awake();
		m_PartyManager = PartyManager.inst;
		// CreateBar instantiates this prefab once per party slot, so it must load before CreateBar
		// runs.
		m_BarPrefab = Resources.Load("UI/ArmyPartyMember") as GameObject;

		//メンバボタン
		m_MemberButtonLabel.text = StringTable.GetStringTable(StringTable.TablePartyInfo.BUTTON_MEMBER_LIST);

		//閉じるボタン
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.CommonButtonText.CLOSE);

		//パーティー効果ボタン
		m_PartyBonusButton.AddComponent<UiComponentControl>().panelControll = this;
		// Sizing the collider to the whole UI root lets it cover the full screen whenever it is
		// enabled, as it is while a member-select window is open.
		m_Collider.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 0f);
		m_PartyBonusButtonLabel.text = StringTable.GetStringTable(StringTable.TablePartyInfo.BUTTON_PARTY_BONUS);

		//メンバー作成
		m_MemberInfoArray = new PartyMemberInfoBar[PartyManager.PARTY_MEMBER_MAX];
		// The array must exist before CreateBar fills it, and CreateBar must run before SetFocus,
		// because GetFocusObjList adds every bar to the focus list.
		CreateBar();

		//ヘルプ本
		SetHelpBookElement();

		//パーティー募集ボタン
		m_RecruitButtonLabel.text = m_PartyManager.recruitFlag
			? StringTable.GetStringTable(StringTable.TablePartyInfo.BUTTON_PARTY_RECRUIT_CLOSE)
			: StringTable.GetStringTable(StringTable.TablePartyInfo.BUTTON_PARTY_RECRUIT);

		// 自分のPlayerNoを取得しておく
		m_MyPlayerNo =  PlayerController.inst.fieldPlayer.playerNo;

		//collider追加
		m_SecedeButtonObj.AddComponent<UiComponentControl>().panelControll = this;
		// OnClickTask and OnChildSubmit tell senders apart only by GameObject name, so these
		// objects must keep the names those handlers compare against.
		m_CountInput.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_LimitMinInput.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_LimitMaxInput.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_RecruitEnterButtonObj.AddComponent<UiComponentControl>().panelControll = this;

		//募集中テキスト
		m_CommentTextLabel.text = StringTable.GetStringTable(StringTable.TablePartyInfo.COMMENT_GUIDE);
		m_CountTextLabel.text = StringTable.GetStringTable(StringTable.TablePartyInfo.RECRUIT_COUNT_GUIDE);
		m_LimitTextLabel.text = StringTable.GetStringTable(StringTable.TablePartyInfo.LIMIT_LEVEL_GUIDE);
		m_PasswordTextLabel.text = StringTable.GetStringTable(StringTable.TablePartyInfo.PASSWORD_GUIDE);
		m_CommentInput.m_placeholderText = StringTable.GetStringTable(StringTable.TablePartyInfo.COMMENT_PLACEHOLDER);
		m_PasswordInput.m_placeholderText = StringTable.GetStringTable(StringTable.TablePartyInfo.PASSWORD_PLACEHOLDER);

		//セッションを脱退するボタン
		m_SecedeButtonLabel.text = StringTable.GetStringTable(StringTable.ErrorMessage.BUTTON_SESSION_RESCUE_OUT);

		//フォーカス設定
		SetFocus();
	}

	/// <summary>遷移時の定義</summary>
	IEnumerator Start()
	{
		// One slot is kept for the recruiter. With a max of 4, for example, the form allows
		// recruiting 1 to 3 players and starts at 3.
		int partyMax   = PartyManager.PARTY_MEMBER_MAX - 1;

		//パーティメンバー人数下限、パーティメンバー人数初期化
		m_CountInput.MinCnt = 1;
		m_CountInput.MaxCnt = partyMax; //他のメンバーを除いた募集可能人数
		m_CountInput.NowCnt = partyMax; //初期値はデフォルトのまま

		// The upper level bound starts at the reincarnation-based cap, and the lower bound keeps
		// its field default of 1.
		m_LimitLevelMax = ReincarnationUtilBase.GetMaxLevelFromReinCountMax();
		m_LimitMaxInput.text = m_LimitLevelMax.ToString();

		// Start is a coroutine so the first display can wait for the server refresh inside
		// DispExec.
		yield return StartCoroutine(DispExec());
	}

	/// <summary>主表示実行制御</summary>
	public IEnumerator DispExec()
    {
		// The refresh runs first because both panels read m_MemberInfos, and PartyRecruitUpdate
		// uses its Length to work out how many players can still be recruited.
		yield return StartCoroutine(PartyInfoUpdate());

		//メンバー一覧表示
		if (m_MenuMode == MenuMode.Member)
		{
			//メンバーボタン、メンバーリストオン
			m_MemberButtonBack.color = SELECT_COLOR;
			m_MemberListObject.SetActive(true);

			//パーティ募集ボタン、パーティ募集オフ
			m_RecruitButtonBack.color = Color.white;
			m_PartyRecruitObject.SetActive(false);

			if (m_PartyManager.leaderCharaNo == m_MyPlayerNo)
				m_TitleLabel.text = StringTable.GetStringTable(StringTable.TablePartyInfo.TITLE_RESCUE_INFO);
		}
		//メンバー募集
		else
		{
			//メンバーボタン、メンバーリストオフ
			m_MemberButtonBack.color = Color.white;
			m_MemberListObject.SetActive(false);

			//パーティ募集ボタン、パーティ募集オン
			m_RecruitButtonBack.color = SELECT_COLOR;
			m_PartyRecruitObject.SetActive(true);

			// What the recruit panel shows depends on recruitFlag: a read-only view of the posted
			// recruit, or an editable form.
			yield return StartCoroutine(PartyRecruitUpdate());

		}
	}

	/// <summary>メンバーバーを作る</summary>
	private void CreateBar()
	{
		//Barを作り自分の子にする
		PartyMemberInfoBar sBar = null;
		// The pool always holds PARTY_MEMBER_MAX bars, created hidden. PartyInfoUpdate only shows,
		// fills or hides them and never creates more.
		for (int i = 0; i < PartyManager.PARTY_MEMBER_MAX; i++)
		{
			sBar = CommonApiBase.CreatePreUI(m_BarPrefab, m_Grid.transform).GetComponent<PartyMemberInfoBar>();
			m_MemberInfoArray[i] = sBar;
			sBar.gameObject.SetActive(false);
		}
		//整列
		m_Grid.Reposition();
	}

	/// <summary>ヘルプ本エレメント設定</summary>
	private void SetHelpBookElement()
	{
		//募集中効果ボタンを押したときのページを指定
		Nullable<ContentInviteElement> inviteElem = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.PartyBonusStatus);
		// Find returns a nullable. The help button stays visible only when an enabled invite entry
		// exists and its help_book_id resolves to a help book.
		if(inviteElem != null && inviteElem.Value.isEnable == true)
		{
			//ヘルプ本
			m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(inviteElem.Value.help_book_id);
		}

		//ヘルプ本データがない場合は非表示
		if(m_helpBookElement == null)
		{
			m_helpBookButton.SetActive(false);
		}
	}

	/// <summary>メンバーを選択したときの処理</summary>
	/// <param name="MemberInfo">メンバー情報</param>
	private void SelectExec(PartyMemberInfo MemberInfo)
	{
		// The kind depends on whether the local player leads the party, not on which member was
		// tapped.
		PartyMemberSelectWindow.SelectKind kind;

		//リーダーならば
		if (m_PartyManager.leaderCharaNo == m_MyPlayerNo)
		{
			kind = PartyMemberSelectWindow.SelectKind.Leader;
		}
		//それ以外
		else
		{
			kind = PartyMemberSelectWindow.SelectKind.Member;
		}

		// The blocking collider stays on while the select window is open, and the callback turns
		// it off again.
		m_Collider.enabled = true;

		// The refresh runs on CommonUtilBase rather than this object, because this GameObject is
		// still inactive when the callback fires and Unity cannot start a coroutine on an inactive
		// object.
		PartyMemberSelectWindow partyMemberSelectWindow = PartyMemberSelectWindow.Create((bool res) => {
			if (res)
			{
				//リストアップデート
				CommonUtilBase.StartCoroutine(PartyInfoUpdate());
			}
			m_Collider.enabled = false;
			gameObject.SetActive(true);
		}, kind);
		partyMemberSelectWindow.SetInfo(MemberInfo.playerNo, MemberInfo.name, gameObject);
		// Hiding happens after the child window is created, so only its callback brings this
		// window back.
		gameObject.SetActive(false);
	}

	/// <summary>NULLで押した場合(パーティーを作る、参加する)のやつ</summary>
	private void NullSelectExec()
    {
		// The invite window gets the current member list. A true result closes all party windows.
		// Otherwise the window is reactivated before DispExec starts, since starting a coroutine
		// on an inactive object fails.
		PartyInviteWindow.Create((bool res) =>
		{
			if (res)
			{
				PartyWindowManager.m_inst.PartyInfoAllDelete();
			}
			else
			{
				gameObject.SetActive(true);
				StartCoroutine(DispExec());
			}
		}, m_MemberInfos);
		gameObject.SetActive(false);
	}

	/// <summary>セッションを脱退する場合</summary>
	private IEnumerator SecedeExec()
	{
		m_Collider.enabled = true;

		bool yes_noFlag = false;
		// A list of one member or fewer means leaving ends the party, so the final-confirm and
		// disbanded texts are used instead of the leave texts.
		bool singleFlag = m_MemberInfos.Length <= 1;

		//最後の一人なら確認
		if(singleFlag == true)
		{
			yield return StartCoroutine(GuildManager.CreateYesNoWindowTask(
				res => yes_noFlag = res,
				StringTable.GetStringTable(StringTable.ErrorMessage.TITLE_FINAL_CONFIRM),
				StringTable.GetStringTable(StringTable.ErrorMessage.LEAVE)));
		}
		else
		{
			yield return StartCoroutine(GuildManager.CreateYesNoWindowTask(
				res => yes_noFlag = res,
				StringTable.GetStringTable(StringTable.ErrorMessage.TITLE_SESSION_LEAVE),
				StringTable.GetStringTable(StringTable.ErrorMessage.CONFIRM_LEAVE) + "\n" + StringTable.GetStringTable(StringTable.ErrorMessage.NO_LIFE_STONE)));
		}

		// Declining only releases the blocking collider; no party state has changed yet.
		if (!yes_noFlag)
		{
			m_Collider.enabled = false;
			yield break;
		}

		// 救援クエスト中で他の参加者がいれば
		if (QuestMapController.instance != null && QuestMapController.instance.IsRescueable && QuestMapController.instance.ParticipantNum > 1)
		{
			yield return CommonUtilBase.StartCoroutine(QuestMapPartySecede());
			yield break;
		}

		//募集中なら募集を取り消す
		if (PartyManager.inst.myPartyAcceptInfo.HasValue)
		{
			PartyManager.inst.CancelRecruit(PartyManager.inst.myPartyAcceptInfo.Value);
		}

		yield return StartCoroutine(m_PartyManager.PartySecede());

		if (singleFlag == true)
		{
			yield return StartCoroutine(GuildManager.CreateOkWindowTask(
				StringTable.GetStringTable(StringTable.ErrorMessage.TITLE_FINAL_CONFIRM),
				StringTable.GetStringTable(StringTable.ErrorMessage.PARTY_DISBANDED)));
		}
		else
		{
			yield return StartCoroutine(GuildManager.CreateOkWindowTask(
				StringTable.GetStringTable(StringTable.ErrorMessage.TITLE_FINAL_CONFIRM_NEW),
				StringTable.GetStringTable(StringTable.ErrorMessage.LEAVE_COMPLETE)));
		}
		// Every party window is removed once the final OK dialog closes.
		PartyWindowManager.m_inst.PartyInfoAllDelete();
	}
	
	/// <summary>ヘルプ本ボタンクリック</summary>
	private void ClickHelpBookButton()
	{
		// Does nothing when SetHelpBookElement resolved no help book.
		if(m_helpBookElement == null)
		{
			return;
		}

		gameObject.SetActive(false);

		HelpContentExec helpContentExec = HelpContentExec.Create(res =>{
			gameObject.SetActive(true);
		}, m_helpBookElement);
	}

	/// <summary>パーティー効果ボタンクリック</summary>
	private void ClickPartyBonusButton()
	{
		// The window is hidden while the bonus window is open and restored in its callback
		// whatever the result.
		gameObject.SetActive(false);

		// パーティーボーナスウィンドウを開く
		MyPageStatusEffectWindow.Create( (GameConstants.WindowResult res) => {
			gameObject.SetActive(true);
		} );
	}

	/// <summary>パーティ募集中</summary>
	IEnumerator PartyRecruitUpdate()
	{
		//募集中時
		if (m_PartyManager.recruitFlag == true)
		{
			//募集情報がなければ募集中を解除
			if (!m_PartyManager.myPartyAcceptInfo.HasValue)
			{
				// A set flag with no stored recruit info is cleared and the method returns,
				// leaving the form's inputs as they were.
				m_PartyManager.recruitFlag = false;
				yield break;
			}

			//募集中に変更
			m_TitleLabel.text = StringTable.GetStringTable(StringTable.TablePartyInfo.TITLE_RECRUIT_INFO);
			m_RecruitEnterButtonLabel.text = StringTable.GetStringTable(StringTable.TablePartyInfo.CHANGE_DECISION);

			//入力拒否
			m_CommentInput.GetComponent<Collider>().enabled = false;
			m_LimitMinInput.GetComponent<Collider>().enabled = false;
			m_LimitMaxInput.GetComponent<Collider>().enabled = false;
			m_PasswordInput.GetComponent<Collider>().enabled = false;
			m_RecruitEnterButtonObj.GetComponent<Collider>().enabled = true;
			m_CountInputColl.enabled = false;

			m_RecruitEnterButtonLabel.color = Color.white;
			m_RecruitEnterButtonBack.color = Color.white;
			m_CommentInputBack.spriteName = NON_SELECT_SPRITE;
			m_CountInputBack.spriteName = NON_SELECT_SPRITE;
			m_LimitMinInputBack.spriteName = NON_SELECT_SPRITE;
			m_LimitMaxInputBack.spriteName = NON_SELECT_SPRITE;
			m_PasswordInputBack.spriteName = NON_SELECT_SPRITE;
			m_UpButtonObj.SetActive(false);
			m_DownButtonObj.SetActive(false);

			//情報取得
			PartyAcceptInfo acceptInfo = m_PartyManager.myPartyAcceptInfo.Value;

			//入力反映
			m_CommentInput.text = acceptInfo.comment;
			// The form fields and the cached level bounds are loaded from the posted recruit, so
			// the view matches what was sent.
			m_CountInput.NowCnt = acceptInfo.amount;
			m_LimitLevelMin = acceptInfo.minLv;
			m_LimitLevelMax = acceptInfo.maxLv;
			m_PasswordInput.text = acceptInfo.password;
			m_LimitMinInput.text = acceptInfo.minLv.ToString();
			m_LimitMaxInput.text = acceptInfo.maxLv.ToString();
		}
		else
		{
			m_TitleLabel.text = StringTable.GetStringTable(StringTable.TablePartyInfo.TITLE_RECRUIT);
			m_RecruitEnterButtonLabel.text = StringTable.GetStringTable(StringTable.TablePartyInfo.RECRUIT_DECISION);

			//メンバ募集人数の設定
			//自分を除くパーティメンバー人数
			m_CountInput.MinCnt = 1;
			// Recruitable slots are the max minus current members. With a max of 4 and 2 members,
			// MaxCnt and NowCnt are 2; with a full party MaxCnt is 0 and the enter button below is
			// disabled and greyed.
			m_CountInput.MaxCnt = PartyManager.PARTY_MEMBER_MAX - m_MemberInfos.Length; //他のメンバーを除いた募集可能人数
			m_CountInput.NowCnt = m_CountInput.MaxCnt;

			//入力反映
			m_CommentInput.defaultText = string.Empty;
			// defaultText is emptied before the default comment is put in as real text.
			m_CommentInput.text = StringTable.GetStringTable(StringTable.TablePartyInfo.COMMENT_DEFAULT);
			m_CommentInputBack.spriteName = SELECT_SPRITE;
			m_CountInputBack.spriteName = SELECT_SPRITE;
			m_LimitMinInputBack.spriteName = SELECT_SPRITE;
			m_LimitMaxInputBack.spriteName = SELECT_SPRITE;
			m_PasswordInputBack.spriteName = SELECT_SPRITE;
			m_UpButtonObj.SetActive(true);
			m_DownButtonObj.SetActive(true);

			//入力受付
			m_CommentInput.GetComponent<Collider>().enabled = true;
			m_LimitMinInput.GetComponent<Collider>().enabled = true;
			m_LimitMaxInput.GetComponent<Collider>().enabled = true;
			m_PasswordInput.GetComponent<Collider>().enabled = true;
			// Recruiting is only possible when at least one slot is free.
			m_RecruitEnterButtonObj.GetComponent<Collider>().enabled = (m_CountInput.MaxCnt > 0);
			m_CountInputColl.enabled = true;

			m_RecruitEnterButtonLabel.color = (m_CountInput.MaxCnt > 0) ? Color.white : Color.gray;
			m_RecruitEnterButtonBack.color = (m_CountInput.MaxCnt > 0) ? Color.white : Color.gray;
		}

		yield break;
	}

	/// <summary>パーティー情報アップデート</summary>
	IEnumerator PartyInfoUpdate()
	{
		//通信中
		CommonUtilBase.CreateConnectDialog();
		m_Collider.enabled = false;

		//最新パーティー情報を更新
		yield return (CommonApi.GetPartyMemberListStart((PartyMemberInfo[] infos, PartyMemberInfo leader, bool isArea) => {
			m_MemberInfos = infos;

			//パーティーメンバー情報反映
			m_PartyManager.SetPartyInfo(infos, leader, isArea);

			m_TitleLabel.text = StringTable.GetStringTable(StringTable.TablePartyInfo.TITLE_RESCUE_INFO);
		}, true));

		//セッションを脱退ボタン
		if (m_MemberInfos.Length > 1)
		{
			m_SecedeButtonLabel.text = StringTable.GetStringTable(StringTable.ErrorMessage.BUTTON_SESSION_RESCUE_OUT);
		}
		else
		{
			m_SecedeButtonLabel.text = StringTable.GetStringTable(StringTable.ErrorMessage.BUTTON_SESSION_OUT);
		}

		//表示するバーの数
		int dispCount = 0;
		// Bars to show. With a max of 4 and 2 members, a non-WvW server shows 3 bars (two members
		// and one empty slot), a WvW server shows 2, and a full party shows 4.
		if (m_MemberInfos.Length < PartyManager.PARTY_MEMBER_MAX)
		{
			if (GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo))
			{
				dispCount = m_MemberInfos.Length;
			}
			else
			{
				//空き枠を1つ追加
				dispCount = m_MemberInfos.Length + 1;
			}
		}
		else
		{
			dispCount = PartyManager.PARTY_MEMBER_MAX;
		}

		//リーダーでなければ募集ボタンを無効化
		if (m_PartyManager.leaderCharaNo != m_MyPlayerNo)
		{
			m_RecruitButtonLabel.color = OFF_BUTTON_COLOR;
			m_RecruitButtonBack.color = OFF_BUTTON_COLOR;
			recruitButtonCollider.enabled = false;
		}

		//情報表示更新
		for (int i = 0; i < m_MemberInfoArray.Length; i++)
		{
			if (i < dispCount)
			{
				// An empty slot appears only for a non-area party. Its bar calls NullSelectExec
				// with no member info.
				if (i < m_MemberInfos.Length)
				{
					//表示する
					m_MemberInfoArray[i].gameObject.SetActive(true);
					//情報入力
					m_MemberInfoArray[i].SetInfo(this.gameObject, SELECT_METHOD_NAME, m_MemberInfos[i], m_PartyManager.leaderCharaNo == m_MemberInfos[i].playerNo);
				}
				else if (!m_PartyManager.IsAreaParty)
				{
					//表示する
					m_MemberInfoArray[i].gameObject.SetActive(true);
					//NULL追加
					m_MemberInfoArray[i].SetInfo(this.gameObject, NULL_SELECT_METHOD_NAME, null, false);
				}
				else
				{
					//非表示
					m_MemberInfoArray[i].gameObject.SetActive(false);
				}
			}
			else
			{
				//非表示
				m_MemberInfoArray[i].gameObject.SetActive(false);
			}
		}

		//整列
		m_Grid.Reposition();

		//通信終了
		CommonUtilBase.DeleteConnectDialog();

		//フォーカス対象更新
		m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	/// <summary>オブジェクトが選択された場合</summary>
	/// <param name="component">対象のコンポーネント</param>
	public override void OnChildClick(GameObject component)
    {
		// Clicks run as a coroutine so handlers can wait for dialogs and server calls.
		StartCoroutine(OnClickTask(component));
	}

	/// <summary>
	/// Typed levels are parsed into the range 1 to the level cap, and the other bound follows. For
	/// example, submitting a minimum of 80 while the maximum is 50 raises the maximum to 80.
	/// </summary>
	public override void OnChildSubmit(GameObject component){
		String name = component.name;
		if (name == "LimitMinInput")
		{
			m_LimitLevelMin = CommonUtilBase.StringToInt(1,ReincarnationUtilBase.GetMaxLevelFromReinCountMax(), m_LimitMinInput.text);

			//最小-目標値
			if (m_LimitLevelMin > m_LimitLevelMax)
			{
				m_LimitLevelMax = m_LimitLevelMin;
				m_LimitMaxInput.text = m_LimitLevelMax.ToString();
			}
		}
		else if (name == "LimitMaxInput")
		{
			m_LimitLevelMax = CommonUtilBase.StringToInt(1, ReincarnationUtilBase.GetMaxLevelFromReinCountMax(), m_LimitMaxInput.text);

			//目標-最大
			if (m_LimitLevelMax < m_LimitLevelMin)
			{
				m_LimitLevelMin = m_LimitLevelMax;
				m_LimitMinInput.text = m_LimitLevelMin.ToString();
			}
		}
	}

	/// <summary>戻るキーの制御メソッド</summary>
	public override void OnBackKey()
	{
		//オーバーレイならば抜ける
		if (OverlayUiPanelControl.isExist == true) return;

		// Back closes every party window, unless an overlay panel is open.
		PartyWindowManager.m_inst.PartyInfoAllDelete();
	}

	/// <summary>フォーカス設定</summary>
	private void SetFocus()
	{
		// The cancel key moves focus to the close button instead of closing the window.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Vertical, gameObject);
		m_FocusCom.onCancelKeyAction = () => {
			m_FocusCom.SelectObject(m_CloseButtonLabel.transform.parent.gameObject, false);
		};
	}

	/// <summary>フォーカス対象のリスト</summary>
	private List<GameObject> GetFocusObjList()
	{
		// The list includes every bar, visible or not, plus both tabs' controls. The order of Add
		// calls is the order passed to UIFocusableComponent.
		List<GameObject> focusObjs = new List<GameObject>();
		focusObjs.Add(m_MemberButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_RecruitButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_CloseButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_PartyBonusButton);
		if (m_MemberInfoArray != null)
		{
			foreach (PartyMemberInfoBar bar in m_MemberInfoArray)
			{
				focusObjs.Add(bar.gameObject);
			}
		}
		focusObjs.Add(m_SecedeButtonObj);
		focusObjs.Add(m_CommentInput.gameObject);
		focusObjs.Add(m_CountInput.InputObj);
		focusObjs.Add(m_CountInput.UpArrowObj);
		focusObjs.Add(m_CountInput.DownArrowObj);
		focusObjs.Add(m_LimitMinInput.gameObject);
		focusObjs.Add(m_LimitMaxInput.gameObject);
		focusObjs.Add(m_PasswordInput.gameObject);
		focusObjs.Add(m_RecruitEnterButtonObj);
		return focusObjs;
	}

	/// <summary>救援クエスト中のパーティー脱退</summary>
	private IEnumerator QuestMapPartySecede()
	{
		bool yesno = false;
		YesNoExec yesNoExec = YesNoExec.Create((bool res) => yesno = res,
			StringTable.GetStringTable(StringTable.ErrorMessage.TITLE_FINAL_CONFIRM_NEW),
			StringTable.GetStringTable(StringTable.ErrorMessage.CONFIRM_LEADER_SESSION_LIVE));

		//ウィンドウが閉じるまで待つ
		while (yesNoExec)
		{
			yield return null;
		}

		if (!yesno)
		{
			m_Collider.enabled = false;
			yield break;
		}

		//募集中なら募集を取り消す
		if (PartyManager.inst.myPartyAcceptInfo.HasValue)
		{
			PartyManager.inst.CancelRecruit(PartyManager.inst.myPartyAcceptInfo.Value);
		}

		// After leaving, the return-to-entrance check runs on CommonUtilBase, all party windows
		// close and the main UI is hidden.
		yield return m_PartyManager.PartySecede();

		CommonUtilBase.StartCoroutine(QuestMapController.instance.CheckReturnEntrance());
		PartyWindowManager.m_inst.PartyInfoAllDelete();
		UIManager.MainUIVisible = false;
	}

	/// <summary>ClickExec</summary>
	/// <param name="component">対象のコンポーネント</param>
	private IEnumerator OnClickTask(GameObject component) {
		String goName = component.name;

		// Each branch compares against a scene object name, so renaming those objects breaks
		// dispatch.
		if (goName == "MemberButtonLabel") {
			m_MenuMode = MenuMode.Member;
			yield return StartCoroutine(DispExec());
		} else if (goName == "RecruitButtonLabel") {
			m_MenuMode = MenuMode.Recruit;
			yield return StartCoroutine(DispExec());
		} else if (goName == "PartyBonusButton") {
			ClickPartyBonusButton();
		} else if (goName == "HelpBookButton") {
			ClickHelpBookButton();
		} else if (goName == "CloseButtonLabel") {
			PartyWindowManager.m_inst.PartyInfoAllDelete();
		} else if (goName == "SecedeButtonLabel") {
			yield return StartCoroutine(SecedeExec());
		} else if (goName == "RecruitEnterButton") {
			//募集中時は募集を取り消す
			if (m_PartyManager.recruitFlag == true)
			{
				m_PartyManager.CancelRecruit(m_PartyManager.myPartyAcceptInfo.Value);
				yield return StartCoroutine(GuildManager.CreateOkWindowTask(
					StringTable.GetStringTable(StringTable.TablePartyInfo.TITLE_RECRUIT_CANCEL),
					StringTable.GetStringTable(StringTable.TablePartyInfo.RECRUIT_CANCEL_MESSAGE)));

				m_RecruitButtonLabel.text = StringTable.GetStringTable(StringTable.TablePartyInfo.BUTTON_PARTY_RECRUIT);
				yield return StartCoroutine(PartyInfoUpdate());
				yield return StartCoroutine(PartyRecruitUpdate());
			}
			else
			{
				// The comment goes through the NG word table and invalid-character replacement
				// before it is sent. The password is passed as typed.
				string comment = CommonUtilBase.ReplaceInvalidChars(GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(m_CommentInput.text));
				// The confirm window gets the chosen count, the level bounds, and a reincarnation
				// range from 0 to its maximum. A true result closes every party window; otherwise
				// this window returns and redraws.
				PartyJoinCheckWindow.Create((res) => {
					if (res)
					{
						PartyWindowManager.m_inst.PartyInfoAllDelete();
					}
					else
					{
						gameObject.SetActive(true);
						StartCoroutine(DispExec());
					}
				}, comment, m_CountInput.NowCnt, m_LimitLevelMin, m_LimitLevelMax, 
					0, ReincarnationUtilBase.GetReincarnationCountMax(), m_PasswordInput.text);
				gameObject.SetActive(false);
			}
		}
	}
}
