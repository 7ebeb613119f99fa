/*
 * Lists the player's equipment for one part slot as scrollable bars, lets the player reorder them
 * through a pull-down, and reports which item was tapped. Awake builds the bar list, the sort
 * categories and the button hooks. The owner sets Ctrl, runs the Initialize coroutine, and
 * supplies items through SetDispEquipKind, which CreateItemList waits for. Display is index-based:
 * dispItemList holds the current order, and UpdateScroll writes item startIndex+n into the n-th
 * bar, so every sort or replacement of dispItemList is followed by a refresh. Item details come
 * from the controller's manager dictionaries, keyed by unique number.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EquipSelectListWindow : UiPanelControl
{
	// PartsMenu 
	EquipSetPartsController ctrl;

	// Label 関連
	[SerializeField] UILabel labelTitle; // 画面タイトル

	/// <summary>
	/// 追加行動 付与
	/// </summary>
	public Action OnRecommendClick = () => { };

	//カスタムよりコピー
	[SerializeField] PullDownListButton pullDownButton;
	[SerializeField] ScrollBarPanelInfo scrollBarPanel;
	/// <summary>
	/// Defaults to an empty lambda so ClickEquipBar can call it without a null check; it receives
	/// the tapped bar and the part kind being shown.
	/// </summary>
	public Action<ItemBarBase,EquipListResponsePacket.EquipParts> OnEquipBar = (ItemBarBase bar,EquipListResponsePacket.EquipParts parts) => { };
	ScrollBarList<ItemBarBase> equipBarList;
	/// <summary>
	/// Stays null until SetDispEquipKind runs, and CreateItemList waits on that.
	/// </summary>
	List<InventoryListResponsePacket.Bag> dispItemList;//現在表示中リスト
	long selectUid;//選んだUniqueID
	/// <summary>
	/// Used as the key into ctrl.EquipItemDic and as the index into the equipped-item array in
	/// BarUpdate.
	/// </summary>
	EquipListResponsePacket.EquipParts currentDispKind;//現在表示中のパーツ

	// チュートリアル設定でおすすめ装備ボタンを隠す値
	private const string TUTORIAL_OFF_VALUE = "TUTORIAL_OFF_VALUE";

	/// <summary>
	/// Must be set before Initialize or any sort, because the tutorial state, item dictionaries and
	/// unique info are all read through ctrl.
	/// </summary>
	public EquipSetPartsController Ctrl { set { ctrl = value; } }

	protected override void Awake() {
		base.Awake();

		equipBarList = new ScrollBarList<ItemBarBase>();
		categoryList = new List<Category>();
		equipBarList.Initialize(scrollBarPanel);
		// Scrolling refills the existing bars through UpdateScroll with the new top index instead
		// of building new bars.
		scrollBarPanel.BarScrollFunc = UpdateScroll;

		equipBarList.BarClickFunc = ClickEquipBar;

		labelTitle.text = StringTable.GetStringTable(1326);
		recommendButtonLabel.text = StringTable.GetStringTable(5790);


		// Each second argument equals the sort constant at the same position, from 0 (UPDATE_SORT)
		// to 5 (LV_ASC_SORT), and Sort switches on it.
		categoryList.Add(new Category(StringTable.GetStringTable(4595), 0));
		categoryList.Add(new Category(StringTable.GetStringTable(4596), 1));
		categoryList.Add(new Category(StringTable.GetStringTable(4599), 2));
		categoryList.Add(new Category(StringTable.GetStringTable(4600), 3));
		categoryList.Add(new Category(StringTable.GetStringTable(4601), 4));
		categoryList.Add(new Category(StringTable.GetStringTable(4602), 5));

		ConstElement tutorial = GlobalResources.GLOBAL_RESOURCES.constData.Find(DefineTable.TUTORIAL);
		// The button is hidden only when the tutorial constant exists and its first value matches
		// the marker string; otherwise it stays visible.
		if (tutorial != null && tutorial.value[0] == TUTORIAL_OFF_VALUE) recommendButton.SetActive(false);

		// おすすめ装備 ボタン反応　実装
		recommendButton.AddComponent<UiDelegateComponent>().OnClickEvent += () => { OnRecommendClick.Invoke(); };
	}

	/// <summary>
	/// The pull-down is filled before the list is built, and the guide finger is placed only after
	/// the list exists.
	/// </summary>
	public System.Collections.IEnumerator Initialize() {

		InitializeCategory();

		yield return CreateItemList();

		// 装備系のチュートリアル時に指も出す
		CreateTutorialGuideFinger(ctrl.tutorialState);

		yield break;
	}
	
	/// <summary>
	/// 装備種別リストの更新処理
	/// </summary>
	/// <param name="kind">表示するとき</param>
	public void SetDispEquipKind(EquipListResponsePacket.EquipParts kind,List<InventoryListResponsePacket.Bag> list) {
		// The list is copied, so later in-place sorts do not reorder the caller's list.
		currentDispKind = kind;
		dispItemList = new List<InventoryListResponsePacket.Bag>(list);

		if(dispItemList.Count > 0)
		{
			//アイテム検査クライアント処理
			equipBarList.CreateAndSetBar((bar, i) => { 
			}, dispItemList.Count, ItemBarBase.ResPath);
			Sort(currentCategory);
		}else{
			// With no items, every bar is removed and a single placeholder with a message is
			// added. UpdateScroll below then returns early on the empty list, so the placeholder
			// is not overwritten and no index is read.
			equipBarList.AllBarDestroy();
			//新処理　なにもありません
			ItemBarBase bar = equipBarList.CreateAddBar(ItemBarBase.ResPath);
			bar.NotExistItem(StringTable.GetStringTable(344));
		}



		equipBarList.ScrollReset();

		UpdateScroll(scrollBarPanel.BarRoot.topIndex);
	}

	/// <summary>
	/// アイテムリスト再生成
	/// </summary>
	public System.Collections.IEnumerator CreateItemList() {

		// Waits one frame at a time until SetDispEquipKind supplies a list; if it never does, this
		// coroutine never finishes.
		while (dispItemList == null) {

			yield return null;
		}

		equipBarList.SetBarSpaceSize(ItemBarBase.ResPath, dispItemList.Count);


		if(dispItemList.Count > 0)
		{
			//アイテム検査クライアント処理
			equipBarList.CreateAndSetBar((bar, i) => { 
			}, dispItemList.Count, ItemBarBase.ResPath);
		}

		UpdateScroll(scrollBarPanel.BarRoot.topIndex);



		//初期ソート
		Sort(currentCategory);
	}

	/// <summary>
	/// 指定したバッグアイテム情報に更新
	/// </summary>
	/// <param name="bagItem"></param>
	public void UpdateBagItemInfo(InventoryListResponsePacket.Bag bagItem)
	{
		// Items not in the shown list are ignored, and a bar is refreshed only if one is currently
		// showing that unique number.
		int index = dispItemList.FindIndex(_bag => _bag.itemUniqueNo == bagItem.itemUniqueNo);
		if(index < 0) return;
		dispItemList[index] = bagItem;

		ItemBarBase bar = equipBarList.Find(_bar => _bar.ItemInfo.itemUniqueNo == bagItem.itemUniqueNo);
		if(bar == null) return;

		BarUpdate(bar, index);
	}

	/// <param name="category">カテゴリ種別</param>
	void Sort(int category)
	{
		currentCategory = category;
					
		switch(category){
		case UPDATE_SORT:
			// Reloads in the controller's stored order, which undoes any earlier sort; every other
			// case sorts the current list in place.
			dispItemList = new List<InventoryListResponsePacket.Bag>(ctrl.EquipItemDic[currentDispKind]);
			break;
		case KIND_SORT:
			dispItemList.Sort((a, b) => {
				int sortRes = a.itemElement.itemsubKind.CompareTo(b.itemElement.itemsubKind);
				if (sortRes == 0)
				{
					sortRes = a.itemElement.jpName.CompareTo(b.itemElement.jpName);
						}
				return sortRes;
			});
			break;
		case RARE_DESC_SORT:
			// Orders by itemLv from low to high, while RARE_ASC_SORT swaps the operands to go from
			// high to low. Both break ties by jpName ascending.
			dispItemList.Sort((a, b) => {
				int sortRes = a.itemElement.itemLv.CompareTo(b.itemElement.itemLv);
				if (sortRes == 0)
				{
					sortRes = a.itemElement.jpName.CompareTo(b.itemElement.jpName);
						}
				return sortRes;
			});
			break;
		case RARE_ASC_SORT:
			dispItemList.Sort((a, b) => {
				int sortRes = b.itemElement.itemLv.CompareTo(a.itemElement.itemLv);
				if (sortRes == 0)
				{
					sortRes = a.itemElement.jpName.CompareTo(b.itemElement.jpName);
						}
				return sortRes;
			});
			break;
		case LV_DESC_SORT:
			dispItemList.Sort((a, b) => {
				// Groups items by jpName first. Same-named copies are then ordered by upgrade
				// count, ascending here and descending in LV_ASC_SORT, where the operands are
				// swapped.
				int sortRes = a.itemElement.jpName.CompareTo(b.itemElement.jpName);
				if(sortRes == 0)
				{
					int uL = GetUpgradeCount(a.itemElement,a.itemUniqueNo);
					int uR = GetUpgradeCount(b.itemElement,b.itemUniqueNo);
					sortRes = uL.CompareTo(uR);
				}
				return sortRes;
			});
			break;
		case LV_ASC_SORT:
			dispItemList.Sort((a, b) => {
				int upgrade = 0;
				int sortRes = a.itemElement.jpName.CompareTo(b.itemElement.jpName);
				if(sortRes == 0)
				{
					upgrade = GetUpgradeCount(a.itemElement,a.itemUniqueNo);
					int uR = GetUpgradeCount(b.itemElement,b.itemUniqueNo);
					sortRes = uR.CompareTo(upgrade);
				}
				return sortRes;
			});
			break;
		}

		// Redraws from the current top so the visible bars show the new order.
		UpdateScroll(equipBarList.topIndex);
	}

	int GetUpgradeCount(
		ItemElement itemEle, 
		long itemUid
	){
		// Weapons read the weapon table, and every other item reads the cloth table; both are
		// keyed by unique number.
		if(itemEle.isWeapon)
		{
			return ctrl.Mane.WeaponUniqueInfoDic[itemUid].inUpgradeCount;
		}else{
			return ctrl.Mane.ClothUniqueInfoDic[itemUid].inUpgradeCount;
		}
	}

	
	void UpdateScroll(int startIndex)
	{
		//アイテムリストが0しかないのに、武器防具装飾のコンポーネントを参照に行き
		//情報外参照して落ちてた　英雄シャモン闘技場102201の自動装備時
		if(dispItemList.Count == 0) return;

		// Each bar shows the item at startIndex plus its position; for example, startIndex 3 with
		// five bars fills them with items 3 to 7.
		foreach(ItemBarBase bar in equipBarList.list)
		{
			BarUpdate(bar, startIndex);
			startIndex++;
		}
	}

	void BarUpdate(
		ItemBarBase bar,
		int dispItemIndex
	){
		//Bar情報が画面invisibleで更新されない
		bar.NormalMode();
		InventoryListResponsePacket.Bag bag = dispItemList[dispItemIndex];

		bar.SetItem(bag);
		ItemElement itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
		
		//装備系の時
		if(itemEle.isWeapon)
		{
			// Armor, accessories and jewels all use the cloth table, and an item of none of these
			// four kinds gets only SetItem.
			bar.SetWeaponUniqueInfo(bag, ctrl.Mane.WeaponUniqueInfoDic[bag.itemUniqueNo]);
		}else if(itemEle.isArmor)
		{
			bar.SetClothUniqueInfo(bag, ctrl.Mane.ClothUniqueInfoDic[bag.itemUniqueNo]);
		}else if(itemEle.isAccessory)
		{
			bar.SetClothUniqueInfo(bag, ctrl.Mane.ClothUniqueInfoDic[bag.itemUniqueNo]);
		}else if(itemEle.isJewel)
		{
			bar.SetClothUniqueInfo(bag, ctrl.Mane.ClothUniqueInfoDic[bag.itemUniqueNo]);
		}

		// The equipped-item array is indexed by part kind, so the mark appears only on the item
		// equipped in the slot being listed.
		bar.Emark.enabled = ctrl.Mane.EquipListRes.inEquipItemList[(int)currentDispKind] == bag.itemUniqueNo;//装備中
	}
	
	void ClickEquipBar(GameObject component)
	{
		ItemBarBase bar = component.GetComponent<ItemBarBase>();
		// Skips the placeholder bar shown when the list is empty.
		if(bar.IsNoneBar) return;
		
		// Stored before the callback runs, so the handler can already read selectUniqueID.
		selectUid = bar.ItemInfo.itemUniqueNo;

		OnEquipBar(bar, currentDispKind);
	}
	
	public List<GameObject> GetFocusObjList() {
		//カスタムよりコピペ
		List<GameObject> objList = pullDownButton.GetFocusObjList();
		// Pull-down objects come first, followed by the bars' focus objects.
		objList.AddRange(equipBarList.GetFocusList());
		return objList;
	}
	
	// おすすめ装備 ボタン
	[SerializeField] GameObject _recommendButton;
	public GameObject recommendButton { get { return _recommendButton; } }

	// おすすめ装備 ボタン
	[SerializeField] UILabel _recommendButtonLabel;
	UILabel recommendButtonLabel{ get { return _recommendButtonLabel; } }

	// 装備分類ごとの最上位のBarを返す
	public GameObject TopObject{ get {
		// Barが存在しない場合はnull
		if (equipBarList.listCount <= 0) return null;

		// 最上位のバーを返す
		return equipBarList.list[0].gameObject;
	} }

	public ScrollBarList<ItemBarBase> barlist{
		get{
			return equipBarList;
		}
	}

	// 選択されたバーのuniqueIDを返す
	public long selectUniqueID { get { return selectUid; } }

	//============================
	//=====装備ソート=============
	//============================
	private struct Category {
		public string		str;		// 表示文字列
		public int	kind;		// ソート用の値

		public Category(string str, int kind) {
			this.str	= str;
			this.kind	= kind;
		}
	};
	private const int UPDATE_SORT = 0; // 更新順
	private const int KIND_SORT = 1; // 種類順
	private const int RARE_DESC_SORT = 2; // レア降順
	private const int RARE_ASC_SORT = 3; // レア昇順
	private const int LV_DESC_SORT = 4; // Lv降順
	private const int LV_ASC_SORT = 5; // Lv昇順
	List<Category> categoryList;
	int currentCategory;
	
	void InitializeCategory() {
		List<string> strList = new List<string>();
		foreach(Category category in categoryList) {
			strList.Add(category.str);
		}
		pullDownButton.Init(strList, (str) => {
			// Maps the chosen label back to its category by exact string match; if two labels were
			// equal, the first would win.
			Sort(categoryList[categoryList.FindIndex(it => string.Compare(it.str, str) == 0)].kind);
		});
	}
	
	

	// 装備選択画面 チュートリアルベアラー
	GameObject guideFingerObj = null;

	/// <summary>
	/// 装備選択画面に Tutorial Finger を生成する
	/// </summary>
	/// <param name="state">指さすオブジェクト</param>
	void CreateTutorialGuideFinger(EquipSetPartsController.TUTORIAL_STATE state){
		switch(state){
			case EquipSetPartsController.TUTORIAL_STATE.RECOMMEND :
				// Created once and parented to this window; later calls only toggle it.
				if(!guideFingerObj){
					guideFingerObj = TutorialGuideCreate.CreateTapGuide(
					new Vector3(120,-48,-100),// おすすめ装備ボタンの画面上の座標
					1,0.8f,0,null,recommendButton);
					guideFingerObj.transform.parent = this.transform;
				}
				guideFingerObj.SetActive(true);
				break;
			default:
				// Any other state hides an existing finger and never creates one.
				if(guideFingerObj){
					guideFingerObj.SetActive(false);
				}
				break;
		}
	}
}
