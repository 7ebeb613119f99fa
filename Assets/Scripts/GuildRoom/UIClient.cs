/*
 * Builds the guild room's manager objects when the component wakes, links them to one another, and
 * exposes each through a read-only property so code holding this client can reach them. Awake
 * creates every manager, sharing the selection and authority managers between several of them, and
 * resets the connection counter. Start then waits for the authority manager's update, resets the
 * local position, gives this client to the WindowFactory on the same GameObject and opens window
 * 0. The counter is reset again in OnDestroy, so one reset happens at the start and one at the end
 * of the client's lifetime.
 */
using UnityEngine;
using System.Collections;
using GuildRoomField;
	
namespace GuildRoom
{
    //-------------------------------------------------------------------------
    public class UIClient : MonoBehaviour
    {
        public static readonly string kResourcePath = "Windows/PrefabList/GuildRoom/ClientRoot";

        //-------------------------------------------------------------------------
        private IGuildDataManager		m_guild_data_manager;
        private IFacilityFrameManager	m_facility_frame_manager;
		private ICanRentalFacilityManager	m_can_rental_facility_manager;
		private ISelectFacilityManager	m_select_facility_manager;
        private IGoFacilityManager      m_go_facility_manager;
        private IRentalManager          m_rental_manager;
        /// <summary>
        /// Holds a CompartmentExtensionManager tied to facility selection, while
        /// m_create_extension_manager has the same interface but holds a
        /// FurnitureCreateExtensionManager tied to production-situation selection.
        /// </summary>
        private IFrameExtensionManager  m_compartment_extension_manager;
        private IAuthorityManager       m_authority_manager;
        private IMaterialIteamManager   m_material_item_manager;
        private IHousingStatusManager   m_status_manager;
        private IGarageFurnitureManager m_garage_furniture_manager;
        private IProductionSituationManager     m_production_situation_manager;
        private IFurnitureCreateCategoryManager m_create_category_manager;
        private ISelectProductionSituationManager   m_select_situation_manager;
        private IFurnitureTakeManager       m_furniture_take_manager;
        private IFrameExtensionManager  m_create_extension_manager;
        private IFurnitureCreateManager m_furniture_create_manager;
        private IFurnitureSaleManager   m_furniture_sale_manager;
        private GuildRoomField.IShorteningItemManager  m_shortening_item_manager;
        private IGoLayoutMapManager     m_go_layout_map_manager;
        private IAllFurnitureManager    m_all_furniture_manager;
        private IShortenManager         m_shorten_manager;
        private ISlotLockManager        m_slot_lock_manager;

        /// <summary>
        /// The properties have getters only, so outside code can use a manager but cannot swap it
        /// for another instance.
        /// </summary>
        public IGuildDataManager guild_data_manager{
            get{ return m_guild_data_manager; }
        }

        public IFacilityFrameManager facility_frame_manager{
            get{ return m_facility_frame_manager; }
        }

        public ICanRentalFacilityManager can_rental_facility_manager{
            get{ return m_can_rental_facility_manager; }
        }

        public ISelectFacilityManager select_facility_manager{
            get{ return m_select_facility_manager; }
        }

        public IGoFacilityManager go_facility_manager{
            get{ return m_go_facility_manager; }
        }

        public IRentalManager rental_manager{
            get{ return m_rental_manager; }
        }

        public IFrameExtensionManager compartment_extension_manager{
            get{ return m_compartment_extension_manager; }
        }

        public IAuthorityManager authority_manager{
            get{ return m_authority_manager; }
        }

        public IMaterialIteamManager material_item_manager{
            get{ return m_material_item_manager; }
        }

        public IHousingStatusManager status_manager{
            get{ return m_status_manager; }
        }

        public IGarageFurnitureManager garage_furniture_manager{
            get{ return m_garage_furniture_manager; }
        }

        public IProductionSituationManager production_situation_manager{
            get{ return m_production_situation_manager; }
        }
        public IFurnitureTakeManager furniture_take_manager{
            get{ return m_furniture_take_manager; }
        }

        public IFurnitureCreateCategoryManager create_category_manager{
            get{ return m_create_category_manager; }
        }

        public ISelectProductionSituationManager select_situation_manager{
            get{ return m_select_situation_manager; }
        }

        public IFrameExtensionManager create_extension_manager{
            get{ return m_create_extension_manager; }
        }

        public IFurnitureCreateManager furniture_create_manager{
            get{ return m_furniture_create_manager; }
        }

        public IFurnitureSaleManager furniture_sale_manager{
            get{ return m_furniture_sale_manager; }
        }

        public GuildRoomField.IShorteningItemManager shortening_item_manager{
            get{ return m_shortening_item_manager; }
        }

        public IGoLayoutMapManager go_layout_map_manager{
            get{ return m_go_layout_map_manager; }
        }

        public IAllFurnitureManager all_furniture_manager{
            get{ return m_all_furniture_manager; }
        }

        public IShortenManager shorten_manager{
            get{ return m_shorten_manager; }
        }

        public ISlotLockManager slot_lock_manager{
            get{ return m_slot_lock_manager; }
        }

		//-------------------------------------------------------------------------
        void Awake()
        {
            // Resets the singleton ConnectCounter before any manager is built.
            ConnectCounter.GetInstance().ResetCount();

            // UIClient要素生成
            m_guild_data_manager              = new GuildDataManager();
			m_facility_frame_manager          = new FacilityFrameManager();
			m_can_rental_facility_manager     = new CanRentalFacilityManager();
			m_select_facility_manager         = new SelectFacilityManager();
            // Receives the same selection instance as CompartmentExtensionManager, so both act on
            // whichever facility is selected.
            m_go_facility_manager             = new GoFacilityManager( m_select_facility_manager );
            m_rental_manager                  = new RentalManager();
            // Keyed to the local field player's number, so PlayerController.inst and its
            // fieldPlayer must already exist when Awake runs, or this line throws.
            m_authority_manager 	          = new AuthorityManager( PlayerController.inst.fieldPlayer.playerNo);
            // Managers handed this can see only the fields assigned above them if they read the
            // client's properties in their own constructors; fields assigned later are still null
            // at that point.
            m_material_item_manager           = new MaterialItemManager( this );
            m_status_manager                  = new HousingStatusManager();
            m_garage_furniture_manager        = new GarageFurnitureManager();
            // Shares the authority manager created above rather than building its own.
            m_production_situation_manager    = new ProductionSituationManager( m_authority_manager );
            m_create_category_manager         = new FurnitureCreateCategoryManager();
            m_select_situation_manager        = new SelectProductionSituationManager();
            m_furniture_take_manager          = new FurnitureTakeManager();
            m_compartment_extension_manager   = new CompartmentExtensionManager( m_select_facility_manager );
            m_create_extension_manager        = new FurnitureCreateExtensionManager( m_select_situation_manager );
            // Depends on the material item manager and the production situation manager, so both
            // must be constructed before this line.
            m_furniture_create_manager        = new FurnitureCreateManager( m_material_item_manager, this, m_production_situation_manager );
            m_furniture_sale_manager          = new FurnitureSaleManager( this );
            m_shortening_item_manager         = new GuildRoomField.ShorteningItemManager( "GuildRoom_Shortening_Item", this );
            m_go_layout_map_manager           = new GoLayoutMapManager();
            // The selection manager is set through a property after construction. The create,
            // take, shorten and slot lock managers all receive the same
            // SelectProductionSituationManager, so a selection made through one of them is the
            // selection the others see.
            m_furniture_create_manager.select_frame_manager  = m_select_situation_manager;
            m_furniture_take_manager.select_frame_manager    = m_select_situation_manager;
            m_all_furniture_manager           = new AllFurnitureManager( this );
            m_shorten_manager                 = new ShortenManager( this );
            m_shorten_manager.select_frame_manager           = m_select_situation_manager;
            m_slot_lock_manager               = new SlotLockManager();
            m_slot_lock_manager.select_frame_manager         = m_select_situation_manager;

            // Adds the client's GameObject to the list kept by CommonApiBase.AddDeleteUIObject.
            RegisterDeleteUIObject( GetGameObject( this ) );
        }

        //-------------------------------------------------------------------------
        IEnumerator Start()
        {
            // Start runs as a coroutine and yields whatever the authority manager's Update
            // returns, so the window below is opened only after that update finishes.
            yield return m_authority_manager.Update();

            // Places the client at its parent's origin.
            transform.localPosition = Vector3.zero;

            {
                // WindowFactory must be on the same GameObject; if it is missing, GetComponent
                // returns null and the next line throws.
                WindowFactory factory = gameObject.GetComponent<WindowFactory>();
                // The client is assigned before CreateWindow is called, so the factory can reach
                // the managers while it builds the window.
                factory.client = this;

                factory.CreateWindow(0);
            }
        }

        /// <summary>
        /// Thin static helper that returns the component's GameObject; Awake uses it to pass this
        /// client's own object to registration.
        /// </summary>
        internal static GameObject GetGameObject(Component component){return component.gameObject; }
        /// <summary>
        /// Static wrapper that passes the target straight to CommonApiBase.AddDeleteUIObject.
        /// </summary>
        internal static void RegisterDeleteUIObject(GameObject target){CommonApiBase.AddDeleteUIObject(target); }

        //-------------------------------------------------------------------------
        void OnDestroy()
        {
            // Resets the counter again when the client is destroyed, mirroring the reset in Awake.
            ConnectCounter.GetInstance().ResetCount();
        }
    }
}
