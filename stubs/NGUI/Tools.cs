// Stands in for NGUI 2.x UIRoot (scales the UI to its height), UICamera (the event camera registry; the first
// enabled one reads the mouse from Input each frame and sends OnPress/OnSelect/OnDrag/OnClick to what the touch
// hit, keeping the last hit and touch position), UIStretch (a collider stretched over the screen), UIAnchor
// (plain) and NGUITools (the helpers the game calls).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public bool automatic = true;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	/// <summary>The height the UI is laid out for: the screen height within min..max, or manualHeight.</summary>
	public int activeHeight
	{
		get
		{
			int height = Mathf.Max(2, Screen.height);
			if (automatic) return Mathf.Clamp(height, Mathf.Max(2, minimumHeight), Mathf.Max(minimumHeight, maximumHeight));
			return Mathf.Max(2, manualHeight);
		}
	}

	protected virtual void Start()
	{
		Update();
	}

	void Update()
	{
		float size = 2f / activeHeight;
		Vector3 ls = transform.localScale;
		if (Mathf.Abs(ls.x - size) > float.Epsilon || Mathf.Abs(ls.y - size) > float.Epsilon || Mathf.Abs(ls.z - size) > float.Epsilon)
		{
			transform.localScale = new Vector3(size, size, size);
		}
	}
}

public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> mList = new List<UICamera>();

	/// <summary>Camera that saw the last touch.</summary>
	public static Camera currentCamera;

	/// <summary>Screen position of the last touch.</summary>
	public static Vector2 lastTouchPosition = Vector2.zero;

	/// <summary>What the last touch hit.</summary>
	public static RaycastHit lastHit;

	public int eventReceiverMask = -1;

	public Camera cachedCamera
	{
		get { return GetComponent<Camera>(); }
	}

	/// <summary>The camera of the first UI camera that is there.</summary>
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera cam in mList)
			{
				if (cam != null && cam.cachedCamera != null) return cam.cachedCamera;
			}
			return null;
		}
	}

	/// <summary>The UI camera whose camera draws the given layer.</summary>
	public static UICamera FindCameraForLayer(int layer)
	{
		int layerMask = 1 << layer;
		foreach (UICamera cam in mList)
		{
			Camera uc = cam != null ? cam.cachedCamera : null;
			if (uc != null && (uc.cullingMask & layerMask) != 0) return cam;
		}
		return null;
	}

	/// <summary>Pixels the mouse may travel between press and release for the release to still be a click.</summary>
	public static float mouseClickThreshold = 10f;

	static GameObject mSel;
	static GameObject mPressed;
	static Vector2 mTotalDelta;

	/// <summary>The object the last touch selected; a change sends OnSelect(false) to the old, OnSelect(true) to the new.</summary>
	public static GameObject selectedObject
	{
		get { return mSel; }
		set
		{
			if (mSel == value) return;
			Notify(mSel, "OnSelect", false);
			mSel = value;
			Notify(mSel, "OnSelect", true);
		}
	}

	static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	void Awake()
	{
		if (!mList.Contains(this)) mList.Add(this);
		if (currentCamera == null) currentCamera = cachedCamera;
	}

	// As NGUI's camera handles the mouse once a frame (the first enabled UI camera). The touch hits the collider of
	// the object under the pointer or the nearest one above it; on the field (or a uGUI object) it hits the
	// collider stretched over the screen. The stand-in lays out no widgets, so Input.pointerObject says what is
	// under the pointer.
	void Update()
	{
		if (mList.Find(c => c != null && c.enabled && c.gameObject.activeInHierarchy) != this) return;
		Vector2 pos = Input.mousePosition;
		Vector2 delta = pos - lastTouchPosition;
		lastTouchPosition = pos;
		if (Input.GetMouseButtonDown(0))
		{
			currentCamera = cachedCamera;
			mPressed = Raycast(Input.pointerObject, out lastHit);
			mTotalDelta = Vector2.zero;
			Notify(mPressed, "OnPress", true);
			selectedObject = mPressed;
		}
		else if (mPressed != null && Input.GetMouseButton(0) && delta != Vector2.zero)
		{
			mTotalDelta += delta;
			Notify(mPressed, "OnDrag", delta);
		}
		if (Input.GetMouseButtonUp(0) && mPressed != null)
		{
			GameObject pressed = mPressed;
			mPressed = null;
			Notify(pressed, "OnPress", false);
			if (mTotalDelta.magnitude < mouseClickThreshold) Notify(pressed, "OnClick", null);
		}
	}

	static GameObject Raycast(GameObject target, out RaycastHit hit)
	{
		hit = default(RaycastHit);
		bool uGui = false;
		for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
		{
			Collider c = System.Array.Find(t.gameObject.GetComponents<Collider>(), k => k.enabled);
			if (c != null)
			{
				hit = new RaycastHit { collider = c, point = c.transform.position };
				return c.gameObject;
			}
			uGui |= t.gameObject.GetComponents<UnityEngine.EventSystems.IEventSystemHandler>().Length > 0;
			// A button whose collider is turned off takes no touch (the window behind it does).
			if (t == target.transform && t.gameObject.GetComponents<Collider>().Length > 0)
			{
				return null;
			}
		}
		if (target != null && !uGui)
		{
			// A UI object with no collider on it or above it (a blank): the touch reaches it alone.
			return target;
		}
		foreach (UIStretch stretch in Object.FindObjectsOfType<UIStretch>())
		{
			Collider c = stretch.style == UIStretch.Style.Both ? System.Array.Find(stretch.GetComponents<Collider>(), k => k.enabled) : null;
			if (c != null)
			{
				hit = new RaycastHit { collider = c, point = c.transform.position };
				return c.gameObject;
			}
		}
		return null;
	}

	void OnDestroy()
	{
		mList.Remove(this);
		if (currentCamera != null && currentCamera == cachedCamera) currentCamera = null;
	}
}

public class UIStretch : MonoBehaviour
{
	public enum Style
	{
		None,
		Horizontal,
		Vertical,
		Both,
	}

	public Style style = Style.None;
}

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Camera uiCamera;
	public Side side = Side.Center;
}

public static class NGUITools
{
	/// <summary>A new empty child of parent, at its origin and on its layer.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>A copy of prefab as a child of parent, keeping the prefab's local transform.</summary>
	public static GameObject AddChild(this GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = prefab.transform.localPosition;
			t.localRotation = prefab.transform.localRotation;
			t.localScale = prefab.transform.localScale;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>A new child of go holding a T drawn above the widgets already there.</summary>
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = CalculateNextDepth(go);
		T widget = AddChild(go).AddComponent<T>();
		widget.depth = depth;
		widget.transform.localScale = new Vector3(100f, 100f, 1f);
		return widget;
	}

	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		UISprite sprite = AddWidget<UISprite>(go);
		sprite.name = "Sprite";
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		sprite.MakePixelPerfect();
		return sprite;
	}

	// A widget with no parent (a template made to be copied) starts at depth 0.
	static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		foreach (UIWidget w in go != null ? go.GetComponentsInChildren<UIWidget>() : new UIWidget[0]) depth = Mathf.Max(depth, w.depth);
		return depth + 1;
	}

	/// <summary>Gives go a box collider around its widgets (or resizes the one it has).</summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		Collider col = go.GetComponent<Collider>();
		BoxCollider box = col as BoxCollider;
		if (box == null)
		{
			if (col != null) Object.DestroyImmediate(col);
			box = go.AddComponent<BoxCollider>();
		}
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
		return box;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i).gameObject, layer);
	}

	/// <summary>Activates or deactivates go and all its children.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) SetActive(t.GetChild(i).gameObject, state);
		go.SetActive(state);
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	/// <summary>Colour from six hex digits at offset ("rrggbb"); white when they are not hex.</summary>
	public static Color ParseColor(string text, int offset)
	{
		if (text == null || text.Length < offset + 6) return Color.white;
		int r, g, b;
		if (!TryHex(text, offset, out r) || !TryHex(text, offset + 2, out g) || !TryHex(text, offset + 4, out b)) return Color.white;
		return new Color(r / 255f, g / 255f, b / 255f, 1f);
	}

	static bool TryHex(string text, int offset, out int value)
	{
		return int.TryParse(text.Substring(offset, 2), System.Globalization.NumberStyles.HexNumber, null, out value);
	}

	/// <summary>
	/// Removes NGUI colour codes ([rrggbb], [-]) and control characters such as line breaks, except the
	/// characters listed in keep.
	/// </summary>
	public static string StripSymbols(string text, string keep)
	{
		if (string.IsNullOrEmpty(text)) return text;
		keep = keep ?? "";
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			int skip = NGUIText.ParseSymbol(text, i);
			if (skip > 0)
			{
				i += skip - 1;
				continue;
			}
			char c = text[i];
			if (char.IsControl(c) && keep.IndexOf(c) < 0) continue;
			sb.Append(c);
		}
		return sb.ToString();
	}
}
