/*
 * Lets the user swipe the log window to the right to go back a page, or flick right to do the same
 * at once. A press starts tracking and a release ends it. The first moving drag event decides
 * whether this is a rightward horizontal drag; later events move the window along x between the
 * tween's two rest positions. On release the window tweens to whichever rest position is nearer.
 * onPageBack reports the result, true for back. TouchClear resets the tracking state after each
 * gesture and is also public so callers can cancel one.
 */
using UnityEngine;
using UnityEngine.Events;

public class LogWindowDragControl : MonoBehaviour
{
	public class PageBackEvent : UnityEvent<bool>
	{
	}

	[SerializeField]
	private Behaviour[] _disableComponents;

	[SerializeField]
	private FlickDetect _flickDetect;

	[SerializeField]
	private Transform _moveTransform;

	[SerializeField]
	private TweenPosition _tween;

	private PageBackEvent _onPageBack = new PageBackEvent();

	/// <summary>
	/// Null means no gesture is being tracked; OnDrag and OnDragEnd stop if it is unset.
	/// </summary>
	private Vector2? touchStartPos
	{
		get;
		set;
	}

	private float uiPosRatio
	{
		get;
		set;
	}

	/// <summary>
	/// Null means direction not yet decided, false means this gesture is ignored, true means the
	/// window follows the finger.
	/// </summary>
	private bool? draggingEnable
	{
		get;
		set;
	}

	private Vector3 defaultFromPos
	{
		get;
		set;
	}

	private Vector3 defaultToPos
	{
		get;
		set;
	}

	public bool tweenEnable => tween.enabled;

	private Behaviour[] disableComponents => _disableComponents;

	private FlickDetect flickDetect => _flickDetect;

	private Transform moveTransform => _moveTransform;

	private TweenPosition tween => _tween;

	public virtual PageBackEvent onPageBack => _onPageBack;

	/// <summary>
	/// The ratio turns screen pixels into UI units, e.g. a 720-unit UI root on a 1440-pixel screen
	/// gives 0.5. The tween's initial from and to are kept as the shown and backed-out positions.
	/// </summary>
	protected virtual void Awake()
	{
		uiPosRatio = GameSystemBase.UIRootHeight / (float)Screen.height;
		defaultFromPos = tween.from;
		defaultToPos = tween.to;
		TouchClear();
	}

	protected virtual void Start()
	{
		flickDetect.onFlicked.AddListener(LogFlickAction);
	}

	protected virtual void OnPress(bool isDown)
	{
		if (isDown)
		{
			OnDragStart();
		}
		else
		{
			OnDragEnd();
		}
	}

	/// <summary>
	/// A press during a running tween is ignored so it cannot fight the animation.
	/// </summary>
	protected virtual void OnDragStart()
	{
		if (tweenEnable)
		{
			TouchClear();
			return;
		}
		touchStartPos = UICamera.lastTouchPosition * uiPosRatio;
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		Vector2? vector = touchStartPos;
		if (!vector.HasValue)
		{
			TouchClear();
			return;
		}
		if (delta.sqrMagnitude <= 0f)
		{
			return;
		}
		// The first moving event only sets the direction and does not move the window. Delta (5,
		// 3) enables dragging since 25 > 9; (5, 6) or any leftward delta disables it.
		Vector2 scaledDelta = delta * uiPosRatio;
		bool? nullable = draggingEnable;
		if (!nullable.HasValue)
		{
			draggingEnable = (delta.x > 0f) && (delta.x * delta.x > delta.y * delta.y);
			return;
		}
		if (!nullable.Value)
		{
			TouchClear();
			return;
		}
		SetEnableToComponets(disableComponents, false);
		Vector3 localPosition = moveTransform.localPosition;
		localPosition.x += scaledDelta.x;
		// Clamping handles either order of the two rest positions, so the window never leaves the
		// span between them.
		if (defaultToPos.x >= defaultFromPos.x)
		{
			localPosition.x = Mathf.Clamp(localPosition.x, defaultFromPos.x, defaultToPos.x);
		}
		else
		{
			localPosition.x = Mathf.Clamp(localPosition.x, defaultToPos.x, defaultFromPos.x);
		}
		moveTransform.localPosition = localPosition;
	}

	protected virtual void OnDragEnd()
	{
		// Components are re-enabled first, so every path out of this method restores them.
		SetEnableToComponets(disableComponents, true);
		Vector2? vector = touchStartPos;
		if (!vector.HasValue)
		{
			TouchClear();
			return;
		}
		bool? nullable = draggingEnable;
		if (!nullable.HasValue)
		{
			TouchClear();
			return;
		}
		if (tweenEnable)
		{
			TouchClear();
			return;
		}
		// Past half the distance counts as back: with rest positions 0 and 600, a release at 350
		// (over 300) tweens to 600 and reports true.
		float moved = Mathf.Abs(moveTransform.localPosition.x - defaultFromPos.x);
		if (moved > Mathf.Abs(defaultToPos.x - defaultFromPos.x) * 0.5f)
		{
			ForceTween(true);
			onPageBack.Invoke(true);
		}
		else
		{
			ForceTween(false);
			onPageBack.Invoke(false);
		}
	}

	public virtual void TouchClear()
	{
		touchStartPos = null;
		draggingEnable = null;
	}

	/// <summary>
	/// A right flick only raises onPageBack(true) and starts no tween here.
	/// </summary>
	protected virtual void LogFlickAction(FlickDetect.Direction direction)
	{
		if (direction != FlickDetect.Direction.Right)
		{
			return;
		}
		onPageBack.Invoke(true);
		TouchClear();
	}

	public virtual void Tween(bool isBackPage)
	{
		if (tweenEnable)
		{
			return;
		}
		ForceTween(isBackPage);
	}

	/// <summary>
	/// Starts from the current position so a partial drag animates on smoothly, and restarts even
	/// if a tween is already playing, unlike Tween.
	/// </summary>
	public virtual void ForceTween(bool isBackPage)
	{
		tween.from = moveTransform.localPosition;
		if (isBackPage)
		{
			tween.to = defaultToPos;
		}
		else
		{
			tween.to = defaultFromPos;
		}
		tween.Reset(false);
		tween.Play(true);
		TouchClear();
	}

	protected void SetEnableToComponets(Behaviour[] components, bool active)
	{
		if (components == null)
		{
			return;
		}
		for (int i = 0; i < components.Length; i++)
		{
			components[i].enabled = active;
		}
	}
}
