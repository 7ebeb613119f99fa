using UnityEngine;

namespace MyRoom
{
    /// <summary>
    /// 納品窓 - Director:生成担当
    /// </summary>
    public class DeliverWindowDirector
    {
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public DeliverWindowDirector()
        {
        }

        /// <summary>
        /// 生成.
        /// </summary>
        public DeliverWindow Create(IDeliverWindowBuilder builder)
        {
            // ウインドウを生成
            builder.CreateWindow();

            // セット
            builder.SetDeliverManager();
            // The manager is set before the items, and the window must already exist; the items
            // come from the recipe_id set by the recipe select window.
            builder.SetDeliverItems();
            builder.SetCancelButtonCommand();

            // ページを戻す
            return builder.GetWindow();
        }

    } // class DeliverWindowDirector
} // namespace MyRoom
