/*
 * Confirmation panel for putting an inventory item up for sale at a street stall. Init clears
 * earlier state, works out the commission, fills the labels and starts a description coroutine.
 * That coroutine's callback sets isInitialized, so the OK and Cancel handlers do nothing until it
 * has run. OK runs PushOK, which disables both buttons, calls CommonApi.AuctionUploadStart with
 * arguments chosen by StreetStallManager.m_SellType, and then shows a result dialog before moving
 * the stall manager to another screen. Cancel and the back key return to the sell input screen
 * with the same item and clear the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 露天商売 出品確定画面
/// </summary>
public class StStallSellConfirmWindow : UiPanelControl
{

    private const string BLUE_COLOR = "[4CCCFF]";
    public StStallSellConfirmWindow() { }
    UILabel m_AlartMessage;
    UILabel m_Message;
    ItemElement m_ItemInfo;
    /// <summary>[品名]</summary>
    DispItemBarBase m_DispBarBase;

    /// <summary>アプローブ内の説明情報</summary>
    ItemDescription.ItemDescInfo m_ItemDescInfo;

    /// <summary>説明文変更も遅延</summary>
    float m_attDeltaTime = 0;

    /// <summary>アイテムの説明パネル</summary>
    ItemDescPanel m_ItemDescPanel;


    InventoryListResponsePacket.Bag m_Item;
    string m_Description;
    int m_Price;
    int m_Commission;

    UILabel m_PriceLabelCom;
    UILabel m_PassInputLabel;

    /// <summary>戻るかなリロードフラグ</summary>
    bool m_isBackKey;

    /// <summary>初期化完了フラグ</summary>
    bool isInitialized;

    /// <summary>続行ボタン</summary>
    BoxCollider m_OKButtonCol;

    /// <summary>キャンセルボタン</summary>
    BoxCollider m_CancelButtonCol;

    /// <summary>
    /// Finds every child component by a fixed hierarchy path, so renaming or moving these nodes in
    /// the prefab breaks these lookups. It builds the focus list here so it exists before the first
    /// frame, and it sets m_isBackKey so Cancel returns to sell input.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        //アイテムの説明パネル
        m_ItemDescPanel = this.transform.Find("Offset/DscPanel").GetComponent<ItemDescPanel>();
        //アイテム情報詳細を表示する為に必要なバー
        m_DispBarBase = this.transform.Find("Offset/AnimationBox/DispItemBar").GetComponent<DispItemBarBase>();

        m_AlartMessage = this.transform.Find("Offset/WindowYellow/Window/MesText0").GetComponent<UILabel>();
        m_Message = this.transform.Find("Offset/WindowOfAnnounce/Window/MesText0").GetComponent<UILabel>();

        m_OKButtonCol = this.transform.Find("Offset/Button_Root/Button_RegistrationConfirm01").GetComponent<BoxCollider>();
        m_CancelButtonCol = this.gameObject.transform.Find("Offset/Button_Root/Button_Cancel").GetComponent<BoxCollider>();


        m_PassInputLabel = this.transform.Find("Offset/NameBack/depositLabel").gameObject.GetComponent<UILabel>();
        m_PriceLabelCom = this.transform.Find("Offset/Price_Frame/Label_Com").GetComponent<UILabel>();

        SetFocus();

        m_isBackKey = true;
    }

    private void SetText()
    {
        // Labels come from the manager's text dictionary keyed by TEXT_KEY. The confirm button is
        // the only one that uses GetText; the others index m_TextDict directly.
        StreetStallManager inst = StreetStallManager.inst;

        this.transform.Find("Offset/WindowYellow/Window/Label").GetComponent<UILabel>().text = inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.ANAT_NAME];
        this.transform.Find("Offset/NameBack/Label").GetComponent<UILabel>().text = inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.SECRET_KEY_NAME];
        this.transform.Find("Offset/Button_Root/Button_Cancel/Label01").GetComponent<UILabel>().text = inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.BUTTON_BACK];
        this.transform.Find("Offset/Button_Root/Button_RegistrationConfirm01/Label01").GetComponent<UILabel>().text = inst.GetText(StreetStallManager.TEXT_KEY.SLC_PASS_NAME);
        this.transform.Find("Offset/Price_Frame/Label").GetComponent<UILabel>().text = inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.QUEST_SELL];
    }


    void Start()
    {
        //--------------------- 文言は言語対応等で静的化 ---------------------
        SetText();
        // Passes the panel's GameObject to the same CommonApiBase.AddDeleteUIObject call that
        // PushOK uses for the dialogs it creates.
        CommonApiBase.AddDeleteUIObject(this.gameObject);
    }




    /// <summary>
    /// 詳細バーの出品価格の参照インスタンスを渡す
    /// </summary>
    /// <param name="in_Element"></param>
    public void SetItemElement(ItemElement in_Element)
    {
        // Init replaces this reference through Clear and an item data lookup, so a value set here
        // only lasts until the next Init.
        m_ItemInfo = in_Element;
    }

    /// <summary>
    /// Buttons are matched by GameObject name, so these strings must match the names in the
    /// hierarchy paths used in Awake.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        if (component == null)
            return;

        
        //キャンセルボタン
        if (component.name == "Button_Cancel")
        {
            PushCancel();
        }
        //続行
        else if (component.name == "Button_RegistrationConfirm01")
        {
            // PushOK yields on network calls and dialogs, so it has to run as a coroutine on this
            // component.
            var func = PushOK();
            StartCoroutine(func);
        }
    }

    public override void OnBackKey()
    {
        // ButtonOnOff(false) disables this collider while PushOK is running, so the back key is
        // ignored during the request and the result dialog.
        if(m_CancelButtonCol.enabled)
        {
            PushCancel();
        }        
    }

    /// <summary>入力したパスワードを渡す処理</summary>
    IEnumerator PushOK()
    {
        // Init's description callback has not run yet, so m_Item and the description bar may still
        // be empty; sending now would list incomplete data.
        if (!isInitialized)
        {
            yield break;
        }

        StreetStallManager inst = StreetStallManager.inst;
        // Disables both buttons and the back key so a second tap cannot send a duplicate listing
        // while the request is pending.
        ButtonOnOff(false);

        ServerApiResult? result = null;
        string pass = null;
        // An empty password label is sent as null rather than an empty string.
        if (m_PassInputLabel.text != string.Empty)
        {
            pass = m_PassInputLabel.text;
        }

        #region 出品開始API
        CommonUtilBase.CreateConnectDialog();
        // The three branches differ only in their trailing arguments. PREMIUM_APPOINT passes 0L
        // plus an extra true, PREMIUM passes the manager's PremiumTicketUID, and a normal sale
        // passes null.
        if (StreetStallManager.inst.m_SellType == StreetStallManager.SellType.PREMIUM_APPOINT)//プレミアム指定露天の場合
        {
            yield return CommonApi.AuctionUploadStart(
                (x) => result = x,
                inst.m_isSelectGarage,
                m_Item.itemUniqueNo,
                m_Item.itemCount,
                m_Price,
                null,
                null,
                pass,
                0L,
                true);
        }
        // 露天プレミアム商会アクセス券
        else if (StreetStallManager.inst.m_SellType == StreetStallManager.SellType.PREMIUM)
        {
            yield return CommonApi.AuctionUploadStart(
                (x) => result = x,
                inst.m_isSelectGarage,
                m_Item.itemUniqueNo,
                m_Item.itemCount,
                m_Price,
                null,
                null,
                pass,
                StreetStallManager.inst.PremiumTicketUID);
        }
        else
        {
            yield return CommonApi.AuctionUploadStart(
                (x) => result = x,
                inst.m_isSelectGarage,
                m_Item.itemUniqueNo,
                m_Item.itemCount,
                m_Price,
                null,
                null,
                pass,
                null);
        }
        CommonUtilBase.DeleteConnectDialog();
        #endregion

        // result is set by the callback lambda during the awaited API call and is read only after
        // that call has returned.
        if (result.Value == ServerApiResult.Success)
        {
            string itemName = m_DispBarBase.NameLabel.text;
            OKWindowWithFrame okframe = OKWindowWithFrame.Create(false);
            CommonApiBase.AddDeleteUIObject(okframe.gameObject);
            okframe.SetMsg(inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.COM_WARN_TITLE],
                           string.Format(inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.SLC_WAR_MESSAGE], itemName, m_Item.itemCount),
                           StringTable.GetStringTable(StringTable.TableData.GimmickText_159));
            okframe.SetModal();

            // Buttons stay disabled until the player closes this modal. Closing it re-enables them
            // and returns the manager to its first selection screen.
            okframe.ClickAction = () => {
                StreetStallManager.inst.ChangeFirstSelect(); ButtonOnOff(true);
            };

            // Shortcut refresh uses the item number when itemKind is 1 and the unique number for
            // equipment; any other item gets no shortcut update.
            if (m_ItemInfo.itemKind == 1)
            {
                yield return ShortCutManager.m_inst.ItemShortCutUpdate(m_ItemInfo.itemNo);
            }
            else if (m_ItemInfo.isEquipItem)
            {
                yield return GameSystem.inst.StartCoroutine(ShortCutManager.m_inst.ItemShortCutUpdate(m_Item.itemUniqueNo));
            }

            yield return CommonUtilBase.StartCoroutine(QuestInfoPanelManager.Instance.UpdateTargetInfo(null, false));
        }
        else
        {
            // For any non-success result, an error window is created under "SystemUI Root".
            // BadRequest and all other failures use the same title but different message keys.
            GameObject work = CommonApiBase.CreateUi("SystemUI Root", "CommonOkWindow");
            OKWindow ok = work.AddComponent<OKWindow>();
            CommonApiBase.AddDeleteUIObject(work.gameObject);

            if (result.Value == ServerApiResult.BadRequest)
            {
                ok.SetText(inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.COM_COMMON_MESSAGE_3], inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.COM_ERR_MESSAGE3]);
            }
            else
            {
                ok.SetText(inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.COM_COMMON_MESSAGE_3], inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.COM_ERR_MESSAGE1]);
            }

            // The coroutine polls every frame until the player closes the error window, then
            // destroys it.
            while (work.activeSelf)
            {
                yield return null;
            }
            Object.DestroyImmediate(work);

            // On BadRequest the player goes back to the sell input screen with the same bag so it
            // can be changed. Any other failure goes back to the first selection screen.
            if (result.Value == ServerApiResult.BadRequest)
            {
                StreetStallManager.inst.ChangeSellInput(true, m_Item);
            }
            else
            {
                StreetStallManager.inst.ChangeFirstSelect();
            }
            ButtonOnOff(true);
        }
    }

    /// <summary>戻る処理</summary>
    void PushCancel()
    {
        // Uses the same guard as PushOK, so Cancel does nothing until the description has loaded.
        if (!isInitialized)
        {
            return;
        }

        // m_isBackKey is false only while ButtonOnOff(false) is in effect; in that case the panel
        // is cleared without moving to the sell input screen.
        if (m_isBackKey)
        {
            StreetStallManager.inst.ChangeSellInput(true, m_Item);
        }
        Clear();
    }


    /// <summary>情報のクリア</summary>
    void Clear()
    {
        // Resetting isInitialized first blocks OK and Cancel until a later Init's description
        // callback sets it again.
        isInitialized = false;
        m_Item = default(InventoryListResponsePacket.Bag);
        m_ItemInfo = null;
        m_AlartMessage.text = string.Empty;
        m_Message.text = string.Empty;

        m_Price = 0;
        m_PriceLabelCom.text = string.Empty;

        m_PassInputLabel.text = string.Empty;
        m_DispBarBase.ItemCountLabel.text = string.Empty;

        //説明文をクリア
        m_ItemDescInfo = default(ItemDescription.ItemDescInfo);
        m_ItemDescPanel.DescText = string.Empty;
        // Passes a default description and a null item element so the bar drops what it showed
        // before.
        m_DispBarBase.SetItemDescInfo(m_ItemDescInfo, m_ItemInfo);
    }

    /// <summary>コンポーネント設定用(遷移してきた際に実行)</summary>
    public void Init(string pass, InventoryListResponsePacket.Bag bag, int price)
    {
        // Clears first so nothing from an earlier item remains if the panel is reused.
        Clear();
        var inst = StreetStallManager.inst;

        m_Message.text = inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.SLC_ATENTION_MESSAGE];

        m_Item = bag;
        m_ItemInfo = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);

        m_Price = price;

        // Commission is the price times a rate from the manager, truncated to int, doubled for
        // PREMIUM_APPOINT, then reduced by the guild effect fraction. Example: price 1000 at rate
        // 0.05 gives 50, doubled to 100; with an effect of 0.2 the result is 100 - 20 = 80.
        m_Commission = (int)(m_Price * StreetStallManager.inst.GetCommissionPer(m_Price));
        if (StreetStallManager.inst.m_SellType == StreetStallManager.SellType.PREMIUM_APPOINT)
        {
            m_Commission *= 2;
        }

        m_Commission -= (int)(m_Commission * StreetStallManager.inst.UseGuildStyleEffect2);

        m_AlartMessage.text = string.Format(inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.SLC_COMMISION_MESSAGE], m_Commission);

        m_PriceLabelCom.text = CommonUtil.GetTextOfMoneyAmount(m_Price, true) + inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.QUEST_ZENY];

        m_DispBarBase.ItemCountLabel.text = m_Item.itemCount.ToString();

        m_PassInputLabel.text = pass;

        // 説明設定
        DescSet();
    }

    void DescSet()
    {
        // The item element is looked up here and captured by the callback, so the bar gets the
        // element for the same bag the description was built from.
        var item_ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);

        // The callback runs when ItemDescription.SetDescription delivers the description. Only
        // then does isInitialized become true, which makes OK and Cancel usable.
        this.StartCoroutine(ItemDescription.SetDescription(m_Item, 0, (descInfo) => {
            m_ItemDescInfo = descInfo;
            m_attDeltaTime = 0;
            m_ItemDescPanel.DescText = descInfo.desc;
            m_DispBarBase.SetItemDescInfo(descInfo, item_ele);
            isInitialized = true;
        }));
    }

    void ButtonOnOff(bool isFlag)
    {
        m_OKButtonCol.enabled = isFlag;
        m_CancelButtonCol.enabled = isFlag;

        // m_isBackKey follows the button state, so PushCancel knows whether to return to the sell
        // input screen.
        m_isBackKey = isFlag;
    }


    /// <summary>フォーカスリストを設定</summary>
    void SetFocus()
    {
        UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.DENY_FLICK, this.gameObject);
    }

    //--------------------------------フォーカス移動------------------------------------
    /// <summary>
    /// FocusableComponentにセットするオブジェクトリストを取得
    /// </summary>
    /// <returns></returns>
    List<GameObject> GetFocusObjList()
    {
        // Focus order puts the description panel's objects first, then OK, then Cancel; changing
        // this order changes how focus moves between them.
        List<GameObject> focusList = new List<GameObject>();
        focusList.AddRange(m_ItemDescPanel.GetFocusObjList());
        focusList.Add(this.transform.Find("Offset/Button_Root/Button_RegistrationConfirm01").gameObject);
        focusList.Add(this.transform.Find("Offset/Button_Root/Button_Cancel").gameObject);
        return focusList;
    }
}
