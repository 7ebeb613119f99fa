using UnityEngine;
using System.Collections;

/// <summary>
/// 格子状.
/// </summary>
public class ImageEffectLattice : ImageEffectFoundation
{
    /// <summary>
    /// 格子の幅＋格子と格子の間隔の大きさ.
    /// </summary>
    [Range(1.0f, 500.0f)]
    [SerializeField]
    private float Size;

    /// <summary>
    /// 暗転値.
    /// </summary>
    [Range(0.0f, 1.0f)]
    [SerializeField]
    private float Fade;

    /// <summary>
    /// 塗りつぶす背景色.
    /// </summary>
    [SerializeField]
    private Color FillColor;

    /// <summary>
    /// 参照中のShader.
    /// </summary>
    protected override string ShaderPath
    {
        get { return "Hidden/ImageEffect/Lattice"; }
    }

    /// <summary>
    /// ゲーム開始時にコルーチンを起動する.
    /// </summary>
    /// <returns></returns>
    IEnumerator Start()
    {
        // Runs until the animation has finished and the effect has ended; CalcAnim advances only
        // while the effect is not ending.
        while (this.IsAnimFinish == false || this.IsEnd == false)
        {
            if (this.IsEnd == false) 
            {
                this.CalcAnim();
            }

            // Only Fade is animated; Size and FillColor keep the values Setup gave them.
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
        // 格子サイズ・背景色設定.
        EffectMaterial.SetFloat("_Size", this.Size);
        EffectMaterial.SetColor("_FillColor", this.FillColor);
        // 暗転値設定.
        EffectMaterial.SetFloat("_Fade", this.Fade);
    }

    /// <summary>
    /// コンポーネント設定.
    /// </summary>
    /// <param name="time">アニメーション時間.</param>
    /// <param name="size">格子の幅＋格子と格子の間隔の大きさ.</param>
    /// <param name="fill_color">塗りつぶす背景色.</param>
    /// <param name="from_fade">遷移開始時の暗転値.</param>
    /// <param name="to_fade">遷移終了時の暗転値.</param>
    public void Setup(float time, float size, Color fill_color, float from_fade, float to_fade)
    {
        // Size and FillColor are stored here and sent to the material in RenderImageEffect.
        this.Size = size;
        this.FillColor = fill_color;
        // The fade range becomes the base animation range and is read back through GetAnimState()
        // with no arguments.
        this.SetAnim(time, from_fade, to_fade);
    }

    #region STATICCALLER

    /// <summary>
    /// エフェクトを開始する.
    /// </summary>
    /// <param name="time">効果時間.</param>
    /// <param name="size">格子の幅＋格子と格子の間隔の大きさ.</param>
    /// <param name="fill_color">塗りつぶす背景色.</param>
    /// <param name="from_fade">遷移開始時の暗転値.</param>
    /// <param name="to_fade">遷移終了時の暗転値.</param>
    public static void SetBegin(float time, float size, Color fill_color, float from_fade, float to_fade)
    {
        SetBegin<ImageEffectLattice>(comp => comp.Setup(time, size, fill_color, from_fade, to_fade));
    }

    /// <summary>
    /// エフェクトを終了する.
    /// </summary>
    public static void SetFinish()
    {
        SetFinish<ImageEffectLattice>();
    }

    #endregion
}
