/*
 * A confirmation panel for selling the items in the manager's SellItemInfoList, run by the
 * m_ExecState state machine that Update, the click and back-key handlers and two coroutines all
 * share. Boot resets the state and asks Update to build the item description once. Pressing OK may
 * show a valuable-item check, then sends one sell request, updates the inventory cache and makes
 * the manager reload. The owner polls IsEnd and SelectKind for the result. SetManager must be
 * called before Start, because Start and Update read m_Manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopSellConfirmWindow : UiPanelControl
{
    [SerializeField] private UILabel m_TitleLabel = null;
    [SerializeField] private BoxCollider m_ButtonDisableCollision = null;
    [SerializeField] private UIScrollBar m_ScrollBar = null;
    [SerializeField] private GameObject m_DragObject = null;
    [SerializeField] private GameObject m_DescriptionLabel = null;
    [SerializeField] private GameObject m_OkButton = null;
    [SerializeField] private GameObject m_CancelButton = null;
    [SerializeField] private UILabel m_OkButtonLabel = null;
    [SerializeField] private UILabel m_CancelButtonLabel = null;
    [SerializeField] private UILabel m_ConfirmLabel = null;
    [SerializeField] private BoxCollider m_IgnoreButtonCollision = null;
    [SerializeField] private GameObject m_Description = null;
    [SerializeField] private GameObject m_DescriptionBack = null;
    [SerializeField] private BoxCollider m_DragObjCollision = null;
    [SerializeField] private GameObject m_ScrollBarFore = null;
    [SerializeField] private GameObject m_ScrollBarBack = null;

    /// <summary>
    /// Supplies the texts, the sell list and the guild-point flag. It is set only through
    /// SetManager.
    /// </summary>
    private ShopWindowManager m_Manager = null;
    public enum eSelect
    {
        Invalid, Ok, Cancel
    }
    /// <summary>
    /// Stays Invalid until a final result. It becomes Ok only after the reload after a sale
    /// finishes, or Cancel from the Cancel state. Boot resets it.
    /// </summary>
    private eSelect m_Select = eSelect.Invalid;
    public bool IsEnd { get { return m_Select != eSelect.Invalid; } }
    public eSelect SelectKind { get { return m_Select; } }
    /// <summary>
    /// Boot sets this and Update clears it in the Main state, so the description is built once per
    /// Boot rather than every frame.
    /// </summary>
    private bool m_IsUpdate = false;
    private enum eExecState
    {
        Main, Ok_Start, Ok_Wait, Ok_End, Cancel
    }
    /// <summary>
    /// The usual flow is Main, then Ok_Start on the OK click, then Ok_Wait from OKButtonState, then
    /// Ok_End once the sale is done. Cancel can come from the cancel button, the back key or a
    /// declined valuable-item check. A failed sale goes back to Main.
    /// </summary>
    private eExecState m_ExecState = eExecState.Main;
    /// <summary>
    /// SendSellItem sets this only when the sell request succeeded, and the Ok_Wait state polls it.
    /// </summary>
    private bool m_IsEndSendSellItem = false;
    private UIFocusableComponent m_FocusCom = null;
    private UIAtlas m_atlas = null;

    /// <summary>
    /// Caches the atlas of the description background sprite. ChangeGuildPointGetDisp passes it on
    /// to build the guild-point row.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        var uiSprite = m_DescriptionBack.GetComponent<UISlicedSprite>();
        m_atlas = uiSprite.atlas;
    }

    private void Start()
    {
        m_TitleLabel.text = m_Manager.m_TextDict[(int)ShopWindowManager.TextIndex.KAITORI];

        m_OkButtonLabel.text = m_Manager.m_TextDict[(int)ShopWindowManager.TextIndex.WINDOW_OK];
        m_CancelButtonLabel.text = m_Manager.m_TextDict[(int)ShopWindowManager.TextIndex.WINDOW_CANCEL];

        // In guild-point mode the title, the OK label and the confirm text are replaced by their
        // guild-point versions.
        if (m_Manager.IsGuildPointGet)
        {
            m_TitleLabel.text = m_Manager.m_TextDict[(int)ShopWindowManager.TextIndex.SHOP_CONFIRM_SELL_2];
            m_OkButtonLabel.text = m_Manager.m_TextDict[(int)ShopWindowManager.TextIndex.WINDOW_KAITORI];
            m_ConfirmLabel.text = m_Manager.m_TextDict[(int)ShopWindowManager.TextIndex.SHOP_CONFIRM_GP];
        }
        else
        {
            m_ConfirmLabel.text = m_Manager.m_TextDict[(int)ShopWindowManager.TextIndex.SHOP_CONFIRM_SELL];
        }

        this.SetFocus();
    }

    private void Update()
    {
        var e_state = m_ExecState;

        switch (e_state)
        {
            case eExecState.Main:
                {
                    if (m_IsUpdate)
                    {
                        m_IsUpdate = false;

                        string descriptionText = string.Empty;

                        if (m_Manager.IsGuildPointGet)
                        {
                            ChangeGuildPointGetDisp();
                        }
                        else
                        {
                            foreach (var work in m_Manager.SellItemInfoList)
                            {
                                ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(work.itemNo);

                                string tmp = item.jpName;

                                if (work.isReleaseLv)
                                    tmp = StringTable.GetStringTable(StringTable.TableData.WINDOW) +
                                        tmp + StringTable.GetStringTable(StringTable.TableData.WINDOW2);

                                tmp += "　＊" + work.count;
                                tmp += StringTable.GetStringTable(StringTable.TableData.WINDOW3);

                                descriptionText += tmp;
                            }

                            m_DescriptionLabel.GetComponent<UILabel>().text = descriptionText;

                            // Resets the draggable panel after the text changes, so a long list
                            // starts at its top.
                            m_Description.GetComponent<UIDraggablePanel>().ResetPosition();
                        }
                    }
                    break;
                }

            case eExecState.Ok_Start:
                {
                    // Nothing to do here; OKButtonClick moves the state on to Ok_Wait or Cancel.
                    break;
                }

            case eExecState.Ok_Wait:
                {
                    if (m_IsEndSendSellItem)
                    {
                        // 扱うアイテムが変わったため、内容をクリアしておく
                        m_Manager.SellItemInfoList.Clear();

                        m_Manager.RequestLoadPacket();
                        m_ExecState = eExecState.Ok_End;
                    }
                    break;
                }

            case eExecState.Ok_End:
                {
                    // Ok is reported only after the manager's reload completes, so the owner sees
                    // refreshed data.
                    if (m_Manager.IsLoadComplete)
                    {
                        // 完了
                        m_Select = eSelect.Ok;
                    }
                    break;
                }

            case eExecState.Cancel:
                {
                    // The result is reported on the next frame after any cancel path.
                    m_Select = eSelect.Cancel;
                    break;
                }
        }
    }

    public override void OnChildClick(GameObject _component)
    {
        // Clicks are ignored outside Main, so a second OK press cannot start a second sale while
        // one is running.
        if (m_ExecState != eExecState.Main)
        {
            return;
        }

        switch (_component.name)
        {
            case Module.Strings.Window.OK_BUTTON:
                {
                    m_ExecState = eExecState.Ok_Start;
                    StartCoroutine(OKButtonClick());
                    break;
                }

            case Module.Strings.Window.CANCEL_BUTTON:
                {
                    m_ExecState = eExecState.Cancel;
                    break;
                }
        }
    }

    private IEnumerator OKButtonClick()
    {
        // The ids keep the order of SellItemInfoList. The callback below copies counts back by the
        // same index, which relies on result having that order.
        long[] uniqueIds = new long[m_Manager.SellItemInfoList.Count];
        for (int i = uniqueIds.Length - 1; i >= 0; --i)
            uniqueIds[i] = m_Manager.SellItemInfoList[i].itemUniqueNo;

        string down_text = StringTable.GetStringTable(StringTable.TableData.ITEM_EXCHANGE_SELL_WARNING_11);
        string up_text = StringTable.GetStringTable(StringTable.TableData.ITEM_EXCHANGE_SELL_WARNING_12);
        string center_text = StringTable.GetStringTable(StringTable.TableData.ITEM_EXCHANGE_SELL_WARNING_13);
        string confirm_text = StringTable.GetStringTable(StringTable.TableData.ITEM_EXCHANGE_SELL_WARNING_14);
        if (m_Manager.IsGuildPointGet)
        {
            down_text = StringTable.GetStringTable(StringTable.TableData.ITEM_EXCHANGE_SELL_WARNING_5);
            up_text = StringTable.GetStringTable(StringTable.TableData.ITEM_EXCHANGE_SELL_WARNING_6);
            center_text = StringTable.GetStringTable(StringTable.TableData.ITEM_EXCHANGE_SELL_WARNING_7);
            confirm_text = StringTable.GetStringTable(StringTable.TableData.CONFIRM);
        }

        // Stays empty unless the conversion callback assigns the valuable items it found. In that
        // case no valuable-item check is shown.
        FullItemInfo[] items = new FullItemInfo[0];

        CommonUtilBase.CreateConnectDialog();
        object handle = CommonUtil.ConvertUniqueIdsToFullItemInfos(
            uniqueIds, InventoryType.ITEM, result =>
            {
                for (int i = result.Length - 1; i >= 0; --i)
                    result[i].item_amount = m_Manager.SellItemInfoList[i].count;

                var finder_director = new ItemFinderDirector();
                var item_finder = finder_director.Create(new ValuableItemFinderBuilder());
                items = item_finder.FindItems(result);
            });
        // The code after this yield reads items, so the connect dialog is removed and the check is
        // made only once the coroutine resumes here.
        yield return handle;

        CommonUtilBase.DeleteConnectDialog();

        if(items.Length>0)
        {
            // Valuable items need an explicit confirmation. OK continues with the sale, and any
            // other result cancels the window.
            CommonUtil.CreateValuableItemConfirmationWindow(confirmation_result =>
            {
                if(confirmation_result == ValuableItemConfirmationResult.OKButtonClicked)
                {
                    OKButtonState();
                    return;
                }

                m_ExecState = eExecState.Cancel;
            }, down_text, up_text, center_text, confirm_text, items, gameObject);
        } else {
            OKButtonState();
        }
    }

    /// <summary>
    /// Starts the sale and shrinks the window almost to nothing instead of deactivating it. Unity
    /// stops the coroutines of an inactive GameObject, so deactivating would halt SendSellItem. The
    /// failure popups in SendSellItem also call this method to retry, which starts SendSellItem
    /// again from the beginning.
    /// </summary>
    private void OKButtonState()
    {
        this.StartCoroutine( SendSellItem() );
        this.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        m_ExecState = eExecState.Ok_Wait;
    }

    public override void OnBackKey()
    {
        // The back key is ignored while the confirmation or the sale is in progress. In any other
        // state, Main and Ok_End included, it cancels.
        if (m_ExecState == eExecState.Ok_Start ||
            m_ExecState == eExecState.Ok_Wait)
            return;
        m_ExecState = eExecState.Cancel;
    }

    private IEnumerator SendSellItem()
    {
        var _result = default(ServerApiResult);

        // Paired with EnvironmentRevert after the sell request.
        CommonUtilBase.EnvironmentOptimize();

        long[] selectIndex = new long[m_Manager.SellItemInfoList.Count];
        for( int j = selectIndex.Length - 1; j >= 0; --j )
            selectIndex[j] = m_Manager.SellItemInfoList[j].itemUniqueNo;

        // Filled from the guild info's deliveryPoint, then converted into m_SavePos after a
        // successful sale.
        long GP = 0;
        if (m_Manager.IsGuildPointGet)
        {
            // In guild-point mode the payment list and the guild info are fetched before selling.
            // If either fails, a popup appears whose retry calls OKButtonState, and this run ends.
            yield return CommonApi.PaymentListGuildStart(delegate (ServerApiResult in_result) { _result = in_result; }, new GuildPaymentListRequest.ListInfo[]
            {
                new GuildPaymentListRequest.ListInfo( -1, 0 ),
            });
            if (_result != ServerApiResult.SUCCESS)
            {
                CommonUtilBase.PopupServerAcquisitionFailure(() =>
                {
                    OKButtonState();
                });

                yield break;
            }

            GuildManager guildManager = new GuildManager();
            yield return guildManager.GuildInformationGetQuiet(delegate (ServerApiResult obj) { _result = obj; }, delegate (GuildInfo in_info, GuildMemberInfo[] in_memberInfo)
            {
                GP = in_info.deliveryPoint;
            });

            if (_result != ServerApiResult.SUCCESS)
            {
                CommonUtilBase.PopupServerAcquisitionFailure(() =>
                {
                    OKButtonState();
                });

                yield break;
            }
        }

        bool isSellSuccess = true;

        CommonUtilBase.CreateConnectDialog();

        // アイテム売却は一つずつ通信を行う。
        {
            SellSomeItemsResponsePacket sellResponse = new SellSomeItemsResponsePacket();

            // All items go in a single request. The unique ids and counts line up by index with
            // SellItemInfoList.
            yield return CommonApi.SelSomeItemsStart(delegate (SellSomeItemsResponsePacket res)
            {
                sellResponse = res;
            }, selectIndex, m_Manager.SellItemInfoList.ConvertAll(info => info.count).ToArray());

            // A failed result only marks the sale as failed. Any items listed in SuccessSellItems
            // are still removed from the cache below.
            if (sellResponse.Result != ServerApiResult.SUCCESS)
            {
                isSellSuccess = false;
            }

            var items = sellResponse.SuccessSellItems;
            foreach (var item in items)
            {
                ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(item.type);
                // Compares the integer quotient of param1 and param3 with SELECT_MONO to choose
                // the removal. A match removes by item id and amount; otherwise the entry is
                // removed by unique id.
                if (constElement.param1 / constElement.param3 == SelectManager.SELECT_MONO)
                {
                    InventoryCacheManager.REAL_INVENTORY_CACHE_MANAGER.RemoveElement(InventoryType.ITEM, item.item_id, item.item_number);
                }
                else
                {
                    InventoryCacheManager.REAL_INVENTORY_CACHE_MANAGER.RemoveElement(InventoryType.ITEM, item.item_unique_id);
                }
                UpdateSellItemInfo(item.item_id, item.item_number, item.item_unique_id);
            }
        }

        CommonUtilBase.DeleteConnectDialog();

        CommonUtilBase.EnvironmentRevert();

        if (isSellSuccess)
        {
            m_IsEndSendSellItem = true;

            if( m_Manager.IsGuildPointGet )
            {
                // _result here holds the last guild API result in guild mode, or its default value
                // otherwise. The sell response's own result is not passed in.
                yield return UIUtility.AlertIfFailed(_result);
                if (_result != ServerApiResult.SUCCESS)
                {
                    CommonUtilBase.PopupServerAcquisitionFailure(() =>
                    {
                        OKButtonState();
                    });

                    yield break;
                }
                // Uses integer division. If the rate were 10, a GP of 2505 would give 250.
                m_Manager.m_SavePos = (int)(GP / ShopWindowManager.GUILD_POINT_CONVERT_RATE);
            }
            else {
                yield return UIUtility.AlertIfFailed(_result);
            }
        }
        else
        {
            // On failure the window returns to Main at full scale so the user can try again or
            // cancel. m_IsEndSendSellItem stays false, so Ok_Wait never advances from this run.
            m_ExecState = eExecState.Main;
            this.transform.localScale = Vector3.one;

            switch (DataContainer.INSTANCE.deviceType)
            {
                case DataContainer.DeviceType.SP:
                    {
                        // On the SP device type, a not-found-item error replaces the description
                        // text with an error message.
                        if (CommonUtil.errorMessage == SpServerErrorCodeList.NOT_FOUND_ITEM)
                        {
							QuestInfoPanelManager.Instance.SetTitle();
                            m_DescriptionLabel.GetComponent<UILabel>().text = StringTable.GetStringTable(StringTable.TableData.ITEM_EXCHANGE_SELL_ERROR_6);
                        }
                        break;
                    }

                case DataContainer.DeviceType.PC:
                    {
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Only itemNo and itemCount are used. The count is passed negated so that the quest panel
    /// subtracts the sold amount.
    /// </summary>
    private void UpdateSellItemInfo(int itemNo, int itemCount, long itemUniqueNo)
    {
        QuestInfoPanelManager.Instance.SetTargetItemInfo(itemNo, -itemCount);
        QuestInfoPanelManager.Instance.UpdateLabelText();
    }

    public void SetManager( ShopWindowManager _manager )
    {
        m_Manager = _manager;
    }

    /// <summary>
    /// Must run before each showing. It reactivates the window, restores its scale and resets the
    /// state and flags so that Update rebuilds the description. The click-blocking collider is
    /// sized to 1.5 times the UI root so that it covers the screen behind the window.
    /// </summary>
    public void Boot()
    {
        CommonUtilBase.SetActiveRecursively(gameObject, true);
        m_ExecState = eExecState.Main;
        this.transform.localScale = Vector3.one;
        m_IgnoreButtonCollision.enabled = true;
        m_IgnoreButtonCollision.size = new Vector3(GameSystemBase.UIRootWidth * 1.5f, GameSystemBase.UIRootHeight * 1.5f, 1.0f);

        m_ScrollBar.scrollValue = 0.0f;

        m_Select = eSelect.Invalid;
        m_IsUpdate = true;
        m_IsEndSendSellItem = false;
    }

    public void End()
    {
        CommonUtilBase.SetActiveRecursively(gameObject, false);
    }

    /// <summary>
    /// Moves the description area up and gives it a fixed size. It then adds a row showing the
    /// total guild points for the sale. The drag collider and the scroll bar are resized to match
    /// the new area.
    /// </summary>
    void ChangeGuildPointGetDisp()
    {
        // 説明コンポーネントを上にずらす
        m_DescriptionBack.transform.localPosition = new Vector3( -10f, 106f, -1f );

        UIPanel panel_com = m_Description.GetComponent<UIPanel>();
        panel_com.clipRange = new Vector4( -10f, 5f, 450f, 250f );

        m_Description.transform.localPosition = new Vector3( 0f, 100f, -1f );
        m_DescriptionBack.transform.localScale = new Vector3( 450f, 250f, 1f );


        // 売却額合計を提供ボタン下に追加する表示
        int sum = 0;

        // The total is the sum of paymentValue times count, skipping items missing from the item
        // data. For example, one item worth 30 with count 4 plus one worth 5 with count 2 gives
        // 130.
        foreach( var work in m_Manager.SellItemInfoList )
        {
            ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(work.itemNo);

            if( item == null )
                continue;

            sum += (item.paymentValue * work.count);
        }

        ShopUtil.AddGuildPointUI( base.gameObject, m_atlas, new Vector3( 0f, -80f, -1f ), new Vector3( 400f, 50f, 1f ),
                                  m_TitleLabel.gameObject,
                                  m_Manager.m_TextDict[ ( int )ShopWindowManager.TextIndex.SAVE_POINT ] + Module.Strings.System.COLON,
                                  new Vector3( -180f, -80f, -1f ), new Vector3( 20f, 20f, 1f ),
                                  CommonUtil.GetTextOfMoneyAmount(sum, false),
                                  new Vector3( 190f, -80f, -1f ), new Vector3( 20f, 20f, 1f ) );

        // ドラッグオブジェクトの位置を、説明エリアが上にずれた分下げて当たり判定を更新
        m_DragObjCollision.transform.localPosition = new Vector3( -10f, 106f, -1f );
        m_DragObjCollision.size = new Vector3( 450f, 250f, 1f );

        // スクロールバーも表示位置にあわせる
        m_ScrollBarFore.transform.localScale = new Vector3( 30f, 250f, 1f );
        m_ScrollBarBack.transform.localScale = new Vector3( 30f, 250f, 1f );
    }

    private void SetFocus()
    {
        // Focus moves through the list in the order it returns: the center objects, then OK, then
        // Cancel.
        UIFocusableComponent.CreateAndSetFocus(
            GetFocusObjList().ToArray(),
            UIFocusableComponent.OperationMode.OPERATING, this.gameObject
        );
    }

    private List<GameObject> GetFocusObjList()
    {
        var ret_list = new List<GameObject>();

        ret_list.Add(transform.Find(Module.Strings.Window.CENTER_OBJECTS).gameObject);
        ret_list.Add(m_OkButton);
        ret_list.Add(m_CancelButton);

        return ret_list;
    }

}
