/*
 * Animates the _Power value of the ImageEffect/RubbedGlass shader and also sends it the screen
 * size: Setup records the size and passes duration and start/end values to SetAnim, Start copies
 * each frame's value into Power, and RenderImageEffect sends both.
 */
using UnityEngine;
using System.Collections;

public class ImageEffectRubbedGlass : ImageEffectFoundation
{
    [SerializeField]
    Vector4 ScreenSize;

    [SerializeField, Range(0, 20)]
    float Power;

    // ユニークに設定したシェーダのパスを設定する
    override protected string ShaderPath
    {
        get { return "ImageEffect/RubbedGlass"; }
    }


    IEnumerator Start ()
	{
		while ( true )
		{
			CalcAnim();
			Power = GetAnimState();
			if(IsAnimFinish) break;
			yield return null;
		}
	}
	override protected void AwakeImageEffect ()
	{ }

	override protected void RenderImageEffect ()
    {
        EffectMaterial.SetVector("_ScreenSize", ScreenSize);
        EffectMaterial.SetFloat("_Power", Power);
    }

    public void Setup(float time, float from, float to)
    {
        //画面サイズの取得

        ScreenSize.Set(Screen.width, Screen.height, 0, 0);

        //準備

        SetAnim(time, from, to);
    }

	public static void SetBegin(float time, float from, float to)
                           
    {
        SetBegin<ImageEffectRubbedGlass>(comp =>
            {
                comp.Setup(time, from, to);
            });

    }

    //シーン側で呼出し用
    public static void SetFinish()
    {
        SetFinish<ImageEffectRubbedGlass>();
    }
}
