/*
 * Sends the player to where a portal leads: OnStart looks the portal up by id, and SetTarget
 * passes its destination field and position to the base move node.
 */
using Torrelix.AutoGuide.ActionNode;
using UnityEngine;

namespace Avabel.AutoGuide.ActionNode
{
    public class MoveToPortalActionNode : MoveBaseActionNode
    {
        public int TargetPortalId;

        public override void OnStart()
        {
            base.OnStart();

            FieldPortalElement target = GlobalResources.GLOBAL_RESOURCES.fieldPortalData.FindFromPortalId(TargetPortalId);

            SetTarget(target);
        }

        public void SetTarget(FieldPortalElement target)
        {
            var target_position = target.to_position;

            // A negative spawn number keeps the portal's own to_position; a spawn number of 0 or
            // more uses that entrance of the destination field instead.
            if (0 <= target.to_spwan_no)
            {
                var entrance = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(target.to_field_no, (byte)target.to_spwan_no);
                target_position = new Vector3(entrance.position_x, entrance.position_y, entrance.position_z);
            }

            SetTargetPosition(target.to_field_no, target_position);
        }
    }
}
