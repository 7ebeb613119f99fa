// Stands in for NGUI 2.x scrolling: UIDraggablePanel (moves a clipped panel over its content and keeps its
// scroll bars in step), UIDragPanelContents (passes press/drag/scroll messages to it), UIScrollBar,
// SpringPanel and SpringPosition (ease toward a target on the frame loop) and UIDragObject.
using UnityEngine;

/// <summary>
/// UIDraggablePanel scrolls by moving its own transform and shifting the panel's clip range the
/// opposite way, so the content slides under a view that stays put. Every move resets the vertical
/// scroll bar, and mIgnoreCallbacks keeps the bar's onChange from feeding back into SetDragAmount.
/// UIDragPanelContents forwards press, drag and scroll messages from the content. On release, the
/// content is pulled back inside the clip region, either at once or through SpringPanel, which
/// eases toward its target each frame through MoveRelative.
/// </summary>
public class UIDraggablePanel : MonoBehaviour
{
	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public bool restrictWithinPanel = true;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public Vector3 scale = new Vector3(1f, 0f, 0f);
	public float scrollWheelFactor;
	/// <summary>
	/// momentumAmount is never read in this stub, so a drag stops when the pointer stops, unlike
	/// NGUI, which carries the content on after release.
	/// </summary>
	public float momentumAmount = 35f;
	public Vector2 relativePositionOnReset = Vector2.zero;

	[SerializeField] UIScrollBar mVerticalScrollBar;

	UIPanel mPanel;
	bool mPressed;
	bool mIgnoreCallbacks;
	UIScrollBar mHookedV;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public UIScrollBar verticalScrollBar
	{
		get { return mVerticalScrollBar; }
		set { mVerticalScrollBar = value; HookScrollBars(); }
	}

	/// <summary>Bounds of the content, in the panel's local space.</summary>
	public Bounds bounds
	{
		get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
	}

	public bool shouldMoveVertically
	{
		get
		{
			float size = bounds.size.y;
			if (panel != null && panel.clipping == UIDrawCall.Clipping.SoftClip) size += panel.clipSoftness.y * 2f;
			return panel != null && size > panel.clipRange.w;
		}
	}

	void Awake()
	{
		HookScrollBars();
	}

	void Start()
	{
		HookScrollBars();
		UpdateScrollbars(true);
	}

	/// <summary>Moving the scroll bar moves the panel.</summary>
	void HookScrollBars()
	{
		if (mHookedV != mVerticalScrollBar)
		{
			if (mHookedV != null) mHookedV.onChange -= OnScrollBar;
			mHookedV = mVerticalScrollBar;
			if (mHookedV != null) mHookedV.onChange += OnScrollBar;
		}
	}

	void OnScrollBar(UIScrollBar sb)
	{
		if (mIgnoreCallbacks) return;
		SetDragAmount(relativePositionOnReset.x, sb.scrollValue, false);
	}

	/// <summary>Moves the panel by offset, shifting the clip range the other way so the view stays in place.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector4 cr = p.clipRange;
			cr.x -= relative.x;
			cr.y -= relative.y;
			p.clipRange = cr;
		}
		UpdateScrollbars(false);
	}

	/// <summary>How far the content must move to lie within the clip region (zero when it does).</summary>
	Vector3 ConstrainOffset()
	{
		UIPanel p = panel;
		if (p == null || p.clipping == UIDrawCall.Clipping.None) return Vector3.zero;
		Bounds b = bounds;
		Vector2 min, max;
		p.GetClipRect(out min, out max);
		Vector3 offset = Vector3.zero;
		float contentW = b.max.x - b.min.x, viewW = max.x - min.x;
		float contentH = b.max.y - b.min.y, viewH = max.y - min.y;
		if (contentW > viewW)
		{
			if (b.min.x > min.x) offset.x = min.x - b.min.x;
			else if (b.max.x < max.x) offset.x = max.x - b.max.x;
		}
		else
		{
			offset.x = min.x - b.min.x;
		}
		if (contentH > viewH)
		{
			if (b.max.y < max.y) offset.y = max.y - b.max.y;
			else if (b.min.y > min.y) offset.y = min.y - b.min.y;
		}
		else
		{
			offset.y = max.y - b.max.y;
		}
		if (scale.x == 0f) offset.x = 0f;
		if (scale.y == 0f) offset.y = 0f;
		return offset;
	}

	public bool RestrictWithinBounds(bool instant)
	{
		Vector3 offset = ConstrainOffset();
		if (offset.sqrMagnitude <= 0.000001f) return false;
		if (instant || dragEffect != DragEffect.MomentumAndSpring)
		{
			MoveRelative(offset);
		}
		else
		{
			SpringPanel.Begin(gameObject, transform.localPosition + offset, 13f);
		}
		return true;
	}

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	/// <summary>Sets the scroll bar from where the panel is over its content.</summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
		// recalculateBounds is ignored here and the bounds are measured afresh on every call,
		// whereas NGUI caches them and remeasures only when the flag asks.
		UIPanel p = panel;
		if (p == null || mVerticalScrollBar == null) return;
		Bounds b = bounds;
		Vector4 clip = p.clipRange;
		mIgnoreCallbacks = true;
		if (b.size.y > 0f)
		{
			float extents = clip.w * 0.5f;
			if (p.clipping == UIDrawCall.Clipping.SoftClip) extents -= p.clipSoftness.y;
			float min = Mathf.Clamp01((clip.y - extents - b.min.y) / b.size.y);
			float max = Mathf.Clamp01((b.max.y - extents - clip.y) / b.size.y);
			float sum = min + max;
			mVerticalScrollBar.barSize = 1f - sum;
			mVerticalScrollBar.scrollValue = (sum > 0.001f) ? 1f - min / sum : 0f;
		}
		mIgnoreCallbacks = false;
	}

	/// <summary>Updates the bar's size from the content while keeping its current scroll value.</summary>
	public void UpdateScrollBarsMaintainScroll()
	{
		float y = mVerticalScrollBar != null ? mVerticalScrollBar.scrollValue : 0f;
		UpdateScrollbars(true);
		SetDragAmount(relativePositionOnReset.x, y, true);
	}

	/// <summary>Scrolls to x (0 left .. 1 right) and y (0 top .. 1 bottom) of the content.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null) return;
		DisableSpring();
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 cr = p.clipRange;
		float hx = cr.z * 0.5f;
		float hy = cr.w * 0.5f;
		float left = b.min.x + hx;
		float right = b.max.x - hx;
		float bottom = b.min.y + hy;
		float top = b.max.y - hy;
		if (p.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= p.clipSoftness.x;
			right += p.clipSoftness.x;
			bottom -= p.clipSoftness.y;
			top += p.clipSoftness.y;
		}
		float ox = Mathf.Lerp(left, right, x);
		float oy = Mathf.Lerp(top, bottom, y);
		Vector3 pos = transform.localPosition;
		if (scale.x != 0f) pos.x += cr.x - ox;
		if (scale.y != 0f) pos.y += cr.y - oy;
		transform.localPosition = pos;
		cr.x = ox;
		cr.y = oy;
		p.clipRange = cr;
		if (updateScrollbars) UpdateScrollbars(false);
	}

	/// <summary>Back to the start of the content (relativePositionOnReset).</summary>
	public void ResetPosition()
	{
		SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, false);
		SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, true);
	}

	internal void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		mPressed = pressed;
		if (pressed) DisableSpring();
		else if (restrictWithinPanel) RestrictWithinBounds(dragEffect == DragEffect.None);
	}

	internal void Drag(Vector2 delta)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		MoveRelative(Vector3.Scale(new Vector3(delta.x, delta.y, 0f), scale));
		if (restrictWithinPanel && dragEffect == DragEffect.None) RestrictWithinBounds(true);
	}

	/// <summary>A wheel step moves the content by scrollWheelFactor cells of 50 units along the drag axes.</summary>
	public void Scroll(float delta)
	{
		if (!enabled || !gameObject.activeInHierarchy || scrollWheelFactor == 0f) return;
		DisableSpring();
		MoveRelative(scale * (-delta * scrollWheelFactor * 50f));
		if (restrictWithinPanel) RestrictWithinBounds(true);
	}
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void Awake()
	{
		if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
	}

	void OnPress(bool pressed)
	{
		if (enabled && draggablePanel != null) draggablePanel.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && draggablePanel != null) draggablePanel.Drag(delta);
	}

	void OnScroll(float delta)
	{
		if (enabled && draggablePanel != null) draggablePanel.Scroll(delta);
	}
}

public class UIScrollBar : MonoBehaviour
{
	public enum Direction
	{
		Horizontal,
		Vertical,
	}

	public delegate void OnScrollBarChange(UIScrollBar sb);

	public static UIScrollBar current;

	/// <summary>
	/// In this stub the bar's sprites take no press or drag, so the bar moves only when scrollValue
	/// is set, unlike NGUI, where dragging the bar scrolls the content.
	/// </summary>
	[SerializeField] UISprite mBG;
	[SerializeField] UISprite mFG;
	[SerializeField] Direction mDir = Direction.Horizontal;
	[SerializeField] float mScroll;
	[SerializeField] float mSize = 1f;

	public OnScrollBarChange onChange;

	public UISprite background
	{
		get { return mBG; }
		set { mBG = value; }
	}

	public UISprite foreground
	{
		get { return mFG; }
		set { mFG = value; }
	}

	public Direction direction
	{
		get { return mDir; }
		set { mDir = value; }
	}

	/// <summary>Position of the bar, 0..1; a change is reported through onChange.</summary>
	public float scrollValue
	{
		get { return mScroll; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mScroll != val)
			{
				mScroll = val;
				ForceUpdate();
				if (onChange != null)
				{
					current = this;
					onChange(this);
					current = null;
				}
			}
		}
	}

	/// <summary>Size of the bar relative to the background, 0..1.</summary>
	public float barSize
	{
		get { return mSize; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mSize != val)
			{
				mSize = val;
				ForceUpdate();
				if (onChange != null)
				{
					current = this;
					onChange(this);
					current = null;
				}
			}
		}
	}

	/// <summary>Sizes and places the foreground over the background from barSize and scrollValue.</summary>
	public void ForceUpdate()
	{
		if (mBG == null || mFG == null) return;
		Vector3 bgScale = mBG.transform.localScale;
		Vector3 bgPos = mBG.transform.localPosition;
		Vector3 fgScale = mFG.transform.localScale;
		Vector3 fgPos = mFG.transform.localPosition;
		float value = mScroll;
		if (mDir == Direction.Horizontal)
		{
			fgScale.x = Mathf.Round(bgScale.x * mSize);
			float room = bgScale.x - fgScale.x;
			fgPos.x = bgPos.x + (room * value) - (bgScale.x - fgScale.x) * 0.5f;
		}
		else
		{
			fgScale.y = Mathf.Round(bgScale.y * mSize);
			float room = bgScale.y - fgScale.y;
			fgPos.y = bgPos.y - (room * value) + (bgScale.y - fgScale.y) * 0.5f;
		}
		mFG.transform.localScale = fgScale;
		mFG.transform.localPosition = fgPos;
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		UIDraggablePanel drag = GetComponent<UIDraggablePanel>();
		Vector3 before = transform.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, Time.deltaTime);
		if ((after - target).magnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		Vector3 offset = after - before;
		if (drag != null)
		{
			drag.MoveRelative(offset);
		}
		else
		{
			transform.localPosition = after;
			UIPanel p = GetComponent<UIPanel>();
			if (p != null)
			{
				Vector4 cr = p.clipRange;
				cr.x -= offset.x;
				cr.y -= offset.y;
				p.clipRange = cr;
			}
		}
	}

	internal static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}

public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	/// <summary>Eases the local position toward target and stops there.</summary>
	void Update()
	{
		Vector3 pos = NGUIMath.SpringLerp(transform.localPosition, target, strength, Time.deltaTime);
		if ((pos - target).magnitude < 0.01f)
		{
			pos = target;
			enabled = false;
		}
		transform.localPosition = pos;
	}
}

public class UIDragObject : MonoBehaviour
{
	public Transform target;
	public Vector3 scale = Vector3.one;
	public float scrollWheelFactor;
	/// <summary>
	/// restrictWithinPanel and momentumAmount are not read in this stub, unlike NGUI, which keeps
	/// the target within its panel and lets it glide on after a drag.
	/// </summary>
	public bool restrictWithinPanel;
	public float momentumAmount = 35f;

	void OnDrag(Vector2 delta)
	{
		if (!enabled || target == null) return;
		target.localPosition += Vector3.Scale(new Vector3(delta.x, delta.y, 0f), scale);
	}

	void OnScroll(float delta)
	{
		if (!enabled || target == null || scrollWheelFactor == 0f) return;
		target.localPosition += scale * (-delta * scrollWheelFactor * 50f);
	}
}
