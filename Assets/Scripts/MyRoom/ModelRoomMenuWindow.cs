/*
 * Runs a model-room menu panel made of a selectable room list, an enter button and menu buttons
 * whose actions the caller supplies. Clicking a list bar stores that room's field number on the
 * injected manager and enables the enter button. Entering hides the panel behind a yes/no prompt:
 * yes destroys the panel and calls GoModelRoom, no shows the panel again. The focus targets are
 * rebuilt on Start and each time the room list is replaced.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyRoom
{

public class ModelRoomMenuWindow : UiPanelControl
{
	[SerializeField]
	private MenuUI m_menu_ui;

	[SerializeField]
	private UILabel m_right_title_label;

	[SerializeField]
	private UILabel m_message_label;

	[SerializeField]
	private BarListManager m_model_room_list;

	[SerializeField]
	private UITextButton m_enter_room_button;

	private UIFocusableComponent m_focus;
	private IGoModelRoomManager m_go_model_room_manager;

public static ModelRoomMenuWindow Create()
{
	return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ModelRoom/ModelRoomMenuWindow").GetComponent<ModelRoomMenuWindow>();
}
protected override void Awake()
{
	base.Awake();
	m_model_room_list.SetBarClickAction(ClickModelRoomBar);
	m_enter_room_button.SetPanelControl(this);
	m_enter_room_button.label_text = StringTable.GetStringTable(StringTable.TableData.MODEL_ROOM_ENTER_ROOM);
	m_enter_room_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickEnterRoomButton;
	m_right_title_label.text = StringTable.GetStringTable(StringTable.TableData.MODEL_ROOM_LOCATION_LIST_TITLE);
	m_message_label.text = StringTable.GetStringTable(StringTable.TableData.MODEL_ROOM_ENTER_CONFIRM);
	// The enter button stays disabled until a bar click has stored a field number, so a room must
	// be chosen before entering.
	m_enter_room_button.is_enabled = false;
}
public void SetGoModelRoomManager(IGoModelRoomManager go_model_room_manager)
{
	m_go_model_room_manager = go_model_room_manager;
}
public void SetHousingButtonCommand(System.Action dst)
{
	m_menu_ui.SetHousingButtonCommand(dst);
}
public void SetPermissionButtonCommand(System.Action dst)
{
	m_menu_ui.SetPermissionButtonCommand(dst);
}
public void SetRoomChangeButtonCommand(System.Action dst)
{
	m_menu_ui.SetRoomChangeButtonCommand(dst);
}
public void SetCloseButtonCommand(System.Action dst)
{
	m_menu_ui.SetCloseButtonCommand(dst);
}
public void SetModelRooms(ModelRoomBar.BarMetaData[] meta_datas)
{
	m_model_room_list.meta_datas = meta_datas;
	m_model_room_list.FirstBarClick();
	UpdateFocus();
}

private void Start()
{
	UpdateFocus();
}
private void UpdateFocus()
{
	// Only one focus component is kept; the old one is destroyed because replacing the list
	// changes which bar objects can take focus.
	if(null != m_focus)	Destroy(m_focus.gameObject);
	m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.TOUCH_ONLY, gameObject);
}
protected virtual GameObject[] GetFocusObjects()
{
	// The focus targets are the menu buttons, then the list bars, then the enter button and the
	// remaining menu buttons, in that order.
	List<GameObject> targets = new List<GameObject>(new GameObject[]
	{
		m_menu_ui.model_room_button.gameObject,
		m_menu_ui.shop_button.gameObject,
		m_menu_ui.close_button.gameObject,
	});
	targets.AddRange(m_model_room_list.GetFocusObjects());
	targets.AddRange(new GameObject[]
	{
		m_enter_room_button.gameObject,
		m_menu_ui.housing_button.gameObject,
		m_menu_ui.permission_button.gameObject,
		m_menu_ui.room_change_button.gameObject,
	});
	return targets.ToArray();
}

public override void OnChildClick(GameObject component)
{
	ButtonCommandComponent button_command_component = component.GetComponent<ButtonCommandComponent>();
	Collider collider = component.GetComponent<Collider>();
	// The stored command runs only if the object has an enabled collider and a
	// ButtonCommandComponent.
	if(null != collider)
	{
		if(collider.enabled)
		{
			if(null != button_command_component)
			{
				button_command_component.Execute();
			}
		}
	}
}

public override void OnBackKey()
{
	// The back key goes through the same checks as a click on the close button.
	OnChildClick(m_menu_ui.close_button.gameObject);
}

private void ClickModelRoomBar(BarBase bar)
{
	ModelRoomBar.BarMetaData meta_data = (ModelRoomBar.BarMetaData)bar.MetaData;
	// The manager is used without a null check, so SetGoModelRoomManager must be called before any
	// bar is clicked.
	m_go_model_room_manager.field_no = meta_data.field_no;
	m_enter_room_button.is_enabled = true;
}

private void ClickEnterRoomButton()
{
	string target_model_room_name = string.Empty;
	FieldElement field_element = GlobalResources.GLOBAL_RESOURCES.fieldData.find(m_go_model_room_manager.field_no);
	// If no field matches the number, the name stays empty and the message is formatted with an
	// empty string.
	if(null != field_element)	target_model_room_name = field_element.field_jname;
	// Unity's destroyed-object check on this captured reference guards the panel in case it is
	// destroyed while the prompt is open.
	GameObject game_object = gameObject;
	gameObject.SetActive(false);
	YesNoWindowWithMultiMessage.Create((bool result)=>
	{
		if(result)
		{
			if(game_object) Destroy(game_object);
			m_go_model_room_manager.GoModelRoom();
		}
		else
		{
			if(game_object) game_object.SetActive(true);
		}
	},
	StringTable.GetStringTable(StringTable.TableData.MODEL_ROOM_ENTER_BUTTON),
	string.Format(StringTable.GetStringTable(StringTable.TableData.MODEL_ROOM_ENTER_MESSAGE1), target_model_room_name),
	StringTable.GetStringTable(StringTable.TableData.MODEL_ROOM_YES),
	StringTable.GetStringTable(StringTable.TableData.MODEL_ROOM_NO));
}


}
}
