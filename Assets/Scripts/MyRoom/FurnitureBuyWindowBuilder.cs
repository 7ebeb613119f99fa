/*
 * Builds the two steps of furniture buying. FurnitureCategorySelectWindowBuilder fills a category
 * window from the shared purchase-category acquisition. On OK, it stores the chosen category id in
 * the shared product list acquisition and then asks the factory for the buy window.
 * FurnitureBuyWindowBuilder fills the buy window from that same product list acquisition, along
 * with the buy manager, preview factory, warehouse stack and money acquisition, and its Back
 * button reopens the category window. In both builders, CreateWindow must run before any other
 * setter.
 */
using UnityEngine;

namespace MyRoom
{
    public class FurnitureBuyWindowBuilder : IFurnitureBuyWindowBuilder
    {
        private FurnitureBuyWindow m_window = null;
        private UIFactory m_factory = null;

        public FurnitureBuyWindowBuilder( UIFactory factory )
        {
            m_factory = factory;
        }

        public void CreateWindow()
        {
            m_window = FurnitureBuyWindow.Create();
        }

        public void SetFurnitureBuyManager()
        {
            m_window.SetFurnitureBuyManager( m_factory.operations.furniture_buy_manager );
        }

        public void SetFurnitureStatusPreviewInfoFactory()
        {
            m_window.SetFurnitureStatusPreviewInfoFactory( m_factory.operations.furniture_status_preview_info_factory );
        }

        public void SetWarehouseStack()
        {
            m_window.SetWarehouseStack( m_factory.operations.furniture_warehouse_stack_acquisition );
        }

        public void SetBackButtonCommand()
        {
            // Back reopens the category step, so the user can pick another category without
            // leaving the buy flow.
            m_window.SetBackButtonCommand( () => { m_factory.CreateFurnitrueCategorySelectWindow(); });
        }

        public void SetProducts()
        {
            var product_list = m_factory.operations.furniture_product_list_acquisition;
            // This is the acquisition whose category_id the category window's OK command sets, so
            // the products match the chosen category. The window is filled in the completion
            // callback, and only if one is held.
            product_list.UpdateStart( () =>
                                      {
                                          if( null == m_window ) return;
                                          m_window.SetProducts( product_list.prducts );
                                      });
        }

        public void SetPossessionG()
        {
            // Passes the money acquisition itself rather than an amount, unlike the sale builder,
            // which waits for an update and passes only the value.
            m_window.SetPossessionG( m_factory.operations.possession_money_acquisition );
        }

        public FurnitureBuyWindow GetWindow()
        {
            return m_window;
        }

    }

    //------

    public class FurnitureCategorySelectWindowBuilder : IFurnitureCategorySelectWindowBuilder
    {
        private FurnitureCategorySelectWindow m_window = null;
        private UIFactory m_factory = null;

        public FurnitureCategorySelectWindowBuilder( UIFactory factory )
        {
            m_factory = factory;
        }

        public void CreateWindow()
        {
            m_window = FurnitureCategorySelectWindow.Create();
        }

        public void SetFurnitureCategories()
        {
            var furniture_category_list = m_factory.operations.purchase_category_list_acquisition;
            // The categories come through the completion callback and are dropped if no window is
            // held.
            furniture_category_list.UpdateStart( () =>
                                                 {
                                                     if( null == m_window ) return;
                                                     m_window.SetFurnitureCategories( furniture_category_list.categories );
                                                 });
        }

        public void SetOKButtonCommand()
        {
            m_window.SetOKButtonCommand( ()=>
                                         {
                                             // Order matters here. The category id must be on the
                                             // shared acquisition before the buy window is
                                             // created, because
                                             // FurnitureBuyWindowBuilder.SetProducts fills
                                             // products from that same acquisition.
                                             m_factory.operations.furniture_product_list_acquisition.category_id = m_window.select_category;
                                             m_factory.CreateFurnitureBuyWindow();
                                         });
        }

        public void SetCancelButtonCommand()
        {
            m_window.SetCancelButtonCommand( () =>
                                             {
                                                 // Cancel leaves the buy flow and returns to the
                                                 // housing menu.
                                                 m_factory.CreateHousingMenuWindow();
                                             });
        }

        public FurnitureCategorySelectWindow GetWindow()
        {
            return m_window;
        }

    }
}
