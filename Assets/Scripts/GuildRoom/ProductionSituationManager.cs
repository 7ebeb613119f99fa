/*
 * Keeps the list of production slot states for the guild room and rebuilds it from the server's
 * slot info on each update. Open slots (empty or complete) are added first, in server order,
 * followed by slots still in production. The in-production slots are kept only when the authority
 * manager reports that the current user holds authority. Callers read the list through
 * `situations` or look up one slot with GetSituation.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GuildRoom
{
    /// <summary>
    /// 生産状態の管理を行うクラス
    /// </summary>
    public class ProductionSituationManager : IProductionSituationManager
    {
        /// <summary>
        /// コンストラク
        /// </summary>
        /// <param name="authority_manager"></param>
        public ProductionSituationManager( IAuthorityManager authority_manager )
        {
            m_authority_manager = authority_manager;
        }

        /// <summary>
        /// 生産状態の情報取得
        /// </summary>
        public ProductionSituation[] situations { get { return this.m_situations.ToArray(); } }

        /// <summary>
        /// フレーム番号から生産状態の検索し情報を取得
        /// </summary>
        /// <param name="frame_index"></param>
        /// <returns></returns>
        public ProductionSituation GetSituation( int frame_index )
        {
            ProductionSituation situation = null;
            // Returns the first situation whose frame_index matches, or null when the slot is
            // absent, for example an in-production slot filtered out for a user without authority.
            int index = this.m_situations.FindIndex( ( ProductionSituation item ) => { return ( item.frame_index == frame_index ); } );

            if ( index >= 0 )
            {
                situation = this.m_situations[ index ];
            }

            return situation;
        }

        /// <summary>
        /// 生産状態の情報を更新
        /// </summary>
        /// <param name="dst"></param>
        /// <returns></returns>
        public Coroutine UpdateProductionSituation( System.Action dst )
        {
            return CommonApi.GuildRoomHouseSlotInfoGet( ( GuildRoomHouseSlotInfo[ ] infos ) =>
            {
                ProductionSituation situation;
                GuildRoomHouseSlotInfo info;

                // Clearing first means the list reflects only the latest response, with no entries
                // carried over or duplicated across updates.
                this.m_situations.Clear();

                for( int i = 0; i < infos.Length; i++ )
                {
                    info = infos[ i ];

                    if ( info.state != GuildRoomHouseSloteState.Empty && info.state != GuildRoomHouseSloteState.Complete )
                    {
                        continue;
                    }

                    situation = new ProductionSituation();
                    situation.frame_index = info.slot_index;
                    situation.recipe_id = info.recipe_no;
                    // left_time is treated as seconds from the moment the response is handled. For
                    // example, left_time 90 gives now plus 1 minute 30 seconds, because TimeSpan
                    // carries values over 59 into minutes.
                    situation.finish_time = System.DateTime.Now + new System.TimeSpan( 0, 0, info.left_time );
                    situation.is_open = true;

                    this.m_situations.Add( situation );
                }

                for( int i = 0; i < infos.Length; i++ )
                {
                    info = infos[ i ];

                    if ( info.state != GuildRoomHouseSloteState.Making )
                    {
                        continue;
                    }

                    //持ち主じゃない場合は無視
                    if (!m_authority_manager.authority)
                    {
                        continue;
                    }

                    situation = new ProductionSituation();
                    situation.frame_index = info.slot_index;
                    situation.recipe_id = info.recipe_no;
                    situation.finish_time = System.DateTime.Now + new System.TimeSpan( 0, 0, info.left_time );
                    situation.is_open = false;

                    this.m_situations.Add( situation );
                }
                dst.Invoke();
            } );
        }

        /// <summary>権利の管理クラス</summary>
        private IAuthorityManager m_authority_manager;

        /// <summary>生産状態の一覧</summary>
        private List<ProductionSituation> m_situations = new List<ProductionSituation>();
    }
}
