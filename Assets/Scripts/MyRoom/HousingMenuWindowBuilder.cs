/*
 * Builds the housing menu, the hub that links these windows. After CreateWindow, each setter wires
 * one button to a factory call that opens another window, such as permissions, room change, model
 * room, furniture list, buy, create or sale. Close receives the factory's finished member directly
 * instead of a lambda. Change Layout first shows a yes/no dialog. CreateWindow must run first,
 * since every setter uses m_window.
 */
using UnityEngine;

namespace MyRoom
{
    public class HousingMenuWindowBuilder : IHousingMenuWindowBuilder
    {
        private HousingMenuWindow m_window = null;
        private UIFactory m_factory = null;

        public HousingMenuWindowBuilder( UIFactory factory )
        {
            m_factory = factory;
        }

        public void CreateWindow()
        {
            m_window = HousingMenuWindow.Create();
        }

        public void SetPermissionButtonCommand()
        {
            m_window.SetPermissionButtonCommand( () => { m_factory.CreatePermissionMenuWindow(); });
        }

        public void SetRoomChangeButtonCommand()
        {
            m_window.SetRoomChangeButtonCommand( () => { m_factory.CreateRoomChangeMenuWindow(); });
        }

        public void SetModelRoomButtonCommand()
        {
            m_window.SetModelRoomButtonCommand( () => { m_factory.CreateModelRoomMenuWindow(); });
        }

        public void SetCloseButtonCommand()
        {
            // Close does not open another window; it hands over the factory's finished member.
            m_window.SetCloseButtonCommand( m_factory.finished );
        }

        public void SetFurnitureListButtonCommand()
        {
            m_window.SetFurnitureListButtonCommand( () => { m_factory.CreateFurnitureListWindow(); });
        }

        public void SetFurnitureBuyButtonCommand()
        {
            // Buying starts at the category select step, not at the buy window.
            m_window.SetFurnitureBuyButtonCommand( () => { m_factory.CreateFurnitrueCategorySelectWindow(); });
        }

        public void SetFurnitureCreateButtonCommand()
        {
            m_window.SetFurnitureCreateButtomCommand( () => { m_factory.CreateFurnitureCreateMenuWindow(); });
        }

        public void SetFurnitureSaleButtonCommand()
        {
            m_window.SetFurnitureSaleButtonCommand( () => { m_factory.CreateFurnitureSaleWindow(); });
        }
        
        public void SetChangeLayoutButtonCommand()
        {
            m_window.SetChangeLayoutButtonCommand( () => {
                YesNoWindowWithMultiMessage.Create(
                    result => {
                        // A true result asks the shared layout map manager to go to the layout map
                        // without rebuilding any window. Otherwise, the housing menu is rebuilt
                        // through the factory.
                        if( result )
                        {
                            m_factory.operations.go_layout_map_manager.GoLayoutMap( go_layout_map_result => {
                            });
                        }
                        else
                        {
                            m_factory.CreateHousingMenuWindow();
                        }
                    },
                    "FOR_TEST_ONLY_GO_LAYOUT_MAP",
                    GameObject.Find( GameConstants.UI_ROOT_PATH ),
                    StringTable.GetStringTable( StringTable.TableData.TITLE_YESNO_WINDOW ),
                    new [] { StringTable.GetStringTable( StringTable.TableData.COMMON_YES ),
                             StringTable.GetStringTable( StringTable.TableData.COMMON_NO ) },
                    StringTable.GetStringTable( StringTable.TableData.COMMON_OK ),
                    StringTable.GetStringTable( StringTable.TableData.COMMON_CANCEL )
                );
            });
        }

        public HousingMenuWindow GetWindow()
        {
            return m_window;
        }

    }
}
