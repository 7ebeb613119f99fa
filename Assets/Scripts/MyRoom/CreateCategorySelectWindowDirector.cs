/*
 * Drives any ICreateCategorySelectWindowBuilder through one fixed sequence: create the window,
 * apply the category as the craft kind, fill the category bars, wire the OK and cancel commands,
 * then return the result. Window creation comes first because every later step configures that
 * window.
 */
using UnityEngine;

namespace MyRoom
{
    /// <summary>
    /// パーツカテゴリー選択用ページ生成 - Director:生成担当
    /// </summary>
    public class CreateCategorySelectWindowDirector
    {

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public CreateCategorySelectWindowDirector()
        {
        }

        /// <summary>
        /// 生成.
        /// </summary>
        public CreateCategorySelectWindow Create(ICreateCategorySelectWindowBuilder builder, MyRoomRecipeCategoryElement.CATEGORY category)
        {
            // ウインドウを生成
            builder.CreateWindow();

            // セット
            builder.SetCreateKind(category);
            builder.SetFurnitureCategories();
            builder.SetOKButtonCommand();
            builder.SetCancelButtonCommand();

            // ページを戻す
            return builder.GetCreateCategoryWindow();
        }

    } // class CreateCategorySelectWindowDirector
} // namespace MyRoom
