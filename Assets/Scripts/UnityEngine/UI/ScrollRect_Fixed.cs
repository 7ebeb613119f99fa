/*
 * A ScrollRect that ties each drag to the pointer that began it and, after a normalized-position
 * change, copies the content's local position into its anchored position. Each drag handler calls
 * a virtual Exec method that reports whether the event was accepted, so subclasses can act on the
 * result.
 */
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect_Fixed : ScrollRect
    {
        protected override void SetNormalizedPosition( float value, int axis )
        {
            base.SetNormalizedPosition( value, axis );
            this.content.anchoredPosition = this.content.localPosition;
        }

        protected virtual int? enablePointerId
        {
            get;
            set;
        }

        public override void OnBeginDrag( PointerEventData eventData )
        {
            OnBeginDragExec( eventData );
        }
        
        protected virtual bool OnBeginDragExec( PointerEventData eventData )
        {
            // Each begin claims the drag for its pointer, replacing any earlier owner.
            enablePointerId = eventData.pointerId;

            base.OnBeginDrag( eventData );
            return true;
        }

        public override void OnDrag( PointerEventData eventData )
        {
            OnDragExec( eventData );
        }
        
        protected virtual bool OnDragExec( PointerEventData eventData )
        {
            var id = enablePointerId;

            // Events from another pointer, or arriving when no drag has begun, are refused and
            // never reach ScrollRect.
            if( id != eventData.pointerId
                || !id.HasValue )
            {
                return false;
            }
            
            base.OnDrag( eventData );
            return true;
        }

        public override void OnEndDrag( PointerEventData eventData )
        {
            OnEndDragExec( eventData );
        }
        
        protected virtual bool OnEndDragExec( PointerEventData eventData )
        {
            var id = enablePointerId;

            if( id != eventData.pointerId
                || !id.HasValue )
            {
                return false;
            }

            base.OnEndDrag( eventData );
            // Clearing the owner makes later drag events fail until the next begin.
            enablePointerId = null;
            return true;
        }
    }
}
