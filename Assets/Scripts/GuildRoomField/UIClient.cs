/*
 * Unity component for the guild farm facility screen. Awake builds the managers and wires shared
 * instances between them. Start then adds a WindowFactory that opens the first window, which
 * reaches the managers through this client's properties. A single StatusManager and a single
 * FrameSelectManager are passed to several managers, so state changed through one is visible to
 * all of them. The connection counter is reset both when the screen is created and when it is
 * destroyed.
 */
namespace GuildRoomField
{
    using UnityEngine;

    /// <summary>
    /// ギルドの施設のクライアント画面
    /// </summary>
    public class UIClient : MonoBehaviour
    {
        /// <summary>
        /// リソースのパス
        /// </summary>
        public static readonly string kResourcePath = "UIClient/UIClient";

        /// <summary>
        /// Every manager field stays null until Awake runs, so reading the properties earlier
        /// returns null.
        /// </summary>
        private IMyDataManager m_my_data_manager;

        private IStatusManager m_status_manager;

        private IFrameManager m_frame_manager;

        private ISeedManager m_seed_manager;

        private ITextManager m_text_manager;

        private ISelectFrameManager m_select_frame_manager;

        private ISelectShorteningItemManager m_select_shortening_item_manager;

        private IHarvestManager m_harvest_manager;

        private IPlantManager m_plant_manager;

        private IShortenManager m_shorten_manager;

        private IShorteningItemManager m_shortening_item_manager;

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        public IMyDataManager my_data_manager
        {
            get { return this.m_my_data_manager; }
        }

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        public IStatusManager status_manager
        {
            get { return this.m_status_manager; }
        }

        /// <summary>
        /// 畑のフレーム状態を取得する
        /// </summary>
        public IFrameManager frame_manager
        {
            get { return this.m_frame_manager; }
            // frame_manager is the only manager with a public setter, so any code can replace the
            // frame source after Awake.
            set { this.m_frame_manager = value; }
        }

        /// <summary>
        /// アイテムのデータを取得する
        /// </summary>
        public ISeedManager seed_manager
        {
            get { return this.m_seed_manager; }
        }

        /// <summary>
        /// テキストの管理
        /// </summary>
        public ITextManager text_manager
        {
            get { return m_text_manager; }
            // The protected setters here and on harvest_manager let a subclass substitute its own
            // manager, for example after calling base.Awake in an override.
            protected set { m_text_manager = value; }
        }

        /// <summary>
        /// フレームの状態の管理
        /// </summary>
        public ISelectFrameManager select_frame_manager
        {
            get { return m_select_frame_manager; }
        }

        /// <summary>
        /// 短縮するアイテムの管理
        /// </summary>
        public ISelectShorteningItemManager select_shortening_item_manager
        {
            get { return m_select_shortening_item_manager; }
        }

        /// <summary>
        /// 収穫物の情報の管理
        /// </summary>
        public IHarvestManager harvest_manager
        {
            get { return this.m_harvest_manager; }
            protected set { this.m_harvest_manager = value; }
        }

        /// <summary>
        /// 植える処理の管理
        /// </summary>
        public IPlantManager plant_manager
        {
            get { return this.m_plant_manager; }
        }

        /// <summary>
        /// 短縮する処理の管理
        /// </summary>
        public IShortenManager shorten_manager
        {
            get { return this.m_shorten_manager; }
        }

        /// <summary>
        /// 短縮するアイテムの管理
        /// </summary>
        public IShorteningItemManager shortening_item_manager
        {
            get { return this.m_shortening_item_manager; }
        }

        /// <summary>
        /// 初期化時の処理
        /// </summary>
        protected virtual void Awake()
        {
            ConnectCounter.GetInstance().ResetCount();

            m_status_manager = new StatusManager();
            // Kind is model_field, the same value given to the FrameManager below, so status and
            // frame data refer to the same farm kind.
            m_status_manager.kind = (int)ePartType.model_field;
            var controller = GuildRoomFarmController.instance;
            // Without a controller, facility_id keeps whatever default StatusManager gives it.
            if (controller != null)
            {
                m_status_manager.facility_id = controller.facility_id;
            }

            m_frame_manager = new FrameManager((int)ePartType.model_field);
            m_seed_manager = new SeedManager(m_status_manager, this);

            m_text_manager = new TextManager(m_status_manager);
            // HarvestManager receives the shared selection only after construction, so
            // FrameSelectManager must be created before that assignment.
            m_harvest_manager = new HarvestManager(this, m_status_manager);

            m_select_shortening_item_manager = new SelectShorteningItemManager();
            m_select_frame_manager = new FrameSelectManager();
            m_harvest_manager.select_frame_manager = m_select_frame_manager;
            m_plant_manager = new PlantManager(this);
            m_plant_manager.status_manager = m_status_manager;
            m_plant_manager.select_frame_manager = m_select_frame_manager;
            m_shorten_manager = new ShortenManager(this);
            m_shorten_manager.select_frame_manager = m_select_frame_manager;
            // The shortening item manager is built for the constant guild farm shortening item,
            // and the shorten manager gets it along with the shared status and selection objects.
            m_shortening_item_manager = new ShorteningItemManager(GameConstants.GUILD_ROOM_FARM_SHORTENING_ITEM, this);
            m_shorten_manager.shortening_item_manager = m_shortening_item_manager;
            // status_manager returns m_status_manager, so this is the same instance as the other
            // managers use.
            m_shorten_manager.status_manager = this.status_manager;
            m_shorten_manager.select_shortening_item_manager = m_select_shortening_item_manager;
            m_my_data_manager = new MyDataManager();
        }

        /// <summary>
        /// Start runs after this component's Awake, so every manager already exists when the window
        /// reads them from the client.
        /// </summary>
        private void Start()
        {
            this.CreateWindow();
        }

        /// <summary>
        /// 作成
        /// </summary>
        public virtual void CreateWindow()
        {
            // Each call adds another WindowFactory component to this GameObject and points it back
            // at this client.
            WindowFactory window = this.gameObject.AddComponent<WindowFactory>() as WindowFactory;
            window.client = this;
            window.CreateWindow(0); // 最初に表示するウィンドウ
        }

        /// <summary>
        /// 破棄のタイミングで呼ばれる
        /// </summary>
        private void OnDestroy()
        {
            // The counter is reset again on destruction, so counts from this screen do not carry
            // over to later ones.
            ConnectCounter.GetInstance().ResetCount();
        }
    }
}
