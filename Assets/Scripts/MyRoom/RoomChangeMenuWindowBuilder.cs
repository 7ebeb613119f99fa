/*
 * Assembles the room change menu through the UIFactory. Its buttons open the housing, permission
 * and model room menus, the purchase window or, for a chosen room bar, a room change window for
 * that bar's metadata, and close passes the factory's finished callback. The room list loads
 * asynchronously: SetRooms starts the update and hands room_list.rooms to the window in the
 * callback, but only if m_window is non-null at that point. CreateWindow has to run before the
 * other setters.
 */
using UnityEngine;

namespace MyRoom
{
    /// <summary>
    /// ルーム変更メニュー窓 - Builder:生成担当
    /// </summary>
    public class RoomChangeMenuWindowBuilder : IRoomChangeMenuWindowBuilder
    {
        /// <summary>
        /// ルーム変更メニュー窓 
        /// </summary>
        private RoomChangeMenuWindow m_window;

        /// <summary>
        /// Factoryクラス
        /// </summary>
        private UIFactory m_factory;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public RoomChangeMenuWindowBuilder(UIFactory factory)
        {
            m_factory = factory;
        }

        /// <summary>
        /// ウインドウ生成.
        /// </summary>
        public void CreateWindow()
        {
            m_window = RoomChangeMenuWindow.Create();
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
            m_window.SetPermissionButtonCommand(() =>
            {
                // 権限メニュー窓の作成
                m_factory.CreatePermissionMenuWindow();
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
            m_window.SetCloseButtonCommand(m_factory.finished);
        }

        /// <summary>
        /// ルームのセット.
        /// </summary>
        public void SetRooms()
        {
            IChangeRoomListAcquisition room_list = m_factory.operations.change_room_list_acquisition;

            // m_window is checked inside the callback, not at registration, because it is read
            // when the update completes.
            room_list.UpdateStart(() =>
            {
                // ルーム生成済み
                if (m_window != null)
                {
                    // rooms is read after the update has finished, so the window receives the
                    // loaded list.
                    m_window.SetRooms(room_list.rooms);
                }
            });
        }

        /// <summary>
        /// ルーム選択のコマンド.
        /// </summary>
        public void SetRoomBarCommand()
        {
            // The clicked bar's metadata is forwarded unchanged to CreateRoomChangeWindow.
            m_window.SetRoomBarCommand((RoomBar.BarMetaData meta_data) =>
            {
                // ルームチェンジ窓を生成
                m_factory.CreateRoomChangeWindow(meta_data);
            });
        }

        /// <summary>
        /// ルームを買うボタンのコマンド.
        /// </summary>
        public void SetRoomBuyButtonCommand()
        {
            // Opens the purchase window, whose cancel button comes back to this menu.
            m_window.SetRoomBuyButtonCommand(() =>
            {
                // ルーム購入窓を生成
                m_factory.CreateRoomBuyWindow();
            });
        }

        /// <summary>
        /// ルーム変更メニュー窓を取得.
        /// </summary>
        /// <returns></returns>
        public RoomChangeMenuWindow GetWindow()
        {
            // Returns null if CreateWindow has not run.
            return m_window;
        }

    } // class RoomChangeMenuWindowBuilder

} // namespace MyRoom
