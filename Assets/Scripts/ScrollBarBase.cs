/*
 * Turns a scroll row's collider off while the row lies outside its draggable panel's clip area.
 * GetPanelRange must run first to cache the panel and its limits, and ColChange then tests the row
 * against them.
 */
using UnityEngine;

public class ScrollBarBase : MonoBehaviour
{
	public UILabel NameLabel
	{
		get
		{
			return this.m_NameLabel;
		}
		set
		{
			this.m_NameLabel = value;
		}
	}

	protected void GetPanelRange()
	{
		// The panel is taken from the row's grandparent.
		this.m_Panel = base.transform.parent.parent.GetComponent<UIDraggablePanel>();
		if (this.m_Panel != null)
		{
			Vector3 localPosition = this.m_Panel.transform.localPosition;
			Vector4 clipRange = this.m_Panel.panel.clipRange;
			float clipCenterY = localPosition.y + clipRange.y;
			// Clip centre 0 with height 400 gives a top of 200 and a bottom of -200.
			this.m_PanelLimit.x = clipCenterY + clipRange.w / 2f;
			this.m_PanelLimit.y = clipCenterY - clipRange.w / 2f;
		}
	}

	protected void ColChange()
	{
		// Both limits at zero mean no range was cached, so the collider keeps its state.
		if (this.m_PanelLimit.x == 0f && this.m_PanelLimit.y == 0f)
		{
			return;
		}
		Vector3 localPosition = base.transform.localPosition;
		float barY = localPosition.y + base.transform.parent.localPosition.y;
		// This sums the offsets of the parent and the panel to reach the space the limits use.
		float barPanelY = barY + this.m_Panel.transform.localPosition.y;
		if (this.m_PanelLimit.x <= barPanelY || this.m_PanelLimit.y >= barPanelY)
		{
			this.m_collider.enabled = false;
		}
		else
		{
			this.m_collider.enabled = true;
		}
	}

	[SerializeField]
	protected UILabel m_NameLabel;

	[SerializeField]
	protected BoxCollider m_collider;

	protected UIDraggablePanel m_Panel;

	protected Vector2 m_PanelLimit;

	protected readonly Color32 NON_SELECT_COLOR = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);

	protected readonly Color32 SELECT_COLOR = new Color32(84, byte.MaxValue, 0, 80);

	protected readonly string NON_SELECT_SPRITE = "HR_scroll_bar02";

	protected readonly string SELECT_SPRITE = "HR_scroll_bar01";
}
