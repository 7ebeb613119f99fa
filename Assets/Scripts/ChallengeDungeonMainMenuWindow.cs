/*
 * Drives a paged dungeon menu that switches between three views: recruiting rooms, a category
 * picker, and the tryable dungeons of one category. Start loads data first: the current time, bag
 * items, recruiting rooms sorted into per-category lists, tryable dungeons grouped by category,
 * and the player's guild number. It then opens on the recruiting view. A fixed pool of BAR_MAX
 * bars is reused for every view and page, and UpdateBar fills it according to m_DispBarKind,
 * m_selectCategory and m_AdventCategory. The view handlers reposition the scroll widgets from
 * positions cached in Awake, and the clip range is rebuilt from the cached panel rectangle. Button
 * clicks run as coroutines, guarded by m_isUpdateExce, and child menus hide this window until they
 * report OK or CANCEL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeDungeonMainMenuWindow : UiPanelControl
{
	//ラベル類
	[SerializeField] private BarPageControl m_BarPageCtrl;
	[SerializeField] private UILabel m_LeftTitleLabel;
	[SerializeField] private UILabel m_RightTitleLabel;

	[SerializeField] private UILabel m_DPRepairButtonLabel;
	[SerializeField] private UILabel m_RecruitingButtonLabel;
	[SerializeField] private UILabel m_CreateButtonLabel;
	[SerializeField] private UILabel m_CloseButtonLabel;
	[SerializeField] private UILabel m_updateButtonLabel;
	[SerializeField] private UILabel m_categoryButtonLabel;
	[SerializeField] private UILabel m_returnButtonLabel;

	[SerializeField] private UILabel m_TryCountLabel;
	[SerializeField] private UILabel m_TryRepairLabel;


	//ボタン類
	[SerializeField] private UISprite m_DPRepairButtonSprite;
	[SerializeField] private UISprite m_RecruitingButtonSprite;
	[SerializeField] private UISprite m_CreateButtonSprite;

	[SerializeField] private BoxCollider m_DPRepairButtonCol;
	[SerializeField] private BoxCollider m_RecruitingButtonCol;
	[SerializeField] private BoxCollider m_CreateButtonCol;

	[SerializeField] private UIScrollBar m_scrollBar;
	[SerializeField] private UISprite m_barFrame;

	[SerializeField] private UIGrid m_Grid;
	[SerializeField] private UIPanel m_ScrollPanel;
	[SerializeField] private UIDraggablePanel m_DragPanel;
	[SerializeField] private PullDownListButton m_PullDownAdventCategory;
	/// <summary>
	/// Index of the advent pull-down filter. It is compared against
	/// ChallengeDungeonMainMenuBar.ADVENT_CATEGORY values in both CategolizeAdventList and
	/// UpdateBar.
	/// </summary>
	private int m_AdventCategory;

	[SerializeField] private UIGrid m_categoryGrid;
	[SerializeField] private TweenScale m_categoryTween;


	[SerializeField] private LimitLvInput m_limitLvInput;

	/// <summary>
	/// Set while OnClickTask runs, so OnChildClick drops further clicks until the current button
	/// coroutine finishes.
	/// </summary>
	private bool m_isUpdateExce = false;

	private List<CategoryBar> m_categoryBarList;
	/// <summary>
	/// Category whose list is shown. NONE doubles as the key of the list that holds every
	/// recruiting room.
	/// </summary>
	private ChallengeDungeonElement.Category m_selectCategory = ChallengeDungeonElement.Category.NONE;


	private List<ChallengeDungeonMenuBar> m_BarList;
	private GameObject m_BarPrefab;
	private DISP_BAR_KIND m_DispBarKind = DISP_BAR_KIND.RECRUIT;
	/// <summary>
	/// Stays -1 until the guild request answers. Any value of zero or below is treated as not
	/// belonging to a guild, which grays out guild-only dungeons.
	/// </summary>
	private int m_MyGuildNo = -1;

	/// <summary>
	/// Size of the bar pool and the number of entries per page. Every page and index calculation
	/// divides by it.
	/// </summary>
	private readonly int BAR_MAX = 10;
	private readonly Color32 SELECT_COLOR = new Color32(0x54, 0xff, 0x00, 0x80);
	private readonly Color32 NON_SELECT_COLOR = new Color32(0xff, 0xff, 0xff, 0xff);
	/// <summary>
	/// Method name handed to each bar as its event receiver target, so bar clicks are routed back
	/// to this window's GameObject by name.
	/// </summary>
	private readonly string SELECT_METHOD_NAME = NCMB.ChallengeDungeonMenuBarConstants.Method.DECIDE.GetValue<string>();
	private readonly string SELECT_CATEGORY_BAR_FUNC = NCMB.ChallengeDungeonCategoryBarConstants.Method.SELECT.GetValue<string>();


	//カテゴリー分け

	//募集
	private CompactDictionary<ChallengeDungeonElement.Category, List<ChallengeRoomDeteailInfo>> m_RecruitInfoDic;

	//挑戦
	private CompactDictionary<ChallengeDungeonElement.Category, List<ChallengeDungeonElement>> m_tryDungeonInfoDic;
	/// <summary>
	/// Upper bound for the try count. Awake replaces it with the DP_MAX constant when one exists,
	/// and isRepairButton disables the DP repair button once TryNum reaches it.
	/// </summary>
	private int TRY_MAX = 100;

	//ウィンドウ終了時の通知
	private Action<GameConstants.WindowResult> m_Result;

	private UIFocusableComponent m_FocusCom;

	//スクロールバー位置
	private float cacheGridPosY;
	/// <summary>
	/// Y positions captured once in Awake. Each layout method sets positions as a cached value plus
	/// a fixed offset, so switching views repeatedly never accumulates drift.
	/// </summary>
	private float cacheScrollBarPosY;
	private float cacheBarFramePosY;
	private float cachePageControlPosY;

	//パネル中心座標
	private Vector4 m_PanelCenterPos;

	//DP回復ボタンを押せるかの表示用
	private float prevDPTextUpdateTime = 0f;
	/// <summary>
	/// Update refreshes the DP texts at most once per 0.1 seconds of unscaled time, so the refresh
	/// keeps going while time scale is zero.
	/// </summary>
	private const float DP_TEXT_UPDATE_INTERVAL = 0.1f;

	//募集部屋の詳細情報
	public class ChallengeRoomDeteailInfo
	{
		/// <summary>
		/// Snapshot of a room together with the level limits from its detail request. IsLimitLv
		/// filters on these two bounds.
		/// </summary>
		public PvpRoomInfo room;
		public int minLv = 0;
		public int maxLv = 0;

		public ChallengeRoomDeteailInfo(PvpRoomInfo room, PvpRoomDetailInfo info)
		{
			this.room = room;
			minLv = info.limit_lv_min;
			maxLv = info.limit_lv_max;
		}
	}

	/// <summary>
	/// Layout heights and offsets shared by the layout methods and GetCustomClipRange. The advent
	/// layout is DEFAULT_MOVE lower and uses ADVENT_SCALE for its height.
	/// </summary>
	const float DEFAULT_SCALE = 400f;
	const float ADVENT_SCALE = 370f;
	const float ADVENT_OFFSET = 15f;
	const float DEFAULT_MOVE = 70f;

	public ChallengeDungeonMainMenuWindow()
	{
	}

	public static ChallengeDungeonMainMenuWindow Create(Action<GameConstants.WindowResult> in_result)
	{
		// The caller receives the window right after it is instantiated; m_Result is assigned
		// afterwards, so nothing before Start may invoke it.
		ChallengeDungeonMainMenuWindow window =
			CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, ChallengeDungeonMenuConstants.Path.MAIN_MENU)
				.GetComponent<ChallengeDungeonMainMenuWindow>();

		window.m_Result = in_result;

		return window;
	}

	//初回起動時の参照処理
	protected override void Awake()
	{
		base.Awake();

		// Cache the clip range and positions before any layout method moves these widgets.
		m_PanelCenterPos = m_ScrollPanel.clipRange;
		// The page control calls back with a 1-based page number, which UpdateBar turns into a
		// start index.
		m_BarPageCtrl.UpdateFunc = (int page) =>
		{
			UpdateBar(page);
		};

		cacheGridPosY = m_Grid.transform.localPosition.y;
		//スクロールバーの上下
		cacheScrollBarPosY = m_scrollBar.transform.localPosition.y;
		cacheBarFramePosY = m_barFrame.transform.localPosition.y;
		cachePageControlPosY = m_BarPageCtrl.transform.localPosition.y;

		SetText();

		//挑戦回数の最大値
		int? dpMax = GlobalResources.GLOBAL_RESOURCES.constData.GetIntValueTry(GameConstants.DP_MAX);
		// Falls back to 100 when the constant table has no DP_MAX entry.
		TRY_MAX = dpMax.HasValue ? dpMax.Value : 100;

		m_tryDungeonInfoDic = new CompactDictionary<ChallengeDungeonElement.Category, List<ChallengeDungeonElement>>();
		m_BarList = new List<ChallengeDungeonMenuBar>();
		m_BarPrefab = Resources.Load(ChallengeDungeonMenuConstants.Path.BAR) as GameObject;

		// CreateBar must run before SetFocus, because GetFocusObjList adds every pooled bar to the
		// focus set.
		CreateBar();
		m_categoryBarList = new List<CategoryBar>();
		CreateCategoryBarList();

		//カテゴリーごとのリストを初期化
		m_RecruitInfoDic = new CompactDictionary<ChallengeDungeonElement.Category, List<ChallengeRoomDeteailInfo>>();
		// Keys run from 1 through NONE inclusive, so the NONE entry exists and collects every room
		// alongside its own category's list.
		for (int i = 1; i <= (int)ChallengeDungeonElement.Category.NONE; ++i)
		{
			List<ChallengeRoomDeteailInfo> info = new List<ChallengeRoomDeteailInfo>();
			m_RecruitInfoDic.Add((ChallengeDungeonElement.Category)i, info);
		}

		m_CreateButtonSprite.color = NON_SELECT_COLOR;
		m_RecruitingButtonSprite.color = SELECT_COLOR;

		SetFocus();

		// Resets the category drop-down tween to its non-forward state, so the first Toggle opens
		// it.
		m_categoryTween.Reset(false);
	}

	//文字設定
	private void SetText()
	{
		m_LeftTitleLabel.text = StringTable.GetStringTable(3684); //迷宮攻略
		m_RightTitleLabel.text = StringTable.GetStringTable(2904); //募集中
		m_DPRepairButtonLabel.text = StringTable.GetStringTable(2911); //DP回復

		// The category button starts on the label of NONE, matching the initial m_selectCategory.
		m_categoryButtonLabel.text = ChallengeDungeonMenuManager.inst.GetCategoryDispMessage(ChallengeDungeonElement.Category.NONE);
		m_CreateButtonLabel.text = StringTable.GetStringTable(2906); //迷宮を作る
		m_RecruitingButtonLabel.text = StringTable.GetStringTable(2904); //募集中
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CLOSE); //閉じる

		//挑戦回数
		m_TryCountLabel.text = string.Empty;
		//挑戦回数回復までの時間
		m_TryRepairLabel.text = string.Empty;

		m_returnButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BACK);
		m_updateButtonLabel.text = StringTable.GetStringTable(1980);
		m_limitLvInput.LimitLabelText = StringTable.GetStringTable(2047);
	}

	//初回起動処理
	private IEnumerator Start()
	{
		// The level filter starts at the widest range, 1 to the reincarnation maximum. Any change
		// re-runs ClickRecruit through CallChangeLimitLv.
		m_limitLvInput.LowLv = 1;
		m_limitLvInput.HighLv = ReincarnationUtilBase.GetMaxLevelFromReinCountMax();
		m_limitLvInput.LimitLowLevel = 1;
		m_limitLvInput.LimitHighLevel = ReincarnationUtilBase.GetMaxLevelFromReinCountMax();
		m_limitLvInput.UpdateFunc = CallChangeLimitLv;

		CreatePullDownSortBar();
		// The pull-down is only shown by ChangeCreateAdventLayout, for the SUDDEN category.
		m_PullDownAdventCategory.gameObject.SetActive(false);

		// Data loading happens only after the widgets above are configured, so the first
		// ClickRecruit sees valid level bounds.
		yield return Init();
	}

	//カテゴリーのプルダウン作成
	public void CreatePullDownSortBar()
	{
		// The pull-down's index in this list is what CategolizeAdventList compares against the
		// ADVENT_CATEGORY values.
		var catNameList = new List<string>();
		catNameList.Add(StringTable.GetStringTable(1485));
		catNameList.Add(StringTable.GetStringTable(3705));
		catNameList.Add(StringTable.GetStringTable(3708));

		m_PullDownAdventCategory.Init
			(
				catNameList,
				 (string labelName) =>
				 {
					 // Maps the chosen label back to its position. A label not found gives -1 and
					 // is ignored.
					 int catNow = catNameList.FindIndex(str => str == labelName);
					 if (catNow >= 0)
					 {
						 CategolizeAdventList(catNow);
					 }

				 }
			);
	}

	//プルダウンで選んだ時のリスト整理
	private void CategolizeAdventList(int category)
	{
		m_AdventCategory = category;
		// A new filter always restarts at page 1, and only the first BAR_MAX matches are placed
		// below.
		m_BarPageCtrl.NowPage = 1;

		// Reads the current category's list from the try dictionary, so this runs only after a
		// category has been picked in the TRY view.
		List<ChallengeDungeonElement> tryList = m_tryDungeonInfoDic[m_selectCategory];
		List<ChallengeDungeonElement> catList = new List<ChallengeDungeonElement>();

		if (category == (int)ChallengeDungeonMainMenuBar.ADVENT_CATEGORY.ALL)
		{
			//ギルド限定を弾く
			foreach (var dungeon in tryList)
			{
				if (dungeon.isGuildOnly) { continue; }
				catList.Add(dungeon);
			}
		}
		else if (category == (int)ChallengeDungeonMainMenuBar.ADVENT_CATEGORY.TREASURE)
		{
			//ギルド限定だけ
			foreach (var dungeon in tryList)
			{
				if (dungeon.isGuildOnly == false) { continue; }
				catList.Add(dungeon);
			}
		}
		//それ以外は全部いれる
		else
		{
			// Shares the dictionary's list without copying; it is only read here.
			catList = tryList;
		}

		//一旦全部消す
		for (int count = 0; count < BAR_MAX; ++count)
		{
			// Hides the whole pool first, so bars left over from a longer previous list do not
			// stay visible.
			m_BarList[count].gameObject.SetActive(false);
		}

		// space ends as the number of filled bars, at most BAR_MAX. Zero means the placeholder
		// "none" bar is shown.
		int space = 0;
		//表示個数分生成する
		for (; space < catList.Count && space < BAR_MAX; ++space)
		{
			m_BarList[space].gameObject.SetActive(true);
			m_BarList[space].DungeonInfo = catList[space];
			m_BarList[space].UpdateRemainingTime(ChallengeDungeonMenuManager.inst.NowTime);

			//ギルド限定で未参加ならグレーアウト
			if (catList[space].isGuildOnly && m_MyGuildNo <= 0)
			{
				m_BarList[space].GrayOut();
			}
		}

		//ダンジョンが見当たらない
		if (space == 0)
		{
			m_BarList[0].gameObject.SetActive(true);
			m_BarList[0].SetNoneBar(StringTable.GetStringTable(3709));
		}

		int listCount = catList.Count;
		// Page count rounds up, with one page even for an empty list. For example, 25 entries give
		// 25/10+1 = 3 pages; 20 entries give 3, and since 20%10 == 0 that drops to 2; 0 entries
		// give 1.
		int page = listCount / BAR_MAX + 1;
		if (page != 1 && listCount % BAR_MAX == 0)
		{
			page--;
		}
		m_BarPageCtrl.MaxPage = page;

		m_Grid.Reposition();

		m_scrollBar.scrollValue = 0;
	}

	//初期化コルーチン
	private IEnumerator Init()
	{
		yield return GetChalleDungeonInfo();

		// Counted up before the guild request and counted down in its callback, so ConnectCounter
		// tracks one outstanding connection.
		ConnectCounter.GetInstance().PlusCount();

		yield return CommonApi.GetGuildInfoStart((GuildInfo guild_info, GuildMemberInfo[] member_infos) =>
		{
			ConnectCounter.GetInstance().MinusCount();
			//自分がギルドに参加してるか確認（募集の所に使用するため）
			m_MyGuildNo = guild_info.guild_no;

		}, 0, false);

		// Sets the DP repair button state at once, without waiting for the first Update interval.
		isRepairButton();

		//募集ボタンを初期表示
		ClickRecruit();
	}

	//迷宮情報と募集情報をまとめて取得
	IEnumerator GetChalleDungeonInfo()
	{
		// The connect dialog covers the whole sequence. Time and bag data are fetched before the
		// lists that depend on them.
		CommonUtilBase.CreateConnectDialog();

		yield return ChallengeDungeonMenuManager.inst.GetNowTime();
		yield return ChallengeDungeonMenuManager.inst.GetBagItem();
		yield return GetRecrutingList();
		yield return GetTryDungeonList();

		CommonUtilBase.DeleteConnectDialog();
	}

	//挑戦回数の表示更新
	private void Update()
	{
		// Runs at most once per interval; between intervals it returns before touching the labels.
		if (DP_TEXT_UPDATE_INTERVAL <= Time.unscaledTime - prevDPTextUpdateTime)
		{
			isRepairButton();

			prevDPTextUpdateTime = Time.unscaledTime;
		}
		else
		{
			return;
		}

		string remruTimeText = string.Empty;
		string repairTimeText = string.Empty;

		// The manager fills both strings by reference: the try count text and the time until the
		// next repair.
		ChallengeDungeonMenuManager.inst.TimeUpdate(ref remruTimeText, ref repairTimeText);

		m_TryRepairLabel.text = repairTimeText;
		m_TryCountLabel.text = remruTimeText;
	}

	//バーを作成
	private void CreateBar()
	{
		for (int count = 0; count < BAR_MAX; ++count)
		{
			ChallengeDungeonMenuBar menuBar =
				ChatWindowExec.CreatePreUI
				(
					m_BarPrefab,
					m_Grid.transform
				).GetComponent<ChallengeDungeonMenuBar>();

			// UIDragPanelContents lets a drag that starts on a bar scroll the panel.
			menuBar.gameObject.AddComponent<UIDragPanelContents>();
			menuBar.SetEventReceiver(this.gameObject, SELECT_METHOD_NAME);

			// Bars start hidden; UpdateBar or CategolizeAdventList activates as many as there are
			// entries.
			menuBar.gameObject.SetActive(false);

			m_BarList.Add(menuBar);
		}
		m_Grid.Reposition();
	}

	//カテゴリーバーを作成
	private void CreateCategoryBarList()
	{
		GameObject categoryPrefab = Resources.Load(NCMB.ChallengeDungeonCategoryBarConstants.Path.BAR) as GameObject;

		//全カテゴリーを先頭に置く
		m_categoryBarList.Add(CreateCategoryBar(ChallengeDungeonElement.Category.NONE, categoryPrefab));

		for (int count = 1; count < (int)ChallengeDungeonElement.Category.NONE; ++count)
		{
			m_categoryBarList.Add(CreateCategoryBar((ChallengeDungeonElement.Category)count, categoryPrefab));
		}

		m_categoryGrid.Reposition();
	}

	//カテゴリーバー作成
	private CategoryBar CreateCategoryBar(ChallengeDungeonElement.Category category, GameObject prefab)
	{
		CategoryBar bar = null;
		bar = ChatWindowExec.CreatePreUI
			(
				prefab,
				m_categoryGrid.transform
			).GetComponent<CategoryBar>();

		bar.CategoryNo = (int)category;
		bar.CategoryName = ChallengeDungeonMenuManager.inst.GetCategoryDispMessage(category);

		bar.eventReceiver = this.gameObject;
		// Category bars report selection back to this window under SELECT_CATEGORY_BAR_FUNC, which
		// is expected to reach SelectCategoryBar.
		bar.callWhenSelected = SELECT_CATEGORY_BAR_FUNC;

		bar.transform.localPosition = Vector3.zero;
		bar.transform.localScale = Vector3.one;

		return bar;
	}

	//募集情報を取得
	private IEnumerator GetRecrutingList()
	{
		//ギルド募集と全部の募集の二つを取得する

		List<PvpRoomInfo> roomInfoLists = new List<PvpRoomInfo>();
		PvpRoomInfo[] roomInfos = null;

		//カテゴリーごとの募集をクリア
		for (int i = 1; i <= (int)ChallengeDungeonElement.Category.NONE; ++i)
		{
			m_RecruitInfoDic[(ChallengeDungeonElement.Category)i].Clear();
		}

		//ギルドの募集を取得する
		yield return CommonApi.ChallengeListRoomStart((nextPageToken, rooms) =>
		{
			roomInfos = rooms;
		}, CommonApi.PvpRoomSerchOrganizeType.GUILD);

		// Guild rooms are processed first. roomInfoLists remembers them so the open-room pass
		// below can skip the same room_uid.
		PvpRoomInfo[] guildRoomArray = roomInfos;
		for (int index = 0; index < guildRoomArray.Length; ++index)
		{
			PvpRoomInfo nowRoom = guildRoomArray[index];

			//募集時間切れ
			if (nowRoom.waitTime_sec <= 0) { continue; }

			roomInfoLists.Add(nowRoom);

			PvpRoomDetailInfo? detail_info = null;
			// Each room's detail is fetched one at a time, and the loop waits for every request. A
			// null result skips the room.
			yield return CommonApi.PvpGetRoomDetailStart(res => detail_info = res, nowRoom.room_uid);

			if (detail_info.HasValue == false) { continue; }

			//参加者がいない部屋
			if (nowRoom.current_join <= 0) { continue; }

			// The room's mission number is looked up in the dungeon data to find the category its
			// room list belongs in.
			ChallengeDungeonElement savelyElement = GlobalResources.GLOBAL_RESOURCES.challeDungeonData.Find(nowRoom.mission_no);

			//カテゴリーごとに入れる
			m_RecruitInfoDic[savelyElement.category].Add(new ChallengeRoomDeteailInfo(nowRoom, detail_info.Value));
			// Every kept room is also added to the NONE list, which is what the "all categories"
			// view shows.
			m_RecruitInfoDic[ChallengeDungeonElement.Category.NONE].Add(new ChallengeRoomDeteailInfo(nowRoom, detail_info.Value));
		}

		//募集全てを取得する
		yield return CommonApi.ChallengeListRoomStart((nextPageToken, rooms) =>
		{
			roomInfos = rooms;
		}, CommonApi.PvpRoomSerchOrganizeType.ANY_JOIN);

		//部屋毎で詳細を取得して、いろいろ判定
		PvpRoomInfo[] roomInfoArray = roomInfos;
		for (int index = 0; index < roomInfoArray.Length; ++index)
		{
			PvpRoomInfo nowRoom = roomInfoArray[index];

			//ギルド募集で取得済み
			if (roomInfoLists.FindIndex(info => info.room_uid == nowRoom.room_uid) >= 0) { continue; }

			//募集時間切れ
			if (nowRoom.waitTime_sec <= 0) { continue; }

			//ギルド限定の部屋
			if (int.Parse(nowRoom.comment) == 1) { continue; }

			PvpRoomDetailInfo? detail_info = null;
			yield return CommonApi.PvpGetRoomDetailStart(res => detail_info = res, nowRoom.room_uid);

			if (detail_info.HasValue == false) { continue; }

			//参加者がいない部屋
			if (nowRoom.current_join <= 0) { continue; }

			ChallengeDungeonElement savelyElement = GlobalResources.GLOBAL_RESOURCES.challeDungeonData.Find(nowRoom.mission_no);

			//カテゴリーごとに入れる
			m_RecruitInfoDic[savelyElement.category].Add(new ChallengeRoomDeteailInfo(nowRoom, detail_info.Value));
			m_RecruitInfoDic[ChallengeDungeonElement.Category.NONE].Add(new ChallengeRoomDeteailInfo(nowRoom, detail_info.Value));
		}
	}

	//挑戦可能なダンジョンをカテゴリー毎に整理
	private IEnumerator GetTryDungeonList()
	{
		// Only categories with at least one tryable dungeon get a key, so the indexer reads
		// elsewhere rely on the category having come from a visible category bar.
		GenericDictionaryExtention.Clear(m_tryDungeonInfoDic);
		foreach (ChallengeDungeonElement element in GlobalResources.GLOBAL_RESOURCES.challeDungeonData.elements)
		{
			if (ChallengeDungeonMenuManager.inst.IsTryDungeon(element) == false) { continue; }

			if (m_tryDungeonInfoDic.ContainsKey(element.category) == false)
			{
				List<ChallengeDungeonElement> eleList = new List<ChallengeDungeonElement>();
				eleList.Add(element);
				m_tryDungeonInfoDic.Add(element.category, eleList);
			}
			else
			{
				m_tryDungeonInfoDic[element.category].Add(element);
			}
		}

		// No waiting happens here; yield break only lets the method be awaited like the other
		// loaders.
		yield break;
	}

	//DP回復ボタンの有効切替
	public void isRepairButton()
	{
		// At or above the maximum the button is disabled. For example, with TRY_MAX 100 and TryNum
		// 100 it turns gray.
		if (TRY_MAX <= ChallengeDungeonMenuManager.inst.TryNum)
		{
			// Colors change only when the enabled state flips, so the call every 0.1 seconds from
			// Update repeats no work.
			if (m_DPRepairButtonCol.enabled)
			{
				m_DPRepairButtonCol.enabled = false;
				m_DPRepairButtonSprite.color = Color.gray;
				m_DPRepairButtonLabel.color = Color.gray;
			}
			return;
		}

		if (m_DPRepairButtonCol.enabled == false)
		{
			m_DPRepairButtonCol.enabled = true;
			m_DPRepairButtonSprite.color = Color.white;
			m_DPRepairButtonLabel.color = Color.white;
		}
	}

	//選択----------------------------------------------------------選択

	//バー選択で実行する
	private void SelectExec(ChallengeDungeonMenuBar bar)
	{
		ChallengeDungeonElement element = null;

		// What a bar means depends on the current view: a room, a dungeon, or a category to open.
		switch (m_DispBarKind)
		{
			case (DISP_BAR_KIND.RECRUIT):
				// The room's mission number is resolved to its dungeon before the recruit menu
				// opens.
				element = GlobalResources.GLOBAL_RESOURCES.challeDungeonData.Find(bar.RoomInfo.mission_no);
				ChangeRecruitMenu(element, bar.RoomInfo);
				break;

			case (DISP_BAR_KIND.TRY):
				element = bar.DungeonInfo;

				if (element == null)
				{
					return;
				}

				//ペットボックスが空いていない時は挑戦できない
				if (ChallengeDungeonMenuManager.inst.isPetBoxEmpty && element.pet_box_check)
				{
					gameObject.SetActive(false);

					var okWin = OkWindowExec.Create(
						(res) =>
						{
							gameObject.SetActive(true);
						}
						, StringTable.GetStringTable(2914)
						, StringTable.GetStringTable(2915));

					return;
				}

				ChangeDungeonDetailMenu(element, bar.campaignElement);

				break;

			//カテゴリーを選んだ
			case (DISP_BAR_KIND.SELECT_TYPE):
				ClickDungeonBar(bar);
				break;
		}
	}

	//更新ボタンを押した時
	private IEnumerator ClickUpdateButton()
	{
		// Refresh only applies to the recruit view; in other views the coroutine ends immediately.
		if (m_DispBarKind != DISP_BAR_KIND.RECRUIT)
		{
			yield break;
		}

		CommonUtilBase.CreateConnectDialog();

		yield return GetRecrutingList();

		// ClickRecruit rebuilds the page from the refreshed dictionary, keeping the selected
		// category.
		ClickRecruit();
		CommonUtilBase.DeleteConnectDialog();
	}

	//募集のメニューに遷移
	private void ChangeRecruitMenu(ChallengeDungeonElement ele, PvpRoomInfo room)
	{
		//空き部屋の詳細を見ようとしたら処理を弾くよ
		if (room.room_uid == 0)
		{
			return;
		}

		ChallengeDungeonRecruitMenu.Create((res) =>
		{
			if (res == GameConstants.WindowResult.OK)
			{
				// OK passes the result to this window's caller and then destroys this window.
				// CANCEL only shows it again.
				m_Result(GameConstants.WindowResult.OK);
				gameObject.SetActive(true);
				Destroy(this.gameObject);
			}
			else
			if (res == GameConstants.WindowResult.CANCEL)
			{
				gameObject.SetActive(true);
			}

		}, room);
		// Hiding runs after Create, so the child menu is already built when this window
		// disappears.
		gameObject.SetActive(false);
	}

	//ダンジョン詳細の画面に遷移
	private void ChangeDungeonDetailMenu(ChallengeDungeonElement ele, RoutineCampaignElement campaignElement)
	{
		// Same hand-off as the recruit menu: OK closes this window through m_Result, and CANCEL
		// restores it.
		ChallengeDungeonCreateMenu.Create((res) =>
		{
			if (res == GameConstants.WindowResult.OK)
			{
				m_Result(GameConstants.WindowResult.OK);
				gameObject.SetActive(true);
				Destroy(this.gameObject);
			}
			else if (res == GameConstants.WindowResult.CANCEL)
			{
				gameObject.SetActive(true);
			}
		}, ele, campaignElement);

		gameObject.SetActive(false);
	}

	//カテゴリーボタンを押した時
	private void ClickCategoryButton()
	{
		m_categoryTween.Toggle();
	}

	//カテゴリーバーを押した時
	public void SelectCategoryBar(CategoryBar bar)
	{
		m_selectCategory = (ChallengeDungeonElement.Category)bar.CategoryNo;
		// Switching categories resets to page 1, with the page count taken from that category's
		// unfiltered room count.
		ChangeShowList(m_RecruitInfoDic[m_selectCategory].Count);

		//ラベル等変更処理
		m_categoryButtonLabel.text = bar.CategoryName;

		// Closes the drop-down that ClickCategoryButton opened.
		m_categoryTween.Toggle();
	}

	//募集ボタンを押した時
	private void ClickRecruit()
	{
		// The kind must be set before SetObjectEnable, which reads it to decide whether the return
		// button is shown.
		m_DispBarKind = DISP_BAR_KIND.RECRUIT;
		SetObjectEnable(true);

		ChangeRecruitLayout();

		//色変化
		m_CreateButtonSprite.color = NON_SELECT_COLOR;
		m_RecruitingButtonSprite.color = SELECT_COLOR;

		m_CreateButtonCol.enabled = true;
		// The active tab's collider is disabled, so its own button cannot be clicked again while
		// selected.
		m_RecruitingButtonCol.enabled = false;

		//ラベル切替
		m_categoryButtonLabel.text = ChallengeDungeonMenuManager.inst.GetCategoryDispMessage(m_selectCategory);
		m_RightTitleLabel.text = StringTable.GetStringTable(2904); //募集中

		ChangeShowList(m_RecruitInfoDic[m_selectCategory].Count);
	}

	//種別選択ボタンを押した時
	private void ClickSelectType()
	{
		m_PullDownAdventCategory.gameObject.SetActive(false);
		// Re-entering the category picker resets the advent filter to ALL, so the next SUDDEN list
		// starts from that filter.
		m_AdventCategory = (int)(ChallengeDungeonMainMenuBar.ADVENT_CATEGORY.ALL);

		ChangeSelectCategoryLayout();

		m_DispBarKind = DISP_BAR_KIND.SELECT_TYPE;
		SetObjectEnable(false);

		//色変化
		m_CreateButtonSprite.color = SELECT_COLOR;
		m_RecruitingButtonSprite.color = NON_SELECT_COLOR;

		m_CreateButtonCol.enabled = false;
		m_RecruitingButtonCol.enabled = true;


		//ラベル切替
		m_PullDownAdventCategory.ButtonLabel.text = StringTable.GetStringTable(3705);
		m_RightTitleLabel.text = StringTable.GetStringTable(2906); //迷宮を作る


		// In this view the pool shows one bar per category key, so the page count comes from the
		// number of keys.
		ChangeShowList(m_tryDungeonInfoDic.Count);
	}

	//カテゴリーのバーを押したとき
	private void ClickDungeonBar(ChallengeDungeonMenuBar bar)
	{
		m_DispBarKind = DISP_BAR_KIND.TRY;
		// The bar supplies the category it was built for in the SELECT_TYPE view.
		m_selectCategory = bar.Category;

		// Only SUDDEN uses the layout with the advent pull-down; other categories use the plain
		// create layout.
		if (m_selectCategory == ChallengeDungeonElement.Category.SUDDEN)
		{
			ChangeCreateAdventLayout();
		}
		else
		{
			ChangeCreateLayout();
		}

		SetObjectEnable(false);

		//ラベルかえて
		m_RightTitleLabel.text = ChallengeDungeonMenuManager.inst.GetCategoryDispMessage(m_selectCategory);
		// This indexer lookup assumes the category has a key, which holds because only categories
		// with keys got visible bars.
		ChangeShowList(m_tryDungeonInfoDic[m_selectCategory].Count);
	}

	//表示するリストを切り替え
	private void ChangeShowList(int listCount)
	{
		m_BarPageCtrl.NowPage = 1;

		int page = listCount / BAR_MAX + 1;
		if (page != 1 && listCount % BAR_MAX == 0)
		{
			page--;
		}

		m_BarPageCtrl.MaxPage = page;

		UpdateBar(m_BarPageCtrl.NowPage);
	}

	//レベル制限の範囲内か
	private bool IsLimitLv(ChallengeRoomDeteailInfo info)
	{
		// A room passes only if its whole level range lies inside the input range. With input
		// 1–200, a room limited to 10–50 passes; a room limited to 0–50 or 10–250 does not.
		if (info.minLv >= m_limitLvInput.LowLv)
		{
			if (info.maxLv <= m_limitLvInput.HighLv)
			{
				return true;
			}
		}

		return false;
	}

	//レベル制限変更時
	private void CallChangeLimitLv()
	{
		ClickRecruit();
	}

	//バーの表示を更新
	private void UpdateBar(int nowPage)
	{
		// Converts the 1-based page to an offset; page 3 starts at entry 20.
		int startIdx = (nowPage - 1) * BAR_MAX;

		switch (m_DispBarKind)
		{

			//募集中
			case (DISP_BAR_KIND.RECRUIT):

				List<ChallengeRoomDeteailInfo> info = null;
				GenericDictionaryExtention.TryGetValue(m_RecruitInfoDic, m_selectCategory, out info);

				//レベル制限で絞り込んで表示
				int space = 0;
				// Rooms outside the level range leave their slot hidden rather than pulling later
				// rooms forward, so a page can show fewer than BAR_MAX bars. The page count still
				// comes from the unfiltered list.
				for (int count = 0; count < BAR_MAX; ++count)
				{
					if (info.Count <= startIdx + count || !IsLimitLv(info[startIdx + count]))
					{
						m_BarList[count].gameObject.SetActive(false);
						continue;
					}

					//表示
					m_BarList[count].gameObject.SetActive(true);
					m_BarList[count].RoomInfo = info[startIdx + count].room;
					space++;
				}

				//募集が無い
				if (space <= 0)
				{
					// Clears the stale room on bar 0 before turning it into the "no recruits"
					// placeholder.
					m_BarList[0].BarInfoReset();
					m_BarList[0].gameObject.SetActive(true);
					m_BarList[0].SetNoneBar(StringTable.GetStringTable(2907));
				}

				break;

			//挑戦する
			case (DISP_BAR_KIND.TRY):

				List<ChallengeDungeonElement> List = m_tryDungeonInfoDic[m_selectCategory];

				List<ChallengeDungeonElement> catList = new List<ChallengeDungeonElement>();

				//ギルド限定を省く
				if (m_AdventCategory == (int)ChallengeDungeonMainMenuBar.ADVENT_CATEGORY.ALL)
				{
					foreach (var dType in List)
					{
						if (dType.isGuildOnly) { continue; }

						catList.Add(dType);
					}

				}
				else if (m_AdventCategory == (int)ChallengeDungeonMainMenuBar.ADVENT_CATEGORY.TREASURE)
				{
					//ギルド限定だけ
					foreach (var dType in List)
					{
						if (dType.isGuildOnly == false) { continue; }

						catList.Add(dType);
					}
				}
				//それ以外は全部いれるだけ
				else
				{
					catList = List;
				}

				int tryListCount = catList.Count;

				//リストの要素分回って、最大数分表示
				int tryListIdx = 0;
				for (; tryListIdx < BAR_MAX; ++tryListIdx)
				{
					// Stops at the end of the filtered list. tryListIdx is then the number of bars
					// filled, and the loop below hides the rest.
					if (tryListCount <= startIdx + tryListIdx) { break; }

					//表示
					m_BarList[tryListIdx].gameObject.SetActive(true);
					m_BarList[tryListIdx].DungeonInfo = catList[startIdx + tryListIdx];
					m_BarList[tryListIdx].UpdateRemainingTime(ChallengeDungeonMenuManager.inst.NowTime);

					//ギルド限定で未参加ならグレーアウト
					if (catList[startIdx + tryListIdx].isGuildOnly && m_MyGuildNo <= 0)
					{
						m_BarList[tryListIdx].GrayOut();
					}
				}

				//表示数分残して消す
				for (int count = tryListIdx; count < BAR_MAX; ++count)
				{
					m_BarList[count].gameObject.SetActive(false);
				}

				//ダンジョンが見当たらない
				if (tryListIdx == 0)
				{
					m_BarList[0].gameObject.SetActive(true);
					m_BarList[0].SetNoneBar(StringTable.GetStringTable(3709));
				}

				break;

			//カテゴリー選択
			case (DISP_BAR_KIND.SELECT_TYPE):

				// Category value n is shown on pool bar n, so a category with no tryable dungeon
				// leaves a hidden gap at its slot.
				for (int count = 0; count < (int)ChallengeDungeonElement.Category.NONE; ++count)
				{
					var category = (ChallengeDungeonElement.Category)count;

					if (GenericDictionaryExtention.ContainsKey(m_tryDungeonInfoDic, category))
					{
						// Marks the category bar when any of its dungeons has an active campaign.
						bool hasElement = m_tryDungeonInfoDic[category].Exists(ele => RoutineCampaignUtil.FindActiveCampaign(ele) != null);

						m_BarList[count].gameObject.SetActive(true);
						m_BarList[count].SetCategoryBar(category, hasElement);
					}
					else
					{
						m_BarList[count].gameObject.SetActive(false);
					}
				}

				break;
		}

		// Every redraw resets the clip range, panel position, grid, spring and scroll bar, so each
		// view and page starts scrolled to the top.
		m_ScrollPanel.clipRange = GetCustomClipRange();
		m_ScrollPanel.transform.SetLocalPosY(0);
		m_Grid.Reposition();

		m_DragPanel.DisableSpring();
		// Refreshes the focus set with the current pool state after bars are shown or hidden.
		m_FocusCom.SetParts(GetFocusObjList(), false);

		m_scrollBar.scrollValue = 0;
	}

	//ボタン

	public override void OnChildClick(GameObject component)
	{
		if (m_isUpdateExce)
		{
			return;
		}
		else
		{
			// The coroutine runs on a shared runner rather than on this component.
			CommonUtilBase.StartCoroutine(OnClickTask(component));
		}
	}

	//ボタン押下処理
	protected virtual IEnumerator OnClickTask(GameObject component)
	{
		m_isUpdateExce = true;

		switch (component.name)
		{
			case "CloseButton":
				m_Result(GameConstants.WindowResult.CANCEL);
				// After Destroy the coroutine continues to its end and still clears
				// m_isUpdateExce.
				Destroy(gameObject);
				break;

			case "DPRepairButton":
				yield return ChallengeDungeonMenuManager.inst.CreateRepairWindow(gameObject, false);
				break;

			case "RecruitButton":
				m_PullDownAdventCategory.gameObject.SetActive(false);
				// The recruit tab always returns to the all-categories list.
				m_selectCategory = ChallengeDungeonElement.Category.NONE;
				ClickRecruit();
				break;

			case "CategoryButton":
				ClickCategoryButton();
				break;

			case "TypeButton":
			// Both buttons lead back to the category picker.
			case "ReturnButton":
				ClickSelectType();
				break;

			case "UpdateButton":
				// Waited on, so further clicks are dropped until the refresh finishes.
				yield return ClickUpdateButton();
				break;
		}

		m_isUpdateExce = false;
	}

	//募集表示にシフト
	private void ChangeRecruitLayout()
	{
		//二つのバーの高さを変えた
		m_scrollBar.foreground.transform.SetLocalScaleY(DEFAULT_SCALE);
		m_scrollBar.background.transform.SetLocalScaleY(DEFAULT_SCALE);

		m_barFrame.transform.SetLocalScaleY(DEFAULT_SCALE);

		//表示を直す
		m_BarPageCtrl.transform.SetLocalPosY(cachePageControlPosY);

		m_scrollBar.transform.SetLocalPosY(cacheScrollBarPosY);
		m_barFrame.transform.SetLocalPosY(cacheBarFramePosY);
		m_Grid.transform.SetLocalPosY(cacheGridPosY);
	}

	//カテゴリー選択表示にシフト
	private void ChangeSelectCategoryLayout()
	{
		// The picker layout uses a taller 470 height and a bottom pivot on the frame, with the
		// grid and scroll bar shifted by DEFAULT_MOVE.
		float scaleY = 470;

		//二つのバーの高さ
		m_scrollBar.foreground.transform.SetLocalScaleY(scaleY);
		m_scrollBar.background.transform.SetLocalScaleY(scaleY);

		m_barFrame.transform.SetLocalScaleY(scaleY);
		m_barFrame.pivot = UIWidget.Pivot.Bottom;

		m_Grid.transform.SetLocalPosY(cacheGridPosY + DEFAULT_MOVE);
		m_scrollBar.transform.SetLocalPosY(cacheScrollBarPosY + DEFAULT_MOVE);
		m_BarPageCtrl.transform.SetLocalPosY(cachePageControlPosY);
		m_barFrame.transform.SetLocalPosY(cacheBarFramePosY);
	}

	//ダンジョン作成
	private void ChangeCreateLayout()
	{
		//二つのバーの高さを変えた
		m_scrollBar.foreground.transform.SetLocalScaleY(DEFAULT_SCALE);
		m_scrollBar.background.transform.SetLocalScaleY(DEFAULT_SCALE);

		m_barFrame.transform.SetLocalScaleY(DEFAULT_SCALE);
		// In the create layout the frame, page control and grid move by DEFAULT_MOVE. The scroll
		// bar keeps whatever position the previous layout gave it.
		m_barFrame.transform.SetLocalPosY(cacheBarFramePosY + DEFAULT_MOVE);

		//表示を直す
		m_BarPageCtrl.transform.SetLocalPosY(cachePageControlPosY + DEFAULT_MOVE);

		m_Grid.transform.SetLocalPosY(cacheGridPosY + DEFAULT_MOVE);
	}

	//プルダウン付きのダンジョン作成
	private void ChangeCreateAdventLayout()
	{
		m_PullDownAdventCategory.gameObject.SetActive(true);

		//二つのバーの高さを変えた
		m_scrollBar.foreground.transform.SetLocalScaleY(ADVENT_SCALE);
		m_scrollBar.background.transform.SetLocalScaleY(ADVENT_SCALE);

		m_barFrame.transform.SetLocalScaleY(ADVENT_SCALE);
		m_barFrame.transform.SetLocalPosY(cacheBarFramePosY + DEFAULT_MOVE);

		//位置を直す
		m_Grid.transform.SetLocalPosY(cacheGridPosY + DEFAULT_MOVE);
		// The scroll bar sits two ADVENT_OFFSETs below the others to make room for the pull-down:
		// cached Y + 70 − 30 = cached Y + 40.
		m_scrollBar.transform.SetLocalPosY(cacheScrollBarPosY + DEFAULT_MOVE - ADVENT_OFFSET * 2);
		m_BarPageCtrl.transform.SetLocalPosY(cachePageControlPosY + DEFAULT_MOVE);
	}

	//表示の種類に合わせたクリップ範囲
	private Vector4 GetCustomClipRange()
	{
		// The clip range holds the center in x and y and the size in z and w. It is offset per
		// view from the cached original.
		Vector4 pos = m_PanelCenterPos;

		if (m_DispBarKind == DISP_BAR_KIND.SELECT_TYPE)
		{
			// The picker view shifts the center by 35 and grows the height by 70.
			pos.y += 35f;
			pos.w += DEFAULT_MOVE;
		}
		else if (m_DispBarKind == DISP_BAR_KIND.TRY)
		{
			pos.y += DEFAULT_MOVE;

			if (m_selectCategory == ChallengeDungeonElement.Category.SUDDEN)
			{
				// SUDDEN ends 55 above the original center (70 − 15), with its height fixed at 370
				// to match the advent layout.
				pos.y -= ADVENT_OFFSET;
				pos.w = ADVENT_SCALE;
			}
		}

		return pos;
	}

	//戻るキー
	public override void OnBackKey()
	{
		// While an overlay panel is open, the back key is left to that overlay and this window
		// stays open.
		if (OverlayUiPanelControl.isExist)
		{
			return;
		}

		m_Result(GameConstants.WindowResult.CANCEL);
		Destroy(this.gameObject);
	}

	//フォーカス生成
	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.ATTACHMENT_MODE, this.gameObject);
	}

	//フォーカス対象をリストでまとめて返す
	private List<GameObject> GetFocusObjList()
	{
		var ans = new List<GameObject>();
		// The button GameObjects are the parents of their labels. The four buttons, all pooled
		// bars and the page controls form the focus set.
		ans.Add(m_DPRepairButtonLabel.transform.parent.gameObject);
		ans.Add(m_RecruitingButtonLabel.transform.parent.gameObject);
		ans.Add(m_CreateButtonLabel.transform.parent.gameObject);
		ans.Add(m_CloseButtonLabel.transform.parent.gameObject);

		foreach (var bar in m_BarList)
		{
			ans.Add(bar.gameObject);
		}

		ans.AddRange(m_BarPageCtrl.GetFocusObjList());

		return ans;
	}

	//画面ボタンの表示をbool切り替え
	private void SetObjectEnable(bool isDisp)
	{
		m_updateButtonLabel.transform.parent.gameObject.SetActive(isDisp);
		m_categoryButtonLabel.transform.parent.gameObject.SetActive(isDisp);
		m_categoryTween.gameObject.SetActive(isDisp);

		m_limitLvInput.gameObject.SetActive(isDisp);

		// The return button appears only in the TRY view, and it reads the kind set by the caller
		// beforehand.
		m_returnButtonLabel.transform.parent.gameObject.SetActive(m_DispBarKind == DISP_BAR_KIND.TRY);

	}

	//ウィンドウの種類
	enum DISP_BAR_KIND
	{
		RECRUIT,
		TRY,
		SELECT_TYPE,
	}
}
