/*
 * Overrides the end-of-transition step for the unlock screen. When a slot lock manager has been
 * assigned, it runs the unlock first and passes the base Execute as its continuation; otherwise it
 * falls straight through to the base behaviour.
 */
using GuildRoom;
using UnityEngine;

namespace GuildRoom
{
    /// <summary>
    ///  ロック解除画面に遷移アニメーションを終えた際の対応を記載
    /// </summary>
    public class LockReleaseChangeWindowComponent : ChangeWindowComponent
    {
        /// <summary>スロットのロック状態を管理するマネージャーを設定</summary>
        public ISlotLockManager slot_lock_manager { set { m_slot_lock_manager = value; } }

        /// <summary>遷移アニメーションを終えた際の対応を記載</summary>
        public override void Execute()
        {
            //独自処理があるので上書き
            if (m_slot_lock_manager != null)
            {
                //ロック解除実行
                m_slot_lock_manager.LockRelease(base.Execute);
                // Returning here keeps base.Execute from running a second time, since it was
                // handed to the lock manager to invoke.
                return;
            }

            base.Execute();
        }

        /// <summary>スロットのロック状態を管理するマネージャー</summary>
        private ISlotLockManager m_slot_lock_manager;
    }
}
