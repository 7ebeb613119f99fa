/*
 * A condition node that compares the quest map controller's current state with a configured
 * PvState using the chosen operator, and hands the check to the base condition node.
 */
namespace Avabel.AutoGuide.ActionNode
{
    public class QuestMapStateConditionActionNode : ConditionBaseActionNode
    {
        public enum ComparisonType
        {
            LessThan,
            LessOrEqual,
            Equal,
            GreaterOrEqual,
            GreaterThan,
        }

        public ComparisonType comparisonType;
        public PvController.PvState comparisonValue;

        /// <summary>
        /// One static delegate serves every instance and casts the sender back to this type to read
        /// its settings. Ordered comparisons use the enum's underlying values, so LessThan with
        /// comparisonValue X is true for any state whose value is below X's.
        /// </summary>
        private static ConditionDelegate checkCondition = (IActionNode sender) =>
        {
            QuestMapStateConditionActionNode node = (QuestMapStateConditionActionNode)sender;

            var state = QuestMapController.instance.GetState();
            var compared = node.comparisonValue;

            switch (node.comparisonType)
            {
                case ComparisonType.LessThan:
                    return state < compared;
                case ComparisonType.LessOrEqual:
                    return state <= compared;
                case ComparisonType.Equal:
                    return state == compared;
                case ComparisonType.GreaterOrEqual:
                    return state >= compared;
                case ComparisonType.GreaterThan:
                    return state > compared;
                default:
                    return false;
            }
        };

        public QuestMapStateConditionActionNode() : base(checkCondition) { }
    }
}
