/*
 * Lists the inventory items that can be attached, sorted into categories and shown ten rows per
 * page; the player picks one, and the choice is reported through a callback before the window
 * destroys itself. Create instantiates the prefab and Init stores the callbacks. Awake builds the
 * label tables, the pool of bars and the detail window, and Start sets up the pulldowns and focus
 * and then runs the Init coroutine. That coroutine fetches the inventory and equipment over the
 * network, filters the items into per-category lists, waits for weapon and cloth details and draws
 * the first page. m_SelectedList is the list that both the page control and UpdateBar read.
 * Category, sort and filter changes replace or reorder it and then return to page 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttachItemSelectBagWindow : UiPanelControl
{
	//見出し2箇所
	[SerializeField]
	private UILabel m_TitleLabel;	//題名

	[SerializeField]
	private UILabel m_CloseButtonLabel;	//閉じるラベル

	//所持重量
	[SerializeField]
	private UILabel m_WeightLabel;		//重量ラベル
	[SerializeField]
	private UILabel m_WeightTextLabel;	//ラベル
	[SerializeField]
	private UILabel m_FrameLabel;
	[SerializeField]
	private UILabel m_FrameTextLabel;



	[SerializeField]
	private UILabel m_CategoryTextLabel;//カテゴリラベル
	[SerializeField]
	private UILabel m_SortTextLabel;	//パーツ並び替え

	[SerializeField]
	private BarPageControl m_BarPageCtrl;	//アイテム一覧のページコントロール

	[SerializeField]
	private ScrollBarPanel_lambda m_ScrollBarPanel;	//バーを格納するスクロールパネル

	/// <summary>
	/// Sets both the size of the bar pool and the page size, so page 3 starts at list index (3 - 1)
	/// * 10 = 20.
	/// </summary>
	private readonly int MAX_BAR_COUNT = 10;

	/// <summary>
	/// The same bars are reused for every page; UpdateBar only changes their contents and
	/// visibility.
	/// </summary>
	private List<AttachItemBar> m_BarList;	//一個のバーのリスト。スクロールパネルが消さないので、ここで管理。
	private GameObject m_BarPrefab;			//バープレハブ

	/// <summary>
	/// Awake creates one list for each value from ALL up to, but not including, MAX, so indexing
	/// m_ItemDic by any shown kind always finds a list.
	/// </summary>
	private enum ItemKind : int	//表示index
	{
		ALL = 0,	//全種
		USE,		//消耗品
		WEAPON,		//武器
		CLOTH,		//服
		COLLECT,	//コレクション

		AVA_WEAPON,	//アバター武器
		AVA_CLOTH,	//アバター服

		/// <summary>
		/// Init gives this kind only the blank row. Its own contents come from CreateFilterList,
		/// and only when the new filter is enabled.
		/// </summary>
		SORT_FILTER,//並び替え・絞り込み

		MAX,
	}

	/// <summary>
	/// After Init, each list holds exactly one blank Bag at index 0, followed by its items. ALL
	/// gets every attachable item, and each other kind gets the subset that matches its item kind.
	/// </summary>
	private CompactDictionary<ItemKind, List<InventoryListResponsePacket.Bag>> m_ItemDic;	//各カテゴリのアイテム配列

	private AttachItemBar m_SelectBar;		//押されたバー

	[SerializeField]
	private PullDownListButton m_PullDownButton;	//仕分け用。「弾」とか「銃」とか「服」とか

	/// <summary>
	/// Starts at ALL, the enum default of 0, so the first Init shows the ALL list.
	/// </summary>
	private ItemKind m_NowDispKind;
	private CompactDictionary<ItemKind, string> m_CatNameDic;

	[SerializeField]
	private PullDownListButton m_SortPullDownButton;	//並び替え用

	private SortFilterUtil.SortKind m_NowSortKind;
	private CompactDictionary<string, SortFilterUtil.SortKind> m_SortNameDic;

	/// <summary>
	/// Both maps are keyed by item unique number and filled by coroutines that Init starts.
	/// UpdateBar indexes them directly, so an entry must exist for every listed GUN item and for
	/// every CLOATH item that is not a PROTECTOR.
	/// </summary>
	private CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos> m_WeaponUniqueInfoList;	//武器情報リスト。
	private CompactDictionary<long, CommonUtilBase.ClothUniqueInfos> m_ClothUniqueInfoList;	//服情報リスト。

	private EquipListResponsePacket m_EQListPacket;

	/// <summary>
	/// Also overwritten by ClickBar, so it holds the current choice rather than only the initial
	/// one.
	/// </summary>
	private InventoryListResponsePacket.Bag? m_SelectItem;	//すでに選択されているアイテム
	private InventoryListResponsePacket.Bag[] m_SelectItems;	//すでに選択されている複数アイテム
	private bool m_IsPremium;								// プレミアム

	/// <summary>
	/// Set only by the multi-slot Init, from the preselected item's isTrade. AttachSelect compares
	/// it with the final choice to decide how the ticket count changes.
	/// </summary>
	private bool m_IsBaseItemPremium;	//プレミアムアイテムかどうか
	private int? m_PremiumTicketItemNo;

	private UIFocusableComponent m_FocusCom;

	private AttachItemSelectDetailWindow m_AttachDetail;	//詳細ウィンドウ


	/// <summary>
	/// Receives the button result, the chosen Bag (null when detaching or cancelling) and a
	/// selection number. BTN2 is sent from AttachSelect and BTN3 from the back paths.
	/// </summary>
	private Action<GameConstants.WindowResult, InventoryListResponsePacket.Bag?, int> m_Result;
	/// <summary>
	/// Only the multi-slot Create sets this. When it is null, AttachSelect reports no ticket
	/// change.
	/// </summary>
	private Action<int> m_UsePreTicket;

	//ここからが新しいフィルタ処理
	private bool m_useNewFilterSort = false;
	/// <summary>
	/// Loaded in Awake and replaced each time the filter window returns new settings.
	/// </summary>
	private ItemSortFilterWindow.SortFilterSettings m_sortFilterSettings;
	/// <summary>
	/// After Init or ChangeCategory, this refers to a list inside m_ItemDic and is not a copy, so
	/// changes made to it in place also affect that category. CreateFilterList assigns a fresh list
	/// instead.
	/// </summary>
	private List<InventoryListResponsePacket.Bag> m_SelectedList;	//ページに表示するアイテム一覧、これをバーに表示する

	/// <summary>
	/// Single-slot variant: no ticket callback and no other-slot items, and m_IsPremium stays
	/// false, so only tradable items are listed.
	/// </summary>
	public static AttachItemSelectBagWindow Create(
		Action<GameConstants.WindowResult/*ボタン番号*/, InventoryListResponsePacket.Bag?, int> res,
		InventoryListResponsePacket.Bag? selectItem/*すでに選択されているアイテム*/)
	{
		AttachItemSelectBagWindow ret =
			CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "AttachItemSelectBagWindow").GetComponent<AttachItemSelectBagWindow>();
		// Init runs right after instantiation and before Start, so the callbacks and preselection
		// are in place before the data coroutine reads them.
		ret.Init(res, selectItem);
		return ret;
	}

	/// <summary>
	/// Multi-slot variant built from a different prefab. selectItems are the items already picked
	/// in other slots, and Init leaves them out of every list.
	/// </summary>
	public static AttachItemSelectBagWindow Create(
		Action<GameConstants.WindowResult/*ボタン番号*/, InventoryListResponsePacket.Bag?, int> res,
		Action<int> use, InventoryListResponsePacket.Bag? selectItem/*すでに選択されているアイテム*/,
   		InventoryListResponsePacket.Bag[] selectItems, bool isPremium)
	{
		AttachItemSelectBagWindow ret =
			CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "AttachItemSelectMultiBagWindow").GetComponent<AttachItemSelectBagWindow>();
		ret.Init(res, use, selectItem, selectItems, isPremium);
		return ret;
	}

	private void Init(
		Action<GameConstants.WindowResult/*ボタン番号*/, InventoryListResponsePacket.Bag?, int> res,
		InventoryListResponsePacket.Bag? selectItem/*すでに選択されているアイテム*/)
	{
		m_Result = res;
		m_SelectItem = selectItem;
		m_SelectItems = null;
	}

	private void Init(
		Action<GameConstants.WindowResult/*ボタン番号*/, InventoryListResponsePacket.Bag?, int> res,
		Action<int> use, InventoryListResponsePacket.Bag? selectItem/*すでに選択されているアイテム*/, 
        InventoryListResponsePacket.Bag[] selectItems, bool isPremium)
	{
		m_Result = res;
		m_UsePreTicket = use;
		m_SelectItem = selectItem;
		m_SelectItems = selectItems;
		m_IsPremium = isPremium;

		// Without a preselection, m_IsBaseItemPremium stays false.
		if (m_SelectItem.HasValue) {
			ItemElement info = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_SelectItem.Value.itemNo);
			m_IsBaseItemPremium = info.isTrade == 1;
		}
	}

	protected override void Awake()
	{
		base.Awake();	//UiPanelControlのAwake。これ呼ばないとbuttonArrayがうまく動かず閉じられなくなる

		m_CatNameDic = new CompactDictionary<ItemKind, string>();
		m_CatNameDic.Add(ItemKind.ALL, StringTable.GetStringTable(199));
		m_CatNameDic.Add(ItemKind.USE, StringTable.GetStringTable(200));
		m_CatNameDic.Add(ItemKind.WEAPON, StringTable.GetStringTable(201));
		m_CatNameDic.Add(ItemKind.CLOTH, StringTable.GetStringTable(202));
		m_CatNameDic.Add(ItemKind.COLLECT, StringTable.GetStringTable(205));
		m_CatNameDic.Add(ItemKind.AVA_WEAPON, StringTable.GetStringTable(203));
		m_CatNameDic.Add(ItemKind.AVA_CLOTH, StringTable.GetStringTable(204));

		m_sortFilterSettings = SortFilterUtil.LoadItemSortFilterSettings(SortFilterUtil.ItemSortFilterUI.None);
		m_CatNameDic.Add(ItemKind.SORT_FILTER, StringTable.GetStringTable(4589));

		m_SortNameDic = new CompactDictionary<string, SortFilterUtil.SortKind>();
		m_SortNameDic.Add(StringTable.GetStringTable(4597), SortFilterUtil.SortKind.ALPHABET_ASC);
		m_SortNameDic.Add(StringTable.GetStringTable(4596), SortFilterUtil.SortKind.CATEGORY);
		m_SortNameDic.Add(StringTable.GetStringTable(4595), SortFilterUtil.SortKind.OLDER);

		m_ItemDic = new CompactDictionary<ItemKind, List<InventoryListResponsePacket.Bag>>();
		// This flag decides whether the SORT_FILTER entry opens the filter window and whether the
		// same category can be picked twice in a row.
		m_useNewFilterSort = SortFilterUtil.IsEnableUseNewFilterSort(GameConstants.USE_NEW_SORT_FILTER_MAIL_APPEND);

		for (ItemKind i = ItemKind.ALL; i < ItemKind.MAX; i++) {	//配列初期化
			m_ItemDic.Add(i, new List<InventoryListResponsePacket.Bag>());
		}

		m_SelectedList = new List<InventoryListResponsePacket.Bag>();

		m_BarList = new List<AttachItemBar>();
		// Must be loaded before CreateBar runs below, because every bar is instantiated from this
		// prefab.
		m_BarPrefab = (GameObject)Resources.Load(GameConstants.RESOUCE_PREFAB_PATH+"AttachItemSelectBar");

		m_PremiumTicketItemNo = null;
		ConstElement constEle = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.PREMIUM_TICKET_ITEM_NO);
		if (constEle != null) {
			// Takes the first value of the constant entry; int.Parse throws if that text is not an
			// integer.
			m_PremiumTicketItemNo = int.Parse(constEle.value[0]);
		}

		m_WeaponUniqueInfoList = new CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos>();
		m_ClothUniqueInfoList = new CompactDictionary<long, CommonUtilBase.ClothUniqueInfos>();
		m_CategoryTextLabel.text = StringTable.GetStringTable(1897);
		m_TitleLabel.text = StringTable.GetStringTable(800);
		m_WeightTextLabel.text = StringTable.GetStringTable(196);
		m_FrameTextLabel.text = StringTable.GetStringTable(197);
		m_CloseButtonLabel.text = StringTable.GetStringTable(0);
		m_SortTextLabel.text		= StringTable.GetStringTable(213);

		// The detail window is a separate object, so each close path destroys it explicitly along
		// with this window.
		m_AttachDetail = AttachItemSelectDetailWindow.Create(this);

		// Called once here; later pages reuse these bars.
		CreateBar();	//最初だけ作っとく

		// UpdateBar reads NowPage itself, so the page argument is not used.
		m_BarPageCtrl.UpdateFunc = (int page) => {
			UpdateBar();
		};

		m_ScrollBarPanel.BarClickFunc = (GameObject bar) => {
			ClickBar(bar);
		};
	}

	/// <summary>
	/// The pulldowns and focus are set up before data arrives. The focus list can already include
	/// the bars, because Awake created them.
	/// </summary>
	IEnumerator Start()
	{
		InitPullDownButton();
		SetFocus();
		yield return StartCoroutine(Init());
	}

	//カテゴリーと表示順のプルダウンを初期化
	private void InitPullDownButton()
	{
		InitCategoryPullDownButton();
		InitSortPullDownButton();
	}

	//仕分けプルダウン
	private void InitCategoryPullDownButton()
	{
		List<string> categoryStrs = new List<string>();
		foreach (string str in m_CatNameDic.Values) {
			categoryStrs.Add(str);
		}
		//文字列リストを渡してプルダウン作る
		if (m_PullDownButton != null) {
			// The pulldown hands back the chosen label text, which OnSelectCategory maps back to a
			// kind.
			m_PullDownButton.Init(categoryStrs, OnSelectCategory);

			//同じカテゴリを連続してタップできるようにする
			m_PullDownButton.PermitSameSelect = m_useNewFilterSort;
		}
	}

	//仕分けプルダウンで選ばれたとき
	private void OnSelectCategory(string str)
	{
		// Reverse lookup by label text. An unmatched label falls back to ALL, and if two kinds
		// share a label the first one found wins.
		ItemKind selectKind = ItemKind.ALL;
		foreach (KeyValuePair<ItemKind, string> pair in m_CatNameDic.GetEnumerable()) {
			if (pair.Value == str) {
				selectKind = pair.Key;
				break;
			}
		}

		// Bypasses ChangeCategory, so the same-kind check there does not block reopening the
		// filter window, and the list is rebuilt only after the window returns.
		if (m_useNewFilterSort == true && selectKind == ItemKind.SORT_FILTER)
		{
			m_NowDispKind = selectKind;
			SortFilterClick();
		}
		else
		{
			ChangeCategory(selectKind);
		}
	}

	//並び順プルダウン
	private void InitSortPullDownButton()
	{
		List<string> sortStrings = new List<string>();
		foreach (string str in m_SortNameDic.Keys) {
			sortStrings.Add(str);
		}

		m_SortPullDownButton.Init(sortStrings, (string str)=> {
			// An unknown label falls back to OLDER.
			ChangeSortKind(m_SortNameDic.ContainsKey(str) ? m_SortNameDic[str] : SortFilterUtil.SortKind.OLDER);
		});
		m_SortPullDownButton.PermitSameSelect = false;
		// Init itself applies no sort, so the lists keep inventory order until a sort or category
		// change calls ExecSortItem.
		m_NowSortKind = SortFilterUtil.SortKind.OLDER;
	}

	//リスト取得時に呼ぶ。全部から削除
	private void AllListClear()
	{
		// Clears the lists and both info maps so that the public Init coroutine can run again
		// without doubling entries.
		foreach (List<InventoryListResponsePacket.Bag> categoryItems in m_ItemDic.Values) {
			categoryItems.Clear();
		}
		m_WeaponUniqueInfoList.Clear();	//情報リストも消す
		m_ClothUniqueInfoList.Clear();
	}

	// Coroutine start
	public IEnumerator Init()
	{
		//フレーム数、所持重量ネットから取る
		int allWeight = 0;
		// Counts the detail fetches started below; the wait loop after the item loop exits once
		// both maps together hold this many entries.
		int barCount = 0;	//情報を取りに行った数
		AllListClear();
		// Hidden while loading; UpdateBar turns it back on.
		m_AttachDetail.gameObject.SetActive(false);	//読み込み中は詳細を隠す

		// Starts empty, so the item loop does nothing if the inventory callback never assigns
		// data.
		InventoryListResponsePacket.Bag[] bags = new InventoryListResponsePacket.Bag[0];

		Action<InventoryListResponsePacket> InvCallback = (inventory) => {
			bags = inventory.inBag;
			// Shows the bag item count and the frame count, joined by a table string.
			m_FrameLabel.text = inventory.inBagItemCount + StringTable.GetStringTable(3204550023u) + inventory.inBagFrameCount;
		};

		yield return CommonApi.GetInventoryItemListStart(InvCallback);	//通信完了を待つ

		//装備情報もネットから取る
		CommonUtilBase.CreateConnectDialog();

		Action<EquipListResponsePacket> EqCallback = (equipList) => {
			m_EQListPacket = equipList;
		};

		yield return NetManager.inst.ExchangePacket(EqCallback, new EquipListRequestPacket());	//通信完了を待つ

		CommonUtilBase.DeleteConnectDialog();
		//通信終わりは削除が丁寧やね

		//各カテゴリの先頭に空欄を入れる。選ぶと添付を外す
		foreach (List<InventoryListResponsePacket.Bag> categoryItems in m_ItemDic.Values) {
			// The blank row is added after clearing and before any item, so it always stays first.
			// Clicking it detaches the current item.
			categoryItems.Add(new InventoryListResponsePacket.Bag());
		}

		//アイテム分ける
		for (int i = 0; i < bags.Length; i++)
		{
			//プレミアムチケットは除く
			if (StreetStallManager.inst != null)
			{
				// The ticket item is only excluded while StreetStallManager exists.
				int? preTicketItemNo = StreetStallManager.inst.PremiumTicketItemNo;
				if (preTicketItemNo.HasValue && preTicketItemNo.Value == bags[i].itemNo) { continue; }
			}

			//データベースからItemElement情報を取得
			ItemElement ie = GlobalResources.GLOBAL_RESOURCES.itemData.find(bags[i].itemNo);
			// Items missing from the item data are skipped entirely and add no weight.
			if (ie == null) { continue; }

			// Weight covers every known item, including ones not listed later. An item of weight 3
			// with count 4 adds 12.
			allWeight += ie.weight * bags[i].itemCount;
			bags[i].itemElement = ie;
			// A 1-based position in the server array, so skipped entries leave gaps.
			// CreateFilterList passes it on as the sort index.
			bags[i].index = i + 1;

			//添付できるものだけ表示する
			long uniqueNo = bags[i].itemUniqueNo;
			// An item is attachable only if mail attachment is allowed, tradeState is not 2,
			// monster_type is at most 0, there is no positive arousal count, it is unlocked, and
			// it appears in neither the equipped list nor the avatar list.
			bool isAttach = bags[i].enable_mail_attach
			                && bags[i].tradeState != 2	// 期間限定
			                && bags[i].monster_type <= 0
			                && !(bags[i].arousal_count.HasValue && bags[i].arousal_count.Value > 0)
			                && bags[i].locked == false
			                && Array.FindIndex(m_EQListPacket.inEquipItemList, (long id) => { return (uniqueNo == id); }) < 0
			                && Array.FindIndex(m_EQListPacket.avatarItemList, (long id) => { return (uniqueNo == id); }) < 0;

			// Without premium, the item also needs a tradeState of at most 1 and isTradeMaster.
			if (isAttach && m_IsPremium == false)
			{
				//プレミアムでなければ取引できるものだけ
				isAttach = bags[i].tradeState <= 1 && ie.isTradeMaster;
			}

			// Matching is by unique number, so the same item cannot fill two slots.
			if (isAttach && m_SelectItems != null)
			{
				//ほかの枠で選ばれているものは除く
				foreach (InventoryListResponsePacket.Bag bag in m_SelectItems)
				{
					if (bag.itemUniqueNo == uniqueNo)
					{
						isAttach = false;
						break;
					}
				}
			}

			if (isAttach == false) { continue; }

			// Item kinds not handled by the switch appear only under ALL.
			m_ItemDic[ItemKind.ALL].Add(bags[i]);
			switch ((ItemElementBase.NewItemKind)ie.itemKind)
			{
				case ItemElementBase.NewItemKind.GUN:
					m_ItemDic[ItemKind.WEAPON].Add(bags[i]);
					break;
				case ItemElementBase.NewItemKind.CLOATH:
					m_ItemDic[ItemKind.CLOTH].Add(bags[i]);
					break;
				case ItemElementBase.NewItemKind.AVATER_WEAPON:
					m_ItemDic[ItemKind.AVA_WEAPON].Add(bags[i]);
					break;
				case ItemElementBase.NewItemKind.UTILITY:
					m_ItemDic[ItemKind.USE].Add(bags[i]);
					break;
				case ItemElementBase.NewItemKind.COLLECT:
					m_ItemDic[ItemKind.COLLECT].Add(bags[i]);
					break;
				case ItemElementBase.NewItemKind.AVATER_CLOATH:
					m_ItemDic[ItemKind.AVA_CLOTH].Add(bags[i]);
					break;
			}

			//	武器と服の情報を取る
			if (ie.itemKind == (int)ItemElementBase.NewItemKind.GUN)
			{
				// Each fetch runs as its own coroutine, and its callback adds the result under the
				// packet's unique number. Cloth is fetched for every CLOATH item, protectors
				// included.
				StartCoroutine(CommonUtil.GetWeaponUniqueInfo(bags[i], (CommonUtilBase.WeaponUniqueInfos weapon) => {
					m_WeaponUniqueInfoList.Add(weapon.wepPacket.inUniqueNo, weapon);
				}));
				barCount++;
			}
			else if (ie.itemKind == (int)ItemElementBase.NewItemKind.CLOATH)
			{
				StartCoroutine(CommonUtil.GetClothUniqueInfo(bags[i], (CommonUtilBase.ClothUniqueInfos cloth) => {
					m_ClothUniqueInfoList.Add(cloth.clothPacket.inUniqueNo, cloth);
				}));
				barCount++;
			}
		}

		// Checks once per frame; the loop only exits after every started fetch has stored its
		// entry.
		while (m_WeaponUniqueInfoList.Count + m_ClothUniqueInfoList.Count < barCount)	//リスト完成してないなら終了待つ
		{
			yield return null;
		}

		m_WeightLabel.GetComponent<UILabel>().text = allWeight + StringTable.GetStringTable(1026807145u) + PlayerController.inst.playerStatus.maxWeight;

		// Restores the category shown before a rerun; on the first run this is ALL.
		m_SelectedList = m_ItemDic[m_NowDispKind];
		if (m_useNewFilterSort)
		{
			// In filter mode, the category list would hold only the blank row, so the filtered
			// list is rebuilt and the button label restored.
			if (m_NowDispKind == ItemKind.SORT_FILTER)
			{
				CreateFilterList();
				m_PullDownButton.ButtonLabel.text = SortFilterUtil.GetCategoryLabelText(m_sortFilterSettings);
			}
		}

		//ページコントロールに和えてバー数
		m_BarPageCtrl.CalcMaxPage(m_SelectedList.Count, MAX_BAR_COUNT);
		// When nothing was preselected, UpdateBar selects the first real row. That is why the off
		// mode below applies only when that page has no real item.
		UpdateBar();

		if (m_SelectItem.HasValue)
		{
			m_AttachDetail.SetInfo(m_SelectItem.Value);
		}
		else
		{
			m_AttachDetail.SetOffMode();
		}
	}

	//バー作る。アイテム取得部分からコルーチンで呼ばれる
	private void CreateBar()
	{
		// Builds MAX_BAR_COUNT hidden bars once. Each bar gets a drag component, so dragging on a
		// bar scrolls the panel.
		AttachItemBar tmp;
		for (int i = 0; i < MAX_BAR_COUNT; i++) 
		{
			//プレハブからインスタンス生成
			tmp = ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<AttachItemBar>();
			tmp.gameObject.SetActive(false);

			m_BarList.Add(tmp);
			m_ScrollBarPanel.AddBar(tmp.gameObject);
			//ドラック操作用スクリプトを追加
			UIDragPanelContents con = tmp.gameObject.AddComponent<UIDragPanelContents>();
			con.draggablePanel = m_ScrollBarPanel.draggablePanel;
		}
		// The bars are laid out in a grid only once, here; later visibility changes do not call
		// Reposition.
		m_ScrollBarPanel.BarRoot.Reposition();	//グリッドなので、ここで整列してもらう
	}

	//現在のリストに合わせてバー更新。バーの見た目、option値セットとか何まで全部初期化するメソッド
	private void UpdateBar()
	{
		//詳細ウィンドウが隠れていたら戻す
		if (m_AttachDetail.gameObject.activeInHierarchy == false)
		{
			m_AttachDetail.gameObject.SetActive(true);
		}

		// Page 2 gives 10, covering list indices 10 to 19.
		int start_idx = (m_BarPageCtrl.NowPage - 1) * MAX_BAR_COUNT;

		int i;	//バーインデックス、ループカウンタ

		bool isEquip;		//装備しているか
		bool isAvatarItem;	//アイテムを装備しているか
		bool isShortCut;	//ショートカット中かどうか

		for (i = 0; i < MAX_BAR_COUNT; i++)
		{
			
			int list_idx = start_idx + i;

			// Rows past the end of the list are hidden.
			if (list_idx >= m_SelectedList.Count)	//要素外なら中身空
			{
				// Reached only when the list is completely empty. A single disabled bar is shown,
				// and the detail window is hidden.
				if (list_idx == 0)	//一つもなければ先頭だけ選べない状態で出す
				{
					m_BarList[i].gameObject.SetActive(true);
					m_BarList[i].SetOffMode();
					m_AttachDetail.gameObject.SetActive(false);
				}
				else
				{
					m_BarList[i].gameObject.SetActive(false);
				}
				continue;
			}

			m_BarList[i].gameObject.SetActive(true);

			ItemElement ie = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_SelectedList[list_idx].itemNo);

			//バーの情報セット
			m_BarList[i].SetBag(m_SelectedList[list_idx]);

			// Rows whose item lookup is null stop here, so the selection step below never runs for
			// them.
			if (ie == null) { continue; }	//空欄

			m_BarList[i].SetLabel(ie.jpName, string.Empty);

			// Cleared on every pass because bars keep their marks from earlier pages.
			m_BarList[i].SetRegisterMark(false, false, new Color32(255, 0, 0, 255),  new Color32(0, 0, 0, 255));

			if (ie.itemKind == (int)ItemElementBase.NewItemKind.GUN || ie.itemKind == (int)ItemElementBase.NewItemKind.CLOATH)	//武器・服
			{
				// The equip mark takes precedence; the shortcut mark is shown only when the item
				// is not equipped.
				isEquip = Array.FindIndex(m_EQListPacket.inEquipItemList, (long id) =>{return (m_SelectedList[list_idx].itemUniqueNo == id);}) >= 0;
				isShortCut = ie.isShortCut > 0 && ShortCutManager.m_inst.myCharaShortcut.IsShortCut(m_SelectedList[list_idx].itemUniqueNo);

				//装備しているか
				if (isEquip)
				{
					m_BarList[i].SetEquipMark(isEquip, Module.gwo<string>(3088148882u), new Color32(255, 0, 0, 255), new Color32(0 , 0, 0, 255));
				}
				else	//ショートカット登録してるか
				{
					m_BarList[i].SetEquipMark(isShortCut, Module.gwo<string>(3619003264u), new Color32(0, 200, 255, 255), new Color32(0 , 0, 255, 255));
				}

				// A CLOATH item with subkind PROTECTOR gets neither weapon nor armor info.
				if (ie.itemKind == (int)ItemElementBase.NewItemKind.GUN)	//武器なら
				{
					// Indexes the map directly; the entry exists because Init waited for every
					// fetch.
					m_BarList[i].SetWeaponInfo(m_WeaponUniqueInfoList[m_SelectedList[list_idx].itemUniqueNo]);
				}
				else if (ie.itemsubKind != (int)ItemElement.ItemSubKind.PROTECTOR)	//服なら
				{
					m_BarList[i].SetArmorInfo(m_ClothUniqueInfoList[m_SelectedList[list_idx].itemUniqueNo]);
				}
			}
			else if (ie.itemKind == (int)ItemElementBase.NewItemKind.AVATER_WEAPON || ie.itemKind == (int)ItemElementBase.NewItemKind.AVATER_CLOATH)
			{
				//アバター装備してるか
				isAvatarItem = Array.FindIndex(m_EQListPacket.avatarItemList, (long id) =>{return (m_SelectedList[list_idx].itemUniqueNo == id);}) >= 0;
				m_BarList[i].SetEquipMark(isAvatarItem, Module.gwm<string>(3009208068u), new Color32(255, 0, 0, 255),  new Color32(0, 0, 0, 255));
			}
			else if (ie.itemKind == (int)ItemElementBase.NewItemKind.UTILITY && ie.isShortCut > 0)
			{
				//ショートカット登録してるか
				isShortCut = ShortCutManager.m_inst.myCharaShortcut.IsShortCut(m_SelectedList[list_idx].itemUniqueNo);
				m_BarList[i].SetEquipMark(isShortCut, Module.gwp<string>(2329195885u), new Color32(0, 200, 255, 255), new Color32(0 , 0, 255, 255));
			}
			else
			{
				// Resets the mark for the remaining kinds, since the bar may have shown one
				// before.
				m_BarList[i].SetEquipMark(false, string.Empty, Color.white, Color.white);
			}

			// 選択中かどうか。選択がなければ最初のアイテムを選ぶ
			if (m_SelectItem.HasValue == false || m_SelectItem.Value.itemUniqueNo == m_SelectedList[list_idx].itemUniqueNo)
			{
				// With no selection, the first real row becomes selected, and later rows then
				// compare against it.
				ClickBar(m_BarList[i].gameObject);
			}
			else
			{
				m_BarList[i].ChangeColor(false);
			}
		}
		// Runs after every redraw so a new page starts at the top.
		m_ScrollBarPanel.ScrollReset();	//バーを変えたらスクロールをリセットしないと
	}

	//カテゴリ切り替え
	private void ChangeCategory(ItemKind kind)
	{
		// A repeat pick of the current kind does nothing; SORT_FILTER never reaches here when the
		// new filter is on.
		if (m_NowDispKind == kind) { return; }

		m_NowDispKind = kind;

		// Switching back from filter mode also lands here, which restores a category list in place
		// of the filtered copy.
		m_SelectedList = m_ItemDic[m_NowDispKind];
		//各カテゴリごとのリストからページ数再計算。ソートもしとく
		m_BarPageCtrl.CalcMaxPage(m_SelectedList.Count, MAX_BAR_COUNT);
		//ページ変えると、最初のページに戻って表示が更新される
		m_BarPageCtrl.NowPage = 1;
		// Sorts with the stored sort kind, so a category switch keeps the chosen order.
		SortFilterUtil.ExecSortItem(ref m_SelectedList, m_NowSortKind);
		UpdateBar();
	}

	//並び順切り替え
	private void ChangeSortKind(SortFilterUtil.SortKind kind)
	{
		// Only a real change resorts and redraws.
		if (kind == m_NowSortKind) { return; }

		//各カテゴリごとのリストからページ数再計算。ソートもしとく
		m_BarPageCtrl.CalcMaxPage(m_SelectedList.Count, MAX_BAR_COUNT);
		//ページ変えると、最初のページに戻って表示が更新される
		m_BarPageCtrl.NowPage = 1;
		SortFilterUtil.ExecSortItem(ref m_SelectedList, kind);

		// Stored after sorting, so later category switches use it.
		m_NowSortKind = kind;
		UpdateBar();
	}

	//バー押されたら
	private void ClickBar(GameObject barObject)
	{
		AttachItemBar bar = barObject.GetComponent<AttachItemBar>();

		if (bar == null) { return; }

		// A disabled bar from an empty list cannot be chosen.
		if (bar.IsOffMode) { return; }

		InventoryListResponsePacket.Bag bag = bar.Bag;

		// 空欄なら添付を外す
		if (bag.itemUniqueNo <= 0 || bag.itemNo <= 0) {
			// A blank row reports null with 0 and closes the window.
			AttachSelect(null, 0);
			return;
		}

		// Only one bar is highlighted at a time.
		if (m_SelectBar != null) {
			m_SelectBar.ChangeColor(false);	//前選択してたバー解除
		}
		bar.ChangeColor(true);	//新しく選んだバー変更

		m_SelectBar = bar;
		m_SelectItem = bar.Bag;

		// Shows the chosen item; the detail window calls AttachSelect to confirm.
		m_AttachDetail.SetInfo(bar.Bag);

	}

	//下とか横とか武器とか服とかアーマーが押された時のイベント。ここに並んでないボタンはPrefabで設定
	public override void OnChildClick(GameObject component)
	{
		// Other buttons are wired in the prefab; only Back is handled here.
		string name = component.name;

		if (name == null) { return; }

		if (name == "Back")
		{
			// Cancel passes no ticket change to m_UsePreTicket, so the ticket count stays the
			// same.
			m_Result(GameConstants.WindowResult.BTN3, null, 0);
			DestroyImmediate(m_AttachDetail.gameObject);
			DestroyImmediate(gameObject);
		}
	}

	//戻るキー
	public override void OnBackKey()
	{
		// Same as the Back button: report BTN3, then destroy the detail window and this one.
		m_Result(GameConstants.WindowResult.BTN3, null, 0);
		DestroyImmediate(m_AttachDetail.gameObject);
		DestroyImmediate(gameObject);
	}

	//決定ボタン押したら
	public void AttachSelect(InventoryListResponsePacket.Bag? bag, int selectNum)
	{
		// The result is reported first, then the ticket change.
		m_Result(GameConstants.WindowResult.BTN2, bag, selectNum);

		if (m_UsePreTicket != null)
		{
			//プレミアムで選んだかどうか
			bool isOpen = m_IsPremium && bag.HasValue;
			// With premium and an item chosen, a base item that was not premium gives +1. Without
			// that, a premium base item gives -1, and every other case gives 0.
			int selectIndex = 0;	//チケットの増減
			if (isOpen)
			{
				if (m_IsBaseItemPremium == false)
				{
					selectIndex = 1;
				}
			}
			else
			{
				if (m_IsBaseItemPremium)
				{
					selectIndex = -1;
				}
			}
			m_UsePreTicket(selectIndex);
		}

		// The detail window is destroyed first, because it is a separate object that would
		// otherwise stay on screen.
		DestroyImmediate(m_AttachDetail.gameObject);
		DestroyImmediate(gameObject);
	}

	///<summary>
	///並び替え・絞り込みの設定変更時に呼ばれます。
	///</summary>
	private void ChangeSortFilter(ItemSortFilterWindow.SortFilterSettings settings)
	{
		//カテゴリボタンラベルを変更する。
		m_sortFilterSettings = settings;

		// The category button shows the filter summary in place of a category name.
		m_PullDownButton.ButtonLabel.text = SortFilterUtil.GetCategoryLabelText(m_sortFilterSettings);

		// Replaces m_SelectedList, so the page count below uses the filtered size.
		CreateFilterList();

		m_BarPageCtrl.CalcMaxPage(m_SelectedList.Count, MAX_BAR_COUNT);
		//ページ変えると、最初のページに戻って表示が更新される
		m_BarPageCtrl.NowPage = 1;
		// The stored sort kind is applied after the filter sort.
		SortFilterUtil.ExecSortItem(ref m_SelectedList, m_NowSortKind);
		UpdateBar();
	}

	///<summary>
	///並び替え・絞り込みボタンが押されたときに呼ばれます。
	///</summary>
	public void SortFilterClick()
	{
		// Both windows are hidden while the filter window is open, and the callback shows them
		// again before applying the result.
		gameObject.SetActive(false);
		m_AttachDetail.gameObject.SetActive(false);
		ItemSortFilterWindow.CreateNameSearch((ItemSortFilterWindow.SortFilterSettings ret) =>
		{
			gameObject.SetActive(true);
			m_AttachDetail.gameObject.SetActive(true);
			ChangeSortFilter(ret);
		}, m_sortFilterSettings, SortFilterUtil.ItemSortFilterUI.None);
	}

	///<summary>
	///フィルタ後、ソート後のリストを生成します。
	///</summary>
	private void CreateFilterList()
	{
		// Built from ALL, skipping the blank row, which has an itemNo of 0.
		List<SortFilterUtil.SortItemInfo> itemInfos = new List<SortFilterUtil.SortItemInfo>();

		foreach (InventoryListResponsePacket.Bag bag in m_ItemDic[ItemKind.ALL])
		{
			//空欄なら追加しない。
			if (bag.itemNo != 0)
			{
				itemInfos.Add(new SortFilterUtil.SortItemInfo(bag.index, bag.itemElement, bag));
			}
		}

		SortFilterUtil.ExecFilterSort(ref itemInfos, m_sortFilterSettings);

		// A new list leaves the ALL list untouched; the blank row is put back at the front
		// afterward, so index 0 remains the detach row.
		m_SelectedList = new List<InventoryListResponsePacket.Bag>();
		foreach(SortFilterUtil.SortItemInfo info in itemInfos)
		{
			// metaData that is not a Bag is dropped.
			InventoryListResponsePacket.Bag? bag = info.metaData as InventoryListResponsePacket.Bag?;

			if (bag.HasValue)
			{
				m_SelectedList.Add(bag.Value);
			}
		}
		//空欄を先頭に追加
		m_SelectedList.Insert(0, new InventoryListResponsePacket.Bag());
	}

	//フォーカスUI作成
	private void SetFocus()
	{
		//アイテムバーの領域インスタンスを作る
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.BUTTON_VIRTICAL, gameObject);
		// 閉じるボタンにキャンセル処理を登録
		m_FocusCom.onCancelKeyAction = ()=>
		{
			// The cancel key moves focus to the close button instead of closing the window.
			m_FocusCom.SelectObject(m_CloseButtonLabel.transform.parent.gameObject, false);
		};
	}

	//アイテムリストのUIオブジェクトを返す
	public List<GameObject> GetFocusObjList()
	{
		// Focus order is the category pulldown, the bars, the page buttons, the close button and
		// then the detail window.
		List<GameObject> focusObjs = new List<GameObject>();
		//カテゴリ選択用
		focusObjs.AddRange(m_PullDownButton.GetFocusObjList());
		//アイテムバー追加
		foreach (AttachItemBar bar in m_BarList) { focusObjs.Add(bar.gameObject); }

		focusObjs.AddRange(m_BarPageCtrl.GetFocusObjList());	//ページコントロールボタン

		focusObjs.Add(m_CloseButtonLabel.transform.parent.gameObject);	//戻るボタン

		focusObjs.AddRange(m_AttachDetail.GetFocusObjList());	//詳細ボタン追加

		return focusObjs;
	}
}
