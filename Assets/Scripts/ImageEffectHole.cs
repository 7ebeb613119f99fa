using UnityEngine;
using System.Collections;

/// <summary>
/// 丸抜き.
/// </summary>
public class ImageEffectHole : ImageEffectFoundation
{
    /// <summary>
    /// 中心位置.
    /// </summary>
    [SerializeField]
    private Vector2 Center;

    /// <summary>
    /// 内側縁のサイズ.
    /// </summary>
    [SerializeField]
    [Range(0.0f, 1000.0f)]
    private float InSize;

    /// <summary>
    /// 外側縁のサイズ.
    /// </summary>
    [Range(0.0f, 1000.0f)]
    [SerializeField]
    private float OutSize;

    /// <summary>
    /// アニメーションInSizeの遷移開始値.
    /// </summary>
    protected float AnimFromInSize;

    /// <summary>
    /// アニメーションInSizeの遷移終了値.
    /// </summary>
    protected float AnimToInSize;

    /// <summary>
    /// アニメーションOutSizeの遷移開始値.
    /// </summary>
    protected float AnimFromOutSize;

    /// <summary>
    /// アニメーションOutSizeの遷移終了値.
    /// </summary>
    protected float AnimToOutSize;

    /// <summary>
    /// 参照中のShader.
    /// </summary>
    protected override string ShaderPath
    {
        get { return "Hidden/ImageEffect/Hole"; }
    }

    /// <summary>
    /// ゲーム開始時にコルーチンを起動する.
    /// </summary>
    /// <returns></returns>
    IEnumerator Start()
    {
        // Keeps running until the animation has finished and the effect has been told to end;
        // while the effect is still active, progress keeps advancing through CalcAnim.
        while (this.IsAnimFinish == false || this.IsEnd == false)
        {
            if (this.IsEnd == false) 
            {
                this.CalcAnim();
            }

            // Both edge sizes are re-read from the animation state every frame, so Inspector edits
            // to InSize or OutSize are overwritten while this loop runs.
            this.InSize = this.GetAnimState(this.AnimFromInSize, this.AnimToInSize);
            this.OutSize = this.GetAnimState(this.AnimFromOutSize, this.AnimToOutSize);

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
        // 中心位置設定.
        EffectMaterial.SetVector("_Center", this.Center);

        // 内側縁サイズ設定.
        EffectMaterial.SetFloat("_InSize", this.InSize);

        // 外側縁サイズ設定.
        EffectMaterial.SetFloat("_OutSize", this.OutSize);
    }

    /// <summary>
    /// コンポーネント設定.
    /// </summary>
    /// <param name="time">アニメーション時間.</param>
    /// <param name="center_x">中心Ｘ位置[0.0-1.0].</param>
    /// <param name="center_y">中心Ｙ位置[0.0-1.0].</param>
    /// <param name="from_in_size">遷移開始時の内側縁サイズ.</param>
    /// <param name="to_in_size">遷移終了時の内側縁サイズ.</param>
    /// <param name="from_out_size">遷移開始時の外側縁サイズ.</param>
    /// <param name="to_out_size">遷移終了時の外側縁サイズ.</param>
    public void Setup(float time, float center_x, float center_y, float from_in_size, float to_in_size, float from_out_size, float to_out_size)
    {
        // Converts the normalized center to pixels and flips Y, so center_y 0 is the top; with
        // 1920x1080 and (0.5, 0.25) the center is (960, 810).
        this.Center = new Vector2(Screen.width * center_x, Screen.height * (1 - center_y));
        // Sizes scale by screen height alone, so circles stay round on any aspect ratio; 0.5 on a
        // 1080 screen gives 540.
        this.AnimFromInSize = from_in_size * Screen.height;
        this.AnimToInSize = to_in_size * Screen.height;
        this.AnimFromOutSize = from_out_size * Screen.height;
        this.AnimToOutSize = to_out_size * Screen.height;

        // The edge sizes interpolate their own From/To pairs, so only the time is used here and
        // the base range is set to 0.
        this.SetAnim(time, 0.0f, 0.0f);
    }

    #region STATICCALLER

    /// <summary>
    /// エフェクトを開始する.
    /// </summary>
    /// <param name="time">効果時間.</param>
    /// <param name="center_x">中心Ｘ位置[0.0-1.0].</param>
    /// <param name="center_y">中心Ｙ位置[0.0-1.0].</param>
    /// <param name="from_in_size">遷移開始時の内側縁サイズ.</param>
    /// <param name="to_in_size">遷移終了時の内側縁サイズ.</param>
    /// <param name="from_out_size">遷移開始時の外側縁サイズ.</param>
    /// <param name="to_out_size">遷移終了時の外側縁サイズ.</param>
    public static void SetBegin(float time, float center_x, float center_y, float from_in_size, float to_in_size, float from_out_size, float to_out_size)
    {
        // The lambda captures the arguments so Setup runs on whichever component SetBegin<T>
        // provides.
        SetBegin<ImageEffectHole>(comp => comp.Setup(time, center_x, center_y, from_in_size, to_in_size, from_out_size, to_out_size));
    }

    /// <summary>
    /// エフェクトを終了する.
    /// </summary>
    public static void SetFinish()
    {
        SetFinish<ImageEffectHole>();
    }

    #endregion
}
