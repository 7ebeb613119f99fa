/*
 * Sets up the room-editing UI by reusing the shared GuildRoomEdit client and window-factory logic.
 * UIClient.Awake takes the warehouse, edit and move managers and the furniture sensor from the
 * MyRoomEditManager singleton, and builds the helper managers that the base class holds. It keeps
 * the room size id and a status-preview factory, then gives itself to the WindowFactory component
 * on the same GameObject. WindowFactory handles the save-confirm, go-room and furniture-list
 * windows itself. It passes the room size id and preview factory into the placement and selection
 * windows it builds. Any path that reads m_my_room_ui_client depends on Awake having run first.
 */
using UnityEngine;

namespace MyRoomEdit
{
    public class UIClient : GuildRoomEdit.UIClient
    {
        public int room_size_id { get { return m_room_size_id; } }
        public MyRoom.IStatusPreviewInfoFactory furniture_status_preview_info_factory { get { return m_furniture_status_preview_info_factory; } }

        protected override void Awake()
        {
            // The connection counter is reset each time this component awakes, before any manager
            // is built.
            ConnectCounter.GetInstance().ResetCount();

            MyRoomEditManager room_edit_manager = MyRoomEditManager.GetInstance();

            // One DefaultPatternManager instance is created below and shared by the placement,
            // reset and clear managers.
            DefaultPatternManager default_pattern_manager = null;

            furniture_warehouse_manager = room_edit_manager.warehouse_manager;
            edit_manager = room_edit_manager.edit_manager;
            furniture_move_manager = room_edit_manager.move_manager;
            furniture_sensor = room_edit_manager.furniture_sensor;

            // 配置用家具センサーを非表示にしておく
            furniture_sensor.enabled = false;
            // Ceiling and wall placement get separate SelectPlacementManager instances.
            select_ceiling_placement = new GuildRoomEdit.SelectPlacementManager();

            select_wall_placement = new GuildRoomEdit.SelectPlacementManager();
            default_pattern_manager = new DefaultPatternManager();

            var placement_furniture_manager = new PlacementFurnitureManager(
                    default_pattern_manager, room_edit_manager.owner);

            // The reset manager is built from a new PlacementFurnitureManager plus the singleton's
            // edit, warehouse and move managers. The clear manager below uses the same singleton
            // managers but no placement manager.
            reset_manager = new GuildRoomEdit.ResetManager(
                    placement_furniture_manager,
                    room_edit_manager.edit_manager,
                    room_edit_manager.warehouse_manager, 
                    default_pattern_manager,
                    room_edit_manager.move_manager);

            clear_manager = new GuildRoomEdit.ClearManager(
                    room_edit_manager.warehouse_manager,
                    room_edit_manager.edit_manager,
                    default_pattern_manager,
                    room_edit_manager.move_manager);

            // Publishing needs the grid world owned by the move manager, not just the edit
            // manager.
            publish_manager = new PublishManager(room_edit_manager.edit_manager, room_edit_manager.move_manager.grid_world);

            go_guild_room_manager = new GoMyRoomManager();

            removal_manager = new GuildRoomEdit.RemovalManager(
                    room_edit_manager.edit_manager,
                    room_edit_manager.move_manager,
                    room_edit_manager.warehouse_manager);

            all_furniture_manager = new GuildRoomEdit.AllFurnitureManager(
                    room_edit_manager.edit_manager,
                    room_edit_manager.warehouse_manager);

            status_manager = new HousingStatusManager();

            // 部屋サイズのIdを取得しておく
            m_room_size_id = room_edit_manager.room_size;

            m_furniture_status_preview_info_factory = new MyRoom.FurnitureStatusPreviewInfoFactory();
            CommonApiBase.AddDeleteUIObject(gameObject);

            // GetComponent returns null if no WindowFactory is attached to this GameObject, and
            // the next line would then throw.
            var create_menu_dialog = GetComponent<WindowFactory>();

            create_menu_dialog.my_room_ui_client = this;
        }
        public static readonly string kResourcePath = "MyRoom";

        /// <summary>
        /// Stays 1 until Awake copies room_edit_manager.room_size into it.
        /// </summary>
        private int m_room_size_id = 1;
        private MyRoom.IStatusPreviewInfoFactory m_furniture_status_preview_info_factory;
    }
    public class WindowFactory : GuildRoomEdit.WindowFactory
    {
        /// <summary>
        /// Write-only and set by UIClient.Awake, so the CreateWindow paths that use the client need
        /// Awake to have run.
        /// </summary>
        public UIClient my_room_ui_client { set { m_my_room_ui_client = value; } }

        /// <summary>
        /// Handles window types 7, 8 and 10 here. Every other type, including 0, 2 and 9 used
        /// below, goes to base.CreateWindow.
        /// </summary>
        public override void CreateWindow(int window_type)
        {
            switch (window_type) {
                case kSaveConfirmWindowType:
                    {
                        // Yes starts a publish. A result of ServerApiResult.Ok opens the go-room
                        // window, and any other result opens the take-over-planning window. No
                        // returns to the edit menu without publishing.
                        CreateYesNoWindow((result) => {
                           if (result) {
                           m_my_room_ui_client.publish_manager.Publish((publish_result) => {
                                   if (publish_result == ServerApiResult.Ok) {
                                        CreateWindow(kGoRoomWindowType);
                                   } else {
                                        CreateWindow(kTakeOverPlanningWindowType);
                                   }
                               });
                           } else {
                             CreateWindow(kEditMenuWindowType);
                           }
                        }, StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_EDIT_SAVE_YES_DIALOG_TITLE), 
                        StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_EDIT_SAVE_YES_DIALOG),
                        StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_EDIT_SAVE_YES_DIALOG_YES),
                        StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_EDIT_SAVE_YES_DIALOG_NO));
                        break;
                    }
                case kGoRoomWindowType:
                    {
                        CreateOKWindow(() => {
                              // The OK button is the only action in this dialog, and it moves to
                              // the room through the GoMyRoomManager set up in Awake.
                              m_my_room_ui_client.go_guild_room_manager.GoGuildRoom();
                        }, StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_EDIT_START_DIALOG),
                        StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_EDIT_START_DIALOG_OK));
                        break;
                    }
                case kFurnitureListWindowType:
                    {
                        var furniture_list_window = MyRoom.FurnitureListWindow.Create();
                        furniture_list_window.SetWindowFactory(this);
                        furniture_list_window.SetBackButtonCommand(() => {
                                    // The window reference captured by the lambda is checked
                                    // before the menu window is reopened.
                                    if (furniture_list_window != null) {
                                    CreateWindow(kMenuWindowType);
                                    }
                                    });
                        furniture_list_window.SetFurnitureStatusPreviewInfoFactory(m_my_room_ui_client.furniture_status_preview_info_factory);
                        furniture_list_window.left_title_label_text = StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_EDIT);
                        furniture_list_window.back_button_label_text = StringTable.GetStringTable(StringTable.TableData.COMMON_CLOSE);
                        // The list is filled only when UpdateFurniture calls back, and only if the
                        // captured window reference is still non-null at that moment.
                        m_my_room_ui_client.all_furniture_manager.UpdateFurniture(() => {
                                if (furniture_list_window != null) {
                                furniture_list_window.SetFurnitures(m_my_room_ui_client.all_furniture_manager.furnitures);
                                }
                                });
                        break;
                    }
                default:
                    {
                        base.CreateWindow(window_type);
                        break;
                    }
            }
        }

        protected override GuildRoomEdit.PublishMenuWindow CreatePublishMenuWindow()
        { 
            // Loads the prefab at PublishMenuWindow.kResourcePath under the UI root and returns
            // its component, which must derive from the GuildRoomEdit type the override returns.
            return CommonApiBase.CreateUi(
                    gameObject,
                    GameConstants.UI_ROOT_PATH,
                    PublishMenuWindow.kResourcePath,
                    false).GetComponent<PublishMenuWindow>();
        }

        protected override GuildRoomEdit.FurniturePlacementWindow CreateFurniturePlacementWindow()
        {
            FurniturePlacementWindow ret = 
                CommonApiBase.CreateUi(
                        gameObject,
                        GameConstants.UI_ROOT_PATH,
                        FurniturePlacementWindow.kResourcePath,
                        false).GetComponent<FurniturePlacementWindow>();
            // The placement window gets the room size id recorded by UIClient.Awake, or 1 if
            // room_size was never copied.
            ret.room_size_id = m_my_room_ui_client.room_size_id;
            return ret;
        }

        protected override GuildRoomEdit.FloorFurniturePlacementWindow CreateFloorFurniturePlacementWindow()
        {
            var ret = 
                CommonApiBase.CreateUi(
                        gameObject,
                        GameConstants.UI_ROOT_PATH,
                        FloorFurniturePlacementWindow.kResourcePath,
                        false).GetComponent<FloorFurniturePlacementWindow>();
            // The floor placement window takes the room size id through a method rather than a
            // property.
            ret.SetRoomSizeID(m_my_room_ui_client.room_size_id);
            return ret;
        }

        protected override GuildRoomEdit.SelectFurnitureWindow CreateSelectFurnitureWindow()
        {
            var window = CommonApiBase.CreateUi(
                    gameObject,
                    GameConstants.UI_ROOT_PATH,
                    SelectFurnitureWindow.kResourcePath,
                    false).GetComponent<SelectFurnitureWindow>();
            // The same preview factory instance that the furniture-list window uses is passed to
            // every selection window built here.
            window.SetFurnitureStatusPreviewInfoFactory(m_my_room_ui_client.furniture_status_preview_info_factory);
            return window;
        }

        /// <summary>
        /// Window type ids are passed to CreateWindow; 0, 2 and 9 are not in the switch and go to
        /// the base class.
        /// </summary>
        private const int kMenuWindowType = 0;
        private const int kEditMenuWindowType = 2;
        private const int kSaveConfirmWindowType = 7;
        private const int kGoRoomWindowType = 8;
        private const int kTakeOverPlanningWindowType = 9;
        private const int kFurnitureListWindowType = 10;

        private UIClient m_my_room_ui_client;
    }
}
