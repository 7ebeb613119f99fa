/*
 * Tracks progress on a quest that mixes monster defeats and item collection. It holds up to
 * TARGET_MAX monster slots and TARGET_MAX item slots in parallel arrays indexed by slot. Init
 * fills the slots from the quest definition, the accept record and the bag and equipment counts.
 * SetTargetInfo later overwrites live counts through one combined index, GetTargetLabel builds the
 * colored progress text, and isQuestClear judges completion from the same arrays. Init and
 * SetTargetInfo report the result to QuestInfoPanelManager.Instance, so Init must run first for
 * the slots to hold real data.
 */
using UnityEngine;

/// <summary>
/// A slot whose target is not found holds an empty name and -1 counts, which the label and clear
/// checks treat as absent; m_iAlreadyCollectItemCnt stays at its default 0 unless an event
/// collection quest supplies world totals.
/// </summary>
public class DefColQuestInfoPanel : IQuestInfoPanel {
        /// <summary>
        /// ターゲットアイテム名
        /// </summary>
        private string[] m_sTargetItemName = new string[QuestInfoPanelManager.TARGET_MAX];
        
        /// <summary>
        /// ターゲットアイテム最大値
        /// </summary>
        private int[] m_iTargetItemMax = new int[QuestInfoPanelManager.TARGET_MAX];
        
        /// <summary>
        /// カレントアイテム所持数
        /// </summary>
        private int[] m_iCurrentBagItemCnt = new int[QuestInfoPanelManager.TARGET_MAX];
        
        /// <summary>
        /// 拾得済数
        /// </summary>
        private int[] m_iAlreadyCollectItemCnt = new int[QuestInfoPanelManager.TARGET_MAX];

        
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
        /// When _qai is null nothing has progressed yet, so every defeat and bag count starts at 0;
        /// _achieve is not read here.
        /// </summary>
        public void Init(QuestElement _qe, QuestAcceptInfo? _qai, InventoryListResponsePacket.Bag[] _bag = null, EquipListResponsePacket _equip = null, int[] _achieve = null)
        {
                var target_mob = new QuestTargetInfo[]
                        {_qe.targetMob1, _qe.targetMob2, _qe.targetMob3};
                // Defeat counts line up by position with targetMob1..3, so defeat_info[i] belongs
                // to target_mob[i].
                var defeat_info = new int[]
                {
                        _qai == null ? 0 : _qai.Value.mob1_defeat,
                        _qai == null ? 0 : _qai.Value.mob2_defeat,
                        _qai == null ? 0 : _qai.Value.mob3_defeat
                };
                var target_item = new QuestTargetInfo[]
                {_qe.targetItem1, _qe.targetItem2, _qe.targetItem3};
                // Bag counts come from QuestUtil.GetCollectItemCnt over the bag and equipment
                // lists and are only gathered when accept info exists.
                var bag_item_num = new int[]
                {
                        _qai == null ? 0 : QuestUtil.GetCollectItemCnt(_qe.targetItem1, _bag, _equip),
                        _qai == null ? 0 : QuestUtil.GetCollectItemCnt(_qe.targetItem2, _bag, _equip),
                        _qai == null ? 0 : QuestUtil.GetCollectItemCnt(_qe.targetItem3, _bag, _equip)
                };
                
                // World totals are only loaded for event collection quests with accept info; they
                // are added to bag counts later, e.g. 2 in the bag plus 3 already collected counts
                // as 5.
                if (_qe.isEventColQuest && _qai != null)   
                {
                        m_iAlreadyCollectItemCnt[0] = _qai.Value.world_item1_total_col;
                        m_iAlreadyCollectItemCnt[1] = _qai.Value.world_item2_total_col;
                        m_iAlreadyCollectItemCnt[2] = _qai.Value.world_item3_total_col;
                }
                
                // target_mob holds three entries, so this loop relies on TARGET_MAX not exceeding
                // three.
                for (int i = 0; i < QuestInfoPanelManager.TARGET_MAX; i++)
                {
                        Monster monster = GlobalResources.GLOBAL_RESOURCES.monsterData.find(target_mob[i].id);
                        // A target id that finds no monster marks the slot with an empty name and
                        // -1 counts so labels and the clear check skip it.
                        if (monster != null)
                        {
                                setMobInfo(i, monster.monster_jname, defeat_info[i], target_mob[i].num);
                                // Each found target reserves one display line with the manager.
                                QuestInfoPanelManager.Instance.AddLine();
                        }
                        else
                        {
                                m_sTargetMobName[i] = string.Empty;
                                m_iCurrentMobCnt[i] = -1;
                                m_iTargetMobMax[i] = -1;
                        }
                }
                
                for (int i = 0; i < QuestInfoPanelManager.TARGET_MAX; i++)
                {
                        ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(target_item[i].id);
                        if (item != null)
                        {
                                setItemInfo(i, item.jpName, bag_item_num[i], target_item[i].num);
                                QuestInfoPanelManager.Instance.AddLine();
                        }
                        else
                        {
                                m_sTargetItemName[i] = string.Empty;
                                m_iCurrentBagItemCnt[i] = -1;
                                m_iTargetItemMax[i] = -1;
                                // The -1 maximum alone already excludes this slot from the clear
                                // check, so the -1 + -1 sum there has no effect.
                                m_iAlreadyCollectItemCnt[i] = -1;
                        }
                        
                }
                // Init only reports a clear; it never withdraws one.
                if (isQuestClear())
                    QuestInfoPanelManager.Instance.QuestClear();
        }


        /// <summary>
        /// Combined index: 0 to TARGET_MAX-1 selects a monster slot and TARGET_MAX to
        /// 2*TARGET_MAX-1 an item slot, e.g. TARGET_MAX+1 updates item slot 1; other values change
        /// nothing but still re-run the clear check.
        /// </summary>
        public void SetTargetInfo(int _idx, int _info)
        {
                if (0 <= _idx && _idx < QuestInfoPanelManager.TARGET_MAX)
                {
                        m_iCurrentMobCnt[_idx] = _info;
                }
                else if (QuestInfoPanelManager.TARGET_MAX <= _idx && _idx < QuestInfoPanelManager.TARGET_MAX * 2)
                {
                        // Only the bag count is replaced; the world total for this slot keeps its
                        // value.
                        m_iCurrentBagItemCnt[_idx - QuestInfoPanelManager.TARGET_MAX] = _info;
                }

                // This path both reports and withdraws a clear, so a count that falls back below
                // its target undoes completion.
                if (isQuestClear())
                        QuestInfoPanelManager.Instance.QuestClear();
                else
                        QuestInfoPanelManager.Instance.CancelClear();
        }


        /// <summary>
        /// Uses the same combined index as SetTargetInfo; for item slots it returns the bag count
        /// alone, without the world total, and out of range gives -1.
        /// </summary>
        public int GetTargetInfo(int _idx)
        {
                if (0 <= _idx && _idx < QuestInfoPanelManager.TARGET_MAX)
                {
                        return m_iCurrentMobCnt[_idx];
                }
                else if (QuestInfoPanelManager.TARGET_MAX <= _idx && _idx < QuestInfoPanelManager.TARGET_MAX * 2)
                {
                        return m_iCurrentBagItemCnt[_idx - QuestInfoPanelManager.TARGET_MAX];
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
                                // Negative counts mark an absent slot, which adds no text and no
                                // line.
                                if (0 <= m_iCurrentMobCnt[i] && 0 <= m_iTargetMobMax[i])
                                {
                                        // The color prefix goes before the localized template,
                                        // whose placeholders take name, current and target; e.g. 5
                                        // of 5 defeats, or 6 of 5, gets CLEAR_COLOR.
                                        _result += string.Format((m_iCurrentMobCnt[i] >= m_iTargetMobMax[i] ? QuestInfoPanelManager.CLEAR_COLOR : QuestInfoPanelManager.NORMAL_COLOR) + Lang.get("QINAME_DEF"),
                                                m_sTargetMobName[i], m_iCurrentMobCnt[i], m_iTargetMobMax[i]);
                                        QuestInfoPanelManager.Instance.AddLine();
                                }
                        }
                }

                for (int i = 0; i < QuestInfoPanelManager.TARGET_MAX; i++)
                {
                        if (!string.IsNullOrEmpty(m_sTargetItemName[i]))
                        {
                                if (0 <= m_iCurrentBagItemCnt[i] && 0 <= m_iTargetItemMax[i])
                                {
                                        // The shown count is bag plus world total, the same sum
                                        // isQuestClear tests.
                                        int current = m_iCurrentBagItemCnt[i] + m_iAlreadyCollectItemCnt[i];
                                        _result += string.Format((current >= m_iTargetItemMax[i] ? QuestInfoPanelManager.CLEAR_COLOR : QuestInfoPanelManager.NORMAL_COLOR) + Lang.get("QINAME_COL"),
                                                m_sTargetItemName[i], current, m_iTargetItemMax[i]);

                                        QuestInfoPanelManager.Instance.AddLine();
                                }
                        }
                }
                return _result;
        }

        /// <summary>
        /// ターゲットモンスター情報設定
        /// </summary>
        private void setMobInfo(int _idx, string _targetName, int _current, int _max)
        {
                // Only the lower bound is checked here; an index past the end fails on the array
                // access.
                if (0 <= _idx)
                {
                        // An empty name or a negative value leaves the slot as it was.
                        if (!string.IsNullOrEmpty(_targetName) && 0 <= _current && 0 <= _max)
                        {
                                m_sTargetMobName[_idx] = _targetName;
                                m_iCurrentMobCnt[_idx] = _current;
                                m_iTargetMobMax[_idx] = _max;
                        }
                }
        }

        /// <summary>
        ///ターゲット道具情報設定
        /// </summary>
        private void setItemInfo(int _idx, string _targetName, int _current, int _max)
        {
                if (0 <= _idx)
                {
                        if (!string.IsNullOrEmpty(_targetName) && 0 <= _current && 0 <= _max)
                        {
                                m_sTargetItemName[_idx] = _targetName;
                                m_iCurrentBagItemCnt[_idx] = _current;
                                m_iTargetItemMax[_idx] = _max;
                        }
                }
        }

        /// <summary>
        /// クエストの達成判定
        /// </summary>
        public bool isQuestClear()
        {
                for (int i = 0; i < QuestInfoPanelManager.TARGET_MAX; i++)
                {
                        // For an absent slot this sum is -2, but the maximum test below already
                        // excludes it.
                        int currentItem = m_iCurrentBagItemCnt[i] + m_iAlreadyCollectItemCnt[i];
                        // A maximum of 0 or less is skipped, so a quest with no valid targets
                        // counts as cleared.
                        if (0 < m_iTargetMobMax[i] && m_iCurrentMobCnt[i] < m_iTargetMobMax[i])
                                return false;
                        
                        // A collection target is met once bag plus world total reaches the
                        // maximum, e.g. 2 + 3 against 5 passes.
                        if (0 < m_iTargetItemMax[i] && currentItem < m_iTargetItemMax[i])
                                return false;
                }
                return true;
        }
}
