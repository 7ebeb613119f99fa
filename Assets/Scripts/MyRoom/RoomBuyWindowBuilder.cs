/*
 * Builds the room purchase window. After CreateWindow, the setters hand it the room buy manager,
 * the purchasable room list acquisition and the held money acquisition from the factory's shared
 * operations, and wire its buttons. The housing, permission, room change and model room buttons
 * request those menus from the UIFactory, and close passes the factory's finished callback. Cancel
 * returns to the room change menu, the window whose buy button opens this one.
 */
using UnityEngine;

namespace MyRoom
{
    /// <summary>
    /// ルーム購入窓 - Builder:生成担当
    /// </summary>
    public class RoomBuyWindowBuilder : IRoomBuyWindowBuilder
    {
        /// <summary>
        /// ルーム購入窓.
        /// </summary>
        private RoomBuyWindow m_window;

        /// <summary>
        /// UIファクトリー.
        /// </summary>
        private UIFactory m_factory;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="factory"></param>
        public RoomBuyWindowBuilder(UIFactory factory)
        {
            m_factory = factory;
        }

        /// <summary>
        /// ウインドウ生成.
        /// </summary>
        public void CreateWindow()
        {
            m_window = RoomBuyWindow.Create();
        }

        /// <summary>
        /// ルームの購入管理.
        /// </summary>
        public void SetRoomBuyManager()
        {
            // Every setter dereferences m_window, so calling one before CreateWindow throws a
            // NullReferenceException.
            m_window.SetRoomBuyManager(m_factory.operations.room_buy_manager);
        }

        /// <summary>
        /// ハウジングボタンのコマンドを設定.
        /// </summary>
        public void SetHousingButtonCommand()
        {
            // Navigation lambdas call the factory only when pressed.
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
        /// 着せ替えボタンのコマンドを設定.
        /// </summary>
        public void SetRoomChangeButtonCommand()
        {
            // Goes to the same place as the cancel button; both rebuild the room change menu
            // through the factory.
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
            // Closing ends through the factory's finished callback instead of opening another
            // window.
            m_window.SetCloseButtonCommand(m_factory.finished);
        }

        /// <summary>
        /// 購入可能なルーム一覧.
        /// </summary>
        public void SetPurchaseRooms()
        {
            // Passes the acquisition object rather than a finished room list.
            m_window.SetPurchaseRooms(m_factory.operations.purchase_room_list_acquisition);
        }

        /// <summary>
        /// 所持金.
        /// </summary>
        public void SetPossessionMoney()
        {
            m_window.SetPossessionMoney(m_factory.operations.possession_money_acquisition);
        }

        /// <summary>
        /// つもどるボタンのコマンドを設定.
        /// </summary>
        public void SetCancelButtonCommand()
        {
            // Returns to the room change menu, whose room-buy button opened this window.
            m_window.SetCancelButtonCommand(() =>
            {
                // 着せ替えメニュー窓
                m_factory.CreateRoomChangeMenuWindow();
            });
        }

        /// <summary>
        /// ルーム購入窓を取得.
        /// </summary>
        /// <returns></returns>
        public RoomBuyWindow GetWindow()
        {
            // Returns null if CreateWindow was never called.
            return m_window;
        }

    } // class RoomBuyWindowBuilder

} // namespace MyRoom
