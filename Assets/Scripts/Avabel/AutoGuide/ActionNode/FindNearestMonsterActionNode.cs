/*
 * Condition node that succeeds when a living monster that is not a player summon is found. The
 * search runs inside the condition callback handed to the base class and stores the nearest match
 * on the node. OnFinish then passes that controller to every node in DeliverTargetNodes. An
 * optional set of monster numbers, received through SendParameter, limits which monsters qualify.
 */
using Torrelix.AutoGuide;
using System.Collections.Generic;
using UnityEngine;

namespace Avabel.AutoGuide.ActionNode
{
    public class FindNearestMonsterActionNode : ConditionBaseActionNode, IDeliverablesAction<HashSet<int>>
    {
        private HashSet<int> registeredMonsterNoList;
        private FieldPlayerController targetEnemyController;

        public IDeliverablesAction<FieldPlayerController>[] DeliverTargetNodes;

        public FindNearestMonsterActionNode() : base(findEnemyCondition) { }

        /// <summary>
        /// Monster List, 가장 가까운 몬스터 컨트롤러 반환. 
        /// </summary>
        public static FieldPlayerController Get(HashSet<int> monsterNoList = null)
        {
            FieldPlayerController returnValue = null;
            // Starting at float.MaxValue lets the first qualifying monster always win; if none
            // qualifies, null is returned.
            float nearestDistance = float.MaxValue;

            for (int i = 0; i < SceneManager.mobManager.GetMobCount(); i++)
            {
                var controller = SceneManager.mobManager.GetMobCtrl(i);
                // A null set turns the number filter off, while an empty set rejects every
                // monster.
                if (controller.IsDead || controller.IsPlayerSummon || (!ReferenceEquals(monsterNoList, null) && !monsterNoList.Contains(controller.monster.monster_no)))
                {
                    continue;
                }

                // Distance is measured from the auto-guide owner; the strict comparison below
                // keeps the lower index on ties.
                var distance = controller.transform.position - AutoGuideStatus.Current.Owner.transform.position;
                if (nearestDistance > distance.magnitude)
                {
                    nearestDistance = distance.magnitude;
                    returnValue = controller;
                }
            }

            return returnValue;
        }

        private static bool findEnemyCondition(IActionNode sender)
        {
            FindNearestMonsterActionNode node = (FindNearestMonsterActionNode)sender;
            // The result is cached on the node so OnFinish delivers the same target the check
            // found.
            node.targetEnemyController = FindNearestMonsterActionNode.Get(node.registeredMonsterNoList);
            return node.targetEnemyController != null;
        }

        public void SetMonsterList(HashSet<int> list)
        {
            this.registeredMonsterNoList = list;
        }

        public HashSet<int> GetMonsterList()
        {
            return this.registeredMonsterNoList;
        }

        /// <summary>
        /// 전달하고자하는 대상이 되는 Action Node 리스트에 자기 자신을 전달.
        /// </summary>
        public override void OnFinish()
        {
            // Nothing is sent when the last check found no monster.
            if (targetEnemyController != null)
            {
                if (DeliverTargetNodes != null)
                {
                    if (DeliverTargetNodes.Length > 0)
                    {
                        var nodes = DeliverTargetNodes;
                        for (int i = 0; i < nodes.Length; i++)
                        {
                            var node = nodes[i];
                            node.SendParameter(targetEnemyController);
                        }
                    }
                }
            }
        }

        public void SendParameter(HashSet<int> list)
        {
            SetMonsterList(list);
        }

        public HashSet<int> GetParameter()
        {
            return GetMonsterList();
        }
    }
}
