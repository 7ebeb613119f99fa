/*
 * Builds the owned-furniture list window. After CreateWindow, it gives the window the preview info
 * factory and fills it from the shared furniture list acquisition. The two classes differ only in
 * where Back leads. The base class returns to the housing menu, and
 * CreateMenuFurnitureListWindowBuilder overrides it to return to the furniture create menu, using
 * the protected accessors because the fields are private.
 */
using UnityEngine;

namespace MyRoom
{
    public class FurnitureListWindowBuilder : IFurnitureListWindowBuilder
    {
        private FurnitureListWindow m_window = null;
        private UIFactory m_factory = null;

        public FurnitureListWindowBuilder( UIFactory factory )
        {
            m_factory = factory;
        }

        /// <summary>
        /// Protected so that subclasses can reach the private window and factory, as the override
        /// below does.
        /// </summary>
        protected FurnitureListWindow window { get{ return m_window; } }
        protected UIFactory factory { get{ return m_factory; } }

        public void CreateWindow()
        {
            m_window = FurnitureListWindow.Create();
        }

        public void SetFurnitureStatusPreviewInfoFactory()
        {
            m_window.SetFurnitureStatusPreviewInfoFactory( m_factory.operations.furniture_status_preview_info_factory );
        }

        public void SetFurnitures()
        {
            var furniture_list = m_factory.operations.furniture_list_acquisition;
            // Furnitures are set in the completion callback, which is ignored when no window is
            // held.
            furniture_list.UpdaetStart( () =>
                                        {
                                            if( null == m_window ) return;
                                            m_window.SetFurnitures( furniture_list.furnitures );
                                        });
        }

        /// <summary>
        /// Virtual so that a subclass can change where Back leads while keeping every other step.
        /// </summary>
        public virtual void SetBackButtonCommand()
        {
            m_window.SetBackButtonCommand( () => { m_factory.CreateHousingMenuWindow(); });
        }

        public FurnitureListWindow GetWindow()
        {
            return m_window;
        }
    }

    public class CreateMenuFurnitureListWindowBuilder : FurnitureListWindowBuilder
    {
        public CreateMenuFurnitureListWindowBuilder( UIFactory factory ) : base( factory )
        {
        }

        public override void SetBackButtonCommand()
        {
            // Goes through the protected accessors, since m_window and m_factory are private to
            // the base class.
            window.SetBackButtonCommand( () => { factory.CreateFurnitureCreateMenuWindow(); });
        }
    }

}
