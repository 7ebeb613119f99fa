/*
 * Steers an auto-guided player toward a target field and position by producing a simulated input
 * direction each frame. SetTargetPosition records the goal and flags a refresh. OnUpdate then
 * periodically rebuilds a list of field hops and picks the next waypoint: a portal's obstacle
 * position while the hop's field differs from the current one, otherwise the stored position. It
 * builds a NavMesh corner path to that waypoint and derives SimulateInputDirection from the path's
 * second corner, or from a straight pass-through direction where box casts find a segment clear.
 * The obstacle of the portal being headed for is disabled while updating and re-enabled in
 * OnFinally.
 */
using Avabel.AutoGuide;
using Avabel.AutoGuide.ActionNode;
using Torrelix.AutoGuide;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Torrelix.AutoGuide.ActionNode
{
    public class MoveBaseActionNode : IActionNode, IMoveableAction, ISkillUsableAction, IThreadedAction
    {
        /// <summary>
        /// Reset in OnStart and set only through SetFinish: on an empty field path, on an invalid
        /// NavMesh path, or when the last hop's waypoint is within StopDistance.
        /// </summary>
        public virtual bool IsFinish { get; protected set; }

        [SerializeField]
        public IActionNode NextNode { get; set; }
        [SerializeField]
        public bool IsThreaded { get; set; }        
        [SerializeField]
        public IActionNode ThreadedNode { get; set; }

        /// <summary>
        /// Zeroed at the start of each OnUpdate. The update ends with zero, a pass-through
        /// direction, a flat offset no longer than 1 or StopDistance, or a normalized direction.
        /// </summary>
        public Vector3 SimulateInputDirection { get; private set; }
        public SkillInstance SimulateInputSkill 
        { 
            // Scans shortcut buttons in index order and stops at the first whose skill item has
            // trigger 9 while moveCancelTime is at least 1. That skill is returned only if it is
            // ready for input; otherwise the result is null and later buttons are not checked.
            get
            {
                var controller = AutoGuideStatus.Current.Owner;
                SkillInstance skillInst = null;
                for (var i = 0; i < controller.ShortcutButtonCount; ++i)
                {
                    var button = controller.GetShortcutButton(i);
                    if (button != null && button.SkillInst != null && button.SkillInst.skillitem.trigger == 9 && controller.moveCancelTime >= 1)
                    {
                        skillInst = button.SkillInst;
                        if (skillInst.IsReadyInput)
                            return skillInst;
                        return null;
                    }
                }

                return null;
            }
        }

        public FieldPlayerController SimulateInputSkillTarget
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Obstacle of the portal for hop 0. OnUpdate disables it each frame, and only OnFinally
        /// enables it again.
        /// </summary>
        private NavMeshObstacle targetPortalObstacle;
        /// <summary>
        /// Ordered hops: element 0 is the current one. After a successful refresh, the last element
        /// holds currentTargetFieldNo and currentTargetPosition.
        /// </summary>
        private List<GuidelineUtils.TargetFieldPosition> moveFieldPath = new List<GuidelineUtils.TargetFieldPosition>();

        protected int currentTargetFieldNo;
        protected Vector3? currentTargetPosition;
        private bool requiredRefreshFieldPath = false;
        /// <summary>
        /// Countdown that forces RefreshPath at least every 0.5 seconds, even when no new target
        /// was set.
        /// </summary>
        private float refreshFieldPathTime = 0.0f;
        private NavMeshPath currentNavPath = new NavMeshPath();
        /// <summary>
        /// Fixed at four slots, so GetCornersNonAlloc keeps at most four corners; slot 1 is the
        /// point the input steers toward.
        /// </summary>
        private Vector3[] currentPaths = new Vector3[4];
        private int currentPathCount;

        /// <summary>
        /// Set to 1 while no field is loaded, so steering waits about a second after a field
        /// appears.
        /// </summary>
        private float inputDelay = 0.0f;

        public float StopDistance = 1.0f;
        /// <summary>
        /// Throttles NavMesh recalculation to every 0.5 seconds. It is reset to 0 when the target
        /// changes or a hop is completed, so the next update recalculates at once.
        /// </summary>
        private float refindPathDelay = 0.0f;

        private bool isPassThrough = false;
        private Vector3 passThroughVector;
        private int passThroughCount = 0;

        public void SetTargetPosition(Vector3 position)
        {
            SetTargetPosition(SceneManager.currentField.field_no, position);
        }

        /// <summary>
        /// Only a real change of field or position flags a refresh, and two null positions count as
        /// equal. Calling it every frame with field 5 and (1,0,2) therefore leaves the hop list and
        /// throttles untouched after the first call.
        /// </summary>
        public void SetTargetPosition(int fieldNo, Vector3? position = null)
        {
            if (currentTargetFieldNo != fieldNo ||
                !((currentTargetPosition == null && position == null) ||
                  (currentTargetPosition != null && position != null && currentTargetPosition.Value == position.Value)))
            {
                currentTargetFieldNo = fieldNo;
                currentTargetPosition = position;
                requiredRefreshFieldPath = true;
                refindPathDelay = 0.0f;
            }
        }

        /// <summary>
        /// If the last hop already targets the same field, only its position is replaced, which
        /// avoids a new FindPath search; otherwise the whole hop list is rebuilt.
        /// </summary>
        private void RefreshPath()
        {
            if (moveFieldPath.Count > 0)
            {
                if (moveFieldPath[moveFieldPath.Count - 1].TargetFieldNo != currentTargetFieldNo)
                    FindFieldPath(currentTargetFieldNo, currentTargetPosition);
                else
                    moveFieldPath[moveFieldPath.Count - 1].TargetPosition = currentTargetPosition;

                requiredRefreshFieldPath = false;
            }
            else
            {
                FindFieldPath(currentTargetFieldNo, currentTargetPosition);
                requiredRefreshFieldPath = false;
            }
        }

        /// <summary>
        /// On the current field the list becomes just the goal. Across fields, FindPath fills the
        /// hops first and the goal is appended. A negative result stops the node, force-stops an
        /// AutoGuidePlayerController owner and returns without appending the goal.
        /// </summary>
        private void FindFieldPath(int fieldNo, Vector3? position)
        {
            moveFieldPath.Clear();

            var targetFieldPosition = new GuidelineUtils.TargetFieldPosition();
            targetPortalObstacle = null;

            if (SceneManager.currentField.field_no != fieldNo)
            {
                moveFieldPath.Clear();
                if (GuidelineUtils.FindPath(SceneManager.currentField.field_no, AutoGuideStatus.Current.Owner.transform.position, fieldNo, position, ref moveFieldPath) < 0.0f)
                {
                    AutoGuideStatus.Current.StopNode();
                    var controller = AutoGuideStatus.Current.Controller as AutoGuidePlayerController;
                    if (controller != null)
                    {
                        controller.StopNodeForced();
                    }
                    return;
                }
            }

            targetFieldPosition.TargetFieldNo = fieldNo;
            targetFieldPosition.TargetPosition = position;

            moveFieldPath.Add(targetFieldPosition);
        }

        /// <summary>
        /// Resets per-run state only; the target and hop list carry over between runs.
        /// </summary>
        public virtual void OnStart()
        {
            inputDelay = 0.0f;
            SimulateInputDirection = Vector3.zero;
            isPassThrough = false;
            passThroughCount = 0;

            IsFinish = false;
        }

        private void SetFinish()
        {
            moveFieldPath.Clear();
            SimulateInputDirection = Vector3.zero;
            IsFinish = true;
        }

        public virtual void OnUpdate()
        {
            if (SceneManager.currentField == null)
            {
                inputDelay = 1.0f;
                SimulateInputDirection = Vector3.zero;
                return;
            }

            // Caches the obstacle of the portal named by hop 0 so it can be disabled before any
            // NavMesh query.
            foreach (var p in SceneManager.portalManager.Portal)
            {
                if (moveFieldPath.Count > 0 && p.portal_id == moveFieldPath[0].TargetPortalId)
                {
                    targetPortalObstacle = p.navMeshObstacle;
                    break;
                }
            }

            if (targetPortalObstacle != null)
                targetPortalObstacle.enabled = false;

            isPassThrough = false;
            passThroughCount = 0;
            inputDelay -= Time.deltaTime;
            refreshFieldPathTime -= Time.deltaTime;
            refindPathDelay -= Time.deltaTime;
            SimulateInputDirection = Vector3.zero;

            var player = AutoGuideStatus.Current.Owner;
            var moveTargetPosition = player.transform.position;

            // The countdowns above still tick while input is delayed, so throttles expire during
            // the wait.
            if (inputDelay > 0.0f) return;

            if (requiredRefreshFieldPath || refreshFieldPathTime <= 0.0f)
            {
                RefreshPath();
                refreshFieldPathTime = 0.5f;
            }

            // Reached, for instance, when FindFieldPath failed to find a route across fields.
            if (moveFieldPath.Count == 0)
            {
                SetFinish();
                return;
            }

            Vector3 targetPosition = Vector3.zero;
            // On a different field than hop 0, the waypoint is the portal leading onward. An
            // unknown portal id raises an exception.
            if (SceneManager.currentField.field_no != moveFieldPath[0].TargetFieldNo)
            {
                if (targetPortalObstacle != null)
                {
                    targetPosition = targetPortalObstacle.transform.position;
                }
                else
                {
                    foreach (var p in SceneManager.portalManager.Portal)
                    {
                        if (p.portal_id == moveFieldPath[0].TargetPortalId)
                        {
                            targetPortalObstacle = p.navMeshObstacle;
                            targetPosition = p.navMeshObstacle.transform.position;
                            break;
                        }
                    }

                    if (targetPortalObstacle == null)
                        throw new Exception($"{player.nickname}(Use Skill)Cannot find {moveFieldPath[0].TargetFieldNo} portal point.");
                }
            }
            else if (moveFieldPath.Count > 1)
            {
                // With more hops ahead, aims at most 1.5 × genTentativeRadius from hop 0 toward
                // hop 1. Example: hop 0 at (0,0,0), hop 1 at (10,0,0) and radius 2 give (3,0,0);
                // hops closer than 3 apart give hop 1 itself.
                targetPosition = Vector3.MoveTowards(moveFieldPath[0].TargetPosition.Value, moveFieldPath[1].TargetPosition.Value, SceneManager.currentField.genTentativeRadius * 1.5f);
            }
            else
            {
                targetPosition = moveFieldPath[0].TargetPosition.Value;
            }

            // Both ends are snapped to the NavMesh within 3 units. When the throttle has not
            // expired or sampling fails, the corners from an earlier update are reused below.
            if (refindPathDelay <= 0 &&
                NavMesh.SamplePosition(moveTargetPosition, out NavMeshHit navHit, 3.0f, NavMesh.AllAreas)
                && NavMesh.SamplePosition(targetPosition, out NavMeshHit navTargetHit, 3.0f, NavMesh.AllAreas))
            {
                var isSuccess = NavMesh.CalculatePath(navHit.position, navTargetHit.position, NavMesh.AllAreas, currentNavPath);

                // By operator precedence, this accepts a complete path from a successful call, or
                // any partial path.
                if (isSuccess && currentNavPath.status == NavMeshPathStatus.PathComplete || currentNavPath.status == NavMeshPathStatus.PathPartial)
                {
                    currentPathCount = currentNavPath.GetCornersNonAlloc(currentPaths);

                    // A single corner is replaced by a straight segment from the player to the
                    // unsampled waypoint.
                    if (currentPathCount == 1)
                    {
                        currentPaths[0] = moveTargetPosition;
                        currentPaths[1] = targetPosition;
                        currentPathCount = 2;
                    }
                    else if (currentPathCount >= 2)
                    {
                        // The segment vector is not normalized, so the -0.7 threshold scales with
                        // length. A 2-unit first segment pointing straight behind the player gives
                        // -2 and skips to corner 1 instead of starting behind.
                        if (Vector3.Distance(navHit.position, currentPaths[0]) > 1.0f)
                        {
                            var vector = currentPaths[1] - currentPaths[0];
                            var dot = Vector3.Dot(vector, player.transform.rotation * Vector3.forward);

                            if (dot < -0.7f)
                                currentPaths[0] = currentNavPath.corners[1];
                            else
                                currentPaths[0] = navHit.position;
                        }
                        else
                        {
                            currentPaths[0] = navHit.position;
                        }

                        // If the end lies over 3 units from the sampled target, the last corner is
                        // dropped when the raw NavMesh corner before it is nearer the target than
                        // the stored one. Otherwise the last corner is snapped onto the target.
                        if (Vector3.Distance(navTargetHit.position, currentPaths[currentPathCount - 1]) > 3.0f)
                        {
                            if (Vector3.Distance(currentNavPath.corners[currentPathCount - 2], navTargetHit.position) < Vector3.Distance(currentPaths[currentPathCount - 2], navTargetHit.position))
                                currentPathCount--;
                            else
                                currentPaths[currentPathCount - 1] = navTargetHit.position;
                        }
                    }
                    else
                    {
                        throw new Exception($"{player.nickname}(Use Skill) NavMeshPath Count is under 2.");
                    }

                    if (player is FieldPlayerController fieldPlayerController)
                    {
                        var shapeProvider = GravityPointShapeProviderDatabase.GetShapeProvider(SceneManager.currentField.field_no);
                        var layerMask = LayerMask.GetMask(GameManager.defines.backLayer, GameManager.defines.obstacleLayer);
                        // The post-decrement makes j start at count - 2. With four corners it
                        // checks segments 2→3 and then 1→2; with two corners it checks none. The
                        // segment from corner 0 is never cast.
                        for (var j = currentPathCount - 1; j-- > 1 && passThroughCount < 2; passThroughCount++)
                        {
                            var c1 = currentPaths[j];
                            var c2 = currentPaths[j + 1];
                            var center = (c1 + c2) * 0.5f;
                            var dir = (c2 - c1).normalized;
                            var halfExtent = new Vector3(GameManager.defines.defaultNpcBodySize.width * 0.5f, GameManager.defines.defaultNpcBodySize.height * 0.5f, (c2 - c1).magnitude * 0.5f);
                            // The box uses the default NPC body width and height, spans the
                            // segment's length and is aimed along it; any hit ends the search.
                            if (shapeProvider.Collision.CheckBoxCast(center, halfExtent, Quaternion.LookRotation(dir), FixedPointVector3.forward, layerMask, 1.0f, out _, fieldPlayerController.gameObject))
                            {
                                break;
                            }
                            else
                            {
                                // A clear segment's direction becomes the input, and the method
                                // returns below before refindPathDelay is set, so the path is
                                // recalculated next update.
                                isPassThrough = true;
                                passThroughVector = dir;
                                if (c1 != player.transform.position)
                                {
                                    var distance = Vector3.Distance(c1, c2);
                                    if (distance > 3.0f)
                                    {
                                        // For segments longer than 3, walks earlier segments from
                                        // k = j - 1 down to 1. On each clear one, c2 is pulled to
                                        // the midpoint of c1→c2, keeping the outer c1. For
                                        // example, 8 units become 4. The shortened box must pass
                                        // both forward and reverse casts before it is written into
                                        // currentPaths[k + 1].
                                        for (int k = j; k-- > 1;)
                                        {
                                            var c1r = currentPaths[k];
                                            var c2r = currentPaths[k + 1];

                                            center = (c1r + c2r) * 0.5f;
                                            dir = (c2r - c1r).normalized;
                                            halfExtent = new Vector3(GameManager.defines.defaultNpcBodySize.width * 0.5f, GameManager.defines.defaultNpcBodySize.height * 0.5f, (c2r - c1r).magnitude * 0.5f);
                                            if (shapeProvider.Collision.CheckBoxCast(center, halfExtent, Quaternion.LookRotation(dir), FixedPointVector3.forward, layerMask, 1.0f, out _, fieldPlayerController.gameObject))
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                c2 = c1 + (c2 - c1).normalized * distance * 0.5f;
                                                center = (c1 + c2) * 0.5f;

                                                passThroughVector = (c2 - c1).normalized;
                                                halfExtent = new Vector3(GameManager.defines.defaultNpcBodySize.width * 0.5f, GameManager.defines.defaultNpcBodySize.height * 0.5f, (c2 - c1).magnitude * 0.5f);
                                                if (shapeProvider.Collision.CheckBoxCast(center, halfExtent, Quaternion.LookRotation(passThroughVector), FixedPointVector3.forward, layerMask, 1.0f, out _, fieldPlayerController.gameObject))
                                                {
                                                    break;
                                                }

                                                var reverseVector = (c1 - c2).normalized;
                                                halfExtent = new Vector3(GameManager.defines.defaultNpcBodySize.width * 0.5f, GameManager.defines.defaultNpcBodySize.height * 0.5f, (c2 - c1).magnitude * 0.5f);
                                                if (shapeProvider.Collision.CheckBoxCast(center, halfExtent, Quaternion.LookRotation(reverseVector), FixedPointVector3.forward, layerMask, 1.0f, out _, fieldPlayerController.gameObject))
                                                {
                                                    break;
                                                }
                                                distance = Vector3.Distance(c1, c2);
                                                currentPaths[k + 1] = c2;
                                            }
                                        }
                                    }
                                }

                                inputDelay = 0.0f;
                                SimulateInputDirection = passThroughVector;
                                return;
                            }
                        }

                        // Every checked segment was blocked, or there was none to check.
                        isPassThrough = false;
                    }
                    refindPathDelay = 0.5f;
                }
                else if (isSuccess && currentNavPath.status == NavMeshPathStatus.PathInvalid)
                {
                    refindPathDelay = 0.0f;
                    SimulateInputDirection = Vector3.zero;
                    SetFinish();
                    return;
                }
            }

            // Measured from the player's unsampled position to corner 1, flattened to the
            // horizontal plane.
            var direction = currentPaths[1] - moveTargetPosition;
            direction.y = 0.0f;

            SimulateInputDirection = direction;
            // Example: StopDistance 1 and offset (0.6,0,0.6), length about 0.85, completes the
            // hop. The final hop finishes the node; earlier hops are dropped and force a
            // recalculation.
            if (direction.magnitude <= StopDistance)
            {
                if (1 >= moveFieldPath.Count)
                {
                    SetFinish();
                }
                else
                {
                    moveFieldPath.RemoveAt(0);
                    refindPathDelay = 0.0f;
                }
            }
            else if (direction.magnitude > 1.0f)
            {
                // Only offsets longer than 1 are normalized; shorter ones keep their length,
                // giving a weaker input close to the waypoint.
                SimulateInputDirection = direction.normalized;
            }
        }

        public virtual void OnFinish()
        {
        }

        /// <summary>
        /// Because OnUpdate disables the obstacle every frame, this is where it is enabled again
        /// and released.
        /// </summary>
        public virtual void OnFinally()
        {
            if (targetPortalObstacle != null)
            {
                targetPortalObstacle.enabled = true;
                targetPortalObstacle = null;
            }
        }
    }
}
