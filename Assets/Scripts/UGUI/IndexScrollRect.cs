/*
 * Turns a scroll view into a paged one that tracks which child is showing and can snap to a chosen
 * child. During a drag, Update recomputes pageIndex from the scroll position every frame.
 * ScrollTo, ignored mid-drag, sets the page and stores a target that Update eases the content
 * toward until it lands exactly. Any new potential drag discards the pending target so the user
 * takes over.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace UGUI
{
	public class IndexScrollRect : NestedScrollRect
	{
		public enum Axis
		{
			Horizontal,
			Vertical,
		}

		public class IndexChangeEvenet : UnityEvent<int> { }

		[SerializeField]
		private Axis _axis;
		private Axis axis { get { return _axis; } }

		[SerializeField]
		private List<RectTransform> _children;
		public List<RectTransform> children
		{
			get { return _children; }
			set { _children = value; }
		}

		/// <summary>
		/// Null when no snap is pending; cleared once the target is reached or a drag may start.
		/// </summary>
		private Vector2? targetPosition { get; set; }

		public float smoothness = 10.0f;
		public float scrollWeight = 0.1f;
		public bool dragging { get; private set; }


		private IndexChangeEvenet _onIndexChanged = new IndexChangeEvenet();
		public virtual IndexChangeEvenet onIndexChanged { get { return _onIndexChanged; } }

		private int _pageIndex = 0;
		public int pageIndex
		{
			get { return _pageIndex; }
			private set
			{
				// Repeating the current value fires no event, so listeners see only real changes.
				if (value != _pageIndex)
				{
					_pageIndex = value;
					onIndexChanged.Invoke(value);
				}
			}
		}

		public void ScrollTo(int index)
		{
			if (!dragging)
			{
				StopMovement();
				pageIndex = index;
				// Must come after pageIndex is set, because GetSnapPosition reads it.
				targetPosition = GetSnapPosition();
			}
		}

		protected override void Awake()
		{
			base.Awake();
		}

		public override void OnInitializePotentialDrag(PointerEventData eventData)
		{
			base.OnInitializePotentialDrag(eventData);
			targetPosition = null;
		}
		public override void OnBeginDrag(PointerEventData eventData)
		{
			if (!OnBeginDragExec(eventData))
				return;
			dragging = true;
		}
		public override void OnEndDrag(PointerEventData eventData)
		{
			if (!OnEndDragExec(eventData))
				return;
			dragging = false;
		}

		private void Update()
		{
			if (dragging)
			{
				UpdateIndex();
			}
			else
			{
				if (targetPosition == null)
					return;
				if (content.anchoredPosition == targetPosition.Value)
					targetPosition = null;
				else if ((content.anchoredPosition - targetPosition.Value).sqrMagnitude < 1.0f)
				{
					StopMovement();
					SetContentAnchoredPosition(targetPosition.Value);
					targetPosition = null;
				}
				else
				{
					// Clears the scroll velocity each frame so inertia does not add to the easing.
					StopMovement();
					// With smoothness 10 at 60 fps the factor is about 0.167, so each frame covers
					// a sixth of the remaining gap.
					SetContentAnchoredPosition(Vector2.Lerp(content.anchoredPosition, targetPosition.Value, smoothness * Time.deltaTime));
				}
			}
		}
		private void UpdateIndex()
		{
			var viewRect = viewport.rect;
			var maxSize = new Vector2(content.sizeDelta.x - viewRect.width, content.sizeDelta.y - viewRect.height);

			// Example: normalized x 0.25 with 400 units of extra width gives 400 * 0.75 = 300.
			var contentPos = new Vector2(maxSize.x * (1.0f - normalizedPosition.x), maxSize.y * (1.0f - normalizedPosition.y));

			var pivotOffset = new Vector2(viewRect.width * 0.1f, viewRect.height * 0.1f);

			int index = int.MaxValue;

			int i;
			for (i = 0; i < children.Count; ++i)
			{
				var pivot = children[i].anchoredPosition + pivotOffset;
				int sign;

				int before = index;
				int after = i - 1;

				if (axis == Axis.Horizontal)
					sign = -pivot.x >= contentPos.x ? 1 : -1;
				else
					sign = -pivot.y < contentPos.y ? 1 : -1;

				// The first child failing the test ends the loop with index i - 1, clamped to 0.
				// If none fails, int.MaxValue clamps to the last child.
				index = sign > 0 ? before : after;
				index = Mathf.Clamp(index, 0, children.Count - 1);
				if (sign < 0)
					break;
			}

			pageIndex = Mathf.Clamp(index, 0, children.Count - 1);
		}
		private Vector2 GetSnapPosition()
		{
			var pivot = Vector2.zero;

			// An out-of-range pageIndex falls back to a zero pivot.
			if(pageIndex < children.Count)
			{
				pivot = children[pageIndex].anchoredPosition;
				var viewRect = viewport.rect;
				var contentRect = content.rect;
				var size = contentRect.size;
			}

			// Only the configured axis snaps; the other axis keeps its current position.
			var x = axis == Axis.Horizontal ? -pivot.x : content.anchoredPosition.x;
			var y = axis == Axis.Vertical ? -pivot.y : content.anchoredPosition.y;
			return new Vector2(x, y);
		}
	}
}
