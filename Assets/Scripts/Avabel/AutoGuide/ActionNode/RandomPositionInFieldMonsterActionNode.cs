/*
 * Picks a grounded random point inside a field monster's respawn box and delivers it to follow-up
 * nodes. The monster arrives through SendParameter and must be set before OnUpdate runs. OnUpdate
 * retries on later updates until a point is found; only then does the node finish and OnFinish
 * send the point on.
 */
using UnityEngine;

namespace Avabel.AutoGuide.ActionNode
{
    public class RandomPositionInFieldMonsterActionNode : IDeliverablesAction<FieldMonster>
    {
        public bool IsFinish { get; private set; }

        [SerializeField]
        public IActionNode NextNode { get; set; }

        public FieldMonster TargetFieldMonster { get; private set; }

        public IDeliverablesAction<Vector3>[] DeliverTargetNodes = null;

        private Vector3? targetRandomPosition;

        public void SendParameter(FieldMonster parameter)
        {
            // A null parameter is ignored, so the monster delivered earlier stays the target.
            if (parameter == null)
            {
                return;
            }

            TargetFieldMonster = parameter;
        }

        public FieldMonster GetParameter()
        {
            return TargetFieldMonster;
        }

        public void OnStart()
        {
            IsFinish = false;
        }

        public void OnUpdate()
        {
            for (int i = 0; i < 100; ++i)
            {
                var range = TargetFieldMonster.respawn_end - TargetFieldMonster.respawn_begin;
                // X and Z are random within the box, but Y is always begin.y + range.y, which
                // equals respawn_end.y. For example, begin (0,0,0) and end (10,5,20) give x in
                // 0..10, y 5 and z in 0..20, before GetNearGroundPosition may move the point
                // through ref.
                var newPos = TargetFieldMonster.respawn_begin + new Vector3(Random.value * range.x, range.y, Random.value * range.z);
                if (CommonUtilBase.GetNearGroundPosition(ref newPos))
                {
                    targetRandomPosition = newPos;
                    IsFinish = true;

                    break;
                }
            }
        }

        public void OnFinish()
        {
            if (targetRandomPosition.HasValue == false)
            {
                return;
            }

            if (DeliverTargetNodes != null && DeliverTargetNodes.Length > 0)
            {
                var nodes = DeliverTargetNodes;
                for (int i = 0; i < nodes.Length; ++i)
                {
                    var deliverNode = nodes[i];
                    deliverNode.SendParameter(targetRandomPosition.Value);
                }
            }
        }

        public void OnFinally()
        {
        }
    }
}
