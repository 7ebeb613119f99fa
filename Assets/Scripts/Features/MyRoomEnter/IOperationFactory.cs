/*
 * Declares factory methods for the enter room list, level condition, room open status and room
 * enter interfaces, and for MyRoom's possession money and room buy managers.
 */
using MyRoom;

namespace MyRoomEnter
{
	public interface IOperationFactory
	{
		IEnterRoomListAcquisition CreateEnterRoomListAcquisition();
		ILevelConditionAcquisition CreateLevelConditionAcquisition();
		MyRoom.IPossessionMoneyAcquisition CreatePossessionMoenyAcquisition();
		MyRoom.IRoomBuyManager CreateRoomBuyManager();
		IRoomEnterManager CreateRoomEnterManager();
		IRoomOpenStatusAcquisition CreateRoomOpenStatusAcquisition();
	}
}
