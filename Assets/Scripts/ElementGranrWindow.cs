/*
 * Runs a two-pane window for changing the element of an equipped weapon or armor piece by using an
 * inventory item. Start runs Init, which fetches character status, the inventory and the equip
 * list in that order, then waits for each equipped piece's detailed info before building one bar
 * per eligible piece. Choosing a bar fills the right pane through DetailUpdate, and choosing a
 * used item through ItemBarUpdate enables the execute button. That button checks element and
 * money, then hands the selection to ElementGranrDialogWindow. Every closing path calls m_Result
 * with WR_CLOSE before destroying the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ElementGranrWindow : UiPanelControl
{
    // 左ウィンドウタイトル
    [SerializeField]
    private UILabel m_LeftTitleLabel;

    // 右ウィンドウタイトル
    [SerializeField]
    private UILabel m_RightTitleLabel;

    // 閉じるボタンラベル
    [SerializeField]
    private UILabel m_CloseButtonLabel;

    // ショップボタンラベル
    [SerializeField]
    private UILabel m_ShopButtonLabel;

    // 進化ボタンラベル
    [SerializeField]
    private UILabel m_GranrButtonLabel;

    // コストラベル
    [SerializeField]
    private UILabel m_CostLabel;

    // コストテキストラベル
    [SerializeField]
    private UILabel m_CostTextLabel;

    // 所持金ラベル
    [SerializeField]
    private UILabel m_PossessionMoneyLabel;

    // 所持金テキストラベル
    [SerializeField]
    private UILabel m_PossessionMoneyTextLabel;

    // 使用アイテム選択ラベル
    [SerializeField]
    private UILabel m_UsedItemSelectLabel;

    /// <summary>
    /// Used item picked in the item select window; while it has no value the execute button stays
    /// disabled and its Value must not be read.
    /// </summary>
    private InventoryListResponsePacket.Bag? m_SelectUsedItem;

    // 選択アイテム名ラベル
    [SerializeField]
    private UILabel m_SelectItemNameLabel;

    // 装備アイテム効果ラベル
    [SerializeField]
    private UILabel m_SelectItemEffectLabel;

    [SerializeField]
    private UIGrid m_SelectItemRankRoot;

    [SerializeField]
    private UISprite m_SelectItemElementIcon;

    [SerializeField]
    private UILabel m_SlashLabel;

    /// <summary>
    /// Bag of the equipped piece whose bar is selected; compared by itemUniqueNo so re-selecting
    /// the same bar skips the detail refresh.
    /// </summary>
    private InventoryListResponsePacket.Bag? m_SelectItem;

    [SerializeField]
    private ScrollBarPanel_lambda m_ScrollBarPanel;
    /// <summary>
    /// Bars in creation order; they make up the left focus list ahead of the shop and close
    /// buttons.
    /// </summary>
    private List<ItemInfoBar> m_BarList;
    private GameObject m_BarPrefab;
    private ItemInfoBar m_SelectBar;

    [SerializeField]
    private GameObject m_GranrButtonObj;

    [SerializeField]
    private GameObject m_ShopButtonObj;

    [SerializeField]
    private UISlicedSprite m_GranrButtonBack;

    /// <summary>
    /// Equipped pieces eligible for the change, filled in Init; an empty array makes the window
    /// notify and close.
    /// </summary>
    private InventoryListResponsePacket.Bag[] m_EquipItems;
    /// <summary>
    /// Inventory items offered in the used item select window, filtered in Init's inventory
    /// callback.
    /// </summary>
    private InventoryListResponsePacket.Bag[] m_UsedItems;

    /// <summary>
    /// Detail info keyed by unique number; Init's wait loop compares the two dictionaries' combined
    /// count to the number of requests sent.
    /// </summary>
    private CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos> m_WeaponUniqueInfoList;
    private CompactDictionary<long, CommonUtilBase.ClothUniqueInfos> m_ClothUniqueInfoList;

    /// <summary>
    /// Element of the selected piece, compared against the used item's element when the execute
    /// button is pressed.
    /// </summary>
    private ElementType m_SelectWeaponElementType;
    /// <summary>
    /// Holds either a WeaponUniqueInfos or a ClothUniqueInfos; OnClickTask tests its type to choose
    /// the matching dialog overload.
    /// </summary>
    private object m_SelectComponentObj;

    /// <summary>
    /// Fee for the selected piece, set in DetailUpdate and checked against the player's money
    /// before executing.
    /// </summary>
    private int m_Cost;

    /// <summary>
    /// Callback from Create; it is called before each Destroy of this window so the caller learns
    /// of the close.
    /// </summary>
    private System.Action<GameConstants.WindowResult> m_Result;

    /// <summary>
    /// Grey used on the execute button's label and back while no used item is chosen.
    /// </summary>
    private readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);

    /// <summary>
    /// Divisor for the fee; an item cost of 1001 gives 1001 / 2 = 500.5, floored to 500.
    /// </summary>
    private readonly float COST_DIVISION_INDEX = 2f;

    protected ItemBarCommonParts CommonParts = default(ItemBarCommonParts);

    /// <summary>
    /// Left pane covers bars, shop and close; right pane covers used item select and execute. Both
    /// are built in SetFocus.
    /// </summary>
    private UIFocusableComponent m_LeftFocusCom;
    private UIFocusableComponent m_RightFocusCom;

    [SerializeField]
    private Transform usedItemIconRoot;

    [SerializeField]
    private Transform selectItemIconRoot;

    private ItemIcon usedItemIcon;
    private ItemIcon selectItemIcon;

    /// <summary>
    /// インスタンス生成
    /// </summary>
    /// <returns>インスタンス</returns>
    public static ElementGranrWindow Create(System.Action<GameConstants.WindowResult> res)
    {
        // Loads the window prefab and stores the result callback; Awake has already run on the new
        // object by the time the callback is assigned.
        var windowObject = CommonApiBase.CreateUi("UI/Character", "WP_CharacterElementGranr");
        var script = windowObject.GetComponent<ElementGranrWindow>();
        script.m_Result = res;
        return script;
    }

    protected override void Awake()
    {
        base.Awake();
        m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_TABLE_DATA_3404);
        m_GranrButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_TABLE_DATA_3405);
        m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CLOSE);

        if (m_ShopButtonLabel != null)
            m_ShopButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_TABLE_DATA_2638);

        m_CostTextLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_TABLE_DATA_2967);
        m_PossessionMoneyTextLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_TABLE_DATA_1660);

        // The list must exist before Init adds bars and before SetFocus reads it.
        m_BarList = new List<ItemInfoBar>();

        m_BarPrefab = (GameObject)Resources.Load("UI/Common_parts/CP_CharacterStatus_CommandData");

        // Clicks on scroll panel bars go through the same selection path as cursor movement.
        m_ScrollBarPanel.BarClickFunc = bar =>
        {
            SelectExec(bar);
        };

        m_WeaponUniqueInfoList = new CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos>();
        m_ClothUniqueInfoList = new CompactDictionary<long, CommonUtilBase.ClothUniqueInfos>();

        // Prepares the rank icons for the detail pane before any item is shown.
        CommonParts.GetRankIcon(m_SelectItemRankRoot, m_SlashLabel);

        usedItemIcon = ItemIcon.Create(usedItemIconRoot);
        selectItemIcon = ItemIcon.Create(selectItemIconRoot);

        // No used item is chosen yet, so this puts the select label in its centered prompt form
        // and disables the execute button.
        ItemBarUpdate();

        if (m_ShopButtonObj != null)
        {
            // When the shop is disabled, the button is destroyed and its label nulled, so
            // GetLeftFocusObjList leaves it out of focus navigation.
            if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
            {
                Destroy(m_ShopButtonObj);
                m_ShopButtonLabel = null;
            }
        }
    }

    /// <summary>
    /// 開始処理
    /// </summary>
    private IEnumerator Start()
    {
        // Init runs as a coroutine because it waits on several network exchanges.
        yield return StartCoroutine(Init());
    }

    /// <summary>
    /// アイテムバー選択処理
    /// </summary>
    /// <param name="barObject">押されたアイテムバー</param>
    private void SelectExec(GameObject barObject)
    {
        ItemInfoBar bar = barObject.GetComponent<ItemInfoBar>();

        if (bar == null)
            return;

        // Bars in off mode cannot be selected.
        if (bar.IsOffMode)
            return;

        // Only one bar is highlighted at a time; the previous one is reset before the new one is
        // marked.
        if (m_SelectBar != null)
            m_SelectBar.ChangeColor(false);

        bar.ChangeColor(true);

        m_SelectBar = bar;

        // Details are rebuilt only when the unique number changes, so moving the cursor back onto
        // the current bar does no extra work.
        if (!m_SelectItem.HasValue || m_SelectItem.Value.itemUniqueNo != bar.Bag.itemUniqueNo)
        {
            m_SelectItem = bar.Bag;
            DetailUpdate(bar.Bag);
        }
    }

    /// <summary>
    /// アイテムの詳細を更新
    /// </summary>
    private void DetailUpdate(InventoryListResponsePacket.Bag item)
    {
        // The item kind decides which dictionary holds the detail info; for any other kind the
        // name, effect and element fields keep their old values.
        ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);

        var kind = (ItemElement.NewItemKind)element.itemKind;

        if (kind == ItemElement.NewItemKind.WEAPON)
        {
            // The lookup uses the bag's unique number, which must match the key Init stored from
            // the fetched weapon packet.
            var info = m_WeaponUniqueInfoList[item.itemUniqueNo];

            m_SelectComponentObj = info;
            m_SelectItemNameLabel.text = info.name;

            m_SelectItemEffectLabel.text = info.param;

            m_SelectWeaponElementType = info.elementType;

            // An empty icon path hides the element icon instead of showing a stale sprite.
            if (info.ElementIconPath != string.Empty)
            {
                m_SelectItemElementIcon.spriteName = info.ElementIconPath;
                m_SelectItemElementIcon.enabled = true;
            }
            else
            {
                m_SelectItemElementIcon.enabled = false;
            }

            CommonParts.SetInfoEx(info);
        }
        else if (kind == ItemElement.NewItemKind.ARMOR)
        {
            var info = m_ClothUniqueInfoList[item.itemUniqueNo];

            m_SelectComponentObj = info;
            m_SelectItemNameLabel.text = info.name;

            m_SelectItemEffectLabel.text = info.param;

            if (info.ElementIconPath != string.Empty)
            {
                m_SelectItemElementIcon.spriteName = info.ElementIconPath;
                m_SelectItemElementIcon.enabled = true;
            }
            else
            {
                m_SelectItemElementIcon.enabled = false;
            }

            CommonParts.SetInfoEx(info);

            m_SelectWeaponElementType = info.elementType;
        }

        selectItemIcon.SetItemInfo(element);

        m_RightTitleLabel.text = element.jpName;
        // Fee is half the item cost, rounded down by FloorToInt.
        m_Cost = Mathf.FloorToInt(element.cost / COST_DIVISION_INDEX);

        // The possession label is refreshed here so it reflects the money held when this piece was
        // selected.
        m_PossessionMoneyLabel.text = "(" + CommonUtil.GetTextOfMoneyAmount(PlayerController.inst.playerStatus.money, false) + StringTable.GetStringTable(StringTable.TableData.ST_TABLE_DATA_NONE);
        m_CostLabel.text = CommonUtil.GetTextOfMoneyAmount(m_Cost, false) + StringTable.GetStringTable(StringTable.TableData.ST_TABLE_DATA_NONE);
    }

    /// <summary>
    /// 装備品・アラグランの名前を更新する
    /// </summary>
    private void ItemBarUpdate()
    {
        // 装備品のバー情報を変更する
        if (m_SelectUsedItem.HasValue)
        {
            // With a used item chosen, the label moves left next to the icon and the execute
            // button gets its collider and white colors back.
            usedItemIcon.SetIconEnable(true);

            var element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_SelectUsedItem.Value.itemNo);

            usedItemIcon.SetItemInfo(element);

            m_UsedItemSelectLabel.lineWidth = 340;
            m_UsedItemSelectLabel.text = element.jpName;
            m_UsedItemSelectLabel.pivot = UIWidget.Pivot.Left;
            m_UsedItemSelectLabel.transform.localPosition = new Vector3(-120, 0, -1);
            m_GranrButtonObj.GetComponent<Collider>().enabled = true;

            m_GranrButtonLabel.color = Color.white;
            m_GranrButtonBack.color = Color.white;
        }
        else
        {
            // With nothing chosen, the label widens, centers and shows the prompt text, and the
            // button loses its collider so it cannot be clicked.
            m_UsedItemSelectLabel.lineWidth = 450;
            m_UsedItemSelectLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_TABLE_DATA_2489);
            m_UsedItemSelectLabel.pivot = UIWidget.Pivot.Center;
            m_UsedItemSelectLabel.transform.localPosition = new Vector3(0, 0, -1);

            usedItemIcon.SetIconEnable(false);

            m_GranrButtonObj.GetComponent<Collider>().enabled = false;

            m_GranrButtonLabel.color = OFF_BUTTON_COLOR;
            m_GranrButtonBack.color = OFF_BUTTON_COLOR;
        }
    }

    /// <summary>
    /// クリック検出
    /// </summary>
    /// <param name="component">クリックされたオブジェクト</param>
    public override void OnChildClick(GameObject component)
    {
        // Runs as a coroutine so the shop branch can wait until the shop closes.
        StartCoroutine(OnClickTask(component));
    }

    /// <summary>
    /// クリック検出の処理
    /// </summary>
    /// <param name="component">クリックされたオブジェクト</param>
    protected virtual IEnumerator OnClickTask(GameObject component)
    {
        // Buttons are identified by the parent object of their label, matching the objects put
        // into the focus lists.
        if (component == m_CloseButtonLabel.transform.parent.gameObject)
        {
            // 閉じる
            m_Result(GameConstants.WindowResult.WR_CLOSE);
            Destroy(gameObject);
        }
        else if (component == m_ShopButtonObj)
        {
            // ショップ
            yield return ClickShopButton();
        }
        else if (component == m_UsedItemSelectLabel.transform.parent.gameObject)
        {
            // 使用アイテム選択
            gameObject.SetActive(false);

            // This window is hidden while the select window is open; the callback shows it again
            // and may pass no item, which returns the button to its disabled state.
            ElementGranrItemSelectWindow.Create(resBag =>
            {
                gameObject.SetActive(true);

                m_SelectUsedItem = resBag;
                ItemBarUpdate();

                // After a used item is chosen, the cursor moves onto the execute button so the
                // next submit runs the change.
                if (m_SelectUsedItem.HasValue && m_LeftFocusCom != null)
                    m_LeftFocusCom.SelectObject(m_GranrButtonObj, false);
            }, m_UsedItems, m_SelectUsedItem);
        }
        else if (component == m_GranrButtonObj)
        {
            // 属性変更
            var usedElementType = GlobalResources.GLOBAL_RESOURCES.itemData.GetElementType(m_SelectUsedItem.Value.itemNo);

            // Elements are compared by their value modulo 10, so 13 and 23 both give 3 and count
            // as the same element, which stops the change.
            if ((int)m_SelectWeaponElementType % 10 == (int)usedElementType % 10)
            {
                OkWindowExec.Create(res => { }, StringTable.GetStringTable(StringTable.TableData.ST_TABLE_DATA_3410), StringTable.GetStringTable(StringTable.TableData.ST_TABLE_DATA_3411));
                yield break;
            }

            // Money is checked after the element test, so a same-element choice reports that
            // message even when money is short.
            if (PlayerController.inst.playerStatus.money < m_Cost)
            {
                OkWindowExec.Create(res => { }, StringTable.GetStringTable(StringTable.TableData.ST_TABLE_DATA_3410), StringTable.GetStringTable(StringTable.TableData.ST_TABLE_DATA_3412));
                yield break;
            }

            // The window stays hidden while the confirm dialog is open; OK closes it for good, any
            // other result shows it again.
            gameObject.SetActive(false);

            System.Action<GameConstants.WindowResult> dialogResult = res =>
            {
                if (res == GameConstants.WindowResult.WR_OK)
                {
                    m_Result(GameConstants.WindowResult.WR_CLOSE);
                    Destroy(gameObject);
                }
                else
                {
                    gameObject.SetActive(true);
                }
            };

            // The dialog overload follows the type stored by DetailUpdate; anything that is not
            // weapon info is cast as cloth info.
            if (m_SelectComponentObj is CommonUtilBase.WeaponUniqueInfos)
            {
                var weaponInfo = (CommonUtilBase.WeaponUniqueInfos)m_SelectComponentObj;
                ElementGranrDialogWindow.Create(dialogResult, m_SelectItem.Value, m_SelectUsedItem.Value, weaponInfo);
            }
            else
            {
                var clothInfo = (CommonUtilBase.ClothUniqueInfos)m_SelectComponentObj;
                ElementGranrDialogWindow.Create(dialogResult, m_SelectItem.Value, m_SelectUsedItem.Value, clothInfo);
            }
        }
    }

    /// <summary>
    /// バックキー押下時処理
    /// </summary>
    public override void OnBackKey()
    {
        // オーバーレイUIパネルが出ているなら処理させない
        if (OverlayUiPanelControl.isExist)
        {
            // ここは、あえて何もしない
        }
        else
        {
            // Closing is skipped while an overlay panel is shown, so the back key acts on the
            // overlay rather than this window.
            m_Result(GameConstants.WindowResult.WR_CLOSE);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// ショップボタン押下時処理
    /// </summary>
    private IEnumerator ClickShopButton()
    {
        // Guards the same shop setting that Awake uses to destroy the button.
        if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
            yield break;

        // ショップ表示中はウィンドウを画面外へ退避させる
        Vector3 defaultPos = gameObject.transform.localPosition;
        // The window is moved 5000 units along x instead of deactivated, so this coroutine keeps
        // running while the shop is open.
        Vector3 hidePos = defaultPos;
        hidePos.x += 5000f;
        gameObject.transform.localPosition = hidePos;

        GameObject shopObj = AcShopManager.Create(res => { }, AcShopTopWindow.AcShopCategory.ITEM_GACHA_ID, AvabelSetting.Instance.GetDataOnPlatform().ACShopGachaIdEquipElement).gameObject;

        // Waits one frame at a time until the shop object is destroyed, which Unity's overloaded
        // null check reports as null.
        while (shopObj != null)
            yield return null;

        // The position is restored and the main UI is hidden again after the shop closes.
        gameObject.transform.localPosition = defaultPos;
        UIManager.MainUIVisible = false;
    }

    /// <summary>
    /// フォーカス設定
    /// </summary>
    private void SetFocus()
    {
        // Both focus components are built only after Init has created the bars, since the left
        // list is taken from m_BarList.
        m_LeftFocusCom = UIFocusableComponent.CreateAndSetFocus(GetLeftFocusObjList().ToArray(), UIFocusableComponent.OperationMode.OTHERS_COM, gameObject);
        // Moving the cursor over a bar selects it right away, so the right pane follows the
        // cursor.
        m_LeftFocusCom.OnCursorMoveAction = go =>
        {
            if (go != null && go.name == "BAR_Icon")
            {
                SelectExec(go);
            }
        };

        // Submit on a bar moves to the right pane; this reads m_RightFocusCom when the key is
        // pressed, by which time it is assigned below.
        m_LeftFocusCom.onSubmitKeyAction = go =>
        {
            if (go != null && go.name == "BAR_Icon")
            {
                UIFocusManager.RequestFocus(m_RightFocusCom);
            }
        };

        m_RightFocusCom = UIFocusableComponent.CreateAndSetFocus(GetRightFocusObjList().ToArray(), UIFocusableComponent.OperationMode.OTHERS_COM, gameObject);
        // Cancel in the right pane returns to the left and puts the cursor back on the selected
        // bar.
        m_RightFocusCom.onCancelKeyAction = () =>
        {
            UIFocusManager.RequestFocus(m_LeftFocusCom);

            if (m_SelectBar != null)
                m_LeftFocusCom.SelectObject(m_SelectBar.gameObject, false);
        };
    }

    /// <summary>
    /// 左装備コンポーネントのリストを取ってくる
    /// </summary>
    private List<GameObject> GetLeftFocusObjList()
    {
        List<GameObject> returnList = new List<GameObject>();

        foreach (var bar in m_BarList)
            returnList.Add(bar.gameObject);

        // The shop entry is added only while its label exists, since Awake nulls it when the shop
        // is disabled.
        if (m_ShopButtonLabel != null)
            returnList.Add(m_ShopButtonLabel.transform.parent.gameObject);
        returnList.Add(m_CloseButtonLabel.transform.parent.gameObject);

        return returnList;
    }

    /// <summary>
    /// 右装備コンポーネントのリストを取ってくる
    /// </summary>
    private List<GameObject> GetRightFocusObjList()
    {
        List<GameObject> returnList = new List<GameObject>();

        // The order is used item select, then execute button.
        returnList.Add(m_UsedItemSelectLabel.transform.parent.gameObject);
        returnList.Add(m_GranrButtonLabel.transform.parent.gameObject);

        return returnList;
    }

    /// <summary>
    /// 初期化（所持金・インベントリ・装備の取得とバー作成）
    /// </summary>
    private IEnumerator Init()
    {
        // bags and list are shared across the three callbacks; the equip callback matches ids
        // against the bags kept from the inventory reply.
        var bags = new InventoryListResponsePacket.Bag[0];
        var list = new List<InventoryListResponsePacket.Bag>();
        int cnt = 0;

        // The connect dialog stays up until every bar is built and is removed near the end of
        // Init.
        CommonUtilBase.CreateConnectDialog();

        var chrReq = new ChrStatRequestPacket();

        // Refreshes the player's status, including the money that DetailUpdate and the execute
        // check read later.
        yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(delegate (ChrStatResponsePacket chrStat)
        {
            PlayerController.inst.playerStatus.SetStatus(chrStat);
            m_PossessionMoneyLabel.text = CommonUtil.GetTextOfMoneyAmount(chrStat.inHaveMoney, false) + StringTable.GetStringTable(StringTable.TableData.ST_TABLE_DATA_NONE);
        }, chrReq);

        bags = new InventoryListResponsePacket.Bag[0];

        var req = new InventoryListRequestPacket();

        // Keeps bags whose item data exists, whose sub kind is 39 and which are unlocked; bags
        // with no item data are skipped.
        yield return NetManager.inst.ExchangePacketWithOwner<InventoryListResponsePacket>(delegate (InventoryListResponsePacket inventory)
        {
            if (inventory != null)
            {
                bags = inventory.inBag;

                for (int i = 0; i < bags.Length; i++)
                {
                    var element = GlobalResources.GLOBAL_RESOURCES.itemData.find(bags[i].itemNo);

                    if (element == null || element.itemsubKind != 39 || bags[i].locked)
                        continue;

                    list.Add(bags[i]);
                }

                // The list is cleared so the equip callback can reuse it for equipped pieces.
                m_UsedItems = list.ToArray();
                list.Clear();
            }
        }, req, this);

        cnt = 0;

        var equipReq = new EquipListRequestPacket();

        yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>(delegate (EquipListResponsePacket equipList)
        {
            if (equipList != null)
            {
                var items = equipList.inEquipItemList;

                for (int i = 0; i < items.Length; i++)
                {
                    long id = items[i];

                    // Empty slots, shown as ids of zero or less, are skipped.
                    if (id <= 0)
                        continue;

                    // Each equipped id is matched against the inventory bags by unique number.
                    for (int j = 0; j < bags.Length; j++)
                    {
                        if (bags[j].itemUniqueNo != id)
                            continue;

                        var element = GlobalResources.GLOBAL_RESOURCES.itemData.find(bags[j].itemNo);

                        // Kind 2 is handled with weapon info and kind 3 with cloth info; sub kinds
                        // 42 and 4 and element fixed equipment are left out.
                        if (element.itemKind == 2)
                        {
                            if (element.itemsubKind == 42 || element.IsElementFixEquip())
                                continue;

                            // Counted before the detail request starts, so the wait below knows
                            // how many callbacks to expect.
                            cnt++;

                            StartCoroutine(CommonUtil.GetWeaponUniqueInfo(bags[j], weapon =>
                            {
                                m_WeaponUniqueInfoList.Add(weapon.wepPacket.inUniqueNo, weapon);
                            }));

                            list.Add(bags[j]);
                        }
                        else if (element.itemKind == 3)
                        {
                            if (element.itemsubKind == 4 || element.IsElementFixEquip())
                                continue;

                            cnt++;

                            StartCoroutine(CommonUtil.GetClothUniqueInfo(bags[j], cloth =>
                            {
                                m_ClothUniqueInfoList.Add(cloth.clothPacket.inUniqueNo, cloth);
                            }));

                            list.Add(bags[j]);
                        }
                    }
                }

                m_EquipItems = list.ToArray();
            }
        }, equipReq);

        // Only this local list is cleared; m_EquipItems already holds its own array.
        list.Clear();

        // 装備の詳細情報が揃うまで待つ
        do
        {
            // Loops at least one frame until every started detail request has added its entry;
            // with no eligible pieces the count is zero and it ends after one frame.
            yield return null;
        }
        while (cnt != m_WeaponUniqueInfoList.Count + m_ClothUniqueInfoList.Count);

        var equipItems = m_EquipItems;

        for (int i = 0; i < equipItems.Length; i++)
        {
            var bag = equipItems[i];
            var element = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);

            // A bar that fails to create is skipped and never added to the list or focus.
            var barObj = CommonApiBase.CreateUi(m_ScrollBarPanel.BarRoot.gameObject, m_BarPrefab, true);

            if (barObj == null)
                continue;

            TransformExtend.SetLocalPosZ(barObj.transform, 0f);

            var bar = barObj.GetComponent<ItemInfoBar>();
            bar.SetLabel(element.jpName, string.Empty);
            bar.SetBag(bag);

            // Kind 2 bars get weapon info and kind 3 bars get armor info, matching the
            // dictionaries filled above.
            if (element.itemKind == 2)
                bar.SetWeaponInfo(m_WeaponUniqueInfoList[bag.itemUniqueNo]);
            else if (element.itemKind == 3)
                bar.SetArmorInfo(m_ClothUniqueInfoList[bag.itemUniqueNo]);

            m_ScrollBarPanel.AddBar(barObj.gameObject);

            m_BarList.Add(bar);

            // The first bar built is selected automatically so the right pane shows details right
            // away.
            if (!m_SelectItem.HasValue)
                SelectExec(barObj);
        }

        m_ScrollBarPanel.ScrollReset();

        CommonUtilBase.DeleteConnectDialog();

        // With pieces to show, focus starts on the left pane; otherwise an OK dialog explains and
        // its callback closes the window.
        if (m_EquipItems.Length > 0)
        {
            SetFocus();
            UIFocusManager.RequestFocus(m_LeftFocusCom);
        }
        else
        {
            // 対象装備がない場合は通知して閉じる
            OkWindowExec.Create(res =>
            {
                m_Result(GameConstants.WindowResult.WR_CLOSE);
                Destroy(gameObject);
            }, StringTable.GetStringTable(StringTable.TableData.ST_TABLE_DATA_3405), StringTable.GetStringTable(StringTable.TableData.ST_TABLE_DATA_3406));
        }
    }
}
