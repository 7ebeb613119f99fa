/*
 * Drives a swirl shader: Setup fixes the screen size, centre and radius and starts a Power
 * animation, the Start coroutine copies the animated value into Power each frame, and
 * RenderImageEffect pushes all four fields to the material.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Swirl distortion around the screen centre. Only Power animates; the centre and radius stay
/// fixed.
/// </summary>
public class ImageEffectSwirl : ImageEffectFoundation
{
    [SerializeField]
    Vector4 ScreenSize;

    [SerializeField]
    Vector4 Center;

    [SerializeField, Range(0, 1000)]
    float Radius;

    [SerializeField, Range(0, 100)]
    float Power;

    // ユニークに設定したシェーダのパスを設定する
    override protected string ShaderPath
    {
        get { return "ImageEffect/Swirl"; }
    }


    IEnumerator Start ()
	{
        while ( true ){
            CalcAnim();
            Power = GetAnimState();
            // Power is written before this check, so the final animated value is kept after the
            // loop ends.
            if(IsAnimFinish) break;
            yield return null;
        }
    }
	override protected void AwakeImageEffect ()
	{ }

	override protected void RenderImageEffect ()
    {
        EffectMaterial.SetVector("_ScreenSize", ScreenSize);
        EffectMaterial.SetVector("_Center", Center);
        EffectMaterial.SetFloat("_Radius", Radius);
        EffectMaterial.SetFloat("_Power", Power);
    }

    /// <summary>
    /// The centre uses integer division, so a 1081-pixel width gives 540; radius is a fraction of
    /// screen height, so 0.5 on a 1080-high screen gives 540 pixels.
    /// </summary>
    public void Setup(float time, float radius, float from_power, float to_power)
    {
        //画面サイズの取得
        ScreenSize.Set(Screen.width, Screen.height, 0, 0);

        //表示の中心取得
        Center = new Vector4(Screen.width / 2, Screen.height / 2);

        //画面の大きさに割合を乗算する
        Radius = Screen.height * radius;

        //準備
        SetAnim(time, from_power, to_power);
    }

    //シーン側で呼出し用
    public static void SetBegin(float time, float radius, float from_power, float to_power)
    {
        SetBegin<ImageEffectSwirl>(comp =>
            {
                comp.Setup(time, radius, from_power, to_power);
            });
    }

    //シーン側で呼出し用
    public static void SetFinish()
    {
        SetFinish<ImageEffectSwirl>();
    }
}
