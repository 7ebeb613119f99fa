/*
 * Holds the currently selected frame situation. UIClient hands one instance to the harvest, plant
 * and shorten managers, so a selection set through one is read by the others.
 */
#region Header


#endregion

namespace GuildRoomField
{
    /// <summary>
    /// 選択しているフレームを管理する
    /// </summary>
    public class FrameSelectManager : ISelectFrameManager
    {
        private FrameSituation m_situation;

        /// <summary>
        /// フレームの情報
        /// </summary>
        public FrameSituation situation
        {
            get { return m_situation; }
            set { m_situation = value; }
        }
    }
}
