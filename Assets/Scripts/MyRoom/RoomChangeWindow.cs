/*
 * Shows one room's name and description and lets the player switch to it after a confirmation
 * dialog. A caller must give the change manager before SetRoom, because SetRoom writes the chosen
 * id into it. Pressing change hides the window and asks yes or no. On yes it calls ChangeStart on
 * the manager and reports the result in an OK dialog. On success the room is entered and this
 * window is destroyed; otherwise the window is shown again.
 */
using System;
using UnityEngine;


namespace MyRoom
{
	public class RoomChangeWindow : UiPanelControl
	{
		[SerializeField]
		private UILabel m_title_label;
		[SerializeField]
		private UILabel m_room_name_label;
		[SerializeField]
		private UILabel m_description_label;
		[SerializeField]
		private UITextButton m_change_button;
		[SerializeField]
		private UITextButton m_cancel_button;
		[SerializeField]
		private Collider m_drag_collider;

		private UIFocusableComponent m_focus;
		private IRoomChangeManager m_room_change_manager;
		private MyRoomEnter.IRoomEnterManager m_room_enter_manager;

		public static RoomChangeWindow Create()
		{
			return CommonApiBase.CreateUi(
				GameConstants.UI_ROOT_PATH,
				"Windows/RoomMenuWindows/RoomChangeWindow"
				).GetComponent<RoomChangeWindow>();
		}

		protected override void Awake()
		{
			base.Awake();

			m_change_button.gameObject.AddComponent<ActionCommandComponent>().action =
				ClickChangeButton;
			// The cancel button gets an empty action here, and SetCancelButtonCommand fills it in
			// later.
			m_cancel_button.gameObject.AddComponent<ActionCommandComponent>();

			m_title_label.text = StringTable.GetStringTable(StringTable.TableData.MY_ROOM_STRING_92);
			m_room_name_label.text = string.Empty;
			// Change stays disabled until SetRoom picks a room that is not in use.
			m_change_button.is_enabled = false;

			m_description_label.text = string.Empty;
			m_change_button.label_text = StringTable.GetStringTable(StringTable.TableData.MY_ROOM_STRING_102);
			m_cancel_button.label_text = StringTable.GetStringTable(StringTable.TableData.DEF_STRING_0002);
		}

		public void SetRoomChangeManager(IRoomChangeManager manager)
		{
			m_room_change_manager = manager;
		}

		public void SetRoomEnterManager(MyRoomEnter.IRoomEnterManager manager)
		{
			m_room_enter_manager = manager;
		}

		public void SetRoom(RoomBar.BarMetaData meta_data)
		{
			m_room_change_manager.room_id = meta_data.id;
			MyRoomTypeElement element;

			var data = GlobalResources.GLOBAL_RESOURCES.myRoomTypeData;
			{
				m_change_button.is_enabled = !meta_data.is_using;
				element = data.Find(meta_data.id);
			}

			// When the id is not found in the room type data, the name and description keep their
			// earlier text, which is empty after Awake.
			if (element != null)
			{
				m_room_name_label.text = element.type_name;
				m_description_label.text = element.description;
			}
		}

		public void SetCancelButtonCommand(Action dst)
		{
			m_cancel_button.gameObject.GetComponent<ActionCommandComponent>().action = () =>
			{
				dst();
				Destroy(gameObject);
			};
		}

		private void Start()
		{
			UpdateFocus();
		}

		private void UpdateFocus()
		{
			if (m_focus != null)
			{
				Destroy(m_focus.gameObject);
			}
			m_focus =
				UIFocusableComponent.CreateAndSetFocus(
					GetFocusObjects(),
					UIFocusableComponent.OperationMode.CursourKey,
					gameObject
				);
		}

		protected virtual GameObject[] GetFocusObjects()
		{
			// The drag collider comes first in focus order, ahead of the change and cancel
			// buttons.
			var game_objects = new GameObject[] {
				m_drag_collider.gameObject,
				m_change_button.gameObject,
				m_cancel_button.gameObject
			};
			return game_objects;
		}

		public override void OnChildClick(GameObject component)
		{
			var button_component = component.GetComponent<ButtonCommandComponent>();

			if (button_component != null)
			{
				button_component.Execute();
			}
		}

		public override void OnBackKey()
		{
			this.OnChildClick(m_cancel_button.gameObject);
		}

		private void ClickChangeButton()
		{
			// The window is hidden rather than destroyed, so answering no can show the same window
			// again.
			this.gameObject.SetActive(false);

			YesNoWindowWithMultiMessage.Create(
				result =>
				{
					if (result)
					{
						ClickRoomChangeDialogYesButton();
					}
					else
					{
						this.gameObject.SetActive(true);
					}
				},
				"RoomChange",
				GameObject.Find(GameConstants.UI_ROOT_PATH),
				StringTable.GetStringTable(StringTable.TableData.MY_ROOM_STRING_103),
				new string[] {
					m_room_name_label.text,
					StringTable.GetStringTable(StringTable.TableData.MY_ROOM_STRING_104),
					StringTable.GetStringTable(StringTable.TableData.MY_ROOM_STRING_138)
				},
				StringTable.GetStringTable(StringTable.TableData.SYS_STRING_0011),
				StringTable.GetStringTable(StringTable.TableData.SYS_STRING_0012)
			);
		}

		private void ClickRoomChangeDialogYesButton()
		{
			// The window object is captured so the callbacks can test it. Unity's overloaded null
			// check is true once the object is destroyed, which guards against the window being
			// gone when the server answers.
			GameObject game_object = gameObject;

			m_room_change_manager.ChangeStart(result =>
			{
				string description = StringTable.GetStringTable(StringTable.TableData.MY_ROOM_STRING_106);

				// Any result other than Success selects the failure message, not only one specific
				// error.
				if (result != ServerApiResult.Success)
				{
					description = StringTable.GetStringTable(StringTable.TableData.MY_ROOM_STRING_105);
				}
				OKWindowWithMultiMessage.Create(
						() =>
						{
							if (result == ServerApiResult.Success)
							{
								// Entering the room starts with a callback that ignores its
								// argument.
								m_room_enter_manager.EnterRoom(o => { });

								if (game_object != null)
									Destroy(game_object);
							}
							else
							{
								// On failure the hidden window is shown again, so the player can
								// retry or cancel.
								if (game_object != null)
									game_object.SetActive(true);
							}
						},
						"Changed",
						GameObject.Find(GameConstants.UI_ROOT_PATH),
						StringTable.GetStringTable(StringTable.TableData.MY_ROOM_STRING_103),
						new string[] {
							m_room_name_label.text,
							description
						},
						StringTable.GetStringTable(StringTable.TableData.DEF_STRING_0010)
					);
			});
		}
	}
}
