// Stands in for the Unity engine's RectTransform: a Transform with anchors, pivot and size; its rect is worked
// out from the parent's rect as the engine lays it out.
using System;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchoredPosition;
		Vector2 m_SizeDelta = new Vector2(100f, 100f);
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

		public Vector2 anchoredPosition
		{
			get { return m_AnchoredPosition; }
			set
			{
				m_AnchoredPosition = value;
				// Unity offsets localPosition by where the anchors sit in the parent rect; this
				// stub copies anchoredPosition straight in, which matches only when that anchor
				// point is the parent's pivot.
				localPosition = new Vector3(value.x, value.y, localPosition.z);
			}
		}

		Vector2 ParentSize
		{
			get { return parentTransform is RectTransform p ? p.rect.size : new Vector2(Screen.width, Screen.height); }
		}

		public Rect rect
		{
			get
			{
				Vector2 size = Vector2.Scale(ParentSize, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		public Vector2 offsetMin
		{
			get { return m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
			set
			{
				Vector2 d = value - offsetMin;
				m_SizeDelta -= d;
				anchoredPosition = m_AnchoredPosition + Vector2.Scale(d, Vector2.one - m_Pivot);
			}
		}

		public Vector2 offsetMax
		{
			get { return m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
			set
			{
				Vector2 d = value - offsetMax;
				m_SizeDelta += d;
				anchoredPosition = m_AnchoredPosition + Vector2.Scale(d, m_Pivot);
			}
		}
	}
}
