/*
 * Assembles a furniture buy window by calling the builder's setup steps in one fixed order, window
 * creation first and retrieval last, so each builder implementation only supplies the steps.
 */
using UnityEngine;

namespace MyRoom
{
    /// <summary>
    /// 家具購入ウィンドウディレクタ
    /// </summary>
    public class FurnitureBuyWindowDirector
    {
        /// <summary>
        /// 家具購入ウィンドウ構築処理
        /// </summary>
        /// <param name="builder">家具購入ウィンドウビルダー</param>
        public FurnitureBuyWindow Create(IFurnitureBuyWindowBuilder builder)
        {
            // ウィンドウ作成
            builder.CreateWindow();

            // 家具購入マネージャ設定
            builder.SetFurnitureBuyManager();

            // 家具ステータスプレビュー情報ファクトリ設定
            builder.SetFurnitureStatusPreviewInfoFactory();

            // 倉庫スタック設定
            builder.SetWarehouseStack();

            // 商品一覧設定
            builder.SetProducts();

            // 戻るボタン有効化設定
            builder.SetBackButtonCommand();

            // 所持金設定
            builder.SetPossessionG();

            // Returns whatever window the builder has assembled by this point.
            return builder.GetWindow();
        }
    }
}
