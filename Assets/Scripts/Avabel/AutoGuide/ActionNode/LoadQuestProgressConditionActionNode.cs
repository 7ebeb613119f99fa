/*
 * Condition node that passes only while the quest progress manager's isCheckNow flag is true.
 */
using UnityEngine;

namespace Avabel.AutoGuide.ActionNode
{
    public class LoadQuestProgressConditionActionNode : ConditionBaseActionNode
    {
        public LoadQuestProgressConditionActionNode() : base(checkCondition) { }

        private static bool checkCondition(IActionNode sender)
        {
            return SceneManager.questProgressManager.isCheckNow;
        }
    }
}
