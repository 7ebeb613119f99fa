/*
 * Modal window for picking an integer between a minimum and a maximum. Create builds the prefab,
 * Initialize clamps the start value and wires the UI, and the callback is stored last. Typed text,
 * Up/Down clicks and hold-to-repeat in Update all pass through UpdateInputLabel, which clamps,
 * rewrites the field and sets the Up/Down buttons. Decide or the back key hands currentCount to
 * the callback and destroys the window.
 */
using System;
using UnityEngine;

/// <summary>
/// 決定ボタンとINPUTによる数値と倍数が共にボタンで増減操作可能で決定ボタンの押下を確定とする
/// </summary>
public class CountSettingWindow : UiPanelControl
{
	[SerializeField] private UILabel labelTitle;
	[SerializeField] private UILabel labelMessage;
	[SerializeField] private UILabel labelCountingTarget;
	[SerializeField] private UIInput inputCount;
	[SerializeField] private GameObject buttonUp;
	[SerializeField] private UISprite spriteUpButton;
	[SerializeField] private GameObject buttonDown;
	[SerializeField] private UISprite spriteDownButton;
	[SerializeField] private GameObject buttonDecide;

	BoxCollider colliderUpButton;
	BoxCollider colliderDownButton;
	UIButtonColor colorUpButton;
	UIButtonColor colorDownButton;

	/// <summary>
	/// Receives the final count when the window closes.
	/// </summary>
	Action<int> action;

	int currentCount = 0;
	int minCount = 0;
	int maxCount = 0;

	bool isHoldPress = false;
	int addCount = 0;
	float timeHoldPress = 0.0f;
	float timeCountUp = 0.0f;
	/// <summary>
	/// Seconds between repeats while held; after SwitchFastTime the faster interval applies, e.g.
	/// about six steps in the first 1.5 s, then one step every 0.025 s.
	/// </summary>
	const float CountingInterval = 0.25f;
	const float FastCountingInterval = 0.025f;
	const float SwitchFastTime = 1.5f;	// [秒] どのくらいホールドし続けたら加算(減算)停止→更新を速める

	private UIFocusableComponent focusCom;


	// 引数のUnityActionをデリゲートに登録して設定完了後に呼ぶ
	public static CountSettingWindow Create(Action<int> act, string title, string message, string countingTarget, int initialValue, int minValue, int maxValue)
	{
		var windowObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.COUNT_SETTINGWINDOW_PREFAB_NAME, false);
		var window = windowObject.GetComponent<CountSettingWindow>();
		window.Initialize(title, message, countingTarget, initialValue, minValue, maxValue);
		window.action = act;

		return window;
	}

	private void Initialize(string title, string message, string countingTarget, int initialValue, int minValue, int maxValue)
	{
		// 受け取ったデータ数を保存
		currentCount = initialValue;
		minCount = minValue;
		maxCount = maxValue;

		// Max is applied before min, so if minValue exceeds maxValue the result is minValue.
		if (currentCount > maxCount) currentCount = maxCount;
		if (currentCount < minCount) currentCount = minCount;

		// Makes the input field report its text to OnInputCount on this object.
		inputCount.eventReceiver = gameObject;
		inputCount.functionName = "OnInputCount";

		colliderUpButton = buttonUp.GetComponent<BoxCollider>();
		colorUpButton = buttonUp.GetComponent<UIButtonColor>();
		colliderDownButton = buttonDown.GetComponent<BoxCollider>();
		colorDownButton = buttonDown.GetComponent<UIButtonColor>();

		EnableDownButton((currentCount > minCount));
		EnableUpButton((currentCount < maxCount));

		labelTitle.text = title;
		labelMessage.text = message;
		labelCountingTarget.text = countingTarget;
		inputCount.text = currentCount.ToString();

		SetFocus();
	}

	void Update()
	{
		if (isHoldPress)
		{
			float deltaTime = Time.deltaTime;
			timeHoldPress += deltaTime;
			timeCountUp += deltaTime;
			float countingInterval;
			if (timeHoldPress >= SwitchFastTime)
			{
				// 指定時間より長くホールド時は高速で加算(減算)
				countingInterval = FastCountingInterval;
			}
			else
			{
				countingInterval = CountingInterval;
			}
			// The repeat timer restarts at zero after each step, so time beyond the interval is
			// dropped; at 60 fps a 0.25 s interval gives one step about every 15 frames.
			if (timeCountUp < countingInterval) return;
			timeCountUp = 0.0f;
			// addCount is 0 when a button other than Up or Down is held, so this just rewrites the
			// same value.
			UpdateInputLabel(currentCount + addCount);
		}    
	}

	void OnInputCount(string strValue)
	{
		char[] chars = strValue.ToCharArray();
		if (chars.Length == 0)
		{
			// Empty text restores the last valid count.
			UpdateInputLabel(currentCount);
			return;
		}
		for (int index = 0; index < chars.Length; index++)
		{
			// Any character outside 0–9, including a minus sign, replaces the whole entry with
			// minCount, e.g. "1a" becomes the minimum.
			if (chars[index] < '0' || '9' < chars[index])
			{
				strValue = minCount.ToString();
				break;
			}
		}
		// The parsed value is clamped next, so "999" with a maximum of 50 shows 50.
		int currentValue = int.Parse(strValue);
		UpdateInputLabel(currentValue);
	}

	public override void OnChildClick(GameObject _component)
	{
		string name = _component.name;
		if (name == "button_Up")
		{
			UpdateInputLabel(currentCount + 1);
		}
		else if (name == "button_Down")
		{
			UpdateInputLabel(currentCount - 1);
		}
		else if (name == "button_Decide")
		{
			CloseWindow();
		}
	}

	public override void OnChildPress(GameObject _component, bool _isPressed)
	{
		// Pressing starts repeat and releasing stops it; both reset the timers, so each hold
		// begins at the slow rate.
		isHoldPress = _isPressed;
		timeCountUp = timeHoldPress = 0.0f;
		addCount = 0;
		string name = _component.name;
		if (name == null)
		{
			return;
		}
		else if (name == "button_Up")
		{
			addCount = 1;
		}
		else if (name == "button_Down")
		{
			addCount = -1;
		}
	}

	public override void OnBackKey()
	{
		CloseWindow();
	}

	private void CloseWindow()
	{
		// The callback runs before the object is destroyed, and the back key commits the current
		// value the same way as Decide.
		action.Invoke(currentCount);
		Destroy(gameObject);
	}

	private void EnableUpButton(bool _enable)
	{
		spriteUpButton.color = (_enable) ? Color.white : Color.gray;
		colliderUpButton.enabled = _enable;
	}

	private void EnableDownButton(bool _enable)
	{
		spriteDownButton.color = (_enable) ? Color.white : Color.gray;
		colliderDownButton.enabled = _enable;
	}

	private void UpdateInputLabel(int inputValue)
	{
		currentCount = inputValue;
		// Same max-then-min order as Initialize.
		if (currentCount > maxCount)
		{
			currentCount = maxCount;
		}
		if (currentCount < minCount)
		{
			currentCount = minCount;
		}
		inputCount.text = currentCount.ToString();
		// Up is disabled at the maximum and Down at the minimum, which also stops hold-repeat
		// clicks there.
		EnableUpButton((currentCount < maxCount));
		EnableDownButton((currentCount > minCount));
	}

	private void SetFocus()
	{
		focusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList(), UIFocusableComponent.OperationMode.Manual, gameObject);
	}

	private GameObject[] GetFocusObjList()
	{
		// Focus order is Down, Up, then Decide.
		GameObject[] objs = {buttonDown, buttonUp, buttonDecide};
		return objs;
	}
}
