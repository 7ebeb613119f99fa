/*
 * Holds the parameters for renting a guild room facility and sends them in one server call. The
 * caller sets frame index, facility ID, day count and the new-rental flag first, and Rental reads
 * them only when invoked; any unset fields go out as 0 or false. The connection counter is raised
 * before the request and lowered in the callback, which then passes the server result on
 * unchanged.
 */
using UnityEngine;
using GuildRoom;

namespace GuildRoom
{
    /// <summary>
    /// 建物の貸し出しを管理するクラス
    /// </summary>
    public class RentalManager : IRentalManager
    {
        public RentalManager()
        {
        }

        /// <summary>
        /// IDを設定、IDを取得
        /// </summary>
        public int id { get { return m_id; } set { this.m_id = value; } }

        /// <summary>
        /// 建物の配置番号を設定
        /// </summary>
        public int frame_index { set { this.m_frame_index = value; } }

        /// <summary>
        /// 借りる日数を設定、日数の取得
        /// </summary>
        public int day { get { return m_day; } set { this.m_day = value; } }

        /// <summary>新規かどうかを設定</summary>
        public bool is_new_rental { set { this.m_is_new_rental = value; } }

        /// <summary>
        /// 施設を借りる
        /// </summary>
        /// <param name="dst"></param>
        /// <returns></returns>
        public Coroutine Rental( System.Action<ServerApiResult> dst )
        {
            ConnectCounter.GetInstance().PlusCount();
            // Argument order after the callback is frame index, ID, days, then the new-rental
            // flag.
            return CommonApi.GuildRoomFacilityRental( ( ServerApiResult result ) =>
            {
                ConnectCounter.GetInstance().MinusCount();

                dst.Invoke( result );
            }, this.m_frame_index, this.m_id, this.m_day, this.m_is_new_rental );
        }

        /// <summary>スロットの配置を指定する番号</summary>
        private int m_frame_index;

        /// <summary>貸したい施設のID</summary>
        private int m_id;

        /// <summary>借りたい日数</summary>
        private int m_day; 

        // 借りた日数情報が存在するかどうか
        // 無い場合はコストを消費して借りる必要がある
        /// <summary>新規かどうか</summary>
        private bool m_is_new_rental;
    }
}
