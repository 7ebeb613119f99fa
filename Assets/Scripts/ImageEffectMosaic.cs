using UnityEngine;
using System.Collections;

/// <summary>
/// モザイク.
/// </summary>
public class ImageEffectMosaic : ImageEffectFoundation
{
    /// <summary>
    /// モザイクの大きさ.
    /// </summary>
    [Range(1.0f, 100.0f)]
    [SerializeField]
    private float Size;

    /// <summary>
    /// 参照中のShader.
    /// </summary>
    protected override string ShaderPath
    {
        get { return "Hidden/ImageEffect/Mosaic"; }
    }

    /// <summary>
    /// ゲーム開始時にコルーチンを起動する.
    /// </summary>
    /// <returns></returns>
    IEnumerator Start()
    {
        // Runs until the animation has finished and the effect has ended; progress advances only
        // while the effect is not ending.
        while (this.IsAnimFinish == false || this.IsEnd == false)
        {
            if (this.IsEnd == false) 
            {
                this.CalcAnim();
            }

            // Size is overwritten from the animation every frame; the Inspector range of 1 to 100
            // is not enforced on the values from Setup.
            this.Size = this.GetAnimState();

            yield return null;
        }
    }

    /// <summary>
    /// エフェクト固有の初期化.
    /// </summary>
    protected override void AwakeImageEffect()
    { }

    /// <summary>
    /// エフェクト固有の描画設定.
    /// </summary>
    protected override void RenderImageEffect()
    {
        // モザイクの大きさ設定.
        EffectMaterial.SetFloat("_Size", this.Size);
    }

    /// <summary>
    /// コンポーネント設定.
    /// </summary>
    /// <param name="time">アニメーション時間.</param>
    /// <param name="from">遷移開始時の大きさ.</param>
    /// <param name="to">遷移終了時の大きさ.</param>
    public void Setup(float time, float from, float to)
    {
        // from and to become the animated mosaic size range.
        this.SetAnim(time, from, to);
    }

    #region STATICCALLER

    /// <summary>
    /// エフェクトを開始する.
    /// </summary>
    /// <param name="time">効果時間.</param>
    /// <param name="from">遷移開始時の大きさ.</param>
    /// <param name="to">遷移終了時の大きさ.</param>
    public static void SetBegin(float time, float from, float to)
    {
        SetBegin<ImageEffectMosaic>(comp => comp.Setup(time, from, to));
    }

    /// <summary>
    /// エフェクトを終了する.
    /// </summary>
    public static void SetFinish()
    {
        SetFinish<ImageEffectMosaic>();
    }

    #endregion
}
