/*
 * Keeps the my-room housing level, experience and floor object limit in one status object and
 * refreshes them from the server. UpdateHousingStatus starts the base-info request for the local
 * player's number and returns its coroutine. When the response arrives, its callback writes the
 * new values into the status fields.
 */
using System;
using GuildRoom;
using GuildRoomEdit;
using UnityEngine;

namespace MyRoomEdit
{
    //========================================================================
    /// <summary>
    /// マイルームでのハウジング情報を管理するクラス
    /// </summary>
    public class HousingStatusManager : GuildRoom.IHousingStatusManager
    {
        //====================================================================
        // フィールド

        private GuildRoomHouseLevelUpElement m_status = new GuildRoomHouseLevelUpElement();

        //====================================================================
        // プロパティ
        public GuildRoomHouseLevelUpElement status
        {
            get
            {
                // The same object is returned every time and updated in place, so a held reference
                // sees later refreshes.
                return this.m_status;
            }
        }
        //====================================================================
        // メソッド
        
        //---------------------------------------------------------------------
        /// <summary>
        /// ハウジング情報の更新
        /// </summary>
        /// <param name="dst">完了時のコールバック</param>
        public Coroutine UpdateHousingStatus(Action dst)
        {
            return CommonApi.GetMyRoomBaseInfo(
                (ServerApiResult result, MyRoomBaseInfo my_room_base_info) => {
                    // floor_obj_max comes from MaxObjCount, which limits how many floor objects
                    // can be placed.
                    this.m_status.exp           = my_room_base_info.HousingExp;
                    this.m_status.level         = my_room_base_info.HousingLevel;
                    this.m_status.floor_obj_max = my_room_base_info.MaxObjCount;
                    // Runs only after all three fields are written, so the caller's action reads
                    // the refreshed status.
                    dst();
                },
                PlayerController.inst.fieldPlayer.playerNo
            );
        }
    }
} // namespace MyRoomEdit
