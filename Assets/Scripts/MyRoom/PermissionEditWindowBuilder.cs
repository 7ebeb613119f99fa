/*
 * Builds the permission edit window step by step for a director. CreateWindow has to run first
 * because every other step uses the window it stores. The manager and the approved-list
 * acquisition come from the factory's shared operations, and the back button asks the factory to
 * open the permission menu window. The friend limit arrives asynchronously: SetMaxCount starts an
 * update and passes the limit to the window only when the callback fires, after checking that a
 * window exists by then.
 */
using UnityEngine;

namespace MyRoom
{
    /// <summary>
    /// 権限編集窓 - Builder:生成担当
    /// </summary>
    public class PermissionEditWindowBuilder : IPermissionEditWindowBuilder
    {
        /// <summary>
        /// 権限編集窓
        /// </summary>
        private PermissionEditWindow m_window;

        /// <summary>
        /// UIファクトリー.
        /// </summary>
        private UIFactory m_factory;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="factory"></param>
        public PermissionEditWindowBuilder(UIFactory factory)
        {
            m_factory = factory;
        }

        /// <summary>
        /// 権限編集窓.
        /// </summary>
        public void CreateWindow()
        {
            m_window = PermissionEditWindow.Create();
        }

        /// <summary>
        /// 権限管理.
        /// </summary>
        public void SetPermissionManager()
        {
            m_window.SetPermissionManager(m_factory.operations.permission_manager);
        }

        /// <summary>
        /// コメント権限リスト取得.
        /// </summary>
        public void SetApprovedListAcquisition()
        {
            m_window.SetApprovedListAcquisition(m_factory.operations.approved_list_acquisition);
        }

        /// <summary>
        /// フレンド人数上限値のセット.
        /// </summary>
        public void SetMaxCount()
        {
            IPermissionLimitAcquisition permission_limit = m_factory.operations.permission_limit_acquisition;

            // The lambda reads permission_limit and m_window when the update completes, not when
            // it is registered.
            permission_limit.UpdateStart(() =>
            {
                // フレンド人数上限値取得済み
                if (m_window != null)
                {
                    // max_friend_count is read inside the callback, so the value from the finished
                    // update is used.
                    m_window.SetMaxCount(permission_limit.max_friend_count);
                }
            });
        }

        /// <summary>
        /// 戻るボタンのコマンド.
        /// </summary>
        public void SetBackButtonCommand()
        {
            // The factory is called only when the button is pressed, so building this window opens
            // no other window.
            m_window.SetBackButtonCommand(() =>
            {
                // 権限メニュー窓
                m_factory.CreatePermissionMenuWindow();
            });
        }

        /// <summary>
        /// 権限編集窓を取得.
        /// </summary>
        /// <returns></returns>
        public PermissionEditWindow GetWindow()
        {
            return m_window;
        }

    } // class PermissionEditWindowBuilder

} // namespace MyRoom
