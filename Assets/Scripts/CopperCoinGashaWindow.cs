/*
 * Runs a gacha screen with three parts: a left list with one bar per gacha entry taken from game
 * data for shop number 0, a right list of the selected entry's lineup fetched from the server and
 * split into pages, and run buttons that check the cost item and the pet box before a draw starts.
 * Awake wires up bar clicks, page changes and button names, which map to coroutine tasks, and then
 * builds the left bars and starts the first lineup load and cost count. Choosing another gacha bar
 * runs both loads again. The flags m_is_loading_lineup_data and m_is_checking_cost_item stop loads
 * from overlapping, and m_is_doing_button_click_task lets only one button task start at a time.
 * Dialogs shown through the manager report back by callbacks, which turn the back key on again and
 * refresh the counts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ガシャ(Panda)画面
/// </summary>
public class CopperCoinGashaWindow : UiPanelControl
{
	/// <summary>
	/// ラインアップバーの種類
	/// </summary>
	public enum LineupBarKind
	{
		USE_ITEM,		// 消費:アイテム
		WAPON_ARMOR,	// 装備:武器防具
		AVATER,			// 装備:アバター
		PET,			// ペット
	}
	/// <summary>
	/// クリック処理コールバック
	/// </summary>
	private delegate IEnumerator ClickTask();

	/// <summary>
	/// 左側タイトルのラベル
	/// </summary>
	[SerializeField]
	private UILabel m_title_label_left = null;
	/// <summary>
	/// ショップボタンの上のラベル
	/// </summary>
	[SerializeField]
	private UILabel m_copper_coin_label = null;
	/// <summary>
	/// ショップボタンの下のラベル
	/// </summary>
	[SerializeField]
	private UILabel m_copper_coin_num_label = null;
	/// <summary>
	/// ショップボタンボタンのラベル
	/// </summary>
	[SerializeField]
	private UILabel m_shop_button_label = null;
	/// <summary>
	/// 閉じるボタンのラベル
	/// </summary>
	[SerializeField]
	private UILabel m_close_button_label = null;
	/// <summary>
	/// Left scroll panel that holds the gasha bars; its BarClickFunc sends each click to
	/// ClickGashaBar.
	/// </summary>
	[SerializeField]
	private ScrollBarPanel_lambda m_scroll_bar_panel_left = null;
	/// <summary>
	/// Scroll bar of the left panel; CreateGashaBar hides it when there is exactly one gasha bar.
	/// </summary>
	[SerializeField]
	private UIScrollBar m_scroll_bar_left = null;
	/// <summary>
	/// 画面右側のタイトルラベル
	/// </summary>
	[SerializeField]
	private UILabel m_titel_label_right = null;
	/// <summary>
	/// ラインナップラベル
	/// </summary>
	[SerializeField]
	private UILabel m_lineup_label = null;
	/// <summary>
	/// ラインナップ回すボタンのラベル
	/// </summary>
	[SerializeField]
	private UILabel m_run_button_label = null;
	/// <summary>
	/// ラインナップ連続して回すボタンのラベル
	/// </summary>
	[SerializeField]
	private UILabel m_countinuity_run_button_label = null;
	/// <summary>
	/// Right scroll panel whose lineup bars are rebuilt on each lineup load and reused for every
	/// page.
	/// </summary>
	[SerializeField]
	private ScrollBarPanel_lambda m_scroll_bar_panel_right = null;
	/// <summary>
	/// Paging control; CreateLineupBar sets MaxPage from the lineup length, and a page change calls
	/// UpdateLineupBar.
	/// </summary>
	[SerializeField]
	private BarPageControl m_bar_page_control = null;
	/// <summary>
	/// Lineup bars per page; CreateLineupBar divides by it, so it must be above zero.
	/// </summary>
	[SerializeField]
	private int m_page_bar_max = 0;
	/// <summary>
	/// ウィンドウマネージャー
	/// </summary>
	private CopperCoinGashaManager m_window_manager = null;
	/// <summary>
	/// ガシャのバー
	/// </summary>
	private List<CopperCoinGashaGashaBar> m_gasha_bar_list;
	/// <summary>
	/// ラインアップのバー
	/// </summary>
	private List<CopperCoinGashaLineupBar> m_lineup_bar_list;
	/// <summary>
	/// 選択中のガシャバー
	/// </summary>
	private CopperCoinGashaGashaBar m_select_gasha_bar = null;
	/// <summary>
	/// 選択中のラインナップバー
	/// </summary>
	private CopperCoinGashaLineupBar m_select_lineup_bar = null;
	/// <summary>
	/// ボタンを押したときの処理判定用
	/// </summary>
	private CompactDictionary<string, ClickTask> m_click_task = null;
	/// <summary>
	/// UiPanelControl.OnChildClickでクリックタスクをやってるか
	/// </summary>
	private bool m_is_doing_button_click_task = false;
	/// <summary>
	/// ラインナップデータを作成しているか
	/// </summary>
	private bool m_is_loading_lineup_data = false;
	/// <summary>
	/// ガチャチケット所持数のチェックしているか
	/// </summary>
	private bool m_is_checking_cost_item = false;
	/// <summary>
	/// ラインナップバー初期化用
	/// </summary>
	private CompactDictionary<LineupBarKind, CopperCoinGashaLineupBarInitializer> m_lineup_bar_initializer;
	/// <summary>
	/// 消費アイテムの所持数
	/// </summary>
	private int m_cost_item_posession_count = 0;
	/// <summary>
	/// ペットBOXが満杯か
	/// </summary>
	private bool m_is_pet_box_fully = false;
	/// <summary>
	/// フォーカス
	/// </summary>
	private UIFocusableComponent m_focus = null;
	/// <summary>
	/// ラインアップリスト
	/// </summary>
	private GameGachaListLineupResponse.LineupData[] m_lineup = null;
	/// <summary>
	/// ガチャデータ
	/// </summary>
	private List<GameGachasElement> m_GachaElementList = null;

	/// <summary>
	/// Cleared once the run flow gets past the pet box check so OnBackKey will not close the
	/// window; the callbacks of the dialogs it opens set it back to true.
	/// </summary>
	private bool m_isBackKeyEnable = true;

	/// <summary>
	/// Sets the fixed labels, wires callbacks and click tasks, then starts the first bar builds and
	/// server checks in the order shown.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// 左側
		m_title_label_left.text = StringTable.GetStringTable(StringTable.TableData.STR3993);
		m_shop_button_label.text = StringTable.GetStringTable(StringTable.TableData.STR3995);
		m_close_button_label.text = StringTable.GetStringTable(StringTable.TableData.STR0000);
		// 右側
		m_lineup_label.text = StringTable.GetStringTable(StringTable.TableData.STR3996);

		{
			// 各部コンポーネント
			m_shop_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

			// Each button gets a UiComponentControl so its clicks reach OnChildClick, where the
			// button GameObject's name picks the task.
			m_close_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

			m_run_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			m_countinuity_run_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		}

		// ガシャ内容選択(ボタン)
		m_scroll_bar_panel_left.BarClickFunc = (GameObject bar) => {
			CopperCoinGashaGashaBar gasha_bar = bar.GetComponent<CopperCoinGashaGashaBar>();
			ClickGashaBar(gasha_bar);
		};

		// ラインナップ選択(ボタン)
		m_scroll_bar_panel_right.BarClickFunc = (GameObject bar) => {
			CopperCoinGashaLineupBar lineup_bar = bar.GetComponent<CopperCoinGashaLineupBar>();
			ClickLineupBar(lineup_bar);
		};

		// ページ切り替え
		m_bar_page_control.UpdateFunc = (int page) => {
			UpdateLineupBar();
		};

		// The manager must sit on the parent; it opens the status, OK, yes/no and result windows
		// and closes the UI.
		m_window_manager = transform.parent.gameObject.GetComponent<CopperCoinGashaManager>();

		m_gasha_bar_list = new List<CopperCoinGashaGashaBar>();
		m_lineup_bar_list = new List<CopperCoinGashaLineupBar>();
		m_click_task = new CompactDictionary<string, ClickTask>();

		// AC_ショップボタンを押したときのクリックタスク
		{
			// Each key must equal the name of the button GameObject, because OnChildClick looks up
			// tasks by component.name.
			m_click_task.Add("shop", ClickTaskShopButton);
		}

		// 閉じるボタンを押したときのクリックタスク
		{
			m_click_task.Add("close", ClickTaskCloseButton);
		}

		// ガチャを回すボタンを押したときのクリックタスク
		{
			m_click_task.Add("run", ClickTaskRunButton);
			m_click_task.Add("countinuity_run", ClickTaskCountinuityRunButton);
		}
		m_is_doing_button_click_task = false;
		m_is_loading_lineup_data = false;
		m_is_checking_cost_item = false;

		// The gacha entries for shop number 0; their count sets how many left bars CreateGashaBar
		// makes.
		m_GachaElementList = GlobalResources.GLOBAL_RESOURCES.gameGachasData.FindShopNoElements(0);

		// ラインナップ設定
		m_lineup_bar_initializer = new CompactDictionary<LineupBarKind, CopperCoinGashaLineupBarInitializer>();
		// One initializer per lineup kind, looked up by kind in UpdateLineupBar, so every enum
		// value used there must be added here.
		m_lineup_bar_initializer.Add(LineupBarKind.USE_ITEM,    new CopperCoinGashaUseItemBarInitializer());
		m_lineup_bar_initializer.Add(LineupBarKind.WAPON_ARMOR, new CopperCoinGashaWeaponArmorBarInitializer());
		m_lineup_bar_initializer.Add(LineupBarKind.AVATER,      new CopperCoinGashaAvatarBarInitializer());
		m_lineup_bar_initializer.Add(LineupBarKind.PET,         new CopperCoinGashaPetBarInitializer());

		{
			// ガシャバー作成
			CreateGashaBar();
			// ラインアップバー作成
			StartCoroutine(CreateLineupBar());
			// 消費アイテムの数
			StartCoroutine(UpdateCostItem());
		}

		// Runs alongside the other loads; m_is_pet_box_fully stays false until the server replies.
		StartCoroutine(CheckPetBox());

		// The continuous run button starts hidden; Awake does not show it again.
		m_countinuity_run_button_label.transform.parent.gameObject.SetActive(false);

		// AC_ショップを使わないならボタンを隠す
		if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop) {
			// The shop button is hidden if either the platform setting or the static AcShopManager
			// flag is set.
			m_shop_button_label.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// ガシャバーを作成
	/// </summary>
	private void CreateGashaBar()
	{
		// The loop below reads m_gasha_bar_list right after this call, so it relies on the list
		// callback having already delivered one bar per gacha element.
		m_scroll_bar_panel_left.CreateAndSetBar<CopperCoinGashaGashaBar>((CopperCoinGashaGashaBar bar, int idx) => {
			// 何もしない
		}, (List<CopperCoinGashaGashaBar> bars) => {
			m_gasha_bar_list = bars;
		}, m_GachaElementList.Count, CopperCoinGashaGashaBar.BAR_RES_PATH);
		for (int i = 0; i < m_GachaElementList.Count; ++i)
		{
			m_gasha_bar_list[i].element = m_GachaElementList[i];
		}

		// 最初に選択する
		foreach (CopperCoinGashaGashaBar bar in m_gasha_bar_list) {
			if (bar == null) {
				continue;
			}
			m_select_gasha_bar = bar;
			m_select_gasha_bar.ChangeColor(true);
			m_titel_label_right.text = m_select_gasha_bar.label.text;
			break;
		}

		m_scroll_bar_panel_left.GetComponentInChildren<UIPanel>().clipRange = new Vector4(0.0f, 0.0f, 350.0f, 350.0f);

		// 選択肢が1個ならスクロールしない
		if (m_gasha_bar_list.Count == 1) {
			m_scroll_bar_left.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// ラインアップバー作成
	/// </summary>
	/// <returns></returns>
	private IEnumerator CreateLineupBar()
	{
		// A load already in progress makes this call do nothing; the flag is cleared only once the
		// new bars are built.
		if (m_is_loading_lineup_data) {
			yield break;
		}
		m_is_loading_lineup_data = true;
		{
			// カーソルくるくる
			CommonUtilBase.CreateConnectDialog();

			// ロード
			object request = CommonApi.GameGachaListLineupStart_New((GameGachaListLineupResponse.LineupData[] items) => {
				m_lineup = items;
			}, m_select_gasha_bar.element.id);
			yield return request;

			{
				// ページのバーを更新
				BarPageControl bar_page_control = m_bar_page_control;
				// Ceiling division: 23 items with 10 per page gives 2 + 1 = 3 pages, and 20 items
				// gives exactly 2.
				int pageCount = m_lineup.Length / m_page_bar_max + (m_lineup.Length % m_page_bar_max == 0 ? 0 : 1);
				bar_page_control.MaxPage = pageCount;
			}

			// Old bars are destroyed and only one page's worth is created: 23 items at 10 per page
			// makes 10 bars, and 5 items makes 5.
			m_scroll_bar_panel_right.AllBarDestroy();
			m_scroll_bar_panel_right.CreateAndSetBar<CopperCoinGashaLineupBar>((CopperCoinGashaLineupBar bar, int idx) => {
				// 何もしない
			}, (List<CopperCoinGashaLineupBar> bars) => {
				m_lineup_bar_list = bars;
			}, (m_lineup.Length > m_page_bar_max ? m_page_bar_max : m_lineup.Length), CopperCoinGashaLineupBar.BAR_RES_PATH);
			// バーを更新する
			UpdateLineupBar();

			// フォーカス再作成
			SetFocus();
		}
		// Cleared before the connect dialog is removed, so clicks can start a new load as soon as
		// the bars and focus are rebuilt.
		m_is_loading_lineup_data = false;

		// くるくるを消す
		CommonUtilBase.DeleteConnectDialog();
	}

	/// <summary>
	/// ラインアップバーを更新
	/// </summary>
	private void UpdateLineupBar()
	{
		// Every bar is first hidden and unhighlighted, then mapped to lineup index page * per-page
		// + i; on page index 2 with 10 per page, bar 3 shows item 23, and bars past the end of a
		// short last page stay hidden.
		for (int i = 0; i < m_lineup_bar_list.Count; ++i)
		{
			m_lineup_bar_list[i].gameObject.SetActive(false);
			m_lineup_bar_list[i].ChangeColor(false);

			int idx = m_bar_page_control.NowPageAsIdx * m_page_bar_max + i;
			if (idx >= m_lineup.Length)
			{
				continue;
			}

			m_lineup_bar_list[i].gameObject.SetActive(true);

			// Item kind is checked in this order: pet, then avatar weapon or armor, then normal
			// weapon or armor, then anything else. Only pet and avatar bars get is_new from
			// new_flg; other bars keep whatever value they already had.
			ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_lineup[idx].item_no);
			if (item.isPet)
			{
				m_lineup_bar_list[i].is_new = m_lineup[idx].new_flg;
				m_lineup_bar_initializer[LineupBarKind.PET].InitializeBar(m_lineup_bar_list[i], item);
			}
			else if (item.isAvatarWeapon || item.isAvatarArmor)
			{
				m_lineup_bar_list[i].is_new = m_lineup[idx].new_flg;
				m_lineup_bar_initializer[LineupBarKind.AVATER].InitializeBar(m_lineup_bar_list[i], item);
			}
			else if (item.isWeapon || item.isArmor)
			{
				m_lineup_bar_initializer[LineupBarKind.WAPON_ARMOR].InitializeBar(m_lineup_bar_list[i], item);
			}
			else
			{
				m_lineup_bar_initializer[LineupBarKind.USE_ITEM].InitializeBar(m_lineup_bar_list[i], item);
			}
		}

		// The first non-null bar on the page becomes the highlighted selection, and the view
		// scrolls back to the top.
		m_select_lineup_bar = null;
		foreach (CopperCoinGashaLineupBar bar in m_lineup_bar_list)
		{
			if (bar == null) {
				continue;
			}
			bar.ChangeColor(true);
			m_select_lineup_bar = bar;
			break;
		}

		m_scroll_bar_panel_right.ScrollReset();
	}

	/// <summary>
	/// 消費アイテムを更新
	/// </summary>
	/// <returns></returns>
	private IEnumerator UpdateCostItem()
	{
		// A count already in progress makes this call do nothing; ClickGashaBar refuses clicks
		// while the flag is set.
		if (m_is_checking_cost_item) {
			yield break;
		}
		m_is_checking_cost_item = true;

		// カーソルくるくる
		CommonUtilBase.CreateConnectDialog();

		// 消費アイテムの所持数を数える
		m_cost_item_posession_count = 0;
		{
			object request = CommonApi.GetInventoryItemListStart((InventoryListResponsePacket response) => {
				for (int i = 0; i < response.inBag.Length; ++i) {
					if (response.inBag[i].locked)
					{
						continue;
					}
					if (response.inBag[i].itemNo != m_select_gasha_bar.element.cost_item) {
						continue;
					}
					m_cost_item_posession_count += response.inBag[i].itemCount;
				}
			});
			yield return request;
		}

		// モンスターバッグ
		{
			object request = CommonApi.ListupGarageStart((InventoryListResponsePacket.Bag[] garageBags, int garageMax) => {
				for (int i = 0; i < garageBags.Length; ++i) {
                    if (garageBags[i].locked) {
						continue;
					}
					if (garageBags[i].itemNo != m_select_gasha_bar.element.cost_item) {
						continue;
					}
					m_cost_item_posession_count += garageBags[i].itemCount;
				}
			});
			yield return request;
		}

		// The labels update only after both requests finish, and the item name and buttons update
		// only when the cost item is found in item data.
		m_copper_coin_num_label.text = m_cost_item_posession_count.ToString();
		ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_select_gasha_bar.element.cost_item);
		if (item != null)
		{
			m_copper_coin_label.text = item.jpName;

			// ボタン更新
			{
				// Both buttons use the same format string with draw counts 1 and 11, the item name
				// and the entry's cost_amount.
				m_run_button_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.STR3997), 1, item.jpName, m_select_gasha_bar.element.cost_amount);

				m_countinuity_run_button_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.STR3997), 11, item.jpName, m_select_gasha_bar.element.cost_amount);
			}
		}

		// くるくるを閉じる
		CommonUtilBase.DeleteConnectDialog();

		m_is_checking_cost_item = false;
	}

	/// <summary>
	/// Asks the server for the pet box size and marks it full when boxAmount &gt;= max, for example
	/// 100 of 100. Inside this class only Awake calls it, and ClickTaskRunButton reads the result.
	/// </summary>
	private IEnumerator CheckPetBox()
	{
		// カーソルくるくる
		CommonUtilBase.CreateConnectDialog();
		object request = CommonApi.PetGetBoxAmountStart((int boxAmount, int max) => {
			m_is_pet_box_fully = boxAmount >= max;
		});
		yield return request;
		// くるくるを閉じる
		CommonUtilBase.DeleteConnectDialog();
	}

	/// <summary>
	/// ガシャバーをクリック
	/// </summary>
	/// <param name="bar"></param>
	private void ClickGashaBar(CopperCoinGashaGashaBar bar)
	{
		// A click on the current bar, or any click while either load runs, is ignored; this keeps
		// the two coroutines below from hitting their own guards and skipping.
		if (bar == m_select_gasha_bar) {
			return;
		}
		if (m_is_loading_lineup_data) {
			return;
		}
		if (m_is_checking_cost_item) {
			return;
		}
		if (m_select_gasha_bar != null) {
			m_select_gasha_bar.ChangeColor(false);
		}
		m_select_gasha_bar = bar;
		m_select_gasha_bar.ChangeColor(true);
		m_titel_label_right.text = m_select_gasha_bar.label.text;
		StartCoroutine(CreateLineupBar());
		StartCoroutine(UpdateCostItem());
	}

	/// <summary>
	/// ラインナップバーをクリック
	/// </summary>
	/// <param name="bar"></param>
	private void ClickLineupBar(CopperCoinGashaLineupBar bar)
	{
		// 選択中のバーの色を戻す
		if (m_select_lineup_bar != null) {
			// Shows the clicked lineup item in the status window by item number; this does not
			// depend on the loading flags.
			m_select_lineup_bar.ChangeColor(false);
		}

		m_select_lineup_bar = bar;
		m_select_lineup_bar.ChangeColor(true);

		// ステータス画面に映す
		m_window_manager.ShowStatusWindow(this.gameObject, m_select_lineup_bar.element.itemNo);
	}

	/// <summary>
	/// UiPanelControl.OnChildClickでデリゲート判定させる
	/// </summary>
	/// <param name="component"></param>
	public override void OnChildClick(GameObject component)
	{
		// The loop runs once and uses break as an early exit. A task starts only if no other task
		// is running and the name is registered. Each task must clear m_is_doing_button_click_task
		// on every path, or later buttons stay blocked.
		while (true)
		{
			if (m_is_doing_button_click_task) {
				break;
			}
			if (!m_click_task.ContainsKey(component.name)) {
				break;
			}
			m_is_doing_button_click_task = true;
			StartCoroutine(m_click_task[component.name]());
			break;
		}
	}

	/// <summary>
	/// ショップを開く
	/// </summary>
	/// <returns></returns>
	private IEnumerator ClickTaskShopButton()
	{
		// The window is hidden while the shop is open; the shop's close callback shows it again,
		// hides the main UI and sets SceneManager.invalidGamePlay. The click flag clears at once,
		// without waiting for the shop to close.
		gameObject.SetActive(false);

		AcShopManager.Create((GameConstants.WindowResult res) => {
			gameObject.SetActive(true);

			// 背景隠す
			UIManager.MainUIVisible = false;
			SceneManager.invalidGamePlay = true;
		}, AcShopTopWindow.AcShopCategory.PET_ID);
		m_is_doing_button_click_task = false;
		yield break;
	}

	/// <summary>
	/// 閉じるボタンを押した時の処理
	/// </summary>
	/// <returns></returns>
	private IEnumerator ClickTaskCloseButton()
	{
		// Also reached from OnBackKey, which starts it directly without the click-task guard.
		m_window_manager.CloseUI();
		m_is_doing_button_click_task = false;
		yield break;
	}

	/// <summary>
	/// 回すボタンを押した時の処理
	/// </summary>
	/// <returns></returns>
	private IEnumerator ClickTaskRunButton()
	{
		// 消費アイテム数のチェックが終わっていないなら何もしない
		if (m_is_checking_cost_item) {
			m_is_doing_button_click_task = false;
			yield break;
		}
		// ラインナップ読み込み中なら何もしない
		if (m_is_loading_lineup_data) {
			m_is_doing_button_click_task = false;
			yield break;
		}
		// ガシャが選ばれていないなら何もしない
		if (m_select_gasha_bar == null) {
			m_is_doing_button_click_task = false;
			yield break;
		}
		// モンスターボックスが満杯なら何もしない
		if (m_is_pet_box_fully) {
			// A full pet box only shows a message; its callback sets the back key to true.
			m_window_manager.ShowOKWindow(gameObject, StringTable.GetStringTable(StringTable.TableData.STR3998), StringTable.GetStringTable(StringTable.TableData.STR4000), () => {
				m_isBackKeyEnable = true;
			});
			m_is_doing_button_click_task = false;
			yield break;
		}
		// 持っている消費アイテムの数が足りないとき
		m_isBackKeyEnable = false;
		// Too few items blocks the draw: holding 4 against a cost_amount of 5 shows the shortage
		// message naming the cost item.
		if (m_cost_item_posession_count < m_select_gasha_bar.element.cost_amount)
		{
			m_window_manager.ShowOKWindow(gameObject, StringTable.GetStringTable(StringTable.TableData.STR3998), string.Format(StringTable.GetStringTable(StringTable.TableData.STR3999), m_copper_coin_label.text), () => {
				m_isBackKeyEnable = true;
			});
			m_is_doing_button_click_task = false;
			yield break;
		}
		// 確認ウィンドウ
		m_window_manager.ShowYesNoWindow(gameObject, StringTable.GetStringTable(StringTable.TableData.STR4001), string.Format(StringTable.GetStringTable(StringTable.TableData.STR4002), m_copper_coin_label.text, m_select_gasha_bar.element.cost_amount, 1), -9.0f, (bool res) => {
			if (res) {
				StartCoroutine(GameGashaDoStart());
				// ボタンは連打できないウィンドウが表示されているので、先に戻す
				m_isBackKeyEnable = true;
			} else {
				m_isBackKeyEnable = true;
			}
		});
		m_is_doing_button_click_task = false;
	}

	/// <summary>
	/// 連続で回すボタンを押した時の処理
	/// </summary>
	/// <returns></returns>
	private IEnumerator ClickTaskCountinuityRunButton()
	{
		m_is_doing_button_click_task = false;
		yield break;
	}

	/// <summary>
	/// ガシャスタート
	/// </summary>
	/// <returns></returns>
	private IEnumerator GameGashaDoStart()
	{
		{
			// カーソルくるくる
			CommonUtilBase.CreateConnectDialog();

			// The connect dialog is removed inside the callback and again after the yield. Closing
			// the result window turns the back key on, recounts the cost item and fetches unread
			// mail.
			object request = CommonApi.GameGachaDoStart((GameGachaDoResponse res) => {
				// カーソルくるくる終了
				// 最初に作った時は終わらないことがあったので、念の為
				CommonUtilBase.DeleteConnectDialog();

				m_window_manager.ShowResultWindow(gameObject, res, () => {
					m_isBackKeyEnable = true;
					// 所持数更新を確実に走らせるので、ここに書く
					{
						StartCoroutine(UpdateCostItem());
						StartCoroutine(MailMenuWindow.GetNotYetReadMail());
					}
				});
			}, m_select_gasha_bar.element.id, false);
			yield return request;

			// くるくるを閉じる
			CommonUtilBase.DeleteConnectDialog();
		}
	}

	/// <summary>
	/// フォーカスを作る関数
	/// </summary>
	private void SetFocus()
	{
		// Focus order: gasha bars, shop, close, lineup bars, run, continuous run. Any earlier
		// focus object is destroyed first, so only one exists.
		List<GameObject> objects = new List<GameObject>();
		foreach (CopperCoinGashaGashaBar bar in m_gasha_bar_list) {
			objects.Add(bar.gameObject);
		}
		objects.Add(m_shop_button_label.transform.parent.gameObject);
		objects.Add(m_close_button_label.transform.parent.gameObject);
		foreach (CopperCoinGashaLineupBar bar in m_lineup_bar_list) {
			objects.Add(bar.gameObject);
		}
		objects.Add(m_run_button_label.transform.parent.gameObject);
		objects.Add(m_countinuity_run_button_label.transform.parent.gameObject);
		if (m_focus != null) {
			Destroy(m_focus.gameObject);
		}
		m_focus = UIFocusableComponent.CreateAndSetFocus(objects.ToArray(), UIFocusableComponent.OperationMode.VERTICAL, gameObject);
		// Cancel moves focus to the close button; it does not close the window.
		m_focus.onCancelKeyAction = () => {
			m_focus.SelectObject(m_close_button_label.transform.parent.gameObject, false);
		};
		// Focus starts on the selected gasha bar.
		m_focus.SelectObject(m_select_gasha_bar.gameObject, false);
	}

	/// <summary>
	/// バックキー
	/// </summary>
	public override void OnBackKey()
	{
		// This is the only check; while it is false, the back key does nothing.
		if (m_isBackKeyEnable)
		{
			StartCoroutine(ClickTaskCloseButton());
		}
	}
}
