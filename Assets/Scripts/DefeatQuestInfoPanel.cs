/*
 * Tracks a defeat-only quest with up to TARGET_MAX monster slots held in parallel name,
 * current-count and target arrays. Init fills them from the quest definition and the accept
 * record, SetTargetInfo updates one slot's defeat count, GetTargetLabel builds the colored
 * progress text and isQuestClear checks completion. Init and SetTargetInfo tell
 * QuestInfoPanelManager.Instance when the quest is clear, but nothing here withdraws a clear. Only
 * indices below TARGET_MAX are used.
 */
using UnityEngine;

public class DefeatQuestInfoPanel : IQuestInfoPanel {
        /// <summary>
        /// ターゲットモンスター名
        /// </summary>
        private string[] m_sTargetMobName = new string[QuestInfoPanelManager.TARGET_MAX];
        
        /// <summary>
        /// ターゲットモンスター最大値
        /// </summary>
        private int[] m_iTargetMobMax = new int[QuestInfoPanelManager.TARGET_MAX];
        
        /// <summary>
        /// カレントモンスター数
        /// </summary>
        private int[] m_iCurrentMobCnt = new int[QuestInfoPanelManager.TARGET_MAX];



        /// <summary>
        /// With no accept info every defeat count starts at 0; the bag, equipment and _achieve
        /// arguments are not read.
        /// </summary>
        public void Init(QuestElement _qe, QuestAcceptInfo? _qai, InventoryListResponsePacket.Bag[] _bag = null, EquipListResponsePacket _equip = null, int[] _achieve = null)
        {
                var target_mob = new QuestTargetInfo[]
                {_qe.targetMob1, _qe.targetMob2, _qe.targetMob3};
                var defeat_info = new int[]
                {
                        _qai == null ? 0 : _qai.Value.mob1_defeat,
                        _qai == null ? 0 : _qai.Value.mob2_defeat,
                        _qai == null ? 0 : _qai.Value.mob3_defeat
                };
                
                // target_mob holds three entries, so this loop relies on TARGET_MAX not exceeding
                // three.
                for (int i = 0; i < QuestInfoPanelManager.TARGET_MAX; i++)
                {
                        Monster monster = GlobalResources.GLOBAL_RESOURCES.monsterData.find(target_mob[i].id);
                        // A missing monster marks the slot with an empty name and -1 counts, which
                        // the label and clear check skip.
                        if (monster != null)
                        {
                                setMobInfo(i, monster.monster_jname, defeat_info[i], target_mob[i].num);
                                QuestInfoPanelManager.Instance.AddLine();
                        }
                        else
                        {
                                m_sTargetMobName[i] = string.Empty;
                                m_iCurrentMobCnt[i] = -1;
                                m_iTargetMobMax[i] = -1;
                        }
                }

                // Only a clear is reported here, never a cancellation.
                if (isQuestClear())
                        QuestInfoPanelManager.Instance.QuestClear();
        }


        public void SetTargetInfo(int _idx, int _info)
        {
                // Indices outside 0 to TARGET_MAX-1 are ignored and do not trigger a clear check.
                if (0 <= _idx)
                {
                        if (_idx < QuestInfoPanelManager.TARGET_MAX)
                        {
                                m_iCurrentMobCnt[_idx] = _info;
                                
                                // A count that drops below its target does not withdraw an earlier
                                // clear.
                                if (isQuestClear())
                                        QuestInfoPanelManager.Instance.QuestClear();
                        }
                }
        }


        /// <summary>
        /// Out-of-range indices return -1, the same value an absent slot holds.
        /// </summary>
        public int GetTargetInfo(int _idx)
        {
                if (0 <= _idx)
                {
                        if (_idx < QuestInfoPanelManager.TARGET_MAX)
                        {
                                return m_iCurrentMobCnt[_idx];
                        }
                }
                return -1;
        }


        public string GetTargetLabel()
        {
                string _result = string.Empty;

                for (int i = 0; i < QuestInfoPanelManager.TARGET_MAX; i++)
                {
                        if (!string.IsNullOrEmpty(m_sTargetMobName[i]))
                        {
                                // Negative values mark an absent slot, which adds no text and no
                                // line.
                                if (0 <= m_iCurrentMobCnt[i] && 0 <= m_iTargetMobMax[i])
                                {
                                        // CLEAR_COLOR is used only when the count equals the
                                        // target exactly, e.g. 5 of 5 is clear-colored but 6 of 5
                                        // uses NORMAL_COLOR.
                                        _result += string.Format((m_iCurrentMobCnt[i] == m_iTargetMobMax[i] ? QuestInfoPanelManager.CLEAR_COLOR : QuestInfoPanelManager.NORMAL_COLOR) + Lang.get("QINAME_DEF"),
                                                m_sTargetMobName[i], m_iCurrentMobCnt[i], m_iTargetMobMax[i]);
                                        QuestInfoPanelManager.Instance.AddLine();
                                }
                        }
                }
                return _result;
        }


        /// <summary>
        /// ターゲットモンスターの設定情報
        /// </summary>
        private void setMobInfo(int _idx, string _targetName, int _current, int _max)
        {
                if (0 <= _idx)
                {
                        // An empty name or a negative value leaves the slot unchanged.
                        if (!string.IsNullOrEmpty(_targetName) && 0 <= _current && 0 <= _max)
                        {
                                m_sTargetMobName[_idx] = _targetName;
                                m_iCurrentMobCnt[_idx] = _current;
                                m_iTargetMobMax[_idx] = _max;
                        }
                }
        }

        /// <summary>
        /// クエストの達成判定
        /// </summary>
        public bool isQuestClear()
        {
                for(int i = 0; i < QuestInfoPanelManager.TARGET_MAX; i++)
                {
                        // Slots with a maximum of 0 or less are skipped, so a quest with no valid
                        // targets counts as cleared.
                        if(0 < m_iTargetMobMax[i] && m_iCurrentMobCnt[i] < m_iTargetMobMax[i])
                                return false;
                }
                return true;
        }
}
