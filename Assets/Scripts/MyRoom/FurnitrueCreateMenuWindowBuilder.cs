/*
 * Builds the furniture create menu. After CreateWindow, it passes the window the shared accept
 * manager and the warehouse stack, housing level and creating-recipe acquisitions from
 * factory.operations. It also wires the buttons to factory navigation. The two create buttons open
 * the same category select window and differ only in the MATERIAL or GOLD kind they pass. The list
 * button opens the create-menu furniture list, and Close returns to the housing menu. CreateWindow
 * must run first, because each setter uses m_window.
 */
using UnityEngine;

namespace MyRoom
{
    public class FurnitrueCreateMenuWindowBuilder : IFurnitureCreateMenuWindowBuilder
    {
        private FurnitureCreateMenuWindow m_window = null;
        private UIFactory m_factory = null;

        public FurnitrueCreateMenuWindowBuilder( UIFactory factory )
        {
            m_factory = factory;
        }

        public void CreateWindow()
        {
            m_window = FurnitureCreateMenuWindow.Create();
        }

        public void SetCreateFurnitureAcceptManager()
        {
            m_window.SetCreateFurnitureAcceptManager( m_factory.operations.create_furniture_accept_manager );
        }

        public void SetWarehouseStack()
        {
            m_window.SetWarehouseStack( m_factory.operations.furniture_warehouse_stack_acquisition );
        }

        public void SetHousingLevel()
        {
            m_window.SetHousingLevel( m_factory.operations.housing_level_acquisition );
        }

        public void SetFurnitureListButtonCommand()
        {
            m_window.SetFurnitureListButtonCommand( () => { m_factory.CreateCreateMenuFurnitureListWindowBuilder(); });
        }

        public void SetProductionSituation()
        {
            // The acquisition object itself is passed, not its data, so the window reads the
            // production situation from it.
            m_window.SetProductionSituation( m_factory.operations.creating_recipe_list_acquisition );
        }

        public void SetCloseButtonCommand()
        {
            m_window.SetCloseButtonCommand( () => { m_factory.CreateHousingMenuWindow(); });
        }

        public void SetFurnitureCreateButton_Material_Command()
        {
            // MATERIAL here and GOLD below choose the recipe kind that the category window is
            // opened for.
            m_window.SetFurnitureCreateButton_Material_Command( () => { m_factory.CreateCreateCategorySelectWindow( MyRoomRecipeCategoryElement.CATEGORY.MATERIAL ); });
        }

        public void SetFurnitureCreateButton_Gold_Command()
        {
            m_window.SetFurnitureCreateButton_Gold_Command( () => { m_factory.CreateCreateCategorySelectWindow( MyRoomRecipeCategoryElement.CATEGORY.GOLD ); });
        }

        public FurnitureCreateMenuWindow GetWindow()
        {
            return m_window;
        }

    }

}
