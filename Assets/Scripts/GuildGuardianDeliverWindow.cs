/*
 * Shows a window for delivering items either to a guild facility, which gains experience, or to a
 * guardian, which needs a set amount of each item. The window is in one of those two modes, chosen
 * by the Create overload used. Start reads the element that Create stores, so it must be set
 * before the first frame. Start then loads the inventory, the equipment list and the garage from
 * the server and totals how many of each wanted item the player can give. It builds one
 * GuildGuardianDeliverBar per item. After that, Update keeps the facility experience preview
 * current each frame, and the OK button sends the chosen bar amounts. m_IsClickDisable blocks the
 * back key and the buttons until loading ends and while a click is handled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildGuardianDeliverWindow : UiPanelControl
{
    //==========================================================================================
    #region Variable.
    //==========================================================================================
    [SerializeField]
    private UILabel m_TitleLabel;
    [SerializeField]
    private UILabel m_DescLabel;
    [SerializeField]
    private UILabel m_CloseButtonLabel;
    [SerializeField]
    private UILabel m_OKButtonLabel;
    [SerializeField]
    private GameObject m_Employ;              // C.役員 Objectの設定のため
    [SerializeField]
    private UILabel m_EmployLabel;
    [SerializeField]
    private GameObject m_Facilities;          // C.施設
    [SerializeField]
    private UILabel m_FacilitiesLabel;
    [SerializeField]
    private UILabel m_FacilitiesExpLabel;
    [SerializeField]
    private UILabel m_FacilitiesExpNumLabel;
    /// <summary>
    /// Creates the bar objects in Start and gives them back through a callback, which fills
    /// m_BarList.
    /// </summary>
    [SerializeField]
    private ScrollBarPanel m_BarScrollPanel;        // C.Slideパネルの設定のため

    // Barのリスト.
    private List<GuildGuardianDeliverBar> m_BarList = null;

    // クリック制御.
    private bool m_IsClickDisable = false;


    // 施設or役員.
    private bool                m_IsFacilities        = false;                  // false:従業員.

    // 役員.
    private GuildGuardianElement m_GuardianElem       = null;
    /// <summary>
    /// Delivery records from the server, kept only when their guardian field equals
    /// m_GuardianElem.id. They give the amount already delivered per item.
    /// </summary>
    private List<GuardianDeliveData> m_DeliveDataList = null;

    // 施設.
    private GuildGuardianFacilityElement m_FacilitiesElem       = null;
    /// <summary>
    /// Facility experience before this delivery, as passed to Create. It is compared with
    /// m_FacilitiesElem.exp_long to work out the remaining experience and whether a level-up is
    /// reached.
    /// </summary>
    private long                         m_FacilitiesExpLong    = 0;
    /// <summary>
    /// Recomputed from the bars on every Update. ClickOKFacilities reads the latest value to decide
    /// whether to add the level-up line to its message.
    /// </summary>
    private int                          m_FacilitiesAddExp     = 0;            // 加算経験値.
    /// <summary>
    /// Experience table rows for the facility's type. Rows whose item_no is 0 get no bar, but they
    /// stay in this list.
    /// </summary>
    private List<GuildGuardianFacilityExpElement> m_FacilityExpList = null;

    /// <summary>
    /// Built only when at least one bar exists, so it stays null in a window with no bars.
    /// </summary>
    private UIFocusableComponent m_FocusCom = null;
    #endregion // Variable.


    //==========================================================================================
    #region ItemInfo class.
    //==========================================================================================
    public class ItemInfo        // インベントリ＋ガレージに渡されているアイテムの数を求めるため
    {
        // アイテムID.
        public int     item_no           = 0;
        // 渡された数.
        public int     amount_delive     = 0;
        // 最大値.
        public int     amount_max        = 0;
        // 所持している数.
        public int     amount_have       = 0;
    }
    #endregion // ItemInfo class.

    //==========================================================================================
    #region Unity, UiPanelControl special methods.
    //==========================================================================================
    protected override void Awake()
    {
        base.Awake();
        // Both lists are created here, so Update and the count check at the end of Start never see
        // null before the scroll panel's callback sets m_BarList.
        m_BarList           = new List<GuildGuardianDeliverBar>();
        m_DeliveDataList    = new List<GuardianDeliveData>();

        // Input stays off until Start has finished its server loads and attached the button
        // controls.
        m_IsClickDisable = true;
        m_CloseButtonLabel.text  = StringTable.GetStringTable(StringTable.TableData.STRINGS_INDEX_COMMON_BUTTON_TITLE__CLOSE);
        m_EmployLabel.text       = StringTable.GetStringTable(StringTable.TableData.STRINGS_INDEX__GUILD_GUARDIAN_DELIVER_ACC);

        m_FacilityExpList   = new List<GuildGuardianFacilityExpElement>();
        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.STRINGS_INDEX_GUILD_TITLE__GUARDIAN_DELIVER_TITLE);
        m_DescLabel.text = StringTable.GetStringTable(StringTable.TableData.STRINGS_INDEX_GUILD_TITLE__GUARDIAN_DELIVER_CONFIRM);
        m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRINGS_INDEX_COMMON_BUTTON_TITLE__OK);

        // Uses the same string table entry as m_EmployLabel; only one of the two labels is visible
        // in a given mode.
        m_FacilitiesLabel.text = StringTable.GetStringTable(StringTable.TableData.STRINGS_INDEX__GUILD_GUARDIAN_DELIVER_ACC);
        m_FacilitiesExpLabel.text = StringTable.GetStringTable(StringTable.TableData.STRINGS_INDEX__GUILD_GUARDIAN_DELIVER_NEXT);
    }

    //==========================================================================================
    /// <summary>
    /// ウィンドウを登録する。施設.
    /// </summary>
    /// <param name="facilitiesElem"></param>
    /// <param name="facilitiesExp"></param>
    /// <returns></returns>
    public static GuildGuardianDeliverWindow Create(GuildGuardianFacilityElement facilitiesElem, long facilitiesExp)
    {
        // Facility mode loads its own prefab; the guardian overload loads a different one.
        GuildGuardianDeliverWindow instance
            = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ui_guildguardian_deliver_facilities")
            .GetComponent<GuildGuardianDeliverWindow>();

        // 施設.
        instance.m_FacilitiesElem = facilitiesElem;
        // Stored as given; this window never changes it, even after a successful delivery.
        instance.m_FacilitiesExpLong = facilitiesExp;
        // Start, Update and the OK handler all branch on this flag.
        instance.m_IsFacilities = true;                 // 施設.

        return instance;
    }

    //==========================================================================================
    /// <summary>
    /// ウィンドウを登録する。役員.
    /// </summary>
    /// <param name="guardianElem"></param>
    /// <returns></returns>
    public static GuildGuardianDeliverWindow Create(GuildGuardianElement guardianElem)
    {
        // Guardian mode prefab; the facility fields keep their defaults in this mode.
        GuildGuardianDeliverWindow instance
            = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ui_guildguardian_deliver")
            .GetComponent<GuildGuardianDeliverWindow>();
        // 役員.
        instance.m_GuardianElem = guardianElem;
        // With this flag false, Update does nothing, so the experience label is never refreshed.
        instance.m_IsFacilities = false;                // 施設false.

        return instance;
    }

    //=========================================================================================
    /// <summary>
    /// パネルをDeleteする.
    /// </summary>
    private void Delete()
    {
        // Destroys the whole window. The back key, the close button and the end of a finished OK
        // action all close the window this way.
        Object.Destroy(this.gameObject);
    }

    //==========================================================================================
    /// <summary>
    /// ウィンドウ初期化処理.
    /// </summary>
    /// <returns></returns>
    IEnumerator Start()
    {
        // 役員or施設かで処理を分ける.
        if (m_IsFacilities == true)
        {
            // 装飾アイテム(一応アイテムID=0)を除外したリストを作成
            m_FacilityExpList = GlobalResources.GLOBAL_RESOURCES.guildGuardianFacilityExpData.find(m_FacilitiesElem.type);
            // Hides the guardian group and shows the facility group, which holds the experience
            // labels.
            m_Employ.SetActive(false);
            m_Facilities.SetActive(true);

            // One ItemInfo per table row with a nonzero item number. In this mode amount_max and
            // amount_delive stay 0, because the bar limit is only the amount the player has.
            var itemDeliveList = new List<ItemInfo>();
            // バー情報作成.
            foreach (var facilExp in m_FacilityExpList)
            {
                // アイテムIDがない場合はnull（存在しない）.
                if (facilExp.item_no == 0) { continue; }

                var itemInfo = new ItemInfo();
                itemInfo.item_no = facilExp.item_no;
                itemInfo.amount_delive = 0;

                // バーに登録.
                itemDeliveList.Add(itemInfo);
            }

            // Shared index for the inventory loop further down.
            int idx = 0;
            // インベントリからアイテム数を取得.
            InventoryListResponsePacket inventoryPacket = null;
            EquipListResponsePacket equipListPacket = null;
            // Starts as an empty array, so the garage loop adds nothing if the callback never
            // assigns it.
            var garageItems = new InventoryListResponsePacket.Bag[0];

            // A single connect dialog covers three requests run one after another: inventory, then
            // equipped items, then garage.
            CommonUtilBase.CreateConnectDialog();
            yield return CommonApi.GetInventoryItemListStart((inventory) => { inventoryPacket = inventory; });
            yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>((equipList) => { equipListPacket = equipList; }, new EquipListRequestPacket());
            yield return CommonApi.ListupGarageStart((items, cap) => { garageItems = items; });
            CommonUtilBase.DeleteConnectDialog();

            // インベントリから取得したアイテム数を記録.
            for (idx = 0; idx < inventoryPacket.inBagItemCount; idx++)
            {
                // ロック中は除外
                if (inventoryPacket.inBag[idx].locked) { continue; }
                // 装備中はスキップ
                bool found = false;
                // A bag slot is skipped when its unique number matches any entry in the equipped
                // list. The loop has no break, so it checks every entry.
                for (int i = 0; i < equipListPacket.inEquipItemList.Length; i++)
                {
                    if (equipListPacket.inEquipItemList[i] == inventoryPacket.inBag[idx].itemUniqueNo)
                    {
                        found = true;
                    }
                }
                if (found) { continue; }

                // The slot's count is added to every ItemInfo with the same item number. For
                // example, an unlocked stack of 5 of item 101 plus a garage stack of 3 gives
                // amount_have 8.
                foreach (var itemInfo in itemDeliveList)
                {
                    if (itemInfo.item_no == inventoryPacket.inBag[idx].itemNo)
                    {
                        itemInfo.amount_have += inventoryPacket.inBag[idx].itemCount;
                    }
                }
            }
            // ガレージからアイテム数を取得.（登録分を足す.）
            for (int i = 0; i < garageItems.Length; i++)
            {
                // ロック中は除外
                if (garageItems[i].locked) { continue; }

                // Garage items are filtered only by their lock flag; they are not checked against
                // the equipped list.
                foreach (var itemInfo in itemDeliveList)
                {
                    if (itemInfo.item_no == garageItems[i].itemNo)
                    {
                        itemInfo.amount_have += garageItems[i].itemCount;
                    }
                }
            }

            // スライドバーを物理位置へ作成する。
            m_BarScrollPanel.CreateAndSetBar<GuildGuardianDeliverBar>(
                (bar, idx2) => { bar.gameObject.name = "GuildGuardianDeliverBar"; bar.SetParameter(itemDeliveList[idx2].item_no, itemDeliveList[idx2].amount_have); },
                (list) => { m_BarList = list; },
                itemDeliveList.Count,
                GuildGuardianDeliverBar.ResPath,
                this
            );

        }
        else
        {
            // Guardian mode shows the guardian group and hides the facility experience group.
            m_Facilities.SetActive(false);
            m_Employ.SetActive(true);
            // Clears the experience number, which only facility mode fills.
            m_FacilitiesExpNumLabel.text = string.Empty;

            int idx = 0;
            // インベントリからアイテム数を取得.
            InventoryListResponsePacket inventoryPacket = null;
            EquipListResponsePacket equipListPacket = null;
            var garageItems = new InventoryListResponsePacket.Bag[0];

            // Fetches the same three lists as in facility mode; this happens even when
            // m_GuardianElem is null.
            CommonUtilBase.CreateConnectDialog();
            yield return CommonApi.GetInventoryItemListStart((inventory) => { inventoryPacket = inventory; });
            yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>((equipList) => { equipListPacket = equipList; }, new EquipListRequestPacket());
            yield return CommonApi.ListupGarageStart((items, cap) => { garageItems = items; });
            CommonUtilBase.DeleteConnectDialog();

            // With no guardian element, no bars are created. The bar list stays empty.
            if (m_GuardianElem != null)
            {
                // 渡しているアイテムを取得.
                CommonUtilBase.CreateConnectDialog();
                // Emptied before the fetch, so it holds only the records from this response.
                m_DeliveDataList.Clear();
                yield return CommonApi.GuildGuardianGetDelive((data) =>
                    {
                        for (int i = 0; i < data.Length; i++)
                        {
                            // Skips records that belong to other guardians.
                            if (data[i].guardian != m_GuardianElem.id) { continue; }
                            m_DeliveDataList.Add(data[i]);
                        }
                    }
                );
                // Closes the second connect dialog, which was opened only for the delivery
                // records.
                CommonUtilBase.DeleteConnectDialog();

                // Each bar's limit is min(amount_have, amount_max - amount_delive). For example,
                // required 10, already delivered 4, owned 8 gives min(8, 6) = 6.
                var itemDeliveList = new List<ItemInfo>();
                // バー情報作成.
                for(int i = 0; i < m_GuardianElem.items.Length; i++)
                {
                    // アイテムIDがない場合はnull（存在しない）.
                    if (m_GuardianElem.items[i].no == 0) { continue; }

                    var itemInfo = new ItemInfo();
                    itemInfo.item_no = m_GuardianElem.items[i].no;
                    // The required total for this guardian item, taken from the element.
                    itemInfo.amount_max = m_GuardianElem.items[i].amount;
                    // もし、渡しているアイテムがあるなら登録に渡しているアイテム数を足す.
                    foreach (var data in m_DeliveDataList)
                    {
                        // amount_delive is assigned, not added to. If several records share an
                        // item number, the last one in the list decides the value.
                        if (data.item_no == m_GuardianElem.items[i].no)
                        {
                            itemInfo.amount_delive = data.amout;
                        }
                    }

                    // バーに登録.
                    itemDeliveList.Add(itemInfo);
                }

                // インベントリから取得したアイテム数を記録.
                for (idx = 0; idx < inventoryPacket.inBagItemCount; idx++)
                {
                    // ロック中は除外
                    if (inventoryPacket.inBag[idx].locked) { continue; }

                    // 装備中はスキップ
                    bool found = false;
                    // The same equipped-item skip as in facility mode: any match with an equipped
                    // unique number excludes the bag slot.
                    for (int i = 0; i < equipListPacket.inEquipItemList.Length; i++)
                    {
                        if (equipListPacket.inEquipItemList[i] == inventoryPacket.inBag[idx].itemUniqueNo)
                        {
                            found = true;
                        }
                    }
                    if (found) { continue; }

                    foreach (var itemInfo in itemDeliveList)
                    {
                        if (itemInfo.item_no == inventoryPacket.inBag[idx].itemNo)
                        {
                            // Stacks of the same item in several unlocked, unequipped slots add
                            // up.
                            itemInfo.amount_have += inventoryPacket.inBag[idx].itemCount;
                        }
                    }
                }
                // ガレージからアイテム数を取得.（登録分を足す.）
                for (int i = 0; i < garageItems.Length; i++)
                {
                    // ロック中は除外
                    if (garageItems[i].locked) { continue; }

                    // Garage stacks add to the same totals; here too only locked entries are
                    // skipped.
                    foreach (var itemInfo in itemDeliveList)
                    {
                        if (itemInfo.item_no == garageItems[i].itemNo)
                        {
                            itemInfo.amount_have += garageItems[i].itemCount;
                        }
                    }
                }

                // スライドバーを物理位置へ作成する。
                m_BarScrollPanel.CreateAndSetBar<GuildGuardianDeliverBar>(
                    (bar, idx2) => { bar.gameObject.name = "GuildGuardianDeliverBar"; bar.SetParameter(itemDeliveList[idx2].item_no, Mathf.Min(itemDeliveList[idx2].amount_have, (itemDeliveList[idx2].amount_max - itemDeliveList[idx2].amount_delive))); },
                    (list) => { m_BarList = list; },
                    itemDeliveList.Count,
                    GuildGuardianDeliverBar.ResPath,
                    this
                );
            }
        }

        // ウィンドウタッチ可能処理 
        m_OKButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        // Each button is the parent of its label. Both get a UiComponentControl with this panel as
        // panelControll, and OnClickTask tells them apart by object name.
        m_CloseButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this; 
        // Input is enabled only here, after every server load and the bar creation in Start.
        m_IsClickDisable = false;
        // The focus is set only when bars exist. SetFocus indexes m_BarList[0].
        if (m_BarList.Count != 0)
        {
            // Builds keyboard and controller focus over the bar arrows and the two buttons.
            SetFocus();
        }
    }

    //==========================================================================================
    /// <summary>
    /// 戻るボタン挙動。
    /// </summary>
    public override void OnBackKey()
    {
        // Ignored while loading or while a click is being handled, so the window cannot be
        // destroyed mid-request.
        if (m_IsClickDisable == true) { return; }
        Delete();
    }

    //==========================================================================================
    /// <summary>
    /// ボタンイベント.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        if (m_IsClickDisable == true) { return; }
        // OnClickTask deactivates this object, and Unity stops coroutines owned by a component
        // whose object is deactivated. So the task is started through CommonUtilBase rather than
        // on this component.
        CommonUtilBase.StartCoroutine(OnClickTask(component));
    }

    //==========================================================================================
    /// <summary>
    /// ボタン挙動イベント.
    /// </summary>
    /// <returns></returns>
    IEnumerator OnClickTask(GameObject component)
    {
        // The flag stays set on the close and OK paths, because both end by destroying the window.
        // Only an unrecognised button name clears it again.
        m_IsClickDisable = true;
        // The clicked object's name decides the action, so the prefab's button names must match
        // the strings below.
        string idHead = component.name;

        //×のボタン
        if (idHead == "button_check_colosebutton")
        {
            // Closes the window without sending anything.
            Delete();
        }
        else if (idHead == "button_check_okbutton")
        {
            // 処理中はウィンドウを隠す
            this.gameObject.SetActive(false);
            // Waits for the mode's submit coroutine, including any message box it shows, while the
            // window is hidden.
            yield return CommonUtilBase.StartCoroutine((m_IsFacilities == true) ? this.ClickOKFacilities() : this.ClickOKEmploy());
            // Shown again just before Delete destroys it.
            this.gameObject.SetActive(true);
            Delete();
        }
        else
        {
            // Any other child click is ignored and input is turned back on.
            m_IsClickDisable = false;
        }
    }

    //==========================================================================================
    /// <summary>
    /// 更新処理。金額設定用.
    /// </summary>
    void Update()
    {
        // Only facility mode needs a live preview; guardian mode has no experience figure.
        if (m_IsFacilities == true)
        {
            // m_FacilityExpList is empty from Awake until Start replaces it, so this returns
            // during the first frames.
            if (m_BarList == null || m_FacilityExpList.Count <= 0) { return; }
            // まずAddExpを初期化する.
            m_FacilitiesAddExp = 0;
            // For each bar, the first exp table row with the same item number gives GetExp(type),
            // which is multiplied by the selected amount. For example, 50 per item times 3 adds
            // 150.
            foreach (GuildGuardianDeliverBar bar in m_BarList)
            {
                // 経験値を計算する.
                foreach (var facilExp in m_FacilityExpList)
                {
                    if (bar.ItemNo == facilExp.item_no)
                    {
                        m_FacilitiesAddExp += facilExp.GetExp(m_FacilitiesElem.type) * bar.ItemAmount;
                        // Only the first matching row counts for a bar, even if the table has
                        // duplicate item numbers.
                        break;
                    }
                }
            }
            // ラベルのnumに代入.
            var strExp = (m_FacilitiesElem.exp_long - (m_FacilitiesExpLong + m_FacilitiesAddExp));
            // Remaining experience is exp_long minus (stored experience + preview), and it never
            // shows below 0. For example, with exp_long 1000 and current 700: adding 150 leaves
            // 150, while adding 400 gives -100, shown as 0.
            if (strExp < 0) 
            {
                strExp = 0;
            }
            // The label shows the added experience, followed by the formatted remaining experience
            // inside [c] and [-] label markup.
            m_FacilitiesExpNumLabel.text = m_FacilitiesAddExp.ToString() + " [c]" + string.Format(StringTable.GetStringTable(StringTable.TableData.STRINGS_INDEX__GUILD_GUARDIAN_DELIVER_NEXT_EXP), strExp) + "[-]";
        }
    }

    //==========================================================================================
    /// <summary>
    /// 確定ボタンが押された時の処理。施設.
    /// </summary>
    /// <returns></returns>
    private IEnumerator ClickOKFacilities()
    {
        // Both texts stay empty unless a branch below fills them; title is set only on success.
        string message = string.Empty;
        string title = string.Empty;

        // 振り分けた装飾要素の配列を登録する.
        List<int> no_list = new List<int>();
        // no_list, amount_list and type_list are parallel lists, so the same index describes one
        // delivered item.
        List<int> amount_list = new List<int>();
        List<int> type_list = new List<int>();
        foreach (var item in m_BarList)
        {
            // Bars left at zero are not sent.
            if (item.ItemAmount > 0)
            {
                no_list.Add(item.ItemNo);
                amount_list.Add(item.ItemAmount);
                // Every entry uses the same facility type, repeated once per item.
                type_list.Add(m_FacilitiesElem.type);
            }
        }

        // With nothing selected, no request is made and only the instruction message is shown.
        if (no_list.Count > 0)
        {
            // 施設へ送る.
            ServerApiResult res = ServerApiResult.NONE;
            CommonUtilBase.CreateConnectDialog();
            yield return CommonApi.GuildGuardianFacilityUp(
                (result) =>
                {
                    // The result is copied out of the callback so it can be checked after the
                    // yield.
                    res = result;
                },
                no_list.ToArray(),
                amount_list.ToArray(),
                type_list.ToArray()
            );
            CommonUtilBase.DeleteConnectDialog();

            // TOO_MANY counts as a completed delivery and only adds an extra note to the message.
            if (res == ServerApiResult.NO_ERROR || res == ServerApiResult.TOO_MANY)
            {
                // The message is formatted with the facility's name.
                message = string.Format(StringTable.GetStringTable(StringTable.TableData.STRINGS_INDEX__GUILD_MANAGEMENT_TOTAL), m_FacilitiesElem.name);
                // レベルアップに必要な経験値に達した場合.
                if (m_FacilitiesExpLong + m_FacilitiesAddExp >= m_FacilitiesElem.exp_long)
                {
                    // Uses the m_FacilitiesAddExp value from the last Update, which matches the
                    // bars as they were when OK was pressed.
                    message = message + "\n" + StringTable.GetStringTable(StringTable.TableData.STRINGS_INDEX_GUILD_MESSAGE__BUILDING_LEVELUP_COST);
                }
                // インベントリを圧迫しているが、処理は終わった場合.
                if (res == ServerApiResult.TOO_MANY)
                {
                    message = message + "\n" + StringTable.GetStringTable(StringTable.TableData.STRINGS_INDEX__GUILD_GUARDIAN_DELIVER_TOO_MANY);
                }
                // Only success sets a title; the failure and nothing-selected messages show with
                // an empty title.
                title = StringTable.GetStringTable(StringTable.TableData.STRINGS_INDEX_GUILD_MESSAGE_TITLE__BUILDING_LEVELUP_COST);
            }
            else
            {
                // Any other server result shows a generic system message.
                message = StringTable.SystemUI1;
            }
        }
        else
        {
            // 渡すアイテムが選択されていない.
            message = StringTable.GetStringTable(StringTable.TableData.STRINGS_INDEX_GUILD_DESCRIPSON__BUILDING_LEVELUP_COST);
        }

        // Every path through this method ends by waiting on this message box.
        yield return CommonApiBase.MessageBoxStart(() => { }, title, message, true);
    }

    //==========================================================================================
    /// <summary>
    /// 確定ボタンが押された時の処理。役員.
    /// </summary>
    /// <returns></returns>
    private IEnumerator ClickOKEmploy()
    {
        string message = string.Empty;
        // Item numbers are joined with colons in bar order, and the amounts below follow the same
        // order.
        string itemNoArray = string.Empty;             // コロンで区切る.
        string itemAmountArray = string.Empty;         // コロンで区切る.

        // 振り分けた要素の配列を登録する.
        foreach (var item in m_BarList)
        {
            // Bars left at zero are left out of both strings, so the two stay aligned.
            if (item.ItemAmount <= 0)           // 数が0の場合はスキップ
            {
                continue;
            }

            // For example, item 101 with amount 2 and item 205 with amount 5 give "101:205" and
            // "2:5".
            itemNoArray += itemNoArray != string.Empty ? ":" + item.ItemNo : item.ItemNo.ToString();
            itemAmountArray += itemAmountArray != string.Empty ? ":" + item.ItemAmount : item.ItemAmount.ToString();
        }

        // With nothing selected, the window closes without a request or a message, unlike facility
        // mode.
        if (itemNoArray == string.Empty) { yield break; }

        ServerApiResult result = ServerApiResult.NONE;
        CommonUtilBase.CreateConnectDialog();
        // The guardian id and the two colon-joined strings are passed together with the fixed
        // arguments 0 and true.
        yield return CommonApi.GuildGuardianDelive((res) => { result = res; }, m_GuardianElem.id, itemNoArray, itemAmountArray, 0, true);
        CommonUtilBase.DeleteConnectDialog();
        // Success closes quietly; only a failure goes on to show a message.
        if (result == ServerApiResult.NO_ERROR) { yield break; }

        // Two string table entries are joined into the failure notice.
        message = StringTable.GetStringTable(StringTable.TableData.STRINGS_INDEX__GUILD_CSTM_JUDGE_NET);
        message += StringTable.GetStringTable(StringTable.TableData.STRINGS_INDEX__COMMON_NEXT_MSG);

        // ネット等失敗した場合はここに来るため、通知をいれておく.
        yield return CommonApiBase.MessageBoxStart(message, false);
    }

    //==========================================================================================
    /// <summary>
    /// フォーカスを設定.
    /// パネルを閉じる動作はウィンドウ内でボタンを押した場合のみとする
    /// </summary>
    private void SetFocus()
    {
        // フォーカスを生成
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(
            GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VERTICAL, this.gameObject);

        // Lets focus movement skip controls that are marked as not pressable.
        m_FocusCom.enableDisabledColMove = true;                // 押下不可情報があるので、C移動でのスキップ処理を有効にする
        // Sets the component's SetScrollBarSeachNum to 3.
        m_FocusCom.SetScrollBarSeachNum = 3;                    // 検索する数
        // Focusの連結リストを作成する
        SetFocusLink();

        // カーソル選択初期位置
        m_FocusCom.SelectObject(m_BarList[0].GetUpArrow, false);

        // キャンセル動作
        m_FocusCom.onCancelKeyAction = () => {
            // Cancel only moves focus to the close button; it does not close the window.
            m_FocusCom.SelectObject(m_CloseButtonLabel.transform.parent.gameObject, false);
        };
    }

    //=========================================================================================
    /// <summary>
    /// フォーカス情報配列を取得
    /// </summary>
    /// <returns>イベント情報配列</returns>
    private List<GameObject> GetFocusObjList()
    {
        // Holds every focusable object: the up and down arrow of each bar in list order, then the
        // OK button, then the close button.
        var objList = new List<GameObject>();
        var idx = 0;
        while (idx < m_BarList.Count)
        {
            objList.Add(m_BarList[idx].GetUpArrow);
            objList.Add(m_BarList[idx].GetDownArrow);
            idx++;
        }

        // 閉じるボタン、確定ボタンもね
        objList.Add(m_OKButtonLabel.transform.parent.gameObject);
        // The buttons are added last, after all bar arrows.
        objList.Add(m_CloseButtonLabel.transform.parent.gameObject);

        return objList;
    }

    //=========================================================================================
    /// <summary>
    /// フォーカス情報の連結を設定
    /// </summary>
    private void SetFocusLink()
    {
        // 右側のボタン
        var okButton = m_OKButtonLabel.transform.parent.gameObject;
        // Both buttons are the parents of their labels, the same objects that got
        // UiComponentControl in Start.
        var closeButton = m_CloseButtonLabel.transform.parent.gameObject;

        // SetFocus runs only when m_BarList has entries, so this index is at least 0.
        var lastBarIdx = m_BarList.Count -1;
        // With exactly one bar, its down arrow links only to the OK button and its up arrow only
        // to the close button, plus the other arrow on the same bar.
        if (m_BarList.Count <= 1)
        {
            // バーが一つの場合
            m_FocusCom.AddItemLinkElem(
                new UIFocusableItemLinkElem(m_BarList[lastBarIdx].GetDownArrow, okButton, okButton, m_BarList[lastBarIdx].GetUpArrow, m_BarList[lastBarIdx].GetUpArrow));
            // In every link, the fourth and fifth arguments are the other arrow on the same bar.
            m_FocusCom.AddItemLinkElem(
                new UIFocusableItemLinkElem(m_BarList[lastBarIdx].GetUpArrow, closeButton, closeButton, m_BarList[lastBarIdx].GetDownArrow, m_BarList[lastBarIdx].GetDownArrow));
        }
        else
        {
            // 最初のバー
            m_FocusCom.AddItemLinkElem(
                new UIFocusableItemLinkElem(m_BarList[0].GetDownArrow, okButton, m_BarList[1].GetDownArrow, m_BarList[0].GetUpArrow, m_BarList[0].GetUpArrow));
            // For the first bar, the second argument is a button and the third is the same arrow
            // on the next bar: down arrows pair with OK, up arrows with close.
            m_FocusCom.AddItemLinkElem(
                new UIFocusableItemLinkElem(m_BarList[0].GetUpArrow, closeButton, m_BarList[1].GetUpArrow, m_BarList[0].GetDownArrow, m_BarList[0].GetDownArrow));

            // 中間のバー
            var idx = 1;
            // Runs for indexes 1 to Count - 2, so it is skipped when there are exactly two bars.
            while (idx < m_BarList.Count - 1)
            {
                m_FocusCom.AddItemLinkElem(
                    new UIFocusableItemLinkElem(m_BarList[idx].GetDownArrow, m_BarList[idx - 1].GetDownArrow, m_BarList[idx + 1].GetDownArrow, m_BarList[idx].GetUpArrow, m_BarList[idx].GetUpArrow));
                m_FocusCom.AddItemLinkElem(
                    new UIFocusableItemLinkElem(m_BarList[idx].GetUpArrow, m_BarList[idx - 1].GetUpArrow, m_BarList[idx + 1].GetUpArrow, m_BarList[idx].GetDownArrow, m_BarList[idx].GetDownArrow));

                idx++;
            }

            // 最後のバー
            m_FocusCom.AddItemLinkElem(
                new UIFocusableItemLinkElem(m_BarList[lastBarIdx].GetUpArrow, m_BarList[lastBarIdx - 1].GetUpArrow, closeButton, m_BarList[lastBarIdx].GetDownArrow, m_BarList[lastBarIdx].GetDownArrow));
            // For the last bar, the second argument is the previous bar's arrow and the third is a
            // button, which closes each arrow column.
            m_FocusCom.AddItemLinkElem(
                new UIFocusableItemLinkElem(m_BarList[lastBarIdx].GetDownArrow, m_BarList[lastBarIdx - 1].GetDownArrow, okButton, m_BarList[lastBarIdx].GetUpArrow, m_BarList[lastBarIdx].GetUpArrow));
        }

        // ボタンの連結
        m_FocusCom.AddItemLinkElem(
            new UIFocusableItemLinkElem(closeButton, m_BarList[lastBarIdx].GetUpArrow, m_BarList[0].GetUpArrow, okButton, okButton));
        // The buttons wrap each column: close links to the last and first up arrows, OK links to
        // the last and first down arrows, and each button names the other as its sibling.
        m_FocusCom.AddItemLinkElem(
            new UIFocusableItemLinkElem(okButton, m_BarList[lastBarIdx].GetDownArrow, m_BarList[0].GetDownArrow, closeButton, closeButton));
    }

    #endregion // Unity, UiPanelControl special methods.
}
