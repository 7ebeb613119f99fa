/*
 * Loads the guild-versus-guild ranking for the chosen period, plus the player's own guild entry,
 * as a coroutine that ends by invoking the caller's callback. UpdateRankingListTask first looks up
 * the player's guild number. It hands that number to a PvPTotalRankingContext, which receives the
 * ranking request's data, and then copies the list and own entry out of that context. When the own
 * entry is missing, a separate score request builds one. period_type must be set before starting,
 * and ranking_list and my_ranking hold the results once the callback has run.
 */
using System.Collections;
using System.Collections.Generic;

namespace PvPRanking
{
    /// <summary>
    /// GVGランキングのデータ獲得
    /// </summary>
    public class GvGRankingAcquisition : IRankingListAcquisition, IGvGRankingAcquisition
    {
        private PeriodType m_period_type;
        /// <summary>
        /// Starts as an empty array so ranking_list is not null before the first update finishes.
        /// </summary>
        private RankingBar.BarMetaData[] m_ranking_list = new RankingBar.BarMetaData[0];
        private RankingBar.BarMetaData m_my_ranking = new RankingBar.BarMetaData();

        /// <summary>
        /// コンストラクタです
        /// </summary>
        public GvGRankingAcquisition() { }

        /// <summary>
        /// ランキングデータのリストのプロパティ
        /// </summary>
        public RankingBar.BarMetaData[] ranking_list
        {
            get { return m_ranking_list; }
        }

        /// <summary>
        /// 自分のランキング情報のプロパティ
        /// </summary>
        public RankingBar.BarMetaData my_ranking
        {
            get { return m_my_ranking; }
        }

        /// <summary>
        /// 期間のタイプのプロパティ
        /// </summary>
        public PeriodType period_type
        {
            get { return m_period_type; }
            set { m_period_type = value; }
        }

        /// <summary>
        /// ランキングの更新開始
        /// </summary>
        public UnityEngine.Coroutine UpdateRankingListStart(System.Action dst)
        {
            return CommonUtilBase.StartCoroutine(UpdateRankingListTask(dst));
        }

        /// <summary>
        /// ランキングの更新
        /// </summary>
        public IEnumerator UpdateRankingListTask(System.Action dst)
        {
            // The connection count is raised once for the whole sequence of requests and lowered
            // only after the last one, just before dst is invoked.
            ConnectCounter.GetInstance().PlusCount();

            // Stays 0 when the player has no guild name, and that 0 is what the ranking context
            // and any fallback entry receive.
            int guild_no = 0;

            // 所属ギルドの番号を取得
            if (!string.IsNullOrEmpty(PlayerController.inst.guildName))
            {
                yield return CommonApi.GetGuildInfoStart((guild_info, member_infos) =>
                {
                    guild_no = guild_info.guild_no;
                }, 0, false);
            }

            var ranking_context = new PvPTotalRankingContext(guild_no, 1);

            // Any period type other than these two makes no ranking request, and the context's
            // values are copied as they are.
            switch (m_period_type)
            {
                case PeriodType.ThisWeek:
                    yield return CommonApi.PvpGetTotalRankingStart(ranking_context.GetRankingDatas, PvpTotalRankingCorse.Guild);
                    break;
                case PeriodType.LastWeek:
                    yield return CommonApi.PvpGetLastWeekTotalRankingStart(ranking_context.GetRankingDatas, PvpTotalRankingCorse.Guild, 0, 1);
                    break;
            }

            m_ranking_list = ranking_context.ranking_list;
            m_my_ranking = ranking_context.my_ranking;

            // ランキング外の場合はギルドのスコアを取得
            if (m_my_ranking == null)
            {
                yield return CommonApi.GetGuildPvpScoreStart(score =>
                {
                    m_my_ranking = new RankingBar.BarMetaData(0, guild_no, PlayerController.inst.guildName, 0, score, 0, 1);
                });
            }

            ConnectCounter.GetInstance().MinusCount();
            dst.Invoke();
        }

        /// <summary>
        /// ランキングバーに表示する名前の取得
        /// </summary>
        public string GetDisplayName()
        {
            return StringTable.GetStringTable(StringTable.TableData.AB002000);
        }
    }
}
