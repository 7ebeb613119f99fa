/*
 * Drives the owner player to attack one target by producing simulated skill and direction input
 * each frame. While not attacking, OnUpdate picks a candidate skill, steers a nested
 * MoveBaseActionNode to a point near the target and disables the target's NavMeshObstacle. Once
 * getUsableSkill finds a damage cylinder inside the skill's distance window, it drops the mover,
 * emits the skill with a short delay and stays in the attack phase until no skill fits. Distance
 * and interval constants are static and loaded once from global const data. Callers set the
 * target, then call OnStart, OnUpdate each frame, and OnFinally to restore the obstacle and free
 * the mover.
 */
using Avabel.AutoGuide;
using Avabel.AutoGuide.ActionNode;
using UnityEngine;
using UnityEngine.AI;
using System;
using System.Globalization;

namespace Torrelix.AutoGuide.ActionNode
{
    public class AttackTargetActionNode : IDeliverablesAction<FieldPlayerController>, IActionNode, IMoveableAction, ISkillUsableAction
    {
        /// <summary>
        /// Only the parameterless constructor checks this flag, so instances built with a target
        /// keep the field initializers until some parameterless instance has loaded the constants.
        /// </summary>
        private static bool IsLoadedConst = false;
        /// <summary>
        /// Defaults to 0, which getUsableSkill turns into float.MinValue, so a melee skill with the
        /// defaults fires at any distance below the melee maximum.
        /// </summary>
        private static float CONST_MELEE_TYPE_MIN_DISTANCE;
        private static float CONST_MELEE_TYPE_MAX_DISTANCE = 1f;
        private static float CONST_RANGED_TYPE_MIN_DISTANCE = 2f;
        private static float CONST_RANGED_TYPE_MAX_DISTANCE = 6f;
        private static float CONST_CONSUME_SKILL_INTERVAL = 5f;

        private bool isAttacking = false;

        /// <summary>
        /// Multiplies the 30° orbit rotation in OnUpdate and flips sign whenever the orbit point is
        /// off the NavMesh.
        /// </summary>
        private float savedDirection = -1f; //ターゲットの左右を指すフラグ（1.0 : 右, -1.0：左）

        private FieldPlayerController targetEnemyController;
        private NavMeshObstacle targetEnemyObstacle;

        /// <summary>
        /// Set to 0.5 after a skill is emitted and drained by deltaTime × attackSpeed, so with
        /// attackSpeed 2 the pause lasts about 0.25 s.
        /// </summary>
        private float keyInputDelay;
        /// <summary>
        /// While this is non-null, the SimulateInput getters forward to it, so its movement input
        /// replaces this node's own values.
        /// </summary>
        private MoveBaseActionNode moveActionNode = null;

        /// <summary>
        /// Time.time of the last emitted non-default skill. It starts at 0, so the first
        /// consume-skill search opens once Time.time passes the interval.
        /// </summary>
        private float lastConsumeSkillTime;
        /// <summary>
        /// Shortcut skill picked when the interval elapses. It is reused while ready and cleared by
        /// OnStart, by a failed search and after it is used.
        /// </summary>
        private SkillInstance savedConsumeSkillInstance;

        public bool IsFinish { get; protected set; }

        [SerializeField]
        public IActionNode NextNode { get; set; }

        private Vector3 savedSimulateInputDirection = Vector3.zero;
        public Vector3 SimulateInputDirection
        {
            // Movement input wins while a mover exists; the saved value is only visible after the
            // mover is destroyed.
            get { return moveActionNode != null ? moveActionNode.SimulateInputDirection : savedSimulateInputDirection; }
            set { this.savedSimulateInputDirection = value; }
        }
        private SkillInstance savedSimulateInputSkill;
        public SkillInstance SimulateInputSkill
        {
            get { return moveActionNode != null ? moveActionNode.SimulateInputSkill : savedSimulateInputSkill; }
            private set { this.savedSimulateInputSkill = value; }
        }
        /// <summary>
        /// Every emitted skill aims at the current target controller.
        /// </summary>
        public FieldPlayerController SimulateInputSkillTarget { get { return this.targetEnemyController; } }

        // ***************************
        // Constracta
        // ***************************
        public AttackTargetActionNode()
        {
            //定数読込
            if (!IsLoadedConst)
            {
                LoadConsts();
            }
        }

        public AttackTargetActionNode(FieldPlayerController target)
        {
            SetTarget(target);
        }

        /// <summary>
        /// Each key is optional, and a missing key keeps the field's initializer. Only value[0] is
        /// read and parsed with the invariant culture, so "1.5" parses the same under any locale,
        /// while non-numeric text throws FormatException.
        /// </summary>
        private static void LoadConsts()
        {
            ConstElement element = GlobalResources.GLOBAL_RESOURCES.constData.Find("MELEE_TYPE_MIN_DISTANCE");
            if (element != null)
            {
                CONST_MELEE_TYPE_MIN_DISTANCE = float.Parse(element.value[0], CultureInfo.InvariantCulture);
            }

            ConstElement meleeMaxElement = GlobalResources.GLOBAL_RESOURCES.constData.Find("MELEE_TYPE_MAX_DISTANCE");
            if (meleeMaxElement != null)
            {
                CONST_MELEE_TYPE_MAX_DISTANCE = float.Parse(meleeMaxElement.value[0], CultureInfo.InvariantCulture);
            }

            ConstElement rangedMinElement = GlobalResources.GLOBAL_RESOURCES.constData.Find("RANGED_TYPE_MIN_DISTANCE");
            if (rangedMinElement != null)
            {
                CONST_RANGED_TYPE_MIN_DISTANCE = float.Parse(rangedMinElement.value[0], CultureInfo.InvariantCulture);
            }

            ConstElement rangedMaxElement = GlobalResources.GLOBAL_RESOURCES.constData.Find("RANGED_TYPE_MAX_DISTANCE");
            if (rangedMaxElement != null)
            {
                CONST_RANGED_TYPE_MAX_DISTANCE = float.Parse(rangedMaxElement.value[0], CultureInfo.InvariantCulture);
            }

            ConstElement intervalElement = GlobalResources.GLOBAL_RESOURCES.constData.Find("CONSUME_SKILL_INTERVAL");
            if (intervalElement != null)
            {
                CONST_CONSUME_SKILL_INTERVAL = float.Parse(intervalElement.value[0], CultureInfo.InvariantCulture);
            }
            // Reached only after all parses succeed, so a throw leaves the flag false and the next
            // parameterless construction retries.
            IsLoadedConst = true;
        }

        public void SendParameter(FieldPlayerController parameter)
        {
            // A null parameter is ignored, so the previous target stays in place.
            if (parameter == null)
            {
                return;
            }
            SetTarget(parameter);
        }

        public FieldPlayerController GetParameter()
        {
            return targetEnemyController;
        }

        public void SetTarget(FieldPlayerController target)
        {
            targetEnemyController = target;
            // Forces the next OnUpdate back through the movement phase for the new target.
            isAttacking = false;
        }

        /// <summary>
        /// Leaves the target, the mover, keyInputDelay and lastConsumeSkillTime untouched, so a
        /// restarted node keeps its cooldown state.
        /// </summary>
        public virtual void OnStart()
        {
            savedConsumeSkillInstance = null;
            SimulateInputDirection = Vector3.zero;
            IsFinish = false;
        }

        /// <summary>
        /// A finished node gets OnFinish and is destroyed in the same call. Otherwise it advances
        /// one tick.
        /// </summary>
        private void updateActionNode(IActionNode actionNode)
        {
            if (actionNode.IsFinish)
            {
                actionNode.OnFinish();
                AutoGuideUtils.DestroyNode(actionNode, true);
            }
            else
            {
                actionNode.OnUpdate();
            }
        }

        private bool IsUsableSkill(FieldPlayerController target)
        {
            SkillInstance skill;
            Vector3 direction;
            return getUsableSkill(target, out skill, out direction);
        }

        /// <summary>
        /// Measures the flat distance from the owner to each damage cylinder's surface and keeps
        /// the nearest cylinder that passes the window. With min 2 and max 6, a moving owner
        /// accepts 4 &lt; d &lt; 6 and a standing owner accepts 2 &lt; d &lt; 6. If nothing passes,
        /// the skill is null and the direction is zero because targetPosition stays at the owner.
        /// </summary>
        private bool getUsableSkill(FieldPlayerController target, out SkillInstance targetSkill, out Vector3 targetDirection)
        {
            PlayerController owner = AutoGuideStatus.Current.Owner;
            Cylinder[] cylinderList = target.damage_areaS;

            //ジャンプ中はスキルを使わない
            if (owner.isJumping)
            {
                targetSkill = null;
                targetDirection = Vector3.zero;
                return false;
            }

            var candidate = getCandidateSkill();
            float targetDistance = float.MaxValue;
            SkillInstance usableSkill = null;
            Vector3 targetPosition = owner.transform.position;

            if (candidate != null && candidate.IsReadyInput)
            {
                var skillRange = candidate.normalSkill.auto_skill_range;
                float minDistance = candidate.normalSkill.min_range;
                float maxDistance = candidate.normalSkill.max_range;

                // Zero for both means the skill sets no range. auto_skill_range 2 takes the ranged
                // constants; any other value takes the melee ones.
                if (minDistance == 0f && maxDistance == 0f)
                {
                    minDistance = skillRange == 2 ? CONST_RANGED_TYPE_MIN_DISTANCE : CONST_MELEE_TYPE_MIN_DISTANCE;
                    maxDistance = skillRange == 2 ? CONST_RANGED_TYPE_MAX_DISTANCE : CONST_MELEE_TYPE_MAX_DISTANCE;
                }
                if (minDistance <= 0f)
                {
                    // Makes the strict lower test never reject, including negative distances when
                    // the owner stands inside a cylinder radius.
                    minDistance = float.MinValue;
                }

                for (int i = 0; i < cylinderList.Length; i++)
                {
                    Cylinder cylinder = cylinderList[i];
                    Vector3 direction = cylinder.Center - owner.transform.position;
                    direction.y = 0f;
                    // Distance to the cylinder's edge rather than its center. For example, center
                    // 3.5 away with radius 1 gives 2.5.
                    float distance = direction.magnitude - cylinder.Radius;

                    // Ties and farther cylinders are skipped, so the nearest passing cylinder
                    // wins.
                    if (distance >= targetDistance)
                    {
                        continue;
                    }

                    // Applies while the owner is idle and the mover is still running. The skill
                    // only counts past the midpoint of the range, which lets movement continue
                    // toward the middle of the window.
                    if (!owner.isAnyAction() && moveActionNode != null && !moveActionNode.IsFinish)
                    {
                        //移動中は射程の中間より遠く、最大距離より近い時だけ
                        if ((minDistance + maxDistance) * 0.5f >= distance || distance >= maxDistance)
                        {
                            continue;
                        }
                        targetDistance = distance;
                        usableSkill = candidate;
                        targetPosition = cylinder.Center;
                        continue;
                    }

                    //スキルが届く位置にいないとき
                    if (minDistance >= distance || distance >= maxDistance)
                    {
                        continue;
                    }

                    // During another action the owner must already face the cylinder: within 5°
                    // for ranged skills and 30° otherwise.
                    if (owner.isAnyAction())
                    {
                        float angle = Quaternion.Angle(owner.transform.rotation, Quaternion.LookRotation(direction));
                        if (angle >= (skillRange == 2 ? 5f : 30f))
                        {
                            continue;
                        }
                    }

                    targetDistance = distance;
                    usableSkill = candidate;
                    targetPosition = cylinder.Center;
                }
            }

            targetSkill = usableSkill;
            targetDirection = targetPosition - owner.transform.position;
            targetDirection.y = 0f;
            return usableSkill != null;
        }

        /// <summary>
        /// Each slot is swapped with a random slot across the whole array; Random.Range with ints
        /// excludes the upper bound. A count of 0 yields an empty array.
        /// </summary>
        private void createShuffleIndex(int count, out int[] indexList)
        {
            indexList = new int[count];

            for (int i = 0; i < count; i++)
            {
                indexList[i] = i;
            }
            for (int i = 0; i < count; i++)
            {
                int rand = UnityEngine.Random.Range(0, count);
                int tmp = indexList[i];
                indexList[i] = indexList[rand];
                indexList[rand] = tmp;
            }
        }

        /// <summary>
        /// Priority order: the last skill during a derivation skill; null while busy; a ready
        /// shortcut skill once the interval elapses; the default attack when button 3 or any button
        /// is an Attack button; button 3's own skill if usable; otherwise null.
        /// </summary>
        private SkillInstance getCandidateSkill()
        {
            PlayerController owner = AutoGuideStatus.Current.Owner;

            SkillElement element = owner.UsingSkillElement();

            //派生スキル中は最後のスキルを使う
            if (element != null && element.derivation_type == 1)
            {
                return owner.LastSkillInstance;
            }

            if (owner.isAnyAction()) {
                return null;
            }

            //一定時間を過ぎたらスキルを使う
            if (Time.time - this.lastConsumeSkillTime > CONST_CONSUME_SKILL_INTERVAL)
            {
                if (this.savedConsumeSkillInstance != null && this.savedConsumeSkillInstance.IsReadyInput)
                {
                    return this.savedConsumeSkillInstance;
                }

                //スキルが設定されているボタンを探す
                int[] indexList;
                createShuffleIndex(owner.ShortcutButtonCount, out indexList);
                // Cleared before the search, so if no button qualifies, the next call searches
                // again instead of reusing a stale skill.
                this.savedConsumeSkillInstance = null;

                for (int i = 0; i < indexList.Length; i++)
                {
                    var button = owner.GetShortcutButton(indexList[i]);
                    if (button == null || button.SkillInst == null || !button.SkillInst.IsReadyInput)
                    {
                        continue;
                    }

                    // auto_skill_target 2 is excluded here and for button 3, and only Skill or
                    // SkillBoost buttons count.
                    if (button.SkillInst.normalSkill.auto_skill_target != 2 && !button.IsUnavailable && !button.NotUseButton && !button.CancelFlag
                        && (button.ShortCutKind == ShortcutKind.Skill || button.ShortCutKind == ShortcutKind.SkillBoost))
                    {
                        this.savedConsumeSkillInstance = button.SkillInst;
                        return this.savedConsumeSkillInstance;
                    }
                }
            }

            ShortCutTouchButtonController defaultAttackButton = owner.GetShortcutButton(3);

            if (defaultAttackButton.ShortCutKind == ShortcutKind.Attack)
            {
                return owner.DefaultAttackSkill;
            }

            for (int i = 0; i < owner.ShortcutButtonCount; i++)
            {
                var button = owner.GetShortcutButton(i);
                if (button != null && button.ShortCutKind == ShortcutKind.Attack)
                {
                    return owner.DefaultAttackSkill;
                }
            }

            if (!defaultAttackButton.CancelFlag && !defaultAttackButton.NotUseButton && !defaultAttackButton.IsUnavailable
                && defaultAttackButton.SkillInst != null && defaultAttackButton.SkillInst.IsReadyInput
                && defaultAttackButton.SkillInst.normalSkill != null && defaultAttackButton.SkillInst.normalSkill.auto_skill_target != 2)
            {
                return defaultAttackButton.SkillInst;
            }

            return null;
        }

        /// <summary>
        /// Tracks at most one obstacle: it re-enables the previous one, then disables the target's,
        /// so the target's obstacle no longer affects navigation toward it.
        /// </summary>
        private void setCurrentTargetObstacle()
        {
            removeCurrentTargetObstacle();

            targetEnemyObstacle = targetEnemyController.navMeshObstacle;
            if (targetEnemyObstacle != null)
            {
                targetEnemyObstacle.enabled = false;
            }
        }

        /// <summary>
        /// Clearing the field after re-enabling keeps a second call from touching the same obstacle
        /// again.
        /// </summary>
        private void removeCurrentTargetObstacle()
        {
            if (targetEnemyObstacle != null)
            {
                targetEnemyObstacle.enabled = true;
                targetEnemyObstacle = null;
            }
        }



        public virtual void OnUpdate()
        {
            PlayerController owner = AutoGuideStatus.Current.Owner;
            if (!owner)
            {
                return;
            }

            // Cleared every frame, so a skill is emitted for exactly one frame.
            SimulateInputSkill = null;
            if (keyInputDelay > 0f)
            {
                SimulateInputDirection = Vector3.zero;
                keyInputDelay -= Time.deltaTime * owner.attackSpeed;
                return;
            }

            // A dead or missing target ends the node with zero input.
            if (targetEnemyController == null || targetEnemyController.IsDead)
            {
                SimulateInputDirection = Vector3.zero;
                IsFinish = true;
                return;
            }

            SkillInstance skillInstance;
            Vector3 direction;

            if (!isAttacking)
            {
                Vector3 targetPosition = targetEnemyController.transform.position;
                // Only the first damage cylinder sizes the approach; getUsableSkill checks all of
                // them.
                float halfHeight = targetEnemyController.damage_areaS[0].HalfHeight;
                float radius = targetEnemyController.damage_areaS[0].Radius;

                SkillInstance candidate = getCandidateSkill();
                if (candidate == null)
                {
                    //使えるスキルがない時はターゲットの周りを回る
                    float length = CONST_RANGED_TYPE_MAX_DISTANCE + radius;
                    Vector3 offset = owner.transform.position - targetPosition;
                    offset.y = 0f;
                    targetPosition += Quaternion.AngleAxis(savedDirection * 30f, Vector3.up) * (offset.normalized * length);
                    NavMeshHit navMeshHit;
                    // The point is still used this frame; only the next frame's side changes when
                    // no NavMesh lies within 3 units.
                    if (!NavMesh.SamplePosition(targetPosition, out navMeshHit, 3f, -1))
                    {
                        savedDirection *= -1f;
                    }
                }
                else if (candidate.normalSkill.auto_skill_range == 2)
                {
                    Vector3 offset = owner.transform.position - targetPosition;
                    // Applies only when the vertical gap fits within both heights; otherwise the
                    // owner heads straight to the target position.
                    if (Mathf.Abs(offset.y) <= owner.hitHeight + halfHeight)
                    {
                        offset.y = 0f;
                        // With ranged 2 and 6 and radius 0.5, stopDistance is 4.5. When closer
                        // than that, targetPosition stays on the target itself.
                        float stopDistance = (CONST_RANGED_TYPE_MIN_DISTANCE + CONST_RANGED_TYPE_MAX_DISTANCE) * 0.5f + radius;
                        if (offset.magnitude >= stopDistance)
                        {
                            //遠い時は射程の中間まで近づく
                            targetPosition += Quaternion.AngleAxis(-10f, Vector3.up) * (offset.normalized * stopDistance);
                        }
                    }
                }

                // A running mover is retargeted each frame. A finished or absent one is restarted
                // after the obstacle reset.
                if (moveActionNode != null && !moveActionNode.IsFinish)
                {
                    moveActionNode.SetTargetPosition(targetPosition);
                    updateActionNode(moveActionNode);
                }
                else
                {
                    removeCurrentTargetObstacle();
                    setCurrentTargetObstacle();
                    if (moveActionNode == null)
                    {
                        moveActionNode = new MoveBaseActionNode();
                        moveActionNode.SetTargetPosition(targetPosition);
                    }
                    moveActionNode.OnStart();
                    moveActionNode.SetTargetPosition(targetPosition);
                    updateActionNode(moveActionNode);
                }

                // Out of range, the mover keeps running and no skill is sent.
                if (!IsUsableSkill(targetEnemyController))
                {
                    return;
                }

                // Once a skill fits, the mover is dropped so the SimulateInput getters return this
                // node's own values.
                if (moveActionNode != null)
                {
                    AutoGuideUtils.DestroyNode(moveActionNode, true);
                    moveActionNode = null;
                }
            }

            // While isAttacking is true, OnUpdate comes straight here and skips movement entirely.
            if (getUsableSkill(targetEnemyController, out skillInstance, out direction))
            {
                keyInputDelay = 0.5f;
                this.SimulateInputSkill = skillInstance;
                this.SimulateInputDirection = direction;

                // Only non-default skills restart the consume interval and clear its cache.
                if (skillInstance != owner.GetShortcutButton(3).SkillInst && skillInstance != owner.DefaultAttackSkill)
                {
                    lastConsumeSkillTime = Time.time;
                    savedConsumeSkillInstance = null;
                }
                isAttacking = true;
            }
            else
            {
                // With no skill in range, the next frame returns to the movement phase.
                isAttacking = false;
                SimulateInputDirection = Vector3.zero;
            }
        }

        /// <summary>
        /// All cleanup lives in OnFinally instead.
        /// </summary>
        public virtual void OnFinish(){}

        /// <summary>
        /// Restores the target's obstacle and destroys any remaining mover, so the node leaves no
        /// navigation changes behind.
        /// </summary>
        public virtual void OnFinally()
        {
            removeCurrentTargetObstacle();

            if (moveActionNode != null)
            {
                AutoGuideUtils.DestroyNode(moveActionNode, true);
                moveActionNode = null;
            }
        }
    }
}
