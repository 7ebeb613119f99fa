/*
 * Holds references to the main HUD's parts, set on the prefab, and exposes them through read-only
 * properties. The six shortcut buttons, the anchors, the status bar, the chat window and both menu
 * managers are among them. Create picks one of two prefabs by menu type and instantiates it from
 * Resources. Awake then renames the instance and points its active anchors at the UI camera.
 */
using UnityEngine;

public class MainUI : MonoBehaviour
{
#pragma warning disable 414, 169
	[SerializeField]
	private UISprite m_loading_sprite;
	[SerializeField]
	private TouchStyckController m_direction_joystick;
	[SerializeField]
	private TouchScreenController m_camera_control_pad;
	[SerializeField]
	private ShortCutChangeButtonController m_shortcut_change_button;
	[SerializeField]
	private ShortCutTouchButtonController m_shortcut_button1;
	[SerializeField]
	private ShortCutTouchButtonController m_shortcut_button2;
	[SerializeField]
	private ShortCutTouchButtonController m_shortcut_button3;
	[SerializeField]
	private ShortCutTouchButtonController m_shortcut_button4;
	[SerializeField]
	private ShortCutTouchButtonController m_shortcut_button5;
	[SerializeField]
	private ShortCutTouchButtonController m_shortcut_button6;
	[SerializeField]
	private UIAnchor m_anchor_bottom_left;
	[SerializeField]
	private UIAnchor m_anchor_center;
	[SerializeField]
	private UIAnchor m_anchor_party;
	[SerializeField]
	private UIAnchor m_anchor_npc_name;
	[SerializeField]
	private UIAnchor m_anchor_mob_name;
	[SerializeField]
	private StatusBar m_status_bar;
	[SerializeField]
	private ShopShortcutButtons m_shop_shortcut;
	[SerializeField]
	private IChatWindow m_chat_window;
	[SerializeField]
	private MenuIconManagerBase _menuIconManager;
	[SerializeField]
	private IMainMenuManager _mainMenuManager;
	[SerializeField]
	private WebStreamWindow _webStreamWindow;

	/// <summary>
	/// CLASSIC loads Main_UI and every other type loads Main_UI2; a resource that fails to load
	/// gives null instead of an instance.
	/// </summary>
	public static MainUI Create(OptionGraphicSettingWindow.MenuType type)
	{
		string resource_path = null;
		if (type == OptionGraphicSettingWindow.MenuType.CLASSIC)
		{
			resource_path = "Prefabs/UI/Main_UI";
		} else
		{
			resource_path = "Prefabs/UI/Main_UI2";
		}

		var load_object = Resources.Load(resource_path);

		if (load_object) return (Instantiate(load_object) as GameObject).GetComponent<MainUI>();

		return null;
	}

	/// <summary>
	/// Read-only views of the serialized fields; nothing in this class replaces them after load.
	/// </summary>
	public UISprite loading_sprite { get { return this.m_loading_sprite; } }
	public TouchStyckController direction_joystick { get { return this.m_direction_joystick; } }
	public TouchScreenController camera_control_pad { get { return this.m_camera_control_pad; } }
	public ShortCutChangeButtonController shortcut_change_button { get { return this.m_shortcut_change_button; } }
	public ShortCutTouchButtonController shortcut_button1 { get { return this.m_shortcut_button1; } }
	public ShortCutTouchButtonController shortcut_button2 { get { return this.m_shortcut_button2; } }
	public ShortCutTouchButtonController shortcut_button3 { get { return this.m_shortcut_button3; } }
	public ShortCutTouchButtonController shortcut_button4 { get { return this.m_shortcut_button4; } }
	public ShortCutTouchButtonController shortcut_button5 { get { return this.m_shortcut_button5; } }
	public ShortCutTouchButtonController shortcut_button6 { get { return this.m_shortcut_button6; } }
	public UIAnchor anchor_bottom_left { get { return this.m_anchor_bottom_left; } }
	public UIAnchor anchor_center { get { return this.m_anchor_center; } }
	public UIAnchor anchor_party { get { return this.m_anchor_party; } }
	public UIAnchor anchor_npc_name { get { return this.m_anchor_npc_name; } }
	public UIAnchor anchor_mob_name { get { return this.m_anchor_mob_name; } }
	public StatusBar status_bar { get { return this.m_status_bar; } }
	public ShopShortcutButtons shop_shortcut { get { return this.m_shop_shortcut; } }
	public IChatWindow chat_window { get { return this.m_chat_window; } }
	public MenuIconManagerBase menuIconManager { get { return this._menuIconManager; } }
	public IMainMenuManager mainMenuManager { get { return this._mainMenuManager; } }
	public WebStreamWindow webStreamWindow { get { return this._webStreamWindow; } }
#pragma warning restore 414, 169

	public void Awake()
	{
		// The fixed name replaces the "(Clone)" suffix that Instantiate adds, so the object has
		// the same name whichever prefab was loaded.
		this.gameObject.name = "MainUI";

		// GetComponentsInChildren without includeInactive skips anchors on inactive objects, so
		// only active anchors get the camera; the loop's backward order has no effect on the
		// result.
		var anchors = this.GetComponentsInChildren<UIAnchor>();
		for (var i = anchors.Length - 1; i >= 0; --i)
		{
			anchors[i].uiCamera = UICamera.mainCamera;
		}
	}
}
