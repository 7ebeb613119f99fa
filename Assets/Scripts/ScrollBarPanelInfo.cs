/*
 * Keeps a fake-grid list, its scroll bar and a draggable clipping panel in step. Awake can size
 * the clip range from the background sprite's scale, stores the resulting range as the home
 * position and links the grid to the scroll bar. ScrollReset and RepositionBottom return grid,
 * clip range and panel offset to that home state at the top or the bottom. Update polls the scroll
 * bar each frame, repositions the grid and reports a new top index through BarScrollFunc.
 */
using System;
using UnityEngine;

public class ScrollBarPanelInfo : MonoBehaviour
{
	public UISprite BackSprite
	{
		get
		{
			return this.m_BackSprite;
		}
	}

	public UIFakeGrid BarRoot
	{
		get
		{
			return this.m_BarRoot;
		}
	}

	public bool isHorizontal
	{
		get
		{
			// True only for a horizontal grid arrangement; any other arrangement counts as not
			// horizontal.
			return this.m_BarRoot.arrangement == UIGrid.Arrangement.Horizontal;
		}
	}

	public UIDraggablePanel DragPanel
	{
		get
		{
			return this.m_DraggablePanel;
		}
	}

	public UIScrollBar ScrollBar
	{
		get
		{
			return this.m_ScrollBar;
		}
	}

	public bool isUseBGSpriteScaleAsPanelRange
	{
		get
		{
			return this.m_isUseBGSpriteScaleAsPanelRange;
		}
	}

	public Action<int> BarScrollFunc
	{
		set
		{
			this.m_BarScrollFunc = value;
		}
	}

	private void Awake()
	{
		this.m_ClippingPanel = this.m_DraggablePanel.GetComponent<UIPanel>();
		// When set, the clip range is centred on the panel origin and is as wide and tall as the
		// background sprite's local scale, so a 300 by 400 sprite gives (0, 0, 300, 400).
		if (this.m_isUseBGSpriteScaleAsPanelRange)
		{
			UIPanel clippingPanel = this.m_ClippingPanel;
			float x = 0f;
			float y = 0f;
			Vector3 localScale = this.m_BackSprite.transform.localScale;
			float x2 = localScale.x;
			Vector3 localScale2 = this.m_BackSprite.transform.localScale;
			clippingPanel.clipRange = new Vector4(x, y, x2, localScale2.y);
		}
		// Captured after any resize; both reset methods restore the clip range to this value, and
		// its x and y also place the grid.
		this.m_PanelCenterPos = this.m_ClippingPanel.clipRange;
		this.m_BarRoot.SetScrollBar(this.m_ScrollBar);
	}

	public void ScrollReset()
	{
		Vector3 localPosition = default(Vector3);
		// Puts the first cell's centre half a cell below the background's top edge: a 400-high
		// background, 80-high cells and centre y 0 give 200 - 40 = 160.
		float barRootY = -(this.m_BarRoot.cellHeight / 2f) + this.m_BackSprite.transform.localScale.y / 2f + this.m_PanelCenterPos.y;
		this.m_BarRoot.transform.localPosition = new Vector3(this.m_PanelCenterPos.x, barRootY, this.m_BarRoot.transform.localPosition.z);
		this.m_ScrollBar.scrollValue = 0f;
		this.m_BarRoot.Reposition();
		this.m_ClippingPanel.clipRange = this.m_PanelCenterPos;
		localPosition = this.m_ClippingPanel.transform.localPosition;
		localPosition.y = 0f;
		this.m_ClippingPanel.transform.localPosition = localPosition;
		this.m_DraggablePanel.DisableSpring();
	}

	public void RepositionBottom()
	{
		Vector3 localPosition = default(Vector3);
		float barRootY = -(this.m_BarRoot.cellHeight / 2f) + this.m_BackSprite.transform.localScale.y / 2f + this.m_PanelCenterPos.y;
		this.m_BarRoot.transform.localPosition = new Vector3(this.m_PanelCenterPos.x, barRootY, this.m_BarRoot.transform.localPosition.z);
		// Same reset steps as ScrollReset, except that the scroll bar is set to its far end
		// instead of its start.
		this.m_ScrollBar.scrollValue = 1f;
		this.m_BarRoot.Reposition();
		this.m_ClippingPanel.clipRange = this.m_PanelCenterPos;
		localPosition = this.m_ClippingPanel.transform.localPosition;
		localPosition.y = 0f;
		this.m_ClippingPanel.transform.localPosition = localPosition;
		this.m_DraggablePanel.DisableSpring();
		this.m_ScrollBar.scrollValue = 1f;
	}

	public void RepositionHoldScroll()
	{
		this.m_BarRoot.Reposition();
		// Unlike the reset methods, this leaves the clip range and the scroll value as they are
		// and only asks the panel to restrict itself to its bounds.
		this.m_DraggablePanel.RestrictWithinBounds(false);
	}

	private void Update()
	{
		// The previous value starts at 0, so a bar still at 0 fires nothing, and the callback runs
		// only when a scroll also changes the top visible index.
		if (this.m_PrevScrollValue != this.m_ScrollBar.scrollValue)
		{
			this.m_PrevScrollValue = this.m_ScrollBar.scrollValue;
			this.m_BarRoot.Reposition();
			if (this.m_BarRoot.topIndex != this.m_CurrnetTopIndex)
			{
				this.m_CurrnetTopIndex = this.m_BarRoot.topIndex;
				if (this.m_BarScrollFunc != null)
				{
					this.m_BarScrollFunc(this.m_CurrnetTopIndex);
				}
			}
		}
	}

	[SerializeField]
	private UISprite m_BackSprite;

	[SerializeField]
	private UIFakeGrid m_BarRoot;

	[SerializeField]
	private UIDraggablePanel m_DraggablePanel;

	[SerializeField]
	private UIScrollBar m_ScrollBar;

	private UIPanel m_ClippingPanel;

	private Vector4 m_PanelCenterPos;

	[SerializeField]
	private bool m_isUseBGSpriteScaleAsPanelRange;

	private float m_PrevScrollValue;

	private int m_CurrnetTopIndex;

	private Action<int> m_BarScrollFunc;
}
