/*
 * Shows a paged list of watchable rooms for one official PvP event and sends button presses to
 * other windows. Create builds the prefab and calls Init, which works out the event state and
 * tournament mode, sets the ranking button labels and starts the InfoUpdate coroutine. InfoUpdate
 * fetches server time, a status text and the room list, filters the rooms, works out the page
 * count and calls BarCreateExec to rebuild up to ten bars for the current page. Sub-windows hide
 * this window and, when they return, show it again and rerun InfoUpdate. resFlag records whether a
 * result was passed to the caller, and OnDestroy calls OfficialPvMenuManager.Delete when it was
 * not.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class OfficialPvWatchingMenuWindow : UiPanelControl
{

	/// <summary>
	/// 左上のタイトルラベル
	/// </summary>
	[SerializeField]
	private UILabel LeftTitleLabel;

	/// <summary>
	/// 右上のタイトルラベル
	/// </summary>
	[SerializeField]
	private UILabel RightTitleLabel;

	/// <summary>
	/// ルール確認ボタンのラベル
	/// </summary>
	[SerializeField]
	private UILabel RuleButtonLabel;

	/// <summary>
	/// ランキングボタンのラベル
	/// </summary>
	[SerializeField]
	private UILabel RankingButtonLabel;

	/// <summary>
	/// 更新ボタンのラベル
	/// </summary>
	[SerializeField]
	private UILabel UpdateButtonLabel;

	/// <summary>
	/// 閉じるボタンのラベル
	/// </summary>
	[SerializeField]
	private UILabel CloseButtonLabel;

	/// <summary>
	/// テキスト表示欄のラベル
	/// </summary>
	[SerializeField]
	private UILabel TextLabel;

	/// <summary>
	/// ページ項目表示欄のラベル
	/// </summary>
	[SerializeField]
	private UILabel m_PageLabel;

	/// <summary>
	/// ドラッグパネルが使用しているグリッド
	/// </summary>
	[SerializeField]
	private UIGrid Grid;

	/// <summary>
	/// 親のドラッグパネル
	/// </summary>
	[SerializeField]
	private UIDraggablePanel ParentDraggablePanel;

	/// <summary>
	/// 本戦期間中のランキングボタン02
	/// </summary>
	[SerializeField]
	private GameObject RankingButton02;

	/// <summary>
	/// 本戦期間中のランキングボタン02のラベル
	/// </summary>
	[SerializeField]
	private UILabel RankingButton02Label;

	/// <summary>
	/// ページ番号の入力欄
	/// </summary>
	[SerializeField]
	private InputCheck m_PageInput;

	/// <summary>
	/// ページの矢印ボタン左
	/// </summary>
	[SerializeField]
	private GameObject m_LeftPageButtonObj;

	/// <summary>
	/// ページの矢印ボタン右
	/// </summary>
	[SerializeField]
	private GameObject m_RightPageButtonObj;

	/// <summary>
	/// 本戦期間中のper
	/// </summary>
	private OfficialPvElement PvInSessionEle;

	/// <summary>
	/// 本戦期間中のper
	/// </summary>
	private OfficialPvRulesElement PvInSessionRule;

	/// <summary>
	/// 本戦期間中のper
	/// </summary>
	private OfficialPvpTeamdata? teamData;

	//各部屋の情報を持つLIST
	List<OfficialPvWatchingBar> barList;

	/// <summary>
	/// バーのプレハブ
	/// </summary>
	private GameObject barPrefab;

	/// <summary>
	/// OfficialPvPMenuWindowのみの結果を返す
	/// </summary>
	private bool resFlag = false;

	/// <summary>
	/// 本戦かどうか
	/// </summary>
	private bool isTournament;

	/// <summary>
	/// Pv開催状態
	/// </summary>
	OfficialPvMenuManager.OfficialPvState m_OfficialPvState;

	/// <summary>
	/// セレクトされるメソッド名
	/// </summary>
	private readonly string SELECT_METHOD_NAME = "OnSelect";

	/// <summary>
	/// ドラッグパネル初期座標
	/// </summary>
	private readonly Vector3 DEFAULT_PANEL_POS = new Vector3(445.0f,-25.0f ,-1.0f);

	/// <summary>
	/// ドラッグパネル初期クリップ範囲
	/// </summary>
	private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0.0f, 0.0f, 480.0f, 350.0f);

	/// <summary>
	/// ページに表示できる最大個数
	/// </summary>
	private readonly int MAX_BAR_COUNT = 10;

	//ページの最大値
	private int m_PageMax = 1;
	//現在のページ数
	private int m_NumPage = 1;

	/// <summary>
	/// 部屋情報
	/// </summary>
	List<PvpRoomInfo> m_Rooms = new List<PvpRoomInfo>();

	/// <summary>
	/// フォーカス用
	/// </summary>
	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// 呼び出し先への結果コードを返す
	/// </summary>
	private Action<GameConstants.WindowResult> result = null;

	/// <summary>
	/// Gives 0 when Create was passed no team data; every ranking window receives this value.
	/// </summary>
	private int TeamNo {
		get {
			return teamData.HasValue ? teamData.Value.team_no : 0;
		}
	}

	/// <summary>
	/// コントロールの作成
	/// </summary>
	public static OfficialPvWatchingMenuWindow Create(Action<GameConstants.WindowResult> res, OfficialPvElement ele, OfficialPvRulesElement rule, OfficialPvpTeamdata? in_teamData)
	{
		// Init must run on the new instance before use, because the state fields, the callback and
		// the first data load are set up only there.
		OfficialPvWatchingMenuWindow script =
			CommonApiBase.CreateUi("OfficialPv/Prefab/OfficialPvWatchingMenuWindowControl", "OfficialPvWatchingMenuWindowControl").GetComponent<OfficialPvWatchingMenuWindow>();
		// 初期化
		script.Init(res, ele, rule,in_teamData);
		return script;
	}

	void Init(Action<GameConstants.WindowResult> res, OfficialPvElement ele, OfficialPvRulesElement rule, OfficialPvpTeamdata? in_teamData)
	{
		// コールバック変数セット
		result = res;
		PvInSessionEle = ele;
		PvInSessionRule = rule;

		// The state is computed once here and reused by InfoUpdate and the ranking buttons; the
		// rule button works out its own fresh state instead.
		m_OfficialPvState = OfficialPvMenuManager.GetOfficialPvState(PvInSessionEle, true);
		//派生トーナメントかどうか
		isTournament =
			m_OfficialPvState == OfficialPvMenuManager.OfficialPvState.FinalSelection &&
			(PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.TOURNAMENT_F_1 || PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.TOURNAMENT_F_2);
		// Tournament mode needs both FinalSelection and type TOURNAMENT_F_1 or F_2. For example,
		// FinalSelection with INDIVIDUAL stays in the else branch, which has one ranking button.
		if(isTournament)
		{
			//Textの設定
			RankingButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3331);
			RankingButton02.SetActive(true);
			RankingButton02Label.text = StringTable.GetStringTable((StringTable.TableData)3374);
		}
		else
		{
			// Sets the same text Awake already set, and hides the second ranking button so it
			// takes no clicks.
			RankingButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3278);
			RankingButton02.SetActive(false);
		}
		this.teamData = in_teamData;

		// Runs across frames; the connect dialog covers the window until the room list is built.
		StartCoroutine(InfoUpdate());
	}

	protected override void Awake()
	{
		base.Awake();
		// Must exist before SetFocus, because GetFocusObjList loops over barList and would fail on
		// null.
		barList = new List<OfficialPvWatchingBar>();

		//言語データ入力
		CloseButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)0);
		TextLabel.text = string.Empty;
		LeftTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)3319); //詳細リスト
		RightTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)3365); //リアルタイムミッション一覧
		//ルールボタン
		RuleButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3232);
		//ランキングボタン
		RankingButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3278);
		//更新ボタン
		UpdateButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)632);

		SetFocus();
		barPrefab = (GameObject)Resources.Load("OfficialPv/Prefab/OfficialPvWatchingBarControll");
	}

	/// <summary>
	/// データ更新を担うコルーチン
	/// </summary>
	IEnumerator InfoUpdate()
	{
		CommonUtilBase.CreateConnectDialog();
		bool isFirstFinalFlag = false;

		// The local clock is only a fallback, used if the server-time callback does not assign a
		// value.
		System.DateTime dateTime = System.DateTime.Now;
		yield return OfficialPvMenuManager.GetNowTime((t) => {
			dateTime = t.Value;
		}, true);

		//予定時間内かどうか
		System.TimeSpan startTime = System.TimeSpan.Parse(PvInSessionRule.game_start_time);
		System.TimeSpan endTime = System.TimeSpan.Parse(PvInSessionRule.game_end_time);

		// A time counts as in hours when it lies within start..end, inclusive. For example, with
		// 12:00 to 14:00, 13:30 passes and 15:00 fails. Equal start and end times mean the event
		// is always open.
		bool time_flg = (dateTime.TimeOfDay >= startTime && dateTime.TimeOfDay <= endTime) || (startTime == endTime);

		if (!time_flg)
		{
			// Outside hours the battle-info and final-flag requests are skipped, so
			// isFirstFinalFlag stays false and the first-round prompt cannot appear.
			TextLabel.text = string.Concat(StringTable.GetStringTable((StringTable.TableData)3323), "\n", string.Format(StringTable.GetStringTable((StringTable.TableData)3324), PvInSessionRule.game_start_time, PvInSessionRule.game_end_time));
		}
		else
		{
			if (m_OfficialPvState == OfficialPvMenuManager.OfficialPvState.FinalSelection)
			{
				yield return CommonApi.OTPvPGetNextBattleInfoOutSide((arg1) =>
				{
					System.DateTime[] orderList = new System.DateTime[arg1.Length];
					for (int i = 0; i < arg1.Length; i++)
					{
						// start_date is divided by 1000 to turn milliseconds into the seconds the
						// converter takes.
						orderList[i] = CommonUtilBase.UnixTimeStampToDateTime(arg1[i].start_date / 1000);
					}

					//部屋作成済みの中で開始時刻が最も遅いものを探す
					int nextIndex = 0;
					// Walks only the entries whose room was created. Each later start time
					// replaces nextIndex, so the latest start among them is chosen.
					for (int j = 0; j < arg1.Length; j++)
					{
						if (!arg1[j].room_create_flg)
						{
							continue;
						}

						int compareTime = orderList[nextIndex].CompareTo(orderList[j]);
						if (compareTime == -1)
						{
							nextIndex = j;
						}
					}

					// The Length check keeps the arg1[0] access off an empty array; round_no 0
					// counts as no match.
					if (arg1.Length > 0 && arg1[nextIndex].round_no > 0)
					{
						TextLabel.text = string.Format(StringTable.GetStringTable((StringTable.TableData)3371),
							orderList[nextIndex].Year, orderList[nextIndex].Month, orderList[nextIndex].Day,
							orderList[nextIndex].ToString(""), orderList[nextIndex].ToString(""));
					}
					else
					{
						TextLabel.text = StringTable.GetStringTable((StringTable.TableData)3369);//3369　開示マッチングが見つかりません。
					}
				}, PvInSessionEle.tournament_no);
			}
			else
			{
				TextLabel.text = StringTable.GetStringTable((StringTable.TableData)3369);//3369　開示マッチングが見つかりません。
			}

			// INDIVIDUAL and TOURNAMENT_F_1 read the PvP table and other types read the GvG table.
			// In both, final_flg 0 sets isFirstFinalFlag.
			if (PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.INDIVIDUAL ||
				PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.TOURNAMENT_F_1)
			{
				yield return CommonApi.OPvPGetAffTable((dst) =>
				{
					isFirstFinalFlag = dst.final_flg == 0;
				}, PvInSessionEle.tournament_no);
			}
			else
			{
				yield return CommonApi.OGvGGetAffTable((dst) =>
				{
					isFirstFinalFlag = dst.final_flg == 0;
				}, PvInSessionEle.tournament_no);
			}
		}

		// Clearing first keeps a refresh from the Update button or a returning sub-window from
		// doubling the list.
		m_Rooms.Clear();
		yield return CommonApi.OfficialPvpListRoomStart(
			delegate (long _uid, PvpRoomInfo[] _rooms)
			{
				m_Rooms.AddRange(_rooms);
			},
			true,
			0,
			PvInSessionEle.tournament_no
		);

		//表示できない部屋を取り除く
		for (int i = 0; i < m_Rooms.Count; i++)
		{
			// Drops rooms with under 10 seconds of duration plus wait, such as 5 + 4 = 9. It also
			// drops rooms with fewer than three teams, since team_amount 2 gives 1 < 2, and rooms
			// from another tournament.
			if ((m_Rooms[i].duration_sec + m_Rooms[i].waitTime_sec) < 10 ||
				m_Rooms[i].team_amount - 1 < 2 ||
				m_Rooms[i].mission_no != PvInSessionEle.tournament_no)
			{
				m_Rooms.Remove(m_Rooms[i]);
				// Stepping back makes the next pass check the element that moved into slot i after
				// the removal.
				i--;
			}
		}

		m_NumPage = 1;

		// Rounds up: 23 rooms give 2, then 3; 20 rooms give exactly 2; 0 rooms give 0, which the
		// next check raises to 1 so the label never reads n/0.
		m_PageMax = (int)(m_Rooms.Count / MAX_BAR_COUNT);
		if (m_Rooms.Count % MAX_BAR_COUNT > 0.0f) { m_PageMax += 1; }
		if (m_PageMax == 0) { m_PageMax += 1; }

		PageLabelUpdate();
		BarCreateExec();
		CommonUtilBase.DeleteConnectDialog();

		// Runs only after the list is shown and the dialog is closed. Pressing OK sends
		// OPvPFinalFirst and ignores both the button result and the reply.
		if (m_OfficialPvState == OfficialPvMenuManager.OfficialPvState.FinalSelection && isFirstFinalFlag)
		{
			string titleText = StringTable.GetStringTable((StringTable.TableData)3370);//3370　Error
			string messageText = StringTable.GetStringTable((StringTable.TableData)3366);//3366 初戦くじを実行してください！

			//初戦未実行
			OkWindowExec.Create((bool o_res) =>
			{
				CommonApi.OPvPFinalFirst((s_res) => { }, PvInSessionEle.tournament_no);
			}, titleText, messageText);
		}
	}

	/// <summary>
	/// バー作成開始
	/// </summary>
	void BarCreateExec()
	{
		DeleteBar();
		// Page 3 starts at index 20. With 23 rooms, 23 - 20 = 3 is not above 10, so three bars are
		// built.
		int startIndex = (m_NumPage - 1) * MAX_BAR_COUNT;
		int count = MAX_BAR_COUNT;

		if(m_Rooms.Count - startIndex > MAX_BAR_COUNT) { count = MAX_BAR_COUNT; }
		else { count = m_Rooms.Count - startIndex; }
		bool mkTitleFlag = true;
		// i + 1 is passed as the room's 1-based position in the whole list, so the first bar on
		// page 2 gets 11. SelectExec later uses this number to colour the bars.
		for (int i = startIndex; i < startIndex + count; i++)
		{
			//予定時間外かどうか
			if ((m_Rooms[i].duration_sec + m_Rooms[i].waitTime_sec) < 10)
			{
				continue;
			}

			//チーム数が足りない部屋は表示しない
			if (m_Rooms[i].team_amount - 1 < 2)
			{
				continue;
			}

			//部屋作成
			GameObject obj = ChatWindowExec.CreatePreUI(barPrefab, Grid.transform);
			if (obj != null)
			{
				//スクロールビューの子供に設定
				UIDragPanelContents tmpDrag = obj.AddComponent<UIDragPanelContents>();
				tmpDrag.draggablePanel = ParentDraggablePanel;

				//情報を更新
				OfficialPvWatchingBar bar_tmp = obj.GetComponent<OfficialPvWatchingBar>();
				bar_tmp.SetInfo(this.gameObject, SELECT_METHOD_NAME, m_Rooms[i], i + 1);
				barList.Add(bar_tmp);
				mkTitleFlag = false;
			}
		}

		//表示できる部屋がない場合
		if (mkTitleFlag)
		{
			GameObject obj = ChatWindowExec.CreatePreUI(barPrefab, Grid.transform);
			UIDragPanelContents tmpDrag = obj.AddComponent<UIDragPanelContents>();
			tmpDrag.draggablePanel = ParentDraggablePanel;

			OfficialPvWatchingBar bar_tmp = obj.GetComponent<OfficialPvWatchingBar>();
			bar_tmp.NotExsit();
			barList.Add(bar_tmp);
		}

		// The grid is laid out again and the focus list rebuilt, because the set of bars has just
		// changed.
		Grid.Reposition();

		ResetFocud();
	}

	/// <summary>
	/// バーを削除する
	/// </summary>
	void DeleteBar()
	{
		if (barList != null)
		{
			for (int i = 0; i < barList.Count; i++)
			{
				// Immediate destruction means the old bars are no longer grid children when
				// Reposition runs later in the same call.
				DestroyImmediate(barList[i].gameObject);
			}
			barList.Clear();
		}
	}

	/// <summary>
	/// 選択状態になったときに呼び出される
	/// </summary>
	/// <param name="select_bar"></param>
	void SelectExec(OfficialPvWatchingBar select_bar)
	{
		//背景色の変更
		int roomIndex = select_bar.RoomIndex;

		// Each bar gets the chosen number and decides its own background colour from it.
		foreach(OfficialPvWatchingBar bar in barList)
		{
			bar.BackColorCheck(roomIndex);
		}

		//部屋へ入る処理
		//親ウィンドウの無効化
		this.gameObject.SetActive(false);

		// OUTPUT_RESULT is passed on to this window's caller and closes it; resFlag is set first
		// so OnDestroy skips Delete. Any other result shows the window again with a fresh room
		// list.
		OfficialPvParticipationMenuWindow.Create((res) =>
		{
			if (res == GameConstants.WindowResult.OUTPUT_RESULT)
			{
				result(GameConstants.WindowResult.OUTPUT_RESULT);
				resFlag = true;
				Destroy(this.gameObject);
			}
			else
			{
				//部屋リストを更新して表示
				this.gameObject.SetActive(true);
				StartCoroutine(InfoUpdate());
			}
		}, PvInSessionEle, PvInSessionRule, select_bar.RoomInfo, true);
	}

	/// <summary>
	/// PageUI更新
	/// </summary>
	private void PageLabelUpdate()
	{
		// Produces the prefix text followed by, for example, "2/3", and copies the current page
		// into the input field.
		m_PageLabel.text = StringTable.GetStringTable((StringTable.TableData)208) + m_NumPage + "/" + m_PageMax;

		//テキストフィールドの数字を更新
		m_PageInput.text = m_NumPage.ToString();
	}

	/// <summary>
	/// ドラッグパネルの位置、クリップ範囲を初期化する
	/// </summary>
	public void DraggablePanelReset()
	{
		// Puts the scroll panel back to its starting position and clip so a new page is shown from
		// the top.
		ParentDraggablePanel.transform.localPosition = DEFAULT_PANEL_POS;
		ParentDraggablePanel.panel.clipRange = DEFAULT_PANEL_CLIPRANGE;
	}

	/// <summary>
	/// ページアップデートExec
	/// </summary>
	/// <param name="in_page"></param>
	private void PageUpdate(int in_page)
	{
		//ページが1つしかない場合は更新しない
		if (m_PageMax <= 1) { return; }

		//入力値が範囲外だった場合はループさせる
		int page = in_page;
		// Wraps out-of-range pages. With 3 pages, page 0 becomes 3 and page 4 becomes 1. With a
		// single page the method returned early, so the arrows do nothing.
		if (page < 1) { m_NumPage = m_PageMax; }
		else if (page > m_PageMax) { m_NumPage = 1; }
		else { m_NumPage = page; }

		// Bars are rebuilt before the label and the panel reset, so the reset scroll applies to
		// the new bars.
		BarCreateExec();

		PageLabelUpdate();

		DraggablePanelReset();
	}

	/// <summary>
	/// クリックリスナー処理
	/// </summary>
	/// <param name="component"></param>
	public override void OnChildClick(GameObject component)
	{
		// Runs as a coroutine so the Update button can wait for the whole refresh.
		StartCoroutine(OnClickTask(component));
	}

	protected virtual IEnumerator OnClickTask(GameObject component)
	{
		string name = component.name;

		// Matches on the clicked GameObject's name, so these strings must equal the scene object
		// names; unknown names do nothing.
		switch (name)
		{
			case "RuleButton":
				this.gameObject.SetActive(false);
				OfficialPvScheduleWindow.Create((res) =>
				{
					//再表示
					this.gameObject.SetActive(true);
					StartCoroutine(InfoUpdate());
				}, PvInSessionEle, OfficialPvMenuManager.GetOfficialPvState(PvInSessionEle, true));
				break;
			case "RankingButton":
				OnClickRankingButton01();
				break;
			case "RankingButton2":
				OnClickRankingButton02();
				break;
			case "UpdateButton"://更新ボタン
				yield return InfoUpdate();
				break;
			case "CloseButton"://閉じるボタン
				// resFlag is set before Destroy, and Destroy takes effect later, so OnDestroy sees
				// the flag and skips Delete.
				result(GameConstants.WindowResult.BUTTON_CANCEL);
				resFlag = true;
				Destroy(this.gameObject);
				break;
			case "LeftPageButton"://リストの送りボタン左
				PageUpdate(m_NumPage-1);
				break;
			case "RightPageButton"://リストの送りボタン右
				PageUpdate(m_NumPage+1);
				break;
		}

		yield return null;
	}

	/// <summary>
	/// ランキングボタンを選択した場合
	/// </summary>
	void OnClickRankingButton01()
	{
		//親ウィンドウの無効化
		this.gameObject.SetActive(false);

		// Qualifying opens the ranking window with false, tournament mode opens it with true, and
		// any other state opens the ranking menu. All three show this window again and refresh it
		// on return.
		if(m_OfficialPvState == OfficialPvMenuManager.OfficialPvState.Qualifying)
		{
			//通常時
			OfficialPvRankingWindow.Create((res) =>
			{
				//ウィンドウ再表示
				this.gameObject.SetActive(true);
				StartCoroutine(InfoUpdate());
			}, PvInSessionEle, false, true, TeamNo);
		}
		else if(isTournament)
		{
			//本戦派生時
			OfficialPvRankingWindow.Create((res) =>
			{
				//ウィンドウ再表示
				this.gameObject.SetActive(true);
				StartCoroutine(InfoUpdate());
			}, PvInSessionEle, true, true, TeamNo);
		}
		else
		{
			//本戦リザルト時
			OfficialPvRankingMenu.Create((res) =>
			{
				//ウィンドウ再表示
				this.gameObject.SetActive(true);
				StartCoroutine(InfoUpdate());
			}, PvInSessionEle, TeamNo);
		}
	}

	/// <summary>
	/// 本戦中のランキング
	/// </summary>
	void OnClickRankingButton02()
	{
		//親ウィンドウの無効化
		this.gameObject.SetActive(false);

		//本戦派生時
		OfficialPvRankingWindow.Create((res) =>
		{
			//ウィンドウ再表示
			this.gameObject.SetActive(true);
			// Passes the same false flag as the qualifying branch of the first ranking button.
			StartCoroutine(InfoUpdate());
		}, PvInSessionEle, false, true, TeamNo);
	}

	/// <summary>
	/// OnSubmit
	/// </summary>
	/// <param name="component"></param>
	public override void OnChildSubmit(GameObject component)
	{
		//入力値の確認
		if(component.name == "P")
		{
			// Turns the typed text into a page number using the bounds 1 and m_PageMax, then
			// writes the number back. If there is only one page, PageUpdate returns early, but the
			// field has already been rewritten.
			m_NumPage = CommonUtilBase.StringToInt(1, m_PageMax, m_PageInput.text);
			//テキストフィールドの数字を更新
			m_PageInput.text = m_NumPage.ToString();

			PageUpdate(m_NumPage);
		}
	}

	/// <summary>
	/// 戻るキー
	/// </summary>
	public override void OnBackKey()
	{
		// The back key is ignored while an overlay panel is present, so it does not close this
		// window beneath the overlay.
		if (OverlayUiPanelControl.isExist == false)
		{
			result(GameConstants.WindowResult.BUTTON_CANCEL);
			resFlag = true;
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// レスポンス
	/// </summary>
	void OnDestroy()
	{
		// Reached when the window is destroyed without passing a result, such as through a parent
		// teardown, and then the manager is deleted.
		if(!resFlag)
		{
			OfficialPvMenuManager.Delete();
		}
	}

	#region FocusElements

	/// <summary>
	/// フォーカス可能コンポーネントを登録
	/// </summary>
	void SetFocus()
	{
		// Registered in Awake while barList is empty, so only the fixed controls are focusable
		// until the first BarCreateExec calls ResetFocud.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(),UIFocusableComponent.OperationMode.DRAGSCROLL,this.gameObject);
	}

	/// <summary>
	/// フォーカスコンポーネントをリセットする
	/// </summary>
	void ResetFocud()
	{
		m_FocusCom.SetParts(GetFocusObjList(), false);
	}

	/// <summary>
	/// フォーカスコンポーネントのリストを取得する
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{

		// Buttons are added as each label's parent object, so every label must sit directly under
		// its button.
		List<GameObject> focusObjList = new List<GameObject>();

		//ルール表示ボタン
		focusObjList.Add(RuleButtonLabel.transform.parent.gameObject);

		//ランキングボタン(予選表示時)
		focusObjList.Add(RankingButtonLabel.transform.parent.gameObject);

		//閉じるボタン
		focusObjList.Add(CloseButtonLabel.transform.parent.gameObject);
		//更新ボタン
		focusObjList.Add(UpdateButtonLabel.transform.parent.gameObject);

		//ランキングボタン(決勝表示時)
		focusObjList.Add(RankingButton02);

		//取得した開始ボタン
		foreach(OfficialPvWatchingBar bar in barList)
		{
			// The current bars are included, so this list must be rebuilt whenever barList
			// changes, as BarCreateExec does.
			focusObjList.Add(bar.gameObject);
		}

		//カーソルキー操作の登録
		//矢印操作
		focusObjList.Add(m_LeftPageButtonObj);
		//入力テキスト
		focusObjList.Add(m_PageInput.gameObject);
		//矢印操作
		focusObjList.Add(m_RightPageButtonObj);
		return focusObjList;
	}
	#endregion
}
