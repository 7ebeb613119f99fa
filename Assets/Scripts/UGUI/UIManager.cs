using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UGUI
{
    /// <summary>
    /// Lazily created singleton owning one root per Layer under the normal or overlay canvas; roots
    /// are ordered by enum value.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        #region static

        private static UIManager _instance;
        public static UIManager instance
        {
            get
            {
                // A destroyed instance compares to null in Unity but not to ??, so it would be
                // returned rather than recreated.
                return _instance ?? (_instance = Create());
            }
        }

        private static UIManager Create()
        {
            GameObject prefab = Resources.Load<GameObject> ("UGUI/UGUI");
            GameObject go = Instantiate (prefab);
            // Survives scene loads so layers and registered panels persist across scenes.
            DontDestroyOnLoad (go);
            return go.GetComponent<UIManager> ();
        }

        #endregion

        /// <summary>
        /// Declaration order is the draw order: later values draw above earlier ones and get the
        /// back key first.
        /// </summary>
        public enum Layer
        {
            PreMainUI,
            LifeBar,
            MainUI,
            SceneUI,
            Dialog,
            ConnectDialog,
            Fade,
            Alert,
            TapEffect,
            BackGround = PreMainUI, Panel = SceneUI, WINDOW = Dialog, Overlay = Dialog, PopupDialog = Dialog, Middle1 = Fade, Front = Alert, System = Alert, SYSTEM = Alert,
        }
        
        private class LayerInfo
        {
            public LayerInfo(Layer layer, GameObject root)
            {
                this.layer = layer;
                this.root = root;
                panelList = new List<UIPanel>();
            }

            public Layer layer { get; private set; }
            public GameObject root { get; private set; }
            public List<UIPanel> panelList{ get; private set; }
        }

        /// <summary>
        /// Static layers are never removed by Reset or DestroyLayer.
        /// </summary>
        readonly Layer[] staticLayers = { Layer.PreMainUI, Layer.LifeBar, Layer.MainUI, Layer.Fade, Layer.Alert, Layer.TapEffect };
        /// <summary>
        /// These roots are parented to the overlay canvas; their order is relative only to other
        /// overlay roots.
        /// </summary>
        readonly Layer[] overlayLayers = { Layer.ConnectDialog, Layer.Fade, Layer.Alert, Layer.TapEffect };

        bool IsStaticLayer(Layer targetLayer)
        {
            return Array.Exists(staticLayers, layer => { return layer == targetLayer; });
        }

        [SerializeField]
        private Canvas _canvas;
        [SerializeField]
        private Canvas _overlayCanvas;
        [SerializeField]
        private Camera _uiCamera;
        [SerializeField]
        private EventSystem _eventSystem;

        public Canvas canvas { get { return _canvas; } }
        private Canvas overlayCanvas { get { return _overlayCanvas; } }
        
        public Camera uiCamera { get { return _uiCamera; } }
        public EventSystem eventSystem { get { return _eventSystem; } }

        List<LayerInfo> _layerList = new List<LayerInfo>();
        private List<LayerInfo> layerList { get { return _layerList; } }

        void LateUpdate ()
        {
            UpdateBackKey();
        }

        public Transform GetLayer (Layer layer)
        {
            var layerInfo = GetLayerInternal (layer);
            return layerInfo.root.transform;
        }

        private LayerInfo GetLayerInternal (Layer layer)
        {
            // find
            var layerInfo = layerList.Find (info => {
                return info.layer == layer;
            });

            // create
            if ( layerInfo == null )
            {
                layerInfo = CreateLayer (layer);
                layerList.Add (layerInfo);
                SortLayer();
            }

            return layerInfo;
        }

        private LayerInfo CreateLayer( Layer layer )
        {
            // Overlay membership decides which canvas hosts the root and its render layer.
            bool isOverlay = Array.FindIndex(overlayLayers, overlay => { return overlay == layer; }) >= 0;
            var rootCanvas = isOverlay ? overlayCanvas : canvas;

            var root = new GameObject( layer.ToString(), typeof(RectTransform) );
            root.layer = rootCanvas.gameObject.layer;

            RectTransform rectTransform = root.GetComponent<RectTransform>();
            rectTransform.SetParent(rootCanvas.transform, false);
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            // Zero sizeDelta with full anchors makes the root fill its canvas.
            rectTransform.sizeDelta = Vector2.zero;

            return new LayerInfo( layer, root );
        }

        private void SortLayer()
        {
            layerList.Sort (( LayerInfo layerA, LayerInfo layerB ) => {
                return ( int )layerA.layer - ( int )layerB.layer;
            });

            for( int i = 0; i < layerList.Count; ++ i )
            {
                // Sibling index follows list position, not enum value, so roots interleave
                // correctly only within one canvas.
                layerList[i].root.transform.SetSiblingIndex( i );
            }
        }

        public void DestroyLayer (Layer layer)
        {
            layerList.RemoveAll(info => {
                if (!IsStaticLayer(info.layer) && info.layer == layer) {
                    Destroy (info.root);
                    return true;
                }

                return false;
            });
        }

        public void RegistUI (Layer layer, UIPanel panel)
        {
            var layerInfo = GetLayerInternal (layer);
            panel.transform.SetParent(layerInfo.root.transform, false);
            // Destroyed panels are pruned here so the list does not grow with dead entries.
            layerInfo.panelList.RemoveAll (window => { return !window; }); // clean up
            layerInfo.panelList.Add (panel);
        }

        public void UnregistUI (Layer layer, UIPanel panel)
        {
            var layerInfo = GetLayerInternal (layer);
            // Destroyはされているオブジェクトも残っているのでクリーンアップしながら該当参照を切る
            layerInfo.panelList.RemoveAll (window => { return !window; });
            // Unregistering a panel that is not in the list is a no-op; the layer is created if
            // missing.
            layerInfo.panelList.Remove (panel);
        }

        public void Reset ()
        {
            layerList.RemoveAll (info => {
                if (!IsStaticLayer(info.layer)) {
                    Destroy (info.root);
                    return true;
                }
                return false;
            });
        }

        private void UpdateBackKey()
        {
            // Escapeキーを感知して戻るイベントを呼ぶ
            if ( Input.GetKeyUp( KeyCode.Escape ) == true &&
                ConnectingDialogBase.Inst == null ) 
            {
                // Destroy呼ばれているオブジェクトを外す
                for( int i = 0; i < layerList.Count; i ++)
                {
                    layerList[i].panelList.RemoveAll((panel) => { return panel == null; });
                }

                // BackKeyを全Panelに通知。誰も拾わなかったらキャンセル
                NotifyBackKeyEvent();
            }
        }

        private void NotifyBackKeyEvent()
        {
            // Highest layer first, newest panel first; the first panel returning true stops the
            // search.
            for( int i = layerList.Count - 1; i >= 0; -- i )
            {
                var layerInfo = layerList[i];
                for( int j = layerInfo.panelList.Count - 1; j >= 0; -- j )
                {
                    var panel = layerInfo.panelList[j];
                    // Inactive panels are skipped, so hidden screens never consume the back key.
                    if (panel && panel.gameObject.activeInHierarchy && panel.OnBackKey() )
                    {
                        return;
                    }
                }
            }
        }
    }
}
