/*
 * A branching node that calls its condition delegate once in OnStart, passing itself, and stores
 * the result. NextNode then gives TrueNode when the result was true and FalseNode otherwise.
 * IsFinish is always true, so the node finishes right after starting.
 */
using UnityEngine;

namespace Avabel.AutoGuide.ActionNode
{
    public class ConditionBaseActionNode : IActionNode
    {
        public delegate bool ConditionDelegate(IActionNode sender);

        protected ConditionDelegate currentCondition;

        bool conditionResult;

        public ConditionBaseActionNode(ConditionDelegate condition)
        {
            this.currentCondition = condition;
        }

        [SerializeField]
        public IActionNode TrueNode
        {
            get;
            set;
        }

        [SerializeField]
        public IActionNode FalseNode
        {
            get;
            set;
        }

        public bool IsFinish
        {
            get
            {
                return true;
            }
        }

        public IActionNode NextNode
        {
            get
            {
                // Reading NextNode before OnStart returns FalseNode, because the stored result
                // starts out false.
                if(conditionResult)
                {
                    return this.TrueNode;
                }
                return this.FalseNode;
            }
            set
            {
                // Assigning NextNode sets only TrueNode, so FalseNode has to be set through its
                // own property.
                this.TrueNode = value;
            }
        }

        public virtual void OnStart()
        {
            conditionResult = currentCondition(this);
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnFinish()
        {
        }

        public virtual void OnFinally()
        {
        }
    }
}
