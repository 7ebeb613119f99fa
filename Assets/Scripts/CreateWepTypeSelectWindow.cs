/*
 * Builds the window for changing a weapon's type. It lists each type the weapon can switch to,
 * shows the selected one's details and whether enough change material is owned, and sends the
 * original and chosen items on for confirmation. Awake sets the labels and builds two focus
 * groups; Init must then run with isUpdate true at least once, because it stores the item and
 * builds the bars. Selecting a bar (first bar by default, or ClickBar) refreshes the right-hand
 * panel and recomputes m_isLowCostItem. ClickOK reads that flag to either block with an error
 * dialog or hand the chosen bar's item to CreateWepTypeManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ウェポンタイプ選択ウィンドウ
/// </summary>
public class CreateWepTypeSelectWindow : UiPanelControl
{
    //ラベル
    [SerializeField]
    private UILabel m_LeftTitleLabel = null;
    [SerializeField]
    private UILabel m_RightTitleLabel = null;
    [SerializeField]
    private UILabel m_LeftMsgLabel = null;
    [SerializeField]
    private UILabel m_BackButtonLabel = null;
    [SerializeField]
    private UILabel m_OKButtonLabel = null;
    [SerializeField]
    private UILabel m_CostLabel = null;
    [SerializeField]
    private UILabel m_CostValLabel = null;
    [SerializeField]
    private UILabel m_NeedMatLabel = null;
    [SerializeField]
    private UILabel m_HaveCountLabel = null;

    [SerializeField]
    private ScrollBarPanel m_ScrollBarPanel = null;
    [SerializeField]
    private UIDraggablePanel m_ParentPanel = null;
    [SerializeField]
    private MatDispPanel m_MatDispPanel = null;
    [SerializeField]
    private DispItemBarBase m_DispBar = null;

    [SerializeField]
    private UILabel m_playerMoneyTextLabel = null;
    [SerializeField]
    private UILabel m_playerMoneyLabel = null;
    [SerializeField]
    private UILabel m_playerMoneyUnitLabel = null;

    //リスト
    private List<CreateMaterialBar> m_MatBarList = null;
    /// <summary>
    /// A type value that is never offered as a bar, alongside the item's own current type.
    /// </summary>
    private const int TYPE_WEAK = 1;
    /// <summary>
    /// Passed to each bar together with this GameObject so the bar can call back into ClickBar by
    /// name; ClickBar has no direct caller in this class.
    /// </summary>
    private const string SELECT_METHOD_NAME = "ClickBar";
    private CreateMaterialBar m_SelBar;
    /// <summary>
    /// Holds the selected type value (uneven_reduce), which is one less than the matching bar's
    /// MyNo; ClickOK converts back with +1 to find the bar.
    /// </summary>
    private int m_SelType;
    private const float WINDOW_HALF_SIZE = 150.0f;

    /// <summary>
    /// Divides the item's base cost to get the change fee, e.g. cost 1001 / 2 = 500.5, floored to
    /// 500 in Init.
    /// </summary>
    private readonly float COST_DIVISION_INDEX = 2.0f;

    //金額
    private bool m_isLowCostItem;

    private InventoryListResponsePacket.Bag m_SelItem;

    private UIFocusableComponent m_FocusCom;
    private UIFocusableComponent m_RightFocusCom;

    //=========================================================================
    /// <summary>
    /// 初期処理
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_MatBarList = new List<CreateMaterialBar>();

        //ラベル設定
        m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.WEAPON_CREATE);
        m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WEAPON_CREATE_OK);

        m_LeftMsgLabel.text = StringTable.GetStringTable(StringTable.TableData.WEP_TYPE_MSG);
        m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BACK_BTN);
        m_NeedMatLabel.text = StringTable.GetStringTable(StringTable.TableData.CHANGE_MAT);
        m_CostLabel.text = StringTable.GetStringTable(StringTable.TableData.CREATE_COST);
        m_HaveCountLabel.text = StringTable.GetStringTable(StringTable.TableData.HAVE_NUM);

        m_playerMoneyTextLabel.text = StringTable.GetStringTable(StringTable.TableData.PLAYER_MONEY);

        // Runs before Init has built any bars, so the left focus group starts with only the Back
        // button; Init adds the bars later through SetParts.
        SetFocus();
    }

    //=========================================================================
    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(InventoryListResponsePacket.Bag item,bool isUpdate)
    {
        // With isUpdate false the stored item and bars are kept, and only the fee and money labels
        // below are recomputed. This relies on an earlier call having set m_SelItem.
        if (isUpdate)
        {
            m_SelItem = item;
            //バー作成
            CreateBar();

            List<GameObject> lfWindowObjList = GetFocusObjList();
            // The bars were just recreated, so the left focus group's object list has to be
            // replaced to match them.
            m_FocusCom.SetParts(lfWindowObjList , true);
        }

        int playerMoney = 0;

        ItemElement costItemElem = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_SelItem.itemNo);
        int changeCost = Mathf.FloorToInt(costItemElem.cost / COST_DIVISION_INDEX);

        m_CostValLabel.text = CommonUtil.GetTextOfMoneyAmount(changeCost);

        var player = SceneManager.fieldPlayerManager.GetMyPlayer().GetComponent<PlayerController>();
        playerMoney = player.playerStatus.money;

        // This comparison only chooses how the money labels read; it does not set m_isLowCostItem
        // and does not block the OK button.
        if(playerMoney >= changeCost)
        {
            m_playerMoneyLabel.text = CommonUtil.GetTextOfMoneyAmount(playerMoney);
            m_playerMoneyUnitLabel.text = StringTable.GetStringTable(StringTable.TableData.GOLD_EQUIP);
        }
        else
        {
            m_playerMoneyLabel.text = StringTable.GetStringTable(StringTable.TableData.GOLD_NOT_HAVE) + CommonUtil.GetTextOfMoneyAmount(playerMoney);
            m_playerMoneyUnitLabel.text = StringTable.GetStringTable(StringTable.TableData.GOLD_NOT_EQUIP);
        }

    }
    
    /// <summary>
    /// バー作成
    /// </summary>
    private void CreateBar()
    {
        m_ScrollBarPanel.AllBarDestroy();
        m_MatBarList.Clear();

        // cnt runs 1 to 4, giving type values 0 to 3 (cnt - 1). Each bar receives cnt as its
        // number, so bar number = type + 1.
        for (int cnt = 1; cnt < 5; cnt++)
        {
            //現在のタイプは除外
            if (m_SelItem.uneven_reduce == cnt - 1)
            {
                continue;
            }

            // Example: for an item whose current type is 0, types 0 and 1 are skipped and bars
            // numbered 3 and 4 (types 2 and 3) are created.
            if (cnt - 1 == TYPE_WEAK)
            {
                continue;
            }

            InventoryListResponsePacket.Bag item = m_SelItem;
            item.uneven_reduce = cnt - 1;
            ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
            CreateMaterialBar(ele, cnt, item);
        }

        //背景色チェック
        foreach (CreateMaterialBar bar in m_MatBarList)
        {
            // Passing the first bar's number to every bar marks the first bar as selected,
            // matching m_SelBar below.
            bar.BackColorCheck(m_MatBarList[0].MyNo);
        }

        // Indexing [0] requires that at least one bar was created; CreateMaterialBar can return
        // without adding one when the UI object fails to load.
        m_SelBar = m_MatBarList[0];
        m_SelType = m_MatBarList[0].MyNo - 1;
        SetDispInfo(m_SelBar.BagItem);

        m_ScrollBarPanel.ScrollReset(false);
    }

    /// <summary>
    /// 子オブジェクトクリック通知
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        string strObjName = component.name;
        if (strObjName != null)
        {
            switch (strObjName)
            {
                case "OK":
                    // Run as a coroutine because the shortage path waits for the player to close a
                    // modal dialog.
                    StartCoroutine(ClickOK());
                    break;

                case "Back":
                    CreateWepTypeManager.inst.ChangeWepSelect();
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 端末の戻るボタン
    /// </summary>
    public override void OnBackKey()
    {
        CreateWepTypeManager.inst.ChangeWepSelect();
    }

    /// <summary>
    /// ОKボタン
    /// </summary>
    /// <returns></returns>
    private IEnumerator ClickOK()
    {
        if (m_isLowCostItem)
        {
            var lfWindow = OKWindow.Create();
            lfWindow.SetText(StringTable.GetStringTable(StringTable.TableData.WEP_ERROR), StringTable.GetStringTable(StringTable.TableData.WEP_NOT_ENOUGH_2));
            lfWindow.SetModal();

            // Polls each frame until the dialog hides itself, then destroys it; the coroutine ends
            // without confirming anything.
            while (lfWindow.gameObject.activeSelf)
            {
                yield return null;
            }
            Destroy(lfWindow.gameObject);

            yield break;
        }

        InventoryListResponsePacket.Bag selItem = new InventoryListResponsePacket.Bag();

        foreach (CreateMaterialBar bar in m_MatBarList)
        {
            // If no bar matches the selected type, selItem stays the newly constructed Bag and is
            // passed on as it is.
            if (bar.MyNo == m_SelType + 1)
            {
                selItem = bar.BagItem;
            }
        }        

        CreateWepTypeManager.inst.ChangeConfirm(m_SelItem, selItem);
    }

    /// <summary>
    /// 種類バー生成
    /// </summary>
    /// <param name="ele"></param>
    /// <param name="index"></param>
    private void CreateMaterialBar(ItemElement ele, int index, InventoryListResponsePacket.Bag item)
    {
        GameObject barObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameFlowConstants.BAR_CREATE_MATERIAL, true);
        if (barObject == null)
        {
            return;
        }

        CreateMaterialBar bar = barObject.GetComponent<CreateMaterialBar>();
        // The bar is added to the list before it is configured, so it is already counted in focus
        // lists and selection loops.
        m_MatBarList.Add(bar);

        // Lets dragging on the bar scroll the parent draggable panel.
        UIDragPanelContents dcontents = barObject.AddComponent<UIDragPanelContents>();
        dcontents.draggablePanel = m_ParentPanel;

        CommonUtilBase.WeaponUniqueInfos info = new CommonUtilBase.WeaponUniqueInfos();
        ItemInfoWeaponResponsePacket wepPacket = CreateWindowManager.m_inst.GetWeaponUniqueInfo(item.itemUniqueNo);

        // info is read in SetInfo right after this call, so the unlimited-level flag reflects the
        // callback only if it has already run by then.
        CommonUtil.GetWeaponUniqueInfo(item, wepPacket, (uniqueInfo) => info = uniqueInfo, true);

        var m_selBar = new CreateMaterialSelectWindow.WeaponItemInfo();

        m_selBar.bag = item;
        m_selBar.effect = wepPacket;
        bar.SetInfo(gameObject, SELECT_METHOD_NAME, ele, index, item.itemCount, WINDOW_HALF_SIZE, info.unlimitLvCharaName != string.Empty, item);
        bar.SetWeaponInfo(m_selBar,ele,item,true);

        m_ScrollBarPanel.AddBar(barObject, null);
        // Turning the object off and back on makes Unity run its OnDisable and OnEnable again
        // after it has been added to the scroll panel.
        barObject.SetActive(false);
        barObject.SetActive(true);
    }

    /// <summary>
    /// バークリック
    /// </summary>
    private void ClickBar(int in_no)
    {
        // in_no is the bar number (type + 1), so it is converted back to a type value here.
        m_SelType = in_no - 1;

        foreach (CreateMaterialBar bar in m_MatBarList)
        {
            // Every bar gets the clicked number so each one can set its own selected or unselected
            // background color.
            bar.BackColorCheck(in_no);

            if (bar.MyNo == m_SelType + 1)
            {
                InventoryListResponsePacket.Bag item = bar.BagItem;
                //詳細更新
                SetDispInfo(item);
            }
        }
    }
    
    /// <summary>
    /// 詳細表示更新
    /// </summary>
    private void SetDispInfo(InventoryListResponsePacket.Bag item)
    {
        ItemElement getItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
        ItemInfoWeaponResponsePacket wepPacket = CreateWindowManager.m_inst.GetWeaponUniqueInfo(item.itemUniqueNo);

        // The right-hand title, name, element icon, parameter text and slot parts are filled
        // inside the callback. They are only written once it is invoked.
        CommonUtil.GetWeaponUniqueInfo(item, wepPacket, (uniqueInfo) =>
        {
            m_RightTitleLabel.text = uniqueInfo.nameWithType;
            m_DispBar.NameLabel.text = uniqueInfo.name;
            m_DispBar.ElementIconPath = uniqueInfo.ElementIconPath;
            CommonUtil.WepTypeParamCalc(item, wepPacket, (paramText) => m_DispBar.ParamLabel.text = paramText);
            m_DispBar.CommonParts.SetInfoEx(item, wepPacket.slot_cap, wepPacket.slot_cnt, wepPacket.slot_item_no);

        }, true);

        m_DispBar.SetItemIcon(getItem);

        // The material count check uses the global change-item number and change cost, so it gives
        // the same result whichever bar is selected.
        int possNum = CreateWindowManager.m_inst.GetPossessionNum(GlobalResources.GLOBAL_RESOURCES.wepTypeData.changeItemNo);

        ItemElement countItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(GlobalResources.GLOBAL_RESOURCES.wepTypeData.changeItemNo);

        // Example: owning 2 when changecost is 3 shows the count in red, builds the shortage
        // message and sets m_isLowCostItem, which makes OK show the error dialog. Owning 3 or more
        // shows it in green and clears the flag.
        if (possNum < GlobalResources.GLOBAL_RESOURCES.wepTypeData.changecost)
        {
            // The [RRGGBB] ... [-] tags are NGUI color markup that colors only the enclosed count.
            m_MatDispPanel.CountLabel.text = "[FF0000]" + possNum.ToString() + "[-]";
            m_MatDispPanel.DescText = StringTable.GetStringTable(StringTable.TableData.IS_INSUFFICIENT_0)
                + countItem.jpName + StringTable.GetStringTable(StringTable.TableData.IS_INSUFFICIENT_1)
                + GlobalResources.GLOBAL_RESOURCES.wepTypeData.changecost + StringTable.GetStringTable(StringTable.TableData.IS_INSUFFICIENT_2);

            m_isLowCostItem = true;
        }
        else
        {
            m_MatDispPanel.CountLabel.text = "[00FF7F]" + possNum.ToString() + "[-]";
            m_MatDispPanel.DescText = StringTable.GetStringTable(StringTable.TableData.IS_NOT_INSUFFICIENT_0)
                + countItem.jpName + StringTable.GetStringTable(StringTable.TableData.IS_NOT_INSUFFICIENT_1)
                + GlobalResources.GLOBAL_RESOURCES.wepTypeData.changecost + StringTable.GetStringTable(StringTable.TableData.IS_NOT_INSUFFICIENT_2);

            m_isLowCostItem = false;
        }
    }

    //=========================================================================
    /// <summary>
    /// フォーカス設定
    /// </summary>
    private void SetFocus()
    {
        // フォーカスコンポーネント
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(
            GetFocusObjList().ToArray() , UIFocusableComponent.OperationMode.LOOP, gameObject);
        // Submitting on any object other than "Back" hands input to the right-hand focus group.
        m_FocusCom.onSubmitKeyAction =
            (GameObject focusedObject) =>
            {
                if (focusedObject != null)
                {
                    string lstrObjName = focusedObject.name;
                    // Submitting on a bar passes input to the right-hand group (material panel and
                    // OK). Submitting on Back does not, so the Back button's own click handling
                    // applies.
                    if (lstrObjName != null && lstrObjName != "Back")
                    {
                        m_RightFocusCom.enabled = true;
                    }
                }
            };

        m_RightFocusCom = UIFocusableComponent.CreateAndSetFocus(
            GetRightFocusObjList().ToArray() , UIFocusableComponent.OperationMode.LOOP, gameObject);
        // Cancelling on the right side only disables that group, which returns control to the
        // left-hand group.
        m_RightFocusCom.onCancelKeyAction =
            () =>
            {
                m_RightFocusCom.enabled = false;
            };
        // The right-hand group starts disabled and can only become active through a submit in the
        // left-hand group.
        m_RightFocusCom.enabled = false;

        m_FocusCom.onCancelKeyAction =
            () =>
            {
                // Cancel in the left-hand group moves focus to the Back button rather than leaving
                // the window.
                m_FocusCom.SelectObject(m_BackButtonLabel.transform.parent.gameObject, false);
            };
    }

    //=========================================================================
    /// <summary>
    /// フォーカスオブジェクトリスト（左側）取得
    /// </summary>
    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> lst = new List<GameObject>();

        foreach (var bar in m_MatBarList)
        {
            lst.Add(bar.gameObject);
        }
        // The parent of the label is added, as the focusable button object, and it always comes
        // after the bars in the loop order.
        lst.Add(m_BackButtonLabel.transform.parent.gameObject);

        return lst;
    }

    /// <summary>
    /// フォーカスオブジェクトリスト（右側）取得
    /// </summary>
    private List<GameObject> GetRightFocusObjList()
    {
        List<GameObject> lst = new List<GameObject>();

        lst.AddRange(m_MatDispPanel.GetFocusObjList());
        // OK is appended after the material panel's own focus objects, making it the last stop
        // before the group loops back.
        lst.Add(m_OKButtonLabel.transform.parent.gameObject);

        return lst;
    }
}
