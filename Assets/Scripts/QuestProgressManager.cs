/*
 * Keeps the player's accepted-quest list current and checks each quest's progress after a delay. A
 * caller reserves a check by storing a delay and one of two check coroutines. Update starts that
 * check once the delay has passed and the gating conditions allow it. The check refetches the
 * accepted list, then runs the stored coroutine. That coroutine reports progress, refreshes the
 * info panel and menu icon, and pops up completed quests. If the main UI is hidden, the pop-up is
 * queued and Update shows it later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestProgressManager : MonoBehaviour
{
    /// <summary>
    /// Values are DEFAULT=0, COLLECT=1, DEFEAT=2 and ACHIEVEMENT=3; only ACHIEVEMENT and DEFAULT
    /// let CheckQuestProgress refresh the info panel's data.
    /// </summary>
    public enum RESERVE_TYPE
    {
        COLLECT = 1,
        DEFEAT,
        ACHIEVEMENT,
        DEFAULT = 0,
    }
    private delegate IEnumerator CheckQuestProgressTask(List<QuestAcceptInfo> acceptList, RESERVE_TYPE type);

    /// <summary>
    /// Holds the pending check; null means nothing is reserved, and Update does nothing further.
    /// </summary>
    private CheckQuestProgressTask CheckTask;
    public bool isCheckNow { get; private set; }

    /// <summary>
    /// Deadline in unscaled time, so a timeScale of 0 does not hold the check back.
    /// </summary>
    private float checkProgressWaitTime;

    /// <summary>
    /// Completed quests found while the main UI was disabled, shown by Update once it is enabled
    /// again.
    /// </summary>
    private List<QuestElement> waitPopUpQuestList;

    private List<QuestAcceptInfo> currentQuestAcceptList = new List<QuestAcceptInfo>();
    public List<QuestAcceptInfo> QuestAcceptList { get { return currentQuestAcceptList; } }

    private RESERVE_TYPE reserveType;

    /// <summary>
    /// Scans the list from the last fetch in order and returns the first entry with the id, or null
    /// if none matches.
    /// </summary>
    public QuestAcceptInfo? FindQuestAcceptInfo( int questId )
    {
        foreach ( var info in currentQuestAcceptList )
        {
            if( info.quest_id == questId )
            {
                return info;
            }
        }
        return null;
    }

    void Awake()
    {
        waitPopUpQuestList = new List<QuestElement>();
    }

    void Update()
    {
        // The queued pop-ups are handled before the reservation checks, so they are shown even
        // when no check is pending.
        if(waitPopUpQuestList.Count > 0 && UIManager.MainUIEnabled)
        {
            for(int count = 0; count < waitPopUpQuestList.Count; ++count)
            {
                QuestUtil.CheckQuestAchievementPopUp(waitPopUpQuestList[count]);
            }
            waitPopUpQuestList.Clear();
        }

        if(CheckTask == null)
        {
            return;
        }
        // Stops a second check from starting on each frame while the coroutine is still waiting on
        // the server.
        if(isCheckNow)
        {
            return;
        }
        bool isPointField = SceneManager.currentField != null && SceneManager.currentField.field_rule == FieldVsRule.POINT;
        // Unless this is a POINT-rule field with a menu icon manager present, the check is
        // postponed while ShouldDoCheckQuestProgress returns true; the reservation is kept, so it
        // runs later.
        if(!(isPointField && MenuIconManagerBase.inst != null) && GameSystem.inst.guideLineManager.ShouldDoCheckQuestProgress())
        {
            return;
        }
        // For example, a reservation at time 10.0 with a wait of 2.0 starts on the first frame
        // after 12.0.
        if(checkProgressWaitTime >= Time.unscaledTime)
        {
            return;
        }
        StartCoroutine(UpdateQuestInfomation());
    }

    /// <summary>
    /// Overwrites any pending reservation, so a later call replaces both the task and the deadline.
    /// </summary>
    public void ReservationQuestProgressCheck( float waitTime, RESERVE_TYPE type = RESERVE_TYPE.DEFAULT )
    {
        checkProgressWaitTime = Time.unscaledTime + waitTime;
        CheckTask = CheckQuestProgress;
        reserveType = type;
    }

    public void ReservationAchieveQuestProgressCheck( float waitTime)
    {
        checkProgressWaitTime = Time.unscaledTime + waitTime;
        CheckTask = CheckAchieveQuestProgress;
        reserveType = RESERVE_TYPE.ACHIEVEMENT;
    }

    IEnumerator UpdateQuestInfomation()
    {
        // Ends without setting isCheckNow or clearing CheckTask, so Update tries again next frame.
        if(!NetManager.inst.isLogin)
        {
            yield break;
        }
        if (CheckTask == null)
        {
            yield break;
        }

        isCheckNow = true;
        // Keeps the task that started, so a reservation made while this check waits is not cleared
        // at the end.
        CheckQuestProgressTask startedTask = CheckTask;
        // The list is emptied first because the response callback only appends to it.
        currentQuestAcceptList.Clear();
        // 受注中のクエストをAPI叩いて持ってくる
        yield return CommonApi.QuestAcceptListStart((QuestAcceptListResponse response) =>
        {
            currentQuestAcceptList.AddRange(response.infoS);
        });

        // With no accepted quests, the panel is cleared and the icon is set to not complete,
        // without running the check task.
        if (currentQuestAcceptList.Count <= 0)
        {
            QuestInfoPanelManager.Instance.SetQuestData(null, null, null, null, null);
            MenuIconManagerBase.inst.ChangeQuestIconSprite(false);
        }
        else
        {
            yield return CheckTask.Invoke(currentQuestAcceptList, reserveType);
        }

        // If a new reservation replaced CheckTask during the run, it stays set and runs on a later
        // frame.
        if (ReferenceEquals(CheckTask, startedTask))
        {
            CheckTask = null;
        }
        isCheckNow = false;
        yield break;
    }

    /// <summary>
    /// クエストの受注リストからidを持つクエストを削除する
    /// </summary>
    /// <param name="questId"></param>
    public void RemoveAcceptQuest( int questId )
    {
        // Ignored during a check, because the list is being refilled and iterated at that time.
        if(isCheckNow)
        {
            return;
        }
        currentQuestAcceptList.RemoveAll( info => info.quest_id == questId );
    }

    IEnumerator CheckQuestProgress(List<QuestAcceptInfo> acceptQuestList, RESERVE_TYPE calledType)
    {
        InventoryListResponsePacket.Bag[] bag = null;
        EquipListResponsePacket eqInfo = null;
        int[] achieve = null;
        // All three requests are started before any is awaited; the loop finishes only when each
        // of them has completed.
        List<Coroutine> list = new List<Coroutine>();
        list.Add(CommonApi.GetInventoryItemListStart( (InventoryListResponsePacket inventory) => { bag = inventory.inBag; } ));
        list.Add(CommonApi.GetEquipInfoListStart( (EquipListResponsePacket equipList) => { eqInfo = equipList; } ));
        list.Add(CommonApi.AchieveGetClearListStart( (int[] dst) => { achieve = dst; } ));
        for(int loopCount = 0; loopCount < list.Count; ++loopCount)
        {
            yield return list[loopCount];
        }
        bool isComplete = false;
        bool isFound = false;
        QuestData questData = GlobalResources.GLOBAL_RESOURCES.questData;
        for (int count = 0; count < acceptQuestList.Count; count++)
        {
            QuestElement data = questData.find(acceptQuestList[count].quest_id);
            if (data != null)
            {
                int progress = QuestUtil.GetQuestProgress(data, acceptQuestList[count], bag, eqInfo, achieve);

                var questAccept = acceptQuestList[count];
                // Only the quest the panel currently shows is refreshed; COLLECT and DEFEAT calls
                // still mark it found but leave its data unchanged.
                if (QuestInfoPanelManager.Instance.QuestID == questAccept.quest_id)
                {
                    if (calledType == RESERVE_TYPE.ACHIEVEMENT || calledType == RESERVE_TYPE.DEFAULT)
                    {
                        QuestInfoPanelManager.Instance.SetQuestData(data, acceptQuestList[count], bag, eqInfo, achieve);
                    }
                    isFound = true;
                }
                GameSystem.inst.questManager.OnProgressQuest(data.quest_id, progress);

                // A progress below 100 is only reported, for example 60; 100 or more counts as
                // complete.
                if (progress < 100)
                {
                    continue;
                }
                isComplete = true;
                if (UIManager.MainUIEnabled)
                {
                    QuestUtil.CheckQuestAchievementPopUp(data);
                    continue;
                }
                // With the main UI hidden, the quest is queued for a pop-up unless the stored
                // value for this player and quest is nonzero.
                int completeBit = PlayerPrefs.GetInt(GameConstants.GetPrefsKey_ReportableQuest(NetManager.inst.mainPlayer.playerNo, data.quest_id), 0);
                if (completeBit != 0)
                {
                    continue;
                }
                waitPopUpQuestList.Add(data);
            }
        }
        // If no accepted quest matches the panel's quest, the panel is cleared.
        if (!isFound)
        {
            QuestInfoPanelManager.Instance.SetQuestData(null, null, null, null, null);
        }
        // Set on every run, so the icon turns off when no quest is complete.
        MenuIconManagerBase.inst.ChangeQuestIconSprite(isComplete);
    }

    IEnumerator CheckAchieveQuestProgress(List<QuestAcceptInfo> acceptQuestList, RESERVE_TYPE type)
    {
        int[] achieve = null;
        yield return CommonApi.AchieveGetClearListStart((int[] dst) => { achieve = dst; });
        bool isComplete = false;
        bool isFound = false;
        QuestData questData = GlobalResources.GLOBAL_RESOURCES.questData;
        for (int count = 0; count < acceptQuestList.Count; count++)
        {
            QuestElement data = questData.find(acceptQuestList[count].quest_id);
            if (data != null)
            {
                // The achievement array is passed by ref, so this call may replace it before it
                // reaches the panel.
                int progress = QuestUtil.GetAchieveQuestProgress(data, ref achieve);

                var questAccept = acceptQuestList[count];
                if (QuestInfoPanelManager.Instance.QuestID == questAccept.quest_id)
                {
                    isFound = true;
                    // Only account quests refresh the panel, and no bag or equipment data is
                    // passed for them.
                    if (data.isAccountQuest)
                    {
                        QuestInfoPanelManager.Instance.SetQuestData(data, acceptQuestList[count], null, null, achieve);
                    }
                }
                GameSystem.inst.questManager.OnProgressQuest(data.quest_id, progress);

                if (progress < 100)
                {
                    continue;
                }
                isComplete = true;
                if (UIManager.MainUIEnabled)
                {
                    QuestUtil.CheckQuestAchievementPopUp(data);
                    continue;
                }
                int completeBit = PlayerPrefs.GetInt(GameConstants.GetPrefsKey_ReportableQuest(NetManager.inst.mainPlayer.playerNo, data.quest_id), 0);
                if (completeBit != 0)
                {
                    continue;
                }
                waitPopUpQuestList.Add(data);
            }
        }
        if (!isFound)
        {
            QuestInfoPanelManager.Instance.SetQuestData(null, null, null, null, null);
        }
        // Unlike CheckQuestProgress, this only turns the icon on and never switches it off.
        if (isComplete)
        {
            MenuIconManagerBase.inst.ChangeQuestIconSprite(isComplete);
        }
    }
}
