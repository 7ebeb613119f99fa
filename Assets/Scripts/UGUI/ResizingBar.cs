/*
 * A Selectable that turns a press, drag and release on a bar into callbacks. DragFunc receives the
 * offset from the press point in the UIManager canvas's local space, PointerUpFunc fires on
 * release, and TapFunc fires on a short press without a drag or on submit. OnPointerDown records
 * the start position and time once per press. OnDrag and PointerUpTask act only while isPressing
 * is set, and Init clears all press state afterwards. ForcedPointerUp runs the same release path,
 * so a press can be ended without a real pointer-up.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UGUI
{
    public class ResizingBar : Selectable,
                               IDragHandler,
                               IPointerDownHandler,
                               IPointerUpHandler,
                               ISubmitHandler
    {
        #region メンバ変数

        // 長押し処理用
        private const float tapJudgeSeconds = 0.15f;    // "Tap判定"秒数

        // イベント処理用
        private bool isPressing = false;
        private Vector2 pressStartPos;
        private float pressStartTime;
        private bool isDragging = false;

        #endregion

        #region プロパティ

        /// <summary>
        /// Reads UIManager.instance on every access, so the canvas and camera used for point
        /// conversion are whatever the manager holds at that moment.
        /// </summary>
        private UIManager uiManager => UIManager.instance;

        /// <summary>
        /// UIドラッグ時ファンクション
        /// </summary>
        public Action<Vector2> DragFunc { get; set; }

        /// <summary>
        /// UI離脱時ファンクション
        /// </summary>
        public Action PointerUpFunc { get; set; }

        /// <summary>
        /// UIタップ時ファンクション
        /// </summary>
        public Action TapFunc { get; set; }

        #endregion

        #region インターフェース用関数関連

        public override void OnPointerDown(PointerEventData eventData)
        {
            // A second pointer-down during an active press is ignored, so the start point and time
            // stay those of the first press.
            if (!this.isPressing)
            {
                this.isPressing = true;

                this.pressStartPos = Vector2.zero;
                // Uses the same canvas, camera and conversion as OnDrag, so the two local points
                // can be subtracted directly.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(
                    uiManager.canvas.RectTransform(),
                    eventData.position,
                    uiManager.uiCamera,
                    out this.pressStartPos);

                this.pressStartTime = Time.time;
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (this.isPressing)
            {
                Vector2 now = Vector2.zero;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(
                    uiManager.canvas.RectTransform(),
                    eventData.position,
                    uiManager.uiCamera,
                    out now);

                // isDragging is set only when a DragFunc exists. Without one, a press that moved
                // can still count as a tap on release.
                if (DragFunc != null)
                {
                    this.isDragging = true;
                    // The offset is measured from the press start, not from the previous drag
                    // event. For example, a press at (100, 50) and a pointer now at (100, 80)
                    // gives (0, 30).
                    DragFunc(now - this.pressStartPos);
                }
            }
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            this.PointerUpTask();
        }

        /// <summary>
        /// 強制離脱処理
        /// </summary>
        public void ForcedPointerUp()
        {
            this.PointerUpTask();
        }

        /// <summary>
        /// 離脱処理
        /// </summary>
        private void PointerUpTask()
        {
            if (this.isPressing)
            {
                if (PointerUpFunc != null)
                {
                    this.PointerUpFunc();

                    // TapFunc is reached only inside the PointerUpFunc check, so a release is
                    // never a tap unless PointerUpFunc is set. Example: a press at time 2.00
                    // released at 2.10 with no drag gives 0.10 <= 0.15, so TapFunc runs; a release
                    // at 2.20 gives 0.20 and skips it.
                    if (!isDragging &&
                        Time.time - this.pressStartTime <= ResizingBar.tapJudgeSeconds &&
                        TapFunc != null)
                    {
                        this.TapFunc();
                    }
                }

                // Clears the press state, so a later OnDrag or a repeated pointer-up does nothing
                // until the next OnPointerDown.
                this.Init();
            }
        }

        /// <summary>
        /// A submit calls TapFunc directly, with no PointerUpFunc call and no time check, then
        /// discards any press in progress.
        /// </summary>
        public void OnSubmit(BaseEventData eventData)
        {
            if (TapFunc != null)
            {
                this.TapFunc();
            }

            this.Init();
        }

        /// <summary>
        /// Returns every press field to its initial value. isPressing false is what makes OnDrag
        /// and PointerUpTask inactive.
        /// </summary>
        private void Init()
        {
            this.isPressing = false;
            this.pressStartPos = Vector2.zero;
            this.pressStartTime = 0;
            this.isDragging = false;
        }

        #endregion
    }
}
