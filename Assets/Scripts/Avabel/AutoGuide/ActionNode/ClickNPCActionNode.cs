/*
 * Taps a chosen NPC on behalf of the auto guide. OnStart clears IsFinish and makes a first
 * attempt, and OnUpdate repeats the attempt every frame. ExecTap does nothing while the guide
 * status, its owner or the NPC manager is absent, while the owner is attacking, or while the main
 * menu is hidden. When a matching controller is found and is force-displayed, the owner idles, the
 * NPC is tapped, and the node finishes by stopping the guide node. When no controller is found,
 * the guide's player controller is forced to stop.
 */
using Torrelix.AutoGuide;
using UnityEngine;

namespace Avabel.AutoGuide.ActionNode
{
    public class ClickNPCActionNode : IDeliverablesAction<NPCElement>
    {
        NPCElement TargetNpc;

        public ClickNPCActionNode()
        {
        }

        public bool IsFinish
        {
            get;
            private set;
        }

        [SerializeField]
        public IActionNode NextNode
        {
            get;
            set;
        }

        public void SendParameter(NPCElement parameter)
        {
            TargetNpc = parameter;
        }

        public NPCElement GetParameter()
        {
            return TargetNpc;
        }

        public void OnStart()
        {
            IsFinish = false;
            ExecTap();
        }

        private void ExecTap()
        {
            NPCController targetController = null;

            if(AutoGuideStatus.Current == null) { return; }

            if(AutoGuideStatus.Current.Owner == null) { return; }

            if(SceneManager.npcManager == null) { return; }

            if(AutoGuideStatus.Current.Owner.IsAttacking()) { return; }

            if(!UIManager.inst.MainMenuVisible) { return; }

            // Controllers are matched by npcNo. If TargetNpc is unset, no controller matches, so
            // the else branch below forces a stop.
            foreach(NPCController npcController in SceneManager.npcManager)
            {
                if(npcController.NpcElement == null) { continue; }

                if(TargetNpc == null) { continue; }

                if(npcController.NpcElement.npcNo != TargetNpc.npcNo) { continue; }

                targetController = npcController;
                break;
            }

            // If the matched NPC isn't rendering, another rendering NPC standing at the target's
            // position is used instead, such as a visible NPC placed on the same spot.
            if(targetController != null && targetController.isRendering == false)
            {
                foreach(NPCController npcController in SceneManager.npcManager)
                {
                    if(npcController == targetController) { continue; }

                    if(npcController.NpcElement == null) { continue; }

                    if(TargetNpc == null) { continue; }

                    if(npcController.isRendering == false) { continue; }

                    if(npcController.NpcElement.position != TargetNpc.position) { continue; }

                    targetController = npcController;
                    break;
                }
            }

            if(targetController != null)
            {
                // Returning here leaves IsFinish false, so the next OnUpdate tries the tap again.
                if( !targetController.IsForceDisp ){ return; }

                AutoGuideStatus.Current.Owner.DoIdling();
                targetController.ExecNPCTap();

                IsFinish = true;
                AutoGuideStatus.Current.StopNode();
            }else{
                var charController = AutoGuideStatus.Current.Controller as AutoGuidePlayerController;

                if( charController != null ){
                    charController.StopNodeForced();
                }
            }
        }

        public void OnUpdate()
        {
            ExecTap();
        }

        public void OnFinish()
        {
        }

        public void OnFinally()
        {
        }
    }
}
