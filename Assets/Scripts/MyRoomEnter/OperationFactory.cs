/*
 * Supplies the default implementation of each room-entry operation, building a new concrete object
 * on every call. Operations.CreateOperations calls all six methods once to fill its properties.
 */
using UnityEngine;
using MyRoom;

namespace MyRoomEnter
{
    public class OperationFactory : IOperationFactory
    {
        public OperationFactory(){}

        public IEnterRoomListAcquisition CreateEnterRoomListAcquisition()
        {
            return new EnterRoomListAcquisition();
        }

        /// <summary>
        /// Both the return interface and the concrete class come from the MyRoom namespace, not
        /// MyRoomEnter.
        /// </summary>
        public MyRoom.IPossessionMoneyAcquisition CreatePossessionMoenyAcquisition()
        {
            return new MyRoom.PossessionMoneyAcquisition();
        }

        public ILevelConditionAcquisition CreateLevelConditionAcquisition()
        {
            return new LevelConditionAcquisition();
        }

        public IRoomOpenStatusAcquisition CreateRoomOpenStatusAcquisition()
        {
            return new RoomOpenStatusAcquisition();
        }

        public IRoomEnterManager CreateRoomEnterManager()
        {
            return new RoomEnterManager();
        }
    
        public MyRoom.IRoomBuyManager CreateRoomBuyManager()
        {
            return new MyRoom.RoomBuyManager();
        }
    }
}
