/*
 * Assembles a recipe selection window by calling an IRecipeSelectWindowBuilder's steps in one
 * fixed order, then returns the window that builder holds.
 */
namespace MyRoom
{
    /// <summary>
    /// 家具作成画面ディレクタークラス
    /// </summary>
    public class RecipeSelectWindowDirector
    {
        /// <summary>
        /// The window is created first, then manager, preview factory, recipes and money are set,
        /// and the three button commands come last.
        /// </summary>
        public RecipeSelectWindow Create
            (IRecipeSelectWindowBuilder builder)
        {
            //Window作成
            builder.CreateWindow();
            //作成するAIロボクラスをセットする
            builder.SetFurnitureCreateManager();
            //装飾品ステータスプレビュークラスをセットする
            builder.SetFurnitureStatusPreviewInfoFactory();
            //レシピをセットする
            builder.SetRecipes();
            //所持金クラスをセットする
            builder.SetPossessionG();
            //閉じるボタン用のコマンドをセットする
            builder.SetCloseButtonCommand();
            //届けるボタン用のコマンドをセットする
            builder.SetDeliverButtonCommand();
            //ショップへ戻る用のコマンドセットする
            builder.SetShopReturnCommand();

            // The result is read from the same builder the steps were run on.
            return builder.GetWindow();
        }
    }
}
