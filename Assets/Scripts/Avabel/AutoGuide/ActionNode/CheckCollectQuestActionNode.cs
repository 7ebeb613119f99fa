/*
 * Works out which monsters the current collect-type quest still needs hunted and hands that set to
 * each node in DeliverTargetNodes. OnUpdate calls refreshTargets once and then marks the node
 * finished, so the node completes in a single update. For a CollectQuestInfoPanel, the set holds
 * each monster in the channel field whose drop table has a positive-rate slot for a target item
 * still short of its count. For a DefColQuestInfoPanel, the set is just targetMob3's id. A
 * delivery node's set is filled from these monsters only when AppendMonsterList is true; otherwise
 * the node receives an empty set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Avabel.AutoGuide;

namespace Avabel.AutoGuide.ActionNode
{
    public class CheckCollectQuestActionNode : IActionNode
	{
        /// <summary>
        /// モブのリストをそのまま渡すかどうか
        /// </summary>
        public bool AppendMonsterList = false;

        /// <summary>
        /// ターゲット通知を行うアクションノード
        /// </summary>
        public IDeliverablesAction<HashSet<int>>[] DeliverTargetNodes;


        /// <summary>
        /// 現在の進捗から対象モンスターを算出し、ターゲットを更新する
        /// </summary>
        private void refreshTargets()
        {
            // With no quest shown, or a quest already cleared, nothing is sent, so the delivery
            // nodes keep whatever targets they had before.
            var questInfoPanel = QuestInfoPanelManager.Instance.CurrentQuestInfo;
            if (questInfoPanel != null && questInfoPanel.isQuestClear() == false)
            {
                var questElement = GlobalResources.GLOBAL_RESOURCES.questData.find(QuestInfoPanelManager.Instance.QuestID);
                var quest_kind = (QuestElement.QUEST_KIND)questElement.quest_kind;

                HashSet<int> monsters = new HashSet<int>();
                
                // Item progress is read from GetTargetInfo starting at index TARGET_MAX, then
                // TARGET_MAX+1 and +2 for the second and third items. For example, num 5 with 3
                // counted leaves 2, so that item's droppers are added; with 5 counted, nothing is
                // added. An item with num 0 is ignored.
                if (questInfoPanel is CollectQuestInfoPanel)
                {
                    //カウントが未達成のものから取得元モンスターを抽出
                    if (questElement.targetItem1.num > 0
                        && questElement.targetItem1.num - questInfoPanel.GetTargetInfo(QuestInfoPanelManager.TARGET_MAX) > 0)
                    {
                        foreach (var monster in this.getMonstersFromItem(questElement.targetItem1.id))
                            monsters.Add(monster.monster_no);
                    }

                    if (questElement.targetItem2.num > 0
                        && questElement.targetItem2.num - questInfoPanel.GetTargetInfo(QuestInfoPanelManager.TARGET_MAX + 1) > 0)
                    {
                        foreach (var monster in this.getMonstersFromItem(questElement.targetItem2.id))
                            monsters.Add(monster.monster_no);
                    }

                    if (questElement.targetItem3.num > 0
                        && questElement.targetItem3.num - questInfoPanel.GetTargetInfo(QuestInfoPanelManager.TARGET_MAX + 2) > 0)
                    {
                        foreach (var monster in this.getMonstersFromItem(questElement.targetItem3.id))
                            monsters.Add(monster.monster_no);
                    }

                }
                else if (questInfoPanel is DefColQuestInfoPanel)
                {
                    //最初からモンスターがわかっている
                    monsters.Add(questElement.targetMob3.id);
                }

                //ターゲットを更新
                foreach (var node in DeliverTargetNodes)
                {
                    // An existing set is cleared and the same instance is sent back to the node,
                    // so stale targets never survive a refresh. A new set is made only when the
                    // node has none.
                    var hashset = node.GetParameter();
                    if (hashset == null)
                    {
                        hashset = new HashSet<int>();
                    }
                    else
                    {
                        hashset.Clear();
                    }

                    //モブのリストをそのまま渡す設定なら、そっちにのっかる（既存のターゲットノードとの互換性維持）
                    if (AppendMonsterList)
                    {
                        foreach (var monster in monsters)
                            hashset.Add(monster);
                    }

                    //ターゲットを設定
                    node.SendParameter(hashset);
                }
            }
        }

        /// <summary>
        /// 指定した素材を持っているモンスターのリストを返す
        /// </summary>
        private IEnumerable<FieldMonster> getMonstersFromItem(int itemNo)
        {
            // Only monsters of the field given by channelFieldNo are considered, so droppers in
            // other fields never become targets.
            foreach(var monster in GlobalResources.GLOBAL_RESOURCES.fieldMonsterData.GetMobsInField(SceneManager.netManager.channelFieldNo))
            {
                // A monster without a drop entry cannot supply the item and is skipped.
                MonsterDropElement elem = GlobalResources.GLOBAL_RESOURCES.monsterDropData.find(monster.monster_no);

                if (elem == null)
                    continue;

                // Each of the six drop slots is tested on its own, and a zero rate means the item
                // cannot drop. A monster that matches in two slots is yielded twice, and the
                // HashSet in refreshTargets collapses this to one entry.
                if (elem.item_id1 == itemNo && elem.rate1 > 0)
                    yield return monster;

                if (elem.item_id2 == itemNo && elem.rate2 > 0)
                    yield return monster;

                if (elem.item_id3 == itemNo && elem.rate3 > 0)
                    yield return monster;

                if (elem.item_id4 == itemNo && elem.rate4 > 0)
                    yield return monster;

                if (elem.item_id5 == itemNo && elem.rate5 > 0)
                    yield return monster;

                if (elem.item_id6 == itemNo && elem.rate6 > 0)
                    yield return monster;
            }


        }



        #region アクション実行制御
        /// <summary>実行処理完了フラグ</summary>
        public bool IsFinish { get; protected set; }

        /// <summary>次のノード</summary>
        [SerializeField]
        public IActionNode NextNode { get; set; }

        /// <summary>実行処理開始時のコールバック</summary>
        public virtual void OnStart()
		{
		    // Reset at start so that a reused node runs its update again instead of still looking
		    // finished from an earlier run.
		    IsFinish = false;
        }

        /// <summary>実行処理終了時のコールバック</summary>
        public virtual void OnFinish()
		{
		}

        /// <summary>実行処理更新時のコールバック</summary>
        public virtual void OnUpdate()
        {
            // Targets are recomputed and delivered on the first update, and the node then reports
            // itself finished.
            this.refreshTargets();


            //完了処理をコール
            this.IsFinish = true;
        }

        /// <summary>次のノードへの遷移終了時、Finishで終了時、Lookupで中断時に呼ばれるメソッド</summary>
        public virtual void OnFinally()
        {
        }
        #endregion //アクション実行制御
    }
}
