/*
 * Animates the _Fade value of the ImageEffect/NegaPosi shader: Setup passes duration and start/end
 * values to SetAnim, the Start coroutine copies each frame's animation value into Fade, and
 * RenderImageEffect sends it to the material.
 */
using UnityEngine;
using System.Collections;

public class ImageEffectNegaPosi : ImageEffectFoundation
{
    [SerializeField, Range(0, 1)]
    float Fade;

    // ユニークに設定したシェーダのパスを設定する
    override protected string ShaderPath
    {
        get { return "ImageEffect/NegaPosi"; }
    }


    IEnumerator Start ()
	{
        while ( true )
        {
            CalcAnim();
            Fade = GetAnimState();
            // Fade is assigned before this check, so the final animation value is kept when the
            // loop ends.
            if (IsAnimFinish) break;
            yield return null;
        }
    }
	override protected void AwakeImageEffect ()
	{
		
	}

	override protected void RenderImageEffect ()
	{
		EffectMaterial.SetFloat ("_Fade", Fade);
	}

	public void Setup(float time, float from, float to)
	{
        //準備
        SetAnim(time, from, to);
    }

    //シーン側で呼出し用
	public static void SetBegin(float time, float from, float to)
    {
        SetBegin<ImageEffectNegaPosi>(comp =>
            {
                comp.Setup(time, from, to);
            });
    }

    //シーン側で呼出し用
    public static void SetFinish()
    {
        SetFinish<ImageEffectNegaPosi>();
    }
}
