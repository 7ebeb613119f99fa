/*
 * Shows one tournament's schedule and rewards in a window with four tabs and a close button.
 * Create instantiates the UI and calls Init, which stores the caller's callback and event element,
 * opens the tab matching the incoming state, builds the reward bars and sets up focus. Awake runs
 * before Init, so the fixed labels, the bar list and the bar prefab are already in place when Init
 * uses them. Tab clicks arrive in OfficialPvChildClick by collider name and go to SetMode, which
 * switches between the schedule and reward objects and refills the texts. Close and back both
 * report UiClose through the callback and then destroy the window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 公式レイドイベント対戦表ウィンドウクラス.
/// </summary>
public class OfficialPvScheduleWindow : UiPanelControl
{	
	#region SerializeFields
	/// <summary>左側上部タイトルラベル</summary>
	[SerializeField]
	private UILabel LeftTitleLabel;
	/// <summary>右側上部タイトルラベル</summary>
	[SerializeField]
	private UILabel RightTitleLabel;
	/// <summary>参加資格ボタンラベル</summary>
	[SerializeField]
	private UILabel EntryButtonLabel;
	/// <summary>予選ボタンラベル</summary>
	[SerializeField]
	private UILabel QualifyingButtonLabel;
	/// <summary>本戦ボタンラベル</summary>
	[SerializeField]
	private UILabel FinalSelectionButtonLabel;
	/// <summary>報酬ボタンラベル</summary>
	[SerializeField]
	private UILabel RewardButtonLabel;
	/// <summary>閉じるボタンラベル</summary>
	[SerializeField]
	private UILabel CloseButtonLabel;
	/// <summary>参加資格ボタン背景スライスドスプライト</summary>
	[SerializeField]
	private UISlicedSprite EntryButtonBack;
	/// <summary>予選ボタン背景スライスドスプライト</summary>
	[SerializeField]
	private UISlicedSprite QualifyingButtonBack;
	/// <summary>本戦ボタン背景スライスドスプライト</summary>
	[SerializeField]
	private UISlicedSprite FinalSelectionButtonBack;
	/// <summary>報酬ボタン背景スライスドスプライト</summary>
	[SerializeField]
	private UISlicedSprite RewardButtonBack;

	#region SchedulePanel
	/// <summary>イベントスケジュールオブジェクト</summary>
	[SerializeField]
	private GameObject ScheduleObj;
	/// <summary>大会名ラベル</summary>
	[SerializeField]
	private UILabel TournamentNameLabel;
	/// <summary>日程日数ラベル(「[XX] [F858][深緑の部01]」ラベル)</summary>
	[SerializeField]
	private UILabel PeriodLabel;
	/// <summary>参加資格番号ラベル(「[XXXX][F860]XX月XX日[F8B3]開催中[-]」ラベル)</summary>
	[SerializeField]
	private UILabel PeriodTextLabel;
	/// <summary>説明テキストラベル</summary>
	[SerializeField]
	private UILabel DetailLabel;
	/// <summary>対戦表パネル(参加資格/予選/本戦用)</summary>
	[SerializeField]
	private UIPanel SchedulePanel;
	/// <summary>対戦表説明ウィンドウ</summary>
	[SerializeField]
	private GameObject ScheduleDescWindowObj;
	#endregion

	#region RewardPanel
	/// <summary>イベント報酬オブジェクト</summary>
	[SerializeField]
	private GameObject RewardObj;
	/// <summary>報酬テキストラベル</summary>
	[SerializeField]
	private UILabel RewardDetailTextLabel;
	/// <summary>順位テキストラベル</summary>
	[SerializeField]
	private UILabel RankingTextLabel;
	/// <summary>順位スプライト</summary>
	[SerializeField]
	private UISprite RankingSprite;
	/// <summary>ポイントテキストラベル</summary>
	[SerializeField]
	private UILabel PointTextLabel;
	/// <summary>ポイントスプライト</summary>
	[SerializeField]
	private UISprite PointSprite;
	/// <summary>報酬情報パネル</summary>
	[SerializeField]
	private UIPanel RewardPanel;
	/// <summary>報酬情報表示ウィンドウ</summary>
	[SerializeField]
	private GameObject RewardDescWindowObj;
	#endregion
	#endregion SerializeFields
	/// <summary>報酬アイテムバーリスト</summary>
	private List<GameObject> RewardBarList;
	/// <summary>報酬アイテムバープレハブ</summary>
	private GameObject RewardItemBarPrefab;

	/// <summary>実行中イベントエレメント</summary>
	private OfficialPvElement PvInSessionEle;
	/// <summary>フォーカスコンポーネント</summary>
	private UIFocusableComponent m_FocusCom;
	/// <summary>ウィンドウリザルト時のコールバック</summary>
	private Action<GameConstants.WindowResult> result;

	/// <summary>
	/// Each time a mode is shown, the visible panel goes back to this position and to a 480 by 320
	/// clip area, so any scroll offset left from an earlier view is dropped.
	/// </summary>
	private readonly Vector3 DEFAULT_PANEL_POS = new Vector3(445.0f, -120.0f, -1.0f);
	private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0, 0, 480, 320);
    /// <summary>
    /// The selected tab's background gets this colour and the other three tab backgrounds are set
    /// to white.
    /// </summary>
    private readonly Color32 BUTTON_SELECT_COLOR = new Color32(0x99, 0xff, 0x33, 0xff);
	/// <summary>
	/// Vertical distance between stacked reward bars, and also the gap left above the point reward
	/// heading.
	/// </summary>
	private readonly float REWARD_BAR_SPACE = 70.0f;
	/// <summary>
	/// Stays Entry until Init calls SetMode. The Mode values begin at 2 because Init casts the
	/// incoming state straight to Mode, so the two enums must keep matching numbers.
	/// </summary>
	private Mode selectMode = Mode.Entry;
	/// <summary>表示モード</summary>
	private enum Mode
	{
		/// <summary>参加資格</summary>
		Entry = 2,
		/// <summary>予選</summary>
		Qualifying = 3,
		/// <summary>本戦</summary>
		FinalSelection = 4,
		/// <summary>イベント報酬</summary>
		Reward = 5,
	}

	/// <summary>
	/// イベント対戦表ウィンドウを作成する.
	/// </summary>
	/// <param name="res">ウィンドウの戻り値を渡すコールバック。</param>
	/// <param name="ele">イベントエレメント</param>
	/// <param name="in_state">カテゴリボタン</param>
	public static OfficialPvScheduleWindow Create(Action<GameConstants.WindowResult> res, OfficialPvElement ele, OfficialPvMenuManager.OfficialPvState in_state)
	{
		// Awake has already run on the new active object by this point, so its labels, bar list
		// and prefab are ready for Init.
		OfficialPvScheduleWindow newobj = CommonApiBase.CreateUi("OfficialPvScheduleWindow", "OfficialPvScheduleWindow").GetComponent<OfficialPvScheduleWindow>();
		// Init has to run before the window is usable, because SetMode and RewardInfoUpdate both
		// read the stored element.
		newobj.Init(res,ele,in_state);
		return newobj;	
	}
	
	/// <summary>
	/// 初期化処理
	/// 大会名・有効期限・イベント報酬情報を設定する.
	/// </summary>
	/// <param name="res">ウィンドウの戻り値を渡すコールバック。</param>
	public void Init(Action<GameConstants.WindowResult> res, OfficialPvElement ele, OfficialPvMenuManager.OfficialPvState in_state)
	{
		// The callback is stored before the null check because the null branch uses it too.
		result = res;
		PvInSessionEle = ele;
		if(PvInSessionEle != null)
		{
			TournamentNameLabel.text = PvInSessionEle.tournament_name;

			// Non falls back to Entry. Any other state is cast by value, so a state numbered 4
			// opens FinalSelection.
			Mode tempSelectMode = Mode.Entry;
			if(in_state != OfficialPvMenuManager.OfficialPvState.Non)
			{
				tempSelectMode = (Mode)in_state;
			}
			// SetMode runs first and RewardInfoUpdate afterwards. The reward bars are built only
			// once, whatever the starting mode, and stay hidden while RewardObj is inactive.
			SetMode(tempSelectMode);

			//イベント報酬情報更新
			RewardInfoUpdate();

			SetFocus();
		}
		else{
			// With no element the caller still receives an answer (None), and the window removes
			// itself without showing anything.
			result(GameConstants.WindowResult.None);
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Awake時の処理
	/// 各テキストラベルを設定する.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake();

		#region TextLabels
		LeftTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)3250);
		EntryButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3254);
		QualifyingButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3255);
		FinalSelectionButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3256);
		RewardButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3257);
        CloseButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)0);//"閉じる";
		#endregion TextLabels

		// Holds every bar that RewardInfoUpdate creates, so it has to exist before Init runs.
		RewardBarList = new List<GameObject>();
		// Loaded once here. Every ranking and point bar is instantiated from this prefab under
		// RewardPanel.
		RewardItemBarPrefab = (GameObject)Resources.Load("OfficialPVRewardItemBar");

		#region RewardInfo
        RankingTextLabel.text = "[F8B3]" + StringTable.GetStringTable((StringTable.TableData)3266);
        PointTextLabel.text = StringTable.GetStringTable((StringTable.TableData)3267);
		#endregion RewardInfo
	}

    /// <summary>
    /// 表示更新処理
    /// </summary>
    /// <param name="mode">表示モード</param>
	private void SetMode(Mode mode)
	{
		// Stored first because PanelPosInit at the end of this method reads selectMode to choose
		// which panel to reset.
		selectMode = mode;

		#region ModeUpdate
		//エントリーボタンを押す
		switch (selectMode) {
		// Shows the schedule object, hides the rewards and fills in the entry description and
		// dates. The Qualifying and FinalSelection cases follow the same steps with their own
		// title, description and dates.
		case Mode.Entry:
			{
				//スケジュール表示状態切り替え
				if(ScheduleObj.activeInHierarchy){
				}
				else{
					ScheduleObj.SetActive(true);
				}
				if(RewardObj.activeInHierarchy)
					RewardObj.SetActive(false);

				//色変更処理
				EntryButtonBack.color = BUTTON_SELECT_COLOR;
				QualifyingButtonBack.color = Color.white;
				FinalSelectionButtonBack.color = Color.white;
				RewardButtonBack.color = Color.white;

				RightTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)3251);
				DetailLabel.text = PvInSessionEle.entry_description;	//参加資格テキスト更新

				DateTime entryStartDate = PvInSessionEle.tournament_start_date;
				DateTime entryEndDate = PvInSessionEle.qualifying_end_date;

				//説明文がウィンドウからはみ出る時だけコライダーを有効にする
				if(DetailLabel.relativeSize.y * DetailLabel.transform.localScale.y > ScheduleDescWindowObj.transform.localScale.y - 10.0f)
					ScheduleDescWindowObj.GetComponent<Collider>().enabled = true;
				else
					ScheduleDescWindowObj.GetComponent<Collider>().enabled = false;

				// When NowTime has no value, both period labels keep whatever text they had
				// before.
				DateTime? nowTime = OfficialPvMenuManager.NowTime;

				#region PeriodUpdate
				//開催期間の差分表示
				if(nowTime.HasValue)
				{
					// Adding one day keeps the whole end day inside the period. Example: end at
					// midnight of day 7 and now at 10:00 on day 5 gives a diff of 1 day 14 hours,
					// so Days is 1 and the label shows 2. Now at 12:00 on day 7 gives a diff of
					// minus 12 hours, so Days is 0 and the label shows 1.
					if(nowTime.Value < entryEndDate.AddDays(1))
					{
						TimeSpan diff = entryEndDate - nowTime.Value;
						PeriodTextLabel.text = string.Format( StringTable.GetStringTable((StringTable.TableData)3259) , (diff.Days + 1));
						PeriodLabel.text = string.Format( StringTable.GetStringTable((StringTable.TableData)3260) , entryStartDate.Year,entryStartDate.Month,entryStartDate.Day,
							entryEndDate.Year,entryEndDate.Month,entryEndDate.Day );
					}
					else{
						// Once the period is over, both labels switch to fixed string-table texts
						// instead of dates.
						PeriodLabel.text = StringTable.GetStringTable((StringTable.TableData)3261);
						PeriodTextLabel.text = StringTable.GetStringTable((StringTable.TableData)3258);
					}
				}
				#endregion PeriodUpdate

			}
				break;
			//予選ボタンを押す
		case Mode.Qualifying:
			{
				//スケジュール表示状態切り替え
				if(!ScheduleObj.activeInHierarchy)
					ScheduleObj.SetActive(true);
				if(RewardObj.activeInHierarchy)
					RewardObj.SetActive(false);

				//色変更処理
				EntryButtonBack.color = Color.white;
				QualifyingButtonBack.color = BUTTON_SELECT_COLOR;
				FinalSelectionButtonBack.color = Color.white;
				RewardButtonBack.color = Color.white;

				RightTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)3252);
				DetailLabel.text = PvInSessionEle.qualifying_description;	//予選ボタンのテキスト更新

				DateTime qualifyingStartDate = PvInSessionEle.qualifying_start_date;
				DateTime qualifyingEndDate = PvInSessionEle.qualifying_end_date;

				//説明文がウィンドウからはみ出る時だけコライダーを有効にする
				if(DetailLabel.relativeSize.y * DetailLabel.transform.localScale.y > ScheduleDescWindowObj.transform.localScale.y - 10.0f)
					ScheduleDescWindowObj.GetComponent<Collider>().enabled = true;
				else
					ScheduleDescWindowObj.GetComponent<Collider>().enabled = false;

				// Same null rule as in Entry: without a current time the period labels are left
				// unchanged.
				DateTime? nowTime = OfficialPvMenuManager.NowTime;

				#region PeriodUpdate
				if(nowTime.HasValue)
				{
					// Same remaining-days arithmetic as in Entry, applied to the qualifying end
					// date.
					if(nowTime.Value < qualifyingEndDate.AddDays(1))
					{
						PeriodLabel.text = string.Format( StringTable.GetStringTable((StringTable.TableData)3260) , qualifyingStartDate.Year,qualifyingStartDate.Month,qualifyingStartDate.Day,
							qualifyingEndDate.Year,qualifyingEndDate.Month,qualifyingEndDate.Day );
						TimeSpan diff = qualifyingEndDate - nowTime.Value;
						PeriodTextLabel.text = string.Format( StringTable.GetStringTable((StringTable.TableData)3259) , (diff.Days + 1));
					}
					else{
						PeriodLabel.text = StringTable.GetStringTable((StringTable.TableData)3261);
						PeriodTextLabel.text = StringTable.GetStringTable((StringTable.TableData)3258);
					}
				}
				#endregion PeriodUpdate
			}
			break;
			//本戦ボタンを押す
		case Mode.FinalSelection:
			{
				//スケジュール表示状態切り替え
				if(!ScheduleObj.activeInHierarchy)
					ScheduleObj.SetActive(true);
				if(RewardObj.activeInHierarchy)
					RewardObj.SetActive(false);

				//色変更処理
				EntryButtonBack.color = Color.white;
				QualifyingButtonBack.color = Color.white;
				FinalSelectionButtonBack.color = BUTTON_SELECT_COLOR;
				RewardButtonBack.color = Color.white;

				RightTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)3253);
				DetailLabel.text = PvInSessionEle.finalselection_description;

				DateTime finalSelectionStartDate = PvInSessionEle.finalselection_start_date;
				DateTime finalSelectionEndDate = PvInSessionEle.finalselection_end_date;

				//説明文がウィンドウからはみ出る時だけコライダーを有効にする
				if(DetailLabel.relativeSize.y * DetailLabel.transform.localScale.y > ScheduleDescWindowObj.transform.localScale.y - 10.0f)
					ScheduleDescWindowObj.GetComponent<Collider>().enabled = true;
				else
					ScheduleDescWindowObj.GetComponent<Collider>().enabled = false;

				DateTime? nowTime = OfficialPvMenuManager.NowTime;

				#region PeriodUpdate
				if(nowTime.HasValue)
				{
					// Same remaining-days arithmetic, applied to the final round's end date.
					if(nowTime.Value < finalSelectionEndDate.AddDays(1))
					{
						TimeSpan diff = finalSelectionEndDate - nowTime.Value;
						PeriodTextLabel.text = string.Format( StringTable.GetStringTable((StringTable.TableData)3259) , (diff.Days + 1));
						PeriodLabel.text = string.Format( StringTable.GetStringTable((StringTable.TableData)3260) , finalSelectionStartDate.Year,finalSelectionStartDate.Month,finalSelectionStartDate.Day,
							finalSelectionEndDate.Year,finalSelectionEndDate.Month,finalSelectionEndDate.Day );
					}
					else{
						PeriodLabel.text = StringTable.GetStringTable((StringTable.TableData)3261);
						PeriodTextLabel.text = StringTable.GetStringTable((StringTable.TableData)3258);
					}
				}
				#endregion PeriodUpdate
			}
			break;
			//報酬ボタンを押す
		case Mode.Reward:
			{
				//スケジュールウィンドウと報酬ウィンドウ切り替え
				if(ScheduleObj.activeInHierarchy)
					ScheduleObj.SetActive(false);
				// The reward tab shows no dates. The bars under RewardObj were already built once
				// in Init, so only the titles change here.
				if(!RewardObj.activeInHierarchy)
					RewardObj.SetActive(true);

				//色変更処理
				EntryButtonBack.color = Color.white;
				QualifyingButtonBack.color = Color.white;
				FinalSelectionButtonBack.color = Color.white;
				RewardButtonBack.color = BUTTON_SELECT_COLOR;

				RightTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)3262);
				RewardDetailTextLabel.text = StringTable.GetStringTable((StringTable.TableData)3263);
			}
			break;
		}
		#endregion ModeUpdate

		// Resets only the panel that is visible for the new mode.
		PanelPosInit();
	}
	#region RewardFunctions 報酬関係

	/// <summary>
	/// ランキング報酬・ポインt報酬のアイテムバー作成
	/// </summary>
	private void RewardInfoUpdate()
	{
		//ランキング報酬
		OfficialPvElement.RankingReward[] rankingRewards = PvInSessionEle.ranking_rewards;
		//ポイント報酬
		OfficialPvElement.BattlePointReward[] pointRewards = PvInSessionEle.battle_point_rewards;
		// Each bar moves the position down by REWARD_BAR_SPACE before it is placed. The first
		// ranking bar therefore sits at 55 and the second at -15.
		float barUpdatePos = 125.0f;

		// Only the first entry decides whether the ranking heading is visible, so this line needs
		// the array to have at least one element.
		if(rankingRewards[0].reward_item_no > 0)
		{
			RankingTextLabel.enabled = true;
			RankingSprite.enabled = true;
		}
		else{
			RankingTextLabel.enabled = false;
			RankingSprite.enabled = false;
		}

		//ランキングアイテムを作成して並べる
		for(int i=0; i < rankingRewards.Length ; ++i)
		{
			//報酬アイテムを表示できるときにステータスをセットする
			if(rankingRewards[i].reward_item_no > 0)
			{
				// A bar that fails to be created is skipped and uses no vertical space.
				GameObject rewardBar = ChatWindowExec.CreatePreUI(RewardItemBarPrefab,RewardPanel.transform);
				if(rewardBar != null)
				{
					OfficialPvRewardItemBar itemBar = rewardBar.GetComponent<OfficialPvRewardItemBar>();
					itemBar.SetInfo(rankingRewards[i]);
					
					barUpdatePos -= REWARD_BAR_SPACE;
					rewardBar.transform.localPosition = new Vector3(0, barUpdatePos, 0);
					RewardBarList.Add(rewardBar);
				}
			}
		}
		// Leaves one bar's space for the point heading. Example: after two ranking bars the
		// position is -15 and becomes -85 here. The point label goes at -85, its sprite at -80,
		// and the first point bar at -155.
		barUpdatePos -= REWARD_BAR_SPACE;

		// As with ranking, the first point entry alone decides the heading, which is moved to the
		// current running position.
		if(pointRewards[0].reward_item_no > 0)
		{
			PointTextLabel.enabled = true;
			PointSprite.enabled = true;

			//スプライトと文字列の座標調整
			Vector3 addPos = PointTextLabel.transform.localPosition;
			PointTextLabel.transform.localPosition = new Vector3(addPos.x , barUpdatePos , addPos.z);
			addPos = PointSprite.transform.localPosition;
			// The sprite is placed 5 units above its label's line.
			PointSprite.transform.localPosition = new Vector3(addPos.x , barUpdatePos+5 , addPos.z);
		}
		else{
			PointTextLabel.enabled = false;
			PointSprite.enabled = false;
		}

		//ポイント報酬作成
		for(int i=0; i < pointRewards.Length ; ++i)
		{
			//報酬アイテムを表示できるときにステータスをセットする
			if(pointRewards[i].reward_item_no > 0)
			{
				GameObject rewardBar = ChatWindowExec.CreatePreUI(RewardItemBarPrefab,RewardPanel.transform);
				if(rewardBar != null)
				{
					OfficialPvRewardItemBar itemBar = rewardBar.GetComponent<OfficialPvRewardItemBar>();
					itemBar.SetInfo(pointRewards[i]);
					
					// Point bars continue below the point heading from the same running position.
					barUpdatePos -= REWARD_BAR_SPACE;
					rewardBar.transform.localPosition = new Vector3(0, barUpdatePos, 0);
					RewardBarList.Add(rewardBar);
				}
			}
		}
	}

	#endregion RewardFunctions 報酬関係 

	#region SchedulePanelFunction 対戦表ウィンドウ関係
	/// <summary>
	/// 最終的なパネルの位置やクリップ位置を決めるための初期化処理。
	/// </summary>
	private void PanelPosInit()
	{
		// Only the panel shown for the current mode is reset. The hidden panel keeps its position
		// and clip until its own mode is selected.
		if (selectMode == Mode.Reward)
		{
			RewardPanel.transform.localPosition = DEFAULT_PANEL_POS;
			RewardPanel.clipRange = DEFAULT_PANEL_CLIPRANGE;
		}
		else{
			SchedulePanel.transform.localPosition = DEFAULT_PANEL_POS;
			SchedulePanel.clipRange = DEFAULT_PANEL_CLIPRANGE;
		}
	}
	#endregion SchedulePanelFunction 対戦表ウィンドウ関係

	#region CommonFunction
	/// <summary>
	/// ボタンが押された時に呼び出すコールバック。
	/// </summary>
	/// <param name="component">ボタンに適用するキー</param>
	public override void OnChildClick(GameObject component)
	{
		// Matches on the clicked collider's GameObject name, so renaming a collider in the prefab
		// quietly breaks its button. Names that match nothing are ignored.
		String targetName = component.name;
		if(targetName == "CloseButtonCollider")
		{
			// The callback runs before Destroy, while the window still exists.
			result (GameConstants.WindowResult.UiClose);
			Destroy(gameObject);
		}
		else if(targetName == "EntryButtonCollider")
		{
			SetMode(Mode.Entry);
		}
		else if(targetName == "QualifyingButtonCollider")
		{
			SetMode(Mode.Qualifying);
		}
		else if(targetName == "FinalSelectionButtonCollider")
		{
			SetMode(Mode.FinalSelection);
		}
		else if(targetName == "RewardButtonCollider")
		{
			SetMode(Mode.Reward);
		}
	}

	/// <summary>
	/// バックボタンが押された時に呼び出すコールバック
	/// </summary>
	public override void OnBackKey()
	{
		// The back key behaves exactly like the close button.
		result (GameConstants.WindowResult.UiClose);
		Destroy(gameObject);
	}

	#endregion CommonFunction

	/// <summary>
	/// フォーカス計算
	/// </summary>
	private void SetFocus()
	{
		// The focus component is given every object from GetFocusObjList, in list order, and is
		// tied to this window's GameObject.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.SELECT, gameObject);
	}

	/// <summary>
	/// フォーカスリストを渡す
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> objList = new List<GameObject>();
		// Each tab and the close button are added through their label's parent, which is taken to
		// be the button object itself.
		objList.Add(EntryButtonLabel.transform.parent.gameObject);
		objList.Add(QualifyingButtonLabel.transform.parent.gameObject);
		objList.Add(FinalSelectionButtonLabel.transform.parent.gameObject);
		objList.Add(RewardButtonLabel.transform.parent.gameObject);
		objList.Add(CloseButtonLabel.transform.parent.gameObject);
		// Both description windows are always added, whichever mode is showing.
		objList.Add(ScheduleDescWindowObj);
		objList.Add(RewardDescWindowObj);
		return objList;
	}
}
