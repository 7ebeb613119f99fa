/*
 * Collects preview settings through write-only properties and then loads a prefab for a
 * ModelViewer. PreviewStart stops the viewer's coroutines and starts a coroutine that loads the
 * resource through AssetBundleManager. The coroutine places an instance under the viewer and
 * points its billboards at the preview camera. It then sets the layer, shader, viewport size and
 * camera settings, and passes the instance to the callback. Nothing is loaded when the resource
 * path is empty.
 */
using UnityEngine;
using System;
using System.Collections;

public class PreviewStarterAssetBundle : IPreviewStarter
{
    string          m_resource_path;
    float           m_start_angle       = 200;
    bool            m_is_orthographic   = false;
    float           m_field_of_view     = 60;
    float           m_full_size         = 1;
    /// <summary>
    /// The dolly limits have no initializer and stay 0 unless set; they go straight to
    /// SetPreviewCameraInfo.
    /// </summary>
    float           dollyInLimit;
    float           dollyOutLimit;
    Vector3         m_camera_position   = Vector3.zero;
    Vector3         m_camera_rotation   = Vector3.zero;
    bool            m_change_preview_shader = true;

    public string resource_path  {set { m_resource_path = value; }}
    public float start_angle    {set { m_start_angle    = value; }}
    public bool is_orthographic {set { m_is_orthographic= value; }}
    public float field_of_view  {set { m_field_of_view  = value; }}
    public float full_size      {set { m_full_size      = value; }}
    public float DollyInLimit {
        set {
            dollyInLimit = value;
        }
    }

    public float DollyOutLimit {
        set {
            dollyOutLimit = value;
        }
    }
    public Vector3 camera_position  {set { m_camera_position= value; }}
    public Vector3 camera_rotation  {set { m_camera_rotation= value; }}
    public bool change_preview_shader { set { m_change_preview_shader = value; } }


    //==========================================================================
    // 処理開始
    //==========================================================================
    public void PreviewStart(Action<GameObject> dst, ModelViewer viewer)
    {
        // Any earlier load is stopped first. Each request comes with a new starter and the viewer
        // runs no coroutine but these loads, so all of the viewer's coroutines are stopped.
        viewer.StopAllCoroutines();
        // With no path, the earlier load is still cancelled, but no new load starts and the
        // callback is never invoked.
        if (string.IsNullOrEmpty(m_resource_path) )             return ;
        viewer.StartCoroutine(PreviewStartTask(dst, viewer));
    }


    //==========================================================================
    // 処理
    //==========================================================================
    private IEnumerator PreviewStartTask(Action<GameObject> dst, ModelViewer viewer)
    {
        object  load_request;
        UnityEngine.GameObject  head;
        UnityEngine.Object  prefab;

        prefab   = null;
        load_request    = AssetBundleManager.LoadResourceStart(
            (string errorText, UnityEngine.Object asset) => {
                prefab = asset;
                if (prefab != null)
                {
                    if (viewer == null)
                    {
                        prefab = null;
                    }
                }
            }
            , m_resource_path, AssetBundleManager.UnloadTiming.SceneLoad, AssetBundleManager.LOAD_PRIORITY.NORMAL);
        yield return load_request;

        // The viewer is checked again because it may have been destroyed while the coroutine
        // waited.
        if (prefab != null && viewer != null)
        {
            BillBoardObject[]   objs;
            head    = GameObject.Instantiate(prefab) as UnityEngine.GameObject;

            head.transform.parent   = viewer.transform;
            head.transform.localPosition    = Vector3.zero;

            // eulerAngles is world space, so the model faces m_start_angle degrees around Y
            // whatever the viewer's rotation.
            head.transform.eulerAngles  = new Vector3(0, m_start_angle, 0);
            head.transform.localScale  = Vector3.one;

            //  エフェクトやクリスタルの表示
            objs = head.GetComponentsInChildren<BillBoardObject>();
            if (objs != null)
            {
                for (int i = 0 ; i < objs.Length; ++i)
                {
                    objs[i].TargetCamera    = viewer.preview_camera;
                }
            }
            CommonApiBase.SetLayer(head.transform, AvabelLayerMask.inst.PREVIEW);
            if (m_change_preview_shader)
            {
                CommonApi.ChangePreviewShader(head);
            }
            viewer.viewport.fullSize= m_full_size;
            viewer.SetPreviewCameraInfo(
                      m_camera_position
                    , m_camera_rotation
                    , m_is_orthographic
                    , m_field_of_view
                    , dollyInLimit
                    , dollyOutLimit
             );

            // The callback is only reached when the load succeeded and the viewer still exists; on
            // failure it is silently skipped.
            dst(head);
        }
    }
}
