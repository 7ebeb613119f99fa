/*
 * Drives the room's publish-setting panel. Awake labels and wires its buttons. Once a manager is
 * supplied, the panel asks it to load the current settings and shows the absence-entry flag and
 * the profile visitor cap on the buttons. Toggle clicks flip the manager's entry_in_absence flag
 * or the local currentPerson count, and the decision button sends both to the manager and shows a
 * confirmation. Menu-row actions are forwarded to MenuUI, and close and back run the caller's
 * callback before destroying the panel. SetPublishSettingManager must run before any toggle or
 * decision click, since those handlers dereference the manager.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace MyRoom {
	public class PublishSettingWindow : UiPanelControl {
		[SerializeField] private MenuUI m_menu_ui;
		[SerializeField] private UILabel m_title_label;
		[SerializeField] private UILabel m_menu_label;
		[SerializeField] private UILabel m_permission_label;
		[SerializeField] private UITextButton m_permission_button;
		[SerializeField] private UITextButton m_description_button;
		[SerializeField] private UILabel m_profile_permission_label;
		[SerializeField] private UITextButton m_profile_permission_button;
		[SerializeField] private UITextButton m_max_palyer_button;
		[SerializeField] private UITextButton m_decision_button;
		[SerializeField] private UITextButton m_back_button;

		/// <summary>
		/// Focus controller over the panel's buttons. UpdateFocus rebuilds it and destroys the
		/// previous one first.
		/// </summary>
		private UIFocusableComponent m_focus;
		private IPublishSettingManager m_publish_setting_manager;
		/// <summary>
		/// Value passed to the count dialog alongside currentPerson. It defaults to 10 and Awake
		/// replaces it from the constant table when that entry exists.
		/// </summary>
		private int maxUserFromProfile = 10;
		/// <summary>
		/// Profile visitor cap being edited: 0 or below means profile entry is refused and the max
		/// button is disabled, above 0 means allowed with that cap. It is sent to the manager on
		/// decision.
		/// </summary>
		private int currentPerson = 1;
		/// <summary>
		/// 公開設定ウィンドウ生成
		/// </summary>
		public static PublishSettingWindow Create() {
			// Instantiates the panel prefab under the UI root and returns its PublishSettingWindow
			// component.
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwo<string>(2137466324u)).GetComponent<PublishSettingWindow>();
		}

		protected override void Awake() {
			base.Awake();

			m_permission_button.SetPanelControl(this);
			m_description_button.SetPanelControl(this);
			m_profile_permission_button.SetPanelControl(this);
			m_max_palyer_button.SetPanelControl(this);
			m_decision_button.SetPanelControl(this);
			m_back_button.SetPanelControl(this);

			// The permission and max-player labels set here are only initial; the manager's load
			// callback overwrites them.
			m_back_button.label_text = StringTable.GetStringTable(StringTable.TableData.BACK);
			m_permission_button.label_text = StringTable.GetStringTable(StringTable.TableData.ALLOW);
			m_description_button.label_text = StringTable.GetStringTable(StringTable.TableData.ROOM_DESCRIPTION);
			m_profile_permission_button.label_text = StringTable.GetStringTable(StringTable.TableData.ALLOW);
			m_max_palyer_button.label_text = StringTable.GetStringTable(StringTable.TableData.NO_LIMIT);
			m_decision_button.label_text = StringTable.GetStringTable(StringTable.TableData.DETERMINATION);

			m_title_label.text = StringTable.GetStringTable(StringTable.TableData.PUBLISH_SETTING);
			m_menu_label.text = StringTable.GetStringTable(StringTable.TableData.MY_ROOM_MENU);
			m_permission_label.text = StringTable.GetStringTable(StringTable.TableData.OPEN_ROOM_IN_ABSENCE_SETTING);
			m_profile_permission_label.text = StringTable.GetStringTable(StringTable.TableData.OPEN_ROOM_PROFILE_SETTING);

			// The back button gets a command component with no action yet; SetBackButtonCommand
			// later assigns one and relies on this component existing.
			m_back_button.gameObject.AddComponent<ActionCommandComponent>();
			m_max_palyer_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickMaxFriendButton;
			m_permission_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickPermissionButton;
			m_description_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickDescriptionButton;
			m_profile_permission_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickProfilePermissionButton;
			m_decision_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickDecisionButton;

			// Reads the profile visitor cap from the shared constant table. Only the first value
			// is parsed, and int.Parse throws if it is not an integer.
			var maxCountElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.MY_ROOM_MAX_USER_FROM_PROFILE);
			if (maxCountElement != null) {
				maxUserFromProfile = int.Parse(maxCountElement.value[0]);
			}
		}
		/// <summary>
		/// 公開設定マネージャー
		/// </summary>
		/// <param name="manager">Manager.</param>
		public void SetPublishSettingManager(IPublishSettingManager manager) {
			m_publish_setting_manager = manager;
			// Captured so the callback can tell whether the panel was destroyed before the load
			// finished; Unity's overloaded == makes a destroyed object compare equal to null.
			var game_object = gameObject;
			// UpdateStart loads the current settings, and its callback copies maxPerson into
			// currentPerson and refreshes both rows. For example, maxPerson 5 shows Allow with a
			// cap of 5, while 0 shows Not allowed with the max button disabled.
			m_publish_setting_manager.UpdateStart(()=>{
				if (game_object == null) return;
				// The reply's capacity is the profile entry: zero or below, refused (as the manager reads it).
				currentPerson = m_publish_setting_manager.maxPerson;
				UpdatePermissionButton();
				UpdatePermissionFromProfileButton(currentPerson > 0);
			});
		}

		public void SetHousingButtonCommand(Action dst) {
			m_menu_ui.SetHousingButtonCommand(dst);
		}

		public void SetPermissionButtonCommand(Action dst) {
			m_menu_ui.SetPermissionButtonCommand(dst);
		}

		public void SetRoomChangeButtonCommand(Action dst) {
			m_menu_ui.SetRoomChangeButtonCommand(dst);
		}

		public void SetModelRoomButtonCommand(Action dst) {
			m_menu_ui.SetModelRoomButtonCommand(dst);
		}

		/// <summary>
		/// Replaces the close button's action so the caller's callback runs first and then the
		/// panel is destroyed; OnBackKey ends up in this same action.
		/// </summary>
		public void SetCloseButtonCommand(Action dst) {
			m_menu_ui.close_button.GetComponent<ActionCommandComponent>().action = () => {
				dst();
				Destroy(gameObject);
			};
		}

		/// <summary>
		/// Same wrapping for the back button, using the component added in Awake.
		/// </summary>
		public void SetBackButtonCommand(Action dst) {
			m_back_button.GetComponent<ActionCommandComponent>().action = () => {
				dst();
				Destroy(gameObject);
			};
		}

		void Start() {
			UpdateFocus();
		}

		/// <summary>
		/// Only one focus controller exists per panel, so any earlier one is destroyed before a new
		/// one is created.
		/// </summary>
		private void UpdateFocus() {
			if( m_focus != null ) {
				Destroy(m_focus.gameObject);
			}
			m_focus = UIFocusableComponent.CreateAndSetFocus( GetFocusObjects(), UIFocusableComponent.OperationMode.Both, gameObject );
		}

		/// <summary>
		/// Lists the twelve objects the focus controller works over: six panel buttons followed by
		/// six MenuUI buttons. The method is virtual, so a subclass can supply another set.
		/// </summary>
		protected virtual GameObject[] GetFocusObjects() {
			return new GameObject[] {
				m_permission_button.gameObject,
				m_description_button.gameObject,
				m_profile_permission_button.gameObject,
				m_max_palyer_button.gameObject,
				m_decision_button.gameObject,
				m_back_button.gameObject,
				m_menu_ui.housing_button.gameObject,
				m_menu_ui.permission_button.gameObject,
				m_menu_ui.room_change_button.gameObject,
				m_menu_ui.model_room_button.gameObject,
				m_menu_ui.shop_button.gameObject,
				m_menu_ui.close_button.gameObject,
			};
		}

		/// <summary>
		/// Only objects carrying a ButtonCommandComponent react; other clicks are ignored.
		/// </summary>
		public override void OnChildClick(GameObject component) {
			ButtonCommandComponent button_command = component.GetComponent<ButtonCommandComponent>();
			if (button_command != null) {
				button_command.Execute();
			}
		}

		/// <summary>
		/// The back key acts as a click on the menu's close button.
		/// </summary>
		public override void OnBackKey() {
			OnChildClick(m_menu_ui.close_button.gameObject);
		}

		/// <summary>
		/// Flips the manager's flag directly; nothing is sent to the server until the decision
		/// button.
		/// </summary>
		private void ClickPermissionButton() {
			m_publish_setting_manager.entry_in_absence = !m_publish_setting_manager.entry_in_absence;
				
			UpdatePermissionButton();
		}

		/// <summary>
		/// Hides this panel while the description dialog is open; the dialog's callback reactivates
		/// it, guarded in case the panel was destroyed meanwhile.
		/// </summary>
		private void ClickDescriptionButton() {
			var game_object = gameObject;
			OKWindowWithMultiMessage.Create(()=>{
				if(game_object != null) {
					game_object.SetActive(true);
				}
			}, Module.gwm<string>(4148122447u), GameObject.Find(GameConstants.UI_ROOT_PATH), StringTable.GetStringTable(StringTable.TableData.ROOM_DESCRIPTION_READ), new string[]{StringTable.GetStringTable(StringTable.TableData.ROOM_DESCRIPTION_READ_2)}, StringTable.GetStringTable(StringTable.TableData.OK));
			game_object.SetActive(false);
		}

		private void ClickProfilePermissionButton() {
			// Toggles between refused (0) and allowed with a cap of 1. For example, a cap of 7
			// toggled off and back on becomes 1.
			currentPerson = currentPerson > 0 ? 0 : 1;

			UpdatePermissionFromProfileButton(currentPerson > 0);
		}

		/// <summary>
		/// Opens the count dialog with currentPerson, 1 and maxUserFromProfile, and hides this
		/// panel. The callback stores the chosen amount and relabels the max button; amount 4 shows
		/// PROFILE_MAX_PERSON formatted with 4.
		/// </summary>
		private void ClickMaxFriendButton() {
			var game_object = gameObject;
			CountSettingWindow.Create((amount)=>{
				if(game_object != null) {
					game_object.SetActive(true);
				}
				currentPerson = amount;
				m_max_palyer_button.label_text = string.Format(StringTable.GetStringTable(StringTable.TableData.PROFILE_MAX_PERSON), currentPerson);
			}, StringTable.GetStringTable(StringTable.TableData.NO_LIMIT), StringTable.GetStringTable(StringTable.TableData.MAX_VISITOR_EXPLANATION), StringTable.GetStringTable(StringTable.TableData.VIEW_PROFILE), currentPerson, 1, maxUserFromProfile);
			game_object.SetActive(false);
		}

		/// <summary>
		/// Both requests are started without waiting for their results. The panel hides, and the
		/// confirmation window appears at once and reactivates the panel when dismissed.
		/// </summary>
		private void ClickDecisionButton() {
			m_publish_setting_manager.ReflectionAbsenceStart((ServerApiResult result)=>{
			});
			m_publish_setting_manager.ReflectionProfileStart((ServerApiResult result)=>{
			}, currentPerson);

			gameObject.SetActive(false);

			OkWindowExec.Create((bool res)=> {
				gameObject.SetActive(true);
			}, StringTable.GetStringTable(StringTable.TableData.SETTINGS_RECREATED), StringTable.GetStringTable(StringTable.TableData.SET_PUBLISH));
		}

		/// <summary>
		/// The label mirrors the manager flag: true shows ALLOW, false shows NO_ALTOW.
		/// </summary>
		private void UpdatePermissionButton() {
			if (m_publish_setting_manager.entry_in_absence) {
				m_permission_button.label_text = StringTable.GetStringTable(StringTable.TableData.ALLOW);
			} else {
				m_permission_button.label_text = StringTable.GetStringTable(StringTable.TableData.NO_ALTOW);
			}
		}

		/// <summary>
		/// When enable is true, the max button is enabled and shows the cap; when false, it is
		/// disabled and shows NO_LIMIT while the permission row shows NO_ALTOW.
		/// </summary>
		private void UpdatePermissionFromProfileButton(bool enable) {
			m_max_palyer_button.is_enabled = enable;
			if (enable) {
				m_profile_permission_button.label_text = StringTable.GetStringTable(StringTable.TableData.ALLOW);
				
				m_max_palyer_button.label_text = string.Format(StringTable.GetStringTable(StringTable.TableData.PROFILE_MAX_PERSON), currentPerson);

			} else {
				m_profile_permission_button.label_text = StringTable.GetStringTable(StringTable.TableData.NO_ALTOW);
				
				m_max_palyer_button.label_text = StringTable.GetStringTable(StringTable.TableData.NO_LIMIT);
			}
		}
	}
}
