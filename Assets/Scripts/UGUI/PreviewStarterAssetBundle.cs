/*
 * Loads a furniture model from an asset bundle and sets it up inside a FurnitureViewer. The caller
 * fills in the settings through the write-only properties, and the viewer's PreviewStart then
 * calls PreviewStart here. That starts PreviewStartTask as a coroutine on the viewer, which waits
 * for AssetBundleManager to deliver the prefab and then instantiates it under the viewer. It
 * applies the shader, the billboard camera and the layer, then sets the viewer's camera and dolly
 * limits. Only after that does it pass the object back through the callback, so the camera
 * baseline exists before the model baseline is taken.
 */
using System.Collections;
using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// Preview starter asset bundle.
    /// </summary>
    /// <remarks>
    /// プレビューの準備　AssetBundle用
    /// </remarks>
    public class PreviewStarterAssetBundle : IPreviewStarter
    {
        #region members

        /// <summary>
        /// 生成するリソースのパス
        /// </summary>
        private string m_resource_path;

        /// <summary>
        /// オルソグラフィックで表示するかどうか
        /// </summary>
        private bool m_is_orthographic;

        /// <summary>
        /// Passed unchanged to SetPreviewCameraInfo; the in limit is the upper and the out limit
        /// the lower bound of the viewer's dolly offset.
        /// </summary>
        private float dollyInLimit;
        private float dollyOutLimit;

        /// <summary>
        /// 初期モデルのy軸角度
        /// </summary>
        private float m_start_angle = 200.0f;

        /// <summary>
        /// カメラの視野角
        /// </summary>
        private float m_field_of_view = 60.0f;

        /// <summary>
        /// viewerが置き換えするモデル新サイズ
        /// </summary>
        private float m_full_size = 1.0f;

        /// <summary>
        /// 初期カメラの座標右左上下で見え方が違うので都度調整可能
        /// </summary>
        private Vector3 m_camera_position = Vector3.zero;

        /// <summary>
        /// 初期カメラの角度右左上下で見え方が違うので都度調整可能
        /// </summary>
        private Vector3 m_camera_rotation = Vector3.zero;

        /// <summary>
        /// 常に専用shader利用するか判定
        /// </summary>
        private bool m_change_preview_shader = true;

        #endregion

        #region properties

        public string resource_path
        {
            set { m_resource_path = value; }
        }

        public float start_angle
        {
            set { m_start_angle = value; }
        }

        public bool is_orthographic
        {
            set { m_is_orthographic = value; }
        }

        public float field_of_view
        {
            set { m_field_of_view = value; }
        }

        public float full_size
        {
            set { m_full_size = value; }
        }

        public Vector3 camera_position
        {
            set { m_camera_position = value; }
        }

        public Vector3 camera_rotation
        {
            set { m_camera_rotation = value; }
        }

        public float DollyInLimit
        {
            set { dollyInLimit = value; }
        }
        public float DollyOutLimit
        {
            set { dollyOutLimit = value; }
        }

        public bool change_preview_shader
        {
            set { m_change_preview_shader = value; }
        }
        #endregion

        /// <summary>
        /// 初期化してコルーチンを動かすようにTask作成依頼を行う用
        /// </summary>
        /// <remarks>
        /// プレビュー開始
        /// </remarks>
        public void PreviewStart(System.Action<GameObject> dst, FurnitureViewer viewer)
        {
            // Any earlier load is stopped first, so only the most recent request goes on to set up
            // a model. Each request comes with a new starter and the viewer runs no coroutine but
            // these loads, so all of the viewer's coroutines are stopped.
            viewer.StopAllCoroutines();

            // With no path set nothing is loaded and the callback never runs, so the viewer is
            // left without a model.
            if (string.IsNullOrEmpty(m_resource_path))
            {
                return;
            }
            viewer.StartCoroutine(PreviewStartTask(dst, viewer));
        }

        /// <summary>
        /// 初期化タスク
        /// </summary>
        /// <remarks>
        /// プレビュー開始タスク
        /// </remarks>
        private IEnumerator PreviewStartTask(System.Action<GameObject> dst, FurnitureViewer viewer)
        {
            //Preview用に読み込むAsset
            Object prefab = null;
            // The coroutine waits here until the load finishes; if the viewer was destroyed in the
            // meantime, the delivered asset is dropped.
            yield return AssetBundleManager.LoadResourceStart(delegate (string errorText, Object asset)
            {
                prefab = asset;

                //viewerが既に無ければ使わない
                if (!viewer)
                {
                    prefab = null;
                }
            }
                , m_resource_path, AssetBundleManager.UnloadTiming.SceneLoad, AssetBundleManager.LOAD_PRIORITY.NORMAL);

            //準備できているオブジェクトが存在しなければ終了
            if (!prefab)
            {
                // A failed load or a dropped asset ends the task without calling back.
                yield break;
            }

            //viewerで使っている状態でなければ終了
            if (!viewer)
            {
                yield break;
            }

            //正式初期化
            viewer.ViewportSize = m_full_size;
            // The copy is parented to the viewer at its origin with unit scale and turned to
            // m_start_angle about world y, which is 200 by default.
            GameObject preview_object = Object.Instantiate(prefab) as GameObject;
            preview_object.transform.parent = viewer.transform;
            preview_object.transform.localPosition = Vector3.zero;
            preview_object.transform.eulerAngles = new Vector3(0, m_start_angle, 0);
            preview_object.transform.localScale = Vector3.one;

            // The shader swap happens unless change_preview_shader was set to false.
            if (m_change_preview_shader)
            {
                CommonApi.ChangePreviewShader(preview_object);
            }

            BillBoardObject[] bills = preview_object.GetComponentsInChildren<BillBoardObject>();
            if (bills != null)
            {
                for (int i = 0; i < bills.Length; i++)
                {
                    // Each billboard in the model is given the viewer's preview camera as its
                    // target.
                    bills[i].TargetCamera = viewer.PreviewCamera;
                }
            }

            // The object is moved to the PREVIEW layer before the camera is configured and the
            // callback runs.
            CommonApiBase.SetLayer(preview_object.transform, AvabelLayerMask.inst.PREVIEW);

            //カメラ情報をviewerに設定
            viewer.SetPreviewCameraInfo(
                m_camera_position,
                m_camera_rotation,
                m_is_orthographic,
                m_field_of_view,
                dollyInLimit,
                dollyOutLimit
            );

            //生成したオブジェクトを返して処理実行
            dst(preview_object);
        }
    }
}
