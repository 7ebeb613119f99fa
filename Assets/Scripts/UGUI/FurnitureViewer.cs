/*
 * Shows one furniture model in its own preview camera and lets the user rotate it, slide it up and
 * down, and dolly the camera toward or away from it. Create instantiates the viewer from a
 * Resources prefab. PreviewStart clears any old model and hands the viewer to an IPreviewStarter.
 * The starter's callback supplies the new model, and that model's transform at that moment becomes
 * the reset baseline. SetPreviewCameraInfo records the camera baseline and the dolly limits that
 * Dolly and the reset button work from, so it has to run before either is used. Input arrives
 * every LateUpdate from keys and mouse, and through DragFunc from pointer drags, pinches included.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UGUI
{
    /// <summary>
    /// Furniture viewer.
    /// </summary>
    /// <remarks>
    /// 家具見本viewer
    /// </remarks>
    public class FurnitureViewer : BaseViewer
    {
        /// <remarks>
        /// Zoom状態
        /// </remarks>
        private float dollyStatus; // 0 = no zoom

        /// <summary>
        /// The dolly in limit.
        /// </summary>
        private float dollyInLimit;

        /// <summary>
        /// The dolly out limit.
        /// </summary>
        private float dollyOutLimit;

        /// <summary>
        /// リセットボタン用
        /// カメラ初期位置
        /// </summary>
        private CameraInfo cameraInitialInfo;

        /// <remarks>
        /// リセットボタン用
        /// モデル初期位置
        /// </remarks>
        private ModelInfo modelInitialInfo;

        /// <summary>
        /// Path under a Resources folder that Create loads the viewer prefab from; Create returns
        /// null when nothing loads from it.
        /// </summary>
        private static readonly string kResourcePath = "prefabs/Preview/FurnitureViewer";

        /// <summary>
        /// プレビューの有効状態
        /// </summary>
        private bool isEnabledPreview = true;

        /// <summary>
        /// The limit Y axis.
        /// </summary>
        private float limitYAxis = 5f;

        /// <summary>
        /// このViewerを表示するかどうか
        /// </summary>
        /// <remarks>
        /// 有効にするとプレビューカメラとモデルがアクティブになる
        /// </remarks>
        public bool IsEnabledPreview
        {
            // Turns the preview camera and the model on or off together; the model check lets this
            // run before a PreviewStart callback has supplied one, as happens when OnEnable fires
            // first.
            set
            {
                isEnabledPreview = value;

                PreviewCamera.enabled = isEnabledPreview;

                if (PreviewModelObj)
                {
                    PreviewModelObj.SetActive(isEnabledPreview);
                }
            }
        }

        /// <remarks>
        /// 到達できるズームインの限界座標を計算して取得
        /// </remarks>
        public Vector3 MaxDollyInPosition
        {
            get
            {
                // An offset along the camera's current forward from the recorded start position:
                // start (0,1,-5), forward (0,0,1) and a limit of 3 give (0,1,-2). Dolly only moves
                // the camera and never rotates it, so forward stays the direction the limits were
                // set against.
                return cameraInitialInfo.position + (PreviewCamera.transform.forward * dollyInLimit);
            }
        }

        /// <summary>
        /// 到達できるズームアウトの限界座標を計算して取得
        /// </summary>
        public Vector3 MaxDollyOutPosition
        {
            get
            {
                // Same construction with the out limit, which Dolly treats as the lower bound of
                // dollyStatus; in the example above an out limit of -2 gives (0,1,-7).
                return cameraInitialInfo.position + (PreviewCamera.transform.forward * dollyOutLimit);
            }
        }

        public float LimitYAxis
        {
            // Half-height of the band MoveModelPosY keeps the model in around its starting y; it
            // is read on every move, so a change applies from the next drag.
            set { limitYAxis = value; }
        }

        /// <summary>
        /// 見本可能Viewerを生成し取得
        /// </summary>
        /// <remarks>
        /// prefabから生成して返す
        /// </remarks>
        public static FurnitureViewer Create()
        {
            FurnitureViewer viewer = null;

            //変数にprefab受け取って
            Object cg_prefab = Resources.Load(kResourcePath);
            //生成されたオブジェクトがあった場合はそれを返し
            if (cg_prefab)
            {
                // The FurnitureViewer on the instantiated copy is returned; the prefab asset
                // itself is left untouched.
                viewer = (Instantiate(cg_prefab) as GameObject).GetComponent<FurnitureViewer>();
                return viewer;
            }

            return null;
        }


        /// <summary>
        /// カメラ情報セットアップ
        /// </summary>
        /// <remarks>
        /// 受け取った情報をviewerに定義して返す
        /// </remarks>
        public void SetPreviewCameraInfo(Vector3 position, Vector3 eulerAngle, bool isOrthographic, float fieldOfView, float dollyInLimit, float dollyOutLimit)
        {
            // The camera is posed first and the snapshot is taken afterwards, so the baseline
            // holds these values as read back from the camera.
            PreviewCamera.transform.localPosition = position;
            PreviewCamera.transform.eulerAngles = eulerAngle;
            PreviewCamera.orthographic = isOrthographic;
            CameraFieldOfView = fieldOfView;

            cameraInitialInfo = new CameraInfo(PreviewCamera);

            // Limits are measured in dollyStatus units, that is distance along forward from the
            // baseline position.
            this.dollyInLimit = dollyInLimit;
            this.dollyOutLimit = dollyOutLimit;

            // Applies the baseline just recorded and sets dollyStatus back to 0, so a dolly left
            // over from an earlier model does not carry over to the new limits.
            ResetCameraInfo();
        }

        #region 初期化、更新

        protected override void Awake()
        {
            base.Awake();
        }

        public override void Independent()
        {
            base.Independent();
        }

        private void OnEnable()
        {
            // Enabling the component turns the camera and any loaded model back on, and disabling
            // hides both.
            IsEnabledPreview = true;
        }

        private void OnDisable()
        {
            IsEnabledPreview = false;
        }

        private void LateUpdate()
        {
            // Keyboard and mouse are polled every frame; the zoom value is multiplied by -2 before
            // Dolly, which reverses its sign relative to Dolly's forward-positive delta.
            RotateModelKeyMouse();
            Dolly(GetZoomValueKeyMouse() * -2f);
        }

        #endregion

        #region プレビュー用プレハブ生成、破壊

        /// <summary>
        /// プレビューのモデルを生成
        /// </summary>
        /// <remarks>
        /// プレビューに必要なオブジェクトを生成する準備
        /// 実行が終了したらdstの情報をviewerに返す
        /// </remarks>
        public void PreviewStart(IPreviewStarter preview_starter)
        {
            //クリア
            Clear();

            //プレファブの準備が完了したら
            //プレビューの受け取りオブジェクトを返し（処理実行) 
            preview_starter.PreviewStart(delegate (GameObject preview_object)
            {
                // Runs when the starter has the model ready, possibly frames later. The model's
                // transform at that moment becomes the reset baseline, so the starter has to place
                // it before calling back.
                PreviewModelObj = preview_object;
                //プレビューオブジェクトをviewerに情報を返し
                modelInitialInfo = new ModelInfo(PreviewModelObj.transform);
            }, this);
        }

        /// <summary>
        /// プレビュー用モデルを破壊
        /// </summary>
        /// <remarks>
        /// PreviewModelObjを初期化して、Viewerが持っている素材をクリアする
        /// </remarks>
        public void Clear()
        {
            //取得済みRenderer
            Renderer[] renderers;

            if (PreviewModelObj)
            {
                //modelrendererを取得し
                renderers = PreviewModelObj.GetComponentsInChildren<Renderer>();
                int rendCount = 0;
                //取得したrendererからmaterialを見つけ出し解放
                while (rendCount < renderers.Length)
                {
                    Renderer renderer = renderers[rendCount];
                    // Each renderer's material instances are destroyed at once so they do not
                    // outlive the model; the loop runs backwards over each array.
                    Material[] materials = renderer.materials;
                    for (int i = materials.Length - 1; i >= 0; i--)
                    {
                        DestroyImmediate(materials[i]);
                    }
                    rendCount++;
                }

                // Destroy takes effect at the end of the frame, and PreviewModelObj keeps pointing
                // at the object until the starter's callback replaces it.
                Destroy(PreviewModelObj);
            }
        }

        #endregion

        #region ボタン処理

        /// <summary>
        /// Resets the button func.
        /// </summary>
        /// <remarks>
        /// Reset座標ボタン
        /// 位置をもとに戻す
        /// </remarks>
        public override void ResetButtonFunc()
        {
            // Camera first, then model. Both go back to the baselines recorded by
            // SetPreviewCameraInfo and by the PreviewStart callback.
            ResetCameraInfo();
            ResetModelTransform();
        }

        /// <summary>
        /// Doubles the tap func.
        /// </summary>
        /// <remarks>
        /// ダブルタップ
        /// 初期座標位置に戻す
        /// </remarks>
        public override void DoubleTapFunc()
        {
            // A double tap does exactly what the reset button does.
            ResetButtonFunc();
        }

        /// <summary>
        /// Resets the camera info.
        /// </summary>
        /// <remarks>
        /// PreviewCameraの座標位置をリセットする
        /// </remarks>
        protected virtual void ResetCameraInfo()
        {
            PreviewCamera.transform.localPosition = cameraInitialInfo.position;
            PreviewCamera.transform.eulerAngles = cameraInitialInfo.eulerAngle;
            PreviewCamera.orthographic = cameraInitialInfo.isOrthographic;
            CameraFieldOfView = cameraInitialInfo.fieldOfView;
            // Zeroing dollyStatus matches the camera being back at the baseline, which is the
            // point the dolly limits are measured from.
            dollyStatus = 0;
        }

        /// <summary>
        /// Resets the model transform.
        /// </summary>
        /// <remarks>
        /// Previewモデルの座標位置をリセットする
        /// </remarks>
        protected virtual void ResetModelTransform()
        {
            // Expects PreviewModelObj and modelInitialInfo to be set, as they are after the
            // PreviewStart callback has run.
            PreviewModelObj.transform.localPosition = modelInitialInfo.position;
            PreviewModelObj.transform.eulerAngles = modelInitialInfo.eulerAngle;
            PreviewModelObj.transform.localScale = modelInitialInfo.scale;
        }

        #endregion

        #region 移動ボタン

        /// <summary>
		/// Drags the func.
		/// </summary>
        /// <remarks>
		/// 見本可能モデルの回転・上下移動
		/// </remarks>
        /// <param name="data">Data.</param>
        public override void DragFunc(PointerEventData data)
        {
            // Drags that arrive before a model has been supplied are ignored, pinch zoom included.
            if (!PreviewModelObj) { return; }

            // The larger axis of the drag wins: a delta of (5,-2) rotates by 5, and (1,-4) moves
            // by -4. Equal magnitudes go to the vertical move.
            if (Mathf.Abs(data.delta.y) < Mathf.Abs(data.delta.x))
            {
                RotateModel(data.delta.x);
            }
            else
            {
                MoveModelPosY(data.delta.y);
            }

            // Runs after the rotate or move on every drag event, so a two-finger pinch also zooms
            // while dragging.
            PinchDolly();
        }

        #endregion

        #region ズーム、移動

        /// <summary>
        /// Moves the model position y.
        /// 見本可能モデルの上下移動
        /// </summary>
        /// <param name="delta">Delta.</param>
        protected virtual void MoveModelPosY(float delta)
        {
            // Only y changes; x and z keep their current values.
            float position = PreviewModelObj.transform.localPosition.y;

            //初期位置から上下limitYAxisの範囲に制限　※x,zは変えない
            float max_position = modelInitialInfo.position.y + limitYAxis;
            // With a baseline y of 0 and the default limitYAxis of 5, the model stays within [-5,
            // 5].
            float min_position = modelInitialInfo.position.y - limitYAxis;
            PreviewModelObj.transform.SetLocalPosY(CalcYPosition(delta, position, 2f, 1f, max_position, min_position));
        }

        /// <summary>
        /// Pinches the dolly.
        /// </summary>
        /// <remarks>
        /// ピンチイン・アウトでズームをする条件を整える
        /// </remarks>
        protected virtual void PinchDolly()
        {
            if (IsPinch())
            {
                // The change in pinch distance is scaled by ZoomSpeed and negated before it
                // reaches Dolly.
                Dolly(GetPinchDistanceDiff() * -ZoomSpeed);
            }
        }

        /// <summary>
        /// Dolly the specified delta.
        /// </summary>
        /// <remarks>
        /// ズーム機能
        /// カメラ座標をズーム可能な範囲指定の最大値まで移動
        /// </remarks>
        protected virtual void Dolly(float delta)
        {
            // When zooming is not permitted, neither dollyStatus nor the camera changes.
            if (!IsPermitZoom)
            {
                return;
            }

            // dollyStatus is the distance travelled along forward from the baseline position, with
            // positive meaning forward.
            dollyStatus += delta;

            // dollyInLimit is the upper bound and dollyOutLimit the lower one.
            var overDollyIn = dollyStatus > dollyInLimit;
            var overDollyOut = dollyStatus < dollyOutLimit;

            // Past a limit the camera snaps to that limit's position instead of stepping. With
            // limits 3 and -2, a status of 2.5 and a delta of 1, the status becomes 3.5, which is
            // over the in limit. The camera then goes to MaxDollyInPosition and the status is
            // clamped to 3. Within range the camera moves by delta along forward.
            Vector3 position
                = overDollyIn ? MaxDollyInPosition
                : overDollyOut ? MaxDollyOutPosition
                : PreviewCamera.transform.localPosition + PreviewCamera.transform.forward * delta;

            dollyStatus
                = overDollyIn ? dollyInLimit
                : overDollyOut ? dollyOutLimit
                : dollyStatus;

            PreviewCamera.transform.localPosition = position;
        }
        #endregion

        #region Viewer Require

        /// <summary>
        /// Camera設定
        /// </summary>
        private struct CameraInfo
        {
            #region properties

            /// <summary>
            /// カメラ座標を設定するので既存のを返す
            /// </summary>
            public Vector3 position
            {
                get
                {
                    return _position;
                }
            }

            /// <summary>
            /// カメラ角度を設定するので既存のを返す
            /// </summary>
            public Vector3 eulerAngle
            {
                get
                {
                    return _eulerAngle;
                }
            }

            /// <summary>
            /// カメラisOrthographicを設定するので既存のを返す
            /// </summary>
            public bool isOrthographic
            {
                get
                {
                    return _isOrthographic;
                }
            }

            /// <summary>
            /// カメラサイズを設定するので既存のを返す
            /// </summary>
            public float fieldOfView
            {
                get
                {
                    return _fieldOfView;
                }
            }

            #endregion

            #region private

            /// <summary>
            /// カメラ座標設置
            /// </summary>
            private Vector3 _position;

            /// <summary>
            /// カメラ角度設置
            /// </summary>
            private Vector3 _eulerAngle;

            /// <summary>
            /// カメラ座標のisOrthographic設置
            /// </summary>
            private bool _isOrthographic;

            /// <summary>
            /// カメラ座標サイズ設置
            /// </summary>
            private float _fieldOfView;

            #endregion

            /// <summary>
            /// CameraInfo constructor.
            /// </summary>
            /// <remarks>
            /// カメラの座標・角度・サイズの情報を取得して持つ
            /// </remarks>
            public CameraInfo(Camera PreviewCamera)
            {
                // Position is local but the angles are the world rotation, which matches how
                // ResetCameraInfo writes them back.
                _position = PreviewCamera.transform.localPosition;
                _eulerAngle = PreviewCamera.transform.rotation.eulerAngles;
                _isOrthographic = PreviewCamera.orthographic;
                _fieldOfView = PreviewCamera.fieldOfView;
            }

            /// <summary>
            /// CameraInfo constructor.
            /// </summary>
            /// <remarks>
            /// カメラの座標・角度・サイズのコンストラクタ
            /// </remarks>
            public CameraInfo(Vector3 position, Vector3 eulerAngle, bool isOrthographic, float fieldOfView)
            {
                // Builds a baseline from given values without reading a camera.
                _position = position;
                _eulerAngle = eulerAngle;
                _isOrthographic = isOrthographic;
                _fieldOfView = fieldOfView;
            }
        }

        #endregion

        #region Model Require

        /// <summary>
        /// Model設定
        /// </summary>
        private struct ModelInfo
        {
            #region properties

            /// <summary>
            /// モデル座標を設定するので既存のを返す
            /// </summary>
            public Vector3 position
            {
                get
                {
                    return _position;
                }
            }

            /// <summary>
            /// モデル角度を設定するので既存のを返す
            /// </summary>
            public Vector3 eulerAngle
            {
                get
                {
                    return _eulerAngle;
                }
            }

            /// <summary>
            /// モデルサイズを設定するので既存のを返す
            /// </summary>
            public Vector3 scale
            {
                get
                {
                    return _scale;
                }
            }

            #endregion

            #region private

            /// <summary>
            ///モデル座標設置
            /// </summary>
            private Vector3 _position;

            /// <summary>
            ///モデル角度設置
            /// </summary>
            private Vector3 _eulerAngle;

            /// <summary>
            ///モデルサイズ設置
            /// </summary>
            private Vector3 _scale;

            #endregion

            /// <summary>
            /// ModelInfo constructor.
            /// </summary>
            /// <remarks>
            /// TransFormをviewerに返す
            /// </remarks>
            /// <param name="transform">Transform.</param>
            public ModelInfo(Transform transform)
            {
                // As in CameraInfo, position and scale are local while the angles are world, which
                // is how ResetModelTransform applies them.
                _position = transform.localPosition;
                _eulerAngle = transform.eulerAngles;
                _scale = transform.localScale;
            }
        }

        #endregion
    }
}
