/*
 * Runs the room selection screen: it loads the enterable rooms into a bar list, lets the player
 * pick one, confirms the choice with a yes/no dialog and asks the room enter manager to enter that
 * room. The manager and the list source are supplied after creation through SetRoomEnterManager
 * and SetRoomListAcquisition, and the manager must be set before the enter button is pressed.
 * While the confirmation dialog is open the window hides itself. It is destroyed after a
 * successful entry or when the back command fires, and after a failed entry it shows an error
 * dialog and reloads the room list.
 */
using UnityEngine;
using System.Collections.Generic;



namespace MyRoomEnter
{
	public class RoomSelectWindow : UiPanelControl
	{
		[SerializeField]
		private UILabel m_title_label;

		[SerializeField]
		private UILabel m_message_label;

		[SerializeField]
		private BarListManager m_bar_list;

		[SerializeField]
		private BarPageControl m_page_control;

		[SerializeField]
		private UITextButton m_enter_button;

		[SerializeField]
		private UITextButton m_back_button;

		/// <summary>
		/// Rebuilt by UpdateFocus each time the bar list changes; the previous instance is
		/// destroyed first so that only one focus controller exists at a time.
		/// </summary>
		private UIFocusableComponent m_focus;

		/// <summary>
		/// Set only by ClickCharacterBar, which is also the only place that enables the enter
		/// button, so the enter handler sees a selection.
		/// </summary>
		private MyRoom.PermissionBar.BarMetaData m_select_character;

		private IRoomEnterManager m_room_enter_manager;

		private IEnterRoomListAcquisition m_room_list_acquisition;

		public RoomSelectWindow()
		{
		}

		public static RoomSelectWindow Create ()
		{
			return CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "MyRoomEnter/RoomSelect" ).GetComponent<RoomSelectWindow>();
		}

		protected override void Awake()
		{
			base.Awake();

			m_title_label.text = StringTable.GetStringTable( (StringTable.TableData)5224 );
			m_message_label.text = StringTable.GetStringTable( (StringTable.TableData)5225 );

			m_bar_list.SetBarClickAction( ClickCharacterBar );
			m_bar_list.list_chagne_event = UpdateFocus;

			m_enter_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickEnterButton;
			m_enter_button.label_text = StringTable.GetStringTable( (StringTable.TableData)5226 );
			m_enter_button.is_enabled = false;

			// Only an empty command is attached here; its action is filled in later by
			// SetBackButtonCommand.
			m_back_button.gameObject.AddComponent<ActionCommandComponent>();
			m_back_button.label_text = StringTable.GetStringTable( (StringTable.TableData)1 );
		}

		public void SetRoomEnterManager( IRoomEnterManager manager )
		{
			m_room_enter_manager = manager;
		}

		public void SetRoomListAcquisition( IEnterRoomListAcquisition room_list )
		{
			m_room_list_acquisition = room_list;

			// Captured so the callback can tell whether the window was destroyed before the list
			// arrived (Unity's overloaded null check) and skip touching its widgets.
			var game_object = this.gameObject;
			m_room_list_acquisition.UpdateStart( () =>
			{
				if ( game_object == null ) {
					return;
				}

				m_bar_list.meta_datas = m_room_list_acquisition.rooms;
				// Reset so that a selection left over from an earlier load cannot leave the button
				// enabled before FirstBarClick chooses from the new list.
				m_enter_button.is_enabled = false;
				m_bar_list.FirstBarClick();
				UpdateFocus();
			} );
		}

		public void SetBackButtonCommand( System.Action dst )
		{
			m_back_button.GetComponent<ActionCommandComponent>().action = () =>
			{
				dst();

				GameObject.Destroy( this.gameObject );
			};
		}

		void Start ()
		{
			UpdateFocus();
		}

		void UpdateFocus ()
		{
			if ( m_focus != null ) {
				GameObject.Destroy( m_focus.gameObject );
			}
		
		
			m_focus = UIFocusableComponent.CreateAndSetFocus( GetFocusObjects(), UIFocusableComponent.OperationMode.TOUCH, this.gameObject );
		}

		protected virtual GameObject[] GetFocusObjects()
		{
			// Focus order is the bars first, then the page controls, then the enter and back
			// buttons.
			var focusObjs = new List<GameObject>( m_bar_list.GetFocusObjects() );

			focusObjs.AddRange( m_page_control.GetFocusObjList().ToArray() );

			focusObjs.AddRange( new GameObject[] { m_enter_button.gameObject, m_back_button.gameObject } );

			return focusObjs.ToArray();
		}

		public override void OnChildClick (GameObject component)
		{
			// Clicks on children without a ButtonCommandComponent are ignored.
			var command_component = component.GetComponent<ButtonCommandComponent>();
			if ( command_component != null ) {
				command_component.Execute();
			}
		}

		public override void OnBackKey()
		{
			// The back key acts exactly like clicking the back button, including any command set
			// by SetBackButtonCommand.
			OnChildClick( m_back_button.gameObject );
		}

		private void ClickCharacterBar (BarBase bar)
		{
			m_select_character = (MyRoom.PermissionBar.BarMetaData)bar.MetaData;
			m_enter_button.is_enabled = true;
		}

		private void ClickEnterButton ()
		{
			var dialog = YesNoWindowWithMultiMessage.Create
			(
				( result ) =>
				{
					if ( !result ) {
						// Choosing No shows again the window that was hidden at the end of
						// ClickEnterButton.
						this.gameObject.SetActive( true );
						return;
					}

					ClickRoomEnterDialogYesButton();
				},
				Module.gwp<string>(322883081u),
				GameObject.Find( GameConstants.UI_ROOT_PATH ),
				StringTable.GetStringTable( (StringTable.TableData)5227 ),
				new string[]{ StringTable.GetStringTable( (StringTable.TableData)5228 ) },
				StringTable.GetStringTable( (StringTable.TableData)11 ),
				StringTable.GetStringTable( (StringTable.TableData)12 )
			);

			var character_bar = dialog.GetComponent<CharacterBar>();
			if ( character_bar != null ) {
				character_bar.SetFriendInfo( m_select_character.friend_info );
			}

			// Stores the chosen character number on the manager before the player answers, so
			// EnterRoom can use it if they confirm.
			m_room_enter_manager.character_id = m_select_character.friend_info.inCharaNo;

			this.gameObject.SetActive( false );
		}

		private void ClickRoomEnterDialogYesButton()
		{
			// Same destroyed-window check as in SetRoomListAcquisition, since the server reply may
			// come back after the window is gone.
			var game_object = this.gameObject;
			m_room_enter_manager.EnterRoom( (result) =>
			{
				if ( result == ServerApiResult.SUCCESS ) {
					if ( game_object != null ) {
						GameObject.Destroy( game_object );
					}
					return;
				}

				var message = StringTable.GetStringTable( (StringTable.TableData)5229 );
				// By default the first line is a generic message and the second is empty. The two
				// recognised failure results replace the first line, and NO_OWNER_FRIEND also
				// fills the second.
				var message_array = new string[]{ StringTable.GetStringTable( (StringTable.TableData)5231 ), string.Empty };
				if ( result == ServerApiResult.NOT_VISITOR_CONDITION ) {
					message_array[0] = StringTable.GetStringTable( (StringTable.TableData)5230 );
				}
				else if( result == ServerApiResult.NO_OWNER_FRIEND ){
					message_array[0] = StringTable.GetStringTable( (StringTable.TableData)5233 );
					message_array[1] = StringTable.GetStringTable( (StringTable.TableData)5234 );
				}

				OKWindowWithMultiMessage.Create
				(
					( () =>
					{
						if ( game_object != null ) {
							game_object.SetActive( true );
							// Reloads the room list from the same source before the player picks
							// again.
							SetRoomListAcquisition( m_room_list_acquisition );
						}
					} ),
					Module.gwp<string>(3140852817u),
					GameObject.Find( GameConstants.UI_ROOT_PATH ),
					message,
					message_array,
					StringTable.GetStringTable( (StringTable.TableData)10 )
				);
			} );
		}
	}
}
