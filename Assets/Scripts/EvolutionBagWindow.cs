/*
 * Lists the bag's items in pages of ten, split into category lists by item kind and leaving out
 * equipped and locked items, next to a reward window that this panel creates and destroys along
 * with itself. Awake builds the empty lists, the focus handlers and the reward window. Start then
 * builds the category buttons and runs Init, which fetches the equip list and inventory, sorts the
 * items and draws the first page. Page buttons, typed page numbers and category choices all reset
 * the scroll panel and redraw through CreateExec. Picking a bar opens a count window, and a Ration
 * result reruns Init to reload everything.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EvolutionBagWindow : UiPanelControl
{
	#region Prefab
	//見出し
	[SerializeField]
	private UILabel m_TitleLabel;
	//カテゴリボタン
	[SerializeField]
	private UILabel m_CategoryButtonLabel;
	// 閉じるボタン
	[SerializeField]
	private UILabel m_CloseButtonLabel;
	//バッグが持てる重さ
	[SerializeField]
	private UILabel m_WeightLabel;
	//「バッグが持てる重さ」
	[SerializeField]
	private UILabel m_WeightTextLabel;
	//バッグのフレーム数
	[SerializeField]
	private UILabel m_FrameLabel;
	//「フレーム」
	[SerializeField]
	private UILabel m_FrameTextLabel;
	//「カテゴリ」
	[SerializeField]
	private UILabel m_CategoryTextLabel;
	//ページラベル
	[SerializeField]
	private UILabel m_PageLabel;
	//ヘルプタグ
	[SerializeField]
	private GameObject m_helpBookButton;
	//ページ直接入力
	[SerializeField]
	private InputCheck m_PageInput;
	//並びノード
	[SerializeField]
	private UIGrid m_BarGrid;
	//ドラッグパネル
	[SerializeField]
	private UIDraggablePanel m_DraggablePanel;


	//バー格納リスト
	private List<ItemInfoBar> m_BarList = null;
	//バープレハブ
	private GameObject m_BarPrefab = null;
	//インベントリから取得したリスト
	private List<List<InventoryListResponsePacket.Bag>> m_ItemInfoList = null;

	//カテゴリ
	[SerializeField]
	private UIGrid m_CategoryGrid;
	//カテゴリオープンアニメーション
	[SerializeField]
	private TweenScale m_TweenScale;
	//アニメーション中に触らないようにするコライダー
	[SerializeField]
	private BoxCollider m_FullCollider;
	#endregion

	//現在選択中のカテゴリ
	private ItemBagUIManager.ItemCategory m_CategoryIndex;

	//カテゴリ用ボタンリスト
	private CategoryBar[] m_CategoryBarArray = null;

	/// <summary>
	/// Spring on the scroll panel, fetched on the first page or category change and disabled before
	/// each reset so a running spring does not pull the list away from the top.
	/// </summary>
	private SpringPosition m_SpringPos = null;

	/// <summary>
	/// Details keyed by unique number, filled in Init for every weapon and armor kept in the bag;
	/// CreateExec reads them per bar, so they must be filled before bars are built.
	/// </summary>
	private CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos> m_WeaponUniqueInfoList = null;
	private CompactDictionary<long, CommonUtilBase.ClothUniqueInfos> m_ClothUniqueInfoList = null;

	/// <summary>
	/// Equip list from the last Init; Init searches its id arrays to drop equipped items and
	/// CreateExec searches them to set the equipped mark.
	/// </summary>
	private EquipListResponsePacket m_EQListPacket = null;
	/// <summary>
	/// Callback given to Create; called with Cancel or OK just before the window destroys itself.
	/// </summary>
	private System.Action<GameConstants.WindowResult> m_Result = null;
	private EvolutionRewardWindow m_EvolutionReward = null;
	/// <summary>
	/// Message targets handed to item bars and category buttons; they must match SelectExec and
	/// CategorySort by name.
	/// </summary>
	private readonly string SELECT_METHOD_NAME = "SelectExec";
	private readonly string EVENT_METHOD_NAME = "CategorySort";

	/// <summary>
	/// Restored by DraggablePanelReset so each rebuilt page starts scrolled to the top.
	/// </summary>
	private readonly Vector3 DEFAULT_PANEL_POS = new Vector3(-15, 0, -1);
	private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0, 0, 480, 400);
	/// <summary>
	/// Bars per page, and the divisor for the page count.
	/// </summary>
	private readonly int MAX_BAR_COUNT = 10;

	//表示するページ数
	private int m_PageMax = 1;
	//表示ページ番号
	private int m_NumPage = 1;

	//カテゴリボタン名
	private string[] m_CategoryNames =
	{
		StringTable.GetStringTable(StringTable.TableData.BAG_CATEGORY_WEAPON)
		, StringTable.GetStringTable(StringTable.TableData.BAG_CATEGORY_ARMOR)
		,StringTable.GetStringTable(StringTable.TableData.BAG_CATEGORY_TRINKET)
		,StringTable.GetStringTable(StringTable.TableData.BAG_CATEGORY_MATERIAL)
		,StringTable.GetStringTable(StringTable.TableData.BAG_CATEGORY_DESCRIPTION)
		,StringTable.GetStringTable(StringTable.TableData.BAG_CATEGORY_TREASURE_BOX)
		,StringTable.GetStringTable(StringTable.TableData.BAG_CATEGORY_PRESENT)
	};
	#region Helpbook

	/// <summary>
	/// Stays null when no entry is configured, the entry is disabled or its book is not found; null
	/// keeps the help button hidden and makes OnClickHelpBook return early.
	/// </summary>
	private HelpBookElement m_helpBookElement;

	#endregion
	/// <summary>
	/// 生成メソッド
	/// </summary>
	/// <returns>生成結果</returns>
	public static EvolutionBagWindow Create(Action<GameConstants.WindowResult> res)
	{
		// m_Result is set only after the UI exists, so it serves later close callbacks.
		EvolutionBagWindow ret = CommonApiBase.CreateUi("UiPanelScrollB", "GUI/Windows/EvolutionBagWindow").GetComponent<EvolutionBagWindow>();
		ret.m_Result = res;
		return ret;
	}

	protected override void Awake()
	{
		base.Awake();
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.EXCHANGE_TITLE);
		// The button starts on the first category name, matching m_CategoryIndex's default of
		// zero.
		m_CategoryButtonLabel.text = m_CategoryNames[0];
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.RETURN);
		m_WeightTextLabel.text = StringTable.GetStringTable(StringTable.TableData.BAG_CARRY_UP_WEIGHT);
		m_FrameTextLabel.text = StringTable.GetStringTable(StringTable.TableData.BAG_CAPACITY);
		m_CategoryTextLabel.text = StringTable.GetStringTable(StringTable.TableData.BAG_CATEGORY);
		// Loaded once and reused for every item bar.
		m_BarPrefab = Resources.Load("GUI/Windows/BarPreFab/ItemInfoBar") as GameObject;

		//ウィンドウサイズセット
		m_FullCollider.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 0);
		// The full-screen collider blocks input only while the category list is open; CategoryOpen
		// flips it, and its state is the record of whether the list is open.
		m_FullCollider.enabled = false;
		UIManager.MainUIVisible = false;

		m_BarList = new List<ItemInfoBar>();

		// One slot per category name; Start fills it through CategoryBarCreate, which needs the
		// array to exist.
		m_CategoryBarArray = new CategoryBar[m_CategoryNames.Length];
		m_ItemInfoList = new List<List<InventoryListResponsePacket.Bag>>();
		// One list per category so m_CategoryIndex can index it directly; Init fills index 0 with
		// every kept item and routes copies into the others by kind.
		for (int i = 0; i < m_CategoryNames.Length; i++)
		{
			m_ItemInfoList.Add(new List<InventoryListResponsePacket.Bag>());
		}

		m_WeaponUniqueInfoList = new CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos>();
		m_ClothUniqueInfoList = new CompactDictionary<long, CommonUtilBase.ClothUniqueInfos>();

		// The reward window is owned by this one: it is hidden, shown and destroyed with it, and
		// its focus targets are merged into m_FocusCom.
		m_EvolutionReward = EvolutionRewardWindow.Create(this);
		Vector3 pos = this.transform.localPosition;
		// Moves the panel to the left side: with a UI root width of 960, x becomes -480 + 265 =
		// -215.
		this.transform.localPosition = new Vector3(-GameSystemBase.UIRootWidth * 0.5f + 265f, pos.y, pos.z);
		SetHelpBookElement();
		// Must follow the reward window's creation, since SetFocus asks it for focus targets.
		SetFocus();
	}

	/// <summary>
	/// ヘルプブック要素の初期化をします
	/// </summary>
	private void SetHelpBookElement()
	{
		// HelpBookのid取得
		var helpBookContent = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.EvolutionItemListWindow);
		// The button is hidden when there is no entry, when the entry is disabled, or when its
		// help book id finds no data.
		if (helpBookContent != null)
		{
			//Enebleがfalseなら
			if (!helpBookContent.Value.isEnable)
			{
				m_helpBookButton.SetActive(false);
			}
			else
			{
				m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(helpBookContent.Value.help_book_id);
			}
		}
		//Helpbook Idがない場合はボタン非表示
		if (this.m_helpBookElement == null)
		{
			m_helpBookButton.SetActive(false);
		}
	}
	// カテゴリのオブジェクトを生成
	IEnumerator Start()
	{
		// The category buttons are built first so the category focus list has objects, then the
		// tween and collider are put in their closed state.
		CategoryBarCreate();

		//枠表示を消す
		m_TweenScale.enabled = false;
		m_TweenScale.Reset(false);
		//見た目上消して操作をできなくする
		m_FullCollider.enabled = false;

		//初期化の終了を待つ
		yield return Init();
		// Once Init has finished, the category list stays hidden until CategoryOpen activates it.
		CommonUtilBase.SetActiveRecursively(m_TweenScale.gameObject, false);
	}

	/// <summary>
	/// アイテムの固有情報とカテゴリ別のリストをすべてクリア
	/// </summary>
	private void AllListClear()
	{
		// Clears everything Init fills so that a repeated Init after a Ration result does not
		// carry over items from the previous load.
		m_WeaponUniqueInfoList.Clear();
		m_ClothUniqueInfoList.Clear();
		for (int j = 0; j < m_CategoryNames.Length; j++)
		{
			m_ItemInfoList[j].Clear();
		}
	}

	/// <summary>
	/// インベントリのアイテムをカテゴリ分けしてリストに格納
	/// </summary>
	/// <returns>終了判定</returns>
	public IEnumerator Init()
	{
		int totalWeight = 0;
		AllListClear();

		//装備リストを取得
		CommonUtilBase.CreateConnectDialog();
		// The equip list must arrive before sorting, since the exclusion checks below search its
		// id arrays.
		yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>(equipList => { m_EQListPacket = equipList; }, new EquipListRequestPacket());

		//インベントリのアイテムを取得
		yield return CommonApi.GetInventoryItemListStart(inventory =>
		{
			//取得したアイテムを格納
			m_ItemInfoList[0].AddRange(inventory.inBag);
			// All inventory items land in list 0 first; the loop below removes excluded ones and
			// copies the rest into the kind lists.
			m_FrameLabel.text = inventory.inBagItemCount + "/" + inventory.inBagFrameCount;
		});
		CommonUtilBase.DeleteConnectDialog();

		//アイテムを種類ごとに仕分けする
		for (int i = 0; i < m_ItemInfoList[0].Count; i++)
		{
			ItemElement info = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_ItemInfoList[0][i].itemNo);
			// Weight is summed before the exclusion checks, so equipped and locked items still
			// count; an item of weight 3 held 4 times adds 12.
			totalWeight = totalWeight + (info.weight * m_ItemInfoList[0][i].itemCount);

			//装備中のアイテムは除外する
			if (info.itemKind == 2 || info.itemKind == 3)
			{
				// Kinds 2 and 3 are checked against the equipped list, kinds 6 and 7 against the
				// avatar list.
				if (Array.FindIndex(m_EQListPacket.inEquipItemList, id => m_ItemInfoList[0][i].itemUniqueNo == id) >= 0)
				{
					m_ItemInfoList[0].Remove(m_ItemInfoList[0][i]);
					// Stepping back makes the next pass read the item that slid into this slot
					// after the removal; without it that item would be skipped.
					i = i - 1;
					continue;
				}
			}
			else if (info.itemKind == 6 || info.itemKind == 7)
			{
				if (Array.FindIndex(m_EQListPacket.avatarItemList, id => m_ItemInfoList[0][i].itemUniqueNo == id) >= 0)
				{
					m_ItemInfoList[0].Remove(m_ItemInfoList[0][i]);
					i = i - 1;
					continue;
				}
			}

			//ロック中のアイテムは除外する
			if (m_ItemInfoList[0][i].locked)
			{
				m_ItemInfoList[0].Remove(m_ItemInfoList[0][i]);
				i = i - 1;
				continue;
			}

			// Kept items stay in list 0 and are also copied by kind: 1 to 1, 2 to 2, 3 to 3, 4 to
			// 6, 6 to 4, 7 to 5; any other kind appears only in list 0.
			switch (info.itemKind)
			{
				case 1:
					m_ItemInfoList[1].Add(m_ItemInfoList[0][i]);
					break;

				//武器
				case 2:
					m_ItemInfoList[2].Add(m_ItemInfoList[0][i]);
					// Details go in under the unique number so CreateExec can find them for this
					// item's bar.
					CommonUtil.GetWeaponUniqueInfoNotSever(m_ItemInfoList[0][i], (weapon) =>
					{
						m_WeaponUniqueInfoList.Add(weapon.wepPacket.inUniqueNo, weapon);
					}, true);
					break;

				//防具
				case 3:
					m_ItemInfoList[3].Add(m_ItemInfoList[0][i]);
					CommonUtil.GetClothUniqueInfoNotSever(m_ItemInfoList[0][i], (cloth) =>
					{
						m_ClothUniqueInfoList.Add(cloth.clothPacket.inUniqueNo, cloth);
					}, true);
					break;

				case 4:
					m_ItemInfoList[6].Add(m_ItemInfoList[0][i]);
					break;

				case 6:
					m_ItemInfoList[4].Add(m_ItemInfoList[0][i]);
					break;

				case 7:
					m_ItemInfoList[5].Add(m_ItemInfoList[0][i]);
					break;
			}
		}

		m_WeightLabel.GetComponent<UILabel>().text = totalWeight + "/" + PlayerController.inst.playerStatus.maxWeight;

		DraggablePanelReset();
		// Redraws the current category at the current page, which CreateExec pulls back if the
		// list has shrunk.
		CreateExec(m_ItemInfoList[(int)m_CategoryIndex]);

		List<GameObject> focusObjList = new List<GameObject>();
		focusObjList.AddRange(GetFocusObjList());
		focusObjList.AddRange(m_EvolutionReward.GetFocusObjList());
		// Rebuilt here as well because CreateExec skips its own rebuild when the list is empty.
		m_FocusCom.SetParts(focusObjList, true);
	}
	/// <summary>
	/// バーの生成と装備中判定、情報などを入れる
	/// </summary>
	/// <param name="items">生成されるアイテム情報</param>
	private void CreateExec(List<InventoryListResponsePacket.Bag> items)
	{
		// Old bars go first so m_BarList and the grid hold only this page.
		DeleteBar();

		//ページ数の計算
		m_PageMax = items.Count / MAX_BAR_COUNT;
		if (items.Count % MAX_BAR_COUNT > 0)
		{
			m_PageMax++;
		}

		if (m_PageMax == 0)
		{
			m_PageMax++;
		}

		// If the list shrank, page 3 of a list now 12 long becomes page 2.
		if (m_NumPage > m_PageMax)
		{
			m_NumPage = m_PageMax;
		}

		PageLabelUpdate();

		//アイテムがなければ空のバーを表示する
		if (items.Count <= 0)
		{
			GameObject emptyObj = ChatWindowExec.CreatePreUI(m_BarPrefab, m_BarGrid.transform);
			ItemInfoBar emptyBar = emptyObj.GetComponent<ItemInfoBar>();
			emptyBar.SetOffMode();
			m_BarList.Add(emptyBar);
			m_BarGrid.Reposition();
			return;
		}

		// firstIndex is the first item index on the page and barCount is how many bars to show. For
		// example, page 3 of 23 items gives firstIndex = 20 and barCount = 3.
		int firstIndex = (m_NumPage - 1) * MAX_BAR_COUNT;
		int barCount = items.Count - firstIndex;
		// Full pages show 10 bars; only the last page can show fewer.
		if (barCount > MAX_BAR_COUNT)
		{
			barCount = MAX_BAR_COUNT;
		}
		for (int i = firstIndex; i < firstIndex + barCount; i++)
		{
			GameObject bar = ChatWindowExec.CreatePreUI(m_BarPrefab, m_BarGrid.transform);
			// A bar that fails to create is skipped, so fewer than barCount bars can appear.
			if (bar == null)
			{
				continue;
			}
			// Lets a drag that starts on a bar scroll the panel.
			var draggablePanelContent = bar.AddComponent<UIDragPanelContents>();
			draggablePanelContent.draggablePanel = m_DraggablePanel;
			ItemInfoBar ItemBar = bar.GetComponent<ItemInfoBar>();
			//アイテムデータ取得
			ItemElement data = GlobalResources.GLOBAL_RESOURCES.itemData.find(items[i].itemNo);
			ItemBar.WindowHalfSize = 200f;
			ItemBar.SetBag(items[i]);
			ItemBar.SetEventReceiver(this.gameObject, SELECT_METHOD_NAME);

			//武器・防具
			if (data.itemKind == 2 || data.itemKind == 3)
			{
				ItemBar.SetLabel(data.jpName, string.Empty);
				// FindIndex runs at once, so the lambda reads the current i.
				bool IsWearing = Array.FindIndex(m_EQListPacket.inEquipItemList, id => items[i].itemUniqueNo == id) >= 0;
				ItemBar.SetEquipMark(IsWearing, StringTable.GetStringTable(StringTable.TableData.FREE_EQUIPPED),
					new Color32(255, 0, 0, 255), new Color32(0, 0, 0, 255));
				if (data.itemKind == 2)
				{
					// Relies on Init having added details for every weapon or armor kept in the
					// list.
					ItemBar.SetWeaponInfo(m_WeaponUniqueInfoList[items[i].itemUniqueNo]);
				}
				else
				{
					ItemBar.SetArmorInfo(m_ClothUniqueInfoList[items[i].itemUniqueNo]);
				}
			}
			else if (data.itemKind == 6 || data.itemKind == 7)
			{
				ItemBar.SetLabel(data.jpName, string.Empty);
				bool IsWearing = Array.FindIndex(m_EQListPacket.avatarItemList, id => items[i].itemUniqueNo == id) >= 0;
				ItemBar.SetEquipMark(IsWearing, StringTable.GetStringTable(StringTable.TableData.FREE_EQUIPPED),
					new Color32(255, 0, 0, 255), new Color32(0, 0, 0, 255));
			}
			//ショートカット装着ができるもの
			else if (data.itemKind == 1 && data.isShortCut > 0)
			{
				// Items with a shortcut flag get a mark in blue tones when registered in the
				// player's shortcuts.
				bool isShortCut = ShortCutManager.m_inst.myCharaShortcut.IsShortCut(items[i].itemUniqueNo);
				ItemBar.SetLabel(data.jpName, string.Empty);
				ItemBar.SetEquipMark(isShortCut, "", new Color32(0, 200, 255, 255), new Color32(0, 0, 255, 255));
			}
			else
			{
				ItemBar.SetLabel(data.jpName, string.Empty);
				ItemBar.SetEquipMark(false, string.Empty, Color.white, Color.white);
			}
			m_BarList.Add(ItemBar);
		}

		m_BarGrid.Reposition();

		List<GameObject> focusObjList = new List<GameObject>();
		focusObjList.AddRange(GetFocusObjList());
		focusObjList.AddRange(m_EvolutionReward.GetFocusObjList());
		m_FocusCom.SetParts(focusObjList, false);
	}

	// 持っているアイテムのバーを削除
	private void DeleteBar()
	{
		if (null != m_BarList)
		{
			for (int i = 0; i < m_BarList.Count; i++)
			{
				// DestroyImmediate takes the bars out at once, before CreateExec repositions the
				// grid.
				DestroyImmediate(m_BarList[i].gameObject);
			}
			m_BarList.Clear();
		}
	}
	/// <summary>
	/// アイテムバーがクリックされたら個数選択ウィンドウを開く
	/// </summary>
	/// <param name="bag">選択されたアイテム</param>
	private void SelectExec(InventoryListResponsePacket.Bag bag)
	{
		// Both windows stay hidden while the count window is open and come back whatever it
		// reports.
		CommonUtilBase.SetActiveRecursively(m_EvolutionReward.gameObject, false);
		CommonUtilBase.SetActiveRecursively(this.gameObject, false);
		EvolutionItemCountWindow.Create(res =>
		{
			CommonUtilBase.SetActiveRecursively(m_EvolutionReward.gameObject, true);
			CommonUtilBase.SetActiveRecursively(this.gameObject, true);
			// Only a Ration result reloads the bag and refreshes the reward window; other results
			// just restore the view.
			if (GameConstants.WindowResult.Ration == res)
			{
				StartCoroutine(Init());
				m_EvolutionReward.infoUpdate();
				//ヘルプがなければヘルプタグを非表示
				if (this.m_helpBookElement == null)
				{
					m_helpBookButton.SetActive(false);
				}
			}
		}, bag, EvolutionItemCountWindow.Type.Destroy);
	}

	/// <summary>
	/// ページ送りの処理
	/// </summary>
	/// <param name="in_page">変更ページ</param>
	private void PageUpdate(int in_page)
	{
		int tmp;

		//ページが1つしかなければ何もしない
		if (m_PageMax <= 1)
		{
			return;
		}

		if (m_SpringPos != null)
		{
			m_SpringPos.enabled = false;
		}

		tmp = in_page;

		// Out-of-range pages wrap: with 3 pages, next from 3 asks for 4 and lands on 1, and
		// previous from 1 asks for 0 and lands on 3.
		if (in_page > m_PageMax)
		{
			tmp = 1;
		}

		if (in_page < 1)
		{
			tmp = m_PageMax;
		}

		m_NumPage = tmp;

		DraggablePanelReset();
		// The spring is fetched after the reset here and disabled on the next page or category
		// change.
		if (null == m_SpringPos)
		{
			m_SpringPos = m_DraggablePanel.GetComponent<SpringPosition>();
		}

		CreateExec(m_ItemInfoList[(int)m_CategoryIndex]);
	}

	/// <summary>
	/// ページラベルを書き換えます
	/// </summary>
	private void PageLabelUpdate()
	{
		// Keeps the label and the input box in step with m_NumPage; CreateExec calls this after
		// adjusting the page.
		m_PageLabel.text = StringTable.GetStringTable(StringTable.TableData.BAG_PAGE) + m_NumPage + "/" + m_PageMax;
		m_PageInput.text = m_NumPage.ToString();
	}

	/// <summary>
	/// スクロールパネルをトップに持ってくる
	/// </summary>
	public void DraggablePanelReset()
	{
		m_DraggablePanel.panel.clipRange = DEFAULT_PANEL_CLIPRANGE;
		m_DraggablePanel.transform.localPosition = DEFAULT_PANEL_POS;
	}

	/// <summary>
	/// カテゴリ選択用生成メソッド
	/// </summary>
	public void CategoryBarCreate()
	{
		// One button per category name; each reports its index back through CategorySort.
		GameObject catbar = Resources.Load("GUI/Windows/BarPreFab/CategoryBar") as GameObject;
		for (int i = 0; i < m_CategoryBarArray.Length; i++)
		{
			m_CategoryBarArray[i] = ChatWindowExec.CreatePreUI(catbar, m_CategoryGrid.transform).GetComponent<CategoryBar>();
			//それぞれのパラメータ設定
			m_CategoryBarArray[i].CategoryNo = i;
			m_CategoryBarArray[i].CategoryName = m_CategoryNames[i];
			// Parent, position and scale are set explicitly before the grid lays the buttons out.
			m_CategoryBarArray[i].transform.parent = m_CategoryGrid.transform;
			m_CategoryBarArray[i].transform.localPosition = Vector3.zero;
			//ボタンが押されたときの設定
			m_CategoryBarArray[i].transform.localScale = Vector3.one;
			m_CategoryBarArray[i].eventReceiver = this.gameObject;
			m_CategoryBarArray[i].callWhenSelected = EVENT_METHOD_NAME;
		}

		m_CategoryGrid.Reposition();

		// m_CatFocusCom already exists from SetFocus in Awake; the buttons exist only from here
		// on, so they are registered now.
		m_CatFocusCom.SetParts(GetCatFocusObjList(), true);
	}

	/// <summary>
	/// 選ばれたカテゴリをとってくる
	/// </summary>
	private void CategorySort(CategoryBar bar)
	{
		m_CategoryButtonLabel.text = bar.CategoryName;
		// The button's number doubles as the index into m_ItemInfoList.
		m_CategoryIndex = (ItemBagUIManager.ItemCategory)bar.CategoryNo;
		// The list is open when a button is picked, so this toggle closes it.
		CategoryOpen();

		if (null == m_SpringPos)
		{
			m_SpringPos = m_DraggablePanel.GetComponent<SpringPosition>();
		}

		if (m_SpringPos != null)
		{
			m_SpringPos.enabled = false;
		}

		DraggablePanelReset();

		// A new category always starts on page 1.
		m_NumPage = 1;
		CreateExec(m_ItemInfoList[(int)m_CategoryIndex]);
	}

	/// <summary>
	/// カテゴリ展開TweenScaleアニメーション
	/// </summary>
	public void CategoryOpen()
	{
		CommonUtilBase.SetActiveRecursively(m_TweenScale.gameObject, true);
		// Each call flips between open and closed; the collider flips with it to record the state,
		// and category key focus follows the collider.
		m_TweenScale.Toggle();

		if (m_FullCollider.enabled)
		{
			m_FullCollider.enabled = false;
		}
		else
		{
			m_FullCollider.enabled = true;
		}
		m_CatFocusCom.enabled = m_FullCollider.enabled;
	}

	//カテゴリ展開終了
	public void CategotyTweenEnd()
	{
		//閉じればカテゴリバーはすべて非表示に
		if (!m_FullCollider.enabled)
		{
			// After a close, every category button is deactivated so none stays clickable.
			CategoryBar[] bars = m_CategoryBarArray;
			for (int i = 0; i < bars.Length; i++)
			{
				CategoryBar bar = bars[i];
				CommonUtilBase.SetActiveRecursively(bar.gameObject, false);
			}
		}
	}

	/// <summary>
	/// 押されたオブジェクト名から、呼び出すメソッドを分岐する
	/// </summary>
	/// <param name="component">メッセージを送信してきたオブジェクト</param>
	public override void OnChildClick(GameObject component)
	{
		// Routes by child object name, so those objects' names in the prefab must match these
		// cases.
		switch (component.name)
		{
			//閉じるを押したらウィンドウを破棄する
			case "Close":
				// Reports Cancel before destroying, and destroys the reward window too since this
				// window created it.
				m_Result(GameConstants.WindowResult.Cancel);
				Destroy(m_EvolutionReward.gameObject);
				Destroy(this.gameObject);
				break;

			case "NextPage":
				PageUpdate(m_NumPage + 1);
				break;

			case "PrevPage":
				PageUpdate(m_NumPage - 1);
				break;

			case "Category":
			// Either name flips the category list open or closed.
			case "Category2":
				CategoryOpen();
				break;
			case "HelpbookButton":
				OnClickHelpBook();
				break;
		}
	}

	/// <summary>
	/// 入力した数値をページに直す
	/// </summary>
	public override void OnChildSubmit(GameObject component)
	{
		if (component.name == "PageInputWrap")
		{
			//入力された数値が最大値以下の正しいものならページ数に直す
			m_NumPage = CommonUtilBase.StringToInt(1, m_PageMax, m_PageInput.text);
			m_PageInput.text = m_NumPage.ToString();
			PageUpdate(m_NumPage);
		}
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public override void OnBackKey()
	{
		// Same outcome as the Close button.
		m_Result(GameConstants.WindowResult.Cancel);
		Destroy(m_EvolutionReward.gameObject);
		Destroy(this.gameObject);
	}

	/// <summary>
	/// ウィンドウが閉じられたら
	/// </summary>
	public void DestroyObj()
	{
		// Unlike the Close button and the back key, this path reports OK.
		m_Result(GameConstants.WindowResult.OK);
		Destroy(m_EvolutionReward.gameObject);
		Destroy(this.gameObject);
	}
	// ヘルプタグを押した時の挙動
	private void OnClickHelpBook()
	{
		if (m_helpBookElement == null)
		{
			return;
		}
		// Both windows stay hidden while help is shown, and the help window's callback restores
		// them.
		m_EvolutionReward.gameObject.SetActive(false);
		this.gameObject.SetActive(false);
		HelpContentExec helpContent = HelpContentExec.Create(res =>
		{
			m_EvolutionReward.gameObject.SetActive(true);
			this.gameObject.SetActive(true);
		}, m_helpBookElement);

	}

	/// <summary>
	/// Main focus handler for the page buttons, bars, page input, return and close buttons, plus
	/// the reward window's targets.
	/// </summary>
	public UIFocusableComponent m_FocusCom;
	/// <summary>
	/// Focus handler for the category buttons, enabled only while the list is open.
	/// </summary>
	private UIFocusableComponent m_CatFocusCom;
	private void SetFocus()
	{
		List<GameObject> buttonList = new List<GameObject>();
		buttonList.AddRange(GetFocusObjList());
		buttonList.AddRange(m_EvolutionReward.GetFocusObjList());
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(buttonList.ToArray(), UIFocusableComponent.OperationMode.Full, this.gameObject);

		// Submitting on the Category button hands key focus to the category list.
		m_FocusCom.onSubmitKeyAction =
		focusedObject =>
		{
			if (focusedObject != null)
			{
				if (focusedObject.name == "Category")
				{
					m_CatFocusCom.enabled = true;
				}
			}
		};

		m_CatFocusCom = UIFocusableComponent.CreateAndSetFocus(GetCatFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Full, this.gameObject);
		m_CatFocusCom.enabled = false;
		// Choosing any category hands focus back by disabling this handler.
		m_CatFocusCom.onSubmitKeyAction =
		focusedObject =>
		{
			if (focusedObject != null)
			{
				m_CatFocusCom.enabled = false;
			}
		};
	}
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> ret = new List<GameObject>();

		// The order here is the focus order: page up, each bar, page down, page input, return,
		// close; the named children must exist under this object.
		ret.Add(transform.Find("PageUpButton").gameObject);
		foreach (var barObj in m_BarList)
		{
			ret.Add(barObj.gameObject);
		}
		ret.Add(transform.Find("PageDownButton").gameObject);
		ret.Add(m_PageInput.gameObject);
		ret.Add(transform.Find("ReturnButton").gameObject);
		ret.Add(m_CloseButtonLabel.transform.parent.gameObject);
		return ret;
	}
	private List<GameObject> GetCatFocusObjList()
	{
		List<GameObject> ret = new List<GameObject>();
		// The null check covers calls made before CategoryBarCreate fills the array, as when
		// SetFocus runs in Awake.
		foreach (CategoryBar bar in m_CategoryBarArray)
		{
			if (bar != null)
			{
				ret.Add(bar.gameObject);
			}
		}

		return ret;
	}
}
