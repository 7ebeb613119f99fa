/*
 * Lets the player choose how many of one configured coin item to spend on a recycle exchange, then
 * sends that choice to the server. Init keeps the unlocked inventory stacks of that item number
 * and sums their counts, which become the count input's maximum and the figure shown in the item
 * bar. The OK button opens a yes/no dialog. On yes, CheckRecycleItem splits the chosen count
 * across the kept stacks, and the Recycle coroutine sends them. On success, closing the result
 * window makes the parent manager reload before WindowAction reports SUCCESS and this window is
 * destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AvatarRecycleCoinWindow : UiPanelControl
{
    [SerializeField]
    private UILabel m_TitleLabel = null;
    [SerializeField]
    private DispItemBarBase m_DispItemBar = null;
    [SerializeField]
    private CountInput m_CountInput = null;
    [SerializeField]
    private UILabel m_BackButtonLabel = null;
    [SerializeField]
    private UILabel m_OKButtonLabel = null;
    [SerializeField]
    private UISprite m_OKButtonSprite = null;
    [SerializeField]
    private GameObject m_OKButtonObj = null;
    [SerializeField]
    private UILabel m_MsgLabel1 = null;
    [SerializeField]
    private UILabel m_MsgLabel2 = null;

    /// <summary>
    /// The full inventory handed to Init; m_AvatarExchangeItemList below is the filtered subset,
    /// and its order decides which stacks are spent first.
    /// </summary>
    private List<InventoryListResponsePacket.Bag> m_ItemList;
    private List<InventoryListResponsePacket.Bag> m_AvatarExchangeItemList;
    /// <summary>
    /// Holds the confirmation dialog's GameObject; OnBackKey tests it with Unity's object bool,
    /// which turns false once that dialog is destroyed.
    /// </summary>
    private GameObject dialog { get; set; }
    public Action<GameConstants.WindowResult> WindowAction { get; set; }
    private UIFocusableComponent m_FocusCom = null;

    public static AvatarRecycleCoinWindow Create() {
        AvatarRecycleCoinWindow window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "AvatarRecycleCoinWindow").GetComponent<AvatarRecycleCoinWindow>();
        return window;
    }

    protected override void Awake() {
        base.Awake();

        m_ItemList = new List<InventoryListResponsePacket.Bag>();
        m_AvatarExchangeItemList = new List<InventoryListResponsePacket.Bag>();

        // A no-op default, so the WindowAction calls below don't throw when a caller never assigns
        // a handler.
        WindowAction = (GameConstants.WindowResult res) => { };

        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.FITTINGROOM_SHOP_INFO11);
        m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_1);
        m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.FITTINGROOM_SHOP_INFO10);

        m_MsgLabel1.text = StringTable.GetStringTable(StringTable.TableData.EQUIP_ITEM_INFO1);
        m_MsgLabel2.text = StringTable.GetStringTable(StringTable.TableData.COMMON_SYSTEM_PLEASE_WAIT);
    }

    private void Start() {
        SetFocus();
    }

    public void Init(List<InventoryListResponsePacket.Bag> itemList) {
        m_ItemList = itemList;

        m_AvatarExchangeItemList = new List<InventoryListResponsePacket.Bag>();

        // 交換に使用するアバターアイテム
        ConstElement element = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AVATARRECYCLE_USE_ITEMNO);

        // With no configured coin item the window reports CANCEL and returns, leaving the count
        // input and item bar unset; it does not destroy itself here.
        if (element == null) {
            WindowAction((GameConstants.WindowResult)GameConstants.WindowResult.CANCEL);
            return;
        }
        // The first config value is the coin item number; int.Parse throws if it is not numeric.
        int useNO = int.Parse(element.value[0]);
        int totalCount = 0;

        foreach (var i in m_ItemList) {

            // Keeps only unlocked stacks of the coin item. Example: unlocked 3, locked 5 and
            // unlocked 2 give two kept stacks and a total of 5.
            if (i.itemNo != useNO || i.locked) continue;

            m_AvatarExchangeItemList.Add(i);
            totalCount += i.itemCount;
        }

        // The count starts at 1 even when the total is 0, so MinCnt then exceeds MaxCnt; the OK
        // button is disabled for that case instead.
        m_CountInput.NowCnt = 1;

        m_CountInput.MinCnt = 1;
        m_CountInput.MaxCnt = totalCount;

        if (totalCount == 0)
            OKButtonOff();

        //アバター交換コイン一覧
        InventoryListResponsePacket.Bag avatarExchangeItem = new InventoryListResponsePacket.Bag();
        avatarExchangeItem.itemCount = totalCount;
        avatarExchangeItem.itemNo = useNO;

        m_DispItemBar.SetItemInfo(avatarExchangeItem);
    }

    //リサイクル用ボタン動作停止
    private void OKButtonOff() {
        // Greying the label and sprite is only visual; turning off the collider is what stops
        // clicks from reaching OnChildClick.
        m_OKButtonLabel.color = Color.gray;
        m_OKButtonSprite.color = Color.gray;
        m_OKButtonObj.GetComponent<Collider>().enabled = false;
    }

    /// <summary>
    /// Buttons are told apart by their GameObject name, which must match these constants.
    /// </summary>
    public override void OnChildClick(GameObject component) {
        switch (component.name) {
            case GameConstants.UI_RECYCLE_BUTTON:
                ClickOKButton();
                break;
            case GameConstants.UI_BACK_BUTTON:
                WindowAction((GameConstants.WindowResult)GameConstants.WindowResult.CANCEL);
                Destroy(gameObject);
                break;
        }
    }

    public override void OnBackKey() {
        // Back is ignored while the confirmation dialog still exists, so it can't close this
        // window under the dialog.
        if (dialog) {
            return;
        }
        WindowAction((GameConstants.WindowResult)GameConstants.WindowResult.CANCEL);
        Destroy(gameObject);
    }

    //リサイクルOK処理
    private void ClickOKButton() {
        // CheckRecycleItem runs when the dialog is answered; the message is formatted with the
        // count chosen at the time of the click.
        YesNoExec exec = YesNoExec.Create(CheckRecycleItem, StringTable.GetStringTable(StringTable.TableData.FITTINGROOM_SHOP_INFO12), string.Format(StringTable.GetStringTable(StringTable.TableData.EQUIP_ITEM_RECYCLE_COST_INFO), m_CountInput.NowCnt));
        exec.SetButtonText(StringTable.GetStringTable(StringTable.TableData.FITTINGROOM_SHOP_INFO10), StringTable.GetStringTable(StringTable.TableData.COMMON_CANCEL));
        dialog = exec.gameObject;
    }

    private IEnumerator Recycle(MinimumItemInfo[] use_items) {
        //交換ガラポン情報の取得
        ConstElement item = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.RECYCLE_GAIN_ITEM_NO);
        // If the gain-item config is missing, 0 is sent to the server and used in the item lookup.
        int recycleNo = 0;

        if (item != null) {
            recycleNo = int.Parse(item.value[0]);
        }

        CommonUtilBase.CreateConnectDialog();
        CreationResponsePacket resPacket = null;
        // The response is captured through the callback and read once the server call's coroutine
        // has finished.
        yield return CommonApi.RecycleStartByCoin((CreationResponsePacket res) => {
            resPacket = res;
        }, recycleNo, use_items);
        CommonUtilBase.DeleteConnectDialog();

        var errCode = resPacket.result;

        if (errCode == ServerApiResult.SUCCESS) {
            //交換時に得られるパーツの取得
            ItemElement getItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(recycleNo);

            CreateSuccessWindow window = CreateSuccessWindow.Create(
        (GameConstants.WindowResult res) => {
            // Runs on the manager because this GameObject is deactivated below, and an inactive
            // GameObject can't run coroutines.
            CreateWindowManager.m_inst.StartCoroutine(InitTask());
        }
    );
            window.OneMoreButtonLabeltext = StringTable.GetStringTable(StringTable.TableData.COMMON_12);

            // The garage variant appends the garage text to the count label; both branches then
            // lay out the window the same way.
            if (resPacket.created_in_garage) {
                window.LabelSet(StringTable.GetStringTable(StringTable.TableData.COMMON_GET_ITEM_COIN), StringTable.GetStringTable(StringTable.TableData.COMMON_GET_ITEM_COIN_COUNT) + "" + StringTable.GetStringTable(StringTable.TableData.COMMON_GET_ITEM_COIN_GARAGE), getItem, resPacket.amount);
                window.WindowReposition();
                window.CategoryButtonOff();
            }
            else {
                window.LabelSet(StringTable.GetStringTable(StringTable.TableData.COMMON_GET_ITEM_COIN), StringTable.GetStringTable(StringTable.TableData.COMMON_GET_ITEM_COIN_COUNT), getItem, resPacket.amount);
                window.WindowReposition();
                window.CategoryButtonOff();
            }

            // Hidden rather than destroyed, so InitTask can still report to WindowAction and
            // destroy this object later.
            gameObject.SetActive(false);
        }
        else if (errCode == ServerApiResult.RECYCLE_NOT_ENOUGH_COUNT) {
            // Not enough coins: after the message is acknowledged, the window reports OK and
            // closes.
            OkWindowExec.Create((ok) => { WindowAction((GameConstants.WindowResult)GameConstants.WindowResult.OK); Destroy(gameObject); }, StringTable.GetStringTable(StringTable.TableData.COMMON_CONFIRMATION), StringTable.GetStringTable(StringTable.TableData.AVATARRECYCLE_ERROE1));
        }
        else {
            OkWindowExec.Create((ok) => { WindowAction((GameConstants.WindowResult)GameConstants.WindowResult.OK); Destroy(gameObject); }, StringTable.GetStringTable(StringTable.TableData.COMMON_CONFIRMATION), StringTable.GetStringTable(StringTable.TableData.AVATAR_ERROR_10));
        }
    }

    /// <summary>
    /// The parent manager's InitExec reloads everything; only after it finishes is SUCCESS
    /// reported.
    /// </summary>
    private IEnumerator InitTask() {
        //初期化は親が全て行う
        CommonUtilBase.CreateConnectDialog();
        yield return CreateWindowManager.m_inst.StartCoroutine(CreateWindowManager.m_inst.InitExec());
        CommonUtilBase.DeleteConnectDialog();
        WindowAction((GameConstants.WindowResult)GameConstants.WindowResult.SUCCESS);
        Destroy(gameObject);
    }

    private void SetFocus() {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.POSITION, gameObject);
        AddFocusEle();
    }

    /// <summary>
    /// The Back button is focused through its label's parent, and the count input supplies its own
    /// focusable parts.
    /// </summary>
    private List<GameObject> GetFocusObjList() {
        var lst = new List<GameObject>();
        lst.Add(m_BackButtonLabel.transform.parent.gameObject);
        lst.Add(m_OKButtonObj);
        lst.AddRange(m_CountInput.GetFocusObjList());

        return lst;
    }

    private void AddFocusEle() {
        // Default left and right moves are turned off so that only these links steer focus. Each
        // link ties one control to four others. The input field and its two arrows cycle among
        // themselves and share Back and OK as neighbours. OK and Back link to each other and to
        // the input field.
        m_FocusCom.disableDefaultLRMove = true;
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_CountInput.InputObj, m_BackButtonLabel.transform.parent.gameObject, m_OKButtonObj, m_CountInput.UpArrowObj, m_CountInput.DownArrowObj)); ;
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_CountInput.UpArrowObj, m_BackButtonLabel.transform.parent.gameObject, m_OKButtonObj, m_CountInput.DownArrowObj, m_CountInput.InputObj)); ;
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_CountInput.DownArrowObj,m_BackButtonLabel.transform.parent.gameObject, m_OKButtonObj, m_CountInput.InputObj, m_CountInput.UpArrowObj)); ;
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_OKButtonObj, m_CountInput.InputObj, m_BackButtonLabel.transform.parent.gameObject, m_BackButtonLabel.transform.parent.gameObject, m_BackButtonLabel.transform.parent.gameObject));
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BackButtonLabel.transform.parent.gameObject, m_OKButtonObj, m_CountInput.InputObj, m_OKButtonObj, m_OKButtonObj));
    }

    private void CheckRecycleItem(bool res) {

        // A "no" answer does nothing, and the window stays open.
        if (!res) return;

        List<MinimumItemInfo> use_items = new List<MinimumItemInfo>();
        int nowAmount = m_CountInput.NowCnt;

        // Spends the chosen count greedily in stack order. Example: stacks 3 and 2 with a count of
        // 4 give amounts 3 and 1, and then the loop breaks.
        foreach (var i in m_AvatarExchangeItemList) {
            MinimumItemInfo item = new MinimumItemInfo();
            item.item_no = i.itemNo;
            item.item_uid = i.itemUniqueNo;

            // A stack that covers the rest takes only what is left, and the loop stops there.
            if (nowAmount <= i.itemCount) {
                item.item_amount = nowAmount;
                use_items.Add(item);
                break;
            }
            else {
                nowAmount -= i.itemCount;
                item.item_amount = i.itemCount;
                use_items.Add(item);
            }
        }

        StartCoroutine(this.Recycle(use_items.ToArray()));
    }
}
