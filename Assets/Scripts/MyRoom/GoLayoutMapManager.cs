/*
 * Moves the player to the layout edit map. GoLayoutMap first has the room edit manager load the
 * room info for the local player's number. Only inside that callback does it change the map and
 * report Success to dst.
 */
using UnityEngine;

namespace MyRoom
{
    public class GoLayoutMapManager : GuildRoom.IGoLayoutMapManager
    {

        public GoLayoutMapManager()
        {
        }

        public void GoLayoutMap( System.Action<ServerApiResult> dst )
        {

            MyRoomEdit.MyRoomEditManager.GetInstance().SetRoomInfo( () =>
                                                                    {
                                                                        CommonApi.MapChangeCharactorEditRoom();
                                                                        // Success is reported once the map change call
                                                                        // returns; this path sends no other result.
                                                                        dst.Invoke( ServerApiResult.Success );
                                                                    }, PlayerController.inst.fieldPlayer.playerNo, true );
        }
    }


}
