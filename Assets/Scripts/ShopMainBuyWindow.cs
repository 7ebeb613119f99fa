/*
 * Shows a shop's buyable items as a scrolling list of bars and reports the player's choices to a
 * ShopWindowManager. The manager must be given through SetManager before Start, Update or Boot
 * run, because all of them read from it. Boot rebuilds the bars, preselects the first one and
 * requests focus. Bar clicks go through SelectItemBar, which hands the chosen item to the manager
 * as the planned purchase. The info button toggles a detail mode shared by all bars. Close or back
 * sets m_Select, which makes IsEnd true until the next Boot.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopMainBuyWindow : UiPanelControl {
	[SerializeField]
	private ScrollBarPanel_lambda		m_ScrollPanel;

	private GameObject					m_ButtonBackSprite;
	/// <summary>
	/// Supplies texts, item lists and bag figures, and receives the planned purchase; it is
	/// dereferenced without a null check in Start, Update, Boot and the click handlers.
	/// </summary>
	private ShopWindowManager			m_Mane;
	private GameObject					m_CloseButton;

	public bool							m_isOthertDisplay;		// 他キャラデータの表示か

	private List<ShopItemBar>			m_BarList;

	[SerializeField]
	private GameObject					m_CloseLabel;
	[SerializeField]
	private GameObject                  m_TitleLabelObj = null;
    private UILabel                     m_TitleLabel = null;
    private int m_BagFrameUse = 0;
	private int m_BagFrameMax = 0;
	private int m_BagWeight = 0;
	private int m_BagWeightMax = 0;

	/// <summary>
	/// Current detail mode shared by all bars; ItemBarCreate reapplies it to freshly built bars so
	/// that a rebuild keeps the mode the player chose.
	/// </summary>
	private bool						m_ItemInfoStatusFlag;

	[SerializeField]
	private UILabel m_BackButtonLabel;
	[SerializeField]
	private UILabel m_WeightNameLabel;
	[SerializeField]
	private UILabel m_BagFrameNameLabel;
	[SerializeField]
	private UILabel m_WeightLabel;
	[SerializeField]
	private UILabel m_BagFrameInput;
	[SerializeField]
	private UILabel m_EquipInfoLabel;

	private UIFocusableComponent m_FocusCom;

	// 選択された項目
	public eSelect SelectKind {
		get {
			return m_Select;
		}
	}
	private eSelect m_Select = eSelect.Invalid;

	// 抜ける項目か
	public bool IsEnd {
		// Any selection other than Invalid counts as finished; Boot resets it to Invalid so a
		// reopened panel accepts input again.
		get {
			return m_Select != eSelect.Invalid;
		}
	}

	// 選択された項目
	public enum eSelect {
		Invalid = 0,		// 不正
		Close,
	}
		
	protected override void Awake() {
		base.Awake();
		GameObject	childs_obj		= this.gameObject;
		Transform	childs_attach	= childs_obj.transform;
		m_CloseButton				= childs_attach.Find("Thumb_YesNo/Button_No").gameObject;
		GameObject buttonBack		= CommonApiBase.CreateUi("Prefab/ShopWindow/ButtonBack", "ManualCloseButton", true);
		Object.DestroyImmediate(buttonBack);

		m_isOthertDisplay			= false;
		m_BarList					= new List<ShopItemBar>();
        m_TitleLabel = m_TitleLabelObj.GetComponent<UILabel>();
        // Bar clicks from the scroll panel take the same selection path as clicks routed through
        // OnChildClick.
        m_ScrollPanel.BarClickFunc = (GameObject obj) => {
			// バーを選択された時の処理
			SelectItemBar(obj);
		};

		SetFocus();
	}

	private void Start() {
		m_BackButtonLabel.text = m_Mane.m_TextDict[11];
        m_BagFrameNameLabel.text = m_Mane.m_TextDict[19];
		m_WeightNameLabel.text = m_Mane.m_TextDict[18];

		// 初期化時には詳細情報が未表示のためその設定
		m_EquipInfoLabel.text = StringTable.GetStringTable(StringTable.TableData.SYS_POPUP_EQUIP_DETAIL_OFF);
	}

	/// <summary>
	/// Polls the manager every frame; for example, 12 frames used of 40 is shown as "12/40".
	/// </summary>
	private void Update() {
		m_BagFrameUse = m_Mane.BagFrameUse;
		m_BagFrameMax = m_Mane.BagFrameMax;
		m_BagWeight = m_Mane.BagWeight;
		m_BagWeightMax = m_Mane.BagWeightMax;

		// BagFrameUse / BagFrameMax という形式に
		if (m_BagFrameInput != null) {
			m_BagFrameInput.text = m_BagFrameUse.ToString() + "/" + m_BagFrameMax.ToString();
		}
		// m_BagWeight / m_BagWeightMax という形式に
		if (m_WeightLabel != null) {
			m_WeightLabel.text = m_BagWeight.ToString() + "/" + m_BagWeightMax.ToString();
		}
	}

	/// <summary>
	/// アイテムバー作成
	/// </summary>
	/// <param name="in_ShopNo">ショップ番号</param>
	private void ItemBarCreate(int in_ShopNo) {
		m_BarList.Clear();
		List<int> itemList = new List<int>();
		// In a shop that is not the use-item shop, only items of the currently selected category
		// are listed, and only this branch relabels the close button with the back text.
		if (m_Mane.IsUseItemShop == false) {
			itemList = m_Mane.m_CategoryItemDic[m_Mane.m_NowSelectCategory];
			// 終了ではなく戻る
			m_CloseLabel.GetComponent<UILabel>().text = m_Mane.m_TextDict[11];
		} else {
			itemList = m_Mane.m_AllBuyItemList;
		}
		m_ScrollPanel.AllBarDestroy();
		// Builds itemList.Count bars from the prefab; the first delegate fills bar idx from
		// itemList[idx], and the second replaces m_BarList, which the focus and detail steps below
		// iterate.
		m_ScrollPanel.CreateAndSetBar<ShopItemBar>(
			delegate(ShopItemBar bar, int idx) {
				bar.SetItemInfo(itemList[idx], 0);
				bar.GetComponent<ShopItemBar>().transform.SetLocalPosZ(-1.0f);
				ItemElement item_el = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemList[idx]);
				if (item_el.itemKind == 2) { // 武器の場合
					bar.GetComponent<ShopItemBar>().SetWeakWeapon();
				} else { // 武器以外の場合
					bar.GetComponent<ShopItemBar>().SetArmor();
				}
			},
			(List<ShopItemBar> list) => {
				m_BarList = list;
			}, itemList.Count, "Prefab/ShopWindow/ShopItemBar");

		m_ScrollPanel.ScrollReset();

		// フォーカス、更新
		m_FocusCom.SetParts(GetFocusObjList(), true);
		for(int i = 0; i < m_BarList.Count; ++i) {
			// 詳細の状態を更新する
			m_BarList[i].SwitchStatusDetail(m_ItemInfoStatusFlag);
		}
	}

	/// <summary>
	/// 大元指定
	/// </summary>
	/// <param name="in_Mane">大元</param>
	public void SetManager(ShopWindowManager in_Mane) {
		m_Mane = in_Mane;
	}

	public override void OnChildClick(GameObject component)
	{
		// Input is ignored once a selection has ended the panel or while the manager is still
		// loading buy-item info.
		if (IsEnd == true) {
			return;
		}
	    if (m_Mane.isLoadingBuyItemInfo == true)
	    {
	        return;
	    }

	    string name = component.name;
	    if (name == ShopItemBar.INFO_BUTTON_NAME)
	    {
	        ClickInfoButton();
	        return;
	    }
	    if (name == ShopItemBar.NO_MAIN_COMPONENT_NAME)
	    {
	        SelectItemBar(component);
	    }
		// 購入待ちでない場合のみ終了ボタンを受け付ける
		if (name == GameObjectID.CLOSE_BUTTON_NAME && m_Mane.BuyDetailMenu.IsBuyWait() == false)
		{
			m_Select = eSelect.Close;
		}
	}

	public override void OnBackKey()
	{
		// The back key does nothing while the manager is waiting on a purchase.
		if (m_Mane.IsBuyWait() == true)
		{
			return;
		}

		m_Select = eSelect.Close;   //決定成立後
	}

	/// <summary>
	/// アイテムバーがクリックされた時の処理
	/// </summary>
	private void SelectItemBar(GameObject component) {
		if (m_Mane.isLoadingBuyItemInfo == true) {
			return;
		}

		ShopItemBar clickBar = component.GetComponent<ShopItemBar>();
		ShopItemBar.SHOP_ITEM clickShopItem = clickBar.GetShopItem();

		// Clears every bar's selection first so that only the clicked bar stays highlighted.
		foreach (ShopItemBar bar in m_BarList) {
			bar.Select(false);
		}
		clickBar.Select(true);

		// The manager receives the bar's item and its effect text as the item about to be bought.
		m_Mane.SetPlanBuyItem(clickShopItem, clickBar.EffectText); // 購入アイテムセット
		return;
	}


	public void ButtonOnOff(bool in_Flag) {
		// While in_Flag is false, the close button and every bar stop receiving clicks because
		// their colliders are disabled.
		m_CloseButton.GetComponent<BoxCollider>().enabled = in_Flag;
		for (int i = 0; i < m_BarList.Count; i++) {
			m_BarList[i].GetComponent<BoxCollider>().enabled = in_Flag;
		}
	}

	private void ClickInfoButton()
	{
		// After toggling detail mode, every bar is deselected.
		SwitchItemInfoDetail();
        foreach (ShopItemBar bar in m_BarList)
        {
            bar.Select(false);
        }
	}

	//// インフォメーションボタン周りの処理----------------------------------------
	private void SwitchItemInfoDetail()
	{
		// Flips the shared flag, updates the label to match, then pushes the new mode to each bar.
		m_ItemInfoStatusFlag = !m_ItemInfoStatusFlag;
		if (m_ItemInfoStatusFlag == true)
		{
			m_EquipInfoLabel.text = StringTable.GetStringTable(StringTable.TableData.SYS_POPUP_EQUIP_DETAIL_ON);
		}
		else
		{
			m_EquipInfoLabel.text = StringTable.GetStringTable(StringTable.TableData.SYS_POPUP_EQUIP_DETAIL_OFF);
		}

		for(int i = 0; i < m_BarList.Count; i++)
		{
			m_BarList[i].SwitchStatusDetail(m_ItemInfoStatusFlag);
		}
	}
	//// ----------------------------------------インフォメーションボタン周りの処理

    //過去にものを買ってスクロールバーがおかしくなったときのバグ対策
    //スクロールバーが出来た時には購入数ラベル（複数個購入ができるスクロールバー）はOffにする
    private void CountLabelOff()
    {
        for (int i = 0; i < m_BarList.Count; i++)
        {
            m_BarList[i].CountLabelOff();
        }
    }

    // ON時処理
    public void Boot(int _shopNo) {
        // Order matters: activate, reset the selection, rebuild the bars, hide count labels, set
        // the title, preselect, then take focus.
        CommonUtilBase.SetActiveRecursively(this.gameObject, true);

        m_Select = eSelect.Invalid;

        ItemBarCreate(_shopNo);

        // 複数個購入ができるバーを非表示に
        CountLabelOff();

        string titleText = m_Mane.m_TextDict[1];
        if (m_Mane != null)
        {
            // カテゴリ名を追加。
            if (m_Mane.m_NowSelectCategory.subKind != 0)    // 全て（空）でないとき
            {
                titleText += ("　" + m_Mane.m_SelectCategoryName);
            }
        }

        m_TitleLabel.text = titleText;

        // With no bars, nothing is preselected and this call leaves the manager's planned item
        // unchanged.
        if (m_BarList.Count > 0)
        {
            SelectItemBar(m_BarList[0].gameObject);
        }

        FocusReq();
    }

    //終了時処理
    public void End()
	{
		CommonUtilBase.SetActiveRecursively(this.gameObject, false);
		return;
	}

	private void SetFocus() {
		// The list is captured while m_BarList is still empty in Awake, so focus initially covers
		// only the close button until ItemBarCreate calls SetParts.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.RIGHT, this.gameObject);

		// Submitting on the close button passes focus to the manager's BuyDetailMenu.
		m_FocusCom.onSubmitKeyAction = (GameObject obj) => {
			if (obj != null) {
				string name = obj.name;
				// 個別動作設定。
				if (name == GameObjectID.CLOSE_BUTTON_NAME) {
                    m_Mane.BuyDetailMenu.FocusReq();
                }
			}
		};


		m_FocusCom.OnCursorMoveAction = (GameObject obj) => {
			if (obj != null) {
				string name = obj.name;
				if (name == ShopItemBar.NO_MAIN_COMPONENT_NAME) {
					// カーソルが移ったのでフォーカスイベント実行
					obj.SendMessage("UIFocus");
				}
			}
		};
	}

	/// <summary>
	/// 現在のフォーカス可能なオブジェクトのリストを返す
	/// </summary>
	/// <returns>The focus object list.</returns>
	private List<GameObject> GetFocusObjList() {
		List<GameObject> goList = new List<GameObject>();
		foreach (ShopItemBar b in m_BarList) {
			goList.Add(b.gameObject);
		}
        // スクロールバー末尾で止まらずに戻りボタンへ行けるようにする。
        goList.Add(m_CloseLabel.transform.parent.gameObject);
        return goList;
	}

	public void FocusReq() {
		// Called at the end of Boot so that this panel's focus component becomes the active one.
		UIFocusManager.RequestFocus(m_FocusCom);
	}
}
