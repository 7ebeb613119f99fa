/*
 * Drives a confirmation window that checks whether the player meets the current reincarnation
 * conditions and lets them confirm it or open a shop. When the window wakes, it resolves the cost
 * item from constant data and fills in placeholder text. CheckCondition then loads the garage, bag
 * and quest-clear state from the server. CheckReincarnationCondition uses that state and the
 * player's status to fill each condition row and enable or disable the OK button. Clicks and the
 * back key are handed to the assigned ReincarnationManager, which must be set before any button is
 * used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReincarnationConfirmationWindow : UiPanelControl
{
    [SerializeField]
    UILabel m_titleLabel;

    [SerializeField]
    UILabel m_descLabel;

    [SerializeField]
    UILabel m_conditionTitleLabel;

    [SerializeField]
    UILabel m_okButtonLabel;

    [SerializeField]
    UISprite m_okButtonSpirte;

    [SerializeField]
    UILabel m_shopButtonLabel;

    [SerializeField]
    BoxCollider m_okButtonCollider;

    [SerializeField]
    UILabel m_cancelButtonLabel;

    /// <summary>
    /// Rows are indexed 0 level, 1 quest, 2 money cost, 3 item cost; SetText writes indices 0 to 3,
    /// so the array needs at least four entries.
    /// </summary>
    [SerializeField]
    UILabel[] m_conditionDescLabels;

    /// <summary>
    /// Same row order as m_conditionDescLabels; a row's text changes from the None entry only when
    /// its check fails.
    /// </summary>
    [SerializeField]
    UILabel[] m_conditionResultLabels;

    private ReincarnationManager m_mane;

    private ItemElement m_costItemEle;

    private ReincarnationLevelCostElement m_levelCostElement;

    /// <summary>
    /// Set by the quest-clear callback in CheckCondition and read later in
    /// CheckReincarnationCondition.
    /// </summary>
    private bool isClearedTargetQuest = false;

    private ReincarnationTriggerElement m_triggerElement;

    /// <summary>
    /// A default struct with itemNo 0 means no unlocked cost item was found; HasCostItem relies on
    /// that.
    /// </summary>
    private InventoryListResponsePacket.Bag haveConstItem;

    /// <summary>
    /// Write-only; OnChildClick, OnBackKey, TaskExce and the shop callback all dereference m_mane.
    /// </summary>
    public ReincarnationManager Manager
    {
        set
        {
            m_mane = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Focus is set up only when the cost-item constant exists, so without it the shop, OK and
        // cancel buttons get no focus order.
        var costItemNo = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.REINCARNATION_COST_ITEM_NO);
        if (costItemNo != null)
        {
            // The first value of the constant entry is parsed as an item number; a non-numeric
            // value makes int.Parse throw.
            m_costItemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(int.Parse(costItemNo.value[0]));
            SetFocus();
        }

        SetText();
    }

    private void SetText()
    {
        m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.ReincarnationHavingAllyCondition);
        m_descLabel.text = StringTable.GetStringTable(StringTable.TableData.ReincarnationConditionTitle);
        m_conditionTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.ReincarnationConditionFulfillment);

        // Placeholder rows with 0 or empty arguments, overwritten by CheckReincarnationCondition
        // once the trigger data is known.
        m_conditionDescLabels[0].text = string.Format(StringTable.GetStringTable(StringTable.TableData.ReincarnationConditionLevel), 0);
        m_conditionDescLabels[1].text = string.Format(StringTable.GetStringTable(StringTable.TableData.ReincarnationConditionQuest), 0);
        m_conditionDescLabels[2].text = string.Format(StringTable.GetStringTable(StringTable.TableData.ReincarnationConditionCost), 0);
        m_conditionDescLabels[3].text = string.Format(StringTable.GetStringTable(StringTable.TableData.ReincarnationConditionConst), string.Empty, 0);

        for (int i = 0; i < m_conditionResultLabels.Length; i++)
        {
            m_conditionResultLabels[i].text = StringTable.GetStringTable(StringTable.TableData.None);
        }

        m_okButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CommonOk);
        m_cancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ButtonTextCancel);

        // The null-conditional falls back to an empty item name when the cost item could not be
        // resolved in Awake.
        m_shopButtonLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.ReincarnationConditionShop), m_costItemEle?.jpName ?? string.Empty);
    }

    /// <summary>
    /// The status request refreshes playerStatus, which CheckCondition and
    /// CheckReincarnationCondition read, but the callback always receives true whatever comes back.
    /// </summary>
    public IEnumerator CanDoReincarnation(Action<bool> canRein)
    {
        yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(response =>
        {
            PlayerController.inst.playerStatus.SetStatus(response);
        },
        new ChrStatRequestPacket());

        canRein(true);
    }

    /// <summary>
    /// Both inventory lookups and the quest check are yielded in sequence, so by the time
    /// CheckReincarnationCondition runs, haveConstItem and isClearedTargetQuest reflect the
    /// server's answers.
    /// </summary>
    public IEnumerator CheckCondition(Action res)
    {
        var garageCostItem = new InventoryListResponsePacket.Bag?();
        var bagCostItem = new InventoryListResponsePacket.Bag?();

        yield return CommonApi.ListupGarageStart((garageItems, garageMax) =>
        {
            var index = Array.FindIndex(garageItems, elem => elem.itemNo == m_costItemEle.itemNo);
            garageCostItem = index >= 0 ? garageItems[index] : default(InventoryListResponsePacket.Bag?);
        });

        yield return CommonApi.GetInventoryItemListStart(inventory =>
        {
            var index = Array.FindIndex(inventory.inBag, item => item.itemNo == m_costItemEle.itemNo);
            bagCostItem = index >= 0 ? inventory.inBag[index] : default(InventoryListResponsePacket.Bag?);
        });

        var playerStatus = PlayerController.inst.playerStatus;
        // Trigger rows are keyed by how many times the player has already reincarnated.
        m_triggerElement = GlobalResources.GLOBAL_RESOURCES.reincarnationTriggerData.find(playerStatus.reincarnationCount);

        // With no trigger row, res is still invoked, but the labels keep their placeholders and
        // the OK button state is left unchanged.
        if (m_triggerElement == null)
        {
            res();

            yield break;
        }

        // Locked stacks are not counted toward the cost.
        if (bagCostItem.HasValue && !bagCostItem.Value.locked)
        {
            haveConstItem = bagCostItem.Value;
        }

        // Counts from bag and garage are combined; for example, 3 unlocked in the bag and 2
        // unlocked in the garage give itemCount 5.
        if (garageCostItem.HasValue && !garageCostItem.Value.locked)
        {
            if (haveConstItem.itemNo == 0)
            {
                haveConstItem = garageCostItem.Value;
            }
            else
            {
                haveConstItem.itemCount += garageCostItem.Value.itemCount;
            }
        }

        yield return CommonApi.QuestClearCheckStart(_result =>
        {
            isClearedTargetQuest = _result == (int)CommonApi.QuestClearCheck.Result.Clear;
        }, m_triggerElement.quest_no);

        CheckReincarnationCondition();
        res();
    }

    /// <summary>
    /// Compound &amp;= evaluates every check without short-circuiting, so every failing row gets
    /// its result label even after an earlier row has failed.
    /// </summary>
    void CheckReincarnationCondition()
    {
        // Resets all rows first, so result labels from a previous evaluation do not carry over.
        SetText();

        var playerStatus = PlayerController.inst.playerStatus;

        bool canRein = true;

        // The cost row is looked up at the higher of current level and lower limit: at level 40
        // with limit 50 the level-50 cost applies, and at level 60 the level-60 cost applies.
        var needLowLevel = playerStatus.level;

        if (playerStatus.level < m_triggerElement.lower_limit_lv)
            needLowLevel = (short)m_triggerElement.lower_limit_lv;

        m_conditionDescLabels[0].text = string.Format(StringTable.GetStringTable(StringTable.TableData.ReincarnationConditionLevel), m_triggerElement.lower_limit_lv);
        canRein &= IsReincarnationLevel(playerStatus.level, m_triggerElement.lower_limit_lv);

        m_conditionDescLabels[1].text = string.Format(StringTable.GetStringTable(StringTable.TableData.ReincarnationConditionQuest), GlobalResources.GLOBAL_RESOURCES.questData.find(m_triggerElement.quest_no)?.quest_name ?? string.Empty);
        canRein &= IsClearedTargetQuest(isClearedTargetQuest);

        m_levelCostElement = GlobalResources.GLOBAL_RESOURCES.reincarnationLevelCostData.find(needLowLevel);
        m_conditionDescLabels[2].text = string.Format(StringTable.GetStringTable(StringTable.TableData.ReincarnationConditionCost), string.Format(StringTable.GetStringTable(StringTable.TableData.ProtectionMoney), m_levelCostElement.cost_money));
        canRein &= HasCostMoney(playerStatus.money, m_levelCostElement.cost_money);

        // Without a resolved cost item, the item row keeps its placeholder and does not affect
        // canRein.
        if (m_costItemEle != null)
        {
            m_conditionDescLabels[3].text = string.Format(StringTable.GetStringTable(StringTable.TableData.ReincarnationConditionConst), m_costItemEle.jpName, m_levelCostElement.cost_item_num);
            canRein &= HasCostItem(m_levelCostElement.cost_item_num);
        }

        // The shop button's parent object is hidden if either the platform setting or the shop
        // manager flag says to ignore the shop.
        if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
            m_shopButtonLabel.transform.parent.gameObject.SetActive(false);
        
        ChangeEnableOKButton(canRein);
    }

    bool IsReincarnationLevel(int noewLevel, int needLowLevel)
    {
        if (noewLevel < needLowLevel)
        {
            m_conditionResultLabels[0].text = StringTable.GetStringTable(StringTable.TableData.ReincarnationConditionStateSatisfied);
            return false;
        }
        return true;
    }

    bool IsClearedTargetQuest(bool cleared)
    {
        if (!cleared)
        {
            m_conditionResultLabels[1].text = StringTable.GetStringTable(StringTable.TableData.ReincarnationConditionStateSatisfied);
            return false;
        }
        return true;
    }

    bool HasCostMoney(int haveMoney, int costMoney)
    {
        if (haveMoney < costMoney)
        {
            m_conditionResultLabels[2].text = StringTable.GetStringTable(StringTable.TableData.ReincarnationConditionStateSatisfied);
            return false;
        }
        return true;
    }

    /// <summary>
    /// A required count of 0 passes even when no cost item was found.
    /// </summary>
    bool HasCostItem(int needItemNum)
    {
        if (needItemNum == 0)
            return true;

        // itemNo 0 is the default struct value, meaning neither the bag nor the garage held an
        // unlocked stack.
        if (haveConstItem.itemNo == 0)
        {
            m_conditionResultLabels[3].text = StringTable.GetStringTable(StringTable.TableData.ReincarnationConditionStateSatisfied);
            return false;
        }

        if (haveConstItem.itemCount < needItemNum)
        {
            m_conditionResultLabels[3].text = StringTable.GetStringTable(StringTable.TableData.ReincarnationConditionStateSatisfied);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Started on the manager rather than on this window, so the coroutine's lifetime is tied to
    /// the manager's object; UseCostItemNum is cleared before execution.
    /// </summary>
    IEnumerator TaskExce()
    {
        m_mane.UseCostItemNum = 0;

        m_mane.ReincarnationExc();

        yield break;
    }

    void ChangeEnableOKButton(bool isActive)
    {
        Color color = isActive ? Color.white : Color.gray;
        m_okButtonLabel.color = color;
        m_okButtonSpirte.color = color;
        // Disabling the collider blocks clicks on OK, while the colour change only shows the
        // state.
        m_okButtonCollider.enabled = isActive;
    }

    override public void OnChildClick(GameObject component)
    {
        var name = component.name;

        if (name != null && name == "Btn_back")
        {
            m_mane.ChangeReincarnationWindow();
        }
        else if (name == "ConvertButton")
        {
            // "ConvertButton" is the OK button that runs reincarnation.
            m_mane.StartCoroutine(TaskExce());
        }
        else if (name == "Shop")
        {
            OepnAcShop();
        }
    }

    public override void OnBackKey()
    {
        m_mane.ChangeReincarnationWindow();
    }

    /// <summary>
    /// Hides this window before opening the shop, and closes the whole manager whatever result the
    /// shop returns; item number 0 is passed when no cost item is known.
    /// </summary>
    private void OepnAcShop()
    {
        gameObject.SetActive(false);

        AcShopManager.Create((GameConstants.WindowResult res) =>
        {
            m_mane.Close();
        },
        AcShopTopWindow.AcShopCategory.SALE_ID,
        m_costItemEle != null ? m_costItemEle.itemNo : 0);
    }

    /// <summary>
    /// The array order sets focus order: shop, OK, then cancel.
    /// </summary>
    private void SetFocus()
    {
        UIFocusableComponent.CreateAndSetFocus(
                new[]
                {
                    m_shopButtonLabel.transform.parent.gameObject,
                    m_okButtonLabel.transform.parent.gameObject,
                    m_cancelButtonLabel.transform.parent.gameObject
                },
                UIFocusableComponent.OperationMode.ChangeTopFixed,
                gameObject);
    }
}
