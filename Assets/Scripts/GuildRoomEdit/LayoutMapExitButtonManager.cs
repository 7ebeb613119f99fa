/*
 * Unity component that shows an exit button on the layout map and, when the button is clicked,
 * asks with a modal yes/no dialog whether to leave for the guild room. Create builds a host
 * object, Awake makes the button, OnChildClick routes clicks by name, and OnDestroy removes the
 * button.
 */
using UnityEngine;

namespace GuildRoomEdit {
	public class LayoutMapExitButtonManager :UiPanelControl
	{
		private GameObject exitButton;

		public static GameObject Create()
		{
			GameObject managerObject = new GameObject("LayoutMapExitButtonManager");
			managerObject.AddComponent<GuildRoomEdit.LayoutMapExitButtonManager>();

			return managerObject;
		}

		protected override void Awake()
		{
			base.Awake ();
			// The reference is kept so OnDestroy can remove the button with this manager.
			this.exitButton = UIManager.inst.CreateExitButton(this);
		}
		
		public override void OnChildClick(GameObject component)
		{
			string name = component.name;
			if(name != null){
				// Clicks are routed by child object name: the name the main menu gives the exit button
				// it makes (MainMenuManager2.CreateExitButton).
				if(name == "ExitButton"){
					this.OnExitButton();
					return;
				}
			}
		}

		protected virtual void OnExitButton()
		{
			// The main UI is hidden and gameplay is blocked while the dialog is open; the callback
			// restores both whatever the answer.
			UIManager.MainUIVisible = false;
			SceneManager.invalidGamePlay = true;

			YesNoWindow window = YesNoWindow.Create(delegate(bool res) {
				if(res)
				{
					// Only a Yes answer leaves the map.
					GoGuildRoomManager guild = new GoGuildRoomManager();
					guild.GoGuildRoom();
				}
				UIManager.MainUIVisible = true;
				SceneManager.invalidGamePlay = false;
			});
			window.SetModal();			
			window.SetText( StringTable.GetStringTable(StringTable.TableData.MAP_EXIT_INFO_1), StringTable.GetStringTable(StringTable.TableData.MAP_EXIT_INFO_2));
			window.SetButtonText( StringTable.GetStringTable(StringTable.TableData.YES), StringTable.GetStringTable(StringTable.TableData.NO)); 
		}

		private void OnDestroy()
		{
			if(this.exitButton != null){
				GameObject.Destroy(this.exitButton);
			}
		}

		
	}

}
