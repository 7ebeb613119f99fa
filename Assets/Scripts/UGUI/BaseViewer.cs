/*
 * Base for preview panels that show a model through a preview camera and let the user zoom it and
 * turn it. Pinch zoom writes the viewport's FullSize, clamped, but only while both touches fall
 * inside the RenderBase region. Key and mouse zoom returns a step value for the caller to apply.
 * Rotation turns PreviewModelObj about its up axis, either from a pointer drag or at a fixed rate
 * from keys or pad triggers. Each feature is blocked unless its permit flag is set, and subclasses
 * fill in the empty drag, double-tap and reset hooks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UGUI
{
    public class BaseViewer:UiPanelControl
    {
        /// <summary> 操作対象のshowroomカメラのgameObject </summary>
        [SerializeField]
        Camera previewCamera;
        public Camera PreviewCamera { get => previewCamera; set => previewCamera = value; }

        /// <summary> シーン上のViewport.cs </summary>
        [SerializeField]
        UIViewport viewPort;

        /// <summary>
        /// Reads and writes the same FullSize that PinchZoom sets, so zoom changes show up here.
        /// </summary>
        public float ViewportSize { get => viewPort.FullSize; set => viewPort.FullSize = value; }


        /// <summary> shareFlameに対して、このshowroomが使う表示領域 </summary>
        [SerializeField]
        RenderBaseBehaviour renderBase;
        public RenderBaseBehaviour RenderBase { get => renderBase; set => renderBase = value; }

        /// <summary> camera zoom操作機能の出し分け </summary>
        [SerializeField]
        bool isPermitZoom = false;
        public bool IsPermitZoom { get => isPermitZoom; set => isPermitZoom = value; }
        /// <summary> zoom動作スピード</span> </summary>
        [SerializeField]
        float zoomSpeed = 0.005f;
        public float ZoomSpeed { get => zoomSpeed; set => zoomSpeed = value; }

        /// <summary> Model rotation操作機能の出し分け </summary>
        [SerializeField]
        bool isPermitRotation = false;
        public bool IsPermitRotation { get => isPermitRotation; set => isPermitRotation = value; }
        /// <summary> rotation動作スピード</span> </summary>
        [SerializeField]
        float rotSpeed = 1f;
        public float RotSpeed { get => rotSpeed; set => rotSpeed = value; }

        //操作対象のshowroom内のcharacterEntity
        GameObject previewModelObj = default;
        public GameObject PreviewModelObj { get => previewModelObj; set => previewModelObj = value; }

        /// <summary> previewCameraの描画先Rect </summary>
        public Rect CameraRect { get => PreviewCamera.rect; set => PreviewCamera.rect = value; }

        /// <summary> previewCameraのOrthographicSize </summary>
        public float CameraOrthographicSize { get => PreviewCamera.orthographicSize; set => PreviewCamera.orthographicSize = value; }

        /// <summary> previewCameraのFieldOfView </summary>
        public float CameraFieldOfView { get => PreviewCamera.fieldOfView; set => PreviewCamera.fieldOfView = value; }

        /// <summary> previewCameraの描画先RenderTexture </summary>
        public RenderTexture CameraTargetTexture { get => previewCamera.targetTexture; set => previewCamera.targetTexture = value; }


        /// <summary>
        /// 親Objectから切り離す
        /// </summary>
        public virtual void Independent()
        {
            // With worldPositionStays false, the camera's old local position, rotation and scale
            // become its world values, so it may move in world space.
            PreviewCamera.transform.SetParent(null, false);
        }

        /// <summary>
        /// OrthographicSize値を，自身のpreviewCameraに反映
        /// </summary>
        protected void PinchZoom(float speed, float upLimit, float outLimit)
        {
            if (!IsPermitZoom) return;

            if (IsPinch())
            {
                // Writes FullSize only while a valid pinch is in progress; without one, the size
                // is left alone.
                viewPort.FullSize = GetPinchZoomOrthoSize(speed, upLimit, outLimit);
            }
        }
        /// <summary>
        /// カメラzoom操作中ならtrue
        /// </summary>
        protected bool IsPinch()
        {
            /// display内のpinchのみ動作させる
            if (Input.touchCount < 2) return false;

            // Both touches must lie inside the RenderBase region, so a pinch with one finger
            // outside it is ignored.
            if (!RenderBase.IsInRange(Input.GetTouch(0).position)) return false;

            if (!RenderBase.IsInRange(Input.GetTouch(1).position)) return false;

            return true;
        }
        /// <summary>
        /// 対象カメラのOrthographicSizeをdiffから計算
        /// </summary>
        private float GetPinchZoomOrthoSize(float speed, float upLimit, float outLimit)
        {
            float diff = GetPinchDistanceDiff();
            // Example: FullSize 5, fingers spread 20 px, so diff is -20; with speed 0.005 the
            // result is 5 - 0.1 = 4.9. Clamp uses upLimit as the minimum and outLimit as the
            // maximum.
            return Mathf.Clamp(viewPort.FullSize + diff * speed, upLimit, outLimit);
        }
        /// <summary>
        /// pinch差分
        /// </summary>
        protected float GetPinchDistanceDiff()
        {
            float diff = 0f;

            // With fewer than two touches this returns 0, so the caller's size does not change.
            if (Input.touchCount < 2) return diff;

            //前回のタッチの位置を保存
            var touchPre1 = Input.GetTouch(0);
            var touchPre2 = Input.GetTouch(1);

            //前回のタッチからの移動量を加算
            var magnitudePre
                = (touchPre1.position - touchPre1.deltaPosition)
                - (touchPre2.position - touchPre2.deltaPosition);
            var distancePre = magnitudePre.magnitude;

            var distance = (touchPre1.position - touchPre2.position).magnitude;
            // Positive when the fingers move closer together, which makes FullSize larger;
            // negative when they spread apart.
            diff = distancePre - distance;

            return diff;
        }

        /// <summary>
        /// defaultはunity keyboard input zoom
        /// </summary>
        protected float GetZoomValueKeyMouse()
        {
            if (!IsPermitZoom) return 0;

            if (!PreviewModelObj) return 0;

            if (!PreviewCamera) return 0;

            // Touch-capable devices get 0 here, which leaves zooming to the pinch path.
            if (Input.touchSupported) return 0;

            if (Input.GetKey(KeyCode.I)) return -0.05f;
            if (Input.GetKey(KeyCode.O)) return 0.05f;

            if (!RenderBase.IsInRange(Input.mousePosition)) return 0;

            // The scroll wheel only counts while the mouse is over the region.
            return Input.GetAxis("Mouse ScrollWheel");
        }


        #region Rotation操作系

        /// <summary>
        /// pointerが対象のshowroom内あるなら，model回転を処理する
        /// </summary>
        /// <param name="delta">pointerのreset前の移動量</param>
        protected void RotateModel(float delta)
        {
            if (!IsPermitRotation) return;

            if (PreviewModelObj)
            {
                // Example: delta 100 px, RotSpeed 1, Screen.width 1000 gives 36°. At speed 1, a
                // drag across the whole screen width makes one full turn.
                float angle = 360f * (delta * RotSpeed / Screen.width);
                PreviewModelObj.transform.Rotate(Vector3.up, -angle);
            }
        }
        /// <summary>
        /// pointerが対象のshowroom内あるならcharacter表示positionも反映する
        /// </summary>
        /// <param name="delta">pointerのreset前の移動量</param>
        protected float CalcYPosition(float delta, float basePosY, float baseDirIndex, float speed, float upLimit, float dowmLimit)
        {
            // Only the y part remains, so this equals basePosY + baseDirIndex * delta /
            // Screen.height * speed. Example: 0 + 1 * 540 / 1080 * 2 = 1.0.
            float nextPosY = basePosY + baseDirIndex * ((Vector3.up * delta / Screen.height) * speed).y;

            // The upper bound is tested first, so if the limits cross, upLimit is returned.
            if (upLimit < nextPosY) return upLimit;
            if (dowmLimit > nextPosY) return dowmLimit;

            return nextPosY;
        }
        /// <summary>
        /// controller
        /// </summary>
        protected void RotateModelKeyMouse()
        {
            if (!IsPermitRotation) return;

            if (!PreviewModelObj) return;

            // j holds the turn direction: 1, -1, or 0 for none.
            int j = 0;
            if (Input.GetKey(KeyCode.L))
            {
                j = 1;
            }
            else if (Input.GetKey(KeyCode.K))
            {
                j = -1;
            }

            // The pad triggers are checked after the keys, so a held trigger overrides the key
            // direction.
            if (PadController.inst.isDown(ControllerAnalogSticks.R2))
            {
                j = 1;
            }
            else if (PadController.inst.isDown(ControllerAnalogSticks.L2))
            {
                j = -1;
            }

            if (j != 0)
            {
                // Turns 180° per second scaled by Time.deltaTime, so the speed does not depend on
                // frame rate.
                PreviewModelObj.transform.Rotate(Vector3.up, -j * 180 * Time.deltaTime);
            }
        }
        #endregion


        #region drag&zoom&rotation呼出し関数

        /// <summary>
        /// Empty hooks that subclasses override to link pointer and button events to the helpers
        /// above.
        /// </summary>
        public virtual void DragFunc(PointerEventData data)
        {
        }
        public virtual void DoubleTapFunc()
        {
        }
        public virtual void ResetButtonFunc()
        {
        }
        #endregion
    }
}
