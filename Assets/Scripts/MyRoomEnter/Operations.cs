/*
 * Bundles the six operation objects the room-entry flow uses, such as room list, money, level and
 * open-status acquisition and the enter and buy managers, as settable properties. The properties
 * stay null until CreateOperations fills them from a factory or a caller assigns them one by one.
 */
using UnityEngine;
using MyRoom;

namespace MyRoomEnter
{
    public class Operations
    {
        public Operations(){}

        public IEnterRoomListAcquisition enter_room_list_acquisition
        {
            get;
            set;
        }

        public MyRoom.IPossessionMoneyAcquisition possession_money_acquisition
        {
            get;
            set;
        }

        public ILevelConditionAcquisition level_condition_acquisition
        {
            get;
            set;
        }

        public IRoomOpenStatusAcquisition room_open_status_acquisition
        {
            get;
            set;
        }

        public IRoomEnterManager room_enter_manager
        {
            get;
            set;
        }

        public MyRoom.IRoomBuyManager room_buy_manager
        {
            get;
            set;
        }

        /// <summary>
        /// Each call replaces all six properties with new objects from the factory, so references
        /// taken earlier still point at the previous instances.
        /// </summary>
        public void CreateOperations( IOperationFactory factory )
        {
            enter_room_list_acquisition = factory.CreateEnterRoomListAcquisition();
            possession_money_acquisition = factory.CreatePossessionMoenyAcquisition();
            level_condition_acquisition = factory.CreateLevelConditionAcquisition();
            room_open_status_acquisition = factory.CreateRoomOpenStatusAcquisition();
            room_enter_manager = factory.CreateRoomEnterManager();
            room_buy_manager = factory.CreateRoomBuyManager();
        }
    }
}
