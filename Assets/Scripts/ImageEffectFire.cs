/*
 * Overlays a fire look on the main camera's image through the ImageEffect/ImageEffectFire shader,
 * whose material the base class creates in Awake. AwakeImageEffect then binds a fire texture to
 * _FireTex, loading it through the shared cache when the Inspector slot is empty. SetBegin
 * attaches the component to the main camera or reuses the one there, and afterwards Setup
 * overwrites the Inspector fields with a fixed preset; SetFinish removes the component.
 */
using UnityEngine;
using System;

public class ImageEffectFire : ImageEffectFoundation
{
    //===============================
    // Inspector
    //===============================
    //火テクスチャ
    [SerializeField]
    private Texture FireTex;
    //!< 歪みブレンド
    [Range(0.0f, 8.0f), SerializeField]
    private float Blend;

    //横揺れ
    //歪み幅(境界)
    [Range(0.0f, 1.0f), SerializeField]
    private float BorderX;
    //歪み強度
    [Range(0.0f, 50.0f), SerializeField]
    private float PowerX;
    //歪みサイズ
    [Range(0.0f, 1.0f), SerializeField]
    private float WidthX;
    //歪み速度
    [Range(0.0f, 10.0f), SerializeField]
    private float SpeedX;
    //流れ
    [Range(-2.0f, 2.0f), SerializeField]
    private float StreamX;

    //縦揺れ
    [Range(0.0f, 50.0f), SerializeField]
    private float PowerY;          //!< 歪み強度
    [Range(0.0f, 1.0f), SerializeField]
    private float WidthY;              //!< 歪みサイズ
    [Range(0.0f, 10.0f), SerializeField]
    private float SpeedY;           //!< 歪み速度
    [Range(-2.0f, 2.0f), SerializeField]
    private float StreamY;             //!< 流れ

    //歪み強度
    [Range(0.0f, 50.0f), SerializeField]
    private float GrabPowerX;
    //歪みサイズ
    [Range(0.0f, 1.0f), SerializeField]
    private float GrabWidthX;
    //歪み速度
    [Range(0.0f, 10.0f), SerializeField]
    private float GrabSpeedX;
    //歪み強度
    [Range(0.0f, 50.0f), SerializeField]
    private float GrabPowerY;
    //歪みサイズ
    [Range(0.0f, 1.0f), SerializeField]
    private float GrabWidthY;
    //歪み速度
    [Range(0.0f, 10.0f), SerializeField]
    private float GrabSpeedY;

    //暗転
    //暗転幅(境界)
    [Range(0.0f, 1.0f), SerializeField]
    private float FadeBorder;
    //フィルター強度(全体)
    [Range(0.0f, 1.0f), SerializeField]
    private float AllFilter;
    //フィルター強度(被写体周辺)
    [Range(0.0f, 1.0f), SerializeField]
    private float TargetFilter;

    //===============================
    // Parameter
    //===============================
    protected override string ShaderPath { get { return "ImageEffect/ImageEffectFire"; } }

    /// <summary>
    /// Resources path for the fire texture, and also its key in the shared texture cache.
    /// </summary>
    private const string FireTexPath = "effect/fire0";

    //===============================
    // Function
    //===============================
    protected override void AwakeImageEffect()
    {
        // An Inspector texture takes priority; otherwise LoadTex returns the cached or newly
        // loaded texture, or null when the asset is missing.
        if (FireTex == null) { FireTex = LoadTex(FireTexPath); }
        EffectMaterial.SetTexture("_FireTex", FireTex);
    }

    protected override void RenderImageEffect()
    {

    }

    public void Setup()
    {
        Blend = 0.92f;

        BorderX = 0f;
        PowerX = 50f;
        WidthX = 0.114f;
        SpeedX = 7.11f;
        StreamX = -0.06f;

        PowerY = 32.5f;
        WidthY = 0.121f;
        SpeedY = 2.11f;
        StreamY = -0.21f;

        // Of the Grab values, only the X ones are nonzero in this preset.
        GrabPowerX = 6.0f;
        GrabWidthX = 0.040f;
        GrabSpeedX = 0.5f;
        GrabPowerY = 0.0f;
        GrabWidthY = 0.0f;
        GrabSpeedY = 0.0f;

        FadeBorder = 0.528f;
        AllFilter = 0.528f;
        TargetFilter = 0.057f;
    }

    private static Action<ImageEffectFire> InitMethod;
    public static void SetBegin()
    {
        // Built once and cached statically; SetBegin runs it after AddComponent, so on a new
        // component Awake has already loaded the shader and texture before Setup runs.
        if (InitMethod == null) { InitMethod = (comp) => { comp.Setup(); }; }
        SetBegin<ImageEffectFire>(InitMethod);
    }

    public static void SetFinish()
    {
        SetFinish<ImageEffectFire>();
    }
}
