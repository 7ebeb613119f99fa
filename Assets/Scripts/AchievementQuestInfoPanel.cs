/*
 * Tracks the achievement targets of a quest for the quest info panel and reports when all of them
 * are met. Init reads up to three achievement ids from the quest's mob target fields, looks up
 * each achievement's name, and marks a target achieved if its id appears in the list of achieved
 * ids passed in. SetTargetInfo marks further targets as they are achieved, and GetTargetLabel
 * turns the per-slot state into colored display lines. Each of these asks QuestInfoPanelManager to
 * add a line per shown target, and Init and SetTargetInfo call QuestClear once isQuestClear holds.
 */
using UnityEngine;

public class AchievementQuestInfoPanel : IQuestInfoPanel
{
    /// <summary>
    /// The three arrays are parallel and indexed by target slot; a slot whose id is zero or less is
    /// unused, and every loop below skips it.
    /// </summary>
    private string[] m_sTargetAchieveName = new string[QuestInfoPanelManager.TARGET_MAX];
    private int[] m_iTargetAchieveId = new int[QuestInfoPanelManager.TARGET_MAX];
    private bool[] m_bTargetAchieveClear = new bool[QuestInfoPanelManager.TARGET_MAX];
    
    public void Init(QuestElement _qe, QuestAcceptInfo? _qai, InventoryListResponsePacket.Bag[] _bag = null, EquipListResponsePacket _equip = null, int[] _achieve = null)
    {
        // ターゲット情報の初期化
        m_iTargetAchieveId[0] = _qe.targetMob1.id;
        m_iTargetAchieveId[1] = _qe.targetMob2.id;
        m_iTargetAchieveId[2] = _qe.targetMob3.id;

        // 変数の事前計算
        int targetCount = QuestInfoPanelManager.TARGET_MAX;
        
        for (int i = 0; i < targetCount; i++)
        {
            if (m_iTargetAchieveId[i] <= 0)
            {
                continue;
            }

            // 達成情報を取得
            AchievementElement achievement = GlobalResources.GLOBAL_RESOURCES.achievementData.find(m_iTargetAchieveId[i]);
            if (achievement == null)
            {
                continue;
            }

            m_sTargetAchieveName[i] = achievement.name;
            // A positive id whose achievement lookup fails keeps its id but gets no name, so
            // isQuestClear still waits for it to be marked.
            QuestInfoPanelManager.Instance.AddLine();

            // 達成情報の目標をチェック
            int len = _achieve.Length;
            for (int j = 0; j < len; ++j)
            {
                // Any match clears the slot; e.g. ids {5, 0, 9} with achieved {9, 5} mark slots 0
                // and 2, slot 1 is skipped, and the quest counts as clear.
                int info = _achieve[j];
                if (m_iTargetAchieveId[i] != info)
                {
                    continue;
                }

                // ここまで来たらこのクエストはCLEAR
                m_bTargetAchieveClear[i] = true;
                break;
            }
        }

        // 全て達成していればCLEAR
        if (isQuestClear())
        {
            QuestInfoPanelManager.Instance.QuestClear();
        }
    }
    
    /// <summary>
    /// _idx is ignored: every slot whose id equals _info is marked achieved, and since marks are
    /// never undone here there is no CancelClear call.
    /// </summary>
    public void SetTargetInfo(int _idx, int _info)
    {
        int targetCount = QuestInfoPanelManager.TARGET_MAX;
        for (int i = 0; i < targetCount; i++)
        {
            // 目標が達成されているかチェック
            if (m_iTargetAchieveId[i] != _info)
            {
                continue;
            }

            // ここまで来たらこの目標は達成している
            m_bTargetAchieveClear[i] = true;
        }

        // 全て達成していればCLEAR
        if (isQuestClear())
        {
            QuestInfoPanelManager.Instance.QuestClear();
        }
    }

    public int GetTargetInfo(int _idx)
    {
        // Achievement targets keep no per-index count, so this always returns -1.
        return -1;
    }
    
    public string GetTargetLabel()
    {
        string target_label = string.Empty;
        
        int targetCount = QuestInfoPanelManager.TARGET_MAX;
        for (int i = 0; i < targetCount; i++)
        {
            if (m_iTargetAchieveId[i] <= 0)
                continue;

            // Each target gets a line colored by its clear state, with a string-table suffix after
            // the name; AddLine runs once per emitted line.
            target_label += $"{QuestInfoPanelManager.LINE}" + 
                            $"{(m_bTargetAchieveClear[i] ? QuestInfoPanelManager.CLEAR_COLOR : QuestInfoPanelManager.NORMAL_COLOR)}" +
                            $"{m_sTargetAchieveName[i]}{StringTable.GetStringTable(StringTable.TableData.QUEST_INFO_04)}";

            QuestInfoPanelManager.Instance.AddLine();
        }
        
        return target_label;
    }
    
    public bool isQuestClear()
    {
        int targetCount = QuestInfoPanelManager.TARGET_MAX;
        for (int i = 0; i < targetCount; i++)
        {
            if (m_iTargetAchieveId[i] <= 0)
                continue;

            // Unused slots are skipped, so a quest with no positive ids reports clear.
            if (m_bTargetAchieveClear[i] == false)
            {
                return false;
            }
        }
        return true;
    }
}
