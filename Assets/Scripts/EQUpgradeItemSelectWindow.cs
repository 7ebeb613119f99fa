/*
 * Lets the player pick material items from the bag or the garage list to feed an item being
 * upgraded, and shows the resulting experience, cost and level outcome. Awake reads limits from
 * constant data, Start wires bar scrolling, clicks and the category pull-down, and Init then
 * resets the selection for the current target. Items move between two parallel lists,
 * m_CurrentItemList for the left pane and m_MaterialItemList for the right pane, matched by
 * itemUniqueNo and shown through pooled scroll bars that are rebound by index. After every change
 * WindowUpdate recomputes experience and cost, refreshes both panes and toggles the OK button, and
 * the OK path hands sumPrice and sumExp to EQUpgradeWindowManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// 装備画面素材選択画面.
/// </summary>
public class EQUpgradeItemSelectWindow : UiPanelControl
{
	#region define
	/// <summary>
	/// NGUI color tags put in front of label text; a later tag in the same string switches the
	/// color again.
	/// </summary>
	private readonly string RED_COLOR = "[FF0000]";
	private readonly string WHITE_COLOR = "[FFFFFF]";

	/// <summary>
	/// カテゴリ.
	/// </summary>
	public enum CATEGORY
	{
		/// <summary>
		/// Category values are compared as ints with what GetCategoryFromItemElementKind returns,
		/// while UNIQUE and SORT_FILTER are picked out by enum value in CreateCurrentItemList
		/// rather than by item kind.
		/// </summary>
		ALL = 0,	// 全表示.
		USE,		// 消費品.
		WEAPON,		// 武器.
		ARMOR,		// 防具.
		COLLECT,	// コレクション.
		AVA_WEAPON,	// fps武器.
		AVA_ARMOR,	// fps防具.
		UNIQUE,		// ユニーク.
		SORT_FILTER,	// 並べ替え/絞込み.
	}

	// カテゴリ情報.
	private struct CategoryConvert
	{
		/// <summary>
		/// The item kind an entry filters on; ALL, UNIQUE and SORT_FILTER all use NONE, so a kind
		/// lookup on NONE lands on ALL, the first entry.
		/// </summary>
		public CATEGORY category;
		public ItemElementBase.NewItemKind itemElemKind;
		public string cateName;

		/// <summary>
		/// cateName starts empty and is filled from the string table in Awake; the pull-down later
		/// maps a chosen name back to its category by comparing against this field.
		/// </summary>
		public CategoryConvert(CATEGORY _category, ItemElementBase.NewItemKind _itemElemKind)
		{
			this.category = _category;
			this.itemElemKind = _itemElemKind;
			this.cateName = string.Empty;
		}
	}

	#endregion

	#region member
	/// <summary>
	/// 左側タイトルのラベル.
	/// </summary>
	[SerializeField] private UILabel m_LeftTitleLabel;
	/// <summary>
	/// バッグ名のラベル.
	/// </summary>
	[SerializeField] private UILabel m_BagNameLabel;
	/// <summary>
	/// バッグ切替ボタンのラベル.
	/// </summary>
	[SerializeField] private UILabel m_BagButtonLabel;
	// バッグなら true
	private bool isBagList;
	/// <summary>
	/// カテゴリ名.
	/// </summary>
	[SerializeField] private UILabel m_CategoryNameLabel;
	/// <summary>
	/// プルダウンリストのボタン.
	/// </summary>
	[SerializeField] private PullDownListButton m_PullDownListButton;
	/// <summary>
	/// 現在のカテゴリ.
	/// </summary>
	private CATEGORY m_NowCategory;
	/// <summary>
	/// 装備情報ボタンのラベル.
	/// </summary>
	[SerializeField] private UILabel m_EquipInfoButtonLabel;
	/// <summary>
	/// 装備情報名のラベル.
	/// </summary>
	[SerializeField] private UILabel m_EquipInfoNameLabel;
	/// <summary>
	/// 装備情報のステータス.
	/// </summary>
	private bool m_EquipInfoStatus;
	/// <summary>
	/// バッグのバースクロールパネル.
	/// </summary>
	[SerializeField] private ScrollBarPanelInfo m_BagBarScrollPanel;
	/// <summary>
	/// バッグのバーリスト.
	/// </summary>
	private ScrollBarList<EQUpgradeItemBar> m_BagBarList;
	/// <summary>
	/// 現在のバッグ情報.
	/// </summary>
	private List<InventoryListResponsePacket.Bag> m_CurrentItemList;
	/// <summary>
	/// バッグ内にアイテムがないバー.
	/// </summary>
	private EQUpgradeItemBar m_NotExistBar;
	/// <summary>
	/// 右側タイトルのラベル.
	/// </summary>
	[SerializeField] private UILabel m_RightTitleLabel;
	/// <summary>
	/// 素材選択のラベル.
	/// </summary>
	[SerializeField] private UILabel m_SelectMaterialLabel;
	/// <summary>
	/// 素材選択のバースクロールパネル.
	/// </summary>
	[SerializeField] private ScrollBarPanelInfo m_MatBarScrollPanel;
	/// <summary>
	/// 素材選択のバーリスト.
	/// </summary>
	private ScrollBarList<EQUpgradeItemBar> m_MaterialBarList;
	/// <summary>
	/// 素材に追加したアイテムの一覧.
	/// </summary>
	private List<InventoryListResponsePacket.Bag> m_MaterialItemList;
	/// <summary>
	/// 素材が選択されていない場合に表示されるバー.
	/// </summary>
	private EQUpgradeItemBar m_NotSelectedBar;
	/// <summary>
	/// 素材の個数ラベル.
	/// </summary>
	[SerializeField] private UILabel m_MaterialCountLabel;
	/// <summary>
	/// 強化アイテムラベル.
	/// </summary>
	[SerializeField] private UILabel m_UpgradeItemLabel;
	/// <summary>
	/// 強化情報バー.
	/// </summary>
	[SerializeField] private EQUpgradeDispItemBar m_DispBar;
	/// <summary>
	/// 経験値ラベル.
	/// </summary>
	[SerializeField] private UILabel m_ExpLabel;
	/// <summary>
	/// 上昇予定の経験値.
	/// </summary>
	private int sumExp;
	// 強化情報バーの最大経験値.
	private int maxLvExp;
	// 次レベルまでの経験値.
	private int nextLvExp;
	// 強化中装備のセットされているレベル.
	private int baseLv;
	// 考慮が必要なレベル.
	private int compareLv;
	// 考慮が必要レベルまで上昇するのに必要な経験値.
	private int attachedExp;
	/// <summary>
	/// 消費コストのラベル.
	/// </summary>
	[SerializeField] private UILabel m_CostNameLabel;
	/// <summary>
	/// 消費コストラベル.
	/// </summary>
	[SerializeField] private UILabel m_CostLabel;
	/// <summary>
	/// 消費コスト.
	/// </summary>
	private int sumPrice;
	/// <summary>
	/// 所持銭のラベル.
	/// </summary>
	[SerializeField] private UILabel m_HaveMoneyNameLabel;
	/// <summary>
	/// 所持銭ラベル.
	/// </summary>
	[SerializeField] private UILabel m_HaveMoneyLabel;
	/// <summary>
	/// 強化ボタン.
	/// </summary>
	[SerializeField] private UIButton m_OKButton;
	/// <summary>
	/// 強化ボタンラベル.
	/// </summary>
	[SerializeField] private UILabel m_OKButtonLabel;
	/// <summary>
	/// 強化ボタンコライダー.
	/// </summary>
	[SerializeField] private BoxCollider m_OKButtonColider;
	/// <summary>
	/// 強化ボタン用UISlicedSprite.
	/// </summary>
	[SerializeField] private UISlicedSprite m_OKButtonSprite;
	/// <summary>
	/// 戻るボタンのラベル.
	/// </summary>
	[SerializeField] private UILabel m_BackButtonLabel;
	/// <summary>
	/// バックキーを使用する場合は true.
	/// </summary>
	private bool m_isBackKey;
	// レベル MAX なら true
	private bool isLvMax;
	// 素材選択可能な素材の数
	private int maxMaterialCount;
	// 補正なしの素材の経験値
	private int nonCorrectionMaterialExp;
	// 素材の最大経験値
	private int maxMaterialExp;
	// 表示可能な最大金額
	private long maxMoneyValue;
	// フォーカス管理系
	private UIFocusableComponent m_FocusCom;
	// バッグ用フィルター条件
	private ItemSortFilterWindow.SortFilterSettings m_bagSortFilterSettings;
	// 車庫用フィルター条件
	private ItemSortFilterWindow.SortFilterSettings m_garageSortFilterSettings;

	// 素材カテゴリリスト.
	private CategoryConvert[] m_CategoryConvert = new CategoryConvert[] {
		// 全て表示.
		new CategoryConvert(CATEGORY.ALL,        ItemElementBase.NewItemKind.NONE),
		// 消費品.
		new CategoryConvert(CATEGORY.USE,        ItemElementBase.NewItemKind.ITEM),
		// 武器.
		new CategoryConvert(CATEGORY.WEAPON,     ItemElementBase.NewItemKind.WEAPON),
		// 防具.
		new CategoryConvert(CATEGORY.ARMOR,      ItemElementBase.NewItemKind.ARMOR),
		// コレクション.
		new CategoryConvert(CATEGORY.COLLECT,    ItemElementBase.NewItemKind.COLLECT),
		// fps武器.
		new CategoryConvert(CATEGORY.AVA_WEAPON, ItemElementBase.NewItemKind.FPS_WEAPON),
		// fps防具.
		new CategoryConvert(CATEGORY.AVA_ARMOR,  ItemElementBase.NewItemKind.FPS_ARMOR),
		// ユニーク.
		new CategoryConvert(CATEGORY.UNIQUE,     ItemElementBase.NewItemKind.NONE),
		// 並べ替え/絞込み.
		new CategoryConvert(CATEGORY.SORT_FILTER,     ItemElementBase.NewItemKind.NONE),
	};
	#endregion member


	#region property
	// 選択された素材
	public List<InventoryListResponsePacket.Bag> MaterialList
	{
		// Returns the live list object, not a copy, so callers see every later add, merge or
		// removal.
		get { return m_MaterialItemList; }
	}
	#endregion property


	#region public method
	/// <summary>
	/// Awake.
	/// </summary>
	protected override void Awake()
	{
		// Creates both item lists and their scroll bar lists, then loads three numeric limits from
		// constant data; a missing constant or an unparsable value leaves the field at 0.
		base.Awake();

		// アイテムバー初期化.
		m_BagBarList = new ScrollBarList<EQUpgradeItemBar> ();
		m_CurrentItemList = new List<InventoryListResponsePacket.Bag>();
		m_BagBarList.Initialize (m_BagBarScrollPanel);
		// 素材バー初期化
		m_MaterialBarList = new ScrollBarList<EQUpgradeItemBar> ();
		m_MaterialItemList = new List<InventoryListResponsePacket.Bag>();
		m_MaterialBarList.Initialize (m_MatBarScrollPanel);

		ConstData constDataFactory = GlobalResources.GLOBAL_RESOURCES.constData;
		// 素材の有効な選択上限数.
		ConstElement constMaterialSelect = constDataFactory.Find(GameConstants.EQUIP_UPGRADE_SELECT_ITEM_MAX);
		// With maxMaterialCount at 0, ClickBagBar refuses every selection and UpdateBagPanel
		// disables every bag bar, because 0 selected already reaches the limit.
		if (constMaterialSelect != null) {
			maxMaterialCount = 0;
			int.TryParse(constMaterialSelect.value[0], out maxMaterialCount);
		}

		// 素材の経験値の有効な集計上限数.
		const string CONSTMAT_MAT_EQUIP_EXP = "MAT_EQUIP_EXP";
		ConstElement constMatEquipExp = constDataFactory.Find(CONSTMAT_MAT_EQUIP_EXP);
		if(constMatEquipExp != null)		{
			int val = 0;
			// Caps the summed material experience that ClickBagBar accepts; selection stops once
			// sumExp goes past it.
			int.TryParse (constMatEquipExp.value[0], out val);
			maxMaterialExp = val;
		}

		// 銭の数値の有効な集計値.
		const string CONSTKEY_MAX_MONEY_VALUE = "DISP_MAX_MONEY_VALUE";
		ConstElement constMaxMoneyValue = constDataFactory.Find(CONSTKEY_MAX_MONEY_VALUE);
		if (constMaxMoneyValue != null) {
			long val = 0;
			// Parsed as long because it is compared with PriceCalc results and printed in the
			// over-limit message.
			long.TryParse(constMaxMoneyValue.value[0],out val);
			maxMoneyValue = val;
		}

		// The window starts in the bag view, with the back key active and no category filter.
		isBagList = true;
		m_isBackKey = true;
		m_NowCategory = CATEGORY.ALL;
		// Indexing an array element writes into the stored struct itself, so these assignments
		// stick; indices follow the initializer order, 0 for ALL through 8 for SORT_FILTER.
		m_CategoryConvert [0].cateName = StringTable.GetStringTable (StringTable.TableData.TEXT_199);
		m_CategoryConvert [1].cateName = StringTable.GetStringTable (StringTable.TableData.TEXT_200);
		m_CategoryConvert [2].cateName = StringTable.GetStringTable (StringTable.TableData.TEXT_201);
		m_CategoryConvert [3].cateName = StringTable.GetStringTable (StringTable.TableData.TEXT_202);
		m_CategoryConvert [4].cateName = StringTable.GetStringTable (StringTable.TableData.TEXT_205);
		m_CategoryConvert [5].cateName = StringTable.GetStringTable (StringTable.TableData.TEXT_203);
		m_CategoryConvert [7].cateName = StringTable.GetStringTable (StringTable.TableData.TEXT_214);
		m_CategoryConvert [6].cateName = StringTable.GetStringTable (StringTable.TableData.TEXT_204);
		m_CategoryConvert [8].cateName = StringTable.GetStringTable (StringTable.TableData.TEXT_4589);
		
		// バッグ用フィルタ条件
		m_bagSortFilterSettings = SortFilterUtil.LoadItemSortFilterSettings(SortFilterUtil.ItemSortFilterUI.Bag);
		// 車庫用フィルタ条件
		m_garageSortFilterSettings = SortFilterUtil.LoadItemSortFilterSettings(SortFilterUtil.ItemSortFilterUI.GarageDrawer);
		
		// Builds the focus component from the bars that exist so far; Init and UpdateFocus reuse
		// m_FocusCom later.
		SetFocus ();
	}
	
	/// <summary>Start.</summary>
	private void Start()
	{
		// 初期化時マネージャーに各ボタンを登録.
		m_OKButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		// Each button's label parent gets a UiComponentControl pointing at this panel, and clicks
		// are then handled in OnChildClick by the clicked object's name.
		m_BagButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_EquipInfoButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_BackButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		// テキストの更新.
		SetText();
		// バーのスクロールイベント.
		m_BagBarScrollPanel.BarScrollFunc = UpdateBagPanel;
		// Scrolling passes the index of the first visible item to these methods, which rebind the
		// pooled bars from it.
		m_MatBarScrollPanel.BarScrollFunc = UpdateMaterialPanel;
		// 各バーのクリックイベント.
		m_BagBarList.BarClickFunc = bar => StartCoroutine(ClickBagBar(bar));
		// Bag bar clicks run as a coroutine because ClickBagBar may wait on a dialog; material bar
		// clicks finish in one call.
		m_MaterialBarList.BarClickFunc = bar => ClickMatbar(bar);
		// カテゴリリスト生成.
		List<string> categoryList = new List<string>();
		CategoryConvert categoryTmp;
		CategoryConvert[] categoryConvert = m_CategoryConvert;
		// Names go in array order, so the pull-down entries follow the CATEGORY order.
		for (int i = 0; i < categoryConvert.Length; ++i) {
			categoryTmp = categoryConvert [i];
			categoryList.Add (categoryTmp.cateName);
		}
		// プルダウンリストのイベント設定と初期化.
		PullDownListButton pullDown = m_PullDownListButton;	
		if (pullDown != null) {
			pullDown.PermitSameSelect = EQUpgradeWindowManager.inst.IsUseNewFilterSort;
			pullDown.Init(categoryList, delegate (string name)
			{
				// カテゴリ変更.
				CATEGORY categoryType = CATEGORY.ALL;
				// Maps the chosen text back to a category by exact string match; the first equal
				// name wins, and an unmatched name falls back to ALL.
				for (int i = 0; i < m_CategoryConvert.Length; ++i) {
					CategoryConvert category = m_CategoryConvert[i];
					if (category.cateName == name) {
						categoryType = category.category;
						break;
					}
				}
				
				// 並べ替え/絞込みがクリックされたら、並べ替え/絞込みウィンドウを表示
				if (EQUpgradeWindowManager.inst.IsUseNewFilterSort && categoryType == CATEGORY.SORT_FILTER) {
					// Opens the sort/filter window and returns without changing m_NowCategory;
					// ChangeSortFilter sets SORT_FILTER only once that window reports its
					// settings.
					SortFilterClick();
					return;
				}
				
				ClickCategory(categoryType);
			});
		}
		
		SetFocus();
	}

	/// <summary>
	/// 現在のロケールにテキストを設定する.
	/// </summary>
	private void SetText()
	{
		EQUpgradeWindowManager eqUpgradeManager = EQUpgradeWindowManager.inst;
		// ウィンドウタイトル.
		if (m_CategoryNameLabel != null) {
			// When the category label is assigned, the left title keeps its prefab text; the title
			// is set here only without that label.
			m_CategoryNameLabel.text = eqUpgradeManager.GetText(EQUpgradeWindowManager.TEXT_KEY.MAT_CAT_NAME);
		}
		else {
			m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TEXT_1682);
		}
		m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TEXT_4498);
		m_BagNameLabel.text = eqUpgradeManager.GetText(EQUpgradeWindowManager.TEXT_KEY.MAT_BAG);
		m_BagButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TEXT_1603);
		m_HaveMoneyNameLabel.text = eqUpgradeManager.GetText(EQUpgradeWindowManager.TEXT_KEY.MAT_HAVE_MONEY);
		m_BackButtonLabel.text = eqUpgradeManager.GetText(EQUpgradeWindowManager.TEXT_KEY.CANCEL);
		m_CostNameLabel.text = eqUpgradeManager.GetText (EQUpgradeWindowManager.TEXT_KEY.MAT_COST_NAME);
		m_EquipInfoButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TEXT_1679);
		m_EquipInfoNameLabel.text = StringTable.GetStringTable (StringTable.TableData.TEXT_1678);
		m_UpgradeItemLabel.text = StringTable.GetStringTable (StringTable.TableData.TEXT_1627);
		m_SelectMaterialLabel.text = StringTable.GetStringTable(StringTable.TableData.TEXT_1619);
		// Shows the selected count over maxMaterialCount with no color tag; WindowUpdate rewrites
		// this label with a tag after each change.
		m_MaterialCountLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TEXT_1681), m_MaterialItemList.Count, maxMaterialCount);
		m_OKButtonLabel.text = eqUpgradeManager.GetText(EQUpgradeWindowManager.TEXT_KEY.MAT_OK);
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init()
	{
		// Resets the window for the current upgradeTargetItem: its info is shown at 0 added
		// experience, the material pane is emptied, the bag view comes back and the bag pane is
		// rebuilt.
		EQUpgradeWindowManager eqUpgradeManager = EQUpgradeWindowManager.inst;
		// 強化対象アイテムの情報表示.
		eqUpgradeManager.SetUpgradeItemInfoDispBar (m_DispBar, 0, null);
		// 所持金額表示.
		m_HaveMoneyLabel.text = WHITE_COLOR + CommonUtil.GetTextOfMoneyAmount(eqUpgradeManager.HaveMoney, false) + "G";
		// 素材リストクリア.
		m_MaterialItemList.Clear();
		// 素材バーボタン更新.
		m_MaterialBarList.AllBarDestroy();
		
		// not select
		CreateNoSelectedBar ();
		
		// バッグ表示に戻す.
		if (!isBagList) {
			// ClickBagButton toggles the view, so it is called only when the garage is showing; it
			// also rebuilds the list, which CreateCurrentItemList below does again.
			ClickBagButton();
		}

		// Read after the display bar was set with 0 added experience, so baseLv is the target's
		// level before any material. maxLvExp below is computed from it, with a missing
		// arousal_count taken as 0, and ClickBagBar and MaterialAdd compare it with sumExp to trim
		// counts.
		baseLv = m_DispBar.CurrentLv;
		// 強化対象のアイテムのデータを取得.
		maxLvExp = eqUpgradeManager.CalcExpToMax(
			eqUpgradeManager.upgradeTargetItem.itemNo,
			eqUpgradeManager.upgradeTargetItem.arousal_count.HasValue ? eqUpgradeManager.upgradeTargetItem.arousal_count.Value : (byte)0,
			baseLv );
		// バッグバー表示リセット.
		m_BagBarList.ScrollReset ();

		// バッグや装備一覧作成.
		CreateCurrentItemList();
		
		// ウィンドウ更新.
		WindowUpdate();
		// Re-registers the focus targets because the bar sets changed; m_FocusCom comes from
		// SetFocus, so Init must follow Awake.
		m_FocusCom.SetParts (GetFocusObjList (), true);
	}

	// 次レベルまでの必要経験値の計算
	private int CalcExpToNext( int itemNo, byte arousal_count )
	{
		// Returns the experience still missing after the current materials: the gap to compareLv
		// for normal levels, or the room left in the stock pool for isAstra items past upgMaxLv.
		// compareLv and attachedExp come from the callback in UpdateEQUpgradeDispBarExp, so this
		// must run after it, as CalculateExpAndCost does.
		ItemElement baseIe		= GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
		
		ItemLevelElement nowLv	= GlobalResources.GLOBAL_RESOURCES.itemLevelData.find(baseLv);

		// 考慮が必要なレベルが無い場合は次のレベル.
		if (compareLv <= 0 || compareLv == baseLv) {
			// A compareLv not yet set (0 or below) or equal to baseLv is replaced by the next
			// level; for example baseLv 4 gives compareLv 5.
			compareLv = baseLv + 1;
		}

		// Past upgMaxLv an item without isAstra has nothing more to gain and reports 0.
		if (compareLv > baseIe.upgMaxLv) {
			// 最大レベルを超える場合.
			if (!baseIe.isAstra) {
				return 0;
			}

			ItemAstraStockExpElement ase	= GlobalResources.GLOBAL_RESOURCES.itemAstraStockExpData.Find(baseIe.itemLv);
			// Already at upgMaxLv, the result is exp_max minus the experience stored on the bar
			// and the pending sumExp, floored at 0; exp_max 500, bar Exp 100 and sumExp 150 give
			// 250.
			if (baseLv == baseIe.upgMaxLv) {
				// 既に最大レベル.
				return Mathf.Max( ase.exp_max - m_DispBar.Exp - sumExp, 0 );
			}

			// 現在レベルから、最大レベルまでの差異 exp を求める。
			ItemLevelElement maxLv		= GlobalResources.GLOBAL_RESOURCES.itemLevelData.find(baseIe.upgMaxLv);
			// Experience from baseLv up to the start of the top level's needExp span, never
			// negative.
			int diffLvToNow		= Mathf.Max (maxLv.exp - maxLv.needExp - nowLv.exp, 0);
			// sumExp minus diffLvToNow and minus the rest of the current span (needExp less the
			// bar's Exp) is counted against exp_max, and the result is floored at 0.
			return Mathf.Max( ase.exp_max - ( sumExp - diffLvToNow - ( maxLv.needExp - m_DispBar.Exp ) ), 0 );
		}

		// 強化対象のレベル情報の取得.
		ItemLevelElement cmpItemLv = GlobalResources.GLOBAL_RESOURCES.itemLevelData.find(compareLv);
		// A missing level row gives 0 instead of a partial value.
		if (nowLv == null || cmpItemLv == null) {
			return 0;
		}

		// 覚醒回数による補正.
		float times = arousal_count > 0 ? Mathf.Pow(1.2f, (float)arousal_count) : 1f;
		// The gap between the two levels' cumulative exp is scaled by 1.2 to the power of
		// arousal_count and truncated; exp 1000 and 400 with arousal_count 2 give (int)(600 *
		// 1.44) = 864.
		int reqExp = (int)((cmpItemLv.exp - nowLv.exp) * times);
		// Experience already carried into the reached level and the pending material experience
		// are both subtracted; this branch does not floor at 0.
		return reqExp - attachedExp - sumExp;
	}

	/// <summary>
	/// 素材バー更新.
	/// </summary>
	/// <param name="startIndex">スクロール途中インデックス.</param>
	private void UpdateMaterialPanel(int startIndex)
	{
		// While the placeholder bar exists the material list is empty, so there is nothing to
		// bind.
		if (m_NotSelectedBar != null)
			return;
		
		// バーを更新.
		EQUpgradeItemBar itemBar;
		foreach (var iter in m_MaterialBarList.list) {
			itemBar = iter;
			// Bars are bound to consecutive items starting at startIndex, so the list must hold at
			// least as many items from startIndex on as there are pooled bars.
			itemBar.Item = m_MaterialItemList [startIndex];
			itemBar.SwitchStatusDetail (m_EquipInfoStatus);
			startIndex++;
		}
	}

	/// <summary>
	/// バッグバー更新.
	/// </summary>
	/// <param name="startIndex">スクロール途中インデックス.</param>
	public void UpdateBagPanel(int startIndex)
	{
		// アイテムが無い
		if ( m_NotExistBar != null )
			return;
		
		// バーを更新.
		EQUpgradeItemBar itemBar;
		foreach (var iter in m_BagBarList.list) {
			itemBar = iter;
			itemBar.Item = m_CurrentItemList [startIndex];
			itemBar.SwitchStatusDetail (m_EquipInfoStatus);

			// The count limit is checked before the level cap, so a full selection shows its own
			// message even at maximum level; otherwise each bar is enabled again, for example
			// after a removal.
			if (m_MaterialItemList.Count >= maxMaterialCount) {
				itemBar.DisableSelect( StringTable.GetStringTable(StringTable.TableData.TEXT_342));
			} else if (isLvMax) {
				itemBar.DisableSelect( StringTable.GetStringTable(StringTable.TableData.TEXT_1622));
			} else {
				itemBar.EnableSelect ();
			}

			startIndex++;
		}
	}

	/// <summary>
	/// アイテムをクリックしたら処理を行う.
	/// </summary>
	/// <param name="barObject">クリックされたオブジェクト.</param>
	/// <returns></returns>
	private IEnumerator ClickBagBar(GameObject barObject)
	{
		// レベルが最大なら追加できない.
		if (isLvMax) {
			// The checks run in order: level cap, experience cap, count cap; each ends the
			// coroutine without a dialog.
			yield break;
		}
		// 素材の経験値が上限に達している.
		if (maxMaterialExp < sumExp) {
			// The test is strictly greater, so sumExp equal to maxMaterialExp still passes here
			// and is caught by the sumOfMaterial check further down.
			yield break;
		}
		// 選択可能な素材の数に達している.
		if (maxMaterialCount <= m_MaterialItemList.Count) {
			yield break;
		}

		EQUpgradeWindowManager eqUpgradeManager = EQUpgradeWindowManager.inst;
		// Bar objects come from m_BagBarList and carry an EQUpgradeItemBar.
		EQUpgradeItemBar eqItemBar = barObject.GetComponent<EQUpgradeItemBar>();

		// 装備中の場合は使用できない.
		if (eqItemBar.IsEquip) {
			// Dialogs hide this window, and the coroutine waits inside CreateOKWindow until the
			// dialog closes.
			yield return CreateOKWindow(eqUpgradeManager.GetText(EQUpgradeWindowManager.TEXT_KEY.MATD_TITLE), eqUpgradeManager.GetText(EQUpgradeWindowManager.TEXT_KEY.MAT_EQUIP_MSG));
			yield break;
		}

		// 素材に使用できないアイテム.
		if (!eqItemBar.IsUpg) {
			yield return CreateOKWindow(eqUpgradeManager.GetText(EQUpgradeWindowManager.TEXT_KEY.MATD_TITLE), eqUpgradeManager.GetText(EQUpgradeWindowManager.TEXT_KEY.MAT_NOT_USE));
			yield break;
		}

		// 最大レベルまでに必要な個数.
		int consumption = eqItemBar.Count;
		// Trims the count to what reaches maxLvExp, rounding up so the last unit may overshoot:
		// maxLvExp 1000, sumExp 700 and five units of upgExp 80 give 400 > 300, so consumption
		// becomes ceil(3.75) = 4.
		int excessOfMaterial = maxLvExp - sumExp;
		if (excessOfMaterial < eqItemBar.Count * eqItemBar.Item.itemElement.upgExp) {
			consumption = Mathf.CeilToInt((float)excessOfMaterial / eqItemBar.Item.itemElement.upgExp);
		}

		// 複数個ある場合は数量を指定するウィンドウを表示.
		if (1 < eqItemBar.Item.itemCount) {
			// For a stack, the manager's flags choose one of two count windows, which get the
			// trimmed count as the suggested amount; on these paths this coroutine neither adds
			// the item nor calls WindowUpdate.
			if (eqUpgradeManager.isCntCheck) {
				eqUpgradeManager.ChangeCountWindow(eqItemBar, consumption, EQUpgradeCountWindow.WINDOW_MODE.ADD);
				yield break;
			}
			if (eqUpgradeManager.isDetCheck) {
				eqUpgradeManager.ChangeCountOnlyWindow(eqItemBar, consumption, EQUpgradeCountOnlyWindow.WINDOW_MODE.ADD);
				yield break;
			}
		}

		// 素材の経験値が上限を超える場合.
		int sumOfMaterial = sumExp + eqUpgradeManager.CalcurateUpgradeExp(eqItemBar.Item) * consumption;
		// Projects sumExp after adding consumption units, each valued by CalcurateUpgradeExp;
		// above maxMaterialExp it shows the frame dialog, whose action makes this window active
		// again.
		if (maxMaterialExp < sumOfMaterial) {
			yield return CreateOKFrameWindow(
				() => 
				{
					gameObject.SetActive(true);
				} , 
				StringTable.GetStringTable (StringTable.TableData.TEXT_1620), 
				string.Format(StringTable.GetStringTable (StringTable.TableData.TEXT_1621), maxMaterialExp) 
				);
			// Refresh after the dialog, so the panes show the current state once the window is
			// visible again.
			WindowUpdate();
			yield break;
		}

		// 消費コストが表示可能な金額を超える場合.
		if (maxMoneyValue < eqUpgradeManager.PriceCalc(nonCorrectionMaterialExp + eqItemBar.Item.itemElement.upgExp * eqItemBar.Count )) {
			// The price is projected from the unadjusted total plus the bar's full Count times
			// upgExp, the same basis sumPrice uses, and must not exceed maxMoneyValue.
			yield return CreateOKFrameWindow(
				() => 
				{
					gameObject.SetActive(true);
				} , 
				StringTable.GetStringTable (StringTable.TableData.TEXT_1623), 
				string.Format(StringTable.GetStringTable (StringTable.TableData.TEXT_1624), maxMoneyValue) 
				);
			WindowUpdate();
			yield break;
		}

		// 強化アイテム素材に追加.
		MaterialAdd(eqItemBar);
		// MaterialAdd applies its own trimming, then WindowUpdate recomputes totals and the enable
		// state of the bag bars.
		WindowUpdate();
	}

	/// <summary>
	/// 素材バーをクリックした時の処理.
	/// </summary>
	/// <param name="component">クリックされたオブジェクト.</param>
	private void ClickMatbar(GameObject component)
	{
		EQUpgradeWindowManager eqUpgradeManager = EQUpgradeWindowManager.inst;
		// A clicked object without the bar component is ignored.
		EQUpgradeItemBar eqItemBar = component.GetComponent<EQUpgradeItemBar>();
		if (eqItemBar == null) {
			return;
		}

		// Stacks go through a count window when one of the manager flags is set, suggesting the
		// whole selected count; single items, or stacks with both flags off, are returned to the
		// bag in full.
		if (1 < eqItemBar.Item.itemCount) {
			// 数量を指定するウィンドウを表示.
			if (eqUpgradeManager.isCntCheck) {
				eqUpgradeManager.ChangeCountWindow(eqItemBar, eqItemBar.Count, EQUpgradeCountWindow.WINDOW_MODE.DEL);
			} else if (eqUpgradeManager.isDetCheck) {
				eqUpgradeManager.ChangeCountOnlyWindow(eqItemBar, eqItemBar.Count, EQUpgradeCountOnlyWindow.WINDOW_MODE.DEL);
			} else {
				MaterialRemove(eqItemBar);
			}
		} else {
			MaterialRemove(eqItemBar);
		}

		// ウィンドウ更新.
		WindowUpdate();
	}

	/// <summary>
	/// 素材追加処理.
	/// </summary>
	/// <param name="item">追加する情報(クリック以外の場合).</param>
	public void MaterialAdd(InventoryListResponsePacket.Bag item)
	{
		EQUpgradeItemBar bagBar;
		int barIndex;
		// バーに該当する値を取得.
		bagBar = m_BagBarList.Find (it => (it.Item.itemUniqueNo == item.itemUniqueNo));
		barIndex = m_CurrentItemList.FindIndex (it => it.itemUniqueNo == item.itemUniqueNo);
		// The passed Bag, carrying the chosen count, replaces the bar's item so the bar-based
		// overload reads that count; the lookup above expects the item's bar to be among the
		// pooled bag bars.
		bagBar.Item = item;

		MaterialAdd (bagBar);
	}

	/// <summary>
	/// 素材追加処理.
	/// </summary>
	private void MaterialAdd(EQUpgradeItemBar bar)
	{
		// 素材未選択のバーを削除.
		DestroyNoSelectedBar ();
		
		ItemData eqIe = GlobalResources.GLOBAL_RESOURCES.itemData; 
		// Item master data, used here for the stack limit.
		ItemElement ie = eqIe.find( bar.Item.itemNo );

		// A copy of the bar's item, since Bag is a struct (it is used as Bag? elsewhere); count
		// changes on it touch neither list until written back.
		InventoryListResponsePacket.Bag selectItem = bar.Item;
		int barIndex = m_CurrentItemList.FindIndex (it => it.itemUniqueNo == selectItem.itemUniqueNo);
		// Tells whether this unique item is already on the material side; if so, counts merge
		// instead of a new bar being added.
		int listbarIndex = m_MaterialItemList.FindIndex (it => it.itemUniqueNo == selectItem.itemUniqueNo);

		// スタック上限を超えないようにする.
		if (bar.Count > ie.maxStack) {
			// Caps the amount moved at the item's maxStack.
			selectItem.itemCount = ie.maxStack;
		}

		// 最大レベルまでに必要な個数に調整.
		int excessOfMaterial = maxLvExp - sumExp;
		// Uses the same rounding-up trim as ClickBagBar: excess 300 and upgExp 120 on a stack of 5
		// leave ceil(2.5) = 3.
		if ( excessOfMaterial < selectItem.itemCount * selectItem.itemElement.upgExp ) {
			selectItem.itemCount = Mathf.CeilToInt( (float)excessOfMaterial / (float)selectItem.itemElement.upgExp );
		}

		// A new material gets a fresh bar at the bottom of the material pane and the item is
		// appended, keeping bar order and item order aligned.
		if (listbarIndex < 0) {
			// 新しく選択される
			m_MaterialBarList.CreateAddBar ("");
			m_MaterialBarList.RepositionBottom ();
			m_MaterialItemList.Add (selectItem);
		} else {
			// すでに選択ずみ
			var materialObj = m_MaterialItemList [listbarIndex];
			// Read, change and store back, because the list indexer returns a copy of the struct.
			materialObj.itemCount += selectItem.itemCount;
			m_MaterialItemList [listbarIndex] = materialObj;
		}
			
		// バッグバーから素材バーに移動したら、該当する個数を減らす.
		int remainCount = m_CurrentItemList[ barIndex ].itemCount - selectItem.itemCount;
		// A remainder keeps the bag entry with fewer units; zero removes the entry and destroys
		// the clicked bar while keeping the scroll position.
		if (remainCount != 0) {
			// 減算できる場合
			InventoryListResponsePacket.Bag currentBar = m_CurrentItemList[ barIndex ];
			currentBar.itemCount = remainCount;
			m_CurrentItemList[ barIndex ] = currentBar;
		} else {
			// 削除.
			m_CurrentItemList.RemoveAt(barIndex);
			// バーを削除.
			m_BagBarList.DestroyBar (bar);
			m_BagBarList.RepositionHoldScroll ();
		}

		// 表示するアイテムが無くなった場合.
		if (m_CurrentItemList.Count <= 0) {
			// An emptied bag pane gets the placeholder bar, which also makes UpdateBagPanel return
			// early.
			CreateNotExistBar();
		}
	}

	/// <summary>
	/// 素材選択ウィンドウに登録されているアイテムを削除する.
	/// </summary>
	/// <param name="item">削除するリスト.</param>
	public void MaterialRemove(InventoryListResponsePacket.Bag item)
	{
		// 素材リストから参照.
		int indexDel = m_MaterialItemList.FindIndex (it => it.itemUniqueNo == item.itemUniqueNo);
		// Finds the material bar for the item and gives it the passed Bag, whose itemCount is the
		// amount to return.
		EQUpgradeItemBar bar = m_MaterialBarList.Find (it => it.Item.itemUniqueNo == item.itemUniqueNo);
		bar.Item = item;
		MaterialRemove (bar);

	}

	/// <summary>
	/// 素材バーのアイテムをバッグに戻す.
	/// </summary>
	private void MaterialRemove(EQUpgradeItemBar bar)
	{
		// Bag is a value type, so selectItem is a snapshot of the bar's item taken before any list
		// changes.
		InventoryListResponsePacket.Bag selectItem = bar.Item;
		EQUpgradeWindowManager manager = EQUpgradeWindowManager.inst;

		// 削除した素材アイテムと一致するバッグアイテムを検索する.
		int itemIndex = m_CurrentItemList.FindIndex (it => it.itemUniqueNo == selectItem.itemUniqueNo);
		int materialIndex = m_MaterialItemList.FindIndex (it => it.itemUniqueNo == selectItem.itemUniqueNo);
		// If the item still shows in the bag pane, the returned units are added to that entry.
		if (itemIndex >= 0) {
			// すでに表示中アイテムの場合.(足す).
			InventoryListResponsePacket.Bag bagItemData = m_CurrentItemList [itemIndex];
			bagItemData.itemCount += bar.Count;
			m_CurrentItemList [itemIndex] = bagItemData;
		} else {
			// 表示中のバッグ(車庫)に存在するかの確認.
			bool isExist = false;
			ItemSortFilterWindow.SortFilterSettings settings;
			// Otherwise the item had left the pane entirely; it is put back only if it belongs to
			// the list now shown, bag or garage, and passes the current category.
			if (isBagList) {
				isExist = manager.bagList.FindIndex (it => it.itemUniqueNo == selectItem.itemUniqueNo) >= 0;
				settings = m_bagSortFilterSettings;
			} else {
				isExist = manager.warehouseList.FindIndex (it => it.itemUniqueNo == selectItem.itemUniqueNo) >= 0;
				settings = m_garageSortFilterSettings;
			}

			if (isExist) {
				// 表示対象のカテゴリに含まれるかの確認.
				bool isInclusion = false;
				// ALL accepts everything, SORT_FILTER with the new filter uses the kind filter of
				// the matching settings, and any other category compares the kind's category with
				// m_NowCategory, so UNIQUE never matches here.
				if (m_NowCategory == CATEGORY.ALL) {
					isInclusion = true;
				} else if (manager.IsUseNewFilterSort && m_NowCategory == CATEGORY.SORT_FILTER) {
					// 運営が設定したフィルター条件を適用する
					isInclusion = settings.isEnableItemKindFilter(selectItem.itemElement);
				} else {
					int? category = GetCategoryFromItemElementKind((byte)selectItem.itemElement.itemKind);
					isInclusion = category.HasValue && (int)m_NowCategory == category.Value;
				}

				// バッグに追加.
				if (isInclusion == true) {
					// The placeholder is removed first, then the item is appended, the pane is
					// re-sorted by experience and one more bar is created for it.
					DestroyNotExistBar();
					m_CurrentItemList.Add(bar.Item);
					SortUpgExp();
					m_BagBarList.CreateAddBar("");
				}
			}
		}

		// 素材リストから戻した個数を減らす.
		int remainCount = m_MaterialItemList[materialIndex].itemCount - selectItem.itemCount;
		// The units taken off the material entry come from the item's itemCount; the entry is
		// shortened if units remain, or removed together with its bar at zero.
		if (remainCount != 0) {
			InventoryListResponsePacket.Bag materialItem = m_MaterialItemList[materialIndex];
			materialItem.itemCount = remainCount;
			m_MaterialItemList[materialIndex] = materialItem;
		} else {
			// バッグバーに戻るので、素材バーは削除.
			m_MaterialItemList.Remove(bar.Item);
			m_MaterialBarList.DestroyBar(bar);
		}

		// 素材が無くなった場合.
		if (m_MaterialItemList.Count <= 0) {
			// An empty material side gets its placeholder bar back.
			CreateNoSelectedBar();
		}

		// バーのリポジションを行う.
		m_MaterialBarList.RepositionHoldScroll ();
		// Both panes reposition while keeping their scroll offset.
		m_BagBarList.RepositionHoldScroll ();
	}

	/// <summary>
	/// バッグにアイテムが無い場合のバーを生成する.
	/// </summary>
	private void CreateNotExistBar()
	{
		// All bag bars are destroyed first; the placeholder is created once under the bag bar root
		// and reused while the field holds it.
		m_BagBarList.AllBarDestroy();
		if (m_NotExistBar == null) {
			m_NotExistBar = CommonApiBase.CreateUi(m_BagBarScrollPanel.BarRoot.gameObject, m_BagBarScrollPanel.BarRoot.name, "", true).GetComponent<EQUpgradeItemBar>();
			m_NotExistBar.gameObject.name = "";
			m_BagBarList.AddBar(m_NotExistBar);
		}
		m_NotExistBar.NotExist(StringTable.GetStringTable(StringTable.TableData.TEXT_343));
		// Visible only while the list is empty, and the scroll goes back to the top.
		m_NotExistBar.gameObject.SetActive(m_CurrentItemList.Count <= 0);
		m_BagBarScrollPanel.ScrollReset();
	}

	/// <summary>
	/// バッグにアイテムが無い場合のバーを削除する.
	/// </summary>
	private void DestroyNotExistBar()
	{
		// Destroying through the bar list and clearing the field lets UpdateBagPanel bind items
		// again.
		if (m_NotExistBar != null) {
			m_BagBarList.DestroyBar(m_NotExistBar);
			m_NotExistBar = null;
		}
	}

	/// <summary>
	/// 素材未選択のバーを生成する.
	/// </summary>
	private void CreateNoSelectedBar()
	{
		// Counterpart of CreateNotExistBar for the material pane, registered with
		// m_MaterialBarList and shown only while no material is selected.
		m_MaterialBarList.AllBarDestroy();
		if (m_NotSelectedBar == null) {
			m_NotSelectedBar = CommonApiBase.CreateUi(m_BagBarScrollPanel.BarRoot.gameObject, m_BagBarScrollPanel.BarRoot.name, "", true).GetComponent<EQUpgradeItemBar>();
			m_NotSelectedBar.gameObject.name = "";
			m_MaterialBarList.AddBar(m_NotSelectedBar);
		}
		m_NotSelectedBar.NotExist(StringTable.GetStringTable(StringTable.TableData.TEXT_343));
		m_NotSelectedBar.gameObject.SetActive(m_MaterialItemList.Count <= 0);
		m_MatBarScrollPanel.ScrollReset();
	}

	/// <summary>
	/// 素材未選択のバーを削除する.
	/// </summary>
	private void DestroyNoSelectedBar()
	{
		// Called at the start of every MaterialAdd, so real bars can be bound.
		if (m_NotSelectedBar != null) {
			m_MaterialBarList.DestroyBar(m_NotSelectedBar);
			m_NotSelectedBar = null;
		}
	}

	/// <summary>
	/// ウィンドウ更新.
	/// </summary>
	public void WindowUpdate()
	{
		// 経験値とコストの更新.
		CalculateExpAndCost();
		// バー更新.
		UpdateBagPanel(m_BagBarList.topIndex);
		// CalculateExpAndCost runs before these updates because it sets isLvMax, which
		// UpdateBagPanel reads to enable or disable bag bars; each pane is rebound from its
		// current top index.
		UpdateMaterialPanel(m_MaterialBarList.topIndex);
		// The text gets the white tag once the count reaches maxMaterialCount and the red tag
		// below it.
		m_MaterialCountLabel.text = (m_MaterialItemList.Count >= maxMaterialCount ? WHITE_COLOR : RED_COLOR) + string.Format(StringTable.GetStringTable(StringTable.TableData.TEXT_1681), m_MaterialItemList.Count, maxMaterialCount);
		// 素材がある場合のみ強化可能.
		EnableOKButton(m_MaterialItemList.Count > 0);
		// Bars may have been created or destroyed, so the focus list and links are rebuilt.
		UpdateFocus();
	}

	/// <summary>
	/// 強化ボタンの有効/無効を切り替える.
	/// </summary>
	private void EnableOKButton(bool enable)
	{
		// The collider controls whether clicks arrive; the gray tint on label and sprite only
		// changes the look.
		m_OKButtonColider.enabled = enable;
		Color color = enable ? Color.white : Color.gray;
		m_OKButtonLabel.color = color;
		m_OKButtonSprite.color = color;
		m_OKButton.defaultColor = Color.white;
	}

	/// <summary>
	/// 子オブジェクトがクリックされたとき.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		// Dispatches on the clicked object's name; the strings must match the scene objects' names
		// exactly, and any other name is ignored.
		switch (component.name)
		{
		case "IconButtonLabel":
			// アイコンボタンクリック.
			ClickBagButton();
			break;
		case "EquipInfoButtonLabel":
			// 装備情報表示ボタンクリック.
			ClickEquipInfoButton();
			break;
		case "OKButtonLabel":
			// 強化ボタンを押した時.
			StartCoroutine(ClickDecideButton());
			break;
		// The back button makes the same manager call as OnBackKey, which does it only while
		// m_isBackKey is set.
		case "BackButtonLabel":
			// バックボタンが押されたとき.
			EQUpgradeWindowManager.inst.ChangeUpgradeSelectWindow(false, true);
			break;
		}
	}

	/// <summary>
	/// バックキーが押されたとき.
	/// </summary>
	public override void OnBackKey ()
	{
		// バックキー操作を行う場合.
		if (m_isBackKey)
			// 素材選択時の戻るで、強化アイテムを非表示にする.
			EQUpgradeWindowManager.inst.ChangeUpgradeSelectWindow(false, true);
	}
	#endregion public method


	#region private method
	/// <summary>
	/// カテゴリ変更した際のイベント.
	/// </summary>
	/// <param name="cat">変更先カテゴリ.</param>
	private void ClickCategory(CATEGORY cat)		
	{
		// Changing category rebuilds the list, resets the scroll and rebinds from the top bar.
		m_NowCategory = cat;
		CreateCurrentItemList();		// 現在表示中アイテムリスト更新.
		m_BagBarScrollPanel.ScrollReset();
		UpdateBagPanel(m_BagBarScrollPanel.BarRoot.topIndex);
	}

	/// <summary>
	/// バッグ表示切り替え.
	/// </summary>
	private void ClickBagButton()
	{
		// バッグ表示切り替え.
		isBagList = !isBagList;

		// The button label switches to match the list now shown, then the list is rebuilt for the
		// new source and scrolled to the top.
		if (isBagList == true) {
			// バッグボタン選択
			m_BagButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TEXT_1603);
		} else {
			m_BagButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TEXT_1604);
		}
		// 表示バーリストの更新.
		CreateCurrentItemList();// 現在の表示対象一覧.
		m_BagBarScrollPanel.ScrollReset();
		UpdateBagPanel(m_BagBarScrollPanel.BarRoot.topIndex);
	}

	/// <summary>
	/// 詳細情報ボタン表示切り替え.
	/// </summary>
	private void ClickEquipInfoButton()
	{
		// バーのステータス状態
		m_EquipInfoStatus = !m_EquipInfoStatus;

		// ステータス表示ラベル変更.
		if (m_EquipInfoStatus == true) {
			// The toggle is pushed to every pooled bar in both panes; UpdateBagPanel and
			// UpdateMaterialPanel apply it again whenever they rebind.
			m_EquipInfoButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TEXT_1680);
		} else {
			m_EquipInfoButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TEXT_1679);
		}

		// バーのステータス変更.
		EQUpgradeItemBar equpgBagbar;
		foreach (var iter in m_BagBarList.list) {
			equpgBagbar = iter;
			equpgBagbar.SwitchStatusDetail (m_EquipInfoStatus);
		}

		// バーのステータス変更.
		EQUpgradeItemBar equpgMatbar;
		foreach (var iter in m_MaterialBarList.list) {
			equpgMatbar = iter;
			equpgMatbar.SwitchStatusDetail (m_EquipInfoStatus);
		}
	}

	/// <summary>
	/// OKボタン押下時の処理.
	/// </summary>
	/// <returns>The decide button.</returns>
	private IEnumerator ClickDecideButton()
	{
		// Wraps ExcecDecide so the OK click can start it with StartCoroutine.
		yield return ExcecDecide();
	}

	/// <summary>
	/// 決定処理.
	/// </summary>
	public IEnumerator ExcecDecide ()
	{
		EQUpgradeWindowManager eqUpgradeManager = EQUpgradeWindowManager.inst;
		// 手持ち金額エラー.
		int price = eqUpgradeManager.PriceCalc(nonCorrectionMaterialExp);
		// Recomputes PriceCalc on the unadjusted experience, the same input sumPrice comes from;
		// with too little money a dialog is shown and the method stops, otherwise the manager gets
		// sumPrice and sumExp for its confirmation step.
		if (price > eqUpgradeManager.HaveMoney) {
			yield return CreateOKWindow(StringTable.GetStringTable(StringTable.TableData.TEXT_1637), eqUpgradeManager.GetText(EQUpgradeWindowManager.TEXT_KEY.FAIL_MONEY_LOW));
			yield break;
		}

		// 武器強化決定確認.
		eqUpgradeManager.ChangeUpgradeCheckWindow (sumPrice, sumExp);
	}

	/// <summary>
	/// OKボタンから表示するダイアログボックスの生成.
	/// </summary>
	/// <param name="title">ウィンドウのタイトル.</param>
	/// <param name="message">表示するメッセージ.</param>
	/// <returns></returns>
	private IEnumerator CreateOKWindow(string title, string message)
	{
		EQUpgradeWindowManager manager = EQUpgradeWindowManager.inst;
		OkWindowExec okWindow;
		// The close callback makes this window active again except during a bulk upgrade; the
		// window is hidden right after the dialog is created.
		okWindow = OkWindowExec.Create((bool responce) => {
			if (!manager.isBulkUpgrade) {
				gameObject.SetActive(true);
			}
		}, title, message);
		gameObject.SetActive(false);
		// Polls each frame until the dialog deactivates itself, then destroys it at once so it is
		// gone before the caller continues.
		while (okWindow.gameObject.activeSelf == true) {
			yield return null;
		}
		DestroyImmediate(okWindow.gameObject);
	}

	/// <summary>
	/// 枠付きのダイアログを表示する.
	/// </summary>
	/// <param name="act">クリック時の処理.</param>
	/// <param name="message">表示するメッセージ.</param>
	/// <param name="frameMessage">枠内に表示するメッセージ.</param>
	/// <returns></returns>
	private IEnumerator CreateOKFrameWindow(System.Action act, string message, string frameMessage)
	{
		OKWindowWithFrame okWindowWithFrame;
		// A modal frame dialog; the caller's action runs on click and is the only thing here that
		// brings this window back.
		okWindowWithFrame = OKWindowWithFrame.Create(false);
		okWindowWithFrame.SetModal ();
		okWindowWithFrame.SetMsg (StringTable.GetStringTable (StringTable.TableData.TEXT_1682), message, frameMessage);
		okWindowWithFrame.ClickAction = act;
		gameObject.SetActive(false);
		while (okWindowWithFrame.gameObject.activeSelf == true) {
			yield return null;
		}
		// Destroyed at once when inactive, as in CreateOKWindow.
		DestroyImmediate (okWindowWithFrame.gameObject);
	}

	/// <summary>
	/// 並べ替え/絞込みウィンドウを表示する.
	/// </summary>
	private void SortFilterClick()
	{
		// Opens the window with the settings of whichever list is showing.
		ItemSortFilterWindow.SortFilterSettings settings = isBagList ? m_bagSortFilterSettings : m_garageSortFilterSettings;
		
		// On return the window and the back key come back, and the result is stored and applied
		// through ChangeSortFilter.
		ItemSortFilterWindow.Create((ItemSortFilterWindow.SortFilterSettings ret) => {
			gameObject.SetActive(true);
			m_isBackKey = true;
			ChangeSortFilter(ret);
		}, settings, SortFilterUtil.ItemSortFilterUI.None);
		
		gameObject.SetActive(false);
		// The back key stays off while the sort/filter window is open, so OnBackKey does nothing
		// during that time.
		m_isBackKey = false;
	}
	
	/// <summary>
	/// Stores the returned settings for the list shown now, switches the bag pane to SORT_FILTER
	/// and rebuilds it.
	/// </summary>
	private void ChangeSortFilter(ItemSortFilterWindow.SortFilterSettings settings)
	{
		if (isBagList) {
			// バッグカテゴリ設定
			m_bagSortFilterSettings = settings;
		}
		else {
			// 車庫カテゴリ設定
			m_garageSortFilterSettings = settings;
		}
		
		m_NowCategory = CATEGORY.SORT_FILTER;
		
		CreateCurrentItemList();		// 現在表示中アイテムリスト更新.
		UpdateBagPanel(m_BagBarScrollPanel.BarRoot.topIndex);
		m_BagBarScrollPanel.ScrollReset();
	}

	/// <summary>
	/// 経験値の多い順に並べる.
	/// </summary>
	private void SortUpgExp()
	{
		m_CurrentItemList.Sort((a, b) => {
			// Higher upgExp comes first; ties fall back to jpName in descending string order, so
			// for equal experience a name that sorts later comes first.
			int result = b.itemElement.upgExp.CompareTo(a.itemElement.upgExp);
			if (result == 0) {
				result = b.itemElement.jpName.CompareTo(a.itemElement.jpName);
			}
			return result;
		});
	}

	/// <summary>
	/// 強化に使用する素材ウィンドウに表示する情報を作成する.
	/// </summary>
	private void CreateCurrentItemList()
	{
		// 更新前の表示数.
		int prevCount = m_CurrentItemList.Count;

		// 表示リストクリア.
		m_CurrentItemList.Clear();
		EQUpgradeWindowManager manager = EQUpgradeWindowManager.inst;
		// Starts with the bag settings and is replaced below by the settings of the list actually
		// shown.
		ItemSortFilterWindow.SortFilterSettings settings = m_bagSortFilterSettings;

		// EQUpgradeWindowManagerから所持アイテムの一覧取得.
		List<InventoryListResponsePacket.Bag> existsItemList = new List<InventoryListResponsePacket.Bag>();

		// Bag items skip the upgrade target and anything in m_EquipAllItemList; garage items skip
		// only the target.
		if ( isBagList )
		{
			foreach ( InventoryListResponsePacket.Bag item in manager.bagList )
			{
				// 強化対象の品を除く
				if ( item.itemUniqueNo == manager.upgradeTargetItem.itemUniqueNo ) continue;

				// 装備中の品を除く
				if( manager.m_EquipAllItemList.FindIndex( check => check.itemUniqueNo == item.itemUniqueNo ) >= 0 ) continue;

				existsItemList.Add( item );
			}

			settings = m_bagSortFilterSettings;
		}
		else
		{
			foreach( InventoryListResponsePacket.Bag item in manager.warehouseList )
			{
				// 強化対象の品を除く
				if ( item.itemUniqueNo == manager.upgradeTargetItem.itemUniqueNo ) continue;

				existsItemList.Add( item );
			}
			
			settings = m_garageSortFilterSettings;
		}

		// The sort/filter path is taken only when the new filter is enabled and SORT_FILTER is
		// current; otherwise category filtering applies.
		bool isSortFilter = manager.IsUseNewFilterSort && m_NowCategory == CATEGORY.SORT_FILTER;
		ItemData itemData = GlobalResources.GLOBAL_RESOURCES.itemData;

		// 表示対象のみチェックして登録する.
		for ( int i = 0; i < existsItemList.Count; ++i )
		{
			InventoryListResponsePacket.Bag item = existsItemList[i];

			// 経験値を持たないアイテムは素材にできない.
			int upgExp = itemData.find( item.itemNo ).upgExp;
			// Each check here drops the item: equipped, no upgExp, locked, every unit already
			// selected, or monster_type above 0.
			if ( manager.m_EquipAllItemList.Contains( item ) ) continue;
			if ( upgExp == 0 ) continue;
			// ロック中のアイテム.
			if ( item.locked ) continue;
			// 全て素材に選択済み.
			int selectedCount = SellItem_GetCount( item.itemUniqueNo );
			// Only an exact match drops the item; a partly selected stack stays, with its count
			// reduced further down.
			if ( selectedCount == item.itemCount ) continue;
			if ( item.monster_type > 0 ) continue;

			ItemElement ie = itemData.find( item.itemNo );

			// カテゴリーの設定条件
			if ( !isSortFilter )
			{
				int? category = GetCategoryFromItemElementKind( (byte)ie.itemKind );
				// UNIQUE keeps only enhance-stone items; other categories keep items whose kind
				// maps to the current category, and ALL keeps every item.
				if ( m_NowCategory == CATEGORY.UNIQUE )
				{
					if ( !item.itemElement.isEnhanceStoneItem ) continue;
				}
				else if ( category != (int)m_NowCategory && m_NowCategory != CATEGORY.ALL )
				{
					continue;
				}
			}

			// 強化済み・拡張済みの装備は除く.
			if ( manager.isEQItemCheck )
			{
				// With isEQItemCheck set, weapons and armor must have Exp 0, inUpgradeCount
				// exactly 1, no element_no and no filled slot, and any item with arousal_count
				// above 0 is dropped.
				if ( ie.itemKind == (byte)ItemElementBase.NewItemKind.WEAPON )
				{
					ItemInfoWeaponResponsePacket weaponInfo = manager.m_WeaponUniqueDict[ item.itemUniqueNo ];
					if ( weaponInfo.Exp != 0 || weaponInfo.inUpgradeCount != 1 ) continue;

					bool hasOption = weaponInfo.element_no > 0;
					for ( int l = 0; l < weaponInfo.slot_item_no.Length; ++l ) {
						if ( weaponInfo.slot_item_no[l] > 0 ) hasOption = true;
					}
					if ( hasOption ) continue;
				}
				else if ( ie.itemKind == (byte)ItemElementBase.NewItemKind.ARMOR )
				{
					ItemInfoClothingResponsePacket clothingInfo = manager.m_ClothUniqueDict[ item.itemUniqueNo ];
					if ( clothingInfo.Exp != 0 || clothingInfo.inUpgradeCount != 1 ) continue;

					bool hasOption = clothingInfo.element_no > 0;
					for ( int pos = 0; pos < clothingInfo.slot_item_no.Length; ++pos ) {
						if ( clothingInfo.slot_item_no[pos] > 0 ) hasOption = true;
					}
					if ( hasOption ) continue;
				}

				// 覚醒済みの装備.
				if ( item.arousal_count.HasValue && item.arousal_count.Value > 0 ) continue;
			}

			// レアアイテムは除く.
			if ( manager.isRareItemCheck && ie.rare >= 3 ) continue;

			// 運営が設定したフィルター条件を適用する
			if ( isSortFilter && !settings.isEnableItemKindFilter( ie ) ) continue;

			// 素材に選択済みの個数を除く.
			item.itemCount -= selectedCount;
			// item is a copy of the struct, so subtracting the selected units changes only the
			// displayed entry and leaves the manager's lists alone; a stack of 10 with 4 selected
			// shows 6.
			m_CurrentItemList.Add( item );
		}

		if ( isSortFilter )
		{
			// 並べ替え/絞込みを行う.
			List<SortFilterUtil.SortItemInfo> sortList = new List<SortFilterUtil.SortItemInfo>();
			foreach ( InventoryListResponsePacket.Bag item in m_CurrentItemList ) {
				// Each entry goes to SortFilterUtil wrapped with its index and master data, and
				// the Bag itself is kept as metaData.
				sortList.Add( new SortFilterUtil.SortItemInfo( item.index, item.itemElement, item ) );
			}
			SortFilterUtil.ExecFilterSort( ref sortList, settings );
			m_CurrentItemList.Clear();
			foreach ( SortFilterUtil.SortItemInfo info in sortList ) {
				// Entries are unwrapped through a nullable cast; any metaData that is not a Bag is
				// dropped.
				InventoryListResponsePacket.Bag? bag = info.metaData as InventoryListResponsePacket.Bag?;
				if ( bag.HasValue ) {
					m_CurrentItemList.Add( bag.Value );
				}
			}

			// SORT mode re-sorts by experience afterwards; the other mode keeps the utility's
			// order and shows the filter summary on the pull-down's button label.
			if ( settings.SortMode == ItemSortFilterWindow.SortMode.SORT ) {
				// 経験値順にソートする.
				SortUpgExp ();
			} else {
				// フィルタ
				m_PullDownListButton.ButtonLabel.text = SortFilterUtil.GetCategoryLabelText(settings);
			}
		}
		else
		{
			// 経験値順にソートする.
			SortUpgExp ();
		}

		// An empty result shows the placeholder; the bar pool is resized only when the item count
		// changed, since a pool of the same size is rebound by the UpdateBagPanel call that
		// follows each rebuild.
		if ( m_CurrentItemList.Count <= 0 ) {
			// 表示するアイテムが無い.
			CreateNotExistBar ();
		} else if ( prevCount != m_CurrentItemList.Count ) {
			DestroyNotExistBar ();
			m_BagBarList.SetBarSpaceSize ("", m_CurrentItemList.Count);
		}
	}

	/// <summary>
	/// アイテム種別からカテゴリを取得する.
	/// </summary>
	/// <param name="_kind">アイテム種別.</param>
	/// <returns>カテゴリ.</returns>
	private int? GetCategoryFromItemElementKind( byte _kind )
	{
		// Linear search in array order; the first entry whose itemElemKind equals the kind wins,
		// so NONE yields ALL, and a kind with no entry yields null.
		for (int i = 0; i < m_CategoryConvert.Length; ++i) {
			if ((byte)m_CategoryConvert[i].itemElemKind == _kind) {
				return (int)m_CategoryConvert[i].category;
			}
		}
		return null;
	}

	/// <summary>
	/// 素材ウィンドウで選択されている個数を取得.
	/// </summary>
	/// <param name="_itemUniqueNo">ユニーク番号.</param>
	/// <returns>個数.</returns>
	private int SellItem_GetCount(long _itemUniqueNo)
	{
		// Returns the units of this unique item already on the material side, or 0 when it is not
		// selected.
		int idx = m_MaterialItemList.FindIndex( item => item.itemUniqueNo == _itemUniqueNo );
		if (idx < 0) return 0;
		InventoryListResponsePacket.Bag c = m_MaterialItemList[ idx ];

		return c.itemCount;
	}

	/// <summary>
	/// 計算.
	/// </summary>
	public void CalculateExpAndCost()
	{
		EQUpgradeWindowManager eqUpgradeManager = EQUpgradeWindowManager.inst;
		// Both totals restart at zero and are rebuilt from the material list on each call.
		sumExp = nonCorrectionMaterialExp = 0;
		ItemElement itemElementTemp = null;
		foreach (var material in m_MaterialItemList) {
			// materialExp starts as upgExp times units; nonCorrectionMaterialExp adds up the same
			// product without any bonus and feeds the cost.
			itemElementTemp = GlobalResources.GLOBAL_RESOURCES.itemData.find(material.itemNo);
			// 素材の経験値.
			int materialExp = itemElementTemp.upgExp * material.itemCount;
			// 消費コストのため補正なしの経験値の集計を行う.
			nonCorrectionMaterialExp += itemElementTemp.upgExp * material.itemCount;
			// The bonus applies only when the material has the same item number as the target and
			// matching kind and sub-kind.
			ItemElement targetElement = eqUpgradeManager.upgradeTargetItem.itemElement;
			// 装備の経験値を加算する条件(元の装備と一致しているか.メイン分類と一致しているか).
			if( (material.itemNo == eqUpgradeManager.upgradeTargetItem.itemNo)
				&& (itemElementTemp.itemKind == targetElement.itemKind)
				&& (itemElementTemp.itemsubKind == targetElement.itemsubKind)
			   )
			{
				if (itemElementTemp.itemKind == (byte)ItemElementBase.NewItemKind.WEAPON) {
					// 武器.
					ItemInfoWeaponResponsePacket weaponInfo = eqUpgradeManager.m_WeaponUniqueDict[material.itemUniqueNo];
					// Adds a third of the material's own stored Exp plus its level's cumulative
					// exp, then scales the whole by 1.25 for weapons; base 100, Exp 30 and level
					// exp 60 give 130, then floor(162.5) = 162.
					int levelExp = GlobalResources.GLOBAL_RESOURCES.itemLevelData.find(weaponInfo.inUpgradeCount).exp;
					materialExp += Mathf.FloorToInt((weaponInfo.Exp + levelExp) / 3f);
					materialExp = Mathf.FloorToInt(materialExp * 1.25f);
				} else if (itemElementTemp.itemKind == (byte)ItemElementBase.NewItemKind.ARMOR) {
					// 服.
					ItemInfoClothingResponsePacket clothingInfo = eqUpgradeManager.m_ClothUniqueDict[material.itemUniqueNo];
					int levelExp = GlobalResources.GLOBAL_RESOURCES.itemLevelData.find(clothingInfo.inUpgradeCount).exp;
					materialExp += Mathf.FloorToInt((clothingInfo.Exp + levelExp) / 3f);
					// Armor uses the same steps with a factor of 1.5; the same inputs give
					// floor(195) = 195.
					materialExp = Mathf.FloorToInt(materialExp * 1.5f);
				}
			}

			// sumExp is the bonus-adjusted total that drives the level display and CalcExpToNext.
			sumExp += materialExp;
		}

		// EquipUpgrade.
		UpdateEQUpgradeDispBarExp(sumExp);

		// 消費コストの計算.
		sumPrice = eqUpgradeManager.PriceCalc(nonCorrectionMaterialExp);

		// 次のレベルまでの経験値.
		nextLvExp = CalcExpToNext(
			eqUpgradeManager.upgradeTargetItem.itemNo,
			eqUpgradeManager.upgradeTargetItem.arousal_count.HasValue ? eqUpgradeManager.upgradeTargetItem.arousal_count.Value : (byte)0 );

		// 残量表示.
		m_ExpLabel.text = string.Format (StringTable.GetStringTable (StringTable.TableData.TEXT_1625), CommonUtil.GetTextOfMoneyAmount(nextLvExp, false));
		
		// 所持金が 消費コストよりも多いか確認.
		if (sumPrice > eqUpgradeManager.HaveMoney)
		{
			// The cost turns red when it is more than the money held, with the white tag added
			// after the number.
			m_CostLabel.text = RED_COLOR + CommonUtil.GetTextOfMoneyAmount(sumPrice, false) + "" + WHITE_COLOR;
		}
		else
		{
			m_CostLabel.text = WHITE_COLOR + CommonUtil.GetTextOfMoneyAmount(sumPrice, false) + "";
		}
	}

	/// <summary>
	/// 威力値と経験値を更新する.
	/// </summary>
	private void UpdateEQUpgradeDispBarExp(long UpgradeExp)
	{
		// Updates the display bar for the pending experience and derives isLvMax from the level it
		// reports. The callback records the reached level, sets compareLv to the level after it
		// and keeps the experience into that level as attachedExp; if it does not run during the
		// call, upgradeLv stays 0.
		EQUpgradeWindowManager eqUpgradeManager = EQUpgradeWindowManager.inst;
		int upgradeLv = 0;

		eqUpgradeManager.SetUpgradeItemInfoDispBar (
			m_DispBar,
			(int)UpgradeExp,
			( lv, exp ) => 
			{
				upgradeLv = compareLv = lv;
				compareLv++;
				attachedExp = exp;
			}
		);

		InventoryListResponsePacket.Bag upgradeTargetItem = eqUpgradeManager.upgradeTargetItem;
		// 最大レベル以下ならば強化可能.
		if( upgradeTargetItem.itemElement.upgMaxLv > upgradeLv )
		{
			// Below upgMaxLv more material can still be added.
			isLvMax = false;
		}
		else if ( !upgradeTargetItem.itemElement.isAstra )
		{
			// At upgMaxLv an item without isAstra is capped.
			isLvMax = true;
		}
		else
		{
			// 最大レベル到達後も経験値を蓄積できる場合.
			ItemAstraStockExpElement ase
				= GlobalResources.GLOBAL_RESOURCES.itemAstraStockExpData.Find(upgradeTargetItem.itemElement.itemLv);
			if ( baseLv == upgradeTargetItem.itemElement.upgMaxLv )
			{
				// An isAstra item that started at upgMaxLv is capped only once exp_max minus the
				// stored and pending experience reaches 0 or less, the same expression
				// CalcExpToNext floors.
				isLvMax = ase.exp_max - m_DispBar.Exp - sumExp <= 0;
			}
			else
			{
				ItemLevelElement nowLv = GlobalResources.GLOBAL_RESOURCES.itemLevelData.find(baseLv);
				ItemLevelElement maxLv = GlobalResources.GLOBAL_RESOURCES.itemLevelData.find(upgradeTargetItem.itemElement.upgMaxLv);
				int diffLvToNow = Mathf.Max (maxLv.exp - maxLv.needExp - nowLv.exp, 0);
				// When the item started below the cap, the surplus beyond reaching upgMaxLv is
				// measured against exp_max, as in CalcExpToNext.
				isLvMax = ase.exp_max - (sumExp - diffLvToNow - (maxLv.needExp - m_DispBar.Exp)) <= 0;
			}
		}
	}
	#endregion private method


	#region focus
	/// <summary>
	/// フォーカス用オブジェクトセット.
	/// </summary>
	private void SetFocus()
	{
		// Two-dimensional focus over every focus object of this window; both bar lists get move
		// actions bound to it.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus (GetFocusObjList ().ToArray(), UIFocusableComponent.OperationMode.TWO_DIMENSION, this.gameObject);
		m_BagBarList.SetFocusMoveAction (m_FocusCom);
		m_MaterialBarList.SetFocusMoveAction (m_FocusCom);
	}

	/// <summary>
	/// フォーカス用オブジェクトを更新する.
	/// </summary>
	private void UpdateFocus()
	{
		m_FocusCom.SetParts (GetFocusObjList(), true);
		// Both bar lists link their bars to the bag button and the OK button, and the item links
		// are then reset.
		m_BagBarList.SetFocusLink (m_FocusCom, m_BagButtonLabel.transform.parent.gameObject, m_OKButton.gameObject);
		m_MaterialBarList.SetFocusLink (m_FocusCom, m_BagButtonLabel.transform.parent.gameObject, m_OKButton.gameObject);
		m_FocusCom.ResetItemLinkElem ();
	}

	/// <summary>
	/// フォーカス用アイテム群作成.
	/// </summary>
	/// <returns>フォーカス用アイテム群.</returns>
	private List<GameObject> GetFocusObjList()
	{
		// Order: bag bars, material bars, OK button, back button, pull-down parts, bag button,
		// equipment info button.
		List<GameObject> focusObjs = new List<GameObject>();
		focusObjs.AddRange (m_BagBarList.GetFocusList ());
		focusObjs.AddRange (m_MaterialBarList.GetFocusList ());
		focusObjs.Add (m_OKButton.gameObject);
		focusObjs.Add (m_BackButtonLabel.transform.parent.gameObject);
		focusObjs.AddRange (m_PullDownListButton.GetFocusObjList ());
		focusObjs.Add (m_BagButtonLabel.transform.parent.gameObject);
		focusObjs.Add (m_EquipInfoButtonLabel.transform.parent.gameObject);

		return focusObjs;
	}
	#endregion focus
}
