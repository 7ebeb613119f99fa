using System;
using UnityEngine;

/// <summary>
/// CRT効果発動</summary>
public class ImageEffectCRT : ImageEffectFoundation
{
	/// <summary> ノイズ値X </summary>
	[SerializeField]
	[Range(0f, 1f)]
	private float NoiseX = 0f;

	/// <summary> オフセットX </summary>	
	[Range(-0.5f, 0.5f), SerializeField]
	private float OffsetX = 0f;

	/// <summary> オフセットY </summary>
	[Range(-0.5f, 0.5f), SerializeField]
	private float OffsetY = 0f;

	/// <summary> RGBノイズ値 </summary>
	[SerializeField]
	[Range(0f, 1f)]
	private float RGBNoise;

	/// <summary> サインノイズ幅 </summary>
	[Range(0f, 10f), SerializeField]
	private float SinNoiseWidth = 0f;

	/// <summary> サインノイズ比率 </summary>
	[Range(0f, 1f), SerializeField]
	private float SinNoiseScale = 0f;

	/// <summary> サインノイズ値 </summary>
	[SerializeField]
	[Range(0f, 1f)]
	private float SinNoiseOffset = 0f;

	/// <summary> スキャンラインの尾 </summary>
	[SerializeField]
	[Range(0f, 2f)]
	private float ScanLineTail;

	/// <summary> スキャンラインの速さ </summary>
	[Range(-10f, 10f), SerializeField]
	private float ScanLineSpeed;

	/// <summary> ビネットの割合 </summary>
	[Range(0f, 1f), SerializeField]
	private float VignetteRate;

	/// <summary> 明度 </summary>
	[Range(0f, 2f), SerializeField]
	private float Brightness;

	/// <summary> フレームの色 </summary>
	[SerializeField]
	private Color FrameColor;

	/// <summary> シェーダ パス </summary>
	protected override string ShaderPath { get { return "Shader/Utility/ImageEffectCRT"; } }

	/// <summary> 有効化時に呼ばれるAwakeイメージエフェクト処理 </summary>
	protected override void AwakeImageEffect()
	{}

	/// <summary> イメージエフェクトのレンダリング</summary>
	protected override void RenderImageEffect()
	{}

	/// <summary>
	/// セットアップ
	/// </summary>
	public void Setup()
	{
		// Every inspector value is overwritten with a fixed preset whenever Setup runs, so
		// inspector edits do not survive it.
		this.NoiseX = 0f;
		this.OffsetX = 0f;
		this.OffsetY = 0f;
		this.RGBNoise = 0.1f;
		this.SinNoiseWidth = 0f;
		this.SinNoiseScale = 0f;
		this.SinNoiseOffset = 0f;
		this.ScanLineTail = 1f;
		this.ScanLineSpeed = 0.5f;
		this.VignetteRate = 0.2f;
		this.Brightness = 1.3f;
		this.FrameColor = new Color(0.1f, 0.1f, 0.1f, 1f);
	}

	/// <summary>
	/// CRT効果発動
	/// </summary>
	public static void SetBegin()
	{
		// The delegate is cached in a static field so that each call does not create a new one
		// from the method group.
		if(setup == null)
		{ setup = Setup; }
		SetBegin<ImageEffectCRT>(setup);
	}

	/// <summary>
	/// CRT効果解除
	/// </summary>
	public static void SetFinish()
	{ SetFinish<ImageEffectCRT>(); }

	/// <summary>
	/// The parameter sets this apart from the instance Setup(). Only this overload matches
	/// Action&lt;ImageEffectCRT&gt;, which is why the method group resolves to it.
	/// </summary>
	private static void Setup(ImageEffectCRT comp)
	{ comp.Setup(); }
	private static Action<ImageEffectCRT> setup;
}
