/*
 * Shows one GameObject inside a RawImage. A dedicated orthographic camera renders it into a
 * 256x256 RenderTexture that the RawImage displays. Assigning targetObject rebuilds the texture
 * and camera, then parents the object under the camera. Assigning null, or destroying the
 * component, releases and destroys both. The camera renders only this component's layer over a
 * transparent background.
 */
using UnityEngine;
using UnityEngine.UI;


namespace UGUI
{
    [RequireComponent(typeof(RawImage))]
    public class RenderImage : MonoBehaviour
    {
        [SerializeField] protected RawImage _rawImage;
        protected virtual RawImage rawImage
        {
            get { return _rawImage; }
            private set { _rawImage = value; }
        }

        protected virtual RenderTexture renderTex { get; set; } = null;
        protected virtual Camera renderCamera { get; set; } = null;

        protected GameObject _targetObject;
        public virtual GameObject targetObject
        {
            get { return _targetObject; }
            set
            {
                // A destroyed Unity object tests false here, so it takes the Delete branch like
                // null.
                if (value)
                {
                    // Recreate begins with Delete. Any previous camera is destroyed together with
                    // its children, which includes a previous target still parented to it.
                    Recreate();

                    _targetObject = value;
                    // Parenting to the camera with worldPositionStays false places the object at
                    // the camera's local origin; it is then moved forward to the middle of the
                    // 0 to 10 clip range.
                    _targetObject.transform.SetParent(renderCamera.transform, false);
                    _targetObject.transform.localPosition = new Vector3(0, 0, renderCamera.farClipPlane * 0.5f);
                }
                else
                {
                    // The current target is a child of the camera, so it is destroyed along with
                    // it.
                    Delete();
                    _targetObject = null;
                }
            }
        }



        protected virtual void Awake()
        {
            // Falls back to the RawImage that RequireComponent guarantees when none was assigned
            // in the Inspector.
            if (!rawImage)
            {
                rawImage = GetComponent<RawImage>();
            }
        }

        protected virtual void OnDestroy()
        {
            Delete();
        }


        protected virtual void Recreate()
        {
            Delete();

            if (!renderTex)
            {
                renderTex = new RenderTexture(256, 256, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
                renderTex.Create();
                rawImage.texture = renderTex;
            }

            if (!renderCamera)
            {
                var cameraObject = new GameObject($"{this.name}_renderCamera");
                renderCamera = cameraObject.AddComponent<Camera>();
                renderCamera.clearFlags = CameraClearFlags.SolidColor;
                // Draws only objects on this GameObject's layer. For example, layer 5 gives mask 1
                // << 5 = 32.
                renderCamera.cullingMask = 1 << this.gameObject.layer;
                renderCamera.backgroundColor = Color.clear;
                renderCamera.transform.position = new Vector3(300000, 0, 0);
                renderCamera.orthographic = true;
                // Half the view height is 1 unit. With the square texture, a 2 by 2 unit area
                // fills the image.
                renderCamera.orthographicSize = 1;
                renderCamera.nearClipPlane = 0;
                renderCamera.farClipPlane = 10;
                renderCamera.targetTexture = renderTex;
            }
        }

        protected virtual void Delete()
        {
            if (renderTex)
            {
                // Detached before release so that the RawImage never keeps a destroyed texture.
                rawImage.texture = null;
                renderTex.Release();
                GameObject.Destroy(renderTex);
                renderTex = null;
            }
            if (renderCamera)
            {
                GameObject.Destroy(renderCamera.gameObject);
                renderCamera = null;
            }
        }
    }
}
