/*
 * Shows a panel listing five equipment slots (head, body, left arm, right arm, accessory) as bars,
 * and lets the player pick one and then awaken it, view its material needs, open the shop or
 * close. Clicks from the bars and buttons all arrive in OnChildClick by object name or by bar
 * lookup. The awaken and material-info actions share one path: GetSelectItem fetches the equipped
 * item for the selected slot, and CheckWindowTask then checks it against the awakening limits.
 * Only if every check passes is the result sent to m_Results, or the material text shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static GameConstants;

//装備強化選択画面
public class EquipArousalSelectMenu : UiPanelControl
{
    public enum ActionType
    {
        ArousalButton,
        MaterialInfoButton,
        CloseButton,
        ShopButton,
        ENUM_COUNT
    }

    [SerializeField] private UILabel m_LeftTitleLabel = null;
    [SerializeField] private UILabel m_RightTitleLabel = null;

    [SerializeField] private UILabel m_ShopButtonLabel = null;
    [SerializeField] private UILabel m_CloseButtonLabel = null;
    [SerializeField] private UILabel m_MaterialInfoButtonLabel = null;
    [SerializeField] private UILabel m_ArousalButtonLabel = null;
    [SerializeField] private UILabel m_ScrollMessageLabel = null;
    [SerializeField] private UILabel m_MessageLabel = null;

    [SerializeField] private ItemDescPanel m_ItemDescPanel = null;

    [SerializeField] private ScrollBarPanel m_ScrollBarPanel = null;
    
    /// <summary>
    /// Maps each bar's GameObject to its slot; OnChildClick uses it to recognise bar clicks, and
    /// GetSelectItem uses it to find the slot of the selected bar.
    /// </summary>
    private CompactDictionary<GameObject, EquipSite> m_EquipSiteBarTable = new CompactDictionary<GameObject, EquipSite>();

    private ItemBarBase m_SelectBar = null;
    private List<ItemBarBase> m_BarList = null;
    List<InventoryListResponsePacket.Bag> m_EquipUpgradeItemInfo = new List<InventoryListResponsePacket.Bag>();

    private static EquipArousalSelectMenu m_Instance = null;
    private UIFocusableComponent m_FocusCom = null;

    /// <summary>
    /// Result callback read by the owner of the panel: all three arguments are null on close or
    /// back key, and an item with its info after all checks pass. The default is a no-op, so
    /// calling it before it is assigned does nothing.
    /// </summary>
    public Action<InventoryListResponsePacket.Bag?, ItemInfoWeaponResponsePacket, ItemInfoClothingResponsePacket> m_Results = (item, wep, cloth) =>
    {
        return;
    };

    public static EquipArousalSelectMenu Create()
    {
        // Instantiates the window and keeps its component in the static m_Instance, which is
        // overwritten on every call.
        var windowObject = CommonApiBase.CreateUi(Module.gwn<string>(3801310531U), Module.gwm<string>(1057482126U));
        m_Instance = windowObject.GetComponent<EquipArousalSelectMenu>();

        return m_Instance;
    }

    protected override void Awake()
    {
        base.Awake();

        m_LeftTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)4311);
        m_RightTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)4310);

        m_MaterialInfoButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)4314);
        m_ArousalButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)4315);
        m_ShopButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)4316);
        m_CloseButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)4317);
        m_ScrollMessageLabel.text = StringTable.GetStringTable((StringTable.TableData)4312);
        m_MessageLabel.text = StringTable.GetStringTable((StringTable.TableData)4313);

        // Adds a UiComponentControl pointing at this panel to the parent of each button label, so
        // those button objects report their clicks to this panel.
        m_ArousalButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        m_MaterialInfoButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        m_CloseButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        m_ShopButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
    }
    
    void Start()
    {
        CreateBarList();
    }

    private void CreateBarList()
    {
        //Bar整理
        m_ScrollBarPanel.AllBarDestroy();
        // The table must be emptied along with the bars, or stale GameObject keys would remain and
        // the "_ListOrder" numbering would not restart at 0.
        m_EquipSiteBarTable.Clear();

        //Bar作成
        CreateBar(EquipSite.Head, StringTable.GetStringTable((StringTable.TableData)1344));
        CreateBar(EquipSite.Body, StringTable.GetStringTable((StringTable.TableData)1345));
        CreateBar(EquipSite.ArmL, StringTable.GetStringTable((StringTable.TableData)1565));
        CreateBar(EquipSite.ArmR, StringTable.GetStringTable((StringTable.TableData)1566));
        CreateBar(EquipSite.Accessory, StringTable.GetStringTable((StringTable.TableData)1567));

        m_ScrollBarPanel.BarRoot.sorted = true;

        //スクロールバーのリセット
        m_ScrollBarPanel.ScrollReset(false);

        // リポジション
        m_ScrollBarPanel.BarRoot.Reposition();

        // Selects the first bar by default, so m_SelectBar is set before any button can call
        // GetSelectItem; this relies on m_BarList already being filled by CreateBar's completion
        // callback.
        OnChildClick(m_BarList[0].gameObject);

        SetFocus();
    }

    private void CreateBar(EquipSite equipSite, string text)
    {
        m_ScrollBarPanel.CreateAndSetBar<ItemBarBase>((bar, idx) =>
        {
            Vector3 pos = bar.transform.localPosition;
            // Keeps x and y from the layout and puts the bar at z = -1.
            bar.transform.localPosition = new Vector3(pos.x, pos.y, -1);

            bar.NameLabel.text = text;
            bar.SetItemIconEnable(false);

            //名前変更
            bar.gameObject.name = bar.gameObject.name + "_ListOrder" + m_EquipSiteBarTable.Count.ToString();

            m_EquipSiteBarTable.Add(bar.gameObject, equipSite);
        }, (bars) =>
        {
            //Bar追加完了
            m_BarList = bars;
        }, 1, ItemBarBase.ResPath, this);
    }

    public override void OnChildClick(GameObject component)
    {
        var name = component.name;

        // Buttons are matched by object name first; only a non-button object found as a key in the
        // slot table changes the selection.
        if (name == AcShopButton.ButtonName)
        {
            StartCoroutine(ClickShopButton());
        }
        else if (name == "ArousalButton")
        {
            //Web通信を行い該当装備の情報を取る
            ArousalButtonTask();

        }
        else if (name == "CloseButton")
        {
            CloseTask();
        }
        else if (name == "MaterialInfoButton")
        {
            ShowMaterialInfo();
        }
        else if (m_EquipSiteBarTable.ContainsKey(component))
        {
            // Restores the previous bar's normal colour before highlighting the new one, so at
            // most one bar shows as selected.
            if (m_SelectBar != null)
            {
                m_SelectBar.ChangeNormalColor();
            }

            m_SelectBar = component.GetComponent<ItemBarBase>();
            m_SelectBar.ChangeSelectColor();
        }
    }

    public override void OnBackKey()
    {
        CloseTask();
    }


    /// <summary>
    /// 強化ボタンを押した際の処理
    /// </summary>
    private void ArousalButtonTask()
    {
        // Runs the fetch as a coroutine; the check and the m_Results call happen only once both
        // server results have come back.
        StartCoroutine(GetSelectItem((res, wep, cloth) =>
        {
            CheckWindowTask((dst) =>
            {
                if (dst)
                {
                    m_Results(res, wep, cloth);
                }
            }, res, wep, cloth);
        }));
    }

    /// <summary>
    /// キャンセルタスク
    /// </summary>
    private void CloseTask()
    {
        m_Results(null, null, null);
    }

    private void ShowMaterialInfo()
    {
        StartCoroutine(GetSelectItem((res, wep, cloth) =>
        {
            CheckWindowTask((dst) =>
            {
                if (dst)
                {
                    gameObject.SetActive(false);
                    OkWindowExec.CreateLabelScrollMenu((Resolution) =>
                    {
                        gameObject.SetActive(true);
                    }, StringTable.GetStringTable((StringTable.TableData)4325), GetMaterialInfoText(res));
                }
            }, res, wep, cloth);
        }));
    }

    /// <summary>
    /// 次の画面に遷移するかチェック
    /// </summary>
    private void CheckWindowTask(Action<bool> dst, InventoryListResponsePacket.Bag? item, ItemInfoWeaponResponsePacket wepPacket, ItemInfoClothingResponsePacket clothPacket)
    {
        // With no equipped item, a message is shown and dst is never called, so the caller's
        // callback does not run at all.
        if (!item.HasValue)
        {
            gameObject.SetActive(false);
            OkWindowExec.Create((ok) =>
            {
                gameObject.SetActive(true);
            }, StringTable.GetStringTable((StringTable.TableData)4310),
            StringTable.GetStringTable((StringTable.TableData)4318));

            return;
        }


        ItemElement itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.Value.itemNo);

        // Uses the weapon packet's upgrade count when present, otherwise the clothing packet's,
        // and 0 when both are null.
        int upgCount = wepPacket == null ? clothPacket == null ? 0 : clothPacket.inUpgradeCount : wepPacket.inUpgradeCount;

        InventoryListResponsePacket.Bag tgtItem = item.Value;

        InventoryListResponsePacket.Bag itemInfo = tgtItem;

        int nextArousalCount = 0;

        if (itemInfo.arousal_count.HasValue)
        {
            nextArousalCount = itemInfo.arousal_count.Value;
        }

        // Required item level grows with each awakening: with arousal_count 2 the limit is 8, and
        // an item of level 7 is rejected at the last check with 8 in the message.
        int limitArousalCount = 6 + nextArousalCount;

        // The checks run in a fixed order and the first failure shows its message, reactivates the
        // panel when that message closes, and reports false.
        bool isExistSameGroup = ItemEvolutionGroupDefList.IsExistSameGroup(tgtItem.itemNo, EquipArousalManager.m_Instance.EvolutionGroupDefList);

        if (isExistSameGroup)
        {
            gameObject.SetActive(false);
            OkWindowExec.Create((res) =>
            {
                gameObject.SetActive(true);
            }, StringTable.GetStringTable((StringTable.TableData)4319),
                            StringTable.GetStringTable((StringTable.TableData)4364));

            dst(false);
            return;
        }

        if (EquipArousalManager.m_Instance.arousalMaxCount <= nextArousalCount)
        {
            gameObject.SetActive(false);
            OkWindowExec.Create((res) =>
            {
                gameObject.SetActive(true);
            }, StringTable.GetStringTable((StringTable.TableData)4310),
            StringTable.GetStringTable((StringTable.TableData)4367));

            dst(false);
            return;
        }

        // The item must be upgraded to its maximum level, taken from the item data, before it can
        // be awakened.
        if (upgCount < itemEle.upgMaxLv)
        {
            gameObject.SetActive(false);
            OkWindowExec.Create((res) =>
            {
                gameObject.SetActive(true);
            }, StringTable.GetStringTable((StringTable.TableData)4319),
            StringTable.GetStringTable((StringTable.TableData)4320));

            dst(false);
            return;
        }

        if (itemEle.itemLv < limitArousalCount)
        {
            gameObject.SetActive(false);
            OkWindowExec.Create((ok) =>
            {
                gameObject.SetActive(true);
            }, StringTable.GetStringTable((StringTable.TableData)4310),
                    string.Format(StringTable.GetStringTable((StringTable.TableData)4362), limitArousalCount));

            dst(false);
            return;
        }

        dst(true);
    }

    /// <summary>
    /// 選択中のバーの装備を取る
    /// </summary>
    private IEnumerator GetSelectItem(Action<InventoryListResponsePacket.Bag?, ItemInfoWeaponResponsePacket, ItemInfoClothingResponsePacket> res)
    {
        // Needs a selected bar that is a key in the slot table.
        EquipSite site = m_EquipSiteBarTable[(m_SelectBar as ItemBarBase).gameObject];

        long equip = 0;

        yield return CommonApi.GetEquipInfoListStart(equipList =>
        {
            //選びなおした時崩れないように変数に入れとく
            equip = equipList.inEquipItemList[(int)site];

        });

        // May yield null when no bag item matches; that null is passed on and handled by
        // CheckWindowTask.
        InventoryListResponsePacket.Bag? itemData = EquipArousalManager.m_Instance.FindBagItem(equip);

        yield return EquipArousalManager.m_Instance.GetItemInfo((wep, cloth) =>
        {
            res(itemData, wep, cloth);

        }, itemData);
    }

    private string GetMaterialInfoText(InventoryListResponsePacket.Bag? item)
    {
        int nowArousal = 0;

        // Reads item.Value without a check; it is only reached after CheckWindowTask has passed,
        // which requires an item.
        if (item.Value.arousal_count.HasValue)
        {
            nowArousal = item.Value.arousal_count.Value;
        }
                
        List<int> arousalNeedItemLv = EquipArousalManager.m_Instance.STONE_LEVEL_LIST;

        int bfLv = 0;

        // Starts from the first entry of the stone level list, or from 0 when the list is empty.
        if (arousalNeedItemLv.Count > 0)
        {
            bfLv = arousalNeedItemLv[0];
        }

        ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.Value.itemNo);

        // Walks the stone level list and stops at the first step where the current value is no
        // longer below the item's equipment level.
        foreach (var arouLv in arousalNeedItemLv)
        {
            if (bfLv < ele.equipLv)
            {
                bfLv = arouLv;
            }
            else
            {
                break;
            }
        }

        // Same level target as CheckWindowTask: 6 plus the current awakening count.
        int lastLv = 6 + nowArousal;

        return StringTable.GetStringTable((StringTable.TableData)4321) +
            string.Format(StringTable.GetStringTable((StringTable.TableData)4322), ele.jpName, lastLv) +
            string.Format(StringTable.GetStringTable((StringTable.TableData)4363), bfLv, 1) +
            string.Format(StringTable.GetStringTable((StringTable.TableData)4324), lastLv, 1);
    }

    private IEnumerator ClickShopButton()
    {
        // Opens the shop only when neither the platform setting nor the shop manager flag says to
        // ignore it; otherwise the click does nothing.
        if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop == false && !AcShopManager.ignore_ac_shop)
        {
            Vector3 defaultPos = gameObject.transform.localPosition;
            Vector3 defaultOffsetPos = defaultPos;
            // Shifts the panel 5000 units to the right so it is out of view while the shop is
            // open, instead of deactivating it, which would stop this coroutine.
            defaultOffsetPos.x += 5000.0f;
            gameObject.transform.localPosition = defaultOffsetPos;

            GameObject acShopObj = AcShopManager.Create((WindowResult res) =>
            {
                return;
            }, AcShopTopWindow.AcShopCategory.ITEM_GACHA_ID, AvabelSetting.Instance.GetDataOnPlatform().ACShopGachaIdEquipUpgrade);

            // Polls once per frame until the shop object is destroyed; a destroyed Unity object
            // compares equal to null.
            while (acShopObj != null)
            {
                yield return null;
            }

            gameObject.transform.localPosition = defaultPos;
            UIManager.MainUIVisible = false;
        }
    }

    private void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.SELECT, gameObject);
        // The cancel key only moves focus to the close button, so the player must still confirm it
        // to close.
        m_FocusCom.onCancelKeyAction = () =>
        {
            m_FocusCom.SelectObject(m_CloseButtonLabel.transform.parent.gameObject, false);
        };
    }

    public List<GameObject> GetFocusObjList()
    {
        var focusObjs = new List<GameObject>();

        // Bars come first, in the table's enumeration order, followed by the shop, close,
        // material-info and awaken buttons.
        foreach (var entry in m_EquipSiteBarTable.GetEnumerable())
        {
            focusObjs.Add(entry.Key);
        }

        focusObjs.Add(m_ShopButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_CloseButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_MaterialInfoButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_ArousalButtonLabel.transform.parent.gameObject);
        return focusObjs;
    }
}
