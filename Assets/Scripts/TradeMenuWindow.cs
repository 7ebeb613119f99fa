/*
 * A Unity UI panel for trading: it switches between two trade panes, loads the player's
 * equipped-item details and guild trade-merchant values when it opens, and offers static
 * coroutines for trade listings and the commission rate. Awake fills the labels from the string
 * table, hides the avatar preview and builds keyboard focus. Start then runs its setup coroutines
 * in a fixed order behind a connecting dialog. Clicks pass through OnChildClick, which drops them
 * while a pane is busy, and OnClickTask handles one button at a time. OnDestroy clears the shared
 * static guild values and reports back through the callback given to Create.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TradeMenuWindow : UiPanelControl
{
    #region Serialize
    [SerializeField] private UILabel TitleLabel;
    [SerializeField] private UILabel TransmissionButtonLabel;
    [SerializeField] private UILabel ReceiveButtonLabel;
    [SerializeField] private UILabel CloseButtonLabel;
    [SerializeField] private UILabel CourseButtonLabel;

    [SerializeField] private UISlicedSprite TransmissionButtonBack;
    [SerializeField] private UISlicedSprite ReceiveButtonBack;

    [SerializeField]
    private GameObject CourseButton;

    /// <summary>出品汎用</summary>
    [SerializeField] private GameObject SendWindowObj;
    [SerializeField] private TradeSendStateWindow SendState;
    /// <summary>買取窓用</summary>
    [SerializeField] private GameObject ReceiveWindowObj;
    [SerializeField] private TradeReceiveStateWindow ReceiveState;
    #endregion

    /// <summary>
    /// True from the start of OnClickTask until it finishes, so clicks that arrive during that time
    /// are ignored.
    /// </summary>
    public bool IsPushButton { get { return m_isPushButton; } }

    /// <summary>
    /// Set only by the close button; the back key destroys the window without setting it.
    /// </summary>
    public bool isClose { get { return m_close; } }

    /// <summary>
    /// True while the course page opened from CourseButton is showing; the page's callback clears
    /// it.
    /// </summary>
    public bool isAcShop { get { return m_acShop; } }

    /// <summary>
    /// マスターが交易士ギルドスタイルを利用しているかどうか
    /// </summary>
    public static bool? IsUsingGuildStyleMerchant { get { return m_guild_style_merchant_use; } }
    /// <summary>
    /// The guild effect values start at 0, are filled by the check in Start, and become null once
    /// any instance is destroyed.
    /// </summary>
    public static float? UseGuildStyleEffect1 { get { return m_effect_value1; } }
    public static float? UseGuildStyleEffect2 { get { return m_effect_value2; } }

    /// <summary>
    /// Asks for the Send list, waits for it, then passes the callback the first entry that has a
    /// nonzero owner_player_no and a zero request_display_no, or null. For example, with entries
    /// (owner 0), (owner 5, request 3) and (owner 7, request 0), the third entry is passed.
    /// </summary>
    public static IEnumerator GetApplyingTradeInfo(Action<TradeListResponse.TradeDisplayInfo?> info)
    {
        // Starts as an empty array, so if the list never arrives, or arrives empty or null, the
        // callback gets null.
        TradeListResponse.TradeDisplayInfo[] list = new TradeListResponse.TradeDisplayInfo[0];
        object recv = CommonApi.TradeListStart((TradeListResponse.TradeDisplayInfo[] infos, bool in_exist) =>
        {
            list = infos;
        }, TradeListRequest.ListType.Send, null);

        yield return recv;

        if (list != null && list.Length > 0)
        {
            for (int i = 0; i < list.Length; ++i)
            {
                if (list[i].owner_player_no == 0) { continue; }

                if (list[i].request_display_no == 0)
                {
                    info(list[i]);
                    yield break;
                }
            }
        }

        info(null);
    }

    /// <summary>要請してきた人の情報取得</summary>
    public static IEnumerator GetRequestTradeInfo(Action<TradeListResponse.TradeDisplayInfo?> request, long display_no)
    {
        // Stays null unless an entry's request_display_no equals display_no; the loop doesn't
        // break, so the last match wins.
        TradeListResponse.TradeDisplayInfo? req = null;
        long[] ids = new long[] { display_no };
        object recv = CommonApi.TradeListStart((TradeListResponse.TradeDisplayInfo[] infos, bool e) => 
        {
            for (int i = 0; i < infos.Length; ++i)
            {
                if (display_no == infos[i].request_display_no)
                {
                    req = infos[i];
                }
            }
        }, TradeListRequest.ListType.SelectDisplayNo, ids);

        yield return recv;

        // Called once, after the request finishes, whether or not a match was found.
        request(req);
    }

    /// <summary>
    /// 交易所の手数料率を取得(パーセント)
    /// </summary>
    public static double GetCommissionPer(int price)
    {
        // Gathers every trade_commission constant row; value[1] is used as a price bound and
        // value[2] as the rate for prices at or below it.
        List<ConstElement> price_conv = new List<ConstElement>();
        ConstElement[] elements = GlobalResources.GLOBAL_RESOURCES.constData.elements;
        
        for (int i = 0; i < elements.Length; ++i)
        {
            ConstElement data = elements[i];
            if (data.const_name == "trade_commission")
            {
                price_conv.Add(data);
            }
        }

        // Keys come out in ascending order, so the first bound at or above the price wins; a
        // repeated bound makes Add throw, and a non-numeric value makes int.Parse throw.
        SortedDictionary<int, int> dic = new SortedDictionary<int, int>();
        foreach (ConstElement data in price_conv)
        {
            int min_price = int.Parse(data.value[1]);
            int per = int.Parse(data.value[2]);
            dic.Add(min_price, per);
        }

        // With bounds -1→10, 1000→5 and 10000→8, a price of 500 picks 5 and returns 0.05, while a
        // price of 20000 matches nothing and falls back to the -1 row, returning 0.1.
        int commissionPercent = -1;
        foreach (KeyValuePair<int, int> data in dic)
        {
            if (price <= data.Key)
            {
                commissionPercent = data.Value;
                break;
            }
        }
        if(commissionPercent == -1)
        {
            price_conv.Clear();
            price_conv = null;

            // Throws KeyNotFoundException when no bound fits and there is no -1 row.
            commissionPercent = dic[-1];
            dic = null;
            return Math.Round((commissionPercent / 100.0f), 2, MidpointRounding.AwayFromZero);
        }

        dic.Clear();
        return Math.Round((commissionPercent / 100.0f), 2, MidpointRounding.AwayFromZero);
    }


    /// <summary>
    /// Builds the prefab under the UI root and keeps the callback, which OnDestroy calls with true;
    /// a window made any other way has no callback to call.
    /// </summary>
    public static TradeMenuWindow Create(Action<bool> res)
    {
        GameObject windowObject = CommonApi.CreateUi(GameConstants.UI_ROOT_PATH, "TradeMenuWindow");
        TradeMenuWindow tr = windowObject.GetComponent<TradeMenuWindow>();
        tr.result = res;

        return tr;
    }


    protected override void Awake()
    {
        base.Awake();
        TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_TradeMenu_TitleInfo);
        TransmissionButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_TradeMenu_StateSendInfo);
        ReceiveButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_TradeMenu_StateReciveInfo);
        CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_CloseButton);
        CourseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_MyCourseInfoTabTitle);

        // The stage avatar preview is found by name and hidden while this window is open;
        // OnDestroy shows it again.
        StAvatarPreviewObj = GameObject.Find(StageUIManager.OBJNAME_STAGE_AVATAR_UIPREVIEW);
        if(StAvatarPreviewObj != null)
        {
            StAvatarPreviewObj.SetActive(false);
        }

        // Focus is built here, before any pane is filled; SetTradeMode refreshes it after each
        // switch.
        SetFocus();
        m_isPushButton = false;

        // Shows the course button only when the account's course type is not all and the AC shop
        // is ignored neither by the platform setting nor by the manager.
        CourseButton.SetActive(!MyPageCourseInfo.IsCouseType_All_(AccountInfo.inst.user_course_types) && !AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop && !AcShopManager.ignore_ac_shop);
    }


    /// <summary>
    /// Runs in order: course info, equipped items, the first mode, then the guild merchant check.
    /// The connecting dialog covers all of them and is removed at the end.
    /// </summary>
    private IEnumerator Start()
    {
        CommonUtilBase.CreateConnectDialog();

        if (SendState != null)
        {
            yield return SendState.GetCourseInfo();
        }

        //装備情報
        yield return EquipDataGet();

        // Accounts with a trade-blocked language open on Receive; the same check stops the
        // Transmission button.
        if (GameConstants.CheckAccountTradeBlockLang(StringTable.languageType))
        {
            yield return SetTradeMode(TradeMode.Receive);
        }
        else
        {
            yield return SetTradeMode(TradeMode.Transmission);
        }

        //ギルドの交易商に関するもの
        object recv = CommonApi.GuildStyleUseCheckStart(
            (int _result, int _style_no, float _effect_value1, float _effect_value2) =>
            {
                // Only result code 16 sets the flag to true; any other code sets it to false. The
                // two effect values are stored as they are either way.
                m_guild_style_merchant_use = (_result == 16);
                m_effect_value1 = _effect_value1;
                m_effect_value2 = _effect_value2;
            },
            2
        );
        yield return recv;

        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// 要請と出品のモードを設定する
    /// </summary>
    private IEnumerator SetTradeMode(TradeMode mode)
    {
        // Records the mode, toggles the two window objects, gives the chosen button the highlight
        // colour and the other white, then waits for that mode's state InfoUpdate.
        numMode = mode;
        switch (numMode)
        {
            case TradeMode.Transmission:
                {
                    CommonUtilBase.SetActiveRecursively(SendWindowObj, false);
                    CommonUtilBase.SetActiveRecursively(ReceiveWindowObj, true);
                    ReceiveButtonBack.color = Color.white;
                    TransmissionButtonBack.color = SELECT_COLOR;
                    yield return SendState.InfoUpdate();
                    break;
                }
            case TradeMode.Receive:
                {
                    CommonUtilBase.SetActiveRecursively(ReceiveWindowObj, false);
                    CommonUtilBase.SetActiveRecursively(SendWindowObj, true);
                    TransmissionButtonBack.color = Color.white;
                    ReceiveButtonBack.color = SELECT_COLOR;
                    yield return ReceiveState.InfoUpdate();
                    break;
                }
        }

        // Runs after InfoUpdate so the focus list matches the refreshed panes.
        ResetFocud();
    }


    /// <summary>
    /// A click is dropped while either visible pane is updating its trade bar, or while an earlier
    /// click task is still running.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        if (SendState.gameObject.activeSelf)
        {
            if (SendState.IsTradeBarUpdating)
            {
                return;
            }
        }

        if (ReceiveState.gameObject.activeSelf)
        {
            if (ReceiveState.IsTradeBarUpdating)
            {
                return;
            }
        }

        if (m_isPushButton)
        {
            return;
        }

        // Started on this component, so the task stops if the window is destroyed.
        StartCoroutine(OnClickTask(component));
    }

    /// <summary>
    /// ボタンクリック時の処理を格納する
    /// </summary>
    protected virtual IEnumerator OnClickTask(GameObject component)
    {
        // Set before the first yield, so repeated clicks are dropped until this method finishes.
        m_isPushButton = true;
        String objName = component.name;
        // The break at the end means this loop runs at most once; it only acts as a block that
        // skips everything when the name is null.
        while (objName != null)
        {
            if (objName == "TransmissionButton")
            {
                if (GameConstants.CheckAccountTradeBlockLang(StringTable.languageType))
                {
                    // The window is hidden while the blocked-trade OK dialog is shown and made
                    // active again from that dialog's callback.
                    gameObject.SetActive(false);
                    OkWindowExec.Create((bool res) =>
                    {
                        gameObject.SetActive(true);
                    }, StringTable.GetStringTable(StringTable.TableData.ST_TradeBlockTitle), StringTable.GetStringTable(StringTable.TableData.ST_TradeBlockInfo));
                }
                else
                {
                    yield return SetTradeMode(TradeMode.Transmission);
                }
            }
            else if (objName == "ReceiveButton")
            {
                yield return SetTradeMode(TradeMode.Receive);
            }
            else if (objName == "CourseButton")
            {
                if (!AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop && !AcShopManager.ignore_ac_shop)
                {
                    // Moves the panel 5000 units to the right so it is out of view while the
                    // course page is open, then puts it back afterwards.
                    Vector3 pos = this.transform.position;
                    this.transform.position = new Vector3(pos.x + 5000f, pos.y, pos.z);
                    m_acShop = true;
                    // Started through CommonUtilBase rather than this component, and awaited here.
                    yield return CommonUtilBase.StartCoroutine(ACShopWindowManager.OpenCoursePageWithBilling((bool res) => 
                    {
                        m_acShop = false;
                    }));
                    this.transform.position = pos;
                }
            }
            else if (objName == "ClosedButton")
            {
                // Closing is refused while SendState reports trade content.
                if (!SendState.isTradeContent)
                {
                    m_close = true;
                    UnityEngine.Object.Destroy(gameObject);
                }
            }
            break;
        }

        m_isPushButton = false;
    }

    /// <summary>
    /// Destroys the window without the isTradeContent check or setting isClose; OnDestroy still
    /// runs the cleanup.
    /// </summary>
    public override void OnBackKey()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    /// <summary>OnDestroyが呼ばれたら</summary>
    void OnDestroy()
    {
        // Clears the static guild values, so a later window's IsUsingGuildStyleMerchant stays null
        // until its own check finishes.
        m_isPushButton = false;

        m_equipElementData = null;
        m_guild_style_merchant_use = null;
        m_effect_value1 = null;
        m_effect_value2 = null;

        if (StAvatarPreviewObj != null)
        {
            StAvatarPreviewObj.SetActive(true);
        }

        result(true);
    }

    /// <summary>装備指定されている武器の詳細情報を取得する</summary>
    private IEnumerator EquipDataGet()
    {
        // Empty defaults mean that a missing response leaves zero equip slots instead of a null
        // array.
        long[] equipedArray = new long[0];
        InventoryListResponsePacket.Bag[] inventoryArray = new InventoryListResponsePacket.Bag[0];

        //アイテムリスト
        object inventoryRequest = CommonApi.GetInventoryItemListStart((InventoryListResponsePacket inventory) =>
        {
            inventoryArray = inventory.inBag;
        });
        yield return inventoryRequest;

        //装備リスト
        object recv = NetManager.inst.ExchangePacket(
        (EquipListResponsePacket obj) =>
        {
            equipedArray = obj.inEquipItemList;
        },
        new EquipListRequestPacket());
        yield return recv;

        //初期化
        m_equipElementData = new EquipElementData[equipedArray.Length];

        //装備に必要な情報を収拾
        for (int j = 0; j < m_equipElementData.Length; ++j)
        {
            //装備指定を外されている場合
            if (equipedArray[j] <= 0)
            {
                // An id of zero or less marks an empty slot, so all its fields are cleared.
                m_equipElementData[j].itemInfo = null;
                m_equipElementData[j].uniqueID = 0;
                m_equipElementData[j].equipElement = null;
                continue;
            }

            for (int k = 0; k < inventoryArray.Length; ++k)
            {
                InventoryListResponsePacket.Bag bag = inventoryArray[k];
                if (equipedArray[j] != bag.itemUniqueNo)
                {
                    continue;
                }
                // Item master data is looked up by item number, and its kind decides whether
                // weapon or armour details are fetched.
                m_equipElementData[j].equipElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
                m_equipElementData[j].uniqueID = bag.itemUniqueNo;

                //武器 or 防具で情報を取得する為のアイテム情報を取得する
                if (m_equipElementData[j].equipElement.itemKind == GlobalDefine.ItemKind.WEAPON)
                {
                    // The result is not awaited; its callback stores the packet in this slot's
                    // itemInfo whenever the request finishes.
                    SetWeaponUniqueInfo(bag.itemUniqueNo, j);
                }
                else if (m_equipElementData[j].equipElement.itemKind == GlobalDefine.ItemKind.ARMOR)
                {
                    SetClothUniqueInfo(bag.itemUniqueNo, j);
                }

                m_equipElementData[j].itemInfo = new ItemInfo(bag.itemUniqueNo, bag.itemNo, bag.itemCount);
            }
        }
    }

    /// <summary>
    /// 装備武器でユニークな情報を格納する
    /// </summary>
    private Coroutine SetWeaponUniqueInfo(long uid, int index)
    {
        // The index is captured, so the callback writes into whichever slot array is current when
        // it fires.
        return StartCoroutine(CommonUtil.GetWeaponUniqueInfo(uid, (long _uid, ItemInfoWeaponResponsePacket res) =>
        {
            m_equipElementData[index].itemInfo.weoinResPacket = res;
        }));

    }

    /// <summary>
    /// 装備指定された防具でユニークな情報を格納する
    /// </summary>
    private Coroutine SetClothUniqueInfo(long uid, int index)
    {
        return StartCoroutine(CommonUtil.GetClothUniqueInfo(uid, (long _uid, ItemInfoClothingResponsePacket res) =>
        {
            m_equipElementData[index].itemInfo.clothResPacket = res;
        }));
    }


    #region UIフォーカス  
    /// <summary>
    /// ウィンドウが開いた後にHotKey可能なUIを示す
    /// </summary>
    private void SetFocus()
    {
        // Uses up/down navigation over both panes' focus objects and the four buttons.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.UpDown, this.gameObject);
    }
    
    /// <summary>
    /// フォーカス情報を更新する
    /// </summary>
    private void ResetFocud()
    {
        m_FocusCom.SetParts(GetFocusObjList(), false);
    }
    

    /// <summary>
    /// フォーカスを当てるオブジェクトのリストを取得する
    /// </summary>
    public List<GameObject> GetFocusObjList()
    {
        // In order: send pane objects, receive pane objects, then the Transmission, Receive,
        // Course and Close buttons, which are reached as the parents of their labels.
        List<GameObject> objs = new List<GameObject>();

        objs.AddRange(SendState.GetFocusObjList());
        objs.AddRange(ReceiveState.GetFocusObjList());
        objs.Add(TransmissionButtonLabel.transform.parent.gameObject);
        objs.Add(ReceiveButtonLabel.transform.parent.gameObject);
        objs.Add(CourseButtonLabel.transform.parent.gameObject);
        objs.Add(CloseButtonLabel.transform.parent.gameObject);

        return objs;
    }

    #endregion

    private bool m_isPushButton;

    #region 定数

    private Action<bool> result;
    private bool m_close = false;
    private bool m_acShop = false;
    /// <summary>
    /// The background colour of the selected mode button.
    /// </summary>
    private readonly Color32 SELECT_COLOR = new Color32(153, 255, 51, 255);
    private enum TradeMode
    {
        /// <summary>出品</summary>
        Transmission,
        /// <summary>買取</summary>
        Receive,
    }

    /// <summary>保持している装備について</summary>
    private EquipElementData[] m_equipElementData;
    private UIFocusableComponent m_FocusCom;
    /// <summary>アバターのプレビュー取得</summary>
    private GameObject StAvatarPreviewObj;

    /// <summary>取引機能モード</summary>
    private TradeMode numMode;

    /// <summary>
    /// Static, so every instance shares them; the effect values start at 0, but OnDestroy sets all
    /// three to null.
    /// </summary>
    private static bool? m_guild_style_merchant_use = null;
    private static float? m_effect_value1 = 0f;
    private static float? m_effect_value2 = 0f;
    #endregion
}
