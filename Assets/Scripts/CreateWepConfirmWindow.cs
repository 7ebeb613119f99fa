/*
 * Shows a confirmation panel for changing a weapon's type, then runs the change on the server.
 * Init stores the original weapon and the chosen type item and builds two material bars: the
 * original weapon, and the change material with its required count. The right side shows the first
 * bar's details, and the left side shows the selected type item plus a cost and the player's
 * money. OK asks yes/no, calls ChangeUnevenTypeStart, and then shows a result or error window.
 * Init must follow Awake, because Awake creates the bar list and focus component that Init uses.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CreateWepConfirmWindow : UiPanelControl
{
	/////////////////////////////
	private const string SELECT_METHOD_NAME = "ClickBar";
	/// <summary>
	/// Passed to every material bar's SetInfo.
	/// </summary>
	const float WINDOW_HALF_SIZE = 150; // ウィンドウのサイズの半分サイズ

	/// <summary>
	/// Set by the first accepted click and cleared each frame in Update, so at most one button
	/// press is handled per frame.
	/// </summary>
	private bool m_isClick = false;                  ///< 連続クリック用
	[SerializeField]
	private UILabel m_LeftTitleLabel = null;                ///< タイトル左Label
	[SerializeField]
    private UILabel m_RightTitleLabel = null;               ///< タイトル右Label
	[SerializeField]
	private DispItemBarBase m_LeftDispBar = null;				///< アイテム表示バー左
	[SerializeField]
	private DispItemBarBase m_RightDispBar = null;			///< アイテム表示バー右
	[SerializeField]
    private ScrollBarPanel m_ScrollBarPanel = null;           ///< スクロールバーパネル
	
	/// <summary>
	/// Assigned in Init and read by CreateBar, SetLeftInfo and ClickOK; calling Init with null
	/// throws on first access.
	/// </summary>
	private InventoryListResponsePacket.Bag m_SelectOrgItem;     ///< 選んだ大元の装備
	private InventoryListResponsePacket.Bag m_SelectTypeItem;    ///< 選んだ換装アイテム
    [SerializeField]
    private UILabel m_CostLabel = null;                 ///< 料金Label
    [SerializeField]
    private UILabel m_CostValLabel = null;              ///< 料金Value Label
	[SerializeField]
	private UILabel m_OKLabel = null;                   ///< OK Label
	[SerializeField]
	private UILabel m_CancelLabel = null;                   ///< CANCEL Label

    private const float COST_DIVISION_INDEX = 2.0f;     ///< 料金算出時の値
    /// <summary>
    /// Bars in creation order: index 0 is the original weapon bar, index 1 the change-material bar.
    /// </summary>
    private List<CreateMaterialBar> m_MatBarList = null;///< バーリストリスト
	[SerializeField]
	private ItemDescPanel	m_ItemDescPanel = null;		///< アイテム説明
	[SerializeField]
	private UIDraggablePanel	m_ParentPanel = null;		///< 親Panel

	[SerializeField]
	private UILabel             m_playerMoneyTextLabel = null;  //所持金
	[SerializeField]
	private UILabel             m_playerMoneyLabel = null;  //所持金
	[SerializeField]
	private UILabel             m_playerMoneyUnitLabel = null;  //所持金単位

	/// <summary>
	/// False while the ClickOK coroutine runs, so the back key cannot cancel the panel during
	/// dialogs or the server call.
	/// </summary>
	private bool m_isBackKey = true; ///< バックキーが有効かどうか

	/// フォーカス管理
	private UIFocusableComponent m_FocusCom = null;

    /// <summary>
    /// 生成
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.STAL_119);	//タイトル左
        m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.STAL_122);    //タイトル右
        // Must exist before Init, since CreateBar clears it and GetFocusObjList iterates it.
        m_MatBarList = new List<CreateMaterialBar>();//バーリストリストを生成
		m_isClick = false;//クリック初期化
		m_isBackKey = true; // 初期化
		m_OKLabel.text = StringTable.GetStringTable(StringTable.TableData.STAL_120);
		m_CancelLabel.text = StringTable.GetStringTable(StringTable.TableData.STAL_121);
		m_CostLabel.text = StringTable.GetStringTable(StringTable.TableData.STAL_115);		//料金
		m_playerMoneyTextLabel.text = StringTable.GetStringTable(StringTable.TableData.STAT_196);  //所持金

		//フォーカス管理
		SetFocus();
	}


	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		m_isClick = false;//クリック初期化
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="orgItem">大元の武器</param>
	/// <param name="selectTypeItem">選んだ換装可能なアイテム</param>
	public void Init(InventoryListResponsePacket.Bag orgItem, InventoryListResponsePacket.Bag selectTypeItem)
	{
		m_isBackKey = true; // 初期化
		m_SelectOrgItem = orgItem;
		m_SelectTypeItem = selectTypeItem;
        CreateBar();
		// Runs after CreateBar so the new bars are included as focus targets.
		m_FocusCom.SetParts(GetFocusObjList(), true) ;
	}

	/// <summary>
	/// 子ウィンドウのクリック時にCallされる
	/// </summary> 
	/// <param name='component'>
	/// Button Object
	/// </param>
	public override void OnChildClick(GameObject component)
	{
		if (m_isClick == false)
		{
			// Clicks are ignored entirely while a connecting dialog instance exists.
			if (ConnectingDialogBase.Inst == null)
			{
				// Any button name, even one not handled below, uses up the click for this frame.
				m_isClick = true;
				string btnName = component.name;

				if (btnName == "InputCancel")//CANCELボタン押下
				{
					ClickCancel();
				}
				else if (btnName == "InputOk")// OKボタン押下
				{
					StartCoroutine(ClickOK());
				}
			}
		}
	}

	/// <summary>
	/// バックキー処理
	/// </summary>
	public override void OnBackKey()
	{
		if (m_isBackKey) {
			ClickCancel ();
		}
	}

	/// <summary>
	/// OKボタン押下判定
	/// </summary>
	private System.Collections.IEnumerator ClickOK()
	{
		// Cleared before the yes/no window opens and restored at the end for every branch,
		// including the success path.
		m_isBackKey = false;
		bool isYes = false;

		YesNoWindow yesno = YesNoWindow.Create();//YesNoウィンドウを作成
		yesno.SetModal();//モーダルにセットする
		yesno.SetButtonText(StringTable.GetStringTable(StringTable.TableData.STATIC_TEXT_YES), StringTable.GetStringTable(StringTable.TableData.STATIC_TEXT_NO));
		yesno.SetText(StringTable.GetStringTable(StringTable.TableData.STAL_119), StringTable.GetStringTable(StringTable.TableData.STAL_128));

		// The yes/no window deactivates itself when answered; the coroutine polls once per frame
		// until then.
		while (yesno.gameObject.activeSelf)//YesNo押下されてなかったら通過しない
		{
			yield return null;
		}
		isYes = yesno.m_result;

		//開いてるウィンドウを消す
		Destroy(yesno.gameObject);

		if (isYes == true)
		{
			//換装実行
			ServerApiResult res = ServerApiResult.Error;
			CommonUtilBase.CreateConnectDialog();
			// Sends the original item's unique number together with the type item's uneven_reduce
			// value cast to UnevenType.
			yield return CommonApi.ChangeUnevenTypeStart((result) => { res = result; }, m_SelectOrgItem.itemUniqueNo, (UnevenType)m_SelectTypeItem.uneven_reduce);
			CommonUtilBase.DeleteConnectDialog();

			if (res == ServerApiResult.Success)
			{
				// The result window's name and parameters come from the left bar, which
				// SetLeftInfo filled from the type item.
				ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_SelectTypeItem.itemNo);
				ItemInfoWeaponResponsePacket wep = CreateWindowManager.m_inst.GetWeaponUniqueInfo(m_SelectTypeItem.itemUniqueNo);

				//結果ウィンドウ
				StStallReturnItemWindow confirmWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.USER_INTERFACE_PATH + GameConstants.STB0302_PATH).GetComponent<StStallReturnItemWindow>();
				confirmWindow.SetModal();
				confirmWindow.SetText(StringTable.GetStringTable(StringTable.TableData.STAL_131),
									  string.Format(StringTable.GetStringTable(StringTable.TableData.STAL_132), m_LeftDispBar.NameLabel.text),
									  m_LeftDispBar.NameLabel.text,
									  1,
									  m_LeftDispBar.IconSprite.spriteName,
									  ele, 0); //タイトル、内容、アイテム名、モード、アイコン名

				#region 共通初期化
				//装備アイテム詳細
				confirmWindow.SetItemInfo(m_SelectOrgItem, wep, ele, m_LeftDispBar.ParamLabel.text);
				#endregion

				while (confirmWindow.gameObject.activeSelf)
				{//閉じるまで待つ
					yield return null;
				}

				Destroy(confirmWindow.gameObject);

				//成功した場合はそもそも閉じる
				GameSystem.inst.StartCoroutine(CreateWepTypeManager.inst.Close());
			}
			else
			{//エラー表示
				string errText;
				// MoneyShortage and ItemShortage get specific messages; every other non-success
				// result shares the generic text, which is also the window title.
				if (res == ServerApiResult.MoneyShortage)
				{
					errText = StringTable.GetStringTable(StringTable.TableData.STAL_118);
				}
				else if (res == ServerApiResult.ItemShortage)
				{
					errText = StringTable.GetStringTable(StringTable.TableData.ST_ERROR_NOT_ENOUGH_ITEM);
				}
				else
				{
					errText = StringTable.GetStringTable(StringTable.TableData.STAL_117);
				}

				OKWindow okWindow = OKWindow.Create();
				okWindow.SetModal();
				okWindow.SetText(StringTable.GetStringTable(StringTable.TableData.STAL_117), errText);
				okWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData.STATIC_TEXT_OK));

				while (okWindow.gameObject.activeSelf)
				{
					yield return null;
				}

				DestroyImmediate(okWindow.gameObject);
			}
		}

		m_isBackKey = true;
	}

	/// <summary>
	/// CANCELボタン押下時に呼び出される
	/// </summary>
	private void ClickCancel()
	{
        // A default bag with false tells the manager to leave this confirmation without a
        // selection.
        CreateWepTypeManager.inst.ChangeTypeSelect(default(InventoryListResponsePacket.Bag), false);
    }


	/// <summary>
	/// ボタン選択時に呼び出される
	/// </summary>
	private void ClickBar(int in_no)
	{
		//もし現在選んでいるもの以外なら色を変え右側作成
		CreateMaterialBar matBar;
		// Every bar updates its background against in_no, so only the match is highlighted; if no
		// bar matches, the right side is left unchanged.
		foreach (CreateMaterialBar bar in m_MatBarList)
		{
            matBar = bar;
			matBar.BackColorCheck(in_no);
			if (matBar.MyNo == in_no)
			{
				//右側作成
				SetRightInfo(matBar);
			}
		}
	}

	
	/// <summary>
	/// バー作成
	/// </summary>
    private void CreateBar()
    {
        ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_SelectOrgItem.itemNo);
        // Old bar objects and the list are cleared first, so repeated Init calls don't stack bars.
        m_ScrollBarPanel.AllBarDestroy();//バーリストリストを消す
        m_MatBarList.Clear();

		//左側のグレー使った素材
		CreateMaterialBar(ele, 1, m_SelectOrgItem);//バー作成

		//使われる素材に加える
		ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(GlobalResources.GLOBAL_RESOURCES.wepTypeData.changeItemNo);
		// A synthetic bag holding only an item number and a count, used to display the material
		// the change consumes.
		InventoryListResponsePacket.Bag typeBag = new InventoryListResponsePacket.Bag();
        typeBag.itemNo = GlobalResources.GLOBAL_RESOURCES.wepTypeData.changeItemNo;
        typeBag.itemCount = GlobalResources.GLOBAL_RESOURCES.wepTypeData.changecost;

        CreateMaterialBar(ele, 2, typeBag);//バー作成

		m_ScrollBarPanel.ScrollReset(false);
		foreach (CreateMaterialBar bar in m_MatBarList)
        {
            // Highlights the first bar, the original weapon, as the initial selection.
            bar.BackColorCheck(m_MatBarList[0].MyNo);
        }

        // Requires at least one bar; if the first prefab failed to instantiate, the empty list
        // makes this indexing throw.
        SetRightInfo(m_MatBarList[0]);

        //左側作成のも呼んで完了
        SetLeftInfo();
    }


    /// <summary>
    /// 左側情報設定
    /// </summary>
    private void SetLeftInfo()
	{
        //グレー使われる武器の情報
        ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_SelectOrgItem.itemNo);

        // Weapon data is looked up for the type item, while the icon and cost use the original
        // item's element.
        var wep = CreateWindowManager.m_inst.GetWeaponUniqueInfo(m_SelectTypeItem.itemUniqueNo);

		CommonUtil.GetWeaponUniqueInfo(m_SelectTypeItem, wep, (info) => {
			m_LeftDispBar.NameLabel.text = info.name;		//換装先

			m_LeftDispBar.ElementIconPath = info.ElementIconPath;
            CommonUtil.WepTypeParamCalc(m_SelectTypeItem, wep, (paramStr) => {
                m_LeftDispBar.ParamLabel.text = paramStr;   //換装先性能
            });
			//スロット情報
			m_LeftDispBar.CommonParts.SetInfoEx(m_SelectOrgItem, wep.slot_cap, wep.slot_cnt, wep.slot_item_no);
			m_LeftDispBar.SetItemIcon(ele);	//アイコン名
        }, true);


        //料金設定
        int itemCost = Mathf.FloorToInt(ele.cost / COST_DIVISION_INDEX);
        m_CostValLabel.text = CommonUtil.GetTextOfMoneyAmount(itemCost, false);

        int playerMoney = SceneManager.fieldPlayerManager.GetMyPlayer().GetComponent<PlayerController>().playerStatus.money;
        m_playerMoneyLabel.text = CommonUtil.GetTextOfMoneyAmount(playerMoney, false);
        m_playerMoneyUnitLabel.text = StringTable.GetStringTable(StringTable.TableData.STATIC_TEXT_MONEY_UNIT);
        // Both money labels turn red only when money is strictly below the cost; an equal amount
        // stays uncoloured.
        if(playerMoney < itemCost)
        {
            m_playerMoneyLabel.text = "[FF0000]" + CommonUtil.GetTextOfMoneyAmount(playerMoney, false);
            m_playerMoneyUnitLabel.text = "[FF0000]" + StringTable.GetStringTable(StringTable.TableData.STATIC_TEXT_MONEY_UNIT) + "[-]";
        }
    }

    /// <summary>
    /// 右側情報設定
    /// </summary>
    /// <param name="bar">バー</param>
    private void SetRightInfo(CreateMaterialBar bar)
	{
		//グレー使われる武器の情報
		ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(bar.BagItem.itemNo);
		m_RightDispBar.SetItemIcon(ele);

		// Description data arrives through a coroutine callback, so these labels update once it
		// completes, not immediately.
		StartCoroutine(ItemDescription.SetDescription(bar.BagItem, 0, (descInfo) => {
			m_RightDispBar.NameLabel.text = descInfo.name;
			m_RightDispBar.ParamLabel.text = descInfo.param;
			// Cleared because a count is not shown in the detail area.
			m_RightDispBar.ItemCountLabel.text = string.Empty;
			m_RightDispBar.ElementIconPath = descInfo.attIconName;
			m_RightDispBar.CommonParts.SetDescription(descInfo);

			m_ItemDescPanel.DescText = descInfo.desc;

		}));
	}

	/// <summary>
	/// バー作成処理
	/// </summary>
	/// <param name="ele">アイテムエレメント</param>
	/// <param name="index">インデックス</param>
	/// <param name="item">アイテム</param>
	private void CreateMaterialBar(ItemElement ele,int index, InventoryListResponsePacket.Bag item)
    {
		ItemInfoWeaponResponsePacket effect = null;
		CommonUtilBase.WeaponUniqueInfos uniqueInfo = default(CommonUtilBase.WeaponUniqueInfos);

		//武器なら固有情報を取得
		if (ele.itemKind == 2)
		{
			effect = CreateWindowManager.m_inst.GetWeaponUniqueInfo(item.itemUniqueNo);
			CommonUtil.GetWeaponUniqueInfo(item, effect, (info) => { uniqueInfo = info; }, true);
		}

        GameObject objBar = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.USER_INTERFACE_PATH + GameConstants.CRM0101_PATH, true);
        if(objBar != null)
        {// Prefabから生成できた

            // Lets dragging a bar scroll the parent draggable panel.
            UIDragPanelContents uDC = objBar.AddComponent<UIDragPanelContents>();
            uDC.draggablePanel = m_ParentPanel;

            CreateMaterialBar crBar = objBar.GetComponent<CreateMaterialBar>();

			// ClickBar has no direct caller here; the bar receives the method name as a string, so
			// renaming ClickBar breaks bar selection.
			crBar.SetInfo(this.gameObject, "ClickBar", ele, index, CreateWindowManager.m_inst.GetPossessionNum(ele.itemNo),
                WINDOW_HALF_SIZE,
				uniqueInfo.unlimitLvCharaName != string.Empty, item);//バーセット

			//武器なら
			if (ele.itemKind == 2)
			{
				// Packs the bag and fetched weapon effect for the bar's weapon display.
				CreateMaterialSelectWindow.WeaponItemInfo k = new CreateMaterialSelectWindow.WeaponItemInfo();
				k.bag = item;
				k.effect = effect;
				crBar.SetWeaponInfo(k, ele, item,false);
			}

			m_MatBarList.Add(crBar);

            // Bars are added to the scroll panel in the same order as the list.
            m_ScrollBarPanel.AddBar(objBar, null);//スクロールバー追加

			// Toggling the object off and on reruns its OnDisable and OnEnable handlers after
			// setup.
			objBar.SetActive(false);
			objBar.SetActive(true);//表示する
		}
    }


	/// <summary>
	/// フォーカス管理
	/// </summary>
	private void SetFocus()
	{
		// Navigation is by direction keys only, over the list built below.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus (GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.DirectionKeyOnly, this.gameObject);
		// The cancel key moves focus to the Cancel button instead of cancelling, so a second
		// confirm is needed.
		m_FocusCom.onCancelKeyAction = () => { m_FocusCom.SelectObject(m_CancelLabel.transform.parent.gameObject, false); };
	}

	/// <summary>
	/// Order is bars, description panel objects, then OK and Cancel; the buttons are the labels'
	/// parent objects.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> objList = new List<GameObject>();

		foreach (CreateMaterialBar materialBar in m_MatBarList)
		{
			objList.Add (materialBar.gameObject);
		}

		objList.AddRange (m_ItemDescPanel.GetFocusObjList ());
		objList.Add (m_OKLabel.transform.parent.gameObject);
		objList.Add (m_CancelLabel.transform.parent.gameObject);

		return objList;
	}
}
