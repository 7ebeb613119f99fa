/*
 * Shows the room change menu: a list of room bars, a room buy button and the shared menu buttons,
 * with cursor-key focus kept across all of them. Callers wire actions in through the Set...Command
 * methods. The menu buttons forward to m_menu_ui, while picking a bar or the buy button runs the
 * caller's action and then destroys this window. Focus is rebuilt on Start, after SetRooms, and
 * whenever the bar list raises its change event, so newly made bars can be reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace MyRoom
{
	public class RoomChangeMenuWindow : UiPanelControl
	{
		[SerializeField]
		private MenuUI m_menu_ui;
		[SerializeField]
		private UILabel m_right_title_label;
		[SerializeField]
		private UILabel m_message_label1;
		[SerializeField]
		private UILabel m_message_label2;
		[SerializeField]
		private UITextButton m_room_buy_button;

		[SerializeField]
		private BarListManager m_bar_list;

		private UIFocusableComponent m_focus;

		public static RoomChangeMenuWindow Create()
		{
			return CommonApiBase.CreateUi(
				GameConstants.UI_ROOT_PATH,
				"Windows/RoomMenuWindows/RoomChangeMenuWindow"
				).GetComponent<RoomChangeMenuWindow>();
		}

		protected override void Awake()
		{
			base.Awake();

			// SetRoomBuyButtonCommand later fetches the component added here, so that method only
			// works after Awake has run.
			m_room_buy_button.gameObject.AddComponent<ActionCommandComponent>();
			m_room_buy_button.SetPanelControl(this);

			m_right_title_label.text = StringTable.GetStringTable(StringTable.TableData.MY_ROOM_STRING_92);
			m_message_label1.text = StringTable.GetStringTable(StringTable.TableData.MY_ROOM_STRING_93);
			m_message_label2.text = StringTable.GetStringTable(StringTable.TableData.MY_ROOM_STRING_94);
			m_room_buy_button.label_text =
				StringTable.GetStringTable(StringTable.TableData.MY_ROOM_STRING_95);

			// Focus is rebuilt whenever the bar list changes, because its bar objects are part of
			// the focus set.
			m_bar_list.list_chagne_event = UpdateFocus;
		}

		public void SetHousingButtonCommand(System.Action dst)
		{
			m_menu_ui.SetHousingButtonCommand(dst);
		}

		public void SetPermissionButtonCommand(System.Action dst)
		{
			m_menu_ui.SetPermissionButtonCommand(dst);
		}

		public void SetModelRoomButtonCommand(System.Action dst)
		{
			m_menu_ui.SetModelRoomButtonCommand(dst);
		}

		public void SetCloseButtonCommand(System.Action dst)
		{
			m_menu_ui.SetCloseButtonCommand(dst);
		}

		public void SetRooms(RoomBar.BarMetaData[] meta_datas)
		{
			m_bar_list.meta_datas = meta_datas;
			UpdateFocus();
		}

		public void SetRoomBarCommand(Action<RoomBar.BarMetaData> dst)
		{
			m_bar_list.SetBarClickAction(
			bar =>
			{
				dst((RoomBar.BarMetaData)bar.MetaData);
				// The window is destroyed only after the caller's action returns, so the action
				// still runs while this window exists.
				Destroy(gameObject);
			});
		}

		public void SetRoomBuyButtonCommand(Action dst)
		{
			m_room_buy_button.gameObject.GetComponent<ActionCommandComponent>().action = () =>
			{
				dst();
				Destroy(gameObject);
			};
		}

		private void Start()
		{
			UpdateFocus();
		}

		/// <summary>
		/// The previous focus object is destroyed before a new one is created, so each call leaves
		/// a single focus handler for this window.
		/// </summary>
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
			// Focus order is the four menu buttons, then the bar list's objects, then the buy
			// button, and last the housing and permission buttons.
			List<GameObject> focusObjs = new List<GameObject>(
				new GameObject[]
				{
					m_menu_ui.room_change_button.gameObject,
					m_menu_ui.model_room_button.gameObject,
					m_menu_ui.shop_button.gameObject,
					m_menu_ui.close_button.gameObject
				});

			{
				focusObjs.AddRange(m_bar_list.GetFocusObjects());
			}
			{
				focusObjs.Add(m_room_buy_button.gameObject);
			}

			{
				focusObjs.AddRange(
					new GameObject[]
					{
						m_menu_ui.housing_button.gameObject,
						m_menu_ui.permission_button.gameObject
					}
				);

			}


			return focusObjs.ToArray();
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
			// The back key is treated as a click on the close button, so it runs that button's
			// ButtonCommandComponent if one is present.
			this.OnChildClick(m_menu_ui.close_button.gameObject);
		}
	}
}
