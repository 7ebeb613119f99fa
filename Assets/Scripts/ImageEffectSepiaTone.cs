/*
 * Animates the _Fade value of the ImageEffect/SepiaTone shader: Setup hands duration and start/end
 * values to SetAnim, the Start coroutine copies each frame's value into Fade, and
 * RenderImageEffect sends it to the material.
 */
using UnityEngine;
using System.Collections;

public class ImageEffectSepiaTone : ImageEffectFoundation
{
    /// <summary>
    /// Range only limits the Inspector slider, and the values the Start coroutine writes are not
    /// clamped here.
    /// </summary>
    [SerializeField, Range(0, 1)]
    float Fade;

    // ユニークに設定したシェーダのパスを設定する
    override protected string ShaderPath
    {
        get { return "ImageEffect/SepiaTone"; }
    }


    IEnumerator Start ()
	{
        while ( true ){
            CalcAnim();
            Fade = GetAnimState();
            if(IsAnimFinish) break;
            yield return null;
        }
    }
	override protected void AwakeImageEffect ()
	{
			
	}

	override protected void RenderImageEffect ()
	{
        EffectMaterial.SetFloat("_Fade", Fade);
    }

    public void Setup(float time, float from, float to)
    {
        //準備
        SetAnim(time, from, to);
    }

    //シーン側で呼出し用
    public static void SetBegin(float time,float from,float to)
    {
        SetBegin<ImageEffectSepiaTone>(comp =>
            {
                comp.Setup(time,from,to);
            });
    }

    //シーン側で呼出し用
    public static void SetFinish()
    {
        SetFinish<ImageEffectSepiaTone>();
    }
}
