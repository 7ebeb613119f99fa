// Stands in for NGUI 2.x input controls: UISlider, UICheckbox, UIInput, UIPopupList, UIButtonColor,
// UIButton, UIButtonMessage and UITextList. Each holds its state and tells its receivers of changes the
// NGUI way: eventReceiver.SendMessage(functionName, value) and the control's delegate.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public enum Direction
	{
		Horizontal,
		Vertical,
	}

	public delegate void OnValueChange(float val);

	public static UISlider current;

	public Transform foreground;
	public Transform thumb;
	public Direction direction = Direction.Horizontal;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public int numberOfSteps;
	public Vector2 fullSize = Vector2.zero;
	public OnValueChange onValueChange;

	[SerializeField] float rawValue = 1f;

	/// <summary>0..1, snapped to numberOfSteps when set; a change is reported to the receivers.</summary>
	public float sliderValue
	{
		get
		{
			float val = rawValue;
			if (numberOfSteps > 1) val = Mathf.Round(val * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return val;
		}
		set { Set(value, false); }
	}

	void Set(float input, bool force)
	{
		float val = Mathf.Clamp01(input);
		if (!force && rawValue == val) return;
		rawValue = val;
		float stepped = sliderValue;
		ForceUpdate();
		current = this;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, stepped, SendMessageOptions.DontRequireReceiver);
		}
		if (onValueChange != null) onValueChange(stepped);
		current = null;
	}

	/// <summary>Scales the foreground (and moves the thumb) to the value over fullSize.</summary>
	public void ForceUpdate()
	{
		float val = sliderValue;
		if (foreground != null)
		{
			Vector3 scale = foreground.localScale;
			if (direction == Direction.Horizontal) scale.x = fullSize.x * val;
			else scale.y = fullSize.y * val;
			foreground.localScale = scale;
			if (thumb != null)
			{
				Vector3 pos = thumb.localPosition;
				if (direction == Direction.Horizontal) pos.x = foreground.localPosition.x + scale.x;
				else pos.y = foreground.localPosition.y + scale.y;
				thumb.localPosition = pos;
			}
		}
	}
}

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public static UICheckbox current;

	public UISprite checkSprite;
	public bool startsChecked = true;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;

	bool mChecked;
	bool mInit;

	void Init()
	{
		if (mInit) return;
		mInit = true;
		mChecked = startsChecked;
		if (checkSprite != null) checkSprite.alpha = mChecked ? 1f : 0f;
	}

	public bool isChecked
	{
		get
		{
			Init();
			return mChecked;
		}
		set
		{
			Set(value);
		}
	}

	void Awake()
	{
		Init();
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}

	/// <summary>Changes the state and tells the receivers.</summary>
	void Set(bool state)
	{
		Init();
		if (mChecked == state) return;
		mChecked = state;
		startsChecked = state;
		if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
		current = this;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
		if (onStateChange != null) onStateChange(mChecked);
		current = null;
	}
}

public class UIInput : MonoBehaviour
{
	public enum KeyboardType
	{
		Default,
		ASCIICapable,
		NumbersAndPunctuation,
		URL,
		NumberPad,
		PhonePad,
		NamePhonePad,
		EmailAddress,
	}

	public delegate void OnSubmit(string inputString);

	public static UIInput current;

	public UILabel label;
	public int maxChars;
	public KeyboardType type = KeyboardType.Default;
	public Color activeColor = Color.white;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	public OnSubmit onSubmit;

	string mText = "";
	string mDefaultText = "";
	bool mDoInit = true;
	bool mSelected;

	void Init()
	{
		if (!mDoInit) return;
		mDoInit = false;
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (label != null) mDefaultText = label.text;
	}

	/// <summary>The typed text (the label shows defaultText while it is empty).</summary>
	public string text
	{
		get
		{
			if (mDoInit) Init();
			return mText;
		}
		set
		{
			if (mDoInit) Init();
			mText = value ?? "";
			if (maxChars > 0 && mText.Length > maxChars) mText = mText.Substring(0, maxChars);
			UpdateLabel();
		}
	}

	public string defaultText
	{
		get
		{
			if (mDoInit) Init();
			return mDefaultText;
		}
		set
		{
			if (mDoInit) Init();
			mDefaultText = value ?? "";
			UpdateLabel();
		}
	}

	public bool selected
	{
		get { return mSelected; }
		set
		{
			if (mDoInit) Init();
			mSelected = value;
			UpdateLabel();
		}
	}

	void Awake()
	{
		Init();
	}

	void OnSelect(bool isSelected)
	{
		selected = isSelected;
	}

	/// <summary>The return key submits the selected input, as a keyboard's return does.</summary>
	void Update()
	{
		if (mSelected && Input.GetKeyDown("return")) Submit();
	}

	/// <summary>Typed characters: '\b' deletes, '\n' or '\r' submits, the rest is appended up to maxChars.</summary>
	void OnInput(string input)
	{
		if (mDoInit) Init();
		if (!enabled || string.IsNullOrEmpty(input)) return;
		foreach (char c in input)
		{
			if (c == '\b')
			{
				if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1);
			}
			else if (c == '\r' || c == '\n')
			{
				UpdateLabel();
				Submit();
				return;
			}
			else if (c >= ' ')
			{
				if (maxChars <= 0 || mText.Length < maxChars) mText += c;
			}
		}
		UpdateLabel();
	}

	/// <summary>Hands the text to onSubmit and to eventReceiver's functionName (this object when none is set).</summary>
	public void Submit()
	{
		if (mDoInit) Init();
		current = this;
		if (onSubmit != null) onSubmit(mText);
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName)) receiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
		current = null;
	}

	void UpdateLabel()
	{
		if (label == null) return;
		if (string.IsNullOrEmpty(mText) && !mSelected)
		{
			label.text = mDefaultText;
			return;
		}
		label.supportEncoding = false;
		label.text = mSelected ? mText + "|" : mText;
		if (mSelected) label.color = activeColor;
	}
}

public class UIPopupList : MonoBehaviour
{
	public delegate void OnSelectionChange(string item);

	public static UIPopupList current;

	public List<string> items = new List<string>();
	public UILabel textLabel;
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	public OnSelectionChange onSelectionChange;

	[SerializeField] string mSelectedItem;

	/// <summary>The chosen item; a change is reported to the receivers and shown on textLabel.</summary>
	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (textLabel != null) textLabel.text = value;
			current = this;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
			}
			if (onSelectionChange != null) onSelectionChange(value);
			current = null;
		}
	}
}

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = Color.grey;

	protected Color mColor;
	protected bool mStarted;
	protected bool mHighlighted;

	System.Func<bool> mGuard;

	/// <summary>Makes guard the check a click on button must pass (null: none).</summary>
	public static void Clear(UIButtonColor button, System.Func<bool> guard)
	{
		if (button != null) button.mGuard = guard;
	}

	/// <summary>Whether a click on go passes the guard of its button (true when there is none).</summary>
	internal static bool PassesGuard(GameObject go)
	{
		UIButtonColor button = go.GetComponent<UIButtonColor>();
		return button == null || button.mGuard == null || button.mGuard();
	}

	/// <summary>The colour the target has when neither hovered nor pressed.</summary>
	public Color defaultColor
	{
		get
		{
			Init();
			return mColor;
		}
		set
		{
			Init();
			mColor = value;
		}
	}

	protected void Init()
	{
		if (mStarted) return;
		mStarted = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget w = tweenTarget.GetComponent<UIWidget>();
		mColor = w != null ? w.color : Color.white;
	}

	protected void SetTargetColor(Color c)
	{
		Init();
		UIWidget w = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
		if (w != null) w.color = c;
	}

	/// <summary>Drops any hover or press tint and makes c the colour the button rests at.</summary>
	public void Cancel(Color c)
	{
		Init();
		mColor = c;
		mHighlighted = false;
		SetTargetColor(c);
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (enabled) SetTargetColor(isPressed ? pressed : (mHighlighted ? hover : mColor));
	}

	protected virtual void OnHover(bool isOver)
	{
		if (!enabled) return;
		mHighlighted = isOver;
		SetTargetColor(isOver ? hover : mColor);
	}
}

public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;

	bool mEnabled = true;

	/// <summary>Whether the button takes clicks: its collider's enabled state, shown in its colour.</summary>
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return col != null ? col.enabled : mEnabled;
		}
		set
		{
			mEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			UpdateColor(value, false);
		}
	}

	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		SetTargetColor(shouldBeEnabled ? defaultColor : disabledColor);
	}

	protected override void OnPress(bool isPressed)
	{
		if (isEnabled) base.OnPress(isPressed);
	}

	protected override void OnHover(bool isOver)
	{
		if (isEnabled) base.OnHover(isOver);
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick && UIButtonColor.PassesGuard(gameObject)) Send();
	}

	void OnDoubleClick()
	{
		if (enabled && trigger == Trigger.OnDoubleClick) Send();
	}

	void OnHover(bool isOver)
	{
		if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Send();
	}

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	/// <summary>Sends functionName, with this object as the argument, to target (this object when none is set).</summary>
	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	public int maxEntries = 50;

	readonly List<string> mParagraphs = new List<string>();

	public void Clear()
	{
		mParagraphs.Clear();
		UpdateLabel();
	}

	public void Add(string text)
	{
		mParagraphs.Add(text ?? "");
		while (maxEntries > 0 && mParagraphs.Count > maxEntries) mParagraphs.RemoveAt(0);
		UpdateLabel();
	}

	void UpdateLabel()
	{
		if (textLabel == null) textLabel = GetComponentInChildren<UILabel>();
		if (textLabel == null) return;
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < mParagraphs.Count; i++)
		{
			if (i > 0) sb.Append('\n');
			sb.Append(mParagraphs[i]);
		}
		textLabel.text = sb.ToString();
	}
}
