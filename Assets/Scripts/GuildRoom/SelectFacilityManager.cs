using GuildRoom;

namespace GuildRoom
{
    /// <summary>
    /// 選択された施設の管理をするクラス
    /// </summary>
    public class SelectFacilityManager : ISelectFacilityManager
    {
        /// <summary>
        /// 選択した施設の情報を設定、取得
        /// </summary>
        public Facility select_facility { get { return this.m_select_facility; } set { this.m_select_facility = value; } }

        /// <summary>
        /// フレーム番号を設定・取得
        /// </summary>
        public int frame_index { get { return this.m_frame_index; } set { this.m_frame_index = value; } }

        /// <summary>選択された施設のデータ</summary>
        private Facility m_select_facility;

        /// <summary>フレーム番号</summary>
        private int m_frame_index;
    }
}
