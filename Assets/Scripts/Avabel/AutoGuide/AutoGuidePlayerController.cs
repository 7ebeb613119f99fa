/*
 * Drives the player's automatic guide-and-quest and hunting modes on top of the base controller's
 * node runner. Begin picks a preset node chain for the mode and keeps it in savedFirstNode. It
 * then starts the chain and reports the mode to the server and the on-screen icon. While
 * savedFirstNode is set, each update restarts the chain once the main node stops running. StopNode
 * clears the saved chain, which ends that loop, and turns off the portal obstacles that StartNode
 * turned on.
 */
using Torrelix.AutoGuide;
using Avabel.AutoGuide.ActionNode;
using UnityEngine;

namespace Avabel.AutoGuide
{
    public class AutoGuidePlayerController : AutoGuideController
    {
        public enum AutoType
        {
            GuideAndQuest,
            Hunt,
        }

        /// <summary>
        /// Non-null while an automatic mode is active. CallOnUpdate and PauseAndRestart act only
        /// when it is set, and Begin reuses it while the mode stays the same.
        /// </summary>
        IActionNode savedFirstNode;

        public AutoGuidePlayerController()
            : base()
        {
        }

        /// <summary>
        /// Any value not listed falls through to the hunt preset.
        /// </summary>
        public static AutoGuideNodePresets.PresetType GetPresetFromAutoType(AutoType autoType)
        {
            switch (autoType)
            {
                case AutoType.GuideAndQuest:
                    return AutoGuideNodePresets.PresetType.AutoGuideAndQuest;
                case AutoType.Hunt:
                    return AutoGuideNodePresets.PresetType.AutoHunt;
            }

            return AutoGuideNodePresets.PresetType.AutoHunt;
        }

        public AutoType CurrentAutoType { get; private set; }

        /// <summary>
        /// CurrentAutoType changes only when Begin succeeds, so a failed Begin leaves the previous
        /// mode in place for this check.
        /// </summary>
        public bool CheckIsRunning(AutoType type)
        {
            return IsRunning && CurrentAutoType == type;
        }

        void setPortalObstacleEnable(bool enable)
        {
            // Unity's null check on each portal skips destroyed portals, and portals without an
            // obstacle are left alone.
            foreach (var portal in SceneManager.portalManager.Portal)
            {
                if (portal)
                {
                    var navMeshObstacle = portal.navMeshObstacle;
                    if (navMeshObstacle)
                    {
                        navMeshObstacle.enabled = enable;
                    }
                }
            }
        }

        public override void StartNode(IActionNode actionNode)
        {
            // The carving portal obstacles are enabled before the chain starts, so they are
            // already cut into the NavMesh when the first node runs.
            setPortalObstacleEnable(true);

            base.StartNode(actionNode);
        }

        public override void StopNode()
        {
            // This is cleared first so that CallOnUpdate cannot call Begin again, which makes the
            // stop hold.
            savedFirstNode = null;
            setPortalObstacleEnable(false);
            base.StopNode();

            Owner.ShowAutoIcon(false);

            // 0 reports the stopped state; Begin sends 1 for guide and quest and 2 for hunt.
            NetManager.inst.SendAutoState(0);
        }

        public void StopNodeForced(AutoType autoType)
        {
            // Shows the failure message for the given mode through StopNodeOnError, then runs the
            // full StopNode reset.
            if (autoType == AutoType.Hunt)
            {
                StopNodeOnError(StringTable.GetStringTable(StringTable.TableData.AutoHuntFail));
            }
            else if (autoType == AutoType.GuideAndQuest)
            {
                StopNodeOnError(StringTable.GetStringTable(StringTable.TableData.AutoMissionFail));
            }

            StopNode();
        }

        public void StopNodeForced()
        {
            StopNodeForced(CurrentAutoType);
        }

        protected override void CallOnUpdate()
        {
            base.CallOnUpdate();

            // An active mode whose main node has ended or was never set is restarted through
            // Begin, which reuses savedFirstNode when the mode is unchanged.
            if (savedFirstNode != null)
            {
                if (MainNode == null)
                {
                    Begin(CurrentAutoType);
                    return;
                }
                else
                {
                    if (MainNode.IsRunning == false)
                    {
                        Begin(CurrentAutoType);
                        return;
                    }
                }
            }
        }

        public void PauseAndRestart(float duration = -1f)
        {
            // Does nothing unless an automatic mode is active.
            if (savedFirstNode != null)
            {
                PauseActionNode currentPausedActionNode = null;

                if ((MainNode != null) && (MainNode.CurrentActionNode != null))
                {
                    // If a pause node is already running, it is reused and rewound, so repeated
                    // calls restart the current pause instead of chaining a new one.
                    currentPausedActionNode = MainNode.CurrentActionNode as PauseActionNode;
                }

                ResetActionNode();

                if (currentPausedActionNode == null)
                {
                    currentPausedActionNode = new PauseActionNode(duration);
                }
                else
                {
                    currentPausedActionNode.Duration = duration;
                    currentPausedActionNode.Rewind();
                }

                // The follow-up node clears savedFirstNode before calling Begin, so Begin loads a
                // fresh preset chain instead of resuming the old one.
                currentPausedActionNode.NextNode =
                    new Torrelix.AutoGuide.ActionNode.CustomFunctionActionNode { ReuseNode = false,
                        CustomFunction = (ref IActionNode lastNode) => {
                            savedFirstNode = null;

                            Begin(CurrentAutoType);

                            return null;
                        },
                    };
                StartNode(currentPausedActionNode);
            }
        }

        public void Begin(AutoType autoType)
        {
            UnityEngine.AI.NavMeshHit hit;
            // Fails unless a NavMesh point lies within 10 units of the owner; in that case the
            // mode is stopped with its failure message.
            if (UnityEngine.AI.NavMesh.SamplePosition(Owner.transform.position, out hit,
                    10f, UnityEngine.AI.NavMesh.AllAreas) == false)
            {
                StopNodeForced(autoType);
                return;
            }

            if (autoType == AutoType.GuideAndQuest)
            {
                // The mode check reads the previous CurrentAutoType, so switching from hunt to
                // guide always loads a new preset.
                if (savedFirstNode == null || CurrentAutoType != AutoType.GuideAndQuest)
                    savedFirstNode = AutoGuideNodePresets.GetPreset(GetPresetFromAutoType(AutoType.GuideAndQuest));

                StartNode(savedFirstNode);
                Owner.ShowAutoIcon(true);
                NetManager.inst.SendAutoState(1);
            }
            else if (autoType == AutoType.Hunt)
            {
                // Hunting needs a current field that allows auto hunt; otherwise it stops with the
                // hunt failure message.
                if (SceneManager.currentField == null || SceneManager.currentField.auto_hunt_available == false)
                {
                    StopNodeForced(autoType);
                    return;
                }

                if (savedFirstNode == null || CurrentAutoType != AutoType.Hunt)
                    savedFirstNode = AutoGuideNodePresets.GetPreset(GetPresetFromAutoType(AutoType.Hunt));

                StartNode(savedFirstNode);
                Owner.ShowAutoIcon(true);
                NetManager.inst.SendAutoState(2);
            }

            // This is reached only after a successful start, since both failure paths return
            // before it.
            CurrentAutoType = autoType;
        }

        protected void Update()
        {
            // Only forwards to the base Update.
            base.Update();
        }
    }
}
