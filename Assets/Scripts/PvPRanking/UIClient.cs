/*
 * Entry points that open the PvP ranking UI. Each method builds a fresh set of operations from an
 * OperationFactory and gives them to a UIFactory that holds dst as its finished callback. It then
 * resets the shared connection count and opens either the ranking menu or, in StartLeagueOnly,
 * just the league ranking window.
 */
using UnityEngine;

namespace PvPRanking
{
    /// <summary>
    /// PvPランキングのクライアント
    /// </summary>
    public class UIClient
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public UIClient() { }

        /// <summary>
        /// PvPランキングの開始
        /// </summary>
        public void Start(System.Action dst)
        {
            //-------------------
            // 各種オペレーションの作成
            //-------------------
            var operations = new Operations();
            operations.CreateOperations(new OperationFactory());

            var ranking_menu_window_factory = new UIFactory(dst);

            ranking_menu_window_factory.operations = operations;
            // Reset before any window is created so the requests started by the new windows count
            // from zero.
            ConnectCounter.GetInstance().ResetCount();

            ranking_menu_window_factory.CreateRankingMenuWindow();
        }

        // スペシャルリクエスト用のリーグの場合のみ表示する用
        public void StartLeagueOnly(System.Action dst)
        {
            //-------------------
            // 各種オペレーションの作成
            //-------------------
            var operations = new Operations();
            operations.CreateOperations(new OperationFactory());

            var ranking_menu_window_factory = new UIFactory(dst);

            ranking_menu_window_factory.operations = operations;
            ConnectCounter.GetInstance().ResetCount();

            ranking_menu_window_factory.CreateRankingWindowLeagueOnly();
        }
    }
}
