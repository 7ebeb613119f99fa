/*
 * Base for camera image effects. In Awake it builds a material from the subclass's ShaderPath
 * unless one is already assigned, then lets the subclass finish setup. On each OnRenderImage it
 * lets the subclass update the material and blits the frame through it. The static SetBegin and
 * SetFinish add or remove an effect of a given type on the main camera. It also keeps a simple
 * timer from AnimFrom to AnimTo over AnimTime, and a texture loader backed by a shared cache.
 */
using UnityEngine;
using System;

[AddComponentMenu(""), RequireComponent(typeof(Camera))]
public abstract partial class ImageEffectFoundation : MonoBehaviour
{
    //===============================
    // Inspector
    //===============================
    [SerializeField]
    protected Material EffectMaterial;
    //===============================
    // Parameter
    //===============================
    //アニメーション指定
    protected float AnimFrom;
    protected float AnimTo;
    protected float AnimTime;
    protected float AnimCounter;
    protected float AnimRate;

    protected abstract string ShaderPath { get; }

    protected abstract void AwakeImageEffect();
    protected abstract void RenderImageEffect();

    //===============================
    // Function
    //===============================
    /// <summary>
    /// アニメ進捗取得
    /// </summary>
    protected bool IsAnimFinish { get { return AnimRate == 1.0f; } }

    protected virtual void Awake()
    {
        // Each failed check disables the component and returns before AwakeImageEffect, so
        // subclasses there always have a non-null material.
        if (!SystemInfo.supportsImageEffects) { enabled = false;  return; }

        if (EffectMaterial == null)
        {
            Shader shader = Resources.Load<Shader>(ShaderPath);
            if (shader == null) { enabled = false; return; }
            if (!shader.isSupported) { enabled = false; return; }
            EffectMaterial = new Material(shader);
        }
        AwakeImageEffect();
    }

    protected virtual void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // Parameters are set before the Blit so that this frame's draw uses them.
        RenderImageEffect();
        Graphics.Blit(source, destination, EffectMaterial);
    }

    protected virtual void OnDestroy()
    {
        if (EffectMaterial != null)
        {
            DestroyImmediate(EffectMaterial);
            EffectMaterial = null;
        }
    }

    protected void SetMaterial(Material mat)
    {
        EffectMaterial = mat;
    }


    protected void ResetAnim()
    {
        AnimFrom = 0f;
        AnimTo = 0f;
        AnimTime = 0f;
        AnimCounter = 0f;
    }

    protected void SetAnim(float time, float from = 0f, float to = 0f)
    {
        AnimFrom = from;
        AnimTo = to;
        AnimTime = time;
        AnimCounter = 0f;
    }

    protected void CalcAnim()
    {
        AnimCounter += Time.deltaTime;
        // Clamps at 1, which also covers an AnimTime of 0 without dividing; e.g. AnimTime 2 with
        // 0.5 s elapsed gives 0.25, and GetAnimState from 0 to 10 then returns 2.5.
        AnimRate = AnimCounter < AnimTime ? AnimCounter / AnimTime : 1f;
    }

    protected float GetAnimState()
    {
        return (AnimTo - AnimFrom) * AnimRate + AnimFrom;
    }

    protected float GetAnimState(float from, float to)
    {
        return (to - from) * AnimRate + from;
    }

    protected Texture LoadTex(string path)
    {
        Texture ret = null;

        AssetBundleManager abm = AssetBundleManager.inst;
        if (string.IsNullOrEmpty(path))
        {
            return ret;
        }
        if (abm.CommonTextureData.ContainsKey(path))
        {
            ret = abm.CommonTextureData[path];
        }
        else
        {
            ret = Resources.Load<Texture>(path);
            // A missing asset is stored as null too, so later calls for that path return null
            // without loading again.
            abm.CommonTextureData.Add(path, ret);
        }

        return ret;
    }

    protected static void SetBegin<T>(Action<T> init) where T : ImageEffectFoundation
    {
        // Needs a camera tagged MainCamera; an existing component is reused, so init runs again on
        // it rather than on a second copy.
        GameObject cameraObject = Camera.main.gameObject;
        T comp = cameraObject.GetComponent<T>();
        if(comp == null)
        {
            comp = cameraObject.AddComponent<T>();
        }
        init(comp);
    }

    protected static void SetFinish<T>() where T : ImageEffectFoundation
    {
        GameObject cameraObject = Camera.main.gameObject;
        T comp = cameraObject.GetComponent<T>();
        if (comp != null)
        {
            GameObject.Destroy(comp);
        }
    }

    public static void SetFinish()
    {
        // GetComponent also matches subclasses, so this removes the first image effect of any kind
        // on the main camera.
        SetFinish<ImageEffectFoundation>();
    }
}
