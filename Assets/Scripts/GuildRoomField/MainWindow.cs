
/*
 * Root panel of the guild room field screen. A scrolling bar list on the left routes clicks
 * through a MainBarCommand created in Awake, and that command switches among three right-side
 * windows. Callers inject the window factory, managers and text after Awake, because those setters
 * forward to that command and to the child windows. SetFrameSituations then fills the list and
 * clicks its first bar. Start wires the close and help-book buttons, and every content change
 * rebuilds the keyboard/pad focus set.
 */
namespace GuildRoomField
{
	public class MainWindow : UiPanelControl
	{
		[UnityEngine.SerializeField]
		private UILabel m_title_label;
		[UnityEngine.SerializeField]
		private UILabel m_close_button_label;
		[UnityEngine.SerializeField]
		private BarListManager m_scroll_panel;
		[UnityEngine.SerializeField]
		private DetailWindow m_detail_window;
		[UnityEngine.SerializeField]
		private EmptyWindow m_empty_window;
		[UnityEngine.SerializeField]
		private HarvestWindow m_harvest_window;
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject m_helpBookButton;
		private UIFocusableComponent m_focus;
		private MainBarCommand m_main_bar_command;
		private HelpBookElement m_helpBookElement;

		public static readonly string kResourcePath = ResourcePath.GUILD_ROOM_PATH + "MainWindow";

		public string title_text
		{
			set
			{
				m_title_label.text = value;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			// The same command instance goes to the scroll panel and is kept here so the manager
			// setters can inject into it later. Calling SetFrameSelectManager or SetHarvestManager
			// before Awake would dereference a null command.
			m_scroll_panel.bar_command = m_main_bar_command = new MainBarCommand(m_harvest_window, m_detail_window, m_empty_window);
		}

		public void SetWindowFactory(IWindowFactory factory)
		{
			m_detail_window.SetWindowFactory(factory);
			m_empty_window.SetWindowFactory(factory);
			m_harvest_window.SetWindowFactory(factory);
		}

		public void SetFrameSelectManager(ISelectFrameManager select_frame_manager)
		{
			m_main_bar_command.select_frame_manager = select_frame_manager;
		}
		public void SetHarvestManager(IHarvestManager harvest_manager)
		{
			m_main_bar_command.harvest_manager = harvest_manager;
		}
		public void SetPlantManager(IPlantManager plant_manager)
		{
			m_empty_window.SetPlantManager(plant_manager);
		}

		public void SetText(ITextManager text_manager)
		{
			m_empty_window.message_text = text_manager.item_select_text;
		}

		/// <summary>
		/// Hides the help button when there is no invite entry for this window, when the entry is
		/// disabled, or when its help book id is not found. Otherwise the button keeps its current
		/// state and the found element is stored for OnClickHelpBook. The button is never re-shown
		/// here, so it stays hidden after an earlier failed call.
		/// </summary>
		public void SetHelpBookElement(UiWindowNameEnum name)
		{
			var contentInviteData = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(name);
			if (contentInviteData == null)
			{
				m_helpBookButton.SetActive(false);
				return;
			}

			if (contentInviteData.Value.isEnable == false)
			{
				m_helpBookButton.SetActive(false);
				return;
			}

			m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentInviteData.Value.help_book_id);

			if (m_helpBookElement == null)
				m_helpBookButton.SetActive(false);
		}

		public void CloseRightWindow()
		{
			m_detail_window.gameObject.SetActive(false);
			m_empty_window.gameObject.SetActive(false);
			m_harvest_window.gameObject.SetActive(false);
		}

		private void Start()
		{
			// The clickable close button is the label's parent object. It gets click routing to
			// this panel and a component that destroys this window's parent object.
			m_close_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

			m_close_button_label.transform.parent.gameObject.AddComponent<CloseWindowComponent>().destroy_object = transform.parent.gameObject;
			m_close_button_label.text = StringTable.GetStringTable(StringTable.TableData.UiWindow_CloseButton);

			m_helpBookButton.AddComponent<UiComponentControl>().panelControll = this;
			m_helpBookButton.AddComponent<ActionCommandComponent>().action = OnClickHelpBook;
			UpdateFocus();
		}

		public void SetFrameSituations(FrameSituation[] situations)
		{
			var meta_data = new MainBar.BarMetaData[situations.Length];
			// Each situation is wrapped at the same index, so running the loop backwards does not
			// change the order. FirstBarClick then selects the first bar, which runs
			// MainBarCommand.Execute and shows the matching right window.
			for (int i = situations.Length - 1; i >= 0; --i)
			{
				meta_data[i] = new MainBar.BarMetaData()
				{
					situation = situations[i],
				};
			}
			m_scroll_panel.meta_datas = meta_data;
			m_scroll_panel.FirstBarClick();
			UpdateFocus();
		}

        public void SetPossessionSeeds(PossessionSeedInfo[] seeds)
        {
            m_empty_window.SetSeeds(seeds);
            UpdateFocus();
        }

        /// <summary>
        /// Only clicked objects carrying a ButtonCommandComponent do anything; other child clicks
        /// are ignored.
        /// </summary>
        public override void OnChildClick(UnityEngine.GameObject component)
		{
			var command = component.GetComponent<ButtonCommandComponent>();
			if (command != null)
			{
				command.Execute();
			}
		}

		public override void OnBackKey()
		{
			// Reuses the close button's command, so this assumes that object carries a
			// ButtonCommandComponent; otherwise GetComponent returns null.
			m_close_button_label.transform.parent.gameObject.GetComponent<ButtonCommandComponent>().Execute();
		}

		private void OnClickHelpBook()
		{
			if (m_helpBookElement == null)
				return;

			// The panel stays hidden while the help content is open and is reactivated by the
			// completion callback.
			gameObject.SetActive(false);

			var command = HelpContentExec.Create(res =>
			{
				gameObject.SetActive(true);
			},
			m_helpBookElement);
		}

		private void UpdateFocus()
		{
			// Focus order is the bar list, then the close button, then the harvest, detail and
			// empty windows.
			var focus_objects = new System.Collections.Generic.List<UnityEngine.GameObject>(m_scroll_panel.GetFocusObjects());
			focus_objects.Add(m_close_button_label.transform.parent.gameObject);
			focus_objects.AddRange(m_harvest_window.GetFocusObjects());
			focus_objects.AddRange(m_detail_window.GetFocusObjects());
            focus_objects.AddRange(m_empty_window.GetFocusObjects());
			//all destroy
			if (m_focus != null)
			{
				// The previous focus object is destroyed immediately, before the new one is
				// created, so two focus components never coexist on this panel.
				UnityEngine.Object.DestroyImmediate(m_focus.gameObject);
			}

			m_focus = UIFocusableComponent.CreateAndSetFocus(focus_objects.ToArray(), UIFocusableComponent.OperationMode.Columun_Last, gameObject);
		}
	}
}
