/*
 * Runs a campaign screen opened from an NPC. Start shows a connecting dialog, fetches the
 * registered address and the shop's campaign list, then either opens the main window or shows a
 * no-campaign notice and destroys itself. The main window's close, apply, detail and bar callbacks
 * start coroutines that share isExecuting as a busy flag and selectedData as the current campaign.
 * Applying goes through a confirmation, then a menu window whose buttons open the
 * address-registration window or the count input and apply request. After an apply, the list is
 * fetched again and redrawn. Each window is destroyed through a helper that clears its callbacks
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 他装備入手キャンペーン.
/// </summary>
public class UnitCampaignControl : MonoBehaviour
{
    /// <summary>
    /// Busy flag checked by all four main-window handlers; while it is true, bar clicks and button
    /// clicks are ignored so a close, apply or URL open cannot start twice.
    /// </summary>
    protected virtual bool isExecuting { get; set; } = false;

    /// <summary>
    /// Set by Create; its shopNo chooses which campaign list UpdateCampaignList requests.
    /// </summary>
    protected virtual NPCElement npcElement { get; set; }
    /// <summary>
    /// Campaign currently chosen in the list; set only through OnClickBar and read by the apply,
    /// detail and menu apply buttons. It becomes null when SetElements gets an empty list.
    /// </summary>
    protected virtual UnitCampaignBarData selectedData { get; set; }
    /// <summary>
    /// Address on record with the server, filled in Start and replaced after a successful
    /// registration; null or empty counts as unregistered when the menu window is built or its text
    /// is refreshed.
    /// </summary>
    protected virtual string registAddress { get; set; }

    /// <summary>
    /// 生成.
    /// </summary>
    public static UnitCampaignControl Create(NPCElement npcElement)
    {
        // Unity calls Start on the new component after Create returns, so npcElement is already
        // set when Start's list request reads it.
        var obj = new GameObject(nameof(UnitCampaignControl));
        var control = obj.AddComponent<UnitCampaignControl>();
        control.npcElement = npcElement;

        return control;
    }

    /// <summary>
    /// 開始時処理.
    /// </summary>
    protected virtual IEnumerator Start()
    {
        //コネクト表示ON
        CommonUtilBase.CreateConnectDialog();

        //登録されてるアドレスをゲット
        yield return CommonApi.RegisteredAddressVirtualCurrencyRequest
            (res => registAddress = res.Address);

        // The list request and the filtering of it, including one profile lookup per applied
        // campaign, finish inside this single yield, so the connecting dialog stays up until every
        // name is fetched.
        UnitCampaignBarData[] barData = null;
        yield return UpdateCampaignList(res => barData = res);

        //コネクト表示OFF
        CommonUtilBase.DeleteConnectDialog();

        // With at least one campaign the main window is built and wired; with none, a notice is
        // shown and the controller destroys itself once the notice is gone.
        if (0 < barData.Length)
        {
            mainWindow
                = CreateMainWindow();

            // Each button starts a coroutine on this component, so a running handler stops when
            // the controller's object is destroyed.
            mainWindow.onClickClose = () => StartCoroutine(OnClickCloseButton());
            mainWindow.onClickApply = () => StartCoroutine(OnClickApplyButton());
            mainWindow.onClickUrl = () => StartCoroutine(OnClickDetailButton());
            mainWindow.onClickBar = bar => OnClickBar(bar);

            // SetElements also selects the first entry, so apply and detail have a target at once.
            SetElements(barData);
        }
        else
        {
            //キャンペーンが無い
            var okWindow = OkWindowExec.Create(default(System.Action<bool>),
                StringTable.GetStringTable(StringTable.TableData.VIRTUAL_001),
                StringTable.GetStringTable(StringTable.TableData.VIRTUAL_016));
            // The lambda turns false once the dialog object has been destroyed, so this waits
            // until the player closes it.
            yield return new WaitWhile(() => okWindow);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 破棄時処理.
    /// </summary>
    protected virtual void OnDestroy()
    {
        // Runs on every way out (close button or no-campaign notice) so the main window never
        // outlives its controller.
        DestroyMainWindow();
    }
    protected virtual UnitCampaignWindow mainWindow { get; set; }

    /// <summary>
    /// メインウィンドウを生成.
    /// </summary>
    protected virtual UnitCampaignWindow CreateMainWindow()
    {
        return CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, null, "UnitCampaignWindow", true)
            .GetComponent<UnitCampaignWindow>();
    }

    /// <summary>
    /// メインウィンドウを削除.
    /// </summary>
    protected virtual void DestroyMainWindow()
    {
        // The bool cast skips a window that was never created or is already destroyed. Callbacks
        // are cleared before Destroy so no late click reaches this controller.
        if ((bool)mainWindow)
        {
            mainWindow.onClickClose = null;
            mainWindow.onClickApply = null;
            mainWindow.onClickUrl = null;
            mainWindow.onClickBar = null;
            Destroy(mainWindow.gameObject);
        }
    }

    /// <summary>
    /// Ignored while busy so the selection cannot change under a running apply; otherwise it stores
    /// the choice and refreshes the detail pane.
    /// </summary>
    protected virtual void OnClickBar(UnitCampaignBarData barData)
    {
        if (isExecuting)
        {
            return;
        }
        selectedData = barData;
        mainWindow.SetDetailElement(barData);
    }

    protected virtual IEnumerator OnClickCloseButton()
    {
        if (isExecuting)
        {
            yield break;
        }

        // The flag is raised before Destroy because Unity destroys the object only at the end of
        // the frame, and further clicks in that frame must be ignored.
        isExecuting = true;
        Destroy(gameObject);
    }

    protected virtual IEnumerator OnClickApplyButton()
    {
        if (isExecuting)
        {
            yield break;
        }

        if (selectedData != null)
        {
            isExecuting = true;
            // The main window stays hidden and locked through the confirmation and menu flow, and
            // is restored after CheckApplyTask ends, whether the player declined or finished.
            mainWindow.gameObject.SetActive(false);

            yield return CheckApplyTask(selectedData);

            isExecuting = false;
            mainWindow.gameObject.SetActive(true);
        }
    }

    protected virtual IEnumerator OnClickDetailButton()
    {
        if (isExecuting)
        {
            yield break;
        }

        if (selectedData != null)
        {
            isExecuting = true;
            // OpenUrlTask does not yield, so the flag is raised and cleared within the same frame.
            OpenUrlTask(selectedData.element);
            isExecuting = false;
        }
    }

    protected virtual UnitCampaignMenu menuWindow { get; set; }

    /// <summary>
    /// メニューウィンドウを削除.
    /// </summary>
    protected virtual void DestroyMenuWindow()
    {
        if ((bool)menuWindow)
        {
            Destroy(menuWindow.gameObject);
        }
    }

    /// <summary>
    /// The menu is told whether an address is registered. The coroutine ends only once the menu
    /// object is gone, which here happens through its close button.
    /// </summary>
    protected virtual IEnumerator MenuWindowTask()
    {
        menuWindow = UnitCampaignMenu.Create(!string.IsNullOrEmpty(registAddress));

        //閉じるボタン
        menuWindow.onClickCloseCode = () => OnClickMenuClose();
        //登録ボタン
        menuWindow.onClickRegistCode = () => { StartCoroutine(OnClickMenuRegistCode()); };
        //適用ボタン
        menuWindow.onClickApplyCode = () => { StartCoroutine(OnClickMenuApplyCode()); };

        yield return new WaitWhile(() => menuWindow);
    }

    protected virtual IEnumerator OnClickMenuRegistCode()
    {
        // The menu is hidden while registering and then told again whether an address exists,
        // because a successful registration changes registAddress.
        menuWindow.gameObject.SetActive(false);
        yield return StartCoroutine(RegistWindowTask());
        menuWindow.SetText(!string.IsNullOrEmpty(registAddress));
        menuWindow.gameObject.SetActive(true);
    }

    protected virtual IEnumerator OnClickMenuApplyCode()
    {
        menuWindow.gameObject.SetActive(false);
        // ApplyTask also refetches and redraws the campaign list before the menu is shown again.
        yield return StartCoroutine(ApplyTask(selectedData));
        menuWindow.gameObject.SetActive(true);
    }

    protected virtual void OnClickMenuClose()
    {
        DestroyMenuWindow();
    }

    private UnitCampaignRegistCode registWindow { get; set; }

    protected virtual void DestroyRegistWindow()
    {
        if ((bool)registWindow)
        {
            registWindow.onClickCancel = null;
            registWindow.onClickRegist = null;
            Destroy(registWindow.gameObject);
        }
    }
    /// <summary>
    /// Returns once the registration window is destroyed, on success or on cancel; a failed request
    /// keeps it open for another try.
    /// </summary>
    protected virtual IEnumerator RegistWindowTask()
    {
        //登録窓生成
        registWindow = UnitCampaignRegistCode.Create(registAddress);

        //登録ボタン
        registWindow.onClickRegist = res => { StartCoroutine(OnClickRegist(res)); };
        //クローズボタン
        registWindow.onClickCancel = () => { StartCoroutine(OnClickRegistClose()); };
        yield return new WaitWhile(() => registWindow);
    }

    protected virtual IEnumerator OnClickRegist(string address)
    {
        // Submitting the address already on record sends no request and leaves the window open.
        if (registAddress == address)
        {
            yield break;
        }

        //コネクト表示ON
        CommonUtilBase.CreateConnectDialog();

        ServerApiResult result = ServerApiResult.NO_ERROR;
        //リクエスト
        yield return CommonApi.AddressVirtualCurrencyRequest
            (res => result = res.Result, address);

        //コネクト表示OFF
        CommonUtilBase.DeleteConnectDialog();

        // On success the address is stored so the menu shows it as registered, and the player
        // confirms. Then the window is closed, which ends RegistWindowTask.
        if (result == ServerApiResult.NO_ERROR)
        {
            registAddress = address;

            //OK窓生成
            var dialob = OkWindowExec.Create((bool res) => { },
                StringTable.GetStringTable(StringTable.TableData.COMMON_005),
                StringTable.GetStringTable(StringTable.TableData.VIRTUAL_032));
            yield return new WaitWhile(() => dialob);

            DestroyRegistWindow();
        }
        else
        {
            // On failure the window is hidden behind the error dialog and shown again afterwards
            // so the player can retry.
            registWindow.gameObject.SetActive(false);

            //もっかい
            var dialob = OkWindowExec.Create((bool res) => { },
                StringTable.GetStringTable(StringTable.TableData.COMMON_004),
                StringTable.GetStringTable(StringTable.TableData.VIRTUAL_031));
            yield return new WaitWhile(() => dialob);

            registWindow.gameObject.SetActive(true);
        }
    }

    protected virtual IEnumerator OnClickRegistClose()
    {
        DestroyRegistWindow();
        yield break;
    }

    /// <summary>
    /// 個数入力.
    /// </summary>
    public IEnumerator CountInputTask(System.Action<long, int> result, int itemNo, int itemAmount)
    {
        //コネクトウィンドウを生成
        CommonUtilBase.CreateConnectDialog();
        //アイテムリストゲット
        InventoryListResponsePacket.Bag[] itemList = null;
        yield return CommonApi.GetInventoryItemListStart
            (inventory => itemList = inventory.inBag);
        CommonUtilBase.DeleteConnectDialog();

        // Starts as an entry for the requested item with count 0. For example, if the bag holds no
        // such item, itemUniqueNo keeps its default 0 and the window is shown a count of 0;
        // otherwise the first matching entry supplies the unique number and count.
        var selectedItem = default(InventoryListResponsePacket.Bag);
        selectedItem.itemNo = itemNo;
        selectedItem.itemCount = 0;
        foreach (var item in itemList)
        {
            if (item.itemNo == itemNo)
            {
                selectedItem.itemUniqueNo = item.itemUniqueNo;
                selectedItem.itemCount = item.itemCount;
                break;
            }
        }

        var window = UnitCampaignCountWindow.Create();
        window.gameObject.SetActive(false);
        window.SetElements(selectedItem, itemAmount);
        window.gameObject.SetActive(true);

        //入力された数値を初期化しておく
        int? inputCount = null;

        // The coroutine waits until the window reports a value; that value is passed on unchanged,
        // and ApplyTask sends no request for a value of 0 or less.
        window.Result = res => inputCount = res;
        yield return new WaitWhile(() => !inputCount.HasValue);

        //結果を返す
        if (result != null)
        {
            result(selectedItem.itemUniqueNo, inputCount.Value);
        }

        // The window is destroyed here, after the result has been delivered to the caller.
        Destroy(window.gameObject);
    }

    /// <summary>
    /// キャンペーンのリストを取得
    /// </summary>
    private IEnumerator FilterCampaign
        (System.Action<UnitCampaignBarData[]> result, List<VirtualCurrencyInfo> list)
    {
        // Keeps only entries whose eventNo is found in unitCampaignData, in their original order.
        // Profile lookups run one after another inside the loop.
        var userDatas = new List<UnitCampaignBarData>();
        for (int i = 0; i < list.Count; ++i)
        {
            VirtualCurrencyInfo data = list[i];
            var elem = GlobalResources.GLOBAL_RESOURCES.unitCampaignData.Find
                (data.eventNo);

            if (elem == null)
            {
                continue;
            }

            // For example, applyCount 3 marks the campaign as applied, fetches the applicant's
            // name by characterNo and stores 3 as appliedUnitNum; applyCount 0 leaves it unapplied
            // with a null name.
            bool isApplied = data.applyCount > 0;

            //申し込み済みなら申し込んだプレイヤーの名前を取得
            string playerName = null;
            if (isApplied)
            {
                yield return CommonApi.GetCharacterProfileStart
                    (profile => playerName = profile.character_name, data.characterNo);
            }

            userDatas.Add(new UnitCampaignBarData
                (elem, isApplied, data.characterNo, playerName, data.applyCount));
        }

        result(userDatas.ToArray());

    }

    private void SetElements(UnitCampaignBarData[] datas)
    {
        mainWindow.SetElements(datas);
        // Selecting the first entry, or null for an empty list, also resets any earlier choice
        // after a list refresh.
        OnClickBar((0 < datas.Length) ? datas[0] : null);
        mainWindow.SetFocus();
    }

    /// <summary>
    /// リストを作る
    /// </summary>
    private IEnumerator UpdateCampaignList
        (System.Action<UnitCampaignBarData[]> result)
    {
        GetVirtualCurrencyListResponsePacket response = null;
        // The shop number of the NPC that opened the screen selects which campaigns the server
        // returns; the raw list is then filtered down to known campaigns.
        yield return CommonApi.VirtualCurrencyListGetSrart
            (dst => response = dst, npcElement.shopNo);

        UnitCampaignBarData[] datas = null;
        yield return FilterCampaign
            (res => datas = res, response.VirtualCurrencyInfoList);

        result(datas);
    }

    private void OpenUrlTask(UnitCampaignElement element)
    {
        //url開く
        CommonUtilBase.SpawnBrowser(element.url, false);
    }

    /// <summary>
    /// 申し込みチェック確認.
    /// </summary>
    private IEnumerator CheckApplyTask(UnitCampaignBarData data)
    {
        // An unapplied campaign needs a yes/no confirmation naming the campaign and the local
        // player; an already applied one goes straight to the menu.
        bool isOkay = false;

        if (data.isApplied == false)
        {
            var okCancel = YesNoExec.Create
                (res => isOkay = res, StringTable.GetStringTable(StringTable.TableData.VIRTUAL_001),
                    string.Format(StringTable.GetStringTable(StringTable.TableData.VIRTUAL_004), data.element.name, NetManager.inst.mainPlayer.playerName));
            okCancel.SetButtonText(Module.gwl<string>(1038299076u) + StringTable.GetStringTable(StringTable.TableData.VIRTUAL_002) + Module.gwn<string>(1073120560u)
                , StringTable.GetStringTable(StringTable.TableData.COMMON_001));

            // isOkay is set by the dialog callback; declining ends the task without opening the
            // menu.
            yield return new WaitWhile(() => okCancel);
        }
        else
        {
            isOkay = true;
        }

        if (isOkay == false)
        {
            yield break;
        }

        yield return MenuWindowTask();
    }

    /// <summary>
    /// 申し込み処理.
    /// </summary>
    private IEnumerator ApplyTask(UnitCampaignBarData data)
    {
        // Stays 0 when the count is 0 or less, so no request is sent and the switch picks the case
        // matching 0, if any, else message stays null.
        ServerApiResult result = 0;
        string title = null;
        string message = null;

        //送ってるエレメントのアイテムの数を入力
        long itemUid = 0;
        int inputLotCnt = 0;
        // Asks for a count of the campaign's apply item, passing that item's number and amount;
        // the callback returns the bag entry's unique number and the count entered.
        yield return CountInputTask
            ((long uid, int lotCount) => { itemUid = uid; inputLotCnt = lotCount; }, data.element.applyItemNo, data.element.itemAmount);
        if (inputLotCnt > 0)
        {
            //コネクト表示ON
            CommonUtilBase.CreateConnectDialog();

            // Preset to ERROR, which no case below handles, until the request callback replaces
            // it.
            result = ServerApiResult.ERROR;

            //リクエスト
            yield return CommonApi.VirtualCurrencyApplySrart
                (res => result = res.Result, data.element.id, itemUid, inputLotCnt);

            //コネクト表示OFF
            CommonUtilBase.DeleteConnectDialog();
        }

        title = StringTable.GetStringTable(StringTable.TableData.VIRTUAL_001);
        message = null;

        // Results not listed here leave message null and the dialog shows only the title.
        switch (result)
        {
            case ServerApiResult.NO_ERROR:
                // The success text carries the campaign name and the count sent, for example the
                // name and 5.
                message = string.Format(StringTable.GetStringTable(StringTable.TableData.VIRTUAL_007), data.element.name, inputLotCnt);
                break;

            case ServerApiResult.APPLY_VIRTUAL_CURRENCY_APPLYED:
                message = string.Format(StringTable.GetStringTable(StringTable.TableData.VIRTUAL_020), data.element.name);
                break;

            case ServerApiResult.APPLY_VIRTUAL_CURRENCY_PRODUCTION://生産中申し込み済
                message = string.Format(StringTable.GetStringTable(StringTable.TableData.VIRTUAL_008), data.element.name);
                break;

            case ServerApiResult.APPLY_VIRTUAL_NOT_ITEM_COUNT:
                message = string.Format(StringTable.GetStringTable(StringTable.TableData.VIRTUAL_009), data.element.name);
                break;

            case ServerApiResult.APPLY_VIRTUAL_FINISH_PROCESS://生産終了申し込み済
                message = string.Format(StringTable.GetStringTable(StringTable.TableData.VIRTUAL_021), data.element.name);
                break;

            case ServerApiResult.APPLY_VIRTUAL_UNIT_NOT_EXIST:
                message = StringTable.GetStringTable(StringTable.TableData.VIRTUAL_022);
                break;

            case ServerApiResult.NOT_MATERIAL_ITEM:
                message = StringTable.GetStringTable(StringTable.TableData.VIRTUAL_033);
                break;
        }

        var okWindow = OkWindowExec.Create(default(System.Action<bool>), title, message);
        yield return new WaitWhile(() => okWindow);

        //コネクト表示ON
        CommonUtilBase.CreateConnectDialog();

        //キャンペーンを取得
        UnitCampaignBarData[] datas = null;
        // The list is refetched after every apply attempt, and SetElements moves the selection
        // back to the first entry.
        yield return UpdateCampaignList(res => datas = res);

        //キャンペーンを入れて
        SetElements(datas);

        //コネクト表示OFF
        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// Builds the detail text from a description section, a VIRTUAL_017 line and a period section.
    /// Applicant name and count sections are added only for an applied campaign, with fixed strings
    /// around the localized headings.
    /// </summary>
    public static string CreateDetailText(UnitCampaignBarData data)
    {
        var sb = new StringBuilder();

        sb.AppendLine(StringTable.GetStringTable(StringTable.TableData.VIRTUAL_012));
        sb.AppendLine(data.element.description);
        sb.Append(Module.gwn<string>(18607498u));
        sb.AppendLine(StringTable.GetStringTable(StringTable.TableData.VIRTUAL_017));
        sb.AppendLine(Module.gwn<string>(1073120560u));
        sb.AppendLine(StringTable.GetStringTable(StringTable.TableData.VIRTUAL_013));
        sb.Append(Module.gwp<string>(1163866157u));
        sb.AppendFormat(data.element.period);
        sb.AppendLine(Module.gwo<string>(2334829946u));
        sb.AppendLine();

        if (data.isApplied)
        {
            sb.AppendLine(StringTable.GetStringTable(StringTable.TableData.VIRTUAL_014));
            sb.Append(Module.gwo<string>(1619845056u));
            sb.AppendLine(data.appliedPlayerName);
            sb.AppendLine(Module.gwm<string>(3955445388u));

            sb.AppendLine(StringTable.GetStringTable(StringTable.TableData.VIRTUAL_015));
            sb.Append(Module.gwn<string>(18607498u));
            // The applied count is converted to a string and substituted into the VIRTUAL_019 text
            // as its first argument.
            sb.AppendFormat(StringTable.GetStringTable(StringTable.TableData.VIRTUAL_019), data.appliedUnitNum.ToString());
            sb.AppendLine(Module.gwp<string>(1649332399u));
        }

        return sb.ToString();
    }

    /// <summary>
    /// キャンペーンのバーの生成に使うデータ.
    /// </summary>
    public class UnitCampaignBarData
    {
        /// <summary>
        /// Holds one row of the list; values are set only here, and the private setters keep them
        /// fixed afterwards.
        /// </summary>
        public UnitCampaignBarData(UnitCampaignElement element
            , bool isApplied, int appliedPlayerNo, string appliedPlayerName, int appliedUnitNum)
        {
            this.element = element;
            this.isApplied = isApplied;
            this.appliedPlayerNo = appliedPlayerNo;
            this.appliedPlayerName = appliedPlayerName;
            this.appliedUnitNum = appliedUnitNum;
        }

        public UnitCampaignElement element { get; private set; }
        public bool isApplied { get; private set; } = false;
        public int appliedPlayerNo { get; private set; } = 0;
        public string appliedPlayerName { get; private set; }

        public int appliedUnitNum { get; private set; } = 0;
    }
}
