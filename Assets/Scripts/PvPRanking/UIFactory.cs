/*
 * Creates the ranking screens and carries the state they share: the operations set and the
 * finished callback. Each Create method makes a new director and hands it a new builder that
 * receives this factory, so every screen reaches the same operations and callback through it.
 * UIClient assigns operations before calling any Create method.
 */
using UnityEngine;

namespace PvPRanking
{
    /// <summary>
    /// UI関連のファクトリー
    /// </summary>
    public class UIFactory
    {
        //案内人の操作一覧
        private Operations m_operations = null;
        /// <summary>
        /// Set only by the constructor; the finished property exposes it read-only.
        /// </summary>
        private System.Action m_finished = null;

        /// <summary>
        /// コンストラクタです
        /// </summary>
        public UIFactory(System.Action finished)
        {
            m_finished = finished;
        }

        /// <summary>
        /// 案内人の操作一覧のプロパティ
        /// </summary>
        public Operations operations
        {
            get{ return m_operations; }
            set{ m_operations = value; }
        }

        /// <summary>
        /// 終了時のアクション
        /// </summary>
        public System.Action finished
        {
            get { return m_finished; }
        }

        /// <summary>
        /// ランキングメニュー画面の作成
        /// </summary>
        public RankingMenuWindow CreateRankingMenuWindow()
        {
            //-------------------
            // ランキングメニュー画面の作成
            //-------------------
            var director = new RankingMenuWindowDirector();
            return director.Create(new RankingMenuWindowBuilder(this));
        }

        /// <summary>
        /// ランキング画面の作成
        /// </summary>
        public RankingWindow CreateRankingWindow(RankingType ranking_type)
        {
            //-------------------
            // ランキング画面の作成
            //-------------------
            var director = new RankingWindowDirector();
            return director.Create(new RankingWindowBuilder(this, ranking_type));
        }
        
        // LeagueのみのRankingWindow生成
        public RankingWindow CreateRankingWindowLeagueOnly()
        {
            //-------------------
            // ランキング画面の作成
            //-------------------
            var director = new RankingWindowDirector();
            // The league-only path always uses RankingType.League and the director's
            // CreateLeagueOnly sequence rather than its regular Create.
            return director.CreateLeagueOnly(new RankingWindowBuilder(this, RankingType.League));
        }
    }
}
