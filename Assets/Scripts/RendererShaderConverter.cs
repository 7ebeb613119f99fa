/*
 * Swaps the shader of each material on a renderer through a caller-supplied function and can later
 * restore the shaders captured when the object was built. ConvertShader and ResetShader alternate
 * through the isConvert flag, so a second call of either without the other does nothing.
 * TerminateShader clears the shaders and drops both references.
 */
using System;
using UnityEngine;

/// <summary>
/// マテリアルシェーダー変更クラス
/// </summary>
public class RendererShaderConverter : IShaderConverter
{
	/// <summary>
	/// 対象オブジェクト
	/// </summary>
	protected Renderer		renderer;

	/// <summary>
	/// オブジェクトが持っていたオリジナルのシェーダー保管
	/// </summary>
	protected Shader[]      defaultShaders;

	/// <summary>
	/// シェーダー変更をしたかのフラグ.
	/// </summary>
	protected bool          isConvert;

	public RendererShaderConverter(Renderer renderer)
	{
		this.renderer = renderer;

		// デフォルトシェーダー保管
		this.defaultShaders = new Shader[this.renderer.materials.Length];
		// Snapshot taken once here; ResetShader restores from this array, not from whatever
		// shaders the materials hold at reset time.
		for (int i = 0; i < this.renderer.materials.Length; ++i)
		{
			this.defaultShaders[i] = this.renderer.materials[i].shader;
		}

		// 変更フラグ
		this.isConvert = false;
	}

    public void ConvertShader( Func<Shader, Shader> converter )
    {
		// A destroyed Unity renderer compares false, as does the null left by TerminateShader.
		if (!this.renderer)
		{
			return;
		}

		if (this.isConvert)
		{
			return;
		}

		if (converter == null)
		{
			return;
		}

		this.isConvert = true;
        // Bounded by both lengths so a material count that changed since construction cannot index
        // past either array.
        for (int i = 0; i < this.defaultShaders.Length && i < this.renderer.materials.Length; ++i)
        {
            // シェーダーを変更
            this.renderer.materials[i].shader = converter(this.renderer.materials[i].shader);
        }
    }

    public void ResetShader()
    {
		if (!this.renderer)
		{
			return;
		}
		
		if (!this.isConvert)
		{
			return;
		}
		
		this.isConvert = false;

        // シェーダーを変更
        for (int i = 0; i < this.defaultShaders.Length && i < this.renderer.materials.Length; ++i)
        {
            this.renderer.materials[i].shader = this.defaultShaders[i];
        }
    }

	public void TerminateShader()
	{
		if (!this.renderer)
		{
			return;
		}

		// シェーダーを解放
        for (int i = 0; i < this.renderer.materials.Length; ++i)
        {
			// Destroyed or missing material slots are skipped.
			if (this.renderer.materials[i])
			{
            this.renderer.materials[i].shader = null;
			}
        }
        for (int i = 0; i < this.defaultShaders.Length; ++i)
        {
			if (!(this.defaultShaders[i]))
			{
				continue;
			}

			this.defaultShaders[i] = null;
        }

        this.defaultShaders = null;
		this.renderer = null;
	}
}
