/*
 * Runs the element case screen flow as one MonoBehaviour, reached through the static inst and
 * opened either from an NPC or from the main menu. CreateNPC or CreateMainMenu spawns the UI
 * object and records the mode and the first state. Start then runs Init, which creates the three
 * menus and checks that the feature is unlocked. Init then loads the element case list, the bag
 * and warehouse cost items, the added status, the character status and the equipment status from
 * the server, and finally calls ChangeState. ChangeState shows one menu at a time, reruns Init so
 * a screen opens with fresh data, or destroys the whole flow. The menus read the loaded lists
 * through the properties and ask for filtered, sorted copies through the Create...FilterList
 * methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UGUI;

/// <summary>
/// エレメントケースNPCの管理クラス
/// </summary>
public class ElementCaseManager : MonoBehaviour
{
	/// <summary>
	/// The single live manager: the Create methods replace it, OnDestroy clears it, and the Init
	/// callbacks route their ChangeState calls through it.
	/// </summary>
	public static ElementCaseManager inst;

	public static int DISP_MAX = 5;

	/// <summary>
	/// Created once by Init and reused whenever Init reruns for a reload; ChangeState toggles their
	/// GameObjects so that at most one menu is active.
	/// </summary>
	private ElementCaseSelectMenu m_ElementCaseSelectMenu;
	private ElementCaseItemSelectMenu m_ElementCaseItemSelectMenu;
	private ElementCaseItemRestoreMenu m_ElementCaseItemRestoreMenu;
	/// <summary>
	/// Capacity reported by the same element case list request that fills m_elementItemList.
	/// </summary>
	private int m_elementItemListCapacity;
	private ChrStatResponsePacket m_chrStatPacket;
	private GetItemStatusInfoListResponse m_itemStatusListPacket;
	private ElementCaseGetAddStatusResponse m_addStatusPacket;
	private CreateMode m_createMode;
	/// <summary>
	/// State passed to ChangeState when Init finishes; the ReInit states overwrite it with the
	/// screen to show after the reload.
	/// </summary>
	private State m_initAfterState;
	private int m_npcNo;
	private ElementItemInfo m_selectElementItem;
	private Action<bool> m_Result;
	private InventoryListResponsePacket.Bag m_costBag;
	private bool m_useNewFilterSort;
	private CompactDictionary<PullDownCategory, string> m_CatNameDic;
	private DateTime m_expandItemUseTime;
	/// <summary>
	/// Set by the ReInit states of ChangeState and consumed once: the following
	/// NpcElementCaseInItemSelect or NpcRestoreItemSelect passes it to the menu's InitInfo and
	/// resets it to false.
	/// </summary>
	private bool isReInitElement;
	private bool isReInitRestore;
	private List<CostItemInfo> m_bagCostItemList = new List<CostItemInfo>();
	private List<CostItemInfo> m_warehouseCostItemList = new List<CostItemInfo>();
	private List<ElementItemInfo> m_elementItemList = new List<ElementItemInfo>();
	/// <summary>
	/// Passed to m_Result in OnDestroy; stays true unless ChangeState(State.Close) sets it to
	/// false.
	/// </summary>
	private bool m_return = true;
	/// <summary>
	/// Text kinds passed with m_npcNo to npcTextData.GetText in ReleaseCheck to pick the NPC's
	/// locked and unlocked messages.
	/// </summary>
	private readonly byte TEXT_LOCK_UI = 3;
	private readonly byte TEXT_UNLOCK_UI = 4;
	/// <summary>
	/// Prefix of the PlayerPrefs key in OpenMessageCheck; the player number is appended so each
	/// player has a separate flag.
	/// </summary>
	private readonly string ELEMENTCASE_OPEN_MSG = "ELEMENTCASE_OPEN_MSG";

	/// <summary>
	/// バッグに所持しているエレメントケース.
	/// </summary>
	public ElementCaseManager.CostItemInfo[] BagCostItemList
	{
		// Each call returns a new array, so adding or removing entries in the result does not
		// touch the stored list, which Init rebuilds on every reload.
		get { return this.m_bagCostItemList.ToArray(); }
	}

	/// <summary>
	/// 倉庫に所持しているエレメントケース.
	/// </summary>
	public ElementCaseManager.CostItemInfo[] WareHouseCostItemList
	{
		get { return this.m_warehouseCostItemList.ToArray(); }
	}

	/// <summary>
	/// 引数で指定されたリストに対して入っているエレメントケース.
	/// </summary>
	public ElementCaseManager.ElementItemInfo[] ElementItemList
	{
		get { return this.m_elementItemList.ToArray(); }
	}

	/// <summary>
	/// エレメントケースの最大数.
	/// </summary>
	public int ElementItemListCapacity
	{
		get { return this.m_elementItemListCapacity; }
	}

	/// <summary>
	/// プレイヤー情報.
	/// </summary>
	public ChrStatResponsePacket ChrStatPacket
	{
		get { return this.m_chrStatPacket; }
	}

	/// <summary>
	/// 装備している装備品情報.
	/// </summary>
	public GetItemStatusInfoListResponse ItemStatusListPacket
	{
		get { return this.m_itemStatusListPacket; }
	}

	/// <summary>
	/// 合成のコストにした武器、防具のUnitID
	/// </summary>
	public long CostItemUniqueID
	{
		get { return this.m_costBag.itemUniqueNo; }
	}

	/// <summary>
	/// 選択したエレメントケース.
	/// </summary>
	public ElementCaseManager.ElementItemInfo SelectElementItem
	{
		get { return this.m_selectElementItem; }
	}

	public bool IsUseNewFilterSort { get { return this.m_useNewFilterSort; } }

	/// <summary>
	/// カテゴリー名前一覧
	/// </summary>
	public CompactDictionary<PullDownCategory, string> CatNameDic { get { return this.m_CatNameDic; } }

	/// <summary>
	/// 最後にエレメントケースを取得した日付、時間.
	/// </summary>
	public DateTime ExpandItemUseTime
	{
		get { return this.m_expandItemUseTime; }
		// Init keeps its connect dialog up until three seconds after this time, so setting it
		// delays the end of the next load.
		set { this.m_expandItemUseTime = value; }
	}

	/// <summary>
	/// NPC用としてエレメントケースフローを生成.
	/// </summary>
	public static ElementCaseManager CreateNPC(int npcNo)
	{
		if (inst != null)
		{
			// Destroy is passed the component, not its GameObject, so the old UI object can remain
			// in the scene. The old component's OnDestroy runs at end of frame, after inst has been
			// reassigned here, and leaves the new reference in place.
			Destroy(inst);
		}

		// Start runs only after this method returns, so the mode, the first state and the NPC
		// number set below are in place before Init reads them.
		GameObject managerObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ElementCaseManager");
		inst = managerObject.GetComponent<ElementCaseManager>();

		inst.m_createMode = CreateMode.CretateNpc;

		inst.m_initAfterState = State.NpcMain;
		inst.m_npcNo = npcNo;

		return inst;
	}

	/// <summary>
	/// メインメニュー(四角ボタン)から起動する用のエレメントケースフローを生成.
	/// </summary>
	public static ElementCaseManager CreateMainMenu()
	{
		if (inst != null)
		{
			Destroy(inst);
		}

		GameObject managerObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ElementCaseManager");
		inst = managerObject.GetComponent<ElementCaseManager>();
		inst.m_createMode = CreateMode.CretateMain;

		inst.m_initAfterState = State.MainMenuMain;
		// A zero NPC number keeps ReleaseCheck from showing the NPC lock and unlock messages,
		// which need m_npcNo > 0.
		inst.m_npcNo = 0;

		return inst;
	}

	void Awake()
	{
		// Evaluated once per manager and exposed through IsUseNewFilterSort.
		m_useNewFilterSort = SortFilterUtil.IsEnableUseNewFilterSort(GameConstants.USE_NEW_SORT_FILTER_CRYSTAL_CASE);

		// Label for each pull-down category, read from the string table once per manager and
		// exposed as CatNameDic; every PullDownCategory value gets an entry.
		this.m_CatNameDic = new CompactDictionary<PullDownCategory, string>();
		this.m_CatNameDic.Add(PullDownCategory.ALL, StringTable.GetStringTable((StringTable.TableData)199));
		this.m_CatNameDic.Add(PullDownCategory.WEAPON, StringTable.GetStringTable((StringTable.TableData)201));
		this.m_CatNameDic.Add(PullDownCategory.ARMOR, StringTable.GetStringTable((StringTable.TableData)202));
		this.m_CatNameDic.Add(PullDownCategory.FIX_ELEMENT_SORT, StringTable.GetStringTable((StringTable.TableData)4013));
		this.m_CatNameDic.Add(PullDownCategory.SORT_FILTER, StringTable.GetStringTable((StringTable.TableData)4589));

		// Starts at DateTime.MinValue, so Init's three-second wait is skipped until
		// ExpandItemUseTime is set.
		this.m_expandItemUseTime = new DateTime();
	}

	void Start()
	{
		// 初期化してから最初の状態へ遷移
		StartCoroutine(Init(() =>
		{
			// With release_check true, Init also runs the unlock check and the first-time message;
			// if the feature is locked, Init closes the flow and this callback never runs.
			inst.ChangeState(m_initAfterState);
		}, true));
	}

	void OnDestroy()
	{
		// Clears the static reference only if no newer manager has been assigned to inst.
		if (inst == this)
		{
			inst = null;
		}

		// The menus are separate objects made by their own Create calls, so they are destroyed
		// explicitly together with the manager.
		if (this.m_ElementCaseSelectMenu != null)
		{
			Destroy(this.m_ElementCaseSelectMenu.gameObject);
		}

		if (this.m_ElementCaseItemSelectMenu != null)
		{
			Destroy(this.m_ElementCaseItemSelectMenu.gameObject);
		}

		if (this.m_ElementCaseItemRestoreMenu != null)
		{
			Destroy(this.m_ElementCaseItemRestoreMenu.gameObject);
		}

		// Undoes the hiding of the main UI that Init does in main-menu mode.
		if (this.m_createMode == CreateMode.CretateMain)
		{
			UIManager.MainUIVisible = true;
		}

		// Reports m_return: true for any destruction other than through State.Close, including
		// replacement by a new Create call.
		if (this.m_Result != null)
		{
			this.m_Result(m_return);
		}
	}

	/// <summary>
	/// エレメントケースのNPCの初期化
	/// </summary>
	/// <returns>IEnumerator</returns>
	IEnumerator Init(Action dst, bool release_check)
	{
		// Init is rerun by the ReInit states with release_check false, which skips the unlock
		// check and the first-time message but still reloads every list and packet.
		if (this.m_createMode == CreateMode.CretateMain)
		{
			UIManager.MainUIVisible = false;
		}

		// Menus are created only on the first run. The select menu's callback stores the player's
		// choice in m_selectElementItem, read through SelectElementItem.
		if (this.m_ElementCaseSelectMenu == null)
		{
			this.m_ElementCaseSelectMenu = ElementCaseSelectMenu.Create((ElementItemInfo selectedItem) => { this.m_selectElementItem = selectedItem; });
		}

		if (this.m_ElementCaseItemSelectMenu == null)
		{
			this.m_ElementCaseItemSelectMenu = ElementCaseItemSelectMenu.Create();
		}

		if (this.m_ElementCaseItemRestoreMenu == null)
		{
			this.m_ElementCaseItemRestoreMenu = ElementCaseItemRestoreMenu.Create();
		}

		// エレメントケースが解放済みか確認
		bool release = false;

		if (release_check)
		{
			yield return ReleaseCheck((ret) => release = ret);

			// Close destroys the manager at the end of the frame, and dst is never invoked on this
			// path.
			if (!release)
			{
				ChangeState(State.Close);
				yield break;
			}
		}

		// The connect dialog stays up over all the requests below.
		CommonUtilBase.CreateConnectDialog();

		// エレメントケースのリスト取得
		yield return GetElementCaseItemList();

		// OpenMessageCheck must follow GetElementCaseItemList because it shows its message only
		// when that list is empty; the connect dialog is removed so the message window is visible,
		// then restored for the remaining requests.
		if (release_check)
		{
			CommonUtilBase.DeleteConnectDialog();
			yield return OpenMessageCheck();
			CommonUtilBase.CreateConnectDialog();
		}

		// バッグ、倉庫から素材にできる品の一覧を取得
		yield return GetCostItemList();
		yield return GetCostItemListInWareHouse();

		// 各種ステータスの取得
		yield return CommonApi.ElementCaseGetAddStatusStart(addStatus => this.m_addStatusPacket = addStatus);

		// Character status and equipped item status are kept for the menus through ChrStatPacket
		// and ItemStatusListPacket.
		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(
			chrStat => this.m_chrStatPacket = chrStat, new ChrStatRequestPacket());

		yield return NetManager.inst.ExchangePacket<GetItemStatusInfoListResponse>(
			itemStatusList => this.m_itemStatusListPacket = itemStatusList, new GetItemStatusListRequest());

		// Holds the connect dialog until three seconds after ExpandItemUseTime. Example: set 1.2
		// seconds ago gives a span of 1.8, so the coroutine waits 1.8 seconds; set 5 seconds ago
		// gives a negative span and no wait. Mathf.Min caps the wait at 3 seconds.
		var timeSpan = m_expandItemUseTime.AddSeconds(3) - DateTime.Now;

		if (timeSpan.TotalSeconds > 0)
		{
			float waitSec = Mathf.Min(3, (float)timeSpan.TotalSeconds);
			yield return new WaitForSeconds(waitSec);
		}

		CommonUtilBase.DeleteConnectDialog();

		// dst runs only after every request has finished, so the next screen sees the new data.
		dst();
	}

	/// <summary>
	/// バッグから素材にできる品の一覧を取得する.
	/// </summary>
	IEnumerator GetCostItemList()
	{
		// Cleared first so that a rerun of Init rebuilds the list instead of appending to it.
		this.m_bagCostItemList.Clear();

		// BAGアイテム取得
		InventoryListResponsePacket.Bag[] bagItemList = null;
		yield return CommonApi.GetInventoryItemListStart(delegate(InventoryListResponsePacket inventory) { bagItemList = inventory.inBag; });

		EquipListResponsePacket eqListPacket = null;
		// The equipped unique numbers are used below to leave out items currently worn.
		yield return CommonUtil.GetEquipList((EquipListResponsePacket equipList) => { eqListPacket = equipList; });

		// Index counts only kept entries, starting at 1, so skipped entries leave no gaps; if the
		// second of three bag entries is locked, the other two get 1 and 2.
		int index = 1;
		for (int i = 0; i < bagItemList.Length; ++i)
		{
			var bag = bagItemList[i];

			// Locked items are never offered as cost.
			if (bag.locked)
			{
				continue;
			}

			var item = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);

			if (item == null)
			{
				continue;
			}

			// Only Astra equipment that is neither an avatar item nor a jewel qualifies.
			if (!item.isEquipItem || item.isAvatar || item.isJewel || !item.isAstra)
			{
				continue;
			}

			// An item whose unique number appears in the equipped list is skipped.
			if (System.Array.FindIndex(eqListPacket.inEquipItemList, equippedUniqueNo => { return equippedUniqueNo == bag.itemUniqueNo; }) >= 0)
			{
				continue;
			}

			this.m_bagCostItemList.Add(new CostItemInfo(index, item, bag, null, null));
			++index;
		}
	}

	/// <summary>
	/// 倉庫から素材にできる品の一覧を取得する.
	/// </summary>
	IEnumerator GetCostItemListInWareHouse()
	{
		// Same rules as the bag list, except that there is no equipped check.
		this.m_warehouseCostItemList.Clear();

		InventoryListResponsePacket.Bag[] warehouseList = null;
		yield return CommonApi.ListupGarageStart((InventoryListResponsePacket.Bag[] garageItems, int garageMax) => { warehouseList = garageItems; });

		int index = 1;
		for (int i = 0; i < warehouseList.Length; ++i)
		{
			var bag = warehouseList[i];

			if (bag.locked)
			{
				continue;
			}

			var item = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);

			if (item == null)
			{
				continue;
			}

			if (!item.isEquipItem || item.isAvatar || item.isJewel || !item.isAstra)
			{
				continue;
			}

			this.m_warehouseCostItemList.Add(new CostItemInfo(index, item, bag, null, null));
			++index;
		}
	}

	/// <summary>
	/// エレメントケースのリストを取得する
	/// </summary>
	/// <returns>IEnumerator</returns>
	IEnumerator GetElementCaseItemList()
	{
		// Every entry with known item data is kept; unlike the cost lists, there is no lock or
		// kind filter.
		this.m_elementItemList.Clear();

		InventoryListResponsePacket.Bag[] itemList = null;
		yield return CommonApi.ListupElementCaseStart((InventoryListResponsePacket.Bag[] caseItems, int cap) =>
		{
			itemList = caseItems; this.m_elementItemListCapacity = cap;
		});

		int index = 1;
		for (int i = 0; i < itemList.Length; ++i)
		{
			var bag = itemList[i];

			var item = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);

			if (item == null)
			{
				continue;
			}

			this.m_elementItemList.Add(new ElementItemInfo(bag.itemNo, index, item, bag, null, null));
			++index;
		}
	}

	/// <summary>
	/// バッグ、倉庫から選択アイテムの個体情報を取得する
	/// </summary>
	/// <returns>IEnumerator</returns>
	public IEnumerator GetItemUniqueInfo(
		Action<bool, ItemInfoWeaponResponsePacket, ItemInfoClothingResponsePacket> dst,
		InventoryListResponsePacket.Bag bag,
		ItemElement ele = null)
	{
		bool success = false;
		ItemInfoWeaponResponsePacket wep = null;
		ItemInfoClothingResponsePacket cloth = null;

		// When ele is not supplied, it is looked up by the bag's item number; an unknown item
		// leaves success false and both packets null.
		if (ele == null)
		{
			ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
		}

		// The single always-true case lets break leave the checks early, so at most one branch
		// runs.
		switch (true)
		{
			case true:
				{
					if (ele == null)
					{
						break;
					}
					// Weapons get the weapon packet from the server, armor that is not a jewel
					// gets the clothing packet, and anything else reports false. success is set
					// before the request, and dst receives whatever the callback stored.
					if (ele.isWeapon)
					{
						success = true;
						yield return CommonUtil.GetWeaponUniqueInfo(bag.itemUniqueNo,
							(long uniID, ItemInfoWeaponResponsePacket wepPacket) =>
							{
								wep = wepPacket;
							});
						break;
					}
					if (ele.isArmor && !ele.isJewel)
					{
						success = true;
						yield return CommonUtil.GetClothUniqueInfo(bag.itemUniqueNo,
							(long uniID, ItemInfoClothingResponsePacket clothPacket) =>
							{
								cloth = clothPacket;
							});
						break;
					}
					break;
				}
		}

		// dst is called once, with at most one of wep and cloth set.
		dst(success, wep, cloth);
	}

	/// <summary>
	/// Same branching as GetItemUniqueInfo, but the packets are built locally from the bag through
	/// the CommonUtil disguise helpers, so it runs synchronously and calls dst before returning.
	/// </summary>
	public void GetItemUniqueInfoNotServer(
		Action<bool, ItemInfoWeaponResponsePacket, ItemInfoClothingResponsePacket> dst,
		InventoryListResponsePacket.Bag bag,
		ItemElement ele = null)
	{
		bool success = false;
		ItemInfoWeaponResponsePacket wep = null;
		ItemInfoClothingResponsePacket cloth = null;

		if (ele == null)
		{
			ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
		}

		switch (true)
		{
			case true:
				{
					if (ele == null)
					{
						break;
					}
					if (ele.isWeapon)
					{
						success = true;
						// bag is this method's own copy of the struct, so anything the ref call
						// changes stays local to this method.
						wep = CommonUtil.GetDisguiseWeaponUniquePacket(ref bag);
						break;
					}
					if (ele.isArmor && !ele.isJewel)
					{
						success = true;
						cloth = CommonUtil.GetDisguiseClothUniquePacket(bag);
						break;
					}
					break;
				}
		}

		dst(success, wep, cloth);
	}

	/// <summary>
	/// エレメントケースが解放済みか
	/// </summary>
	/// <returns>The check.</returns>
	/// <param name="dst">Dst.</param>
	public IEnumerator ReleaseCheck(Action<bool> dst)
	{
		// result turns false only when ElementCaseEnableCheck fails; the windows below only inform
		// the player.
		bool result = true;
		// In main-menu mode m_npcNo is 0, which names no NPC: the name is used for an NPC only.
		string npcName = GlobalResources.GLOBAL_RESOURCES.npcData.find(m_npcNo)?.name;

		if (!ElementCaseUtil.ElementCaseEnableCheck())
		{
			result = false;

			// In NPC mode with a real NPC, the NPC's locked text is shown; the loop waits until
			// the window object is destroyed, which Unity's bool conversion reports as false.
			if (m_createMode == CreateMode.CretateNpc && m_npcNo > 0)
			{
				PagedMessageWindow lockWindow = PagedMessageWindow.Create(null, 0f);
				lockWindow.SetMessageInfo(GlobalResources.GLOBAL_RESOURCES.npcTextData.GetText(m_npcNo, TEXT_LOCK_UI), npcName);

				while (lockWindow)
				{
					yield return null;
				}
			}

			// Main-menu mode instead shows an OK window with the required release level formatted
			// into its text.
			if (m_createMode == CreateMode.CretateMain)
			{
				OkWindowExec okWindow = OkWindowExec.Create((bool res) => { },
					StringTable.GetStringTable((StringTable.TableData)4403),
					string.Format(StringTable.GetStringTable((StringTable.TableData)4416), ElementCaseUtil.GetElementCaseReleaseLv()));

				while (okWindow)
				{
					yield return null;
				}
			}
		}
		else if (m_createMode == CreateMode.CretateNpc && m_npcNo > 0)
		{
			// When unlocked, an NPC shows its unlocked text and the coroutine waits for it to
			// close before reporting true; main-menu mode goes straight on.
			PagedMessageWindow unlockWindow = PagedMessageWindow.Create(null, 0f);
			unlockWindow.SetMessageInfo(GlobalResources.GLOBAL_RESOURCES.npcTextData.GetText(m_npcNo, TEXT_UNLOCK_UI), npcName);

			while (unlockWindow)
			{
				yield return null;
			}
		}

		dst(result);
	}

	/// <summary>
	/// エレメントケースを開くメッセージ。プレイヤーごとに初回のみ表示
	/// </summary>
	public IEnumerator OpenMessageCheck()
	{
		// The flag reads -1 when the key is absent; for example, player 42 reads the key
		// ELEMENTCASE_OPEN_MSG42.
		int noticed = PlayerPrefs.GetInt(ELEMENTCASE_OPEN_MSG + PlayerController.inst.fieldPlayer.playerNo, -1);

		if (noticed == -1)
		{
			// The flag is stored before the list check, so the first open counts as seen even when
			// the list is not empty and no window appears.
			PlayerPrefs.SetInt(ELEMENTCASE_OPEN_MSG + PlayerController.inst.fieldPlayer.playerNo, 1);

			// Relies on m_elementItemList, which Init loads before calling this.
			if (ElementItemList.Length <= 0)
			{
				OkWindowExec window = OkWindowExec.CreateLabelScrollMenu((bool res) => { },
					StringTable.GetStringTable((StringTable.TableData)5422),
					"" + StringTable.GetStringTable((StringTable.TableData)5423) + "");

				while (window)
				{
					yield return null;
				}
			}
		}
	}

	/// <summary>
	/// Joins seven parts with full-width plus signs: a leading label, six element rows and a
	/// trailing label. Each row holds a label, the regist value signed with up to three decimals,
	/// and the soul gem value as a signed integer; 1.5 gives +1.5, -0.25 gives -0.25, 0 gives 0,
	/// and soul gem 3 gives +3. The fire row breaks after its label, the others after the regist
	/// value. Reads m_addStatusPacket, which Init fills.
	/// </summary>
	public string GetTotalAddStatusString()
	{
		string totalString = string.Format("{0}＋{1}＋{2}＋{3}＋{4}＋{5}＋{6}",
				StringTable.GetStringTable((StringTable.TableData)5424),
				StringTable.GetStringTable((StringTable.TableData)5438),
				string.Format("{0}\n{1}／{2}", StringTable.GetStringTable((StringTable.TableData)5425), this.m_addStatusPacket.regist_fire.ToString("+0.###;-0.###;0"), this.m_addStatusPacket.soulgem_regist_fire.ToString("+0;-0;0")),
				string.Format("{0}／{1}\n{2}", StringTable.GetStringTable((StringTable.TableData)5426), this.m_addStatusPacket.regist_water.ToString("+0.###;-0.###;0"), this.m_addStatusPacket.soulgem_regist_water.ToString("+0;-0;0")),
				string.Format("{0}／{1}\n{2}", StringTable.GetStringTable((StringTable.TableData)5427), this.m_addStatusPacket.regist_wind.ToString("+0.###;-0.###;0"), this.m_addStatusPacket.soulgem_regist_wind.ToString("+0;-0;0")),
				string.Format("{0}／{1}\n{2}", StringTable.GetStringTable((StringTable.TableData)5428), this.m_addStatusPacket.regist_earth.ToString("+0.###;-0.###;0"), this.m_addStatusPacket.soulgem_regist_earth.ToString("+0;-0;0")),
				string.Format("{0}／{1}\n{2}", StringTable.GetStringTable((StringTable.TableData)5429), this.m_addStatusPacket.regist_light.ToString("+0.###;-0.###;0"), this.m_addStatusPacket.soulgem_regist_light.ToString("+0;-0;0")),
				string.Format("{0}／{1}\n{2}", StringTable.GetStringTable((StringTable.TableData)5430), this.m_addStatusPacket.regist_dark.ToString("+0.###;-0.###;0"), this.m_addStatusPacket.soulgem_regist_dark.ToString("+0;-0;0")),
				StringTable.GetStringTable((StringTable.TableData)5439)
				);
		return totalString;
	}

	/// <summary>
	/// バッグ、倉庫からフィルターでかつソートされたバッグ、倉庫情報が取得可能
	/// </summary>
	/// <value>フィルター及びソートされたバッグ、倉庫一覧</value>
	public CostItemInfo[] CreateBagCostItemFilterList(ItemSortFilterWindow.SortFilterSettings settings, bool isBag)
	{
		// Works on a copy of the chosen list, so the stored lists keep their order and contents.
		var retList = new List<CostItemInfo>(((isBag) ? this.m_bagCostItemList : this.m_warehouseCostItemList));
		// Entries whose item kind the settings exclude are dropped before sorting.
		retList.RemoveAll((info) => !settings.isEnableItemKindFilter(info.ItemElement));

		// ソートレベルでの生成が楽なのでソートレベルデータリスト生成.
		var new_bag_list = new List<SortFilterUtil.SortItemInfo>();

		// リストをソートレベル付きのデータリストへキャスト
		foreach (var bag in retList)
		{
			// Each entry is wrapped with its Index and item data for SortFilterUtil, and the
			// original object is kept as metaData so it can be recovered after sorting.
			new_bag_list.Add(new SortFilterUtil.SortItemInfo(bag.Index, bag.ItemElement, bag));
		}


		// ソート
		SortFilterUtil.ExecItemSort(ref new_bag_list, settings.SortMode);
		retList.Clear();

		// リストへ再キャスト
		foreach (var bag in new_bag_list)
		{
			// Only entries whose metaData is a CostItemInfo go back into the result, in sorted
			// order.
			var tmp = bag.metaData as CostItemInfo;
			if (tmp != null)
			{
				retList.Add(tmp);
			}
		}
		return retList.ToArray();
	}

	/// <summary>
	/// エレメントケースからフィルターでかつソートされた、エレメントケース一覧が取得可能
	/// </summary>
	/// <returns>フィルター及びソートされたエレメントケース一覧</returns>
	/// <param name="settings">Settings.</param>
	public ElementCaseManager.ElementItemInfo[] CreateElementItemFilterList(ItemSortFilterWindow.SortFilterSettings settings)
	{
		// Same copy, filter, wrap, sort and unwrap steps as CreateBagCostItemFilterList, applied
		// to the element case list.
		var retList = new List<ElementCaseManager.ElementItemInfo>(m_elementItemList);
		retList.RemoveAll((info) => !settings.isEnableItemKindFilter(info.ItemElement));

		// ソートレベルでの生成が楽なのでソートレベルデータリスト生成.
		var newElementItemList = new List<SortFilterUtil.SortItemInfo>();

		// リストをソートレベル付きのデータリストへキャスト
		foreach (var element in retList)
		{
			newElementItemList.Add(new SortFilterUtil.SortItemInfo(element.Index, element.ItemElement, element));
		}

		// ソート
		SortFilterUtil.ExecItemSort(ref newElementItemList, settings.SortMode);
		retList.Clear();

		// リストへ再キャスト
		foreach (var element in newElementItemList)
		{
			var tmp = element.metaData as ElementCaseManager.ElementItemInfo;
			if (tmp != null)
			{
				retList.Add(tmp);
			}
		}
		return retList.ToArray();
	}

	/// <summary>
	/// State 状態を変える
	/// </summary>
	/// <param name="state">次の状態</param>
	public void ChangeState(State state)
	{
		// Each visible state activates at most one of the three menus; the ReInit states instead
		// rerun Init, which calls back into ChangeState with the target stored in
		// m_initAfterState.
		switch (state)
		{
			// 全画面を閉じる
			case State.None:
				{
					m_ElementCaseSelectMenu.gameObject.SetActive(false);
					m_ElementCaseItemSelectMenu.gameObject.SetActive(false);
					m_ElementCaseItemRestoreMenu.gameObject.SetActive(false);
					break;
				}
			// エレメントケースのメイン画面
			case State.NpcMain:
			case State.MainMenuMain:
				{
					m_ElementCaseSelectMenu.gameObject.SetActive(true);
					m_ElementCaseItemSelectMenu.gameObject.SetActive(false);
					m_ElementCaseItemRestoreMenu.gameObject.SetActive(false);

					// The select menu is told whether the flow came from an NPC or from the main
					// menu.
					if (state == State.NpcMain)
					{
						StartCoroutine(this.m_ElementCaseSelectMenu.InitInfo(ElementCaseSelectMenu.MenuMode.Npc));
					}
					else if (state == State.MainMenuMain)
					{
						StartCoroutine(this.m_ElementCaseSelectMenu.InitInfo(ElementCaseSelectMenu.MenuMode.Main));
					}
					break;
				}
			// メイン画面から遷移してエレメント力を抽出する時の画面
			case State.NpcElementCaseInItemSelect:
				{
					m_ElementCaseSelectMenu.gameObject.SetActive(false);
					m_ElementCaseItemRestoreMenu.gameObject.SetActive(false);
					m_ElementCaseItemSelectMenu.gameObject.SetActive(true);
					// The argument is read before the reset, so only the showing that follows a
					// ReInit request receives true.
					StartCoroutine(this.m_ElementCaseItemSelectMenu.InitInfo(this.isReInitElement));
					this.isReInitElement = false;
					break;
				}
			// メイン画面から遷移してエレメント力を復元する時の画面
			case State.NpcRestoreItemSelect:
				{
					m_ElementCaseSelectMenu.gameObject.SetActive(false);
					m_ElementCaseItemRestoreMenu.gameObject.SetActive(true);
					m_ElementCaseItemSelectMenu.gameObject.SetActive(false);
					StartCoroutine(this.m_ElementCaseItemRestoreMenu.InitInfo(this.isReInitRestore));
					this.isReInitRestore = false;
					break;
				}
			// 情報を取り直してから抽出、復元画面へ
			case State.ReInitNpcCaseInItemSelect:
			case State.ReInitNpcRestoreItemSelect:
				{
					// Unlike the ReInit main states, these leave the menus as they are while Init
					// reloads.
					if (state == State.ReInitNpcCaseInItemSelect)
					{
						this.isReInitElement = true;
						m_initAfterState = State.NpcElementCaseInItemSelect;
					}
					else if (state == State.ReInitNpcRestoreItemSelect)
					{
						this.isReInitRestore = true;
						m_initAfterState = State.NpcRestoreItemSelect;
					}

					// release_check false skips the unlock check and the first-time message.
					StartCoroutine(Init(() =>
					{
						inst.ChangeState(m_initAfterState);
					}, false));
					break;
				}
			// 情報を取り直してからメイン画面へ
			case State.ReInitNpcMain:
			case State.ReInitMainMenuMain:
				{
					m_ElementCaseSelectMenu.gameObject.SetActive(false);
					m_ElementCaseItemRestoreMenu.gameObject.SetActive(false);
					m_ElementCaseItemSelectMenu.gameObject.SetActive(false);

					if (state == State.ReInitNpcMain)
					{
						m_initAfterState = State.NpcMain;
					}
					else if (state == State.ReInitMainMenuMain)
					{
						m_initAfterState = State.MainMenuMain;
					}

					StartCoroutine(Init(() =>
					{
						inst.ChangeState(m_initAfterState);
					}, false));
					break;
				}

			// 終了
			case State.Close:
				{
					CommonApi.ActionInspectionNotifyStart();
					// Set before Destroy so that OnDestroy reports false through m_Result; Unity
					// completes the destruction at the end of the frame.
					m_return = false;
					Destroy(gameObject);
					break;
				}
		}
	}

	/// <summary>
	/// バッグ、倉庫から抽出（復元）できる貴石情報
	/// </summary>
	/// <value>個体情報</value>
	public class CostItemInfo
	{
		/// <summary>
		/// A default instance wraps an empty ElementCaseItemInfo, so isEmpty is true.
		/// </summary>
		public CostItemInfo()
		{
			ElementCaseItemInfo = new ElementCaseItemInfo();
			Index = 0;
		}

		/// <summary>
		/// Index is the 1-based position assigned by the list builders; the other values go to the
		/// wrapped ElementCaseItemInfo.
		/// </summary>
		public CostItemInfo(int index, ItemElement item, InventoryListResponsePacket.Bag? bag, ItemInfoWeaponResponsePacket wep, ItemInfoClothingResponsePacket cloth)
		{
			ElementCaseItemInfo = new ElementCaseItemInfo(item, bag, wep, cloth);
			Index = index;
		}
		/// <summary>
		/// バッグ、倉庫から抽出できる貴石情報
		/// </summary>
		/// <value>個体情報</value>
		public ElementCaseItemInfo ElementCaseItemInfo { get; set; }
		public int Index { get; set; }
		public bool isEmpty
		{
			get
			{
				return ElementCaseItemInfo.isEmpty;
			}
		}


		/// <summary>
		/// These properties read and write the wrapped ElementCaseItemInfo; the wrapper keeps no
		/// values of its own.
		/// </summary>
		public ItemElement ItemElement
		{
			get { return ElementCaseItemInfo.ItemElement; }
			set { ElementCaseItemInfo.ItemElement = value; }
		}

		public InventoryListResponsePacket.Bag? Bag
		{
			get { return ElementCaseItemInfo.Bag; }
			set { ElementCaseItemInfo.Bag = value; }
		}

		public ItemInfoWeaponResponsePacket WeaponInfo
		{
			get { return ElementCaseItemInfo.WeaponInfo; }
			set { ElementCaseItemInfo.WeaponInfo = value; }
		}

		public ItemInfoClothingResponsePacket ClothInfo
		{
			get { return ElementCaseItemInfo.ClothInfo; }
			set { ElementCaseItemInfo.ClothInfo = value; }
		}

		public FullItemInfo ToFullItem()
		{
			return ElementCaseItemInfo.ToFullItem();
		}

	}

	/// <summary>
	/// 貴石(アイテム)情報
	/// </summary>
	public class ElementItemInfo
	{
		public ElementItemInfo()
		{
			ElementCaseItemInfo = new ElementCaseItemInfo();
			ItemNo = 0;
			Index = 0;
		}

		/// <summary>
		/// ItemNo is stored apart from ItemElement; GetElementCaseItemList passes the bag's item
		/// number.
		/// </summary>
		public ElementItemInfo(int itemNo, int index, ItemElement item, InventoryListResponsePacket.Bag? bag, ItemInfoWeaponResponsePacket wep, ItemInfoClothingResponsePacket cloth)
		{
			ElementCaseItemInfo = new ElementCaseItemInfo(item, bag, wep, cloth);
			ItemNo = itemNo;
			Index = index;
		}

		/// <summary>
		/// バッグ、倉庫から抽出できる貴石情報
		/// </summary>
		/// <value>個体情報</value>
		public ElementCaseItemInfo ElementCaseItemInfo { get; set; }

		/// <summary>
		/// 並び順インデックス
		/// </summary>
		/// <value>並び順インデックス</value>
		public int Index { get; set; }

		/// <summary>
		/// アイテムNo
		/// </summary>
		/// <value>アイテムNo</value>
		public int ItemNo { get; set; }


		/// <summary>
		/// ユニークIDが無いか
		/// </summary>
		/// <value>ユニークIDが無い場合</value>
		public bool isEmptyItemInfo
		{
			// Unlike isEmpty on ElementCaseItemInfo, this checks only the two unique-info packets,
			// which GetElementCaseItemList leaves null.
			get { return WeaponInfo == null && ClothInfo == null; }
		}

		public ItemElement ItemElement
		{
			get { return ElementCaseItemInfo.ItemElement; }
			set { ElementCaseItemInfo.ItemElement = value; }
		}

		public InventoryListResponsePacket.Bag? Bag
		{
			get { return ElementCaseItemInfo.Bag; }
			set { ElementCaseItemInfo.Bag = value; }
		}

		public ItemInfoWeaponResponsePacket WeaponInfo
		{
			get { return ElementCaseItemInfo.WeaponInfo; }
			set { ElementCaseItemInfo.WeaponInfo = value; }
		}

		public ItemInfoClothingResponsePacket ClothInfo
		{
			get { return ElementCaseItemInfo.ClothInfo; }
			set { ElementCaseItemInfo.ClothInfo = value; }
		}

		public long itemUniqueNo
		{
			get
			{
				// Returns 0 when no bag is attached.
				var bag = Bag;
				if (bag != null)return bag.Value.itemUniqueNo;
				return 0;
			}
		}

		public FullItemInfo ToFullItem()
		{
			return ElementCaseItemInfo.ToFullItem();
		}
	}

	/// <summary>
	/// 貴石個体情報
	/// </summary>
	public class ElementCaseItemInfo
	{
		public ElementCaseItemInfo()
		{
			ItemElement = null;
			Bag = null;
			WeaponInfo = null;
			ClothInfo = null;
		}

		public ElementCaseItemInfo(ItemElement itemElement, InventoryListResponsePacket.Bag? Bag, ItemInfoWeaponResponsePacket WeaponInfo, ItemInfoClothingResponsePacket ClothInfo)
		{
			this.ItemElement = itemElement;
			this.Bag = Bag;
			this.WeaponInfo = WeaponInfo;
			this.ClothInfo = ClothInfo;
		}


		/// <summary>
		/// True only when all four parts are null, as after the parameterless constructor.
		/// </summary>
		public bool isEmpty
		{
			get { return (ItemElement == null && Bag == null && WeaponInfo == null && ClothInfo == null); }
		}

		/// <summary>
		/// 貴石アイテム情報
		/// </summary>
		/// <value>個別のアイテム情報</value>
		public ItemElement ItemElement
		{
			get;
			set;
		}

		/// <summary>
		/// CLOTH、WEAPONの場合の貴石個体情報。
		/// </summary>
		/// <value>個体情報</value>
		public InventoryListResponsePacket.Bag? Bag
		{
			get;
			set;
		}

		/// <summary>
		/// 武器の貴石個体情報
		/// </summary>
		/// <value>個体情報</value>
		public ItemInfoWeaponResponsePacket WeaponInfo
		{
			get;
			set;
		}


		/// <summary>
		/// 防具の個体情報
		/// </summary>
		/// <value>個体情報</value>
		public ItemInfoClothingResponsePacket ClothInfo
		{
			get;
			set;
		}

		/// <summary>
		/// Requires Bag to have a value, since Nullable.Value throws InvalidOperationException
		/// otherwise. Build level, experience, slots and element come from the weapon packet and
		/// then from the clothing packet, which wins when both are set; with neither, the result
		/// holds what FullItemInfo builds from the bag, plus arousal_count.
		/// </summary>
		public FullItemInfo ToFullItem()
		{
			var bag = new FullItemInfo(Bag.Value);
			var bag2 = Bag.Value;
			bag.arousal_count = bag2.arousal_count;
			if (WeaponInfo != null)
			{
				bag.build_lv = WeaponInfo.inUpgradeCount;
				bag.build_exp = WeaponInfo.Exp;
				bag.slot_amount = WeaponInfo.slot_cnt;
				bag.slot_capcity = WeaponInfo.slot_cap;
				bag.extend_item_noS = WeaponInfo.slot_item_no;
				bag.element_item_no = WeaponInfo.element_no;
			}
			if (ClothInfo != null)
			{
				bag.build_lv = ClothInfo.inUpgradeCount;
				bag.build_exp = ClothInfo.Exp;
				bag.slot_amount = ClothInfo.slot_cnt;
				bag.slot_capcity = ClothInfo.slot_cap;
				bag.extend_item_noS = ClothInfo.slot_item_no;
				bag.element_item_no = ClothInfo.element_no;
			}
			return bag;
		}
	}

	/// <summary>
	/// CreateMode 生成モード
	/// </summary>
	public enum CreateMode
	{
		/// <summary>
		/// Decides whether Init hides the main UI and OnDestroy restores it, and whether
		/// ReleaseCheck shows NPC text or the OK window.
		/// </summary>
		CretateNpc,
		CretateMain,
	}

	/// <summary>
	/// State 状態遷移
	/// </summary>
	public enum State
	{
		/// <summary>
		/// None hides all menus and Close destroys the flow; each ReInit state reloads through Init
		/// and then moves to the state it names.
		/// </summary>
		None,
		NpcMain,
		NpcElementCaseInItemSelect,
		ReInitNpcCaseInItemSelect,
		NpcRestoreItemSelect,
		ReInitNpcRestoreItemSelect,
		ReInitNpcMain,
		MainMenuMain,
		ReInitMainMenuMain,

		Close,
	}

    /// <summary>
    /// プルダウンのカテゴリー
    /// </summary>
    public enum PullDownCategory
    {
		/// <summary>
		/// Keys of CatNameDic; each one gets its label in Awake.
		/// </summary>
		ALL,
		WEAPON,
		ARMOR,
		FIX_ELEMENT_SORT,
		SORT_FILTER,
	}

}
