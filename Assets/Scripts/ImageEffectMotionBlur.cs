/*
 * Creates a trailing afterimage by keeping an accumulation texture across frames and blending each
 * new frame into it. OnRenderImage recreates that texture when it is missing or the source size
 * changes, can pass it through a quarter-size copy and back, then blits the source into it with
 * the effect material and copies the result out. Setup stores the retention rate and flag, and the
 * static SetBegin and SetFinish go through the base class's generic helpers.
 */
using UnityEngine;

/// <summary>
/// モーション残像.
/// </summary>
public class ImageEffectMotionBlur : ImageEffectFoundation
{
    /// <summary>
    /// 残像を２周目も描画するか.
    /// </summary>
    [SerializeField]
    bool extraBlur = false;

    /// <summary>
    /// 残像を保存しておくテクスチャ.
    /// </summary>
    private RenderTexture accumTexture;

    /// <summary>
    /// 残像の画面残存率.
    /// </summary>
    [SerializeField]
    [Range(0.0f, 0.92f)]
    float blurAmount = 0.8f;

    /// <summary>
    /// 参照中のShader.
    /// </summary>
    protected override string ShaderPath
    {
        get { return "Hidden/ImageEffect/MotionBlur"; }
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
    { }

    /// <summary>
    /// 残像テクスチャと現在の画面を Shader で合成したものを表示する.
    /// </summary>
    /// <param name="source"></param>
    /// <param name="destination"></param>
    protected override void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // Recreating on a size change keeps the accumulation the same size as the source, and
        // seeding it with the current frame means the first blend has an image to mix with.
        if (this.accumTexture == null ||
            this.accumTexture.width != source.width ||
            this.accumTexture.height != source.height)
        {
            DestroyImmediate(this.accumTexture);
            this.accumTexture = new RenderTexture(source.width, source.height, 0);
            this.accumTexture.hideFlags = HideFlags.HideAndDontSave;
            Graphics.Blit(source, this.accumTexture);
        }

        if (this.extraBlur) 
        {
            // Going down to a quarter size and back up softens the stored afterimage.
            RenderTexture tmp = RenderTexture.GetTemporary((source.width / 4), (source.height / 4), 0);
            this.accumTexture.MarkRestoreExpected();
            Graphics.Blit(this.accumTexture, tmp);
            Graphics.Blit(tmp, this.accumTexture);
            RenderTexture.ReleaseTemporary(tmp);
        }

        // 残像の画面残存率.
        this.blurAmount = Mathf.Clamp(this.blurAmount, 0f, 0.92f);

        EffectMaterial.SetTexture("_BlurTexture", this.accumTexture);
        // The retention rate is inverted here: 0.8 gives 0.2, and the clamp keeps this value at
        // 0.08 or more.
        EffectMaterial.SetFloat("_BlurAmount", 1.0f - this.blurAmount);

        // Marks the texture's earlier contents as meant to be read, because this blit blends into
        // them.
        this.accumTexture.MarkRestoreExpected();
        Graphics.Blit(source, this.accumTexture, EffectMaterial);
        Graphics.Blit(this.accumTexture, destination);
    }

    /// <summary>
    /// コンポーネント破棄.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // The texture uses HideAndDontSave, so it has to be destroyed here explicitly.
        DestroyImmediate(this.accumTexture);
    }

    /// <summary>
    /// コンポーネント設定.
    /// </summary>
    /// <param name="amount">画面残存率.</param>
    /// <param name="extra">残像を２周目も描画するか.</param>
    public void Setup(float amount, bool extra)
    {
        // The value is only clamped later, in OnRenderImage.
        this.blurAmount = amount;
        this.extraBlur = extra;
    }

    #region STATICCALLER

    /// <summary>
    /// エフェクトを開始する.
    /// </summary>
    /// <param name="amount">画面残存率.</param>
    /// <param name="extra">残像を２周目も描画するか.</param>
    public static void SetBegin(float amount, bool extra)
    {
        SetBegin<ImageEffectMotionBlur>(comp => comp.Setup(amount, extra));
    }

    /// <summary>
    /// エフェクトを終了する.
    /// </summary>
    public static void SetFinish()
    {
        SetFinish<ImageEffectMotionBlur>();
    }

    #endregion
}
