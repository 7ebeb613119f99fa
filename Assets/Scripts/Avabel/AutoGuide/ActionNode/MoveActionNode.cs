/*
 * Move node that, on each update, points the base move at TargetFieldNo and TargetPosition. When
 * TargetFieldNo is unset, the current field is used instead.
 */
using Torrelix.AutoGuide.ActionNode;
using UnityEngine;

namespace Avabel.AutoGuide.ActionNode
{
    public class MoveActionNode : MoveBaseActionNode
    {
        public int? TargetFieldNo = null;
        public Vector3? TargetPosition = null;

        public MoveActionNode() : base() { }

        public override void OnUpdate()
        {
            if (TargetFieldNo != null || (object)SceneManager.currentField != null)
            {
                int targetFieldNo = TargetFieldNo ?? SceneManager.currentField.field_no;
                // SetTargetPosition is called only when the field or position differs from the
                // current target.
                if (currentTargetFieldNo != targetFieldNo || currentTargetPosition != TargetPosition)
                {
                    SetTargetPosition(targetFieldNo, TargetPosition);
                }
            }
            base.OnUpdate();
        }
    }
}
