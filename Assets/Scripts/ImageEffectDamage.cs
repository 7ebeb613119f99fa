/*
 * Adds a damage look to the main camera's image by blitting it through the
 * ImageEffect/ImageEffectDamage shader, whose material the base class builds in Awake.
 * AwakeImageEffect then binds a damage texture to _DamageTex, loading it through the shared cache
 * when the Inspector slot is empty. SetBegin attaches the component to the main camera, or reuses
 * one already there, and runs Setup, which writes a fixed preset over the Inspector fields;
 * SetFinish removes the component.
 */
using UnityEngine;
using System;

public class ImageEffectDamage : ImageEffectFoundation
{
    //===============================
    // Inspector
    //===============================
    //ダメージテクスチャ
    [SerializeField]
    private Texture DamageTex;
    //!< 歪みブレンド
    [Range(0.0f, 8.0f), SerializeField]
    private float Blend;

    //横揺れ
    //歪み幅(境界)
    [SerializeField, Range(0.0f, 1.0f)]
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
    //歪み強度
    [Range(0.0f, 50.0f), SerializeField]
    private float PowerY; 
    //歪みサイズ
    [Range(0.0f, 1.0f), SerializeField]
    private float WidthY;
    //歪み速度
    [Range(0.0f, 10.0f), SerializeField]
    private float SpeedY;
    //流れ
    [Range(-2.0f, 2.0f), SerializeField]
    private float StreamY;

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
    protected override string ShaderPath { get { return "ImageEffect/ImageEffectDamage"; } }

    /// <summary>
    /// Resources path for the damage texture, and also its key in the shared texture cache.
    /// </summary>
    private const string DamageTexPath = "effect/blood0";

    //===============================
    // Function
    //===============================
    protected override void AwakeImageEffect()
    {
        // A texture assigned in the Inspector takes priority; only an empty slot triggers loading.
        if (DamageTex == null)
        {
            DamageTex = LoadTex(DamageTexPath);
        }
        EffectMaterial.SetTexture("_DamageTex", DamageTex);
    }

    protected override void RenderImageEffect()
    {
        
    }

    public void Setup()
    {
        Blend = 1.24f;
        BorderX = 0f;
        PowerX = 50f; 
        WidthX = 0.093f;
        SpeedX = 7.11f;
        StreamX = 0f;

        PowerY = 32.5f;
        WidthY = 0.121f;
        SpeedY = 2.11f;
        StreamY = 0.05f;
        FadeBorder = 0.542f;
        AllFilter = 0.5f;
        TargetFilter = 1.0f;
    }

    private static Action<ImageEffectDamage> InitMethod;
    public static void SetBegin()
    {
        // The delegate is built once and kept in a static field, so repeated SetBegin calls reuse
        // it.
        if (InitMethod == null) { InitMethod = (comp) => { comp.Setup(); }; }
        SetBegin<ImageEffectDamage>(InitMethod);
    }

    public static void SetFinish()
    {
        SetFinish<ImageEffectDamage>();
    }
}
