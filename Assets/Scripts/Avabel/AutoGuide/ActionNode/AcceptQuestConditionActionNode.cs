/*
 * Condition node that holds while the quest numbered TargetQuestId is accepted, as reported by the
 * quest progress manager.
 */
using UnityEngine;
using Avabel.AutoGuide.ActionNode;

namespace Avabel.AutoGuide.ActionNode
{
    /// <summary>
    /// クエストの受注を状態に持つActionNode
    /// </summary>
    public class AcceptQuestConditionActionNode : ConditionBaseActionNode
    {
        // 受注しているか調べるクエストID
        public int TargetQuestId;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AcceptQuestConditionActionNode() : base(checkCondition)
        {
        }

        /// <summary>
        /// クエストの受注を満たしたか調べる
        /// </summary>
        private static bool checkCondition(IActionNode sender)
        {
            // The static check gets TargetQuestId by casting the sender to this type.
            AcceptQuestConditionActionNode action = (AcceptQuestConditionActionNode)sender;

            return (SceneManager.questProgressManager.FindQuestAcceptInfo(action.TargetQuestId) != null);
        }
    }
}
