/*
 * Fills a furniture placement scroll list and wires its close and placement buttons to window
 * changes. Awake creates a preview camera from a prefab, fits its viewport between two corner
 * transforms and adds a ChangeWindowComponent to each button's parent. SetWindowFactory and
 * SetPlacementInfo later look up those components, so Awake must run first. SetPlacementInfo puts
 * one pattern bar first, then one bar per placement slot, with the given placements filling empty
 * defaults. Focus is rebuilt whenever the list changes, and OnDestroy removes the camera.
 */
namespace GuildRoomEdit
{
	using System.Collections.Generic;
	using UnityEngine;

	public class FurniturePlacementWindow : UiPanelControl
	{
		public static readonly string kResourcePath = "FurnitureEdit/FurniturePlacementWindow_OLD";

		[SerializeField]
		private UILabel m_left_title_label = null;

		[SerializeField]
		private UILabel m_close_button_label = null;

		[SerializeField]
		private UILabel m_placement_button_label = null;

		[SerializeField]
		private UILabel m_right_title_label = null;

		[SerializeField]
		private MultiTypeBarListManager m_scroll_panel = null;
		[SerializeField]
		private Transform m_top_left = null;

		[SerializeField]
		private Transform m_bottom_right = null;

		[SerializeField]
		private GameObject m_camera_prefab;

		protected UILabel left_title_label
		{
			get { return m_left_title_label; }
		}

		protected UILabel right_title_label
		{
			get { return m_right_title_label; }
		}

		protected UILabel placement_button_label
		{
			get { return m_placement_button_label; }
		}

		protected Camera camera
		{
			get { return m_camera; }
		}

		private UIFocusableComponent m_focus;
		private Camera m_camera;

		protected MultiTypeBarListManager scroll_panel
		{
			get { return m_scroll_panel; }
		}

		/// <summary>
		/// Runs when the pattern bar is chosen. It copies the bar's name into the label, picks the
		/// next window type from the furniture's placement category and applies the furniture's
		/// preview setting to the camera.
		/// </summary>
		public class PatternBarCommand : IBarCommand
		{
			private UILabel m_label;
			private ChangeWindowComponent m_placement_button_command;
			private Camera m_preview_camera;
			private UIViewport m_viewport;

			public PatternBarCommand(UILabel label,
															 ChangeWindowComponent placement_button_command,
			                         Camera preview_camera)
			{
				m_label = label;
				m_placement_button_command = placement_button_command;
				m_preview_camera = preview_camera;
				m_viewport = m_preview_camera.GetComponent<UIViewport>();
			}

			public void Execute(BarBase bar)
			{
				var meta_data = (GuildRoom.FurnitureBar.BarMetaData)bar.MetaData;
				m_label.text = bar.GetComponent<GuildRoom.FurnitureBar>().name_label_text;

				// show next window.
				var element = meta_data.furniture.furniture_element;
				// With no element the next window type is left as it was, and no preview setting
				// is applied.
				if(element != null)
				{
					int window_type = 0;

					// WALL and any other category give 14, CEILING gives 15, and the result
					// replaces the 14 that Awake set on the placement button.
					switch(element.placement_category)
					{
						case (byte)FurnitureData.PlacementCategory.WALL:
							window_type = 14;
							break;
						case (byte)FurnitureData.PlacementCategory.CEILING:
							window_type = 15;
							break;
						default:
							window_type = 14;
							break;
					}

					m_placement_button_command.next_window_type = window_type;

					var furniture_preview_setting = GetPreviewSettingElement(element);

					if(furniture_preview_setting != null)
					{
						furniture_preview_setting.PreviewSetting(m_preview_camera);
					}
				}
			}

			/// <summary>
			/// Virtual so that a subclass can return a different preview setting, while the base
			/// returns the element's own.
			/// </summary>
			protected virtual PreviewSettingElement GetPreviewSettingElement(FurnitureElement furniture)
			{
				return furniture.preview_element;
			}
		}

		protected override void Awake()
		{
			base.Awake();

			// This window owns the camera instance, and OnDestroy destroys it.
			m_camera = Instantiate(m_camera_prefab).GetComponent<Camera>();
			var viewport = m_camera.GetComponent<UIViewport>();
			viewport.topLeft = m_top_left;
			viewport.bottomRight = m_bottom_right;

      var camera_prefab =
       GameObject.Find(GameConstants.UI_ROOT_PATH + "FurnitureEdit/FurniturePlacementWindow_OLD");

      // If the UI object is found, its Camera becomes the viewport's source, and otherwise
      // sourceCamera is left unset.
      if(camera_prefab)
        viewport.sourceCamera = camera_prefab.GetComponent<Camera>();

			// The numbers passed to Set are the window types each button switches to.
			m_close_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, 0); // close.
			m_placement_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, 14); // placement.
		}

		public void SetWindowFactory(IWindowFactory factory)
		{
			m_close_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
			m_placement_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
		}

		private void Start()
		{
			m_close_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			m_placement_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			UpdateFocus();
			m_close_button_label.text = StringTable.GetStringTable(StringTable.TableData.LABEL_WINDOW_CLOSE);
			m_placement_button_label.text = StringTable.GetStringTable(StringTable.TableData.PRESENTLIST_BN_USE);

			// Hooks the list's change event so that focus is rebuilt each time the scroll list
			// changes.
			m_scroll_panel.list_chagne_event = new System.Action(UpdateFocus);
		}

		public virtual void SetPlacementInfo(GuildRoom.Furniture pattern,
																				 CeilingWallPlaceInfo[] place_infos,
																				 FurnitureData.PlacementCategory category,
																         ISelectPlacementManager select_placement_manager)
		{
			var bars = new List<MultiTypeBarListManager.BarInfo>();

			var kPatternBarPrefab = Resources.Load(GuildRoom.FurnitureBar.kResourcePath);
			var default_bar_info = new MultiTypeBarListManager.BarInfo();
			default_bar_info.bar_prefab = kPatternBarPrefab;

			var default_bar_meta_data = new GuildRoom.FurnitureBar.BarMetaData();
			default_bar_meta_data.furniture = pattern;
			default_bar_info.meta_data = default_bar_meta_data;

			// The pattern command gets the placement button's ChangeWindowComponent, so choosing
			// the pattern bar changes where that button leads.
			var pattern_command = new PatternBarCommand(m_right_title_label, m_placement_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>(), m_camera);

			default_bar_info.command = pattern_command;
			bars.Add(default_bar_info);

			var kPlaceBarPrefab = Resources.Load(FurniturePlacementBar.kResourcePath);

			var furniture_command
			 = new FurniturePlacementBarCommand(m_camera,
			                                    m_right_title_label,
			                                    m_placement_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>(),
			                                    select_placement_manager);

			// show place panel.
			var placement_category = FurnitureData.GetPlacementInfo(category);
			// The left title changes only when the category has placement info, and otherwise it
			// keeps its earlier text.
			if(placement_category != null) m_left_title_label.text = placement_category.name;

			// The global placement data fixes the slot count. Each slot starts with an empty
			// furniture (id 0, uid 0) and a placement_no of count + 1, so slot numbers start at 1.
			int bar_amount = GlobalResources.GLOBAL_RESOURCES.furniturePlacementData.GetNumberPlaced((byte)category);
			var default_bar_meta_datum 
				= new FurniturePlacementBar.BarMetaData[bar_amount];

			// all bar init
			for(int count = 0; count < bar_amount; count++)
      {
        var place_info = new CeilingWallPlaceInfo()
        {
          furniture = new GuildRoom.Furniture()
          {
            id = 0,
            uid = 0L
          },
          placement_no = count + 1
        };

        var default_place_bar_meta_datum = new FurniturePlacementBar.BarMetaData()
        {
          place_info = place_info,
          category = category,
				};

				default_bar_meta_datum[count] = default_place_bar_meta_datum;
			}

			// Each given placement replaces the default at index placement_no - 1. Example:
			// placement_no 3 fills index 2. A number outside 1 to bar_amount throws
			// IndexOutOfRangeException.
			for(int count = 0; count < place_infos.Length; count++)
			{
				var place_info = place_infos[count];
				default_bar_meta_datum[place_info.placement_no - 1].place_info = place_info;
			}

			for(int count = 0; count < bar_amount; count++)
			{
				MultiTypeBarListManager.BarInfo bar_info = new MultiTypeBarListManager.BarInfo();
				bar_info.bar_prefab = kPlaceBarPrefab;
				bar_info.meta_data = default_bar_meta_datum[count];
				// All placement bars share one FurniturePlacementBarCommand instance.
				bar_info.command = furniture_command;

				bars.Add(bar_info);
			}

			// The pattern bar is at index 0, ahead of the slot bars in order.
			m_scroll_panel.bar_infos = bars.ToArray();

			// first bar select.
			m_scroll_panel.FirstBarClick();

			UpdateFocus();
		}

		/// <summary>
		/// Clicks on objects without a ButtonCommandComponent are ignored.
		/// </summary>
		public override void OnChildClick(GameObject component)
		{
			var command = component.GetComponent<ButtonCommandComponent>();

			if(command != null)
			{
				command.Execute();
			}
		}
		
		public override void OnBackKey()
		{
			m_close_button_label.transform.parent.gameObject.GetComponent<ButtonCommandComponent>().Execute();
		}

		/// <summary>
		/// Focus order is the scroll items, then close, then placement. The old focus object is
		/// destroyed before a new one is made, so only one stays alive.
		/// </summary>
		protected void UpdateFocus()
		{
			var scroll_buttons = new List<GameObject>();
			scroll_buttons.AddRange(m_scroll_panel.GetFocusObjects());
			scroll_buttons.Add(m_close_button_label.transform.parent.gameObject);
			scroll_buttons.Add(m_placement_button_label.transform.parent.gameObject);

			if(m_focus != null)
			{
				Destroy(m_focus.gameObject);
			}
			m_focus = UIFocusableComponent.CreateAndSetFocus(scroll_buttons.ToArray(), 
			                                                 UIFocusableComponent.OperationMode.Parallel,
			                                                 this.gameObject);
		}

		private void OnDestroy()
		{
			if(m_camera != null)
			{
				Destroy(m_camera.gameObject);
			}
		}
	}
}
