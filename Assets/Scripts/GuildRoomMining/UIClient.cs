/*
 * Builds and wires the guild room managers for the mining screen in Awake, then opens the first
 * window in Start. One select-frame manager and one status manager are shared by the mining,
 * shorten and text managers, so they all see the same selection and status. Start adds a
 * WindowFactory that points back to this client, which reads the managers through the properties.
 * Because Start runs after Awake, every manager exists before the window is created.
 * ConnectCounter is reset both when the client wakes and when it is destroyed.
 */
using UnityEngine;
using GuildRoom;
using GuildRoomField;
using IShortenManager = GuildRoomField.IShortenManager;
using ShortenManager = GuildRoomField.ShortenManager;

namespace GuildRoomMining {
  public class UIClient : MonoBehaviour {
    IMiningManager m_mining_manager;
    ISelectFrameManager m_select_frame_manager;
    IStatusManager m_status_manager;
    IFrameManager m_frame_manager;
    ITextManager m_text_manager;
    IShorteningItemManager m_shortening_item_manager;
    ISelectShorteningItemManager m_select_shotening_item_manager;
    IShortenManager m_shorten_manager;
    IMyDataManager m_my_data_manager;

    public IMiningManager mining_manager {
      get => m_mining_manager;
    }

    public ISelectFrameManager select_frame_manager => m_select_frame_manager;

    public IStatusManager status_manager => m_status_manager;

    public IFrameManager frame_manager {
      get => m_frame_manager;
      set => m_frame_manager = value;
    }

    public ITextManager text_manager {
      get => m_text_manager;
      protected set => m_text_manager = value;
    }

    public IShorteningItemManager shortening_item_manager => m_shortening_item_manager;

    public ISelectShorteningItemManager select_shortening_item_manager => m_select_shotening_item_manager;

    public IShortenManager shorten_manager => m_shorten_manager;

    public IMyDataManager my_data_manager => m_my_data_manager;

    protected virtual void Awake() {
      ConnectCounter.GetInstance().ResetCount();
      m_select_frame_manager = new FrameSelectManager();
      m_status_manager = new StatusManager();
      m_frame_manager = new FrameManager(4);
      m_mining_manager = new MiningManager(this, m_status_manager, new HousingStatusManager());
      // The mining manager gets the same selection instance that the shorten manager receives
      // below.
      m_mining_manager.select_frame_manager = m_select_frame_manager;
      m_text_manager = new TextManager(m_status_manager);
      m_shortening_item_manager = new ShorteningItemManager(GameConstants.GUILD_ROOM_FARM_SHORTENING_ITEM, this);
      m_select_shotening_item_manager = new SelectShorteningItemManager();
      m_shorten_manager = new ShortenManager(this);
      m_shorten_manager.select_frame_manager = m_select_frame_manager;
      m_shorten_manager.select_shortening_item_manager = m_select_shotening_item_manager;
      // This reads the property, which returns the status manager created above, so it is the same
      // shared instance.
      m_shorten_manager.status_manager = status_manager;
      m_my_data_manager = new MyDataManager();
      m_status_manager.kind = 4;
      // facility_id is copied only when a controller instance exists; otherwise it keeps the
      // StatusManager default.
      GuildRoomFarmController node = GuildRoomFarmController.instance;
      if (node != null) {
        m_status_manager.facility_id = node.facility_id;
      }
    }

    private void Start() {
      WindowFactory _fac = gameObject.AddComponent<WindowFactory>();
      _fac.client = this;
      // By this point Awake has built every manager the window might request.
      _fac.CreateWindow(0);
    }

    private void OnDestroy() {
      ConnectCounter.GetInstance().ResetCount();
    }
  }
}
