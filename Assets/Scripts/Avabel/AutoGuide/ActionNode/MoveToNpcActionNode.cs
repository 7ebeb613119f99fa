/*
 * Moves the guided player to a spot just in front of an NPC, then hands that NPC on to follow-up
 * nodes. OnStart finds the NPC either by its number or by field, shop number and NPC type. It
 * caches the NPC so that later starts reuse it unless RefindWhenStart is set. SetTarget turns the
 * NPC into a field and position for the base move node, and OnFinish sends the same NPC, which may
 * be null, to every deliver node.
 */
using Torrelix.AutoGuide.ActionNode;
using UnityEngine;

namespace Avabel.AutoGuide.ActionNode
{
    public class MoveToNPCActionNode : MoveBaseActionNode
    {
        /// <summary>필드 안에서 서칭 타겟</summary>
        public enum FindFieldType
        {
            Manual,
            Current,
            Home,
        }

        public enum FindNPCType
        {
            NPCNo
            , FieldShopType
        }

        /// <summary>
        /// Distance in world units between the NPC and the stop point, measured along the NPC's
        /// facing.
        /// </summary>
        private const float DISTANCE_TOWARD_NPC = 2f;

        public FindNPCType TargetFindType;
        /// <summary>
        /// Read only when TargetFindType is NPCNo.
        /// </summary>
        public int TargetNPCNo;

        /// <summary>
        /// Field type, shop number and NPC type are read only when TargetFindType is FieldShopType;
        /// TargetFieldNo is used only when the field type is Manual.
        /// </summary>
        public FindFieldType TargetFieldType;
        public int TargetFieldNo;

        public int TargetShopNo;
        public NPCType TargetNPCType;

        /// <summary>
        /// 출발직전에 다시 타겟을 찾을지 여부
        /// </summary>
        public bool RefindWhenStart;

        public IDeliverablesAction<NPCElement>[] DeliverTargetNodes = null;

        private NPCElement TargetNpc;

        public override void OnStart()
        {
            base.OnStart();

            if (TargetNpc == null || RefindWhenStart)
            {
                if (TargetFindType == FindNPCType.NPCNo)
                {
                    TargetNpc = GlobalResources.GLOBAL_RESOURCES.npcData.find(TargetNPCNo);
                }
                else if (TargetFindType == FindNPCType.FieldShopType)
                {
                    int fieldNo = 0;
                    switch (TargetFieldType)
                    {
                        case FindFieldType.Current:
                            fieldNo = SceneManager.currentField.field_no;
                            break;
                        case FindFieldType.Home:
                            fieldNo = NetManager.inst.homeFieldNo;
                            break;
                        default:
                            fieldNo = TargetFieldNo;
                            break;
                    }

                    TargetNpc = GlobalResources.GLOBAL_RESOURCES.npcData.findByFieldAndNpcType(fieldNo, TargetShopNo, TargetNPCType);
                }
            }

            SetTarget(TargetNpc);
        }

        public void SetTarget(NPCElement target)
        {
            TargetNpc = target;

            if (TargetNpc != null)
            {
                // directionY is read as degrees and converted to radians, and the sin/cos pair
                // gives a unit XZ vector for that yaw. For example, directionY 90 gives (1, 0, 0),
                // so the stop point is 2 units along +X from the NPC.
                var degree = TargetNpc.directionY / 180f * Mathf.PI;
                var forward = new Vector3(Mathf.Sin(degree), 0f, Mathf.Cos(degree)) * DISTANCE_TOWARD_NPC;
                SetTargetPosition(TargetNpc.fieldNo, TargetNpc.position + forward);
            }
            else
            {
                // With no NPC found, only the current field number is passed, so the target stays
                // in the field the player is in.
                SetTargetPosition(SceneManager.currentField.field_no);
            }
        }

        public override void OnFinish()
        {
            base.OnFinish();

            if (DeliverTargetNodes == null)
            {
                return;
            }

            foreach (var deliverNode in DeliverTargetNodes)
            {
                deliverNode.SendParameter(TargetNpc);
            }
        }
    }
}
