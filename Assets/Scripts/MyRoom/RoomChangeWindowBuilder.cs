using UnityEngine;

namespace MyRoom
{
    /// <summary>
    /// ルーム変更窓 - Builder:生成担当
    /// </summary>
    public class RoomChangeWindowBuilder : IRoomChangeWindowBuilder
    {
        /// <summary>
        /// ルーム変更窓 
        /// </summary>
        private RoomChangeWindow m_window;

        /// <summary>
        /// UIファクトリー.
        /// </summary>
        private UIFactory m_factory;

        /// <summary>
        /// ルーム.
        /// </summary>
        private RoomBar.BarMetaData m_meta_data;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="meta_data"></param>
        public RoomChangeWindowBuilder(UIFactory factory, RoomBar.BarMetaData meta_data)
        {
            // The room is fixed when the builder is constructed, so one builder always shows the
            // same room.
            m_factory = factory;
            m_meta_data = meta_data;
        }

        /// <summary>
        /// ウインドウ生成.
        /// </summary>
        public void CreateWindow()
        {
            // This must run before SetRoom and the other setters.
            m_window = RoomChangeWindow.Create();
        }

        /// <summary>
        /// ルーム変更管理.
        /// </summary>
        public void SetRoomChangeManager()
        {
            m_window.SetRoomChangeManager(m_factory.operations.room_change_manager);
        }

        /// <summary>
        /// ルーム移動に関する管理.
        /// </summary>
        public void SetRoomEnterManager()
        {
            // Changing a room and entering a room use separate managers, and the window receives
            // both.
            m_window.SetRoomEnterManager(m_factory.operations.room_enter_manager);
        }

        /// <summary>
        /// ルーム.
        /// </summary>
        public void SetRoom()
        {
            m_window.SetRoom(m_meta_data);
        }
        /// <summary>
        /// つもどるボタンのコマンドを設定.
        /// </summary>
        public void SetCancelButtonCommand()
        {
            // Cancel rebuilds the room change menu instead of returning to an existing one.
            m_window.SetCancelButtonCommand(() =>
            {
                // 着せ替えメニュー窓
                m_factory.CreateRoomChangeMenuWindow();
            });
        }

        /// <summary>
        /// ルームチェンジ窓を取得.
        /// </summary>
        /// <returns></returns>
        public RoomChangeWindow GetWindow()
        {
            return m_window;
        }

    } // class RoomChangeWindowBuilder
} // namespace MyRoom
