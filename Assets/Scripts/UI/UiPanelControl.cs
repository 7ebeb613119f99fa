using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the NGUI windows. Children with a collider get a UiComponentControl in Awake, so the
/// NGUI messages they receive arrive here as OnChildX calls. The back key is handed to the panel
/// in front that takes it, through OnBackKey (see DispatchBackKey).
/// </summary>
public class UiPanelControl : MonoBehaviour
{
	/// <summary>Prefab of the window shown when an official PvP season has ended.</summary>
	public const string OFFICIAL_PV_END_MENU_WINDOW = "OfficialPvEndMenuWindow";

	/// <summary>Prefab of the graphics quality detail window of the options.</summary>
	public const string OPTION_WINDOW_PATH = "Prefabs/UI/OptionGraphicsQualityDetailSettingWindow";

	/// <summary>Names of the OK and cancel buttons of the count windows.</summary>
	protected const string IMG_OK = "OKButton";
	protected const string IMG_CANCEL = "CancelButton";

	public delegate void InputEventHandler();

	/// <summary>
	/// When set, the back key raises this instead of calling OnBackKey directly; the windows that
	/// use it hand it on to BackEvent.
	/// </summary>
	public event InputEventHandler inputEvent;

	/// <summary>Panels alive now, in creation order.</summary>
	static readonly List<UiPanelControl> panels = new List<UiPanelControl>();

	protected virtual void Awake()
	{
		AddRedirectComponentToChild(gameObject);
		Register(this);
	}

	protected virtual void LateUpdate()
	{
	}

	/// <summary>
	/// Puts a UiComponentControl pointing at this panel on every collider below _parent (not on
	/// _parent itself). A child that is a panel of its own keeps its subtree, and an object that
	/// already forwards to a panel is left as it is.
	/// </summary>
	protected void AddRedirectComponentToChild(GameObject _parent)
	{
		Register(this);
		foreach (Transform child in _parent.transform)
		{
			if (child.GetComponent<UiPanelControl>() != null)
			{
				continue;
			}
			AddRedirect(child.gameObject);
			AddRedirectComponentToChild(child.gameObject);
		}
	}

	/// <summary>
	/// Like AddRedirectComponentToChild, but reaches every collider under parent, inactive ones and
	/// those inside nested panels included.
	/// </summary>
	protected void AddRedirectComponentToAllChild(GameObject parent)
	{
		Register(this);
		foreach (Collider col in parent.GetComponentsInChildren<Collider>(true))
		{
			if (col.gameObject != parent)
			{
				AddRedirect(col.gameObject);
			}
		}
	}

	void AddRedirect(GameObject obj)
	{
		if (obj.GetComponent<Collider>() != null && obj.GetComponent<UiComponentControl>() == null)
		{
			obj.AddComponent<UiComponentControl>().panelControll = this;
		}
	}

	/// <summary>
	/// Does for the back key what the window's own back handling does.
	/// </summary>
	protected void BackEvent()
	{
		OnBackKey();
	}

	public virtual void OnBackKey()
	{
	}

	public virtual void OnChildClick(GameObject component)
	{
	}

	public virtual void OnChildSubmit(GameObject component)
	{
	}

	public virtual void OnChildPress(GameObject component, bool isPressed)
	{
	}

	public virtual void OnChildDrag(GameObject component, Vector2 delta)
	{
	}

	public virtual void OnChildDrop(GameObject component, GameObject go)
	{
	}

	public virtual void OnChildHover(GameObject component, bool isOver)
	{
	}

	public virtual void OnChildInput(GameObject component, string text)
	{
	}

	public virtual void OnChildScroll(GameObject component, float delta)
	{
	}

	public virtual void OnChildSelect(GameObject component, bool selected)
	{
	}

	static void Register(UiPanelControl panel)
	{
		panels.RemoveAll(p => p == null);
		if (!panels.Contains(panel))
		{
			panels.Add(panel);
		}
		if (BackKeyWatcher.instance == null)
		{
			GameObject go = new GameObject("UiPanelControlBackKey");
			DontDestroyOnLoad(go);
			BackKeyWatcher.instance = go.AddComponent<BackKeyWatcher>();
		}
	}

	/// <summary>
	/// Gives the back key to the panel in front that takes it (overrides OnBackKey or has an
	/// inputEvent): of the active ones, the nearest to the camera (lowest z, as a window is put in
	/// front of the others), the newest of those equally near. The windows' isExist guards keep a
	/// panel behind an overlay from acting when the overlay itself does not take the key.
	/// </summary>
	public static void DispatchBackKey()
	{
		panels.RemoveAll(p => p == null);
		UiPanelControl front = null;
		foreach (UiPanelControl panel in panels)
		{
			if (panel.enabled && panel.gameObject.activeInHierarchy && panel.TakesBackKey() &&
				(front == null || panel.transform.position.z <= front.transform.position.z))
			{
				front = panel;
			}
		}
		if (front == null)
		{
			return;
		}
		if (front.inputEvent != null)
		{
			front.inputEvent();
		}
		else
		{
			front.OnBackKey();
		}
	}

	protected virtual bool TakesBackKey()
	{
		return inputEvent != null || GetType().GetMethod("OnBackKey", System.Type.EmptyTypes).DeclaringType != typeof(UiPanelControl);
	}

	/// <summary>
	/// Watches for the back key (Escape) once per frame, as the player loop does, while NGUI takes
	/// input (a uGUI screen turns it off and takes the key itself).
	/// </summary>
	sealed class BackKeyWatcher : MonoBehaviour
	{
		public static BackKeyWatcher instance;

		void Update()
		{
			if (Input.GetKeyUp(KeyCode.Escape) && UGUI.UIUtil.enableNGUI)
			{
				DispatchBackKey();
			}
		}
	}
}
