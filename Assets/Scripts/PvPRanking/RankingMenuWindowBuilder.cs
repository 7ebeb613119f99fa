/*
 * Assembles a RankingMenuWindow for the director. CreateWindow must come first because every other
 * step uses m_window. Each button command deletes the menu before handing control to the UI
 * factory, which either opens a ranking window of the chosen type or is told the flow has
 * finished.
 */
using System;
using UnityObject = UnityEngine.Object;


namespace PvPRanking {

	/// <summary>
	/// ランキングメニューウィンドウ
	/// </summary>
	public class RankingMenuWindowBuilder : IRankingMenuWindowBuilder{

		/// <summary>
		/// Set by CreateWindow. The button lambdas read this field when clicked, not when they are
		/// built.
		/// </summary>
		private RankingMenuWindow m_window;
		private UIFactory m_factory;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="factory">UI系のファクトリー</param>
		public RankingMenuWindowBuilder(UIFactory factory){
			m_factory = factory;
		}


		/// <summary>
		/// ランキングメニューウィンドウの作成
		/// </summary>
		public void CreateWindow(){
			m_window = RankingMenuWindow.Create();
		}


		/// <summary>
		/// 対人ランキングボタンのコマンドをセット
		/// </summary>
		public void SetPvPRankingButtonCommand(){
			m_window.SetPvPRankingButtonCommand( () => {
				if(m_window != null){
					m_window.Delete();
				}
				m_factory.CreateRankingWindow(RankingType.PvP);
			} );
		}


		/// <summary>
		/// ギルド対抗ランキングボタンのコマンドをセット
		/// </summary>
		public void SetGvGRankingButtonCommand(){
			m_window.SetGvGRankingButtonCommand( () => {
				if(m_window != null){
					m_window.Delete();
				}
				m_factory.CreateRankingWindow(RankingType.GvG);
			} );
		}


		/// <summary>
		/// リーグ優勝数ボタンのコマンドをセット
		/// </summary>
		public void SetLeagueRankingButtonCommand(){
			m_window.SetLeagueRankingButtonCommand( () => {
				if(m_window != null){
					m_window.Delete();
				}
				m_factory.CreateRankingWindow(RankingType.League);
			} );
		}


		/// <summary>
		/// 閉じるボタンのコマンドをセット
		/// </summary>
		public void SetCloseButtonCommand(){
			m_window.SetCloseButtonCommand( () => {
				if(m_window != null){
					m_window.Delete();
				}
				// Closing ends the flow through the factory instead of opening another window.
				m_factory.finished();
			} );

		}


		/// <summary>
		/// ヘルプブック要素の指定
		/// </summary>
		public void SetHelpBookElement(){
			m_window.SetHelpBookElement();
		}


		public RankingMenuWindow GetWindow(){
			return m_window;
		}
	}

}
