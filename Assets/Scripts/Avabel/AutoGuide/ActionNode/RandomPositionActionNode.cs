/*
 * Picks a random reachable point around the guided player and delivers it to follow-up nodes.
 * IsFinish is always true, so all the work happens in OnFinish, and sampling runs only when
 * deliver targets are set.
 */
using Torrelix.AutoGuide;
using UnityEngine;
using UnityEngine.AI;

namespace Avabel.AutoGuide.ActionNode
{
    public class RandomPositionActionNode : IActionNode
    {
        public IDeliverablesAction<Vector3>[] DeliverTargetNodes = null;

        public bool IsFinish
        {
            get
            {
                return true;
            }
        }

        [SerializeField]
        public IActionNode NextNode { get; set; }

        /// <summary>
        /// Distance range from the player in world units; SetRange assigns both values with no
        /// ordering check.
        /// </summary>
        public float minRange = 10.0f;
        public float maxRange = 20.0f;

        public RandomPositionActionNode() { }

        public RandomPositionActionNode(float min, float max)
        {
            SetRange(min, max);
        }

        public void SetRange(float min, float max)
        {
            minRange = min;
            maxRange = max;
        }

        public void OnStart()
        {
        }

        public void OnUpdate()
        {
        }

        public void OnFinish()
        {
            Vector3? targetRandomPosition = null;

            if (DeliverTargetNodes != null)
            {
                // Tries up to 100 candidate points; if none lands near the NavMesh, nothing is
                // delivered.
                for (int i = 0; i < 100; i++)
                {
                    // Picks a random XZ direction, normalizes it and scales it to a length between
                    // minRange and maxRange. For example, with the defaults and Random.value 0.5
                    // the length is 10 + (20 - 10) * 0.5 = 15 units.
                    var dir = new Vector3(Random.value - 0.5f, 0, Random.value - 0.5f).normalized * (minRange + (maxRange - minRange) * Random.value);

                    var target = AutoGuideStatus.Current.Owner.transform.position + dir;

                    // Takes the nearest NavMesh point within 3 units of the candidate, searching
                    // all areas (mask -1).
                    if (NavMesh.SamplePosition(target, out var hit, 3f, -1))
                    {
                        targetRandomPosition = hit.position;
                        break;
                    }
                }

                if (targetRandomPosition.HasValue && DeliverTargetNodes.Length > 0)
                {
                    var nodes = DeliverTargetNodes;
                    for (int i = 0; i < nodes.Length; ++i)
                    {
                        var deliverNode = nodes[i];
                        deliverNode.SendParameter(targetRandomPosition.Value);
                    }
                }
            }
        }

        public void OnFinally()
        {
        }
    }
}
