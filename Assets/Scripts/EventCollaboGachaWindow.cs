/*
 * Runs a gacha window: the player picks a gacha on the left, browses its prize lineup page by page
 * on the right, and draws once or as a set by spending a cost item. Start reads the gacha data for
 * the manager's shop number and builds the left bars. It then starts coroutines that load the
 * lineup, count owned cost items and free bag and garage room, and read free pet-box slots. Button
 * clicks arrive through OnChildClick by object name, while m_isDoing_Button, m_isLoading_Lineup
 * and m_isCheckCostItem act as shared busy flags that block re-entry during server calls and child
 * windows. A draw runs GachaTask, which does local checks and asks for confirmation, then
 * GameGachaDo, which calls the server and shows the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventCollaboGachaWindow : UiPanelControl
{
	// ガシャー景品名
	[SerializeField]
	private UILabel m_Title_Label_left;
	[SerializeField]
	private UILabel m_Title_Label_right;
	// 必要アイテム名
	[SerializeField]
	private UILabel m_CostItem_Lable;
	// アイテム持ってる値
	[SerializeField]
	private UILabel m_CostItem_Num_Label;
	// ボタン名
	[SerializeField]
	private UILabel m_Shop_Button_Label;
	[SerializeField]
	private UILabel m_Close_Button_Label;
	[SerializeField]
	private UILabel m_Lineup_Lable;
	[SerializeField]
	private UILabel m_Run_Button_Label;
	[SerializeField]
	private UILabel m_SetRun_Button_Label;

	// プレハブ
	[SerializeField]
	private ScrollBarPanel_lambda m_Scroll_bar_Panel_Left;
	[SerializeField]
	private ScrollBarPanel_lambda m_Scroll_bar_Panel_Right;

	[SerializeField]
	private UIScrollBar m_Scroll_bar_Left;

	// ページング機能
	[SerializeField]
	private BarPageControl m_BarPage_control;
	// 1ページの表示バーの数
	[SerializeField]
	private int m_PageBar_Max;

	[SerializeField]
	private GameObject m_LeftArrow;
	[SerializeField]
	private GameObject m_RightArrow;

	// 選択したガチャのラインナップの最大重量
	[SerializeField]
	private int m_SelectGachaMaxWeight;

	[SerializeField]
	private GameObject m_helpBookButton;

	// マネージャー
	private EventCollaboGachaManager m_Manager;
	// ガチャバーリスト
	private List<CopperCoinGashaGashaBar> m_GachaBar_List;
	// 景品バーリスト
	private List<CopperCoinGashaLineupBar> m_GachaLineup_List;

	// 選択したガチャバー
	private CopperCoinGashaGashaBar m_SelectGachaBar;
	// 選択した景品バー
	private CopperCoinGashaLineupBar m_SelectLineupBar;

	// フラッグ
	// 処理実行中は全ボタンを押させないようにするフラッグ
	private bool m_isDoing_Button;

	// フォーカス用
	private UIFocusableComponent m_Forcus;

	// ラインナップデータ
	private GameGachaListLineupResponse.LineupData[] m_LineupData;
	// ガシャーデータ
	private GameGachasData m_GachaData;

	// ラインナップバーの初期化クラス
	private CopperCoinGashaLineupBarInitializer[] m_LineupBarInit; 
	// 各バーの種類
	private enum LineupBarKind
	{
		/// <summary>
		/// The values index m_LineupBarInit, so their order must match the initializers assigned in
		/// Awake.
		/// </summary>
		Use = 0,
		Equip,
		Avater,
		Pet,
		/// <summary>
		/// Not a bar kind; its value is the count of kinds and sizes m_LineupBarInit.
		/// </summary>
		MaxKind,
	}

	// 景品の送り先
	public enum SendInventry
	{
		/// <summary>
		/// CheckSendInventry picks one of these values, and GetSendInventryMsg maps each one to a
		/// result message.
		/// </summary>
		GMMail = 0,
		Bag = 1,
		Garage = 2,
		/// <summary>
		/// Used when the items gained by one draw went partly to the bag and partly to the garage.
		/// </summary>
		BagGarage = 3,
	}

	// ロード中フラグ
	private bool m_isLoading_Lineup;

	// 必要アイテムをチェックしているかどうかのフラグ
	private bool m_isCheckCostItem;
	// 必要アイテム所持数
	private int m_PosessionCostItemNum;

	/// <summary>
	/// バックキーが有効かどうか
	/// ガシャー実行中は無効にしてフリーズ防止
	/// </summary>
	private bool m_isBackKeyEnable;

	// ガシャー実行時のペット/バック/ガレージの空き数
	// 実行前に調べて空きが足りない場合は実行をさせないようにする
	private int m_PetBoxEmptyNum;
	/// <summary>
	/// Bag frame count minus bag item count, refreshed by UpdateCostItem and read by
	/// CheckBagGarage.
	/// </summary>
	private int m_BagEmptyNum;
	/// <summary>
	/// Garage capacity minus listed garage items, also refreshed by UpdateCostItem.
	/// </summary>
	private int m_GarageEmptyNum;

	// バック内の空き重量
	private int m_BagEmptyWeight;

	/// <summary>
	/// Stays null when no help book is found, and ClickHelpBookButton then only releases the busy
	/// flag.
	/// </summary>
	private HelpBookElement m_helpBookElement;

	/// <summary>マネージャーを設定する</summary>
	public EventCollaboGachaManager SetManager
	{
		set
		{
			// Write-only; Start needs it already set, because CreateGachaBar reads
			// m_Manager.ShoptNo.
			m_Manager = value;
		}
	}

	/// <summary>
	/// Wires the click callbacks and labels and builds the initializer table; the bars themselves
	/// are built later in Start.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();

		m_Title_Label_left.text = string.Empty;
		m_Title_Label_right.text = string.Empty;
		m_CostItem_Lable.text = string.Empty;

		// Changing page refills the existing lineup bars from m_LineupData rather than creating
		// new ones.
		m_BarPage_control.UpdateFunc =(page) => 
		{
			UpdateLineupBar();
		};

		// 広告ボタンを無視するかどうか
		bool IsIgnoreShop = AcShopManager.ignore_ac_shop || AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop;

		m_isBackKeyEnable = true;

		// Left-side bar clicks are routed to ClickGachaBar through the bar's component.
		m_Scroll_bar_Panel_Left.BarClickFunc = delegate (GameObject bar) 
		{
			// 汎用バーと言いつつガチャ用のバーに依存したラムダ式。
			var tmp = bar.GetComponent<CopperCoinGashaGashaBar>();
			ClickGachaBar(tmp);
		};

		m_BagEmptyWeight = 0;

		m_SelectGachaMaxWeight = 0;

		m_PetBoxEmptyNum = 0;

		m_GarageEmptyNum = 0;

		m_BagEmptyNum = 0;

		m_PosessionCostItemNum = 0;

		m_isDoing_Button = false;
		m_isLoading_Lineup = false;

		m_Lineup_Lable.text = StringTable.GetStringTable(5191);

		// Placeholder text with count 1 and cost 1; UpdateCostItem rewrites it with the real cost
		// item name and amount.
		m_Run_Button_Label.text = string.Format(StringTable.GetStringTable(5192), 1, StringTable.GetStringTable(5201), 1);
		m_SetRun_Button_Label.text = string.Format(StringTable.GetStringTable(5192), 1, StringTable.GetStringTable(5213), 1);
		// Adding UiComponentControl with panelControll set to this makes a click on the button
		// reach OnChildClick, which tells buttons apart by GameObject name.
		m_Run_Button_Label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_SetRun_Button_Label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

		// Shows a string-table text until UpdateCostItem writes the owned count.
		m_CostItem_Num_Label.text = StringTable.Get (STRING_CATEGORY.GACHA, 50);

		m_Scroll_bar_Panel_Right.BarClickFunc = delegate (GameObject bar) 
		{
			var tmp = bar.GetComponent<CopperCoinGashaLineupBar>();
			ClickLineupBar(tmp);
		};		

		// ガチャバーリストの初期化
		m_GachaBar_List = new List<CopperCoinGashaGashaBar>();

		// 景品バーリストの初期化
		m_GachaLineup_List = new List<CopperCoinGashaLineupBar>();

		m_Close_Button_Label.text = StringTable.GetStringTable(5204);
		m_Shop_Button_Label.text = StringTable.GetStringTable(5190);



		m_Close_Button_Label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_Shop_Button_Label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;



		m_helpBookButton.AddComponent<UiComponentControl>().panelControll = this;

		// Slots 0 to 3 follow the enum order Use, Equip, Avater, Pet, which is how InitLineupBar
		// indexes them.
		m_LineupBarInit = new CopperCoinGashaLineupBarInitializer[(int)LineupBarKind.MaxKind];
		m_LineupBarInit[0] = new CopperCoinGashaUseItemBarInitializer();
		m_LineupBarInit[1] = new CopperCoinGashaWeaponArmorBarInitializer();
		m_LineupBarInit[2] = new CopperCoinGashaAvatarBarInitializer();
		m_LineupBarInit[3] = new CopperCoinGashaPetBarInitializer();

		// Either the global ignore flag or the platform setting hides the shop button.
		if (IsIgnoreShop) 
		{
			// 広告ボタンを非表示
			this.m_Shop_Button_Label.transform.parent.gameObject.SetActive(false);
		}

		SetHelpBookElement();
	}

	/// <summary>
	/// ヘルプ本情報を設定します。
	/// </summary>
	private void SetHelpBookElement() {
		// The help button is turned off if there is no invite entry, no matching help book, or the
		// entry is disabled.
		ContentInviteElement? element = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.EventCollaboGachaWindow);
		if (!element.HasValue) {
			m_helpBookButton.SetActive(false);
			return;
		}

		m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(element.Value.help_book_id);
		if (m_helpBookElement == null) {
			m_helpBookButton.SetActive(false);
			return;
		}

		// Here m_helpBookElement has already been set, and only the button is turned off.
		if (!element.Value.isEnable) {
			m_helpBookButton.SetActive(false);
			return;
		}
	}

	//! @cond
	private void Start()
	{
		// ガチャーデータ
		m_GachaData = GlobalResources.GLOBAL_RESOURCES.gameGachasData;

		// Runs synchronously and selects the first bar. The coroutines below read
		// m_SelectGachaBar, so this call must come first. CreateLineupBar marks loading, and
		// UpdateCostItem checks only its own flag, so both run side by side.
		CreateGachaBar();

		// ラインナップのバーを作る
		CommonUtilBase.StartCoroutine (CreateLineupBar ());

		// 必要アイテムの情報の表示
		CommonUtilBase.StartCoroutine (UpdateCostItem());

		// ペットボックスの空き数をとっておく
		CommonUtilBase.StartCoroutine (GetPetBoxEmpty());

		// Called again at the end of CreateLineupBar so the focus list includes the new lineup
		// bars.
		SetFocus();
	}

	//! @endcond

	/// <summary>ガチャバーを作る</summary>
	private void CreateGachaBar()
	{   
		// If the shop number has no gachas, the method returns early, no bar is selected, and
		// m_SelectGachaBar stays null.
		var element = m_GachaData.FindShopNoElements(m_Manager.ShoptNo);

		if(element.Count <= 0)
		{
			return;
		}

		// The created bars come back through the second callback, which replaces m_GachaBar_List.
		// The loop that follows indexes that list with element's indices.
		m_Scroll_bar_Panel_Left.CreateAndSetBar<CopperCoinGashaGashaBar>(
			(CopperCoinGashaGashaBar bar, int idx)=>{} , (bars)=> { m_GachaBar_List = bars; } , element.Count , CopperCoinGashaGashaBar.BAR_RES_PATH);

		for(int i=0 ; i<element.Count ; i++)
		{
			m_GachaBar_List[i].element = element[i];
		}

		// Selects and highlights the first non-null bar and copies its label into the right-hand
		// title.
		int idx = 0;
		for(; idx<m_GachaBar_List.Count; idx++)
		{
			var tmp = m_GachaBar_List[idx];
			if(tmp != null)
			{
				tmp.ChangeColor(true);
				m_SelectGachaBar = tmp;
				m_Title_Label_right.text = m_SelectGachaBar.label.text;
				break;
			}
		}

		// With three or fewer gachas, the left scrollbar is turned off.
		if(m_GachaBar_List.Count <= 3)
		{
			m_Scroll_bar_Left.gameObject.SetActive(false);
		}

		// 左側の説明欄
		m_Title_Label_left.text = m_SelectGachaBar.element.title;
	}

	/// <summary>左側のガチャバーをクリックした</summary>
	private void ClickGachaBar(CopperCoinGashaGashaBar bar)
	{
		// Clicking the bar that is already selected does nothing.
		if( m_SelectGachaBar != bar )
		{
			// 処理実行中は押下を無効化する
			if(m_isLoading_Lineup || m_isCheckCostItem)
			{
				// Ignored while the lineup or the cost data is loading, because both coroutines
				// would refuse to start anyway.
				return;
			}

			if( m_SelectGachaBar != null )
			{
				// 選択解除
				m_SelectGachaBar.ChangeColor(false);
			}

			// 選択
			m_SelectGachaBar = bar;
			m_SelectGachaBar.ChangeColor(true);

			// ガチャの中身を更新
			CommonUtilBase.StartCoroutine (CreateLineupBar ());

			// 必要アイテムの情報を更新
			CommonUtilBase.StartCoroutine (UpdateCostItem ());

			// 左側の説明欄
			m_Title_Label_left.text = m_SelectGachaBar.element.title;
			// The right-hand title mirrors the bar's own label, while the left-hand title takes
			// the element's title.
			m_Title_Label_right.text = m_SelectGachaBar.label.text;

			// ページ戻しボタンをアクティブにしないと
			// ページの値が残ったままになって殺す
			m_BarPage_control.NowPage = 1;
		}
	}

	/// <summary>左下のアイテム欄を更新する</summary>
	private IEnumerator UpdateCostItem()
	{
		// 処理中は多重に実行しない
		if(m_isCheckCostItem)
		{
			// A second call while one is running exits at once, leaving the running one to finish.
			yield break;
		}

		m_isCheckCostItem = true;

		// Total weight of unlocked bag items; used to work out free bag weight.
		int weight = 0;

		CommonUtilBase.CreateConnectDialog();

		// Reset here because both inventory callbacks below add to the count.
		m_PosessionCostItemNum = 0;

		// Cost items count from the bag whether locked or not, but only unlocked items add weight.
		// Example: max weight 100 and four unlocked items of weight 5 give a weight of 20 and
		// m_BagEmptyWeight of 80.
		yield return CommonApi.GetInventoryItemListStart((inventory) =>
			{
				foreach(var item in inventory.inBag)
				{
					if(item.itemNo == m_SelectGachaBar.element.cost_item)
					{
						// コストのアイテム所持数加算
						m_PosessionCostItemNum += item.itemCount;
					}
					ItemElement bagItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
					if(!item.locked)
					{
						weight += bagItem.weight * item.itemCount;
					}
				}

				m_BagEmptyWeight = PlayerController.inst.playerStatus.maxWeight - weight;
				m_BagEmptyNum = inventory.inBagFrameCount - inventory.inBagItemCount;
			});

		// In the garage, only unlocked stacks of the cost item are counted.
		yield return CommonApi.ListupGarageStart((garageBags , garageMax)=>
			{
				foreach(var item in garageBags)
				{
					if(item.itemNo == m_SelectGachaBar.element.cost_item)
					{
						if(!item.locked)
						{
							// コストのアイテム所持数加算
							m_PosessionCostItemNum += item.itemCount;
						}
					}
				}
				// garageMax is taken as the garage capacity, so the free count is capacity minus the
				// items listed.
				m_GarageEmptyNum = garageMax - garageBags.Length;
			});

		// コストのアイテムの表示を更新
		m_CostItem_Num_Label.text = m_PosessionCostItemNum.ToString();
		// Button texts are rewritten only when the cost item exists in item data; otherwise they
		// keep their earlier text.
		ItemElement costItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_SelectGachaBar.element.cost_item);

		if(costItem != null)
		{
			m_CostItem_Lable.text = costItem.jpName;

			m_Run_Button_Label.text =
				string.Format (StringTable.GetStringTable(5192),1, costItem.jpName, m_SelectGachaBar.element.cost_amount);

			// The set-draw button shows only for gachas whose set_count is greater than 0.
			if(m_SelectGachaBar.element.set_count > 0)
			{
				m_SetRun_Button_Label.transform.parent.gameObject.SetActive(true);

				m_SetRun_Button_Label.text =
					string.Format (StringTable.GetStringTable(5192), m_SelectGachaBar.element.set_count, costItem.jpName, m_SelectGachaBar.element.set_cost_amount);
			}
			else
			{
				m_SetRun_Button_Label.transform.parent.gameObject.SetActive(false);
			}
		}

		// Cleared before the connect dialog is removed, so clicks become possible again at that
		// point.
		m_isCheckCostItem = false;

		CommonUtilBase.DeleteConnectDialog();
	}

	/// <summary>右側にあるラインナップのバーを作る</summary>
	private IEnumerator CreateLineupBar()
	{
		// 処理中は多重に実行しない
		if(m_isCheckCostItem || m_isLoading_Lineup)
		{
			yield break;
		}

		// Blocks gacha-bar and lineup clicks until the new lineup is built.
		m_isLoading_Lineup = true;

		CommonUtilBase.CreateConnectDialog();

		// ガチャのラインナップを取得
		yield return CommonApi.GameGachaListLineupStart_New(items =>
			{
				m_LineupData = items;
			} , m_SelectGachaBar.element.id);

		// 現在のページにある数だけバーを用意する
		int barnum = m_LineupData.Length;

		// Ceiling division: 23 entries at 10 per page give 2 + 1 = 3 pages, and 20 entries give
		// exactly 2.
		m_BarPage_control.MaxPage = barnum / m_PageBar_Max + ((barnum % m_PageBar_Max == 0)? 0:1);

		// Bars from the previous gacha are destroyed before the new set is made.
		m_Scroll_bar_Panel_Right.AllBarDestroy ();

		// Only one page's worth of bars is created, the smaller of the entry count and
		// m_PageBar_Max, and UpdateLineupBar reuses them for every page.
		int maxLinup = (barnum>m_PageBar_Max) ? m_PageBar_Max : barnum;

		m_Scroll_bar_Panel_Right.CreateAndSetBar<CopperCoinGashaLineupBar>(
			(bar, idx)=>{} , (bars)=> { m_GachaLineup_List = bars; } , maxLinup , CopperCoinGashaLineupBar.BAR_RES_PATH);

		UpdateLineupBar();

		SetFocus();

		CommonUtilBase.DeleteConnectDialog();

		m_isLoading_Lineup = false;
	}
	/// 景品バーの表示を更新
	private void UpdateLineupBar()
	{
		// The page index times bars per page gives the first lineup entry shown. Example: index 1
		// at 10 per page shows entries 10 to 19.
		int idx = m_BarPage_control.NowPageAsIdx * m_PageBar_Max;

		CopperCoinGashaLineupBar barInstance = null;
		ItemElement ItemEle;

		// idx runs in step with i. Example: 23 entries, page index 2, 10 bars: entries 20 to 22
		// fill three bars and the other seven are deactivated.
		for(int i = 0 ; i < m_GachaLineup_List.Count ; i++, idx++)
		{
			// ガチャの景品がもうない場合はバーを隠す
			if(idx >= m_LineupData.Length)
			{
				m_GachaLineup_List[i].gameObject.SetActive(false);
			}
			else
			{
				ItemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_LineupData[idx].item_no);

				barInstance = m_GachaLineup_List[i];

				// NEWマークの有効化
				barInstance.is_new = m_LineupData[idx].new_flg;

				barInstance.gameObject.SetActive(true);

				InitLineupBar(barInstance , ItemEle );
			}

			// Every bar is unhighlighted here, so the loop below can highlight exactly one.
			m_GachaLineup_List[i].ChangeColor(false);
		}

		m_SelectLineupBar = null;

		// The selection resets to the first non-null bar on each page change or lineup load.
		for(int j = 0; j<m_GachaLineup_List.Count ; j++)
		{
			var tmp = m_GachaLineup_List[j];
			if(tmp != null)
			{
				tmp.ChangeColor(true);
				m_SelectLineupBar = tmp;
				break;
			}
		}

		// そのままだと前のガチャのバーがスクロールされたままなので
		// 処理が完了したらスクロールバーをリセットする
		m_Scroll_bar_Panel_Right.ScrollReset ();

		// Scans the whole lineup, not just the page shown.
		SetMaxWeight();
	}

	/// <summary>
	/// Checks equip, then avatar, then pet, and the first match wins; an item matching none of them
	/// uses the Use initializer.
	/// </summary>
	private void InitLineupBar(CopperCoinGashaLineupBar bar , ItemElement ItemEle  )
	{
		LineupBarKind barKind = LineupBarKind.Use;

		if( ItemEle.isEquipItem )
		{
			barKind = LineupBarKind.Equip;
		}
		else if( ItemEle.isAvatar )
		{
			barKind = LineupBarKind.Avater;
		}
		else if( ItemEle.isPet )
		{
			barKind = LineupBarKind.Pet;
		}

		m_LineupBarInit[(int)barKind].InitializeBar( bar , ItemEle );
	}

	/// <summary>右側に並ぶラインナップバーをクリックした</summary>
	private void ClickLineupBar(CopperCoinGashaLineupBar bar)
	{
		// Lineup clicks are ignored while any busy flag is set.
		if(m_isCheckCostItem)
		{
			return;
		}

		if(m_isDoing_Button || m_isLoading_Lineup)
		{
			return;
		}

		m_SelectLineupBar.ChangeColor(false);

		m_SelectLineupBar = bar;
		m_SelectLineupBar.ChangeColor(true);

		// The busy flag and the hidden panel both stay in place until ShowItemStatusWindow has
		// finished.
		m_isDoing_Button = true;

		gameObject.SetActive(false);

		// ステータスウィンドウの表示
		CommonUtilBase.StartCoroutine(ShowItemStatusWindow());
	}

	/// <summary>
	/// ステータスウィンドウの表示
	/// </summary>
	private IEnumerator ShowItemStatusWindow()
	{
		// Waits each frame until the status window deactivates itself, then destroys it, releases
		// the busy flag and shows this panel again.
		CopperCoinGashaStatusWindow statusWindow = CommonApiBase.CreateUi ("CopperCoinGacha" , "CopperCoinGashaStatusWindow").GetComponent<CopperCoinGashaStatusWindow>();

		statusWindow.Initialize(m_SelectLineupBar.element.itemNo);

		while(statusWindow.gameObject.activeSelf)
		{
			yield return null;
		}

		Destroy(statusWindow.gameObject);

		m_isDoing_Button = false;

		gameObject.SetActive(true);
	}  

	/// <summary>SetGachaで引けるペットの中の最大重量を探す</summary>
	private void SetMaxWeight()
	{
		// Keeps the largest weight among pet items in the whole lineup, or 0 if there are none.
		// Example: pet weights 3 and 7 give 7. CheckBagGarage multiplies this value by the draw
		// count.
		int i = 0;
		int max = 0;
		ItemElement tmpItem;

		for(; i < m_LineupData.Length; i ++)
		{
			tmpItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_LineupData[i].item_no);

			if(tmpItem.isPet)
			{
				if(max < tmpItem.weight)
				{
					max = tmpItem.weight;
				}
			}
		}
		m_SelectGachaMaxWeight = max;
	}

	//! @cond

	public override void OnChildClick(GameObject component)
	{
		// A single gate for every button. Each handler below is responsible for clearing
		// m_isDoing_Button when it finishes.
		if( m_isDoing_Button == true )
		{
			return;
		}
		else
		{
			m_isDoing_Button = true;
		}

		// Buttons are matched by GameObject name against string-table entries, so the scene
		// objects must carry exactly those names.
		string name = component.name;

		if( name == StringTable.Get(STRING_CATEGORY.COMMON,28)/*閉じる*/ )
		{
			if(m_isBackKeyEnable == false)
			{
				return;
			}

			CommonUtilBase.StartCoroutine (ClickCloseButton());
			return;
		}

		// ガシャー実行
		if(string.Equals(name, StringTable.Get (STRING_CATEGORY.GACHA, 51) /* 1回施行する*/))
		{
			CommonUtilBase.StartCoroutine(ClickRunButton());
			return;
		}

		// セットガシャーを実行
		if( string.Equals(name, StringTable.Get (STRING_CATEGORY.GACHA, 59) /* セットガシャーを */))
		{
			CommonUtilBase.StartCoroutine (ClickSetRunButton());
			return;
		}

		// ショップ
		if( string.Equals(name, StringTable.Get (STRING_CATEGORY.LABEL, 30) /* ショップ */))
		{
			CommonUtilBase.StartCoroutine(ClickShopButton());
			return;
		}

		// ヘルプ本ボタン
		if (string.Equals(name, "HelpBookButton")) {
			ClickHelpBookButton();
			return;
		}
	}

	/// 閉じるボタンや×を押した時
	private IEnumerator ClickCloseButton()
	{
		// Destroys this window first, then tells the manager to close.
		GameObject.Destroy(this.gameObject);
		m_Manager.Close();

		m_isDoing_Button = false;

		yield break;
	}

	/// 広告ボタンを押した時
	private IEnumerator ClickShopButton()
	{
		// The shop callback shows the panel again and sets UIManager.MainUIVisible false and
		// SceneManager.invalidGamePlay true.
		AcShopManager.Create(
			// コールバック処理
			delegate(GameConstants.WindowResult res)
			{
				gameObject.SetActive(true);

				UIManager.MainUIVisible = false;
				SceneManager.invalidGamePlay = true;
			},
			AcShopTopWindow.AcShopCategory.SALE_ID,
			null);

		// 非表示にしておかないと先ほど表示したデータがクローズボタンを押すまで残る
		gameObject.SetActive(false);

		// Released right after the shop opens, not in its callback.
		m_isDoing_Button = false;

		yield break;
	}

	// ペットガシャー
	private IEnumerator ClickRunButton()
	{
		// The back key stays disabled for the whole draw. GachaTask's exits or CreateOKWindow's
		// callback turn it back on.
		m_isBackKeyEnable = false;

		yield return CommonUtilBase.StartCoroutine(GachaTask (false));

		m_isDoing_Button = false;
	}

	// ペットガシャーをセットで
	private IEnumerator ClickSetRunButton()
	{
		m_isBackKeyEnable = false;

		yield return CommonUtilBase.StartCoroutine(GachaTask (true));

		m_isDoing_Button = false;
	}

	/// <summary>
	/// Opens the help book and hides the panel; the close callback restores the panel and the busy
	/// flag.
	/// </summary>
	private void ClickHelpBookButton() {

		// 処理実行中は全て認識しない
		if(m_isCheckCostItem || m_isLoading_Lineup || m_helpBookElement == null)
		{
			m_isDoing_Button = false;
			return;
		}

		// 非表示にしておかないと先ほど表示したデータが選択を押下するまで残る
		gameObject.SetActive(false);

		HelpContentExec.Create(
			delegate (bool res) 
			{
				// ヘルプ本を閉じる
				gameObject.SetActive(true);
				m_isDoing_Button = false;
			} ,
			m_helpBookElement);
	}

	/// <summary>
	/// バックキー
	/// 
	/// AndroidでおとGは閉じるボタンを押すと同じ処理をする（2017/05時点）
	/// </summary>
	public override void OnBackKey ()
	{
		// While a draw is running, the back key is ignored.
		if(m_isBackKeyEnable)
		{
			// 閉じるボタンと同じ処理呼ぶだけ
			StartCoroutine (ClickCloseButton());
		}
	}
	/// ここから下はガチャの処理

	/// <summary>ガチャを処理させる</summary>
	private IEnumerator GachaTask(bool set)
	{
		// 処理実行中は実行しない
		if(m_SelectGachaBar == null || m_isLoading_Lineup || m_isCheckCostItem)
		{
			// With no selection or data still loading, the flags are restored and nothing is
			// drawn.
			m_isBackKeyEnable = true;
			m_isDoing_Button = false;
			yield break;
		}

		GameGachasElement gacha = m_SelectGachaBar.element;
		int gachaNum = 0;
		int costPerNum = 0;

		// A set draw uses set_count and set_cost_amount, and a single draw uses 1 and cost_amount.
		// The owned count is checked against that cost.
		if(set)
		{
			gachaNum = gacha.set_count;
			costPerNum = gacha.set_cost_amount;
		}
		else
		{
			gachaNum = 1;
			costPerNum = gacha.cost_amount;
		}

		ItemElement costElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(gacha.cost_item);

		// コストの足りてるかチェック
		if(m_PosessionCostItemNum < costPerNum)
		{
			// アイテム不足お知らせウィンドウ
			yield return CommonUtilBase.StartCoroutine(CreateOKWindow( StringTable.GetStringTable(5193), string.Format(StringTable.GetStringTable(5194), costElement.jpName)));

			// After an insufficient-cost notice, CreateOKWindow's callback restores both flags.
			yield break;
		}

		// ペットボックスの算出を行う
		// サーバーでもチェックしているためエラーが出るだろうけど一応・・・
		if(gacha.petGachaFlg && m_PetBoxEmptyNum < gachaNum)
		{
			// ペットボックス不足お知らせウィンドウ
			yield return CommonUtilBase.StartCoroutine(CreateOKWindow( StringTable.GetStringTable(5193),StringTable.GetStringTable(5195)));

			yield break;
		}

		// Free bag and garage room is checked only for gachas that deliver to the bag and garage;
		// the result returns through the callback into end.
		if(gacha.isSendLocationBagGarage)
		{
			bool end = false;
			yield return CommonUtilBase.StartCoroutine(CheckBagGarage(delegate(bool flag)
				{
					end = flag;
				}, gachaNum));

			if(end == false)
			{
				yield break;
			}
		}

		var result = false;

		// The panel is hidden while the confirmation is open, and the window's callback stores the
		// answer and shows the panel again.
		this.gameObject.SetActive (false);

		GameObject yesNoWindow = CopperCoinGashaYesNoWindow.Create(
			string.Format(StringTable.GetStringTable (5197), gacha.name),
			string.Format(StringTable.GetStringTable (5198), costElement.jpName, costPerNum, gachaNum),
			(window) => {
				result = window;
				gameObject.SetActive(true);
			}).gameObject;

		// Polls each frame until the yes/no window deactivates itself.
		while(yesNoWindow.activeSelf)
		{
			yield return null;
		}

		Destroy (yesNoWindow);

		if (!result) {
			m_isBackKeyEnable = true;
			m_isDoing_Button = false;
			yield break;
		}

		// Flags are restored once GameGachaDo's server call completes, while the result window
		// runs in its own coroutine.
		yield return CommonUtilBase.StartCoroutine(GameGachaDo(set));

		m_isDoing_Button = false;
		m_isBackKeyEnable = true;
	}

	/// <summary>ガチャ処理のコルーチン</summary>
	private IEnumerator GameGachaDo(bool set_do)
	{
		gameObject.SetActive (false);

		CommonUtilBase.CreateConnectDialog();

		// On success the result window shows the destination message. Closing it refreshes the
		// cost count and pet box, and also the unread mail count for gachas that deliver by mail.
		yield return CommonApi.GameGachaDoStart( res =>
			{
				CommonUtilBase.DeleteConnectDialog();

				if(res.result == ServerApiResult.SUCCESS)
				{
					// ガチャの結果をウィンドウで表示
					CommonUtilBase.StartCoroutine(m_Manager.CreateResultWindow(res, () =>
						{
							gameObject.SetActive (true);

							// 所持アイテム数の更新
							CommonUtilBase.StartCoroutine (UpdateCostItem());

							// ペット捕獲BOXの残量を更新
							CommonUtilBase.StartCoroutine (GetPetBoxEmpty());

							// 全員獲得ガシャーだったらメールの未読の表示取得をする
							if(m_SelectGachaBar.element.isSendLocationGmMail)
							{
								// 未読のメールを数える
								CommonUtilBase.StartCoroutine (MailMenuWindow.GetNotYetReadMail());
							}
						}, GetSendInventryMsg(CheckSendInventry(res))));
				}
				else if(res.overflowItemNoS.Length > 0)
				{
					// 受け取れなかったアイテムを表示
					string message = string.Format(StringTable.GetStringTable (5205), Avabel.DataUtil.ItemElementToNameString(res.overflowItemNoS));

					// When the draw fails but some items overflowed, those item names are listed
					// in a scrolling OK window.
					OkWindowExec.CreateLabelScrollMenu(windowRes =>
						{
							gameObject.SetActive(true);

							// 所持アイテム数の更新
							CommonUtilBase.StartCoroutine (UpdateCostItem());
						}, StringTable.GetStringTable (295), message);
				}
				else
				{
					// Any other failure just shows the panel again.
					gameObject.SetActive (true);
				}
			}, m_SelectGachaBar.element.id, set_do);
	}

	/// <summary>袋とガレージに空きがあるかを調べる</summary>
	private IEnumerator CheckBagGarage(Action<bool> action , int GachaNum)
	{
		// With N draws and max pet weight W, the checks run in order. Too few bag plus garage
		// slots refuses, for example bag 3 and garage 4 with N=10. Enough bag slots and weight, or
		// enough garage slots, allows the draw. Otherwise items spill into the garage, and the bag
		// must hold (N - garage)*W: N=10, bag 8, garage 5, W=7 needs 35, so 30 free is refused and
		// 40 is allowed.
		if( m_BagEmptyNum < GachaNum && m_BagEmptyNum + m_GarageEmptyNum < GachaNum )
		{
			// 空き不足お知らせウィンドウ
			yield return CommonUtilBase.StartCoroutine(CreateOKWindow( StringTable.GetStringTable(5193),StringTable.GetStringTable(5196)));

			// ウィンドウ側に処理終了を通知
			action.Invoke(false);
		}
		else if( m_BagEmptyNum >= GachaNum && m_BagEmptyWeight >= GachaNum * m_SelectGachaMaxWeight )
		{
			action.Invoke(true);
		}
		else if( m_GarageEmptyNum >= GachaNum )
		{
			action.Invoke(true);
		}
		else if( m_BagEmptyWeight < ( GachaNum - m_GarageEmptyNum ) * m_SelectGachaMaxWeight )
		{
			// 空き不足お知らせウィンドウ
			yield return CommonUtilBase.StartCoroutine(CreateOKWindow( StringTable.GetStringTable(5193),StringTable.GetStringTable(5196)));

			// ウィンドウ側に処理終了を通知
			action.Invoke(false);
		}
		else
		{
			action.Invoke(true);
		}
	}

	/// <summary>ガチャの景品の送り先を調べる</summary>
	private SendInventry CheckSendInventry( GameGachaDoResponse res )
	{
		// 送り先がGメールか
		if(m_SelectGachaBar.element.isSendLocationGmMail)
		{
			// Mail-delivered gachas always report GMMail, whatever the response holds.
			return SendInventry.GMMail;
		}

		// gmMailFlag holds the first gained item's is_garage value, and the other items are
		// compared with it.
		bool gmMailFlag;
		gmMailFlag = res.gain_item_infoS[0].is_garage;

		// 配布したアイテムが1つの場合は普通に表示
		if(res.gain_item_infoS.Length <= 1)
		{
			if(gmMailFlag)
			{
				return SendInventry.Garage;
			}
			else
			{
				return SendInventry.Bag;
			}
		}

		// 配布したアイテムが2つ以上
		// 配布した物にばらつきがあれば「袋かガレージ」あってください
		// Gメールが2つ以上あることはないはず
		for(int i = 1 ; i < res.gain_item_infoS.Length ; i ++)
		{
			// Any item whose is_garage differs from the first one makes the result BagGarage.
			if(gmMailFlag != res.gain_item_infoS[i].is_garage)
			{
				return SendInventry.BagGarage;
			}
		}

		if(gmMailFlag)
		{
			return SendInventry.Garage;
		}

		return SendInventry.Bag;
	}

	/// <summary>ガチャの結果のメッセージを各所へ送るメールの種類で変える</summary>
	private string GetSendInventryMsg(SendInventry Send)
	{
		switch(Send)
		{
			case SendInventry.GMMail:
				return StringTable.GetStringTable (5200);
			case SendInventry.Bag:
				return StringTable.GetStringTable (5201);
			case SendInventry.Garage:
				return StringTable.GetStringTable (5202);
			case SendInventry.BagGarage:
				return StringTable.GetStringTable (5203);
		}

		// Any value outside the four cases gets an empty message.
		return "";
	}

	/// <summary>OKウィンドウを生成してコールバックを処理する関数</summary>
	private IEnumerator CreateOKWindow( string wndTitle , string wndMsg)
	{
		// Hides the panel and waits for the manager's OK window. The first callback shows the
		// panel again, and the second restores the busy flag and the back key.
		gameObject.SetActive(false);

		yield return CommonUtilBase.StartCoroutine(EventCollaboGachaManager.CreateOKWindow(
			(flg) =>
			{
				gameObject.SetActive(true);
			},
			wndTitle , wndMsg ,
			() =>
			{
				m_isDoing_Button = false;
				m_isBackKeyEnable = true;
			}));
	}

	/// <summary>
	/// フォーカスを設定する
	/// </summary>
	private void SetFocus()
	{
		// The old focus component is destroyed before a new one is created from the current bar
		// lists.
		if(m_Forcus != null)
		{
			Destroy(m_Forcus);
		}

		// コンポーネントをセットする
		m_Forcus = UIFocusableComponent.CreateAndSetFocus(
			GetForcusObjList().ToArray() , UIFocusableComponent.OperationMode.CloseToActivate , this.gameObject );		

		// Focus starts on the selected gacha bar.
		m_Forcus.SelectObject( m_SelectGachaBar.gameObject , false );
	}

	/// <summary>
	/// フォーカスのセットを持つオブジェクトのリストを返す
	/// </summary>
	/// <returns>The force object.</returns>
	private List<GameObject> GetForcusObjList()
	{
		// Order: gacha bars, shop, close, lineup bars, arrows, run and set-run buttons.
		List<GameObject> ans = new List<GameObject> ();

		for(int i = 0 ; i < m_GachaBar_List.Count ; i ++)
		{
			ans.Add( m_GachaBar_List[i].gameObject );
		}

		ans.Add(m_Shop_Button_Label.transform.parent.gameObject);
		ans.Add(m_Close_Button_Label.transform.parent.gameObject);

		for(int i = 0 ; i < m_GachaLineup_List.Count ; i ++)
		{
			ans.Add( m_GachaLineup_List[i].gameObject );
		}

		ans.Add(m_LeftArrow);
		ans.Add(m_RightArrow);
		ans.Add(m_Run_Button_Label.transform.parent.gameObject);
		ans.Add(m_SetRun_Button_Label.transform.parent.gameObject);

		return ans;
	}

	/// <summary>
	/// 包のペットボックスの空きを調べる
	/// こちらはただ調べているだけなのでウィンドウは表示させない
	/// </summary>
	/// <returns>The pet.</returns>
	private IEnumerator GetPetBoxEmpty()
	{
		// Free pet-box slots are the maximum minus the current count, for example 20 - 17 = 3.
		// GachaTask compares that number with the draw count.
		CommonUtilBase.CreateConnectDialog();

		yield return CommonApi.PetGetBoxAmountStart((num , max)=>
			{
				m_PetBoxEmptyNum = max - num;
			} );

		CommonUtilBase.DeleteConnectDialog();
	}
	//! @endcond
}
