/*
 * Shows a paged list of street-stall auction listings for the buy screen, fetching them from the
 * server according to the search mode held in StreetStallManager: newest, category, item name, or
 * a single market item number. Init, the update button and a sort change run AllClearItem, which
 * stops any running fetch, clears the page lists and then starts GetItemList and UpdateBar side by
 * side. UpdateBar waits until the fetch has set a page count, fills the bars of the current page,
 * selects the first one and requests detail packets for equipment rows. Every fetched listing is
 * checked against m_CheckAllItemList or a local list for duplicates, filtered by the owner
 * blacklist and cut into pages of PAGE_MAX_BAR entries. The m_isPushButton flag serializes user
 * actions: a click or page change sets it, and the work it starts clears it when done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StStallBuySearchPageWindow : UiPanelControl
{
	public enum EQ_SITE
	{
		RIGHT_HAND,
		LEFT_HAND,
		HEAD,
		TOP,
		BOTTOM,
		ACCE1,
		ACCE2,
		MAX
	}

	/// <summary>
	/// Only New, PriceUp and PriceDown are offered in the pull-down built by Init; the two level
	/// kinds map to no AuctionOrder, so the server requests send AuctionOrder.NONE for them.
	/// </summary>
	public enum SortKind
	{
		New = 0,
		PriceUp = 1,
		PriceDown = 2,
		EqLvLimitAsc = 3,
		EqLvLimitDesc = 4
	}

	/// <summary>
	/// Batch size for each recent-listing request, and also the target count: GetItemNew stops once
	/// it holds this many unique listings.
	/// </summary>
	private const int GET_RECENT_AUCTION_ITEM_NUM = 50;

	/// <summary>
	/// Number of bars per page; it is also the batch size for the category and equipment-level
	/// requests.
	/// </summary>
	private readonly int PAGE_MAX_BAR = 10;

	/// <summary>
	/// Cleared while the shop window is open, so OnBackKey does nothing until that window is gone.
	/// </summary>
	private bool m_backEnable = true;

	private const float UPDATE_DISABLE_COUNT = 60f;

	/// <summary>
	/// Number of item numbers sent in one chunk of the equipment-level search; for example, 450
	/// matches give chunks 0-199, 200-399 and 400-449.
	/// </summary>
	private const int EQLV_MAX_SEARCH_NUM = 200;

	/// <summary>
	/// Divides the number of matched item numbers in the name search to get its count of outer
	/// passes.
	/// </summary>
	private const int ITEM_NAME_MAX_SEARCH_NUM = 255;

	/// <summary>
	/// Local x of the back button in market-check mode, where the shop button is hidden.
	/// </summary>
	private const float backButtonMarketModePosX = 0f;

	/// <summary>
	/// Local x of the back button in normal mode, next to the shop button.
	/// </summary>
	private const float backbuttonNormalModePosX = 125f;

	[SerializeField]
	private PullDownListButton m_PullDownListButton;

	[SerializeField]
	private GameObject m_UpdateButton;

	[SerializeField]
	private GameObject m_BackButton;

	[SerializeField]
	private GameObject m_TitleLabelObj;

	[SerializeField]
	private GameObject m_ShopButton;

	[SerializeField]
	private UILabel m_ShopButtonLabel;

	[SerializeField]
	private ScrollBarPanel_lambda m_ScrollBarPanel;

	[SerializeField]
	private BarPageControl m_BarPageCtrl;

	private GameObject m_ButtonBackSprite;

	private List<StStallBuyItemBar> m_ItemBarList;

	private UILabel m_TitleLabelCom;

	private UILabel m_SortLabel;

	private SortKind m_NowSortKind;

	/// <summary>
	/// Pages in the order the fetch produced them; outside NEW mode this is the only list
	/// GetAucDispList reads.
	/// </summary>
	private List<List<AuctionDisplayInfo>> m_AuctionItemPageList;

	/// <summary>
	/// Price-ascending pages, filled only by GetItemNew for NEW mode.
	/// </summary>
	private List<List<AuctionDisplayInfo>> m_AuctionItemPageUpList;

	/// <summary>
	/// Price-descending pages, filled only by GetItemNew for NEW mode.
	/// </summary>
	private List<List<AuctionDisplayInfo>> m_AuctionItemPageDownList;

	/// <summary>
	/// Every listing accepted in the current search; it is used to drop repeats by display_no, and
	/// its count is the server offset in SearchCatItem.
	/// </summary>
	private List<AuctionDisplayInfo> m_CheckAllItemList;

	/// <summary>
	/// Cache of weapon detail packets by listing unique id; AllClearItem leaves it intact, so a
	/// refresh reuses earlier replies.
	/// </summary>
	private CompactDictionary<long, ItemInfoWeaponResponsePacket> m_WeaponUniqueInfo;

	private CompactDictionary<long, ItemInfoClothingResponsePacket> m_ClothUniqueInfo;

	/// <summary>
	/// Incremented by each finished GetEquipUniqueInfo; UpdateBar waits until it equals the number
	/// of requests it started.
	/// </summary>
	private int m_UniqueSetCount;

	/// <summary>
	/// Set by server callbacks to say whether another batch should be requested; AllClearItem sets
	/// it true before a fetch starts.
	/// </summary>
	private bool m_isNextPageLoad;

	/// <summary>
	/// True while GetItemList runs, so AllClearItem and UpdateBar can wait on it.
	/// </summary>
	private bool m_isGetItem;

	/// <summary>
	/// Asks a running fetch to stop storing results; the fetch loops check it after each server
	/// round.
	/// </summary>
	private bool m_GetItemForceOut;

	private StStallBuyItemBar m_NowSelectBar;

	private CompactDictionary<SortKind, string> m_SortKindStrDic;

	/// <summary>
	/// Last accepted page, written back into the page control when a page change arrives while work
	/// is still running.
	/// </summary>
	private int m_oldPage;

	[SerializeField]
	private UILabel m_UpdateButtonLabel;

	[SerializeField]
	private UILabel m_SortNameLabel;

	[SerializeField]
	private UILabel m_BackButtonLabel;

	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// Busy flag for the window: it is set when a click, bar press or page change starts work, and
	/// cleared when that work finishes.
	/// </summary>
	private bool m_isPushButton;

	public bool IsUpdateTask
	{
		get
		{
			return m_isPushButton;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		m_isGetItem = false;
		m_GetItemForceOut = false;
		m_TitleLabelCom = m_TitleLabelObj.GetComponent<UILabel>();
		m_ItemBarList = new List<StStallBuyItemBar>();
		m_SortKindStrDic = new CompactDictionary<SortKind, string>();
		// When the AC shop is disabled for this platform, the shop button is destroyed and its
		// label is dropped, so SetText and the focus list skip them.
		if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
		{
			if (m_ShopButton != null)
			{
				UnityEngine.Object.Destroy(m_ShopButton);
			}
			m_ShopButtonLabel = null;
		}
		m_WeaponUniqueInfo = new CompactDictionary<long, ItemInfoWeaponResponsePacket>();
		m_ClothUniqueInfo = new CompactDictionary<long, ItemInfoClothingResponsePacket>();
		// Bar clicks are ignored while a purchase task runs; PushItemBar also ignores them while
		// the window is busy.
		m_ScrollBarPanel.BarClickFunc = delegate(GameObject bar)
		{
			if (!StreetStallManager.inst.IsBuyItemTaskExec)
			{
				StartCoroutine(PushItemBar(bar));
			}
		};
		m_NowSortKind = SortKind.New;
		m_AuctionItemPageList = new List<List<AuctionDisplayInfo>>();
		m_AuctionItemPageUpList = new List<List<AuctionDisplayInfo>>();
		m_AuctionItemPageDownList = new List<List<AuctionDisplayInfo>>();
		m_CheckAllItemList = new List<AuctionDisplayInfo>();
		m_isNextPageLoad = false;
		SetFocus();
		// Page 0 with no pages until the first fetch sets a count.
		m_BarPageCtrl.NowPage = (m_oldPage = 0);
		m_BarPageCtrl.MaxPage = 0;
		// A page change made while busy is undone by restoring m_oldPage; otherwise the page is
		// recorded, the window is marked busy and the bars are refilled for it.
		m_BarPageCtrl.UpdateFunc = delegate(int page)
		{
			if (m_isPushButton)
			{
				m_BarPageCtrl.NowPage = m_oldPage;
			}
			else
			{
				m_oldPage = page;
				m_isPushButton = true;
				if (!StreetStallManager.inst.IsBuyItemTaskExec)
				{
					StartCoroutine(UpdateBar());
				}
			}
		};
	}

	private void SetText()
	{
		StreetStallManager inst = StreetStallManager.inst;
		m_UpdateButtonLabel.text = inst.m_TextDict[88];
		m_SortNameLabel.text = inst.m_TextDict[89];
		if (m_ShopButtonLabel != null)
		{
			m_ShopButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BUTTON_SEE_AUC_SHOP);
		}
		m_BackButtonLabel.text = inst.m_TextDict[133];
	}

	private void Start()
	{
		SetText();
	}

	private void OnEnable()
	{
		// Lets the window take input again when it is shown, because coroutines that would clear
		// the flag do not resume after the object is deactivated.
		m_isPushButton = false;
		ChangeLabel();
	}

	/// <summary>
	/// Builds the window title from the search mode; a category title is a prefix, a separator and
	/// the kind name, followed by the subcategory text between two fixed strings.
	/// </summary>
	private void ChangeLabel()
	{
		StreetStallManager inst = StreetStallManager.inst;
		if (StreetStallManager.inst.m_NowBuySearch == StreetStallManager.SerachSelect.NEW)
		{
			m_TitleLabelCom.text = inst.m_TextDict[85];
		}
		else if (StreetStallManager.inst.m_NowBuySearch == StreetStallManager.SerachSelect.CATEGORY)
		{
			// A category not listed here keeps the previous title text, and the subcategory suffix
			// is still appended to it.
			switch (StreetStallManager.inst.m_NowSearchCategory)
			{
			case ItemElementBase.NewItemKind.NEW_ITEM_KIND_HEAD:
				m_TitleLabelCom.text = inst.m_TextDict[86] + Module.gwo<string>(1455851948u) + inst.m_TextDict[93];
				break;
			case ItemElementBase.NewItemKind.NEW_ITEM_KIND_BOTTOM:
				m_TitleLabelCom.text = inst.m_TextDict[86] + Module.gwl<string>(951931752u) + inst.m_TextDict[94];
				break;
			case ItemElementBase.NewItemKind.NEW_ITEM_KIND_ACCE:
				m_TitleLabelCom.text = inst.m_TextDict[86] + Module.gwo<string>(1455851948u) + inst.m_TextDict[95];
				break;
			case ItemElementBase.NewItemKind.NEW_ITEM_KIND_SET:
				m_TitleLabelCom.text = inst.m_TextDict[86] + Module.gwo<string>(1455851948u) + inst.m_TextDict[96];
				break;
			case ItemElementBase.NewItemKind.NEW_ITEM_KIND_ONEPIECE:
				m_TitleLabelCom.text = inst.m_TextDict[86] + Module.gwl<string>(951931752u) + inst.m_TextDict[97];
				break;
			case ItemElementBase.NewItemKind.NEW_ITEM_KIND_SHOES:
				m_TitleLabelCom.text = inst.m_TextDict[86] + Module.gwl<string>(951931752u) + inst.m_TextDict[98];
				break;
			}
			m_TitleLabelCom.text = m_TitleLabelCom.text + Module.gwn<string>(1671494968u) + GetSubCatText() + Module.gwn<string>(399546704u);
		}
		else if (StreetStallManager.inst.m_NowBuySearch == StreetStallManager.SerachSelect.ITEM_NAME)
		{
			m_TitleLabelCom.text = inst.m_TextDict[87] + Module.gwp<string>(4117334409u) + StreetStallManager.inst.m_SearchItemName + Module.gwo<string>(1986706330u);
		}
		else
		{
			m_TitleLabelCom.text = StringTable.GetStringTable(StringTable.TableData.WINDOW_BUY_TITLE);
		}
	}

	/// <summary>
	/// Returns the BL_TOP text whatever the current subcategory is.
	/// </summary>
	private string GetSubCatText()
	{
		StreetStallManager inst = StreetStallManager.inst;
		return inst.GetText(StreetStallManager.TEXT_KEY.BL_TOP);
	}

	public override void OnChildClick(GameObject component)
	{
		StreetStallManager inst = StreetStallManager.inst;
		// Clicks are dropped during a purchase task or while earlier work is running; UpdateBar
		// and ClickShopButtonTask clear the flag set below when they finish.
		if (inst.IsBuyItemTaskExec || m_isPushButton)
		{
			return;
		}
		m_isPushButton = true;
		string text = component.name;
		if (text == null)
		{
			return;
		}
		if (text == Module.gwn<string>(497320334u))
		{
			ClickUpdateButton();
		}
		else if (text == Module.gwn<string>(1258581649u))
		{
			StartCoroutine(ClickShopButtonTask());
		}
		else if (text == Module.gwl<string>(2304762083u))
		{
			ClickBackButton();
		}
	}

	public override void OnBackKey()
	{
		// The back key does nothing while a connecting dialog exists, while the shop window is
		// open or during a purchase task.
		if (!ConnectingDialogBase.IsExist && m_backEnable && !StreetStallManager.inst.IsBuyItemTaskExec)
		{
			ClickBackButton();
		}
	}

	private void ClickUpdateButton()
	{
		StartCoroutine(AllClearItem());
	}

	/// <summary>
	/// Choosing the current kind again does nothing; otherwise the bars are hidden, paging restarts
	/// at page 1 and the whole list is fetched again, because every mode except NEW asks the server
	/// for data in the chosen order.
	/// </summary>
	private void ClickSortChangeButton(SortKind kind)
	{
		if (m_NowSortKind == kind)
		{
			return;
		}
		foreach (StStallBuyItemBar item in m_ItemBarList)
		{
			CommonUtilBase.SetActiveRecursively(item.gameObject, false);
		}
		m_NowSortKind = kind;
		m_oldPage = (m_BarPageCtrl.NowPage = 1);
		StartCoroutine(AllClearItem());
	}

	/// <summary>
	/// Returns to the screen that started this search mode.
	/// </summary>
	private void ClickBackButton()
	{
		switch (StreetStallManager.inst.m_NowBuySearch)
		{
		case StreetStallManager.SerachSelect.NEW:
			StreetStallManager.inst.ChangeBuySearchSelect();
			break;
		case StreetStallManager.SerachSelect.CATEGORY:
			StreetStallManager.inst.ChangeCategorySelect();
			break;
		case StreetStallManager.SerachSelect.ITEM_NAME:
			StreetStallManager.inst.ChangeNameInput();
			break;
		case StreetStallManager.SerachSelect.MARKET:
			StreetStallManager.inst.ChangeMarketToSellInput();
			break;
		}
	}

	/// <summary>
	/// Opens the AC shop, hides the main UI, moves the buy menu out and blocks the back key, then
	/// polls each frame until the shop object is destroyed before moving the menu back and allowing
	/// the back key again.
	/// </summary>
	private IEnumerator ClickShopButtonTask()
	{
		if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
		{
			// With the shop disabled, the busy flag set by OnChildClick is released at once.
			m_isPushButton = false;
			yield break;
		}
		GameObject shopWindow = AcShopManager.Create(delegate(GameConstants.WindowResult res)
		{
		}, AcShopTopWindow.AcShopCategory.ITEM_GACHA_ID, AvabelSetting.Instance.GetDataOnPlatform().ACShopGachaIdAuction).gameObject;
		m_isPushButton = false;
		UIManager.MainUIVisible = false;
		StreetStallManager.inst.ScreenInOutItemBuyMenu(isIn: true);
		m_backEnable = false;
		while (shopWindow != null)
		{
			yield return null;
		}
		m_backEnable = true;
		StreetStallManager.inst.ScreenInOutItemBuyMenu(isIn: false);
	}

	/// <summary>
	/// Creates PAGE_MAX_BAR bars through the scroll panel, each pushed to z -2 and blanked; the
	/// list callback stores them, and they stay hidden until UpdateBar fills them.
	/// </summary>
	private void CreateBar()
	{
		m_ScrollBarPanel.CreateAndSetBar(delegate(StStallBuyItemBar bar, int idx)
		{
			bar.transform.SetLocalPosZ(-2f);
			bar.SetNonName();
		}, delegate(List<StStallBuyItemBar> list)
		{
			m_ItemBarList = list;
		}, PAGE_MAX_BAR, Module.gwn<string>(1594236800u));
		m_ScrollBarPanel.ScrollReset();
		foreach (StStallBuyItemBar item in m_ItemBarList)
		{
			item.gameObject.SetActive(value: false);
		}
	}

	private IEnumerator UpdateBar()
	{
		CommonUtilBase.CreateConnectDialog();
		// Waits while no page count exists and the fetch is still running; each fetch that
		// finishes without being forced out leaves MaxPage at 1 or more, through AddEmptyPage if
		// nothing was found.
		while (m_BarPageCtrl.MaxPage == 0 && m_isGetItem)
		{
			yield return null;
		}
		// Bars are created on the first refresh only.
		if (m_ItemBarList.Count == 0)
		{
			CreateBar();
		}
		List<AuctionDisplayInfo> dispList = GetAucDispList();
		// Every bar is reset and unselected; bars past the end of the page are hidden.
		for (int i = 0; i < m_ItemBarList.Count; i++)
		{
			m_ItemBarList[i].ChangeNormalbar();
			m_ItemBarList[i].NonSelect();
			if (i >= dispList.Count)
			{
				CommonUtilBase.SetActiveRecursively(m_ItemBarList[i].gameObject, false);
				continue;
			}
			m_ItemBarList[i].gameObject.SetActive(value: true);
			m_ItemBarList[i].Item = dispList[i];
			m_ItemBarList[i].Price = dispList[i].unitprice;
		}
		// A non-empty page selects its first row and loads that row's detail; an empty page shows
		// bar 0 as a blank row and clears the detail pane, so at least one bar must exist.
		if (dispList.Count != 0)
		{
			m_ItemBarList[0].Select();
			StreetStallManager.inst.m_CompareItem = 0;
			yield return StreetStallManager.inst.InitBuyDetatil(m_ItemBarList[0].Item);
			m_NowSelectBar = m_ItemBarList[0];
		}
		else
		{
			m_ItemBarList[0].ChangeNormalbar();
			m_ItemBarList[0].gameObject.SetActive(value: true);
			m_ItemBarList[0].SetNonName();
			StreetStallManager.inst.BuyDetailItemNone();
		}
		m_UniqueSetCount = 0;
		int requestCount = 0;
		List<StStallBuyItemBar> barList = new List<StStallBuyItemBar>();
		// Only item kinds 2 and 3 get detail requests; GetEquipUniqueInfo asks for a weapon packet
		// for kind 2 and a clothing packet for any other kind.
		for (int j = 0; j < dispList.Count; j++)
		{
			ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(dispList[j].item_no);
			byte itemKind = (byte)item.itemKind;
			if (itemKind == 2 || itemKind == 3)
			{
				barList.Add(m_ItemBarList[j]);
			}
		}
		// Cached detail packets are applied at once; any other row starts a request and is
		// counted, so the wait below knows how many replies to expect.
		foreach (StStallBuyItemBar cbar in barList)
		{
			if (m_ClothUniqueInfo.ContainsKey(cbar.Item.item_uid))
			{
				cbar.SetClothingUniqueInfo(m_ClothUniqueInfo[cbar.Item.item_uid]);
			}
			else if (m_WeaponUniqueInfo.ContainsKey(cbar.Item.item_uid))
			{
				cbar.SetWeaponUniqueInfo(m_WeaponUniqueInfo[cbar.Item.item_uid]);
			}
			else
			{
				StartCoroutine(GetEquipUniqueInfo(cbar.Item.item_no, cbar.Item.item_uid, cbar));
				requestCount++;
			}
		}
		// Holds the connect dialog and the busy flag until every started detail request has
		// incremented m_UniqueSetCount.
		while (requestCount != m_UniqueSetCount)
		{
			yield return null;
		}
		m_ScrollBarPanel.ScrollReset();
		CommonUtilBase.DeleteConnectDialog();
		m_isPushButton = false;
		// The focus parts are rebuilt here because the bars did not exist when SetFocus ran in
		// Awake.
		m_FocusCom.SetParts(GetFocusObjList(), false);
		UIFocusManager.RequestFocus(m_FocusCom);
	}

	/// <summary>
	/// m_isGetItem brackets the fetch; m_GetItemForceOut is left set afterwards and is cleared
	/// again only by AllClearItem.
	/// </summary>
	public IEnumerator GetItemList()
	{
		m_isGetItem = true;
		switch (StreetStallManager.inst.m_NowBuySearch)
		{
		case StreetStallManager.SerachSelect.NEW:
			yield return GetItemNew();
			break;
		case StreetStallManager.SerachSelect.CATEGORY:
			yield return GetItemCategory();
			break;
		case StreetStallManager.SerachSelect.ITEM_NAME:
			yield return GetItemName();
			break;
		case StreetStallManager.SerachSelect.MARKET:
			yield return GetItemNo();
			break;
		}
		m_isGetItem = false;
		m_GetItemForceOut = true;
	}

	/// <summary>
	/// Appends pages of PAGE_MAX_BAR to an empty pageList; one page is always added first, so empty
	/// input gives one empty page. For example, 23 items start new pages at indexes 10 and 20,
	/// giving pages of 10, 10 and 3.
	/// </summary>
	private void DivideAuctionItem(List<List<AuctionDisplayInfo>> pageList, List<AuctionDisplayInfo> auctionList)
	{
		pageList.Add(new List<AuctionDisplayInfo>());
		int pageIndex = 0;
		for (int i = 0; i < auctionList.Count; i++)
		{
			if (i >= PAGE_MAX_BAR && i % PAGE_MAX_BAR == 0)
			{
				pageList.Add(new List<AuctionDisplayInfo>());
				pageIndex++;
			}
			pageList[pageIndex].Add(auctionList[i]);
		}
	}

	/// <summary>
	/// Requests recent listings in batches of 50 at offset receiveCnt, which counts everything
	/// received, repeats included, and drops repeats within tmpList and blacklisted owners.
	/// </summary>
	private IEnumerator GetItemNew()
	{
		List<AuctionDisplayInfo> tmpList = new List<AuctionDisplayInfo>();
		int receiveCnt = 0;
		int receiveCntMax = 1000;
		do
		{
			yield return CommonApi.AuctionDisplayListRecentStart(delegate(AuctionDisplayInfo[] batch, bool exist_repeat)
			{
				receiveCnt += batch.Length;
				// Stops after a short batch, a repeat flag from the server, 1000 received, or,
				// just below, 50 unique listings kept; AllClearItem must have set m_isNextPageLoad
				// true for more than one batch to be requested.
				if (batch.Length < GET_RECENT_AUCTION_ITEM_NUM || exist_repeat || receiveCntMax <= receiveCnt)
				{
					m_isNextPageLoad = false;
				}
				for (int i = 0; i < batch.Length; i++)
				{
					if (tmpList.Exists((AuctionDisplayInfo info) => info.display_no == batch[i].display_no) || StreetStallManager.inst.m_BlackList.Contains(batch[i].owner_no))
					{
						continue;
					}
					tmpList.Add(batch[i]);
				}
				if (tmpList.Count >= GET_RECENT_AUCTION_ITEM_NUM)
				{
					m_isNextPageLoad = false;
				}
			}, GET_RECENT_AUCTION_ITEM_NUM, receiveCnt, StreetStallManager.inst.SearchMinMoney, StreetStallManager.inst.SearchMaxMoney, StreetStallManager.inst.IgnoreNeedTicketItem, StreetStallManager.inst.IgnoreSettingPassword);
		}
		while (m_isNextPageLoad);
		if (m_GetItemForceOut)
		{
			yield break;
		}
		// DivideAuctionItem copies the entries into new page lists, so sorting tmpList afterwards
		// leaves the server-order pages intact. The page count rounds up: 50 items give (49 / 10)
		// + 1 = 5 pages, and 41 items also give 5.
		if (tmpList.Count != 0)
		{
			DivideAuctionItem(m_AuctionItemPageList, tmpList);
			tmpList.Sort((AuctionDisplayInfo x, AuctionDisplayInfo y) => x.unitprice - y.unitprice);
			DivideAuctionItem(m_AuctionItemPageUpList, tmpList);
			tmpList.Sort((AuctionDisplayInfo x, AuctionDisplayInfo y) => y.unitprice - x.unitprice);
			DivideAuctionItem(m_AuctionItemPageDownList, tmpList);
			m_BarPageCtrl.MaxPage = (tmpList.Count - 1) / PAGE_MAX_BAR + 1;
		}
		if (m_BarPageCtrl.MaxPage == 0)
		{
			AddEmptyPage();
		}
	}

	/// <summary>
	/// Matches the search text against each item's jpName, either exactly or as a substring, and
	/// outputs the matching item numbers.
	/// </summary>
	private void SetFilterArrayByName(out int[] itemNoS)
	{
		List<ItemElement> matchedItems = new List<ItemElement>();
		if (StreetStallManager.inst.m_isPerfectMatchSearchItemName)
		{
			matchedItems = GlobalResources.GLOBAL_RESOURCES.itemData.FindAll((ItemElement element) => element.jpName == StreetStallManager.inst.m_SearchItemName);
		}
		else
		{
			matchedItems = GlobalResources.GLOBAL_RESOURCES.itemData.FindAll((ItemElement element) => element.jpName.Contains(StreetStallManager.inst.m_SearchItemName));
		}
		itemNoS = matchedItems.ConvertAll((ItemElement item) => item.itemNo).ToArray();
	}

	/// <summary>
	/// Fetches listings for all matched item numbers in batches of 100, with orderStartIndex
	/// advanced by every listing returned, skipped ones included, and the inner loop running while
	/// the server reports more. The merged list is then sorted again on the client and appended to
	/// the pages.
	/// </summary>
	private IEnumerator GetItemName()
	{
		int[] ItemNoS;
		SetFilterArrayByName(out ItemNoS);
		if (ItemNoS.Length == 0)
		{
			AddEmptyPage();
			yield break;
		}
		// For example, 300 matched items give 300 / 255 + 1 = 2 passes; m_isNextPageLoad is set
		// true only once, before the first pass.
		int receiveTimes = ItemNoS.Length / ITEM_NAME_MAX_SEARCH_NUM + 1;
		List<AuctionDisplayInfo> auctionList = new List<AuctionDisplayInfo>();
		AuctionOrder order = AuctionOrder.NONE;
		switch (m_NowSortKind)
		{
		case SortKind.New:
			order = AuctionOrder.NEW_ITEM;
			break;
		case SortKind.PriceUp:
			order = AuctionOrder.PRICE_ASC;
			break;
		case SortKind.PriceDown:
			order = AuctionOrder.PRICE_DESC;
			break;
		}
		List<int> itemNoList = new List<int>(ItemNoS);
		m_isNextPageLoad = true;
		int orderStartIndex = 0;
		for (int times = 0; times < receiveTimes && itemNoList.Count > 0; times++)
		{
			while (m_isNextPageLoad)
			{
				List<AuctionDisplayInfo> tmpList = new List<AuctionDisplayInfo>();
				yield return CommonApi.AuctionDisplayListByItemNoStart(delegate(AuctionDisplayInfo[] displayInfos, bool arg2)
				{
					m_isNextPageLoad = arg2;
					orderStartIndex += displayInfos.Length;
					for (int i = 0; i < displayInfos.Length; i++)
					{
						if (m_CheckAllItemList.Exists((AuctionDisplayInfo info) => info.display_no == displayInfos[i].display_no) || StreetStallManager.inst.m_BlackList.Contains(displayInfos[i].owner_no))
						{
							continue;
						}
						tmpList.Add(displayInfos[i]);
					}
				}, 100, itemNoList.ToArray(), order, orderStartIndex, StreetStallManager.inst.SearchMinMoney, StreetStallManager.inst.SearchMaxMoney, StreetStallManager.inst.IgnoreNeedTicketItem, StreetStallManager.inst.IgnoreSettingPassword);
				auctionList.AddRange(tmpList.ToArray());
				m_CheckAllItemList.AddRange(tmpList);
			}
		}
		if (!m_GetItemForceOut && auctionList.Count != 0)
		{
			switch (m_NowSortKind)
			{
			case SortKind.New:
				// The New order sorts by display_no, largest first.
				auctionList.Sort((AuctionDisplayInfo x, AuctionDisplayInfo y) => (int)y.display_no - (int)x.display_no);
				break;
			case SortKind.PriceUp:
				auctionList.Sort((AuctionDisplayInfo x, AuctionDisplayInfo y) => x.unitprice - y.unitprice);
				break;
			case SortKind.PriceDown:
				auctionList.Sort((AuctionDisplayInfo x, AuctionDisplayInfo y) => y.unitprice - x.unitprice);
				break;
			}
			AddAuctionItemToPage(auctionList);
		}
		m_BarPageCtrl.MaxPage = m_AuctionItemPageList.Count;
		if (m_BarPageCtrl.MaxPage == 0)
		{
			AddEmptyPage();
		}
	}

	/// <summary>
	/// Keeps filling the last existing page and opens a new one whenever it reaches PAGE_MAX_BAR;
	/// for example, a last page holding 7 takes 3 of 5 new items, and the other 2 go to a new page.
	/// </summary>
	private void AddAuctionItemToPage(List<AuctionDisplayInfo> auctionList)
	{
		int pageIdx = m_AuctionItemPageList.Count - 1;
		if (pageIdx < 0)
		{
			m_AuctionItemPageList.Add(new List<AuctionDisplayInfo>());
			pageIdx = 0;
		}
		for (int i = 0; i < auctionList.Count; i++)
		{
			if (m_AuctionItemPageList[pageIdx].Count == PAGE_MAX_BAR)
			{
				m_AuctionItemPageList.Add(new List<AuctionDisplayInfo>());
				pageIdx++;
			}
			m_AuctionItemPageList[pageIdx].Add(auctionList[i]);
		}
	}

	/// <summary>
	/// Uses the equipment-level search when a maximum level or an item rank is set, and the plain
	/// category request otherwise.
	/// </summary>
	private IEnumerator GetItemCategory()
	{
		StreetStallManager inst = StreetStallManager.inst;
		AuctionOrder order = AuctionOrder.NONE;
		switch (m_NowSortKind)
		{
		case SortKind.New:
			order = AuctionOrder.NEW_ITEM;
			break;
		case SortKind.PriceUp:
			order = AuctionOrder.PRICE_ASC;
			break;
		case SortKind.PriceDown:
			order = AuctionOrder.PRICE_DESC;
			break;
		}
		if (inst.CatSearchMaxLv == 0 && inst.CatSearchItemRank == 0)
		{
			yield return SearchCatItem(order);
		}
		else
		{
			yield return SearchCatItemByEQLv(order);
		}
	}

	/// <summary>
	/// Resolves matching item numbers locally by level range, rank, kind and subkind, then fetches
	/// listings in chunks of EQLV_MAX_SEARCH_NUM numbers and finally re-sorts and re-pages
	/// everything found.
	/// </summary>
	private IEnumerator SearchCatItemByEQLv(AuctionOrder order)
	{
		int itemRank = StreetStallManager.inst.CatSearchItemRank;
		int minLv = StreetStallManager.inst.CatSearchMinLv;
		int maxLv = StreetStallManager.inst.CatSearchMaxLv;
		// A maximum level of 0 means no upper bound.
		if (maxLv == 0)
		{
			maxLv = int.MaxValue;
		}
		ItemElementBase.NewItemKind kind = StreetStallManager.inst.m_NowSearchCategory;
		ItemElementBase.NewItemSubKind subKind = StreetStallManager.inst.m_NowSearchSubCategory;
		List<int> equipIndexList = GlobalResources.GLOBAL_RESOURCES.itemData.GetItemListByEquipLv(minLv, maxLv, itemRank, kind, subKind);
		// Outside the development server, 500 or more matching item numbers show a notice and the
		// search continues with an empty list.
		if (!GameSystemBase.isDevelopServer && 500 <= equipIndexList.Count)
		{
			OkWindowExec.Create(delegate(bool res)
			{
			}, Module.gwm<string>(1599869469u), Module.gwm<string>(1398132352u));
			equipIndexList = new List<int>();
		}
		List<AuctionDisplayInfo> tmpList = new List<AuctionDisplayInfo>();
		if (equipIndexList.Count != 0)
		{
			int[] ItemNoS = new int[equipIndexList.Count];
			equipIndexList.CopyTo(ItemNoS);
			int receiveTimes = ItemNoS.Length / EQLV_MAX_SEARCH_NUM + 1;
			for (int times = 0; times < receiveTimes; times++)
			{
				m_isNextPageLoad = true;
				int startIdx = times * EQLV_MAX_SEARCH_NUM;
				List<int> itemNoList = new List<int>();
				for (int j = startIdx; j < startIdx + EQLV_MAX_SEARCH_NUM && j < ItemNoS.Length; j++)
				{
					itemNoList.Add(ItemNoS[j]);
				}
				List<AuctionDisplayInfo> aucList = new List<AuctionDisplayInfo>();
				while (m_isNextPageLoad)
				{
					// Each batch asks for PAGE_MAX_BAR listings at an offset equal to the number
					// accepted so far in this chunk; the accepted ones are appended to the pages
					// and recorded for duplicate checks.
					yield return GetAuctionItemByEquipLevel(delegate(List<AuctionDisplayInfo> list)
					{
						tmpList = list;
						aucList.AddRange(tmpList);
					}, itemNoList.ToArray(), order, aucList.Count);
					int pageIdx = m_AuctionItemPageList.Count - 1;
					if (pageIdx < 0)
					{
						m_AuctionItemPageList.Add(new List<AuctionDisplayInfo>());
						pageIdx = 0;
					}
					for (int i = 0; i < tmpList.Count; i++)
					{
						if (m_AuctionItemPageList[pageIdx].Count == PAGE_MAX_BAR)
						{
							m_AuctionItemPageList.Add(new List<AuctionDisplayInfo>());
							pageIdx++;
						}
						m_AuctionItemPageList[pageIdx].Add(tmpList[i]);
						m_CheckAllItemList.Add(tmpList[i]);
					}
				}
			}
		}
		// tmpList holds only the last batch received, so the flatten, sort and re-page step runs
		// when that batch was non-empty; here New sorts by display_no, smallest first.
		if (!m_GetItemForceOut && tmpList.Count != 0)
		{
			List<AuctionDisplayInfo> allList = new List<AuctionDisplayInfo>();
			for (int k = 0; k < m_AuctionItemPageList.Count; k++)
			{
				allList.AddRange(m_AuctionItemPageList[k]);
			}
			switch (m_NowSortKind)
			{
			case SortKind.New:
				allList.Sort((AuctionDisplayInfo x, AuctionDisplayInfo y) => (int)x.display_no - (int)y.display_no);
				break;
			case SortKind.PriceUp:
				allList.Sort((AuctionDisplayInfo x, AuctionDisplayInfo y) => x.unitprice - y.unitprice);
				break;
			case SortKind.PriceDown:
				allList.Sort((AuctionDisplayInfo x, AuctionDisplayInfo y) => y.unitprice - x.unitprice);
				break;
			}
			m_AuctionItemPageList.Clear();
			DivideAuctionItem(m_AuctionItemPageList, allList);
		}
		m_BarPageCtrl.MaxPage = m_AuctionItemPageList.Count;
		if (m_BarPageCtrl.MaxPage == 0)
		{
			AddEmptyPage();
		}
	}

	/// <summary>
	/// Issues one by-item-number request, stores the server's has-more flag in m_isNextPageLoad,
	/// drops repeats and blacklisted owners, and passes the survivors to dst; the returned
	/// coroutine lets the caller yield on it.
	/// </summary>
	private UnityEngine.Coroutine GetAuctionItemByEquipLevel(Action<List<AuctionDisplayInfo>> dst, int[] itemNoS, AuctionOrder order, int nowCnt)
	{
		List<AuctionDisplayInfo> tmpList = new List<AuctionDisplayInfo>();
		return CommonApi.AuctionDisplayListByItemNoStart(delegate(AuctionDisplayInfo[] ary, bool isNext)
		{
			m_isNextPageLoad = isNext;
			for (int i = 0; i < ary.Length; i++)
			{
				if (m_CheckAllItemList.Exists((AuctionDisplayInfo info) => info.display_no == ary[i].display_no) || StreetStallManager.inst.m_BlackList.Contains(ary[i].owner_no))
				{
					continue;
				}
				tmpList.Add(ary[i]);
			}
			dst(tmpList);
		}, (byte)PAGE_MAX_BAR, itemNoS, order, nowCnt, StreetStallManager.inst.SearchMinMoney, StreetStallManager.inst.SearchMaxMoney, StreetStallManager.inst.IgnoreNeedTicketItem, StreetStallManager.inst.IgnoreSettingPassword);
	}

	/// <summary>
	/// Requests category listings PAGE_MAX_BAR at a time, using the count of all accepted listings
	/// as the offset, until the server reports no more, the fetch is forced out, or a batch leaves
	/// nothing new after filtering.
	/// </summary>
	private IEnumerator SearchCatItem(AuctionOrder order)
	{
		List<AuctionDisplayInfo> tmpList = new List<AuctionDisplayInfo>();
		Action<AuctionDisplayInfo[], bool> onReceive = delegate(AuctionDisplayInfo[] displayInfos, bool arg2)
		{
			m_isNextPageLoad = arg2;
			for (int i = 0; i < displayInfos.Length; i++)
			{
				if (m_CheckAllItemList.Exists((AuctionDisplayInfo info) => info.display_no == displayInfos[i].display_no) || StreetStallManager.inst.m_BlackList.Contains(displayInfos[i].owner_no))
				{
					continue;
				}
				tmpList.Add(displayInfos[i]);
			}
		};
		do
		{
			tmpList.Clear();
			// The ALL subcategory uses the overload that takes no subkind.
			if (StreetStallManager.inst.m_NowSearchSubCategory == ItemElementBase.NewItemSubKind.NEW_ITEM_SUBKIND_ALL)
			{
				yield return CommonApi.AuctionDisplayListByItemCategoryStart(onReceive, (byte)PAGE_MAX_BAR, StreetStallManager.inst.m_NowSearchCategory, order, m_CheckAllItemList.Count, StreetStallManager.inst.SearchMinMoney, StreetStallManager.inst.SearchMaxMoney, StreetStallManager.inst.IgnoreNeedTicketItem, StreetStallManager.inst.IgnoreSettingPassword);
			}
			else
			{
				yield return CommonApi.AuctionDisplayListByItemCategoryStart(onReceive, (byte)PAGE_MAX_BAR, StreetStallManager.inst.m_NowSearchCategory, StreetStallManager.inst.m_NowSearchSubCategory, order, m_CheckAllItemList.Count, StreetStallManager.inst.SearchMinMoney, StreetStallManager.inst.SearchMaxMoney, StreetStallManager.inst.IgnoreNeedTicketItem, StreetStallManager.inst.IgnoreSettingPassword);
			}
			if (m_GetItemForceOut || tmpList.Count == 0)
			{
				break;
			}
			int pageIdx = m_AuctionItemPageList.Count - 1;
			if (pageIdx < 0)
			{
				m_AuctionItemPageList.Add(new List<AuctionDisplayInfo>());
				pageIdx = 0;
			}
			for (int j = 0; j < tmpList.Count; j++)
			{
				if (m_AuctionItemPageList[pageIdx].Count == PAGE_MAX_BAR)
				{
					m_AuctionItemPageList.Add(new List<AuctionDisplayInfo>());
					pageIdx++;
				}
				m_AuctionItemPageList[pageIdx].Add(tmpList[j]);
				m_CheckAllItemList.Add(tmpList[j]);
			}
		}
		while (m_isNextPageLoad);
		m_BarPageCtrl.MaxPage = m_AuctionItemPageList.Count;
		if (m_BarPageCtrl.MaxPage == 0)
		{
			AddEmptyPage();
		}
	}

	/// <summary>
	/// Market mode searches the single item number being checked; 0 means none, which leaves one
	/// empty page.
	/// </summary>
	private IEnumerator GetItemNo()
	{
		List<AuctionDisplayInfo> auctionList = new List<AuctionDisplayInfo>();
		int[] ItemNoS = { StreetStallManager.inst.m_CheckMarketItemNo };
		if (StreetStallManager.inst.m_CheckMarketItemNo == 0)
		{
			AddEmptyPage();
			yield break;
		}
		AuctionOrder order = AuctionOrder.NONE;
		switch (m_NowSortKind)
		{
		case SortKind.New:
			order = AuctionOrder.NEW_ITEM;
			break;
		case SortKind.PriceUp:
			order = AuctionOrder.PRICE_ASC;
			break;
		case SortKind.PriceDown:
			order = AuctionOrder.PRICE_DESC;
			break;
		}
		m_isNextPageLoad = true;
		int orderStartIndex = 0;
		while (m_isNextPageLoad)
		{
			List<AuctionDisplayInfo> tmpList = new List<AuctionDisplayInfo>();
			// Unlike the other searches, this request uses the full money range and no ticket or
			// password filters instead of the StreetStallManager settings.
			yield return CommonApi.AuctionDisplayListByItemNoStart(delegate(AuctionDisplayInfo[] displayInfos, bool arg2)
			{
				m_isNextPageLoad = arg2;
				orderStartIndex += displayInfos.Length;
				for (int i = 0; i < displayInfos.Length; i++)
				{
					if (m_CheckAllItemList.Exists((AuctionDisplayInfo info) => info.display_no == displayInfos[i].display_no) || StreetStallManager.inst.m_BlackList.Contains(displayInfos[i].owner_no))
					{
						continue;
					}
					tmpList.Add(displayInfos[i]);
				}
			}, 100, ItemNoS, order, orderStartIndex, GameConstants.MONEY_MIN, GameConstants.MONEY_MAX, isIgnoreTicket: false, isIgnorePasswordProduct: false);
			auctionList.AddRange(tmpList.ToArray());
			m_CheckAllItemList.AddRange(tmpList);
		}
		if (!m_GetItemForceOut && auctionList.Count != 0)
		{
			switch (m_NowSortKind)
			{
			case SortKind.New:
				auctionList.Sort((AuctionDisplayInfo x, AuctionDisplayInfo y) => (int)y.display_no - (int)x.display_no);
				break;
			case SortKind.PriceUp:
				auctionList.Sort((AuctionDisplayInfo x, AuctionDisplayInfo y) => x.unitprice - y.unitprice);
				break;
			case SortKind.PriceDown:
				auctionList.Sort((AuctionDisplayInfo x, AuctionDisplayInfo y) => y.unitprice - x.unitprice);
				break;
			}
			AddAuctionItemToPage(auctionList);
		}
		m_BarPageCtrl.MaxPage = m_AuctionItemPageList.Count;
		if (m_BarPageCtrl.MaxPage == 0)
		{
			AddEmptyPage();
		}
	}

	/// <summary>
	/// Fetches the detail packet for one listing, applies it to the bar and caches it, and always
	/// ends by incrementing m_UniqueSetCount, which UpdateBar counts.
	/// </summary>
	private IEnumerator GetEquipUniqueInfo(int itemNo, long UniqueNo, StStallBuyItemBar bar)
	{
		ItemElement Item = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
		// An unknown item number still counts as done, so UpdateBar's wait can finish.
		if (Item == null)
		{
			m_UniqueSetCount++;
			yield break;
		}
		if (Item.itemKind == 2)
		{
			ItemInfoWeaponResponsePacket weaponRes = null;
			// The handler sees every incoming packet and keeps only the one of the expected type
			// whose unique number matches; it is removed once the reply has arrived.
			PacketRecieveHandler packetRecieveHandlerFunc = delegate(PacketType packetType, ResponsePacket packet)
			{
				if (packet is ItemInfoWeaponResponsePacket && ((ItemInfoWeaponResponsePacket)packet).inUniqueNo == UniqueNo)
				{
					weaponRes = (ItemInfoWeaponResponsePacket)packet;
				}
			};
			NetManager.inst.packetRecieveEvent += packetRecieveHandlerFunc;
			NetManager.inst.SendPacket(new AuctionItemDetailRequest(UniqueNo), true);
			while (weaponRes == null)
			{
				yield return null;
			}
			NetManager.inst.packetRecieveEvent -= packetRecieveHandlerFunc;
			bar.SetWeaponUniqueInfo(weaponRes);
			// Another coroutine may already have stored the same unique id, so the cache is
			// written only if the key is absent.
			if (!m_WeaponUniqueInfo.ContainsKey(UniqueNo))
			{
				m_WeaponUniqueInfo.Add(UniqueNo, weaponRes);
			}
			m_UniqueSetCount++;
		}
		else
		{
			ItemInfoClothingResponsePacket clothRes = null;
			PacketRecieveHandler packetRecieveHandlerFunc = delegate(PacketType packetType, ResponsePacket packet)
			{
				if (packet is ItemInfoClothingResponsePacket && ((ItemInfoClothingResponsePacket)packet).inUniqueNo == UniqueNo)
				{
					clothRes = (ItemInfoClothingResponsePacket)packet;
				}
			};
			NetManager.inst.packetRecieveEvent += packetRecieveHandlerFunc;
			NetManager.inst.SendPacket(new AuctionItemDetailRequest(UniqueNo), true);
			while (clothRes == null)
			{
				yield return null;
			}
			NetManager.inst.packetRecieveEvent -= packetRecieveHandlerFunc;
			bar.SetClothingUniqueInfo(clothRes);
			if (!m_ClothUniqueInfo.ContainsKey(UniqueNo))
			{
				m_ClothUniqueInfo.Add(UniqueNo, clothRes);
			}
			m_UniqueSetCount++;
		}
	}

	/// <summary>
	/// Ignores blank rows and clicks while the window is busy; the detail pane loads under a
	/// connect dialog before the highlight moves to the pressed bar.
	/// </summary>
	private IEnumerator PushItemBar(GameObject component)
	{
		StStallBuyItemBar barScript = component.GetComponent<StStallBuyItemBar>();
		if (barScript.IsItemNone || m_isPushButton)
		{
			yield break;
		}
		m_isPushButton = true;
		CommonUtilBase.CreateConnectDialog();
		StreetStallManager.inst.m_CompareItem = 0;
		yield return StreetStallManager.inst.InitBuyDetatil(barScript.Item);
		CommonUtilBase.DeleteConnectDialog();
		// m_NowSelectBar was set by UpdateBar when the page was not empty, and a blank page's only
		// bar returns early above.
		m_NowSelectBar.NonSelect();
		barScript.Select();
		m_NowSelectBar = barScript;
		m_isPushButton = false;
	}

	/// <summary>
	/// Walks all descendants depth-first and gives each one that has a BoxCollider a
	/// UiComponentControl whose panelControll is this window.
	/// </summary>
	private void AddComponentCtr(GameObject parent)
	{
		for (int i = 0; i < parent.transform.childCount; i++)
		{
			GameObject child = parent.transform.GetChild(i).gameObject;
			if (child.GetComponent<BoxCollider>() != null)
			{
				child.AddComponent<UiComponentControl>().panelControll = this;
			}
			if (child.transform.childCount > 0)
			{
				AddComponentCtr(child);
			}
		}
	}

	/// <summary>
	/// Leaves one empty page in each list with a page count of 1, so GetAucDispList has a page to
	/// return and UpdateBar stops waiting.
	/// </summary>
	private void AddEmptyPage()
	{
		m_AuctionItemPageList.Add(new List<AuctionDisplayInfo>());
		m_AuctionItemPageUpList.Add(new List<AuctionDisplayInfo>());
		m_AuctionItemPageDownList.Add(new List<AuctionDisplayInfo>());
		m_BarPageCtrl.NowPage = (m_oldPage = 1);
		m_BarPageCtrl.MaxPage = 1;
	}

	/// <summary>
	/// Asks any running fetch to stop, waits for it to end, resets pages, the duplicate list and
	/// paging, then starts a new fetch and UpdateBar together; UpdateBar waits for the page count.
	/// The detail caches are kept.
	/// </summary>
	public IEnumerator AllClearItem()
	{
		m_GetItemForceOut = true;
		while (m_isGetItem)
		{
			yield return null;
		}
		m_GetItemForceOut = false;
		m_AuctionItemPageList.Clear();
		m_AuctionItemPageUpList.Clear();
		m_AuctionItemPageDownList.Clear();
		m_CheckAllItemList.Clear();
		m_BarPageCtrl.NowPage = (m_oldPage = 1);
		m_BarPageCtrl.MaxPage = 0;
		// GetItemNew only requests further batches while this flag stays true.
		m_isNextPageLoad = true;
		for (int i = 0; i < m_ItemBarList.Count; i++)
		{
			m_ItemBarList[i].gameObject.SetActive(value: false);
		}
		StartCoroutine(GetItemList());
		StartCoroutine(UpdateBar());
	}

	/// <summary>
	/// Restarts the fetch and refresh without clearing the page lists, the duplicate list or
	/// m_GetItemForceOut.
	/// </summary>
	public void NoUpdateListInit()
	{
		StartCoroutine(GetItemList());
		StartCoroutine(UpdateBar());
	}

	public void Init()
	{
		// Cleared so AllClearItem does not wait on a fetch from an earlier session.
		m_isGetItem = false;
		StartCoroutine(AllClearItem());
		StreetStallManager inst = StreetStallManager.inst;
		m_SortKindStrDic.Clear();
		// Sort names are added as New, PriceUp, PriceDown, and the pull-down lists them in that
		// order with the current kind selected.
		m_SortKindStrDic.Add(SortKind.New, inst.m_TextDict[90]);
		m_SortKindStrDic.Add(SortKind.PriceUp, inst.m_TextDict[91]);
		m_SortKindStrDic.Add(SortKind.PriceDown, inst.m_TextDict[92]);
		List<string> sortNames = new List<string>();
		foreach (string value in m_SortKindStrDic.Values)
		{
			sortNames.Add(value);
		}
		m_PullDownListButton.Init(sortNames, OnSelectSortName);
		m_PullDownListButton.SelectBar(m_SortKindStrDic[m_NowSortKind]);
		StreetStallManager.inst.BuyDetailItemNone();
	}

	/// <summary>
	/// Maps the chosen label back to its SortKind; ClickSortChangeButton ignores the kind already
	/// in use.
	/// </summary>
	private void OnSelectSortName(string sortName)
	{
		foreach (KeyValuePair<SortKind, string> entry in m_SortKindStrDic.GetEnumerable())
		{
			if (entry.Value == sortName)
			{
				ClickSortChangeButton(entry.Key);
			}
		}
	}

	private void OnDisable()
	{
		StreetStallManager.inst.BuyDetailVisible(isVisible: false);
	}

	private List<AuctionDisplayInfo> GetAucDispList()
	{
		List<AuctionDisplayInfo> result = new List<AuctionDisplayInfo>();
		// The page index is clamped to the pages that exist; for example, with MaxPage 5 an index
		// of 7 becomes 4.
		int pageIdx = Mathf.Clamp(m_BarPageCtrl.NowPageAsIdx, 0, m_BarPageCtrl.MaxPage - 1);
		// Only NEW mode keeps separate price-sorted pages; in NEW mode the two level sort kinds
		// return an empty list.
		if (StreetStallManager.inst.m_NowBuySearch == StreetStallManager.SerachSelect.NEW)
		{
			SortKind sortKind = m_NowSortKind;
			if (sortKind == SortKind.New)
			{
				result = m_AuctionItemPageList[pageIdx];
			}
			else if (sortKind == SortKind.PriceUp)
			{
				result = m_AuctionItemPageUpList[pageIdx];
			}
			else if (sortKind == SortKind.PriceDown)
			{
				result = m_AuctionItemPageDownList[pageIdx];
			}
		}
		else
		{
			result = m_AuctionItemPageList[pageIdx];
		}
		return result;
	}

	/// <summary>
	/// Market-check mode hides the shop button and moves the back button to x 0; ChangeNormalMode
	/// restores both.
	/// </summary>
	public void ChangeCheckMarketMode()
	{
		if (m_ShopButton != null)
		{
			m_ShopButton.gameObject.SetActive(value: false);
		}
		m_BackButton.transform.SetLocalPosX(backButtonMarketModePosX);
	}

	public void ChangeNormalMode()
	{
		if (m_ShopButton != null)
		{
			m_ShopButton.gameObject.SetActive(value: true);
		}
		m_BackButton.transform.SetLocalPosX(backbuttonNormalModePosX);
	}

	private void SetFocus()
	{
		// Runs in Awake before any bar exists, so the first focus set holds no bars until
		// UpdateBar rebuilds it.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.LEFT_RIGHT, base.gameObject);
	}

	/// <summary>
	/// Focus targets, in order: update button, pull-down parts, item bars, page control parts, the
	/// shop button if present, and the back button.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		list.Add(m_UpdateButton);
		list.AddRange(m_PullDownListButton.GetFocusObjList());
		foreach (StStallBuyItemBar item in m_ItemBarList)
		{
			list.Add(item.gameObject);
		}
		list.AddRange(m_BarPageCtrl.GetFocusObjList());
		if (m_ShopButton != null)
		{
			list.Add(m_ShopButton);
		}
		list.Add(m_BackButton);
		return list;
	}

	public void ChangeFocus()
	{
		UIFocusManager.RequestFocus(m_FocusCom);
	}
}
