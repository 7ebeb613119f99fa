/*
 * Opens the list of furniture that can still be made with the remaining materials, with a back
 * button whose action the caller supplies.
 */
namespace GuildRoom
{
	public class MadePossibleFurnitureListWindow : FurnitureListWindow
	{
		
		public static MadePossibleFurnitureListWindow Create()
		{
			// The prefab is loaded under the UI root, and GetComponent returns null if it lacks
			// this component.
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, CommonApiBase.UI_WIDGET_FIXED_PATH + "GuildRoom/GuildRoomMadePossibleWithRemainingMaterialsFurnitureListWindow", false).GetComponent<MadePossibleFurnitureListWindow>();
		}

		protected override void Awake()
		{
			base.Awake();
			// The back button's window switch is replaced by an action that starts unset until
			// SetBackButtonAction supplies one.
			this.back_button.AddComponent<ActionCommandComponent>();
			DestroyImmediate(this.back_button.GetComponent<ChangeWindowComponent>());
			this.left_title_label_text = StringTable.GetStringTable(StringTable.TableData.MadePossibleFurnitureListWindow0000);
			this.back_button_label_text = StringTable.GetStringTable(StringTable.TableData.Common0001);
		}

		protected override void Start()
		{
			base.Start();
			// The pull-down callback is run once after base setup, before any user change.
			pull_down.ExecuteCallBack();
			this.transform.SetLocalPosZ(-20f);
		}

		public void SetBackButtonAction(System.Action act)
		{
			this.back_button.GetComponent<ActionCommandComponent>().action = act;
		}

	}
}
