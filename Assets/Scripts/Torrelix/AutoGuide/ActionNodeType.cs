/*
 * Maps the type names used in node data to the classes that implement each action node, so a name
 * such as "Move" can be turned into a Type. The table is filled once at static initialization and
 * never changed afterwards. Lookups go through Find, and the full set of names is exposed through
 * GetKeyList.
 */
using Avabel.AutoGuide.ActionNode;
using System;
using System.Collections;
using System.Collections.Generic;
using Torrelix.AutoGuide.ActionNode;

namespace Torrelix.AutoGuide {
    public static class ActionNodeType {
        /// <summary>
        /// The collection initializer calls Add for each entry, so a repeated key would throw the
        /// first time the class is used. Keys use the default comparer and are therefore
        /// case-sensitive.
        /// </summary>
        static readonly Dictionary<string, Type> actionNodeType = new Dictionary<string, Type>() {
            { "FindMonsterField", typeof(FindMonsterFieldActionNode) },
            { "ConsumeItem", typeof(ConsumeItemActionNode) },
            { "SummonAddMagicItem", typeof(CreateAutoGuideActionNode) },
            

            { "RandomSearch", typeof(RandomPositionInFieldMonsterActionNode) },
            { "RandomPosition", typeof(RandomPositionActionNode) },
            { "Move", typeof(MoveActionNode) },
            { "DeliverableMove", typeof(DeliverableMoveActionNode) },
            { "MoveToShop", typeof(MoveToNPCActionNode) },
            { "MoveToPortal", typeof(MoveToPortalActionNode) },

            { "FindNearestMonster", typeof(FindNearestMonsterActionNode) },
            
            { "AttackTarget", typeof(AttackTargetActionNode) },

            { "Preset", typeof(PresetActionNode) },
            
            { "ReturnHomeAction", typeof(ReturnHomeActionNode) },

            { "CheckCollectQuest", typeof(CheckCollectQuestActionNode) },
            { "CheckDefeatQuest", typeof(CheckDefeatQuestActionNode) },
            { "AcceptQuestCondition", typeof(AcceptQuestConditionActionNode) },

            { "AnyTargetCondition", typeof(AnyTargetConditionActionNode) },
            { "CustomCondition", typeof(CustomConditionActionNode) },
            { "CanUsePortalCondition", typeof(CanUsePortalConditionActionNode) },

            { "ExitQuestMap", typeof(ExitQuestMapActionNode) },
            { "FindAllMonsterInFieldAction", typeof(FindAllMonsterInFieldActionNode) },

            { "ClickNPC", typeof(ClickNPCActionNode) },
            { "DialogFocus", typeof(DialogFocusActionNode) },

            { "WaitForSecond", typeof(WaitForSecondsActionNode) },
            { "WaitUntilValidState", typeof(WaitUntilValidStateActionNode) },
            { "QuestMapStateCondition", typeof(QuestMapStateConditionActionNode) },

            { "Stop", typeof(StopActionNode) },

            { "LoadQuestProgressCondition", typeof(LoadQuestProgressConditionActionNode) },
        };
        /// <summary>
        /// Returns null for an unknown name instead of throwing, so callers must check the result.
        /// A null name makes ContainsKey throw ArgumentNullException, and "move" does not match
        /// "Move".
        /// </summary>
        public static Type Find(string type) {
            if (actionNodeType.ContainsKey(type))
                return actionNodeType[type];
            return null;
        }
        /// <summary>
        /// Hands out the dictionary's own key collection as a non-generic sequence; Dictionary does
        /// not guarantee any order for it.
        /// </summary>
        public static IEnumerable GetKeyList() {
            return actionNodeType.Keys;
        }
    }
}
