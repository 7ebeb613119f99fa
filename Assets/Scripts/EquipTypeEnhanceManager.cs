/*
 * Runs the equipment type-enhance screen: a coroutine first loads the bag, garage, money and
 * equipped items from the server, then builds one EquipItemInfo per equip slot and creates three
 * menus. ChangeState shows one menu at a time and starts its InitInfo coroutine, moving through
 * item select, type select and confirm. The menus report choices back through callbacks that set
 * the selected slot and enhance element. Cost checks then read that selection against the cached
 * money and inventory.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class EquipTypeEnhanceManager : MonoBehaviour
{

	//-------------------------------------------------
	// enum, class etc...
	//-------------------------------------------------

	public enum State
	{
		None,
		EquipItemSelect,
		EnhanceTypeSelect,
		Confirm,
		ReInit,
		Close,
	}

	/// <summary>
	/// Holds one equip slot: the bag entry plus weapon or clothing detail packets, either of which
	/// may be null.
	/// </summary>
	public class EquipItemInfo
	{
		/// <summary>
		/// Empty slot; EquipParts defaults to WEAPON, and Init overwrites it with the real slot
		/// index.
		/// </summary>
		public EquipItemInfo() 
		{ 
			Bag = null;
			WeaponInfo = null;
			ClothInfo = null;
			EquipParts = EquipListResponsePacket.EquipParts.WEAPON;
		}

		/// <summary>
		/// Leaves EquipParts unset; Init assigns it right after construction.
		/// </summary>
		public EquipItemInfo( InventoryListResponsePacket.Bag? Bag, ItemInfoWeaponResponsePacket WeaponInfo, ItemInfoClothingResponsePacket ClothInfo )
		{ 
			this.Bag = Bag; 
			this.WeaponInfo = WeaponInfo;
			this.ClothInfo = ClothInfo;
		}

		public InventoryListResponsePacket.Bag? Bag { get; set; }
		public ItemInfoWeaponResponsePacket WeaponInfo { get; set; }
		public ItemInfoClothingResponsePacket ClothInfo { get; set; }
		public EquipListResponsePacket.EquipParts EquipParts { get; set; }

		/// <summary>
		/// True only when all three sources are null, as for a slot with no matching bag item.
		/// </summary>
		public bool isEmpty
		{
			get 
			{
				if( Bag == null && WeaponInfo == null && ClothInfo == null ) return true;
				return false;
			}
		}

		/// <summary>
		/// Reads Bag.Value, so it relies on a non-empty info having a bag; enhancement is allowed
		/// only when monster_type is 0.
		/// </summary>
		public bool isTypeEnhanceEnable
		{
			get 
			{
				if( isEmpty == false )
				{
					InventoryListResponsePacket.Bag? bag = this.Bag;
					var bagItem = bag.Value;
					if( bagItem.monster_type == 0 ) return true;
				}
				return false;
			}
		}
	}


	//-------------------------------------------------
	// instance
	//-------------------------------------------------

	public static EquipTypeEnhanceManager inst;

	//-------------------------------------------------
	// member variable
	//-------------------------------------------------

	private EquipTypeEnhanceItemSelectMenu m_EnhanceItemSelectMenu;
	/// <summary>
	/// Menus are created once in Init and reused on ReInit, since creation is skipped when a field
	/// is already set.
	/// </summary>
	private EquipTypeEnhanceTypeSelectMenu m_EnhanceTypeSelectMenu;
	private EquipTypeEnhanceConfirmMenu m_EquipTypeEnhanceConfirmMenu;

	private EquipListResponsePacket m_EqListPacket;
	private InventoryListResponsePacket.Bag[] m_BagItemList;
	private InventoryListResponsePacket.Bag[] m_GarageItemList;
	private int m_MyMoney;
	/// <summary>
	/// Indexed by the EquipParts value, so position i holds the slot cast from i.
	/// </summary>
	private EquipItemInfo[] m_equipItemList;

	private EquipListResponsePacket.EquipParts m_selectParts;
	private ItemTypeEnhanceElement m_selectTypeEnhanceEle;
	/// <summary>
	/// Divisor applied to the item's base cost in GetCostMoney.
	/// </summary>
	private readonly int COST_DIVISION_INDEX = 2;
	//-------------------------------------------------
	// property
	//-------------------------------------------------
	public EquipItemInfo[] EquipItemList { get { return m_equipItemList; } }
	/// <summary>
	/// Looks up by the slot the item select menu last reported; index 0 until a choice is made.
	/// </summary>
	public EquipItemInfo SelectEquipItem { get { return m_equipItemList[(int)m_selectParts]; } }
	public int MyMoney { get { return m_MyMoney; } }
	public ItemTypeEnhanceElement SelectTypeEnhanceEle { get { return m_selectTypeEnhanceEle; } }

	//-------------------------------------------------
	// function
	//-------------------------------------------------

	static public EquipTypeEnhanceManager Create()
	{
		// Only one manager is kept; an existing instance is destroyed before the new UI is built.
		if( inst != null )
		{
			Destroy(inst);
		}
		GameObject uiObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "EquipTypeEnhanceManager");
		inst = uiObject.GetComponent<EquipTypeEnhanceManager>();
		return inst;
	}

	// Use this for initialization
	void Start ()
	{
		// Menus do not exist until Init finishes, so the first state change runs in its completion
		// callback.
		StartCoroutine(Init(
			() => 
			{
				inst.ChangeState(State.EquipItemSelect);
			} 
		));
	}

	/// <summary>
	/// Clears the static instance and removes the three menus, which are separate UI objects.
	/// </summary>
	void OnDestroy()
	{
		inst = null;
		Destroy(m_EnhanceItemSelectMenu.gameObject);
		Destroy(m_EnhanceTypeSelectMenu.gameObject);
		Destroy(m_EquipTypeEnhanceConfirmMenu.gameObject);
	}

	/// <summary>
	/// Each request is awaited in turn, so later steps can use earlier results; the equip list must
	/// arrive before the slot array can be sized.
	/// </summary>
	IEnumerator Init(System.Action dst)
	{
		CommonUtilBase.CreateConnectDialog();

		// ユーザーのバッグアイテムリスト受信
		yield return CommonApi.GetInventoryItemListStart( (inventory) => { m_BagItemList = inventory.inBag; });

		// ユーザーのガレージアイテムリスト受信
		yield return CommonApi.ListupGarageStart( (garageItems, garageMax) => { m_GarageItemList = garageItems; });

		// 所持金を取得
		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>( (status) => { m_MyMoney = status.inHaveMoney; }, new ChrStatRequestPacket()  );

		// ユーザーの装備アイテムリスト取得
		yield return CommonUtil.GetEquipList( (equipList) => { m_EqListPacket = equipList; });

		// 装備アイテムの数分実施
		m_equipItemList = new EquipItemInfo[m_EqListPacket.inEquipItemList.Length];

		// Each lambda captures its own copy of j, so it writes its own slot and sets the matching
		// EquipParts.
		for( int i = 0; i < m_equipItemList.Length; ++i )
		{
			// エクイップno取得
			int j = i;
			yield return GetEquipItemInfo( (info) => { info.EquipParts = (EquipListResponsePacket.EquipParts)j; m_equipItemList[j] = info; }, m_EqListPacket.inEquipItemList[i] );
		}

		// メニューの作成
		if( m_EnhanceItemSelectMenu == null ) m_EnhanceItemSelectMenu = EquipTypeEnhanceItemSelectMenu.Create( (EquipListResponsePacket.EquipParts parts) => { m_selectParts = parts; } );
		if( m_EnhanceTypeSelectMenu == null ) m_EnhanceTypeSelectMenu = EquipTypeEnhanceTypeSelectMenu.Create( (ItemTypeEnhanceElement typeEnhanceEle) => { m_selectTypeEnhanceEle = typeEnhanceEle; } );
		if( m_EquipTypeEnhanceConfirmMenu == null ) m_EquipTypeEnhanceConfirmMenu = EquipTypeEnhanceConfirmMenu.Create();

		// The dialog is removed only after data and menus are ready, and then the caller's
		// continuation runs.
		CommonUtilBase.DeleteConnectDialog();

		if( dst != null ) dst();
	}

	/// <summary>
	/// Collects every stack with the same itemNo, bag first and then garage, and returns an empty
	/// list when none match.
	/// </summary>
	public List<InventoryListResponsePacket.Bag> FindItem( TypeEnhanceCostItemInfo cost_item )
	{
		List<InventoryListResponsePacket.Bag> matches = new List<InventoryListResponsePacket.Bag>();
		for( int n = 0; n < m_BagItemList.Length; n++ )
		{
			var bag = m_BagItemList[n];
			if( bag.itemNo == cost_item.id ) matches.Add(bag);
		}

		{
			var t = m_GarageItemList;
			for( int n = 0; n < t.Length; n++ )
			{
				var bag = t[n];
				if( bag.itemNo == cost_item.id ) matches.Add(bag);
			}
		}
		return matches;
	}

	public string GetCostMoneyString()
	{
		// 報酬を求める
		string dst = string.Empty;

		{
			int money = GetCostMoney();
			// The amount goes in slot {1} and the red "short" or blue "affordable" note goes in
			// slot {0}.
			dst = string.Format("必要金額:{1}円 {0}", (isEnableCostMoney() == false)?"<color=red>(不足してます)</color>" : "<color=blue>(購入可能です)</color>", money);
		}
		return dst;
	}

	public bool isEnableCostMoney()
	{
		// With 400 money and a cost of 500, s is -100, so the check fails; an exact match passes.
		int s = m_MyMoney - GetCostMoney();
		return s >= 0;
	}

	/// <summary>
	/// Reads Bag.Value of the selected slot, so a slot with a bag entry must be selected first.
	/// Integer division rounds down, e.g. a cost of 1001 gives 500.
	/// </summary>
	private int GetCostMoney()
	{
		int dst = 0;
		var item = GlobalResources.GLOBAL_RESOURCES.itemData.find( SelectEquipItem.Bag.Value.itemNo );
		if( item != null )
		{
			dst = item.cost / COST_DIVISION_INDEX;
		}
		return dst;
	}

	/// <summary>
	/// Fills two parallel text blocks, one line per required item, and returns true only if every
	/// required item is held in enough quantity. A null element clears both texts and returns
	/// false.
	/// </summary>
	public bool GetCostItemString( ItemTypeEnhanceElement typeEnhanceEle, ref string desc_text, ref string count_text )
	{
		if( typeEnhanceEle == null )
		{
			count_text = string.Empty;
			desc_text = string.Empty;
			return false;
		}

		// 文字列の生成
		TypeEnhanceCostItemInfo[] cost_item_list = new TypeEnhanceCostItemInfo[] {	typeEnhanceEle.cost_item1, typeEnhanceEle.cost_item2, typeEnhanceEle.cost_item3 };

		// 必要なアイテムのチェック
		string dst = string.Empty;
		string count_dst = string.Empty;
		
		bool dst_flag = true;
		for( int i = 0; i < cost_item_list.Length; i++ )
		{
			var cost_item = cost_item_list[i];
			// Unused cost entries with zero or negative num, and ids missing from item data, add
			// no line and cannot fail the check.
			if( cost_item.num <= 0 ) continue;

			var e = GlobalResources.GLOBAL_RESOURCES.itemData.find( cost_item.id );
			if( e == null ) continue;

			// 必要なアイテムを所持
			var ownedBags = FindItem( cost_item );

			string color = "<color=red>";
			int count = 0;
			// Counts are summed over all matching stacks in bag and garage; stacks of 2 and 2
			// against a need of 3 give 4 and a blue line.
			for( int n = 0; n < ownedBags.Count; n++ )
			{
				var bag = ownedBags[n];
				count += bag.itemCount;
			}

			if( count >= cost_item.num ) color = "<color=blue>";
			else dst_flag = false;
	
			// A newline separator is added only after the first line, so the text has no leading
			// break.
			count_dst += string.Format( "{0}{1}必要:{2}</color>","".Equals(count_dst)?"":"\n", color, cost_item.num );
			dst += string.Format( "{0}{2} {1}すでに{3}持っている</color>", "".Equals(dst)?"":"\n", color, e.jpName, count );
		}

		desc_text = dst;
		count_text = count_dst;

		return dst_flag;
	}

	/// <summary>
	/// Searches only the bag list, not the garage, and returns null when no unique number matches.
	/// </summary>
	public InventoryListResponsePacket.Bag? FindBagItemUnqNo( System.Int64 uid )
	{
		int index = System.Array.FindIndex( m_BagItemList, (bag) => bag.itemUniqueNo == uid );
		if( index >= 0 ) return m_BagItemList[index];
		return null;
	}

	/// <summary>
	/// Calls the callback before finishing and never waits on the network. Weapons and armor get
	/// detail packets; accessories and jewels carry only the bag entry.
	/// </summary>
	IEnumerator GetEquipItemInfo( System.Action<EquipItemInfo> dst, System.Int64 uid )
	{
		var bag = FindBagItemUnqNo( uid );
		if( bag.HasValue == true )
		{
			// Nothing checks item for null before its flags are read.
			ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find( bag.Value.itemNo );
			ItemInfoWeaponResponsePacket weaponInfo = null;
			ItemInfoClothingResponsePacket clothInfo = null;

			if( item.isWeapon )
			{
				weaponInfo = CommonUtil.GetDisguiseWeaponUniquePacket(bag.Value);
			}
			else if( item.isArmor )
			{
				clothInfo = CommonUtil.GetDisguiseClothUniquePacket(bag.Value);
			}
			else if( item.isAccessory )
			{
			}
			else if( item.isJewel )
			{
			}

			if( dst != null ) dst(new EquipItemInfo(bag, weaponInfo, clothInfo));
		}
		else
		{
			if( dst != null ) dst(new EquipItemInfo());
		}
		yield break;
	}

	/// <summary>
	/// Every state except Close first sets which menus are visible; the three screen states then
	/// show one menu and refresh it.
	/// </summary>
	public void ChangeState( State state )
	{
		switch (state)
		{
			case State.None:
				m_EnhanceItemSelectMenu.gameObject.SetActive(false);
				m_EnhanceTypeSelectMenu.gameObject.SetActive(false);
				m_EquipTypeEnhanceConfirmMenu.gameObject.SetActive(false);
				break;
			case State.EquipItemSelect:
				m_EnhanceItemSelectMenu.gameObject.SetActive(true);
				m_EnhanceTypeSelectMenu.gameObject.SetActive(false);
				m_EquipTypeEnhanceConfirmMenu.gameObject.SetActive(false);
				StartCoroutine(m_EnhanceItemSelectMenu.InitInfo());
				break;
			case State.EnhanceTypeSelect:
				m_EnhanceItemSelectMenu.gameObject.SetActive(false);
				m_EnhanceTypeSelectMenu.gameObject.SetActive(true);
				m_EquipTypeEnhanceConfirmMenu.gameObject.SetActive(false);
				StartCoroutine(m_EnhanceTypeSelectMenu.InitInfo());
				break;
			case State.Confirm:
				m_EnhanceItemSelectMenu.gameObject.SetActive(false);
				m_EnhanceTypeSelectMenu.gameObject.SetActive(false);
				m_EquipTypeEnhanceConfirmMenu.gameObject.SetActive(true);
				StartCoroutine(m_EquipTypeEnhanceConfirmMenu.InitInfo());
				break;
			// Hides everything and reloads all server data, then returns to item selection with
			// fresh lists.
			case State.ReInit:
				m_EnhanceItemSelectMenu.gameObject.SetActive(false);
				m_EnhanceTypeSelectMenu.gameObject.SetActive(false);
				m_EquipTypeEnhanceConfirmMenu.gameObject.SetActive(false);
				StartCoroutine( Init( 
					() => 
					{
						inst.ChangeState(State.EquipItemSelect);
					}
				));
				break;

			case State.Close:
			{
				// Destroying this object triggers OnDestroy, which removes the menus before the
				// base menu UI is created.
				Destroy(gameObject);
				CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "BaseMenu", false);
				break;
			}
		}
	}
}
