/*
 * Applies a moving two-axis distortion to the main camera's image through the
 * ImageEffect/ImageEffectDistortion shader, and ExecuteInEditMode makes it run in the editor
 * outside play mode too. Each frame the base class calls RenderImageEffect and then blits, so the
 * six strength, size and speed values reach the shader just before it draws. SetBegin puts the
 * component on the main camera, or reuses one there, and passes its arguments on to Setup.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class ImageEffectDistortion : ImageEffectFoundation
{
    //===============================
    // Inspector
    //===============================
    [SerializeField, Range(0.0f, 50.0f)]
    //歪み強度
    private float PowerX;
    [SerializeField, Range(0.0f, 1.0f)]
    //歪みサイズ
    private float WidthX;
    [SerializeField, Range(0.0f, 10.0f)]
    //歪み速度
    private float SpeedX;

    //歪み強度
    [SerializeField, Range(0.0f, 50.0f)]
    private float PowerY;
    //歪みサイズ
    [SerializeField, Range(0.0f, 1.0f)]
    private float WidthY;
    //歪み速度
    [SerializeField, Range(0.0f, 10.0f)]
    private float SpeedY;

    //===============================
    // Parameter
    //===============================
    protected override string ShaderPath { get { return "ImageEffect/ImageEffectDistortion"; } }

    //===============================
    // Function
    //===============================
    protected override void AwakeImageEffect()
    { }

    protected override void RenderImageEffect()
    {
        // The six values are sent each frame, so those given later through Setup reach the
        // material.
        EffectMaterial.SetFloat("_PowerX", PowerX);
        EffectMaterial.SetFloat("_WidthX", WidthX);
        EffectMaterial.SetFloat("_SpeedX", SpeedX);
        EffectMaterial.SetFloat("_PowerY", PowerY);
        EffectMaterial.SetFloat("_WidthY", WidthY);
        EffectMaterial.SetFloat("_SpeedY", SpeedY);
    }

    /// <summary>
    /// Stores the six values and clears animation state; RenderImageEffect writes them to the
    /// material.
    /// </summary>
    public void Setup(float power_x, float width_x, float speed_x, float power_y, float width_y, float speed_y)
    {
        PowerX = power_x;
        WidthX = width_x;
        SpeedX = speed_x;
        PowerY = power_y;
        WidthY = width_y;
        SpeedY = speed_y;
        ResetAnim();
    }

    public static void SetBegin(float power_x, float width_x, float speed_x, float power_y, float width_y, float speed_y)
    {
        // The lambda captures this call's arguments, so a new one is made on every call; on a
        // reused component the new values simply overwrite the old ones.
        SetBegin<ImageEffectDistortion>((comp) => { comp.Setup(power_x, width_x, speed_x, power_y, width_y, speed_y); });
    }

    public static void SetFinish()
    {
        SetFinish<ImageEffectDistortion>();
    }
}
