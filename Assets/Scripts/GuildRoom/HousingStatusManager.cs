/*
 * Fetches the guild room building's level from the server and resolves it to a level-up table
 * entry, which `status` then exposes. UpdateHousingStatus raises the shared connection counter
 * before the request and lowers it in the response callback, then notifies the caller. Until the
 * first response arrives, `status` returns null.
 */
using UnityEngine;
using GuildRoom;

namespace GuildRoom
{
    /// <summary>
    /// 建物のステータスの管理をするクラス
    /// </summary>
    public class HousingStatusManager : IHousingStatusManager
    {
        /// <summary>
        /// ステータス情報取得
        /// </summary>
        public GuildRoomHouseLevelUpElement status
        {
            get { return this.m_status; }
        }

        /// <summary>
        /// ギルドルーム設備レベル情報取得
        /// </summary>
        /// <param name="dst"></param>
        /// <returns></returns>
        public Coroutine UpdateHousingStatus( System.Action dst )
        {
            ConnectCounter.GetInstance().PlusCount();
            return CommonApi.GuildRoomHouseLevelGet( ( GuildRoomHouseLevelGetResponsePacket response ) =>
            {
                ConnectCounter.GetInstance().MinusCount();
                this.m_status = GlobalResources.GLOBAL_RESOURCES.guildRoomHouseLevelUpData.FindInLevel( response.level );

                // When no table entry matches the server level, a bare element carrying only that
                // level is built here, so `status` is non-null after any response.
                if ( this.m_status == null )
                {
                    this.m_status = new GuildRoomHouseLevelUpElement();
                    this.m_status.level = response.level;
                }

                dst.Invoke();
            } );
        }

        /// <summary>ステータス情報</summary>
        private GuildRoomHouseLevelUpElement m_status;
    }
}
