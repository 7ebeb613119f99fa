/*
 * Builds a quest hand-in panel where the player picks one bag or garage item for each quest target
 * slot that has a positive item rate. InitInfo runs as a coroutine: it fetches per-item details
 * from the server, creates one bar per slot and then refreshes the focus list. Each bar receives
 * this object and the name of the private SelectExec, which marks the active bar and loads the
 * separate list menu created in Awake. The public Select* setters followed by SelectUpdate apply a
 * choice to that active bar. On OK, world and event collection quests send the items to the server
 * here, while other quests store the chosen IDs for a caller to read through isDecide, isEnd and
 * FinishItemSelectUniqueID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestTargetItemSelectMenu : UiPanelControl
{
    [SerializeField]
    private UILabel m_titleLabel;
    [SerializeField]
    private UILabel m_infoLabel;
    [SerializeField]
    private UILabel m_cancelButtonLabel;
    [SerializeField]
    private UIDraggablePanel m_targetItemBarPanel;
    [SerializeField]
    private UIGrid m_targetItemBarGrid;
    [SerializeField]
    private UIButton m_okButtonObj;
    [SerializeField]
    private UISlicedSprite m_okButtonSprite;
    [SerializeField]
    private UILabel m_okButtonLabel;
    /// <summary>
    /// True while WindowOFF has hidden the panel, so OnBackKey ignores back presses; WindowON
    /// clears it.
    /// </summary>
    private bool m_backEventSkip;
    /// <summary>
    /// Set only when WindowClose hides the panel for an ordinary (non-world, non-event) quest;
    /// exposed as isEnd.
    /// </summary>
    private bool m_end;
    /// <summary>
    /// One selected unique ID per target slot index, filled on OK for ordinary quests. It has three
    /// entries, so bars whose TargetIndex is 3 or more are never copied, and slots without a bar
    /// keep their previous value (zero at first).
    /// </summary>
    private long[] m_finishItemSelect = new long[3];
    /// <summary>
    /// Passed to every bar together with this gameObject; it matches the private SelectExec below.
    /// </summary>
    private readonly string SELECT_METHOD_NAME = "SelectExec";
    /// <summary>
    /// Bars in creation order, which is ascending slot index with zero-rate slots and slots without
    /// finish info left out.
    /// </summary>
    private List<QuestTargetItemSelectBar> m_targetItemSelectBarList;
    private GameObject m_barPrefab;
    private QuestTargetItemListMenu m_listMenu;
    /// <summary>
    /// The bar last passed to SelectExec; it stays null until a bar has been selected.
    /// </summary>
    private QuestTargetItemSelectBar m_selectBar;
    /// <summary>
    /// Set once OK is pressed for an ordinary quest.
    /// </summary>
    private bool m_decide;
    private QuestElement m_questElement;
    /// <summary>
    /// Null when the three-argument InitStart overload is used.
    /// </summary>
    private QuestAcceptInfo? m_acceptQuestInfo;
    private readonly Color32 ON_BUTTON_COLOR = new Color32(0xff, 0xff, 0xff, 0xff);
    private readonly Color32 OFF_BUTTON_COLOR = new Color32(0x79, 0x79, 0x79, 0xff);
    /// <summary>
    /// Overwritten by each Awake, so it refers to the most recently awakened panel.
    /// </summary>
    private static QuestTargetItemSelectMenu s_instance = null;
    private UIFocusableComponent m_FocusCom = null;
    public static QuestTargetItemSelectMenu instance
    {
        get
        {
            return s_instance;
        }
    }

    public bool isEnd
    {
        get { return m_end; }
    }

    public bool isDecide
    {
        get { return m_decide; }
    }

    public long[] FinishItemSelectUniqueID
    {
        get { return m_finishItemSelect; }
    }

    /// <summary>
    /// The list menu is created under the UI root instead of as a child, so it would outlive this
    /// panel unless destroyed here.
    /// </summary>
    private void OnDestroy()
    {
        GameObject.Destroy(m_listMenu.gameObject);
    }

    override protected void Awake()
    {
        base.Awake();
        s_instance = this;

        m_targetItemSelectBarList = new List<QuestTargetItemSelectBar>();
        m_barPrefab = (GameObject)Resources.Load("UI/HeaderMenu/QuestSystem/QuestTargetItemSelectBar");
        // The list menu exists before SetFocus runs, so GetFocusObjList can include its entries
        // from the start.
        GameObject uiPrefab = CommonApi.CreateUi(GameConstants.UI_ROOT_PATH, "UI/HeaderMenu/QuestSystem/QuestTargetItemListMenu");
        m_listMenu = uiPrefab.GetComponent<QuestTargetItemListMenu>();

        m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.QUEST_353);
        m_infoLabel.text = StringTable.GetStringTable(StringTable.TableData.QUEST_354);
        m_okButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.QUEST_355);
        m_cancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.QUEST_356);

        // The bar list is still empty here, so the first focus list holds only the two buttons and
        // the list menu's objects; InitInfo and SelectExec refresh it later.
        SetFocus();
    }

    /// <summary>
    /// Variant with no garage and no accept info; garage items are then skipped and locked items
    /// are never filtered.
    /// </summary>
    public void InitStart(QuestElement _questElement, InventoryListResponsePacket.Bag[] _bag, EquipListResponsePacket _eqinfo)
    {
        StartCoroutine(InitInfo(_questElement,_bag,null,_eqinfo,null));
    }

    public void InitStart(QuestElement _questElement, InventoryListResponsePacket.Bag[] _bag, InventoryListResponsePacket.Bag[] _garage, EquipListResponsePacket _eqinfo, QuestAcceptInfo? _acceptQuestInfo)
    {
        StartCoroutine(InitInfo(_questElement, _bag, _garage, _eqinfo, _acceptQuestInfo));
    }

    /// <summary>
    /// The connect dialog stays up for the whole build and is removed at the end. Slots are visited
    /// up to MAX_FINISH_ITEM and within item_rates; a rate of zero or less skips the slot. Example:
    /// item_rates {10, 0, 5} produces bars for slots 0 and 2, and each keeps its original index as
    /// its slot.
    /// </summary>
    private IEnumerator InitInfo(QuestElement _questElement, InventoryListResponsePacket.Bag[] _bag, InventoryListResponsePacket.Bag[] _garage, EquipListResponsePacket _eqinfo, QuestAcceptInfo? _acceptQuestInfo) {
        m_questElement = _questElement;
        m_acceptQuestInfo = _acceptQuestInfo;
        CommonUtilBase.CreateConnectDialog();

        QuestTargetInfo[] questTargetItems = _questElement.target_items;
        int[] item_rates = _questElement.item_rates;
        for (int idx = 0; idx < QuestUtil.MAX_FINISH_ITEM; ++idx) {
            if (idx >= item_rates.Length)
            {
                break;
            }
            if(item_rates[idx] <= 0)
            {
                continue;
            }
            // target_items is read at the same index as item_rates, so it must be at least as long
            // as every rated slot index.
            QuestTargetInfo questTargetItem = questTargetItems[idx];
            // Locked items are excluded only when accept info is present and IsExistFinishItems
            // reports true for it; otherwise locked items are listed too.
            bool ischeck = true;
            if (_acceptQuestInfo != null) {
                QuestAcceptInfo data = (QuestAcceptInfo)_acceptQuestInfo;
                if (QuestUtil.IsExistFinishItems(data)) {
                    ischeck = false;
                }
            }

            // When this is null, both loops add nothing and CreateBar returns without making a bar
            // for the slot.
            QuestUtilInfo.FinishItemMultiSlotInfo finishItemInfo = QuestUtil.GetFinishItemMultiSlot(questTargetItem, _bag, _garage, _eqinfo);
            List<QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo> _itemsUniqueInfoList = new List<QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo>();
            // Items are processed one at a time, and each waits for its server lookups before the
            // next starts, so build time grows with bag size.
            for (int i = 0; i < _bag.Length; ++i) {
                InventoryListResponsePacket.Bag inventory_bag = _bag[i];
                if (finishItemInfo == null) continue;
                if (!ischeck && inventory_bag.locked) continue;

                // The callback runs when CreateItemInfo finishes, adding the entry with the garage
                // flag false.
                yield return StartCoroutine(CreateItemInfo((_itemInfo, _weaponUniqueInfo, _clothUniqueInfo, _descInfo) => {
                    _itemsUniqueInfoList.Add(new QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo(finishItemInfo, inventory_bag, _itemInfo, false, _weaponUniqueInfo, _clothUniqueInfo, _descInfo));
                }, inventory_bag, finishItemInfo));
            }
            // Garage contents are optional; null skips them entirely.
            if(_garage != null)
            {
                for (int i = 0; i < _garage.Length; ++i)
                {
                    InventoryListResponsePacket.Bag garage_bag = _garage[i];

                    if (finishItemInfo == null) continue;
                    if (!ischeck && garage_bag.locked) continue;

                    yield return StartCoroutine(CreateItemInfo((_itemInfo, _weaponUniqueInfo, _clothUniqueInfo, _descInfo) => {
                        _itemsUniqueInfoList.Add(new QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo(finishItemInfo, garage_bag, _itemInfo, true, _weaponUniqueInfo, _clothUniqueInfo, _descInfo));
                    }, garage_bag, finishItemInfo));
                }
            }
            if (finishItemInfo != null)
            {
                // The bar receives its own copy of the collected entries.
                finishItemInfo.BagUniqueInfoList = new List<QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo>(_itemsUniqueInfoList);
            }
            CreateBar(idx, finishItemInfo, questTargetItem, _questElement);
        }

        // Grid layout and scroll position are reset only after every bar exists, so they cover the
        // final set of bars.
        m_targetItemBarGrid.Reposition();
        m_targetItemBarPanel.ResetPosition();
        m_FocusCom.SetParts(GetFocusObjList(), true);
        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// Builds an ItemInfo for one bag entry and passes it to _dst exactly once with the weapon,
    /// clothing and description infos. Weapon kinds are checked before armor kinds; other kinds, or
    /// a null finish info, make no server request and keep the default unique infos.
    /// </summary>
    private IEnumerator CreateItemInfo(Action<ItemInfo, CommonUtilBase.WeaponUniqueInfos, CommonUtilBase.ClothUniqueInfos, ItemDescription.ItemDescInfo> _dst, InventoryListResponsePacket.Bag _bagItem, QuestUtilInfo.FinishItemMultiSlotInfo _finishItemInfo) {
        ItemInfo _itemInfo = new ItemInfo(_bagItem.itemUniqueNo, _bagItem.itemNo, _bagItem.itemCount, _bagItem.locked);
        CommonUtilBase.WeaponUniqueInfos _weaponUniqueInfo = new CommonUtilBase.WeaponUniqueInfos();
        CommonUtilBase.ClothUniqueInfos _clothUniqueInfo = new CommonUtilBase.ClothUniqueInfos();
        ItemDescription.ItemDescInfo _descInfo = new ItemDescription.ItemDescInfo();
        if (_finishItemInfo != null)
        {
            _itemInfo.m_itemKind = _finishItemInfo.ItemKind;

            if(_finishItemInfo.isWeapon)
            {
                // The callback fills the outer locals; the element type is copied from the weapon
                // unique info.
                yield return NetManager.inst.ExchangePacket<ItemInfoWeaponResponsePacket>((_response) => {
                    _itemInfo.weoinResPacket = _response;
                    CommonUtil.GetWeaponUniqueInfo(_bagItem, _response, (_uniqueInfo) => {
                        _weaponUniqueInfo = _uniqueInfo;
                        _itemInfo.m_elementType = _weaponUniqueInfo.elementType;
                    }, true);
                }, new ItemInfoRequestPacket(_bagItem.itemUniqueNo));
            }
            else if(_finishItemInfo.isArmor)
            {
                // Same flow as the weapon branch, using the clothing response and element type.
                yield return NetManager.inst.ExchangePacket<ItemInfoClothingResponsePacket>((_response) => {
                    _itemInfo.clothResPacket = _response;
                    CommonUtil.GetClothUniqueInfo(_bagItem, _response, (_uniqueInfo) => {
                        _clothUniqueInfo = _uniqueInfo;
                        _itemInfo.m_elementType = _clothUniqueInfo.elementType;
                    }, true);
                }, new ItemInfoRequestPacket(_bagItem.itemUniqueNo));
            }
        }
        
        // The description is fetched for every item regardless of its kind.
        yield return ItemDescription.SetDescription(_bagItem, 0, _info => {
            _descInfo = _info;
        });
        _dst(_itemInfo, _weaponUniqueInfo, _clothUniqueInfo, _descInfo);
    }

    /// <summary>
    /// Makes no bar when the prefab failed to load or the slot has no finish info. The added drag
    /// contents let dragging a bar scroll the item panel.
    /// </summary>
    private void CreateBar(int _idx, QuestUtilInfo.FinishItemMultiSlotInfo _finishItemInfo, QuestTargetInfo _targetItem, QuestElement _questElement)
    {
        if (m_barPrefab != null)
        {
            if (_finishItemInfo == null)
            {
                return;
            }
            GameObject barObj = ChatWindowExec.CreatePreUI(m_barPrefab, m_targetItemBarGrid.transform);
            if (barObj != null)
            {
                UIDragPanelContents dragContents = barObj.AddComponent<UIDragPanelContents>();
                dragContents.draggablePanel = m_targetItemBarPanel;
                
                QuestTargetItemSelectBar bar = barObj.GetComponent<QuestTargetItemSelectBar>();
                bar.InfoUpdate(this.gameObject, SELECT_METHOD_NAME, _idx, _finishItemInfo, _targetItem, _questElement);
                m_targetItemSelectBarList.Add(bar);
            }
        }
    }

    /// <summary>
    /// This and the next two setters write to m_selectBar, so they may be called only after
    /// SelectExec has chosen a bar.
    /// </summary>
    public void SelectUniqueID(long _uniqueID)
    {
        m_selectBar.SelectUniqueID = _uniqueID;
    }

    public void SelectCount(int _count)
    {
        m_selectBar.SelectCount = _count;
    }

    public void SelectisGarage(bool _b)
    {
        m_selectBar.isGarage = _b;
    }

    /// <summary>
    /// Shows the panel again, applies the pending choice to the active bar, and re-runs SelectExec
    /// on that same bar so the list menu reloads with the new state. It then recomputes the OK
    /// button and the focus list.
    /// </summary>
    public void SelectUpdate()
    {
        WindowON();
        m_selectBar.SelectUpdate();
        SelectExec(m_selectBar);
        ChangeOKButton();
        m_FocusCom.SetParts(GetFocusObjList(), true);
    }

    /// <summary>
    /// Hides this panel and the list menu together and turns off back-key handling until WindowON.
    /// </summary>
    public void WindowOFF()
    {
        m_backEventSkip = true;
        CommonUtilBase.SetChildActiveRecursively(this.gameObject, false);
        m_listMenu.WindowOFF();
    }

    public void WindowON()
    {
        m_backEventSkip = false;
        CommonUtilBase.SetChildActiveRecursively(this.gameObject, true);
        m_listMenu.WindowON();
    }

    /// <summary>
    /// Ordinary quests enable OK only when every bar has a positive selected ID; world and event
    /// quests need at least one. Example: IDs {5, 0, 7} disable OK for an ordinary quest but enable
    /// it for a world quest. With no bars, an ordinary quest enables it and a world quest does not.
    /// Toggling the collider is what blocks or allows clicks.
    /// </summary>
    private void ChangeOKButton()
    {
        bool isColor = true;
        if (m_questElement.isWorldQuest == false && m_questElement.isEventColQuest == false)
        {
            foreach (QuestTargetItemSelectBar bar in m_targetItemSelectBarList)
            {
                if (bar.SelectUniqueID <= 0)
                {
                    isColor = false;
                    break;
                }
            }
        }
        else
        {
            isColor = false;

            foreach (QuestTargetItemSelectBar bar in m_targetItemSelectBarList)
            {
                if (bar.SelectUniqueID > 0)
                {
                    isColor = true;
                    break;
                }
            }
        }

        if(isColor == true)
        {
            // OK
            m_okButtonLabel.color = ON_BUTTON_COLOR;
            m_okButtonSprite.color = ON_BUTTON_COLOR;
            m_okButtonObj.defaultColor = ON_BUTTON_COLOR;
            m_okButtonObj.gameObject.GetComponent<Collider>().enabled = true;
        }
        else
        {
            m_okButtonLabel.color = OFF_BUTTON_COLOR;
            m_okButtonSprite.color = OFF_BUTTON_COLOR;
            m_okButtonObj.defaultColor = ON_BUTTON_COLOR;
            m_okButtonObj.gameObject.GetComponent<Collider>().enabled = false;
        } 
    }

    /// <summary>
    /// For ordinary quests the object stays alive and hidden with m_end set, so a caller can read
    /// the results; world and event quests destroy the panel and show the detail and list menus
    /// again.
    /// </summary>
    private void WindowClose()
    {
        if (m_questElement.isWorldQuest == false && m_questElement.isEventColQuest == false)
        {
            m_end = true;
            WindowOFF();
        }
        else
        {
            GameObject.Destroy(gameObject);
            QuestDetailMenu.instance.WindowON();
            QuestListMenu.instance.WindowON();
        }
    }

    /// <summary>
    /// Used after a world or event send: it hides the detail menu, reactivates and reinitialises
    /// the category and list menus, then destroys this panel.
    /// </summary>
    private void WindowAllClose()
    {
        CommonUtilBase.SetChildActiveRecursively(QuestDetailMenu.instance.gameObject, false);
        QuestOrderCategoryMenu.instance.gameObject.SetActive(true);
        QuestListMenu.instance.gameObject.SetActive(true);
        QuestOrderCategoryMenu.instance.InitStartAfterFinish();
        QuestListMenu.instance.MoveOrderCategoryPos();
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Stores the chosen bar, tells every bar whether it is the chosen one, and loads the list menu
    /// with that bar and the quest data.
    /// </summary>
    private void SelectExec(QuestTargetItemSelectBar _selectBar)
    {
        m_selectBar = _selectBar;

        foreach (QuestTargetItemSelectBar bar in m_targetItemSelectBarList)
        {
            bar.SelectExec(_selectBar == bar);
        }
        m_listMenu.InitInfo(_selectBar, m_questElement, m_acceptQuestInfo);
        m_FocusCom.SetParts(GetFocusObjList(), true);
    }

    public override void OnChildClick(GameObject component)
    {
        StartCoroutine(OnClickTask(component));
    }

    /// <summary>
    /// Dispatches on the clicked child's object name; any name other than OkButton or CancelButton
    /// does nothing.
    /// </summary>
    IEnumerator OnClickTask(GameObject component)
    {
        string objectName = component.name;
        QuestUtilInfo.WorldItemSendInfo[] questWorldList = null;

        if(objectName != null)
        {
            if (objectName == "OkButton")
            {
                if (m_questElement.isWorldQuest || m_questElement.isEventColQuest)
                {
                    // The panel is hidden and the connect dialog shown for the length of the send.
                    WindowOFF();
                    CommonUtilBase.CreateConnectDialog();
                    // One entry per slot index; slots with no bar keep a default-constructed
                    // entry.
                    questWorldList = new QuestUtilInfo.WorldItemSendInfo[QuestUtil.MAX_FINISH_ITEM];
                    for (int bagIndex = 0; bagIndex < questWorldList.Length; ++bagIndex)
                    {
                        questWorldList[bagIndex] = new QuestUtilInfo.WorldItemSendInfo();

                        foreach (QuestTargetItemSelectBar bar in m_targetItemSelectBarList)
                        {
                            if (bar.TargetIndex == bagIndex)
                            {
                                questWorldList[bagIndex].uniqueID = bar.SelectUniqueID;
                                questWorldList[bagIndex].isGarage = bar.isGarage;
                                questWorldList[bagIndex].itemCount = bar.SelectCount;
                            }
                        }
                    }

                    // Starts as Success and is overwritten with the result passed to the callback.
                    ServerApiResult result = ServerApiResult.Success;

                    yield return CommonApi.QuestWorldItemSendStart((_ret) => {
                        result = _ret.result;
                    }, m_questElement.quest_id, questWorldList);

                    CommonUtilBase.DeleteConnectDialog();

                    if (result == ServerApiResult.Success)
                    {
                        // Every item sent with a positive ID has its shortcut updated.
                        List<long> shortCutDeleteIDs = new List<long>();
                        foreach (QuestUtilInfo.WorldItemSendInfo _sendInfo in questWorldList)
                        {
                            if (_sendInfo.uniqueID > 0)
                            {
                                shortCutDeleteIDs.Add(_sendInfo.uniqueID);
                            }
                        }
                        if (shortCutDeleteIDs.Count > 0)
                        {
                            yield return ShortCutManager.m_inst.ItemShortCutUpdate(shortCutDeleteIDs.ToArray());
                        }

                        GameObject questWorldItemSendUIObj = CommonApi.CreateUi(GameConstants.UI_ROOT_PATH, "UI/HeaderMenu/QuestSystem/QuestWorldItemSendFinishMenu");

                        QuestWorldItemSendFinishMenu questWorldItemSendUI = questWorldItemSendUIObj.GetComponent<QuestWorldItemSendFinishMenu>();

                        questWorldItemSendUI.InitInfo(m_questElement, questWorldList);

                        // The info panel is refreshed only when it shows this quest; the
                        // inventory, equipment and achievement lists are fetched one after another
                        // before SetQuestData.
                        if (QuestInfoPanelManager.Instance.QuestID == m_questElement.quest_id)
                        {
                            InventoryListResponsePacket.Bag[] bags = null;
                            yield return CommonApi.GetInventoryItemListStart((_response) => {
                                bags = _response.inBag;
                            });

                            EquipListResponsePacket equip = null;
                            yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>((_response) => {
                                equip = _response;
                            }, new EquipListRequestPacket());

                            int[] achieve = null;
                            yield return CommonApi.AchieveGetClearListStart((_response) => {
                                achieve = _response;
                            });

                            QuestInfoPanelManager.Instance.SetQuestData(m_questElement, m_acceptQuestInfo, bags, equip, achieve);
                        }

                        // Waits until the finish menu object has been destroyed, which Unity
                        // reports as null, before closing everything.
                        while (questWorldItemSendUIObj != null)
                        {
                            yield return null;
                        }

                        WindowAllClose();
                    }
                    else
                    {
                        // On failure an error dialog is shown, and all menus close once it is
                        // acknowledged.
                        OkWindowExec.Create((_ret) => {
                            WindowAllClose();
                        }, StringTable.GetStringTable(StringTable.TableData.COMMON_ERROR), StringTable.GetStringTable(StringTable.TableData.QUEST_298));
                    }
                }
                else
                {
                    // Copies each bar's selected ID into m_finishItemSelect at the bar's slot
                    // index before closing.
                    m_decide = true;

                    for (int bagIndex = 0; bagIndex < m_finishItemSelect.Length; ++bagIndex)
                    {
                        foreach (QuestTargetItemSelectBar bar in m_targetItemSelectBarList)
                        {
                            if (bar.TargetIndex == bagIndex)
                            {
                                m_finishItemSelect[bagIndex] = bar.SelectUniqueID;
                            }
                        }
                    }

                    WindowClose();
                }
            }
            else if (objectName == "CancelButton")
            {
                WindowClose();
            }
        }

        yield return null;
    }

    /// <summary>
    /// The back key acts like Cancel unless the panel is hidden.
    /// </summary>
    public override void OnBackKey()
    {
        if(!m_backEventSkip)
        {
            WindowClose();
        }
    }

    /// <summary>
    /// Navigation uses up/down mode over the objects from GetFocusObjList.
    /// </summary>
    private void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.UPDOWN, this.gameObject);
    }

    /// <summary>
    /// Order is bars, then OK, then Cancel, then the list menu's objects. The buttons are taken as
    /// the label's parent objects.
    /// </summary>
    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> objList = new List<GameObject>();
        foreach (QuestTargetItemSelectBar bar in m_targetItemSelectBarList)
        {
            objList.Add(bar.gameObject);
        }
        // 決定＆中止ボタン
        objList.Add(m_okButtonLabel.transform.parent.gameObject);
        objList.Add(m_cancelButtonLabel.transform.parent.gameObject);
        // m_listMenu is assigned in Awake before the first call, so this check only matters if
        // that creation failed.
        if (m_listMenu != null)
        {
            objList.AddRange(m_listMenu.GetFocusObjList());
        }
        return objList;
    }
}
