// Stands in for the Unity engine's uGUI controls (UnityEngine.UI: Selectable, Button, Scrollbar, ScrollRect,
// LayoutGroup, GridLayoutGroup). Pointer events come from callers of the handler methods; the controls react as the
// engine's do (a click on an interactable button fires onClick, a drag moves a scroll view's content).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
	{
		[SerializeField] bool m_Interactable = true;
		[SerializeField] Graphic m_TargetGraphic;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
		public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }

		public virtual bool IsInteractable()
		{
			foreach (CanvasGroup g in GetComponentsInParent<CanvasGroup>())
			{
				if (!g.interactable)
				{
					return false;
				}
			}
			return m_Interactable;
		}

		protected enum SelectionState
		{
			Normal,
			Highlighted,
			Pressed,
			Selected,
			Disabled
		}

		protected SelectionState currentSelectionState { get; private set; }

		protected virtual void DoStateTransition(SelectionState state, bool instant)
		{
			currentSelectionState = state;
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			DoStateTransition(SelectionState.Pressed, false);
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			DoStateTransition(SelectionState.Normal, false);
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
		}
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable())
			{
				m_OnClick.Invoke();
			}
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			if (IsActive() && IsInteractable())
			{
				m_OnClick.Invoke();
			}
		}
	}

	public class Scrollbar : Selectable, IBeginDragHandler, IDragHandler
	{
		[SerializeField] float m_Value;
		[SerializeField] float m_Size = 0.2f;

		public int numberOfSteps { get; set; }
		public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }

		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp01(value);
				if (numberOfSteps > 1)
				{
					v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
				}
				m_Value = v;
			}
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
		}
	}

	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
	{
		[SerializeField] RectTransform m_Content;
		[SerializeField] RectTransform m_Viewport;
		[SerializeField] bool m_Horizontal = true;
		[SerializeField] bool m_Vertical = true;
		Vector2 pointerStart;
		Vector2 contentStart;
		bool dragging;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public Vector2 velocity { get; set; }
		public Scrollbar verticalScrollbar { get; set; }

		RectTransform ViewRect => m_Viewport != null ? m_Viewport : gameObject.MakeRectTransform();

		/// <summary>The rect the content scrolls in (the viewport, else the scroll rect's own).</summary>
		protected RectTransform viewRect => ViewRect;

		/// <summary>Moves the content, along the axes the scroll rect scrolls on only.</summary>
		protected virtual void SetContentAnchoredPosition(Vector2 position)
		{
			if (m_Content == null)
			{
				return;
			}
			if (!m_Horizontal)
			{
				position.x = m_Content.anchoredPosition.x;
			}
			if (!m_Vertical)
			{
				position.y = m_Content.anchoredPosition.y;
			}
			MoveContent(position);
		}

		// How far the content reaches past the view along an axis.
		float Hidden(int axis)
		{
			return m_Content == null ? 0f : Mathf.Max(0f, m_Content.rect.size[axis] - ViewRect.rect.size[axis]);
		}

		float GetNormalized(int axis)
		{
			float hidden = Hidden(axis);
			if (hidden <= 0f)
			{
				return axis == 0 ? 0f : 1f;
			}
			float p = m_Content.anchoredPosition[axis];
			return axis == 0 ? -p / hidden : 1f - p / hidden;
		}

		public Vector2 normalizedPosition
		{
			get { return new Vector2(GetNormalized(0), GetNormalized(1)); }
			set
			{
				SetNormalizedPosition(value.x, 0);
				SetNormalizedPosition(value.y, 1);
			}
		}

		public float verticalNormalizedPosition
		{
			get { return GetNormalized(1); }
			set { SetNormalizedPosition(value, 1); }
		}

		protected virtual void SetNormalizedPosition(float value, int axis)
		{
			if (m_Content == null)
			{
				return;
			}
			float hidden = Hidden(axis);
			Vector2 p = m_Content.anchoredPosition;
			p[axis] = axis == 0 ? -value * hidden : (1f - value) * hidden;
			MoveContent(p);
		}

		void MoveContent(Vector2 p)
		{
			m_Content.anchoredPosition = p;
		}

		public void StopMovement()
		{
			velocity = Vector2.zero;
		}

		public virtual void OnInitializePotentialDrag(PointerEventData eventData)
		{
			velocity = Vector2.zero;
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (m_Content == null || !IsActive())
			{
				return;
			}
			pointerStart = eventData.position;
			contentStart = m_Content.anchoredPosition;
			dragging = true;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!dragging || m_Content == null || !IsActive())
			{
				return;
			}
			Vector2 p = contentStart + (eventData.position - pointerStart);
			if (!m_Horizontal)
			{
				p.x = m_Content.anchoredPosition.x;
			}
			if (!m_Vertical)
			{
				p.y = m_Content.anchoredPosition.y;
			}
			MoveContent(p);
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			dragging = false;
		}

		public virtual void OnScroll(PointerEventData data)
		{
			if (m_Content == null || !IsActive())
			{
				return;
			}
			Vector2 p = m_Content.anchoredPosition;
			Vector2 d = data.scrollDelta;
			if (m_Vertical)
			{
				p.y -= d.y;
			}
			else if (m_Horizontal)
			{
				p.x -= d.y;
			}
			MoveContent(p);
		}
	}

	/// <summary>Base of the layout groups: the padding kept around the laid-out children.</summary>
	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField] RectOffset m_Padding = new RectOffset();

		public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 spacing { get; set; }
	}
}
