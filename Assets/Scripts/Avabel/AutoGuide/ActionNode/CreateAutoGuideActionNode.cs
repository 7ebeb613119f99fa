/*
 * Decides, once per throttled update, what the auto-guide should do next, and builds that
 * follow-up node. It either selects a quest into QuestInfoPanelManager or falls back to the
 * guideline being processed, then stores the result in NextNode and sets IsFinish. OnStart resets
 * the per-run counters. OnUpdate waits behind several gates and a 0.5 second throttle, may pick a
 * quest through CheckSpecialDefeatQuest or CheckCurrentQuest, and then asks CreateNodeByQuest or
 * CreateNodeByGuideLine for a node. The last-built quest and guideline ids survive OnStart, so an
 * unchanged target is not rebuilt, and a run of evaluations that produce nothing stops the guide.
 */
using Torrelix.AutoGuide;
using Avabel.AutoGuide.ActionNode;
using UnityEngine;

namespace Avabel.AutoGuide.ActionNode
{
    public class CreateAutoGuideActionNode : IActionNode
    {
        /// <summary>
        /// Seconds left until the next evaluation. OnStart sets it to 0, so the first update that
        /// passes the gates evaluates at once.
        /// </summary>
        private float refreshDelay;
        /// <summary>
        /// The quest id and clear state from the last time a quest node was built. OnStart does not
        /// reset them, so a quest is rebuilt only when either value changes.
        /// </summary>
        private int lastQuestId = -1;
        /// <summary>
        /// Counts down evaluations that end without IsFinish. It starts at 3, so the fourth
        /// fruitless evaluation in a row (3→2→1→0→-1) stops the guide, about 1.5 s after the first
        /// one.
        /// </summary>
        private float refreshTimeouCount;
        private bool lastQuestClear;
        /// <summary>
        /// The guideline id already handled. OnStart does not reset it, so the same guideline is
        /// not turned into a node again.
        /// </summary>
        private int lastGuidelineId = -1;
        /// <summary>
        /// The quest already judged in this run. Once set, later updates for that quest go to the
        /// guideline branch instead of repeating the quest checks.
        /// </summary>
        private int ignoreQuestId;
        /// <summary>
        /// Set when a quest was rejected as unguidable. OnFinish reads it.
        /// </summary>
        private bool isSwitchQuest = false;
        public CreateAutoGuideActionNode()
        {
        }

        public bool IsFinish { get; private set; }
        public IActionNode NextNode { get; set; }

        /// <summary>
        /// Resolved from GameSystem.inst on every access rather than cached.
        /// </summary>
        private GuidelineManager targetGuideLineManager => GameSystem.inst.guideLineManager;


        public void OnStart()
        {
            refreshDelay = 0;

            //アクティブなノードを初期化させる
            NextNode = null;

            IsFinish = false;
            isSwitchQuest = false;
            refreshTimeouCount = 3;
            ignoreQuestId = -1;
        }


        public void OnUpdate()
        {
            // With no field loaded, the node waits without touching the throttle or the timeout
            // counter.
            if(SceneManager.currentField is null)
            {
                return;
            }

            // Clears NextNode so that nothing is queued while gameplay is invalid.
            if (SceneManager.invalidGamePlay)
            {
                NextNode = null;
                return;
            }

            // When the quest map state value is 4 or higher, the current field is recorded as the
            // destination and the node finishes with the SpecialDefeat preset, before the throttle
            // is checked.
            if (QuestMapController.instance != null && (int)QuestMapController.instance.GetState() >= 4)
            {
                GlobalParameter.Set(ParameterType.DestinationFieldNo, SceneManager.currentField.field_no);
                NextNode = AutoGuideNodePresets.GetPreset(AutoGuideNodePresets.PresetType.SpecialDefeat);
                IsFinish = true;
                return;
            }

            // While the guideline manager is updating or a quest check is running, the node waits.
            // These waits consume neither refreshDelay nor the timeout counter.
            if (targetGuideLineManager.IsUpdating)
            {
                return;
            }

            if (SceneManager.questProgressManager.isCheckNow)
            {
                return;
            }

            //連続更新しすぎないように、一定間隔に収める
            refreshDelay -= Time.deltaTime;
            if (refreshDelay > 0)
            {
                return;
            }
            refreshDelay = 0.5f;


            // May replace the panel's quest with a quest of kind 4 whose special_defeat_field_no
            // matches the current field.
            if (QuestMapController.instance != null)
            {
                CheckSpecialDefeatQuest();
            }

            // A quest is auto-selected only when the panel shows none.
            if (QuestInfoPanelManager.Instance.CurrentQuestInfo == null)
            {
                CheckCurrentQuest();
            }


            // Read after the selection calls so that a quest they just set is seen.
            int questId = QuestInfoPanelManager.Instance.QuestID;
            var questInfoPanel = QuestInfoPanelManager.Instance.CurrentQuestInfo;

            // The quest branch runs for a selected quest not yet judged in this run; everything
            // else falls to the guideline branch.
            if (questId != -1 && ignoreQuestId != questId)
            {
                if (questInfoPanel is null)
                {
                    return;
                }

                IActionNode questNode = null;
                var questClear = questInfoPanel.isQuestClear();

                // Example: same quest id, lastQuestClear false, and now cleared, so a new node is
                // built that leads back to the NPC.
                if (lastQuestId != questId || questClear != lastQuestClear)
                {
                    questNode = CreateNodeByQuest();
                }

                // The last-built state is recorded only when a node exists. A null node falls
                // through to the guidability check.
                if (questNode != null)
                {
                    lastQuestId = questId;
                    lastQuestClear = questClear;
                    NextNode = questNode;
                    IsFinish = true;
                    return;
                }

                var quest = GlobalResources.GLOBAL_RESOURCES.questData.find(questId);

                //ガイドできないクエストなら切り替えを促す
                if ((quest.quest_kind == 5 && !GlobalResources.GLOBAL_RESOURCES.guideLineData.ContainsTargetQuest(questId))
                    || quest.category == 7
                    || GlobalResources.GLOBAL_RESOURCES.npcData.find(quest.accept_npc) is null)
                {
                    isSwitchQuest = true;
                    GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable((StringTable.TableData)5862), false);
                    QuestInfoPanelManager.Instance.SetQuestData(null, null);
                    GameSystem.inst.guideLineManager.Visible = true;
                }

                // Recorded whether or not a switch happened, so the next evaluation uses the
                // guideline branch.
                ignoreQuestId = questId;

                if (refreshTimeouCount == 0)
                {
                    refreshTimeouCount++;
                }
            }
            else
            {
                var guideline = targetGuideLineManager.ProcessingGuideLine;

                if (guideline is not null && lastGuidelineId != guideline.guideID)
                {
                    var node = CreateNodeByGuideLine();

                    // Guidelines of type NPC, QUEST or ObjectName are condition guidelines.
                    var isConditionGuideLine = guideline.conditionType == GuideLineElement.ConditionType.NPC
                        || guideline.conditionType == GuideLineElement.ConditionType.QUEST
                        || guideline.conditionType == GuideLineElement.ConditionType.ObjectName;

                    if (node is not null)
                    {
                        // A condition guideline is marked done only when its first condition entry
                        // has length 1. Otherwise the same guideline can yield another node on a
                        // later evaluation.
                        if (!isConditionGuideLine || (guideline.conditionIdList.Length > 0 && guideline.conditionIdList[0].Length == 1))
                        {
                            lastGuidelineId = guideline.guideID;
                        }

                        NextNode = node;
                        IsFinish = true;
                        return;
                    }

                    // A condition guideline that yields no node is marked done so it is not
                    // retried. A non-condition one is retried on every evaluation.
                    if (isConditionGuideLine)
                    {
                        lastGuidelineId = guideline.guideID;
                    }
                }
            }


            // Reached only when this evaluation produced no node.
            if (!IsFinish)
            {
                refreshTimeouCount--;

                //何も見つからない状態が続いたらガイドを終了する
                if (refreshTimeouCount < 0)
                {
                    // A forced stop is preferred when the controller is an
                    // AutoGuidePlayerController.
                    var controller = AutoGuideStatus.Current.Controller as AutoGuidePlayerController;
                    if (controller != null)
                    {
                        controller.StopNodeForced();
                    }
                    else
                    {
                        AutoGuideStatus.Current.StopNode();
                    }
                }
            }
        }


        /// <summary>
        /// Shows a message only if the run ended with a follow-up node after a quest switch.
        /// </summary>
        public void OnFinish()
        {
            if (NextNode != null && isSwitchQuest)
            {
                GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable((StringTable.TableData)5863), false);
            }
        }


        public void OnFinally()
        {
        }



        /// <summary>
        /// Keeps the current quest if it is kind 4 and is fought on this field. Otherwise it takes
        /// the first kind-4 quest in the accepted list whose special_defeat_field_no matches the
        /// field, suspending the panel's quest unless it already is that one. If none matches, the
        /// panel stays as it is.
        /// </summary>
        private void CheckSpecialDefeatQuest()
        {
            var questId = QuestInfoPanelManager.Instance.QuestID;

            QuestElement currentQuest= default;
            if (questId != -1 )
            {
                currentQuest = GlobalResources.GLOBAL_RESOURCES.questData.find(questId);
                //裏ボスを継続して戦っているかどうかを確認
                if (currentQuest.quest_kind is 4)
                {
                    if (currentQuest.special_defeat_field_no == SceneManager.currentField.field_no)
                    {
                        return;
                    }
                }
            }

            //順番に裏ボスのクエストを検索していく
            foreach (var orderd in SceneManager.questProgressManager.QuestAcceptList)
            {
                var quest = GlobalResources.GLOBAL_RESOURCES.questData.find(orderd.quest_id);

                if (quest.quest_kind is not 4)
                {
                    continue;
                }
                if (quest.special_defeat_field_no != SceneManager.currentField.field_no)
                {
                    continue;
                }
                if( QuestInfoPanelManager.Instance.QuestID != orderd.quest_id)
                {
                    QuestInfoPanelManager.Instance.SuspendQuest();
                    QuestInfoPanelManager.Instance.SetQuestData(quest, orderd);
                    QuestInfoPanelManager.Instance.Visible = true;
                }
                break;
            }
        }



        /// <summary>
        /// Walks the accepted quests in order and returns unchanged at the first one that is
        /// already shown, is category 7 or 0, or is kind 0. Kind-5 quests without a guideline are
        /// skipped. Example: list [A kind 5 without guideline, B kind 2 category 1] skips A and
        /// selects B, hiding the guideline.
        /// </summary>
        private void CheckCurrentQuest()
        {
            foreach (var orderd in SceneManager.questProgressManager.QuestAcceptList)
            {
                var quest = GlobalResources.GLOBAL_RESOURCES.questData.find(orderd.quest_id);

                if (QuestInfoPanelManager.Instance.QuestID == orderd.quest_id)
                {
                    return;
                }

                if (quest.category == 7 || quest.category == 0)
                {
                    return;
                }
                if (quest.quest_kind == 0)
                {
                    return;
                }

                if (quest.quest_kind == 5)
                {
                    var isGuideLineFromQuest = GlobalResources.GLOBAL_RESOURCES.guideLineData.ContainsTargetQuest(orderd.quest_id);
                    if (!isGuideLineFromQuest)
                    {
                        continue;
                    }
                }

                QuestInfoPanelManager.Instance.SuspendQuest();
                QuestInfoPanelManager.Instance.SetQuestData(quest, orderd);
                QuestInfoPanelManager.Instance.Visible = true;

                GameSystem.inst.guideLineManager.Visible = false;
                return;
            }
        }


        /// <summary>
        /// Builds a route to the accepting NPC when accept_npc &gt; 0, or else to the quest-board
        /// shop when shop_no &gt; 0. Otherwise the preset stays null. questEndNode is passed by ref
        /// through both preset calls. QuestId is stored in GlobalParameter before the
        /// CheckQuestNotAccept preset is requested.
        /// </summary>
        private IActionNode CreateMoveToNPCAndCheckCleared(int questId)
        {
            var orderd = GlobalResources.GLOBAL_RESOURCES.questData.find(questId);
            IActionNode preset = null;
            IActionNode questEndNode = null;
            if (orderd.accept_npc > 0)
            {
                preset = AutoGuideNodePresets.CreateNPCActionPreset(orderd.accept_npc, AutoGuideNodePresets.CONST_AUTOGUIDE_DEFAULT_VIA_TRANSPORT, ref questEndNode);
            }
            else if (orderd.shop_no > 0)
            {
                preset = AutoGuideNodePresets.CreateNPCShopActionPreset(orderd.shop_no, NPCType.Questboard, ref questEndNode);
            }

            GlobalParameter.Set(ParameterType.QuestId, questId);
            AutoGuideNodePresets.GetPreset(AutoGuideNodePresets.PresetType.CheckQuestNotAccept, ref questEndNode);

            return preset;
        }



        /// <summary>
        /// For a cleared quest, it returns the route back to the accepting NPC. Otherwise it
        /// returns the node from CreateFromQuest. It returns null when no quest is selected or no
        /// node can be built.
        /// </summary>
        private IActionNode CreateNodeByQuest()
        {
            var questID = QuestInfoPanelManager.Instance.QuestID;

            if (questID != -1)
            {
                var questClear = false;
                if (QuestInfoPanelManager.Instance.CurrentQuestInfo != null)
                {
                    questClear = QuestInfoPanelManager.Instance.CurrentQuestInfo.isQuestClear();
                }

                //クリア済みなら依頼NPCへ移動させる
                if (questClear)
                {
                    return CreateMoveToNPCAndCheckCleared(questID);
                }

                var nodeB = AutoGuideNodePresets.CreateFromQuest(questID);
                if (nodeB != null)
                {
                    return nodeB;
                }

                var quest = GlobalResources.GLOBAL_RESOURCES.questData.find(questID);

                return null;
            }

            return null;
        }
        /// <summary>
        /// Returns the node that CreateFromGuideline builds for the guideline being processed. It
        /// returns null when there is no guideline or no node.
        /// </summary>
        private IActionNode CreateNodeByGuideLine()
        {
            var targetConditionGuideLine = targetGuideLineManager.ProcessingGuideLine;
            IActionNode node;
            if (targetConditionGuideLine is not null)
            {
                node = AutoGuideNodePresets.CreateFromGuideline(targetConditionGuideLine);

                if (node is not null)
                {
                    return node;
                }
            }

            return null;
        }

    }
}
