/*
 * Tracks one running chain of action nodes for an AutoGuideController. CallOnStart and
 * CallOnUpdate hand the current node to AutoGuideUtils by reference, so it can be replaced by
 * whatever node comes next; a null result ends the chain. While node code runs through this
 * status, the static Current points at it and is restored afterwards.
 */
using Avabel.AutoGuide;
using Avabel.AutoGuide.ActionNode;
using Torrelix.AutoGuide.ActionNode;
using UnityEngine;

namespace Torrelix.AutoGuide {
    public class AutoGuideStatus {
        /// <summary>
        /// Saved and restored around each call rather than cleared. A status started from inside
        /// another status's update therefore leaves the outer one current when it returns.
        /// </summary>
        public static AutoGuideStatus Current { get; private set; }
        public AutoGuideController Controller { get; private set; }
        public PlayerController Owner { get { return Controller.Owner; } }
        public IActionNode FirstActionNode { get; private set; }
        public IActionNode CurrentActionNode { get; private set; }
        public bool IsRunning { get { return CurrentActionNode != null; } }
        public bool HasSimulateInput {
            get {
                return CurrentActionNode is IMoveableAction
                    || CurrentActionNode is ISkillUsableAction;
            }
        }
        /// <summary>
        /// Current points at this status during the node's getter, the same as during start and
        /// update calls.
        /// </summary>
        public Vector3 SimulateInputDirection {
            get {
                if (CurrentActionNode is IMoveableAction) {
                    var oldStatus = Current;
                    Current = this;
                    Vector3 result = (CurrentActionNode as IMoveableAction).SimulateInputDirection;
                    Current = oldStatus;
                    return result;
                }
                return Vector3.zero;
            }
        }
        public SkillInstance SimulateInputSkill {
            get {
                if (CurrentActionNode is ISkillUsableAction) {
                    var oldStatus = Current;
                    Current = this;
                    SkillInstance result = (CurrentActionNode as ISkillUsableAction).SimulateInputSkill;
                    Current = oldStatus;
                    return result;
                }
                return null;
            }
        }
        public FieldPlayerController SimulateInputSkillTarget {
            get {
                if (CurrentActionNode is ISkillUsableAction) {
                    var oldStatus = Current;
                    Current = this;
                    FieldPlayerController result = (CurrentActionNode as ISkillUsableAction).SimulateInputSkillTarget;
                    Current = oldStatus;
                    return result;
                }
                return null;
            }
        }

        public AutoGuideStatus(AutoGuideController controller, IActionNode actionNode) {
            Controller = controller;
            FirstActionNode = actionNode;
            CurrentActionNode = actionNode;
        }

        public void CallOnStart() {
            var oldStatus = Current;
            Current = this;
            var node = CurrentActionNode;
            // The utility may swap node for another node or for null; writing it back is what
            // advances or ends the chain.
            AutoGuideUtils.StartNode(ref node);
            CurrentActionNode = node;
            Current = oldStatus;
        }
        public void CallOnUpdate() {
            var oldStatus = Current;
            Current = this;
            var node = CurrentActionNode;
            AutoGuideUtils.UpdateNode(ref node);
            CurrentActionNode = node;
            Current = oldStatus;
        }
        /// <summary>
        /// Clearing CurrentActionNode makes IsRunning false, and the null check makes a second call
        /// do nothing.
        /// </summary>
        public void StopNode() {
            if (CurrentActionNode != null) {
                AutoGuideUtils.DestroyNode(CurrentActionNode, true);
                CurrentActionNode = null;
            }
        }

    }
}
