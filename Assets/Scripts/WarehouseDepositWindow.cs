/*
 * Shows the bag's items as pages of bars so the player can pick one to deposit into the warehouse,
 * using the window manager set through Manager. Init loads the inventory and sorts each item into
 * per-kind lists in m_ItemDic, then builds m_SelectList from the chosen category or filter. It
 * sorts that list, sets the page count and fills the bars from it. The category, sort, filter and
 * page controls all rebuild or re-sort m_SelectList and redraw through UpdateBar. A bar click
 * either warns about equipped items, hands the item to the manager's detail or count window, or
 * starts the deposit. The pager and bar focus links are kept in step with the drawer window's
 * controls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class WarehouseDepositWindow : UiPanelControl
{

	//### definition

	//### serialize

	const int BAR_MAX = 10;

	[SerializeField] UILabel m_TitleLabel;

	[SerializeField] UILabel m_CatLabel;

	[SerializeField] UILabel m_BagWeightLabel;

	[SerializeField] UILabel m_BagFrameLabel;

	[SerializeField] UILabel m_CloseButtonLabel;

	[SerializeField] UILabel m_SortLabel;

	[SerializeField] UILabel m_BagWeightValLabel;

	[SerializeField] UILabel m_BagFrameValLabel;

	[SerializeField] BarPageControl m_BarPageCtrl;

	[SerializeField]  ScrollBarPanel m_ScrollBarPanel;

	//### privates

	WarehouseWindowManager m_Mane;

	ChrStatResponsePacket m_ChrStat;

	/// <summary>
	/// One list per item kind, filled by Init; the ALL list holds every bag entry and each other
	/// list holds only its kind.
	/// </summary>
	CompactDictionary< WarehouseWindowManager.ItemKind,List< InventoryListResponsePacket.Bag > > m_ItemDic;

	WarehouseWindowManager.ItemKind m_NowDispKind;

	SortFilterUtil.SortKind m_NowSortKind;

	List< ItemBarBase > m_BarList;

	/// <summary>
	/// The list currently paged through; it is either one of m_ItemDic's lists or a list returned
	/// by the manager's filter.
	/// </summary>
	List< InventoryListResponsePacket.Bag > m_SelectList;

	bool m_isInit;
	
	/// <summary>
	/// Gates OnBackKey: false while Init runs and while the equipped-item alert is open.
	/// </summary>
	bool m_isBackKey;

	EquipListResponsePacket m_EQListRes;

	[SerializeField]
	PullDownListButton m_CategoryPullDownButton;
	[SerializeField]
	PullDownListButton m_SortPullDownButton;

	[SerializeField]
	GameObject m_helpBookButton;
	HelpBookElement m_helpBookElement = null;

	//フォーカス用
	List<UIFocusableItemLinkElem> m_PageLinkEleList;
	GameObject m_DrawFirstObj;
	UIFocusableComponent m_FocusCom;

	// ### static

	//### properties

	public static WarehouseDepositWindow Create()
	{

		return CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH , Module.gwo<string>( 268166404u ) ).GetComponent<WarehouseDepositWindow>();

	}

	public PullDownListButton PullDownButtonObj{
		get{
			return m_CategoryPullDownButton;
		}
	}

	public GameObject RightArrowObj{
		get{
			return m_BarPageCtrl.RightArrowObject;
		}
	}

	public GameObject CloseButtonObj{
		get{
			return m_CloseButtonLabel.transform.parent.gameObject;
		}
	}

	public WarehouseWindowManager Manager{
		set{
			m_Mane = value;
		}
	}

	public bool IsInit{
		get{
			return m_isInit;
		}
	}

	public SortFilterUtil.SortKind SelectSortKind {
		get{
			return m_NowSortKind;
		}
		set{
			m_NowSortKind = value;
		}
	}

	ItemSortFilterWindow.SortFilterSettings m_sortFilterSettings;

	/// <summary>
	/// Gives the unfiltered ALL list, not the currently shown selection.
	/// </summary>
	public List< InventoryListResponsePacket.Bag > BagItemList{
		get{
			return m_ItemDic[ WarehouseWindowManager.ItemKind.ALL ];
		}
	}
	public EquipListResponsePacket EquipInfo{
		get{
			return m_EQListRes;
		}
	}


	//### interface

	protected override void Awake()
	{

		base.Awake();


		SetText();

	
		//リストの作成
		m_ItemDic = new CompactDictionary< WarehouseWindowManager.ItemKind,List< InventoryListResponsePacket.Bag > >();
		m_BarList = new List<ItemBarBase>();
		// Creates lists for ItemKind values 0 through 7, so indexing m_ItemDic with any of those
		// kinds finds a list even before Init runs.
		for( int i = 0 ; i < 8 ; i++ ){
			m_ItemDic.Add( (WarehouseWindowManager.ItemKind)i , new List<InventoryListResponsePacket.Bag>() );
		}

		//ページ設定
		m_NowDispKind = WarehouseWindowManager.ItemKind.ALL;
		m_BarPageCtrl.MaxPage = 1;
		m_NowSortKind = SortFilterUtil.SortKind.OLDER;
		m_BarPageCtrl.NowPage = 1;
		// Turning a page redraws the bars without resetting the scroll position.
		m_BarPageCtrl.UpdateFunc = (int page) => {
			this.UpdateBar(false);
		};

		SetHelpBookElement();

		m_PageLinkEleList = new List<UIFocusableItemLinkElem>();
		m_SelectList = new List<InventoryListResponsePacket.Bag> ();
	}

	private void SetText(){
		m_TitleLabel.text = StringTable.GetStringTable( StringTable.TableData.ST_WAREHOUSE_TITLE );
		m_CatLabel.text = StringTable.GetStringTable( StringTable.TableData.ST_WAREHOUSE_CAT );

		m_CloseButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.ST_EXIT);
		m_BagWeightLabel.text = StringTable.GetStringTable (StringTable.TableData.ST_WAREHOUSE_BAG_WEIGHT_LABEL);
		m_BagFrameLabel.text = StringTable.GetStringTable (StringTable.TableData.ST_WAREHOUSE_BAG_FRAME_LABEL);
		m_SortLabel.text = StringTable.GetStringTable (StringTable.TableData.ST_SORT_FILTER_TITLE);
	}

	private void SetHelpBookElement(){
		var contentInviteElement = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.WarehouseDepositWindow);
		if (contentInviteElement != null){
			var invite = (ContentInviteElement)contentInviteElement;
			if (invite.isEnable){
				m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(invite.help_book_id);
			}
		}

		// The help button stays visible only when an enabled invite entry for this window resolves
		// to a help book.
		if (m_helpBookElement == null) {
			m_helpBookButton.SetActive(false);
		}
	}

	void Start(){
		// m_Mane is dereferenced here, so Manager must be set before Unity calls Start.
		if (m_Mane.IsUseNewFilterSort) {
			m_sortFilterSettings = SortFilterUtil.LoadItemSortFilterSettings(SortFilterUtil.ItemSortFilterUI.Bag);
		}

		if (m_CategoryPullDownButton != null) {
			m_CategoryPullDownButton.Init (m_Mane.GetCategoryNameList (), (string categoryName) => {
				WarehouseWindowManager.ItemKind kind = m_Mane.GetCategoryKind(categoryName);
				if (m_Mane.IsUseNewFilterSort) {
					if (kind == WarehouseWindowManager.ItemKind.SORT_FILTER) {
						m_NowDispKind = kind;
						SortFilterClick();
					} else {
						ChangeCategory (kind);
					}
				} else {
					ChangeCategory (kind);
				}
			});
			// In filter mode, choosing the same entry again is allowed, so picking SORT_FILTER a
			// second time reopens the filter window.
			m_CategoryPullDownButton.PermitSameSelect = m_Mane.IsUseNewFilterSort;
		}

		if (m_SortPullDownButton != null) {
			m_SortPullDownButton.Init (m_Mane.GetSortNameList (), (string name) => {
				SortFilterUtil.SortKind kind = m_Mane.GetSortKind(name);
				ChangeSort(kind);
			});
		}
	}

    /**
	 * @function 初期化
	 * @return Coroutine
	 * @note
	 * 武具のロードまで
	 */
	public IEnumerator Init()
	{

		m_isInit = false;
		m_isBackKey = false;

		// The equipment and status requests start here and run alongside the inventory request;
		// their results are only awaited further down.
		Coroutine co = CommonApi.GetEquipInfoListStart( (equipInfoList) => { m_EQListRes = equipInfoList; } );

		Coroutine co2 = CommonApi.GetCharaStatusStart( (chrStat) => { m_ChrStat = chrStat; } );

		int itemCnt = 0;
		int frame = 0;
		int weight = 0;

		//所持品のリストのクリアー
		foreach( List< InventoryListResponsePacket.Bag > list in m_ItemDic.Values ){
			list.Clear();
		}

		object waitObj2 = CommonApi.GetInventoryItemListStart( (inventory) => {
			int i;
			int n = 1;
			InventoryListResponsePacket.Bag bag;
			frame = inventory.inBagFrameCount;
			for( i = 0 ; i < inventory.inBag.Length ; i++ ){
				bag = inventory.inBag[i];
				// Bags are renumbered from 1 in server order, and each entry is written back into
				// the array so the lists receive the copy carrying index and itemElement.
				bag.index = n;
				bag.itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find( inventory.inBag[ i ].itemNo );
				inventory.inBag[i] = bag;
				n++;
				m_ItemDic[WarehouseWindowManager.ItemKind.ALL].Add( inventory.inBag[ i ] );
	
	
				// An item whose kind matches none of these cases is kept only in the ALL list.
				switch( (ItemElement.ITEM_KIND)((ItemElementBase)inventory.inBag[ i ].itemElement).itemKind ){
				case ItemElement.ITEM_KIND.ITEM_KIND_CONSUMPTION:
				// 使用アイテム
					m_ItemDic[WarehouseWindowManager.ItemKind.USE].Add( inventory.inBag[ i ]);
					break;
				case ItemElement.ITEM_KIND.ITEM_KIND_WEAPON:
					//武器
					m_ItemDic[WarehouseWindowManager.ItemKind.WEAPON].Add( inventory.inBag[ i ] );
					break;
				case ItemElement.ITEM_KIND.ITEM_KIND_ARMOR:
					//防具
					m_ItemDic[WarehouseWindowManager.ItemKind.CLOTH].Add( inventory.inBag[ i ] );
					break;
				case ItemElement.ITEM_KIND.ITEM_KIND_COLLECTION:
					//コレクション
					m_ItemDic[WarehouseWindowManager.ItemKind.COLLECT].Add( inventory.inBag[ i ] );
					break;
				case ItemElement.ITEM_KIND.ITEM_KIND_AVATAR_WEAPON:
					//アバター武器
					m_ItemDic[WarehouseWindowManager.ItemKind.AVA_WEAPON].Add( inventory.inBag[ i ] );
					break;
				case ItemElement.ITEM_KIND.ITEM_KIND_AVATAR_CLOTH:
					//アバター
					m_ItemDic[WarehouseWindowManager.ItemKind.AVA_CLOTH].Add( inventory.inBag[ i ] );
					break;
				}

				// Weight is count times unit weight summed over the bag; for example, 3 items of
				// weight 2 plus 1 of weight 5 gives 11.
				weight += inventory.inBag[ i ].itemCount * ((ItemElementBase)inventory.inBag[ i ].itemElement).weight;
				
			}
			
			itemCnt = inventory.inBagItemCount;
			
		});

		yield return waitObj2;

		//表示するリストの作成
		if( m_Mane.IsUseNewFilterSort && m_NowDispKind == WarehouseWindowManager.ItemKind.SORT_FILTER ){
			CreateFilterList();
			m_CategoryPullDownButton.ButtonLabel.text = SortFilterUtil.GetCategoryLabelText (m_sortFilterSettings);
		}
		else{
			m_SelectList = m_ItemDic[ m_NowDispKind ];
		}
		SortFilterUtil.ExecSortItem ( ref m_SelectList , m_NowSortKind );
		// Pages are the count divided by BAR_MAX, rounded up: 25 items give 25/10+1 = 3 pages, 20
		// items give 3-1 = 2, and 0 items give 1 page, not 0.
		int cnt = m_SelectList.Count / BAR_MAX + 1;
		if (m_SelectList.Count % BAR_MAX == 0) {
			cnt -= 1;
		}
		if (m_SelectList.Count == 0) {
			cnt = 1;
		}
		m_BarPageCtrl.MaxPage = cnt;
		// Keeps the current page when it still exists, so depositing the last item of the final
		// page drops back one page.
		if( m_BarPageCtrl.MaxPage < m_BarPageCtrl.NowPage ){
			m_BarPageCtrl.NowPage = m_BarPageCtrl.MaxPage;
		}
		m_SortPullDownButton.SelectBar( m_Mane.GetSortName( m_NowSortKind ) );

		// Equipment and status must both have arrived before the labels use m_ChrStat and
		// UpdateBar calls isEquip on m_EQListRes.
		waitObj2 = co;

		yield return waitObj2;

		waitObj2 = co2;
		
		yield return waitObj2;

		//textアップデート
		m_BagWeightValLabel.text = string.Format( Module.gwm<string>( 4143321014u ) , weight , m_ChrStat.inMaxWeight );
		m_BagFrameValLabel.text = string.Format( Module.gwl<string>( 3772543096u ) , itemCnt , frame );
		
		
		// Bars are created once; CreateAndSetBar fills m_BarList through its callback. Each Init then
		// fills them (the first one too, as the drawer's does).
		if( m_BarList.Count == 0 ){
			
			CreateBar();
		
		}
		UpdateBar(true);

		// AddLinkBar uses m_FocusCom and m_DrawFirstObj, which only AddLinkEle sets, so AddLinkEle
		// must have run before Init gets here.
		AddLinkBar();
		m_Mane.UpdateFocusList();
		m_isInit = true;
		m_isBackKey = true;

		yield break;

	}

	private void CreateBar(){
		m_ScrollBarPanel.AllBarDestroy ();
		// Destroys any existing bars, then builds BAR_MAX of them; m_BarList is replaced by the
		// list passed to the callback.
		m_ScrollBarPanel.CreateAndSetBar<ItemBarBase>( null , (List<ItemBarBase> bars) => {
			//アイテムのバーが出来た時に来る
			m_BarList = bars;
			
		}, BAR_MAX, Module.gwl<string>( 2629272062u ) , this );

	}

	private void UpdateBar( bool isReposion = false ){

		// Index of the first item on the current page; page 3 starts at item 20, so its ten bars
		// show items 20 to 29.
		int start = ( m_BarPageCtrl.NowPage - 1 ) * BAR_MAX;

		List< InventoryListResponsePacket.Bag > selectList = m_SelectList;
		GameObject selectObjForFocus = null;

		// With nothing to show, only the first bar is kept, in its no-item mode, and it becomes
		// the pager links' upward target.
		if( selectList.Count == 0 ){

			//全てのバーを非表示にする
			foreach( ItemBarBase bar in m_BarList ){
				bar.gameObject.SetActive( false );
			}

			//最初のバーだけ表示
			m_BarList[ 0 ].gameObject.SetActive( true );
			m_BarList[ 0 ].NoItemMode();

			m_ScrollBarPanel.ScrollReset( false );

			selectObjForFocus = m_BarList [0].gameObject;
			UpdateUpObjectOfBarPageLink (selectObjForFocus);

			return;
		}

		foreach( ItemBarBase bar in m_BarList ){

			ItemBarBase ibb = bar;

			// Bars past the end of the list are hidden; with 25 items on page 3, bars for indices
			// 25 to 29 go inactive.
			if( start >= selectList.Count ){

				//アイテムのないバーは非表示
				ibb.gameObject.SetActive( false );

			}
			else{

				ibb.gameObject.SetActive( true );

				ibb.NormalMode();

				ibb.SetItem( selectList[ start ] );

				//鍵のやつ
				ibb.KeySprite.enabled = selectList[start].locked;

				//装備中の場合は表示
				if( isEquip( selectList[ start ].itemUniqueNo ) ){
					ibb.Emark.enabled = true;
					ibb.ChangeDark();
				}
				else{
					ibb.Emark.enabled = false;
					ibb.ChangeNormal();
				}

				ItemElement ie = selectList[ start ].itemElement;

				// The R mark is always cleared; weapons and armor other than rings and anklets
				// also get their per-item details.
				ibb.Rmark.enabled = false;

				if( ((ItemElementBase)ie).itemKind == (int)ItemElement.ITEM_KIND.ITEM_KIND_WEAPON )
				{
					ibb.SetWeaponUniqueInfo(selectList[start]);
				}
				else if( ((ItemElementBase)ie).itemKind == (int)ItemElement.ITEM_KIND.ITEM_KIND_ARMOR
					&& ((ItemElementBase)ie).itemsubKind != (int)ItemElement.ITEM_SUBKIND.ITEM_SUBKIND_RING
					&& ((ItemElementBase)ie).itemsubKind != (int)ItemElement.ITEM_SUBKIND.ITEM_SUBKIND_ANKLET )
				{
					ibb.SetClothUniqueInfo(selectList[start]);
				}

				// Ends as the last shown bar, which becomes the pager links' upward target.
				selectObjForFocus = ibb.gameObject;
	  		
			}

			start++;
		}

		m_ScrollBarPanel.ScrollReset (isReposion);

		UpdateUpObjectOfBarPageLink (selectObjForFocus);
	}

	/// <summary>
	/// Linear search of the normal and avatar equipment id lists; needs m_EQListRes, loaded in
	/// Init.
	/// </summary>
	private bool isEquip( long uid ){

		long[] inEquipItem = m_EQListRes.inEquipItemList;

		for( int i = 0 ; i < inEquipItem.Length; i++ ){

			long l = inEquipItem[ i ];

			if( l == uid ){

				return true;

			}

		}


		long[] avaEquipItem = m_EQListRes.avatarItemList;
		for( int i = 0 ; i < avaEquipItem.Length ; i ++ ){
			
			long l = avaEquipItem[ i ];
			
			if( l == uid ){
				
				return true;
				
			}
			
		}

		return false;

	}

	public override void OnChildClick( UnityEngine.GameObject component )
	{

		// Clicks are ignored until Init has finished filling the lists and bars.
		if (m_isInit == false) {
			return;
		}

		string name = component.name;

		if( name == null ){
			return;
		}
		else if( name == Module.gwl<string>( 911279261u ) )
		{
			m_Mane.CloseAll();

		}
		else if( name == Module.gwn<string>( 2302391443u ) ){
			//バーを押した
			StartCoroutine (ClickBar(component));

		}else if( name == Module.gwm<string>( 1205377749u ) ){
			OnClickHelpBook();
		}
	}

	public override void OnBackKey ()
	{
		if ( m_isBackKey ) {
			m_Mane.CloseAll();
		}
	}

	private void OnClickHelpBook () {
		if (m_helpBookElement == null) {
			return;
		}

		// isClickBarTask blocks bar clicks and the main window is hidden until the help content's
		// callback restores both.
		m_Mane.isClickBarTask = true;
		m_Mane.SetMainActive (false);
		var c = HelpContentExec.Create ((res => {
			m_Mane.isClickBarTask = false;
			m_Mane.SetMainActive (true);
		}), m_helpBookElement);
	}



	private void ChangeCategory( WarehouseWindowManager.ItemKind kind ){
		// Reselecting the shown category does nothing; any other category goes back to page 1 with
		// the current sort applied.
		if (m_NowDispKind == kind) {
			return;
		}

		m_NowDispKind = kind;
		m_BarPageCtrl.NowPage = 1;
		m_SelectList = m_ItemDic [kind];
		SortFilterUtil.ExecSortItem ( ref m_SelectList , m_NowSortKind );
		int cnt = m_SelectList.Count / BAR_MAX + 1;
		if (m_SelectList.Count % BAR_MAX == 0) {
			cnt -= 1;
		}
		if (m_SelectList.Count == 0) {
			cnt = 1;
		}
		m_BarPageCtrl.MaxPage = cnt;
		
		UpdateBar(false);	
	}

	private void ChangeSort( SortFilterUtil.SortKind kind ){
		// Reselecting the current sort does nothing.
		if (m_NowSortKind == kind) {
			return;
		}
		
		// The list is re-sorted and drawn from page 1 before m_NowSortKind and MaxPage are
		// updated.
		SortFilterUtil.ExecSortItem ( ref m_SelectList , kind );
		m_BarPageCtrl.NowPage = 1;
		UpdateBar(false);
		m_NowSortKind = kind;
		int cnt = m_SelectList.Count / BAR_MAX + 1;
		if (m_SelectList.Count % BAR_MAX == 0) {
			cnt -= 1;
		}
		if (m_SelectList.Count == 0) {
			cnt = 1;
		}
		m_BarPageCtrl.MaxPage = cnt;		
	}

	IEnumerator ClickBar( GameObject component ){

		// A deposit, count selection, help book or alert already in progress blocks further bar
		// clicks.
		if( m_Mane.isClickBarTask ){
			yield break;
		}

		ItemBarBase ibb = component.GetComponent<ItemBarBase>();

		//装備中のアイテムは預けられない
		if( ibb.Emark.enabled ){
			yield return AlartDeposit();
			yield break;
		}

		ItemElement ie = GlobalResources.GLOBAL_RESOURCES.itemData.find( ibb.ItemInfo.itemNo );

		// While the detail panel is open, a click only hands the item to the manager's detail
		// view, even for locked items.
		if(m_Mane.IsOpenDetail){
			m_Mane.ChangeToDeposit( ibb.ItemInfo );
			yield break;
		}

		// Locked items cannot be deposited from the list.
		if( ibb.ItemInfo.locked ){
			yield break;
		}

		// The count window opens only when the manager asks for count selection and the item is
		// stacked more than once and stackable; otherwise the whole stack is deposited.
		if( m_Mane.IsSelectCount && ibb.ItemInfo.itemCount > 1 && ((ItemElementBase)ie).maxStack > 1 ){
			//個数選択
			m_Mane.CountOnlyWindow.SetInfo( ibb.ItemInfo, ie, WarehouseCountOnlyWindow.TYPE.DEPOSIT, ibb.ItemInfo.itemCount );
			m_Mane.CountOnlyWindow.gameObject.SetActive( true );
			m_Mane.SetMainActive( false );
		}
		else{
			// The deposit coroutine runs on GameSystem.inst rather than on this window, so its
			// lifetime does not depend on this window's GameObject.
			GameSystem.inst.StartCoroutine( m_Mane.DepositTask( ibb.ItemInfo, ie, ibb.ItemInfo.itemCount ) );
		}

	}

	IEnumerator AlartDeposit(){

		m_isBackKey = false;

		GameObject alertWindow = CommonApiBase.CreateUi( Module.gwo<string>( 1190965769u ) , Module.gwp<string>( 3764460412u ) );

		OKWindow alert = alertWindow.AddComponent<OKWindow>();

		alert.SetText( m_Mane.m_TextDict[ 12 ] , m_Mane.m_TextDict[ 13 ] );

		alert.SetModal();

		// Waits one frame at a time until the alert deactivates itself, then destroys it and
		// releases the click and back-key locks.
		while( alertWindow.activeSelf ){

			yield return null;

		}

		GameObject.DestroyImmediate (alertWindow);

		m_Mane.isClickBarTask = false;
		m_isBackKey = true;
	}

	public void SortFilterClick() {
		m_Mane.SetMainActive (false);
		// The main window stays hidden until the filter window calls back with its settings.
		ItemSortFilterWindow.CreateNameSearch ((ret) => {
			m_Mane.SetMainActive (true);
			ChangeSortFilter(ret);
		}, m_sortFilterSettings, SortFilterUtil.ItemSortFilterUI.Bag);
	}
	private void ChangeSortFilter(ItemSortFilterWindow.SortFilterSettings settings) {
		m_sortFilterSettings = settings;
		m_CategoryPullDownButton.ButtonLabel.text = SortFilterUtil.GetCategoryLabelText (m_sortFilterSettings);
		m_BarPageCtrl.NowPage = 1;
		CreateFilterList();
		// A new filter always resets the order to OLDER, whatever m_NowSortKind is.
		SortFilterUtil.ExecSortItem ( ref m_SelectList , SortFilterUtil.SortKind.OLDER );
		int cnt = m_SelectList.Count / BAR_MAX + 1;
		if (m_SelectList.Count % BAR_MAX == 0) {
			cnt -= 1;
		}
		if (m_SelectList.Count == 0) {
			cnt = 1;
		}
		m_BarPageCtrl.MaxPage = cnt;
		UpdateBar(false);
	}

	private void CreateFilterList() {
		m_SelectList = m_Mane.CreateFilterList (m_ItemDic, m_sortFilterSettings);
	}
		
	/// <summary>
	/// Order is category pull-down, sort pull-down when the new filter mode is off, every bar
	/// including hidden ones, pager controls, then the close button.
	/// </summary>
	public List<GameObject> GetFocusObjList(){
		List<GameObject> retAllFocusObj = new List<GameObject>();
		retAllFocusObj.AddRange (m_CategoryPullDownButton.GetFocusObjList());
		if(!m_Mane.IsUseNewFilterSort){
			retAllFocusObj.AddRange (m_SortPullDownButton.GetFocusObjList());
		}
		foreach (ItemBarBase itemBar in m_BarList){
			retAllFocusObj.Add (itemBar.gameObject);
		}
		retAllFocusObj.AddRange (m_BarPageCtrl.GetFocusObjList());
		retAllFocusObj.Add (m_CloseButtonLabel.transform.parent.gameObject);
		return retAllFocusObj;
	}

	///// <summary>
	///// 引き出しメニューに対して、このウィンドウが持っているオブジェクトへのリンクを１ページ目に構築する
	///// </summary>
	public void AddLinkEle( UIFocusableComponent com , WarehouseDrawerWindow drawMenu ){
		m_FocusCom = com;
		UIFocusableItemLinkElem tmpEle;
		//ページ送りボタンとバーの紐付け
		tmpEle = new UIFocusableItemLinkElem(
			m_BarPageCtrl.PageInputObject,
			null,
			m_CloseButtonLabel.transform.parent.gameObject,
			null,
			null
		);
		// Each AddLinkEle call appends three pager links, and UpdateUpObjectOfBarPageLink later
		// updates each of them.
		m_PageLinkEleList.Add (tmpEle);

		tmpEle = new UIFocusableItemLinkElem(
			m_BarPageCtrl.RightArrowObject,
			null,
			m_CloseButtonLabel.transform.parent.gameObject,
			drawMenu.LeftArrow,
			null
		);
		m_PageLinkEleList.Add (tmpEle);

		tmpEle = new UIFocusableItemLinkElem(
			m_BarPageCtrl.LeftArrowObject,
			null,
			m_CloseButtonLabel.transform.parent.gameObject,
			null,
			null
		);
		m_PageLinkEleList.Add (tmpEle);
		com.AddItemLinkElem(new UIFocusableItemLinkElem(m_CategoryPullDownButton.ButtonObj, null, null, drawMenu.PullDownButtonObj.ButtonObj, null));

		tmpEle = null;
		// Every item bar link made by AddLinkBar points at the drawer's pull-down button.
		m_DrawFirstObj = drawMenu.PullDownButtonObj.ButtonObj;
		foreach (UIFocusableItemLinkElem pageLinkEle in m_PageLinkEleList) {
			com.AddItemLinkElem (pageLinkEle);
		}
		com.AddItemLinkElem(
			new UIFocusableItemLinkElem(CloseButtonObj, null, null, drawMenu.OpenDetailBoxObj, null)
		);
		return;
	}

	///// <summary>
	///// ウィンドウが持っているアイテム分、アイテムリンクを構築し、最後に「閉じる」ボタンとつなげておく
	///// 特に引き出しメニューへ移動するときはmDrawFirstObjへつなげておく
	///// </summary>
	private void AddLinkBar(){
		// Link elements with a null owner are removed first, then one link per bar is added again
		// on every Init.
		m_FocusCom.RemoveOwnerNullLinkElement ();
		foreach (ItemBarBase itemBar in m_BarList) {
				m_FocusCom.AddItemLinkElem (new UIFocusableItemLinkElem(itemBar.gameObject, null, null, m_DrawFirstObj, null));
		}
	}

	///// <summary>
	///// バー数が増減したとき、１ページ目に構築されたリンクの上方にあるべきオブジェクトが変化するので対応させる
	///// </summary>
	///// <param name="upObject">Object.</param>
	private void UpdateUpObjectOfBarPageLink(GameObject upObject){
		foreach (UIFocusableItemLinkElem pageLinkEle in m_PageLinkEleList) {
			// Only link_up changes; the pager links' other targets set in AddLinkEle stay as they
			// were.
			pageLinkEle.link_up = upObject;
		}
	}
}
