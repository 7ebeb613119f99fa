/*
 * Loads a monster model from an asset bundle and places it under the inherited model root with a
 * fixed 20° yaw, the stored Y offset and the stored scale, then rescales its particle systems to
 * match. InitModelNoWait runs the loading coroutine on a separate child GameObject carrying a
 * CoroutineManager, replacing any earlier one; OnDestroy removes that host. SetYCorrection and
 * SetScale only store values, so they affect a model only if called before it loads.
 */
using UnityEngine;
using System.Collections;

//---------------------------------------------------------------------
//---------------------------------------------------------------------
public class MonsterViewer : PetViewer
{
    private float m_YCorrection;
    private float m_Scale;
    private readonly float SCALE_RATE = 400.0f;
    private MonoBehaviour m_CoroutineObj;

    // ----------------------
    public MonsterViewer()
        : base()
    {
    }

    // ----------------------
    protected override void Awake()
    {
        base.Awake();
        // Moves the parent of the model root to a fixed position far below the origin on Y.
        m_ModelRoot.transform.parent.position = new Vector3(0f, -6553600f, 0f);

        m_YCorrection = 0.0f;
        // The default scale equals SCALE_RATE, so the particle factor computed in InitTask starts
        // at 1.
        m_Scale = SCALE_RATE;
    }

    /// <summary>
    /// コルーチン起動してモデルの生成
    /// </summary>
    /// <param name="modelPath"></param>
    public void InitModelNoWait(string modelPath)
    {
        // Destroying the previous host GameObject also stops any load coroutine still running on
        // it, so two loads never run at once.
        if (m_CoroutineObj != null)
        {
            Object.Destroy(m_CoroutineObj.gameObject);
            m_CoroutineObj = null;
        }

        GameObject hostObj = new GameObject("MonsterViewerCoroutineManager");
        m_CoroutineObj = hostObj.AddComponent<CoroutineManager>();
        m_CoroutineObj.transform.parent = this.transform;
        m_CoroutineObj.StartCoroutine(InitTask(modelPath));
    }

    /// <summary>
    /// モデルの生成
    /// </summary>
    /// <param name="modelPath"></param>
    public IEnumerator InitTask(string modelPath)
    {
        // 前のモデルのアクティブ状態を引き継ぐ
        bool EnableModel = true;
        // A replaced model keeps its active state; with no previous model the new one starts
        // enabled.
        if (m_Model != null)
        {
            EnableModel = m_Model.gameObject.activeSelf;
            Object.Destroy(m_Model);
        }
        if (m_Mat != null)
        {
            Object.Destroy(m_Mat);
        }

        m_Model = null;
        m_Mat = null;
        m_ModelPath = modelPath;

        string err_text = string.Empty;
        Object modelRes = null;

        // Waits until loading finishes; the callback writes the error text and the loaded object
        // into the locals.
        yield return AssetBundleManager.LoadResourceStart
            ( (s, Out) => { err_text = s; modelRes = Out; }
            , modelPath
            , AssetBundleManager.UnloadTiming.SceneLoad
            , AssetBundleManager.LOAD_PRIORITY.NORMAL
            );

        // If loading failed, the viewer is left with no model, because m_Model and m_Mat were
        // already cleared above.
        if (modelRes == null)
            yield break;

        m_Model = Object.Instantiate(modelRes) as GameObject;
        if (m_Model)
        {
            this.EnableModel = EnableModel;
            m_Model.transform.parent = m_ModelRoot.transform;
            m_Model.transform.localEulerAngles = new Vector3(0, 20f, 0);
            m_Model.transform.localPosition = new Vector3(0, m_YCorrection, 0);
            m_Model.transform.localScale = new Vector3(m_Scale, m_Scale, m_Scale);
            m_AnimCom = m_Model.GetComponent<Animation>();
            // Particle effects follow the model scale relative to SCALE_RATE: with m_Scale 200 the
            // factor is 0.5, halving each system's start speed, gravity and start size.
            float scale = m_Scale / SCALE_RATE;

            ParticleSystem[] pc = m_Model.GetComponentsInChildren<ParticleSystem>();
            if (pc != null)
            {
                for (int i = 0; i < pc.Length; ++i)
                {
                    pc[i].startSpeed *= scale;
                    pc[i].gravityModifier *= scale;
                    pc[i].startSize *= scale;
                }
            }

            ShaderChange();
        }
    }

    /// <summary>
    /// モデルのY軸補正をセット
    /// </summary>
    /// <param name="y"></param>
    public void SetYCorrection(float y)
    {
        m_YCorrection = y;
    }

    /// <summary>
    /// モデルの大きさを設定
    /// </summary>
    /// <param name="s"></param>
    public void SetScale(float s)
    {
        m_Scale = s;
    }

    // ----------------------
    private void OnDestroy()
    {
        if (m_CoroutineObj != null)
        {
            Object.Destroy(m_CoroutineObj.gameObject);
        }
    }
}
