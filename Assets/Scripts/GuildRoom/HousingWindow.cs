/*
 * Drives the guild housing panel: it labels its buttons from the string table, wires its
 * navigation buttons to window switching and its close button to closing, and shows stone and wood
 * amounts against their caps. Awake adds the window-switching components, so SetWindowFactory only
 * works after Awake has run. Start adds the close, help and panel-link components and then builds
 * keyboard or pad focus over the buttons. The material setters share four cached counts, so each
 * label can be redrawn from whichever setter runs last. The help button stays visible only when
 * SetHelpBookElement finds an enabled help book.
 */
using UnityEngine;

namespace GuildRoom
{
	public class HousingWindow : UiPanelControl
	{
		public static readonly string kResourcePath = CommonApiBase.UI_WIDGET_FIXED_PATH + "GuildRoom/GuildRoomFacilityWindow";

		[SerializeField]
		private UILabel m_left_title_label;

		[SerializeField]
		private UILabel m_facility_button_label;

		[SerializeField]
		private UILabel m_housing_button_label;

		[SerializeField]
		private UILabel m_close_button_label;

		[SerializeField]
		private UILabel m_right_title_label;

		[SerializeField]
		private UILabel m_stone_label;

		[SerializeField]
		private UILabel m_wood_label;

		[SerializeField]
		private UILabel m_warehouse_button_label;

		[SerializeField]
		private UILabel m_create_button_label;

		[SerializeField]
		private UILabel m_sale_button_label;

		[SerializeField]
		private UILabel m_change_button_label;

		[SerializeField]
		private GameObject m_helpBookButton;

		HelpBookElement m_helpBookElement;

		private int m_stone_amount;

		private int m_stone_max;

		private int m_wood_amount;

		private int m_wood_max;

		private UIFocusableComponent m_focus;

		protected override void Awake()
		{
			base.Awake();
			// Each button's components sit on the label's grandparent object, and the housing
			// button gets no window-switching component here.
			this.m_facility_button_label.transform.parent.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(this.gameObject, 0);
			this.m_warehouse_button_label.transform.parent.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(this.gameObject, 18);
			this.m_create_button_label.transform.parent.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(this.gameObject, 19);
			this.m_sale_button_label.transform.parent.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(this.gameObject, 35);
			this.m_change_button_label.transform.parent.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(this.gameObject, 41);
		}

		public void SetWindowFactory(IWindowFactory factory)
		{
			// GetComponent finds the components that Awake added; before Awake it returns null and
			// this assignment throws.
			this.m_facility_button_label.transform.parent.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
			this.m_warehouse_button_label.transform.parent.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
			this.m_create_button_label.transform.parent.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
			this.m_sale_button_label.transform.parent.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
			this.m_change_button_label.transform.parent.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
		}

		public void SetHelpBookElement()
		{
			ContentInviteElement value;
			// The help book is loaded only when invite data exists for the housing window and is
			// enabled; in every other case m_helpBookElement keeps its earlier value, which is
			// null unless it was set before.
			if (GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.GuildHousing).HasValue)
			{
				value = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.GuildHousing).Value;
 				if (value.isEnable)
				{
					m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(value.help_book_id);
				}
			}
			// Hiding the button when no help book was found means OnClickHelpBook cannot be
			// reached with nothing to open.
			if (m_helpBookElement == null)
			{
				m_helpBookButton.SetActive(false);
			}
		}

		// Use this for initialization
		void Start()
		{
			// Closing destroys this window's parent object, not just this component's object.
			this.m_close_button_label.transform.parent.parent.gameObject.AddComponent<CloseWindowComponent>().destroy_object = this.transform.parent.gameObject;
			this.m_left_title_label.text = StringTable.GetStringTable(StringTable.TableData.HousingWindow0000);
			this.m_facility_button_label.text = StringTable.GetStringTable(StringTable.TableData.HousingWindow0101);
			this.m_housing_button_label.text = StringTable.GetStringTable(StringTable.TableData.HousingWindow0001);
			this.m_close_button_label.text = StringTable.GetStringTable(StringTable.TableData.Common0000);
			this.m_warehouse_button_label.text = StringTable.GetStringTable(StringTable.TableData.HousingWindow0105);
			this.m_create_button_label.text = StringTable.GetStringTable(StringTable.TableData.HousingWindow0106);
			this.m_sale_button_label.text = StringTable.GetStringTable(StringTable.TableData.HousingWindow0107);
			this.m_change_button_label.text = StringTable.GetStringTable(StringTable.TableData.HousingWindow0108);
			this.m_helpBookButton.AddComponent<ActionCommandComponent>().action = OnClickHelpBook;

			// Links each button and the help button back to this panel.
			this.m_facility_button_label.transform.parent.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			this.m_housing_button_label.transform.parent.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			this.m_close_button_label.transform.parent.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			this.m_warehouse_button_label.transform.parent.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			this.m_create_button_label.transform.parent.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			this.m_sale_button_label.transform.parent.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			this.m_change_button_label.transform.parent.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			this.m_helpBookButton.AddComponent<UiComponentControl>().panelControll = this;

			// Focus is built last, after every button has its components.
			this.UpdateFocusObjects();

		}


		public void SetHousinglevel(int level)
		{
			this.m_right_title_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.HousingWindow0006), level);
		}

		/// <summary>
		/// The cached amount is reused, so calling SetStoneMax(100) before any amounts arrive shows
		/// the int default 0 against 100.
		/// </summary>
		public void SetStoneMax(int stone_max)
		{
			this.m_stone_max = stone_max;
			this.m_stone_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.HousingWindow0004), this.m_stone_amount, this.m_stone_max);
		}

		public void SetWoodMax(int wood_max)
		{
			this.m_wood_max = wood_max;
			this.m_wood_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.HousingWindow0005), this.m_wood_amount, this.m_wood_max);
		}

		/// <summary>
		/// Both labels are redrawn with the cached caps. For example, SetWoodMax(50) followed by
		/// SetMaterialAmount(30, 12) shows 12 against 50 for wood.
		/// </summary>
		public void SetMaterialAmount(int stone_amount, int wood_amount)
		{
			this.m_stone_amount = stone_amount;
			this.m_wood_amount = wood_amount;
			this.m_stone_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.HousingWindow0004), this.m_stone_amount, this.m_stone_max);
			this.m_wood_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.HousingWindow0005), this.m_wood_amount, this.m_wood_max);
		}

		private void UpdateFocusObjects()
		{
			var focusableObject = new GameObject[] 
			{   this.m_housing_button_label.transform.parent.parent.gameObject,
				this.m_close_button_label.transform.parent.parent.gameObject,
				this.m_warehouse_button_label.transform.parent.parent.gameObject,
				this.m_create_button_label.transform.parent.parent.gameObject,
				this.m_sale_button_label.transform.parent.parent.gameObject,
				this.m_change_button_label.transform.parent.parent.gameObject,
				this.m_facility_button_label.transform.parent.parent.gameObject,
			};

			// DestroyImmediate removes the previous focus object at once, so a rebuild never
			// leaves two focus controllers active together.
			if (m_focus != null)
			{
				DestroyImmediate(m_focus.gameObject);
			}
			m_focus = UIFocusableComponent.CreateAndSetFocus(focusableObject,UIFocusableComponent.OperationMode.LARGE, this.gameObject);

		}

		/// <summary>
		/// Clicks on children without a ButtonCommandComponent are ignored.
		/// </summary>
		public override void OnChildClick(GameObject component)
		{
			var clickComponent = component.GetComponent<ButtonCommandComponent>();
			if (clickComponent != null)
			{
				clickComponent.Execute();
			}
		}

		/// <summary>
		/// The back key runs the close button's command.
		/// </summary>
		public override void OnBackKey()
		{
			this.m_close_button_label.transform.parent.parent.gameObject.GetComponent<ButtonCommandComponent>().Execute();
		}

		// ヘルプ&アシストボタン
		private void OnClickHelpBook()
		{
			if (m_helpBookElement != null)
			{
				// The window is hidden while help content shows, and the callback makes it active
				// again whatever result it gets.
				gameObject.SetActive(false);
				HelpContentExec exec = HelpContentExec.Create(delegate (bool res) {
					gameObject.SetActive(true);
				},m_helpBookElement);
			}
		}
	}
}
