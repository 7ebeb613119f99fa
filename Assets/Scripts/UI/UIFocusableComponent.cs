using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gamepad focus over a window's buttons. CreateAndSetFocus puts one on its own child object of
/// the window and gives it the focus (UIFocusManager); while it holds the focus, the pad moves the
/// selection between its parts, the confirm button submits the selected part (onSubmitKeyAction,
/// else an NGUI "OnClick" on it) and the cancel button runs onCancelKeyAction.
/// Moves follow an item link elem of the selected part first, else the mode.
/// </summary>
public class UIFocusableComponent : MonoBehaviour
{
	public enum OperationMode
	{
		/// <summary>Each direction goes to the nearest part lying that way on screen.</summary>
		Cursor = 0,
		/// <summary>Up and down step through the parts in list order, wrapping round.</summary>
		Vertical = 1,
		/// <summary>Left and right step through the parts in list order, wrapping round.</summary>
		Horizontal = 2,

		// Spellings that mean Vertical.
		AllVertical = Vertical, BUTTON_LIST = Vertical, BUTTON_VIRTICAL = Vertical, Column = Vertical,
		Columun_Last = Vertical, ENABLE_UP_DOWN = Vertical, FocusLoopVertical = Vertical,
		LIST = Vertical, List = Vertical, LIST_NO_WRAP = Vertical, LIST_NORMAL = Vertical,
		LIST_VERTICAL = Vertical, LOOPING_VERTICAL_SINGLE = Vertical, LoopVertical = Vertical,
		ONLY_UP_DOWN = Vertical, ONLY_VERTICAL = Vertical, OPERATION_VERTICAL = Vertical,
		SCROLLABLE_VERTICAL = Vertical, SINGLE_COLUMN = Vertical, SWAP_UPDOWN = Vertical,
		TOP_BOTTOM = Vertical, UD = Vertical, UP = Vertical, UP_DOWN = Vertical, Up_Down = Vertical,
		UpAndDown = Vertical, UPDOWN = Vertical, UpDown = Vertical, UpDown_SingleOnly = Vertical,
		UpDownOnly = Vertical, VERTICAL = Vertical, VERTICAL_LIST_PANEL = Vertical,
		VERTICAL_ONLY = Vertical, VERTICAL_PRIORITY = Vertical, VERTICAL_STEP = Vertical,
		VerticalList = Vertical,
		// Spellings that mean Horizontal.
		CURSOR_HORIZONTAL = Horizontal, eLEFT_RIGHT = Horizontal, Harizontal = Horizontal,
		HLIST = Horizontal, HORIZON = Horizontal, HORIZONAL = Horizontal, HORIZONTAL = Horizontal,
		HORIZONTAL_MOVE = Horizontal, LEFT_AND_RIGHT = Horizontal, LEFT_RIGHT = Horizontal,
		LEFT_RIGHT_CYCLE = Horizontal, LeftAndRightInput = Horizontal, LeftRight = Horizontal,
		RIGHT = Horizontal, right = Horizontal, RIGHT_LEFT_ONLY = Horizontal, ROW = Horizontal,
		Row = Horizontal, SideScroll = Horizontal, SINGLE_DIRECTION_H = Horizontal,
		// Spellings that mean Cursor.
		AbsoluteX = Cursor, ADD = Cursor, ALL = Cursor, All = Cursor, ALL_ENABLE = Cursor,
		ALL_KEY = Cursor, AllCursorKey = Cursor, ALWAYS_CHECK = Cursor, ANALOG = Cursor,
		ANY_BUTTON_OR_MAPPING = Cursor, Arrow = Cursor, ATTACHMENT_MODE = Cursor, AUTO = Cursor,
		AXIS_BUTTON = Cursor, BAR = Cursor, Basic = Cursor, BINARY = Cursor, BIND = Cursor,
		BOTH = Cursor, Both = Cursor, both = Cursor, BUTTON = Cursor, BUTTON_ONLY = Cursor,
		BUTTON_SELECT = Cursor, ButtonCenter = Cursor, ButtonSet = Cursor, CameraRecog = Cursor,
		CANCEL = Cursor, CancelOnly = Cursor, CANVAS_DIRECT = Cursor, CategorizedTree = Cursor,
		CATEGORY = Cursor, CFM = Cursor, CHANGE_ANYWAY = Cursor, ChangeTopFixed = Cursor,
		Choice = Cursor, CircleGrid = Cursor, Clamp = Cursor, CLICK = Cursor, CLICK_ENABLE = Cursor,
		CLICK_FOCUS = Cursor, CLOSED = Cursor, CloseToActivate = Cursor, COLLECT = Cursor,
		COLLECTION_ARROW = Cursor, Combination = Cursor, COMBINE = Cursor, ComboWindow = Cursor,
		CONTEXT = Cursor, CONVEX_FOCUS = Cursor, Corsshair = Cursor, CROSS = Cursor, Cross = Cursor,
		cross = Cursor, CURSOL = Cursor, Cursol = Cursor, CursolMove = Cursor, CURSOR = Cursor,
		Cursor_2D = Cursor, CURSOR_AND_GROUP = Cursor, CURSOR_BUTTON = Cursor,
		CURSOR_IN_FRAME_AUTO_SELECT = Cursor, CURSOR_POSITION = Cursor, CursourKey = Cursor,
		CUSTOM = Cursor, DECIDE = Cursor, DEFAULT = Cursor, Default = Cursor, DENY_FLICK = Cursor,
		DESTROY_SELF = Cursor, Detached = Cursor, DETECT = Cursor, DIALOG = Cursor, DIRECT = Cursor,
		DIRECTION = Cursor, DirectionalAndFixedPosition = Cursor, DirectionKeyOnly = Cursor,
		DISPLAY = Cursor, DLMAX = Cursor, DRAG = Cursor, DRAGSCROLL = Cursor, eADD_COMPONENT = Cursor,
		EARN_FOCUS_COMPONENT = Cursor, EIGHT = Cursor, EnterToClick = Cursor, Essential = Cursor,
		EventResponse = Cursor, EVERY_FRAME = Cursor, EXCLUSIVE = Cursor, EXECUTE = Cursor,
		EXTEND_SCROLL = Cursor, FIXED = Cursor, FLAT = Cursor, FLICK = Cursor, FOCUS_CURSOR = Cursor,
		FOCUS_HOLDING = Cursor, FOCUS_SELF = Cursor, FOCUS_SERIAL = Cursor, FORWARD = Cursor,
		Free = Cursor, Full = Cursor, GamePad = Cursor, GAMEPAD_OR_KEYBOARD = Cursor, Grid = Cursor,
		GROUP = Cursor, HORIZONAL_OR_VERTICAL = Cursor, HYBRID = Cursor, INPUT = Cursor,
		INPUT_KEY = Cursor, ITEM_SELECT = Cursor, ITEMS_ONLY = Cursor, KEEP_FIRST = Cursor,
		KEY_1OR2 = Cursor, KEY_AND_TOUCH = Cursor, Key_Cancel = Cursor, KeyboardAndGamePad = Cursor,
		kNormal = Cursor, LARGE = Cursor, LEFT_RIGHT_UP_DOWN = Cursor, LEFT_STICK_3 = Cursor,
		LEGACY = Cursor, LIMIT_TO_TARGETS = Cursor, LINK_ITEM_LINK_ELEM = Cursor,
		LINKAGE_PARENT = Cursor, LINKED = Cursor, Local = Cursor, LOCKED_ONLY_LIST = Cursor,
		LongPress = Cursor, LOOP = Cursor, Loop = Cursor, LR_UD = Cursor, M2002 = Cursor,
		MANUAL = Cursor, Manual = Cursor, MARKER = Cursor, MATRIX = Cursor, Menu = Cursor,
		MODE_MOVE_LEFT = Cursor, MODE_UNIT = Cursor, MOUSE = Cursor, MOUSE_AND_KEY = Cursor,
		MOVE_ONLY = Cursor, Multi = Cursor, MULTI_PLAYER_CONTROL = Cursor, Neighboring = Cursor,
		NEIGHTBOR = Cursor, NONE = Cursor, NORMAL = Cursor, Normal = Cursor, normal = Cursor,
		Not = Cursor, NUMBERING = Cursor, ON_FOCUS_STATE = Cursor, Once = Cursor, ONESCENE = Cursor,
		ONLY = Cursor, ONLY_ALLOW_FOCUSABLE_COMPONENT_CLICK = Cursor, ONLY_ESSENTIAL = Cursor,
		ONLY_ONE = Cursor, ONLY_SELECT = Cursor, OPERATING = Cursor, OR = Cursor, ORDINARY_MENU = Cursor,
		OTHER_PANEL = Cursor, OTHERS_COM = Cursor, OUTER = Cursor, OUTER_MODE = Cursor, P2O1 = Cursor,
		PAD = Cursor, Panel = Cursor, Parallel = Cursor, PARENT = Cursor, PHYSICS_2D = Cursor,
		PLAYER_AND_NETWORK = Cursor, POINT = Cursor, POSITION = Cursor, Postback = Cursor,
		Press = Cursor, ProcessingOnly = Cursor, PROGRAM = Cursor, PUSH_BUTTON = Cursor,
		PushButton = Cursor, RECEIVER_OPERATOR = Cursor, RECURSIVE = Cursor, Recursive = Cursor,
		Regular = Cursor, RESTORE = Cursor, RESTRICT = Cursor, RT = Cursor, SCROLL = Cursor,
		SCROLL_CLIP = Cursor, SCROLL_VIEW = Cursor, ScrollView = Cursor, SE_JAM_ON = Cursor,
		SELECT = Cursor, SELECT_BY_HORIZONTAL_VERTICAL_BUTTON_COMMAND = Cursor, SELECT_ONLY = Cursor,
		SELECT_TOP_LEFT = Cursor, SELECTED = Cursor, SEQUENCE = Cursor, SHIFTED = Cursor,
		SIMPLE = Cursor, Simple = Cursor, SINGLE = Cursor, SINGLE_HOVER = Cursor,
		SINGLE_ITEM_SELECT_ENABLE = Cursor, SINGLE_SELECT = Cursor,
		SINGLE_SELECT_WITH_CANCEL_BINDING = Cursor, Skew = Cursor, Slider = Cursor, STACK_FOCUS = Cursor,
		StartContents = Cursor, STICK = Cursor, Sticky_Loop = Cursor, TAP = Cursor, Toggle = Cursor,
		TOP_ARROW = Cursor, TOP_CANVAS_ONLY = Cursor, TOUCH = Cursor, Touch = Cursor,
		TOUCH_AND_BUTTON = Cursor, TOUCH_FORCUS = Cursor, TOUCH_INPUT = Cursor, TOUCH_ONLY = Cursor,
		TRIGGER = Cursor, TWO_AXIS_ONLY = Cursor, TWO_DIMENSION = Cursor, TWO_DIMENSIONAL_GRID = Cursor,
		TwoAxes = Cursor, Type2 = Cursor, UI_MENU_MAIN = Cursor, UI_ONLY = Cursor, Under_Order = Cursor,
		UNIFORM = Cursor, UP_DOWN_LEFT_RIGHT = Cursor, USE = Cursor, USE_ARROW_KEY = Cursor,
		USE_PADKEY_OR_MOUSE = Cursor, USE_SELECTOBJ = Cursor, USER_OPERATION = Cursor,
		VerticalAndHorizontal = Cursor, VerticalHorizontalList = Cursor, WHOLE = Cursor, WINDOW = Cursor,
		WITH_SCROLLBAR = Cursor, WithCancelKey = Cursor, X_AND_Y = Cursor, XY_AND_Y = Cursor,
		ZERO = Cursor,
	}

	public enum PadInputDir
	{
		UP,
		DOWN,
		LEFT,
		RIGHT,
	}

	/// <summary>Stick travel that counts as a press.</summary>
	const float AxisThreshold = 0.5f;

	/// <summary>The objects the focus moves between, in list order.</summary>
	public readonly List<GameObject> parts = new List<GameObject>();
	readonly List<UIFocusableItemLinkElem> linkElems = new List<UIFocusableItemLinkElem>();
	OperationMode mode;
	float lastVertical;
	float lastHorizontal;

	public GameObject selectedObject { get; set; }

	public Action onCancelKeyAction;
	public Action<GameObject> onSubmitKeyAction;

	/// <summary>Left and right move only along item link elems.</summary>
	public bool disableDefaultLRMove;

	/// <summary>Every direction moves only along item link elems.</summary>
	public bool disableDefaultMove;

	/// <summary>While it is true for the selected part, that part moves only along item link elems.</summary>
	public Func<GameObject, bool> defaultMoveIgnoreCond;

	/// <summary>Parts whose collider is disabled (they cannot be pressed) are skipped.</summary>
	public bool enableDisabledColMove;

	/// <summary>How many parts a move in list order looks through for a usable one (0: all of them).</summary>
	public int SetScrollBarSeachNum;

	/// <summary>Runs with the new selection whenever a move changes it.</summary>
	public Action<GameObject> OnCursorMoveAction;

	/// <summary>Replaces the key handling of each frame while focused (CheckEXInput is the default one).</summary>
	public Action CheckExInputAction;

	/// <summary>Whether the last move of the selection was up, or down (OnCursorMoveAction reads it).</summary>
	public bool isUp
	{
		get { return lastMoveDir == PadInputDir.UP; }
	}

	public bool isDown
	{
		get { return lastMoveDir == PadInputDir.DOWN; }
	}

	PadInputDir? lastMoveDir;

	/// <summary>True while the stick is held past the press threshold.</summary>
	public bool CurAxis
	{
		get { return Mathf.Abs(lastVertical) >= AxisThreshold || Mathf.Abs(lastHorizontal) >= AxisThreshold; }
	}

	/// <summary>Same as CreateAndSetFocus.</summary>
	public static UIFocusableComponent SetupFocusableComponent(IEnumerable<GameObject> parts, OperationMode mode, GameObject owner)
	{
		return CreateAndSetFocus(parts, mode, owner);
	}

	/// <summary>A component with the focus on an object of its own; the caller places that object.</summary>
	public static UIFocusableComponent CreatePartsComponent(IEnumerable<GameObject> parts, OperationMode mode)
	{
		UIFocusableComponent com = new GameObject("UIFocusableComponent").AddComponent<UIFocusableComponent>();
		com.mode = mode;
		com.SetParts(parts, true);
		UIFocusManager.RequestFocus(com);
		return com;
	}

	/// <summary>Adds a part after the others.</summary>
	public void Add(GameObject obj)
	{
		if (obj != null && !parts.Contains(obj))
		{
			parts.Add(obj);
		}
		if (selectedObject == null)
		{
			SelectReset();
		}
	}

	/// <summary>Selects obj when it can be selected; otherwise the selection stays.</summary>
	public void SelectObjectWithCheck(GameObject obj)
	{
		if (IsUsable(obj))
		{
			SelectObject(obj);
		}
	}

	/// <summary>Drops the item link elems of parts that have been destroyed.</summary>
	public void RemoveOwnerNullLinkElement()
	{
		linkElems.RemoveAll(e => e.self == null);
	}

	/// <summary>
	/// A component under owner. requestFocus gives it the focus; firstSelect (when usable) is
	/// selected instead of the first part; disableDefaultMove leaves only the item links.
	/// </summary>
	public static UIFocusableComponent Create(IEnumerable<GameObject> parts, OperationMode mode, GameObject owner, bool requestFocus, GameObject firstSelect, bool disableDefaultMove)
	{
		GameObject obj = new GameObject("UIFocusableComponent");
		obj.transform.parent = owner.transform;
		UIFocusableComponent com = obj.AddComponent<UIFocusableComponent>();
		com.mode = mode;
		com.disableDefaultMove = disableDefaultMove;
		com.SetParts(parts, true);
		if (com.IsUsable(firstSelect))
		{
			com.SelectObject(firstSelect, false);
		}
		if (requestFocus)
		{
			UIFocusManager.RequestFocus(com);
		}
		return com;
	}

	/// <summary>A component under owner with the focus, its first usable part selected.</summary>
	public static UIFocusableComponent CreateAndSetFocus(IEnumerable<GameObject> parts, OperationMode mode, GameObject owner)
	{
		return Create(parts, mode, owner, true, null, false);
	}

	/// <summary>
	/// Replaces the parts. With reset the first usable part is selected; otherwise the selection
	/// stays if it is still one of them.
	/// </summary>
	public void SetParts(IEnumerable<GameObject> list, bool reset)
	{
		parts.Clear();
		if (list != null)
		{
			foreach (GameObject obj in list)
			{
				if (obj != null)
				{
					parts.Add(obj);
				}
			}
		}
		if (reset || !parts.Contains(selectedObject))
		{
			SelectReset();
		}
	}

	public void SelectReset()
	{
		selectedObject = parts.Find(IsUsable);
	}

	public void SelectObject(GameObject obj, bool pushUIStack = true)
	{
		selectedObject = obj;
		if (pushUIStack)
		{
			UIFocusManager.RequestFocus(this);
		}
	}

	/// <summary>The cancel button moves the selection to obj.</summary>
	public void SetCancelButtonChange(GameObject obj)
	{
		onCancelKeyAction = () => SelectObject(obj, false);
	}

	/// <summary>A later elem for the same object replaces the earlier one; false when one was replaced.</summary>
	public bool AddItemLinkElem(UIFocusableItemLinkElem elem)
	{
		bool replaced = linkElems.RemoveAll(e => e.self == elem.self) > 0;
		linkElems.Add(elem);
		return !replaced;
	}

	public void ResetItemLinkElem()
	{
		linkElems.Clear();
	}

	/// <summary>Changes one direction of self's elem; false when self has none.</summary>
	public bool UpdateItemLinkElem(GameObject self, PadInputDir dir, GameObject target)
	{
		UIFocusableItemLinkElem elem = linkElems.Find(e => e.self == self);
		if (elem == null)
		{
			return false;
		}
		elem.SetLink(dir, target);
		return true;
	}

	/// <summary>Sets all four directions of self's elem, adding one if it has none.</summary>
	public void UpdateItemLinkElem(GameObject self, GameObject up, GameObject down, GameObject right, GameObject left)
	{
		AddItemLinkElem(new UIFocusableItemLinkElem(self, up, down, right, left));
	}

	void OnDestroy()
	{
		UIFocusManager.RemoveFocus(this);
	}

	void Update()
	{
		if (UIFocusManager.NowFocusComponent != this)
		{
			return;
		}
		if (CheckExInputAction != null)
		{
			CheckExInputAction();
		}
		else
		{
			CheckEXInput();
		}
	}

	/// <summary>The pad handling of a frame: moves, confirm and cancel.</summary>
	public void CheckEXInput()
	{
		float vertical = PadInput.GetAxis(PadInput.Axes.Vertical);
		float horizontal = PadInput.GetAxis(PadInput.Axes.Horizontal);
		// Pad up reads negative.
		if (vertical <= -AxisThreshold && lastVertical > -AxisThreshold)
		{
			Move(PadInputDir.UP);
		}
		else if (vertical >= AxisThreshold && lastVertical < AxisThreshold)
		{
			Move(PadInputDir.DOWN);
		}
		if (horizontal <= -AxisThreshold && lastHorizontal > -AxisThreshold)
		{
			Move(PadInputDir.LEFT);
		}
		else if (horizontal >= AxisThreshold && lastHorizontal < AxisThreshold)
		{
			Move(PadInputDir.RIGHT);
		}
		lastVertical = vertical;
		lastHorizontal = horizontal;

		if (PadInput.GetButtonDown(PadInput.Axes.ButtonConfirm))
		{
			Submit();
		}
		else if (PadInput.GetButtonDown(PadInput.Axes.ButtonCancel))
		{
			if (onCancelKeyAction != null)
			{
				onCancelKeyAction();
			}
		}
	}

	void Submit()
	{
		if (!IsUsable(selectedObject))
		{
			return;
		}
		if (onSubmitKeyAction != null)
		{
			onSubmitKeyAction(selectedObject);
		}
		else
		{
			selectedObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}

	void Move(PadInputDir dir)
	{
		lastMoveDir = dir;
		if (!IsUsable(selectedObject))
		{
			SelectReset();
			return;
		}
		UIFocusableItemLinkElem elem = linkElems.Find(e => e.self == selectedObject);
		GameObject linked = elem != null ? elem.GetLink(dir) : null;
		if (IsUsable(linked))
		{
			MoveTo(linked);
			return;
		}
		if (disableDefaultMove || (defaultMoveIgnoreCond != null && defaultMoveIgnoreCond(selectedObject)))
		{
			return;
		}
		bool horizontalDir = dir == PadInputDir.LEFT || dir == PadInputDir.RIGHT;
		if (horizontalDir && disableDefaultLRMove)
		{
			return;
		}
		GameObject next = null;
		if (mode == OperationMode.Vertical && !horizontalDir)
		{
			next = Step(dir == PadInputDir.DOWN ? 1 : -1);
		}
		else if (mode == OperationMode.Horizontal && horizontalDir)
		{
			next = Step(dir == PadInputDir.RIGHT ? 1 : -1);
		}
		else if (mode == OperationMode.Cursor)
		{
			next = Nearest(dir);
		}
		if (next != null)
		{
			MoveTo(next);
		}
	}

	void MoveTo(GameObject obj)
	{
		selectedObject = obj;
		if (OnCursorMoveAction != null)
		{
			OnCursorMoveAction(obj);
		}
	}

	/// <summary>The next usable part in list order, wrapping round.</summary>
	GameObject Step(int step)
	{
		int start = parts.IndexOf(selectedObject);
		int count = (SetScrollBarSeachNum > 0) ? Mathf.Min(SetScrollBarSeachNum, parts.Count) : parts.Count;
		for (int i = 1; i <= count; i++)
		{
			GameObject obj = parts[((start + step * i) % parts.Count + parts.Count) % parts.Count];
			if (IsUsable(obj))
			{
				return obj;
			}
		}
		return null;
	}

	/// <summary>
	/// The usable part nearest to the selection among those lying in dir; distance across the
	/// direction counts double, so a part straight ahead wins over one off to the side.
	/// </summary>
	GameObject Nearest(PadInputDir dir)
	{
		Vector3 from = selectedObject.transform.position;
		GameObject best = null;
		float bestScore = float.MaxValue;
		foreach (GameObject obj in parts)
		{
			if (obj == selectedObject || !IsUsable(obj))
			{
				continue;
			}
			Vector3 d = obj.transform.position - from;
			float along = dir == PadInputDir.UP ? d.y : dir == PadInputDir.DOWN ? -d.y : dir == PadInputDir.RIGHT ? d.x : -d.x;
			float across = dir == PadInputDir.UP || dir == PadInputDir.DOWN ? Mathf.Abs(d.x) : Mathf.Abs(d.y);
			if (along <= 0f)
			{
				continue;
			}
			float score = along + across * 2f;
			if (score < bestScore)
			{
				bestScore = score;
				best = obj;
			}
		}
		return best;
	}

	bool IsUsable(GameObject obj)
	{
		if (obj == null || !obj.activeInHierarchy)
		{
			return false;
		}
		if (enableDisabledColMove)
		{
			Collider col = obj.GetComponent<Collider>();
			if (col != null && !col.enabled)
			{
				return false;
			}
		}
		return true;
	}
}
