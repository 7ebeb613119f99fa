/*
 * Supplies the frame situations of one farm kind by asking the shared farm controller each time
 * the property is read. Callers therefore get the controller's data as of that read rather than a
 * stored copy.
 */
#region Header

using UnityEngine;

#endregion

namespace GuildRoomField
{
    /// <summary>
    /// 空いてるかを管理
    /// </summary>
    public class FrameManager : IFrameManager
    {
        private int m_farm_kind;

        public FrameManager(int farm_kind)
        {
            m_farm_kind = farm_kind;
        }

        public FrameSituation[] situations
        {
            get
            {
                GuildRoomFarmController instance = GuildRoomFarmController.instance;
                if (instance != null)
                {
                    return instance.GetSituations(m_farm_kind);
                }
                // When no controller exists, callers get an empty array instead of null, so loops
                // over the result simply do nothing.
                return new FrameSituation[0];
            }
        }
    }
}
