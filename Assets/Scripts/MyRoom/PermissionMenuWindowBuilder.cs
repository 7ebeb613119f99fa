/*
 * Assembles the permission menu window, whose buttons lead to other windows. Housing, room change,
 * model room, permission edit and publish setting requests all go through the shared UIFactory,
 * and close hands over the factory's finished callback. CreateWindow must run before the setters
 * because they all use m_window. The approved character list is fetched asynchronously:
 * SetPermissionCharacters starts the update and fills the window only when it completes, and skips
 * the fill if m_window is null by then.
 */
using UnityEngine;

namespace MyRoom
{
    /// <summary>
    /// 権限メニュー窓 - Builder:生成担当
    /// </summary>
    public class PermissionMenuWindowBuilder : IPermissionMenuWindowBuilder
    {
        /// <summary>
        /// 権限メニュー窓 
        /// </summary>
        private PermissionMenuWindow m_window;

        /// <summary>
        /// Factoryクラス
        /// </summary>
        private UIFactory m_factory;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="factory"></param>
        public PermissionMenuWindowBuilder(UIFactory factory)
        {
            m_factory = factory;
        }

        /// <summary>
        /// ウインドウ生成.
        /// </summary>
        public void CreateWindow()
        {
            m_window = PermissionMenuWindow.Create();
        }

        /// <summary>
        /// ハウジングボタンのコマンドを設定.
        /// </summary>
        public void SetHousingButtonCommand()
        {
            // Each command is a lambda, so the factory method runs when the button is pressed
            // rather than while the window is built.
            m_window.SetHousingButtonCommand(() =>
            {
                // ハウジングメニュー窓の作成を依頼
                m_factory.CreateHousingMenuWindow();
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
            // Closing uses the factory's finished callback directly instead of opening another
            // window.
            m_window.SetCloseButtonCommand(m_factory.finished);
        }

        /// <summary>
        /// 権限キャラクターのセット.
        /// </summary>
        public void SetPermissionCharacters()
        {
            IApprovedListAcquisition approved_character_list = m_factory.operations.approved_list_acquisition;

            // The window is filled inside the completion callback, not right after UpdateStart,
            // because the list is not ready until the update finishes.
            approved_character_list.UpdateStart(() =>
            {
                // 権限キャラクター生成済み
                if (m_window != null)
                {
                    // approved_characters is read inside the callback, after the update has
                    // finished.
                    m_window.SetPermissionCharacters(approved_character_list.approved_characters);
                }
            });
        }

        /// <summary>
        /// 編集ボタンのコマンドを設定.
        /// </summary>
        public void SetEditButtonCommand()
        {
            m_window.SetEditButtonCommand(() =>
            {
                // Opens the edit window, whose back button in turn reopens this menu.
                m_factory.CreatePermissionEditWindow();   
            });
        }

        /// <summary>
        /// 公開設定ボタンのコマンドを設定.
        /// </summary>
        public void SetPublishSettingButtonCommand()
        {
            m_window.SetPublishSettingButtonCommand(() =>
            {
                // The publish setting window's back button also returns to this menu.
                m_factory.CreatePublishSettingWindow();
            });
        }

        /// <summary>
        /// 権限メニュー窓を取得.
        /// </summary>
        /// <returns></returns>
        public PermissionMenuWindow GetWindow()
        {
            return m_window;
        }

    } // class PermissionMenuWindowBuilder

} // namespace MyRoom
