/*
 * Builds and runs the dialog in which the player prepares a trade application against a listed
 * trade: items are placed into a row of item bars, a money amount is typed in, and the request is
 * then sent. Create must be used because it calls Init, which sets the result callback, tradeInfo
 * and partnerContent that every later handler relies on. Start loads money and premium-ticket
 * data, and the item bars call SelectExec to open item selection. The confirm button runs a yes/no
 * prompt, then CheckValuableItem, then TradeApplyExec. The partner content window is hidden, shown
 * and destroyed together with this window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 取引開始ダイアログ
/// </summary>
public class TradePreparationWindow : UiPanelControl
{

    #region SerializeField

    [SerializeField] private UILabel TitleLabel;
    [SerializeField] private UILabel ReadinessButtonLabel;
    [SerializeField] private UILabel BackButtonLabel;
    [SerializeField] private UILabel TextLabel;
    [SerializeField] private UILabel ItemTextLabel;
    [SerializeField] private UILabel SumTextLabel;
    [SerializeField] private UILabel OwnManeyLabel;
    [SerializeField] private UILabel OwnManeyTextLabel;
    [SerializeField] private UILabel PremiumTextLabel;
    [SerializeField] private UILabel CommissionLabel;
    [SerializeField] private InputCheck SumInput;
    [SerializeField] private TradeItemBar[] selectItemBar;

    #endregion SerializeField

    /// <summary>
    /// Stays 0 until OnChildSubmit sets it from SumInput, bounded by 0 and the player's current
    /// money; it is sent as the trade money and is also enough on its own to allow the confirm
    /// button.
    /// </summary>
    private int sumValue;           // 手入力
    /// <summary>
    /// Loaded in Start; SelectExec offers the premium choice only while this exceeds
    /// m_UsePremiumTicketCount.
    /// </summary>
    private int m_PremiumTicketCount;
    /// <summary>
    /// Running total adjusted through MemberUseCount by whatever the item selection window reports;
    /// it also drives the premium label text.
    /// </summary>
    private int m_UsePremiumTicketCount;

    /// <summary>
    /// Stays null unless the stall manager reports a premium ticket item number; while null the
    /// premium label stays hidden.
    /// </summary>
    private ItemElement m_PremiumTicketEle;

    /// <summary>
    /// Platform setting; when true SelectExec skips the premium choice and always selects as
    /// non-premium.
    /// </summary>
    private bool m_IgnorePremiumTrade;
    /// <summary>
    /// Method name the bars call back through SetEventReceiver, so it must stay equal to
    /// SelectExec's name.
    /// </summary>
    private readonly string SELECT_METHOD_NAME = "SelectExec";

    #region UiPanelControl

    private TradeListResponse.TradeDisplayInfo tradeInfo;
    private TradePartnerContentWindow partnerContent;
    private UIFocusableComponent m_FocusCom;
    /// <summary>
    /// Called with Cancel on back or the back key, and with Ok once the upload's message window is
    /// closed.
    /// </summary>
    private Action<GameConstants.WindowResult> result;

    /// <summary>
    /// 生成
    /// </summary>
    public static TradePreparationWindow Create(Action<GameConstants.WindowResult> res, TradeListResponse.TradeDisplayInfo info, string name, int playerNo)
    {
        // Init runs synchronously here, before Unity calls the Start coroutine, so Start can rely
        // on the fields it sets.
        TradePreparationWindow window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "TradePreparationWindow").GetComponent<TradePreparationWindow>();
        window.Init(res, info, name, playerNo);
        return window;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Init(Action<GameConstants.WindowResult> res, TradeListResponse.TradeDisplayInfo info, string name, int playerNo)
    {
        //-位置を設定
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(pos.x, pos.y, 0);

        result = res;

        tradeInfo = info;

        // The partner window is created with the trade info and the title string, and this object
        // is handed to it.
        partnerContent = TradePartnerContentWindow.Create(info, StringTable.GetStringTable(StringTable.TableData.TRADE_UI_01), name, playerNo, this.gameObject);

        pos = partnerContent.transform.localPosition;
        partnerContent.transform.localPosition = new Vector3(pos.x, pos.y, 0);

        TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TRADE_UI_07);
        ReadinessButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TRADE_UI_03);
        BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TRADE_UI_04);
        TextLabel.text = StringTable.GetStringTable(StringTable.TableData.TRADE_UI_20);
        ItemTextLabel.text = StringTable.GetStringTable(StringTable.TableData.TRADE_UI_21);
        SumTextLabel.text = StringTable.GetStringTable(StringTable.TableData.TRADE_UI_14);
        OwnManeyTextLabel.text = StringTable.GetStringTable(StringTable.TableData.BTL_FINISH_DIALOG_01) + ":";
        // Both labels stay hidden until MemberUseCount or a submitted amount gives them something
        // to show.
        PremiumTextLabel.enabled = false;
        CommissionLabel.enabled = false;

        // Each bar starts empty and not premium, with its index, and reports clicks to
        // SelectExec on this object.
        for (int i = 0; i < selectItemBar.Length; i++)
        {
            selectItemBar[i].Index = i;
            selectItemBar[i].SetBag(null, 0);
            selectItemBar[i].IsPremium = false;
            selectItemBar[i].SetEventReceiver(gameObject, SELECT_METHOD_NAME);
        }

        // Starts empty to match sumValue's initial 0.
        SumInput.text = string.Empty;
        SumInput.defaultText = StringTable.GetStringTable(StringTable.TableData.SNSENTRY_UI_03_PH);

        m_IgnorePremiumTrade = AvabelSetting.Instance.GetDataOnPlatform().IgnorePremiumTrade;
    }

    /// <summary>スタート</summary>
    private IEnumerator Start()
    {
        // The connect dialog covers both loads below and is removed before focus is set.
        CommonUtilBase.CreateConnectDialog();
        yield return NetManager.inst.ExchangePacket(
            (ChrStatResponsePacket res) =>
            {
                // The label is filled from PlayerController's status, not from fields of the
                // response packet.
                OwnManeyLabel.text = CommonUtil.GetTextOfMoneyAmount(PlayerController.inst.playerStatus.money) + "Max";
            },
            new ChrStatRequestPacket());

        yield return StreetStallManager.inst.LoadPremiumTicketCount();
        m_PremiumTicketCount = StreetStallManager.inst.PremiumTicketCount;

        if (StreetStallManager.inst.PremiumTicketItemNo != null)
        {
            // The ticket item's data is kept so MemberUseCount can show its name.
            m_PremiumTicketEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(StreetStallManager.inst.PremiumTicketItemNo.Value);
        }
        CommonUtilBase.DeleteConnectDialog();

        // Focus is built only after loading, once partnerContent already exists for
        // GetFocusObjList.
        SetFocus();
    }

    /// <summary>アイテムを選択</summary>
    /// <param name="index">インデックス</param>
    private void SelectExec(int index)
    {
        TradeItemBar bar = selectItemBar[index];
        // Null when the clicked bar is empty, which the selection window receives as no current
        // item.
        InventoryListResponsePacket.Bag? bag = bar.Bag;

        // Items already placed in the other bars are passed on so the selection window knows about
        // them.
        List<InventoryListResponsePacket.Bag> otherBags = new List<InventoryListResponsePacket.Bag>();
        for (int i = 0; i < selectItemBar.Length; ++i)
        {
            if (i != index)
            {
                if (selectItemBar[i].Bag != null)
                {
                    otherBags.Add(selectItemBar[i].Bag.Value);
                }
            }
        }

        // Both windows are hidden during selection and shown again by the Back branch below or by
        // MemberResult.
        partnerContent.gameObject.SetActive(false);
        gameObject.SetActive(false);
        bool isPremium = false;

        // プレミアチケットを利用するか確認処理
        if (m_PremiumTicketCount - m_UsePremiumTicketCount > 0 && !m_IgnorePremiumTrade)
        {
            TradeExhibitTypeSelectWindow.Create((eve) =>
            {
                if (eve == TradeExhibitTypeSelectWindow.ClickEvent.Back)
                {
                    gameObject.SetActive(true);
                    partnerContent.gameObject.SetActive(true);
                    return;
                }

                // Any non-Back choice other than Premium means a normal selection.
                isPremium = eve == TradeExhibitTypeSelectWindow.ClickEvent.Premium;
                ItemSelectWindowCreateTask(index, bar, bag, otherBags.ToArray(), isPremium);
            }, m_UsePremiumTicketCount);
        }
        else
        {
            ItemSelectWindowCreateTask(index, bar, bag, otherBags.ToArray(), isPremium);
        }
    }

    /// <summary>アイテム選択ウィンドウ作成</summary>
    /// <param name="tgtBar">対象のアイテムバー</param>
    /// <param name="s_Item">対象アイテムのオブジェクト</param>
    /// <param name="s_Items">ソートされているアイテムオブジェクト</param>
    /// <param name="isPremium">取引所をプレミアム状態に変更使用か</param>
    private void ItemSelectWindowCreateTask(int index, TradeItemBar tgtBar, InventoryListResponsePacket.Bag? s_Item, InventoryListResponsePacket.Bag[] s_Items, bool isPremium)
    {
        // The two local functions below are the window's callbacks and close over index and
        // tgtBar.
        AttachItemSelectBagWindow.Create(
            MemberResult, MemberUseCount, s_Item, s_Items, isPremium
        );

        // メンバー
        void MemberResult(GameConstants.WindowResult res, InventoryListResponsePacket.Bag? selectItem, int count)
        {
            partnerContent.gameObject.SetActive(true);
            gameObject.SetActive(true);

            // Any result other than Decide leaves the bars unchanged; the windows have already
            // been shown again.
            if (res != GameConstants.WindowResult.Decide)
            {
                return;
            }

            if (selectItem != null)
            {
                bool setFlg = false;
                // A new item goes into the first empty bar before the clicked one, so bars fill
                // from the front; e.g. clicking empty bar 3 while bar 1 is empty fills bar 1, and
                // only if none is empty does the clicked bar take it.
                for (int i = 0; i < index; ++i)
                {
                    if (selectItemBar[i].Bag == null)
                    {
                        setFlg = true;
                        selectItemBar[i].SetBag(selectItem, count);
                        break;
                    }
                }

                if (!setFlg)
                {
                    tgtBar.SetBag(selectItem, count);
                }
            }
            else
            {
                // A null selection removes the item: later bars shift left by one, e.g. removing
                // index 1 of 4 moves bars 2 and 3 to 1 and 2, and the last bar is then cleared
                // with the null item.
                for (int i = index + 1; i < selectItemBar.Length; i++)
                {
                    selectItemBar[i - 1].SetBag(selectItemBar[i].Bag, selectItemBar[i].SelectItemCount);
                }
                selectItemBar[selectItemBar.Length - 1].SetBag(selectItem, count);
            }
        }

        void MemberUseCount(int use)
        {
            // The reported amount is added to the running total, and the label reflects the new
            // total.
            m_UsePremiumTicketCount += use;
            if (m_UsePremiumTicketCount > 0 && m_PremiumTicketEle != null)
            {
                PremiumTextLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.SHOP_MES_18), m_PremiumTicketEle.jpName, m_UsePremiumTicketCount);
                PremiumTextLabel.enabled = true;
            }
            else
            {
                PremiumTextLabel.enabled = false;
            }
        }
    }

    /// <summary>取引申請処理</summary>
    private IEnumerator TradeApplyExec()
    {
        // Both lists are filled in the same loop, so entry i of the unique-number list is the
        // ticket for item i, or 0 when no ticket is attached.
        List<MinimumItemInfo> m_ApplyItems = new List<MinimumItemInfo>();
        List<long> m_ApplyItemsUnqueNoList = new List<long>();
        InventoryListResponsePacket.Bag? premiumTicketbBag = StreetStallManager.inst.PremiumTicket_Bag;
        // Ticket counts available in the bag and in the garage are consumed as premium bars are
        // met, bag first.
        int tickets_1 = premiumTicketbBag.HasValue ? premiumTicketbBag.Value.itemCount : 0;
        InventoryListResponsePacket.Bag? premiumTicketbBag_Storage = StreetStallManager.inst.PremiumTicket_Garage;
        int tickets_2 = premiumTicketbBag_Storage.HasValue ? premiumTicketbBag_Storage.Value.itemCount : 0;
        for (int i = 0; i < selectItemBar.Length; ++i)
        {
            InventoryListResponsePacket.Bag? bag = selectItemBar[i].Bag;

            // Bars with a selected count of 0 are left out of both lists.
            if (bag != null && selectItemBar[i].SelectItemCount > 0)
            {
                MinimumItemInfo item = new MinimumItemInfo();
                InventoryListResponsePacket.Bag _bag = selectItemBar[i].Bag.Value;
                item.item_uid = _bag.itemUniqueNo;
                InventoryListResponsePacket.Bag __bag = selectItemBar[i].Bag.Value;
                item.item_no = __bag.itemNo;
                item.item_amount = selectItemBar[i].SelectItemCount;
                m_ApplyItems.Add(item);

                // Example: 1 ticket in the bag, 2 in the garage and three premium bars give the
                // bag ticket, then the garage ticket twice; a fourth premium bar would get 0.
                if (selectItemBar[i].IsPremium)
                {
                    if (premiumTicketbBag != null && tickets_1 > 0)
                    {
                        InventoryListResponsePacket.Bag _premiumTicketbBag = premiumTicketbBag.Value;
                        m_ApplyItemsUnqueNoList.Add(_premiumTicketbBag.itemUniqueNo);
                        tickets_1--;
                    }
                    else if (premiumTicketbBag_Storage != null && tickets_2 > 0)
                    {
                        InventoryListResponsePacket.Bag _premiumTicketbBag_Storage = premiumTicketbBag_Storage.Value;
                        m_ApplyItemsUnqueNoList.Add(_premiumTicketbBag_Storage.itemUniqueNo);
                        tickets_2--;
                    }
                    else
                    {
                        m_ApplyItemsUnqueNoList.Add(0);
                    }
                }
                else
                {
                    m_ApplyItemsUnqueNoList.Add(0);
                }
            }
        }

        // Sends the display number, false, the typed money and the two aligned arrays.
        yield return CommonApi.TradeResponseUploadStart(
                (res) => {
                    // The windows are hidden whatever the result, and destroyed only after the
                    // user closes the message window.
                    partnerContent.gameObject.SetActive(false);
                    gameObject.SetActive(false);

                    if (res == ServerApiResult.TradeApplySuccess)
                    {
                        for (int i = 0; i < selectItemBar.Length; i++)
                        {
                            if (selectItemBar[i].Bag != null)
                            {
                                // On success the quest tracker is lowered by each bar's selected
                                // count for that item number.
                                QuestInfoPanelManager.Instance.SetTargetItemInfo(selectItemBar[i].Bag.Value.itemNo, -selectItemBar[i].SelectItemCount);
                                QuestInfoPanelManager.Instance.UpdateLabelText();
                            }
                        }

                        OkWindowExec.Create((ok) => {
                            result(GameConstants.WindowResult.Ok);
                            Destroy(partnerContent.gameObject);
                            Destroy(gameObject);
                        },
                                            StringTable.GetStringTable(StringTable.TableData.ERR_MSG_53),
                                            StringTable.GetStringTable(StringTable.TableData.ERR_MSG_52)
                                            );
                    }
                    else
                    {
                        OkWindowExec.Create((ok) => {
                            result(GameConstants.WindowResult.Ok);
                            Destroy(partnerContent.gameObject);
                            Destroy(gameObject);
                        },
                                            StringTable.GetStringTable(StringTable.TableData.ERR_MSG_68),
                                            StringTable.GetStringTable(StringTable.TableData.ERR_MSG_69)
                                            );
                    }
                },
                tradeInfo.display_no,
                false,
                sumValue, m_ApplyItems.ToArray(),
                m_ApplyItemsUnqueNoList.ToArray());
    }

    #endregion UiPanelControl


    #region イベントハンドラ

    /// <summary>
    /// 子供のオブジェクトのイベントをコールバック
    /// </summary>
    /// <param name="component"> クリックされた子供のオブジェクト </param>
    public override void OnChildClick(GameObject component)
    {
        // Runs as a coroutine so OnClickTask can be overridden with waiting steps.
        StartCoroutine(OnClickTask(component));
    }

    /// <summary>
    /// 押したコンポーネントでの処理
    /// </summary>
    /// <param name="component"> クリックされたゲームオブジェクト </param>
    protected virtual IEnumerator OnClickTask(GameObject component)
    {
        string name = component.name;

        //-決定ボタン
        if (name == "ReadinessButton")
        {
            // Only bar 0 is checked because MemberResult keeps items packed from the front, so an
            // empty first bar means no items; money alone also allows the trade.
            if (selectItemBar[0].Bag != null || sumValue > 0)
            {
                YesNoExec.Create(
                    (res) =>
                    {
                        if (res)
                        {
                            // Only a yes answer moves on to the valuable-item check.
                            StartCoroutine(CheckValuableItem());
                        }
                    },
                    StringTable.GetStringTable(StringTable.TableData.TRADE_UI_01),
                    StringTable.GetStringTable(StringTable.TableData.TRADE_UI_18)
                );
            }
            else
            {
                // With neither items nor money, an error window is shown and nothing is sent.
                OkWindowExec.Create((ok) => { },
                                    StringTable.GetStringTable(StringTable.TableData.ERR_MSG_68),
                                    StringTable.GetStringTable(StringTable.TableData.ERR_MSG_70)
                                    );
            }
        }

        //-戻るボタン
        else if (name == "BackButton")
        {
            // Cancelling reports to the caller and destroys both windows.
            result(GameConstants.WindowResult.Cancel);
            Destroy(partnerContent.gameObject);
            Destroy(gameObject);
        }

        yield break;
    }

    /// <summary>
    /// 高額アイテムの取引確認。
    /// </summary>
    /// <returns></returns>
    private IEnumerator CheckValuableItem()
    {
        // Stays empty if the lookup callback never fills it, in which case the trade goes ahead
        // without confirmation.
        FullItemInfo[] items = new FullItemInfo[0];
        var itemArray = selectItemBar;
        var uniqueIdLIst = new List<long>();
        List<int> item_amounts = new List<int>();
        foreach (var itemBar in itemArray)
        {
            // Uses the same filter as TradeApplyExec, so the id list and item_amounts stay
            // index-aligned.
            if (itemBar.Bag != null && itemBar.SelectItemCount > 0)
            {
                uniqueIdLIst.Add(itemBar.Bag.Value.itemUniqueNo);
                item_amounts.Add(itemBar.SelectItemCount);
            }
        }

        CommonUtilBase.CreateConnectDialog();
        yield return CommonUtil.ConvertUniqueIdsToFullItemInfos(
                    uniqueIdLIst.ToArray(),
                    InventoryType.NORMAL,
                    (FullItemInfo[] result) =>
                    {
                        // Each returned entry is paired with item_amounts at the same index,
                        // replacing its amount with the count chosen for trading.
                        for (int index = result.Length - 1; index >= 0; index--)
                        {
                            result[index].item_amount = item_amounts[index];
                        }

                        var itemFindeDirector = new ItemFinderDirector();

                        // The finder built by the valuable-item builder picks out the entries that
                        // need extra confirmation.
                        ItemFinder itemFinder = itemFindeDirector.Create(new ValuableItemFinderBuilder());

                        items = itemFinder.FindItems(result);
                    }
                );
        CommonUtilBase.DeleteConnectDialog();

        // When valuable items are found, a confirmation window lists them, and only the
        // Transaction result sends the application.
        if (items.Length > 0)
        {
            CommonUtil.CreateValuableItemConfirmationWindow(
                (result) =>
                {
                    if (result == ValuableItemConfirmationResult.Transaction)
                    {
                        StartCoroutine(TradeApplyExec());
                    }
                },

                StringTable.GetStringTable(StringTable.TableData.TRADE_UI_01),
                StringTable.GetStringTable(StringTable.TableData.WARNING_23),
                string.Empty,
                StringTable.GetStringTable(StringTable.TableData.TRADE_UI_11),
                items,

                gameObject,
                false
            );
        }
        else
        {
            StartCoroutine(TradeApplyExec());
        }
    }

    /// <summary>
    /// 取引の基本情報入力値へのチェックイベント
    /// </summary>
    /// <param name="component"> 変更された対象オブジェクト </param>
    public override void OnChildSubmit(GameObject component)
    {
        string name = component.name;
        if (name != null)
        {
            // 取引数値の入力値検証＆手数料の修正処理
            if (name.Equals("SumInput"))
            {
                // The typed text is turned into a number within 0 and the player's current money,
                // then shown again in money format.
                sumValue = CommonUtilBase.StringToInt(0, PlayerController.inst.playerStatus.money, SumInput.text);
                SumInput.text = CommonUtil.GetTextOfMoneyAmount(sumValue);
                // The rate depends on the amount and the cast truncates; e.g. 10000 at 0.05 gives
                // 500, and a guild effect of 0.2 then removes 100 to leave 400.
                int commission = (int)(sumValue * TradeMenuWindow.GetCommissionPer(sumValue));

                bool? isGuildStyle = TradeMenuWindow.IsUsingGuildStyleMerchant;
                if (isGuildStyle.HasValue && isGuildStyle.Value)
                {
                    float? effect = TradeMenuWindow.UseGuildStyleEffect2;
                    if (effect.HasValue)
                    {
                        commission -= (int)(commission * effect.Value);
                    }
                }

                CommissionLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.MINI_MUSEUM_UI_22), CommonUtil.GetTextOfMoneyAmount(commission));
                // The commission label is shown only when the commission is positive.
                CommissionLabel.enabled = commission > 0 ? true : false;
            }
        }
    }

    public override void OnBackKey()
    {
        // The back key is ignored while an overlay panel exists, so it does not close this window
        // underneath it.
        if (OverlayUiPanelControl.isExist)
        {
            return;
        }
        else
        {
            result(GameConstants.WindowResult.Cancel);
            Destroy(partnerContent.gameObject);
            Destroy(gameObject);
        }
    }

    #endregion イベントハンドラ

    private void SetFocus()
    {
        // Cursor-mode focus over the objects collected by GetFocusObjList, rooted at this window.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.CURSOR, gameObject);
    }

    /// <summary>連携用フォーカス対象</summary>
    /// <returns>フォーカス対象になり得るオブジェクトリスト</returns>
    public List<GameObject> GetFocusObjList()
    {
        // Order: the item bars, the sum input, the confirm and back buttons (two levels above
        // their labels), then the partner window's targets.
        List<GameObject> List = new List<GameObject>();

        TradeItemBar[] focusBarObj = selectItemBar;
        for (int index = 0; index < focusBarObj.Length; index++)
        {
            var ele = focusBarObj[index];
            List.Add(ele.gameObject);
        }
        List.Add(SumInput.gameObject);
        List.Add(ReadinessButtonLabel.transform.parent.parent.gameObject);
        List.Add(BackButtonLabel.transform.parent.parent.gameObject);
        List.AddRange(partnerContent.GetFocusObjList());
        return List;
    }
}
