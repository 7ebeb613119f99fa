/*
 * Drives the league menu panel. On Start it runs Init, which asks the server to set up league
 * data; on success it fetches status and results to fill the labels, ranking ranks and button
 * states. Button clicks come in through OnChildClick and run in the ClickTask coroutine, one flow
 * at a time: entry, stamina recovery, ranking, rules, inspection, rewards or help book.
 * m_isProcessing and a full-screen collider block other input during a flow, and m_isBackKey stays
 * false so the back key cannot destroy the window mid-flow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Panel whose buttons report clicks to OnChildClick through the UiComponentControl components
/// added in Awake.
/// </summary>
public class LeagueMenuWindow : UiPanelControl
{
	private enum ENTRY_SEARCH_CATEGORY
	{
		FREE_DEATH_MATCH,
		TEAM_DEATH_MATCH
	}

	[SerializeField]
	private UILabel m_nameLabel;
	[SerializeField]
	private UILabel m_rankPointLabel;
	[SerializeField]
	private UILabel m_staminaInfoLabel;
	[SerializeField]
	private UILabel m_staminaRecoverButtonLabel;
	[SerializeField]
	private UILabel m_toralRankingLabel;
	[SerializeField]
	private UILabel m_toralRankingRankLabel;
	[SerializeField]
	private UILabel m_featureRankingLabel;
	[SerializeField]
	private UILabel m_featureRankingRankLabel;
	[SerializeField]
	private UILabel m_resultInfoLabel;
	[SerializeField]
	private UILabel m_rankingButtonLabel;
	[SerializeField]
	private UILabel m_rankMatchButtonLabel;
	[SerializeField]
	private UILabel m_rankMatchButtonUseLabel;
	[SerializeField]
	private UILabel m_practiceButtonLabel;
	[SerializeField]
	private UILabel m_ruleDescButtonLabel;
	[SerializeField]
	private UILabel m_inspectionButtonLabel;
	[SerializeField]
	private UILabel m_rewardButtonLabel;
	[SerializeField]
	private UILabel m_closeButtonLabel;
	[SerializeField]
	private GameObject m_staminaRecoverButton;
	[SerializeField]
	private GameObject m_rankingButton;
	[SerializeField]
	private GameObject m_rankMatchButton;
	[SerializeField]
	private GameObject m_practiceMatchButton;
	[SerializeField]
	private GameObject m_ruleDescButton;
	[SerializeField]
	private GameObject m_inspectionButton;
	[SerializeField]
	private GameObject m_rewardButton;
	[SerializeField]
	private GameObject m_closeButton;
	[SerializeField]
	private GameObject m_helpBookButton;
	[SerializeField]
	private UISprite m_leagueRankIconSprite;
	[SerializeField]
	private UISprite m_staminaRecoverButtonSprite;
	[SerializeField]
	private UISprite m_staminaRecoverIconSprite;
	[SerializeField]
	private UISprite m_rankMatchButtonSprite;
	[SerializeField]
	private UISprite m_rankMatchIconSprite;
	/// <summary>
	/// Blocking collider, enabled while loading or while a flow runs so taps cannot reach the
	/// buttons; Awake sizes and positions it.
	/// </summary>
	[SerializeField]
	private BoxCollider m_ScreenCollider = null;

	/// <summary>
	/// True only after LeagueDataInitStart returned OK; until then OnChildClick ignores every
	/// click.
	/// </summary>
	private bool m_isInit;
	/// <summary>
	/// Gate for OnBackKey; each flow clears it while its dialog is open and sets it again on exit.
	/// </summary>
	private bool m_isBackKey;
	/// <summary>
	/// Held for the whole of one click so a second click is dropped instead of starting a parallel
	/// flow.
	/// </summary>
	private bool m_isProcessing;

	/// <summary>
	/// Read once in Awake; it is the default stamina before the server answers, and the maximum
	/// shown in the stamina label.
	/// </summary>
	private int m_staminaMax;

	private readonly int PAGE_MAX_BAR   = 10;

	private readonly float LEAGUE_STATUS_GET_INTERVAL = 30.0f;
	/// <summary>
	/// Set by ItemUseTask after a successful item use; Update consumes it and reruns
	/// UpdateLeagueStatus.
	/// </summary>
	private bool m_leagueStatusGetUpdate = false;

	/// <summary>
	/// Written by the LeagueMatchDialog callback; ClickTask reads it after the entry flow ends and
	/// re-dispatches the same click.
	/// </summary>
	private bool m_retryEntry = false;

	/// <summary>
	/// Latest status from the server; StaminaRecoverClickTask reads ticket_use_count from it and
	/// RankingRewardTask passes it to the reward window.
	/// </summary>
	private LeagueStatusGetResponse m_pvStatusResponse = null;

	private LeagueGvStatusGetResponse m_gvStatusResponse = null;

	/// <summary>
	/// Stays null when no enabled invite entry yields a help book; the help button is then hidden
	/// and OnClickHelpBook returns early.
	/// </summary>
	private HelpBookElement m_helpBookElement = null;
	private UIFocusableComponent m_FocusCom = null;

	public LeagueMenuWindow() : base()
	{
	}

	/// <summary>
	/// Instantiates the prefab under the UI root and returns its component; Awake runs at
	/// instantiation, Start and thus Init on a later frame.
	/// </summary>
	public static LeagueMenuWindow Create()
	{
		LeagueMenuWindow window =
			CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "world_a2/prefabs/ui_win_league_web_menu_common").GetComponent<LeagueMenuWindow>();
		return window;
	}

	/// <summary>
	/// Order matters here: optional buttons are destroyed and their fields nulled before SetFocus,
	/// so the focus list and links leave them out.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_staminaRecoverButton.AddComponent<UiComponentControl>().panelControll = this;
		m_rankingButton.AddComponent<UiComponentControl>().panelControll = this;
		m_rankMatchButton.AddComponent<UiComponentControl>().panelControll = this;
		m_practiceMatchButton.AddComponent<UiComponentControl>().panelControll = this;
		m_ruleDescButton.AddComponent<UiComponentControl>().panelControll = this;
		if (m_inspectionButton != null) {
			m_inspectionButton.AddComponent<UiComponentControl>().panelControll = this;
		}
		m_rewardButton.AddComponent<UiComponentControl>().panelControll = this;
		m_closeButton.AddComponent<UiComponentControl>().panelControll = this;
		m_helpBookButton.AddComponent<UiComponentControl>().panelControll = this;

		m_nameLabel.text = string.Empty;
		m_rankPointLabel.text = string.Empty;
		m_staminaInfoLabel.text = string.Empty;

		m_staminaRecoverButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_STAMINA_RECOVER_BTN);
		m_toralRankingLabel.text = StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_TOTAL_RANKING);
		m_toralRankingRankLabel.text = string.Empty;
		m_featureRankingLabel.text = StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_CURRENT_SEASON_RANKING);
		m_featureRankingRankLabel.text = string.Empty;
		m_resultInfoLabel.text = string.Empty;
		m_rankingButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SYS_COMMON_ALLIANCE_RANKING);
		m_rankMatchButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SYS_NOTICE_3006);
		m_practiceButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SYS_NOTICE_3007);
		m_ruleDescButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_RULE_DESC);
		if (m_inspectionButtonLabel != null) {
			m_inspectionButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SYS_NOTICE_3008);
		}
		m_rewardButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_RANKING_REWARD);
		m_closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SYS_APP_CLOSE);

		m_staminaMax = LeagueUtil.GetStaminaMax();

		m_isInit = false;

		// The collider is moved to z -10 and given the screen's pixel size, e.g. 1920 by 1080 by
		// 1, then disabled until a flow needs it.
		BoxCollider boxCollider = this.m_ScreenCollider;
		Vector3 center = this.m_ScreenCollider.center;
		boxCollider.center = new Vector3(center.x, center.y, -10f);
		this.m_ScreenCollider.size = new Vector3((float)Screen.width, (float)Screen.height, 1f);
		this.m_ScreenCollider.enabled = false;

		// Removes any UiComponentControl on the blocker's object, so taps on the blocker are not
		// routed as button clicks.
		Destroy(m_ScreenCollider.gameObject.GetComponent<UiComponentControl>());
		m_isBackKey = true;
		m_isProcessing = false;

		// With the shop ignored, the recover button is destroyed and its field cleared, which
		// UpdateLeagueStatus, SetFocus and GetFocusObjList depend on.
		if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
		{
			if (m_staminaRecoverButton != null) {
				Destroy(m_staminaRecoverButton); m_staminaRecoverButton = null;
			}
		}
		// Without the inspection button, Init later moves the reward and close buttons to x -200
		// and 200 to fill its place.
		if (!LeagueUtil.IsEnableInspectorUI()) {
			Destroy(m_inspectionButton); m_inspectionButton = null;
		}

		SetHelpBookElement();

		SetFocus();
	}

	/// <summary>
	/// Only an enabled invite entry for LEAGUE_MATCH_WINDOW supplies a help book id; if there is no
	/// entry, it is disabled, or the lookup gives null, the help button is hidden.
	/// </summary>
	private void SetHelpBookElement()
	{
		ContentInviteElement? content_invite = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.LEAGUE_MATCH_WINDOW);
		if (content_invite.HasValue) {
			ContentInviteElement element = content_invite.Value;
			if (element.isEnable) {
				m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(element.help_book_id);
			}
		}
		if (m_helpBookElement == null) {
			m_helpBookButton.SetActive(false);
		}
	}

	private void Start()
	{
		StartCoroutine(Init());
	}

	/// <summary>
	/// Runs the refresh requested by ItemUseTask; the flag is cleared first so that one request
	/// starts exactly one refresh.
	/// </summary>
	private void Update()
	{
		if (m_leagueStatusGetUpdate) {
			m_leagueStatusGetUpdate = false;
			StartCoroutine(UpdateLeagueStatus());
		}
	}

	/// <summary>
	/// On failure an OK dialog destroys the window, and m_isInit and m_isBackKey stay false, so
	/// only that dialog can close it.
	/// </summary>
	public IEnumerator Init()
	{
		ServerApiResult result = ServerApiResult.ERROR;

		m_ScreenCollider.enabled = true;
		m_isInit = false;
		m_isBackKey = false;
		// The rank icon stays hidden until UpdateLeagueStatus has set its sprite.
		m_leagueRankIconSprite.enabled = false;

		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.LeagueDataInitStart(
			(response) => result = response.result
		);
		CommonUtilBase.DeleteConnectDialog();

		if (result != ServerApiResult.OK)
		{
			string title = StringTable.GetStringTable(StringTable.TableData.SYS_COMMON_MSG_TITLE);
			string errorMessage = StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_DATA_INIT_ERROR);

			// ウィンドウを生成
			OkWindowExec.Create((_ret) => {
					this.CloseWindow();
				},
				title,
				errorMessage);

			m_isBackKey = false;
			yield break;
		}

		m_isInit = true;

		yield return CommonUtilBase.StartCoroutine(UpdateLeagueStatus());

		if (m_inspectionButton == null) {
			m_rewardButton.transform.localPosition = new Vector3(-200f, 0f, 0f);
			m_closeButton.transform.localPosition = new Vector3(200f, 0f, 0f);
		}

		// リーグランク主画像
		m_leagueRankIconSprite.enabled = true;

		m_isBackKey = true;
		m_ScreenCollider.enabled = false;
	}

	/// <summary>
	/// Runs two server calls in sequence, status then results. If the status callback never fires,
	/// the defaults stand: full stamina, rank 1, and ranking ranks of -1, which display as "-".
	/// </summary>
	public IEnumerator UpdateLeagueStatus()
	{
		int stamina = m_staminaMax;
		TimeSpan staminaRecoverTime = new TimeSpan();
		int rankPoint = 0;
		int rank = 1;
		int totalRankingRank = -1;
		int fetureRankingRank = -1;

		yield return CommonApi.LeagueStatusGetStart((response) =>
		{
			m_pvStatusResponse = response;
			stamina = response.stamina;
			staminaRecoverTime = response.staminaRecoverTime;
			rankPoint = response.rank_point;
			rank = response.rank;
			totalRankingRank = response.total_ranking_rank;
			fetureRankingRank = response.feture_ranking_rank;
		}
		);
		LeagueResultGetResponse resultRes = null;
		yield return CommonApi.LeagueResultGetStart((response) =>
			{
				resultRes = response;
			}
		);

		// ステータス
		m_nameLabel.text = PlayerController.inst.fieldPlayer.playerName;
		LeagueUtil.SetRankSprite(this.m_leagueRankIconSprite, rank);

		m_rankPointLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_RANK_POINT), rankPoint);

		string staminaText = string.Empty;
		if (stamina <= 0) {
			staminaText += string.Format("{0}", stamina);
		} else {
			staminaText += string.Format("{0}", stamina);
		}
		m_staminaInfoLabel.text = string.Format(
			StringTable.GetStringTable(StringTable.TableData.SYS_NOTICE_3005),
			staminaText, m_staminaMax
		);

		string info_text = string.Empty;

		// 通算成績
		float winCount = resultRes.rankMatchTotalWin;
		// Counts become floats so the ratio is not integer division.
		float loseCount = resultRes.rankMatchTotalLose;
		float drawCount = resultRes.rankMatchTotalDraw;
		// For example 3 wins, 1 loss and 0 draws give 0.75 and show "75%"; 2 of 3 gives 66.67 and
		// the int cast truncates it to "66%". With no games the ratio stays 0 and no division
		// happens.
		float winPer = 0f;
		if (winCount + loseCount + drawCount > 0f)
			winPer = winCount / (winCount + loseCount + drawCount);

		info_text += StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_RESULT_INFO_1);
		info_text += "\n";
		info_text += StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_TOTAL_MATCH);
		info_text += "\n";
		info_text += StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_RANK_MATCH_WIN_LOSE);
		info_text += string.Format(StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_WIN_LOSE_TIE), winCount, loseCount, drawCount);
		info_text += "\n";
		info_text += StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_WIN_PERCENT);
		info_text += string.Format("{0}%", (int)(winPer * 100f));
		info_text += "\n";

		// シーズン成績
		winCount = resultRes.rankMatchSeasonWin;
		loseCount = resultRes.rankMatchSeasonLose;
		drawCount = resultRes.rankMatchSeasonDraw;
		winPer = 0f;
		if (winCount + loseCount + drawCount > 0f)
			winPer = winCount / (winCount + loseCount + drawCount);

		info_text += StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_RESULT_INFO_2);
		info_text += "\n";
		info_text += StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_RANK_MATCH_WIN_LOSE);
		info_text += string.Format(StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_WIN_LOSE_TIE), winCount, loseCount, drawCount);
		info_text += "\n";
		info_text += StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_WIN_PERCENT);
		info_text += string.Format("{0}%", (int)(winPer * 100f));

		// From the check date onward, the season play count is appended against the needed count,
		// e.g. "12/20".
		if (SceneManager.serverTimeManager.SeverTime >= LeagueUtil.GetLeagueRankingRewardNeedCountCheckDate())
		{
			info_text = String.Format(
				"{0}\n{1}{2}/{3}",
				info_text,
				StringTable.GetStringTable(StringTable.TableData.SYS_NOTICE_SEASON_MATCH_COUNT_3005),
				resultRes.rankMatchSeasonTotalPlay,
				LeagueUtil.GetLeagueRankingRewardNeedCount()
			);
		}

		this.m_resultInfoLabel.text = info_text;

		// Ranks of zero or below, including the -1 default, are shown as "-".
		m_toralRankingRankLabel.text = string.Format("{0}", totalRankingRank <= 0 ? "-" : totalRankingRank.ToString());
		m_featureRankingRankLabel.text = string.Format("{0}", fetureRankingRank <= 0 ? "-" : fetureRankingRank.ToString());

		// Stamina recovery is clickable only when stamina is 0 or below, and rank match only when
		// it is above 0, so the two buttons are always in opposite states. The null check covers
		// the recover button removed in Awake.
		if (this.m_staminaRecoverButton != null)
		{
			if (stamina <= 0) {
				this.m_staminaRecoverButtonLabel.color = Color.white;
				this.m_staminaRecoverButtonSprite.color = Color.white;
				this.m_staminaRecoverIconSprite.color = Color.white;
				this.m_staminaRecoverButton.GetComponent<Collider>().enabled = true;
			}
			else
			{
				this.m_staminaRecoverButtonLabel.color = Color.gray;
				this.m_staminaRecoverButtonSprite.color = Color.gray;
				this.m_staminaRecoverIconSprite.color = Color.gray;
				this.m_staminaRecoverButton.GetComponent<Collider>().enabled = false;
			}
		}

		if (this.m_rankMatchButton != null)
		{
			if (stamina <= 0)
			{
				this.m_rankMatchButtonLabel.color = Color.gray;
				this.m_rankMatchButtonUseLabel.color = Color.gray;
				this.m_rankMatchButtonSprite.color = Color.gray;
				this.m_rankMatchIconSprite.color = Color.gray;
				this.m_rankMatchButton.GetComponent<Collider>().enabled = false;
			}
			else
			{
				this.m_rankMatchButtonLabel.color = Color.white;
				this.m_rankMatchButtonUseLabel.color = Color.white;
				this.m_rankMatchButtonSprite.color = Color.white;
				this.m_rankMatchIconSprite.color = Color.white;
				this.m_rankMatchButton.GetComponent<Collider>().enabled = true;
			}
		}
	}

	/// <summary>
	/// Clicks are dropped before Init succeeds and while another click's flow is running.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		if (!m_isInit) {
			return;
		}
		if (m_isProcessing) {
			return;
		}

		StartCoroutine(ClickTask(component));
	}

	/// <summary>
	/// Dispatches on the clicked object's name. For the cases that deactivate this object (ranking,
	/// inspection, reward and stamina recovery), Unity stops this coroutine at its next yield, so
	/// the closing lines never run; the callbacks instead restore the active state, the collider
	/// and m_isProcessing.
	/// </summary>
	private IEnumerator ClickTask(GameObject component)
	{
		m_isProcessing = true;
		m_ScreenCollider.enabled = true;

		string componentName = component.name;
		// 子オブジェクトなし
		switch (componentName) {
		case "ButtonClose":	// 閉じる
			this.CloseWindow();
			break;
		case "ButtonStaminaRecover":	// スタミナ回復
			yield return CommonUtilBase.StartCoroutine(this.StaminaRecoverClickTask());
			break;
		case "ButtonRanking":	// 対人ランキング
			gameObject.SetActive(false);

			yield return CommonUtilBase.StartCoroutine(RankingTask(() => {
				gameObject.SetActive(true);
				m_ScreenCollider.enabled = false;
				m_isProcessing = false;
			}));
			break;
		case "ButtonPractice":	// 練習試合
			yield return this.EntryStartTask(LeagueUtil.EntryRule.RankPracticeMatch);
			break;
		case "ButtonMatch":	// ランクマッチ
			yield return this.EntryStartTask(LeagueUtil.EntryRule.RankMatch);
			break;
		case "ButtonRule":	// ルール説明
			yield return CommonUtilBase.StartCoroutine(this.RuleDescTask());
			break;
		case "ButtonCheck":	// 検量
			gameObject.SetActive(false);
			// When the callback reports true, the window stays hidden.
			yield return CommonUtilBase.StartCoroutine(InspectionTask((isInspect) => {
				if (isInspect == false) {
					gameObject.SetActive(true);
					m_ScreenCollider.enabled = false;
					m_isProcessing = false;
				}
			}));
			break;
		case "ButtonReward":	// リワード
			gameObject.SetActive(false);

			yield return CommonUtilBase.StartCoroutine(RankingRewardTask(() => {
				gameObject.SetActive(true);
				m_ScreenCollider.enabled = false;
				m_isProcessing = false;
			}));
			break;
		case LeagueUtil.HelpBookButtonName:	// ヘルプブック
			OnClickHelpBook();
			break;
		}

		m_ScreenCollider.enabled = false;
		m_isProcessing = false;

		// エントリーの再試行
		if (m_retryEntry) {
			m_retryEntry = false;
			OnChildClick(component);
		}
	}

	public override void OnBackKey()
	{
		if (m_isBackKey) {
			CloseWindow();
		}
	}

	private void CloseWindow()
	{
		UnityEngine.Object.Destroy(gameObject);
	}

	/// <summary>
	/// Sends the rule as an int. On error it shows the message for that result code; on success it
	/// passes the server's wait duration to the match dialog. Either way it polls until the dialog
	/// object is destroyed, at which point it tests false.
	/// </summary>
	private IEnumerator EntryStartTask(LeagueUtil.EntryRule entryRule)
	{
		m_isBackKey = false;

		ServerApiResult         result = ServerApiResult.ERROR;
		int                     waitDuration_sec = 0;

		// エントリー開始
		yield return CommonApi.LeagueEntryStart((response) => {
			result = response.result;
			waitDuration_sec = response.waitDuration_sec;
		}, (int)entryRule);

		if (result != ServerApiResult.OK)
		{
			string title =
				StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_ERROR);

			// ウィンドウを生成
			OkWindowExec okWindow = OkWindowExec.Create((_ret) => {
				},
				title, LeagueUtil.GetLeagueEntryErrorMessage(result)
			);
			while (okWindow)
			{
				yield return null;
			}
		}
		else
		{
			LeagueMatchDialog dialog = LeagueMatchDialog.Create((retry) =>
				{
					m_retryEntry = retry;
				}, entryRule, waitDuration_sec
			);

			while (dialog)
			{
				yield return null;
			}
		}

		m_isBackKey = true;
	}

	/// <summary>
	/// The ignore check repeats the one in Awake. When the ticket use count has reached the
	/// maximum, only a message is shown. Otherwise the window hides and the buy menu opens for the
	/// recovery item; a purchase hands the bag to ItemUseTask and a cancel restores the window.
	/// </summary>
	private IEnumerator StaminaRecoverClickTask()
	{
		ItemElement    item = LeagueUtil.GetStaminaRecoverItemElement();
		OkWindowExec   okWindow = null;

		m_isBackKey = false;
		if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop) {
			m_isBackKey = true;
			yield break;
		}

		if (m_pvStatusResponse.ticket_use_count >= LeagueUtil.GetUseTicketMax())
		{
			okWindow = OkWindowExec.Create((res)
				=>
				{
				},
				StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_STAMINA_RECOVER_BTN),
				StringTable.GetStringTable(StringTable.TableData.SYS_NOTICE_3020),
				true, false);
			while (okWindow != null)
			{
				yield return null;
			}
			m_isBackKey = true;
		}
		else
		{
			gameObject.SetActive(false);
			AcShopItemBuyMenu.Create((res, bag) =>
				{
					if (res)
					{
						// Started through CommonUtilBase because this object is inactive and
						// cannot run coroutines itself.
						CommonUtilBase.StartCoroutine(this.ItemUseTask(bag));
					}
					else
					{
						m_isBackKey = true;
						gameObject.SetActive(true);
						m_ScreenCollider.enabled = false;
						m_isProcessing = false;
					}
				}, item.itemNo, IndividualWebItemBuyDialog.ProductSituationCodeType.dp_repair,
				StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_STAMINA_RECOVER_TITLE));
		}
	}

	/// <summary>
	/// Uses the purchased item by its unique number. Each failure code maps to its own message, and
	/// the window is restored when the error dialog closes.
	/// </summary>
	private IEnumerator ItemUseTask(InventoryListResponsePacket.Bag bag)
	{
		InventoryUseResponsePacket.Result result =
			InventoryUseResponsePacket.Result.OK;

		CommonUtilBase.CreateConnectDialog();
		// アイテム使用
		yield return NetManager.inst.ExchangePacket<InventoryUseResponsePacket>(
			(response) => {
				result = response.inResult;
			},
			new InventoryUseRequestPacket(bag.itemUniqueNo, true));
		CommonUtilBase.DeleteConnectDialog();

		if (result != InventoryUseResponsePacket.Result.OK) {
			string errMessage;
			if (result == InventoryUseResponsePacket.Result.ITEM_NUM_IS_ZERO) {
				errMessage = StringTable.GetStringTable(StringTable.TableData.SYS_COMMON_MSG_323);
			} else if (result == InventoryUseResponsePacket.Result.ITEM_USE_BAN) {
				errMessage = StringTable.GetStringTable(StringTable.TableData.SYS_NOTICE_306);
			} else {
				errMessage = StringTable.GetStringTable(StringTable.TableData.SYS_NOTICE_3020);
			}

			// ウィンドウを生成
			OkWindowExec.Create((res) => {
				m_isBackKey = true;
				m_ScreenCollider.enabled = false;
				m_isProcessing = false;
				gameObject.SetActive(true);
			},
				StringTable.GetStringTable(StringTable.TableData.SYS_COMMON_MSG_295),
				errMessage,
				true, false);
		} else {
			// 再取得
			m_leagueStatusGetUpdate = true;

			m_isBackKey = true;
			m_ScreenCollider.enabled = false;
			m_isProcessing = false;
			gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the rule text in a scrolling window with a close label and waits until that window is
	/// destroyed.
	/// </summary>
	private IEnumerator RuleDescTask()
	{
		string errorDescription      = null;
		string errorMessage          = null;

		m_isBackKey = false;

		errorDescription = string.Format(
			"{0}",
			StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_RULE_DESC_TITLE));

		errorMessage = string.Format(
			"{0}",
			StringTable.GetStringTable(StringTable.TableData.SYS_OUTAIL_RULE_DESC_MSG));

		OkWindowExec okWindow = OkWindowExec.CreateLabelScrollMenu((ret) => { },
			errorDescription,
			errorMessage);
		okWindow.SetButtonLabelText(StringTable.GetStringTable(StringTable.TableData.SYS_APP_CLOSE));
		while (okWindow)
		{
			yield return null;
		}

		m_isBackKey = true;
	}

	/// <summary>
	/// Polls each frame until the ranking UI reports it has finished, then re-enables the back key
	/// before calling dst.
	/// </summary>
	private IEnumerator RankingTask(Action dst)
	{
		PvPRanking.UIClient ui = new PvPRanking.UIClient();

		m_isBackKey = false;
		bool is_finished = false;
		ui.StartLeagueOnly(() =>
			{
				is_finished = true;
			});
		while (!is_finished)
		{
			yield return null;
		}

		m_isBackKey = true;

		if (dst != null) {
			dst();
		}
	}

	private IEnumerator RankingRewardTask(Action dst)
	{
		m_isBackKey = false;
		LeagueRewardWindow rewardWindow = LeagueRewardWindow.Create(m_pvStatusResponse);
		// The reward window is offset by -10 on z from its own position; the inspection window
		// gets the same offset.
		rewardWindow.transform.localPosition = rewardWindow.transform.localPosition + new Vector3(0f, 0f, -10f);
		while (rewardWindow) {
			yield return null;
		}

		m_isBackKey = true;

		if (dst != null) {
			dst();
		}
	}

	/// <summary>
	/// isInspect keeps the last value the window reported and is handed to dst only after the
	/// window closes.
	/// </summary>
	private IEnumerator InspectionTask(Action<bool> dst)
	{
		m_isBackKey = false;
		bool isInspect = false;
		LeagueInspectionWindow inspectionWindow = LeagueInspectionWindow.Create((isBattle) => {
			isInspect = isBattle;
		});

		inspectionWindow.transform.localPosition = inspectionWindow.transform.localPosition + new Vector3(0f, 0f, -10f);

		while (inspectionWindow)
		{
			yield return null;
		}

		m_isBackKey = true;

		if (dst != null) {
			dst(isInspect);
		}
	}

	/// <summary>
	/// Hides the menu while the help content is open; its callback shows the menu again.
	/// </summary>
	private void OnClickHelpBook()
	{
		if (m_helpBookElement == null) {
			return;
		}

		gameObject.SetActive(false);

		HelpContentExec help = HelpContentExec.Create((res)=>{
			gameObject.SetActive(true);
			return;
		}, m_helpBookElement);
	}

	/// <summary>
	/// Builds the focus component from GetFocusObjList, then links each button to four neighbours.
	/// Removed buttons appear as null neighbours. Without the inspection button, links that would
	/// lead to it fall back to the reward or close button.
	/// </summary>
	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.BOTH, gameObject); 
		
		//スタミナ回復
		GameObject staminaRecoverButton = m_staminaRecoverButton;
		
		//ランキング
		GameObject rankingButton = m_rankingButton;

		//ランクマッチ
		GameObject rankMatchButton = m_rankMatchButton;
		
		//練習試合
		GameObject practiceMatchButton = m_practiceMatchButton;

		//ルール説明
		GameObject ruleDescButton = m_ruleDescButton;

		//チェックボタン
		GameObject checkButton = m_inspectionButton;

		//報酬
		GameObject rewardButton = m_rewardButton;

		//閉じるボタン
		GameObject closeButton = m_closeButton;

		//スタミナ回復
		if (staminaRecoverButton != null) {
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(staminaRecoverButton, closeButton, rankMatchButton, rankMatchButton, rankingButton));
		}

		//ランキング
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(rankingButton, staminaRecoverButton, (checkButton != null) ? checkButton : rewardButton, ruleDescButton, ruleDescButton));

		//ランクマッチ
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(rankMatchButton, staminaRecoverButton, practiceMatchButton, rankingButton, rankingButton));

		//練習試合
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(practiceMatchButton, rankMatchButton, ruleDescButton, rankingButton, rankingButton));

		//ルール説明
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(ruleDescButton, practiceMatchButton, closeButton, rankingButton, rankingButton));

		//閉じる
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(closeButton, ruleDescButton, staminaRecoverButton, (checkButton != null) ? checkButton : rewardButton, rewardButton));

		//報酬
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(rewardButton, rankingButton, staminaRecoverButton, closeButton, (checkButton != null) ? checkButton : closeButton));

		//チェックボタン
		if (m_inspectionButton != null) {
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(checkButton, rankingButton, staminaRecoverButton, rewardButton, closeButton));
		}
	}

	/// <summary>
	/// The stamina recovery and inspection buttons are listed only when Awake kept them; the other
	/// buttons are always added, in a fixed order.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjList = new List<GameObject>();

		// スタミナ回復
		if (m_staminaRecoverButton != null) {
			focusObjList.Add(m_staminaRecoverButton);
		}
		// ランキング
		focusObjList.Add(m_rankingButton);
		// ランクマッチ
		focusObjList.Add(m_rankMatchButton);
		// 練習試合
		focusObjList.Add(m_practiceMatchButton);
		// ルール説明
		focusObjList.Add(m_ruleDescButton);
		// 報酬
		focusObjList.Add(m_rewardButton);
		// 閉じる
		focusObjList.Add(m_closeButton);
		// チェックボタン
		if (m_inspectionButton != null) {
			focusObjList.Add(m_inspectionButton);
		}
		
		return focusObjList;
	}
}
