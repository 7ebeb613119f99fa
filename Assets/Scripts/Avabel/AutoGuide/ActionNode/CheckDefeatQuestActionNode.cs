/*
 * Works out which monsters the current defeat-type quest still needs killed and pushes that set to
 * the nodes in DeliverTargetNodes. OnUpdate runs refreshTargets once and marks the node finished.
 * The set comes from the quest's three target mob slots, compared with the counts from the quest
 * info panel. When none of the slots is pending, every slot with a positive count is used instead.
 * Each delivery node's own set is cleared, and it is refilled only when AppendMonsterList is true.
 */
using UnityEngine;
using System.Collections.Generic;

using Avabel.AutoGuide;

namespace Avabel.AutoGuide.ActionNode
{
    public class CheckDefeatQuestActionNode : IActionNode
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
            // Nothing is delivered when no quest is shown or the quest is cleared, so the delivery
            // nodes keep their earlier targets.
            var questInfoPanel = QuestInfoPanelManager.Instance.CurrentQuestInfo;
            if (questInfoPanel != null && questInfoPanel.isQuestClear() == false)
            {
                var questElement = GlobalResources.GLOBAL_RESOURCES.questData.find(QuestInfoPanelManager.Instance.QuestID);

                HashSet<int> monsters = new HashSet<int>();
                // Only a DefeatQuestInfoPanel fills the set; for any other panel type, the nodes
                // receive an empty set.
                if (questInfoPanel is DefeatQuestInfoPanel)
                {
                    //カウントが未達成のものを倒すモンスターと判定
                    if (questElement.targetMob1 != null)
                    {
                        // Mob slots map to GetTargetInfo indices 0 to 2. For example, num 10 with
                        // 4 defeated leaves 6 and adds the id, while 10 defeated leaves 0 and
                        // skips it.
                        if (questElement.targetMob1.num - questInfoPanel.GetTargetInfo(0) > 0)
                            monsters.Add(questElement.targetMob1.id);
                    }

                    if (questElement.targetMob2 != null)
                    {
                        if (questElement.targetMob2.num - questInfoPanel.GetTargetInfo(1) > 0)
                            monsters.Add(questElement.targetMob2.id);
                    }

                    if (questElement.targetMob3 != null)
                    {
                        if (questElement.targetMob3.num - questInfoPanel.GetTargetInfo(2) > 0)
                            monsters.Add(questElement.targetMob3.id);
                    }

                    //デフォモンスター
                    bool noPendingMob = monsters.Count == 0;
                    // noPendingMob is captured before these adds, so adding the first slot here
                    // does not stop the second and third from also being added.
                    if (noPendingMob && questElement.targetMob1 != null && questElement.targetMob1.num > 0)
                        monsters.Add(questElement.targetMob1.id);

                    // When no slot is pending, any slot with num > 0 is added, so the set never ends
                    // up empty while such a slot exists.
                    if (noPendingMob && questElement.targetMob2 != null && questElement.targetMob2.num > 0)
                        monsters.Add(questElement.targetMob2.id);

                    if (noPendingMob && questElement.targetMob3 != null && questElement.targetMob3.num > 0)
                        monsters.Add(questElement.targetMob3.id);

                }

                //ターゲットを更新
                foreach (var node in DeliverTargetNodes)
                {
                    // Reusing and clearing the node's own set means the same instance goes back to
                    // it. With AppendMonsterList false, it arrives empty.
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

        #region アクション実行制御
        /// <summary>実行処理完了フラグ</summary>
        public bool IsFinish { get; protected set; }

        /// <summary>次のノード</summary>
        [SerializeField]
        public IActionNode NextNode { get; set; }

        /// <summary>実行処理開始時のコールバック</summary>
        public virtual void OnStart()
		{
		    IsFinish = false;
        }

        /// <summary>実行処理終了時のコールバック</summary>
        public virtual void OnFinish()
		{
		}

        /// <summary>実行処理更新時のコールバック</summary>
        public virtual void OnUpdate()
        {
            // The whole refresh runs in this one update, and the node then reports itself
            // finished.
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
