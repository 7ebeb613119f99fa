/*
 * On a seed bar click, records the seed's id and item uid on the plant manager. It then points the
 * decision button's target window at GuildRoomSeedPawWindow when the amount is positive, or
 * GuildRoomSeedBuyWindow otherwise.
 */
namespace GuildRoomField
{
    public class SeedBarCommand : IBarCommand
    {
        public SeedBarCommand(IPlantManager plant_manager, ChangeWindowComponent decision_command)
        {
            m_plant_manager = plant_manager;
            m_decision_command = decision_command;
        }

        public void Execute(BarBase bar)
        {
            var meta_data = (SeedBar.BarMetaData)bar.MetaData;

            m_plant_manager.item_id = meta_data.seed_info.seed_id;
            m_plant_manager.item_uid = meta_data.seed_info.item_uid;

            // An amount of 0, or anything below it, selects the buy window; 1 or more selects the
            // other one.
            if (meta_data.seed_info.amount > 0)
            {
                m_decision_command.next_window_type = (int)UiWindowNameEnum.GuildRoomSeedPawWindow;
            }
            else
            {
                m_decision_command.next_window_type = (int)UiWindowNameEnum.GuildRoomSeedBuyWindow;
            }
        }

        private IPlantManager m_plant_manager;
        private ChangeWindowComponent m_decision_command;
    }
}
