/*
 * Builds the model room menu. After CreateWindow, it passes the window the shared go-model-room
 * manager and fills it with model rooms from the shared list acquisition. It wires the housing,
 * permission and room change buttons to factory calls. Close gets the factory's finished member,
 * as the housing menu's Close does. CreateWindow must run first, because every setter dereferences
 * m_window.
 */
using UnityEngine;

namespace MyRoom
{
    public class ModelRoomMenuWindowBuilder : IModelRoomMenuWindowBuilder
    {
        private UIFactory m_factory = null;
        private ModelRoomMenuWindow m_window = null;

        public ModelRoomMenuWindowBuilder( UIFactory factory )
        {
            m_factory = factory;
        }

        public void CreateWindow()
        {
            m_window = ModelRoomMenuWindow.Create();
        }

        public void SetGoModelRoomManager()
        {
            m_window.SetGoModelRoomManager( m_factory.operations.go_model_room_manager );
        }

        public void SetHousingButtonCommand()
        {
            // Switches back to the housing menu, the counterpart of the housing menu's model room
            // button.
            m_window.SetHousingButtonCommand( () => { m_factory.CreateHousingMenuWindow(); } );
        }

        public void SetPermissionButtonCommand()
        {
            m_window.SetPermissionButtonCommand( () => { m_factory.CreatePermissionMenuWindow(); });
        }

        public void SetRoomChangeButtonCommand()
        {
            m_window.SetRoomChangeButtonCommand( () => { m_factory.CreateRoomChangeMenuWindow(); });
        }

        public void SetCloseButtonCommand()
        {
            m_window.SetCloseButtonCommand( m_factory.finished );
        }

        public void SetModelRooms()
        {
            var model_room_list = m_factory.operations.model_room_list_acquisition;
            // The model rooms are set in the completion callback, and only if a window is held.
            model_room_list.UpdateStart( () =>
                                         {
                                             if( null != m_window )
                                             {
                                                 m_window.SetModelRooms( model_room_list.model_rooms );
                                             }
                                         });
        }

        public ModelRoomMenuWindow GetWindow()
        {
            return m_window;
        }
    }

}
