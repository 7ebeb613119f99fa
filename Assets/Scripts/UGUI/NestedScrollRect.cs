/*
 * A scroll view that, when marked nested, can hand a drag to an enclosing handler instead of
 * scrolling itself. At begin-drag it compares the first movement's horizontal and vertical size
 * against the axes it scrolls on. The routeToParent flag set there steers each later drag and
 * end-drag either to the parent or to the base class.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UGUI;

namespace UGUI
{
    public class NestedScrollRect : ScrollRect_Fixed
    {
        [SerializeField] private bool _isNested;
        private bool isNested => _isNested;

        private bool routeToParent { get; set; } = false;


        public override void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (isNested)
            {
                // The parent is primed on every nested press, so it is ready if begin-drag later
                // routes the gesture to it.
                this.transform.DoParentEventSystemHandler((IInitializePotentialDragHandler parent) =>
                {
                    parent.OnInitializePotentialDrag(eventData);
                });
            }

            base.OnInitializePotentialDrag(eventData);
        }

        protected override bool OnDragExec(PointerEventData eventData)
        {
            if (routeToParent)
            {
                this.transform.DoParentEventSystemHandler((IDragHandler parent) => { parent.OnDrag(eventData); });
                return false;
            }
            else
            {
                return base.OnDragExec(eventData);
            }
        }

        protected override bool OnBeginDragExec(PointerEventData eventData)
        {
            // Cleared first so that an unnested or unrouted drag never inherits the previous
            // gesture's route.
            routeToParent = false;
            if (isNested)
            {
                var absHorizonal = Mathf.Abs(eventData.delta.x);
                var absVertical = Mathf.Abs(eventData.delta.y);
                // Example: for a vertical-only list with delta (5, 2), 5 > 2, so the drag goes to
                // the parent. With (2, 5) it stays here. Equal sizes never route.
                if ((!horizontal && absHorizonal > absVertical) || (!vertical && absHorizonal < absVertical))
                {
                    routeToParent = true;
                }
            }
            // The route chosen at begin-drag holds for the whole gesture, until the next
            // begin-drag. Parents receive begin-drag only when the drag is routed to them, so
            // they also get the matching drag and end-drag calls.
            if (routeToParent)
            {
                this.transform.DoParentEventSystemHandler((IBeginDragHandler parent) => { parent.OnBeginDrag(eventData); });
                return false;
            }

            return base.OnBeginDragExec(eventData);
        }

        protected override bool OnEndDragExec(PointerEventData eventData)
        {
            if (routeToParent)
            {
                this.transform.DoParentEventSystemHandler((IEndDragHandler parent) => { parent.OnEndDrag(eventData); });
                return false;
            }
            else
            {
                return base.OnEndDragExec(eventData);
            }
        }
    }
}
