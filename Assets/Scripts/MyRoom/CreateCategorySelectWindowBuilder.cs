/*
 * Builds the crafting category window for one recipe kind. CreateWindow makes the window,
 * SetCreateKind stores the kind on it, and SetFurnitureCategories fills it from the factory's
 * shared create-category acquisition. The OK and Cancel commands route through the factory to the
 * recipe select window or the create menu. CreateWindow must run before every other call, since
 * each one dereferences m_window.
 */
using UnityEngine;

namespace MyRoom
{
    public class CreateCategorySelectWindowBuilder : ICreateCategorySelectWindowBuilder, IFurnitureCategorySelectWindowBuilder
    {
        private CreateCategorySelectWindow m_window = null;
        private UIFactory m_factory = null;

        public CreateCategorySelectWindowBuilder( UIFactory factory )
        {
            m_factory = factory;
        }

        public void CreateWindow()
        {
            m_window = CreateCategorySelectWindow.Create();
        }

        /// <summary>
        /// Must run before SetFurnitureCategories, which copies this value from the window into the
        /// acquisition's filter.
        /// </summary>
        public void SetCreateKind( MyRoomRecipeCategoryElement.CATEGORY category )
        {
            m_window.category = category;
        }

        public void SetFurnitureCategories()
        {
            var create_category_list = m_factory.operations.create_category_list_acquisition;
            create_category_list.category = m_window.category;
            // The acquisition is shared through factory.operations, so each call overwrites its
            // category. The completion callback hands categories, housing level, items and
            // delivery recipes to the window together, and does nothing if no window is held.
            create_category_list.UpdateStart( () => 
            {
                if( null == m_window ) return;
                m_window.SetFurnitureCategories( create_category_list.categories,
                                                 create_category_list.housing_level,
                                                 create_category_list.items,
                                                 create_category_list.delivery_recipes );
            });
        }

        public void SetOKButtonCommand()
        {
            m_window.SetOKButtonCommand( () =>
                                         {
                                             // The selected category is written into the shared
                                             // recipe list acquisition before the recipe select
                                             // window is created, which passes the choice forward.
                                             m_factory.operations.recipe_list_acquisition.category = m_window.select_category;
                                             m_factory.CreateRecipeSelectWindow();
                                         });
        }

        public void SetCancelButtonCommand()
        {
            m_window.SetCancelButtonCommand( () =>
                                             {
                                                 m_factory.CreateFurnitureCreateMenuWindow();
                                             });
        }

        /// <summary>
        /// Returns the same window as GetCreateCategoryWindow, typed for the
        /// IFurnitureCategorySelectWindowBuilder interface that this class also implements.
        /// </summary>
        public FurnitureCategorySelectWindow GetWindow()
        {
            return m_window;
        }

        public CreateCategorySelectWindow GetCreateCategoryWindow()
        {
            return m_window;
        }

    }
}
