/*
 * Attached to a UI Graphic so it can receive drag events, which it forwards to an optional
 * DragFunc callback. It can also test whether a screen point falls inside the rectangle of
 * imageRectTrans.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

namespace UGUI
{
	[RequireComponent(typeof(UnityEngine.UI.Graphic))]
	public class RenderBaseBehaviour : MonoBehaviour, IDragHandler
	{
		private const float DOUBLE_TAP_INTERVAL = 0.3f;

		[SerializeField]
		private RectTransform imageRectTrans = null;
		private Vector2 minPos;
		private Vector2 maxPos;

		/// <summary>
		/// The getter is private, so other code can only assign or replace the callback, not read
		/// it.
		/// </summary>
		public Action<PointerEventData> DragFunc
		{
			private get;
			set;
		}

		public RectTransform ImageRectTrans
		{
			get
			{
				return imageRectTrans;
			}
			set
			{
				imageRectTrans = value;
			}
		}

		public void OnDrag( PointerEventData eventData )
		{
			if( DragFunc != null )
			{
				DragFunc( eventData );
			}
		}

		/// <summary>
		/// Converts the screen point into imageRectTrans local space through the UI camera, then
		/// compares it to the rect bounds, counting the edges as inside. For a rect from (-50,-50)
		/// to (50,50), a local point of (50,10) returns true and (51,10) returns false.
		/// </summary>
		public bool IsInRange( Vector3 pos )
		{
			Vector2 localPos = Vector2.zero;
			RectTransformUtility.ScreenPointToLocalPointInRectangle( imageRectTrans, pos, UIManager.instance.uiCamera, out localPos );

			this.minPos = imageRectTrans.rect.min;
			this.maxPos = imageRectTrans.rect.max;

			if( this.minPos.x > localPos.x ) { return false; }
			if( this.maxPos.x < localPos.x ) { return false; }
			if( this.minPos.y > localPos.y ) { return false; }
			if( this.maxPos.y < localPos.y ) { return false; }
			return true;
		}

		public void RemoveCallBack()
		{
			DragFunc = null;
		}

		/// <summary>
		/// Unity calls Reset when the component is added or reset in the editor. An unset image
		/// rect then defaults to this object's own RectTransform.
		/// </summary>
		private void Reset()
		{
			if( imageRectTrans == null )
			{
				imageRectTrans = this.GetComponent<RectTransform>();
			}
		}
	}
}
