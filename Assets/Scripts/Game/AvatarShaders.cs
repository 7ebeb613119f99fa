using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shaders a model's materials are switched to (avatargen.shaders): a material loaded from a
/// bundle is given the game's own shader of the same name, or its preview variant (the shader
/// name with "_Preview") in preview windows. Looked-up shaders are kept until Reset.
/// </summary>
public class AvatarShaders
{
	private const string PreviewSuffix = "_Preview";
	private const string ProxyLightProbesColorShaderName = "Custom/ProxyLightProbesColor";

	private readonly Dictionary<string, Shader> shaderDic = new Dictionary<string, Shader>();
	private Shader proxyShader;

	/// <summary>Shader that colours a model from the light probes, for models whose own shader is missing.</summary>
	public Shader proxyLightProbesColorShader
	{
		get
		{
			if (proxyShader == null)
			{
				proxyShader = Shader.Find(ProxyLightProbesColorShaderName);
			}
			return proxyShader;
		}
	}

	/// <summary>The game's shader of the name; null when there is none.</summary>
	public Shader GetShader(string name)
	{
		return string.IsNullOrEmpty(name) ? null : Shader.Find(name);
	}

	/// <summary>The game's shader of the name, remembered for the next lookup.</summary>
	public Shader GetShaderFromDic(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		Shader shader;
		if (!shaderDic.TryGetValue(name, out shader) || shader == null)
		{
			shader = GetShader(name);
			shaderDic[name] = shader;
		}
		return shader;
	}

	/// <summary>The preview variant of the named shader, or the shader itself when it has none; remembered.</summary>
	public Shader GetPreviewShaderFromDic(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		if (name.EndsWith(PreviewSuffix))
		{
			return GetShaderFromDic(name);
		}
		Shader shader = GetShaderFromDic(name + PreviewSuffix);
		return (shader != null) ? shader : GetShaderFromDic(name);
	}

	/// <summary>The shader of a preview model's material (the preview variant).</summary>
	public Shader GetPrevModelShader(string name)
	{
		return GetPreviewShaderFromDic(name);
	}

	/// <summary>Forgets the looked-up shaders (on a scene change).</summary>
	public void Reset()
	{
		shaderDic.Clear();
		proxyShader = null;
	}
}
