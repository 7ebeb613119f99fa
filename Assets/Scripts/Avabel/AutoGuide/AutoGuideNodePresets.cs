/*
 * Builds linked chains of auto-guide action nodes from stored presets and from guideline or quest
 * data. Each preset is a decrypted JSON text asset, loaded once and cached per preset type. Each
 * build parses the JSON again, so every call yields a fresh node chain. The Create methods write
 * destination values into GlobalParameter before calling GetPreset. GetPreset links the new chain
 * after the caller's lastNode and moves lastNode to the chain's end, so chained calls through the
 * same ref variable form one sequence whose head is the first node returned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Avabel.AutoGuide.ActionNode;

namespace Avabel.AutoGuide
{
    public static class AutoGuideNodePresets
    {
        /// <summary>
        /// Each member's ToString() name is formatted into the Resources path in LoadPreset, so
        /// renaming or adding a member changes or adds an asset that must be present.
        /// </summary>
        public enum PresetType
        {
            CheckQuestAccept,
            CheckQuestNotAccept,
            AutoGuideAndQuest,
            AutoHunt,
            AutoPotion,
            ReturnAndPortal,
            MoveToField,
            MoveAndTapToNPC,
            MoveToPortal,
            DefeatAndCollectQuest,
            SpecialDefeat
        }

        /// <summary>
        /// Lazy-load flags. The constant is read at most once per run, and the presets are loaded
        /// all at once on first use.
        /// </summary>
        private static bool IsLoadedConst = false;
        private static bool isLoadedPreset = false;
        /// <summary>
        /// Stays true unless LoadConsts finds the const entry and its first value differs from the
        /// compared string.
        /// </summary>
        private static bool SavedDefaultViaTransport = true;
        /// <summary>
        /// Looks up one entry in the global const table by key. If the entry is absent, the default
        /// true is kept. The flag is set either way, so the lookup is never retried.
        /// </summary>
        private static void LoadConsts()
        {
            ConstElement constParam = GlobalResources.GLOBAL_RESOURCES.constData.Find(Module.gwm<string>(3173476226u));
            if (constParam != null)
                SavedDefaultViaTransport = constParam.value[0] != Module.gwm<string>(1405743028u);
            IsLoadedConst = true;
        }

        /// <summary>
        /// Default for whether auto-guide movement should use transport. Shop targets,
        /// defeat-and-collect quests and special-defeat NPC approaches use it instead of a
        /// per-guideline setting.
        /// </summary>
        public static bool CONST_AUTOGUIDE_DEFAULT_VIA_TRANSPORT
        {
            get
            {
                if (!IsLoadedConst)
                    LoadConsts();
                return SavedDefaultViaTransport;
            }
        }

        /// <summary>
        /// Maps each preset type to its decrypted JSON text. It is filled by LoadPresets and is
        /// null until the first GetPreset call.
        /// </summary>
        private static Dictionary<PresetType, string> presetJsonList;
        /// <summary>
        /// Iterates every PresetType value, so the cache holds all presets before isLoadedPreset is
        /// set and no later lookup can miss a key.
        /// </summary>
        private static void LoadPresets()
        {
            presetJsonList = new Dictionary<PresetType, string>();
            PresetType[] presetTypes = (PresetType[])Enum.GetValues(typeof(PresetType));
            for (int i = 0; i < presetTypes.Length; i++)
                LoadPreset(presetTypes[i]);
            isLoadedPreset = true;
        }

        private static void LoadPreset(PresetType preset)
        {
            // Formats the preset name into a Resources path, loads that TextAsset and stores the
            // decrypted text. Each load replaces any earlier entry for the same key.
            presetJsonList[preset] = ActionNodeConverter.Decrypt(Resources.Load<TextAsset>(String.Format(Module.gwl<String>(2060137188u), preset.ToString())).text);
        }

        /// <summary>
        /// Convenience overload that builds a standalone chain and discards its end node.
        /// </summary>
        public static IActionNode GetPreset(PresetType preset)
        {
            IActionNode lastNode = null;
            return GetPreset(preset, ref lastNode);
        }

        /// <summary>
        /// Core chaining step. The stored JSON is imported into a node set and generated into a new
        /// chain with a begin and an end node. If lastNode is given, its NextNode is pointed at the
        /// new begin. lastNode is then advanced to the new end. For example, calling A then B with
        /// the same variable gives A.begin…A.end→B.begin…B.end, and the variable ends on B.end.
        /// </summary>
        public static IActionNode GetPreset(PresetType preset, ref IActionNode lastNode)
        {
            if (!isLoadedPreset)
                LoadPresets();
            string json = presetJsonList[preset];
            ActionNodeConverter.ImportFromJson(json, out ActionNodeConverter.ActionNodeSet nodeSet);
            ActionNodeConverter.GenerateNode(nodeSet, out IActionNode presetBegin, out IActionNode presetEnd);

            if (lastNode != null)
                lastNode.NextNode = presetBegin;
            lastNode = presetEnd;
            return presetBegin;
        }

        /// <summary>
        /// Turns one guideline entry into a node chain. Quest targets are handled entirely by the
        /// quest-condition logic. Other target types first build a movement chain, and the result
        /// is null if that step produces nothing.
        /// </summary>
        public static IActionNode CreateFromGuideline(GuideLineElement guidelineElement)
        {
            IActionNode presetNode = null;
            IActionNode lastNode = null;
            switch (guidelineElement.targetInfo.type)
            {
                case GuideLineElement.TargetType.quest:
                    // Returns directly, without a movement prefix. The result is null when no
                    // condition quest is found.
                    return CreateQuestByTargetType(guidelineElement, ref lastNode);
                case GuideLineElement.TargetType.field:
                    GlobalParameter.Set(ParameterType.DestinationFieldNo, guidelineElement.targetInfo.id);
                    GlobalParameter.Set(ParameterType.UsePortal, guidelineElement.via_transport ? 1 : 0);
                    presetNode = GetPreset(PresetType.MoveToField, ref lastNode);
                    break;
                case GuideLineElement.TargetType.shop:
                    NPCElement target = GuidelineUtils.GetNearestNPCByShopNo(guidelineElement.targetInfo.id, (NPCType)guidelineElement.targetInfo.npcType, false);
                    if (target != null)
                    {
                        GlobalParameter.Set(ParameterType.DestinationFieldNo, target.fieldNo);
                        GlobalParameter.Set(ParameterType.DestinationNPCNo, target.npcNo);
                        GlobalParameter.Set(ParameterType.UsePortal, AutoGuideNodePresets.CONST_AUTOGUIDE_DEFAULT_VIA_TRANSPORT ? 1 : 0);
                        presetNode = GetPreset(AutoGuideNodePresets.PresetType.MoveAndTapToNPC, ref lastNode);
                    }
                    break;
                case GuideLineElement.TargetType.position:
                    int fieldNo = guidelineElement.targetInfo.id;
                    // A target id of 0 means no field was given, so the first shown field is used
                    // instead.
                    if (fieldNo == 0)
                        fieldNo = guidelineElement.showFieldsNo[0];
                    presetNode = CreatePositionActionPreset(fieldNo, guidelineElement.targetInfo.pos, ref lastNode);
                    break;
                case GuideLineElement.TargetType.npc:
                    NPCElement npc = GlobalResources.GLOBAL_RESOURCES.npcData.find(guidelineElement.targetInfo.id);
                    GlobalParameter.Set(ParameterType.DestinationFieldNo, npc.fieldNo);
                    GlobalParameter.Set(ParameterType.DestinationNPCNo, npc.npcNo);
                    GlobalParameter.Set(ParameterType.UsePortal, guidelineElement.via_transport ? 1 : 0);
                    presetNode = GetPreset(AutoGuideNodePresets.PresetType.MoveAndTapToNPC, ref lastNode);
                    break;
                case GuideLineElement.TargetType.portal:
                    FieldPortalElement portal = GlobalResources.GLOBAL_RESOURCES.fieldPortalData.FindFromPortalId(guidelineElement.targetInfo.id);
                    if (portal != null)
                    {
                        GlobalParameter.Set(ParameterType.DestinationFieldNo, portal.to_field_no);
                        GlobalParameter.Set(ParameterType.DestinationPortalId, guidelineElement.targetInfo.id);
                        presetNode = GetPreset(PresetType.MoveToPortal, ref lastNode);
                    }
                    break;
            }
            // Appends the quest-condition chain after the movement chain through lastNode. Its
            // returned head is not needed, because the caller reaches it by following the movement
            // chain.
            if (presetNode != null)
                CreateQuestByTargetType(guidelineElement, ref lastNode);
            return presetNode;
        }

        /// <summary>
        /// Sets the destination to the accept NPC of the quest, then chains a MoveAndTapToNPC
        /// preset.
        /// </summary>
        private static IActionNode MoveToQuestAcceptNPC(int questId, bool viaTransport, ref IActionNode lastNode)
        {
            QuestElement questElement = GlobalResources.GLOBAL_RESOURCES.questData.find(questId);
            NPCElement npcElement = GlobalResources.GLOBAL_RESOURCES.npcData.find(questElement.accept_npc);
            GlobalParameter.Set(ParameterType.DestinationFieldNo, npcElement.fieldNo);
            GlobalParameter.Set(ParameterType.DestinationNPCNo, npcElement.npcNo);
            GlobalParameter.Set(ParameterType.UsePortal, viaTransport ? 1 : 0);
            return GetPreset(AutoGuideNodePresets.PresetType.MoveAndTapToNPC, ref lastNode);
        }

        /// <summary>
        /// Picks the first relevant quest from the first condition id list, according to the
        /// condition type, and builds a chain for it. The result is null for other condition types,
        /// or when every id fails the test.
        /// </summary>
        private static IActionNode CreateQuestByTargetType(GuideLineElement guidelineElement, ref IActionNode lastNode)
        {
            GuideLineElement.ConditionType conditionType = guidelineElement.conditionType;
            switch (conditionType)
            {
                case GuideLineElement.ConditionType.ClearedQuest:
                    {
                        // The first id not yet cleared wins. For ids [101, 102, 103] with only 101
                        // cleared, the quest is 102. If all are cleared, the id stays -1 and
                        // nothing is built.
                        int[] conditionIds1 = guidelineElement.conditionIdList[0];
                        int questId1 = -1;
                        int idx1 = 0;
                        while (idx1 < conditionIds1.Length)
                        {
                            if (!GameSystem.inst.questManager.ContainsClearedQuest(conditionIds1[idx1]))
                            {
                                questId1 = conditionIds1[idx1];
                                break;
                            }

                            idx1 = idx1 + 1;
                        }

                        if (questId1 > 0)
                            return CreateQuestActionPreset(questId1, ref lastNode);

                        break;
                    }
                case GuideLineElement.ConditionType.NotAccepted:
                    {
                        // Uses the same not-yet-cleared test as ClearedQuest to choose the quest
                        // id.
                        int[] conditionIds3 = guidelineElement.conditionIdList[0];
                        int questId3 = -1;
                        int idx3 = 0;
                        while (idx3 < conditionIds3.Length)
                        {
                            if (!GameSystem.inst.questManager.ContainsClearedQuest(conditionIds3[idx3]))
                            {
                                questId3 = conditionIds3[idx3];
                                break;
                            }
                            idx3 = idx3 + 1;
                        }

                        if (questId3 > 0)
                        {
                            // An NPC or shop target already moves to an NPC before this point, so
                            // a second move to the accept NPC is added only for other target
                            // types.
                            IActionNode movePreset = null;
                            if (guidelineElement.targetInfo.type != GuideLineElement.TargetType.npc
                                && guidelineElement.targetInfo.type != GuideLineElement.TargetType.shop)
                            {
                                movePreset = MoveToQuestAcceptNPC(questId3, guidelineElement.via_transport, ref lastNode);
                            }

                            // QuestId is set after the move preset is chained and before the check
                            // preset is built.
                            GlobalParameter.Set(ParameterType.QuestId, questId3);
                            IActionNode checkPreset = GetPreset(AutoGuideNodePresets.PresetType.CheckQuestNotAccept, ref lastNode);

                            // Returns the head of this segment. That is the move node when one was
                            // added, because the check chain follows it.
                            if (movePreset != null)
                                return movePreset;
                            return checkPreset;
                        }
                        break;
                    }
                case GuideLineElement.ConditionType.ClearOrNoAcceptQuest:
                    {
                        int[] conditionIds2 = guidelineElement.conditionIdList[0];
                        int questId2 = -1;
                        // Selects the first id that is neither accepted nor cleared. Example: ids
                        // [5, 6], where 5 is accepted and 6 is untouched, gives 6.
                        for (int i = 0; i < conditionIds2.Length; i++)
                        {
                            if (!GameSystem.inst.questManager.ContainsAcceptedQuest(conditionIds2[i])
                                && !GameSystem.inst.questManager.ContainsClearedQuest(conditionIds2[i]))
                            {
                                questId2 = conditionIds2[i];
                                break;
                            }
                        }

                        if (questId2 > 0)
                        {
                            IActionNode movePreset = null;
                            if (guidelineElement.targetInfo.type != GuideLineElement.TargetType.npc
                                && guidelineElement.targetInfo.type != GuideLineElement.TargetType.shop)
                            {
                                movePreset = MoveToQuestAcceptNPC(questId2, guidelineElement.via_transport, ref lastNode);
                            }

                            GlobalParameter.Set(ParameterType.QuestId, questId2);
                            IActionNode checkPreset = GetPreset(AutoGuideNodePresets.PresetType.CheckQuestAccept, ref lastNode);
                            if (movePreset != null)
                                return movePreset;
                            return checkPreset;
                        }
                        break;
                    }
            }
            return null;
        }

        /// <summary>
        /// Chains a MoveToField preset toward the given field, with the transport flag taken from
        /// usePortal.
        /// </summary>
        public static IActionNode CreateMoveFieldActionPreset(int fieldNo, bool usePortal, ref IActionNode lastNode)
        {
            GlobalParameter.Set(ParameterType.DestinationFieldNo, fieldNo);
            GlobalParameter.Set(ParameterType.UsePortal, usePortal ? 1 : 0);
            return GetPreset(AutoGuideNodePresets.PresetType.MoveToField, ref lastNode);
        }

        /// <summary>
        /// Returns null without changing lastNode when the NPC number is unknown.
        /// </summary>
        public static IActionNode CreateNPCActionPreset(int npcNo, bool usePortal, ref IActionNode lastNode)
        {
            NPCElement npcElement = GlobalResources.GLOBAL_RESOURCES.npcData.find(npcNo);
            if (npcElement == null)
                return null;
            return CreateNPCActionPreset(npcElement, usePortal, ref lastNode);
        }

        public static IActionNode CreateNPCActionPreset(NPCElement npcElement, bool usePortal, ref IActionNode lastNode)
        {
            GlobalParameter.Set(ParameterType.DestinationFieldNo, npcElement.fieldNo);
            GlobalParameter.Set(ParameterType.DestinationNPCNo, npcElement.npcNo);
            GlobalParameter.Set(ParameterType.UsePortal, usePortal ? 1 : 0);
            return GetPreset(AutoGuideNodePresets.PresetType.MoveAndTapToNPC, ref lastNode);
        }

        /// <summary>
        /// Uses the nearest NPC that serves the shop and the const default for transport. The
        /// result is null if no such NPC is found.
        /// </summary>
        public static IActionNode CreateNPCShopActionPreset(int shopNo, NPCType npcType, ref IActionNode lastNode)
        {
            NPCElement target = GuidelineUtils.GetNearestNPCByShopNo(shopNo, npcType, false);
            if (target != null)
                return CreateNPCActionPreset(target, AutoGuideNodePresets.CONST_AUTOGUIDE_DEFAULT_VIA_TRANSPORT, ref lastNode);
            return null;
        }

        /// <summary>
        /// Builds a single MoveActionNode in code rather than from a preset, and chains it the same
        /// way GetPreset does.
        /// </summary>
        private static IActionNode CreatePositionActionPreset(int fieldNo, Vector3 targetPosition, ref IActionNode lastNode)
        {
            MoveActionNode moveActionNode = new MoveActionNode
            {
                TargetFieldNo = fieldNo,
                TargetPosition = targetPosition
            };

            if (lastNode != null)
                lastNode.NextNode = moveActionNode;
            lastNode = moveActionNode;
            return moveActionNode;
        }

        public static IActionNode CreateFromQuest(int questId)
        {
            IActionNode node = null;
            // The ref argument receives the chain's end node, and then the assignment replaces it
            // with the returned head. So the method returns the start of the chain.
            node = CreateQuestActionPreset(questId, ref node);
            return node;
        }

        /// <summary>
        /// Chooses a builder from the quest kind. Composite kinds always use the special-defeat
        /// path. CLEAR quests pick a builder by category. Any other kind or category yields null.
        /// </summary>
        private static IActionNode CreateQuestActionPreset(int questId, ref IActionNode lastNode)
        {
            QuestElement questElement = GlobalResources.GLOBAL_RESOURCES.questData.find(questId);

            switch (questElement.quest_kind)
            {
                case (int)QuestElement.QUEST_KIND.AND:
                case (int)QuestElement.QUEST_KIND.NOT:
                case (int)QuestElement.QUEST_KIND.OR:
                case (int)QuestElement.QUEST_KIND.JOINED:
                    return CreateSpecialDefeatQuest(questElement, ref lastNode);
                case (int)QuestElement.QUEST_KIND.CLEAR:
                    {
                        QuestElement.QUEST_CATEGORY_TYPE type = (QuestElement.QUEST_CATEGORY_TYPE)questElement.category;
                        switch (type)
                        {
                            case QuestElement.QUEST_CATEGORY_TYPE.DEFEAT_AND_COLLECT:
                            case QuestElement.QUEST_CATEGORY_TYPE.COLLECT_ITEM:
                            case QuestElement.QUEST_CATEGORY_TYPE.DEFEAT_COUNT:
                            case QuestElement.QUEST_CATEGORY_TYPE.HUNT:
                                return CreateDefeatAndCollectQuest(questElement, ref lastNode);
                            case QuestElement.QUEST_CATEGORY_TYPE.ENCOUNTER:
                            case QuestElement.QUEST_CATEGORY_TYPE.SPECIAL_DEFEAT:
                                return CreateSpecialDefeatQuest(questElement, ref lastNode);
                            default:
                                break;
                        }
                    }
                    break;
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Builds a chain only for the quest currently shown in QuestInfoPanelManager, and returns
        /// null for any other quest or for an unknown accept NPC.
        /// </summary>
        private static IActionNode CreateDefeatAndCollectQuest(QuestElement questElement, ref IActionNode lastNode)
        {
            if (questElement.quest_id != QuestInfoPanelManager.Instance.QuestID)
                return null;

            NPCElement npcElement = GlobalResources.GLOBAL_RESOURCES.npcData.find(questElement.accept_npc);
            if (npcElement == null)
                return null;

            // A defeat_field_no of 0 means no hunting field is set, so the destination is derived
            // from the accept NPC.
            if (questElement.defeat_field_no == 0)
            {
                // When the accept NPC is in the home field, the player stays in the current field
                // rather than being sent home.
                if (npcElement.fieldNo == NetManager.inst.homeFieldNo)
                    GlobalParameter.Set(ParameterType.DestinationFieldNo, global::SceneManager.currentField.field_no);
                else
                    GlobalParameter.Set(ParameterType.DestinationFieldNo, npcElement.fieldNo);
            }
            else
            {
                GlobalParameter.Set(ParameterType.DestinationFieldNo, questElement.defeat_field_no);
            }

            GlobalParameter.Set(ParameterType.UsePortal, AutoGuideNodePresets.CONST_AUTOGUIDE_DEFAULT_VIA_TRANSPORT ? 1 : 0);

            return GetPreset(AutoGuideNodePresets.PresetType.DefeatAndCollectQuest, ref lastNode);
        }

        /// <summary>
        /// When the player is already in the special-defeat field, it chains the SpecialDefeat
        /// preset there. Otherwise it routes to the accept NPC, then waits and stops.
        /// </summary>
        private static IActionNode CreateSpecialDefeatQuest(QuestElement questElement, ref IActionNode lastNode)
        {
            if (questElement.special_defeat_field_no != 0
                && global::SceneManager.currentField.field_no == questElement.special_defeat_field_no)
            {
                // In that field, nothing is built until a QuestMapController exists and its state
                // has reached Playing. This relies on PvState ordering Playing after earlier
                // states.
                if (QuestMapController.instance == null || (int)QuestMapController.instance.GetState() < (int)PvController.PvState.Playing)
                    return null;

                GlobalParameter.Set(ParameterType.DestinationFieldNo, global::SceneManager.currentField.field_no);
                return GetPreset(AutoGuideNodePresets.PresetType.SpecialDefeat, ref lastNode);
            }

            // The NPC chain is built on its own local tail variable, so the wait and stop nodes
            // can be attached after it before the whole segment is linked to the caller.
            IActionNode npcNode = null;
            IActionNode targetNode = CreateNPCActionPreset(questElement.accept_npc, AutoGuideNodePresets.CONST_AUTOGUIDE_DEFAULT_VIA_TRANSPORT, ref npcNode);
            WaitUntilValidStateActionNode waitNode = new WaitUntilValidStateActionNode();
            StopActionNode stopNode = new StopActionNode();
            // Resulting segment: NPC move chain, then WaitUntilValidStateActionNode, then
            // StopActionNode.
            waitNode.NextNode = stopNode;
            npcNode.NextNode = waitNode;
            // The caller's tail is linked to this segment's head and then advanced to the stop
            // node, so later chained presets run after the stop.
            if (lastNode != null)
                lastNode.NextNode = targetNode;
            lastNode = stopNode;
            return targetNode;
        }
    }
}
