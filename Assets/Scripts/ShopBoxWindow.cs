/*
 * Shows the items waiting in the shop box, which come from item mails, and lets the player page
 * through them by category or by a saved sort and filter setting. InfoUpdate loads the bag and
 * mail lists, turns each mail into one or more entries, sorts them newest first and files them
 * into per-kind lists. UpdateBar fills a fixed set of reusable bars for the current page, keeps
 * one bar selected and shown in the detail window, and then rebuilds the controller focus links. A
 * selection made here is passed to the detail window, and the window is destroyed through
 * UpdateRelease on close or back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopBoxWindow : UiPanelControl
{
	/// <summary>
	/// One displayable entry. id tells entries apart even when several come from the same mail, and
	/// index is 0 unless InfoUpdate numbers it for the new sort and filter.
	/// </summary>
	public struct ShopBoxItemInfo
	{
		public ItemElement element;

		public int item_count;

		public long mail_id;

		public string id;

		public DateTime timeStamp;

		public int index;

		public ShopBoxItemInfo(ItemElement ele, int cnt, long in_mail_id, string in_id, DateTime in_time_stamp)
		{
			element = ele;
			item_count = cnt;
			mail_id = in_mail_id;
			id = in_id;
			timeStamp = in_time_stamp;
			index = 0;
		}
	}

	private enum ItemKind
	{
		ALL = 0,
		USE = 1,
		WEAPON = 2,
		CLOTH = 3,
		COLLECT = 4,
		AVA_WEAPON = 5,
		AVA_CLOTH = 6,
		SORT_FILTER = 7,
		MAX = 8
	}

	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_CloseButtonLabel;

	[SerializeField]
	private UILabel m_CategoryTextLabel;

	[SerializeField]
	private BarPageControl m_BarPageCtrl;

	[SerializeField]
	private ScrollBarPanel_lambda m_ScrollBarPanel;

	[SerializeField]
	private PullDownListButton m_PullDownButton;

	[SerializeField]
	private GameObject m_helpBookButton;

	private HelpBookElement helpBookElement;

	/// <summary>
	/// One list per kind, filled in Awake for all eight values. The SORT_FILTER list is never
	/// filled; UpdateBar reads m_filteredList for that view.
	/// </summary>
	private CompactDictionary<ItemKind, List<ShopBoxItemInfo>> m_ItemDic;

	/// <summary>
	/// Starts as ALL, the enum default.
	/// </summary>
	private ItemKind m_NowDispKind;

	/// <summary>
	/// Its value order gives the pull-down entries, and Start maps a chosen label back to its kind
	/// through this dictionary.
	/// </summary>
	private CompactDictionary<ItemKind, string> m_CatNameDic;

	private List<ShopBoxItemBar> m_BarList;

	private GameObject m_BarPrefab;

	/// <summary>
	/// Null means nothing is selected, which makes UpdateBar select the top bar of the page.
	/// </summary>
	private ShopBoxItemInfo? m_SelectItemInfo;

	private ShopBoxItemBar m_SelectBar;

	private UIFocusableComponent m_FocusCom;

	private ShopBoxDetailWindow m_Detail;

	private ItemSortFilterWindow.SortFilterSettings m_sortFilterSettings;

	private bool m_useNewFilterSort;

	/// <summary>
	/// The entries of the ALL list after SortFilterUtil has filtered and sorted them, used only in
	/// the SORT_FILTER view.
	/// </summary>
	private List<ShopBoxItemInfo> m_filteredList;

	/// <summary>
	/// Set from the mail load and means the server holds more mails than were returned, which shows
	/// the extra "more" bar on the last page.
	/// </summary>
	private bool m_isRestExist;

	private List<GameObject> focusList;

	private List<GameObject> pageCtrlList;

	private List<GameObject> detailList;

	private GameObject receipt_button;

	/// <summary>
	/// Number of item bars per page. CreateBar makes one more bar than this, used only as the
	/// "more" notice.
	/// </summary>
	private int MAX_BAR_COUNT = 10;

	private int MAX_PAGE_COUNT = 20;

	/// <summary>
	/// Half-open range [start, end) of the bars inside focusList, set by GetFocusObjList and -1
	/// until then.
	/// </summary>
	private int bar_list_count_start = -1;

	private int bar_list_count_end = -1;

	/// <summary>
	/// True while data is loading or the window is closing; close and help clicks are ignored while
	/// it is set.
	/// </summary>
	public bool isUpdatingInfo { get; protected set; }

	public static ShopBoxWindow Create()
	{
		ShopBoxWindow shopBoxWindow = CommonApiBase.CreateUi("FieldApplication.prefab", "ShopBoxWindow").GetComponent<ShopBoxWindow>();
		shopBoxWindow.transform.SetLocalPosZ(0f);
		return shopBoxWindow;
	}

	protected override void Awake()
	{
		base.Awake();
		int kindNo = 0;
		// When the constant is present, its first value replaces the default page limit of 20.
		ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find("BUY_INFO_AVA_POINT_COVER");
		if (constElement != null)
		{
			MAX_PAGE_COUNT = int.Parse(constElement.value[0]);
		}
		ContentInviteElement? contentInviteElement = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.ShopBoxWindow);
		if (contentInviteElement.HasValue)
		{
			ContentInviteElement invite = contentInviteElement.Value;
			if (invite.isEnable)
			{
				helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(invite.help_book_id);
			}
		}
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.OTHER_396);
		m_CategoryTextLabel.text = StringTable.GetStringTable(StringTable.TableData.OTHER_388);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OTHER_397);
		m_BarList = new List<ShopBoxItemBar>();
		m_BarPrefab = (GameObject)Resources.Load("UI/Prefab/FieldApplication/ItemShop/ShopBoxItemBar");
		m_CatNameDic = new CompactDictionary<ItemKind, string>();
		m_CatNameDic.Add(ItemKind.ALL, StringTable.GetStringTable(StringTable.TableData.OTHER_389));
		m_CatNameDic.Add(ItemKind.USE, StringTable.GetStringTable(StringTable.TableData.OTHER_390));
		m_CatNameDic.Add(ItemKind.WEAPON, StringTable.GetStringTable(StringTable.TableData.OTHER_391));
		m_CatNameDic.Add(ItemKind.CLOTH, StringTable.GetStringTable(StringTable.TableData.OTHER_392));
		m_CatNameDic.Add(ItemKind.COLLECT, StringTable.GetStringTable(StringTable.TableData.OTHER_395));
		m_CatNameDic.Add(ItemKind.AVA_WEAPON, StringTable.GetStringTable(StringTable.TableData.OTHER_393));
		m_CatNameDic.Add(ItemKind.AVA_CLOTH, StringTable.GetStringTable(StringTable.TableData.OTHER_394));
		m_ItemDic = new CompactDictionary<ItemKind, List<ShopBoxItemInfo>>();
		// Covers every kind from ALL to SORT_FILTER, so indexing m_ItemDic with any kind but MAX
		// never misses.
		for (kindNo = 0; kindNo < 8; kindNo++)
		{
			m_ItemDic.Add((ItemKind)kindNo, new List<ShopBoxItemInfo>());
		}
		if (helpBookElement == null)
		{
			m_helpBookButton.SetActive(false);
		}
		CreateBar();
		m_Detail = ShopBoxDetailWindow.Create(this);
		// A page change drops the selection, so UpdateBar then selects the top bar of the new
		// page.
		m_BarPageCtrl.UpdateFunc = delegate(int page)
		{
			if ((bool)m_SelectBar)
			{
				m_SelectBar.ChangeColor(false);
				m_SelectItemInfo = null;
				m_SelectBar = null;
			}
			UpdateBar();
		};
		m_ScrollBarPanel.BarClickFunc = delegate(GameObject bar)
		{
			ClickBar(bar);
		};
		m_filteredList = new List<ShopBoxItemInfo>();
		m_useNewFilterSort = SortFilterUtil.IsEnableUseNewFilterSort(GameConstants.USE_NEW_SORT_FILTER_SHOPBOX);
		if (m_useNewFilterSort)
		{
			// The sort/filter entry goes into the pull-down only when the new filter sort is on,
			// and the saved settings are loaded here for later use.
			m_CatNameDic.Add(ItemKind.SORT_FILTER, StringTable.GetStringTable(StringTable.TableData.USER_PARTS_017));
			m_sortFilterSettings = SortFilterUtil.LoadItemSortFilterSettings(SortFilterUtil.ItemSortFilterUI.ShopBox);
		}
	}

	/// <summary>
	/// Unity runs this as a coroutine after Awake; the pull-down and focus are set up before the
	/// first data load starts.
	/// </summary>
	private IEnumerator Start()
	{
		isUpdatingInfo = true;
		List<string> catNameList = new List<string>();
		foreach (string value in m_CatNameDic.Values)
		{
			catNameList.Add(value);
		}
		m_PullDownButton.Init(catNameList, delegate(string catName)
		{
			ItemKind itemKind = ItemKind.ALL;
			// Labels are matched by text, so the first kind whose label equals the chosen one
			// wins; an unmatched label falls back to ALL.
			foreach (KeyValuePair<ItemKind, string> catEntry in m_CatNameDic.GetEnumerable())
			{
				if (catEntry.Value == catName)
				{
					itemKind = catEntry.Key;
					break;
				}
			}
			if (m_useNewFilterSort)
			{
				if (itemKind != ItemKind.SORT_FILTER)
				{
					ChangeCategory(itemKind);
				}
				else
				{
					// The view is switched to SORT_FILTER before the settings window opens, so its
					// callback and a later InfoUpdate refill the filtered view.
					m_NowDispKind = itemKind;
					SortFilterClick();
				}
			}
			else
			{
				ChangeCategory(itemKind);
			}
		});
		m_PullDownButton.disableDefaultLR = true;
		// Lets the player pick the sort/filter entry again to reopen the settings window.
		m_PullDownButton.PermitSameSelect = m_useNewFilterSort;
		SetFocus();
		isUpdatingInfo = false;
		yield return InfoUpdate();
	}

	/// <summary>
	/// Caps the count at MAX_BAR_COUNT * MAX_PAGE_COUNT before paging. With 10 bars and a limit of
	/// 20 pages, 215 items give 21 &gt;= 20 and are paged as 200; 195 give 19 and stay 195. The
	/// current page is then clamped to the new maximum.
	/// </summary>
	private void CalcMaxPage(int itemCount)
	{
		if (itemCount / MAX_BAR_COUNT >= MAX_PAGE_COUNT)
		{
			itemCount = MAX_BAR_COUNT * MAX_PAGE_COUNT;
		}
		m_BarPageCtrl.CalcMaxPage(itemCount, MAX_BAR_COUNT);
		if (m_BarPageCtrl.NowPage > m_BarPageCtrl.MaxPage)
		{
			m_BarPageCtrl.NowPage = m_BarPageCtrl.MaxPage;
		}
	}

	public IEnumerator InfoUpdate()
	{
		isUpdatingInfo = true;
		CommonUtilBase.CreateConnectDialog();
		// The lists are cleared up front, so data from an earlier load is not kept.
		foreach (List<ShopBoxItemInfo> items in m_ItemDic.Values)
		{
			items.Clear();
		}
		object coroutine = CommonApi.GetInventoryItemListStart(delegate(InventoryListResponsePacket inventory)
		{
			// The detail window needs the bag contents, which the receive step is likely to use.
			m_Detail.Bags = inventory.inBag;
		});
		yield return coroutine;
		MailInfo[] mailInfos = new MailInfo[0];
		coroutine = CommonApi.MailLoadListStart(delegate(MailInfo[] dst, bool __isRestExist)
		{
			mailInfos = dst;
			m_isRestExist = __isRestExist;
		}, MailGroup.FRIEND_ITEM);
		yield return coroutine;
		coroutine = null;
		List<ShopBoxItemInfo> newArrivals = new List<ShopBoxItemInfo>();
		MailInfo[] mails = mailInfos;
		for (int i = 0; i < mails.Length; i++)
		{
			MailInfo mailInfo = mails[i];
			ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(mailInfo.appended_item_no);
			// Mails without a known item or with no positive item number or count are skipped.
			if (itemElement == null || mailInfo.appended_item_no <= 0 || mailInfo.appended_item_count <= 0)
			{
				continue;
			}
			// A stackable item becomes one entry with the whole count and the mail number as id.
			// Otherwise the count is split into single entries; for example mail 42 with three
			// items gives ids "42_0", "42_1" and "42_2", each with count 1.
			if (itemElement.maxStack > 1)
			{
				RegistNewArrivalsItem(ref newArrivals, new ShopBoxItemInfo(itemElement, mailInfo.appended_item_count, mailInfo.mail_no, mailInfo.mail_no.ToString(), mailInfo.create_time));
				continue;
			}
			for (int j = 0; j < mailInfo.appended_item_count; j++)
			{
				RegistNewArrivalsItem(ref newArrivals, new ShopBoxItemInfo(itemElement, 1, mailInfo.mail_no, mailInfo.mail_no + "_" + j, mailInfo.create_time));
			}
		}
		if (newArrivals.Count != 0)
		{
			// Newest first; entries with the same timestamp put the larger mail id first.
			newArrivals.Sort(delegate(ShopBoxItemInfo a, ShopBoxItemInfo b)
			{
				int result = 0;
				if (a.timeStamp > b.timeStamp)
				{
					result = -1;
				}
				else if (a.timeStamp < b.timeStamp)
				{
					result = 1;
				}
				else if (a.timeStamp == b.timeStamp)
				{
					if (a.mail_id > b.mail_id)
					{
						result = -1;
					}
					else if (a.mail_id >= b.mail_id)
					{
						result = 0;
					}
					else
					{
						result = 1;
					}
				}
				return result;
			});
			if (m_useNewFilterSort)
			{
				// Numbers the sorted entries from 1 so that the sort/filter code gets the arrival
				// order as a key.
				int position = 0;
				for (position = 0; position < newArrivals.Count; position++)
				{
					ShopBoxItemInfo arrival = newArrivals[position];
					arrival.index = position + 1;
					newArrivals[position] = arrival;
				}
			}
			for (int j = 0; j < newArrivals.Count; j++)
			{
				ShopBoxItemInfo info = newArrivals[j];
				ListCategory(info);
			}
		}
		isUpdatingInfo = false;
		// The filtered list was built from the old data, so in the sort/filter view it is rebuilt
		// from the saved settings, which also resets to page 1.
		if (m_useNewFilterSort && m_NowDispKind == ItemKind.SORT_FILTER)
		{
			ChangeSortFilter(SortFilterUtil.LoadItemSortFilterSettings(SortFilterUtil.ItemSortFilterUI.ShopBox));
		}
		else
		{
			CalcMaxPage(m_ItemDic[m_NowDispKind].Count);
			UpdateBar();
		}
		yield return null;
		CommonUtilBase.DeleteConnectDialog();
	}

	private void RegistNewArrivalsItem(ref List<ShopBoxItemInfo> newArrivals, ShopBoxItemInfo item)
	{
		// Only the first entry per id is kept; a later duplicate only overwrites its
		// timestamp and its count and mail id are dropped.
		for (int i = 0; i < newArrivals.Count; i++)
		{
			ShopBoxItemInfo existing = newArrivals[i];
			if (existing.id == item.id)
			{
				ShopBoxItemInfo updated = newArrivals[i];
				updated.timeStamp = item.timeStamp;
				newArrivals[i] = updated;
				return;
			}
		}
		newArrivals.Add(item);
	}

	private void UpdateBar()
	{
		// Each of the MAX_BAR_COUNT slots shows the entry at (NowPage - 1) * MAX_BAR_COUNT + slot;
		// on page 3 with 10 bars that is entries 20 to 29.
		List<ShopBoxItemInfo> dispItems = m_ItemDic[m_NowDispKind];
		if (m_useNewFilterSort && m_NowDispKind == ItemKind.SORT_FILTER)
		{
			dispItems = m_filteredList;
		}
		if (!m_Detail.gameObject.activeInHierarchy)
		{
			m_Detail.gameObject.SetActive(true);
		}
		int firstIndex = (m_BarPageCtrl.NowPage - 1) * MAX_BAR_COUNT;
		bool selectedOnPage = false;
		bool disableDetail = false;
		for (int i = 0; i < MAX_BAR_COUNT; i++)
		{
			int index = firstIndex + i;
			if (index < dispItems.Count)
			{
				m_BarList[i].gameObject.SetActive(true);
				m_BarList[i].ShopItemInfo = dispItems[index];
				// With no selection, the first filled bar is clicked and becomes the selection,
				// and later bars then only match by id; otherwise the bar holding the selected id
				// is clicked again to refresh the detail.
				if (!m_SelectItemInfo.HasValue || m_SelectItemInfo.Value.id == dispItems[index].id)
				{
					ClickBar(m_BarList[i].gameObject);
					selectedOnPage = true;
				}
				else
				{
					m_BarList[i].ChangeColor(false);
				}
			}
			else if (index != 0)
			{
				m_BarList[i].gameObject.SetActive(false);
			}
			else
			{
				m_BarList[i].gameObject.SetActive(true);
				m_BarList[i].SetOffMode();
				m_Detail.gameObject.SetActive(false);
				disableDetail = true;
			}
		}
		bool showMore = false;
		if (m_BarPageCtrl.NowPage == m_BarPageCtrl.MaxPage)
		{
			// The "more" bar is judged from the ALL count and the rest flag, whatever category is
			// shown, and only on the last page.
			int itemCount = m_ItemDic[ItemKind.ALL].Count;
			if (itemCount > MAX_BAR_COUNT * MAX_PAGE_COUNT || m_isRestExist)
			{
				showMore = true;
			}
		}
		m_BarList[MAX_BAR_COUNT].gameObject.SetActive(showMore);
		// When the selected entry is not on this page, the top bar is selected instead if it is
		// showing.
		if (m_SelectItemInfo.HasValue && !selectedOnPage && m_BarList[0].gameObject.activeInHierarchy)
		{
			ClickBar(m_BarList[0].gameObject);
		}
		m_ScrollBarPanel.ScrollReset();
		// Runs after the bars are shown or hidden, because the focus links are built from the
		// active bars.
		update_button_link(disableDetail);
	}

	private void ClickBar(GameObject barObject)
	{
		if (!(barObject == null))
		{
			ShopBoxItemBar bar = barObject.GetComponent<ShopBoxItemBar>();
			// The empty-list bar and the "more" bar are in off mode and cannot be selected.
			if (bar == null || bar.IsOffMode)
			{
				return;
			}
			ShopBoxItemInfo shopItemInfo = bar.ShopItemInfo;
			if (null != m_SelectBar)
			{
				m_SelectBar.ChangeColor(false);
			}
			m_SelectItemInfo = shopItemInfo;
			m_SelectBar = bar;
			m_SelectBar.ChangeColor(true);
			// Every selection change is mirrored into the detail window.
			m_Detail.SetInfo(shopItemInfo);
		}
	}

	public override void OnChildClick(GameObject component)
	{
		if (!(component == null))
		{
			string childName = component.name;
			if (childName == "Help_Button" && !m_Detail.isReceiving && !isUpdatingInfo)
			{
				OnClickHelpBook();
			}
			if (component == m_CloseButtonLabel.transform.parent.gameObject && !m_Detail.isReceiving && !isUpdatingInfo)
			{
				CommonUtilBase.StartCoroutine(UpdateRelease());
			}
		}
	}

	private void OnClickHelpBook()
	{
		if (!(helpBookElement == null))
		{
			// The detail's visibility is remembered and restored when the help content closes,
			// since it is hidden on an empty list.
			bool lastVisible = m_Detail.gameObject.activeSelf;
			m_Detail.gameObject.SetActive(false);
			base.gameObject.SetActive(false);
			HelpContentExec.Create(delegate
			{
				m_Detail.gameObject.SetActive(lastVisible);
				base.gameObject.SetActive(true);
			}, helpBookElement);
		}
	}

	public override void OnBackKey()
	{
		if (!OverlayUiPanelControl.isExist)
		{
			CommonUtilBase.StartCoroutine(UpdateRelease());
		}
	}

	/// <summary>
	/// Destroys the detail window and hides this one at once. When the voice account list is in use
	/// and the constant is 1, the voice and emotion lists are fetched and checked before this
	/// window is destroyed and the main UI is shown again; otherwise it is destroyed straight away.
	/// </summary>
	public IEnumerator UpdateRelease()
	{
		UnityEngine.Object.DestroyImmediate(m_Detail.gameObject);
		base.gameObject.SetActive(false);
		isUpdatingInfo = true;
		ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find("CHANGE_COSTUME_RADAR_VOICE_SAVE_USE_VALUE");
		bool voiceSaveEnabled = false;
		if (constElement != null)
		{
			voiceSaveEnabled = int.Parse(constElement.value[0]) == 1;
		}
		if (!VoiceSoundManager.GetInstance().IS_USE_VOICEACCOUNTLIST || !voiceSaveEnabled)
		{
			UnityEngine.Object.DestroyImmediate(base.gameObject);
			yield break;
		}
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.AccountVoiceList(delegate(int[] voiceid)
		{
			GlobalResources.GLOBAL_RESOURCES.voiceData.IsReleaseCheck(ref voiceid);
		});
		yield return CommonApi.AccountEmotionListRequestPacket(delegate(int[] emotionId)
		{
			GlobalResources.GLOBAL_RESOURCES.emotionData.IsReleaseCheck(emotionId);
		});
		CommonUtilBase.DeleteConnectDialog();
		isUpdatingInfo = false;
		UnityEngine.Object.DestroyImmediate(base.gameObject);
		UIManager.MainUIVisible = true;
	}

	private void ListCategory(ShopBoxItemInfo info)
	{
		// Every entry goes into ALL and into at most one kind list; kinds not handled in the
		// switch appear only under ALL.
		m_ItemDic[ItemKind.ALL].Add(info);
		switch ((ItemElement.NewItemKind)info.element.itemKind)
		{
		case ItemElement.NewItemKind.USE:
			m_ItemDic[ItemKind.USE].Add(info);
			break;
		case ItemElement.NewItemKind.AVA_CLOTH:
			m_ItemDic[ItemKind.AVA_CLOTH].Add(info);
			break;
		case ItemElement.NewItemKind.WEAPON:
			m_ItemDic[ItemKind.WEAPON].Add(info);
			break;
		case ItemElement.NewItemKind.COLLECT:
			m_ItemDic[ItemKind.COLLECT].Add(info);
			break;
		case ItemElement.NewItemKind.AVA_WEAPON:
			m_ItemDic[ItemKind.AVA_WEAPON].Add(info);
			break;
		case ItemElement.NewItemKind.CLOTH:
			m_ItemDic[ItemKind.CLOTH].Add(info);
			break;
		}
	}

	private void CreateFilterList()
	{
		List<SortFilterUtil.SortItemInfo> sortItems = new List<SortFilterUtil.SortItemInfo>();
		foreach (ShopBoxItemInfo current in m_ItemDic[ItemKind.ALL])
		{
			// Each entry carries its arrival index and itself as metadata, so it can be read back
			// after sorting.
			sortItems.Add(new SortFilterUtil.SortItemInfo(current.index, current.element, current));
		}
		SortFilterUtil.ExecFilterSort(ref sortItems, m_sortFilterSettings);
		m_filteredList.Clear();
		IEnumerator<SortFilterUtil.SortItemInfo> enumerator = sortItems.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				SortFilterUtil.SortItemInfo sortItem = enumerator.Current;
				// Entries whose metadata is not a ShopBoxItemInfo are left out of the filtered
				// list.
				ShopBoxItemInfo? shopBoxItemInfo = sortItem.metaData as ShopBoxItemInfo?;
				if (shopBoxItemInfo.HasValue)
				{
					m_filteredList.Add(shopBoxItemInfo.Value);
				}
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
	}

	public void SortFilterClick()
	{
		// Both windows are hidden while the settings window is open and shown again in its
		// callback, which then applies the returned settings.
		base.gameObject.SetActive(false);
		m_Detail.gameObject.SetActive(false);
		ItemSortFilterWindow.Create(delegate(ItemSortFilterWindow.SortFilterSettings ret)
		{
			base.gameObject.SetActive(true);
			m_Detail.gameObject.SetActive(true);
			ChangeSortFilter(ret);
		}, m_sortFilterSettings, SortFilterUtil.ItemSortFilterUI.ShopBox);
	}

	/// <summary>
	/// Stores the settings, shows their summary as the pull-down label, rebuilds the filtered list
	/// and starts again at page 1.
	/// </summary>
	private void ChangeSortFilter(ItemSortFilterWindow.SortFilterSettings settings)
	{
		m_sortFilterSettings = settings;
		m_PullDownButton.ButtonLabel.text = SortFilterUtil.GetCategoryLabelText(m_sortFilterSettings);
		CreateFilterList();
		CalcMaxPage(m_filteredList.Count);
		m_BarPageCtrl.NowPage = 1;
		UpdateBar();
	}

	private void ChangeCategory(ItemKind kind)
	{
		// Choosing the current category again does nothing, so the page and selection stay as they
		// are.
		if (m_NowDispKind == kind)
		{
			return;
		}
		m_NowDispKind = kind;
		CalcMaxPage(m_ItemDic[m_NowDispKind].Count);
		m_BarPageCtrl.NowPage = 1;
		UpdateBar();
	}

	private void CreateBar()
	{
		// Bars are made once and reused on every page; the last one is the "more" notice, in off
		// mode with a top-left label.
		for (int i = 0; i < MAX_BAR_COUNT + 1; i++)
		{
			ShopBoxItemBar shopBoxItemBar = ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<ShopBoxItemBar>();
			GameObject barObject = shopBoxItemBar.gameObject;
			UIDragPanelContents uIDragPanelContents = barObject.AddComponent<UIDragPanelContents>();
			uIDragPanelContents.draggablePanel = m_ScrollBarPanel.draggablePanel;
			m_ScrollBarPanel.AddBar(barObject);
			barObject.SetActive(false);
			m_BarList.Add(shopBoxItemBar);
		}
		m_BarList[MAX_BAR_COUNT].ItemNameLabel.text = StringTable.GetStringTable(StringTable.TableData.OTHER_398);
		m_BarList[MAX_BAR_COUNT].ItemNameLabel.pivot = UIWidget.Pivot.TopLeft;
		m_BarList[MAX_BAR_COUNT].SetOffMode();
		m_ScrollBarPanel.BarRoot.Reposition();
	}

	/// <summary>
	/// The order is pull-down objects, all bars including the "more" bar, page controls, the close
	/// button and then the detail objects. The recorded bar range and pageCtrlList and detailList
	/// are read by SetFocus and update_button_link, so this must run before them.
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		list.AddRange(m_PullDownButton.GetFocusObjList());
		bar_list_count_start = list.Count;
		foreach (ShopBoxItemBar current in m_BarList)
		{
			list.Add(current.gameObject);
		}
		bar_list_count_end = list.Count;
		pageCtrlList = m_BarPageCtrl.GetFocusObjList();
		list.AddRange(pageCtrlList);
		list.Add(m_CloseButtonLabel.transform.parent.gameObject);
		detailList = m_Detail.GetFocusObjList();
		list.AddRange(detailList);
		focusList = list;
		return list;
	}

	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.BUTTON, base.gameObject);
		m_FocusCom.disableDefaultLRMove = true;
		m_FocusCom.SetCancelButtonChange(m_CloseButtonLabel.transform.parent.gameObject);
		// Default movement is skipped for any object outside the bar range; only bars move by
		// default, and the rest use the links from update_button_link.
		m_FocusCom.defaultMoveIgnoreCond = (GameObject _selobj) => focusList.IndexOf(_selobj) < bar_list_count_start || bar_list_count_end <= focusList.IndexOf(_selobj);
		m_FocusCom.onSubmitKeyAction = delegate(GameObject _submit_obj)
		{
			int focusIndex = focusList.IndexOf(_submit_obj);
			// Submitting any bar except the last one in the range, the "more" bar, moves focus to
			// the receipt button while it is shown.
			if (_submit_obj != null && receipt_button != null && receipt_button.activeInHierarchy && bar_list_count_start <= focusIndex && focusIndex < bar_list_count_end - 1)
			{
				m_FocusCom.SelectObjectWithCheck(receipt_button);
			}
		};
	}

	/// <summary>
	/// Rebuilds all focus links after each bar update, because which bars are active changes by
	/// page. The receipt button is the last detail focus object, and the page controls are read as
	/// at least three entries. With one active bar, it is linked both to the pull-down and to the
	/// first page control; with several, the first and last bars get separate links.
	/// </summary>
	private void update_button_link(bool _b_dis_detail)
	{
		m_FocusCom.ResetItemLinkElem();
		GameObject firstBar = null;
		GameObject lastBar = null;
		foreach (ShopBoxItemBar bar in m_BarList)
		{
			if (null != bar && null != bar.gameObject && bar.gameObject.activeInHierarchy)
			{
				if (null == firstBar)
				{
					firstBar = (lastBar = bar.gameObject);
				}
				else
				{
					lastBar = bar.gameObject;
				}
			}
		}
		GameObject closeButton = m_CloseButtonLabel.transform.parent.gameObject;
		receipt_button = detailList[detailList.Count - 1];
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(closeButton, pageCtrlList[0], focusList[0], receipt_button, null));
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(focusList[0], closeButton, firstBar, receipt_button, null));
		if (lastBar != firstBar)
		{
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(firstBar, focusList[0], null, null, null));
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(lastBar, null, pageCtrlList[0], null, null));
		}
		else
		{
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(firstBar, focusList[0], pageCtrlList[0], null, null));
		}
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(pageCtrlList[0], lastBar, closeButton, pageCtrlList[1], null));
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(pageCtrlList[1], lastBar, closeButton, pageCtrlList[2], pageCtrlList[0]));
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(pageCtrlList[2], firstBar, closeButton, null, pageCtrlList[1]));
		// With the detail hidden, focus returns to the first pull-down object so it does not stay
		// on a hidden control.
		if (_b_dis_detail)
		{
			m_FocusCom.SelectObjectWithCheck(focusList[0]);
		}
		GameObject orderCopyERU = detailList[1];
		GameObject orderCopy = detailList[2];
		GameObject receiptCopy = detailList[3];
		// The links among the detail buttons are only added while the receipt button is visible.
		if (null != receipt_button && null != orderCopyERU && receipt_button.activeInHierarchy)
		{
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(orderCopyERU, null, receipt_button, orderCopy, null));
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(orderCopy, null, receipt_button, receiptCopy, orderCopyERU));
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(receiptCopy, null, receipt_button, null, orderCopy));
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(receipt_button, orderCopy, null, null, closeButton));
		}
	}
}
