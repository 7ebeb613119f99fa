/*
 * Determines whether a player has guild management authority. That is true when the player is the
 * guild leader or is flagged as a sub-leader in the member list. Update requests guild info and
 * writes the result in its callback, so authority reads false until that callback has run.
 */
using UnityEngine;

namespace GuildRoom
{
    public class AuthorityManager : IAuthorityManager
    {
        public AuthorityManager(int player_no)
        {
            m_player_no = player_no;
        }

        #region implement Interface IAuthorityManager
        public Coroutine Update()
        {
            // ギルド情報を取得する
            ConnectCounter.GetInstance().PlusCount();
            return CommonApi.GetGuildInfoStart(
                (global::GuildInfo guild_info, GuildMemberInfo[] member_infos) =>
                {
                    // Lowers the counter raised before the request, then recomputes m_authority
                    // from scratch rather than keeping an earlier value.
                    ConnectCounter.GetInstance().MinusCount();
                    // ギルド長
                    m_authority = guild_info.leader_no == m_player_no;
                    foreach (var info in member_infos)
                    {
                        if (info.charactor_no == m_player_no)
                        {
                            // ギルド副長
                            m_authority |= info.sub_leader_flg > 0;
                        }
                    }
                },
                0, true, true, true
            );
        }

        public bool authority { get { return m_authority; } }
        #endregion

        /// <summary>
        /// プレイヤー番号
        /// </summary>
        private int m_player_no = 0;

        /// <summary>
        /// 権限を持っているか
        /// </summary>
        private bool m_authority = false;
    }
}
