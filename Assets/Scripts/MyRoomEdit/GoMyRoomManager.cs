/*
 * Moves the player into their own personal room. GoGuildRoom starts GoGuildRoomTask as a
 * coroutine, which loads room info for the local player's character and waits for the layout
 * change to finish on the server. Only then does it request the map change to that character's
 * room.
 */
using GuildRoom;
using GuildRoomEdit;
using System.Collections;
using UnityEngine;
//=============================================================================
/// <summary>
/// マイルームに飛ぶためのマネージャークラス
/// </summary>
//-----------------------------------------------------------------------------
namespace MyRoomEdit
{
    /// <summary>
    /// マイルームに飛ぶためのマネージャークラス
    /// </summary>
    public class GoMyRoomManager : IGoGuildRoomManager
    {
        public GoMyRoomManager () : base(){
        }
        //--------------------------------------------------------------------
        /// <summary>
        /// ギルドルームに飛ぶ(コルーチン実行)
        /// </summary>
        public void GoGuildRoom ()
        {
            CommonUtilBase.StartCoroutine (
                GoGuildRoomTask());
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// ギルドルームに飛ぶ(コルーチン)
        /// </summary>
        public IEnumerator GoGuildRoomTask()
        {
            int CharctorNo = PlayerController.inst.fieldPlayer.playerNo;
            bool IsFriendCharaInfo = false;

            // Passes the player's number with the friend flag false; the callback does nothing.
            yield return MyRoomEditManager.GetInstance().SetRoomInfo(()=>{ return; }, CharctorNo, IsFriendCharaInfo);

            yield return CommonApi.FinishMyRoomLayoutChange(
                delegate (ServerApiResult result)
                {
                    // Every result falls to the empty default, so the map change below runs
                    // whatever the server returns.
                    switch (result)
                    {
                        default:
                            break;
                    }
                });

            CommonApi.MapChangeCharactorRoom(CharctorNo);
        }
    }
} // namespace MyRoomEdit
