/*
 * Handles opening an additional rental section for the frame chosen in the shared
 * ISelectFacilityManager. GetNeedGP looks up that frame's guild point cost in global resource
 * data. FrameExtension sends the open request for the same frame index and passes the server
 * result to the callback.
 */
using System;
using UnityEngine;

namespace GuildRoom
{
    /// <summary>
    /// 区画を増設する処理管理クラス
    /// </summary>
    public class CompartmentExtensionManager : IFrameExtensionManager
    {
        public CompartmentExtensionManager(ISelectFacilityManager select_facility_manager)
        {
            m_select_facility_manager = select_facility_manager;
        }

        #region implement Interface IFrameExtensionManager
        public int GetNeedGP()
        {
            int need_gp = 0;
            // The frame index is read at call time, so the cost follows whatever selection is
            // current when this is called.
            var data = GlobalResources.GLOBAL_RESOURCES.guildRoomRentalSectionData.Find(m_select_facility_manager.frame_index);
            if (data != null)
            {
                need_gp = data.guild_point;
            }
            // Stays 0 when no data row exists for the frame index.
            return need_gp;
        }

        public Coroutine FrameExtension(Action<ServerApiResult> dst)
        {
            // インスタージ中リクエスト訂正
            ConnectCounter.GetInstance().PlusCount();
            // The selected frame index is read when the request is built, so it matches the one
            // GetNeedGP priced if the selection has not changed in between.
            return CommonApi.GuildRoomRentalSectionOpen(
                result => {
                    // インスタージ中リクエスト訂正
                    ConnectCounter.GetInstance().MinusCount();
                    // 結果を返す
                    dst(result);
                },
                m_select_facility_manager.frame_index
            );
        }
        #endregion

        #region property
        /// <summary>
        /// 施設選択管理インターフェイス
        /// </summary>
        private ISelectFacilityManager m_select_facility_manager = null;
        #endregion
    }
}
