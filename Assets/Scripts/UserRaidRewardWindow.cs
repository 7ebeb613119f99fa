/*
 * Shows the reward result of one raid. Create stores a result callback and a raid id, and Start
 * runs InitInfo, which hides the children while it fetches the reward from the server. On an error
 * result it shows an OK dialog whose button closes the window. On success it fills the rank and
 * reward labels and passes each reward item to the quest info panel. Every close goes through
 * WindowClose, which hands the last server result to the callback and destroys the object, and
 * m_backEventSkip decides whether the back key may close it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UserRaidRewardWindow : UiPanelControl
{
    private enum UserRaidRewardRank
    {
        RAID_RANK_UNKNOWN,
        //!< 不明
        RAID_RANK_S,
        //!< Sランク
        RAID_RANK_A,
        //!< Aランク
        RAID_RANK_B,
        //!< Bランク
        RAID_RANK_C,
        //!< Cランク
    }

    [SerializeField]
    private UILabel m_titleLabel;

    [SerializeField]
    private UILabel m_rankInfoLabel;

    [SerializeField]
    private UILabel m_rankLabel;

    [SerializeField]
    private UILabel m_okButtonLabel;

    [SerializeField]
    private UILabel m_rewardLabel;

    [SerializeField]
    private UIDraggablePanel m_rewardPanel;

    [SerializeField]
    private GameObject m_helpBookButton;

    /// <summary>
    /// Called once from WindowClose with m_comm_result; it is set only by Create, so a window not
    /// built through Create would throw on close.
    /// </summary>
    private System.Action<ServerApiResult> m_Result;

    private int m_raid_uid;

    /// <summary>
    /// Reset to NONE when InitInfo starts and overwritten by the response callback; this is the
    /// value the caller receives on close.
    /// </summary>
    private ServerApiResult m_comm_result = ServerApiResult.NONE;

    /// <summary>
    /// While true, OnBackKey ignores the back key. It is set before the error dialog opens and
    /// cleared only at the very end of the success path.
    /// </summary>
    private bool m_backEventSkip;

    private HelpBookElement m_helpBookElement;

    /// <summary>
    /// Only sets fields; the server request reads m_raid_uid later, from the coroutine started in
    /// Start, not from Awake.
    /// </summary>
    public static UserRaidRewardWindow Create(System.Action<ServerApiResult> in_result, int raid_uid)
    {
        UserRaidRewardWindow userRaidRewardWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefabs/raid/UserRaidRewardWindow").GetComponent<UserRaidRewardWindow>();
        userRaidRewardWindow.m_Result = in_result;
        userRaidRewardWindow.m_raid_uid = raid_uid;
        return userRaidRewardWindow;
    }

    protected override void Awake()
    {
        base.Awake();
        m_titleLabel.text = (StringTable.GetStringTable(StringTable.TableData.System1003));
        m_rankInfoLabel.text = (StringTable.GetStringTable(StringTable.TableData.System1004));
        m_rankLabel.text = (string.Empty);
        m_okButtonLabel.text = (StringTable.GetStringTable(StringTable.TableData.CMN_0006_0010_0001));
        SetHelpBookElement();
        SetFocus();
    }

    private void SetHelpBookElement()
    {
        // The nullable result is empty when no invite entry exists for this window; the help book
        // is looked up only when the entry is enabled.
        ContentInviteElement? contentInviteElement = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.WINDOW_USER_RAID_REWARD);
        if (contentInviteElement.HasValue && contentInviteElement.Value.isEnable)
        {
            m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentInviteElement.Value.help_book_id);
        }
        // Covers all three misses: no entry, a disabled entry, or a help book id that find does
        // not resolve.
        if (m_helpBookElement == null)
        {
            m_helpBookButton.SetActive(false);
        }
    }

    private void Start()
    {
        StartCoroutine(InitInfo());
    }

    private IEnumerator InitInfo()
    {
        List<long> list = new List<long>();
        // Children stay hidden until a successful response; on the error path they never become
        // visible again.
        gameObject.SetChildActiveRecursively(false);
        CommonUtilBase.CreateConnectDialog();
        m_comm_result = ServerApiResult.NONE;
        UserRaidRewardInfo _reward_info = default(UserRaidRewardInfo);
        // The callback copies the result and reward into locals, which are read only after the
        // yield on the request returns.
        object request = CommonApi.UserRaidRewardStart(delegate (UserRaidRewardResponsePacket response)
        {
            m_comm_result = response.result;
            _reward_info = response.reward_info;
        }, m_raid_uid);
        yield return request;
        CommonUtilBase.DeleteConnectDialog();
        if (m_comm_result != ServerApiResult.OK)
        {
            bool useScroll = false;
            string title = StringTable.GetStringTable(StringTable.TableData.System1003);
            string message = string.Empty;
            switch (m_comm_result)
            {
                // Both results list the reward item names in a scrolling dialog, one per line.
                case ServerApiResult.API_20:
                case ServerApiResult.API_22:
                    {
                        useScroll = true;
                        string itemNames = string.Empty;
                        for (int j = 0; j < _reward_info.item_infoS.Length; j++)
                        {
                            // Slots with id 0 add nothing, because GetItemName returns empty and
                            // no newline is added. For example, ids {5, 0, 7} give "A(n)\nB(n)\n".
                            itemNames = itemNames + GetItemName(_reward_info.item_infoS[j]) + ((_reward_info.item_infoS[j].id != 0) ? "\n" : string.Empty);
                        }
                        message = StringTable.GetStringTable(StringTable.TableData.SystemUI1003) + itemNames;
                        break;
                    }
                case ServerApiResult.API_23:
                    // The message ends with the summed weight of the reward items.
                    message = StringTable.GetStringTable(StringTable.TableData.SystemUI1004) + StringTable.GetStringTable(StringTable.TableData.SystemInfoOtherErrorDetailInfo) + StringTable.GetStringTable(StringTable.TableData.SystemInfoOtherErrorDetailInfoError) + CalcRewardItemWeight(_reward_info.item_infoS);
                    break;
                case ServerApiResult.API_324:
                    message = StringTable.GetStringTable(StringTable.TableData.System1005);
                    break;
                case ServerApiResult.API_401:
                    message = StringTable.GetStringTable(StringTable.TableData.System1006);
                    break;
                default:
                    message = StringTable.SystemUI1;
                    break;
            }
            m_backEventSkip = true;
            if (useScroll)
            {
                OkWindowExec.CreateLabelScrollMenu(delegate
                {
                    WindowClose();
                }, title, message);
            }
            else
            {
                OkWindowExec.Create(delegate
                {
                    WindowClose();
                }, title, message);
            }
            // The window stays hidden and is closed only by the OK dialog's callback.
            yield break;
        }
        gameObject.SetChildActiveRecursively(true);
        // Needed again because SetChildActiveRecursively(true) has just reactivated the help
        // button hidden in Awake.
        if (m_helpBookElement == null)
        {
            m_helpBookButton.SetActive(false);
        }
        UserRaidItemInfo[] array = _reward_info.item_infoS;
        // Only positive unique ids are gathered, and the shortcut update is awaited before any
        // label is filled.
        foreach (UserRaidItemInfo item in array)
        {
            if (item.unique_id > 0)
            {
                list.Add(item.unique_id);
            }
        }
        if (list.Count > 0)
        {
            request = ShortCutManager.m_inst.ItemShortCutUpdate(list.ToArray());
            yield return request;
        }
        m_rankLabel.text = (ConvertRewardRankString(_reward_info.reward_rank));
        m_rewardLabel.text = (ConvertRewardString(_reward_info));
        m_rewardPanel.ResetPosition();
        int rewardIndex = 0;
        // Every slot is passed on, including slots with id 0, and the panel text is refreshed
        // after each one.
        while (rewardIndex < _reward_info.item_infoS.Length)
        {
            QuestInfoPanelManager.Instance.SetTargetItemInfo(_reward_info.item_infoS[rewardIndex].id, _reward_info.item_infoS[rewardIndex].num);
            QuestInfoPanelManager.Instance.UpdateLabelText();
            rewardIndex++;
        }
        m_backEventSkip = false;
    }

    /// <summary>
    /// Adds the weight of each item with a positive id. Each weight is cast to short and the total
    /// is kept in a short, so it is limited to that range.
    /// </summary>
    private short CalcRewardItemWeight(UserRaidItemInfo[] itemInfos)
    {
        short totalWeight = 0;
        int index = 0;
        while (index < itemInfos.Length)
        {
            if (itemInfos[index].id > 0)
            {
                totalWeight += (short)GlobalResources.GLOBAL_RESOURCES.itemData.find(itemInfos[index].id).weight;
            }
            index++;
        }
        return totalWeight;
    }

    /// <summary>
    /// Returns "name(num)", e.g. "X(3)". It returns empty for id 0, an unknown item or an empty
    /// name.
    /// </summary>
    private string GetItemName(UserRaidItemInfo item)
    {
        if (item.id == 0)
        {
            return string.Empty;
        }
        ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.id);
        if (itemElement == null)
        {
            return string.Empty;
        }
        if (string.IsNullOrEmpty(itemElement.jpName))
        {
            return string.Empty;
        }
        return itemElement.jpName + "(" + item.num + ")";
    }

    /// <summary>
    /// Builds the text in order: money, exp, jexp (each only when positive, with its table suffix),
    /// then each known item preceded by a full-width space.
    /// </summary>
    private string ConvertRewardString(UserRaidRewardInfo reward_info)
    {
        string rewardText = string.Empty;
        string bagText = string.Empty;
        bool isFirstBagItem = true;
        if (reward_info.add_money > 0)
        {
            rewardText = rewardText + reward_info.add_money + StringTable.GetStringTable(StringTable.TableData.CMN_0660_0250_0001_0001_10002);
        }
        if (reward_info.add_exp > 0)
        {
            rewardText += reward_info.add_exp;
            rewardText += StringTable.GetStringTable(StringTable.TableData.CMN_0660_0250_0001_0001_10007);
        }
        if (reward_info.add_jexp > 0)
        {
            rewardText += reward_info.add_jexp;
            rewardText += StringTable.GetStringTable(StringTable.TableData.CMN_0660_0250_0001_0001_10008);
        }
        UserRaidItemInfo[] item_infoS = reward_info.item_infoS;
        for (int i = 0; i < item_infoS.Length; i++)
        {
            UserRaidItemInfo userRaidItemInfo = item_infoS[i];
            ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(userRaidItemInfo.id);
            if (itemElement == null)
            {
                continue;
            }
            rewardText += string.Format("\u3000{0}{1}", itemElement.jpName, userRaidItemInfo.num);
            // Items flagged send_bag also go to a second list. The table separator goes before
            // every entry except the first, e.g. "A1", then "A1" + separator + "B2".
            if (userRaidItemInfo.send_bag)
            {
                bagText = bagText + (isFirstBagItem ? string.Empty : StringTable.GetStringTable(StringTable.TableData.CMN_0660_0250_0001_0001_10010)) + string.Format("{0}{1}", itemElement.jpName, userRaidItemInfo.num);
                isFirstBagItem = false;
            }
        }
        // The bag list, with its heading, is added after a newline only when at least one item
        // went to the bag.
        if (bagText != string.Empty)
        {
            rewardText = rewardText + "\n" + StringTable.GetStringTable(StringTable.TableData.CMN_0660_0250_0001_0001_10011) + "\n" + bagText;
        }
        return rewardText;
    }

    private string ConvertRewardRankString(int reward_rank)
    {
        // Ranks 1, 2 and 3 have their own strings. Any other value, including 0 and negatives,
        // gets the default string.
        switch (reward_rank)
        {
            case 1:
                return StringTable.GetStringTable(StringTable.TableData.ConstString0000055555);
            case 2:
                return StringTable.GetStringTable(StringTable.TableData.ConstString0000055554);
            case 3:
                return StringTable.GetStringTable(StringTable.TableData.CMN_0525_0100_0019_0025_0001);
            default:
                return StringTable.GetStringTable(StringTable.TableData.ConstString0000055556);
        }
    }

    /// <summary>
    /// Hides the children but keeps the object and its coroutines alive, unlike WindowClose.
    /// </summary>
    public void WindowOFF()
    {
        base.gameObject.SetChildActiveRecursively(false);
    }

    private void WindowClose()
    {
        // The callback runs before Destroy, so it still sees this window in the scene.
        m_Result(m_comm_result);
        Object.Destroy(base.gameObject);
    }

    public override void OnChildClick(GameObject component)
    {
        StartCoroutine(OnClickTask(component));
    }

    private IEnumerator OnClickTask(GameObject component)
    {
        // Dispatch goes by the clicked object's name: the back-button name closes the window and
        // the SET_FLAGS name opens the help book.
        string childName = component.name;
        if (childName == ScrollMenuManager.BACK_BUTTON_HIT_EVENT_NAME)
        {
            WindowClose();
        }
        else if (childName == PlayerBoardListWindow.SET_FLAGS)
        {
            OnClickHelpBook();
        }
        yield return null;
    }

    public override void OnBackKey()
    {
        // Closing this way also passes m_comm_result, which is still NONE if the response has not
        // arrived.
        if (!m_backEventSkip)
        {
            WindowClose();
        }
    }

    private void OnClickHelpBook()
    {
        // The whole window is deactivated while the help content shows, and that content's
        // callback reactivates it.
        if (!(m_helpBookElement == null))
        {
            this.gameObject.SetActive(false);
            HelpContentExec.Create(delegate
            {
                this.gameObject.SetActive(true);
            }, m_helpBookElement);
        }
    }

    private void SetFocus()
    {
        List<GameObject> list = new List<GameObject>();
        // Transform.Find returns null when no child is named "scroll_body", and reading gameObject
        // from it would throw.
        list.Add(transform.Find("scroll_body").gameObject);
        list.Add(m_okButtonLabel.transform.parent.gameObject);
        // Focus moves horizontally between the scroll body and the OK button's parent, in that
        // order.
        UIFocusableComponent.CreateAndSetFocus(list.ToArray(), UIFocusableComponent.OperationMode.HORIZON, this.gameObject);
    }
}
