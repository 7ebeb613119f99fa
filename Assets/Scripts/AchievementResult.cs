/*
 * Shows one category of achievements as a paged list of ten reusable bars, with a button that
 * cycles through three filters. Create instantiates the panel and calls Init, which loads the
 * category's list; Awake, which must already have run by then, builds the bars, wires the page and
 * click callbacks and creates the focus component. Every list change goes through
 * InfoUpdate(list), which sorts the list, resets paging to page 1 and redraws through UpdateBar,
 * which then rebuilds the focus links. Clicking a bar hides this panel and opens a detail window,
 * whose result reshows this panel, refreshes it from the server, or closes it as well.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 実績結果画面
/// </summary>
public class AchievementResult : UiPanelControl
{
	// 画面タイトル
	[SerializeField] private UILabel m_TitleLabel;
	// カテゴリ名
	[SerializeField] private UILabel m_CategoryButtonLabel;
	// 戻るボタン
	[SerializeField] private UILabel m_BackButtonLabel;
	// スクロールバー
	[SerializeField] private ScrollBarPanel_lambda m_ScrollBarPanel;
	// ページコントロールバー
	[SerializeField] private BarPageControl m_BarPageCtrl;

	// バープレハブが最大いくつ必要か
	private readonly int MAX_BAR_COUNT = 10;
	// バー格納用リスト
	private List<AchievementBar> m_BarList;
	// バープレハブオブジェクト
	private GameObject m_BarPrefab;
	// 実績リスト
	private List<AchievementManager.AchievementInfo> m_AchievementInfoList;
	// 最後にアクティブなバーの添え字
	private int m_ActiveMax = -1;
	// 現在選択されているリスト
	private List<AchievementManager.AchievementInfo> m_SelectList;
	// 現在選択されているバー
	private AchievementBar m_SelectBar;
	// 項目名
	private string m_CategoryName;
	// 項目名の配列
	private string[] m_CategoryNames = { StringTable.GetStringTable(StringTable.TableData.STRING1027), StringTable.GetStringTable(StringTable.TableData.STRING1028), StringTable.GetStringTable(StringTable.TableData.STRING1029) };
	// 現在選択されている配列の添え字
	private int m_CategoryIndex = 0;
	// 現在選択されている実績番号
	private int m_SelectAchieveNo;
	// フォーカスコンポーネント
	private UIFocusableComponent m_FocusCom = null;
	// 結果格納用
	private System.Action<GameConstants.WindowResult> m_Result;

	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="res">閉じた遷移</param>
	/// <param name="in_category_name">項目名</param>
	public static AchievementResult Create(System.Action<GameConstants.WindowResult> res, string in_category_name)
	{
		AchievementResult wnd = CommonApiBase.CreateUi("UI_Common", "ui_common_panel_achievement").GetComponent<AchievementResult>();
		// Init relies on m_BarList, m_BarPageCtrl wiring and m_FocusCom, which Awake sets up, so
		// it must come after the component exists.
		wnd.Init(res, in_category_name);
		return wnd;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="res">閉じた遷移</param>
	/// <param name="in_category_name">項目名</param>
	private void Init(System.Action<GameConstants.WindowResult> res, string in_category_name)
	{
		m_Result = res;

		m_CategoryName = in_category_name;

		m_TitleLabel.text = m_CategoryName;

		m_AchievementInfoList = LoadInfoList();

		// 実績情報更新
		InfoUpdate(m_AchievementInfoList);
	}

	/// <summary>
	/// A null result from the manager becomes an empty list, so Count, FindAll and sorting still
	/// work and every bar is simply hidden. It reads the current m_CategoryName, so after
	/// SetCategoryName the next reload picks up the new category.
	/// </summary>
	private List<AchievementManager.AchievementInfo> LoadInfoList() => AchievementManager.m_inst.GetAchievementInfoList(m_CategoryName) ?? new List<AchievementManager.AchievementInfo>();

	/// <summary>
	/// 項目名を変更する
	/// </summary>
	public void SetCategoryName(string in_name)
	{
		// Only the name and title change here; the bars keep showing the old list until the next
		// reload, such as the refresh after a Decide result.
		m_CategoryName = in_name;
		m_TitleLabel.text = in_name;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_BarList = new List<AchievementBar>();
		m_AchievementInfoList = new List<AchievementManager.AchievementInfo>();

		// The prefab is loaded once, and CreateBar instantiates all ten bars from it.
		m_BarPrefab = (GameObject)Resources.Load("AchievementBar");

		// 戻るボタンのテキストを設定
		m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING1033);

		// カテゴリ選択ボタンのテキストを設定
		m_CategoryButtonLabel.text = m_CategoryNames[0];

		// バーの作成
		CreateBar();

		// コンポーネント設定
		m_BarPageCtrl.UpdateFunc = (int page) => this.UpdateBar(page);
		// The page control passes a 1-based page number to UpdateBar, and the scroll panel passes
		// back one of the bar objects registered in CreateBar.
		m_ScrollBarPanel.BarClickFunc = (GameObject bar) => this.ClickBar(bar);

		SetFocus();

		// The main UI stays hidden while this panel is open.
		UIManager.MainUIVisible = false;
	}

	/// <summary>
	/// 実績情報を更新する
	/// </summary>
	private IEnumerator InfoUpdate()
	{
		// This coroutine version refreshes the data from the server before reloading, and it is
		// started only after the panel has been reactivated.
		CommonUtilBase.CreateConnectDialog();

		// 通信
		yield return AchievementManager.m_inst.ListUpdate();

		m_AchievementInfoList = LoadInfoList();
		// The list is shown unsorted only briefly, because CategorySort below reapplies the
		// current filter and sort through InfoUpdate(list), which replaces m_SelectList and
		// redraws from page 1.
		m_SelectList = m_AchievementInfoList;

		m_BarPageCtrl.CalcMaxPage(m_AchievementInfoList.Count, MAX_BAR_COUNT);
		m_BarPageCtrl.NowPage = 1;

		UpdateBar(m_BarPageCtrl.NowPage);

		// 実績情報を取得し、カテゴリの仕分けを行う
		CategorySort();

		CommonUtilBase.DeleteConnectDialog();
	}

	/// <summary>
	/// 実績リストのソートを行う
	/// </summary>
	/// <param name="list">ソート対象のリスト</param>
	/// <returns>ソート後のリスト</returns>
	private List<AchievementManager.AchievementInfo> AchieveListSort(List<AchievementManager.AchievementInfo> list)
	{
		// Each bucket keeps its input order, so for [A not cleared, B cleared without info, C
		// cleared and gained, D cleared not gained] the result is [B, D, A, C].
		List<AchievementManager.AchievementInfo> newList = new List<AchievementManager.AchievementInfo>();														// 達成済で未受取のリスト
		List<AchievementManager.AchievementInfo> notClearList = new List<AchievementManager.AchievementInfo>();													// 未達成のリスト
		List<AchievementManager.AchievementInfo> gainedList = new List<AchievementManager.AchievementInfo>();														// 受取済のリスト

		//--------------------------------------------------------
		// 未受取、未達成、受取済の順にする
		//--------------------------------------------------------

		// 未受取、未達成、受取済に仕分けしていく
		for (int i = 0; i < list.Count; i++)
		{
			// A non-cleared entry goes to the middle group whatever its clearInfo holds.
			if (list[i].isClear == false)
			{
				notClearList.Add(list[i]);
			}
			else if (list[i].clearInfo.HasValue == false)
			{
				// A cleared entry with no clear info is treated as cleared but not yet received,
				// so it goes first.
				newList.Add(list[i]);
			}
			else
			{
				AchieveClearInfo clear_info = list[i].clearInfo.Value;
				if (clear_info.gained == false)
				{
					newList.Add(list[i]);
				}
				else
				{
					gainedList.Add(list[i]);
				}
			}
		}

		// 仕分けを行ったそれぞれのリストを結合する
		newList.AddRange(notClearList);
		newList.AddRange(gainedList);

		return newList;
	}

	/// <summary>
	/// 実績一覧情報を更新する
	/// </summary>
	/// <param name="list">表示する実績のリスト</param>
	private void InfoUpdate(List<AchievementManager.AchievementInfo> list)
	{
		// 通信情報表示
		CommonUtilBase.CreateConnectDialog();

		m_SelectList = list;

		// The sorted copy replaces the list, so bar indices and page numbers always refer to the
		// sorted order.
		m_SelectList = AchieveListSort(m_SelectList);

		m_BarPageCtrl.CalcMaxPage(m_SelectList.Count, MAX_BAR_COUNT);
		m_BarPageCtrl.NowPage = 1;

		UpdateBar(m_BarPageCtrl.NowPage);

		// The category button's collider is on the label's parent, and it is switched on once a
		// list has been drawn.
		m_CategoryButtonLabel.transform.parent.GetComponent<Collider>().enabled = true;

		// 通信情報削除
		CommonUtilBase.DeleteConnectDialog();
	}

	/// <summary>
	/// バーを作成する
	/// </summary>
	private void CreateBar()
	{
		AchievementBar bar = null;

		for (int i = 0; i < MAX_BAR_COUNT; i++)
		{
			// Bars are parented under BarRoot and registered with the scroll panel so their clicks
			// reach ClickBar; they stay hidden until UpdateBar fills them.
			bar = ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<AchievementBar>();
			m_ScrollBarPanel.AddBar(bar.gameObject);
			bar.gameObject.SetActive(false);

			m_BarList.Add(bar);
		}

		// Layout runs once, after all ten bars have been added.
		m_ScrollBarPanel.BarRoot.Reposition();
	}

	/// <summary>
	/// バーを更新する
	/// </summary>
	/// <param name="nowPage">現在のページ</param>
	private void UpdateBar(int nowPage)
	{
		// With ten bars per page, page 1 starts at item 0 and page 2 at item 10.
		int pageStart = (nowPage - 1) * MAX_BAR_COUNT;

		m_ActiveMax = -1;

		for (int bar = 0; bar < MAX_BAR_COUNT; bar++)
		{
			//--------------------------------------------------------
			// 表示可能な情報だけ表示する
			//--------------------------------------------------------
			if (pageStart + bar >= m_SelectList.Count)
			{
				// 表示する情報のないバーを消す
				m_BarList[bar].gameObject.SetActive(false);
				// For a 13-item list on page 2, bars 0 to 2 show items 10 to 12 and bars 3 to 9
				// are hidden, leaving m_ActiveMax at 2.
				continue;
			}

			m_BarList[bar].gameObject.SetActive(true);

			m_BarList[bar].AchiveInfo = m_SelectList[pageStart + bar];
			m_BarList[bar].AchiveName = m_BarList[bar].AchiveInfo.element.name;
			m_BarList[bar].ClearFlag = m_BarList[bar].AchiveInfo.isClear;
			// バーに含まれている色を塗りつぶし
			m_BarList[bar].ChangeColor(false);

			// The highlight follows the achievement number rather than the bar object, because
			// bars are reused across pages and filters; m_SelectAchieveNo starts at 0.
			if (m_SelectAchieveNo == m_BarList[bar].AchiveInfo.element.achive_no)
			{
				if (m_SelectBar != null)
				{
					// 現在含まれている色を塗りつぶし
					m_SelectBar.ChangeColor(false);
				}
				m_BarList[bar].ChangeColor(true);
				m_SelectBar = m_BarList[bar];
			}
			// After the loop this holds the last visible bar index, or -1 when nothing is shown;
			// UpdateLinks uses it for focus navigation.
			m_ActiveMax = bar;
		}
		m_ScrollBarPanel.ScrollReset();
		// Focus links are rebuilt on every redraw because the last visible bar can change with the
		// page or the filter.
		UpdateLinks();
	}

	/// <summary>
	/// バークリック時に呼び出される関数
	/// </summary>
	/// <param name="barObject">クリックされたオブジェクト</param>
	private void ClickBar(GameObject barObject) 
	{
		var bar = barObject.GetComponent<AchievementBar>();

		if (m_SelectBar != null)
		{
			// 現在含まれている色を塗りつぶし
			m_SelectBar.ChangeColor(false);
		}
		// バーに含まれている色を塗りつぶし
		bar.ChangeColor(true);
		m_SelectBar = bar;

		SelectExec(bar.AchiveInfo);
	}

	/// <summary>
	/// 実績説明クリック時処理
	/// </summary>
	/// <param name="info">実績情報</param>
	public AchievementCategory SelectExec(AchievementManager.AchievementInfo info)
	{
		// Storing the number lets UpdateBar restore the highlight after a later redraw.
		m_SelectAchieveNo = info.element.achive_no;
		this.gameObject.SetActive(false);

		return AchievementCategory.Create((GameConstants.WindowResult res) => {
			// 決定押下
			if (res == GameConstants.WindowResult.Decide)
			{
				this.gameObject.SetActive(true);
				// The object is reactivated first because Unity cannot start a coroutine on an
				// inactive object.
				StartCoroutine(InfoUpdate());
			}
			// 閉じるボタン押下
			else if (res == GameConstants.WindowResult.Close)
			{
				this.gameObject.SetActive(true);
			}
			else if (res == GameConstants.WindowResult.Cancel)
			{
				// Cancel from the detail window closes this panel too and passes Cancel up to this
				// panel's own caller.
				Close(GameConstants.WindowResult.Cancel);
			}
		}, info);
	}

	/// <summary>
	/// 項目の切り替え
	/// </summary>
	private void CategoryChange()
	{
		m_CategoryIndex += 1;

		if (m_CategoryIndex >= m_CategoryNames.Length)
		{
			// The index cycles 0, 1, 2, 0, matching the three entries of m_CategoryNames.
			m_CategoryIndex = 0;
		}

		m_CategoryButtonLabel.text = m_CategoryNames[m_CategoryIndex];

		CategorySort();
	}

	/// <summary>
	/// カテゴリ仕分け処理
	/// </summary>
	private void CategorySort()
	{
		// Index 0 shows every entry, 1 only uncleared entries and 2 only cleared entries; each
		// result is then sorted by InfoUpdate.
		if (m_CategoryIndex == 0)
		{
			// すべての項目
			InfoUpdate(m_AchievementInfoList);
		}
		else if (m_CategoryIndex == 1)
		{
			// 未達成項目だけ取り出す
			List<AchievementManager.AchievementInfo> notClear_list = m_AchievementInfoList.FindAll(
				delegate(AchievementManager.AchievementInfo info) { return info.isClear == false; });

			InfoUpdate(notClear_list);
		}
		else
		{
			// 達成項目だけ取り出す
			List<AchievementManager.AchievementInfo> clear_list = m_AchievementInfoList.FindAll(
				delegate(AchievementManager.AchievementInfo info) { return info.isClear; });

			InfoUpdate(clear_list);
		}
	}

	/// <summary>
	/// 対象の部品がクリックされた際の通知
	/// イベント登録していない場合は呼ばれません
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		var obj_name = component.name;
		//--------------------------------------------------------
		// ここがアクションボタンがクリックされた際の処理
		// obj_name でどのボタンがクリックされたのかが判定できます
		//--------------------------------------------------------
		if (obj_name == "Button_Category")
		{
			// カテゴリ切り替え
			CategoryChange();
			return;
		}
		else if (obj_name == "Button_Close")
		{
			//--------------------------------------------------------
			// 閉じるボタンはここで処理している
			//--------------------------------------------------------
			Close(GameConstants.WindowResult.Close);
			return;
		}
	}

	/// <summary>
	/// バックキーが押された際に呼ばれます
	/// </summary>
	public override void OnBackKey()
	{
		// While an overlay panel exists, the back key does nothing here.
		if (OverlayUiPanelControl.isExist)
		{
			return;
		}
		Close(GameConstants.WindowResult.Close);
	}

	/// <summary>
	/// 実績結果画面を閉める
	/// </summary>
	private void Close(GameConstants.WindowResult windowResult)
	{
		// The callback runs before the object is destroyed, so the caller still sees this panel
		// alive during it.
		m_Result(windowResult);
		DestroyImmediate(this.gameObject);
	}

	/// <summary>
	/// フォーカスの設定等
	/// </summary>
	private void SetFocus()
	{
		// The focus parts include all ten bars, visible or not.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.TWO_AXIS_ONLY, this.gameObject);

		// デフォルトの左右移動は無効にする
		m_FocusCom.disableDefaultLRMove = true;

		// キャンセルボタンのオブジェクトを変更する
		m_FocusCom.SetCancelButtonChange(m_BackButtonLabel.transform.parent.gameObject);
	}

	/// <summary>
	/// フォーカス関係更新
	/// </summary>
	private void UpdateLinks()
	{
		// The parts are re-registered and the old links cleared before new ones are added, so
		// links from an earlier page do not stay.
		m_FocusCom.SetParts(GetFocusObjList(), false);
		m_FocusCom.ResetItemLinkElem();

		List<GameObject> components = m_BarPageCtrl.GetFocusObjList();
		// ページコントロール（右）
		GameObject pageRight = components[0];
		// ページコントロール（中央）
		GameObject pageCenter = components[1];
		// ページコントロール（左）
		GameObject pageLeft = components[2];
		// 戻る
		GameObject back = m_BackButtonLabel.transform.parent.gameObject;
		// カテゴリ
		GameObject category = m_CategoryButtonLabel.transform.parent.gameObject;
		// 先頭のバー
		GameObject firstBar = m_BarList[0].gameObject;
		// 最後のアクティブなバー
		GameObject lastBar = (m_ActiveMax != -1) ? m_BarList[m_ActiveMax].gameObject : null;
		// ページコントロールから上に移動する先
		GameObject pageUp = (lastBar != null) ? lastBar : category;

		// Category links to back and the first bar; the three page buttons link to pageUp, back
		// and each other; back links to the right page button and category. pageUp falls back to
		// category when no bar is visible, so no link points at a hidden bar.
		List<UIFocusableItemLinkElem> itemLinkElems = new List<UIFocusableItemLinkElem>();
		itemLinkElems.Add(new UIFocusableItemLinkElem(category, back, firstBar, null, null));
		itemLinkElems.Add(new UIFocusableItemLinkElem(pageRight, pageUp, back, pageCenter, null));
		itemLinkElems.Add(new UIFocusableItemLinkElem(pageCenter, pageUp, back, pageLeft, pageRight));
		itemLinkElems.Add(new UIFocusableItemLinkElem(pageLeft, pageUp, back, null, pageCenter));
		itemLinkElems.Add(new UIFocusableItemLinkElem(back, pageRight, category, null, null));

		foreach (var item in itemLinkElems)
		{
			m_FocusCom.AddItemLinkElem(item);
		}
	}

	/// <summary>
	/// フォーカス対象を取得
	/// </summary>
	/// <returns>フォーカス対象のリスト</returns>
	private List<GameObject> GetFocusObjList()
	{
		// ここにフォーカスさせたいオブジェクトを入れる
		List<GameObject> focusObjList = new List<GameObject>();
		// カテゴリ
		focusObjList.Add(m_CategoryButtonLabel.transform.parent.gameObject);

		// Hidden bars are included too; only the explicit links above change with the page.
		foreach (var bar in m_BarList)
		{
			// バー
			focusObjList.Add(bar.gameObject);
		}

		// PageControl
		focusObjList.AddRange(m_BarPageCtrl.GetFocusObjList());

		// 戻る
		focusObjList.Add(m_BackButtonLabel.transform.parent.gameObject);

		return focusObjList;
	}
}
