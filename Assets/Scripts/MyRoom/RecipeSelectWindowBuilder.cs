/*
 * Configures the recipe selection window with the factory's shared operations: the furniture
 * create manager, the preview info factory, the recipe list acquisition and held money. Its close
 * button goes back to the category window for the category the window holds. Its deliver button
 * copies the selected recipe ID into both the delivery item list acquisition and the delivery
 * manager before opening the delivery window. The shop return button passes the factory's finished
 * callback.
 */
using UnityEngine;

namespace MyRoom
{
    /// <summary>
    /// レシピ選択窓 - 生成担当
    /// </summary>
    public class RecipeSelectWindowBuilder : IRecipeSelectWindowBuilder
    {
        /// <summary>
        /// レシピ選択窓 
        /// </summary>
        private RecipeSelectWindow m_window;

        /// <summary>
        /// Factory.
        /// </summary>
        private UIFactory m_factory;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="factory"></param>
        public RecipeSelectWindowBuilder(UIFactory factory)
        {
            m_factory = factory;
        }

        /// <summary>
        /// ウインドウ生成.
        /// </summary>
        public void CreateWindow()
        {
            m_window = RecipeSelectWindow.Create();
        }

        /// <summary>
        /// 家具出現管理.
        /// </summary>
        public void SetFurnitureCreateManager()
        {
            m_window.SetFurnitureCreateManager(m_factory.operations.furniture_create_manager);
        }

        /// <summary>
        /// 家具ステータス・プレビュー情報生成.
        /// </summary>
        public void SetFurnitureStatusPreviewInfoFactory()
        {
            m_window.SetFurnitureStatusPreviewInfoFactory(m_factory.operations.furniture_status_preview_info_factory);
        }

        /// <summary>
        /// レシピ一覧.
        /// </summary>
        public void SetRecipes()
        {
            // Passes the acquisition object itself rather than a ready list of recipes.
            m_window.SetRecipes(m_factory.operations.recipe_list_acquisition);
        }

        /// <summary>
        /// 所持G.
        /// </summary>
        public void SetPossessionG()
        {
            m_window.SetPossessionG(m_factory.operations.possession_money_acquisition);
        }

        /// <summary>
        /// 閉じるボタンのコマンドをセット.
        /// </summary>
        public void SetCloseButtonCommand()
        {
            // m_window.category is read when the button is pressed, so the category the window
            // holds at that moment is used.
            m_window.SetCloseButtonCommand(() =>
            {
                // パーツ選択窓
                m_factory.CreateCreateCategorySelectWindow(m_window.category);
            });
        }

        /// <summary>
        /// 納品ボタンのコマンドをセット.
        /// </summary>
        public void SetDeliverButtonCommand()
        {
            // Both recipe_id assignments run before CreateDeliverWindow, so the delivery window is
            // opened only after the item list acquisition and the delivery manager already hold
            // the selected recipe; select_recipe_id is read at press time.
            m_window.SetDeliverButtonCommand(() =>
            {
                // 納品・クラフトに使うアイテムの取得準備
                m_factory.operations.deliver_item_list_acquisition.recipe_id = m_window.select_recipe_id;

                // 納品管理の設定.
                m_factory.operations.deliver_manager.recipe_id = m_window.select_recipe_id;

                // 納品窓
                m_factory.CreateDeliverWindow();
            });
        }

        /// <summary>
        /// ショップ戻るボタンのコマンドをセット.
        /// </summary>
        public void SetShopReturnCommand()
        {
            // Returning to the shop ends through the factory's finished callback.
            m_window.SetShopReturnCommand(m_factory.finished);
        }

        /// <summary>
        /// レシピ選択窓を取得.
        /// </summary>
        /// <returns></returns>
        public RecipeSelectWindow GetWindow()
        {
            // Returns null if CreateWindow has not run.
            return m_window;
        }

    } // class RecipeSelectWindowBuilder

} // namespace MyRoom
