/*
 * Shows a dialog that lets the player either spend a revival item or go back, with a countdown
 * that ends in an automatic return. Create builds the prefab and runs Init, which picks the item
 * to show, fills the item bar, decides whether the field counts as PvP and sets the deadline.
 * FixedUpdate counts down to that deadline, and OnChildClick handles the three buttons. Opening a
 * child window pauses the countdown, and closing it rebuilds the deadline from the seconds that
 * were left. The useState field moves from Non to Tap to Use, so after the first tap on use or
 * return, later taps are ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RevivalItemUseDialog : ReturnHomePointDialog
{
    /// <summary>
    /// Non accepts button taps, and Tap blocks further taps. Use is set only after a successful
    /// item exchange and stops Update from calling the base Update.
    /// </summary>
    enum UseState {
        Non,
        Tap,
        Use,
    }

    [SerializeField] private UILabel m_SelectItemNameLabel;
    [SerializeField] private UISprite m_SelectItemTexture;
    [SerializeField] private UISprite m_SelectKeyTexture;
    [SerializeField] private UISprite m_SelectFrameTexture;
    /// <summary>
    /// The candidate bags passed to Create, also handed to the item selection window.
    /// </summary>
    private InventoryListResponsePacket.Bag[] m_RevivalItems;
    /// <summary>
    /// The bag shown in the item bar and sent in the use request.
    /// </summary>
    private InventoryListResponsePacket.Bag m_SelectItem;
    private UseState useState = UseState.Non;
    /// <summary>
    /// Stays false unless Init finds a battle controller or a field rule. When true, the return
    /// button skips its confirmation.
    /// </summary>
    private bool m_IsPvP;

    public static RevivalItemUseDialog Create(Action<NetManager.ReturnType> in_action, InventoryListResponsePacket.Bag[] in_revivalItems, InventoryListResponsePacket.Bag in_defaultSelectBag)
    {
        var window = CommonApiBase.CreateUi(GameConstants.STATIC_UI_ROOT_PATH + "UI/Prefab/CommonDialog/RevivalItemUseDialog", "RevivalItemUseDialog").GetComponent<RevivalItemUseDialog>();
        window.Init(in_action, in_revivalItems, in_defaultSelectBag);
        return window;
    }

    private void Init(Action<NetManager.ReturnType> in_action, InventoryListResponsePacket.Bag[] in_revivalItems, InventoryListResponsePacket.Bag in_defaultSelectBag)
    {
        action = in_action;

        m_RevivalItems = in_revivalItems;
        m_SelectItem = in_defaultSelectBag;

        m_ReturnButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.STR_ToResult);

        // 復活アイテム使用ボタン経由で開く場合（自動復活メガネの時はない前提のメッセージ）
        m_ItemBuyButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.STR_Revival_Item_UseItem);

        // --------------------
        // メッセージ
        m_Message1Label.text = StringTable.GetStringTable (StringTable.TableData.STR_Revival_Item_UseItem_Info);
        m_Message2Label.text = StringTable.GetStringTable (StringTable.TableData.STR_Revival_Item_UseItem_Info2);

        // The current field entry, which drives the PvP check and picks the death penalty wording
        // on return.
        m_FieldEle = GlobalResources.GLOBAL_RESOURCES.fieldData.find (NetManager.inst.channelFieldNo);

        // 優先順位アイテム表示
        var prio_item_data = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.PRIO_REVIVAL_ITEM_NO);
        // Stays 0 when the constant is missing. When present, its first value is read with
        // int.Parse, which throws on a non-numeric string.
        int prio_item_no = 0;
        if (prio_item_data != null) {
            prio_item_no = int.Parse(prio_item_data.value[0]);
        }

        // 優先アイテムがあれば表示
        if (m_RevivalItems.Length != 1 && m_SelectItem.itemNo != prio_item_no) {
            for(int i=0; i<m_RevivalItems.Length; i++) {
                if(m_RevivalItems[i].itemNo == prio_item_no) {
                    m_SelectItem = m_RevivalItems[i];
                }
            }
        }

        // Runs after the final choice so the bar matches m_SelectItem.
        ItemBarUpdate();

        // 対戦判定
        if (TowerAttackController.m_inst != null
            || TechBattleRoomController.instance != null
            || m_FieldEle.field_type == FieldType.PVP_SHIP
            || GameSystem.inst.battleRoyaleEventController
            || GameSystem.inst.asfGuildBattleEventController)
        {
            m_IsPvP = true;
        }
        else if ((m_FieldEle.field_rule == FieldVsRule.PVP && m_FieldEle.field_type != FieldType.PVP)
            || m_FieldEle.field_rule != FieldVsRule.NONE)
        {
            m_IsPvP = true;
        }

        // The deadline is now plus DEATH_WAIT_SECOND when that constant exists, otherwise
        // AUTO_RETURN_WAIT_TIME. For example, 30 seconds at Time.time 100 gives a deadline of 130.
        var constData = GlobalResources.GLOBAL_RESOURCES.constData.GetIntValueTry(GameConstants.DEATH_WAIT_SECOND);
        m_AutoReturnStartTime = Time.time + (constData != null ? (int)constData : AUTO_RETURN_WAIT_TIME);
    }

    protected override void Awake()
    {
        base.Awake();

        SetFocus();
    }

    protected override void Update() 
    {
        // Once the item has been used, the base per-frame logic no longer runs.
        if (useState == UseState.Use) {
            return;
        }

        base.Update();
    }

    protected override void FixedUpdate() 
    {
        // While a child window is open the countdown freezes, and m_RemainTime keeps its last
        // value so the deadline can be rebuilt on resume.
        if (m_IsCountStop) {
            return;
        }

        // The cast truncates, so a deadline of 130 at fixedTime 112.4 shows 17. A passed deadline
        // is clamped to 0.
        m_RemainTime = (int)(m_AutoReturnStartTime - Time.fixedTime);
        if (m_RemainTime < 0) {
            m_RemainTime = 0;
        }

        string message = string.Format(StringTable.GetStringTable (StringTable.TableData.STR_Revival_Item_UseItem_Info3), m_RemainTime);
        m_MessageRemainTimeLabel.text = message;

        // When time runs out, the callback gets Return only if the player is still dead. The
        // dialog is destroyed either way.
        if (m_AutoReturnStartTime < Time.fixedTime) {
            if (PlayerController.inst.IsDead) {
                action.Invoke(NetManager.ReturnType.Return);
            }
            Destroy(gameObject);
        }
    }

    private void ItemBarUpdate()
    {
        // Fills the name, icon and lock key from the item data for the selected bag number.
        var itemData = GlobalResources.GLOBAL_RESOURCES.itemData.find (m_SelectItem.itemNo);

        m_SelectItemNameLabel.text = itemData.jpName;
        AtlasResources.inst.SetItemSpriteAtlas (m_SelectItemTexture, itemData.iconPath);
        // The frame sprite uses the same atlas that the icon was just given.
        m_SelectFrameTexture.atlas = m_SelectItemTexture.atlas;
        m_SelectKeyTexture.enabled = m_SelectItem.locked;
    }

    private IEnumerator RevivalItemUse()
    {
        InventoryUseResponsePacket.Result result = InventoryUseResponsePacket.Result.Failed;

        // The result stays Failed unless the response handler sets it. Failed and AlreadyUsed are
        // handled separately; every other result falls through to the revive path.
        var rp = NetManager.inst.ExchangePacket<InventoryUseResponsePacket>((packet) => result = packet.inResult, new InventoryUseRequestPacket(m_SelectItem.itemUniqueNo, true));
        // If no exchange object comes back, the code moves on without waiting, and result stays
        // Failed unless the handler has already run.
        if(rp) {
            yield return rp;
        }

        if (result == InventoryUseResponsePacket.Result.AlreadyUsed || result == InventoryUseResponsePacket.Result.Failed) {
            // The connect dialog stays up while the error window is shown and is removed after it
            // closes.
            CommonUtilBase.CreateConnectDialog ();
            // On Failed or AlreadyUsed the caller is asked to retry and the dialog closes once the
            // error window is acknowledged.
            OkWindowExec exec = OkWindowExec.Create((res) => {
                action.Invoke(NetManager.ReturnType.Retry);
                Exit();
            }, StringTable.GetStringTable (StringTable.TableData.STR_SystemErrorTitle), StringTable.GetStringTable (StringTable.TableData.STR_SystemError_Connet_IndBgtHvEsAlrMho), true, false);
            if(exec) {
                yield return exec;
            }
            CommonUtilBase.DeleteConnectDialog ();
            yield break;
        }
        // Only results other than Failed and AlreadyUsed reach this point.
        useState = UseState.Use;

        action.Invoke(NetManager.ReturnType.ReviveItem);
        Exit();
    }

    public override void OnChildClick (GameObject component) 
    {
        string name = component.name;
        // Hides the dialog and pauses the countdown while the selection window is open. On close,
        // a returned bag replaces the selection, and the deadline restarts from the remaining
        // seconds: 12 left at fixedTime 200 gives a deadline of 212.
        if (name == "_ItemBuyButton") {
            m_IsCountStop = true;
            this.gameObject.SetActive(false);

            RevivalItemSelectBagWindow.Create((resBag) =>
            {
                if(resBag != null) {
                    m_SelectItem = resBag.Value;
                    ItemBarUpdate();
                }
                this.gameObject.SetActive(true);
                m_IsCountStop = false;
                m_AutoReturnStartTime = Time.fixedTime + m_RemainTime;
            }, m_RevivalItems, m_SelectItem, this, RevivalItemSelectBagWindow.Mode.Revival);
        } else if(name == "_UseItemButton") {
            if (useState != UseState.Non)
                return;

            useState = UseState.Tap;

            // A locked item needs a yes or no. Yes hides every child but keeps the root active, so
            // the coroutine can start. No restores the countdown and returns the state to Non.
            if (m_SelectItem.locked) {
                m_IsCountStop = true;
                this.gameObject.SetActive(false);
                YesNoExec.Create((res) => {
                    this.gameObject.SetActive(true);
                    if (res) {
                        CommonUtilBase.SetChildActiveRecursively(this.gameObject, false);
                        this.StartCoroutine(this.RevivalItemUse());
                    } else {
                        m_IsCountStop = false;
                        m_AutoReturnStartTime = Time.fixedTime + m_RemainTime;
                        useState = UseState.Non;
                    }
                }, StringTable.GetStringTable (StringTable.TableData.STR_Revival_Item_YesNo_LockedIn), StringTable.GetStringTable(StringTable.TableData.STR_Revival_Item_YesNo_LockedInOk));
                return;
            }

            this.StartCoroutine(this.RevivalItemUse());
        } else if(name == "_ReturnButton") {
            if (useState != UseState.Non)
                return;

            useState = UseState.Tap;
            SetDialogVisible(false);

            // In PvP there is no confirmation. Return is sent only if the player is dead, and the
            // dialog then closes.
            if (m_IsPvP)
            {
                if (PlayerController.inst.IsDead)
                {
                    action.Invoke(NetManager.ReturnType.Return);
                }
                Exit();
                return;
            }

            // A living player closes the dialog without any callback.
            if (!PlayerController.inst.IsDead)
            {
                Exit();
                return;
            }

            // Asks before returning, with wording that depends on the field's death penalty flag.
            // Cancelling shows the dialog again and accepts taps.
            YesNoExec exec = YesNoExec.Create((result) => {
                if (result)
                {
                    action.Invoke(NetManager.ReturnType.Return);
                    Exit();
                }
                else
                {
                    SetDialogVisible(true);
                    useState = UseState.Non;
                }
            }, StringTable.GetStringTable(StringTable.TableData.STR_REVIVAL_BACK_CHANNEL_SELECT_RETRY_000), StringTable.GetStringTable( m_FieldEle.is_death_Penalty ? StringTable.TableData.STR_REVIVAL_BACK_CHANNEL_SELECT_YN_000 : StringTable.TableData.STR_REVIVAL_BACK_CHANNEL_SELECT_YN_001 ));
            CommonApiBase.AddDeleteUIObject(exec.gameObject);
        }
    }

    protected override void SetFocus() 
    {
        // Focus order runs top to bottom: the item selection button (the label's parent), then the
        // return button, then the OK button under ButtonsAttachItemBuy.
        var buttonList = new List<GameObject>();
        buttonList.Add(m_ItemBuyButtonLabel.transform.parent.gameObject);
        buttonList.Add(m_ReturnButtonLabel.transform.parent.gameObject);
        buttonList.Add(transform.Find("ButtonsAttachItemBuy/_OKButton").gameObject);
        UIFocusableComponent.CreateAndSetFocus( buttonList.ToArray(), UIFocusableComponent.OperationMode.TOP_BOTTOM, this.gameObject );
    }
}
