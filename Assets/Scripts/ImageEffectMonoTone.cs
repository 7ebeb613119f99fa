using UnityEngine;
using System.Collections;

/// <summary>
/// モノトーン.
/// </summary>
public class ImageEffectMonoTone : ImageEffectFoundation
{
    /// <summary>
    /// 暗転値.
    /// </summary>
    [Range(0.0f, 1.0f)]
    [SerializeField]
    private float Fade;

    /// <summary>
    /// 参照中のShader.
    /// </summary>
    protected override string ShaderPath
    {
        get { return "Hidden/ImageEffect/MonoTone"; }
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

            // Fade tracks the animation state every frame, so Inspector edits are overwritten
            // while this loop runs.
            this.Fade = this.GetAnimState();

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
        // 暗転値設定.
        EffectMaterial.SetFloat("_Fade", this.Fade);
    }

    /// <summary>
    /// コンポーネント設定.
    /// </summary>
    /// <param name="time">アニメーション時間.</param>
    /// <param name="from">遷移開始時の暗転値.</param>
    /// <param name="to">遷移終了時の暗転値.</param>
    public void Setup(float time, float from, float to)
    {
        // from and to are passed straight through as the animated fade range.
        this.SetAnim(time, from, to);
    }

    #region STATICCALLER

    /// <summary>
    /// エフェクトを開始する.
    /// </summary>
    /// <param name="time">効果時間.</param>
    /// <param name="from">遷移開始時の暗転値.</param>
    /// <param name="to">遷移終了時の暗転値.</param>
    public static void SetBegin(float time, float from, float to)
    {
        SetBegin<ImageEffectMonoTone>(comp => comp.Setup(time, from, to));
    }

    /// <summary>
    /// エフェクトを終了する.
    /// </summary>
    public static void SetFinish()
    {
        SetFinish<ImageEffectMonoTone>();
    }

    #endregion
}
