/*
 * Resizes a friend list window while its adjust button is dragged, with pos.y as the window's
 * lower edge. The parent clip area stretches from 0 down to pos.y. Below scrollPanelOffset the
 * scroll list is shown, and its collider, clip area and scrollbar are sized to the remaining
 * height; otherwise the list is hidden.
 */
using UnityEngine;

public class FriendListWindowAdjustInfo : ScrollAreaAdjustButton.AdjustInfo
{
	[SerializeField] UISprite _background;
	UISprite background { get { return this._background; } }
	[SerializeField] BoxCollider _scrollCollider;
	BoxCollider scrollCollider { get { return this._scrollCollider; } }
	[SerializeField] UIPanel _parentPanel;
	UIPanel parentPanel { get { return this._parentPanel; } }
	[SerializeField] UIPanel _scrollPanel;
	UIPanel scrollPanel { get { return this._scrollPanel; } }
	[SerializeField] UIScrollBar _scrollBar;
	UIScrollBar scrollBar { get { return this._scrollBar; } }
	Transform _scrollPanelParent;
	Transform scrollPanelParent
	{
		get
		{
			// The scroll panel's parent, like the drag panel below, is looked up on first use and
			// cached.
			if ( !_scrollPanelParent )
			{
				Transform tempParent = null;
				_scrollPanelParent = tempParent = scrollPanel.transform.parent;
				return tempParent;
			}
			else
			{
				return _scrollPanelParent;
			}
		}
	}
	UIDraggablePanel _dragPanel;
	UIDraggablePanel dragPanel
	{
		get
		{
			if ( !_dragPanel )
			{
				UIDraggablePanel tempDragPanel = null;
				_dragPanel = tempDragPanel = scrollPanel.GetComponent<UIDraggablePanel>();
				return tempDragPanel;
			}
			else
			{
				return _dragPanel;
			}
		}
	}
	[SerializeField] float _scrollPanelOffset;
	float scrollPanelOffset { get { return this._scrollPanelOffset; } }
	public override void OnDrag( Vector2 delta, Vector3 localDelta, Vector3 pos )
	{
		var panelRange = parentPanel.clipRange;
		// A clip height of -pos.y centred at pos.y / 2 spans from y = 0 down to pos.y; pos.y =
		// -300 gives height 300 centred at -150.
		panelRange.w = -pos.y;
		panelRange.y = pos.y * 0.5f;
		parentPanel.clipRange = panelRange;

		if ( scrollPanelOffset > pos.y )
		{
			// footUp is the list height: offset -100 and pos.y -300 give 200, and the collider
			// centred at -100 then spans 0 to -200 locally.
			var footUp = scrollPanelOffset - pos.y;
			var footUpOffsetY = footUp * -0.5f;

			if ( !scrollPanelParent.gameObject.activeInHierarchy )
			{
				scrollPanelParent.gameObject.SetActive( true );
			}
			scrollCollider.center = new Vector3( scrollCollider.center.x, footUpOffsetY, scrollCollider.center.z );
			scrollCollider.size = new Vector3( scrollCollider.size.x, footUp, scrollCollider.size.z );

			Vector3 posTemp = scrollPanelParent.localPosition;
			posTemp.y = pos.y * 0.5f - scrollPanelOffset * 2.0f;
			scrollPanelParent.localPosition = posTemp;

			var scollPanelRange = scrollPanel.clipRange;
			scollPanelRange.w = footUp;
			scrollPanel.clipRange = scollPanelRange;
			TransformExtend.SetLocalScaleY( scrollBar.background.transform, footUp );
			// The scrollbars are refreshed after the clip and background sizes change, so they
			// match the new height.
			dragPanel.UpdateScrollbars( false );
			scrollBar.ForceUpdate();

			scollPanelRange = scrollPanel.clipRange;
			// The clip centre shifts by half the drag delta and the panel moves by the opposite
			// amount, so the clip stays at offset × 1.5 in the parent.
			scollPanelRange.y += localDelta.y * 0.5f;
			Vector3 scrollPos = scrollPanel.transform.localPosition;
			scrollPos.y = scrollPanelOffset * 1.5f - scollPanelRange.y;
			scrollPanel.transform.localPosition = scrollPos;
			scrollPanel.clipRange = scollPanelRange;
		}
		else
		{
			if ( scrollPanelParent.gameObject.activeInHierarchy )
			{
				scrollPanelParent.gameObject.SetActive( false );
			}
		}

		dragPanel.DisableSpring();
	}
}
