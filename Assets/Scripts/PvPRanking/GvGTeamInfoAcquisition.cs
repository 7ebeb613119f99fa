/*
 * Fetches one guild's name and member list for a team screen, then invokes the caller's callback.
 * The guild number fixed at construction is passed to the guild-info request. Its callback lowers
 * the connection count, copies the guild name and rebuilds the member array with one entry per
 * returned member. Only then does it call dst, so member_list and name are complete when dst runs.
 */
using UnityEngine;

namespace PvPRanking
{
    /// <summary>
    /// ギルドのチーム情報の取得
    /// </summary>
    public class GvGTeamInfoAcquisition : ITeamInfoAcquisition
    {
        int m_guild_no = 0;
        /// <summary>
        /// Empty until the request returns, so readers never see null.
        /// </summary>
        TeamMemberBar.BarMetaData[] m_member_list = new TeamMemberBar.BarMetaData[0];
        string m_name = string.Empty;

        /// <summary>
        /// コンストラクタです
        /// </summary>
        public GvGTeamInfoAcquisition(int guild_no)
        {
            m_guild_no = guild_no;
        }

        /// <summary>
        /// メンバーのリスト
        /// </summary>
        public TeamMemberBar.BarMetaData[] member_list
        {
            get { return m_member_list; }
        }

        /// <summary>
        /// 名前
        /// </summary>
        public string name
        {
            get { return m_name; }
        }

        /// <summary>
        /// 情報の取得開始
        /// </summary>
        public Coroutine UpdateStart(System.Action dst)
        {
            // The count raised here is lowered inside the request callback, not when this method
            // returns.
            ConnectCounter.GetInstance().PlusCount();

            return CommonApi.GetGuildInfoStart((guild_info, member_infos) =>
            {
                ConnectCounter.GetInstance().MinusCount();

                m_name = guild_info.name;

                var count = member_infos.Length;
                m_member_list = new TeamMemberBar.BarMetaData[count];

                for (int index = 0; index < count; index++)
                {
                    var member_info = member_infos[index];
                    m_member_list[index] = new TeamMemberBar.BarMetaData(member_info.charactor_no, member_info.name, member_info.lv, member_info.job_no);
                }

                dst.Invoke();
            }, m_guild_no, true);
        }
    }
}
