/*
 * Runs a panel listing a furniture pattern bar, an add-furniture bar and one bar per floor
 * placement, with its own preview camera framed between two anchor transforms. Awake creates the
 * three bar commands, the preview camera and the button command components. The Set methods pass
 * the window factory, move callback, removal manager and grid converter to those objects, so they
 * work only after Awake. SetPlacementInfo fills the list, selects the first placement bar and
 * turns the move and removal buttons on or off. Clicks return through OnChildClick, and
 * UpdateFocus rebuilds the focus order whenever the list changes.
 */
using System.Collections.Generic;
using UnityEngine;
using GuildRoom;

namespace GuildRoomEdit
{
    public class FloorFurniturePlacementWindow : UiPanelControl
    {
        #region 属性
        /// <summary>
        /// Reads straight through to the placement bar command, so it reflects whichever placement
        /// bar that command last recorded.
        /// </summary>
        public FloorPlaceInfo select_place_info { get { return m_furniture_bar_command.select_place_info; } }
        #endregion

        #region メンバ
        public static readonly string kResourcePath = "WindowView/GuildRoom/FloorFurniturePlacement";

        [SerializeField]
        UILabel m_left_title_label;

        [SerializeField]
        UILabel m_close_button_label;

        [SerializeField]
        UILabel m_move_button_label;

        [SerializeField]
        UILabel m_removal_button_label;

        [SerializeField]
        UILabel m_right_title_label;

        [SerializeField]
        MultiTypeBarListManager m_scroll_panel;

        [SerializeField]
        Transform m_top_left;

        [SerializeField]
        Transform m_bottom_right;

        [SerializeField]
        GameObject m_camera_prefab;

        /// <summary>
        /// Created in Awake from m_camera_prefab as a separate root object, so OnDestroy must
        /// remove it.
        /// </summary>
        Camera m_camera;

        ChangeWindowBarCommand m_pattern_bar_command;

        ChangeWindowBarCommand m_add_furniture_bar_command;

        FloorFurniturePlacementBarCommand m_furniture_bar_command;

        UIFocusableComponent m_focus;
        #endregion

        #region 関数
        protected override void Awake()
        {
            base.Awake();

            // The pattern bar and the add-furniture bar each get their own command; every
            // placement bar shares m_furniture_bar_command.
            m_pattern_bar_command = new ChangeWindowBarCommand(gameObject, 16);
            m_add_furniture_bar_command = new AddFurnitureBarCommand(gameObject, 19);
            m_furniture_bar_command = new FloorFurniturePlacementBarCommand();

            m_camera = Instantiate(m_camera_prefab).GetComponent<Camera>();
            var viewport = m_camera.GetComponent<UIViewport>();
            // The viewport is bounded by the two anchor transforms, so the preview only fills the
            // panel area between them.
            viewport.topLeft = m_top_left;
            viewport.bottomRight = m_bottom_right;

            var ui_root_object = GameObject.Find(GameConstants.UI_ROOT_PATH + "/UI Root");
            // If the UI root is not found, sourceCamera is left unset.
            if (ui_root_object)
            {
                viewport.sourceCamera = ui_root_object.GetComponent<Camera>();
            }

            // The bar command gets the preview camera and the right-hand title label.
            m_furniture_bar_command.preview_camera = m_camera;
            m_furniture_bar_command.name_label = m_right_title_label;

            // The command components must be added here, before SetWindowFactory and
            // SetMoveCommand look them up with GetComponent, or those calls hit null.
            m_close_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, 0);
            m_move_button_label.transform.parent.gameObject.AddComponent<CallbackCommandComponent>();
            m_removal_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, 20);

            // Move and removal start disabled and greyed; only SetPlacementInfo enables them, when
            // at least one placement bar exists.
            m_move_button_label.transform.parent.GetComponent<UIButton>().isEnabled = false;
            m_move_button_label.color = Color.gray;
            m_removal_button_label.transform.parent.GetComponent<UIButton>().isEnabled = false;
            m_removal_button_label.color = Color.gray;
        }

        public void SetWindowFactory(IWindowFactory factory)
        {
            m_close_button_label.transform.parent.GetComponent<ChangeWindowComponent>().window_factory = factory;
            m_removal_button_label.transform.parent.GetComponent<ChangeWindowComponent>().window_factory = factory;
            m_pattern_bar_command.window_factory = factory;
            m_add_furniture_bar_command.window_factory = factory;
        }

        public void SetMoveCommand(System.Action callback)
        {
            m_move_button_label.transform.parent.GetComponent<CallbackCommandComponent>().callback = callback;
        }

        public void SetRemovalManager(IRemovalManager removal_manager)
        {
            m_furniture_bar_command.removal_manager = removal_manager;
        }

        public void SetGrid3DConverter(Grid3DConverter converter)
        {
            m_furniture_bar_command.converter = converter;
        }

        void Start()
        {
            // UiComponentControl sends each button's clicks back to this panel, which runs the
            // button's command in OnChildClick.
            m_close_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            m_move_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            m_removal_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

            m_close_button_label.text = StringTable.GetStringTable(StringTable.TableData.Close);
            m_move_button_label.text = StringTable.GetStringTable(StringTable.TableData.guildroom_floor_fp_move);
            m_left_title_label.text = StringTable.GetStringTable(StringTable.TableData.guildroom_floor_fp_title);
            m_removal_button_label.text = StringTable.GetStringTable(StringTable.TableData.guildroom_floor_fp_preview_removal);

            // Registered before the first UpdateFocus so later list changes also rebuild the focus
            // order.
            m_scroll_panel.list_chagne_event = UpdateFocus;
            UpdateFocus();
        }

        /// <summary>
        /// A null place_infos throws at its Length, and a null pattern throws when
        /// furniture_element is read.
        /// </summary>
        public void SetPlacementInfo(GuildRoom.Furniture pattern, FloorPlaceInfo[] place_infos, int rest_amount)
        {
            var pattern_prefab = Resources.Load(GuildRoom.FurnitureBar.kResourcePath);
            var add_furniture_prefab = Resources.Load(AddFurnitureBar.kResourcePath);
            var floor_furniture_prefab = Resources.Load(FloorFurniturePlacementBar.kResourcePath);

            var bar_infos = new List<MultiTypeBarListManager.BarInfo>();

            #region 上段
            var pattern_meta_data = new GuildRoom.FurnitureBar.BarMetaData { furniture = pattern };

            MultiTypeBarListManager.BarInfo pattern_info = new MultiTypeBarListManager.BarInfo();
            pattern_info.bar_prefab = pattern_prefab;
            pattern_info.meta_data = pattern_meta_data;
            pattern_info.command = m_pattern_bar_command;
            bar_infos.Add(pattern_info);
            #endregion

            #region ミッドバー
            var add_furniture_meta_data = new AddFurnitureBar.BarMetaData();
            add_furniture_meta_data.rest_amount = rest_amount;

            MultiTypeBarListManager.BarInfo add_furniture_info = new MultiTypeBarListManager.BarInfo();
            add_furniture_info.bar_prefab = add_furniture_prefab;
            add_furniture_info.meta_data = add_furniture_meta_data;
            add_furniture_info.command = m_add_furniture_bar_command;
            bar_infos.Add(add_furniture_info);
            #endregion

            #region 下段
            for (int i = 0; i < place_infos.Length; ++i)
            {
                var meta_data = new FloorFurniturePlacementBar.BarMetaData();
                meta_data.place_info = place_infos[i];

                MultiTypeBarListManager.BarInfo floor_furniture_info = new MultiTypeBarListManager.BarInfo();
                floor_furniture_info.bar_prefab = floor_furniture_prefab;
                floor_furniture_info.meta_data = meta_data;
                floor_furniture_info.command = m_furniture_bar_command;
                bar_infos.Add(floor_furniture_info);
            }
            #endregion

            m_scroll_panel.bar_infos = bar_infos.ToArray();

            // The preview camera is configured only when the pattern has both a furniture element
            // and a preview element; otherwise it keeps its previous settings.
            var furniture_element = pattern.furniture_element;
            if (furniture_element != null)
            {
                var preview_element = GetPreviewSettingElement(furniture_element);
                if (preview_element != null)
                {
                    preview_element.PreviewSetting(m_camera);
                }
            }

            // Given the order built above, a third bar can only come from place_infos. For
            // example, two place infos give four bars, and bar 2, the first placement, is clicked
            // on the player's behalf.
            if (m_scroll_panel.bar_list.Length >= 3)
            {
                m_scroll_panel.OnBarClick(m_scroll_panel.bar_list[2]);
                m_move_button_label.transform.parent.GetComponent<UIButton>().isEnabled = true;
                m_move_button_label.color = Color.white;
                m_removal_button_label.transform.parent.GetComponent<UIButton>().isEnabled = true;
                m_removal_button_label.color = Color.white;
            }
            else
            {
                m_move_button_label.transform.parent.GetComponent<UIButton>().isEnabled = false;
                m_move_button_label.color = Color.gray;
                m_removal_button_label.transform.parent.GetComponent<UIButton>().isEnabled = false;
                m_removal_button_label.color = Color.gray;
            }

            // Runs again because the bar list has just been replaced.
            UpdateFocus();
        }

        /// <summary>
        /// Objects without a ButtonCommandComponent are ignored.
        /// </summary>
        public override void OnChildClick(GameObject component)
        {
            var command = component.GetComponent<ButtonCommandComponent>();
            if(command != null)
            {
                command.Execute();
            }
        }

        /// <summary>
        /// The back key acts like the close button. This requires a ButtonCommandComponent on the
        /// close button's object, since the result is used without a null check.
        /// </summary>
        public override void OnBackKey()
        {
            m_close_button_label.transform.parent.gameObject.GetComponent<ButtonCommandComponent>().Execute();
        }

        /// <summary>
        /// Focus order is the scroll panel's focus objects first, then close, move and removal,
        /// stepped vertically.
        /// </summary>
        void UpdateFocus()
        {
            var objs = new List<GameObject>();
            // The bars hand their touches to this window, which runs their commands (OnChildClick).
            foreach (var bar in m_scroll_panel.bar_list)
            {
                bar.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            }
            objs.AddRange(m_scroll_panel.GetFocusObjects());
            objs.Add(m_close_button_label.transform.parent.gameObject);
            objs.Add(m_move_button_label.transform.parent.gameObject);
            objs.Add(m_removal_button_label.transform.parent.gameObject);

            // The previous focus object is destroyed first, so only one focus component drives
            // this panel.
            if (m_focus != null)
            {
                GameObject.Destroy(m_focus.gameObject);
            }

            m_focus = UIFocusableComponent.CreateAndSetFocus(objs.ToArray(), UIFocusableComponent.OperationMode.VERTICAL_STEP, gameObject);
        }

        void OnDestroy()
        {
            // The camera was instantiated as its own root object, so without this it would outlive
            // the window.
            if (m_camera != null)
            {
                GameObject.Destroy(m_camera.gameObject);
            }
        }

        /// <summary>
        /// Virtual so a subclass can pick a different preview element; the default returns the
        /// furniture's own.
        /// </summary>
        protected virtual PreviewSettingElement GetPreviewSettingElement(FurnitureElement furniture)
        {
            return furniture.preview_element;
        }
        #endregion
    }
}
