/*
 * Runs a node chain built from a preset, either as the controller's main chain or as a sub-node.
 * As the main chain, the preset's last node is linked to this node's NextNode and this node
 * finishes at once. As a sub-node, the chain starts through StartSubNode. This node then finishes
 * at once, or, with WaitUntilFinish, once the returned status stops running.
 */
using Torrelix.AutoGuide;
using UnityEngine;

namespace Avabel.AutoGuide.ActionNode
{
    public class PresetActionNode : IActionNode
    {
        public bool IsFinish { get; private set; }

        [SerializeField]
        public IActionNode NextNode { get; set; }

        public bool ReuseNode;
        public bool StartAsMain;
        public bool WaitUntilFinish;
        public AutoGuideNodePresets.PresetType Preset;

        private AutoGuideStatus targetNodeStatus;
        private IActionNode TargetActionNode;

        public virtual void OnStart()
        {
            IsFinish = false;

            if (StartAsMain)
            {
                // With ReuseNode set, the chain built the first time is kept across starts, along
                // with the link to NextNode made on that first build.
                if (ReuseNode == false || TargetActionNode == null)
                {
                    IActionNode lastNode = null;
                    TargetActionNode = AutoGuideNodePresets.GetPreset(Preset, ref lastNode);

                    if (NextNode != null)
                    {
                        lastNode.NextNode = NextNode;
                    }
                }

                AutoGuideStatus.Current.Controller.StartNode(TargetActionNode);

                IsFinish = true;

                return;
            }

            // On the sub-node path the preset's last node is discarded, so NextNode is not
            // appended to the chain.
            if (ReuseNode == false || TargetActionNode == null)
            {
                IActionNode omitted = null;
                TargetActionNode = AutoGuideNodePresets.GetPreset(Preset, ref omitted);
            }

            // OnUpdate polls this status and OnFinally clears it.
            targetNodeStatus = AutoGuideStatus.Current.Controller.StartSubNode(TargetActionNode);

            if (WaitUntilFinish == false)
            {
                IsFinish = true;
            }
        }

        public virtual void OnUpdate()
        {
            if (targetNodeStatus.IsRunning == false)
            {
                IsFinish = true;
            }
        }

        public virtual void OnFinish() { }

        public virtual void OnFinally()
        {
            targetNodeStatus = null;
        }
    }
}
