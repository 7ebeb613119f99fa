/*
 * Handles opening an extra furniture production slot for the frame of the situation selected in
 * the shared ISelectProductionSituationManager. GetNeedGP reads that slot's guild point cost from
 * global slot data and returns 0 when no row exists. FrameExtension sends the open request for the
 * same frame index and passes the server result to the callback.
 */
using System;
using UnityEngine;

namespace GuildRoom
{
    /// <summary>
    /// 区画を増設する処理管理クラス
    /// </summary>
    public class FurnitureCreateExtensionManager : IFrameExtensionManager
    {
        public FurnitureCreateExtensionManager(ISelectProductionSituationManager select_situation_manager)
        {
            m_select_situation_manager = select_situation_manager;
        }

        #region implement Interface IFrameExtensionManager
        public int GetNeedGP()
        {
            int need_gp = 0;
            // The situation's frame index is read at call time, so the cost follows the current
            // selection.
            var data = GlobalResources.GLOBAL_RESOURCES.guildRoomHouseSlotData.Find(m_select_situation_manager.situation.frame_index);
            if (data != null)
            {
                need_gp = data.guild_point;
            }
            return need_gp;
        }

        public Coroutine FrameExtension(Action<ServerApiResult> dst)
        {
            // インスタージ中リクエスト訂正
            ConnectCounter.GetInstance().PlusCount();
            return CommonApi.GuildRoomHouseSlotOpen(
                result => {
                    // インスタージ中リクエスト訂正
                    ConnectCounter.GetInstance().MinusCount();
                    // The counter raised before the request is lowered before dst runs, so the
                    // callback sees the request as finished.
                    dst(result);
                },
                m_select_situation_manager.situation.frame_index
            );
        }
        #endregion

        #region property
        /// <summary>
        /// 家具製作状況管理
        /// </summary>
        private ISelectProductionSituationManager m_select_situation_manager = null;
        #endregion
    }
}
