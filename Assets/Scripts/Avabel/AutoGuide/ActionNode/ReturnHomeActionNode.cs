/*
 * Brings the player back to the home field by one of three routes. If the player is already home,
 * it does nothing. If the home-return menu icon exists, it starts that menu action. Otherwise it
 * inserts a move node to entrance 0 of the home field after this node, and if that entrance is
 * missing the guide is stopped.
 */
using Torrelix.AutoGuide;
using UnityEngine;

namespace Avabel.AutoGuide.ActionNode
{
    public class ReturnHomeActionNode : IActionNode
    {
        public bool IsFinish { get; private set; }

        [SerializeField]
        public IActionNode NextNode { get; set; }

        public ReturnHomeActionNode() { }

        /// <summary>
        /// Shows the main UI again when the home-return action calls back; OnStart hides it right
        /// after starting that action.
        /// </summary>
        private static System.Action CALLBACK_AFTER_HIDE = () =>
        {
            UIManager.MainUIVisible = true;
        };

        public void OnStart()
        {
            // Already home: the node stays unfinished and OnUpdate ends it on its next check, as
            // the current field is already the home field.
            if (NetManager.inst.homeFieldNo == SceneManager.currentField.field_no)
            {
                return;
            }

            if (MenuIconExec.IsExistsIcon(MenuIconDatas.IconKind.HomeReturn))
            {
                MenuIconExec.ReturnHome(CALLBACK_AFTER_HIDE);
                UIManager.MainUIVisible = false;
                return;
            }

            var homeField = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(NetManager.inst.homeFieldNo, 0);

            if (homeField == null)
            {
                // A player-driven controller is force-stopped first, and then the guide status
                // stops its node in every case.
                var manual_controller = AutoGuideStatus.Current.Controller as AutoGuidePlayerController;
                if (manual_controller != null)
                {
                    manual_controller.StopNodeForced();
                }

                AutoGuideStatus.Current.StopNode();
                return;
            }

            var worldmove = new MoveActionNode();
            // Keeps the old next node, so the chain becomes this node, then the move, then the
            // original successor.
            var reserve_actnode = NextNode;
            worldmove.TargetFieldNo = homeField.field_no;
            worldmove.TargetPosition = new Vector3(homeField.position_x, homeField.position_y, homeField.position_z);
            worldmove.NextNode = reserve_actnode;
            NextNode = worldmove;

            IsFinish = true;
        }

        public void OnUpdate()
        {
            // With no current field, the check waits for a later update.
            if (SceneManager.currentField == null)
            {
                return;
            }

            // A game state flagged invalid also ends the wait.
            if (NetManager.inst.homeFieldNo == SceneManager.currentField.field_no || SceneManager.invalidGamePlay)
            {
                IsFinish = true;
            }
        }

        public void OnFinish()
        {
        }

        public void OnFinally()
        {
        }
    }
}
