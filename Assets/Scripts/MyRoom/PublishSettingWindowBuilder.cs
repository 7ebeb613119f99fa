/*
 * Builds the publish setting window for a director: CreateWindow stores the window, and each
 * setter then either passes in the factory's publish setting manager or wires a button. The
 * navigation buttons ask the UIFactory for the housing, permission, room change or model room
 * menu. Close passes the factory's finished callback, and back returns to the permission menu,
 * which is the menu whose button opens this window.
 */
using UnityEngine;

namespace MyRoom
{
    /// <summary>
    /// 公開設定窓 - Builder:生成担当
    /// </summary>
    public class PublishSettingWindowBuilder : IPublishSettingWindowBuilder
    {
        /// <summary>
        /// 公開設定窓
        /// </summary>
        private PublishSettingWindow m_window;

        /// <summary>
        /// UIファクトリー.
        /// </summary>
        private UIFactory m_factory;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="factory"></param>
        public PublishSettingWindowBuilder(UIFactory factory)
        {
            m_factory = factory;
        }

        /// <summary>
        /// ウインドウ生成.
        /// </summary>
        public void CreateWindow()
        {
            m_window = PublishSettingWindow.Create();
        }

        /// <summary>
        /// 公開設定管理.
        /// </summary>
        public void SetPublishSettingManager()
        {
            // The manager comes from the factory's shared operations and is not created here.
            m_window.SetPublishSettingManager(m_factory.operations.publish_setting_manager);
        }

        /// <summary>
        /// ハウジングボタンのコマンドを設定.
        /// </summary>
        public void SetHousingButtonCommand()
        {
            m_window.SetHousingButtonCommand(() =>
            {
                // ハウジングメニュー窓の作成を依頼
                m_factory.CreateHousingMenuWindow();
            });
        }

        /// <summary>
        /// 権限ボタンのコマンドを設定.
        /// </summary>
        public void SetPermissionButtonCommand()
        {
            // Leads to the same permission menu as the back button; the two differ only in which
            // window control triggers them.
            m_window.SetPermissionButtonCommand(() =>
            {
                // 権限メニュー窓の作成
                m_factory.CreatePermissionMenuWindow();
            });
        }

        /// <summary>
        /// 着せ替えボタンのコマンドを設定.
        /// </summary>
        public void SetRoomChangeButtonCommand()
        {
            m_window.SetRoomChangeButtonCommand(() =>
            {
                // 着せ替えメニュー窓の作成
                m_factory.CreateRoomChangeMenuWindow();
            });
        }

        /// <summary>
        /// モデルルームのコマンドを設定.
        /// </summary>
        public void SetModelRoomButtonCommand()
        {
            m_window.SetModelRoomButtonCommand(() =>
            {
                // モデルルームメニュー窓の作成
                m_factory.CreateModelRoomMenuWindow();
            });
        }

        /// <summary>
        /// 閉じるボタンのコマンドを設定.
        /// </summary>
        public void SetCloseButtonCommand()
        {
            // Close ends through the factory's finished callback and opens no further window.
            m_window.SetCloseButtonCommand(m_factory.finished);
        }

        /// <summary>
        /// 決定・戻るボタンのコマンドを設定.
        /// </summary>
        public void SetBackButtonCommand()
        {
            // The lambdas call the factory only when pressed, so this builder's steps never open
            // another window themselves.
            m_window.SetBackButtonCommand(() =>
            {
                // 権限メニュー窓
                m_factory.CreatePermissionMenuWindow();
            });
        }

        /// <summary>
        /// 公開設定窓を取得.
        /// </summary>
        /// <returns></returns>
        public PublishSettingWindow GetWindow()
        {
            // Returns null if CreateWindow has not run.
            return m_window;
        }

    } // class PublishSettingWindowBuilder

} // namespace MyRoom
