/*
 * Two classes fetch a ranking for display, one for league play and one for PvP, and hand the
 * server data to PvPTotalRankingContext. That context sorts the entries, turns each one into a
 * RankingBar.BarMetaData row and picks out the row whose id matches the local player. Before
 * calling UpdateRankingListStart, a caller sets search_type, period_type and job_id. The coroutine
 * picks the request from those values and waits on it, then stores ranking_list and my_ranking and
 * only then invokes the callback. If the player is not in the returned list, a fallback row is
 * built. GetDisplayName builds the screen title from the same settings through StringTable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace PvPRanking
{
    /// <summary>
    /// ランキングリスト取得クラス
    /// </summary>
    public class LeagueRankingAcquisition : IRankingListAcquisition, ILeagueRankingAcquisition
    {
        //====================================================
        // クラス変数
        //====================================================

        /// <summary>
        /// 検索タイプ変数
        /// </summary>
        private SearchType m_search_type;

        /// <summary>
        /// 期間タイプ変数
        /// </summary>
        private PeriodType m_period_type;

        /// <summary>
        /// ランキングリスト情報コンテナ変数
        /// </summary>
        private RankingBar.BarMetaData[] m_ranking_list = new RankingBar.BarMetaData[0];

        /// <summary>
        /// 自分のランキング情報コンテナ
        /// </summary>
        private RankingBar.BarMetaData m_my_ranking = new RankingBar.BarMetaData();

        /// <summary>
        /// 職業ID変数
        /// </summary>
        private int m_job_id = GameConstants.FEATURE_ID_NOVICE;

        //====================================================
        // メンバ変数プロパティ定義
        //====================================================

        /// <summary>
        /// ランキングリスト情報コンテナ プロパティ
        /// </summary>
        public RankingBar.BarMetaData[] ranking_list => m_ranking_list;

        /// <summary>
        /// 自分のランキング情報コンテナ プロパティ
        /// </summary>
        public RankingBar.BarMetaData my_ranking => m_my_ranking;

        /// <summary>
        /// 検索タイプ プロパティ
        /// </summary>
        public SearchType search_type
        {
            get => m_search_type;

            // Nothing here triggers a new request; the value is read only when
            // UpdateRankingListTask or GetDisplayName runs next.
            set => m_search_type = value;
        }

        /// <summary>
        /// 職業ID変数プロパティ
        /// </summary>
        public int job_id
        {
            get => m_job_id;

            // In this league class, the job id reaches the server only when search_type is
            // Feature, and GetDisplayName reads it only when search_type is not Total.
            set => m_job_id = value;
        }

        /// <summary>
        /// 期間タイプ変数プロパティ
        /// </summary>
        public PeriodType period_type
        {
            get => m_period_type;

            // ThisWeek and LastWeek choose different CommonApi endpoints in UpdateRankingListTask;
            // in the fallback for a player missing from the list, they also choose between a real
            // status lookup and a zeroed row.
            set => m_period_type = value;
        }

        //====================================================
        // メンバ関数定義
        //====================================================
        /// <summary>
        /// ランキング情報など更新を開始する
        /// </summary>
        /// <param name="dst">ランキング情報などを設定するデリゲート</param>
        /// <returns>ランキングリスト取得コルーチン</returns>
        public UnityEngine.Coroutine UpdateRankingListStart(Action dst)
        {
            // The Coroutine is returned so a caller can yield on it; dst still runs at the very
            // end of UpdateRankingListTask, after both properties are updated.
            return CommonUtilBase.StartCoroutine(UpdateRankingListTask(dst));
        }

        /// <summary>
        /// ランキング情報など更新するタスク
        /// </summary>
        /// <param name="dst">ランキング情報などを設定するデリゲート</param>
        /// <returns>通信が終了するまで待機</returns>
        public IEnumerator UpdateRankingListTask(Action dst)
        {
            // This increment is paired with the MinusCount just before dst, so the counter stays
            // raised for the whole request, including the optional status lookup.
            ConnectCounter.GetInstance().PlusCount();
            // The callback lambdas write into this local, and it holds the server response once
            // the yielded request coroutine finishes.
            LeaguePvRankingResponse reague_ranking_response = null;
            // The outer switch picks this week or last week; the inner switch picks the overall
            // ranking (RankingType.Total) or the per-job ranking (RankingType.Job with m_job_id).
            switch (m_period_type)
            {
                case PeriodType.ThisWeek:
                    switch (m_search_type)
                    {
                        case SearchType.Total:
                            yield return CommonApi.LeagueGetPvRankingStart((response) => reague_ranking_response = response,
                                                                           LeagueUtil.RankingType.Total);
                            break;
                        case SearchType.Feature:
                            yield return CommonApi.LeagueGetPvRankingStart((response) => reague_ranking_response = response,
                                                                           LeagueUtil.RankingType.Job,
                                                                           m_job_id);
                            break;
                    }
                    break;
                case PeriodType.LastWeek:
                    switch (m_search_type)
                    {
                        case SearchType.Total:
                            yield return CommonApi.LeagueGetLastPvRankingStart((response) => reague_ranking_response = response,
                                                                               LeagueUtil.RankingType.Total);
                            break;
                        case SearchType.Feature:
                            yield return CommonApi.LeagueGetLastPvRankingStart((response) => reague_ranking_response = response,
                                                                               LeagueUtil.RankingType.Job,
                                                                               m_job_id);
                            break;
                    }
                    break;
            }

            // The player number is the key used to find the player's own row in the returned
            // ranking.
            var player_no = PlayerController.inst.fieldPlayer.playerNo;
            // Ranking type 2 makes the context sort by sort_index and take each row's rank from
            // league_RankingRank instead of rankingRank.
            var context = new PvPTotalRankingContext(player_no, 2);
            // The league response wraps the entry array in infoS, which the context sorts and
            // converts in place.
            context.GetRankingDatas(reague_ranking_response.infoS);
            m_ranking_list = context.ranking_list;

            // The context sets my_ranking to null whenever no entry's character_no equals
            // player_no, and that null triggers the fallback below.
            m_my_ranking = context.my_ranking;
            if (m_my_ranking == null)
            {
                switch (m_period_type)
                {
                    case PeriodType.ThisWeek:
                        // For this week, the player's own standing comes from the league status
                        // call, which is yielded so the row exists before dst runs.
                        yield return CommonApi.LeagueStatusGetStart((response) =>
                        {
                            // The overall rank is the default, and it is replaced by the per-job
                            // rank when a job ranking is shown; score comes from rank_point and
                            // the league rank from response.rank.
                            var ranking = response.total_ranking_rank;
                            if (m_search_type == SearchType.Feature)
                            {
                                ranking = response.feture_ranking_rank;
                            }
                            m_my_ranking = new RankingBar.BarMetaData(ranking,
                                                                      player_no,
                                                                      PlayerController.inst.fieldPlayer.playerName,
                                                                      (int)PlayerController.inst.playerStatus.level,
                                                                      response.rank_point,
                                                                      response.rank,
                                                                      2);
                        });
                        break;
                    case PeriodType.LastWeek:
                        // For last week there is no status lookup; the row gets the NONION table
                        // string as its name and zero for ranking, level, score and league rank,
                        // keeping ranking type 2.
                        m_my_ranking = new RankingBar.BarMetaData(0,
                                                                  player_no,
                                                                  StringTable.GetStringTable(StringTable.TableData.NONION),
                                                                  0,
                                                                  0,
                                                                  0,
                                                                  2);
                        break;
                }
            }
            // This decrement comes before dst, so the callback sees the request as finished.
            ConnectCounter.GetInstance().MinusCount();
            // By this point m_ranking_list and m_my_ranking are both assigned, so dst can read the
            // ranking_list and my_ranking properties.
            dst();
        }

        /// <summary>
        /// 文字列取得
        /// </summary>
        public string GetDisplayName()
        {
            JobElement job = null;
            string name = string.Empty;

            // A Total search returns the LEAGUE format filled with the RNKING string; every other
            // search type builds its title from the job whose id is m_job_id.
            if (m_search_type != SearchType.Total)
            {
                job = GlobalResources.GLOBAL_RESOURCES.jobData.FindByJobID(m_job_id);
                // The cast to object makes this a plain reference check and skips any user-defined
                // == operator on JobElement.
                if ((object)job == null)
                {
                    // An unknown job id falls back to the bare LEAGUE_RANKING string without the
                    // LEAGUE wrapper.
                    return StringTable.GetStringTable(StringTable.TableData.LEAGUE_RANKING);
                }
                name = string.Empty;
                // The job whose id equals FEATURE_ID_NOVICE uses its name as is; any other job
                // name is first put into the RNKING_TITLE format.
                if (job.id == GameConstants.FEATURE_ID_NOVICE)
                {
                    name = job.name;
                }
                else
                {
                    name = string.Format(StringTable.GetStringTable(StringTable.TableData.RNKING_TITLE), job.name);
                }
            }
            else
            {
                return string.Format(StringTable.GetStringTable(StringTable.TableData.LEAGUE), StringTable.GetStringTable(StringTable.TableData.RNKING));
            }

            // The job-based name is then placed into the LEAGUE format, the same outer format the
            // Total branch uses.
            return string.Format(StringTable.GetStringTable(StringTable.TableData.LEAGUE), name);
        }
    };

    /// <summary>
    /// ランキングリスト取得クラス
    /// </summary>
    public class PvPRankingAcquisition : IRankingListAcquisition, IPvPRankingAcquisition
    {
        //====================================================
        // クラス変数
        //====================================================

        /// <summary>
        /// 検索タイプ変数
        /// </summary>
        private SearchType m_search_type;

        /// <summary>
        /// 期間タイプ変数
        /// </summary>
        private PeriodType m_period_type;

        /// <summary>
        /// ランキングリスト情報コンテナ変数
        /// </summary>
        private RankingBar.BarMetaData[] m_ranking_list = new RankingBar.BarMetaData[0];

        /// <summary>
        /// 自分のランキング情報コンテナ
        /// </summary>
        private RankingBar.BarMetaData m_my_ranking = new RankingBar.BarMetaData();

        /// <summary>
        /// 職業ID変数
        /// </summary>
        private int m_job_id = GameConstants.FEATURE_ID_NOVICE;

        //====================================================
        // メンバ変数プロパティ定義
        //====================================================

        /// <summary>
        /// ランキングリスト情報コンテナ プロパティ
        /// </summary>
        public RankingBar.BarMetaData[] ranking_list => m_ranking_list;

        /// <summary>
        /// 自分のランキング情報コンテナ プロパティ
        /// </summary>
        public RankingBar.BarMetaData my_ranking => m_my_ranking;

        /// <summary>
        /// 検索タイプ プロパティ
        /// </summary>
        public SearchType search_type
        {
            get => m_search_type;

            set => m_search_type = value;
        }

        /// <summary>
        /// 職業ID変数プロパティ
        /// </summary>
        public int job_id
        {
            get => m_job_id;

            set => m_job_id = value;
        }

        /// <summary>
        /// 期間タイプ変数プロパティ
        /// </summary>
        public PeriodType period_type
        {
            get => m_period_type;

            set => m_period_type = value;
        }

        //====================================================
        // メンバ関数定義
        //====================================================
        /// <summary>
        /// ランキング情報など更新を開始する
        /// </summary>
        /// <param name="dst">ランキング情報などを設定するデリゲート</param>
        /// <returns>ランキングリスト取得コルーチン</returns>
        public UnityEngine.Coroutine UpdateRankingListStart(Action dst)
        {
            // This works like the league version: the returned Coroutine can be yielded on, and
            // dst fires once both properties are set.
            return CommonUtilBase.StartCoroutine(UpdateRankingListTask(dst));
        }

        /// <summary>
        /// ランキング情報など更新するタスク
        /// </summary>
        /// <param name="dst">ランキング情報などを設定するデリゲート</param>
        /// <returns>通信が終了するまで待機</returns>
        public IEnumerator UpdateRankingListTask(Action dst)
        {
            // Paired with the MinusCount before dst at the end of this coroutine.
            ConnectCounter.GetInstance().PlusCount();

            // Name and level are read here, before any request, and the fallback row below is
            // built from these values.
            var player_no = PlayerController.inst.fieldPlayer.playerNo;
            var name = PlayerController.inst.fieldPlayer.playerName;
            var level = (int)PlayerController.inst.playerStatus.level;
            // Ranking type 0 makes the context sort by pvp_point, highest first, and use
            // rankingRank for each row.
            var context = new PvPTotalRankingContext(player_no, 0);
            // The course sent to the server follows the search type: MIDDLE for Total and HIGH for
            // Feature.
            var corse = PvpTotalRankingCorse.MIDDLE;
            if (m_search_type == SearchType.Feature)
            {
                corse = PvpTotalRankingCorse.HIGH;
            }

            switch (m_period_type)
            {
                case PeriodType.ThisWeek:
                    // Unlike the league class, the callback fills the context directly, and
                    // m_job_id is sent for both search types.
                    yield return CommonApi.PvpGetTotalRankingStart((ranking_datas) => context.GetRankingDatas(ranking_datas),
                                                                   corse,
                                                                   0,
                                                                   m_job_id);
                    break;
                case PeriodType.LastWeek:
                    yield return CommonApi.PvpGetLastWeekTotalRankingStart((ranking_datas) => context.GetRankingDatas(ranking_datas),
                                                                           corse,
                                                                           0,
                                                                           m_job_id);
                    break;
            }

            // These are read after the yield, so they hold what the callback stored; if the
            // callback never ran, the context still has its initial empty array and null
            // my_ranking.
            m_ranking_list = context.ranking_list;
            m_my_ranking = context.my_ranking;
            // A null row means the local player's character_no was not among the entries returned
            // for this course and period.
            if (m_my_ranking == null)
            {
                // The fallback fetches only the player's PvP score; ranking and league rank are
                // set to 0 and ranking type to 0, with the name and level read before the request.
                yield return CommonApi.GetPvpScoreStart((score) =>
                {
                    m_my_ranking = new RankingBar.BarMetaData(0,
                                                              player_no,
                                                              name,
                                                              level,
                                                              score,
                                                              0,
                                                              0
                    );
                });
            }

            // Decremented before dst so the callback sees the request as finished.
            ConnectCounter.GetInstance().MinusCount();
            dst();
        }

        /// <summary>
        /// 文字列取得
        /// </summary>
        public string GetDisplayName()
        {
            JobElement job = null;
            string name = string.Empty;

            // This mirrors the league title logic, with PVP in place of LEAGUE as the outer
            // format.
            if (m_search_type != SearchType.Total)
            {
                job = GlobalResources.GLOBAL_RESOURCES.jobData.FindByJobID(m_job_id);
                if ((object)job == null)
                {
                    // An unknown job id returns the bare PVP_RANKING string.
                    return StringTable.GetStringTable(StringTable.TableData.PVP_RANKING);
                }
                name = string.Empty;
                // Only the novice job skips the RNKING_TITLE format and shows its raw job name.
                if (job.id == GameConstants.FEATURE_ID_NOVICE)
                {
                    name = job.name;
                }
                else
                {
                    name = string.Format(StringTable.GetStringTable(StringTable.TableData.RNKING_TITLE), job.name);
                }
            }
            else
            {
                // Total shows the PVP format filled with the generic RNKING string.
                return string.Format(StringTable.GetStringTable(StringTable.TableData.PVP), StringTable.GetStringTable(StringTable.TableData.RNKING));
            }
            // For example, a non-novice job gives PVP(RNKING_TITLE(job name)).
            return string.Format(StringTable.GetStringTable(StringTable.TableData.PVP), name);
        }
    };

    /// <summary>
    /// PvPランキング情報コンテキスト
    /// </summary>
    public class PvPTotalRankingContext
    {
        //====================================================
        // クラス変数
        //====================================================

        /// <summary>
        /// ランキングリスト情報コンテナ変数
        /// </summary>
        private RankingBar.BarMetaData[] m_ranking_list = new RankingBar.BarMetaData[0];

        /// <summary>
        /// 自分のランキング情報コンテナ
        /// </summary>
        private RankingBar.BarMetaData m_my_ranking;

        /// <summary>
        /// 自分のID
        /// </summary>
        private int m_my_id;

        /// <summary>
        /// ランキングの種類
        /// </summary>
        private int m_ranking_type;

        //====================================================
        // メンバ変数プロパティ定義
        //====================================================

        /// <summary>
        /// ランキングリスト情報コンテナ プロパティ
        /// </summary>
        public RankingBar.BarMetaData[] ranking_list => m_ranking_list;

        /// <summary>
        /// 自分のランキング情報コンテナ プロパティ
        /// </summary>
        public RankingBar.BarMetaData my_ranking => m_my_ranking;

        //====================================================
        // メンバ関数定義
        //====================================================

        /// <summary>
        /// 構築
        /// </summary>
        /// <param name="my_id">自分キャラのID</param>
        public PvPTotalRankingContext(int my_id, int ranking_type)
        {
            // my_id is compared with each entry's character_no to find the player's row;
            // ranking_type 2 selects the league sort and rank fields, and any other value selects
            // the PvP ones.
            m_my_id = my_id;
            m_ranking_type = ranking_type;
        }

        /// <summary>
        /// ランキングデータ取得
        /// </summary>
        /// <param name="ranking_datas">ランキングデータ</param>
        public void GetRankingDatas(PvpTotalRanking[] ranking_datas)
        {
            // Reset first so a player found in an earlier call does not stay as my_ranking when
            // this data set lacks them.
            m_my_ranking = null;
            // The output array has the same length as the input, and an empty input gives an empty
            // list with my_ranking null.
            int arry_size = ranking_datas.Length;
            m_ranking_list = new RankingBar.BarMetaData[arry_size];

            // Array.Sort reorders the caller's array in place, so the server array passed in ends
            // up in this sorted order.
            if (m_ranking_type == 2)
            {
                // Sorting by sort_index ascending: entries with sort_index 3, 1 and 2 come out as
                // 1, 2, 3.
                Array.Sort(ranking_datas, (ranking1, ranking2) => ranking1.sort_index - ranking2.sort_index);
            }
            else
            {
                // Subtracting in reverse order sorts by points, highest first: points 500 and 800
                // come out as 800 then 500.
                Array.Sort(ranking_datas, (ranking1, ranking2) => ranking2.pvp_point - ranking1.pvp_point);
            }

            for (int data_index = 0; data_index < arry_size; data_index++)
            {
                var ranking_data = ranking_datas[data_index];

                // The displayed rank comes from the server and is not derived from the position
                // after sorting.
                int rank = ranking_data.rankingRank;
                if (m_ranking_type == 2)
                {
                    rank = ranking_data.league_RankingRank;
                }

                // The ranking type is stored in each row, so each row records whether it came from
                // a league or PvP ranking.
                var ranking_bar_meta_data = new RankingBar.BarMetaData(
                ranking: rank,
                id: ranking_data.character_no,
                name: ranking_data.name,
                level: ranking_data.level,
                score: ranking_data.pvp_point,
                league_rank: ranking_data.league_rank,
                ranking_type: m_ranking_type
                );

                // Rows keep the sorted order, so index 0 is the first entry after sorting.
                m_ranking_list[data_index] = ranking_bar_meta_data;

                // If more than one entry matches the player's id, the last one in sorted order
                // becomes my_ranking.
                if (ranking_bar_meta_data.id == m_my_id)
                {
                    m_my_ranking = ranking_bar_meta_data;
                }
            }
        }
    };
}
