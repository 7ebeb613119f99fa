/*
 * Shows the player's carried items as a paged list of bars for depositing into the guild garage.
 * The InfoUpdate coroutine runs from Start and again each time Exec turns the object on. It
 * fetches the inventory from the server, builds an ItemInfo per bag entry, sorts these into the
 * per-category lists in m_itemList, loads the equip list, and then builds bars for the current
 * category and page. CategoryChange only moves the selected category and its label; SortBar and
 * PageUpdate rebuild bars from the cached lists without going back to the server. numPage and
 * pageMax are shared by the paging methods, and LabelUpdate writes weight, slot and page text from
 * the totals gathered in InfoUpdate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 近衛隊収納処理クラス
/// </summary>
public class GuildGarageDepositExec : MonoBehaviour
{
	// まとめる数
	private int maxBarCount = 10;
	/// <summary>
	/// Number of pages for the current category, never below 1; InfoUpdate(List) sets it to the
	/// item count divided by maxBarCount (10), rounded up.
	/// </summary>
	private int pageMax = 1;
	/// <summary>
	/// 1-based page currently shown; CreateExec starts reading at item (numPage - 1) * 10.
	/// </summary>
	public int numPage = 1;

	// バーの間隔
	private float m_barSpace = 100f;

	[SerializeField]
	private UILabel m_weightLabel;	// 重量ラベル

	[SerializeField]
	private UILabel m_frameLabel;	// 枠数ラベル

	[SerializeField]
	private UILabel m_categoryLabel;	// カテゴリーラベル

	[SerializeField]
	private GameObject m_categoryObj;	// カテゴリーボタン

	[SerializeField]
	private InputCheck m_pageInput;	// ページ数表示インプット

	[SerializeField]
	private UILabel m_pageLabel;	// ページ数表示ラベル

	[SerializeField]
	private Transform m_barParent = null;	// バーの親オブジェクトのトランスフォーム

	[SerializeField]
	private UISlider m_slider;	// スクロールバー

	[SerializeField]
	private UISlicedSprite m_sliderBack;	// スクロールバー背景

	[SerializeField]
	private GameObject m_thumb;	// スライダーのつまみ部分

	[SerializeField]
	private GameObject m_leftPageObj;	// ページ数左変更ボタン

	[SerializeField]
	private GameObject m_rightPageObj;	// ページ数右変更ボタン

	// スタックセット用のリスト
	private List<List<ItemInfo>> m_itemList;

	// すべてのバーが格納されたリスト
	private List<GameObject> barList;

	// バーの辞書
	private CompactDictionary<long, GuildGarageBar> m_equipBarList;

	// バーの雛形
	private GameObject m_barPrefab;

	// スクロール
	private SpringPosition m_springPos;

	private bool thumbPress;
	private PlayerController myPlayerController;

	/// <summary>
	/// Sum of item weight times stack count over every bag entry, rebuilt on each inventory load.
	/// </summary>
	private int m_weightNum;		// 重量残数
	private int m_frameNum;	// 枠数
	private int m_itemAllNum;	// 充填数
	private float m_sliderRate;	// スライドする割合(スクロールバー分のバーの高さから1個分引いた値)

	// 選択しているカテゴリーの番号
	private ItemBagUIManager.ItemCategory m_categoryIndex;

	// カテゴリー名
	private string[] m_categoryName = new string[]{ Message.global_sysmsg_type_armed,
													Message.global_sysmsg_type_wear,Message.global_sysmsg_type_adapter,
													Message.global_sysmsg_type_link };

	/// <summary>
	/// One entry per equip slot from the equip list response, each holding the slot's unique ID;
	/// CreateBar compares bar items against these IDs to decide the equip mark.
	/// </summary>
	private EquipElementData[] m_equipElementData;

	private void Awake () 
	{
		// Places the panel's x at minus half the UI root width, keeping its current y and z.
		this.transform.localPosition = new Vector3 (-GameSystemBase.UIRootWidth * 0.5f, this.transform.localPosition.y, this.transform.localPosition.z);
		this.gameObject.AddComponent<GuildGarageDepositWindow> ();
		m_barPrefab = (GameObject)Resources.Load (PrefabFilePathManager.GuildGarageScrollBarPrefabPath);
		barList = new List<GameObject> ();
		m_equipBarList = new CompactDictionary<long, GuildGarageBar> ();
		m_itemList = new List<List<ItemInfo>> ();
		for (int i = 0;i < 10; i++)
		{
			m_itemList.Add (new List<ItemInfo>());
		}
		myPlayerController = PlayerController.inst;
	}

	/// <summary>
	/// Runs the first inventory load when the component starts.
	/// </summary>
	private IEnumerator Start()
	{
		yield return InfoUpdate();
	}

	private void Update () 
	{
	}

	public void Exec(bool in_active)
	{
		// Acts only on a real change of state, so calling Exec twice with the same value neither
		// rebuilds nor deletes bars twice.
		if (this.gameObject.activeInHierarchy != in_active)
		{
			CommonUtilBase.SetActiveRecursively(this.gameObject, in_active);
			if (!in_active)
			{
				// Turning off destroys the bars; turning on reloads everything from the server.
				DeleteBar ();
			} else 
			{
				StartCoroutine (InfoUpdate ());
			}
		}
	}

	/// <summary>
	/// 手持ちの情報の更新
	/// </summary>
	/// <returns></returns>
	private IEnumerator InfoUpdate()
	{
		// Empties every category list and the equip bar map first, because the loop below appends
		// to them.
		AllListClear ();
		InventoryListResponsePacket m_inventoryListResPacket = null;
		m_weightNum = 0;
		// Waits for the inventory response; the callback only stores the packet, which the code
		// after this line reads.
		yield return CommonApi.GetInventoryItemListStart ((InventoryListResponsePacket inventory) => {
			m_inventoryListResPacket	= inventory;
		});

		m_frameNum = m_inventoryListResPacket.inBagFrameCount;
		m_itemAllNum = m_inventoryListResPacket.inBagItemCount;
		// Example: an entry whose item weight is 5 with a count of 3 adds 15 to m_weightNum.
		for(int i = 0; i < m_itemAllNum; i++)
		{
			ItemInfo m_itemInfo = new ItemInfo (m_inventoryListResPacket.inBag [i].itemUniqueNo, m_inventoryListResPacket.inBag [i].itemNo, m_inventoryListResPacket.inBag [i].itemCount);
			ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find (m_itemInfo.m_itemNo);
			m_itemInfo.m_itemKind = (byte)itemElement.itemKind;
			m_weightNum += itemElement.weight * m_itemInfo.m_itemNum;
			m_itemInfo.m_itemName = itemElement.jpName;
			ListCategory (m_itemInfo);
		}
		m_categoryLabel.text = m_categoryName[(int)m_categoryIndex];
		//コライダー無効化
		m_categoryObj.GetComponent<Collider>().enabled = false;

		// The equip list must be loaded before bars are built, because CreateBar reads
		// m_equipElementData for item kinds 2 and 3; the category button's collider stays off
		// during the wait so the category cannot change mid-load.
		yield return EquipDataGet ();

		InfoUpdate(m_itemList[(int)m_categoryIndex]);

		//コライダー無効化終わり
		m_categoryObj.GetComponent<Collider>().enabled = true;
	}

	/// <summary>
	/// 手持ち情報の更新
	/// </summary>
	/// <param name="in_itemInfoList">手持ち情報</param>
	private void InfoUpdate(List<ItemInfo> in_itemInfoList)
	{
		// Placeholder used when the category is empty: a blank ItemInfo shown with the name "-".
		ItemInfo equipBlank = new ItemInfo(0L, 0, 0);
		GameObject barObj = default(GameObject);
		m_categoryObj.GetComponent<Collider>().enabled = false;
		// 手持ちのバーを作る
		if (in_itemInfoList.Count > 0)
		{
			CreateExec(in_itemInfoList);
		} else 
		{
			equipBlank.m_itemName = "-";
			barObj = CreateBar(equipBlank);
			barList.Add (barObj);
		}
		// バーの格納数
		pageMax = in_itemInfoList.Count / maxBarCount;
		if ((float)in_itemInfoList.Count % maxBarCount > 0f)
		{
			pageMax += 1;
		}
		if (pageMax == 0)
		{
			pageMax += 1;
		}
		m_categoryObj.GetComponent<Collider>().enabled = true;
		LabelUpdate();
	}

	private void CreateExec(List<ItemInfo> in_itemInfoList)
	{
		GameObject barObj = default(GameObject);
		DeleteBar();
		// Example: page 3 of 23 items gives an offset of 20 and 3 bars for indices 20 to 22; a
		// full page is capped at 10 bars.
		int pageRocation = (numPage - 1) * maxBarCount;
		int displayNum = in_itemInfoList.Count - pageRocation;
		if (displayNum > maxBarCount)
		{
			displayNum = maxBarCount;
		}
		for (int i = pageRocation; i < pageRocation + displayNum; i++)
		{
			barObj = CreateBar (in_itemInfoList [i]);
			if (barObj != null)
			{
				barList.Add (barObj);
				// Each bar sits 100 units below the previous one, the first at y = -100, because
				// the count is read after the Add.
				barObj.transform.localPosition = new Vector3 (0, barList.Count * -m_barSpace, 0);
			}
		}
	}

	/// <summary>
	/// バーを作る
	/// </summary>
	/// <param name="in_itemInfo">アイテム情報</param>
	/// <returns>バー</returns>
	private GameObject CreateBar(ItemInfo in_itemInfo)
	{
		if (m_barPrefab != null)
		{
			GameObject barObj;
			GuildGarageBar barSc;
			// Instantiates the prefab under m_barParent; the bar then displays its item, with the
			// garage kind fixed to Deposit.
			barObj		= ChatWindowExec.CreatePreUI(m_barPrefab, m_barParent);

			if (barObj != null)
			{
				barSc		= barObj.GetComponent<GuildGarageBar>();
				barSc.m_itemInfo	= in_itemInfo;
				barSc.m_garageKind	= GuildGarageInputExec.GarageKind.Deposit;
				barSc.InfoUpdate();
				bool active = false;
				// Kinds 2 and 3 are checked against the equip slots and kind 1 against the
				// shortcut list; a match sets the mark as (true, true) for equipment or (false,
				// true) for a shortcut, and any item with no match gets (true, false).
				if (in_itemInfo.m_itemKind == 2 || in_itemInfo.m_itemKind == 3)
				{
					// マルチ対策
					if (!GenericDictionaryExtention.ContainsKey(m_equipBarList,in_itemInfo.m_itemUniqueID))
					{
						GenericDictionaryExtention.Add(m_equipBarList,in_itemInfo.m_itemUniqueID, barSc);
					}

					// A match also writes this item's info into the slot, so the slot data follows
					// the latest inventory read.
					for (int i = 0;i < m_equipElementData.Length;i++)
					{
						if (in_itemInfo.m_itemUniqueID == m_equipElementData [i].uniqueID)
						{
							m_equipElementData[i].itemInfo = in_itemInfo;
							barSc.EquipMarkActiveChange (true, true);
							active = true;
							break;
						}
					}
				} else if (in_itemInfo.m_itemKind == 1)
				{
					if (ShortCutManager.m_inst.myCharaShortcut.IsShortCut(in_itemInfo.m_itemUniqueID))
					{
						barSc.EquipMarkActiveChange (false, true);
						active = true;
					}
				}
				if (!active)
				{
					barSc.EquipMarkActiveChange (true, false);
				}

				return barObj;
			}
		}

		return null;
	}

	/// <summary>
	/// ボタンバーを削除する
	/// </summary>
	private void DeleteBar()
	{
		int i = 0;
		if (barList != null)
		{
			for(;i < barList.Count ; i++)
			{
				// Destroys each bar at once rather than at frame end, then empties the list so bar
				// positions in CreateExec count from zero again.
				DestroyImmediate(barList[i]);
			}
			barList.Clear ();
		}
	}
	/// <summary>
	/// アイテムごとのリストに入れる
	/// </summary>
	/// <param name="in_itemInfo">アイテム情報</param>
	private void ListCategory(ItemInfo in_itemInfo)
	{
		// Every item goes into list 0; kind 1 is also added to list 1 and kind 4 to list 6, while
		// other kinds appear only in list 0.
		m_itemList[0].Add (in_itemInfo);
		if (in_itemInfo.m_itemKind == 1)
		{
			m_itemList [1].Add (in_itemInfo);
		} else if (in_itemInfo.m_itemKind == 4) {
			m_itemList [6].Add (in_itemInfo);
		}
	}

	/// <summary>
	/// カテゴリーを変更する処理
	/// (変更するボタンを押すと処理)
	/// </summary>
	public void CategoryChange()
	{
		// Cycles through the four category names; from index 3 it wraps back to ItemCategory.All.
		// No bars are rebuilt here.
		if (m_categoryIndex < (ItemBagUIManager.ItemCategory)(m_categoryName.Length - 1))
		{
			m_categoryIndex = m_categoryIndex + 1;
			m_categoryLabel.text = m_categoryName[(int)m_categoryIndex];
		} else 
		{
			m_categoryIndex = ItemBagUIManager.ItemCategory.All;
			m_categoryLabel.text = m_categoryName[(int)m_categoryIndex];
		}
	}

	/// <summary>
	/// バーを並び替える
	/// </summary>
	public void SortBar()
	{
		if (m_springPos == null)
		{
			m_springPos = m_barParent.GetComponent<SpringPosition>();
		}
		if (m_springPos != null)
		{
			// Stops the spring from moving the parent while its position is reset to y = 148
			// below.
			m_springPos.enabled = false;
		}
		// Drops the unique-ID-to-bar map because the bars it points to are destroyed next; the
		// list is then rebuilt from page 1 of the current category.
		GenericDictionaryExtention.Clear(m_equipBarList);
		DeleteBar();
		m_barParent.localPosition = new Vector3(0, 148f, 0);
		numPage = 1;

		InfoUpdate (m_itemList [(int)m_categoryIndex]);
	}

	/// <summary>
	/// 射出装備情報を取得する
	/// </summary>
	/// <param name="in_uniqueID">一意のid</param>
	/// <returns>射出情報</returns>
	private ItemInfo EquipFind(long in_uniqueID)
	{
		return null;
	}

	/// <summary>
	/// 射出情報を取得する
	/// </summary>
	/// <returns>取得状況</returns>
	private IEnumerator EquipDataGet()
	{
		// Fetches the equip slot list and keeps one EquipElementData per slot with its unique ID;
		// a slot whose ID is 0 or less gets null item data. The finished array is shared with
		// GuildGarageManager.
		EquipListResponsePacket	equipListResPacket = null;
		yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>( (EquipListResponsePacket equipList) => { equipListResPacket = equipList; }, new EquipListRequestPacket());
		m_equipElementData = new EquipElementData[equipListResPacket.inEquipItemList.Length];
		for (int i = 0;i < equipListResPacket.inEquipItemList.Length; i++)
		{
			if (equipListResPacket.inEquipItemList [i] > 0)
			{
				m_equipElementData [i].itemInfo = EquipFind (equipListResPacket.inEquipItemList [i]);
				m_equipElementData [i].equipElement = GlobalResources.GLOBAL_RESOURCES.itemData.find (m_equipElementData [i].itemInfo.m_itemNo);
				EquipUniqueInfoGet (m_equipElementData [i].itemInfo);
			} else 
			{
				m_equipElementData [i].itemInfo = null;
				m_equipElementData [i].equipElement = null;
			}
			m_equipElementData [i].uniqueID = equipListResPacket.inEquipItemList [i];
		}
		GuildGarageManager.m_inst.m_equipElementData = m_equipElementData;
	}

	/// <summary>
	/// 射出情報を取得する
	/// </summary>
	/// <param name="in_info">射出情報</param>
	/// <returns>取得状況</returns>
	private Coroutine EquipUniqueInfoGet(ItemInfo in_info)
	{
		// Runs the detail request as its own coroutine; EquipDataGet does not yield on it, so the
		// equip loop does not wait for replies.
		return StartCoroutine(equipUniqueInfoGet(in_info));
	}

	private IEnumerator equipUniqueInfoGet(ItemInfo in_info)
	{
		// Kinds 2 and 3 request item details; any other kind goes straight to the list update at
		// the end.
		if (in_info.m_itemKind == 2)
		{
			ItemInfoWeaponResponsePacket weaponResPacket = null;
			PacketRecieveHandler handler =  (PacketType packetType, ResponsePacket packet) =>
			{
				if (packet is ItemInfoWeaponResponsePacket)
				{
					if (((ItemInfoWeaponResponsePacket)packet).inUniqueNo == in_info.m_itemUniqueID)
					{
						weaponResPacket = (ItemInfoWeaponResponsePacket)packet;
					}
				}
			};
			// The handler is added before the request is sent, so a reply cannot arrive unseen; it
			// keeps only a weapon reply whose unique number matches this item, and the loop below
			// checks once per frame until that is set, then removes the handler.
			NetManager.inst.packetRecieveEvent += handler;
			NetManager.inst.SendPacket(new ItemInfoRequestPacket(in_info.m_itemUniqueID), true);
			while (weaponResPacket == null)
			{
				yield return null;
			}
			NetManager.inst.packetRecieveEvent -= handler;
			in_info.weoinResPacket = weaponResPacket;
			// An upgraded item's name gains its upgrade count, e.g. a count of 3 gives the base
			// name followed by "＋3".
			if (weaponResPacket.inUpgradeCount > 0)
			{
				ItemElement itemData = GlobalResources.GLOBAL_RESOURCES.itemData.find(in_info.m_itemNo);
				in_info.m_itemName = itemData.jpName + "＋" + weaponResPacket.inUpgradeCount.ToString();
			}
		} else if (in_info.m_itemKind == 3)
		{
			ItemInfoClothingResponsePacket clothingResPacket = null;
			PacketRecieveHandler handler =  (PacketType packetType, ResponsePacket packet) =>
			{
				if (packet is ItemInfoClothingResponsePacket)
				{
					if (((ItemInfoClothingResponsePacket)packet).inUniqueNo == in_info.m_itemUniqueID)
					{
						clothingResPacket = (ItemInfoClothingResponsePacket)packet;
					}
				}
			};
			// Same subscribe, send, wait and unsubscribe steps as the weapon branch, matching
			// clothing replies by unique number.
			NetManager.inst.packetRecieveEvent += handler;
			NetManager.inst.SendPacket(new ItemInfoRequestPacket(in_info.m_itemUniqueID), true);
			while (clothingResPacket == null)
			{
				yield return null;
			}
			NetManager.inst.packetRecieveEvent -= handler;
			in_info.clothResPacket = clothingResPacket;
			if (clothingResPacket.inUpgradeCount > 0)
			{
				ItemElement itemData = GlobalResources.GLOBAL_RESOURCES.itemData.find(in_info.m_itemNo);
				in_info.m_itemName = itemData.jpName + "＋" + clothingResPacket.inUpgradeCount.ToString();
			}
		}
		// Puts the updated info back into the all-items list in place of every entry with the same
		// unique ID.
		for (int i = 0; i < m_itemList[0].Count; i++)
		{
			if (m_itemList[0][i].m_itemUniqueID == in_info.m_itemUniqueID)
			{
				m_itemList[0][i] = in_info;
			}
		}
	}

	/// <summary>
	/// ページ数を変更する
	/// </summary>
	/// <param name="in_page">ページ数</param>
	public void PageUpdate(int in_page)
	{
		// With a single page there is nothing to switch to, so the bars and numPage are left as
		// they are.
		if (pageMax <= 1)
		{
			return;
		}
		// The page buttons and page input stay disabled while bars are rebuilt and are re-enabled
		// at the end.
		m_leftPageObj.GetComponent<Collider> ().enabled = false;
		m_rightPageObj.GetComponent<Collider> ().enabled = false;
		m_pageInput.GetComponent<Collider> ().enabled = false;

		if (m_springPos == null)
		{
			m_springPos = m_barParent.GetComponent<SpringPosition> ();
		}
		if (m_springPos != null) 
		{
			m_springPos.enabled = false;
		}

		// Out-of-range pages wrap around: with pageMax 3, page 0 becomes 3 and page 4 becomes 1.
		int page = in_page;
		if (page < 1)
		{
			page = pageMax;
		}
		else if (page > pageMax)
		{
			page = 1;
		}
		numPage = page;
		LabelUpdate ();

		// Resets the list parent before the new page is built; z is -1 here, while SortBar and
		// BarParentInit use 0.
		m_barParent.localPosition = new Vector3(0, 148f, -1);
		CreateExec(m_itemList[(int)m_categoryIndex]);
		m_leftPageObj.GetComponent<Collider>().enabled = true;
		m_rightPageObj.GetComponent<Collider>().enabled = true;
		m_pageInput.GetComponent<Collider>().enabled = true;
	}

	/// <summary>
	/// ページ数の変更を反映させる
	/// </summary>
	public void SubmitTask()
	{
		int page;
		// Typed values are clamped rather than wrapped, so 99 with three pages shows page 3 and -5
		// shows page 1; text that is not a number goes to page 1.
		if (int.TryParse(m_pageInput.text, out page))
		{
			if (page < 1)
			{
				page = 1;
			} else if(page > pageMax)
			{
				page = pageMax;
			}
			numPage = page;
			PageUpdate (numPage);
			// Writes back the clamped value so the input does not keep an out-of-range number.
			m_pageInput.text = numPage.ToString ();
		}  else 
		{
			numPage = 1;
			m_pageInput.text = numPage.ToString ();
			PageUpdate (numPage);
		}
	}

	/// <summary>
	/// リスト項目初期化
	/// </summary>
	private void AllListClear()
	{
		for (int i = 0; i < 10; i++)
		{
			m_itemList [i].Clear ();
		}
		GenericDictionaryExtention.Clear (m_equipBarList);
	}

	/// <summary>
	/// ラベルを更新する
	/// </summary>
	private void LabelUpdate()
	{
		PlayerStatus m_playerStatus	= myPlayerController.playerStatus;

		// 重量
		m_weightLabel.text	= m_weightNum.ToString() + Message.item_detail_2 + m_playerStatus.maxWeight.ToString();

		// 枠数
		m_frameLabel.text	= m_itemAllNum + Message.number_pack_individual_unit + m_frameNum;

		// Page label shows the current page over the total, e.g. 2／3.
		m_pageLabel.text = Message.inventory_filter_page + numPage + "／" + pageMax;

		m_pageInput.text = numPage.ToString();
	}

	/// <summary>
	/// バーの元の位置を再設定する
	/// </summary>
	public void BarParentInit()
	{
		// Same parent position SortBar uses, without rebuilding any bars.
		m_barParent.localPosition = new Vector3(0, 148f, 0);
	}
}
