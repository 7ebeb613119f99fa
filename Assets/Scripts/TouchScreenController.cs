/*
 * Turns NGUI press, click and drag callbacks on a full-screen collider, plus pad and stick input,
 * into camera control. OnPress claims up to two finger ids, and a second finger starts a pinch.
 * DragExec and LateUpdate turn finger or stick motion into a per-frame analog delta, which Update
 * sends to TouchButtonManager. PichExec yields a zoom amount from the finger spread or the pad
 * buttons. Reset releases any held finger ids back to TouchManager and clears all gesture state.
 */
using System;
using UnityEngine;

public class TouchScreenController : MonoBehaviour
{
	[SerializeField]
	private TouchButtonManager.StyckTipe m_StyckType;

	private readonly float ONE_FRAME_SECONDS = 0.03f;

	private readonly float DOUBLE_TAP_LIMIT_TIME = 0.3f;

	private Vector2 m_vDelta;

	private Vector2 m_TouchingPos;

	private Vector2 m_BeforeTouchPos;

	private float m_BeforeTouchTime;

	/// <summary>
	/// A value of -1 means no finger is held; OnPress treats values below -1 as a mouse pointer.
	/// </summary>
	private int m_TouchFingerId = -1;

	private int m_TouchFingerIdSecond = -1;

	private float m_PinchMove;

	/// <summary>
	/// Finger spread at the last pinch sample, so each frame's pinch is measured against the one
	/// before.
	/// </summary>
	private float m_PrePinchDist;

	private int m_TouchCnt;

	private bool m_IsDoubleTap;

	private float m_TouchTime;

	private bool m_isDrag;

	/// <summary>
	/// Set while a pinch runs so DragExec ignores motion from the pinching fingers.
	/// </summary>
	private bool m_DragBan;

	private bool m_IsPress;

	private TouchButtonController.TapState m_TapState;

	private bool m_Visible;

	private int[] m_TouchFingers = new int[2];

	public event Action<bool> OnPressedEvent;

	private event TouchStyckController.StyckEvent m_StyckHorizontalEvent;

	public event TouchStyckController.StyckEvent StyckHorizontalEvent
	{
		add
		{
			m_StyckHorizontalEvent += value;
		}
		remove
		{
			m_StyckHorizontalEvent -= value;
		}
	}

	private event TouchStyckController.StyckEvent m_StyckVerticalEvent;

	public event TouchStyckController.StyckEvent StyckVerticalEvent
	{
		add
		{
			m_StyckVerticalEvent += value;
		}
		remove
		{
			m_StyckVerticalEvent -= value;
		}
	}

	public bool Visible
	{
		get
		{
			return m_Visible;
		}
		set
		{
			m_Visible = value;
			// Hiding deactivates the whole GameObject, which also stops Update and the touch
			// callbacks.
			base.gameObject.SetActive(m_Visible);
		}
	}

	public float PinchMove
	{
		get
		{
			return m_PinchMove;
		}
		set
		{
			m_PinchMove = value;
		}
	}

	/// <summary>
	/// Sizes the input collider to the UI root; with rescale, a 1280-wide root at scale 2 gives a
	/// 640-wide collider.
	/// </summary>
	public void PosSet(bool rescale, float scale)
	{
		if (rescale)
		{
			float x = GameSystemBase.UIRootWidth / scale;
			float y = GameSystemBase.UIRootHeight / scale;
			BoxCollider boxCollider = NGUITools.AddWidgetCollider(base.gameObject);
			boxCollider.size = new Vector3(x, y, 0f);
		}
		else
		{
			BoxCollider widgetCollider = NGUITools.AddWidgetCollider(base.gameObject);
			Vector3 size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 0f);
			widgetCollider.size = size;
		}
	}

	private void OnClick()
	{
		// Taps during a pinch are not counted. A second tap within 0.3 s of the previous one moves
		// the camera forward; a slow tap still raises the count, so the next quick tap triggers
		// the move.
		if (!m_IsDoubleTap)
		{
			m_TouchCnt++;
			if (Time.time < m_TouchTime + DOUBLE_TAP_LIMIT_TIME && m_TouchCnt >= 2)
			{
				m_TouchCnt = 0;
				PlayerCamera.inst.MoveForward();
			}
			m_TouchTime = Time.time;
		}
	}

	private void OnPress(bool isDown)
	{
		m_IsPress = isDown;
		if (m_IsPress)
		{
			m_TapState = TouchButtonController.TapState.Tap;
			m_vDelta = Vector2.zero;
			m_TouchingPos = Vector2.zero;
			m_BeforeTouchPos = Vector2.zero;
			m_BeforeTouchTime = Time.time;
			// The first press claims the primary finger, and the touch list is searched for that
			// id to seed both positions, unless the touch has already ended.
			if (m_TouchFingerId == -1)
			{
				TouchButtonController.TouchFingerCheck(ref m_TouchFingerId);
				if (m_TouchFingerId < 0)
				{
					if (m_TouchFingerId < -1)
					{
						m_TouchingPos = Input.mousePosition;
						m_BeforeTouchPos = Input.mousePosition;
					}
				}
				else
				{
					TouchPhase phase = TouchPhase.Ended;
					Vector2 position = Vector2.zero;
					int touchCount = Input.touchCount;
					for (int i = 0; i < touchCount; i++)
					{
						Touch touch = Input.GetTouch(i);
						if (touch.fingerId == m_TouchFingerId)
						{
							phase = touch.phase;
							position = touch.position;
							break;
						}
					}
					if (phase != TouchPhase.Ended && phase != TouchPhase.Canceled)
					{
						m_TouchingPos = position;
						m_BeforeTouchPos = position;
					}
				}
			}
			else if (m_TouchFingerIdSecond == -1)
			{
				TouchButtonController.TouchFingerCheck(ref m_TouchFingerIdSecond);
				m_PrePinchDist = TouchDistanceCalc();
			}
		}
		else if (m_TouchFingerIdSecond == -1)
		{
			Reset();
		}
		else
		{
			TouchManager.RemoveUsedFingerId(m_TouchFingerIdSecond);
			m_TouchFingerIdSecond = -1;
		}
		if (this.OnPressedEvent != null)
		{
			this.OnPressedEvent(m_IsPress);
		}
	}

	private void OnDrag(Vector2 del)
	{
		DragExec(del, TouchButtonController.TapState.Tap);
	}

	private void DragExec(Vector2 del, TouchButtonController.TapState state)
	{
		if (m_DragBan)
		{
			return;
		}
		m_isDrag = true;
		m_TapState = state;
		// Stick input from Update is stored as given, with no scaling.
		if (state != TouchButtonController.TapState.Tap)
		{
			m_vDelta = del;
			return;
		}
		// In this camera mode, motion adds up as a fraction of the screen size until Reset or a
		// pinch clears it.
		if (!PlayerCamera.inst.GetCameraType())
		{
			del.x = del.x / (float)Screen.width;
			del.y = del.y / (float)Screen.height;
			m_vDelta = m_vDelta + del;
			return;
		}
		Vector3? nullable = null;
		if (m_TouchFingerId >= 0)
		{
			Touch? touchFromFingerId = TouchButtonController.GetTouchFromFingerId(m_TouchFingerId);
			if (touchFromFingerId.HasValue)
			{
				nullable = touchFromFingerId.Value.position;
			}
		}
		else if (m_TouchFingerId < -1)
		{
			nullable = Input.mousePosition;
		}
		if (!nullable.HasValue)
		{
			return;
		}
		float elapsed = Time.time - m_BeforeTouchTime;
		// Scales the position change to a nominal frame of 0.03 s, so a slow frame does not
		// inflate the delta. E.g. 0.06 s since the last sample gives a factor of 0.5. If no time
		// has passed, the change is taken as one nominal frame with a factor of 1.
		float deltaScale = ((elapsed > 0f) ? (ONE_FRAME_SECONDS / elapsed) : 1f);
		m_TouchingPos = nullable.Value;
		m_vDelta = (m_TouchingPos - m_BeforeTouchPos) * deltaScale;
		// The delta is counted in tenths of the screen, so 96 px on a 1920-wide screen in one
		// nominal frame gives 0.5.
		m_vDelta.x = m_vDelta.x / ((float)Screen.width * 0.1f);
		m_vDelta.y = m_vDelta.y / ((float)Screen.height * 0.1f);
		m_BeforeTouchPos = m_TouchingPos;
	}

	private void PichExec()
	{
		m_PinchMove = 0f;
		if (m_IsPress && m_TapState == TouchButtonController.TapState.Tap && m_TouchFingerIdSecond >= 0)
		{
			float distance = TouchDistanceCalc();
			// Spread change is scaled by 1/100; a spread going from 300 to 350 px gives 0.5. The
			// flags stop the pinch from also counting as a tap or a drag.
			m_PinchMove = (distance - m_PrePinchDist) / 100f;
			m_PrePinchDist = distance;
			m_TouchCnt = 0;
			m_IsDoubleTap = true;
			m_DragBan = true;
			m_vDelta = Vector2.zero;
		}
		else
		{
			// Without a pinch, ZoomIn wins over ZoomOut, and the R2 X axis is used only when
			// neither button is held.
			m_PinchMove = (PadInput.GetButton(PadInput.Axes.ZoomIn) ? (10f * Time.deltaTime) : 0f);
			if (m_PinchMove == 0f)
			{
				m_PinchMove = (PadInput.GetButton(PadInput.Axes.ZoomOut) ? (-10f * Time.deltaTime) : 0f);
			}
			if (m_PinchMove == 0f)
			{
				m_PinchMove = Input.GetAxis("R2 X") * 5f;
			}
		}
		if (m_TouchFingerId == -1)
		{
			TouchManager.RemoveUsedFingerId(m_TouchFingerId);
			m_TouchFingerId = -1;
			m_IsDoubleTap = false;
			m_DragBan = false;
		}
		if (m_TouchFingerIdSecond < 0)
		{
			TouchManager.RemoveUsedFingerId(m_TouchFingerIdSecond);
			m_TouchFingerIdSecond = -1;
			m_IsDoubleTap = false;
			m_DragBan = false;
		}
	}

	private float TouchDistanceCalc()
	{
		Touch? touchFromFingerId = TouchButtonController.GetTouchFromFingerId(m_TouchFingerId);
		Touch? touchFromFingerId2 = TouchButtonController.GetTouchFromFingerId(m_TouchFingerIdSecond);
		if (touchFromFingerId.HasValue && touchFromFingerId2.HasValue)
		{
			Vector2 a = touchFromFingerId.Value.position;
			Vector2 b = touchFromFingerId2.Value.position;
			return Vector2.Distance(a, b);
		}
		// If either finger has no touch, both ids are released so a pinch never runs on one
		// finger.
		TouchManager.RemoveUsedFingerId(m_TouchFingerId);
		m_TouchFingerId = -1;
		TouchManager.RemoveUsedFingerId(m_TouchFingerIdSecond);
		m_TouchFingerIdSecond = -1;
		return 0f;
	}

	private void Update()
	{
		if (NetManager.inst == null || !NetManager.inst.isLogin)
		{
			return;
		}
		// Stick values are halved, then routed through DragExec as Key input.
		float stickX = ((m_StyckHorizontalEvent != null) ? (m_StyckHorizontalEvent() * 0.5f) : 0f);
		float stickY = ((m_StyckVerticalEvent != null) ? (m_StyckVerticalEvent() * 0.5f) : 0f);
		Vector2 stick = new Vector2(stickX, stickY);
		if (stick.magnitude > 0f)
		{
			DragExec(stick, TouchButtonController.TapState.Key);
		}
		else
		{
			// When the stick stops, a Key drag is cleared, and so is a press that no longer has a
			// primary finger.
			if (m_TapState == TouchButtonController.TapState.Key)
			{
				Reset();
			}
			if (m_IsPress && m_TapState == TouchButtonController.TapState.Tap && m_TouchFingerId == -1)
			{
				Reset();
			}
		}
		PichExec();
		if (PadInput.GetButtonDown(PadInput.Axes.Forward))
		{
			PlayerCamera.inst.MoveForward();
		}
		// The analog data is sent only while the delta is nonzero.
		if (m_vDelta.magnitude > 0f)
		{
			TouchButtonManager.SetAnalogData((int)m_StyckType, m_vDelta);
		}
	}

	private void LateUpdate()
	{
		if (NetManager.inst == null || !NetManager.inst.isLogin)
		{
			return;
		}
		if (PlayerCamera.inst == null || !PlayerCamera.inst.GetCameraType() || m_TapState != TouchButtonController.TapState.Tap)
		{
			return;
		}
		// With no drag this frame and no motion, the delta is cleared. Stamping the time each
		// pressed frame makes DragExec's elapsed time measure one frame.
		if (!m_isDrag && m_TouchingPos == m_BeforeTouchPos)
		{
			m_vDelta = Vector2.zero;
		}
		if (m_IsPress)
		{
			m_BeforeTouchTime = Time.time;
		}
		m_isDrag = false;
	}

	public void Reset()
	{
		m_IsPress = false;
		m_IsDoubleTap = false;
		m_isDrag = false;
		m_DragBan = false;
		m_TouchingPos = Vector2.zero;
		m_BeforeTouchPos = Vector2.zero;
		if (m_TouchFingerId != -1)
		{
			TouchManager.RemoveUsedFingerId(m_TouchFingerId);
		}
		m_TouchFingerId = -1;
		if (m_TouchFingerIdSecond != -1)
		{
			TouchManager.RemoveUsedFingerId(m_TouchFingerIdSecond);
		}
		m_TouchFingerIdSecond = -1;
		m_PrePinchDist = 0f;
		m_PinchMove = 0f;
		m_vDelta = Vector2.zero;
		m_TapState = TouchButtonController.TapState.Non;
	}
}
