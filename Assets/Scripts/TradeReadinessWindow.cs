/*
 * Shows a pending trade offer before it is accepted or aborted: the bars and sum show
 * requestTradeInfo and a companion partner window shows applyingTradeInfo. Create builds the panel
 * and Init fills the labels, opens the partner window, starts InfoUpdate and sets focus. Aborting
 * goes from OnClickTask to a yes/no prompt, then InterruptionCoroutine builds a summary of the
 * items and money and InterruptionExec makes the server calls. Each exit path shown here invokes
 * result and destroys both this panel and the partner window, so the two are hidden and shown
 * together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TradeReadinessWindow : UiPanelControl
{
    [SerializeField]
    private UILabel TitleLabel;
    [SerializeField]
    private UILabel InterruptionButtonLabel;
    [SerializeField]
    private UILabel BackButtonLabel;
    [SerializeField]
    private UILabel ItemTextLabel;
    [SerializeField]
    private UILabel SumTextLabel;
    [SerializeField]
    private UILabel TextLabel;
    [SerializeField]
    private UILabel AddressLabel;
    [SerializeField]
    private UILabel SumLabel;
    /// <summary>
    /// Fixed item slots; InfoUpdate fills them by index from requestTradeInfo.itemS, and
    /// InterruptionCoroutine reads them back by the same index.
    /// </summary>
    [SerializeField]
    private TradeItemBar[] selectItemBar;

    /// <summary>
    /// Companion window created in Init; it is hidden, shown and destroyed together with this
    /// panel.
    /// </summary>
    private TradePartnerContentWindow partnerContent;
    /// <summary>
    /// Trade shown in the partner window; its display_no is what TradeRefuseStart receives after a
    /// successful download.
    /// </summary>
    private TradeListResponse.TradeDisplayInfo applyingTradeInfo;
    private TradeListResponse.TradeDisplayInfo requestTradeInfo;
    private UIFocusableComponent m_FocusCom;
    private Action<GameConstants.WindowResult> result;

    private readonly string SELECT_METHOD_NAME = Module.gwn<string>(2389323519u);
    /// <summary>
    /// Grey applied to slots that have no item to show.
    /// </summary>
    private readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);

    public static TradeReadinessWindow Create(Action<GameConstants.WindowResult> res, TradeListResponse.TradeDisplayInfo info, TradeListResponse.TradeDisplayInfo req_info, string sentPlayerName, int sendPlayerNo)
    {
        TradeReadinessWindow window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwp<string>(3365884878u)).GetComponent<TradeReadinessWindow>();
        window.Init(res, info, req_info, sentPlayerName, sendPlayerNo);
        return window;
    }

    private void Init(Action<GameConstants.WindowResult> res, TradeListResponse.TradeDisplayInfo info, TradeListResponse.TradeDisplayInfo req_info, string sentPlayerName, int sendPlayerNo)
    {
        result = res;
        applyingTradeInfo = info;
        requestTradeInfo = req_info;
        TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TradeReadinessTitle);
        InterruptionButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TradeInterruptionButton);
        BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Back);
        ItemTextLabel.text = StringTable.GetStringTable(StringTable.TableData.TradeItemText);
        // The partner window must exist before SetFocus runs, because GetFocusObjList adds the
        // partner window's focus objects.
        partnerContent = TradePartnerContentWindow.Create(applyingTradeInfo, StringTable.GetStringTable(StringTable.TableData.TradePartnerContentTitle), sentPlayerName, sendPlayerNo, gameObject);
        SumTextLabel.text = StringTable.GetStringTable(StringTable.TableData.TradeSumText);
        TextLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TradeReadinessMessage), sentPlayerName);
        StartCoroutine(InfoUpdate());
        SetFocus();
    }

    private IEnumerator InfoUpdate()
    {
        AddressLabel.text = PlayerController.inst.fieldPlayer.playerName;
        // Shows the net amount, for example money 1000 and commission_amount 50 show 950;
        // InterruptionCoroutine lists the gross money instead.
        SumLabel.text = CommonUtil.GetTextOfMoneyAmount(requestTradeInfo.money - requestTradeInfo.commission_amount, true) + Module.gwn<string>(1619691633u);

        MinimumItemInfo[] items = requestTradeInfo.itemS;
        for (int i = 0; i < selectItemBar.Length; i++)
        {
            selectItemBar[i].SetEventReceiver(gameObject, SELECT_METHOD_NAME);
            selectItemBar[i].Index = i;

            // Slots past the end of the item list are cleared and greyed, so a stale item is never
            // left showing.
            if (i >= items.Length)
            {
                selectItemBar[i].SetBag(null, 0);
                selectItemBar[i].SetLabel(string.Empty, string.Empty);
                selectItemBar[i].ButtonOffMode(OFF_BUTTON_COLOR);
                continue;
            }

            ItemElement element = null;
            // Entries with a non-positive item_no or amount, or with no item data, are treated as
            // empty slots.
            if (items[i].item_no > 0 && items[i].item_amount > 0)
            {
                element = GlobalResources.GLOBAL_RESOURCES.itemData.find(items[i].item_no);
            }
            if (element == null)
            {
                selectItemBar[i].SetBag(null, 0);
                selectItemBar[i].SetLabel(string.Empty, string.Empty);
                selectItemBar[i].ButtonOffMode(OFF_BUTTON_COLOR);
                continue;
            }

            // Bag is a struct built from the trade entry and is marked unlocked.
            InventoryListResponsePacket.Bag bag = default(InventoryListResponsePacket.Bag);
            bag.itemUniqueNo = items[i].item_uid;
            bag.itemNo = items[i].item_no;
            bag.itemCount = items[i].item_amount;
            bag.locked = false;
            if (element.isWeapon)
            {
                // The coroutine waits for the weapon lookup, and the callback writes into the same
                // bag variable. SetBag reads bag after the wait, so it carries weapon_type if the
                // callback has run by then.
                yield return CommonUtil.GetWeaponUniqueInfoInAuction(items[i].item_uid, 0L, (long uid, ItemInfoWeaponResponsePacket res) =>
                {
                    bag.uneven_reduce = res.weapon_type;
                });
            }
            selectItemBar[i].SetBag(bag, bag.itemCount);
        }
        yield return null;
    }

    /// <summary>
    /// to_garage is false on the first attempt, and the InventoryFull branch retries once with
    /// true. A second InventoryFull therefore reaches the generic error message.
    /// </summary>
    private IEnumerator InterruptionExec(TradeListResponse.TradeDisplayInfo info, bool to_garage, string mess_text, string item_text)
    {
        CommonUtilBase.CreateConnectDialog();
        yield return CommonApi.TradeDownloaddStart((ServerApiResult s_res) =>
        {
            if (s_res == ServerApiResult.Success)
            {
                // Only after a successful download is the trade in applyingTradeInfo refused; the
                // result window then reports Ok whatever dst holds.
                CommonApi.TradeRefuseStart((ServerApiResult dst) =>
                {
                    CommonUtilBase.DeleteConnectDialog();
                    partnerContent.gameObject.SetActive(false);
                    gameObject.SetActive(false);
                    TradeResultWindow.Create((GameConstants.WindowResult res2) =>
                    {
                        result.Invoke(GameConstants.WindowResult.Ok);
                        Destroy(partnerContent.gameObject);
                        Destroy(gameObject);
                    }, StringTable.GetStringTable(StringTable.TableData.TradeInterruptionTitle), StringTable.GetStringTable(StringTable.TableData.TradeInterruptionResult), mess_text, item_text);
                }, applyingTradeInfo.display_no);
                return;
            }

            // The connect dialog is closed before branching, so each failure path starts without
            // it.
            CommonUtilBase.DeleteConnectDialog();
            if (!to_garage && s_res == ServerApiResult.InventoryFull)
            {
                CommonUtilBase.CreateConnectDialog();
                // Retries the download with to_garage true and swaps mess_text for the
                // returned-to-garage notice; the item summary is kept.
                StartCoroutine(InterruptionExec(info, true, StringTable.GetStringTable(StringTable.TableData.TradeReturnedToGarage), item_text));
                return;
            }

            partnerContent.gameObject.SetActive(false);
            gameObject.SetActive(false);
            // Trades already cancelled or completed get their own message; a timeout gets the
            // expired message and any other result gets the generic error. All three still report
            // Ok to the caller.
            if (s_res == ServerApiResult.TradeAlreadyCanceled || s_res == ServerApiResult.TradeAlreadyCompleted)
            {
                OkWindowExec.Create((bool res2) =>
                {
                    result.Invoke(GameConstants.WindowResult.Ok);
                    Destroy(partnerContent.gameObject);
                    Destroy(gameObject);
                }, StringTable.GetStringTable(StringTable.TableData.TradeErrorTitle), StringTable.GetStringTable(StringTable.TableData.TradeAlreadyHandled));
            }
            else
            {
                string title = StringTable.GetStringTable(StringTable.TableData.TradeErrorTitle);
                string message;
                if (s_res == ServerApiResult.TradeTimeOut)
                {
                    message = StringTable.GetStringTable(StringTable.TableData.TradeExpiredMessage);
                }
                else
                {
                    message = StringTable.GetStringTable(StringTable.TableData.TradeErrorMessage);
                }
                OkWindowExec.Create((bool res2) =>
                {
                    result.Invoke(GameConstants.WindowResult.Ok);
                    Destroy(partnerContent.gameObject);
                    Destroy(gameObject);
                }, title, message);
            }
        }, info.display_no, info.exchange_display_no, to_garage);
    }

    /// <summary>
    /// A slot with no bag does nothing. Otherwise both windows are hidden while the detail window
    /// is open and are shown again when it closes; this panel is not destroyed.
    /// </summary>
    private void SelectExec(int index)
    {
        InventoryListResponsePacket.Bag? bag = selectItemBar[index].Bag;
        if (!bag.HasValue)
        {
            return;
        }
        partnerContent.gameObject.SetActive(false);
        gameObject.SetActive(false);
        TradeItemDetailWindow.Create((GameConstants.WindowResult res) =>
        {
            gameObject.SetActive(true);
            partnerContent.gameObject.SetActive(true);
        }, bag.Value);
    }

    public override void OnChildClick(GameObject component)
    {
        StartCoroutine(OnClickTask(component));
    }

    /// <summary>
    /// The component name is compared against two names. The first asks for confirmation before
    /// aborting, and the second closes at once with Cancel; other names are ignored.
    /// </summary>
    protected virtual IEnumerator OnClickTask(GameObject component)
    {
        string name = component.name;
        if (name != null)
        {
            if (name == Module.gwm<string>(1262118007u))
            {
                YesNoExec.Create((bool res) =>
                {
                    if (res)
                    {
                        // InterruptionCoroutine runs only on a yes answer; a no leaves the panel
                        // open unchanged.
                        StartCoroutine(InterruptionCoroutine());
                    }
                }, StringTable.GetStringTable(StringTable.TableData.TradeInterruptionTitle), StringTable.GetStringTable(StringTable.TableData.TradeInterruptionConfirm));
            }
            else if (name == Module.gwl<string>(2304762083u))
            {
                result.Invoke(GameConstants.WindowResult.Cancel);
                Destroy(partnerContent.gameObject);
                Destroy(gameObject);
            }
        }
        yield break;
    }

    /// <summary>
    /// Builds the item text for the result window from slots that hold a bag, have a positive
    /// SelectItemCount and have item data. Each line gets the name, the weapon type and the
    /// selected count.
    /// </summary>
    private IEnumerator InterruptionCoroutine()
    {
        string itemText = string.Empty;
        int premiumCount = 0;
        for (int i = 0; i < selectItemBar.Length; i++)
        {
            InventoryListResponsePacket.Bag? bag = selectItemBar[i].Bag;
            if (!bag.HasValue)
            {
                continue;
            }
            if (selectItemBar[i].SelectItemCount <= 0)
            {
                continue;
            }
            ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.Value.itemNo);
            if (element == null)
            {
                continue;
            }

            string type = string.Empty;
            // The coroutine waits for the weapon type; the callback fills type, which stays empty
            // unless the callback sets it.
            yield return CommonUtil.GetWeaponType((string arg) => { type = arg; }, bag.Value.itemUniqueNo, element.isWeapon);
            itemText = string.Concat(new object[] { itemText, element.jpName, type, Module.gwm<string>(1729788087u), selectItemBar[i].SelectItemCount, Module.gwm<string>(3882410139u) });

            // Premium flags are indexed by slot, and the length check makes a shorter flag array
            // count as not premium.
            if (requestTradeInfo.used_premium_flgS.Length > i && requestTradeInfo.used_premium_flgS[i])
            {
                premiumCount++;
            }
        }

        // Premium uses are summed into one ticket line, for example three flagged slots give the
        // ticket name with count 3. The line is skipped when the ticket item number or its item
        // data is missing.
        if (premiumCount > 0)
        {
            int? ticketItemNo = StreetStallManager.inst.PremiumTicketItemNo;
            if (ticketItemNo.HasValue)
            {
                ItemElement ticket = GlobalResources.GLOBAL_RESOURCES.itemData.find(ticketItemNo.Value);
                if (ticket != null)
                {
                    itemText = string.Concat(new object[] { itemText, ticket.jpName, Module.gwp<string>(2578531850u), premiumCount, Module.gwm<string>(3882410139u) });
                }
            }
        }

        // Zero or negative money adds no line.
        if (requestTradeInfo.money > 0)
        {
            itemText = itemText + CommonUtil.GetTextOfMoneyAmount(requestTradeInfo.money, false) + Module.gwn<string>(1619691633u);
        }

        // Passes an empty mess_text, so the retry branch is the only path here that sets a
        // message.
        yield return InterruptionExec(requestTradeInfo, false, string.Empty, itemText);
    }

    /// <summary>
    /// Back is ignored while an overlay panel exists; otherwise it behaves like the back button and
    /// reports Cancel.
    /// </summary>
    public override void OnBackKey()
    {
        if (OverlayUiPanelControl.isExist)
        {
            return;
        }
        result.Invoke(GameConstants.WindowResult.Cancel);
        Destroy(partnerContent.gameObject);
        Destroy(gameObject);
    }

    private void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Vertical, gameObject);
    }

    /// <summary>
    /// Order sets vertical navigation: every item slot, then the parents of the interruption and
    /// back labels as the buttons, then the partner window's own focus objects.
    /// </summary>
    public List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjs = new List<GameObject>();
        foreach (TradeItemBar bar in selectItemBar)
        {
            focusObjs.Add(bar.gameObject);
        }
        focusObjs.Add(InterruptionButtonLabel.transform.parent.gameObject);
        focusObjs.Add(BackButtonLabel.transform.parent.gameObject);
        focusObjs.AddRange(partnerContent.GetFocusObjList());
        return focusObjs;
    }
}
