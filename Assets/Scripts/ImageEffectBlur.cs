using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ブラー発動
/// </summary>
public class ImageEffectBlur : ImageEffectFoundation
{
	/// <summary> 回数 </summary>
	[SerializeField]
	[Range(0f, 10f)]
	private int Iteration = 3;

	/// <summary> レンジ </summary>
	[Range(0f, 1f)]
	[SerializeField]
	private float Spread = 0.6f;

	/// <summary> シェーダ パス </summary>
	protected override string ShaderPath { get { return "Shader/Utility/ImageEffectBlur"; } }

	/// <summary> 開始 </summary>
	private IEnumerator Start()
	{
		while (true)
		{
			// The pass count follows the animated value every frame. The int cast truncates, so
			// 2.9 gives 2 passes.
			this.Iteration = (int)this.GetAnimState();
			CalcAnim();
			// After the animation finishes, the coroutine ends and Iteration keeps its last value.
			if(IsAnimFinish)
			{ yield break; }
			yield return null;
		}
	}

	/// <summary> 有効化時に呼ばれるAwakeイメージエフェクト処理 </summary>
	protected override void AwakeImageEffect()
	{}

	/// <summary> イメージエフェクトのレンダリング </summary>
	protected override void RenderImageEffect()
	{}

	/// <summary>
	/// レンダリング呼び出し
	/// </summary>
	/// <param name="source">レンダリング元</param>
	/// <param name="destination">レンダリング先</param>
	protected override void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		// ブラー幅
		float width = (source.width / 4);
		// ブラー幅
		float height = (source.height / 4);

		// 作業用レンダラー1
		RenderTexture renderer1 = RenderTexture.GetTemporary((int)width, (int)height, 0);

		// The first pass shrinks to a quarter size using integer division, so 1920x1080 becomes
		// 480x270. With Iteration 0, only this pass and the final blit run.
		Sampling(source, renderer1, 1f);

		for(int index = 0; index < Iteration; index++)
		{
			// 作業用レンダラー2
			RenderTexture renderer2 = RenderTexture.GetTemporary((int)width, (int)height, 0);
			// The tap distance grows by Spread each pass. With Spread 0.6, the passes use 0.5, 1.1
			// and 1.7.
			this.Sampling(renderer1, renderer2, 0.5f + (index * this.Spread));
			// The previous buffer is released before it is replaced, so at most two temporaries
			// are held at once. The final one is released after the blit.
			RenderTexture.ReleaseTemporary(renderer1);
			renderer1 = renderer2;
		}

		Graphics.Blit(renderer1, destination);
		RenderTexture.ReleaseTemporary(renderer1);
	}

	/// <summary>
	/// ブラーのサンプリング処理
	/// </summary>
	/// <param name="source">レンダリング元</param>
	/// <param name="destination">レンダリング先</param>
	/// <param name="offset">オフセット</param>
	private void Sampling(RenderTexture source, RenderTexture destination, float offset)
	{
		// Four diagonal taps at plus and minus offset are averaged by the material.
		Graphics.BlitMultiTap(source, destination, this.EffectMaterial,
			new Vector2(-offset, -offset),
			new Vector2(-offset, offset),
			new Vector2(offset, offset),
			new Vector2(offset, -offset));
	}

	/// <summary>
	/// ブラーの設定
	/// </summary>
	/// <param name="time">時間</param>
	/// <param name="from">開始値</param>
	/// <param name="to">終了値</param>
	public void Setup(float time, int from, int to)
	{ this.SetAnim(time, from, to); }

	/// <summary>
	/// ぼかし設定
	/// </summary>
	/// <param name="time">時間</param>
	/// <param name="from">開始値</param>
	/// <param name="to">終了値</param>
	public static void SetBegin(float time, int from, int to)
	{ SetBegin<ImageEffectBlur>(comp => comp.Setup(time, from, to)); }

	/// <summary>
	/// ぼかし解除
	/// </summary>
	public static void SetFinish()
	{ SetFinish<ImageEffectBlur>(); }
}
