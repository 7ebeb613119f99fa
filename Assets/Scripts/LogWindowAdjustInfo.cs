/*
 * Resizes a scrollable log window while a resize handle is dragged, and keeps its content scrolled
 * sensibly as it grows or shrinks. OnDrag takes the handle position as the new height. It writes
 * that height into the background, the collider, the panel's parent, the clip area and the
 * scrollbar. It then either pins the content to one end or shifts the clip area by half the
 * movement. The parent transform and drag component are fetched from the scroll panel on first use
 * and cached.
 */
using UnityEngine;

public class LogWindowAdjustInfo : ScrollAreaAdjustButton.AdjustInfo
{
	[SerializeField]
	private UISprite _background;

	[SerializeField]
	private BoxCollider _scrollCollider;

	[SerializeField]
	private UIPanel _scrollPanel;

	[SerializeField]
	private UIScrollBar _scrollBar;

	private Transform _scrollPanelParent;

	private UIDraggablePanel _dragPanel;

	private UISprite background => _background;

	private BoxCollider scrollCollider => _scrollCollider;

	private UIPanel scrollPanel => _scrollPanel;

	private UIScrollBar scrollBar => _scrollBar;

	/// <summary>
	/// Looked up from the scroll panel on first read and cached; Unity's bool check on a destroyed
	/// object makes it look up again.
	/// </summary>
	private Transform scrollPanelParent
	{
		get
		{
			Transform result;
			if (!_scrollPanelParent)
			{
				Transform transform = scrollPanel.transform;
				result = (_scrollPanelParent = transform.parent);
			}
			else
			{
				result = _scrollPanelParent;
			}
			return result;
		}
	}

	private UIDraggablePanel dragPanel
	{
		get
		{
			UIDraggablePanel result;
			if (!_dragPanel)
			{
				result = (_dragPanel = scrollPanel.GetComponent<UIDraggablePanel>());
			}
			else
			{
				result = _dragPanel;
			}
			return result;
		}
	}

	/// <summary>
	/// pos is the handle position, below the origin, so for pos.y = -300 the height is 300 and
	/// every centre is at -150, half of it.
	/// </summary>
	public override void OnDrag(Vector2 delta, Vector3 localDelta, Vector3 pos)
	{
		float height = 0f - pos.y;
		float centerY = height * -0.5f;
		Vector3 vector = background.transform.localScale;
		vector.y = height;
		background.transform.localScale = vector;
		vector = scrollCollider.center;
		vector.y = centerY;
		scrollCollider.center = vector;
		vector = scrollCollider.size;
		vector.y = height;
		scrollCollider.size = vector;
		vector = scrollPanelParent.localPosition;
		vector.y = centerY;
		scrollPanelParent.localPosition = vector;
		Vector4 clipRange = scrollPanel.clipRange;
		clipRange.w = height;
		scrollPanel.clipRange = clipRange;
		// After resizing, the scrollbars are recomputed and the spring is stopped so the drag
		// position set below is not pulled back.
		TransformExtend.SetLocalScaleY(scrollBar.background.transform, height);
		dragPanel.UpdateScrollbars(false);
		scrollBar.ForceUpdate();
		dragPanel.DisableSpring();
		Bounds bounds = dragPanel.bounds;
		// These are the gaps between the clip window edges and the content bounds, bottom and top,
		// in the panel's local space.
		float halfHeight = clipRange.w * 0.5f;
		float bottomSpace = clipRange.y - halfHeight - bounds.min.y;
		float topSpace = bounds.max.y - halfHeight - clipRange.y;
		// Comparisons use squares, so only magnitudes are compared against the drag step and the
		// sign of each gap is ignored.
		float moveSqr = localDelta.y * localDelta.y;
		// When the gap on the side being dragged towards is smaller than the step, the content is
		// pinned to that end (drag amount 1 is bottom, 0 is top); otherwise the other end is
		// checked before shifting.
		if (delta.y > 0f)
		{
			if (bottomSpace * bottomSpace < moveSqr)
			{
				dragPanel.SetDragAmount(0f, 1f, false);
			}
			else if (topSpace * topSpace < moveSqr)
			{
				dragPanel.SetDragAmount(0f, 0f, false);
			}
			else
			{
				FixedPanelPos(localDelta);
			}
		}
		else if (delta.y < 0f)
		{
			if (topSpace * topSpace < moveSqr)
			{
				dragPanel.SetDragAmount(0f, 0f, false);
			}
			else if (bottomSpace * bottomSpace < moveSqr)
			{
				dragPanel.SetDragAmount(0f, 1f, false);
			}
			else
			{
				FixedPanelPos(localDelta);
			}
		}
	}

	/// <summary>
	/// The clip centre moves by half the step because the window grows or shrinks from one edge
	/// only. Setting the panel's position to minus the clip centre keeps the window centred on the
	/// panel's parent.
	/// </summary>
	private void FixedPanelPos(Vector3 localDelta)
	{
		Vector4 vector = scrollPanel.clipRange;
		vector.y += localDelta.y * 0.5f;
		scrollPanel.clipRange = vector;
		Vector3 localPosition = scrollPanel.transform.localPosition;
		localPosition.y = 0f - vector.y;
		scrollPanel.transform.localPosition = localPosition;
	}
}
