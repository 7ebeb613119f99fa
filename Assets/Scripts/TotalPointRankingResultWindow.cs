/*
 * Shows the result of a total-point ranking event round in a popup. Awake fills the fixed title
 * and close-button texts and hides the four result labels. Init, called with the server result,
 * then fills and reveals those labels and puts focus on the close button. Closing, by button or
 * back key, is only reported through onClickClose, so whoever listens decides what happens next.
 * The reward line looks up the event's point-reward tiers by event ID to show the highest tier
 * passed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TotalPointRankingResultWindow : UiPanelControl
{
    public class ClickEvent : UnityEvent
    {
    }

    [SerializeField]
    private UILabel m_titleLabel;

    [SerializeField]
    private UILabel m_damageRateLabel;

    [SerializeField]
    private UILabel m_getPointLabel;

    [SerializeField]
    private UILabel m_totalPointLabel;

    [SerializeField]
    private UILabel m_getRewardLabel;

    [SerializeField]
    private UILabel m_closeButtonLabel;

    [SerializeField]
    private GameObject m_closeButton;

    private UIFocusableComponent m_focus;

    /// <summary>
    /// Created at field initialization so Awake can subscribe to it. Listeners added later through
    /// onClickClose still fire, because the handler calls Invoke on this same instance.
    /// </summary>
    private ClickEvent _onClickClose = new ClickEvent();

    public ClickEvent onClickClose => _onClickClose;

    protected override void Awake()
    {
        base.Awake();
        SetText();
        // The click handler is added to the close button at runtime, so the scene needs no wiring
        // for it, and it only forwards the click to onClickClose.
        m_closeButton.AddComponent<UiDelegateComponent>().OnClickEvent += onClickClose.Invoke;
    }

    private void SetText()
    {
        m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.WCA_TITLE_REWARD_LIST);
        m_closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STB_CLOSE);
        m_damageRateLabel.text = string.Empty;
        m_getPointLabel.text = string.Empty;
        m_totalPointLabel.text = string.Empty;
        m_getRewardLabel.text = string.Empty;
        // The labels stay hidden until Init has data for them; if Init returns early on a null
        // result, only the title and close button show.
        m_damageRateLabel.enabled = false;
        m_getPointLabel.enabled = false;
        m_totalPointLabel.enabled = false;
        m_getRewardLabel.enabled = false;
    }

    public override void OnBackKey()
    {
        onClickClose.Invoke();
    }

    public void Init(TotalPointRankingEventRoomElement element, TotalPointRankingEventResultResponsePacket result)
    {
        if (result == null)
        {
            return;
        }
        // damageRate is a ratio, so 0.456 becomes 45.6 and anything above 1 is capped at 100; "n1"
        // then formats it with one decimal place.
        float damagePercent = result.info.damageRate * 100f;
        if (damagePercent > 100f)
        {
            damagePercent = 100f;
        }
        m_damageRateLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.WCA_DAMAGE_TAKEN_RATIO), damagePercent.ToString("n1"));
        m_damageRateLabel.enabled = true;
        m_getPointLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.WCA_TOTAL_GET_POINT), result.info.rankingPoint.ToString());
        // Bonus text is appended only when bonus points are positive.
        if (result.info.addRankingPoint > 0)
        {
            m_getPointLabel.text += StringTable.GetStringTable(StringTable.TableData.WCA_BONUS);
            m_getPointLabel.text += string.Format(StringTable.GetStringTable(StringTable.TableData.WCA_ADD_POINT), result.info.addRankingPoint.ToString());
        }
        m_getPointLabel.enabled = true;
        m_totalPointLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.WCA_TOTAL_POINT), result.info.totalRankingPoint.ToString());
        m_totalPointLabel.enabled = true;
        // The reward line is shown only when this result says the point reward was granted.
        if (result.info.isPointRewardGet)
        {
            TotalPointRankingEventPointRewardElement[] rewardTiers = GlobalResources.GLOBAL_RESOURCES.totalPointRankingEventPointRewardData.findArray(element.eventID);
            int rewardPoint = GetRewardPoint(rewardTiers, result.info.totalRankingPoint);
            string rewardText = string.Empty;
            m_getRewardLabel.enabled = true;
            if (result.info.pointRewardShopCoin > 0)
            {
                rewardText = string.Format(StringTable.GetStringTable(StringTable.TableData.UNIT_GEM), result.info.pointRewardShopCoin.ToString(), StringTable.GetStringTable(StringTable.TableData.WCA_RESULT_REWARD_GIFT_REMARKS));
            }
            // Each item with a nonzero ID is folded into rewardText by the gift format, which
            // takes the text so far and the new item text, so coins, if any, come first and items
            // follow in array order.
            if (result.info.pointRewardItemS != null)
            {
                for (int i = 0; i < result.info.pointRewardItemS.Length; i++)
                {
                    if (result.info.pointRewardItemS[i].id != 0)
                    {
                        string previousText = rewardText;
                        string itemText = ((ItemElementBase)GlobalResources.GLOBAL_RESOURCES.itemData.find(result.info.pointRewardItemS[i].id)).jpName;
                        itemText = string.Format(StringTable.GetStringTable(StringTable.TableData.WCA_REWARD_ITEM_COUNT), itemText, result.info.pointRewardItemS[i].cnt.ToString());
                        rewardText = string.Format(StringTable.GetStringTable(StringTable.TableData.WCA_MONTHLY_LOGIN_REGECT_MESSAGE_ITEM_GIFT), previousText, itemText);
                    }
                }
            }
            m_getRewardLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.WCA_ALREADY_GOT_POINT_REWARD), rewardPoint.ToString(), rewardText);
        }
        // Focus is set only after a non-null result, and the close button is its only target.
        SetFocue();
    }

    /// <summary>
    /// Walks the tiers in array order and stops at the first whose rewardPoint is not below
    /// totalPoint, returning the last tier passed. With tiers 100, 200, 300 and totalPoint 250 it
    /// returns 200; an empty array, or a first tier at or above totalPoint, gives 0.
    /// </summary>
    private int GetRewardPoint(TotalPointRankingEventPointRewardElement[] reward, int totalPoint)
    {
        int result = 0;
        for (int i = 0; i < reward.Length && reward[i].rewardPoint < totalPoint; i++)
        {
            result = reward[i].rewardPoint;
        }
        return result;
    }

    private void SetFocue()
    {
        m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VERTICAL, base.gameObject);
    }

    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> list = new List<GameObject>();
        list.Add(m_closeButton);
        return list;
    }
}
