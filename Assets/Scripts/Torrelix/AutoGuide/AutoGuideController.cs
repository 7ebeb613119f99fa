/*
 * Runs an automated-play graph for the player on the same GameObject. StartNode replaces any
 * running graph with a main AutoGuideStatus, and StartSubNode adds parallel ones to the same list.
 * Each frame, Update refreshes shared global parameters and advances every status in list order.
 * It then drops finished sub statuses, or stops everything once the main one finishes. The
 * Simulate properties let input code read the movement or skill that the first matching status
 * wants.
 */
using Avabel.AutoGuide;
using Avabel.AutoGuide.ActionNode;
using System.Collections.Generic;
using Torrelix.AutoGuide.ActionNode;
using UnityEngine;

namespace Torrelix.AutoGuide {
    public class AutoGuideController : MonoBehaviour {
        public PlayerController Owner { get; private set; }
        public AutoGuideStatus MainNode { get; private set; }
        public bool IsRunning { get { return MainNode != null && MainNode.IsRunning; } }
        public bool HasSimulateInput {
            get {
                foreach (var node in actionNodeList) {
                    if (node.HasSimulateInput) {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Takes the first status in list order whose current node moves. The main status sits at
        /// index 0, so it wins over sub statuses when both move.
        /// </summary>
        public Vector3 SimulateInputDirection {
            get {
                foreach (var node in actionNodeList) {
                    if (node.CurrentActionNode is IMoveableAction) {
                        return node.SimulateInputDirection;
                    }
                }
                return Vector3.zero;
            }
        }
        public SkillInstance SimulateInputSkill {
            get {
                foreach (var node in actionNodeList) {
                    if (node.CurrentActionNode is ISkillUsableAction) {
                        return node.SimulateInputSkill;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Uses the same search as SimulateInputSkill, so skill and target come from the same
        /// status as long as the list does not change between the two reads.
        /// </summary>
        public FieldPlayerController SimulateInputSkillTarget {
            get {
                foreach (var node in actionNodeList) {
                    if (node.CurrentActionNode is ISkillUsableAction) {
                        return node.SimulateInputSkillTarget;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// After StartNode the main status is at index 0, followed by sub statuses in start order.
        /// ResetActionNode empties the list.
        /// </summary>
        List<AutoGuideStatus> actionNodeList = new List<AutoGuideStatus>();
        public virtual void StopNode() {
            ResetActionNode();
        }
        /// <summary>
        /// Shows the message to the player through the gain-item window, then stops every status.
        /// </summary>
        public virtual void StopNodeOnError(string errorMessage) {
            GainItemWindow.ShowGainItemWindow(errorMessage, false);
            StopNode();
        }
        /// <summary>
        /// Percentages are truncated, not rounded: hp 37 of 150 gives 0.2466 * 100 = 24.66, stored
        /// as 24. A zero maximum stores 0 instead of dividing by zero, and having no current field
        /// stores -1 as the map.
        /// </summary>
        void RefreshGlobalParameters() {
            PlayerStatus status = Owner.playerStatus;
            GlobalParameter.Set(ParameterType.Hp, status.maxHp == 0 ? 0 : (int)((1.0f * status.hp / status.maxHp) * 100));
            GlobalParameter.Set(ParameterType.Sp, status.maxSp == 0 ? 0 : (int)((1.0f * status.sp / status.maxSp) * 100));
            GlobalParameter.Set(ParameterType.CurrentMap, SceneManager.currentField == null ? (-1) : SceneManager.currentField.field_no);
        }
        /// <summary>
        /// Stops an already running graph first so its nodes are destroyed. Globals are refreshed
        /// before the new node starts, so it sees current hp, sp and map. The main status is listed
        /// before CallOnStart, so property reads made during start already find it.
        /// </summary>
        public virtual void StartNode(IActionNode actionNode) {
            if (IsRunning) {
                ResetActionNode();
            }
            RefreshGlobalParameters();
            MainNode = new AutoGuideStatus(this, actionNode);
            actionNodeList.Clear();
            actionNodeList.Add(MainNode);
            MainNode.CallOnStart();
        }
        /// <summary>
        /// Resets nothing: the new status is appended and started at once. If this is called during
        /// CallOnUpdate, the new status is also updated later in that same pass.
        /// </summary>
        public AutoGuideStatus StartSubNode(IActionNode actionNode) {
            RefreshGlobalParameters();
            var node = new AutoGuideStatus(this, actionNode);
            actionNodeList.Add(node);
            node.CallOnStart();
            return node;
        }
        /// <summary>
        /// Stops each status, which destroys its current node, before clearing the list. Nulling
        /// MainNode makes IsRunning false.
        /// </summary>
        protected void ResetActionNode() {
            if (actionNodeList.Count > 0) {
                foreach (var actionNode in actionNodeList) {
                    actionNode.StopNode();
                }
                MainNode = null;
                actionNodeList.Clear();
            }
        }
        protected virtual void CallOnUpdate() {
            RefreshGlobalParameters();
            // An index loop re-reads Count on each pass, so statuses started by a node during this
            // loop get updated in the same frame instead of breaking enumeration as a foreach
            // would.
            int idx = 0;
            AutoGuideStatus node;
            while (idx < actionNodeList.Count) {
                node = actionNodeList[idx];
                node.CallOnUpdate();
                idx++;
            }
        }
        /// <summary>
        /// Fills Owner from this GameObject only if nothing set it yet. RefreshGlobalParameters
        /// dereferences Owner, so StartNode must not run before this.
        /// </summary>
        protected void Start() {
            if (Owner == null)
                Owner = GetComponent<PlayerController>();
        }
        protected void Update() {
            if (!IsRunning) {
                return;
            }
            CallOnUpdate();
            int i = 0;
            AutoGuideStatus currentNode;
            // Stepping i back after RemoveAt keeps the next status from being skipped. A finished
            // main status stops all sub statuses too and ends this frame's pass.
            while (i < actionNodeList.Count) {
                currentNode = actionNodeList[i];
                if (!currentNode.IsRunning) {
                    if (currentNode == MainNode) {
                        StopNode();
                        return;
                    }
                    actionNodeList.RemoveAt(i);
                    i--;
                }
                i++;
            }
        }
    }
}
