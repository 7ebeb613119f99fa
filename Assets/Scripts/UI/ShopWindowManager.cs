using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The NPC shop window (Prefabs/PointGetWindow/ShopWindow/ShopWindow): holds the shop's texts,
/// categories, bag state and the items chosen to sell, and switches between its child windows
/// (buy/sell select, category select, item list with the buy count input, sell count input, sell
/// confirm). An NPC's shop (Create) sells the goods of its shop numbers in the master data; in
/// guild point mode the sold items are turned into guild points.
/// </summary>
public class ShopWindowManager : MonoBehaviour
{
	/// <summary>
	/// Keys of the confirm window's texts in m_TextDict (after the numbered shop texts), and the shop's own texts for
	/// the numbers whose SHOP_TEXT row ShopSellItemCountWindow's material texts read (the row's words do not fit here).
	/// </summary>
	public enum TextIndex
	{
		KAITORI = TEXT_NO_MAX + 1,
		SAVE_POINT,
		SHOP_CONFIRM_GP,
		SHOP_CONFIRM_SELL,
		SHOP_CONFIRM_SELL_2,
		WINDOW_CANCEL,
		WINDOW_KAITORI,
		WINDOW_OK,
		BUY_TOTAL_PRICE = 31,
		BUY_RESULT_TITLE = 36,
		BUY_LIMIT_AT_ONE_TIME = 40,
		SELL_COUNT = 72,
	}

	/// <summary>A buy category: the item kind and sub kind (sub kind 0 is "all").</summary>
	public class ShopCategoryInfo
	{
		public ItemElementBase.NewItemKind mainKind;
		public ItemElementBase.NewItemSubKind subKind;

		public ShopCategoryInfo(ItemElementBase.NewItemKind mainKind, ItemElementBase.NewItemSubKind subKind)
		{
			this.mainKind = mainKind;
			this.subKind = subKind;
		}

		public override bool Equals(object obj)
		{
			ShopCategoryInfo other = obj as ShopCategoryInfo;
			return other != null && other.mainKind == mainKind && other.subKind == subKind;
		}

		public override int GetHashCode()
		{
			return ((int)mainKind << 16) ^ (int)subKind;
		}
	}

	/// <summary>An item chosen to sell and how many of it.</summary>
	public class SellItemInfo
	{
		public int itemNo;
		public long itemUniqueNo;
		public int count;
		/// <summary>The item is bound to a character (released for it).</summary>
		public bool isReleaseLv;
	}

	private enum eState
	{
		Load,
		BuySellSelect,
		CategorySelect,
		MainBuy,
		SellCount,
		SellConfirm,
		End,
	}

	/// <summary>Guild points are counted in units of this many delivery points.</summary>
	public const int GUILD_POINT_CONVERT_RATE = 1000;
	private const string PREFAB_PATH = "Prefabs/PointGetWindow/ShopWindow/ShopWindow";
	// The numbered shop texts are the string table's SHOP_TEXT_<n> entries (TextIndex's numbered members read rows of their own).
	private const int TEXT_NO_MAX = 200;
	private const string SHOP_TEXT_KEY = "SHOP_TEXT_";

	public CompactDictionary<int, string> m_TextDict;
	public CompactDictionary<ShopCategoryInfo, List<int>> m_CategoryItemDic = new CompactDictionary<ShopCategoryInfo, List<int>>();
	public List<int> m_AllBuyItemList = new List<int>();
	public ShopCategoryInfo m_NowSelectCategory = new ShopCategoryInfo(ItemElementBase.NewItemKind.NONE, ItemElementBase.NewItemSubKind.NEW_ITEM_SUBKIND_ALL);
	public string m_SelectCategoryName = string.Empty;
	/// <summary>Guild points held after the last sale (delivery points / GUILD_POINT_CONVERT_RATE).</summary>
	public int m_SavePos;
	public bool isLoadingBuyItemInfo;

	// The child windows of the prefab.
	[SerializeField]
	private ShopBuySellSelectWindow m_BuySellSelect;
	[SerializeField]
	private ShopCategorySelectWindow m_CategorySelect;
	[SerializeField]
	private ShopMainBuyWindow m_MainBuy;
	[SerializeField]
	private ShopBuyCountInputWindow m_BuyDetail;
	[SerializeField]
	private ShopSellItemCountWindow m_SellCount;
	[SerializeField]
	private ShopSellConfirmWindow m_SellConfirm;
	private eState m_State = eState.Load;
	private bool m_IsBulkSale;
	private List<InventoryListResponsePacket.Bag> m_SellCandidates = new List<InventoryListResponsePacket.Bag>();
	private List<SellItemInfo> m_SellItemInfoList = new List<SellItemInfo>();
	private InventoryListResponsePacket m_BagPacket;
	private EquipListResponsePacket m_EquipListPacket;
	private bool m_IsLoadComplete;
	private int m_ShopNo;

	public bool IsUseItemShop { get; set; }
	public bool IsGuildPointGet { get; private set; }
	public bool IsNoDetailCheck { get; set; }
	public bool IsCntCheck { get; set; }
	public bool IsNoUpgradeItemCheck { get; set; }
	public bool IsNoRareItemCheck { get; set; }
	public NPCType NpcType { get; set; }
	public int BagFrameUse { get; private set; }
	public int BagFrameMax { get; private set; }
	public int BagWeight { get; private set; }
	public int BagWeightMax { get; private set; }
	public ShopMainBuyWindow MainBuyMenu { get { return m_MainBuy; } }
	public ShopBuyCountInputWindow BuyDetailMenu { get { return m_BuyDetail; } }
	public List<SellItemInfo> SellItemInfoList { get { return m_SellItemInfoList; } }
	public EquipListResponsePacket EquipListPacket { get { return m_EquipListPacket; } }
	public bool IsLoadComplete { get { return m_IsLoadComplete; } }

	private void Awake()
	{
		LoadText();
		if (m_BuySellSelect != null) m_BuySellSelect.SetManager(this);
		if (m_CategorySelect != null) m_CategorySelect.SetManager(this);
		if (m_MainBuy != null) m_MainBuy.SetManager(this);
		if (m_BuyDetail != null) m_BuyDetail.SetManeger(this);
		if (m_SellCount != null) m_SellCount.SetManager(this);
		if (m_SellConfirm != null) m_SellConfirm.SetManager(this);
		UIManager.MainUIVisible = false;
	}

	private void LoadText()
	{
		m_TextDict = new CompactDictionary<int, string>();
		for (int i = 0; i <= TEXT_NO_MAX; i++)
		{
			m_TextDict.Add(i, StringTable.GetStringTable(SHOP_TEXT_KEY + i));
		}
		foreach (TextIndex index in System.Enum.GetValues(typeof(TextIndex)))
		{
			m_TextDict[(int)index] = StringTable.GetStringTable(index);
		}
		// The buy/sell select's texts, keyed by StringTable.GENERAL_NPC's members (numbered apart from these).
		foreach (StringTable.GENERAL_NPC index in System.Enum.GetValues(typeof(StringTable.GENERAL_NPC)))
		{
			m_TextDict[(int)index] = StringTable.GetStringTable(index);
		}
	}

	/// <summary>
	/// Opens the shop of an NPC at the buy/sell select; the window destroys itself when closed.
	/// </summary>
	public static ShopWindowManager Create(NPCElement npc)
	{
		GameObject shopObject = (GameObject)Instantiate(Resources.Load(PREFAB_PATH));
		shopObject.name = "ShopWindow";
		ShopWindowManager shop = shopObject.GetComponent<ShopWindowManager>();
		shop.SetNpcShop(npc);
		return shop;
	}

	/// <summary>
	/// Sells the goods of the NPC's shops: the tool shop lists them all at once, the other shops
	/// by category (item kind and sub kind).
	/// </summary>
	private void SetNpcShop(NPCElement npc)
	{
		IsGuildPointGet = false;
		m_IsBulkSale = false;
		NpcType = (NPCType)npc.npcType;
		IsUseItemShop = NpcType == NPCType.NPC_DOUGUYASAN;
		m_ShopNo = npc.shopNo;
		NpcShopData shopData = GlobalResources.GLOBAL_RESOURCES.npcShopData;
		if (shopData != null)
		{
			AddBuyItems(shopData.FindItemNos(npc.shopNo));
			foreach (int shopNo in npc.shopNos)
			{
				AddBuyItems(shopData.FindItemNos(shopNo));
			}
		}
		StartCoroutine(StartTask(eState.BuySellSelect));
	}

	private void AddBuyItems(List<int> itemNos)
	{
		foreach (int itemNo in itemNos)
		{
			ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
			if (item == null)
			{
				continue;
			}
			m_AllBuyItemList.Add(itemNo);
			ShopCategoryInfo category = new ShopCategoryInfo((ItemElementBase.NewItemKind)item.itemKind, (ItemElementBase.NewItemSubKind)item.itemsubKind);
			List<int> items;
			if (!m_CategoryItemDic.TryGetValue(category, out items))
			{
				items = new List<int>();
				m_CategoryItemDic.Add(category, items);
			}
			items.Add(itemNo);
		}
	}

	/// <summary>Opens the shop to sell items for guild points, starting at the buy/sell select.</summary>
	public void SetGuildPointGet()
	{
		IsGuildPointGet = true;
		m_IsBulkSale = false;
		StartCoroutine(StartTask(eState.BuySellSelect));
	}

	/// <summary>Sells, for guild points, every bag item the checks let through in one go.</summary>
	public void SetGuildPointBulkGet()
	{
		IsGuildPointGet = true;
		m_IsBulkSale = true;
		StartCoroutine(StartTask(eState.SellCount));
	}

	private IEnumerator StartTask(eState first)
	{
		EndAllWindows();
		RequestLoadPacket();
		while (!m_IsLoadComplete)
		{
			yield return null;
		}
		ChangeState(first);
	}

	/// <summary>Reloads the bag, the equipment and the money; IsLoadComplete turns true when all arrived.</summary>
	public void RequestLoadPacket()
	{
		m_IsLoadComplete = false;
		StartCoroutine(LoadPacketTask());
	}

	private IEnumerator LoadPacketTask()
	{
		yield return CommonApi.GetInventoryItemListStart((InventoryListResponsePacket res) => { m_BagPacket = res; });
		yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>((EquipListResponsePacket res) => { m_EquipListPacket = res; }, new EquipListRequestPacket());
		int money = 0;
		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>((ChrStatResponsePacket res) =>
		{
			money = res.inHaveMoney;
			BagWeightMax = res.inMaxWeight;
		}, new ChrStatRequestPacket());
		UpdateBagInfo();
		if (m_BuyDetail != null)
		{
			// The buy count input caps the count by this money at its next Init.
			m_BuyDetail.SetMoneyLabel(money);
		}
		m_IsLoadComplete = true;
	}

	private void UpdateBagInfo()
	{
		BagFrameUse = 0;
		BagWeight = 0;
		if (m_BagPacket == null || m_BagPacket.inBag == null)
		{
			return;
		}
		BagFrameMax = m_BagPacket.inBagFrameCount;
		foreach (InventoryListResponsePacket.Bag bag in m_BagPacket.inBag)
		{
			BagFrameUse++;
			ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
			if (item != null)
			{
				BagWeight += item.weight * bag.itemCount;
			}
		}
	}

	/// <summary>The buy count input is waiting for a purchase to finish.</summary>
	public bool IsBuyWait()
	{
		return m_BuyDetail != null && m_BuyDetail.IsBuyWait();
	}

	/// <summary>Shows the chosen item in the buy count input.</summary>
	public void SetPlanBuyItem(ShopItemBar.SHOP_ITEM item, string effectText)
	{
		if (m_BuyDetail == null)
		{
			return;
		}
		isLoadingBuyItemInfo = true;
		m_BuyDetail.Boot();
		StartCoroutine(m_BuyDetail.Init(item, effectText, () => { isLoadingBuyItemInfo = false; }));
	}

	/// <summary>Turns the item list's buttons on or off while the buy count input is busy.</summary>
	public void AllButtonOnOff(bool isOn)
	{
		if (m_MainBuy != null)
		{
			m_MainBuy.ButtonOnOff(isOn);
		}
	}

	/// <summary>
	/// Back to the item list after a purchase; reload reads the bag and money again, reboot rebuilds
	/// the list once they arrived (its first item is planned with the new money).
	/// </summary>
	public void ChangeToMain(bool reload, bool reboot)
	{
		if (reload)
		{
			RequestLoadPacket();
		}
		if (reboot && m_MainBuy != null)
		{
			StartCoroutine(RebootMainTask());
		}
	}

	private IEnumerator RebootMainTask()
	{
		while (!m_IsLoadComplete)
		{
			yield return null;
		}
		m_MainBuy.Boot(m_ShopNo);
	}

	private void ChangeState(eState state)
	{
		EndAllWindows();
		m_State = state;
		switch (state)
		{
			case eState.BuySellSelect:
				m_BuySellSelect.Boot();
				break;
			case eState.CategorySelect:
				m_CategorySelect.Boot();
				break;
			case eState.MainBuy:
				m_MainBuy.Boot(m_ShopNo);
				if (m_BuyDetail != null) m_BuyDetail.Boot();
				break;
			case eState.SellCount:
				m_SellItemInfoList.Clear();
				CollectSellCandidates();
				NextSellItem();
				break;
			case eState.SellConfirm:
				m_SellConfirm.Boot();
				break;
			case eState.End:
				// As the other shops end (AcShopManager): the HUD and play come back.
				UIManager.MainUIVisible = true;
				SceneManager.invalidGamePlay = false;
				Destroy(gameObject);
				break;
		}
	}

	private void EndAllWindows()
	{
		if (m_BuySellSelect != null) m_BuySellSelect.End();
		if (m_CategorySelect != null) m_CategorySelect.End();
		if (m_MainBuy != null) m_MainBuy.End();
		if (m_BuyDetail != null) m_BuyDetail.End();
		if (m_SellCount != null) m_SellCount.End();
		if (m_SellConfirm != null) m_SellConfirm.End();
	}

	/// <summary>The bag items that may be sold: unlocked, and not rare or upgraded when those checks are on.</summary>
	private void CollectSellCandidates()
	{
		m_SellCandidates.Clear();
		if (m_BagPacket == null || m_BagPacket.inBag == null)
		{
			return;
		}
		foreach (InventoryListResponsePacket.Bag bag in m_BagPacket.inBag)
		{
			ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
			if (item == null || bag.locked)
			{
				continue;
			}
			if (IsGuildPointGet && item.paymentValue <= 0)
			{
				continue;
			}
			if (IsNoRareItemCheck && item.rare >= 3)
			{
				continue;
			}
			if (IsNoUpgradeItemCheck && bag.arousal_count.HasValue && bag.arousal_count.Value > 0)
			{
				continue;
			}
			m_SellCandidates.Add(bag);
		}
	}

	/// <summary>
	/// Offers the next candidate: in a bulk sale (or without the count check) its whole stack is
	/// taken; otherwise the sell count input asks how many.
	/// </summary>
	private void NextSellItem()
	{
		while (m_SellCandidates.Count > 0)
		{
			InventoryListResponsePacket.Bag bag = m_SellCandidates[0];
			if (m_IsBulkSale || !IsCntCheck)
			{
				m_SellCandidates.RemoveAt(0);
				AddSellItem(bag, bag.itemCount);
				continue;
			}
			m_SellCount.Boot(bag.itemNo, bag.itemUniqueNo, bag.itemCount, bag.released_character_no, bag.uneven_reduce, bag);
			return;
		}
		if (m_SellItemInfoList.Count > 0)
		{
			ChangeState(eState.SellConfirm);
		}
		else
		{
			ChangeState(IsGuildPointGet && m_IsBulkSale ? eState.End : eState.BuySellSelect);
		}
	}

	private void AddSellItem(InventoryListResponsePacket.Bag bag, int count)
	{
		if (count <= 0)
		{
			return;
		}
		SellItemInfo info = new SellItemInfo();
		info.itemNo = bag.itemNo;
		info.itemUniqueNo = bag.itemUniqueNo;
		info.count = count;
		info.isReleaseLv = bag.released_character_no != 0;
		m_SellItemInfoList.Add(info);
	}

	private void Update()
	{
		switch (m_State)
		{
			case eState.BuySellSelect:
				if (!m_BuySellSelect.IsEnd) break;
				switch (m_BuySellSelect.SelectKind)
				{
					case ShopBuySellSelectWindow.eSelect.Buy:
						ChangeState(IsUseItemShop ? eState.MainBuy : eState.CategorySelect);
						break;
					case ShopBuySellSelectWindow.eSelect.Sell:
						m_IsBulkSale = false;
						ChangeState(eState.SellCount);
						break;
					case ShopBuySellSelectWindow.eSelect.BulkSale:
						m_IsBulkSale = true;
						ChangeState(eState.SellCount);
						break;
					case ShopBuySellSelectWindow.eSelect.Close:
						ChangeState(eState.End);
						break;
				}
				break;
			case eState.CategorySelect:
				if (!m_CategorySelect.IsEnd) break;
				ChangeState(m_CategorySelect.SelectKind == ShopCategorySelectWindow.eSelect.Ok ? eState.MainBuy : eState.BuySellSelect);
				break;
			case eState.MainBuy:
				if (!m_MainBuy.IsEnd) break;
				ChangeState(IsUseItemShop ? eState.BuySellSelect : eState.CategorySelect);
				break;
			case eState.SellCount:
				if (m_SellCount == null || !m_SellCount.IsEnd || m_SellCandidates.Count == 0) break;
				InventoryListResponsePacket.Bag bag = m_SellCandidates[0];
				m_SellCandidates.RemoveAt(0);
				if (m_SellCount.SelectKind == ShopSellItemCountWindow.eSelect.Ok)
				{
					AddSellItem(bag, m_SellCount.ItemCount);
				}
				m_SellCount.End();
				NextSellItem();
				break;
			case eState.SellConfirm:
				if (!m_SellConfirm.IsEnd) break;
				ChangeState(IsGuildPointGet && m_IsBulkSale ? eState.End : eState.BuySellSelect);
				break;
		}
	}
}
