/*
 * Shows the guild garage "drawer" as a paged list of item bars. It fetches the garage contents
 * from the server, sorts each item into category lists, and draws up to ten bars for the current
 * page of the chosen category. InfoUpdate reloads everything and must finish before the paging and
 * category calls have data to work on. barList holds the bar objects on screen, while
 * m_equipBarList maps the weapon and armour bars by unique ID; callers clear both before
 * rebuilding. Page changes use the slice of the current category held in m_itemList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*----------------------------
| クラス名    ： GuildGarageDrawerExec
| 概要        ： ギルドガレージ　引き出し制御　
----------------------------*/

public class GuildGarageDrawerExec : MonoBehaviour
{
	[SerializeField] private UILabel m_frameLabel = null;
	[SerializeField] private UILabel m_categoryLabel = null;
	[SerializeField] private GameObject m_categoryObj = null;
	[SerializeField] private InputCheck m_pageInput = null;
	[SerializeField] private UILabel m_pageLabel = null;
	[SerializeField] private Transform m_barParent = null;
	[SerializeField] private UISlider m_slider = null;
	[SerializeField] private UISlicedSprite m_sliderBack = null;
	[SerializeField] private GameObject m_thumb = null;
	[SerializeField] private GameObject m_leftPageObj = null;
	[SerializeField] private GameObject m_rightPageObj = null;

	/// <summary>
	/// One list per category: index 0 holds every item and indices 1 to 3 follow the category
	/// names; ListCategory fills them.
	/// </summary>
	private List<List<ItemInfo>> m_itemList = null;
	private List<GameObject> barList = null;
	/// <summary>
	/// Only bars for item kinds 2 and 3 are registered here, keyed by the item's unique ID.
	/// </summary>
	private CompactDictionary<long, GuildGarageBar> m_equipBarList = null;	//装備バー一覧
	private GameObject m_barPrefab = null;
	/// <summary>
	/// Vertical distance between bars; bar n on a page sits at y = -n * 100.
	/// </summary>
	private float m_barSpace = 100.0f;
	/// <summary>
	/// Bars per page, used both to compute pageMax and to slice the list in CreateExec.
	/// </summary>
	private int maxBarCount = 10;
	private int pageMax = 1;
	private SpringPosition m_springPos = null;
	private bool thumbPress = false;
	private int m_frameNum = 0;  //バッグ容量
	private int m_itemAllNum = 0;
	private float m_sliderRate = 0;
	/// <summary>
	/// Current page, 1-based, so the first page's slice starts at index 0.
	/// </summary>
	public int numPage = 1;
	private ItemBagUIManager.ItemCategory m_categoryIndex = ItemBagUIManager.ItemCategory.All;
	private string[] m_categoryName = new string[] { "全て", "武器", "装備", "その他" };
	private EquipElementData[] m_equipElementData = null; //装備マスタデータ

	// ======================================================================== //
	//        初期化周り
	// ======================================================================== //

	/// <summary>
	/// 生成直後に行う初期化処理
	/// </summary>
	private void Awake()
	{
		int i;
		// Places the drawer at half the UI root width on x, keeping its y and z.
		this.transform.localPosition = new Vector3(GameSystemBase.UIRootWidth * 0.5f, this.transform.localPosition.y, this.transform.localPosition.z);

		barList = new List<GameObject>();
		m_barPrefab = Resources.Load("Prefabs/UI/XL02/BagUI/ItemBar") as GameObject;

		m_equipBarList = new CompactDictionary<long, GuildGarageBar>();

		m_itemList = new List<List<ItemInfo>>();
		// Ten category lists are created. ListCategory writes to indices 0, 1, 2 and 3, and
		// AllListClear clears exactly ten, so the count here and there must stay equal.
		for (i = 0; 10 > i; i++)
		{
			m_itemList.Add(new List<ItemInfo>());
		}

		// GuildGarageDrawerWindow is added at run time rather than set up in the scene.
		this.gameObject.AddComponent<GuildGarageDrawerWindow>();
	}

	/// <summary>
	/// ページ数更新
	/// </summary>
	IEnumerator Start()
	{
		yield return InfoUpdate();
	}

	/// <summary>
	/// 毎フレーム必ず呼ばれる
	/// </summary>
	private void Update()
	{

	}

	// ======================================================================== //
	//        アイテム情報表示周り
	// ======================================================================== //

	public void Exec(bool in_active)
	{
		// Acts only when the state really changes, so repeated calls with the same value neither
		// refetch nor destroy bars.
		if (this.gameObject.activeInHierarchy != in_active)
		{
			CommonUtilBase.SetActiveRecursively(this.gameObject, in_active);
			if (in_active == true)
			{
				// Showing the drawer refetches the garage contents; hiding it destroys the bars,
				// and the category lists are kept until the next fetch.
				StartCoroutine(InfoUpdate());
			}
			else
			{
				DeleteBar();
			}
		}
	}

	/// <summary>
	/// アイテム情報更新
	/// </summary>
	public IEnumerator InfoUpdate()
	{
		InventoryListResponsePacket.Bag[] bag = null;
		int cap = 0;

		// Empties all category lists and the equip bar map, so a refetch never keeps items from an
		// earlier fetch.
		AllListClear();
		// The category button stays disabled until the list is drawn, so the category cannot
		// change while data is loading.
		m_categoryObj.GetComponent<Collider>().enabled = false;
		m_categoryLabel.text = m_categoryName[(int)m_categoryIndex];

		// The callback stores the bag array and capacity; the lines after the yield read them once
		// the request coroutine has finished.
		yield return CommonApi.ListupGuildGarageStart((InventoryListResponsePacket.Bag[] in_bag, int in_cap) =>
		{
			bag = in_bag;
			cap = in_cap;
		});
		m_frameNum = cap;
		// The total count shown in the frame label is the raw bag length, whatever category is
		// displayed.
		m_itemAllNum = bag.Length;
		for (int n = 0; n < m_itemAllNum; n++)
		{
			ItemInfo info = null;
			info = new ItemInfo(
				bag[n].itemUniqueNo,
				bag[n].itemNo,
				bag[n].itemCount
				 );
			// Name and kind come from the item master by item number; the kind decides the
			// category in ListCategory and the equip registration in CreateBar.
			ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(info.m_itemNo);
			info.m_itemName = item.jpName;                                  //アイテム名
			info.m_itemKind = (byte)item.itemKind;                                //アイテム種別ID

			ListCategory(info);
		}

		// 装備マスタデータの準備待ち
		while (GuildGarageManager.m_inst.m_equipElementData == null)
		{
			yield return null;
		}

		//表示終了処理
		InfoUpdate(m_itemList[(int)m_categoryIndex]);
		m_categoryObj.GetComponent<Collider>().enabled = true;
	}

	/// <summary>
	/// 情報更新
	/// </summary>
	/// <param name="in_itemInfoList"></param>
	private void InfoUpdate(List<ItemInfo> in_itemInfoList)
	{
		m_categoryObj.GetComponent<Collider>().enabled = false;

		// Ceiling division with a floor of 1: 23 items give 2 + 1 = 3 pages, 20 give 2, and 0 give
		// 1, so the label never shows page 1/0.
		pageMax = in_itemInfoList.Count / maxBarCount;
		if (in_itemInfoList.Count % maxBarCount > 0f)
		{
			pageMax += 1;
		}
		if (pageMax == 0)
		{
			pageMax += 1;
		}

		if (in_itemInfoList.Count <= 0)
		{
			// An empty category gets one placeholder bar with ID, number and kind 0; kind 0 keeps
			// it out of m_equipBarList.
			ItemInfo itemInfo = new ItemInfo(0, 0, 0);
			itemInfo.m_itemName = "アイテムがありません。";
			GameObject bar = CreateBar(itemInfo);
			barList.Add(bar);
		}
		else
		{
			CreateExec(in_itemInfoList);
		}

		m_categoryObj.GetComponent<Collider>().enabled = true;

		LabelUpdate();
	}

	/// <summary>
	/// 作成処理
	/// </summary>
	/// <param name="in_itemInfoList"></param>
	private void CreateExec(List<ItemInfo> in_itemInfoList)
	{
		DeleteBar();

		int i;
		// Slices the current page. With numPage 3 and 23 items, bias is 20 and barCount is 3, so
		// indices 20 to 22 are drawn. A page past the end would give a negative barCount and draw
		// nothing.
		int bias = (numPage - 1) * maxBarCount;
		int barCount = in_itemInfoList.Count - bias;
		if (barCount > maxBarCount)
		{
			barCount = maxBarCount;
		}
		for (i = bias; i < barCount + bias; i++)
		{
			GameObject bar = CreateBar(in_itemInfoList[i]);
			if (bar != null)
			{
				barList.Add(bar);
				// The bar's y comes from the list count after the add, so the first bar sits at
				// -100 and the tenth at -1000.
				bar.transform.localPosition = new Vector3(0.0f, barList.Count * -m_barSpace, 0.0f);
			}
		}
	}

	/// <summary>
	/// バー作成
	/// </summary>
	/// <param name="in_itemInfo"></param>
	private GameObject CreateBar(ItemInfo in_itemInfo)
	{
		GameObject bar = null;
		if (m_barPrefab != null)
		{
			// Returns null if the prefab failed to load, and callers skip null bars.
			bar = ChatWindowExec.CreatePreUI(m_barPrefab, m_barParent);
			if (bar != null)
			{
				GuildGarageBar guildGarageBar = bar.GetComponent<GuildGarageBar>();

				guildGarageBar.m_itemInfo = in_itemInfo;
				guildGarageBar.m_garageKind = GuildGarageInputExec.GarageKind.Drawer;
				guildGarageBar.InfoUpdate();
				// Weapons (kind 2) and armour (kind 3) are the kinds registered in m_equipBarList.
				if (in_itemInfo.m_itemKind == 2 || in_itemInfo.m_itemKind == 3)
				{
					m_equipBarList.Add(in_itemInfo.m_itemUniqueID, guildGarageBar);
				}
				guildGarageBar.EquipMarkActiveChange(true, false);           //防具マーク換装
			}
		}

		return bar;
	}

	/// <summary>
	/// バー削除
	/// </summary>
	private void DeleteBar()
	{
		int i;
		if (barList != null)
		{
			for (i = 0; i < barList.Count; i++)
			{
				// DestroyImmediate removes the old bars at once, before CreateExec adds the new
				// ones under the same parent in the same frame.
				DestroyImmediate(barList[i]);
			}
			barList.Clear();
		}
	}

	// ======================================================================== //
	//        カテゴリー分け周り
	// ======================================================================== //

	/// <summary>
	/// カテゴリへ分別
	/// </summary>
	/// <param name="in_itemInfo"></param>
	private void ListCategory(ItemInfo in_itemInfo)
	{
		// Every item goes into the "all" list; kinds 2 and 3 each get their own list, kinds 1 and
		// 4 share the "other" list, and any other kind appears only under "all".
		m_itemList[0].Add(in_itemInfo);                                     //全て

		switch (in_itemInfo.m_itemKind)
		{
			case 2:
				m_itemList[1].Add(in_itemInfo);
				break;
			case 3:
				m_itemList[2].Add(in_itemInfo);
				break;
			case 1:
			case 4:
				m_itemList[3].Add(in_itemInfo);
				break;
		}
	}

	// ======================================================================== //
	//        ソート・カテゴリ変更周り
	// ======================================================================== //

	/// <summary>
	/// カテゴリ変更
	/// </summary>
	public void CategoryChange()
	{
		// Moves to the next of the four category names and wraps from the last back to All. The
		// list is not redrawn here; SortBar does that.
		if ((int)m_categoryIndex < m_categoryName.Length - 1)
		{
			m_categoryIndex++;
			m_categoryLabel.text = m_categoryName[(int)m_categoryIndex];
		}
		else
		{
			m_categoryIndex = ItemBagUIManager.ItemCategory.All;
			m_categoryLabel.text = m_categoryName[(int)m_categoryIndex];
		}
	}

	/// <summary>
	/// 指定カテゴリの表示
	/// </summary>
	public void SortBar()
	{
		// The SpringPosition on the bar parent is looked up once and cached. Disabling it stops
		// the spring from moving the parent away from the position set below.
		if (m_springPos == null)
		{
			m_springPos = m_barParent.GetComponent<SpringPosition>();
		}
		if (m_springPos != null)
		{
			m_springPos.enabled = false;
		}

		DeleteBar();
		m_equipBarList.Clear();
		// Scroll position and page go back to the top before the chosen category is drawn.
		m_barParent.localPosition = new Vector3(0, 148f, 0);
		numPage = 1;

		InfoUpdate(m_itemList[(int)m_categoryIndex]);
	}

	/// <summary>
	/// 装備アイテム情報取得
	/// </summary>
	/// <param name="in_info"></param>
	private Coroutine EquipUniqueInfoGet(ItemInfo in_info)
	{
		// Runs the per-item detail request as a coroutine owned by this component, so it stops if
		// the component is destroyed.
		return StartCoroutine(equipUniqueInfoGet(in_info));
	}

	// ======================================================================== //
	//        ページ変更周り
	// ======================================================================== //

	/// <summary>
	/// ページ変更
	/// </summary>
	/// <param name="in_page"></param>
	public void PageUpdate(int in_page)
	{
		int newPage;
		// With a single page, nothing happens: no wrap and no redraw.
		if (pageMax > 1)
		{
			newPage = in_page;
			// The arrow and page input colliders are off during the rebuild, so a second page
			// request cannot start mid-redraw.
			m_leftPageObj.GetComponent<Collider>().enabled = false;
			m_rightPageObj.GetComponent<Collider>().enabled = false;
			m_pageInput.GetComponent<Collider>().enabled = false;
			if (m_springPos == null)
			{
				m_springPos = m_barParent.GetComponent<SpringPosition>();
			}
			if (m_springPos != null)
			{
				m_springPos.enabled = false;
			}

			// Arrow input wraps around: page 0 goes to the last page, and pageMax + 1 goes back to
			// 1.
			if (newPage < 1)
			{
				newPage = pageMax;
			}
			else if (newPage > pageMax)
			{
				newPage = 1;
			}

			numPage = newPage;

			LabelUpdate();
			m_barParent.localPosition = new Vector3(0, 148f, -1);

			m_equipBarList.Clear();
			CreateExec(m_itemList[(int)m_categoryIndex]);

			m_leftPageObj.GetComponent<Collider>().enabled = true;
			m_rightPageObj.GetComponent<Collider>().enabled = true;
			m_pageInput.GetComponent<Collider>().enabled = true;
		}
	}

	/// <summary>
	/// ページ入力送信
	/// </summary>
	public void SubmitTask()
	{
		// Typed pages are clamped, not wrapped: with pageMax 3, "7" becomes 3 and "-2" becomes 1.
		if (int.TryParse(m_pageInput.text, out int newPage))
		{
			if (newPage > pageMax)
			{
				newPage = pageMax;
			}
			else if (newPage < 1)
			{
				newPage = 1;
			}

			numPage = newPage;
			m_pageInput.text = numPage.ToString();

			PageUpdate(newPage);
		}
		else
		{
			// Text that does not parse resets the field and numPage to 1 but does not redraw the
			// bars.
			numPage = 1;
			m_pageInput.text = numPage.ToString();
		}
	}

	// ======================================================================== //
	//        その他
	// ======================================================================== //

	/// <summary>
	/// 一覧クリア
	/// </summary>
	private void AllListClear()
	{
		int i;
		// Clears all ten lists that Awake created.
		for (i = 0; i < 10 ;i++)
		{
			m_itemList[i].Clear();
		}
		m_equipBarList.Clear();
	}

	/// <summary>
	/// ページラベルの更新
	/// </summary>
	private void LabelUpdate()
	{
		// Shows the total item count across all categories against the garage capacity.
		m_frameLabel.text = m_itemAllNum + "/" + m_frameNum;
		m_pageLabel.text = "ページ" + numPage + "/" + pageMax;
		m_pageInput.text = numPage + "";
	}

	/// <summary>
	/// Puts the bar parent back at the same top position that SortBar uses.
	/// </summary>
	public void BarParentInit()
	{
		m_barParent.localPosition = new Vector3(0, 148f, 0);
	}

	/// <summary>
	/// Fetches server details for one weapon or armour item and appends the upgrade level to its
	/// name, for example "+3". Other kinds send no request.
	/// </summary>
	IEnumerator equipUniqueInfoGet(ItemInfo in_info)
	{
		ItemInfo itemInfo = in_info;
		ItemElement item = null;
		int i;

		if (itemInfo.m_itemKind == 2)                                     //武器
		{
			ItemInfoWeaponResponsePacket weaponResPacket = null;            //アイテム情報パケットレスポンス_武器
			// The handler keeps only the packet whose unique number matches this item, so replies
			// for other items are ignored.
			PacketRecieveHandler weaponRecieveHandler = delegate (PacketType packetType, ResponsePacket packet)
			{
				// 装備アイテム情報取得用のパケットか確認する
				if (packet is ItemInfoWeaponResponsePacket)
				{
					if (((ItemInfoWeaponResponsePacket)packet).inUniqueNo == itemInfo.m_itemUniqueID)
					{
						weaponResPacket = (ItemInfoWeaponResponsePacket)packet;
					}
				}
			};

			// The handler is subscribed before the request is sent, so the reply cannot arrive
			// before anything is listening. It is unsubscribed once the matching packet has been
			// stored.
			NetManager.inst.packetRecieveEvent += weaponRecieveHandler;
			NetManager.inst.SendPacket(new ItemInfoRequestPacket(itemInfo.m_itemUniqueID), true);                    //武器情報
			while (weaponResPacket == null)
			{
				yield return null;
			}
			NetManager.inst.packetRecieveEvent -= weaponRecieveHandler;

			itemInfo.weoinResPacket = weaponResPacket;
			if (weaponResPacket.inUpgradeCount > 0)
			{
				item = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemInfo.m_itemNo);
				itemInfo.m_itemName = item.jpName + "+" + weaponResPacket.inUpgradeCount.ToString();
			}
		}
		else if (itemInfo.m_itemKind == 3)                                //防具
		{
			ItemInfoClothingResponsePacket clothingResPacket = null;        //アイテム情報パケットレスポンス_装備
			PacketRecieveHandler clothingReciveHandler = delegate (PacketType packetType, ResponsePacket packet)
			{
				// 装備アイテム情報取得用のパケットか確認する
				if (packet is ItemInfoClothingResponsePacket)
				{
					if (((ItemInfoClothingResponsePacket)packet).inUniqueNo == itemInfo.m_itemUniqueID)
					{
						clothingResPacket = (ItemInfoClothingResponsePacket)packet;
					}
				}
			};

			NetManager.inst.packetRecieveEvent += clothingReciveHandler;
			clothingResPacket = null;
			NetManager.inst.SendPacket(new ItemInfoRequestPacket(itemInfo.m_itemUniqueID), true);
			while (clothingResPacket == null)
			{
				yield return null;
			}
			NetManager.inst.packetRecieveEvent -= clothingReciveHandler;

			itemInfo.clothResPacket = clothingResPacket;
			if (clothingResPacket.inUpgradeCount > 0)
			{
				item = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemInfo.m_itemNo);
				itemInfo.m_itemName = item.jpName + "+" + clothingResPacket.inUpgradeCount.ToString();
			}
		}

		// 一覧の情報を差し替え
		for (i = 0; i < m_itemList[0].Count; i++)
		{
			if (m_itemList[0][i].m_itemUniqueID == itemInfo.m_itemUniqueID)
			{
				m_itemList[0][i] = itemInfo;
			}
		}
	}
}
