/*
 * Builds the furniture sale window. After CreateWindow, it assigns the shared sale manager and
 * preview factory, fills the furniture list from the garage furniture acquisition and the money
 * display from the possession money acquisition, and makes Back return to the housing menu. Both
 * the list and the money arrive through completion callbacks that do nothing if no window is held.
 * CreateWindow must run first, since each setter uses m_window.
 */
namespace MyRoom
{
    public class FurnitureSaleWindowBuilder :IFurnitureSaleWindowBuilder
    {

        private FurnitureSaleWindow m_window = null;

        private UIFactory m_factory = null;

        public FurnitureSaleWindowBuilder( UIFactory factory )
        {
            m_factory = factory;
        }

        public void CreateWindow()
        {
            m_window = FurnitureSaleWindow.Create();
        }

        public void SetSaleManager()
        {
            // Assigned as a property, whereas the other dependencies go through Set methods.
            m_window.sale_manager = m_factory.operations.furniture_sale_manager;
        }

        public void SetFurnitureStatusPreviewInfoFactory()
        {
            m_window.SetFurnitureStatusPreviewInfoFactory( m_factory.operations.furniture_status_preview_info_factory );
        }

        public void SetFurnitures()
        {
            var garage_furniture_acquisition = m_factory.operations.garage_furniture_acquisition;
            garage_furniture_acquisition.UpdaetStart( () =>
                                                      {
                                                          if( null == m_window ) return;
                                                          m_window.SetFurnitures( garage_furniture_acquisition.furnitures );
                                                      });

        }

        public void SetBackButtonCommand()
        {
            m_window.SetBackButtonCommand( () => { m_factory.CreateHousingMenuWindow(); });
        }

        public void SetPossessionMoney()
        {

            var possession_money = m_factory.operations.possession_money_acquisition;
            // Waits for the acquisition to update, then passes only the amount to SetGP.
            possession_money.UpdateStart( () =>
                                          {
                                              if( null == m_window ) return;
                                              m_window.SetGP( possession_money.possession_money );
                                          });
        }

        public FurnitureSaleWindow GetWindow()
        {
             return m_window;
        }
    }

}
