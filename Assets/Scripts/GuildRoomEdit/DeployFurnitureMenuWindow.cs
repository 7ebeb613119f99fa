/*
 * A two-column menu window for placing furniture. Awake puts a ChangeWindowComponent on each
 * navigation button, each tied to a target window id. SetWindowFactory then gives those components
 * their factory. Start adds a close component and a UiComponentControl to the buttons, fills every
 * label from the string table, and builds the focus set. A click runs whatever
 * ButtonCommandComponent the clicked object carries, and the back key runs the close button's
 * command.
 */
using UnityEngine;
using GuildRoom;

namespace GuildRoomEdit {
	public class DeployFurnitureMenuWindow : UiPanelControl {

		public static readonly string kResourcePath = ("Prefabs/Module/GuildRoom/DeployFurnitureMenuWindow");
		
		[SerializeField] UILabel m_left_title_label;
		
		[SerializeField] UILabel m_deploy_menu_button_label;
		[SerializeField] UILabel m_reset_clear_menu_button_label;
		[SerializeField] UILabel m_publish_menu_button_label;
		[SerializeField] UILabel m_close_button_label;

		[SerializeField] UILabel m_right_title_label;

		[SerializeField] UILabel m_ceiling_button_label;
		[SerializeField] UILabel m_wall_button_label;
		[SerializeField] UILabel m_floor_button_label;
		[SerializeField] UILabel m_furniture_list_button_label;

		UIFocusableComponent m_focus = null; 

		protected override void Awake() {

			base.Awake();

			// Each label sits on a child of its button, so transform.parent is the button object
			// that receives the components. The deploy and close buttons get no window change
			// here.
			m_reset_clear_menu_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(this.gameObject, (int)WindowID.ResetClearMenu);
			m_publish_menu_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(this.gameObject, (int)WindowID.PublishMenu);
			m_ceiling_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(this.gameObject, (int)WindowID.CeilingList);
			m_wall_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(this.gameObject, (int)WindowID.WallList);
			m_floor_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(this.gameObject, (int)WindowID.FloorList);
			m_furniture_list_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(this.gameObject, (int)WindowID.FurnitureList);
		
		}

		/// <summary>
		/// Call this only after Awake, because GetComponent finds a ChangeWindowComponent only once
		/// Awake has added it. The deploy and close buttons receive no factory.
		/// </summary>
		public void SetWindowFactory(IWindowFactory factory) {

			m_reset_clear_menu_button_label.transform.parent.GetComponent<ChangeWindowComponent>().window_factory = factory;
			m_publish_menu_button_label.transform.parent.GetComponent<ChangeWindowComponent>().window_factory = factory;
			m_ceiling_button_label.transform.parent.GetComponent<ChangeWindowComponent>().window_factory = factory;
			m_wall_button_label.transform.parent.GetComponent<ChangeWindowComponent>().window_factory = factory;
			m_floor_button_label.transform.parent.GetComponent<ChangeWindowComponent>().window_factory = factory;
			m_furniture_list_button_label.transform.parent.GetComponent<ChangeWindowComponent>().window_factory = factory;

		}

		void Start() {

			// Closing destroys this window's parent object, not just this panel.
			m_close_button_label.transform.parent.gameObject.AddComponent<CloseWindowComponent>().destroy_object = this.transform.parent.gameObject;

			// Every button gets a UiComponentControl pointing at this panel. That includes the
			// deploy button, which has no window-change component of its own.
			m_deploy_menu_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			m_reset_clear_menu_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			m_publish_menu_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			m_close_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			m_ceiling_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			m_wall_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			m_floor_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
			m_furniture_list_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		
			m_left_title_label.text = StringTable.GetStringTable(StringTable.TableData.FourteenMenu);
		
			m_deploy_menu_button_label.text = StringTable.GetStringTable(StringTable.TableData.DeployMenu);
			m_reset_clear_menu_button_label.text = StringTable.GetStringTable(StringTable.TableData.ResetClearMenu);
			m_publish_menu_button_label.text = StringTable.GetStringTable(StringTable.TableData.PublishMenu);
			
			m_close_button_label.text = StringTable.GetStringTable(StringTable.TableData.Close);

			// The right-hand title reuses the deploy menu string, the same text as the deploy
			// button.
			m_right_title_label.text = StringTable.GetStringTable(StringTable.TableData.DeployMenu);

			m_ceiling_button_label.text = StringTable.GetStringTable(StringTable.TableData.CeilingMold);
			m_wall_button_label.text = StringTable.GetStringTable(StringTable.TableData.WallMold);
			m_floor_button_label.text = StringTable.GetStringTable(StringTable.TableData.FloorMold);
			m_furniture_list_button_label.text = StringTable.GetStringTable(StringTable.TableData.FurnitureWaku);

			// Focus is built last, after every button has its components and text.
			this.UpdateFocusObjects();
			
		}

		public override void OnChildClick(GameObject component) {

			var command = component.GetComponent<ButtonCommandComponent>();

			// A clicked object with no ButtonCommandComponent is ignored.
			if (null != command) command.Execute();

		}

		public override void OnBackKey() {

			// The back key acts like the close button by running the command on the object that
			// Start gives a CloseWindowComponent.
			m_close_button_label.transform.parent.GetComponent<ButtonCommandComponent>().Execute();

		}

		void UpdateFocusObjects() {

			var buttons = new GameObject[] {
				m_deploy_menu_button_label.transform.parent.gameObject,
				m_reset_clear_menu_button_label.transform.parent.gameObject,
				m_publish_menu_button_label.transform.parent.gameObject,
				m_close_button_label.transform.parent.gameObject,

				m_ceiling_button_label.transform.parent.gameObject,
				m_wall_button_label.transform.parent.gameObject,
				m_floor_button_label.transform.parent.gameObject,
				m_furniture_list_button_label.transform.parent.gameObject,
			};

			// Any earlier focus object is removed first so repeated calls do not stack focus
			// components. On the first call m_focus is still null.
			if (null != m_focus) GameObject.DestroyImmediate(m_focus.gameObject);

			// The array order above, left menu first and then the right-hand buttons, is the order
			// handed to the focus component.
			m_focus = UIFocusableComponent.CreateAndSetFocus(buttons, UIFocusableComponent.OperationMode.M2002, this.gameObject);

		}
	}


}
