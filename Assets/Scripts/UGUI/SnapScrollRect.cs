/*
 * Turns a scroll view into a paged one that snaps the content to whole viewport-sized pages on
 * each axis. While the user drags, nothing snaps. When the drag ends, UpdateIndex moves the page
 * index by at most one per axis, GetSnapPosition turns the indices into a content position, and
 * Update eases the content there frame by frame. ScrollTo and ScrollToImmediate set the indices
 * from code, either animated or at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UGUI
{
    public class SnapScrollRect : NestedScrollRect
    {
        [SerializeField]
        private int _hIndex = 0;

        /// <summary>
        /// Only this class sets the index, through ScrollTo, ScrollToImmediate and UpdateIndex;
        /// listeners get the previous and new values, and only when the value actually changes.
        /// </summary>
        public int hIndex
        {
            get{ return _hIndex; }
            private set
            {
                var prev = _hIndex;
                _hIndex = value;

                if( prev != _hIndex )
                {
                    onPageChangedH.Invoke( prev, _hIndex );
                }
            }
        }

        [SerializeField]
        private int _vIndex = 0;

        public int vIndex
        {
            get{ return _vIndex; }
            private set
            {
                var prev = _vIndex;
                _vIndex = value;

                if( prev != _vIndex )
                {
                    onPageChangedV.Invoke( prev, _vIndex );
                }
            }
        }

        [SerializeField]
        private int _hPageNum = 3;

        public int hPageNum
        {
            get{ return _hPageNum; }
            set{ _hPageNum = value; }
        }

        [SerializeField]
        private int _vPageNum = 0;

        /// <summary>
        /// With the default of 0, vertical snapping is off: UpdateIndex leaves vIndex alone and
        /// GetSnapPosition keeps the current y.
        /// </summary>
        public int vPageNum
        {
            get{ return _vPageNum; }
            set{ _vPageNum = value; }
        }

        private Vector2? targetPosition;

        public float smoothness = 10f;
        
        /// <summary>
        /// Fraction of a page the content must be dragged past its current page for the index to
        /// move when the drag ends; 0.1 of a 400-wide page is 40 units.
        /// </summary>
        public float scrollWeight = 0.1f;

        private float hPerPage
        {
            get{ return viewRect.rect.width; }
        }
        
        private float vPerPage
        {
            get{ return viewRect.rect.height; }
        }

        public bool dragging
        {
            get;
            private set;
        }

        public bool animationing
        {
            get{ return targetPosition != null || dragging == true; }
        }

        private SnapScrollRect.PageChangeEvenet _onPageChangedH = new PageChangeEvenet();

        public virtual SnapScrollRect.PageChangeEvenet onPageChangedH
        {
            get{ return _onPageChangedH; }
        }

        private SnapScrollRect.PageChangeEvenet _onPageChangedV = new PageChangeEvenet();
        
        public virtual SnapScrollRect.PageChangeEvenet onPageChangedV
        {
            get{ return _onPageChangedV; }
        }

        /// <summary>
        /// Ignored while dragging unless force is set, and force only clears the dragging flag.
        /// Indices are stored as given, without clamping to the page count.
        /// </summary>
        public void ScrollTo( int x, int y, bool force = false )
        {
            if( force )
            {
                dragging = false;
            }

            if( dragging == false )
            {
                // Stops the ScrollRect's inertia so it does not carry the content away while
                // Update eases it to the target.
                StopMovement();

                hIndex = x;
                vIndex = y;
                
                targetPosition = GetSnapPosition();
            }
        }

        public void ScrollToImmediate( int x, int y )
        {
            this.hIndex = x;
            this.vIndex = y;

            StopMovement();
            
            this.content.anchoredPosition = GetSnapPosition();
            this.targetPosition = null;
        }

        public override void OnBeginDrag( PointerEventData eventData )
        {
            // A false result from the inherited check means this drag is not handled here, so the
            // snap state is left as it was.
            if( OnBeginDragExec( eventData ) == false )
            {
                return;
            }

            targetPosition = null;
            dragging = true;
        }

        public override void OnEndDrag( PointerEventData eventData )
        {
            if( OnEndDragExec( eventData ) == false )
            {
                return;
            }

            // Guards against an end with no matching begin, such as after ScrollTo with force has
            // cleared the flag mid-drag.
            if( dragging == false )
            {
                return;
            }

            UpdateIndex();
            StopMovement();
            targetPosition = GetSnapPosition();
            dragging = false;
        }

        private void Update()
        {
            if( dragging == false )
            {
                if( targetPosition.HasValue )
                {
                    if( this.content.anchoredPosition != targetPosition.Value )
                    {
                        // Lerp by smoothness * deltaTime: with 10 and a 0.016 s frame, the content
                        // covers 16% of the remaining distance, so it slows as it nears the
                        // target.
                        SetContentAnchoredPosition( Vector2.Lerp(
                            this.content.anchoredPosition,
                            targetPosition.Value,
                            this.smoothness * Time.deltaTime
                        ) );
                    }

                    // Within 10 units (squared distance under 100), the content is placed exactly
                    // on the target and the snap ends, since the easing alone would only approach
                    // it.
                    if( this.content.anchoredPosition == targetPosition.Value
                        || ( this.content.anchoredPosition - targetPosition.Value ).sqrMagnitude < 100 )
                    {
                        this.content.anchoredPosition = targetPosition.Value;
                        targetPosition = null;
                        StopMovement();
                    }
                }
            }
        }

        /// <summary>
        /// Moves at most one page per axis per drag. With a 400-wide view, hIndex 1 and content x
        /// at -520, preIndexH is 1.3 and the delta of 0.3 is at least 0.1, so hIndex becomes 2 when
        /// hPageNum is 3 or more. At x -430 the delta is 0.075 and the index stays 1. Results are
        /// clamped to 0..pageNum-1.
        /// </summary>
        private void UpdateIndex()
        {
            float preIndexH = -1;
            float preIndexV = -1;

            preIndexH = this.content.anchoredPosition.x / -hPerPage;

            var deltaIndexH = preIndexH - hIndex;

            if( horizontal == true
                && hPageNum > 0 )
            {
                if( deltaIndexH >= scrollWeight )
                {
                    hIndex = Mathf.Min( hIndex + 1, hPageNum - 1 );
                }
                else
                if( deltaIndexH <= -scrollWeight )
                {
                    hIndex = Mathf.Max( hIndex - 1, 0 );
                }
            }

            preIndexV = this.content.anchoredPosition.y / -vPerPage;

            var deltaIndexV = preIndexV - vIndex;
            
            if( vertical == true
                && vPageNum > 0 )
            {
                if( deltaIndexV >= scrollWeight )
                {
                    vIndex = Mathf.Min( vIndex + 1, vPageNum - 1 );
                }
                else
                if( deltaIndexV <= -scrollWeight )
                {
                    vIndex = Mathf.Max( vIndex - 1, 0 );
                }
            }
        }

        /// <summary>
        /// On a snapped axis the position is the index times the negative page size, so hIndex 2
        /// with width 400 gives x -800; an axis that is disabled or has no pages keeps its current
        /// coordinate.
        /// </summary>
        private Vector2 GetSnapPosition()
        {
            float x;

            if( horizontal == true
                && hPageNum > 0 )
            {
                x = hIndex * -hPerPage;
            }
            else
            {
                x = this.content.anchoredPosition.x;
            }

            float y;

            if( vertical == true
                && vPageNum > 0 )
            {
                y = vIndex * -vPerPage;
            }
            else
            {
                y = this.content.anchoredPosition.y;
            }

            return new Vector2( x, y );
        }

        public class PageChangeEvenet : UnityEvent<int, int> {}
    }
}
