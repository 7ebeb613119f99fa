/*
 * Console window that, after the base packet load, fetches the player's WvW rank behind a
 * connection dialog, then opens a heal confirmation window given that rank when the selected skill
 * bar entry is a heal menu, falling back to the base confirmation otherwise.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace WvWConsole
{
    /// <summary>
    /// WvW コンソールウィンドウ2
    /// </summary>
    public class MainWindow2 : WvWObjectConsoleWindow
    {
        /// <summary>
        /// Set only by the LoadPacket callback and stays 0 until that request answers, so a heal
        /// confirm opened earlier receives rank 0.
        /// </summary>
        private int m_wvw_rank;

        /// <summary>
        /// 作る
        /// </summary>
        public static MainWindow2 Create(int id)
        {
            MainWindow2 window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ModuleWvW/MainWindow2").GetComponent<MainWindow2>();

            window.Id = id;
            
            return window;
        }

        /// <summary>
        /// パケットの読み込み
        /// </summary>
        protected override IEnumerator LoadPacket()
        {
            yield return base.LoadPacket();

            CommonUtilBase.CreateConnectDialog();

            yield return CommonApi.WvWGetRankInfo(response => { m_wvw_rank = response.RankId; });

            // The dialog is closed only after the rank request has finished.
            CommonUtilBase.DeleteConnectDialog();
        }

        /// <summary>
        /// 確認ウィンドウの作成
        /// </summary>
        protected override WvWObjectConsoleConfirmWindow CreateWvWObjectConsoleConfirmWindow(Action<bool> result)
        {
            WvWControlObjectMenuElement info = this.GetSelectSkillBarData();

            // 回復の場合
            if(info.isHealMenu == true)
            {
                return HealConfirmWindow.Create(result, this.GetSelectSkillBarData(), this.GetInputCrystalCount(), m_wvw_rank);
            }

            // Non-heal entries keep the base class confirmation window.
            return base.CreateWvWObjectConsoleConfirmWindow(result);
        }
    }
}
