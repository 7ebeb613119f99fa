/*
 * Shows the contents of the element case as a paged list of bars and sends each tapped bar to the
 * next step of ElementCaseManager. InitInfo builds m_ElementItemMetaList from the manager's items,
 * filtered by the pull-down category when the new filter-sort mode is on. It then appends a
 * create-new placeholder and an expand entry when there is room. PageUpdate fetches any missing
 * per-item details over the network, then rebuilds the bars and the focus. Taps reach OnClickTask,
 * which switches the right-hand pane, passes an entry to m_Result and changes manager state, or
 * starts buying and using the capacity expansion item. m_backEventSkip is held true during these
 * steps so that OnBackKey does not close the window partway through.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ElementCaseSelectMenu : UiPanelControl {
	//拡張品のExpandデータ
	private class ExpandInfo {
		public int dummy {
			get;
			set;
		}
	}

	/// <summary>
	/// Npc sends a tapped bar to the create or restore selection states; Main shows the tapped
	/// item's details inside this panel.
	/// </summary>
	public enum MenuMode {
		Npc,
		Main,
	}

	[SerializeField]
	private UILabel m_leftTitleLabel;

	[SerializeField]
	private UILabel m_rightTitleLabel;

	[SerializeField]
	private UILabel m_closeButtonLabel;

	[SerializeField]
	private UILabel m_amountLabel;

	[SerializeField]
	private UILabel m_descMessageButtonLabel;

	[SerializeField]
	private ItemDescPanel m_itemDescPanel;

	[SerializeField]
	private ScrollBarPanel m_ScrollBarPanel;

	[SerializeField]
	private BarPageControl m_BarPageCtrl;

	[SerializeField]
	private UIButton m_descMessageButton;

	[SerializeField]
	private UITextButton m_detailButton;

	[SerializeField]
	private UITextButton m_synthesisButton;

	[SerializeField]
	private GameObject m_descMessageButton2;

	[SerializeField]
	private GameObject m_buttonMode1;

	[SerializeField]
	private GameObject m_buttonMode2;

	[SerializeField]
	private GameObject m_synthesisMode;

	[SerializeField]
	private GameObject m_detailMode;

	[SerializeField]
	private ItemBarBase m_itemBar;
	 
	[SerializeField]
	private ItemDescPanel m_detailDescPanel;

	[SerializeField]
	private PullDownListButton m_PullDownListButton;

	/// <summary>
	/// Set by PageUpdateTask and consumed once by Update, so the scroll position returns to the top
	/// on a frame after the bars have been rebuilt.
	/// </summary>
	private bool m_scrollBarReset = false;

	/// <summary>
	/// While true, OnBackKey ignores the back key; it is set around page loads, dialogs and the
	/// purchase flow, and cleared when they finish.
	/// </summary>
	private bool m_backEventSkip = false;

	//結果を通知するdelegate
	private System.Action<ElementCaseManager.ElementItemInfo> m_Result;
	private MenuMode m_MenuMode;
	/// <summary>
	/// Holds ElementItemInfo entries, where ItemNo 0 marks the create-new slot, plus any
	/// ExpandInfo, in display order; typed as object so both kinds share one index range for
	/// paging.
	/// </summary>
	private List<object> m_ElementItemMetaList = new List<object>();
	/// <summary>
	/// Bars of the current page only; cleared and refilled by PageUpdateTask, and used for
	/// selection colours and focus order.
	/// </summary>
	private List<ItemBarBase> m_BarList = new List<ItemBarBase>();
	private UIFocusableComponent m_focusCom;
	private ItemSortFilterWindow.SortFilterSettings m_elementSortFilterSettings;
	private ElementCaseManager.PullDownCategory m_NowCategory;
	/// <summary>
	/// Only the description dialog assigns this; while it is non-null, OnClickTask ignores every
	/// tap.
	/// </summary>
	private OkWindowExec m_okWindow;

	/// <summary>
	/// Instantiates the prefab under the UI root and stores the callback that receives the chosen
	/// entry before the state changes; no bars are listed until InitInfo runs.
	/// </summary>
	public static ElementCaseSelectMenu Create( System.Action<ElementCaseManager.ElementItemInfo> in_result ) {
		ElementCaseSelectMenu menu = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "ElementCase/ElementCaseSelectMenu" ).GetComponent<ElementCaseSelectMenu>();
		menu.m_Result = in_result;
		
		return menu;
	}

	/// <summary>
	/// Sets the static labels and makes this panel the panelControll of the close and description
	/// buttons, so their clicks reach this panel's handlers.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		
		//その辺のスクリプト座りに迷うメニュー制御系統
		m_closeButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

		m_leftTitleLabel.text = StringTable.GetStringTable( StringTable.TableData.Index_ElementCaseList_Left_Title );
		m_rightTitleLabel.text = StringTable.GetStringTable( StringTable.TableData.Index_ElementCaseList_Right_Title );

		m_closeButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.Index_ElementCaseSelectWindow_Close );
		m_amountLabel.text = string.Empty;
		m_descMessageButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.Index_ElementCaseSelect_DescMessage );

		m_descMessageButton.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_descMessageButton2.gameObject.AddComponent<UiComponentControl>().panelControll = this;

		m_detailButton.label_text = StringTable.GetStringTable(StringTable.TableData.Index_ElementCase_ElementCase);
		m_detailButton.SetPanelControl(this);
		m_synthesisButton.label_text = StringTable.GetStringTable(StringTable.TableData.Index_ElementCase_Synthesis);
		m_synthesisButton.SetPanelControl(this);

		//ページャーのコールバック登録
		m_BarPageCtrl.UpdateFunc = PageUpdate;

		// Starting values: ALL shows everything, and InitInfo replaces the settings object with
		// saved data for categories other than the four fixed ones.
		m_NowCategory = ElementCaseManager.PullDownCategory.ALL;
		m_elementSortFilterSettings = new ItemSortFilterWindow.SortFilterSettings();

		m_itemBar.NormalMode();
	}

    private void Start() {
		// Only in the new filter-sort mode, the pull-down is filled with the manager's category
		// names. The chosen name is mapped back to its key by scanning CatNameDic, and a name with
		// no match falls back to ALL.
		if (ElementCaseManager.inst.IsUseNewFilterSort)
        {
			var all_category_list = new List<string>();
			foreach (var catname in ElementCaseManager.inst.CatNameDic.Values)
            {
				all_category_list.Add(catname);
			}

			m_PullDownListButton.Init(all_category_list, (str) => {
				var cat = ElementCaseManager.PullDownCategory.ALL;
				foreach (var pair in ElementCaseManager.inst.CatNameDic.GetEnumerable())
                {
					if (pair.Value == str)
                    {
						cat = pair.Key;
						break;
					}
                }

				m_NowCategory = cat;
				// SORT_FILTER opens the sort/filter window, which reloads the list when it closes;
				// any other category reloads the list at once.
				if (m_NowCategory == ElementCaseManager.PullDownCategory.SORT_FILTER)
                {
					SortFilterClick();
                }
                else
                {
					StartCoroutine(InitInfo(m_MenuMode));
                }
			});
			m_PullDownListButton.PermitSameSelect = true;
		}
	}

    void Update()
	{
		// Applies the reset requested by PageUpdateTask; ForceUpdate makes the scroll bar take the
		// new value immediately.
		if (m_scrollBarReset)
		{
			m_scrollBarReset = false;
			m_ScrollBarPanel.ScrollBar.scrollValue = 0.0f;
			m_ScrollBarPanel.ScrollBar.ForceUpdate();
		}
	}

	/// <summary>
	/// Info関連の初期化を行う処理.
	/// </summary>
	/// <param name="mode">初期化先のモード</param>
	public IEnumerator InitInfo( MenuMode mode ) {	
		// Blocks the back key while the list is rebuilt.
		m_backEventSkip = true;

		//フィルタ設定は全て無効
		ItemSortFilterWindow.SortFilterSettings filterSettings = null;

		// Npc and Main show different button rows; the right pane always restarts in synthesis
		// view.
		switch( mode ) {
		case MenuMode.Npc :
			m_buttonMode1.SetActive( true );
			m_buttonMode2.SetActive( false );
			break;
			
		case MenuMode.Main :
			m_buttonMode1.SetActive( false );
			m_buttonMode2.SetActive( true );
			break;
		}

		m_synthesisMode.SetActive( true );
		m_detailMode.SetActive( false );

		m_MenuMode = mode;

		// Old mode: the pull-down is removed and the full unfiltered list is shown.
		if( !ElementCaseManager.inst.IsUseNewFilterSort )
        {
			//旧仕様ではプルダウンを使わない
			if (m_PullDownListButton != null)
			{
				Destroy(m_PullDownListButton.gameObject);
			}
		}
		else
		{
			//ソートに使用するフィルター値の取得
			if (m_NowCategory == ElementCaseManager.PullDownCategory.ALL)
			{
				// ALL turns every filter on.
				filterSettings = new ItemSortFilterWindow.SortFilterSettings();
				filterSettings.SetFilterAllON();
			}
			else if (m_NowCategory == ElementCaseManager.PullDownCategory.WEAPON)
			{
				// WEAPON keeps weapons only.
				filterSettings = new ItemSortFilterWindow.SortFilterSettings();
				filterSettings.SetFilterAllOFF();
				filterSettings.WeaponFilterFlg = true;
			}
			else if (m_NowCategory == ElementCaseManager.PullDownCategory.ARMOR)
			{
				// ARMOR keeps clothing only.
				filterSettings = new ItemSortFilterWindow.SortFilterSettings();
				filterSettings.SetFilterAllOFF();
				filterSettings.ClothFilterFlg = true;
			}
			else if (m_NowCategory == ElementCaseManager.PullDownCategory.FIX_ELEMENT_SORT)
			{
				// FIX_ELEMENT_SORT keeps weapons and clothing, sorted by fixed element in
				// ascending order.
				filterSettings = new ItemSortFilterWindow.SortFilterSettings();
				filterSettings.SetFilterAllOFF();
				filterSettings.WeaponFilterFlg = true;
				filterSettings.ClothFilterFlg = true;
				filterSettings.SortMode = ItemSortFilterWindow.SortFilterSettings.SortKind.FixElement_Asc;
			}
			else
			{
				// Any other category loads the saved settings, which also feed the pull-down label
				// below. Only SORT_FILTER filters with them; the rest leave filterSettings null
				// and show the unfiltered list.
				m_elementSortFilterSettings = SortFilterUtil.LoadItemSortFilterSettings(SortFilterUtil.ItemSortFilterUI.ElementCase_Element);
				if (m_NowCategory == ElementCaseManager.PullDownCategory.SORT_FILTER)
				{
					filterSettings = m_elementSortFilterSettings;
				}
			}
		}

		m_ElementItemMetaList.Clear();

		if (filterSettings == null)
		{
			// No filter means the manager's full list in its own order.
			m_ElementItemMetaList.AddRange( ElementCaseManager.inst.ElementItemList );
		}
		else
		{
			ElementCaseManager.ElementItemInfo[] workList = ElementCaseManager.inst.CreateElementItemFilterList( filterSettings );
			m_ElementItemMetaList.AddRange( workList );
		}

		// The room check uses the unfiltered count. For example, 8 held with capacity 10 adds the
		// ItemNo 0 create-new entry. When capacity 10 is also below the extension limit, the
		// expand entry is added too. At full capacity neither entry is added.
		if (ElementCaseManager.inst.ElementItemList.Length < ElementCaseManager.inst.ElementItemListCapacity)
		{
			//所持品にスペースがあるなら＋アイコンバーを出す
			m_ElementItemMetaList.Add(new ElementCaseManager.ElementItemInfo());
			if (ElementCaseManager.inst.ElementItemListCapacity < ElementCaseUtil.GetElementCaseLimitExtend())
			{
				m_ElementItemMetaList.Add(new ExpandInfo());
			}
		}

		//ページャの更新
		m_BarPageCtrl.CalcMaxPage(m_ElementItemMetaList.Count, ElementCaseManager.DISP_MAX);
		// A reload always returns to page 1.
		m_BarPageCtrl.NowPage = 1;
		PageUpdate(1);

		m_backEventSkip = false;
		
		if (ElementCaseManager.inst.IsUseNewFilterSort)
        {
			m_PullDownListButton.ButtonLabel.text = SortFilterUtil.GetCategoryLabelText(m_elementSortFilterSettings);
		}
		m_itemDescPanel.DescText = ElementCaseManager.inst.GetTotalAddStatusString();
		// Shows held and capacity counts from the unfiltered list, for example 8/10, after the
		// item-number label.
		m_amountLabel.text = StringTable.GetStringTable(StringTable.TableData.Index_ElementCaseList_ItemNumber) + string.Format("{0}/{1}", ElementCaseManager.inst.ElementItemList.Length, ElementCaseManager.inst.ElementItemListCapacity);

		// Runs to the end without waiting; the yield only lets it be started with StartCoroutine.
		yield break;
    }


	/// <summary>
	/// ページに対応するデータ表示.
	/// </summary>
	/// <param name="page">Page.</param>
	private void PageUpdate( int page ) {
		StartCoroutine(PageUpdateTask(page));
	}

	private IEnumerator PageUpdateTask(int page)
    {
		// First index of the page; with a DISP_MAX of 10, page 2 starts at 10 and covers entries
		// 10 to 19.
		int startPos = (page - 1) * ElementCaseManager.DISP_MAX;

		//表示する品の固有情報を取得
		CommonUtilBase.CreateConnectDialog();
		m_backEventSkip = true;
		for (int i = 0; i < ElementCaseManager.DISP_MAX; ++i)
		{
			int index = startPos + i;
			if (index >= m_ElementItemMetaList.Count)
			{
				break;
			}

			ElementCaseManager.ElementItemInfo elementItemInfo = m_ElementItemMetaList[index] as ElementCaseManager.ElementItemInfo;
			if (elementItemInfo == null || elementItemInfo.ItemNo == 0 || !elementItemInfo.isEmptyItemInfo)
			{
				continue;
			}

			// When enable is false, the entry keeps null WeaponInfo and ClothInfo, and the bar is
			// drawn without those details.
			yield return ElementCaseManager.inst.GetItemUniqueInfo((enable, wepPacket, clothPacket) => {
				if (enable)
				{
					elementItemInfo.WeaponInfo = wepPacket;
					elementItemInfo.ClothInfo = clothPacket;
				}
			}, elementItemInfo.Bag.Value, null);
		}
		CommonUtilBase.DeleteConnectDialog();

		//データ消去
		m_ScrollBarPanel.AllBarDestroy();
		m_BarList.Clear();

		//表示可能な品を表示
		for (int loop = 0; loop < ElementCaseManager.DISP_MAX; ++loop)
		{
			int i = startPos + loop;
			if (i >= m_ElementItemMetaList.Count)
			{
				break;
			}

			ElementCaseManager.ElementItemInfo elementItemInfo = m_ElementItemMetaList[i] as ElementCaseManager.ElementItemInfo;
			// ItemNo 0 becomes the create-new bar, any other entry becomes an item bar, and
			// ExpandInfo becomes the expand bar; loop is the bar's slot on this page.
			if (elementItemInfo != null)
            {
				if (elementItemInfo.ItemNo == 0)
				{
					CreateNullBar(elementItemInfo, loop);
				}
				else
				{
					CreateElementBar(elementItemInfo, loop);
				}
			}
			else if (m_ElementItemMetaList[i] as ExpandInfo != null)
            {
				CreateExpandBar(loop);
			}
		}

		// Update picks this up on a following frame.
		m_scrollBarReset = true;

		// Focus is rebuilt because the set of bars changed.
		SetFocus();

		m_backEventSkip = false;
	}

	/// <summary>
	/// Elementデータのバー生成.
	/// </summary>
	/// <param name="index"></param>
	private void CreateElementBar(ElementCaseManager.ElementItemInfo elementItemInfo, int bar_index) {
		m_ScrollBarPanel.CreateAndSetBar<ItemBarBase>( (bar, idx) => {
			bar.SetItem( elementItemInfo.Bag.Value );
			ElementCaseUtil.ChangeElementBar( bar, elementItemInfo.ElementCaseItemInfo );

			// Assumes ItemElement is an ItemElementBase; the cast throws otherwise.
			if (((ItemElementBase)elementItemInfo.ItemElement).itemsubKind == (int)TableCommonInfo.ItemSubKind.Food)
			{
				// 食事はここで
				bar.gameObject.AddComponent<ElementItemInfoBar>().ElementItemInfo = elementItemInfo;
			}
			else
			{ 
				bar.SetItemIconEnable( true );

				if( elementItemInfo.WeaponInfo != null ) {
					bar.SetWeaponUniqueInfo( elementItemInfo.Bag.Value, elementItemInfo.WeaponInfo );
				}

				if( elementItemInfo.ClothInfo != null ) {
					bar.SetClothUniqueInfo( elementItemInfo.Bag.Value, elementItemInfo.ClothInfo );
				}
				bar.gameObject.AddComponent<ElementItemInfoBar>().ElementItemInfo = elementItemInfo;
			}

			// Prefixes the slot index to the object name so bars on one page get distinct names.
			bar.gameObject.name = "Bar" + bar_index + "_" + bar.gameObject.name;

		}, (bars) => {
			m_BarList.AddRange( bars.ToArray() );
		}, 1, ItemBarBase.ResPath, this );		//得られるBarは1つだけ

		//メインでは先頭の品を選択状態にする
		if (m_MenuMode == MenuMode.Main)
		{
			if (m_BarList.Count > 0)
			{
				OnChildClick(m_BarList[0].gameObject);
			}
		}
	}

	/// <summary>
	/// 空データのバー生成.
	/// </summary>
	/// <param name="index"></param>
	private void CreateNullBar(ElementCaseManager.ElementItemInfo elementItemInfo, int bar_index) {
		m_ScrollBarPanel.CreateAndSetBar<ItemBarBase>( (bar, idx) => {
			bar.NameLabel.text = StringTable.GetStringTable( StringTable.TableData.Index_ElementCaseList_New_Create );
			bar.NameLabel.transform.localPosition = new Vector3(-138, 12, -1);

			bar.gameObject.name = "Bar" + bar_index + "_" + bar.gameObject.name;

			bar.gameObject.AddComponent<ElementItemInfoBar>().ElementItemInfo = elementItemInfo;

			bar.SetItemIconEnable( false );

		}, (bars) => {
			m_BarList.AddRange( bars.ToArray() );
		}, 1, ItemBarBase.ResPath, this );		//得られるBarは1つだけ
	}

	/// <summary>
	/// 拡張装備品データのバー生成.
	/// </summary>
	/// <param name="bar_index"></param>
	private void CreateExpandBar(int bar_index)
	{
		m_ScrollBarPanel.CreateAndSetBar<ItemBarBase>((bar, idx) => {
			bar.NameLabel.text = "→" + StringTable.GetStringTable(StringTable.TableData.Index_IncreaseAccessory_Title);
			bar.NameLabel.transform.localPosition = new Vector3(-111, 12, -1);

			ElementItemInfoBar elementItemInfoBar = bar.gameObject.AddComponent<ElementItemInfoBar>();
			elementItemInfoBar.ElementItemInfo = null;
			elementItemInfoBar.Type = ElementItemInfoBar.BarType.Expand;
			bar.gameObject.name = "ExpandBar" + bar_index + "_" + bar.gameObject.name;
			
			bar.SetItemIconEnable(false);
			bar.KeySprite.transform.localPosition = new Vector3(-127, 0, -1);
			bar.KeySprite.enabled = true;

		}, (bars) => {
			m_BarList.AddRange(bars.ToArray());
		}, 1, ItemBarBase.ResPath, this);       //得られるBarは1つだけ
	}

	/// <summary>
	/// ウィンドウを閉じる
	/// </summary>
	private void WindowClose() {
		ElementCaseManager.inst.ChangeState( ElementCaseManager.State.Close );
	}

	/// <summary>
	/// 装備品アイテムが選択された
	/// </summary>
	private void ChangeElementCaseInItemSelectWindow( ElementCaseManager.ElementItemInfo elementItemInfo ) {
		m_Result( elementItemInfo );

		ElementCaseManager.inst.ChangeState( ElementCaseManager.State.NpcElementCaseInItemSelect );
	}

	/// <summary>
	/// アイテム選択戻るボタンが押された
	/// </summary>
	private void ChangeReInitReInitMainWindow() {
		if( m_MenuMode == MenuMode.Npc ) {
			ElementCaseManager.inst.ChangeState( ElementCaseManager.State.ReInitNpcMain );
		} else {
			ElementCaseManager.inst.ChangeState( ElementCaseManager.State.ReInitMainMenuMain );
		}
	}

	/// <summary>
	/// 回復アイテム選択遷移.
	/// </summary>
	/// <param name="elementItemInfo">Element item info.</param>
	private void ChangeRestoreItemSelectWindow( ElementCaseManager.ElementItemInfo elementItemInfo ) {
		m_Result( elementItemInfo );
		ElementCaseManager.inst.ChangeState( ElementCaseManager.State.NpcRestoreItemSelect );
	}

	/// <summary>
	/// Uses the bought item through InventoryUseRequestPacket, then waits 0.5 s more before closing
	/// the connect dialog. result starts as OK and is replaced by the response's result.
	/// </summary>
	private IEnumerator ItemUseTask(InventoryListResponsePacket.Bag bag)
    {
		CommonUtilBase.CreateConnectDialog();
		InventoryUseResponsePacket.Result result = InventoryUseResponsePacket.Result.OK;

		yield return NetManager.inst.ExchangePacket<InventoryUseResponsePacket>((res) => {
			result = res.inResult;
		}, new InventoryUseRequestPacket(bag.itemUniqueNo, true));
		yield return new WaitForSeconds(0.5f);

		CommonUtilBase.DeleteConnectDialog();

		// エラー分岐.
		if (result != InventoryUseResponsePacket.Result.OK)
        {
			string ok_msg = StringTable.GetStringTable(StringTable.TableData.Index_ElementCase_Incorporation);
			string desc_str = StringTable.GetStringTable(StringTable.TableData.Index_ElementCase_Expand_Default_Error_Message);
			// ExpandItemOver gets its own message; any other failure shows the default text, and
			// the panel is shown again once the dialog closes.
			if (InventoryUseResponsePacket.Result.ExpandItemOver == result)
            {
				// 拡張装備品エラー.
				desc_str = StringTable.GetStringTable(StringTable.TableData.Index_ElementCase_Expand_Count_Error_Message);
			}

			OkWindowExec.Create((flag) => {
				m_backEventSkip = false;
				gameObject.SetActive(true);
			}, ok_msg, desc_str, true, false);

			yield break;
		}

		//成功時の終了処理.
		m_backEventSkip = false;
		gameObject.SetActive(true);
		// On success, the panel shows again and the state returns to the mode's main window.
		ChangeReInitReInitMainWindow();
	}

	/// <summary>
	/// The coroutine runs on CommonUtilBase rather than on this component, because the expand flow
	/// deactivates this GameObject, and Unity stops coroutines owned by an inactive object.
	/// </summary>
	public override void OnChildClick( GameObject component ) {
		CommonUtilBase.StartCoroutine(OnClickTask(component));
	}

	/// <summary>
	/// Checks run in order: an open dialog, then fixed button names, then the tapped bar's info
	/// component.
	/// </summary>
	private IEnumerator OnClickTask(GameObject component)
    {
		// ダイアログ表示中は受け付けない
		if (m_okWindow != null)
		{
			yield break;
		}

		string button_name = component.name;

		// 戻るボタン.
		if (button_name == "CloseButton")
		{
			WindowClose();
			yield break;
		}

		// 説明ボタン.
		if (button_name == "DescMessageButton")
		{
			m_backEventSkip = true;

			// Shows the description in a scrolling dialog, and the back key stays blocked until it
			// closes.
			m_okWindow = OkWindowExec.CreateLabelScrollMenu((bool ret) => {
				// タップに対してのスキップ処理を有効化
				m_backEventSkip = false;
			}, StringTable.GetStringTable(StringTable.TableData.Index_ElementCaseSelect_DescMessage), string.Format("{0}", StringTable.GetStringTable(StringTable.TableData.Index_IncreaseAccessory_Message)));

			yield break;
		}

		// 合成ボタン.
		if (button_name == "SynthesisButton")
		{
			m_synthesisMode.SetActive(true);
			m_detailMode.SetActive(false);
			m_rightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Index_ElementCaseList_Right_Title);
			yield break;
		}

		// 詳細ボタン.
		if (button_name == "DesctailButton")
		{
			m_synthesisMode.SetActive(false);
			m_detailMode.SetActive(true);
			m_rightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Index_ElementCaseList_Left_Title);
			yield break;
		}

		// 表示している要素を取得.
		var component_script = component.GetComponent<ElementItemInfoBar>();

		if (component_script == null)
		{
			yield break;
		}

		// Expansion: the item number is the first value of the constant data entry. When shop
		// purchases are disabled, only a guidance message naming the item is shown.
		if (component_script.Type == ElementItemInfoBar.BarType.Expand)
		{
			// 拡張ボタン.
			ConstElement constStr = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.ELEMENTCASE_LIMIT_EXTEND_ITEM);
			string[] shopData = constStr.value;

			ItemElement item_element = GlobalResources.GLOBAL_RESOURCES.itemData.find(int.Parse(shopData[0]));
			if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
			{
				// 購入できない場合は案内のみ
				yield return OkWindowExec.Create((flag) => {
				}, StringTable.GetStringTable(StringTable.TableData.Index_IncreaseAccessory_Title), string.Format(StringTable.GetStringTable(StringTable.TableData.Index_IncreaseAccessory_Message), item_element.jpName));
				yield break;
			}

			// タップに対してのスキップ処理を無効化
			m_backEventSkip = true;
			// Hides the panel for the purchase; every exit path below shows it again.
			gameObject.SetActive(false);

			// 直前の拡張から間もない場合は待つ
			System.TimeSpan wait_span = ElementCaseManager.inst.ExpandItemUseTime.AddSeconds(3) - System.DateTime.Now;
			if (wait_span.TotalSeconds > 0)
			{
				CommonUtilBase.CreateConnectDialog();
				yield return new WaitForSeconds(Mathf.Min(3f, (float)wait_span.TotalSeconds));
			}

			// 課金処理
			AcShopItemBuyMenu.Create((ret, bag) => {
				// Also closes the dialog opened during the wait.
				CommonUtilBase.DeleteConnectDialog();

				if (ret == false)
				{
					// タップに対してのスキップ処理を有効化
					m_backEventSkip = false;
					gameObject.SetActive(true);
					return;
				}

				// アイテム使用をする処理.
				CommonUtilBase.StartCoroutine(ItemUseTask(bag));

				// Recorded when the purchase succeeds, while ItemUseTask is still running.
				ElementCaseManager.inst.ExpandItemUseTime = System.DateTime.Now;
			}, item_element.itemNo, IndividualWebItemBuyDialog.ProductSituationCodeType.inventory_expand, StringTable.GetStringTable(StringTable.TableData.Index_ElementCaseList_Left_Title));

			yield break;
		}

		ElementCaseManager.ElementItemInfo elementCaseItemInfo = component_script.ElementItemInfo;
		if (elementCaseItemInfo == null)
		{
			yield break;
		}

		// Every bar on the page is reset before the tapped one is highlighted.
		foreach (var bar in m_BarList)
		{
			bar.ChangeNormalColor();
		}

		ItemBarBase focusBar = component_script.GetComponent<ItemBarBase>();

		if (focusBar != null)
		{
			focusBar.ChangeSelectColor();
		}

		// Npc mode never fills the detail pane: the create-new slot goes to item selection for
		// creation, and any other entry goes to restore-item selection.
		if (m_MenuMode == MenuMode.Npc)
		{
			if (elementCaseItemInfo.ItemNo == 0)
			{
				// 新規作成
				ChangeElementCaseInItemSelectWindow(elementCaseItemInfo);
			}
			else
			{
				// 回復ボタン分岐.
				ChangeRestoreItemSelectWindow(elementCaseItemInfo);
			}
			yield break;
		}

		// Main mode: the create-new slot only resets the preview bar.
		if (elementCaseItemInfo.ItemNo == 0)
		{
			m_itemBar.NormalMode();
			yield break;
		}

		// Builds the description from the manager's character and item status packets; weapon and
		// clothing details are added only if they were fetched.
		ItemDescription.ItemDescInfo itemDescInfo = ItemDescription.CreateDescription(elementCaseItemInfo.ToFullItem(), ElementCaseManager.inst.ChrStatPacket, ElementCaseManager.inst.ItemStatusListPacket, true);

		m_itemBar.SetItem(elementCaseItemInfo.Bag.Value);

		if (elementCaseItemInfo.WeaponInfo != null)
		{
			m_itemBar.SetWeaponUniqueInfo(elementCaseItemInfo.Bag.Value, elementCaseItemInfo.WeaponInfo);
		}

		if (elementCaseItemInfo.ClothInfo != null)
		{
			m_itemBar.SetClothUniqueInfo(elementCaseItemInfo.Bag.Value, elementCaseItemInfo.ClothInfo);
		}

		// Accessories skip the NormalMode call.
		if (!((ItemElementBase)elementCaseItemInfo.ItemElement).isAccessory)
		{
			m_itemBar.NormalMode();
		}

		m_detailDescPanel.DescText = itemDescInfo.desc + StringTable.GetStringTable(StringTable.TableData.Index_ElementCase_Eat_And_Stuff);
    }

    /// <summary>
    /// Closes the window unless an async step or dialog has set m_backEventSkip.
    /// </summary>
    public override void OnBackKey() {
		if( m_backEventSkip ) {
			return;
		}

		WindowClose();
	}

	//ソートボタン
	public void SortFilterClick()
    {
		gameObject.SetActive(false);

		ItemSortFilterWindow.CreateCrystalCase((ret) =>
		{
			gameObject.SetActive(true);

			ChangeSortFilter(ret);

		}, m_elementSortFilterSettings, SortFilterUtil.ItemSortFilterUI.ElementCase_Element);


	}

	/// <summary>
	/// Stores the settings and reloads; for SORT_FILTER, InitInfo replaces this value with the
	/// saved settings before filtering.
	/// </summary>
	private void ChangeSortFilter(ItemSortFilterWindow.SortFilterSettings settings)
    {
		m_elementSortFilterSettings = settings;

		StartCoroutine(InitInfo(m_MenuMode));
	}

	//フォーカス生成
	public GameObject[] GetFocusObjList()
    {
		var focusObjs = new List<GameObject>();

		if(ElementCaseManager.inst.IsUseNewFilterSort)
        {
			focusObjs.AddRange(m_PullDownListButton.GetFocusObjList());
		}

		foreach(var bar in m_BarList)
        {
			focusObjs.Add(bar.gameObject);
		}
		
		focusObjs.AddRange(m_BarPageCtrl.GetFocusObjList());
		focusObjs.Add(m_closeButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_descMessageButton.gameObject);
		focusObjs.Add(m_detailButton.gameObject);
		focusObjs.Add(m_synthesisButton.gameObject);

		focusObjs.Add(m_descMessageButton2.gameObject);
		focusObjs.AddRange(m_itemDescPanel.GetFocusObjList());
		focusObjs.AddRange(m_detailDescPanel.GetFocusObjList());
		return focusObjs.ToArray();
	}

	//フォーカスセット
	void SetFocus()
    {
		// The new focus component is created before the previous one is destroyed, so only the
		// latest one is kept in m_focusCom.
		var focusable = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList(), UIFocusableComponent.OperationMode.Vertical, gameObject);
		if (m_focusCom != null)
        {
			Destroy(m_focusCom.gameObject);
		}
		m_focusCom = focusable;
	}
}
