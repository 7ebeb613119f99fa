/*
 * Shows the items the player can upgrade, ten per page, lets the player pick one, and hands that
 * choice to the shared upgrade window manager for a single or a bulk upgrade. Awake sets up texts,
 * click redirects, saved checkbox states and focus. Start reads the manager, so the manager
 * property must be set before Start. The owner then runs the Init coroutine, which fetches item
 * info, builds the bar widgets and fills selectList. Each sort, filter, lock-only, inventory or
 * page change redraws the bars through UpdateBar and reselects the first bar. The OK paths check
 * upgrade count and experience before passing the checkbox states to the manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

//===================================================================
// ClassName : EQUpgradeSelectWindow
// Summary : 「アイテム強化」ウィンドウ
//===================================================================
public class EQUpgradeSelectWindow : UiPanelControl
{
	//===================================================================
	// 自クラス内で使用する定数
	//===================================================================
	private const string EQ_OP_ITEM_DETAIL = "EQ_OP_ITEM_DETAIL";
	private const string EQ_OP_EACH_SELECT = "EQ_OP_EACH_SELECT";
	private const string EQ_OP_NO_UPGRADE = "EQ_OP_NO_UPGRADE";
	private const string EQ_OP_NO_RARE = "EQ_OP_NO_RARE";
	/// <summary>
	/// Number of bar widgets built and items per page. List index i lives on page i / MAX_BAR + 1
	/// in slot i % MAX_BAR; for example, index 23 is page 3, slot 3.
	/// </summary>
	private readonly int MAX_BAR = 10;
	/// <summary>
	/// Every bar GameObject gets this one name, and OnChildClick dispatches by name, so all bars
	/// share one dispatch entry.
	/// </summary>
	private readonly string barName = "EQUpgradeItemBar";

	//===================================================================
	// Variable
	//===================================================================	
	// ItemListType
	private EQUpgradeWindowManager.ITEMLIST_TYPE selectListType = EQUpgradeWindowManager.ITEMLIST_TYPE.BAG;
	// EquipUpgradeManager
	private EQUpgradeWindowManager _manager;
	private int m_GetUniqueInfoCount = 0;
	// OnBackwardCheck
	private bool m_isBackKey;
	// ScrollBar
	[SerializeField] private ScrollBarPanel m_ScrollBarPanel = null;
	// OnDetailDispCheckBox
	[SerializeField] private UICheckbox m_DetCheck = null;
	// UpgradeTargetAlreadyDispCheckBox
	[SerializeField] private UICheckbox m_CntCheck = null;
	// UpgradeCassetteDispCheckBox
	[SerializeField] private UICheckbox m_EQItemCheck = null;
	// UpgradeRareComputeDispCheckBox
	[SerializeField] private UICheckbox m_RareItemCheck = null;

	// OnlyLockItemDispCheckBox
	[SerializeField] private UICheckbox onlyLockItemDispCheck = null;
	// OnlyLockItemDispCheckBoxCollider
	[SerializeField] private Collider onlyLockItemDispCheckCollider = null;

	// WindowTitle
	[SerializeField] private UILabel m_LeftTitleLabel;
	// WindowTitle2
	[SerializeField] private UILabel m_RightTitleLabel;
	// CloseButtonTitle
	[SerializeField] private UILabel m_CloseButtonLabel;
	// UpgradeDetailDispMsg
	[SerializeField] private UILabel m_DetCheckMsgLabel;
	// AlreadyUpgradeAchievementItemIsDisp
	[SerializeField] private UILabel m_CntCheckMsgLabel;
	// OnlyLockItemDispMessage
	[SerializeField] private UILabel onlyLockDispMsgLabel;
	// AlreadyMountItemDispText
	[SerializeField] private UILabel m_AlreadyEQItemMsgLabel;
	// UpgradeMightUpMsg
	[SerializeField] private UILabel m_RareItemMsgLabel;
	// UpgradeMightUpDesc
	[SerializeField] private UILabel m_RareItemDescMsgLabel;

	//ダイアログルート
	// OptionRootObject
	[SerializeField] private GameObject optionRootObj = null;
	// ItemDetailRootObject
	[SerializeField] private GameObject detailRootObj = null;
	// ItemDetailDescText
	[SerializeField] private ItemDescPanel itemDescPanel = null;

	//ソートボタン、押すと中身が表示される
	// SortByLabel
	[SerializeField] private UILabel sortButtonLabel = null;
	// SortByButton
	[SerializeField] private GameObject sortButton = null;
	// SortByPullDownButton
	[SerializeField] private PullDownListButton sortPullDownButton = null;
	// SortByTextLabel
	[SerializeField] private UILabel sortTextLabel = null;

	//ステータス詳細、ランク詳細切り替え
	// StatusOrRankButtonLabel
	[SerializeField] private UILabel detailChangeButtonLabel = null;
	// StatusOrRankButton
	[SerializeField] private GameObject detailChangeButton = null;
	// DetailChangeButtonTextLabel
	[SerializeField] private UILabel detailChangeTextLabel = null;

	// SelectStatusText
	private string buttonStatusLabelCache;
	// SelectRankDescText
	private string buttonRankLabelCache;

	//入れ物切り替え（バッグ、ガレージ、クリスタルケース、エレメントケース）
	// InventoryButtonLabel
	[SerializeField] private UILabel changeInventoryButtonLabel = null;
	// ChangeButton
	[SerializeField] private GameObject changeInventoryButton = null;
	// InventoryList
	private List<string> changeInventoryTextCache;
	// SelectedWeaponAndClothListText
	[SerializeField] private UILabel changeInventoryTextLabel = null;

	//強化アイテム選択ウィンド：OKボタン
	// OKButtonLabel
	[SerializeField] private UILabel okButtonLabel = null;
	// BulkOKButtonTextLabel
	[SerializeField] private UILabel bulkOkButtonLabel = null;
	// OKButton
	[SerializeField] private GameObject okButton = null;
	// BulkOKButton
	[SerializeField] private GameObject bulkOkButton = null;
	// OKButtonCollider
	[SerializeField] private Collider okButtonCollider = null;
	// BulkOKButtonCollider
	[SerializeField] private Collider bulkOkButtonCollider = null;
	// OKButtonSprite
	[SerializeField] private UISprite okButtonSprite = null;
	// BulkOKButtonSprite
	[SerializeField] private UISprite bulkOkButtonSprite = null;

	//オプションへ
	// OptionButtonLabel
	[SerializeField] private UILabel optionButtonLabel = null;
	// OptionButton
	[SerializeField] private GameObject optionButton = null;

	//詳細を短く表示
	// SmallItemViewButtonTextLabel
	[SerializeField] private UILabel detailButtonLabel = null;
	// ItemDetailButton
	[SerializeField] private GameObject detailButton = null;
	// ItemDetailButtonCollider
	[SerializeField] private Collider detailButtonCollider = null;

	// UpgradePartBox
	[SerializeField] private EQUpgradeDispItemBar m_DispBar = null;

	// BarPageControl
	[SerializeField] private BarPageControl barPageControl = null;

	//強化素材アイテム
	private List<EQUpgradeItemBar> m_EQUppgradeBarList;

	/// <summary>
	/// Created in Awake by SetFocus, before any bars exist. Init hands it the full object list
	/// again once CreateBar has run.
	/// </summary>
	private UIFocusableComponent m_FocusCom = null;

	/// <summary>
	/// Filtered and sorted items for the current container. UpdateBar pages through it and may
	/// reorder it in place.
	/// </summary>
	private List<UpgradeItemContainer> selectList;

	/// <summary>
	/// SETTING is not a real ordering. Picking it opens the filter window, and Init skips its sort
	/// while this holds SETTING.
	/// </summary>
	private SortFilterUtil.UpgradeSortKind nowSortKind = SortFilterUtil.UpgradeSortKind.OLDER;
	/// <summary>
	/// Unique number of the item last confirmed with OK. Init uses it to return to that item and
	/// then resets it to -1, meaning none.
	/// </summary>
	private long m_SelectUniqueId = -1;
	/// <summary>
	/// The same object is handed to the filter window for editing.
	/// </summary>
	private UpgradeFilteringSetting filterSetting;

	/// <summary>
	/// False shows status details on the bars, true shows ranking details.
	/// </summary>
	private bool isRankInfo = false;
	private bool isFiltering = false;
	/// <summary>
	/// Set once the player picks a sort from the pull-down. While it is false, UpdateBar moves
	/// equipped items to the front.
	/// </summary>
	private bool isUserSort = false;

	/// <summary>
	/// Bar widget currently selected, or null for none. It is cleared before every list rebuild so
	/// that ClickBar never takes a fresh bar for a repeat click.
	/// </summary>
	private EQUpgradeItemBar selectBar = null;

	//===================================================================
	// Summary	: クラスのゲッターセッター
	//===================================================================
	public EQUpgradeWindowManager manager { set { _manager = value; } }

	//===================================================================
	// Summary	: オブジェクト作成
	// Return	: EQUpgradeSelectWindow
	//===================================================================
	public static EQUpgradeSelectWindow Create()
	{
		// Instantiates the window prefab under the UI root and returns its component.
		return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefabs/Window/EQUpgradeSelectWindow")
			.GetComponent<EQUpgradeSelectWindow>();
	}

	//===================================================================
	// Summary	: 初回処理
	//===================================================================
	protected override void Awake()
	{
		base.Awake();

		//BarList
		m_EQUppgradeBarList = new List<EQUpgradeItemBar>();

		// Besides the labels, SetText fills changeInventoryTextCache, which
		// ClickChangeInventoryButton indexes later.
		SetText();
		// Gives each button a redirect so that its clicks reach OnChildClick.
		AddRedirectComponent();

		// CheckBoxの設定読み込み
		LoadCheckBoxOption();

		//閉じるボタンのクリックを受け取る
		m_CloseButtonLabel.transform.parent.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

		//Filter情報の作成
		filterSetting = new UpgradeFilteringSetting();

		//標準ソート
		nowSortKind = SortFilterUtil.UpgradeSortKind.OLDER;

		// The bar list is still empty here, so the first focus set has no bars. Init supplies the
		// complete list later.
		SetFocus();

		// ページ切り替え時の更新処理
		barPageControl.UpdateFunc = (idx) =>
		{
			// Paging keeps selectList and its order. It only drops the selection, draws the new
			// page's slice, rewinds the scroll and selects the first bar.
			selectBar = null;
			UpdateBar();
			m_ScrollBarPanel.ScrollReset(false);
			FrontBarSelected();
		};
	}

	/// <summary>
	/// Looks up every fixed label string once. It also caches the two detail-button captions and
	/// the four container captions that are swapped in later.
	/// </summary>
	private void SetText()
	{
		//各ウィジェットにテキストデータ挿入
		m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_Equipment_Reinforcement_Choice_Equip_Reinforcement);
		m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_Equipment_Reinforcement_Choice_Reinforcement_Item);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_CommonText_Btn_Close);
		m_DetCheckMsgLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_Equipment_Reinforcement_Choice_Decoration);
		m_CntCheckMsgLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_Equipment_Reinforcement_Choice_Reinforcement_Done);
		m_AlreadyEQItemMsgLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_Equipment_Reinforcement_Choice_Item_Disabled);
		onlyLockDispMsgLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_Equipment_Reinforcement_Choice_Lock_Items_Only);
		m_RareItemMsgLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_Equipment_Reinforcement_Choice_Rare_Up);
		m_RareItemDescMsgLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_Equipment_Reinforcement_Choice_Rare_Up_Explanation);

		sortTextLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_Arrival_Sort);
		detailChangeTextLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_Equipment_Reinforcement_Choice_Display);
		buttonStatusLabelCache = StringTable.GetStringTable(StringTable.TableData.UI_Equipment_Reinforcement_Choice_Confirm_Status);
		buttonRankLabelCache = StringTable.GetStringTable(StringTable.TableData.UI_Equipment_Reinforcement_Choice_Confirm_ranking);
		changeInventoryTextCache = new List<string>();
		// The four captions are indexed by (int)selectListType, which ClickChangeInventoryButton
		// cycles through 0 to 3, so this order must match those values.
		changeInventoryTextCache.Add(StringTable.GetStringTable(StringTable.TableData.UI_Equipment_Reinforcement_Choice_PersonalWeapons_Armor));
		changeInventoryTextCache.Add(StringTable.GetStringTable(StringTable.TableData.UI_Equipment_Reinforcement_Choice_GarageWeapons_Armor));
		changeInventoryTextCache.Add(StringTable.GetStringTable(StringTable.TableData.UI_Equipment_Reinforcement_Choice_Crystal_Case));
		changeInventoryTextCache.Add(StringTable.GetStringTable(StringTable.TableData.UI_Equipment_Reinforcement_Choice_Element_Case));
		changeInventoryButtonLabel.text = changeInventoryTextCache[(int)selectListType];
		changeInventoryTextLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_Equipment_Reinforcement_Choice_Reinforcement_Target_Item);

		// isRankInfo is still false at this point, so the status-mode caption is used.
		UpdateDetailButtonText(isRankInfo);

		optionButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_Equipment_Reinforcement_Choice_Option);
		detailButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_Equipment_Reinforcement_Choice_Status);
	}

	//===================================================================
	// Summary	: Start関数
	//			 ソート、ロックアイテム表示チェック、OKボタンの初期化
	// Return	: void　型
	//===================================================================
	void Start()
	{
		// The pull-down is filled from the manager's sort names, and each pick is mapped back to a
		// sort kind.
		sortPullDownButton.Init(_manager.GetSortNameList(), (name) =>
		{
			SortFilterUtil.UpgradeSortKind sortKindRes = _manager.GetSortKind(name);

			//今選ばれているソートと同じなら何もしない
			if (sortKindRes == nowSortKind && sortKindRes != SortFilterUtil.UpgradeSortKind.SETTING)
			{
				// Picking the sort already in use does nothing, except for SETTING, which must
				// always reopen the filter window.
				return;
			}

			// SETTING never becomes nowSortKind: it opens the filter window and returns without
			// sorting.
			if (sortKindRes == SortFilterUtil.UpgradeSortKind.SETTING)
			{
				//ソート詳細（フィルター設定）へ
				ClickFilterButton();
				return;
			}

			// From here on UpdateBar keeps the player's order instead of moving equipped items
			// first, until Init clears the flag.
			isUserSort = true;
			ChangeSort(sortKindRes);
		});

		//ロックアイテム表示チェック処理
		onlyLockItemDispCheck.onStateChange = ChangeLockItemDisp;

		//OKボタンラベル表示
		okButtonLabel.text = _manager.GetText(EQUpgradeWindowManager.TEXT_KEY.MAT_OK);
		// The single OK caption comes from the manager; the bulk caption comes from the string
		// table.
		bulkOkButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_Equipment_Reinforcement_Choice_Bulk_Reinforcement);
	}

	//===================================================================
	// Summary	: ソート順ボタン処理
	// Arguments:
	//			 kind	ソート順
	// Return	: void　型
	//===================================================================
	private void ChangeSort( SortFilterUtil.UpgradeSortKind kind)
	{
		//先頭ページに戻して並び替え
		barPageControl.NowPage = 1;

		// Sorts selectList in place through ref, so selectList must already be filled. The page is
		// set to 1 first, so the redraw starts at the top of the new order.
		SortFilterUtil.ExecSortItem(ref selectList, kind);
		// Remembered so that later list rebuilds (lock-only, filter, container) reapply the same
		// order.
		nowSortKind = kind;

		//前回選んだデータの解除
		selectBar = null;

		//再表示
		UpdateBar();
		// The scroll rewind and first-bar selection follow the redraw, so the selection lands on
		// the newly drawn bar 0.
		m_ScrollBarPanel.ScrollReset(false);
		FrontBarSelected();
	}

	//===================================================================
	// Summary	: ロックアイテムのチェックが切り替わったとき
	// Arguments:
	//			 isLockOnly	ロックアイテムのみ表示になってるか
	// Return	: void　型
	//===================================================================
	private void ChangeLockItemDisp(bool isLockOnly)
	{

		// Rebuilds the list with the new lock-only flag, the current filter and the current
		// container, then reapplies the current sort.
		selectList = _manager.GetPossibleUpgradeList(isLockOnly, filterSetting, selectListType);
		SortFilterUtil.ExecSortItem(ref selectList, nowSortKind);

		//前回選んだデータの解除
		selectBar = null;

		//再表示
		UpdateBar();
		m_ScrollBarPanel.ScrollReset(false);
		// After selection is cleared, bar 0 of the redrawn page is selected, or the OK buttons are
		// disabled if there is nothing to select.
		FrontBarSelected();
	}

	//===================================================================
	// 内容	: 初期化処理
	// 引数	:
	//			isAftarUpgrade	強化後かどうか
	//			isBackWnd		戻ってきたとき
	// 戻り値	: IEnumerator
	//===================================================================
	public IEnumerator Init(bool isAftarUpgrade, bool isBackWnd)
	{
		// The back key is blocked while item info loads, so OnBackKey cannot close the window in
		// the middle of the request.
		m_isBackKey = false;

		//アイテム情報リクエスト中は通信ダイアログ表示
		CommonUtilBase.CreateConnectDialog();

		// Waits for the manager's item request; the connect dialog covers the wait.
		yield return _manager.GetItemInfo();

		//ダイアログ表示終了
		CommonUtilBase.DeleteConnectDialog();

		// The scroll position is saved now because CreateBar rewinds the scroll to the top.
		float tmpCount = m_ScrollBarPanel.ScrollBar.scrollValue;

		//ボタンを作って
		CreateBar();

		//BackKey禁止解除
		m_isBackKey = true;

		//フォーカスの再指定
		m_FocusCom.SetParts(GetFocusObjList(), true);

		//リストの初期化
		selectList = _manager.GetPossibleUpgradeList(onlyLockItemDispCheck.isChecked, filterSetting, selectListType);

		// ChangeSort also sets page 1 and redraws the bars. With SETTING, neither the sort nor
		// that redraw happens here.
		if( nowSortKind != SortFilterUtil.UpgradeSortKind.SETTING )
		{
			ChangeSort(nowSortKind);
		}

		// Cleared after the sort above, so that redraw still honours an earlier player sort. Later
		// redraws move equipped items to the front again.
		isUserSort = false;

		// Coming back from an upgrade or a sub-window, the previously confirmed item is restored
		// to view.
		if (isAftarUpgrade || isBackWnd)
		{
			//前回選んでいたアイテムのページ・位置に移動
			for (int i = 0; i < selectList.Count; i++)
			{
				// The search runs over the whole list, not just the visible page, so the right
				// page can be chosen.
				if (m_SelectUniqueId == selectList[i].UniqueNo)
				{
					// For example, a match at index 23 gives page 3, and slot 23 % 10 = 3 is
					// scrolled into view.
					barPageControl.NowPage = i / MAX_BAR + 1;
					m_ScrollBarPanel.MoveSelectBar(m_EQUppgradeBarList[i % MAX_BAR].gameObject);
					// Replaces the scroll value saved before CreateBar with the one that shows the
					// found bar.
					tmpCount = m_ScrollBarPanel.ScrollBar.scrollValue;
					break;
				}
			}

			//アイテムリスト表示
			UpdateBar();
			// The scroll is kept only when the list holds more items than the panel shows at once
			// (BarRaito); otherwise it goes to 0.
			m_ScrollBarPanel.ScrollBar.scrollValue = (selectList.Count > m_ScrollBarPanel.BarRaito) ? tmpCount : 0.0f;

			// Selects the remembered item among the current page's bars. If it is not there,
			// including when m_SelectUniqueId is -1, the first bar is selected instead.
			ClickUniqueIdBar(m_SelectUniqueId);
		}
		else
		{
			selectBar = null;
			// isAftarUpgrade is always false in this branch, so the first bar is selected with the
			// options panel shown rather than the detail panel.
			FrontBarSelected(isAftarUpgrade);
		}

		// Reset so that a later Init without a new OK does not jump to a stale item.
		m_SelectUniqueId = -1;
	}

	//===================================================================
	// 内容	: BarリストのトップをSelect状態にする
	// 引数	: なし
	// 戻り値	: なし
	//===================================================================
	private void FrontBarSelected(bool isDispDetail = true)
	{
		if (m_EQUppgradeBarList == null)
		{
			return;
		}

		// Cleared so that ClickBar on bar 0 never counts as a repeat click of the same widget.
		selectBar = null;

		//選択できる素材がある
		if (0 < m_EQUppgradeBarList.Count && m_EQUppgradeBarList[0].isEnableSelect)
		{
			// Bar 0 can be selected: the detail button is enabled, bar 0 is selected, and both OK
			// buttons are enabled.
			detailButtonCollider.enabled = true;
			ClickBar(m_EQUppgradeBarList[0].gameObject, isDispDetail);

			//強化ボタンはアクティブ
			SetOKButtonEnable(true);
		}
		//素材がなんもない
		else
		{
			// Nothing to select, for example the "none" bar from NoneItemList: the detail button
			// is disabled, the options panel is shown and both OK buttons are greyed out.
			detailButtonCollider.enabled = false;
			ChangeDispDetail(false);

			//強化ボタンは非アクティブ
			SetOKButtonEnable(false);
		}
	}

	//===================================================================
	// 内容	: 指定のUniqueIdのBarを選択状態にする
	// 引数	: long uniqueID
	// 戻り値	: なし
	//===================================================================
	private void ClickUniqueIdBar(long uniqueID)
	{
		// With no bars built there is nothing to select.
		if (m_EQUppgradeBarList == null || m_EQUppgradeBarList.Count <= 0)
		{
			return;
		}

		//指定のものを取ってくる
		int iWhichBar = m_EQUppgradeBarList.FindIndex((check) => check.Item.itemUniqueNo == uniqueID);
		// Searches only the bar widgets, that is the current page, by item unique number.
		if ( iWhichBar >= 0 )
		{
			// A found bar is selected only if it allows selection. Otherwise the detail button is
			// disabled and the options panel is shown.
			if (m_EQUppgradeBarList[iWhichBar].isEnableSelect)
			{
				// Cleared so that ClickBar selects the bar even if this widget was already
				// selected.
				selectBar = null;
				detailButtonCollider.enabled = true;
				ClickBar(m_EQUppgradeBarList[iWhichBar].gameObject, true);
			}
			else
			{
				detailButtonCollider.enabled = false;
				ChangeDispDetail(false);
			}
		}
		else
		{
			//見つからなければ先頭に戻す
			FrontBarSelected();
			// The fallback also rewinds the scroll to the top, where the first bar is.
			m_ScrollBarPanel.ScrollBar.scrollValue = 0.0f;
		}
	}

	//===================================================================
	// 内容	: OnClickControl上で宣言しているリスト以外にタッチ判定を作る
	// 引数	: なし
	// 戻り値	: なし
	//===================================================================
	private void AddRedirectComponent()
	{
		// Each button gets a UiComponentControl pointing back to this panel, so its clicks arrive
		// at OnChildClick by GameObject name.
		sortButton.AddComponent<UiComponentControl>().panelControll = this;
		detailChangeButton.AddComponent<UiComponentControl>().panelControll = this;
		changeInventoryButton.AddComponent<UiComponentControl>().panelControll = this;
		okButton.AddComponent<UiComponentControl>().panelControll = this;
		bulkOkButton.AddComponent<UiComponentControl>().panelControll = this;
		optionButton.AddComponent<UiComponentControl>().panelControll = this;
		detailButton.AddComponent<UiComponentControl>().panelControll = this;
	}

	//===================================================================
	// 内容	: EQUpgradeItemBarの生成
	// 引数	: なし
	// 戻り値	: なし
	//===================================================================
	private void CreateBar()
	{
		//スクロールしていったオブジェクトを消す
		m_ScrollBarPanel.AllBarDestroy();
		//リスト内容のバーを入れているリストの削除
		m_EQUppgradeBarList.Clear();

		//バー作成
		for (int i = 0; i < MAX_BAR; i++)
		{
			// Builds exactly MAX_BAR bar widgets. They are reused for every page and refilled by
			// UpdateBar.
			var bar = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefabs/Window/EQUpgradeItemBar", true).GetComponent<EQUpgradeItemBar>();

			m_ScrollBarPanel.AddBar(bar.gameObject, this);
			m_EQUppgradeBarList.Add(bar);
			// Position and scale are reset after AddBar so that each bar sits at the layout's own
			// offset and size.
			bar.transform.localPosition = Vector3.zero;
			bar.transform.localScale = new Vector3(1, 1, 1);
			// All bars get the same name so that OnChildClick maps any bar click to one case.
			bar.gameObject.name = barName;

			//ダメージ・ランク詳細文言非表示
			bar.ExpLabelEnable = false;
		}
		//先頭に強制的に戻す
		m_ScrollBarPanel.ScrollReset(false);
	}

	//===================================================================
	// 内容	: ボタン系の反応処理
	// 引数	: ChildGameObject
	// 戻り値	: なし
	//===================================================================
	private static Dictionary<string, int> clickNameIndexMap;

	public override void OnChildClick(GameObject component)
	{
		// Dispatch uses only the clicked object's name, so renaming a prefab object changes which
		// case it reaches, if any.
		string nowCompName = component.name;
		if (nowCompName == null)
		{
			return;
		}

		// Built once on first click and kept in a static field, so all instances share the same
		// mapping.
		if (clickNameIndexMap == null)
		{
			// Maps eight object names to the case numbers 0 to 7 used in the switch below.
			clickNameIndexMap = new Dictionary<string, int>(8)
			{
				{ Module.gwm<string>(1026639725), 0 },
				{ Module.gwo<string>(2519819184), 1 },
				{ Module.gwm<string>(2027404458), 2 },
				{ Module.gwo<string>(4016117850), 3 },
				{ Module.gwn<string>(2352410035), 4 },
				{ Module.gwl<string>(829171631), 5 },
				{ Module.gwp<string>(2895748790), 6 },
				{ Module.gwn<string>(2444419768), 7 },
			};
		}

		//該当name無いときは何もしない
		if (clickNameIndexMap.TryGetValue(nowCompName, out var idx))
		{
			// Names that are not in the map are ignored.
			switch (idx)
			{
				//閉じる
				case 0:
				{
					_manager.AllClose();
					break;
				}

				//Bar選択
				case 1:
				{
					// 新しく選んだらOKボタンにフォーカス
					if (ClickBar(component))
					{
						// ClickBar returns true only when a different bar was chosen; focus then
						// jumps to OK. Clicking the selected bar again leaves focus where it is.
						m_FocusCom.selectedObject = okButton;
					}
					break;
				}

				//ステータス・ランク表示切り替え
				case 2:
				{
					ClickDetailChangeButton();
					break;
				}

				//入れ物切り替え
				case 3:
				{
					ClickChangeInventoryButton();
					break;
				}

				//OKボタン
				case 4:
				{
					// The OK handlers are coroutines because they may wait for the error dialog to
					// close.
					StartCoroutine(ClickOKButton(component));
					break;
				}

				//一括OKボタン
				case 5:
				{
					StartCoroutine(ClickBulkOKButton(component));
					break;
				}

				//オプション表示
				case 6:
				{
					// The options and detail panels are mutually exclusive; see ChangeDispDetail.
					ChangeDispDetail(false);
					break;
				}

				//詳細表示
				case 7:
				{
					ChangeDispDetail(true);
					break;
				}
			}
		}
	}

	//===================================================================
	// 内容	: Backwardキーが押されたときに呼ばれる処理
	// 引数	: なし
	// 戻り値	: なし
	//===================================================================
	public override void OnBackKey()
	{
		// m_isBackKey is false while Init is loading and while an OK dialog is open, so the back
		// key is ignored then.
		if( m_isBackKey )
		{
			_manager.AllClose();
		}
	}

	//===================================================================
	// 内容	: filter表示処理
	// 引数	: なし
	// 戻り値	: なし
	//===================================================================
	private void ClickFilterButton()
	{
		//フィルター設定のウィンドウを生成
		UpgradeFilterSettingWindow filterSettingWindow = UpgradeFilterSettingWindow.Create();

		//フィルタを閉じたときに返すアクションとフィルターデータを渡している
		filterSettingWindow.Init((setting, isSet) =>
		{
			// The callback shows this panel again whether the filter was confirmed or cancelled.
			// Only a confirm rebuilds the list.
			gameObject.SetActive(true);

			//フィルタ決定で閉じたとき
			if( isSet )
			{
				FilterUpdate(setting);
			}
		}, filterSetting);

		//フィルタ設定中は非表示
		gameObject.SetActive(false);
	}

	//===================================================================
	// 内容	: フィルタ適用後のリストで
	//			 強化素材すべて再表示
	// 引数	: なし
	// 戻り値	: なし
	//===================================================================
	private void FilterUpdate(UpgradeFilteringSetting setting)
	{
		//フィルター適用した検索結果保存
		selectList = _manager.GetPossibleUpgradeList(onlyLockItemDispCheck.isChecked, filterSetting, selectListType);

		//今まで選んだソートを適用
		SortFilterUtil.ExecSortItem(ref selectList, nowSortKind);

		//前回選んだデータの解除
		selectBar = null;

		// The rebuilt list is redrawn with the selection cleared, then the first bar is selected.
		UpdateBar();
		m_ScrollBarPanel.ScrollReset(false);
		FrontBarSelected();
	}

	//===================================================================
	// 内容	: 表示中のアイテムが
	//			 ステータスか
	//			 ランキング表示かを切り替える
	// 引数	: なし
	// 戻り値	: なし
	//===================================================================
	private void ClickDetailChangeButton()
	{
		// Flips the mode and redraws the current page so that every visible bar switches.
		// selectBar is kept, so its highlight is restored.
		isRankInfo = !isRankInfo;
		UpdateDetailButtonText(isRankInfo);
		UpdateBar();
	}

	//===================================================================
	// 引数  : bool isStatus
	// 説明  : ステータス表示・ランキング表示の切り替えテキスト変更
	//===================================================================
	private void UpdateDetailButtonText(bool isStatus)
	{
		// Receives isRankInfo: true picks the ranking caption, false the status caption.
		detailChangeButtonLabel.text = isStatus ? buttonRankLabelCache : buttonStatusLabelCache;
	}

	//===================================================================
	// 内容	: ※フィルタ操作
	//			 どこにあるアイテムを表示しているか
	//			 切り替え変数
	// 引数	: なし
	// 戻り値	: なし
	//===================================================================
	private void ClickChangeInventoryButton()
	{
		// Cycles through the four containers 0→1→2→3. For example, 3 becomes 4, fails the range
		// check and wraps back to BAG.
		selectListType = (EQUpgradeWindowManager.ITEMLIST_TYPE)((int)selectListType + 1);
		if ((int)selectListType >= 4)
		{
			selectListType = EQUpgradeWindowManager.ITEMLIST_TYPE.BAG;
		}

		//先頭ページに
		barPageControl.NowPage = 1;

		// Rebuilds the list for the new container with the current lock-only flag and filter, then
		// reapplies the current sort.
		selectList = _manager.GetPossibleUpgradeList(onlyLockItemDispCheck.isChecked, filterSetting, selectListType);
		SortFilterUtil.ExecSortItem(ref selectList, nowSortKind);

		//前回選んだデータの解除
		selectBar = null;

		UpdateBar();
		changeInventoryButtonLabel.text = changeInventoryTextCache[(int)selectListType];
		// The lock-only checkbox can be used only for type index 0 and GARAGE. For the other types
		// it is greyed out and its collider is off, but its checked state stays and is still
		// passed to GetPossibleUpgradeList.
		ChangeDispLockOnlyCheckBox((int)selectListType == 0 || selectListType == EQUpgradeWindowManager.ITEMLIST_TYPE.GARAGE);
		m_ScrollBarPanel.ScrollReset(false);
		FrontBarSelected();
	}

	//===================================================================
	// 内容	: BarをClickしたときの処理
	// 引数	: GameObject barObj
	// 戻り値	: bool(同じBarを選んだときはFalse)
	//===================================================================
	private bool ClickBar(GameObject barObj, bool isDespDetail = true)
	{
		//いままでのBarのselect状態解除
		if (null != selectBar)
		{
			// A click on a different bar deselects the old one first. A click on the already
			// selected bar returns false and changes nothing.
			if (selectBar.gameObject != barObj)
			{
				selectBar.NonSelectState();
			}
			else
			{
				return false;
			}
		}
		//次のBarをselect状態に
		selectBar = barObj.GetComponent<EQUpgradeItemBar>();
		// If barObj has no EQUpgradeItemBar, nothing is selected and the method still returns
		// true.
		if( null != selectBar)
		{
			selectBar.SelectState();
			// The detail panel is shown first and then set to isDespDetail at the end, so a caller
			// passing false ends on the options panel.
			ChangeDispDetail(true);

			//強化アイテム情報設定
			_manager.upgradeTargetItem = selectBar.Item;

			//ケース内のアイテムかどうか
			_manager.isTargetInCase = selectListType == EQUpgradeWindowManager.ITEMLIST_TYPE.CRYSTALCASE || selectListType == EQUpgradeWindowManager.ITEMLIST_TYPE.ELEMENTCASE;

			// Refreshes the manager-owned display bar for the new upgrade target, which was
			// assigned just above.
			_manager.SetUpgradeItemInfoDispBar(m_DispBar, 0, null);

			// The description loads in a coroutine on the shared runner. Its text arrives later
			// and is written into itemDescPanel when ready.
			CommonUtilBase.StartCoroutine(ItemDescription.SetDescription(selectBar.Item, 0, (item) =>
			{
				itemDescPanel.DescText = item.desc;
			}));

			//アイテム詳細表示の切り替え
			ChangeDispDetail(isDespDetail);
		}

		// Also true when barObj carried no bar component.
		return true;
	}

	//===================================================================
	// 内容	: OKボタンが押されたときの処理
	// 引数	: GameObject component
	// 戻り値	: IEnumerator
	//===================================================================
	private IEnumerator ClickOKButton(GameObject component )
	{
		// Astra items skip the count and experience checks below and stay upgradable.
		bool isUpgrade = true;

		//強化後に同じアイテムを選択できるように保存
		m_SelectUniqueId = selectBar.Item.itemUniqueNo;

		List<InventoryListResponsePacket.Bag> checkList = _manager.GetInventoryInfo(selectListType);

		// Looks for the selected item in the raw inventory of the current container. If it is
		// missing, the coroutine ends quietly without any dialog.
		int tmpFindIdx = checkList.FindIndex((check) => check.itemUniqueNo == m_SelectUniqueId);
		if( tmpFindIdx < 0 )
		{
			yield break;
		}

		// Master data for the item type supplies the upgrade cap and level used below.
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(checkList[tmpFindIdx].itemNo);
		ItemAstraStockExpData expItem = GlobalResources.GLOBAL_RESOURCES.itemAstraStockExpData;
		int upMaxLv = itemElement.upgMaxLv;

		int tmpExp_Util = 0;

		if (itemElement.isAstra == false)
		{
			ItemInfoWeaponResponsePacket uniqueWeapon = null;
			ItemInfoClothingResponsePacket uniqueCloth = null;

			// The weapon and cloth results are read right after this call, so only a callback that
			// runs before the call returns has any effect.
			_manager.GetItemUniqueInfo((weapon, cloth) =>
			{
				uniqueWeapon = weapon;
				uniqueCloth = cloth;
			}, m_SelectUniqueId, selectBar.Item.itemElement);

			// If neither weapon nor cloth info arrives, both count and experience stay 0.
			int currentCount = 0;
			if ( uniqueWeapon != null )
			{
				currentCount = uniqueWeapon.inUpgradeCount;
				tmpExp_Util = uniqueWeapon.Exp;
			}
			else if ( uniqueCloth != null )
			{
				currentCount = uniqueCloth.inUpgradeCount;
				tmpExp_Util = uniqueCloth.Exp;
			}

			//強化回数が最大でなく、経験値も最大でなければ強化可能
			if (upMaxLv > currentCount)
			{
				// For example, with upMaxLv 5 and inUpgradeCount 3, the experience check decides.
				// With count 5, 5 > 5 fails and upgrading is refused.
				isUpgrade = !expItem.IsExpMax(itemElement.itemLv, tmpExp_Util);
			}
			else
			{
				isUpgrade = false;
			}
		}

		// When refused, the coroutine waits for the player to close the error dialog and then ends
		// without opening the upgrade window.
		if (isUpgrade == false)
		{
			//強化できないダイアログ
			yield return CreateOKWindow(_manager.GetText(EQUpgradeWindowManager.TEXT_KEY.SEL_UP_ERR_MSG_MAX));
			yield break;
		}

		// The checkbox states are passed to the manager only on the success path, just before the
		// material selection opens.
		_manager.isDetCheck = m_DetCheck.isChecked;
		_manager.isCntCheck = m_CntCheck.isChecked;
		_manager.isEQItemCheck = m_EQItemCheck.isChecked;
		_manager.isRareItemCheck = m_RareItemCheck.isChecked;

		//アイテム強化
		_manager.ChangeItemSelectWindow(true);
	}

	//===================================================================
	// 内容	: 一括OKボタンが押されたときの処理
	// 引数	: GameObject component
	// 戻り値	: IEnumerator
	//===================================================================
	private IEnumerator ClickBulkOKButton(GameObject component)
	{
		// Runs the same lookup and checks as ClickOKButton; only the last step differs.
		bool isUpgrade = true;

		//強化後に同じアイテムを選択できるように保存
		m_SelectUniqueId = selectBar.Item.itemUniqueNo;

		List<InventoryListResponsePacket.Bag> checkList = _manager.GetInventoryInfo(selectListType);

		int tmpFindIdx = checkList.FindIndex((check) => check.itemUniqueNo == m_SelectUniqueId);
		if (tmpFindIdx < 0)
		{
			yield break;
		}

		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(checkList[tmpFindIdx].itemNo);
		ItemAstraStockExpData expItem = GlobalResources.GLOBAL_RESOURCES.itemAstraStockExpData;
		int upMaxLv = itemElement.upgMaxLv;

		int tmpExp_Util = 0;

		if (itemElement.isAstra == false)
		{
			ItemInfoWeaponResponsePacket uniqueWeapon = null;
			ItemInfoClothingResponsePacket uniqueCloth = null;

			_manager.GetItemUniqueInfo((weapon, cloth) =>
			{
				uniqueWeapon = weapon;
				uniqueCloth = cloth;
			}, m_SelectUniqueId, selectBar.Item.itemElement);

			int currentCount = 0;
			if (uniqueWeapon != null)
			{
				currentCount = uniqueWeapon.inUpgradeCount;
				tmpExp_Util = uniqueWeapon.Exp;
			}
			else if (uniqueCloth != null)
			{
				currentCount = uniqueCloth.inUpgradeCount;
				tmpExp_Util = uniqueCloth.Exp;
			}

			//強化回数が最大でなく、経験値も最大でなければ強化可能
			if (upMaxLv > currentCount)
			{
				isUpgrade = !expItem.IsExpMax(itemElement.itemLv, tmpExp_Util);
			}
			else
			{
				isUpgrade = false;
			}
		}

		if (isUpgrade == false)
		{
			//強化できないダイアログ
			yield return CreateOKWindow(_manager.GetText(EQUpgradeWindowManager.TEXT_KEY.SEL_UP_ERR_MSG_MAX));
			yield break;
		}

		_manager.isDetCheck = m_DetCheck.isChecked;
		_manager.isCntCheck = m_CntCheck.isChecked;
		_manager.isEQItemCheck = m_EQItemCheck.isChecked;
		// The bulk window is started as a coroutine on this panel, so it runs only while this
		// MonoBehaviour stays active.
		_manager.isRareItemCheck = m_RareItemCheck.isChecked;

		// 一括強化ウィンドへ
		StartCoroutine(_manager.BulkUpgradeWindow());
	}

	//===================================================================
	// 内容	: OKダイアログを表示して閉じるまで待つ
	// 引数	: 表示させるText
	// 戻り値	: IEnumerator
	//===================================================================
	private IEnumerator CreateOKWindow(string message)
	{
		// The back key stays blocked while the modal dialog is up, so the window cannot close
		// underneath it.
		m_isBackKey = false;
		GameObject okMessageRootObj = CommonApiBase.CreateUi(Module.gwm<string>(3018954045u), "Prefabs/Window/OKWindow");
		// The OKWindow behaviour is added at runtime to the instantiated prefab.
		OKWindow okWindow = okMessageRootObj.AddComponent<OKWindow>();
		okWindow.SetText(_manager.GetText(EQUpgradeWindowManager.TEXT_KEY.SEL_UP_CONF_TITLE), message);
		okWindow.SetModal();
		// 閉じられるまで待つ
		while (okMessageRootObj.activeSelf)
		{
			yield return null;
		}
		UnityEngine.Object.DestroyImmediate(okMessageRootObj);
		// The back key works again only after the dialog object is gone.
		m_isBackKey = true;
	}

	//===================================================================
	// 内容	: フォーカス設定
	// 引数	: なし
	// 戻り値	: なし
	//===================================================================
	private void SetFocus()
	{
		//フォーカスコンポーネントクリエイトしてSetPartsしたいGameObjectをなげる
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(),
															UIFocusableComponent.OperationMode.UP_DOWN_LEFT_RIGHT,
															gameObject);
	}

	//===================================================================
	// 内容	: フォーカス対象のGameObjectリスト
	// 引数	: なし
	// 戻り値	: List<GameObject>
	//===================================================================
	private List<GameObject> GetFocusObjList()
	{
		// The focus order is: top controls, bars, page arrows, detail and close buttons,
		// description parts, the four checkboxes, option, OK, bulk OK.
		List<GameObject> returnFocus = new List<GameObject>();
		returnFocus.Add(sortButton);
		returnFocus.Add(onlyLockItemDispCheck.gameObject);
		returnFocus.Add(detailChangeButton);
		returnFocus.Add(changeInventoryButton);

		// Adds bars only if CreateBar has already built them; during Awake this loop adds nothing.
		foreach (EQUpgradeItemBar bar in m_EQUppgradeBarList)
		{
			returnFocus.Add(bar.gameObject);
		}

		returnFocus.Add(barPageControl.LeftArrowObject);
		returnFocus.Add(barPageControl.RightArrowObject);
		returnFocus.Add(detailButton);
		returnFocus.Add(m_CloseButtonLabel.transform.parent.parent.gameObject);
		returnFocus.AddRange(itemDescPanel.GetFocusObjList());
		returnFocus.Add(m_DetCheck.gameObject);
		returnFocus.Add(m_CntCheck.gameObject);
		returnFocus.Add(m_EQItemCheck.gameObject);
		returnFocus.Add(m_RareItemCheck.gameObject);
		returnFocus.Add(optionButton);
		returnFocus.Add(okButton);
		returnFocus.Add(bulkOkButton);

		return returnFocus;
	}

	//===================================================================
	// 内容	: Bar更新
	// 引数	: なし
	// 戻り値	: なし
	//===================================================================
	private void UpdateBar()
	{
		// list is the same object as selectList, so the equipped-first reordering below changes
		// selectList itself.
		List<UpgradeItemContainer> list = selectList;
		// The page count is recomputed from the current list length on every redraw.
		barPageControl.CalcMaxPage(list.Count, MAX_BAR);

		//リストが空のときは"なし"を表示
		if (list.Count <= 0)
		{
			// An empty list shows a single "none" bar and hides the rest.
			NoneItemList();
			return;
		}

		//ユーザーがソートしていないときは装備中アイテムを先頭に
		if (!isUserSort)
		{
			// Equipped items are moved to the front in the order of the equip list. For example,
			// [A,B,C,D] with equipped [C,A] moves C to 0, giving [C,A,B,D]; A is already at slot
			// 1, so the result is [C,A,B,D].
			long[] equipList = _manager.m_EquipPacket.inEquipItemList;
			int insertIdx = 0;
			for (int i = 0; i < equipList.Length; i++)
			{
				long equip = equipList[i];
				int findIdx = list.FindIndex((it) => equip == it.UniqueNo);
				if (findIdx >= 0)
				{
					// An item that already sits at or before the next front slot is not moved, but
					// it still takes up that slot.
					if (insertIdx < findIdx)
					{
						UpgradeItemContainer item = list[findIdx];
						list.RemoveAt(findIdx);
						list.Insert(insertIdx, item);
					}
					insertIdx++;
				}
			}
		}

		// The first list index for this page is NowPageAsIdx * MAX_BAR. A value of 2 starts at
		// item 20, so the bars show items 20 to 29.
		int bagIdx = barPageControl.NowPageAsIdx * MAX_BAR;

		//バー表示
		for (int i = 0; i < m_EQUppgradeBarList.Count; i++, bagIdx++)
		{
			//表示するアイテムが無いバーは非表示
			if (list.Count <= bagIdx)
			{
				// Bars past the end of the list are hidden, so a last page with three items shows
				// three bars.
				m_EQUppgradeBarList[i].gameObject.SetActive(false);
				continue;
			}

			// NormalBar resets a bar that was showing the "none" text before it is refilled.
			m_EQUppgradeBarList[i].gameObject.SetActive(true);
			m_EQUppgradeBarList[i].NormalBar();

			//装備中かどうか
			bool isEquip = _manager.m_EquipAllItemList.FindIndex((check) => check.itemUniqueNo == list[bagIdx].UniqueNo) >= 0;

			// Weapon info takes precedence over cloth info. An entry with neither shows the "none"
			// text instead.
			if( list[bagIdx].weaponUniqueInfo != null )
			{
				m_EQUppgradeBarList[i].SetWeapon(list[bagIdx].itemInfo, list[bagIdx].weaponUniqueInfo, isEquip, true);
			}
			else if ( list[bagIdx].clothUniqueInfo != null )
			{
				m_EQUppgradeBarList[i].SetCloth(list[bagIdx].itemInfo, list[bagIdx].clothUniqueInfo, isEquip, true);
			}
			else
			{
				m_EQUppgradeBarList[i].NotExist(EQUpgradeWindowManager.inst.GetText(EQUpgradeWindowManager.TEXT_KEY.MAT_ITEM_NONE));
			}

			// NOTE: ステータス表示・ランキング表示の切り替え状態
			m_EQUppgradeBarList[i].SwitchStatusDetail(isRankInfo);

			//ダメージ・ランク詳細文言非表示
			m_EQUppgradeBarList[i].ExpLabelEnable = false;

			// Bars in the crystal or element case are flagged so that they render as case items.
			m_EQUppgradeBarList[i].isCase = (selectListType == EQUpgradeWindowManager.ITEMLIST_TYPE.CRYSTALCASE || selectListType == EQUpgradeWindowManager.ITEMLIST_TYPE.ELEMENTCASE);
			// All bars are drawn deselected first.
			m_EQUppgradeBarList[i].NonSelectState();
		}

		if (selectBar != null)
		{
			// Bar widgets are reused across pages, so selectBar highlights whatever item now sits
			// in its slot. Callers that change the list clear selectBar before calling this.
			selectBar.SelectState();
		}
	}

	private void AfterUpdateBar()
	{
	}

	//===================================================================
	// 内容 : 素材一切所持してないようにする
	//===================================================================
	private void NoneItemList()
	{
		//List表示されてたら
		if (null != m_EQUppgradeBarList && m_EQUppgradeBarList.Count > 0)
		{
			//"なし"表示
			m_EQUppgradeBarList[0].NotExist(EQUpgradeWindowManager.inst.GetText(EQUpgradeWindowManager.TEXT_KEY.MAT_ITEM_NONE));
			// Bar 0 is reused as the "none" line. FrontBarSelected later checks isEnableSelect on
			// this same bar.
			m_EQUppgradeBarList[0].gameObject.SetActive(true);
			m_EQUppgradeBarList[0].NonSelectState();

			//残りのバーは非表示
			for (int i = 1; i < m_EQUppgradeBarList.Count; i++)
			{
				// The remaining bars are hidden and deselected so that no stale highlight returns
				// when they are shown again.
				m_EQUppgradeBarList[i].gameObject.SetActive(false);
				m_EQUppgradeBarList[i].NonSelectState();
			}

			m_ScrollBarPanel.ScrollReset(false);
		}
	}

	//===================================================================
	// 内容	: CheckBoxのチェックON・OFF情報をロード
	//===================================================================
	private void LoadCheckBoxOption()
	{
		// With no saved value, three checkboxes default to checked (default 1). m_CntCheck uses
		// the overload without a default, which returns 0, so it starts unchecked.
		m_DetCheck.isChecked = PlayerPrefs.GetInt(Module.gwp<string>(2649582530), 1) == 1;
		m_CntCheck.isChecked = PlayerPrefs.GetInt(Module.gwm<string>(1554932945)) == 1;
		m_EQItemCheck.isChecked = PlayerPrefs.GetInt(Module.gwl<string>(1889532387), 1) == 1;
		m_RareItemCheck.isChecked = PlayerPrefs.GetInt(Module.gwn<string>(3557734256), 1) == 1;
	}

	//===================================================================
	// 内容	: 詳細チェックに応じて強化済みチェックの活性を切り替える
	// 引数	: なし
	// 戻り値	: なし
	//===================================================================
	private void OnDetActivate()
	{
		// With the detail check on, the done-count checkbox is clickable with a white label and a
		// red tick. With it off, the label and tick turn grey and the collider is disabled.
		if (m_DetCheck.isChecked)
		{
			m_CntCheckMsgLabel.color = Color.white;
			m_CntCheck.GetComponent<Collider>().enabled = true;
			m_CntCheck.checkSprite.color = Color.red;
		}

		else
		{
			m_CntCheckMsgLabel.color = Color.gray;
			m_CntCheck.GetComponent<Collider>().enabled = false;
			m_CntCheck.checkSprite.color = Color.gray;
		}
		// The tick is visible whenever the box is checked, even while it is greyed out.
		m_CntCheck.checkSprite.alpha = m_CntCheck.isChecked ? 1 : 0;
	}

	//===================================================================
	// 内容	: CheckBoxのチェックON・OFF情報を保存
	//===================================================================
	private void OnDestroy()
	{
		// Each checkbox is stored as 1 or 0 when the panel is destroyed.
		PlayerPrefs.SetInt(Module.gwn<string>(3974969849), m_DetCheck.isChecked ? 1 : 0);
		PlayerPrefs.SetInt(Module.gwo<string>(1337079949), m_CntCheck.isChecked ? 1 : 0);
		PlayerPrefs.SetInt(Module.gwl<string>(1889532387), m_EQItemCheck.isChecked ? 1 : 0);
		PlayerPrefs.SetInt(Module.gwm<string>(1174457804), m_RareItemCheck.isChecked ? 1 : 0);
	}

	//===================================================================
	// 引数  : 操作できるかどうか
	// 説明  : ロックアイテムのみ表示チェック制御
	//===================================================================
	private void ChangeDispLockOnlyCheckBox(bool isEnable)
	{
		// Only the look and the clickability change; the checkbox's checked state is left as it
		// is.
		onlyLockDispMsgLabel.color = isEnable ? Color.white : Color.gray;
		onlyLockItemDispCheck.checkSprite.enabled = isEnable;
		onlyLockItemDispCheckCollider.enabled = isEnable;
	}

	//===================================================================
	// 引数	: 詳細表示の有無
	// 説明	: 詳細表示切り替え
	//===================================================================
	private void ChangeDispDetail(bool isDetailDisp)
	{
		// Exactly one of the options root and the detail root is active at a time.
		optionRootObj.SetActive(!isDetailDisp);
		detailRootObj.SetActive(isDetailDisp);
	}

	//===================================================================
	// 引数	: OKボタン活性・非活性
	// 説明	: 強化ボタン活性・非活性
	//===================================================================
	private void SetOKButtonEnable(bool isEnable)
	{
		// Single and bulk OK are always enabled or disabled together, and they turn grey when
		// disabled.
		okButtonCollider.enabled = isEnable;
		bulkOkButtonCollider.enabled = isEnable;
		Color setColor = isEnable ? Color.white : Color.gray;
		okButtonLabel.color = setColor;
		bulkOkButtonLabel.color = setColor;
		okButtonSprite.color = setColor;
		bulkOkButtonSprite.color = setColor;
	}

	//===================================================================
	// 引数	: なし
	// 戻り値	: bool アップグレードできるかどうか
	//===================================================================
	private bool CheckUpgrade()
	{
		// Reads selectBar directly, so a bar must already be selected.
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(selectBar.Item.itemNo);
		ItemAstraStockExpData expItem = GlobalResources.GLOBAL_RESOURCES.itemAstraStockExpData;
		int upMaxLv = itemElement.upgMaxLv;

		int currentCount = 0;
		int expInfo = 0;

		// Astra items skip the checks and return true.
		if (itemElement.isAstra == false)
		{
			ItemInfoWeaponResponsePacket uniqueWeapon = null;
			ItemInfoClothingResponsePacket uniqueCloth = null;

			_manager.GetItemUniqueInfo((weapon, cloth) =>
			{
				uniqueWeapon = weapon;
				uniqueCloth = cloth;
			}, selectBar.Item.itemUniqueNo, selectBar.Item.itemElement);

			if (uniqueWeapon != null)
			{
				currentCount = uniqueWeapon.inUpgradeCount;
				expInfo = uniqueWeapon.Exp;
			}
			else if (uniqueCloth != null)
			{
				currentCount = uniqueCloth.inUpgradeCount;
				expInfo = uniqueCloth.Exp;
			}
			else
			{
				// Returns false when neither weapon nor cloth unique info is delivered.
				return false;
			}

			if (upMaxLv <= currentCount)
			{
				// Returns false when the upgrade count has reached the cap, for example count 5
				// against a cap of 5.
				return false;
			}

			// Otherwise the result is whatever IsExpMax reports for the item level and the current
			// experience.
			return expItem.IsExpMax( itemElement.itemLv, expInfo );
		}

		return true;
	}
}
