/*
 * Builds a team member window by running a builder's steps in a fixed order. The window is created
 * first because the team info and back-button command are then applied to it, and the finished
 * window is returned.
 */
using UnityEngine;

namespace PvPRanking
{
    /// <summary>
    /// チームメンバー画面のディレクター
    /// </summary>
    public class TeamMemberWindowDirector
    {
        /// <summary>
        /// コンストラクタです
        /// </summary>
        public TeamMemberWindowDirector() { }

        /// <summary>
        /// チームメンバー画面の作成
        /// </summary>
        public TeamMemberWindow Create(ITeamMemberWindowBuilder builder)
        {
            builder.CreateWindow();

            builder.SetTeamInfo();

            builder.SetBackButtonCommand();

            return builder.GetWindow();
        }
    }
}
