/*
 * Builds the deliver window. After CreateWindow, it hands the window the shared deliver manager,
 * fills it with delivery items from the factory's acquisition object, and makes Cancel return to
 * the recipe select window. Every setter dereferences m_window, so CreateWindow must be called
 * first.
 */
using UnityEngine;

namespace MyRoom
{
    public class DeliverWindowBuilder : IDeliverWindowBuilder
    {

        private DeliverWindow m_window = null;
        private UIFactory m_factory = null;

        public DeliverWindowBuilder( UIFactory factory )
        {
            m_factory = factory;
        }

        public void CreateWindow()
        {
            m_window = DeliverWindow.Create();
        }

        public void SetDeliverManager()
        {
            m_window.SetDeliverManager( m_factory.operations.deliver_manager );
        }

        public void SetDeliverItems()
        {
            var deliver_item_list = m_factory.operations.deliver_item_list_acquisition;

            // Items arrive through the acquisition's completion callback, which skips the update
            // when no window is held.
            deliver_item_list.UpdateStart( () =>
                                           {
                                               if( null == m_window ) return;
                                               m_window.SetDeliverItems( deliver_item_list.deliver_items );
                                           });

        }

        public void SetCancelButtonCommand()
        {
            // Cancel goes back one step to the recipe select window rather than to a menu.
            m_window.SetCancelButtonCommand( () =>
                                             {
                                                 m_factory.CreateRecipeSelectWindow();
                                             });
        }

        public DeliverWindow GetWindow()
        {
            return m_window;
        }

    }

}
