/*
 * Helper routines for the auto guide that set up NavMesh obstacles for players and portals and
 * step through linked action-node chains. UpdateNode is the per-frame driver: it moves a node
 * reference held by the caller along NextNode links. It starts each new node, then finishes and
 * finalises each completed one through DestroyNode. DestroyNode can also walk a whole chain to
 * finalise it. A list of mesh names, read once from global constant data, decides which players
 * get no obstacle.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using Avabel.AutoGuide.ActionNode;

namespace Avabel.AutoGuide
{
    public static class AutoGuideUtils
    {
        /// <summary>
        /// Null when the constant is missing.
        /// </summary>
        static string[] CONST_IGNORE_NAVMESH_MONSTER_MESH_NAME;
        static bool IsLoadedConst = false;

        static void LoadConsts()
        {
            ConstElement ignoreNavMeshMonsterName = GlobalResources.GLOBAL_RESOURCES.constData.Find("IGNORE_NAVMESH_MONSTER_MESH_NAME");

            CONST_IGNORE_NAVMESH_MONSTER_MESH_NAME = (ignoreNavMeshMonsterName != null) ?
                ignoreNavMeshMonsterName.value[0].Split(',') : null;

            // The flag is set even when the constant is missing, so the lookup runs only once and
            // is not retried.
            IsLoadedConst = true;
        }

        static bool IsIgnoreNavMesh(string meshName)
        {
            if (IsLoadedConst == false)
                LoadConsts();

            if (CONST_IGNORE_NAVMESH_MONSTER_MESH_NAME == null)
                return false;

            for (int i = 0; i < CONST_IGNORE_NAVMESH_MONSTER_MESH_NAME.Length; i++)
            {
                // Exact string match without trimming, so an entry written as "a, b" yields " b"
                // and will not match "b".
                if (CONST_IGNORE_NAVMESH_MONSTER_MESH_NAME[i] == meshName)
                    return true;
            }

            return false;
        }

        public static NavMeshObstacle SetPlayerObstacle(FieldPlayerController fieldPlayerController)
        {
            // Players whose mesh name is in the ignore list get no obstacle and the caller
            // receives null.
            if (IsIgnoreNavMesh(fieldPlayerController.monster.msh_name))
                return null;

            GameObject gameObj = fieldPlayerController.gameObject;
            NavMeshObstacle navMeshObstacle = gameObj.GetComponent<NavMeshObstacle>();

            if (navMeshObstacle == null)
            {
                navMeshObstacle = gameObj.AddComponent<NavMeshObstacle>();
            }

            Bounds bounds = fieldPlayerController.CalculateHitBounds();

            // The hit bounds are enlarged by 20 percent, so bounds of 1 x 2 x 1 give a box of 1.2
            // x 2.4 x 1.2.
            navMeshObstacle.size = bounds.size * 1.2f;
            navMeshObstacle.shape = NavMeshObstacleShape.Box;
            navMeshObstacle.center = bounds.center;
            navMeshObstacle.carving = true;
            // With carving on, the obstacle re-carves the NavMesh only after it moves more than
            // 0.5 units.
            navMeshObstacle.carvingMoveThreshold = 0.5f;

            return navMeshObstacle;
        }

        public static NavMeshObstacle SetPortalObstacle(PortalController portalController)
        {
            GameObject gameObj = portalController.gameObject;
            NavMeshObstacle navMeshObstacle = gameObj.GetComponent<NavMeshObstacle>();

            if (navMeshObstacle == null)
            {
                navMeshObstacle = gameObj.AddComponent<NavMeshObstacle>();
            }

            // A capsule at the portal origin with the portal's collision distance as radius;
            // enabling it is left to the caller.
            navMeshObstacle.shape = NavMeshObstacleShape.Capsule;
            navMeshObstacle.center = Vector3.zero;
            navMeshObstacle.radius = portalController.collidedDist;
            navMeshObstacle.carving = true;

            return navMeshObstacle;
        }

        /// <summary>
        /// Calls OnFinally on the node. When recursive, it does the same for every node along the
        /// chain.
        /// </summary>
        public static void DestroyNode(IActionNode node, bool recursively = true)
        {
            List<IActionNode> checkedNodeList = null;
            IActionNode currentNode = node;

            while (currentNode != null)
            {
                if (checkedNodeList == null)
                    checkedNodeList = new List<IActionNode>();
                else
                {
                    // Any node already visited ends the walk, so a looping chain cannot spin
                    // forever.
                    if (checkedNodeList.Contains(currentNode))
                        return;
                }

                checkedNodeList.Add(currentNode);

                currentNode.OnFinally();

                if (recursively == false)
                    break;

                // Condition nodes are followed only through TrueNode.
                if (currentNode is ConditionBaseActionNode)
                    currentNode = (currentNode as ConditionBaseActionNode).TrueNode;
                else
                    currentNode = currentNode.NextNode;
            }
        }

        /// <summary>
        /// The ref parameter is not reassigned here.
        /// </summary>
        public static void StartNode(ref IActionNode currentActionNode)
        {
            currentActionNode.OnStart();
        }

        public static void UpdateNode(ref IActionNode currentActionNode)
        {
            // Through ref, the caller's current node is replaced by wherever the chain stops this
            // frame.
            IThreadedAction threadedActionNode = currentActionNode as IThreadedAction;

            if (threadedActionNode != null && threadedActionNode.IsThreaded
                && currentActionNode.IsFinish == false)
            {
                // An unfinished threaded node hands control to its threaded node, which is started
                // before the loop below runs.
                currentActionNode = threadedActionNode.ThreadedNode;

                if (currentActionNode != null)
                    StartNode(ref currentActionNode);
            }

            // Several nodes that finish at once are advanced through in one call. The cap of 100
            // ends a cycle of nodes that finish instantly.
            for (int count = 0; count < 100; count++)
            {
                if (currentActionNode == null)
                    break;

                if (currentActionNode.IsFinish == false)
                {
                    currentActionNode.OnUpdate();
                    break;
                }

                currentActionNode.OnFinish();
                // Each completed node gets OnFinish and then its own OnFinally before the
                // reference moves on to NextNode.
                DestroyNode(currentActionNode, false);

                currentActionNode = currentActionNode.NextNode;

                if (currentActionNode != null)
                    StartNode(ref currentActionNode);
            }
        }
    }
}
