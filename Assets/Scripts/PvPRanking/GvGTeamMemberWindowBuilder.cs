/*
 * Builds a team member window for one guild for a director that calls its steps in order.
 * CreateWindow must run first, because SetTeamInfo and SetBackButtonCommand both use the stored
 * window. The back button deletes the window before running the caller's callback.
 */
using System;
using UnityObject = UnityEngine.Object;


namespace PvPRanking {

	/// <summary>
	/// 対人ランキングの/チームメンバー表示ウィンドウの構築者のクラス
	/// </summary>
	public class GvGTeamMemberWindowBuilder : ITeamMemberWindowBuilder{

		private int m_guild_no;
		private Action m_callback;
		private TeamMemberWindow m_window;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="guild_no">ギルド番号</param>
		/// <param name="dst">閉じるボタンが押された時の処理</param>
		public GvGTeamMemberWindowBuilder(int guild_no, Action dst){
			m_guild_no = guild_no;
			m_callback = dst;
		}


		/// <summary>
		/// チームメンバー表示ウィンドウの作成
		/// </summary>
		public void CreateWindow(){
			m_window = TeamMemberWindow.Create();
		}


		/// <summary>
		/// チーム情報の指定
		/// </summary>
		public void SetTeamInfo(){
			// The guild number given to the constructor is the only input to the team data source
			// handed to the window.
			m_window.SetTeamInfo(new GvGTeamInfoAcquisition(m_guild_no));
		}


		/// <summary>
		/// 戻るボタンのコマンドをセット
		/// </summary>
		public void SetBackButtonCommand(){
			m_window.SetBackButtonCommand( () => {
				if(m_window != null){
					m_window.Delete();
				}
				m_callback.Invoke();
			} );
		}


		public TeamMemberWindow GetWindow(){
			return m_window;
		}
	}

}
